// Stand-in for the RFID reader on the serial port, the transponder in its field with its page
// memory, and the microcontroller and battery behind the transponder. The device cannot be had
// here. It reads request frames (ASCII hex) on stdin, computes each reply from the frame and its
// own state, writes it on stdout and logs every frame and reply on stderr. Run it behind socat:
// socat PTY,link=/dev/ttyUSB0,raw,echo=0 EXEC:'mono ReaderStandIn.exe'
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ReaderStandIn
{
    internal static class Program
    {
        const byte Version = 0x23;
        const int BatteryPage = 19;
        const int MailboxPage = 31;

        static Stream input = Console.OpenStandardInput();
        static Stream output = Console.OpenStandardOutput();
        static Dictionary<int, byte[]> memory = new Dictionary<int, byte[]>();
        static HashSet<int> locked = new HashSet<int>();
        static byte battery = 0x00;

        private static void Main()
        {
            memory[1] = new byte[] { 0x00 };
            memory[2] = new byte[] { 0x00 };
            memory[3] = new byte[] { 0x07, 0x78, 0x56, 0x34 };
            Console.Error.WriteLine("ready");
            while (true)
            {
                int sof = ReadByte();
                if (sof < 0)
                    return;
                if (sof != 0x01)
                {
                    Console.Error.WriteLine("skipped " + sof.ToString("X2"));
                    continue;
                }
                int length = ReadByte();
                byte[] payload = new byte[Math.Max(length, 0)];
                for (int i = 0; i < payload.Length; i++)
                    payload[i] = (byte)ReadByte();
                int check = ReadByte();
                if (length < 0 || check < 0)
                    return;
                byte bcc = (byte)length;
                foreach (byte b in payload)
                    bcc ^= b;
                string frame = "01" + ((byte)length).ToString("X2") + Hex(payload) + ((byte)check).ToString("X2");
                if (bcc != check)
                {
                    Console.Error.WriteLine("frame " + frame + " bad check byte, expected " + bcc.ToString("X2"));
                    continue;
                }
                Console.Error.WriteLine("frame " + frame + " check byte good");
                string reply = Answer(payload);
                if (reply == null)
                {
                    Console.Error.WriteLine("no reply: layout unknown");
                    continue;
                }
                Console.Error.WriteLine("reply " + reply);
                byte[] text = Encoding.ASCII.GetBytes(reply + "\r\n");
                output.Write(text, 0, text.Length);
                output.Flush();
            }
        }

        // Reads one byte sent as two hex digits; -1 at the end of the input.
        static int ReadByte()
        {
            int value = 0;
            for (int digits = 0; digits < 2; )
            {
                int c = input.ReadByte();
                if (c < 0)
                    return -1;
                if (!Uri.IsHexDigit((char)c))
                    continue;
                value = value * 16 + Convert.ToInt32(((char)c).ToString(), 16);
                digits++;
            }
            return value;
        }

        static string Answer(byte[] payload)
        {
            if (payload.Length == 1 && payload[0] == 0x09)
                return "0101" + Version.ToString("X2") + ((byte)(0x01 ^ Version)).ToString("X2");
            int index = 0;
            byte mode = payload[index++];
            if ((mode & 0x80) != 0)
            {
                index++;
                if (battery < 0x03)
                    battery = (byte)((battery << 1) | 1);
                Console.Error.WriteLine("charged, battery " + battery.ToString("X2"));
            }
            if (index + 2 > payload.Length)
                return null;
            index++;
            int count = payload[index++] / 8;
            if (count < 1 || index + count + 2 != payload.Length)
                return null;
            byte[] transponder = new byte[count];
            Array.Copy(payload, index, transponder, 0, count);
            int page = transponder[0] >> 2;
            byte status = 0x00;
            if (count > 1)
            {
                ushort crc = Crc(transponder, count);
                if (crc != 0)
                {
                    Console.Error.WriteLine("transponder CRC failed");
                    return "010B0000000000000000";
                }
                if (count == 3)
                    locked.Add(page);
                else if (count > 3 && !locked.Contains(page))
                {
                    byte[] data = new byte[count - 3];
                    Array.Copy(transponder, 1, data, 0, data.Length);
                    memory[page] = data;
                    status = 0x01;
                }
            }
            if (locked.Contains(page))
                status = 0x02;
            return Reply(Data(page), status);
        }

        static byte[] Data(int page)
        {
            byte[] data = new byte[6];
            byte[] bytes;
            if (!memory.TryGetValue(page, out bytes))
                bytes = new byte[0];
            if (page >= 1 && page <= 3)
            {
                data[0] = memory[1][0];
                data[1] = memory[2][0];
                Array.Copy(memory[3], 0, data, 2, 4);
            }
            else if (page == BatteryPage)
            {
                data[0] = battery;
            }
            else if (page == MailboxPage)
            {
                int reading = battery == 0x03 ? 1023 : battery == 0x01 ? 700 : 350;
                Array.Copy(bytes, data, Math.Min(bytes.Length, 2));
                data[2] = (byte)(reading >> 8);
                data[3] = (byte)reading;
            }
            else
            {
                data[0] = memory[2][0];
                Array.Copy(bytes, 0, data, 1, Math.Min(bytes.Length, 5));
            }
            return data;
        }

        static string Reply(byte[] data, byte status)
        {
            byte[] block = new byte[9];
            Array.Copy(data, block, 6);
            block[6] = status;
            ushort crc = Crc(block, 7);
            block[7] = (byte)crc;
            block[8] = (byte)(crc >> 8);
            byte check = 0x0B;
            foreach (byte b in block)
                check ^= b;
            return "010B0000" + Hex(block) + check.ToString("X2");
        }

        // CRC-16 CCITT in reflected form: polynomial 0x8408 from 0xF0B8, no final XOR, sent low
        // byte first. A block followed by its CRC gives 0.
        static ushort Crc(byte[] bytes, int count)
        {
            ushort crc = 0xF0B8;
            for (int i = 0; i < count; i++)
            {
                crc ^= bytes[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1);
            }
            return crc;
        }

        static string Hex(byte[] bytes)
        {
            StringBuilder text = new StringBuilder();
            foreach (byte b in bytes)
                text.Append(b.ToString("X2"));
            return text.ToString();
        }
    }
}
