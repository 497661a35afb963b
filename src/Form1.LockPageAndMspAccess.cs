/*
 * Sends two kinds of request frame to a board over serialPort1 and shows the reply. One frame asks
 * about a page picked for locking, and the other carries six bytes typed as hex for MSP access; a
 * third handler only resizes the program-page input box. Both senders take the same path: reopen
 * the port on the chosen COM name, build the frame as hex text, and compute a CRC with Crc16Ccitt
 * and a BCC over the bytes after SOF. They then send it through COM_Transceive and pass the reply
 * to CRC_Check. When CRC_Check gives two zero bytes, reply bytes 4 to 9 fill the six U_Dat boxes
 * and reply byte 10 sets the lock and program status boxes. Both use the form's command field as
 * the second frame byte and write to the same result controls, so the last handler to run decides
 * what is on screen.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;

namespace RFID_Demo_Software
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Builds and sends the lock-page frame for the page chosen in lockpage_comboBox, relabels
        /// the six result boxes to suit that page, and turns the reply's status byte into a locked
        /// or unlocked display. The result boxes are cleared first, so a failed or aborted exchange
        /// leaves no values from an earlier request on screen.
        /// </summary>
        private void lockpage_button_Click_1(object sender, EventArgs e)
        {
            string read_text = null;
            string strToSend;

            StringBuilder transmit_text = new StringBuilder();

            byte Q = 0;
            byte SOF, LEN, IC, DLEN, param1, MSP;
            byte LOCK_UNLOCK = 0;
            byte[] array;
            byte[] blockArray = new byte[1];
            byte[] CRC = new byte[2];
            array = new byte[10];

            // The MSP handler creates its Crc16Ccitt with the same NonZero2 seed, so both frames
            // get their CRC the same way.
            Crc16Ccitt crc = new Crc16Ccitt(InitialCrcValue.NonZero2);

            String bcc_result_text = null;    
            byte[] CRC_Result = new byte[2];
         
            //clear RAM fields
            U_Dat1_textBox.Text = "";
            U_Dat6_textBox.Text = "";
            U_Dat5_textBox.Text = "";
            U_Dat4_textBox.Text = "";
            U_Dat3_textBox.Text = "";
            U_Dat2_textBox.Text = "";

            readpage_textbox.Clear();
            txsend_textBox.Clear();
            // Closing first lets PortName be reassigned below, because SerialPort refuses a new
            // PortName while the port is open. It also releases the port this handler left open on
            // an earlier click.
            serialPort1.Close();
            // With no COM port picked, nothing is sent and the result boxes stay empty from the
            // clearing above.
            if (COMPorts.SelectedItem == null)
            {
                Pass_Fail_textBox.Text = "No valid COM connection";
                Pass_Fail_textBox.BackColor = Color.Red;
            }
            else
            {
                serialPort1.PortName = COMPorts.SelectedItem.ToString();
                Battery_Charge_button.Text = "Battery Charge";
                try
                {
                    // ReadBufferSize has to be set before Open, because SerialPort rejects it on
                    // an open port. A read on this port that waits longer than 500 ms throws
                    // TimeoutException, which a catch below reports.
                    serialPort1.ReadTimeout = 500;
                    serialPort1.ReadBufferSize = 28;
                    serialPort1.Open();
                    // These are set after Open and apply to the open port. The 28-byte threshold
                    // only controls when the DataReceived event fires.
                    serialPort1.ReceivedBytesThreshold = 28;
                    serialPort1.StopBits = StopBits.One;
                    serialPort1.Parity = Parity.None;
                    
                    //block filled with command input
                    SOF = 0x01;
                    LEN = 0x08;
                    IC = 0x32;
                    DLEN = 0x18;
                    param1 = 0x0F;
                    MSP = 0x0A;
                    // array holds the frame in send order without SOF. Slots 4 to 6 are
                    // filled after the switch, once Q and its CRC are known.
                    array[0] = LEN;
                    // command is a form field, not set in this method; the MSP handler places the
                    // same field in the same position.
                    array[1] = command;
                    array[2] = IC;
                    array[3] = DLEN;
                    array[8] = param1;
                    array[9] = MSP;

                    //add data to lock switch and lock byte to the block
                    switch (lockpage_comboBox.SelectedItem.ToString())
                    {
                        // Each case sets Q, the page byte carried in the frame, and relabels the
                        // result boxes for the fields the reply holds for that page. For pages 8
                        // to 55, Q is four times the page number plus two; for example page 8
                        // gives 8 × 4 + 2 = 34 = 0x22. An item that matches no case leaves Q at 0
                        // and the labels as they were, and the frame is still sent.
                        case "1":
                            Q = 0x06;
                            U_Dat1_label.Text = "Sel. Addr.";
                            U_Dat2_label.Text = "Page 2";
                            U_Dat3_label.Text = "Man. Code";
                            U_Dat4_label.Text = "Serial Nr.";
                            U_Dat5_label.Text = "Serial Nr.";
                            U_Dat6_label.Text = "Serial Nr.";

                            break;
                        case "2":
                            Q = 0x0A;
                            U_Dat1_label.Text = "Sel. Addr.";
                            U_Dat2_label.Text = "Page 2";
                            U_Dat3_label.Text = "Man. Code";
                            U_Dat4_label.Text = "Serial Nr.";
                            U_Dat5_label.Text = "Serial Nr.";
                            U_Dat6_label.Text = "Serial Nr.";

                            break;
                        case "3":
                            Q = 0x0D;
                            U_Dat1_label.Text = "Sel. Addr.";
                            U_Dat2_label.Text = "Page 2";
                            U_Dat3_label.Text = "Man. Code";
                            U_Dat4_label.Text = "Serial Nr.";
                            U_Dat5_label.Text = "Serial Nr.";
                            U_Dat6_label.Text = "Serial Nr.";

                            break;
                        // From here to page 55, U_Dat1 shows Page 2 and U_Dat2 to U_Dat6 show the
                        // chosen page from LSB to MSB. Those boxes are filled from reply bytes 5
                        // to 9, so the page's low byte is the earlier one in the reply.
                        case "8":
                            Q = 0x22;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 8 - LSB";
                            U_Dat3_label.Text = "Page 8";
                            U_Dat4_label.Text = "Page 8";
                            U_Dat5_label.Text = "Page 8";
                            U_Dat6_label.Text = "Page 8 - MSB";

                            break;
                        case "9":
                            Q = 0x26;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 9 - LSB";
                            U_Dat3_label.Text = "Page 9";
                            U_Dat4_label.Text = "Page 9";
                            U_Dat5_label.Text = "Page 9";
                            U_Dat6_label.Text = "Page 9 - MSB";

                            break;
                        case "10":
                            Q = 0x2A;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 10 - LSB";
                            U_Dat3_label.Text = "Page 10";
                            U_Dat4_label.Text = "Page 10";
                            U_Dat5_label.Text = "Page 10";
                            U_Dat6_label.Text = "Page 10 - MSB";

                            break;
                        case "11":
                            Q = 0x2E;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 11 - LSB";
                            U_Dat3_label.Text = "Page 11";
                            U_Dat4_label.Text = "Page 11";
                            U_Dat5_label.Text = "Page 11";
                            U_Dat6_label.Text = "Page 11 - MSB";

                            break;
                        case "12":
                            Q = 0x32;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 12 - LSB";
                            U_Dat3_label.Text = "Page 12";
                            U_Dat4_label.Text = "Page 12";
                            U_Dat5_label.Text = "Page 12";
                            U_Dat6_label.Text = "Page 12 - MSB";

                            break;
                        case "13":
                            Q = 0x36;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 13 - LSB";
                            U_Dat3_label.Text = "Page 13";
                            U_Dat4_label.Text = "Page 13";
                            U_Dat5_label.Text = "Page 13";
                            U_Dat6_label.Text = "Page 13 - MSB";

                            break;
                        case "14":
                            Q = 0x3A;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 14 - LSB";
                            U_Dat3_label.Text = "Page 14";
                            U_Dat4_label.Text = "Page 14";
                            U_Dat5_label.Text = "Page 14";
                            U_Dat6_label.Text = "Page 14 - MSB";

                            break;
                        case "15":
                            Q = 0x3E;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 15 - LSB";
                            U_Dat3_label.Text = "Page 15";
                            U_Dat4_label.Text = "Page 15";
                            U_Dat5_label.Text = "Page 15";
                            U_Dat6_label.Text = "Page 15 - MSB";

                            break;
                        // Page 30 keeps the manufacturer-code and serial-number labels of pages 1
                        // to 3 but names the first two boxes Func Def 1 and 2.
                        case "30":
                            Q = 0x7A;
                            U_Dat1_label.Text = "Func Def 1";
                            U_Dat2_label.Text = "Func Def 2";
                            U_Dat3_label.Text = "Man. Code";
                            U_Dat4_label.Text = "Serial Nr.";
                            U_Dat5_label.Text = "Serial Nr.";
                            U_Dat6_label.Text = "Serial Nr.";

                            break;
                        case "40":
                            Q = 0xA2;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 40 - LSB";
                            U_Dat3_label.Text = "Page 40";
                            U_Dat4_label.Text = "Page 40";
                            U_Dat5_label.Text = "Page 40";
                            U_Dat6_label.Text = "Page 40 - MSB";

                            break;
                        case "41":
                            Q = 0xA6;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 41 - LSB";
                            U_Dat3_label.Text = "Page 41";
                            U_Dat4_label.Text = "Page 41";
                            U_Dat5_label.Text = "Page 41";
                            U_Dat6_label.Text = "Page 41 - MSB";

                            break;
                        case "42":
                            Q = 0xAA;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 42 - LSB";
                            U_Dat3_label.Text = "Page 42";
                            U_Dat4_label.Text = "Page 42";
                            U_Dat5_label.Text = "Page 42";
                            U_Dat6_label.Text = "Page 42 - MSB";

                            break;
                        case "43":
                            Q = 0xAE;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 43 - LSB";
                            U_Dat3_label.Text = "Page 43";
                            U_Dat4_label.Text = "Page 43";
                            U_Dat5_label.Text = "Page 43";
                            U_Dat6_label.Text = "Page 43 - MSB";

                            break;
                        case "44":
                            Q = 0xB2;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 44 - LSB";
                            U_Dat3_label.Text = "Page 44";
                            U_Dat4_label.Text = "Page 44";
                            U_Dat5_label.Text = "Page 44";
                            U_Dat6_label.Text = "Page 44 - MSB";

                            break;
                        case "45":
                            Q = 0xB6;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 45 - LSB";
                            U_Dat3_label.Text = "Page 45";
                            U_Dat4_label.Text = "Page 45";
                            U_Dat5_label.Text = "Page 45";
                            U_Dat6_label.Text = "Page 45 - MSB";

                            break;
                        case "46":
                            Q = 0xBA;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 46 - LSB";
                            U_Dat3_label.Text = "Page 46";
                            U_Dat4_label.Text = "Page 46";
                            U_Dat5_label.Text = "Page 46";
                            U_Dat6_label.Text = "Page 46 - MSB";

                            break;
                        case "47":
                            Q = 0xBE;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 47 - LSB";
                            U_Dat3_label.Text = "Page 47";
                            U_Dat4_label.Text = "Page 47";
                            U_Dat5_label.Text = "Page 47";
                            U_Dat6_label.Text = "Page 47 - MSB";

                            break;
                        case "48":
                            Q = 0xC2;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 48 - LSB";
                            U_Dat3_label.Text = "Page 48";
                            U_Dat4_label.Text = "Page 48";
                            U_Dat5_label.Text = "Page 48";
                            U_Dat6_label.Text = "Page 48 - MSB";

                            break;
                        case "49":
                            Q = 0xC6;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 49 - LSB";
                            U_Dat3_label.Text = "Page 49";
                            U_Dat4_label.Text = "Page 49";
                            U_Dat5_label.Text = "Page 49";
                            U_Dat6_label.Text = "Page 49 - MSB";

                            break;
                        case "50":
                            Q = 0xCA;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 50 - LSB";
                            U_Dat3_label.Text = "Page 50";
                            U_Dat4_label.Text = "Page 50";
                            U_Dat5_label.Text = "Page 50";
                            U_Dat6_label.Text = "Page 50 - MSB";

                            break;
                        case "51":
                            Q = 0xCE;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 51 - LSB";
                            U_Dat3_label.Text = "Page 51";
                            U_Dat4_label.Text = "Page 51";
                            U_Dat5_label.Text = "Page 51";
                            U_Dat6_label.Text = "Page 51 - MSB";

                            break;
                        case "52":
                            Q = 0xD2;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 52 - LSB";
                            U_Dat3_label.Text = "Page 52";
                            U_Dat4_label.Text = "Page 52";
                            U_Dat5_label.Text = "Page 52";
                            U_Dat6_label.Text = "Page 52 - MSB";

                            break;
                        case "53":
                            Q = 0xD6;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 53 - LSB";
                            U_Dat3_label.Text = "Page 53";
                            U_Dat4_label.Text = "Page 53";
                            U_Dat5_label.Text = "Page 53";
                            U_Dat6_label.Text = "Page 53 - MSB";

                            break;
                        case "54":
                            Q = 0xDA;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 54 - LSB";
                            U_Dat3_label.Text = "Page 54";
                            U_Dat4_label.Text = "Page 54";
                            U_Dat5_label.Text = "Page 54";
                            U_Dat6_label.Text = "Page 54 - MSB";

                            break;
                        case "55":
                            Q = 0xDE;
                            U_Dat1_label.Text = "Page 2";
                            U_Dat2_label.Text = "Page 55 - LSB";
                            U_Dat3_label.Text = "Page 55";
                            U_Dat4_label.Text = "Page 55";
                            U_Dat5_label.Text = "Page 55";
                            U_Dat6_label.Text = "Page 55 - MSB";

                            break;
                    }//END switch (lockpage_comboBox.SelectedItem.ToString())

                    //start of request construction and CRC calculation
                    transmit_text.Append(SOF.ToString("X2"));

                    // Each byte is appended as two uppercase hex digits, so the string follows
                    // frame order byte for byte.
                    transmit_text.Append(LEN.ToString("X2"));
                    transmit_text.Append(command.ToString("X2"));
                    transmit_text.Append(IC.ToString("X2"));
                    transmit_text.Append(DLEN.ToString("X2"));
                    transmit_text.Append(Q.ToString("X2"));

                    // The CRC is taken over the single byte Q; LEN, command, IC and DLEN are not
                    // covered by it.
                    blockArray[0] = Q;
                    CRC = byteflip(crc.ComputeChecksumBytes(byteflip(blockArray)));

                    // CRC[0] is appended before CRC[1]. array[5] and array[6] take them in the
                    // same order, so the BCC input agrees with the text that is sent.
                    transmit_text.Append(CRC[0].ToString("X2"));
                    transmit_text.Append(CRC[1].ToString("X2"));
                    transmit_text.Append(param1.ToString("X2"));
                    transmit_text.Append(MSP.ToString("X2"));
                    array[4] = Q;
                    array[5] = CRC[0];
                    array[6] = CRC[1];

                    // The BCC is taken over all ten bytes of array, which starts at LEN, so
                    // SOF is sent but not covered. This call must come after array[4] to
                    // array[6] are written.
                    bcc_result_text = BCC_calc(array, 10).ToString("X2");
                    transmit_text.Append(bcc_result_text);

                    //END of request block construction and CRC calculation

                    strToSend = transmit_text.ToString();
                    // The lock frame is 11 bytes, or 22 hex characters: SOF, LEN,
                    // command, IC, DLEN, Q, two CRC bytes, param1,
                    // MSP and the BCC.
                    txsend_textBox.Text = strToSend;

                    // The reply is handled as hex text, two characters per byte, so character
                    // offset 8 is reply byte 4.
                    read_text = COM_Transceive(strToSend); // The string received from Board

                    // The reply passes only when both bytes of CRC_Result are zero. Any other
                    // value takes the CRC Failed branch and leaves the U_Dat boxes empty from the
                    // clearing at the start.
                    CRC_Result = CRC_Check(read_text);

                    // The boxes are made visible on both outcomes, before the CRC result is
                    // tested.
                    U_Dat1_textBox.Visible = true;
                    U_Dat2_textBox.Visible = true;
                    U_Dat3_textBox.Visible = true;
                    U_Dat4_textBox.Visible = true;
                    U_Dat5_textBox.Visible = true;
                    U_Dat6_textBox.Visible = true;

                    if (CRC_Result[0] == 0x00 && CRC_Result[1] == 0x00)
                    {
                        Pass_Fail_textBox.Text = "CRC correct";
                        Pass_Fail_textBox.BackColor = Color.Lime;

                        // Reply bytes 4 to 9 sit at characters 8 to 19, and the six boxes take
                        // them in order. Each is upper-cased so the display looks the same
                        // whatever case the reply uses.
                        U_Dat1_textBox.Text = read_text.Substring(8, 2).ToString().ToUpper();
                        U_Dat2_textBox.Text = read_text.Substring(10, 2).ToString().ToUpper();
                        U_Dat3_textBox.Text = read_text.Substring(12, 2).ToString().ToUpper();
                        U_Dat4_textBox.Text = read_text.Substring(14, 2).ToString().ToUpper();
                        U_Dat5_textBox.Text = read_text.Substring(16, 2).ToString().ToUpper();
                        U_Dat6_textBox.Text = read_text.Substring(18, 2).ToString().ToUpper();
                       
                        //get status, what lock bits are there?
                        LOCK_UNLOCK = byte.Parse(read_text.Substring(20, 2).ToString(), NumberStyles.HexNumber);

                        // Only bit 0x02 is tested. For example, status 0x03 has it set and shows
                        // Page Locked, while 0x01 does not and shows Page Unlocked. Program status
                        // reads Not programmed in both branches; the MSP handler is the one that
                        // also tests bit 0x01.
                        if ((LOCK_UNLOCK & 0x02) == 0x02)
                        {
                            lock_unlock_textBox.Text = "Page Locked";
                            lock_unlock_textBox.BackColor = Color.Red;
                            program_done_textBox.Text = "Not programmed";
                            program_done_textBox.BackColor = Color.Red;
                        }
                        else
                        {
                            lock_unlock_textBox.Text = "Page Unlocked";
                            lock_unlock_textBox.BackColor = Color.Lime;
                            program_done_textBox.Text = "Not programmed";
                            program_done_textBox.BackColor = Color.Red;
                        }
                    }
                    else
                    {
                        // Nothing from the reply is shown after a failed CRC, so the lock state is
                        // marked undefined in yellow.
                        Pass_Fail_textBox.Text = "CRC Failed"; //The received CRC doesn't add up!
                        Pass_Fail_textBox.BackColor = Color.Red;
                        program_done_textBox.Text = "Not programmed";
                        program_done_textBox.BackColor = Color.Red;
                        lock_unlock_textBox.Text = "Lock undefined";
                        lock_unlock_textBox.BackColor = Color.Yellow;
                    }
                }
                catch (UnauthorizedAccessException exc)
                {
                    // Port access, hex parsing, read timeout and I/O errors each end the attempt
                    // with a message naming the selected page. The result controls keep whatever
                    // had been set before the throw.
                    MessageBox.Show("Lock Page " + lockpage_comboBox.SelectedItem.ToString() + ": " + exc.Message, "Serial Communication Error");
                }
                catch (FormatException fex)
                {
                    MessageBox.Show("Lock Page " + lockpage_comboBox.SelectedItem.ToString() + ": " + fex.Message, "Serial Communication Error");
                }
                catch (TimeoutException tex)
                {
                    MessageBox.Show("Lock Page " + lockpage_comboBox.SelectedItem.ToString() + ": " + tex.Message, "Serial Communication Error");
                }
                catch (IOException iex)
                {
                    MessageBox.Show("Lock Page " + lockpage_comboBox.SelectedItem.ToString() + ": " + iex.Message, "Serial Communication Error");
                }
            }
        }//END void lockpage_button_Click_1(object sender, EventArgs e)

        /// <summary>
        /// Sets how many characters programpage_textbox accepts for the selected page and resets it
        /// to zeros of that length: 2 for pages 1 and 2, 8 for page 3, 10 for pages 8 to 15.
        /// MaxLength limits only what the user types, so the zero text set here is not cut by it.
        /// Any other selection leaves the box as it was.
        /// </summary>
        private void programpage_comboBox_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            //set program page text field max length based on program page field selection
            switch (programpage_comboBox.SelectedItem.ToString())
            {
                case "1":
                    programpage_textbox.MaxLength = 2;
                    programpage_textbox.Text = "00";

                    break;
                case "2":
                    programpage_textbox.MaxLength = 2;
                    programpage_textbox.Text = "00";

                    break;
                case "3":
                    programpage_textbox.MaxLength = 8;
                    programpage_textbox.Text = "00000000";

                    break;
                case "8":
                    programpage_textbox.MaxLength = 10;
                    programpage_textbox.Text = "0000000000";

                    break;
                case "9":
                    programpage_textbox.MaxLength = 10;
                    programpage_textbox.Text = "0000000000";

                    break;
                case "10":
                    programpage_textbox.MaxLength = 10;
                    programpage_textbox.Text = "0000000000";

                    break;
                case "11":
                    programpage_textbox.MaxLength = 10;
                    programpage_textbox.Text = "0000000000";

                    break;
                case "12":
                    programpage_textbox.MaxLength = 10;
                    programpage_textbox.Text = "0000000000";

                    break;
                case "13":
                    programpage_textbox.MaxLength = 10;
                    programpage_textbox.Text = "0000000000";

                    break;
                case "14":
                    programpage_textbox.MaxLength = 10;
                    programpage_textbox.Text = "0000000000";

                    break;
                case "15":
                    programpage_textbox.MaxLength = 10;
                    programpage_textbox.Text = "0000000000";

                    break;
            }
        }

        /// <summary>
        /// Sends six user-entered bytes in one frame behind a fixed block byte, and shows the
        /// reply's six data bytes and its lock and program status. Unlike the lock handler, it does
        /// not clear the U_Dat boxes first, so after a CRC failure they still hold the previous
        /// request's values.
        /// </summary>
        private void MSPAccess_button_Click_1(object sender, EventArgs e)
        {
            int n = 0;
            int data_index = 0;
            int MSP430_Address_index = 0;
            string read_text = null;
            string strToSend;

            StringBuilder transmit_text = new StringBuilder();

            byte SOF, LEN, IC, DLEN, param1, MSP, Block8_BYTE;
            byte LOCK_UNLOCK = 00;
            byte[] array;
            byte[] CRC = new byte[2];

            String bcc_result_text = null;
            byte[] page_buffer = new byte[7];
            byte[] CRC_Result = new byte[2];
            byte[] buffer = new byte[15];
            array = new byte[6];

            readpage_textbox.Clear();
            // The port is closed before PortName changes, as in the lock handler. Without a COM
            // selection the method returns before any frame is built.
            serialPort1.Close();
            if (COMPorts.SelectedItem == null)
            {
                Pass_Fail_textBox.Text = "No valid COM connection";
                Pass_Fail_textBox.BackColor = Color.Red;
                return;
            }

            serialPort1.PortName = COMPorts.SelectedItem.ToString();

            Crc16Ccitt crc = new Crc16Ccitt(InitialCrcValue.NonZero2);

            // Set on each click, MaxLength limits later typing, not the text already in the box.
            MSPAccess_textBox.MaxLength = 12;

            Battery_Charge_button.Text = "Battery Charge";

            try
            {
                serialPort1.ReadTimeout = 500;
                serialPort1.ReadBufferSize = 28;
                serialPort1.Open();
                serialPort1.ReceivedBytesThreshold = 28;
                serialPort1.StopBits = StopBits.One;
                serialPort1.Parity = Parity.None;

                SOF = 0x01;
                LEN = 0x00;
                IC = 0x32;
                DLEN = 0x00;
                param1 = 0x0F;
                MSP = 0x0A;

                // Block8_BYTE is the first CRC-covered byte of this frame, in the position Q takes
                // in the lock frame.
                Block8_BYTE = 0x7D;

                LEN = 0x0E;
                DLEN = 0x48;
                //pad out the beginning of the MSP access bytes with zeros to make a 6-byte long string
                MSPAccess_textBox.Text = MSPAccess_textBox.Text.ToString().PadLeft(12, '0');
                array[0] = byte.Parse(MSPAccess_textBox.Text.Substring(0, 2).ToString(), NumberStyles.HexNumber);
                array[1] = byte.Parse(MSPAccess_textBox.Text.Substring(2, 2).ToString(), NumberStyles.HexNumber);
                array[2] = byte.Parse(MSPAccess_textBox.Text.Substring(4, 2).ToString(), NumberStyles.HexNumber);
                array[3] = byte.Parse(MSPAccess_textBox.Text.Substring(6, 2).ToString(), NumberStyles.HexNumber);
                array[4] = byte.Parse(MSPAccess_textBox.Text.Substring(8, 2).ToString(), NumberStyles.HexNumber);
                array[5] = byte.Parse(MSPAccess_textBox.Text.Substring(10, 2).ToString(), NumberStyles.HexNumber);

                // This is the number of data bytes. The loop below counts down from it, so the
                // last typed byte is sent first.
                MSP430_Address_index = 6;

                U_Dat1_label.Text = "MSP Data 1";
                U_Dat2_label.Text = "MSP Data 2";
                U_Dat3_label.Text = "MSP Data 3";
                U_Dat4_label.Text = "MSP Data 4";
                U_Dat5_label.Text = "MSP Data 5";
                U_Dat6_label.Text = "MSP Data 6";

                transmit_text.Append(SOF.ToString("X2"));

                transmit_text.Append(LEN.ToString("X2"));
                transmit_text.Append(command.ToString("X2"));
                transmit_text.Append(IC.ToString("X2"));

                transmit_text.Append(DLEN.ToString("X2"));
                transmit_text.Append(Block8_BYTE.ToString("X2"));

                // With the example above, the loop appends BC 0A 00 00 00 00, from array[5] down
                // to array[0].
                data_index = MSP430_Address_index;

                //flip the array inputs, so they fit better in the transmitted string
                for (n = data_index; n > 0; n--)
                {
                    transmit_text.Append(array[n - 1].ToString("X2"));
                }

                // page_buffer holds the same seven bytes, in the same order, as the text just
                // built: Block8_BYTE, then array[5] down to array[0]. This keeps the CRC matched
                // to what is sent.
                page_buffer[0] = Block8_BYTE;
                page_buffer[1] = array[5];
                page_buffer[2] = array[4];
                page_buffer[3] = array[3];
                page_buffer[4] = array[2];
                page_buffer[5] = array[1];
                page_buffer[6] = array[0];

                // The CRC covers seven bytes: Block8_BYTE, then the six reversed data bytes.
                // LEN, the command bytes and DLEN are outside it.
                CRC = byteflip(crc.ComputeChecksumBytes(byteflip(page_buffer)));

                // buffer mirrors every transmitted byte after SOF, in send order, and is the
                // BCC input. Its length of 15 must match data_index.
                buffer[0] = LEN;
                buffer[1] = command;
                buffer[2] = IC;
                buffer[3] = DLEN;
                buffer[4] = Block8_BYTE;
                buffer[5] = array[5];
                buffer[6] = array[4];
                buffer[7] = array[3];
                buffer[8] = array[2];
                buffer[9] = array[1];
                buffer[10] = array[0];
                buffer[11] = CRC[0];
                buffer[12] = CRC[1];
                buffer[13] = param1;
                buffer[14] = MSP;

                // data_index now counts the bytes for BCC_calc rather than data bytes.
                data_index = 15;

                // These follow the data bytes in the same order as buffer[11] to buffer[14], so
                // the text and the BCC input agree.
                transmit_text.Append(CRC[0].ToString("X2"));
                transmit_text.Append(CRC[1].ToString("X2"));
                transmit_text.Append(param1.ToString("X2"));
                transmit_text.Append(MSP.ToString("X2"));

                bcc_result_text = BCC_calc(buffer, data_index).ToString("X2");
                transmit_text.Append(bcc_result_text);

                strToSend = transmit_text.ToString();
                // The frame is 16 bytes, or 32 hex characters: SOF, LEN, command,
                // IC, DLEN, Block8_BYTE, six data bytes, two CRC bytes,
                // param1, MSP and the BCC.
                txsend_textBox.Text = strToSend;
                // The reply is handled as in the lock handler: hex text at two characters per
                // byte, passed through CRC_Check before any field is read.
                read_text = COM_Transceive(strToSend);
                CRC_Result = CRC_Check(read_text);

                U_Dat1_textBox.Visible = true;
                U_Dat2_textBox.Visible = true;
                U_Dat3_textBox.Visible = true;
                U_Dat4_textBox.Visible = true;
                U_Dat5_textBox.Visible = true;
                U_Dat6_textBox.Visible = true;

                if (CRC_Result[0] == 0x00 && CRC_Result[1] == 0x00)
                {
                    Pass_Fail_textBox.Text = "CRC Correct";
                    Pass_Fail_textBox.BackColor = Color.Lime;

                    // Reply bytes 4 to 9 fill the six MSP Data boxes in reply order.
                    U_Dat1_textBox.Text = read_text.Substring(8, 2).ToString().ToUpper();
                    U_Dat2_textBox.Text = read_text.Substring(10, 2).ToString().ToUpper();
                    U_Dat3_textBox.Text = read_text.Substring(12, 2).ToString().ToUpper();
                    U_Dat4_textBox.Text = read_text.Substring(14, 2).ToString().ToUpper();
                    U_Dat5_textBox.Text = read_text.Substring(16, 2).ToString().ToUpper();
                    U_Dat6_textBox.Text = read_text.Substring(18, 2).ToString().ToUpper();

                    //check to see if bit 1 or bit 2 are set, to see if programmed or locked   
                    LOCK_UNLOCK = byte.Parse(read_text.Substring(20, 2).ToString(), NumberStyles.HexNumber);
                    // The locked bit 0x02 is tested first and takes precedence. Status 0x03 shows
                    // Page Locked and Not programmed, 0x01 shows Programmed and Page Unlocked, and
                    // 0x00 shows Not programmed and Page Unlocked.
                    if ((LOCK_UNLOCK & 0x02) == 0x02)
                    {
                        program_done_textBox.Text = "Not programmed";
                        program_done_textBox.BackColor = Color.Red;
                        lock_unlock_textBox.Text = "Page Locked";
                        lock_unlock_textBox.BackColor = Color.Red;
                    }
                    else if ((LOCK_UNLOCK & 0x01) == 0x01)
                    {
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
                    // A failed CRC leaves the U_Dat boxes as they were and marks the lock state
                    // undefined.
                    Pass_Fail_textBox.Text = "CRC Failed";
                    Pass_Fail_textBox.BackColor = Color.Red;
                    program_done_textBox.Text = "Not programmed";
                    program_done_textBox.BackColor = Color.Red;
                    lock_unlock_textBox.Text = "Lock undefined";
                    lock_unlock_textBox.BackColor = Color.Yellow;
                }
            }
            catch (UnauthorizedAccessException exc)
            {
                // These are the same four exception types as in the lock handler, in a different
                // order. None of them derives from another, so the order does not change which
                // catch runs. A FormatException here can come from the typed hex as well as from
                // the reply.
                MessageBox.Show("MSP Access: " + exc.Message, "Serial Communication Error");
            }
            catch (TimeoutException tex)
            {
                MessageBox.Show("MSP Access: " + tex.Message, "Serial Communication Error");
            }
            catch (IOException iex)
            {
                MessageBox.Show("MSP Access: " + iex.Message, "Serial Communication Error");
            }
            catch (FormatException fex)
            {
                MessageBox.Show("MSP Access: " + fex.Message, "Serial Communication Error");
            }
        }//END void MSPAccess_button_Click_1(object sender, EventArgs e)
    }
}
