/*
 * Drives an RFID reader over a serial port from a Windows Forms window. The Read Page button
 * handler builds a hex-text command frame (start byte, length, command, IC, data length, page
 * pointer, parameter, MSP, then an XOR check byte from BCC_calc) and sends it through
 * COM_Transceive. It checks the reply with CRC_Check and, if the check passes, splits the reply
 * into the result boxes and reads a lock flag. The form field command is shared by every frame
 * built here, and the constructor presets the combo boxes and text boxes the handlers read.
 * SetText lets any thread append text to readpage_textbox.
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
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Sets the length of the two per-port arrays below to 256 entries each.
        /// </summary>
        private const int MAX_COM_PORTS = 256;
        private string error = "0";

        /// <summary>
        /// SetText wraps itself in this delegate so it can re-run on the UI thread.
        /// </summary>
        delegate void SetTextCallback(string text);

        /// <summary>
        /// Parallel to ReaderStringFoundOnCOM: both arrays have MAX_COM_PORTS entries, so index i
        /// in each refers to the same slot.
        /// </summary>
        private bool[] ReaderFoundOnCOM = new bool[MAX_COM_PORTS];
        private string[] ReaderStringFoundOnCOM = new string[MAX_COM_PORTS];
        // Display Current Bytes and #Display Current Bytes from Picotag Command Code

        // Select this bit to show the current bytes
        private byte command = 0x06;              //Change to 0x06h for Display Current Bytes command OR 0x0Ch for Display Current Bytes from Picotag



        /// <summary>
        /// The constructor sets default selections so that the handlers have a page, LED colour and
        /// data fields to read on the first click.
        /// </summary>
        public Form1()
        {
            // Must run before the lines below, because it creates the controls they assign to;
            // otherwise they would be null.
            this.InitializeComponent();
            // Selecting the string "1" only works if the combo box items hold an equal string. The
            // Read Page switch matches on SelectedItem.ToString(), so this default gives page
            // pointer 0x04.
            this.readpage_comboBox.SelectedItem = "1";

            this.programpage_comboBox.SelectedItem = "8";
            // Ten hex characters give a 5-byte default for the program page data, and the MSP
            // access default below has twelve characters, which is 6 bytes.
            this.programpage_textbox.Text = "0000000000";
            this.MSPAccess_textBox.Text = "000000000000";
            this.Configure_Push_testBox.Text = "04";
            this.Configure_MSP_Access_textBox.Text = "04";
            this.MSPAccess_Selective_textBox.Text = "00";
            this.lockpage_comboBox.SelectedItem = "8";
            this.Choose_LED_comboBox.SelectedItem = "green";

        }


        // This can allow the application to handle a thread cross exception

        private void SetText(string text)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.readpage_textbox.InvokeRequired)
            {
                // On a worker thread, Invoke runs SetText again on the thread that created the
                // control and waits for it to finish. In that second call InvokeRequired is false,
                // so it goes to AppendText.
                SetTextCallback d = new SetTextCallback(SetText);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                // AppendText adds to the existing contents without clearing them, so successive
                // calls build up a log.
                this.readpage_textbox.AppendText(text);
            }
        }

        //Calculation of BCC check bytes
        public byte BCC_calc(byte[] bytes, int length)
        {
            // The XOR starts from bytes[0] and the loop begins at 1, so the result covers indices
            // 0 to length-1. For a length of 0 or 1 it returns bytes[0]. An empty array throws
            // IndexOutOfRangeException.
            int BCC = bytes[0];

            for (int i = 1; i < length; i++)
            {
                // XOR is order-independent and zero bytes have no effect. For example, {0x06,
                // 0x32, 0x08} gives 0x06^0x32 = 0x34, then 0x34^0x08 = 0x3C.
                BCC = (BCC ^ bytes[i]);
            }
            return (byte)BCC;
        }


        //Calculation of LRC check bytes
        public byte LRC_calc(byte[] bytes, int length)
        {
            // Unlike BCC_calc, this starts from 0 and the loop begins at 1, so bytes[0] is left
            // out. {0x01, 0x06, 0x32} with a length of 3 gives 0x06^0x32 = 0x34.
            int LRC = 0;

            for (int i = 1; i < length; i++)
            {
                LRC = (LRC ^ bytes[i]);
            }
            return (byte)LRC;
        }

        //Method to flip or translate HEX response string to bit data
        public byte[] byteflip(byte[] bytes)
        {
            // Reverses the bit order of each byte in place and returns the same array, so the
            // caller's array is changed as well.
            Int32 total;

            for (int i = 0; i < bytes.Length; i++)
            {
                total = 0;
                // Each set bit adds its mirror position: 0x80↔0x01, 0x40↔0x02, and so on. For
                // example, 0x0A (00001010) has bits 0x08 and 0x02 set, giving 0x10 + 0x40 = 0x50.
                if ((bytes[i] & 0x80) == 0x80) total += 0x01;
                if ((bytes[i] & 0x40) == 0x40) total += 0x02;
                if ((bytes[i] & 0x20) == 0x20) total += 0x04;
                if ((bytes[i] & 0x10) == 0x10) total += 0x08;
                if ((bytes[i] & 0x08) == 0x08) total += 0x10;
                if ((bytes[i] & 0x04) == 0x04) total += 0x20;
                if ((bytes[i] & 0x02) == 0x02) total += 0x40;
                if ((bytes[i] & 0x01) == 0x01) total += 0x80;
                // The cast is safe because the eight additions sum to at most 0xFF.
                bytes[i] = (byte)total;
            }
            return bytes;
        }


        //Read Page Button Function
        private void ReadPage_button_Click_1(object sender, EventArgs e)
        {
            // The frame is built as uppercase hex text, two characters per byte, in the order SOF,
            // LEN, command, IC, DLEN, PTR, param1, MSP, BCC.
            var builder = new StringBuilder();
            string mystring;
            // SOF is an int rather than a byte, but ToString("X2") still yields the two characters
            // "01".
            var SOF = 0x01;
            byte LEN = 0x06;
            byte IC = 0x32;
            byte DLEN = 0x08;
            // PTR keeps 0x00 when the selected page matches no case in the switch below.
            byte PTR = 0x00; //pointer with 0x20 offset considered instead of 0x00ff

            byte param1 = 0;
            byte BCC;
            byte MSP = 0x0A;

            // Indices 0–4 and 6–7 mirror the frame after SOF. Index 5 is never assigned and stays
            // 0, so it does not change the XOR. SOF is not in this buffer, so the check byte does
            // not cover it.
            byte[] bccbytes = new byte[8];

            //to clear text box before a command is sent
            readpage_textbox.Clear();
            // Clearing the sent-frame box means that a click which returns early shows no stale
            // frame.
            txsend_textBox.Clear();

            // reset serial port before open
            serialPort1.Close();

            // Determines whether actually a valid port was selected or not, no valid port shows a message in the status box
            if (COMPorts.SelectedItem == null)
            {
                // The method returns here before Open, so the port stays closed after the Close
                // above.
                Pass_Fail_textBox.Text = "No valid COM connection";
                Pass_Fail_textBox.BackColor = Color.Red;
                return;
            }


            // Results from the previous read are cleared. If the CRC check fails or an exception
            // is caught, these boxes stay empty.
            U_Dat1_textBox.Text = "";
            U_Dat6_textBox.Text = "";
            U_Dat5_textBox.Text = "";
            U_Dat4_textBox.Text = "";
            U_Dat3_textBox.Text = "";
            U_Dat2_textBox.Text = "";
            //to clear tag read answers from previous commands


            string rdresponse = null;
            // This placeholder is replaced by the array that CRC_Check returns.
            byte[] CRC_Result = new byte[2];     //to store crc check results       




            //SELECT COMMAND - Return Tag info if in Range

            Battery_Charge_button.Text = "Battery Charge";

            // Open and the read use serialPort1's existing PortName. This handler only checks that
            // COMPorts has a selection, and it does not close the port at the end. The Close at
            // the start of the next click releases the port.
            try
            {
                // A read on serialPort1 that waits more than 500 ms throws TimeoutException, which
                // is caught below.
                serialPort1.ReadTimeout = 500;
                // SerialPort rejects a change to ReadBufferSize while the port is open, so this
                // must come before Open.
                serialPort1.ReadBufferSize = 28;            //Sets buffer to hold 28 characters if response needed
                // Open throws UnauthorizedAccessException when the port is already in use and
                // IOException for an invalid port state; both are caught below. Calling Open on a
                // port that is already open would throw, which is why Close runs first.
                serialPort1.Open();
                // This is the number of received bytes that must be in the buffer before
                // SerialPort raises its DataReceived event.
                serialPort1.ReceivedBytesThreshold = 28;    //Line terminator set to 28 char
                // These settings are applied to the port after Open: one stop bit and no parity.
                serialPort1.StopBits = StopBits.One;
                serialPort1.Parity = Parity.None;

                bccbytes[0] = LEN;
                // Because the command field goes into both the frame and the check buffer,
                // changing it between 0x06 and 0x0C updates the BCC as well.
                bccbytes[1] = command;
                bccbytes[2] = IC;
                bccbytes[3] = DLEN;
                bccbytes[6] = param1;
                bccbytes[7] = MSP;

                //sets the page pointer depending on the GUI selection
                switch (readpage_comboBox.SelectedItem.ToString())
                {
                    // Each case sets PTR to the page number times 4: 1→0x04, 8→0x20, 30→0x78,
                    // 55→0xDC. Pages 1–3 label the result boxes with serial and manufacturer
                    // fields.
                    case "1":
                        PTR = 0x04;
                        U_Dat1_label.Text = "Sel. Addr.";
                        U_Dat2_label.Text = "Serial MSB";
                        U_Dat3_label.Text = "Serial ";
                        U_Dat4_label.Text = "Serial LSB";
                        U_Dat5_label.Text = "Man. Code";
                        U_Dat6_label.Text = "Page 2"; break;
                    // The labels only change when a case matches. An unlisted page keeps the
                    // previous labels and sends PTR 0x00.
                    case "2":
                        PTR = 0x08;
                        U_Dat1_label.Text = "Sel. Addr.";
                        U_Dat2_label.Text = "Serial MSB";
                        U_Dat3_label.Text = "Serial ";
                        U_Dat4_label.Text = "Serial LSB";
                        U_Dat5_label.Text = "Man. Code";
                        U_Dat6_label.Text = "Page 2"; break;
                    case "3":
                        PTR = 0x0C;
                        U_Dat1_label.Text = "Sel. Addr.";
                        U_Dat2_label.Text = "Serial MSB";
                        U_Dat3_label.Text = "Serial ";
                        U_Dat4_label.Text = "Serial LSB";
                        U_Dat5_label.Text = "Man. Code";
                        U_Dat6_label.Text = "Page 2"; break;
                    // Pages 8–15 and 40–55 share one layout: U_Dat1 shows page 2, and U_Dat2 to
                    // U_Dat6 show the selected page from MSB to LSB.
                    case "8":
                        PTR = 0x20;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 8 - MSB";
                        U_Dat3_label.Text = "Page 8";
                        U_Dat4_label.Text = "Page 8";
                        U_Dat5_label.Text = "Page 8";
                        U_Dat6_label.Text = "Page 8 - LSB"; break;
                    case "9":
                        PTR = 0x24;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 9 - MSB";
                        U_Dat3_label.Text = "Page 9";
                        U_Dat4_label.Text = "Page 9";
                        U_Dat5_label.Text = "Page 9";
                        U_Dat6_label.Text = "Page 9 - LSB"; break;
                    case "10":
                        PTR = 0x28;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 10 - MSB";
                        U_Dat3_label.Text = "Page 10";
                        U_Dat4_label.Text = "Page 10";
                        U_Dat5_label.Text = "Page 10";
                        U_Dat6_label.Text = "Page 10 - LSB"; break;
                    case "11":
                        PTR = 0x2C;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 11 - MSB";
                        U_Dat3_label.Text = "Page 11";
                        U_Dat4_label.Text = "Page 11";
                        U_Dat5_label.Text = "Page 11";
                        U_Dat6_label.Text = "Page 11 - LSB"; break;
                    case "12":
                        PTR = 0x30;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 12 - MSB";
                        U_Dat3_label.Text = "Page 12";
                        U_Dat4_label.Text = "Page 12";
                        U_Dat5_label.Text = "Page 12";
                        U_Dat6_label.Text = "Page 12 - LSB"; break;
                    case "13":
                        PTR = 0x34;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 13 - MSB";
                        U_Dat3_label.Text = "Page 13";
                        U_Dat4_label.Text = "Page 13";
                        U_Dat5_label.Text = "Page 13";
                        U_Dat6_label.Text = "Page 13 - LSB"; break;
                    case "14":
                        PTR = 0x38;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 14 - MSB";
                        U_Dat3_label.Text = "Page 14";
                        U_Dat4_label.Text = "Page 14";
                        U_Dat5_label.Text = "Page 14";
                        U_Dat6_label.Text = "Page 14 - LSB"; break;
                    case "15":
                        PTR = 0x3C;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 15 - MSB";
                        U_Dat3_label.Text = "Page 15";
                        U_Dat4_label.Text = "Page 15";
                        U_Dat5_label.Text = "Page 15";
                        U_Dat6_label.Text = "Page 15 - LSB"; break;
                    // Page 30 has its own layout, with function definitions, a manufacturer code
                    // and three serial-number fields.
                    case "30":
                        PTR = 0x78;
                        U_Dat1_label.Text = "Func Def 1";
                        U_Dat2_label.Text = "Func Def 2";
                        U_Dat3_label.Text = "Man. Code";
                        U_Dat4_label.Text = "Serial Nr.";
                        U_Dat5_label.Text = "Serial Nr.";
                        U_Dat6_label.Text = "Serial Nr."; break;
                    case "40":
                        // 40 × 4 = 160 = 0xA0. The pointer grows by 4 for each page, up to 0xDC
                        // for page 55.
                        PTR = 0xA0;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 40 - MSB";
                        U_Dat3_label.Text = "Page 40";
                        U_Dat4_label.Text = "Page 40";
                        U_Dat5_label.Text = "Page 40";
                        U_Dat6_label.Text = "Page 40 - LSB"; break;
                    case "41":
                        PTR = 0xA4;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 41 - MSB";
                        U_Dat3_label.Text = "Page 41";
                        U_Dat4_label.Text = "Page 41";
                        U_Dat5_label.Text = "Page 41";
                        U_Dat6_label.Text = "Page 41 - LSB"; break;
                    case "42":
                        PTR = 0xA8;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 42 - MSB";
                        U_Dat3_label.Text = "Page 42";
                        U_Dat4_label.Text = "Page 42";
                        U_Dat5_label.Text = "Page 42";
                        U_Dat6_label.Text = "Page 42 - LSB"; break;
                    case "43":
                        PTR = 0xAC;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 43 - MSB";
                        U_Dat3_label.Text = "Page 43";
                        U_Dat4_label.Text = "Page 43";
                        U_Dat5_label.Text = "Page 43";
                        U_Dat6_label.Text = "Page 43 - LSB"; break;
                    case "44":
                        PTR = 0xB0;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 44 - MSB";
                        U_Dat3_label.Text = "Page 44";
                        U_Dat4_label.Text = "Page 44";
                        U_Dat5_label.Text = "Page 44";
                        U_Dat6_label.Text = "Page 44 - LSB"; break;
                    case "45":
                        PTR = 0xB4;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 45 - MSB";
                        U_Dat3_label.Text = "Page 45";
                        U_Dat4_label.Text = "Page 45";
                        U_Dat5_label.Text = "Page 45";
                        U_Dat6_label.Text = "Page 45 - LSB"; break;
                    case "46":
                        PTR = 0xB8;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 46 - MSB";
                        U_Dat3_label.Text = "Page 46";
                        U_Dat4_label.Text = "Page 46";
                        U_Dat5_label.Text = "Page 46";
                        U_Dat6_label.Text = "Page 46 - LSB"; break;
                    case "47":
                        PTR = 0xBC;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 47 - MSB";
                        U_Dat3_label.Text = "Page 47";
                        U_Dat4_label.Text = "Page 47";
                        U_Dat5_label.Text = "Page 47";
                        U_Dat6_label.Text = "Page 47 - LSB"; break;
                    case "48":
                        PTR = 0xC0;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 48 - MSB";
                        U_Dat3_label.Text = "Page 48";
                        U_Dat4_label.Text = "Page 48";
                        U_Dat5_label.Text = "Page 48";
                        U_Dat6_label.Text = "Page 48 - LSB"; break;
                    case "49":
                        PTR = 0xC4;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 49 - MSB";
                        U_Dat3_label.Text = "Page 49";
                        U_Dat4_label.Text = "Page 49";
                        U_Dat5_label.Text = "Page 49";
                        U_Dat6_label.Text = "Page 49 - LSB"; break;
                    case "50":
                        PTR = 0xC8;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 50 - MSB";
                        U_Dat3_label.Text = "Page 50";
                        U_Dat4_label.Text = "Page 50";
                        U_Dat5_label.Text = "Page 50";
                        U_Dat6_label.Text = "Page 50 - LSB"; break;
                    case "51":
                        PTR = 0xCC;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 51 - MSB";
                        U_Dat3_label.Text = "Page 51";
                        U_Dat4_label.Text = "Page 51";
                        U_Dat5_label.Text = "Page 51";
                        U_Dat6_label.Text = "Page 51 - LSB"; break;
                    case "52":
                        PTR = 0xD0;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 52 - MSB";
                        U_Dat3_label.Text = "Page 52";
                        U_Dat4_label.Text = "Page 52";
                        U_Dat5_label.Text = "Page 52";
                        U_Dat6_label.Text = "Page 52 - LSB"; break;
                    case "53":
                        PTR = 0xD4;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 53 - MSB";
                        U_Dat3_label.Text = "Page 53";
                        U_Dat4_label.Text = "Page 53";
                        U_Dat5_label.Text = "Page 53";
                        U_Dat6_label.Text = "Page 53 - LSB"; break;
                    case "54":
                        PTR = 0xD8;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 54 - MSB";
                        U_Dat3_label.Text = "Page 54";
                        U_Dat4_label.Text = "Page 54";
                        U_Dat5_label.Text = "Page 54";
                        U_Dat6_label.Text = "Page 54 - LSB"; break;
                    case "55":
                        PTR = 0xDC;
                        U_Dat1_label.Text = "Page 2";
                        U_Dat2_label.Text = "Page 55 - MSB";
                        U_Dat3_label.Text = "Page 55";
                        U_Dat4_label.Text = "Page 55";
                        U_Dat5_label.Text = "Page 55";
                        // The last listed page is 55, whose pointer is 55 × 4 = 220 = 0xDC.
                        U_Dat6_label.Text = "Page 55 - LSB"; break;
                }

                // Frames always have nine bytes, which is 18 hex characters.
                builder.Append(SOF.ToString("X2"));
                builder.Append(LEN.ToString("X2"));
                builder.Append(command.ToString("X2"));
                builder.Append(IC.ToString("X2"));
                builder.Append(DLEN.ToString("X2"));
                builder.Append(PTR.ToString("X2"));
                builder.Append(param1.ToString("X2"));
                builder.Append(MSP.ToString("X2"));

                // append BCC from bcc bytes
                bccbytes[4] = PTR;
                // PTR is stored at index 4 only after the switch, so the check byte uses the
                // chosen page. Page 1 with command 0x06 gives 06^06 = 00, ^32 = 32, ^08 = 3A, ^04
                // = 3E, ^00 = 3E, ^0A = 34, so the frame is "010606320804000A34".
                BCC = BCC_calc(bccbytes, 8);
                builder.Append(BCC.ToString("X2"));

                mystring = builder.ToString();

                // The exact text about to be sent is displayed, which lets the user compare it
                // with the reader's reply.
                txsend_textBox.Text = mystring;

                // The hex text goes to COM_Transceive, which returns the reader's reply as a
                // string. All parsing below works on character offsets into that string.
                rdresponse = COM_Transceive(mystring);

                // The reply counts as valid only when both bytes returned by CRC_Check are zero.
                CRC_Result = CRC_Check(rdresponse);

                // The boxes become visible whatever the CRC outcome; on failure they stay empty.
                U_Dat1_textBox.Visible = true;
                U_Dat2_textBox.Visible = true;
                U_Dat3_textBox.Visible = true;
                U_Dat4_textBox.Visible = true;
                U_Dat5_textBox.Visible = true;
                U_Dat6_textBox.Visible = true;
                //shows these boxes even if there is no real input data

                if (CRC_Result[0] == 0x00 && CRC_Result[1] == 0x00)
                {

                    Pass_Fail_textBox.Text = "CRC Correct";
                    Pass_Fail_textBox.BackColor = Color.Lime;

                    // Reply bytes are read as two-character pairs: reply byte 4 (chars 8–9) goes
                    // to U_Dat1, and bytes 5–9 fill U_Dat6 up to U_Dat2 in reverse. The last byte,
                    // at chars 18–19, lands in the box labelled MSB. The reply needs at least 22
                    // characters for the lock check below.
                    U_Dat1_textBox.Text = rdresponse.Substring(8, 2).ToString().ToUpper();
                    U_Dat6_textBox.Text = rdresponse.Substring(10, 2).ToString().ToUpper();
                    U_Dat5_textBox.Text = rdresponse.Substring(12, 2).ToString().ToUpper();
                    U_Dat4_textBox.Text = rdresponse.Substring(14, 2).ToString().ToUpper();
                    U_Dat3_textBox.Text = rdresponse.Substring(16, 2).ToString().ToUpper();
                    U_Dat2_textBox.Text = rdresponse.Substring(18, 2).ToString().ToUpper();

                    // Reply byte 10 (chars 20–21) is parsed as hex, and bit 0x02 is treated as the
                    // lock flag. A pair that is not hex throws FormatException, which is caught
                    // below.
                    if ((byte.Parse(rdresponse.Substring(20, 2).ToString(), System.Globalization.NumberStyles.HexNumber) & 0x02) == 0x02)
                    {
                        lock_unlock_textBox.Text = "Page Locked";
                        lock_unlock_textBox.BackColor = Color.Red;

                        // Both the locked and the unlocked branch set the program status to "Not
                        // programmed".
                        program_done_textBox.Text = "Not programmed";
                        program_done_textBox.BackColor = Color.Red;

                    }
                    else
                    {
                        lock_unlock_textBox.Text = "Page Unlocked";
                        lock_unlock_textBox.BackColor = Color.Lime;

                        //if the page is still unlocked it was sure not yet programmed

                        program_done_textBox.Text = "Not programmed";
                        program_done_textBox.BackColor = Color.Red;

                    }

                }

                else
                {

                    // On a CRC failure the lock state is shown as undefined in yellow, since the
                    // reply's lock byte is not read.
                    Pass_Fail_textBox.Text = "CRC Failed";
                    Pass_Fail_textBox.BackColor = Color.Red;

                    program_done_textBox.Text = "Not programmed";
                    program_done_textBox.BackColor = Color.Red;

                    lock_unlock_textBox.Text = "Lock undefined";
                    lock_unlock_textBox.BackColor = Color.Yellow;

                }

            }
            catch (UnauthorizedAccessException ex)
            {
                // Only UnauthorizedAccessException, TimeoutException, IOException and
                // FormatException are caught here. Any other exception from the port or from
                // parsing leaves this handler.
                MessageBox.Show("Read Page " + readpage_comboBox.SelectedItem.ToString() + ": " + ex.Message, "Serial Communication Error");
            }
            catch (TimeoutException ex)
            {
                // Every caught exception produces the same message, which names the selected page.
                MessageBox.Show("Read Page " + readpage_comboBox.SelectedItem.ToString() + ": " + ex.Message, "Serial Communication Error");
            }
            catch (IOException ex)
            {
                MessageBox.Show("Read Page " + readpage_comboBox.SelectedItem.ToString() + ": " + ex.Message, "Serial Communication Error");
            }
            catch (FormatException ex)
            {
                MessageBox.Show("Read Page " + readpage_comboBox.SelectedItem.ToString() + ": " + ex.Message, "Serial Communication Error");
            }

        }
    }
}
