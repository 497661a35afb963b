namespace RFID_Demo_Software
{
    public enum InitialCrcValue
    {
        NonZero2 = 0x1D0F
    }

    /// <summary>
    /// CRC-16 CCITT: polynomial 0x1021, most significant bit first, no final XOR. The result
    /// comes high byte first, so a block followed by its two checksum bytes gives 00 00.
    /// </summary>
    public class Crc16Ccitt
    {
        const ushort poly = 0x1021;
        ushort initialValue = 0;

        public Crc16Ccitt(InitialCrcValue initialValue)
        {
            this.initialValue = (ushort)initialValue;
        }

        public byte[] ComputeChecksumBytes(byte[] bytes)
        {
            ushort crc = this.initialValue;
            for (int i = 0; i < bytes.Length; i++)
            {
                crc ^= (ushort)(bytes[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 0x8000) != 0)
                        crc = (ushort)((crc << 1) ^ poly);
                    else
                        crc = (ushort)(crc << 1);
                }
            }
            return new byte[] { (byte)(crc >> 8), (byte)crc };
        }
    }
}
