/*
 * Runs four button handlers of the RFID demo form that each talk to a reader over serialPort1 in
 * one blocking exchange: battery check, battery charge, page 9 push configure and MSP access.
 * Every handler closes the port, takes the port name from COMPorts, reopens it with fixed
 * settings, sends a frame written as a string of two-digit hex bytes through COM_Transceive, and
 * reads the reply back as a hex string. The built frames end in a BCC from BCC_calc over every
 * byte after FrameID, and the two configure handlers also place a CRC16 over the written page data
 * inside the frame. Replies are checked by CRC_Check or by a Crc16Ccitt over nine reply bytes
 * before any reply field is shown. All four share the port, the command field, the status text
 * boxes and the six U_Dat boxes, so each click overwrites what the previous one showed.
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
        #region Battery Check
        /// <summary>
        /// Reads the battery level. The frame is FrameID, length, command, IC, DLEN, Wordptr,
        /// param1 and MSP, then a BCC. Only the first six reply bytes are shown, and the first of
        /// them is taken as the level.
        /// </summary>
        private void BatteryCheck_button_Click_1(object sender, EventArgs e) 
        {
            string SendOut_temp;
            StringBuilder SendOut = new StringBuilder();

            readpage_textbox.Clear();
            // The port is closed first because SerialPort will not accept a new PortName while
            // open; a port left open by an earlier click is reopened below.
            serialPort1.Close();

            if (COMPorts.SelectedItem == null) //nothing in combobox
            {
                Pass_Fail_textBox.Text = "No valid COM connection";
                Pass_Fail_textBox.BackColor = Color.Red;
                return;
            }
            else
                serialPort1.PortName = COMPorts.SelectedItem.ToString();

            Byte length, FrameID, Wordptr, IC, DLEN, param1, MSP = 0;
            byte BCC;

            // CRCTX holds the seven bytes from length to MSP that the BCC covers; FrameID is kept
            // out of it.
            byte[] CRCTX, CRC_Result;
            CRCTX = new byte[7];
            CRC_Result = new byte[2];


            Int16 i = 0;
            string ss = null;

            // Resets the label that the charge handler sets to Charging.
            Battery_Charge_button.Text = "Battery Charge";

            try
            {
                // ReadBufferSize is set before Open because SerialPort rejects a change to it
                // while the port is open; the 500 ms timeout applies to reads on serialPort1.
                serialPort1.ReadTimeout = 500;
                serialPort1.ReadBufferSize = 28;
                serialPort1.Open();
                serialPort1.ReceivedBytesThreshold = 28;
                serialPort1.StopBits = StopBits.One;
                serialPort1.Parity = Parity.None;

                FrameID = 0x01;
                length = 0x00;
                IC = 0x32;
                DLEN = 0x00;
                param1 = 0x00;
                MSP = 0x0A;
                Wordptr = 0x4C;
                // Length counts the bytes between itself and the BCC: command, IC, DLEN,
                // Wordptr, param1 and MSP, which makes 6.
                length = 0x06;
                // DLEN is assigned a second time; only 0x08 is sent and covered by the BCC.
                DLEN = 0x08;


                // Each byte becomes two upper-case hex digits, so FrameID 0x01 appends "01" and
                // the nine-byte frame is an 18-character string.
                SendOut.Append(FrameID.ToString("X2"));
                SendOut.Append(length.ToString("X2"));
                SendOut.Append(command.ToString("X2"));
                SendOut.Append(IC.ToString("X2"));
                SendOut.Append(DLEN.ToString("X2"));
                SendOut.Append(Wordptr.ToString("X2"));
                SendOut.Append(param1.ToString("X2"));
                SendOut.Append(MSP.ToString("X2"));

                CRCTX[0] = length;
                CRCTX[1] = command;
                CRCTX[2] = IC;
                CRCTX[3] = DLEN;
                CRCTX[4] = Wordptr;
                CRCTX[5] = param1;
                CRCTX[6] = MSP;

                // i is the number of CRCTX bytes BCC_calc reads.
                i = 7;

                BCC = BCC_calc(CRCTX, i);
                SendOut.Append(BCC.ToString("X2"));

                SendOut_temp = SendOut.ToString();
                txsend_textBox.Text = SendOut_temp;

                // The code treats two zero bytes from CRC_Check as a pass and anything else as a
                // failure.
                ss =  COM_Transceive(SendOut_temp);
                CRC_Result = CRC_Check(ss);


                // The six reply boxes are made visible again because the charge handler hides
                // them.
                U_Dat1_textBox.Visible = true;
                U_Dat2_textBox.Visible = true;
                U_Dat3_textBox.Visible = true;
                U_Dat4_textBox.Visible = true;
                U_Dat5_textBox.Visible = true;
                U_Dat6_textBox.Visible = true;

                U_Dat1_label.Text = "Battery Level";
                U_Dat2_label.Text = "Zero";
                U_Dat3_label.Text = "Zero";
                U_Dat4_label.Text = "Zero";
                U_Dat5_label.Text = "Zero";
                U_Dat6_label.Text = "Zero";

                // Success starts as Fail, and only the CRC-pass branch turns it to Success.
                Success_textBox.Text = "Fail";
                Success_textBox.BackColor = Color.Red;

                // The & on two bools evaluates both sides and is true only when both CRC bytes are
                // zero.
                if (CRC_Result[0] == 0 & CRC_Result[1] == 0)
                {
                    Success_textBox.Text = "Success";
                    Success_textBox.BackColor = Color.Lime;

                    Pass_Fail_textBox.Text = "CRC Correct";
                    Pass_Fail_textBox.BackColor = Color.Lime;

                    // Offsets count hex characters, two per byte, so offset 8 starts the fifth
                    // reply byte and the six boxes take bytes five to ten; the reply must hold at
                    // least 20 characters for these reads.
                    U_Dat1_textBox.Text = ss.Substring(8, 2).ToString().ToUpper();
                    U_Dat2_textBox.Text = ss.Substring(10, 2).ToString().ToUpper();
                    U_Dat3_textBox.Text = ss.Substring(12, 2).ToString().ToUpper();
                    U_Dat4_textBox.Text = ss.Substring(14, 2).ToString().ToUpper();
                    U_Dat5_textBox.Text = ss.Substring(16, 2).ToString().ToUpper();
                    U_Dat6_textBox.Text = ss.Substring(18, 2).ToString().ToUpper();


                    // Level codes are "03" full, "01" medium and "00" low. Any other code, such as
                    // "02", matches no branch and leaves both battery boxes as they were, while
                    // the six raw bytes are still shown.
                    if (ss.Substring(8, 2).ToString().ToUpper() == "03") //full
                    {
                        Batter_Level_Demo_textBox.Text = "Battery Full";
                        Batter_Level_Demo_textBox.BackColor = Color.Lime;

                        Battery_Level_textBox.Text = "Battery Full";
                        Battery_Level_textBox.BackColor = Color.Lime;

                        // Every level branch sets the same fixed programmed and lock state; only
                        // the battery text and colour differ.
                        program_done_textBox.Text = "Not programmed";
                        program_done_textBox.BackColor = Color.Red;

                        lock_unlock_textBox.Text = "Page Locked";
                        lock_unlock_textBox.BackColor = Color.Red;
                    }
                    else if (ss.Substring(8, 2).ToString().ToUpper() == "01")
                    {
                        Batter_Level_Demo_textBox.Text = "Battery Medium";
                        Batter_Level_Demo_textBox.BackColor = Color.Yellow;

                        Battery_Level_textBox.Text = "Battery Medium";
                        Battery_Level_textBox.BackColor = Color.Yellow;

                        program_done_textBox.Text = "Not programmed";
                        program_done_textBox.BackColor = Color.Red;

                        lock_unlock_textBox.Text = "Page Locked";
                        lock_unlock_textBox.BackColor = Color.Red;
                    }
                    else if (ss.Substring(8, 2).ToString().ToUpper() == "00")
                    {
                        Batter_Level_Demo_textBox.Text = "Battery Low";
                        Batter_Level_Demo_textBox.BackColor = Color.Red;

                        Battery_Level_textBox.Text = "Battery Low";
                        Battery_Level_textBox.BackColor = Color.Red;

                        program_done_textBox.Text = "Not programmed";
                        program_done_textBox.BackColor = Color.Red;

                        lock_unlock_textBox.Text = "Page Locked";
                        lock_unlock_textBox.BackColor = Color.Red;
                    }
                }
                else
                {
                    // On a CRC failure no reply byte is shown and both battery boxes read No Bat
                    // Info.
                    Pass_Fail_textBox.Text = "CRC Failed";
                    Pass_Fail_textBox.BackColor = Color.Red;

                    Batter_Level_Demo_textBox.Text = "No Bat Info";
                    Batter_Level_Demo_textBox.BackColor = Color.Red;

                    Battery_Level_textBox.Text = "No Bat Info";
                    Battery_Level_textBox.BackColor = Color.Red;

                    program_done_textBox.Text = "Not programmed";
                    program_done_textBox.BackColor = Color.Red;

                    lock_unlock_textBox.Text = "Page Locked";
                    lock_unlock_textBox.BackColor = Color.Red;
                }
            }
            catch (UnauthorizedAccessException ex1)
            {
                // Open throws UnauthorizedAccessException when the port is held elsewhere; this
                // and the other three caught types end the click with a message box, leaving any
                // fields already set as they are.
                MessageBox.Show("Battery Check: " + ex1.Message, "Serial Communication Error");


            }
            catch (FormatException ex4)
            {
                MessageBox.Show("Battery Check: " + ex4.Message, "Serial Communication Error");

            }
            catch (TimeoutException ex5)
            {
                MessageBox.Show("Battery Check: " + ex5.Message, "Serial Communication Error");

            }
            catch (IOException ex6)
            {
                MessageBox.Show("Battery Check: " + ex6.Message, "Serial Communication Error");
            }

        }

        #endregion

        #region Battery Charge
        /// <summary>
        /// Sends one of two prebuilt frames, picked by command, then switches the panel to the
        /// charging view. The panel changes only if the reply passes its CRC check.
        /// </summary>
        private void Battery_Charge_button_Click_1(object sender, EventArgs e)
        {

            readpage_textbox.Clear();
            serialPort1.Close();

            if (COMPorts.SelectedItem == null) //nothing in combobox
            {
                Pass_Fail_textBox.Text = "No valid COM connection";
                Pass_Fail_textBox.BackColor = Color.Red;
                return;
            }
            else
                serialPort1.PortName = COMPorts.SelectedItem.ToString();

            string ss = null;
            string SendOut_temp;
            byte[] CRC_Result;

            // MaxLength limits how many characters a user can type into MSPAccess_textBox; it does
            // not cut text already there.
            MSPAccess_textBox.MaxLength = 12;

            try
            {
                serialPort1.ReadTimeout = 500;
                serialPort1.ReadBufferSize = 28;
                serialPort1.Open();
                serialPort1.ReceivedBytesThreshold = 28;
                serialPort1.StopBits = StopBits.One;
                serialPort1.Parity = Parity.None;
                
                // Both frames are 10 bytes written as 20 hex characters and differ only in the
                // third and last bytes; command 0x04 picks the first, any other value the second.
                if (command == 0x04)
                    SendOut_temp = "01078410320868000ACB";
                else
                    SendOut_temp = "01078610320868000AC9";

                // Nothing is built or checksummed here, so txsend_textBox shows the fixed string
                // exactly as sent.
                txsend_textBox.Text = SendOut_temp;
                ss = COM_Transceive(SendOut_temp);
                CRC_Result = CRC_Check(ss);

                if (CRC_Result[0] == 0 & CRC_Result[1] == 0)
                {
                    // The button keeps the Charging label until a battery check, configure or MSP
                    // access click sets it back.
                    Battery_Charge_button.Text = "Charging";
                    Pass_Fail_textBox.Text = "CRC Correct";
                    Pass_Fail_textBox.BackColor = Color.Lime;
                    U_Dat1_label.Text = "No Information about Device";
                    U_Dat2_label.Text = "";
                    U_Dat3_label.Text = "";
                    U_Dat4_label.Text = "";
                    U_Dat5_label.Text = "";
                    U_Dat6_label.Text = "";

                    // In this view the six data boxes are hidden and all labels but the first are
                    // blanked, so no reply byte is shown.
                    U_Dat1_textBox.Visible = false;
                    U_Dat2_textBox.Visible = false;
                    U_Dat3_textBox.Visible = false;
                    U_Dat4_textBox.Visible = false;
                    U_Dat5_textBox.Visible = false;
                    U_Dat6_textBox.Visible = false;

                    program_done_textBox.Text = "Not programmed";
                    program_done_textBox.BackColor = Color.Red;

                    lock_unlock_textBox.Text = "Page Locked";
                    lock_unlock_textBox.BackColor = Color.Red;
                }
                else
                {
                    // On a CRC failure the labels, boxes and button text keep their earlier state.
                    Pass_Fail_textBox.Text = "CRC Failed";
                    Pass_Fail_textBox.BackColor = Color.Red;
                }

            }
            catch (UnauthorizedAccessException ex1)
            {
                // Errors here only raise a message box; Success_textBox is not changed.
                MessageBox.Show("Battery Charge: " + ex1.Message);
            }
            catch (FormatException ex4)
            {
                MessageBox.Show("Battery Charge: " + ex4.Message);
            }
            catch (TimeoutException ex5)
            {
                MessageBox.Show("Battery Charge: " + ex5.Message);
            }
            catch (IOException ex6)
            {
                MessageBox.Show("Battery Charge: " + ex6.Message);
            }

        }
        #endregion

        #region Push Button and Press Button Configure

        /// <summary>
        /// Sends a frame carrying one user value in its page 9 data and shows the reply. The frame
        /// is FrameID, length, command, IC, DLEN, Wordptr 0x25, the five page bytes from Page9[4]
        /// down to Page9[0], a two-byte CRC16 over Wordptr and those page bytes, param1, MSP and
        /// the BCC, 16 bytes in all. The reply's nine bytes from offset 8 are CRC-checked as one
        /// block, and the byte at offset 20 decides the programmed and lock display.
        /// </summary>
        private void Configure_Push_button_Click(object sender, EventArgs e) 
        {

            string SendOut_temp;
            StringBuilder SendOut = new StringBuilder();
            readpage_textbox.Clear();
            serialPort1.Close();

            // Page9 holds the five page bytes, Page9flip the CRC input of Wordptr plus those bytes
            // reversed, and Page10 the nine reply bytes that get checked.
            Byte length = 0, length1 = 0, FrameID, Wordptr, IC, DLEN, param1, MSP = 0;
            byte BCC;
            byte[] CRC2, CRCTX, CRC_Result;
            byte[] Page9 = new byte[5];
            byte[] Page9flip = new byte[6];
            byte[] Page10 = new byte[9];
            CRC2 = new byte[2];
            CRC_Result = new byte[2];
            // CRCTX covers length through MSP, 14 bytes, for the BCC.
            CRCTX = new byte[14];



            if (COMPorts.SelectedItem == null) //nothing in combobox
            {
                // Unlike the battery handlers, a missing port is reported on Success_textBox.
                Success_textBox.Text = "No valid COM connection";
                Success_textBox.BackColor = Color.Red;
                return;
            }
            else
                serialPort1.PortName = COMPorts.SelectedItem.ToString();

            // One Crc16Ccitt instance serves both the outgoing page CRC and the reply check.
            Crc16Ccitt crc = new Crc16Ccitt(InitialCrcValue.NonZero2);
            Int16 i = 0;
            string ss = null;
            try
            {
                

                serialPort1.ReadTimeout = 500;
                serialPort1.ReadBufferSize = 28;
                serialPort1.Open();
                serialPort1.ReceivedBytesThreshold = 28;
                serialPort1.StopBits = StopBits.One;
                serialPort1.Parity = Parity.None;

                FrameID = 0x01;
                length = 0x00;
                IC = 0x32;
                DLEN = 0x00;
                param1 = 0x0F;
                MSP = 0x0A;


                Battery_Charge_button.Text = "Battery Charge";
                Success_textBox.Text = "Processing";
                Success_textBox.BackColor = Color.Yellow;
                // Update paints the Processing state now, since the handler keeps the UI thread
                // busy until the serial exchange below returns.
                this.Update();


                Wordptr = 0x25;
                // 0x0D = 13 bytes: command, IC, DLEN and Wordptr (4), five page bytes, two
                // CRC bytes, param1 and MSP.
                length = 0x0D;
                DLEN = 0x40;
                // Padding makes Substring(0, 2) work on one-digit or empty input: "5" becomes "05"
                // and an empty box "00". Longer input keeps only its first two characters, so
                // "123" gives "12", and the padded text is written back into the box.
                Configure_Push_testBox.Text = Configure_Push_testBox.Text.ToString().PadLeft(2, '0'); //add to satisfy 16 bit
                Page9[0] = 0x00;
                Page9[1] = 0x00;
                Page9[2] = 0x00;
                Page9[3] = 0x00;
                // NumberStyles.Integer reads the two characters as decimal, so the value lies from
                // 0 to 99; "12" is stored as 0x0C and sent as "0C". A pair such as "A5" throws
                // FormatException, which the catch below reports.
                Page9[4] = Byte.Parse(Configure_Push_testBox.Text.Substring(0, 2), System.Globalization.NumberStyles.Integer);
                // length1 is the number of page bytes the send loop writes.
                length1 = 5;

                U_Dat1_label.Text = "Page 2";
                U_Dat2_label.Text = "Page 9 - LSB";
                U_Dat3_label.Text = "Page 9";
                U_Dat4_label.Text = "Page 9";
                U_Dat5_label.Text = "Page 9";
                U_Dat6_label.Text = "Page 9 - MSB";



                SendOut.Append(FrameID.ToString("X2"));
                SendOut.Append(length.ToString("X2"));
                SendOut.Append(command.ToString("X2"));
                SendOut.Append(IC.ToString("X2"));
                SendOut.Append(DLEN.ToString("X2"));
                SendOut.Append(Wordptr.ToString("X2"));

                // The loop runs i from 5 down to 1 and appends Page9[4] first, so the user value
                // leads and the four zero bytes follow, matching CRCTX[5] to CRCTX[9].
                i = length1;
                for (; i > 0; i--)
                {
                    SendOut.Append(Page9[i - 1].ToString("X2"));
                }


                // 0x25 repeats Wordptr, so the page CRC covers Wordptr as well as the five data
                // bytes.
                Page9flip[0] = 0x25;                //reverse order for CRC calculation
                Page9flip[1] = Page9[4];
                Page9flip[2] = Page9[3];
                Page9flip[3] = Page9[2];
                Page9flip[4] = Page9[1];
                Page9flip[5] = Page9[0];
                


                // Both the CRC input and its result pass through byteflip around
                // ComputeChecksumBytes; the two result bytes go into the frame in the order
                // byteflip leaves them.
                CRC2 = byteflip(crc.ComputeChecksumBytes(byteflip(Page9flip)));



                CRCTX[0] = length;
                CRCTX[1] = command;
                CRCTX[2] = IC;
                CRCTX[3] = DLEN;
                CRCTX[4] = Wordptr;
                CRCTX[5] = Page9[4];
                CRCTX[6] = Page9[3];
                CRCTX[7] = Page9[2];
                CRCTX[8] = Page9[1];
                CRCTX[9] = Page9[0];
                CRCTX[10] = CRC2[0];
                CRCTX[11] = CRC2[1];
                CRCTX[12] = param1;
                CRCTX[13] = MSP;
                
                // i tells BCC_calc to read all 14 CRCTX bytes.
                i = 14;

                // The CRC goes after the data and before param1 and MSP. CRCTX[10] to CRCTX[13]
                // assume this order.
                SendOut.Append(CRC2[0].ToString("X2"));
                SendOut.Append(CRC2[1].ToString("X2"));
                SendOut.Append(param1.ToString("X2"));
                SendOut.Append(MSP.ToString("X2"));


                BCC = BCC_calc(CRCTX, i); 
                SendOut.Append(BCC.ToString("X2"));


                SendOut_temp = SendOut.ToString();
                txsend_textBox.Text = SendOut_temp;
                ss = COM_Transceive(SendOut_temp);
                // An empty reply means the read timed out or the port failed.
                if (ss == "") throw new TimeoutException();

                // The nine reply bytes at hex offsets 8 to 25 are parsed as hex, so the reply
                // needs at least 26 characters; a non-hex pair throws FormatException.
                Page10[0] = Byte.Parse(ss.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                Page10[1] = Byte.Parse(ss.Substring(10, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                Page10[2] = Byte.Parse(ss.Substring(12, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                Page10[3] = Byte.Parse(ss.Substring(14, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                Page10[4] = Byte.Parse(ss.Substring(16, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                Page10[5] = Byte.Parse(ss.Substring(18, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                Page10[6] = Byte.Parse(ss.Substring(20, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                Page10[7] = Byte.Parse(ss.Substring(22, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                Page10[8] = Byte.Parse(ss.Substring(24, 2).ToString(), System.Globalization.NumberStyles.HexNumber);


                // A pass is two zero result bytes from the CRC over all nine reply bytes taken
                // together.
                CRC_Result = byteflip(crc.ComputeChecksumBytes(byteflip(Page10)));
                U_Dat1_textBox.Visible = true;
                U_Dat2_textBox.Visible = true;
                U_Dat3_textBox.Visible = true;
                U_Dat4_textBox.Visible = true;
                U_Dat5_textBox.Visible = true;
                U_Dat6_textBox.Visible = true;

                // Success stays Fail unless the status byte below shows a programmed page.
                Success_textBox.Text = "Fail";
                Success_textBox.BackColor = Color.Red;

                if (CRC_Result[0] == 0 & CRC_Result[1] == 0)
                {

                    Pass_Fail_textBox.Text = "CRC Correct";
                    Pass_Fail_textBox.BackColor = Color.Lime;

                    U_Dat1_textBox.Text = ss.Substring(8, 2).ToString().ToUpper();
                    U_Dat2_textBox.Text = ss.Substring(10, 2).ToString().ToUpper();
                    U_Dat3_textBox.Text = ss.Substring(12, 2).ToString().ToUpper();
                    U_Dat4_textBox.Text = ss.Substring(14, 2).ToString().ToUpper();
                    U_Dat5_textBox.Text = ss.Substring(16, 2).ToString().ToUpper();
                    U_Dat6_textBox.Text = ss.Substring(18, 2).ToString().ToUpper();


                    // The status byte is reply byte eleven, at offset 20. Bit 1 is tested before
                    // bit 0, so 0x03 shows Locked and Not programmed; only a byte with bit 0 set
                    // and bit 1 clear, such as 0x01, shows Programmed and Success; 0x00 shows
                    // Unlocked and Not programmed.
                    if ((Byte.Parse(ss.Substring(20, 2).ToString(), System.Globalization.NumberStyles.HexNumber) & 2) == (2))
                    {
                        program_done_textBox.Text = "Not programmed";
                        program_done_textBox.BackColor = Color.Red;

                        lock_unlock_textBox.Text = "Page Locked";
                        lock_unlock_textBox.BackColor = Color.Red;
                    }
                    else if ((Byte.Parse(ss.Substring(20, 2).ToString(), System.Globalization.NumberStyles.HexNumber) & 1) == (1))
                    {
                        Success_textBox.Text = "Success";
                        Success_textBox.BackColor = Color.Lime;

                        program_done_textBox.Text = "Programmed";
                        program_done_textBox.BackColor = Color.Lime;

                        lock_unlock_textBox.Text = "Page Unlocked";
                        lock_unlock_textBox.BackColor = Color.Lime;
                    }
                    else
                    {
                        program_done_textBox.Text = "Not programmed";
                        program_done_textBox.BackColor = Color.Red;

                        lock_unlock_textBox.Text = "Page Unlocked";
                        lock_unlock_textBox.BackColor = Color.Lime;
                    }
                }
                else
                {
                    // On a CRC failure the data boxes keep their previous text and the lock state
                    // is shown as undefined.
                    Pass_Fail_textBox.Text = "CRC Failed";
                    Pass_Fail_textBox.BackColor = Color.Red;

                    program_done_textBox.Text = "Not programmed";
                    program_done_textBox.BackColor = Color.Red;

                    lock_unlock_textBox.Text = "Lock undefined";
                    lock_unlock_textBox.BackColor = Color.Yellow;
                }


            }
            catch (UnauthorizedAccessException ex1)
            {
                // Each caught error shows a message and marks Success_textBox, replacing the
                // Processing state set before the exchange.
                MessageBox.Show("Programm Page 9: " + ex1.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = Color.Red;
            }
            catch (FormatException ex4)
            {
                MessageBox.Show("Programm Page 9: " + ex4.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = Color.Red;

            }
            catch (TimeoutException ex5)
            {
                MessageBox.Show("Programm Page 9: " + ex5.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = Color.Red;

            }
            catch (IOException ex6)
            {
                MessageBox.Show("Programm Page 9: " + ex6.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = Color.Red;

            }

        }
        #endregion

        #region MSP Access Demo
        /// <summary>
        /// Sends a 17-byte frame carrying six page bytes built from the MSP access, selective and
        /// LED controls at Wordptr 0x7D, then shows the reply. It follows the same steps as the
        /// page 9 handler: reversed page bytes, a CRC16 over Wordptr and those bytes, then param1,
        /// MSP and BCC; the reply gets a CRC over nine bytes and a status test at offset 20.
        /// </summary>
        private void MSP_Access_Demo_button_Click(object sender, EventArgs e)
        {
            string SendOut_temp;
            StringBuilder SendOut = new StringBuilder();

            readpage_textbox.Clear();
            serialPort1.Close();

            if (COMPorts.SelectedItem == null) //nothing in combobox
            {
                Success_textBox.Text = "No valid COM connection";
                Success_textBox.BackColor = Color.Red;
                return;
            }
            else
                serialPort1.PortName = COMPorts.SelectedItem.ToString();
            Crc16Ccitt crc = new Crc16Ccitt(InitialCrcValue.NonZero2);
            Int16 i = 0;
            string ss = null;


            Byte length = 0, length1 = 0, FrameID, Wordptr, IC, DLEN, param1, MSP = 0;
            byte BCC;
            byte[] CRC2, CRCTX, CRC_Result;
            // Page11 holds six page bytes, Page11_flip the CRC input of Wordptr and the reversed
            // page bytes, and Page12 the nine reply bytes checked on return.
            byte[] Page11 = new byte[6];
            byte[] Page11_flip = new byte[7];
            byte[] Page12 = new byte[9];
            CRC2 = new byte[2];
            CRC_Result = new byte[2];
            // CRCTX covers length through MSP, 15 bytes, for the BCC.
            CRCTX = new byte[15];
            MSPAccess_textBox.MaxLength = 12;

            Battery_Charge_button.Text = "Battery Charge";
            Success_textBox.Text = "Processing";
            Success_textBox.BackColor = Color.Yellow;
            // Painted now, as in the page 9 handler, because the exchange below holds the UI
            // thread.
            this.Update();

            try
            {
                serialPort1.ReadTimeout = 500;
                serialPort1.ReadBufferSize = 28;
                serialPort1.Open();
                serialPort1.ReceivedBytesThreshold = 28;
                serialPort1.StopBits = StopBits.One;
                serialPort1.Parity = Parity.None;


                FrameID = 0x01;
                length = 0x00;

                // IC is 0x32 whatever text Extended_Mode_button shows.
                if (Extended_Mode_button.Text == "Processing")
                    IC = 0x32;
                else
                    IC = 0x32;

                DLEN = 0x00;
                param1 = 0x05;
                MSP = 0x0A;
                Wordptr = 0x7D;
                // 0x0E = 14 bytes: command, IC, DLEN and Wordptr (4), six page bytes, two
                // CRC bytes, param1 and MSP.
                length = 0x0E;
                DLEN = 0x48;

                // Both boxes are padded to two characters so Substring(0, 2) works on one-digit or
                // empty text; the selective box is padded even when its value goes unused.
                Configure_MSP_Access_textBox.Text = Configure_MSP_Access_textBox.Text.ToString().PadLeft(2, '0');
                MSPAccess_Selective_textBox.Text = MSPAccess_Selective_textBox.Text.ToString().PadLeft(2, '0');

                Page11[0] = 0;
                Page11[1] = 0;
                Page11[2] = 0;
                Page11[3] = 0;

                // Page11[1] stays 0 unless Selective_checkBox is checked; the value is read as
                // decimal, so "10" gives 0x0A.
                if (Selective_checkBox.Checked)	// only for selective behaviour
                {
                    Page11[1] = Byte.Parse(MSPAccess_Selective_textBox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.Integer);
                }

                // Page11[4] is 0x00 only for the item "green" and 0x01 for any other item; an item
                // must be selected in Choose_LED_comboBox for this line to run.
                if (Choose_LED_comboBox.SelectedItem.ToString() == "green")
                {
                    Page11[4] = 0x00;
                }
                else
                {
                    Page11[4] = 0x01;
                }



                // Page11[5] is the decimal MSP access value from 0 to 99 and is the first page
                // byte sent.
                Page11[5] = Byte.Parse(Configure_MSP_Access_textBox.Text.Substring(0, 2).ToString(), System.Globalization.NumberStyles.Integer);
                length1 = 6;

                U_Dat1_label.Text = "MSP Data 1";
                U_Dat2_label.Text = "MSP Data 2";
                U_Dat3_label.Text = "MSP Data 3";
                U_Dat4_label.Text = "MSP Data 4";
                U_Dat5_label.Text = "MSP Data 5";
                U_Dat6_label.Text = "MSP Data 6";



                SendOut.Append(FrameID.ToString("X2"));
                SendOut.Append(length.ToString("X2"));
                SendOut.Append(command.ToString("X2"));
                SendOut.Append(IC.ToString("X2"));
                SendOut.Append(DLEN.ToString("X2"));
                SendOut.Append(Wordptr.ToString("X2"));

                // Appends Page11[5] down to Page11[0], the same reversed order used in CRCTX[5] to
                // CRCTX[10].
                i = length1;
                for (; i > 0; i--)
                {
                    SendOut.Append(Page11[i - 1].ToString("X2"));
                }


                // 0x7D repeats Wordptr so the CRC covers it along with the six page bytes.
                Page11_flip[0] = 0x7D;
                Page11_flip[1] = Page11[5];
                Page11_flip[2] = Page11[4];
                Page11_flip[3] = Page11[3];
                Page11_flip[4] = Page11[2];
                Page11_flip[5] = Page11[1];
                Page11_flip[6] = Page11[0];


                // As in the page 9 handler, byteflip wraps both the CRC input and its result.
                CRC2 = byteflip(crc.ComputeChecksumBytes(byteflip(Page11_flip)));


                CRCTX[0] = length;
                CRCTX[1] = command;
                CRCTX[2] = IC;
                CRCTX[3] = DLEN;
                CRCTX[4] = Wordptr;
                CRCTX[5] = Page11[5];
                CRCTX[6] = Page11[4];
                CRCTX[7] = Page11[3];
                CRCTX[8] = Page11[2];
                CRCTX[9] = Page11[1];
                CRCTX[10] = Page11[0];
                CRCTX[11] = CRC2[0];
                CRCTX[12] = CRC2[1];
                CRCTX[13] = param1;
                CRCTX[14] = MSP;

                i = 15;

                // The CRC bytes come before param1 and MSP here too, matching CRCTX[11] to
                // CRCTX[14].
                SendOut.Append(CRC2[0].ToString("X2"));
                SendOut.Append(CRC2[1].ToString("X2"));
                SendOut.Append(param1.ToString("X2"));
                SendOut.Append(MSP.ToString("X2"));


                BCC = BCC_calc(CRCTX, i); 
                SendOut.Append(BCC.ToString("X2"));
                SendOut_temp = SendOut.ToString();
                txsend_textBox.Text = SendOut_temp;
                ss = COM_Transceive(SendOut_temp);
                // An empty reply means the read timed out or the port failed.
                if (ss == "") throw new TimeoutException();

                // Same nine-byte reply parse as Page10: offsets 8 to 25, so at least 26 hex
                // characters are needed.
                Page12[0] = Byte.Parse(ss.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                Page12[1] = Byte.Parse(ss.Substring(10, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                Page12[2] = Byte.Parse(ss.Substring(12, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                Page12[3] = Byte.Parse(ss.Substring(14, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                Page12[4] = Byte.Parse(ss.Substring(16, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                Page12[5] = Byte.Parse(ss.Substring(18, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                Page12[6] = Byte.Parse(ss.Substring(20, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                Page12[7] = Byte.Parse(ss.Substring(22, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                Page12[8] = Byte.Parse(ss.Substring(24, 2).ToString(), System.Globalization.NumberStyles.HexNumber);


                CRC_Result = byteflip(crc.ComputeChecksumBytes(byteflip(Page12)));
                U_Dat1_textBox.Visible = true;
                U_Dat2_textBox.Visible = true;
                U_Dat3_textBox.Visible = true;
                U_Dat4_textBox.Visible = true;
                U_Dat5_textBox.Visible = true;
                U_Dat6_textBox.Visible = true;

                Success_textBox.Text = "Fail";
                Success_textBox.BackColor = Color.Red;

                if (CRC_Result[0] == 0 & CRC_Result[1] == 0)
                {

                    Pass_Fail_textBox.Text = "CRC Correct";
                    Pass_Fail_textBox.BackColor = Color.Lime;

                    U_Dat1_textBox.Text = ss.Substring(8, 2).ToString().ToUpper();
                    U_Dat2_textBox.Text = ss.Substring(10, 2).ToString().ToUpper();
                    U_Dat3_textBox.Text = ss.Substring(12, 2).ToString().ToUpper();
                    U_Dat4_textBox.Text = ss.Substring(14, 2).ToString().ToUpper();
                    U_Dat5_textBox.Text = ss.Substring(16, 2).ToString().ToUpper();
                    U_Dat6_textBox.Text = ss.Substring(18, 2).ToString().ToUpper();
                    // Degree_textBox shows the same pair as U_Dat3 in decimal, so "1E" becomes
                    // "30".
                    Degree_textBox.Text = Byte.Parse(ss.Substring(12, 2).ToString(), System.Globalization.NumberStyles.HexNumber).ToString();

                    // Same status test as page 9: bit 1 means locked, and bit 0 with bit 1 clear
                    // is the only case that sets Success.
                    if ((Byte.Parse(ss.Substring(20, 2).ToString(), System.Globalization.NumberStyles.HexNumber) & 2) == (2))
                    {
                        program_done_textBox.Text = "Not programmed";
                        program_done_textBox.BackColor = Color.Red;

                        lock_unlock_textBox.Text = "Page Locked";
                        lock_unlock_textBox.BackColor = Color.Red;
                    }
                    else if ((Byte.Parse(ss.Substring(20, 2).ToString(), System.Globalization.NumberStyles.HexNumber) & 1) == (1))
                    {
                        program_done_textBox.Text = "Programmed";
                        program_done_textBox.BackColor = Color.Lime;

                        lock_unlock_textBox.Text = "Page Unlocked";
                        lock_unlock_textBox.BackColor = Color.Lime;

                        Success_textBox.Text = "Success";
                        Success_textBox.BackColor = Color.Lime;
                    }
                    else
                    {
                        program_done_textBox.Text = "Not programmed";
                        program_done_textBox.BackColor = Color.Red;

                        lock_unlock_textBox.Text = "Page Unlocked";
                        lock_unlock_textBox.BackColor = Color.Lime;
                    }
                }
                else
                {
                    Pass_Fail_textBox.Text = "CRC Failed";
                    Pass_Fail_textBox.BackColor = Color.Red;

                    program_done_textBox.Text = "Not programmed";
                    program_done_textBox.BackColor = Color.Red;

                    lock_unlock_textBox.Text = "Lock undefined";
                    lock_unlock_textBox.BackColor = Color.Yellow;
                }
                // The button is set enabled on the normal path and in each catch.
                MSP_Access_Demo_button.Enabled = true;

            }
            catch (UnauthorizedAccessException ex1)
            {
                MessageBox.Show("MSP Access: " + ex1.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                MSP_Access_Demo_button.Enabled = true;
                Success_textBox.BackColor = Color.Red;
            }
            catch (FormatException ex4)
            {
                MessageBox.Show("MSP Access: " + ex4.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                MSP_Access_Demo_button.Enabled = true;
                Success_textBox.BackColor = Color.Red;

            }
            catch (TimeoutException ex5)
            {
                MessageBox.Show("MSP Access: " + ex5.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                MSP_Access_Demo_button.Enabled = true;
                Success_textBox.BackColor = Color.Red;

            }
            catch (IOException ex6)
            {
                MessageBox.Show("MSP Access: " + ex6.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                MSP_Access_Demo_button.Enabled = true;
                Success_textBox.BackColor = Color.Red;

            }

        }
        #endregion
    }
}
