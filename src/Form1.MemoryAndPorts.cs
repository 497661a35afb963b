/*
 * Drives a serial reader from the form by sending ASCII hex command frames and reading hex text
 * replies. The reader operations close serialPort1 first, point it at the port chosen in COMPorts,
 * and wait for the character '0' as the start of a reply. Nine data bytes taken from hex
 * characters 8–25 of a reply are run through a CRC-CCITT with the NonZero2 start value, and a zero
 * result counts as a valid page. Results go to the shared text boxes and to the form-level error
 * string, which power_off_function only overwrites while it still holds "0". At load, and after
 * driver installation, every listed port can be probed; ReaderFoundOnCOM and
 * ReaderStringFoundOnCOM are filled by list index, and ChangeCOM_wo_Handler moves the selection
 * without triggering a connect.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;
using System.IO;
using System.Text;
using System.Diagnostics;
using PaLFI_Demo_GUI.Properties;

namespace RFID_Demo_Software
{
    public partial class Form1 : Form
    {
        // ************************** Power On callback ***********************************************
        private void power_on_function()
        {
            // The port is checked and configured before any frame is sent. With command 4 the
            // method reads a page and switches the UI to the charging state only when the CRC
            // checks. Any other command value sends a different fixed frame and reports success
            // without examining the reply. Failures set error to "Serial" or "Read_Page",
            // replacing whatever it held before.
            readpage_textbox.Clear();

            // COM config settings
            serialPort1.Close();
            // Check if Reader is selected in pulldown. The failure is recorded for Extended mode.
            if (COMPorts.SelectedItem == null)
            {
                Success_textBox.Text = "No valid COM connection";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                error = "Serial";
                return;
            }
            // The port was closed above because SerialPort rejects a PortName change while the
            // port is open.
            serialPort1.PortName = COMPorts.SelectedItem.ToString();

            Crc16Ccitt crcSpecialInit = new Crc16Ccitt(InitialCrcValue.NonZero2);
            String rx = null;

            // Holds the nine reply bytes parsed from hex characters 8–25, which are the input to
            // the CRC check.
            byte[] rx2b1 = new byte[9];
            byte[] crc2 = new byte[2];

            MSPAccess_textBox.MaxLength = 12;    // set maximum to 12

            Success_textBox.Text = "Processing";
            Success_textBox.BackColor = System.Drawing.Color.Yellow;
            // Repaints now so the yellow "Processing" state is visible, because the UI thread
            // stays blocked in the serial calls until this method returns.
            this.Update();

            // try to open the comm port again
            try
            {
                // ReadBufferSize is set before Open because SerialPort does not allow it to change
                // on an open port. The 500 ms timeout bounds every ReadByte and ReadLine in
                // COM_Transceive.
                serialPort1.ReadTimeout = 500;
                serialPort1.ReadBufferSize = 28;
                serialPort1.Open();
                serialPort1.ReceivedBytesThreshold = 28;
                serialPort1.StopBits = StopBits.One;
                serialPort1.Parity = Parity.None;

                switch (command)
                {
                    case 4:
                        // ******* read page 1 to check if the device is charged ******
                        //           SOF  ADR  CMD  BLK  Leng
                        txsend_textBox.Text = "01078410190868000AE0";
                        // COM_Transceive reopens the port if needed, writes the frame, returns the
                        // reply with its leading '0', and closes the port again.
                        rx = COM_Transceive(txsend_textBox.Text);
                        // An empty reply means the read timed out or the port failed.
                        if (rx == "") throw new TimeoutException();

                        // The reply must hold at least 26 hex characters. Characters 8–9 become
                        // byte 0, 10–11 become byte 1, and so on up to 24–25 for byte 8. A non-hex
                        // pair throws FormatException, which is handled below as a communication
                        // error.
                        rx2b1[0] = byte.Parse(rx.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                        rx2b1[1] = byte.Parse(rx.Substring(10, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                        rx2b1[2] = byte.Parse(rx.Substring(12, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                        rx2b1[3] = byte.Parse(rx.Substring(14, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                        rx2b1[4] = byte.Parse(rx.Substring(16, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                        rx2b1[5] = byte.Parse(rx.Substring(18, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                        rx2b1[6] = byte.Parse(rx.Substring(20, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                        rx2b1[7] = byte.Parse(rx.Substring(22, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                        rx2b1[8] = byte.Parse(rx.Substring(24, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                        // check CRC chksum
                        crc2 = byteflip(crcSpecialInit.ComputeChecksumBytes(byteflip(rx2b1)));


                        // "Fail" is set first; only the CRC-pass branch overwrites it.
                        Success_textBox.Text = "Fail";
                        Success_textBox.BackColor = System.Drawing.Color.Red;
                        // The nine bytes include the page's own CRC, so a correct page gives a
                        // zero remainder in both result bytes.
                        if (crc2[0] == 0x00 && crc2[1] == 0x00)
                        {
                            // device is charged - pass CRC ok
                            Battery_Charge_button.Text = "Charging";
                            Pass_Fail_textBox.Text = "CRC Correct";
                            Pass_Fail_textBox.BackColor = System.Drawing.Color.Lime;
                            Success_textBox.Text = "Success";
                            Success_textBox.BackColor = System.Drawing.Color.Lime;
                            error = "0";
                            // No page data is shown in charging mode, so the data labels are reset
                            // and their boxes are hidden.
                            U_Dat1_label.Text = "No Information about Device";
                            U_Dat2_label.Text = "";
                            U_Dat3_label.Text = "";
                            U_Dat4_label.Text = "";
                            U_Dat5_label.Text = "";
                            U_Dat6_label.Text = "";
                            U_Dat1_textBox.Visible = false;
                            U_Dat2_textBox.Visible = false;
                            U_Dat3_textBox.Visible = false;
                            U_Dat4_textBox.Visible = false;
                            U_Dat5_textBox.Visible = false;
                            U_Dat6_textBox.Visible = false;
                            // reset read&trim tab
                            program_done_textBox.Text = "Not programmed";
                            program_done_textBox.BackColor = System.Drawing.Color.Red;
                            lock_unlock_textBox.Text = "Page Locked";
                            lock_unlock_textBox.BackColor = System.Drawing.Color.Red;
                        }
                        else
                        {
                            Pass_Fail_textBox.Text = "CRC Failed";
                            Pass_Fail_textBox.BackColor = System.Drawing.Color.Red;
                            // A bad CRC is recorded as a read failure rather than a serial
                            // failure. The Success box stays at the red "Fail" set above.
                            error = "Read_Page";
                        }
                        break;

                    default:
                        // This frame is sent for any command other than 4. The reply is ignored,
                        // and only the text changes to "Success"; the background stays yellow from
                        // the Processing step.
                        txsend_textBox.Text = "01078210190868000AE6";
                        COM_Transceive(txsend_textBox.Text);
                        Success_textBox.Text = "Success";
                        break;
                }
            } // end try

            // **************** ERROR HANDLING *************************

            catch (System.UnauthorizedAccessException err)
            {
                // Each of the four handlers shows the exception message, marks the status box red,
                // and sets error to "Serial".
                MessageBox.Show("Battery Charge: " + err.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                error = "Serial";
            }
            catch (FormatException err)
            {
                MessageBox.Show("Battery Charge: " + err.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                error = "Serial";
            }
            catch (TimeoutException err)
            {
                MessageBox.Show("Battery Charge: " + err.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                error = "Serial";
            }
            catch (IOException err)
            {
                MessageBox.Show("Battery Charge: " + err.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                error = "Serial";
            }


        } // end power on function



        //********************** POWER OFF ********************
        private void power_off_function()
        {
            // Reads page 2 and fills the six data boxes and the lock and programming indicators
            // from a CRC-checked reply. Unlike power_on_function, it writes error only while error
            // is still "0", so a failure recorded earlier keeps priority.
            byte[] reading = new byte[9];
            byte[] crc = new byte[2];
            string tx = "0";

            Crc16Ccitt crcSpecialInit = new Crc16Ccitt(InitialCrcValue.NonZero2);


            readpage_textbox.Clear();

            serialPort1.Close();

            // Check if Reader is selected in pulldown
            if (COMPorts.SelectedItem == null)
            {
                // Unlike power_on_function, a missing port selection leaves error unchanged here.
                Success_textBox.Text = "No valid COM connection";
                Success_textBox.BackColor = System.Drawing.Color.Red;
            }
            else
            {
                // Try to open the selected comm port again
                serialPort1.PortName = COMPorts.SelectedItem.ToString();
                
                // Puts the button text back out of the "Charging" state that power_on_function
                // sets.
                Battery_Charge_button.Text = "Battery Charge";
                Success_textBox.Text = "Processing";
                Success_textBox.BackColor = System.Drawing.Color.Yellow;
                this.Update();


                try
                {
                    serialPort1.ReadTimeout = 500;
                    serialPort1.Open();
                    serialPort1.ReceivedBytesThreshold = 1;
                    serialPort1.StopBits = StopBits.One;
                    serialPort1.Parity = Parity.None;

                    // ******** read page 2 *******
                    if (command == 4)
                    {
                        // Which of the two fixed read frames is sent depends only on whether
                        // command equals 4.
                        tx = "01060432080C000A3E";
                    }
                    else
                    {
                        tx = "01060632080C000A3C";
                    }

                    // The labels describe the six boxes filled from reply bytes 0–5 when the CRC
                    // passes.
                    U_Dat1_label.Text = "Sel. Addr.";
                    U_Dat2_label.Text = "Page 2";
                    U_Dat3_label.Text = "Man. Code";
                    U_Dat4_label.Text = "Serial MSB";
                    U_Dat5_label.Text = "Serial ";
                    U_Dat6_label.Text = "Serial LSB";
                    
                    txsend_textBox.Text = tx;
                    // An empty string from COM_Transceive means the port failed or the read timed
                    // out.
                    string rx = COM_Transceive(tx);
                    // An empty reply means the read timed out or the port failed.
                    if (rx == "") throw new TimeoutException();

                    // Uses the same layout as in power_on_function: nine bytes from hex characters
                    // 8–25, so the reply must be at least 26 characters long.
                    reading[0] = byte.Parse(rx.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    reading[1] = byte.Parse(rx.Substring(10, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    reading[2] = byte.Parse(rx.Substring(12, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    reading[3] = byte.Parse(rx.Substring(14, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    reading[4] = byte.Parse(rx.Substring(16, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    reading[5] = byte.Parse(rx.Substring(18, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    reading[6] = byte.Parse(rx.Substring(20, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    reading[7] = byte.Parse(rx.Substring(22, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    reading[8] = byte.Parse(rx.Substring(24, 2).ToString(), System.Globalization.NumberStyles.HexNumber);

                    // check CRC chksum
                    crc = byteflip(crcSpecialInit.ComputeChecksumBytes(byteflip(reading)));

                    // The boxes are shown even when the CRC fails. In that case they keep whatever
                    // text they held before.
                    U_Dat1_textBox.Visible = true;
                    U_Dat2_textBox.Visible = true;
                    U_Dat3_textBox.Visible = true;
                    U_Dat4_textBox.Visible = true;
                    U_Dat5_textBox.Visible = true;
                    U_Dat6_textBox.Visible = true;

                    Success_textBox.Text = "Fail";
                    Success_textBox.BackColor = System.Drawing.Color.Red;

                    // crc OK
                    if (crc[0] == 0x00 && crc[1] == 0x00)
                    {
                        Pass_Fail_textBox.Text = "CRC Correct";
                        Pass_Fail_textBox.BackColor = System.Drawing.Color.Lime;
                        Success_textBox.Text = "Success";
                        Success_textBox.BackColor = System.Drawing.Color.Lime;
                        // Each box shows one reply byte as two uppercase hex digits, taken from
                        // characters 8–19.
                        U_Dat1_textBox.Text = rx.Substring(8, 2).ToString().ToUpper();
                        U_Dat2_textBox.Text = rx.Substring(10, 2).ToString().ToUpper();
                        U_Dat3_textBox.Text = rx.Substring(12, 2).ToString().ToUpper();
                        U_Dat4_textBox.Text = rx.Substring(14, 2).ToString().ToUpper();
                        U_Dat5_textBox.Text = rx.Substring(16, 2).ToString().ToUpper();
                        U_Dat6_textBox.Text = rx.Substring(18, 2).ToString().ToUpper();

                        // Tests bit 0x02 of reply byte 6 (characters 20–21). For example, "03"
                        // gives 0x03 & 0x02 = 0x02, which means locked, while "01" gives 0, which
                        // means unlocked.
                        if ((byte.Parse(rx.Substring(20, 2).ToString(), System.Globalization.NumberStyles.HexNumber) & 0x02) == 0x02)     // checks lock bit in register 0
                        {
                            lock_unlock_textBox.Text = "Page Locked";
                            lock_unlock_textBox.BackColor = System.Drawing.Color.Red;
                            program_done_textBox.Text = "Not programmed";
                            program_done_textBox.BackColor = System.Drawing.Color.Red;
                        }
                        else
                        {
                            lock_unlock_textBox.Text = "Page Unlocked";
                            lock_unlock_textBox.BackColor = System.Drawing.Color.Lime;
                            program_done_textBox.Text = "Not programmed";
                            program_done_textBox.BackColor = System.Drawing.Color.Red;
                        }
                    }
                    // no crc - display
                    else
                    {
                        Pass_Fail_textBox.Text = "CRC Failed";
                        Pass_Fail_textBox.BackColor = System.Drawing.Color.Red;
                        program_done_textBox.Text = "Not programmed";
                        program_done_textBox.BackColor = System.Drawing.Color.Red;
                        lock_unlock_textBox.Text = "Lock undefined";
                        lock_unlock_textBox.BackColor = System.Drawing.Color.Yellow;
                        // Keeps an earlier error in place; only a clean state of "0" becomes
                        // "Read_Page".
                        if (error == "0") error = "Read_Page";
                    }
                    // *** handling exceptions ***
                }
                catch (IOException err) // problems during open or closing of file
                {
                    MessageBox.Show("Power off (Read Page 3): " + err.Message, "Serial Communication Error");
                    Success_textBox.Text = "Communication Error";
                    Success_textBox.BackColor = System.Drawing.Color.Red;
                    // The handlers differ only in the exception type; each one keeps any error
                    // that is already set.
                    if (error == "0") error = "Serial";
                }
                catch (UnauthorizedAccessException err)
                {
                    MessageBox.Show("Power off (Read Page 3): " + err.Message, "Serial Communication Error");
                    Success_textBox.Text = "Communication Error";
                    Success_textBox.BackColor = System.Drawing.Color.Red;
                    if (error == "0") error = "Serial";
                }
                catch (TimeoutException err)
                {
                    MessageBox.Show("Power off (Read Page 3): " + err.Message, "Serial Communication Error");
                    Success_textBox.Text = "Communication Error";
                    Success_textBox.BackColor = System.Drawing.Color.Red;
                    if (error == "0") error = "Serial";
                }
                catch (FormatException err)
                {
                    MessageBox.Show("Power off (Read Page 3): " + err.Message, "Serial Communication Error");
                    Success_textBox.Text = "Communication Error";
                    Success_textBox.BackColor = System.Drawing.Color.Red;
                    if (error == "0") error = "Serial";
                }
            }
        } // *************** end function power off ****************

        //********************** READ WHOLE MEMORY ********************
        private void read_whole_trp_button_Click(object sender, EventArgs e)
        {
            // Reads 24 pages in turn and appends five bytes of each CRC-valid page to
            // TestFile.csv. It then writes those bytes in pairs to Temperature.csv. The first
            // exception in a page exchange stops the scan and skips the Temperature.csv step.
            StringBuilder Rece = new StringBuilder();

            readpage_textbox.Clear();
            txsend_textBox.Clear();
            serialPort1.Close();
            if (COMPorts.SelectedItem == null)
            {
                Pass_Fail_textBox.Text = "No valid COM connection";
                Pass_Fail_textBox.BackColor = System.Drawing.Color.Red;
                return;
            }
            serialPort1.PortName = COMPorts.SelectedItem.ToString();

            string tx;
            Crc16Ccitt crcSpecialInit = new Crc16Ccitt(InitialCrcValue.NonZero2);

            byte IC;
            byte DLEN;
            byte param1;
            byte MSP;
            byte bcc;

            // txb2 and txb1 hold the start and command bytes of the frame. rxb1 mirrors the frame
            // without its start byte and is the input to BCC_calc.
            byte[] txb1 = new byte[2];
            byte[] txb2 = new byte[1];
            byte[] rxb1 = new byte[8];
            int m = 0;

            int i;
            string rx;
            int start_page = 0;
            byte peadr = 0;

            // 24 pages times 5 data bytes per page gives exactly 120 slots.
            string[] MemArray = new string[120];

            // Receives the 28 reply characters as nibble values, so MAX_COM_PORTS must be at least
            // 28.
            byte[] msf = new byte[MAX_COM_PORTS];
            byte[] reply = new byte[9];
            byte[] crc = new byte[2];


            Battery_Charge_button.Text = "Battery Charge";

            try
            {
                // Both files are deleted so that the AppendText calls below start from empty files
                // on every run. File.Delete does nothing when a file does not exist.
                File.Delete("TestFile.csv");
                File.Delete("Temperature.csv");

                serialPort1.ReadTimeout = 500;
                // ReadBufferSize has to be set before Open, as in power_on_function.
                serialPort1.ReadBufferSize = 28;
                serialPort1.Open();
                serialPort1.ReceivedBytesThreshold = 28;
                serialPort1.StopBits = StopBits.One;
                serialPort1.Parity = Parity.None;

                // These frame fields stay the same for every page; only the page address in byte 4
                // of rxb1 changes per iteration.
                txb2[0] = 0x01;  // SOF
                txb1[0] = 0x06;  // CMD: Read Page
                IC = 0x32;    // Block: p50
                DLEN = 0x08;   // read data: all 8 bytes of the page
                param1 = 0x00;
                MSP = 0x0A;

                txb1[1] = command;  // ADDR which command
                // rxb1 lays out command, address, 0x32, 0x08, page address, index 5 (never
                // assigned, so 0), param1 and MSP. These are the 8 bytes passed to BCC_calc.
                rxb1[0] = txb1[0];
                rxb1[1] = txb1[1];
                rxb1[2] = IC;
                rxb1[3] = DLEN;
                rxb1[6] = param1;
                rxb1[7] = MSP;

                // Runs over pages 8–15, then jumps from 16 to 40 and runs through 55. That is 8 +
                // 16 = 24 page reads.
                for (start_page = 8; start_page <= 55; start_page++)
                {
                    if (start_page == 16) start_page = 40;
                    // The page address is the page number times four. For example, page 41 gives
                    // 164 = 0xA4, and page 8 gives 0x20.
                    switch (start_page)
                    {
                        case 1:
                            peadr = 0x04;
                            break;
                        case 2:
                            peadr = 0x08;
                            break;
                        case 3:
                            peadr = 0x0C;
                            break;
                        case 8:
                            peadr = 0x20;
                            break;
                        case 9:
                            peadr = 0x24;
                            break;
                        case 10:
                            peadr = 0x28;     // p40
                            break;
                        case 11:
                            peadr = 0x2C;     // p44
                            break;
                        case 12:
                            peadr = 0x30;
                            break;
                        case 13:
                            peadr = 0x34;
                            break;
                        case 14:
                            peadr = 0x38;
                            break;
                        case 15:
                            peadr = 0x3C;
                            break;
                        case 30:
                            peadr = 0x78;  // p120
                            break;
                        case 40:        // p160-p220
                            peadr = 0xA0;
                            break;
                        case 41:
                            peadr = 0xA4;
                            break;
                        case 42:
                            peadr = 0xA8;
                            break;
                        case 43:
                            peadr = 0xAC;
                            break;
                        case 44:
                            peadr = 0xB0;
                            break;
                        case 45:
                            peadr = 0xB4;
                            break;
                        case 46:
                            peadr = 0xB8;
                            break;
                        case 47:
                            peadr = 0xBC;
                            break;
                        case 48:
                            peadr = 0xC0;
                            break;
                        case 49:
                            peadr = 0xC4;
                            break;
                        case 50:
                            peadr = 0xC8;
                            break;
                        case 51:
                            peadr = 0xCC;
                            break;
                        case 52:
                            peadr = 0xD0;
                            break;
                        case 53:
                            peadr = 0xD4;
                            break;
                        case 54:
                            peadr = 0xD8;
                            break;
                        case 55:
                            peadr = 0xDC;
                            break;
                    }


                    // prepare tx string
                    Rece.Append(txb2[0].ToString("X2"));
                    // The transmitted text is the start byte, command, address, 0x32, 0x08, page
                    // address, param1, MSP and BCC, each as two hex digits, 18 characters in all.
                    Rece.Append(txb1[0].ToString("X2"));
                    Rece.Append(txb1[1].ToString("X2"));
                    Rece.Append(IC.ToString("X2"));
                    Rece.Append(DLEN.ToString("X2"));
                    Rece.Append(peadr.ToString("X2"));
                    Rece.Append(param1.ToString("X2"));
                    Rece.Append(MSP.ToString("X2"));
                    // The page address must be stored before the checksum is calculated, or the
                    // BCC would cover the previous page's address.
                    rxb1[4] = peadr;
                    // calculate checksum
                    bcc = BCC_calc(rxb1, 8);
                    Rece.Append(bcc.ToString("X2"));
                    tx = Rece.ToString();
                    txsend_textBox.Text = tx;  // display tx string

                    // The port is reopened on every iteration because it is closed after each page
                    // at the end of the reply handling.
                    if (!serialPort1.IsOpen) serialPort1.Open();
                    serialPort1.Write(tx);
                    // Empties the builder so it can collect the reply.
                    Rece.Remove(0, Rece.Length);
                    // Loop while waiting for start byte: "0"
                    while (serialPort1.ReadByte() != 0x30)
                    {
                    }
                    // The wait loop above consumes the leading '0', and this restores it as nibble
                    // 0 so the reply offsets match COM_Transceive replies.
                    msf[0] = 0x00;
                    // read hex chars
                    for (i = 1; i < 28; i++)
                    {
                        // Each received character is replaced by its nibble value; for example,
                        // 'b' becomes 11. A non-hex character throws FormatException and ends the
                        // whole scan. A missing character times out after 500 ms.
                        serialPort1.Read(msf, i, 1); //read one char and store in 8bit-vektor
                        msf[i] = byte.Parse(Encoding.Default.GetString(msf, i, 1), System.Globalization.NumberStyles.HexNumber);
                    }
                    // convert bytes to hex string
                    for (i = 0; i < 28; i++)
                    {
                        // "X1" turns each nibble back into one uppercase hex digit. The result is
                        // a 28-character reply in uppercase whatever the case of the received
                        // text.
                        Rece.Append(msf[i].ToString("X1"));
                    }
                    rx = Rece.ToString();
                    SetText(rx);
                    serialPort1.Close();

                    // *** parse hex data to memory buffer ***
                    reply[0] = byte.Parse(rx.Substring(8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    reply[1] = byte.Parse(rx.Substring(10, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    reply[2] = byte.Parse(rx.Substring(12, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    reply[3] = byte.Parse(rx.Substring(14, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    reply[4] = byte.Parse(rx.Substring(16, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    reply[5] = byte.Parse(rx.Substring(18, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    reply[6] = byte.Parse(rx.Substring(20, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    reply[7] = byte.Parse(rx.Substring(22, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    reply[8] = byte.Parse(rx.Substring(24, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    // check CRC chksum

                    crc = byteflip(crcSpecialInit.ComputeChecksumBytes(byteflip(reply)));
                    // CRC ok?
                    if (crc[0] == 0x00 && crc[1] == 0x00)
                    {
                        Pass_Fail_textBox.Text = "CRC Correct";
                        Pass_Fail_textBox.BackColor = System.Drawing.Color.Lime;

                        U_Dat1_textBox.Text = rx.Substring(8, 2).ToString().ToUpper();
                        U_Dat2_textBox.Text = rx.Substring(10, 2).ToString().ToUpper();
                        U_Dat3_textBox.Text = rx.Substring(12, 2).ToString().ToUpper();
                        U_Dat4_textBox.Text = rx.Substring(14, 2).ToString().ToUpper();
                        U_Dat5_textBox.Text = rx.Substring(16, 2).ToString().ToUpper();
                        U_Dat6_textBox.Text = rx.Substring(18, 2).ToString().ToUpper();

                        // The file is opened once per passing page. Nothing is written for a page
                        // that fails its CRC, so the bytes of later pages move up in MemArray.
                        StreamWriter sw = File.AppendText("TestFile.csv");
                        try
                        {
                            // only data 
                            for (i = 10; i <= 18; i = i + 2)
                            {
                                // Takes reply bytes 1–5 (characters 10–19) and skips byte 0. m
                                // grows by 5 for each passing page, so it never exceeds 120.
                                MemArray[m] = rx.Substring(i, 2).ToString().ToUpper();
                                //*** save to TestFile.csv ***
                                sw.Write(rx.Substring(i, 2).ToString().ToUpper());
                                sw.Write(",");
                                m++;
                            }

                        }
                        finally
                        {
                            if (sw != null) ((IDisposable)sw).Dispose();

                        }

                        // Uses the same lock test as power_off_function: bit 0x02 of reply byte 6.
                        if ((byte.Parse(rx.Substring(20, 2).ToString(), System.Globalization.NumberStyles.HexNumber) & 0x02) == 0x02)     // checks page locked accessing register 2
                        {

                            lock_unlock_textBox.Text = "Page Locked";
                            lock_unlock_textBox.BackColor = System.Drawing.Color.Red;
                            program_done_textBox.Text = "Not programmed";
                            program_done_textBox.BackColor = System.Drawing.Color.Red;
                        }
                        else
                        {
                            lock_unlock_textBox.Text = "Page Unlocked";
                            lock_unlock_textBox.BackColor = System.Drawing.Color.Lime;
                            program_done_textBox.Text = "Not programmed";
                            program_done_textBox.BackColor = System.Drawing.Color.Red;
                        }
                    }
                    else
                    {
                        Pass_Fail_textBox.Text = "CRC Failed";
                        Pass_Fail_textBox.BackColor = System.Drawing.Color.Red;
                        program_done_textBox.Text = "Not programmed";
                        program_done_textBox.BackColor = System.Drawing.Color.Red;
                        lock_unlock_textBox.Text = "Lock undefined";
                        lock_unlock_textBox.BackColor = System.Drawing.Color.Yellow;
                    }

                    Rece.Remove(0, Rece.Length);
                    // Waits 100 ms between page requests.
                    Thread.Sleep(100);
                }

                // *************** save MemArray[] to Temperature.csv *******************
                StreamWriter sw2 = File.AppendText("Temperature.csv");
                try
                {
                    // Takes the entries in pairs, higher index first, giving 60 values when all
                    // 24 pages passed. For MemArray[0] = "34" and MemArray[1] = "F2" it writes
                    // "FFFFFFF234,". A first character other than F gives a "000000" prefix
                    // instead. Only the m slots filled by pages that passed their CRC are read.
                    for (i = 1; i < m; i = i + 2)
                    {
                        // data can be 000 or FFF
                        if (MemArray[i].ToString().StartsWith("F"))
                            sw2.Write("FFFFFF");
                        else
                            sw2.Write("000000");
                        sw2.Write(MemArray[i]);
                        sw2.Write(MemArray[i - 1]);
                        sw2.Write(",");
                    }

                }
                finally
                {
                    if (sw2 != null) ((IDisposable)sw2).Dispose();

                }
            } // end try
            catch (UnauthorizedAccessException err)
            {
                // All error messages use the read-page combo box selection in their text.
                MessageBox.Show("Read Page " + readpage_comboBox.SelectedItem.ToString() + ": " + err.Message, "Serial Communication Error");
            }
            catch (TimeoutException err)
            {
                MessageBox.Show("Read Page " + readpage_comboBox.SelectedItem.ToString() + ": " + err.Message, "Serial Communication Error");
            }
            catch (FormatException err)
            {
                MessageBox.Show("Read Page " + readpage_comboBox.SelectedItem.ToString() + ": " + err.Message, "Serial Communication Error");
            }
            catch (IOException err)
            {
                // IOException covers both file access and port failures, although the message
                // mentions only files.
                MessageBox.Show("Open File:" + err.Message, "Error during File Access");
            }
        } // end read whole page

        //********************** PE BUTTON ********************
        private void PE_Button_Click(object sender, EventArgs e)
        {
            // Sends one fixed 13-byte frame whose last byte is an LRC over the first 12. No reply
            // is read, and the port is left open after the write until the next operation closes
            // it.
            StringBuilder Rece = new StringBuilder();

            readpage_textbox.Clear();
            txsend_textBox.Clear();
            serialPort1.Close();
            if (COMPorts.SelectedItem == null)
            {
                Pass_Fail_textBox.Text = "No valid COM connection";
                Pass_Fail_textBox.BackColor = System.Drawing.Color.Red;
                return;
            }
            serialPort1.PortName = COMPorts.SelectedItem.ToString();

            string tx;

            // Only the first 13 of the 20 slots are filled and sent.
            byte[] txb = new byte[20];
            int m = 0;

            Battery_Charge_button.Text = "Battery Charge";

            try
            {
                serialPort1.ReadTimeout = 500;
                serialPort1.ReadBufferSize = 28;
                serialPort1.Open();
                serialPort1.ReceivedBytesThreshold = 28;
                serialPort1.StopBits = StopBits.One;
                serialPort1.Parity = Parity.None;

                // ******* communicate the MSP WRITE command to PE *******
                txb[0] = 0x01;    // SOF BYTE
                txb[1] = 0x0A;    // DEVICE ID
                txb[2] = 0x1A;    // CMD
                txb[3] = 0x05;
                txb[4] = 0x10;
                txb[5] = 0x55;
                txb[6] = 0x55;
                txb[7] = 0x01;
                txb[8] = 0x08;
                txb[9] = 0xC2;
                txb[10] = 0x01;
                txb[11] = 0x0E;
                // calc checksum
                txb[12] = LRC_calc(txb, 12);

                // Renders the 13 bytes as 26 hex characters, which is the text written to the
                // port.
                for (m = 0; m < 13; m++)
                {
                    Rece.Append(txb[m].ToString("X2"));
                }
                tx = Rece.ToString();

                txsend_textBox.Text = tx;
                serialPort1.Write(tx);
            } // end try

            catch (UnauthorizedAccessException err)
            {
                MessageBox.Show("Read Page " + readpage_comboBox.SelectedItem.ToString() + ": " + err.Message, "Serial Communication Error");
            }
            catch (TimeoutException err)
            {
                MessageBox.Show("Read Page " + readpage_comboBox.SelectedItem.ToString() + ": " + err.Message, "Serial Communication Error");
            }
            catch (IOException err)
            {
                MessageBox.Show("Read Page " + readpage_comboBox.SelectedItem.ToString() + ": " + err.Message, "Serial Communication Error");
            }
            catch (FormatException err)
            {
                MessageBox.Show("Read Page " + readpage_comboBox.SelectedItem.ToString() + ": " + err.Message, "Serial Communication Error");
            }
        } // end PE

        /// <summary>
        /// Normalises the box to a positive integer when focus leaves it. Non-numeric, overflowing,
        /// zero or negative input becomes 4. The number is then left-padded with zeros to the box's
        /// MaxLength.
        /// </summary>
        private void Configure_Push_testBox_Leave(object sender, EventArgs e)
        {
            int num1 = 4;

            try
            {
                // convert text to integer - define a standard value
                num1 = Convert.ToInt32(Configure_Push_testBox.Text);
            }

            catch (FormatException)
            {
                num1 = 4;
            }

            catch (OverflowException)
            {
                num1 = 4;
            }

            finally
            {
                // if value is <1 -> correct to the standard value
                if (num1 < 1)
                {
                    num1 = 4;
                }
            }

            // revert the integer (standard or changed by user) to a text and pad with zero's if necessary
            Configure_Push_testBox.Text = Convert.ToString(num1);
            // For example, with MaxLength 3, "7" becomes "007" and "-2" becomes "004". PadLeft
            // never truncates, so a number longer than MaxLength is kept in full.
            Configure_Push_testBox.Text = Configure_Push_testBox.Text.PadLeft(Configure_Push_testBox.MaxLength, '0');
        }

        /// <summary>
        /// Applies the same normalisation as Configure_Push_testBox_Leave, with the same default of
        /// 4, to the MSP access box.
        /// </summary>
        private void Configure_MSP_Access_textBox_Leave(object sender, EventArgs e)
        {
            int num1 = 4;

            try
            {
                // convert text to integer - define a standard value
                num1 = Convert.ToInt32(Configure_MSP_Access_textBox.Text);
            }

            catch (FormatException)
            {
                num1 = 4;
            }

            catch (OverflowException)
            {
                num1 = 4;
            }

            finally
            {
                // if value is <1 -> correct to the standard value
                if (num1 < 1)
                {
                    num1 = 4;
                }
            }

            // revert the integer (standard or changed by user) to a text and pad with zero's if necessary
            Configure_MSP_Access_textBox.Text = Convert.ToString(num1);
            Configure_MSP_Access_textBox.Text = Configure_MSP_Access_textBox.Text.PadLeft(Configure_MSP_Access_textBox.MaxLength, '0');
        }

        private void RestartTrim_Click_1(object sender, EventArgs e)
        {

            // "FF" is preset so that only a value written during the programming call can make the
            // box read "00". A leftover "00" therefore cannot count as success.
            U_Dat6_textBox.Text = "FF";
            programpage_comboBox.Text = "2";
            programpage_textbox.Text = "00";
            // Writes "00" to page 2 through the regular program handler, which uses the combo box
            // and text box values set just above.
            programpage_button_Click_1(sender, e);
            if (U_Dat6_textBox.Text == "00")
            {
                RestartDone.Visible = true;
            }

        }

        /// <summary>
        /// Hides both result markers and resets the trimming text whenever the tab is clicked.
        /// </summary>
        private void tabPage4_Click(object sender, EventArgs e)
        {
            RestartDone.Visible = false;
            TrimmingDone.Text = "---> Done";
            TrimmingDone.Visible = false;
        }

        private void CheckTrim_Click(object sender, EventArgs e)
        {
            // As in RestartTrim_Click_1, "FF" is preset so that a stale "01" cannot mark the
            // trimming as done.
            U_Dat6_textBox.Text = "FF";
            readpage_comboBox.Text = "2";
            ReadPage_button_Click_1(sender, e);

            if (U_Dat6_textBox.Text == "01")
            {
                TrimmingDone.Text = "---> Done";
                TrimmingDone.Visible = true;
            }
            else
            {
                TrimmingDone.Text = "---> FAIL";
                TrimmingDone.Visible = true;
            }

        }

        /// <summary>
        /// Fills the port list in the order GetPortNames returns. The per-port reader arrays are
        /// indexed in that same order.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            COMPorts.Items.AddRange(SerialPort.GetPortNames());
            AutoCOMConnect();
        }

        /// <summary>
        /// The Items list holds strings, so ToString returns the port name. Selection changes made
        /// through ChangeCOM_wo_Handler do not reach this handler.
        /// </summary>
        private void COMPorts_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConnectToPort(COMPorts.SelectedItem.ToString());
        }

        private void ChangeCOM_wo_Handler(int index)
        {
            // Detaches the handler so that setting SelectedIndex does not call ConnectToPort.
            // Removing with a new delegate works because delegates with the same target and method
            // compare equal.
            COMPorts.SelectedIndexChanged -= new System.EventHandler(this.COMPorts_SelectedIndexChanged);
            COMPorts.SelectedIndex = index;
            COMPorts.SelectedIndexChanged += new System.EventHandler(this.COMPorts_SelectedIndexChanged);
        }

        /// <summary>
        /// Returns the reader's reply to a fixed probe frame, or null when no reply arrived within
        /// the timeout.
        /// </summary>
        private string CheckForReader(string portName)
        {
            string reply;

            serialPort1.Close();
            serialPort1.PortName = portName;
            serialPort1.ReadTimeout = 500;
            reply = COM_Transceive("01010908");
            if (reply == "")
                return null;
            return reply;
        }

    

        /// <summary>
        /// Sends tx as ASCII text and returns the reply line with its leading '0' restored. It
        /// returns "" on any exception and always leaves the port closed.
        /// </summary>
        private string COM_Transceive(string tx)
        {
            string reply;

            try
            {
                if (!serialPort1.IsOpen) serialPort1.Open();
                serialPort1.Write(tx);

                while (serialPort1.ReadByte() != 0x30) ;
                // The wait loop consumed the '0', so it is added back. ReadLine then reads up to
                // the port's NewLine sequence within ReadTimeout, and Trim removes the trailing
                // carriage return and spaces.
                reply = "0" + serialPort1.ReadLine().Trim();
            }
            catch
            {
               reply = "";
            }
            // The raw reply is displayed before the substitution below.
            SetText(reply);
            // A reply equal to this exact string is replaced by a fixed, longer string; callers
            // see only the replacement.
            if (reply == "010B0000000000000000") reply = "010B000000000000000000000B"; 
            serialPort1.Close();

            return reply;
        }

        private void UpdateCOMStatusBar(bool Success, string PortName)
        {
            if (Success)
            {
                StLab_COMto.Text = "Connected to: " + PortName;
                // Indexes the reader arrays by the current selection, so SelectedIndex must be a
                // valid position in them.
                if (ReaderFoundOnCOM[COMPorts.SelectedIndex])
                    StLab_ReaDet.Text = "Reader detected: " + ReaderStringFoundOnCOM[COMPorts.SelectedIndex];
                else
                    StLab_ReaDet.Text = "Device on COM port unknown";
            }
            else
            {
                StLab_COMto.Text = "Failed to open COM Port <" + PortName + ">";
                StLab_ReaDet.Text = "";
            }
        }

        /// <summary>
        /// Extracts the embedded driver installer next to the executable, runs it, and waits for it
        /// to exit. It then deletes the installer and rescans the ports, so a newly installed
        /// adapter can be detected.
        /// </summary>
        private void FTDIDriverInstallation(object sender, EventArgs e)
        {
            string Path = Application.StartupPath + "\\";
            string Filename = "CDM20824_Setup.exe";
            WriteRessToDisk(Resources.CDM20824_Setup, Filename, Path);

            ProcessStartInfo psi = new ProcessStartInfo(Path + Filename);
            // On Windows major version 6 and later, the "runas" verb asks for elevation before the
            // installer starts.
            if (Environment.OSVersion.Version.Major >= 6) psi.Verb = "runas";
            try
            {
                // WaitForExit blocks the UI thread until the installer closes.
                Process p = Process.Start(psi);
                p.WaitForExit();
                File.Delete(Path + Filename);
            }
            catch (System.ComponentModel.Win32Exception Ex)
            {
                // A Win32Exception is raised, for example, when the elevation prompt is declined
                // or the file cannot be started.
                MessageBox.Show(Ex.Message);
            }
            AutoCOMConnect();
        }

        private void WriteRessToDisk(byte[] baResource, string Filename, string Path)
        {
            try
            {
                // FileMode.CreateNew fails with IOException if the file already exists. After the
                // message, the caller still runs the file that is already on disk.
                FileStream fsTemp = new FileStream(Path + Filename, FileMode.CreateNew);
                BinaryWriter bwTemp = new BinaryWriter(fsTemp);
                bwTemp.Write(baResource);
                bwTemp.Close();
                fsTemp.Close();
            }
            catch (IOException ex)
            {
                MessageBox.Show("Ressource could not be extracted to hard disk. Reason: " + ex.Message + " Program tries to continue.");
            }
        }

        /// <summary>
        /// Probing and auto-connecting run only while the auto-search box is checked. Otherwise the
        /// current selection is left alone.
        /// </summary>
        private void AutoCOMConnect()
        {
            if (AutoCOMSearch_Checkbox.Checked)
            {
                SearchPortsForReaders();
                ConnectToPort(GetReaderPort());
            }
        }

        /// <summary>
        /// Selects the first port whose probe found a reader and returns its name. It returns ""
        /// for an empty list, and ConnectToPort then fails on the empty name and reports a failed
        /// connection.
        /// </summary>
        private string GetReaderPort()
        {
            if (COMPorts.Items.Count==0)
                return "";
            else
            {
                for (int i = 0; i < COMPorts.Items.Count; i++)
                    if (ReaderFoundOnCOM[i])
                    {
                        ChangeCOM_wo_Handler(i);
                        return COMPorts.SelectedItem.ToString();
                    }
                // When no reader was found, this returns the current selection. After
                // SearchPortsForReaders that is the last port in the list.
                return COMPorts.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// Tests the port by opening and immediately closing it, and reports the outcome in the
        /// status bar. Any exception, including an invalid name, is reported as a failure to open.
        /// </summary>
        private void ConnectToPort(string PortName)
        {
            try
            {
                if (serialPort1.IsOpen) serialPort1.Close();
                serialPort1.PortName = PortName;
                serialPort1.ReadTimeout = 500;
                // The status bar is updated while the port is open. Operations later reopen the
                // port on their own.
                serialPort1.Open();
                UpdateCOMStatusBar(true, PortName);
                serialPort1.Close();
            }
            catch 
            {
               UpdateCOMStatusBar(false, PortName);
            }
        }

        /// <summary>
        /// Probes every listed port in order and records in both arrays, by list index, whether a
        /// reply came back. Each silent port costs at least one 500 ms read timeout, and the
        /// selection ends on the last port.
        /// </summary>
        private void SearchPortsForReaders()
        {
            string ReaderString;
            readpage_textbox.Clear();
            txsend_textBox.Clear();

            COMSearch_ProgressBar.Value = 0;
            // With an empty port list, Maximum is 0, the loop does not run, and the bar is only
            // shown briefly.
            COMSearch_ProgressBar.Maximum = COMPorts.Items.Count;
            // Centres the progress panel within the form before showing it.
            ComProgress.Left = (this.Size.Width - ComProgress.Size.Width) / 2;
            ComProgress.Top = (this.Size.Height - ComProgress.Size.Height) / 2;
            ComProgress.Visible = true;
            this.Update();
            for (int i=0; i < COMPorts.Items.Count; i++)
            {
                ChangeCOM_wo_Handler(i);
                COMSearch_ProgressBar.Value = i;
                ComProgress.Update();
                // The chained assignment stores the probe reply (or null) and keeps it in
                // ReaderString for the found flag below.
                ReaderString = ReaderStringFoundOnCOM[COMPorts.SelectedIndex] = CheckForReader(COMPorts.SelectedItem.ToString());
                if (ReaderString != null)
                {
                    ReaderFoundOnCOM[COMPorts.SelectedIndex] = true;
                }
                else
                    ReaderFoundOnCOM[COMPorts.SelectedIndex] = false;
            }
            // The bar reaches Maximum only after the loop, because inside the loop the value runs
            // from 0 to Count − 1.
            COMSearch_ProgressBar.Value = COMSearch_ProgressBar.Maximum;
            ComProgress.Update();
            // The pause keeps the full bar visible for 250 ms before the panel is hidden.
            Thread.Sleep(250);
            ComProgress.Visible = false;
        }
    }
}
