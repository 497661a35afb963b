/*
 * Builds a hex-encoded write request for one tag page from the page picked in a combo box and the
 * hex value typed into a text box, sends it over the selected serial port, and shows the decoded
 * reply. The click handler clears old output and opens the port. It then fills PTR, LEN, DLEN and
 * up to five data bytes according to the page, computes a CRC over PTR and the data and a block
 * check over the frame, and writes the whole frame as a hex string with SOF in front and BCC at
 * the end. That string goes to COM_Transceive, and the returned reply goes to CRC_Check. The
 * reply's fields and status bits are shown only when the first two bytes of CRC_Check's result are
 * both zero.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;

namespace RFID_Demo_Software
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Runs on the UI thread for each click and rebuilds the whole request from the current
        /// combo box and text box contents. No frame state is kept between clicks except the serial
        /// port and the form's controls. The handler waits for COM_Transceive to return a string
        /// before it updates any result box.
        /// </summary>
        private void programpage_button_Click_1(object sender, EventArgs e)
        {
            string computedByteString;
            var sb = new StringBuilder();
            // The six reply fields are blanked before anything is opened or sent. A failed or
            // rejected exchange therefore leaves them empty instead of showing the previous page's
            // values. Their labels are rewritten later by the matching case.
            U_Dat1_textBox.Text = "";
            U_Dat6_textBox.Text = "";
            U_Dat5_textBox.Text = "";
            U_Dat4_textBox.Text = "";
            U_Dat3_textBox.Text = "";
            U_Dat2_textBox.Text = "";
            // readpage_textbox is cleared as well, so no earlier text stays in it after this write
            // attempt.
            readpage_textbox.Clear();
            // SerialPort does not allow PortName to change while the port is open, so the port is
            // closed first. Close on a port that is already closed does nothing. This is also what
            // lets the user switch to another COM port between clicks.
            serialPort1.Close();

            // With no port selected the handler stops here. Nothing is opened, parsed or sent, and
            // the reply fields stay blank from the clearing above.
            if (COMPorts.SelectedItem == null)
            {
                // The red status text stays until a later click sets Pass_Fail_textBox again.
                Pass_Fail_textBox.Text = "No valid COM connection";
                Pass_Fail_textBox.BackColor = Color.Red;
            }
            else
            {
                // The combo item's text is used as the port name exactly as it stands, for example
                // COM3.
                serialPort1.PortName = COMPorts.SelectedItem.ToString();

                // A new CRC engine is made on every click, so no running value carries over from
                // an earlier frame. Its starting value comes from InitialCrcValue.NonZero2. At
                // most one of the three layout branches below uses it.
                Crc16Ccitt crc = new Crc16Ccitt(InitialCrcValue.NonZero2);
                // i ends up as the frame length in Bytes (10, 13 or 14), and that is the count
                // passed to BCC_calc. It stays 0 when no layout branch matches.
                var i = 0;
                // passedNumBytes is the number of data bytes the chosen page takes: 1 for pages 1
                // and 2, 4 for page 3, and 5 for every other listed page. It selects the frame
                // layout and also bounds the loop that writes the data bytes into the string.
                var passedNumBytes = 0;
                // k is the countdown index for the loop that appends the data bytes to the string
                // in reverse order.
                var k = 0;
                // recBytesStr receives the reply as a hex string, which is read two characters per
                // byte further down.
                string recBytesStr = null;
                byte SOF, IC, DLEN, LEN;
                Byte PTR = 0;
                Byte param1, MSP, BCC;
                // Each CRC input array holds PTR plus the data bytes of one layout: 2 = 1 + 1, 5 =
                // 1 + 4 and 6 = 1 + 5.
                Byte[] crc_page5a, crc_page2a, crc_page2b;
                // wbyte holds up to five data bytes parsed from the text box, with the leftmost
                // hex pair in wbyte[0]. After the request string is built, the same variable is
                // reused for CRC_Check's result.
                var wbyte = new byte[5];
                // CRC starts as two zero bytes and is replaced by the computed checksum in a
                // layout branch. If no branch runs, these two zeros are what get written into the
                // string.
                var CRC = new byte[2];
                crc_page5a = new byte[2];
                crc_page2a = new byte[5];
                crc_page2b = new byte[6];
                // Bytes is sized for the largest frame, the five-byte write. LEN, command, IC,
                // DLEN, PTR, five data bytes, two CRC bytes, param1 and MSP make 14. Smaller
                // frames use only the first i entries.
                var Bytes = new byte[14];

                try
                {
                    // If a read on this port waits longer than 500 milliseconds, SerialPort raises
                    // TimeoutException. The handler at the end turns that into a message box.
                    serialPort1.ReadTimeout = 500;
                    // SerialPort rejects a change of ReadBufferSize while the port is open, so
                    // this line must stay before Open. The value 28 matches the threshold set just
                    // after.
                    serialPort1.ReadBufferSize = 28;
                    // If Open throws, the rest of the try block is skipped. The switch, frame
                    // building and send all depend on the port being open.
                    serialPort1.Open();
                    // ReceivedBytesThreshold is how many bytes must be waiting before SerialPort
                    // raises DataReceived. Unlike the buffer size, it may be set after Open. This
                    // method attaches no handler for that event.
                    serialPort1.ReceivedBytesThreshold = 28;
                    // Stop bits and parity are applied to the port that is already open. The baud
                    // rate and data bits are not set in this method, so whatever the port already
                    // has stays in force.
                    serialPort1.StopBits = StopBits.One;
                    serialPort1.Parity = Parity.None;
                    // SOF is sent as the first byte of the request string but kept out of
                    // Bytes, so the block check does not cover it.
                    SOF = 0x01;
                    // LEN gets its real value only from a matching case. An item with no case
                    // leaves it at 0 in both Bytes and the string.
                    LEN = 0x00;
                    // IC has the same value for every selection. The chosen page travels in
                    // PTR, not here.
                    IC = 0x32;
                    // DLEN also stays 0 unless a case sets it.
                    DLEN = 0x00;
                    // param1 and MSP are the fixed two-byte trailer written after the CRC in every
                    // layout. Both lie outside the CRC input arrays.
                    param1 = 0x0F;
                    MSP = 0x0A;
                    // Battery_Charge_button's caption is reset to its plain text on every program
                    // attempt that gets past Open.
                    Battery_Charge_button.Text = "Battery Charge";

                    // The selected page is carried in PTR as page * 4 + 1. For example, page
                    // 9 gives 37 = 0x25 and page 40 gives 161 = 0xA1. Page 3 uses 3 * 4 = 0x0C
                    // without the +1. Keep this pattern when adding a page.
                    switch (programpage_comboBox.SelectedItem.ToString())
                    {
                        // Pages 1 and 2 each take a single data byte, so their two cases differ
                        // only in PTR. They show the same six reply labels as page 3.
                        case "1":
                            PTR = 0x05;
                            // LEN counts the frame bytes that follow it in Bytes, up
                            // to and including MSP. A one-byte write has frame length i = 10, so
                            // the count is 10 - 1 = 9. The four-byte and five-byte cases use 0x0C
                            // (13 - 1) and 0x0D (14 - 1) for the same reason.
                            LEN = 0x09;
                            // DLEN is the bit length of the CRC-covered block plus its CRC.
                            // Here PTR, one data byte and two CRC bytes make 4 bytes, and 4 *
                            // 8 = 32 = 0x20. Four data bytes give 7 * 8 = 56 = 0x38, and five give
                            // 8 * 8 = 64 = 0x40.
                            DLEN = 0x20;
                            // The value is read as two hex characters, so empty text becomes 00
                            // and A becomes 0A. Text longer than two characters is not cut. A
                            // value above FF makes Byte.Parse throw OverflowException, and non-hex
                            // characters make it throw FormatException.
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(2, '0');
                            // The padded text is written back into the box before parsing, so the
                            // user sees exactly what was parsed and sent.
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 1;
                            // For the one-byte and four-byte pages, the six reply fields are
                            // labelled as a selection address, three serial number bytes, a
                            // manufacturer code and page 2. The boxes are filled in the order set
                            // further down.
                            U_Dat1_label.Text = "Sel. Addr.";
                            U_Dat2_label.Text = "Serial MSB";
                            U_Dat3_label.Text = "Serial ";
                            U_Dat4_label.Text = "Serial LSB";
                            U_Dat5_label.Text = "Man. Code";
                            U_Dat6_label.Text = "Page 2";
                            break;

                        case "2":
                            // 0x09 is 2 * 4 + 1. Everything else matches the page 1 case.
                            PTR = 0x09;
                            LEN = 0x09;
                            DLEN = 0x20;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(2, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 1;
                            U_Dat1_label.Text = "Sel. Addr.";
                            U_Dat2_label.Text = "Serial MSB";
                            U_Dat3_label.Text = "Serial ";
                            U_Dat4_label.Text = "Serial LSB";
                            U_Dat5_label.Text = "Man. Code";
                            U_Dat6_label.Text = "Page 2";
                            break;

                        case "3":
                            // Page 3 is the only four-byte write, so it alone leads to the branch
                            // that uses crc_page2a and a 13-byte frame.
                            PTR = 0x0C;
                            LEN = 0x0C;
                            DLEN = 0x38;
                            // Eight hex characters give four bytes. For example, 1234 pads to
                            // 00001234, giving wbyte[0] = 0x00, wbyte[1] = 0x00, wbyte[2] = 0x12
                            // and wbyte[3] = 0x34. Only the first eight characters are read, so
                            // extra text stays in the box but is not sent.
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(8, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            // wbyte[4] is not set here, so it keeps whatever it holds; the
                            // four-byte branch never reads it.
                            passedNumBytes = 4;
                            U_Dat1_label.Text = "Sel. Addr.";
                            U_Dat2_label.Text = "Serial MSB";
                            U_Dat3_label.Text = "Serial ";
                            U_Dat4_label.Text = "Serial LSB";
                            U_Dat5_label.Text = "Man. Code";
                            U_Dat6_label.Text = "Page 2";
                            break;

                        case "8":
                            // From page 8 on, every case is a five-byte write with LEN 0x0D and
                            // DLEN 0x40. Only PTR and the label text change from case to case.
                            PTR = 0x21;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            // Ten hex characters give five bytes. ABCDE pads to 00000ABCDE, so
                            // wbyte holds 00, 00, 0A, BC and DE from index 0 to 4. Characters past
                            // the tenth are ignored.
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            // In the five-byte pages, the first reply field is labelled page 2,
                            // and the other five carry the chosen page from its most to its least
                            // significant byte.
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 8 - MSB";
                            U_Dat3_label.Text = "Page 8";
                            U_Dat4_label.Text = "Page 8";
                            U_Dat5_label.Text = "Page 8";
                            U_Dat6_label.Text = "Page 8 - LSB";
                            break;

                        case "9":
                            PTR = 0x25;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 9 - MSB";
                            U_Dat3_label.Text = "Page 9";
                            U_Dat4_label.Text = "Page 9";
                            U_Dat5_label.Text = "Page 9";
                            U_Dat6_label.Text = "Page 9 - LSB";
                            break;

                        case "10":
                            // 10 * 4 + 1 = 41 = 0x29.
                            PTR = 0x29;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 10 - MSB";
                            U_Dat3_label.Text = "Page 10";
                            U_Dat4_label.Text = "Page 10";
                            U_Dat5_label.Text = "Page 10";
                            U_Dat6_label.Text = "Page 10 - LSB";
                            break;

                        case "11":
                            // 11 * 4 + 1 = 45 = 0x2D.
                            PTR = 0x2D;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 11 - MSB";
                            U_Dat3_label.Text = "Page 11";
                            U_Dat4_label.Text = "Page 11";
                            U_Dat5_label.Text = "Page 11";
                            U_Dat6_label.Text = "Page 11 - LSB";
                            break;

                        case "12":
                            PTR = 0x31;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 12 - MSB";
                            U_Dat3_label.Text = "Page 12";
                            U_Dat4_label.Text = "Page 12";
                            U_Dat5_label.Text = "Page 12";
                            U_Dat6_label.Text = "Page 12 - LSB";
                            break;

                        case "13":
                            PTR = 0x35;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 13 - MSB";
                            U_Dat3_label.Text = "Page 13";
                            U_Dat4_label.Text = "Page 13";
                            U_Dat5_label.Text = "Page 13";
                            U_Dat6_label.Text = "Page 13 - LSB";
                            break;

                        case "14":
                            PTR = 0x39;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 14 - MSB";
                            U_Dat3_label.Text = "Page 14";
                            U_Dat4_label.Text = "Page 14";
                            U_Dat5_label.Text = "Page 14";
                            U_Dat6_label.Text = "Page 14 - LSB";
                            break;

                        case "15":
                            PTR = 0x3D;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 15 - MSB";
                            U_Dat3_label.Text = "Page 15";
                            U_Dat4_label.Text = "Page 15";
                            U_Dat5_label.Text = "Page 15";
                            U_Dat6_label.Text = "Page 15 - LSB";
                            break;

                        case "40":
                            PTR = 0xA1;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 40 - MSB";
                            U_Dat3_label.Text = "Page 40";
                            U_Dat4_label.Text = "Page 40";
                            U_Dat5_label.Text = "Page 40";
                            U_Dat6_label.Text = "Page 40 - LSB";
                            break;

                        case "41":
                            // 41 * 4 + 1 = 165 = 0xA5. The run from 40 to 55 steps PTR by 4 each
                            // time.
                            PTR = 0xA5;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 41 - MSB";
                            U_Dat3_label.Text = "Page 41";
                            U_Dat4_label.Text = "Page 41";
                            U_Dat5_label.Text = "Page 41";
                            U_Dat6_label.Text = "Page 41 - LSB";
                            break;

                        case "42":
                            PTR = 0xA9;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 42 - MSB";
                            U_Dat3_label.Text = "Page 42";
                            U_Dat4_label.Text = "Page 42";
                            U_Dat5_label.Text = "Page 42";
                            U_Dat6_label.Text = "Page 42 - LSB";
                            break;

                        case "43":
                            PTR = 0xAD;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 43 - MSB";
                            U_Dat3_label.Text = "Page 43";
                            U_Dat4_label.Text = "Page 43";
                            U_Dat5_label.Text = "Page 43";
                            U_Dat6_label.Text = "Page 43 - LSB";
                            break;

                        case "44":
                            PTR = 0xB1;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 44 - MSB";
                            U_Dat3_label.Text = "Page 44";
                            U_Dat4_label.Text = "Page 44";
                            U_Dat5_label.Text = "Page 44";
                            U_Dat6_label.Text = "Page 44 - LSB";
                            break;

                        case "45":
                            PTR = 0xB5;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 45 - MSB";
                            U_Dat3_label.Text = "Page 45";
                            U_Dat4_label.Text = "Page 45";
                            U_Dat5_label.Text = "Page 45";
                            U_Dat6_label.Text = "Page 45 - LSB";
                            break;

                        case "46":
                            PTR = 0xB9;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 46 - MSB";
                            U_Dat3_label.Text = "Page 46";
                            U_Dat4_label.Text = "Page 46";
                            U_Dat5_label.Text = "Page 46";
                            U_Dat6_label.Text = "Page 46 - LSB";
                            break;

                        case "47":
                            PTR = 0xBD;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 47 - MSB";
                            U_Dat3_label.Text = "Page 47";
                            U_Dat4_label.Text = "Page 47";
                            U_Dat5_label.Text = "Page 47";
                            U_Dat6_label.Text = "Page 47 - LSB";
                            break;

                        case "48":
                            PTR = 0xC1;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 48 - MSB";
                            U_Dat3_label.Text = "Page 48";
                            U_Dat4_label.Text = "Page 48";
                            U_Dat5_label.Text = "Page 48";
                            U_Dat6_label.Text = "Page 48 - LSB";
                            break;

                        case "49":
                            PTR = 0xC5;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 49 - MSB";
                            U_Dat3_label.Text = "Page 49";
                            U_Dat4_label.Text = "Page 49";
                            U_Dat5_label.Text = "Page 49";
                            U_Dat6_label.Text = "Page 49 - LSB";
                            break;

                        case "50":
                            PTR = 0xC9;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 50 - MSB";
                            U_Dat3_label.Text = "Page 50";
                            U_Dat4_label.Text = "Page 50";
                            U_Dat5_label.Text = "Page 50";
                            U_Dat6_label.Text = "Page 50 - LSB";
                            break;

                        case "51":
                            PTR = 0xCD;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 51 - MSB";
                            U_Dat3_label.Text = "Page 51";
                            U_Dat4_label.Text = "Page 51";
                            U_Dat5_label.Text = "Page 51";
                            U_Dat6_label.Text = "Page 51 - LSB";
                            break;

                        case "52":
                            PTR = 0xD1;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 52 - MSB";
                            U_Dat3_label.Text = "Page 52";
                            U_Dat4_label.Text = "Page 52";
                            U_Dat5_label.Text = "Page 52";
                            U_Dat6_label.Text = "Page 52 - LSB";
                            break;

                        case "53":
                            PTR = 0xD5;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 53 - MSB";
                            U_Dat3_label.Text = "Page 53";
                            U_Dat4_label.Text = "Page 53";
                            U_Dat5_label.Text = "Page 53";
                            U_Dat6_label.Text = "Page 53 - LSB";
                            break;

                        case "54":
                            PTR = 0xD9;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 54 - MSB";
                            U_Dat3_label.Text = "Page 54";
                            U_Dat4_label.Text = "Page 54";
                            U_Dat5_label.Text = "Page 54";
                            U_Dat6_label.Text = "Page 54 - LSB";
                            break;

                        case "55":
                            // Page 55 is the last case: 55 * 4 + 1 = 221 = 0xDD. With the same
                            // pattern, the highest page whose PTR still fits in one byte is 63,
                            // which gives 253 = 0xFD.
                            PTR = 0xDD;
                            LEN = 0x0D;
                            DLEN = 0x40;
                            programpage_textbox.Text = programpage_textbox.Text.ToString().PadLeft(10, '0');
                            wbyte[0] = Byte.Parse(programpage_textbox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[1] = Byte.Parse(programpage_textbox.Text.Substring(2, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[2] = Byte.Parse(programpage_textbox.Text.Substring(4, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[3] = Byte.Parse(programpage_textbox.Text.Substring(6, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            wbyte[4] = Byte.Parse(programpage_textbox.Text.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                            passedNumBytes = 5;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 55 - MSB";
                            U_Dat3_label.Text = "Page 55";
                            U_Dat4_label.Text = "Page 55";
                            U_Dat5_label.Text = "Page 55";
                            U_Dat6_label.Text = "Page 55 - LSB";
                            break;

                    }
                    // passedNumBytes picks the frame layout. A combo item with no case leaves it
                    // at 0, so no branch runs and i stays 0. Only the header, the two zero bytes
                    // of CRC and the fixed trailer then reach the string below.
                    if (passedNumBytes == 1)
                    {
                        // In the one-byte layout the CRC input is just PTR and the data byte. It
                        // goes through the same byteflip, checksum and byteflip steps as the
                        // five-byte branch.
                        crc_page5a[0] = PTR;
                        crc_page5a[1] = wbyte[0];
                        CRC = byteflip(crc.ComputeChecksumBytes(byteflip(crc_page5a)));
                        // The frame in Bytes here is LEN, command, IC, DLEN, PTR, data, two CRC
                        // bytes, param1 and MSP. command is not a local, so whatever value it
                        // holds at click time goes into both Bytes and the string.
                        Bytes[0] = LEN;
                        Bytes[1] = command;
                        // IC, DLEN and PTR sit at the same indexes 2 to 4 in all three layouts.
                        // Only what follows PTR shifts with the data length.
                        Bytes[2] = IC;
                        Bytes[3] = DLEN;
                        Bytes[4] = PTR;
                        Bytes[5] = wbyte[0];
                        // The CRC bytes come right after the last data byte, so their index moves
                        // from 6 here to 9 and 10 in the four-byte and five-byte layouts.
                        Bytes[6] = CRC[0];
                        Bytes[7] = CRC[1];
                        Bytes[8] = param1;
                        Bytes[9] = MSP;
                        // i = 10 marks Bytes[0..9] as the frame. Bytes[10..13] keep their initial
                        // zeros and are left out of the block check.
                        i = 0x0A;
                    }
                    else if (passedNumBytes == 4)
                    {
                        // The four data bytes enter the CRC and the frame in the reverse of their
                        // text order, so the last hex pair typed comes right after PTR. With
                        // 11223344 typed, the CRC input is PTR, 44, 33, 22, 11.
                        crc_page2a[0] = PTR;
                        crc_page2a[1] = wbyte[3];
                        crc_page2a[2] = wbyte[2];
                        crc_page2a[3] = wbyte[1];
                        crc_page2a[4] = wbyte[0];
                        CRC = byteflip(crc.ComputeChecksumBytes(byteflip(crc_page2a)));
                        // Bytes[5..8] repeat the same reversed order, so the CRC is computed over
                        // the data exactly as it appears in the frame.
                        Bytes[0] = LEN;
                        Bytes[1] = command;
                        Bytes[2] = IC;
                        Bytes[3] = DLEN;
                        Bytes[4] = PTR;
                        Bytes[5] = wbyte[3];
                        Bytes[6] = wbyte[2];
                        Bytes[7] = wbyte[1];
                        Bytes[8] = wbyte[0];
                        Bytes[9] = CRC[0];
                        Bytes[10] = CRC[1];
                        Bytes[11] = param1;
                        Bytes[12] = MSP;
                        // Bytes[13] keeps its initial zero and is outside the frame length given
                        // to BCC_calc.
                        i = 0x0D; //13
                    }
                    else if (passedNumBytes == 5)
                    {
                        // The CRC covers only PTR and the data bytes, in the order they take
                        // in the frame. LEN, command, IC and DLEN are outside
                        // it. The CRC is computed on the byteflip of this array, and its result
                        // goes through byteflip again before two bytes of it are placed in the
                        // frame.
                        crc_page2b[0] = PTR;
                        // This uses the same reversal as the four-byte case. For the text
                        // 0102030405, the CRC input and the frame's data are 05, 04, 03, 02, 01
                        // after PTR.
                        crc_page2b[1] = wbyte[4];
                        crc_page2b[2] = wbyte[3];
                        crc_page2b[3] = wbyte[2];
                        crc_page2b[4] = wbyte[1];
                        crc_page2b[5] = wbyte[0];
                        CRC = byteflip(crc.ComputeChecksumBytes(byteflip(crc_page2b)));
                        Bytes[0] = LEN;
                        Bytes[1] = command;
                        Bytes[2] = IC;
                        Bytes[3] = DLEN;
                        Bytes[4] = PTR;
                        Bytes[5] = wbyte[4];
                        Bytes[6] = wbyte[3];
                        Bytes[7] = wbyte[2];
                        Bytes[8] = wbyte[1];
                        Bytes[9] = wbyte[0];
                        // CRC[0] is placed before CRC[1], both here and in the string. Whatever
                        // byte order the second byteflip produces is therefore the order that is
                        // sent.
                        Bytes[10] = CRC[0];
                        Bytes[11] = CRC[1];
                        Bytes[12] = param1;
                        Bytes[13] = MSP;
                        i = 0x0E; //14
                    }


                    // i is the number of leading Bytes entries that make up the frame (10, 13 or
                    // 14), so the block check runs from LEN through MSP. SOF
                    // is sent first but is not in Bytes, so it is outside this check, and the
                    // check byte itself is appended last.
                    BCC = BCC_calc(Bytes, i);

                    // This string must list the same bytes in the same order as Bytes[0..i-1],
                    // with SOF in front and BCC at the end. Otherwise the block check
                    // that is sent no longer matches the bytes that are sent. A five-byte write
                    // gives 1 + 14 + 1 = 16 bytes, i.e. 32 hex characters; a one-byte write gives
                    // 12 bytes, i.e. 24 characters.
                    sb.Append(SOF.ToString("X2"));
                    // LEN through PTR are written in the same order as Bytes[0..4].
                    sb.Append(LEN.ToString("X2"));
                    sb.Append(command.ToString("X2"));
                    sb.Append(IC.ToString("X2"));
                    sb.Append(DLEN.ToString("X2"));
                    sb.Append(PTR.ToString("X2"));

                    // The loop counts k down from passedNumBytes to 1 and appends wbyte[k - 1]
                    // each time, so the data goes out in reverse order, matching Bytes. For four
                    // bytes it appends wbyte[3], [2], [1], [0]. With passedNumBytes at 0 it
                    // appends nothing.
                    k = passedNumBytes;
                    while (k > 0)
                    {
                        k--;
                        sb.Append(wbyte[k].ToString("X2"));
                    };
                    // The CRC pair and the trailer follow the data, in the same positions they
                    // take after the data in Bytes.
                    sb.Append(CRC[0].ToString("X2"));
                    sb.Append(CRC[1].ToString("X2"));
                    sb.Append(param1.ToString("X2"));
                    sb.Append(MSP.ToString("X2"));
                    // BCC is the one byte in the string that is not in Bytes. It closes the
                    // request.
                    sb.Append(BCC.ToString("X2"));

                    // The request is shown before COM_Transceive is called, so it stays visible
                    // even if the exchange throws.
                    computedByteString = sb.ToString();
                    txsend_textBox.Text = computedByteString;
                    recBytesStr = COM_Transceive(computedByteString);

                    // From here wbyte holds CRC_Check's result for the reply. The write data is no
                    // longer needed because the request string is already built, and only the
                    // first two entries of the result are read.
                    wbyte = CRC_Check(recBytesStr);

                    // The six reply boxes are made visible whatever CRC_Check decided, so after a
                    // failed check they appear as blank boxes.
                    U_Dat1_textBox.Visible = true;
                    U_Dat2_textBox.Visible = true;
                    U_Dat3_textBox.Visible = true;
                    U_Dat4_textBox.Visible = true;
                    U_Dat5_textBox.Visible = true;
                    U_Dat6_textBox.Visible = true;

                    // Both result bytes must be zero to count as a correct reply. Any other value
                    // takes the failed branch.
                    if ((wbyte[0] == 0) && (wbyte[1] == 0))
                    {
                        // CRC Correct msg
                        Pass_Fail_textBox.Text = "CRC Correct";
                        // Lime marks the reply as accepted before any of its fields are parsed. A
                        // parse error below still leaves this status in place while the exception
                        // handler reports it.
                        Pass_Fail_textBox.BackColor = Color.Lime;

                        // Reply fields start at hex character 8, which is reply byte 4, and each
                        // takes two characters. They go to the boxes in the order 1, 6, 5, 4, 3,
                        // 2, so reply byte 5 lands in U_Dat6 and byte 9 in U_Dat2. A reply shorter
                        // than 22 characters makes Substring throw ArgumentOutOfRangeException.
                        U_Dat1_textBox.Text = recBytesStr.Substring(8, 2).ToString().ToUpper();
                        U_Dat6_textBox.Text = recBytesStr.Substring(10, 2).ToString().ToUpper();
                        U_Dat5_textBox.Text = recBytesStr.Substring(12, 2).ToString().ToUpper();
                        U_Dat4_textBox.Text = recBytesStr.Substring(14, 2).ToString().ToUpper();
                        U_Dat3_textBox.Text = recBytesStr.Substring(16, 2).ToString().ToUpper();
                        U_Dat2_textBox.Text = recBytesStr.Substring(18, 2).ToString().ToUpper();

                        // The status byte at characters 20 and 21 (reply byte 10) is tested for
                        // bit 0x02 before bit 0x01, so 0x02 takes priority. 0x03 shows locked and
                        // not programmed, 0x01 shows programmed and unlocked, and 0x00 shows not
                        // programmed and unlocked. Non-hex characters there throw FormatException.
                        if ((Byte.Parse(recBytesStr.Substring(20, 2).ToString(), System.Globalization.NumberStyles.HexNumber) & 0x02) == 0x02)
                        {
                            // Set bit 0x02 wins whatever bit 0x01 holds, so a locked page is
                            // always reported as not programmed.
                            program_done_textBox.Text = "Not programmed";
                            program_done_textBox.BackColor = Color.Red;
                            lock_unlock_textBox.Text = "Page Locked";
                            lock_unlock_textBox.BackColor = Color.Red;
                        }
                        else if ((Byte.Parse(recBytesStr.Substring(20, 2).ToString(), System.Globalization.NumberStyles.HexNumber) & 0x01) == 0x01)
                        {
                            // This branch is reached only when bit 0x02 is clear and bit 0x01 is
                            // set.
                            program_done_textBox.Text = "Programmed";
                            program_done_textBox.BackColor = Color.Lime;
                            lock_unlock_textBox.Text = "Page Unlocked";
                            lock_unlock_textBox.BackColor = Color.Lime;
                        }
                        else
                        {
                            // Both bits are clear, so the page is reported as unlocked but not
                            // programmed.
                            program_done_textBox.Text = "Not programmed";
                            program_done_textBox.BackColor = Color.Red;
                            lock_unlock_textBox.Text = "Page Unlocked";
                            lock_unlock_textBox.BackColor = Color.Lime;
                        }
                    }
                    else
                    {
                        // CRC failed
                        Pass_Fail_textBox.Text = "CRC Failed";
                        // After a failed check nothing in the reply is parsed. The status boxes
                        // are set to fixed values, and the lock state is shown as undefined in
                        // yellow, apart from the red of a definite failure. The six reply fields
                        // keep the blank text set at the start.
                        Pass_Fail_textBox.BackColor = Color.Red;
                        program_done_textBox.Text = "Not programmed";
                        program_done_textBox.BackColor = Color.Red;
                        lock_unlock_textBox.Text = "Lock undefined";
                        lock_unlock_textBox.BackColor = Color.Yellow;
                    }

                }
                catch (UnauthorizedAccessException unauthorized)
                {
                    // Only these four exception types are handled here, and each message names
                    // the selected page. UnauthorizedAccessException is raised by Open when the
                    // port is already in use.
                    MessageBox.Show("Programm Page " + programpage_comboBox.SelectedItem.ToString() + ": " + unauthorized.Message, "Serial Communication Error");
                }
                catch (FormatException format)
                {
                    // FormatException comes from Byte.Parse, either on the typed value when it
                    // holds non-hex characters or on the reply's status byte. The typed value has
                    // already been padded and written back into the box by then.
                    MessageBox.Show("Programm Page " + programpage_comboBox.SelectedItem.ToString() + ": " + format.Message, "Serial Communication Error");
                }
                catch (TimeoutException timeout)
                {
                    // TimeoutException arises when a read on the port runs past the ReadTimeout
                    // set above. The request string is already shown in txsend_textBox at that
                    // point.
                    MessageBox.Show("Programm Page " + programpage_comboBox.SelectedItem.ToString() + ": " + timeout.Message, "Serial Communication Error");
                }
                catch (IOException io)
                {
                    // Open raises this when the selected port no longer exists.
                    MessageBox.Show("Programm Page " + programpage_comboBox.SelectedItem.ToString() + ": " + io.Message, "Serial Communication Error");
                }
            }
        }
    }
}
