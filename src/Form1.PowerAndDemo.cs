/*
 * Runs the reader demo buttons, which talk to an RFID reader over serialPort1. Each exchange
 * closes and reopens the port on the name chosen in COMPorts. It then writes a command as ASCII
 * hex text, waits for an ASCII '0', and reads the reply one hex digit at a time into a
 * 28-character string. Nine bytes taken from character 8 of that string go through Crc16Ccitt, and
 * only a 00 00 result lets the decoded bytes update the status boxes. The shared byte field
 * `command` picks the frame variants. Results are passed on through Success_textBox.Text and the
 * string field `error`, which Extended_Mode_button_Click reads as it chains the power and MSP
 * steps with fixed delays.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;

namespace RFID_Demo_Software
{
    public partial class Form1 : Form
    {

        // Power on Button
        private void Power_On_button_Click_1(object sender, EventArgs e)
        {
            // sb collects the decoded reply digits and starts empty on each click, so data holds
            // only this exchange.
            StringBuilder sb = new StringBuilder();

            readpage_textbox.Clear();
            // The port is closed before PortName is changed, because SerialPort refuses a new name
            // while open. This also shuts a port left open by a failed exchange, since the catch
            // blocks below do not close it.
            serialPort1.Close();
            // Without a selected port the handler stops here, before any port setting or other
            // status text changes.
            if (COMPorts.SelectedItem == null) //nothing in combobox
            {
                Success_textBox.Text = "No valid COM connection";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                return;
            }
            // Serial Port name aus der ComboBox
            serialPort1.PortName = COMPorts.SelectedItem.ToString();

            // The same CRC setup is used for every reply check in this file. The result is
            // compared with zero below.
            Crc16Ccitt crc16 = new Crc16Ccitt(InitialCrcValue.NonZero2);
            Int32 ctr;

            string data = null;

            byte[] UID5, UID6;

            // Indexes 0 to 27 are written below, so MAX_COM_PORTS must be at least 28 for this
            // buffer.
            UID5 = new byte[MAX_COM_PORTS];
            // UID6 holds the nine reply bytes fed to the CRC. The read handlers display UID6[0] to
            // UID6[6], and the last two bytes complete the block.
            UID6 = new byte[9];
            byte[] RETVals_CRC = new byte[2];

            MSPAccess_textBox.MaxLength = 12;
            Success_textBox.Text = "Processing";
            Success_textBox.BackColor = System.Drawing.Color.Yellow;
            // Update() repaints now, so the yellow "Processing" is visible before the blocking
            // serial calls below hold the UI thread.
            this.Update();

            try
            {
                // Each ReadByte or Read call below waits at most 500 ms, so a silent device ends
                // in the TimeoutException handler.
                serialPort1.ReadTimeout = 500;
                // ReadBufferSize is set before Open, because SerialPort does not allow it to
                // change while the port is open.
                serialPort1.ReadBufferSize = 28;

                serialPort1.Open();

                // ReceivedBytesThreshold only governs the DataReceived event, while the reads in
                // this handler are synchronous calls.
                serialPort1.ReceivedBytesThreshold = 28; // Anzahl der empfangenen Bytes bis zum DataReceived Event
                serialPort1.StopBits = System.IO.Ports.StopBits.One;
                serialPort1.Parity = System.IO.Ports.Parity.None;

                // The frame goes out as ASCII hex text. The two variants differ only in the third
                // byte (84 or 86) and the last byte, and the shared command field picks between
                // them.
                if (command == 4) {
                    txsend_textBox.Text = "01078410320868000ACB";
                    serialPort1.Write("01078410320868000ACB");
                }
                else {
                    txsend_textBox.Text = "01078610320868000AC9";
                    serialPort1.Write("01078610320868000AC9");
                }

                data = null;

                // Wait until first byte of response 0x30
                while (serialPort1.ReadByte() != 48) { }

                // The '0' consumed by the wait loop is stored as nibble 0. This way data starts
                // with "0" and keeps the reply's character positions.
                UID5[0] = 0x00;

                // Each received byte is one ASCII hex digit and is replaced in place by its value
                // 0 to 15; for example, 'A' (0x41) becomes 10. A non-hex character makes
                // byte.Parse throw FormatException, which is handled below.
                for (ctr = 1; ctr < 28; ++ctr)
                {
                    serialPort1.Read(UID5, ctr, 1);
                    UID5[ctr] = byte.Parse(Encoding.Default.GetString(UID5, ctr, 1), System.Globalization.NumberStyles.HexNumber);
                }


                // "X1" turns each nibble back into one upper-case hex character. So data is the
                // 28-character reply text, and a received 'a' appears as "A".
                for (ctr = 0; ctr < 28; ++ctr)
                {
                    sb.Append(UID5[ctr].ToString("X1"));
                }
                data = sb.ToString();
                // data goes to SetText before the CRC is checked, so it is passed on whether or
                // not the check succeeds.
                SetText(data);
                serialPort1.Close();
                
                // Characters 8 to 25 become nine bytes of two hex digits each: UID6[k] comes from
                // data.Substring(8 + 2k, 2). So UID6[0] is characters 8-9, UID6[8] is characters
                // 24-25, and characters 26-27 are not checked.
                UID6[0] = byte.Parse(data.Substring(0 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[1] = byte.Parse(data.Substring(2 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[2] = byte.Parse(data.Substring(4 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[3] = byte.Parse(data.Substring(6 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[4] = byte.Parse(data.Substring(8 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[5] = byte.Parse(data.Substring(10 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[6] = byte.Parse(data.Substring(12 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[7] = byte.Parse(data.Substring(14 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[8] = byte.Parse(data.Substring(16 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                // The CRC is computed over byteflip(UID6), and its two-byte result goes through
                // byteflip again before the zero test.
                RETVals_CRC = byteflip(crc16.ComputeChecksumBytes(byteflip(UID6)));

                // "Fail" is preset and only replaced in the CRC-correct branch, so a bad CRC
                // leaves "Fail" with a red background.
                Success_textBox.Text = "Fail";
                Success_textBox.BackColor = System.Drawing.Color.Red;

                // The nine bytes include the received CRC, so only 00 00 counts as correct.
                if (RETVals_CRC[0] == 0x00 && RETVals_CRC[1] == 0x00)
                {
                    // The charge button shows "Charging" after a good power-on reply. The read and
                    // MSP handlers set it back to "Battery Charge".
                    Battery_Charge_button.Text = "Charging";


                    Pass_Fail_textBox.Text = "CRC Correct";
                    Pass_Fail_textBox.BackColor = System.Drawing.Color.Lime;

                    Success_textBox.Text = "Success";
                    Success_textBox.BackColor = System.Drawing.Color.Lime;
                    // error returns to "0" only on a good power-on reply, and
                    // Extended_Mode_button_Click later reads it to choose its final message.
                    error = "0";

                    // No page has been read at this point, so the data labels are blanked and the
                    // boxes hidden. Program and lock state show "Not programmed" and "Page Locked"
                    // until a read updates them.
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

                    program_done_textBox.Text = "Not programmed";
                    program_done_textBox.BackColor = System.Drawing.Color.Red;

                    lock_unlock_textBox.Text = "Page Locked";
                    lock_unlock_textBox.BackColor = System.Drawing.Color.Red;
                }
                else
                {
                    // A failed CRC here leaves error unchanged, and the status box keeps "Fail".
                    Pass_Fail_textBox.Text = "CRC Failed";
                    Pass_Fail_textBox.BackColor = System.Drawing.Color.Red;
                }
            }

            catch (UnauthorizedAccessException Except)
            {
                // Each handler in this method shows the exception, marks the status red and sets
                // error to "Serial" unconditionally. The read handler instead keeps the first
                // recorded error.
                MessageBox.Show("Battery Charge" + ": " + Except.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                error = "Serial";
            }
            catch (System.FormatException exp)
            {
                MessageBox.Show("Battery Charge" + ": " + exp.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                error = "Serial";
            }
            catch (TimeoutException SPortException)
            {
                MessageBox.Show("Battery Charge" + ": " + SPortException.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                error = "Serial";
            }
            catch (System.IO.IOException IOExcept)
            {
                MessageBox.Show("Battery Charge" + ": " + IOExcept.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                error = "Serial";
            }

        }
       
        // Power Off (Read Page)
        private void Power_Off_button_Click_1(object sender, EventArgs e)
        {

            // The same buffer layout as the power-on handler: nine CRC bytes, and a receive buffer
            // that needs at least 28 entries.
            byte[] UID6 = new byte[9];
            byte[] UID5 = new byte[MAX_COM_PORTS];

            byte[] RETVals = new byte[2];

            String Message = "0";
            StringBuilder sb = new StringBuilder();

            readpage_textbox.Clear();
            // Closing first lets PortName change and also ends a port left open by an earlier
            // failed exchange.
            serialPort1.Close();
            if (COMPorts.SelectedItem == null) //nothing in combobox
            {
                Success_textBox.Text = "No valid COM connection";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                return;
            }
            // Serial Porte name aus der ComboBox
            serialPort1.PortName = COMPorts.SelectedItem.ToString();

            Crc16Ccitt crc16 = new Crc16Ccitt(InitialCrcValue.NonZero2);

            // Resets the label that the power-on handler sets to "Charging".
            Battery_Charge_button.Text = "Battery Charge";

            Success_textBox.Text = "Processing";
            Success_textBox.BackColor = System.Drawing.Color.Yellow;
            this.Update();

            try
            {
                serialPort1.ReadTimeout = 500;
                serialPort1.Open();
                // A threshold of 1 only affects the DataReceived event, because the reply is read
                // synchronously below.
                serialPort1.ReceivedBytesThreshold = 1;
                serialPort1.StopBits = System.IO.Ports.StopBits.One;
                serialPort1.Parity = System.IO.Ports.Parity.None;

                // Chooses the frame variant by command, as in power-on. Here the third byte is 04
                // or 06, and the final byte differs to match.
                if (command == 4) {
                    Message = "01060432080C000A3E";
                }
                else {
                    Message = "01060632080C000A3C";
                }

                serialPort1.Write(Message);
                // The labels change as soon as the command is written, so they show the read
                // layout even if the reply later fails.
                U_Dat1_label.Text = "Sel. Addr.";
                U_Dat2_label.Text = "Page 2";
                U_Dat3_label.Text = "Man. Code";
                U_Dat4_label.Text = "Serial Nr.";
                U_Dat5_label.Text = "Serial Nr.";
                U_Dat6_label.Text = "Serial Nr.";
                txsend_textBox.Text = Message;

                string data = null;

                // Synchronises on ASCII '0' as in power-on. Bytes before it are dropped, and each
                // read may wait up to 500 ms.
                while (serialPort1.ReadByte() != 48) { }

                UID5[0] = 0x00;
                int ctr;

                // The same digit-by-digit hex decoding as power-on, giving a 28-character data
                // string that starts with "0".
                for (ctr = 1; ctr < 28; ++ctr)
                {
                    serialPort1.Read(UID5, ctr, 1);
                    UID5[ctr] = byte.Parse(System.Text.Encoding.Default.GetString(UID5, ctr, 1), System.Globalization.NumberStyles.HexNumber);
                }

                for (ctr = 0; ctr < 28; ++ctr)
                {
                    sb.Append(UID5[ctr].ToString("X1"));
                }

                data = sb.ToString();
                SetText(data);

                serialPort1.Close();

                // The same nine-byte CRC block from characters 8 to 25 of data.
                UID6[0] = byte.Parse(data.Substring(0 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[1] = byte.Parse(data.Substring(2 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[2] = byte.Parse(data.Substring(4 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[3] = byte.Parse(data.Substring(6 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[4] = byte.Parse(data.Substring(8 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[5] = byte.Parse(data.Substring(10 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[6] = byte.Parse(data.Substring(12 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[7] = byte.Parse(data.Substring(14 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[8] = byte.Parse(data.Substring(16 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);


                RETVals = byteflip(crc16.ComputeChecksumBytes(byteflip(UID6)));
               

                // Data appropriately visible

                U_Dat1_textBox.Visible = true;
                // The six data boxes are shown whatever the CRC result. On a bad CRC they keep
                // whatever text they held before.
                U_Dat2_textBox.Visible = true;
                U_Dat3_textBox.Visible = true;
                U_Dat4_textBox.Visible = true;
                U_Dat5_textBox.Visible = true;
                U_Dat6_textBox.Visible = true;

                // "Fail" stays unless the CRC check below succeeds.
                Success_textBox.Text = "Fail";
                Success_textBox.BackColor = System.Drawing.Color.Red;

                // If crc is zero then record it as a hit
                if (RETVals[0] == 0x00 && RETVals[1] == 0x00)
                {
                    Pass_Fail_textBox.Text = "CRC Correct";
                    Pass_Fail_textBox.BackColor = System.Drawing.Color.Lime;

                    // Successful CRC test and Read response from PaLFI        
                    Success_textBox.Text = "Success";
                    Success_textBox.BackColor = System.Drawing.Color.Lime;

                    // The boxes show UID6[0] to UID6[5] as the raw two-character text from data,
                    // not as parsed numbers.
                    U_Dat1_textBox.Text = data.Substring(0 + 8, 2).ToString().ToUpper(); // upper case to match asm
                    U_Dat2_textBox.Text = data.Substring(2 + 8, 2).ToString().ToUpper(); // upper case to match asm
                    U_Dat3_textBox.Text = data.Substring(4 + 8, 2).ToString().ToUpper(); // upper case to match asm
                    U_Dat4_textBox.Text = data.Substring(6 + 8, 2).ToString().ToUpper(); // upper case to match asm
                    U_Dat5_textBox.Text = data.Substring(8 + 8, 2).ToString().ToUpper(); // upper case to match asm
                    U_Dat6_textBox.Text = data.Substring(10 + 8, 2).ToString().ToUpper(); // upper case to match asm

                    // Lock Bit is bit 1
       
                    if ((byte.Parse((data.Substring(12 + 8, 2).ToString()), System.Globalization.NumberStyles.HexNumber) & 0x02) == 0x02)
                    {
                        // Reached when the seventh byte (characters 20-21) has bit 1 (mask 0x02)
                        // set, for example 0x02 or 0x03; 0x01 goes to the unlocked branch.
                        lock_unlock_textBox.Text = "Page Locked";
                        lock_unlock_textBox.BackColor = System.Drawing.Color.Red;
                        program_done_textBox.Text = "Not programmed";
                        program_done_textBox.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        // Even when unlocked, this handler reports "Not programmed". Only the MSP
                        // access handler treats bit 0 as programmed.
                        lock_unlock_textBox.Text = "Page Unlocked";
                        lock_unlock_textBox.BackColor = System.Drawing.Color.Lime;
                        program_done_textBox.Text = "Not programmed";
                        program_done_textBox.BackColor = System.Drawing.Color.Red;
                    }

                }
                else
                {

                    // With a bad CRC the status byte cannot be used, so the lock state is shown in
                    // yellow as undefined.
                    Pass_Fail_textBox.Text = "CRC Failed";
                    Pass_Fail_textBox.BackColor = System.Drawing.Color.Red;

                    program_done_textBox.Text = "Not programmed";
                    program_done_textBox.BackColor = System.Drawing.Color.Red;
                    lock_unlock_textBox.Text = "Lock undefined";
                    lock_unlock_textBox.BackColor = System.Drawing.Color.Yellow;

                    // Only the first error since the last reset is kept, so an earlier "Serial" or
                    // "MSP_Access" is not overwritten.
                    if (error == "0") {
                        error = "Read_Page";
                    }
                }

            }

            catch (UnauthorizedAccessException Except)
            {
                // These catch blocks report the exception and record "Serial" only when error
                // still holds "0", keeping any earlier cause.
                MessageBox.Show("Power off (Read Page 3)" + ": " + Except.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                if (error == "0") {
                    error = "Serial";
                }
            }

            catch (System.TimeoutException SPortException)
            {
                MessageBox.Show("Power off (Read Page 3)" + ": " + SPortException.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                if (error == "0") {
                    error = "Serial";
                }
            }
            catch (System.IO.IOException IOExcept)
            {
                MessageBox.Show("Power off (Read Page 3)" + ": " + IOExcept.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                if (error == "0") {
                    error = "Serial";
                }
            }
            catch (System.FormatException exp)
            {
                MessageBox.Show("Power off (Read Page 3)" + ": " + exp.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                if (error == "0") {
                    error = "Serial";
                }
            }
        }

        /// <summary>
        /// Repeats the handlers' reply check on a string laid out like their data: nine bytes from
        /// characters 8 to 25, CRC computed with byteflip on both sides. A consistent block returns
        /// 00 00. Any exception, such as a string shorter than 26 characters or a non-hex pair,
        /// gives 01 01 instead, so the result is non-zero and reads as a failure.
        /// </summary>
        private byte[] CRC_Check(string receiveddata)
        {
            Crc16Ccitt crc16 = new Crc16Ccitt(InitialCrcValue.NonZero2);
            byte[] RETVals = new byte[2];
            byte[] UID6 = new byte[9];

            try
            {
                UID6[0] = byte.Parse(receiveddata.Substring(0 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[1] = byte.Parse(receiveddata.Substring(2 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[2] = byte.Parse(receiveddata.Substring(4 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[3] = byte.Parse(receiveddata.Substring(6 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[4] = byte.Parse(receiveddata.Substring(8 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[5] = byte.Parse(receiveddata.Substring(10 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[6] = byte.Parse(receiveddata.Substring(12 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[7] = byte.Parse(receiveddata.Substring(14 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                UID6[8] = byte.Parse(receiveddata.Substring(16 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);

                RETVals = byteflip(crc16.ComputeChecksumBytes(byteflip(UID6)));
            }
            catch
            {
                // The bare catch takes every exception type, so no parse or length problem leaves
                // this method as an exception.
                RETVals[0] = 0x1;
                RETVals[1] = 0x1;
            }

            return RETVals;
        }

        /// <summary>
        /// Forwards this demo-tab button to BatteryCheck_button's click handler through
        /// PerformClick.
        /// </summary>
        private void Battery_Check_Demo_button_Click(object sender, EventArgs e)
        {
            BatteryCheck_button.PerformClick();
        }
        // Button for Extended Demo Mode
        // Test once again: Power OFF, then Power ON directly
        private void Extended_Mode_button_Click(object sender, EventArgs e)
        {

            // error is cleared so the switch at the end reports only problems from this run. The
            // steps below may set it.
            error = "0";
            // Do not power off in case of Selective Command Mode
            if (!Selective_checkBox.Checked)
            {

                // Success_textBox.Text after this call decides whether the sequence goes on, so
                // power_off_function must leave "Success" there for the demo to run.
                power_off_function(); // Power off to be sure that the LED is OFF
                Thread.Sleep(100); // ms
            }
            else
            {
                // In selective mode the power-off step is skipped, and the status is written as
                // "Success" directly so the test below passes.
                Success_textBox.Text = "Success";
                Success_textBox.BackColor = System.Drawing.Color.Lime;
            }


            // Success_textBox.Text carries each step's result. Every stage below compares it with
            // "Success" before going on.
            if (Success_textBox.Text == "Success")
            {

                // The button is disabled while the blocking sequence runs and re-enabled at the
                // end of this block.
                Extended_Mode_button.Text = "Processing";
                Extended_Mode_button.Enabled = false;

                // Switch on and directly perform MSP Access 

                power_on_function();

                if (Success_textBox.Text == "Success")
                {

                    Success_textBox.Text = "Processing - Charging";
                    Success_textBox.BackColor = System.Drawing.Color.Yellow;
                    this.Update();

                    // wait for sufficient charging (otherwise the RFM69 receiver crashes)
                    Thread.Sleep(2000); // ms


                    // PerformClick runs MSP_Access_Demo_button's click handler synchronously, and
                    // its outcome is again read from Success_textBox.Text.
                    MSP_Access_Demo_button.PerformClick();

                    if (command == 4)
                        Thread.Sleep(70); // Enough time to let p1.4 go down again

                    if (Success_textBox.Text == "Success")
                    {
                        Thread.Sleep(1); // ms

                        // Power is applied again after a successful MSP access, and the thread
                        // then waits while the device runs.
                        power_on_function();
                        Success_textBox.Text = "Processing - LED flashes";
                        Success_textBox.BackColor = System.Drawing.Color.Yellow;
                        MSP_Access_Demo_button.Enabled = false;
                        this.Update();

                        // The first two characters of Configure_MSP_Access_textBox are parsed as a
                        // decimal byte and multiplied by 1000 ms, plus 1000. For example, "05"
                        // gives 6000 ms. The text needs at least two characters, which the MSP
                        // handler's PadLeft(2, '0') ensures once it has run, and values above 255
                        // do not fit a byte.
                        byte MSP_Access_config = byte.Parse(Configure_MSP_Access_textBox.Text.Substring(0, 2), System.Globalization.NumberStyles.Integer);
                        Thread.Sleep(MSP_Access_config * 1000 + 1000); // ms
                    }
                    else
                    {
                        // Records the failed MSP step for the message switch at the end of this
                        // method.
                        error = "MSP_Access";
                    }
                }

                // Power is switched off on every path through this block, whether the MSP step
                // worked or not.
                Thread.Sleep(150); // ms
                power_off_function();

                // The text is reset to "Success" without changing BackColor. The switch below
                // overwrites both when error names a known failure.
                Success_textBox.Text = "Success";
                Extended_Mode_button.Text = "Flash LED (w/o bat)";
                Extended_Mode_button.Enabled = true;
                MSP_Access_Demo_button.Enabled = true;
                this.Update();
            }

            // "0" and any value without a case fall through, leaving the status as set above.
            switch (error)
            {
                case "MSP_Access":
                    Success_textBox.Text = "MSP-Access Error";
                    Success_textBox.BackColor = System.Drawing.Color.Red;
                    MessageBox.Show("No valid response to MSP Access (PaLFI too far away from Reader?))", "No Answer to MSP Access");
                    break;
                case "Serial":
                    Success_textBox.Text = "Communication Error";
                    Success_textBox.BackColor = System.Drawing.Color.Red;
                    break;
                case "Read_Page":
                    Success_textBox.Text = "No Valid Answer";
                    Success_textBox.BackColor = System.Drawing.Color.Red;
                    MessageBox.Show("No valid response during Read Page 3 (PaLFI not in Field?)", "No Answer from PaLFI");
                    break;
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sends the fixed frame "01010908" and reads a short reply. After the '0' sync, seven hex
        /// digits are read and passed to SetText without a CRC check.
        /// </summary>
        private void Test_button_Click(object sender, EventArgs e)
        {

            byte[] UID5 = new byte[MAX_COM_PORTS];

            String Message = "0";

            StringBuilder sb = new StringBuilder();

            readpage_textbox.Clear();
            serialPort1.Close();
            if (COMPorts.SelectedItem == null) //nothing in combobox
            {
                Success_textBox.Text = "No valid COM connection";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                return;
            }
            // Serial Porte name aus der ComboBox
            serialPort1.PortName = COMPorts.SelectedItem.ToString();

            Battery_Charge_button.Text = "Battery Charge";
            try
            {
                serialPort1.ReadTimeout = 500;
                // The expected reply is only eight characters, so a smaller buffer is requested
                // before the port opens.
                serialPort1.ReadBufferSize = 8;
                serialPort1.Open();
                serialPort1.ReceivedBytesThreshold = 1;
                serialPort1.StopBits = System.IO.Ports.StopBits.One;
                serialPort1.Parity = System.IO.Ports.Parity.None;
                Message = "01010908";

                serialPort1.Write(Message);

                txsend_textBox.Text = Message;

                string data = null;


                while (serialPort1.ReadByte() != 48) { }

                UID5[0] = 0x00;
                int ctr;

                // Only indexes 1 to 7 are filled here, seven digits after the sync character.
                for (ctr = 1; ctr < 8; ++ctr)
                {
                    serialPort1.Read(UID5, ctr, 1);
                    UID5[ctr] = byte.Parse(System.Text.Encoding.Default.GetString(UID5, ctr, 1), System.Globalization.NumberStyles.HexNumber);
                }

                // Starting at 1 leaves out the sync '0', so data here is seven characters, unlike
                // the 28 in the other handlers.
                for (ctr = 1; ctr < 8; ++ctr)
                {
                    sb.Append(UID5[ctr].ToString("X1"));
                }

                data = sb.ToString();
                SetText(data);

                // Drops any received bytes beyond the seven digits before the port is closed.
                serialPort1.DiscardInBuffer();
                serialPort1.Close();
             }
            catch (UnauthorizedAccessException Except) {
                // These messages reuse the power-off caption, and error is set only if nothing was
                // recorded before.
                MessageBox.Show("Power off (Read Page 3)" + ": " + Except.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                if (error == "0") {
                    error = "Serial";
                }
            }
            catch (System.TimeoutException SPortException) {
                MessageBox.Show("Power off (Read Page 3)" + ": " + SPortException.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                if (error == "0") {
                    error = "Serial";
                }
            }
            catch (System.IO.IOException IOExcept) {
                MessageBox.Show("Power off (Read Page 3)" + ": " + IOExcept.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                if (error == "0") {
                    error = "Serial";
                }
            }
            catch (System.FormatException exp) {
                MessageBox.Show("Power off (Read Page 3)" + ": " + exp.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                if (error == "0") {
                    error = "Serial";
                }
            }
        }
        /// <summary>
        /// The selective-address box is visible only while the check box is ticked. The MSP handler
        /// reads that box only in the same state.
        /// </summary>
        private void Selective_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (Selective_checkBox.Checked) {
                MSPAccess_Selective_textBox.Visible = true;
            }
            else {
                MSPAccess_Selective_textBox.Visible = false;
            }
        }

        // MSP Access Button
        private void MSP_BatCheck_Demo_button_Click(object sender, EventArgs e)
        {
            string Message;
            StringBuilder sb = new StringBuilder();

            readpage_textbox.Clear();
            serialPort1.Close();
            if (COMPorts.SelectedItem == null) //nothing in combobox
            {
                Success_textBox.Text = "No valid COM connection";
                Success_textBox.BackColor = System.Drawing.Color.Red;
                return;
            }
            serialPort1.PortName = COMPorts.SelectedItem.ToString();

            Crc16Ccitt crc16 = new Crc16Ccitt(InitialCrcValue.NonZero2);
            Int32 ctr = 0;
            Int32 ctr2 = 0;
            float batt_voltage = 0F;

            string data = null;

            // These initial field values are overwritten inside the try block before they are
            // used.
            byte DLLBytes = 0x01;
            byte commandcode = 0x00;
            byte ParameterLenght = 0x19;
            byte DataWriteLenght = 0x00;
            byte MSP_Access_config;
            byte checksum;
            byte MSP_Access_Data_config = 0x00;
            Int32 NumPara;
            byte[] Data_Para = new byte[6];
            byte[] RETVals;
            byte[] UID5 = new byte[MAX_COM_PORTS];
            byte[] UID6 = new byte[9];
            byte[] RETVals_CRC = new byte[2];
            byte[] CRCData = new byte[7];
            byte[] MSPAccessData = new byte[15];

            MSPAccess_textBox.MaxLength = 12; // 2 Bytes --> control, 4 Bytes --> UID, 1 Byte --> Length, 1 Byte --> MSP-Access command code, 4-Bytes --> user data

            // Resets the charge button label, as the read handler does.
            Battery_Charge_button.Text = "Battery Charge";
            Success_textBox.Text = "Processing";
            Success_textBox.BackColor = System.Drawing.Color.Yellow;
            this.Update();
                
                try
                {
                    serialPort1.ReadTimeout = 500;
                    serialPort1.ReadBufferSize = 28;
                    serialPort1.Open();
                    serialPort1.ReceivedBytesThreshold = 28;
                    serialPort1.StopBits = System.IO.Ports.StopBits.One;
                    serialPort1.Parity = System.IO.Ports.Parity.None;
                    // The sent text is 01, 0E, command, 19, 48, 7D, the six Data_Para bytes in
                    // reverse order, two CRC bytes, 0F, 0A and a final BCC. Each byte is two hex
                    // digits, giving 17 bytes or 34 characters.
                    DLLBytes = 0x01;
                    ParameterLenght = 0x19;

                    MSP_Access_config = 0x0F;
                    checksum = 0x0A;
                    MSP_Access_Data_config = 0x7D;
                    commandcode = 0x0E;
                    DataWriteLenght = 0x48;

                    // Both boxes are padded to at least two characters, so the Substring(0, 2)
                    // reads here and in Extended_Mode_button_Click stay in range; for example, "5"
                    // becomes "05". Longer text is left as is, and only its first two characters
                    // are used.
                    Configure_MSP_Access_textBox.Text = Configure_MSP_Access_textBox.Text.ToString().PadLeft(2, '0');
                    MSPAccess_Selective_textBox.Text = MSPAccess_Selective_textBox.Text.ToString().PadLeft(2, '0');

                    Data_Para[0] = 0x00;
                    Data_Para[1] = 0x00;
                    Data_Para[2] = 0x00;
                    Data_Para[3] = 0x00;
                    Data_Para[4] = 0xFF; // Erste Kommando im MSP-Sketch ist ein Dummy (für synchro. mit RF-Byte-Ankom., daher sinnlose Daten (0xFF))
                    Data_Para[5] = 0x00;

                    if (Selective_checkBox.Checked)
                    {
                        // The selective address is typed in decimal but sent as one hex byte: "12"
                        // parses to 12 and goes out as "0C". Non-digits give FormatException.
                        // Values above 255 throw OverflowException, which none of the catch blocks
                        // below takes.
                        Data_Para[1] = byte.Parse(MSPAccess_Selective_textBox.Text.Substring(0 + 0, 2).ToString(), System.Globalization.NumberStyles.Integer);
                    }

                    // NumPara is how many Data_Para entries the loop appends, and it must match
                    // the array length of 6.
                    NumPara = 6;

                    U_Dat1_label.Text = "MSP Data 1";
                    U_Dat2_label.Text = "MSP Data 2";
                    U_Dat3_label.Text = "MSP Data 3";
                    U_Dat4_label.Text = "MSP Data 4";
                    U_Dat5_label.Text = "MSP Data 5";
                    U_Dat6_label.Text = "MSP Data 6";

                    // command is the same shared byte that picks the frame variant in the power
                    // handlers. Here it is also stored in MSPAccessData[1].
                    sb.Append(DLLBytes.ToString("X2"));
                    sb.Append(commandcode.ToString("X2"));
                    sb.Append(command.ToString("X2"));
                    sb.Append(ParameterLenght.ToString("X2"));
                    sb.Append(DataWriteLenght.ToString("X2"));
                    sb.Append(MSP_Access_Data_config.ToString("X2"));

                    // Daten müssen rückwärts aus der eigentlichen MeldungsPDU verwendet werden
                    for (ctr2 = NumPara; ctr2 > 0; --ctr2)
                    {
                        // Appends Data_Para[5] first and Data_Para[0] last, the same order used
                        // for CRCData and MSPAccessData below.
                        sb.Append(Data_Para[ctr2 - 1].ToString("X2"));
                    }

                    // The CRC covers MSP_Access_Data_config and the six parameter bytes in sent
                    // order, seven bytes in all. Its two bytes follow them in the frame.
                    CRCData[0] = MSP_Access_Data_config;
                    CRCData[1] = Data_Para[5];
                    CRCData[2] = Data_Para[4];
                    CRCData[3] = Data_Para[3];
                    CRCData[4] = Data_Para[2];
                    CRCData[5] = Data_Para[1];
                    CRCData[6] = Data_Para[0];

                    // Uses the same byteflip wrapping as the reply check. RETVals[0] is sent
                    // first.
                    RETVals = byteflip(crc16.ComputeChecksumBytes(byteflip(CRCData)));

                    // MSPAccessData repeats the sent bytes except the leading DLLBytes and is used
                    // only as input to BCC_calc.
                    MSPAccessData[0] = commandcode;
                    MSPAccessData[1] = command;
                    MSPAccessData[2] = ParameterLenght;
                    MSPAccessData[3] = DataWriteLenght;
                    MSPAccessData[4] = MSP_Access_Data_config;
                    MSPAccessData[5] = Data_Para[5];
                    MSPAccessData[6] = Data_Para[4];
                    MSPAccessData[7] = Data_Para[3];
                    MSPAccessData[8] = Data_Para[2];
                    MSPAccessData[9] = Data_Para[1];
                    MSPAccessData[10] = Data_Para[0];
                    MSPAccessData[11] = RETVals[0]; // Crc Low
                    MSPAccessData[12] = RETVals[1]; // Crc High
                    MSPAccessData[13] = MSP_Access_config;
                    MSPAccessData[14] = checksum;

                    // ctr tells BCC_calc how many MSPAccessData bytes to cover, here all 15.
                    ctr = 15;

                    sb.Append(RETVals[0].ToString("X2"));
                    sb.Append(RETVals[1].ToString("X2"));
                    sb.Append(MSP_Access_config.ToString("X2"));
                    sb.Append(checksum.ToString("X2"));

                    byte checksum2;

                    // The BCC becomes the last byte of the frame and covers everything after the
                    // leading 01, including the CRC and the 0F 0A pair.
                    checksum2 = BCC_calc(MSPAccessData, ctr);

                    sb.Append(checksum2.ToString("X2"));

                    Message = sb.ToString();

                    txsend_textBox.Text = Message;

                    serialPort1.Write(Message);
                    // sb is emptied so it can collect the reply. Otherwise the reply digits would
                    // follow the sent frame, and every offset below would shift.
                    sb.Remove(0, sb.Length);

                    data = null;


                    // The same sync on ASCII '0' as the other handlers, with a 500 ms limit per
                    // read.
                    while (serialPort1.ReadByte() != 48) { }

                    UID5[0] = 0x00;
                    for (ctr2 = 1; ctr2 < 28; ++ctr2)
                    {
                        serialPort1.Read(UID5, ctr2, 1);
                        UID5[ctr2] = byte.Parse(System.Text.Encoding.Default.GetString(UID5, ctr2, 1), System.Globalization.NumberStyles.HexNumber);
                    }

                    for (ctr2 = 0; ctr2 < 28; ++ctr2)
                    {
                        sb.Append(UID5[ctr2].ToString("X1"));
                    }

                    data = sb.ToString();
                    SetText(data);

                    serialPort1.Close();

                    // The same nine-byte CRC block from characters 8 to 25.
                    UID6[0] = byte.Parse(data.Substring(0 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    UID6[1] = byte.Parse(data.Substring(2 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    UID6[2] = byte.Parse(data.Substring(4 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    UID6[3] = byte.Parse(data.Substring(6 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    UID6[4] = byte.Parse(data.Substring(8 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    UID6[5] = byte.Parse(data.Substring(10 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    UID6[6] = byte.Parse(data.Substring(12 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    UID6[7] = byte.Parse(data.Substring(14 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);
                    UID6[8] = byte.Parse(data.Substring(16 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber);


                    RETVals_CRC = byteflip(crc16.ComputeChecksumBytes(byteflip(UID6)));


                    // Data appropriately visible

                    U_Dat1_textBox.Visible = true;
                    // The data boxes are shown regardless of the CRC result and keep their old
                    // text when the check fails.
                    U_Dat2_textBox.Visible = true;
                    U_Dat3_textBox.Visible = true;
                    U_Dat4_textBox.Visible = true;
                    U_Dat5_textBox.Visible = true;
                    U_Dat6_textBox.Visible = true;

                    // Stays "Fail" unless the status byte below shows bit 0 alone set, which is
                    // the only place this handler writes "Success".
                    Success_textBox.Text = "Fail";
                    Success_textBox.BackColor = System.Drawing.Color.Red;

                    // If crc is zero then record it as a hit
                    if (RETVals_CRC[0] == 0x00 && RETVals_CRC[1] == 0x00)
                    {
                        Pass_Fail_textBox.Text = "CRC Correct";
                        Pass_Fail_textBox.BackColor = System.Drawing.Color.Lime;

                        // The boxes show the first six reply bytes as raw text from data.
                        U_Dat1_textBox.Text = data.Substring(0 + 8, 2).ToString().ToUpper(); // upper case to match asm
                        U_Dat2_textBox.Text = data.Substring(2 + 8, 2).ToString().ToUpper(); // upper case to match asm
                        U_Dat3_textBox.Text = data.Substring(4 + 8, 2).ToString().ToUpper(); // upper case to match asm
                        U_Dat4_textBox.Text = data.Substring(6 + 8, 2).ToString().ToUpper(); // upper case to match asm
                        U_Dat5_textBox.Text = data.Substring(8 + 8, 2).ToString().ToUpper(); // upper case to match asm
                        U_Dat6_textBox.Text = data.Substring(10 + 8, 2).ToString().ToUpper(); // upper case to match asm

                        //Degree are in Data 3 Hexadecimal  - convert to decimal      
                        Degree_textBox.Text = byte.Parse((data.Substring(4 + 8, 2)).ToString(), System.Globalization.NumberStyles.HexNumber).ToString();

                        // Degree_textBox, set just above, shows the third byte in decimal. The
                        // voltage count reads the third and fourth bytes as a big-endian 16-bit
                        // value: for example, 02 00 gives 2 * 256 + 0 = 512.
                        batt_voltage = byte.Parse((data.Substring(4 + 8, 2)).ToString(), System.Globalization.NumberStyles.HexNumber) * 256 + byte.Parse((data.Substring(6 + 8, 2)).ToString(), System.Globalization.NumberStyles.HexNumber);

                       // The sixth byte sets the full scale: "01" maps the 0-1023 count to 5 V,
                       // and any other value to 3 V. For example, 512 gives 512 / 1023 * 5 ≈ 2.50
                       // V, or 512 / 1023 * 3 ≈ 1.50 V.
                       if (U_Dat6_textBox.Text == "01")
                        {
                            batt_voltage = ((batt_voltage / 1023) * 5);
                        }
                        else
                        {
                            batt_voltage = ((batt_voltage / 1023) * 3);
                        }

                        // Round value
                        Batter_Level_Demo_textBox.Text = Math.Round(batt_voltage,1) + " V";

                        // Bands are 3 V and above lime, 2 V up to 3 V yellow, and below 2 V red.
                        // The unrounded value is compared, so 2.98 V shows as "3 V" but is
                        // coloured yellow.
                        if (batt_voltage >= 3)
                        {
                            Batter_Level_Demo_textBox.BackColor = System.Drawing.Color.Lime;
                        }
                        else if (batt_voltage >= 2)
                        {
                            Batter_Level_Demo_textBox.BackColor = System.Drawing.Color.Yellow;
                        }
                        else
                        {
                            Batter_Level_Demo_textBox.BackColor = System.Drawing.Color.Red;
                        }
                        // Lock Bit is bit 1

                        if ((byte.Parse(data.Substring(12 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber) & 0x02) == 0x02)
                        {
                            // Bit 1 (0x02) of the seventh byte means locked whatever bit 0 says,
                            // so 0x03 is reported as locked and not programmed.
                            program_done_textBox.Text = "Not programmed";
                            program_done_textBox.BackColor = System.Drawing.Color.Red;
                            lock_unlock_textBox.Text = "Page Locked";
                            lock_unlock_textBox.BackColor = System.Drawing.Color.Red;
                        }

                        else if ((byte.Parse(data.Substring(12 + 8, 2).ToString(), System.Globalization.NumberStyles.HexNumber) & 0x01) == 0x01)
                        {
                            // Only bit 0 set (for example 0x01) counts as programmed. This is the
                            // only branch that turns the status to "Success".
                            program_done_textBox.Text = "Programmed";
                            program_done_textBox.BackColor = System.Drawing.Color.Lime;
                            lock_unlock_textBox.Text = "Page Unlocked";
                            lock_unlock_textBox.BackColor = System.Drawing.Color.Lime;
                            Success_textBox.Text = "Success";
                            Success_textBox.BackColor = System.Drawing.Color.Lime;
                        }
                        else
                        {
                            // Neither bit set means unlocked and not programmed, and the status
                            // stays "Fail".
                            program_done_textBox.Text = "Not programmed";
                            program_done_textBox.BackColor = System.Drawing.Color.Red;
                            lock_unlock_textBox.Text = "Page Unlocked";
                            lock_unlock_textBox.BackColor = System.Drawing.Color.Lime;
                        }
                    }
                    else
                    {

                        // With a bad CRC the status byte is ignored and the lock state is shown as
                        // undefined.
                        Pass_Fail_textBox.Text = "CRC Failed";
                        Pass_Fail_textBox.BackColor = System.Drawing.Color.Red;

                        program_done_textBox.Text = "Not programmed";
                        program_done_textBox.BackColor = System.Drawing.Color.Red;
                        lock_unlock_textBox.Text = "Lock undefined";
                        lock_unlock_textBox.BackColor = System.Drawing.Color.Yellow;
                    }

                // Re-enables the MSP button, which Extended_Mode_button_Click disables during its
                // LED wait.
                MSP_Access_Demo_button.Enabled = true;
            }
                
            catch (UnauthorizedAccessException Except)
            {
                // These handlers leave error unchanged, unlike the power handlers, and re-enable
                // the MSP button on every failure.
                MessageBox.Show("MSP Access" + ": " + Except.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                MSP_Access_Demo_button.Enabled = true;
                Success_textBox.BackColor = System.Drawing.Color.Red;
            }
            catch (System.FormatException exp)
            {
                MessageBox.Show("MSP Access" + ": " + exp.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                MSP_Access_Demo_button.Enabled = true;
                Success_textBox.BackColor = System.Drawing.Color.Red;
            }
            catch (System.TimeoutException SPortException)
            {
                MessageBox.Show("MSP Access" + ": " + SPortException.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                MSP_Access_Demo_button.Enabled = true;
                Success_textBox.BackColor = System.Drawing.Color.Red;
            }
            catch (System.IO.IOException IOExcept)
            {
                MessageBox.Show("MSP Access" + ": " + IOExcept.Message, "Serial Communication Error");
                Success_textBox.Text = "Communication Error";
                MSP_Access_Demo_button.Enabled = true;
                Success_textBox.BackColor = System.Drawing.Color.Red;
            }
        }
    }
}
