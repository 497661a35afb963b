/*
 * Drives each reader job through Form1's buttons against a fresh ReaderStandIn behind the PTY and
 * checks the text boxes it fills. Program and ReadPage switch to tabPage1 before setting the combo
 * box and text and clicking, so a test that then uses another page must switch tabs again; Data
 * reads the six U_Dat boxes. Some tests replace the device with a silent command or pass replies
 * through a sed script to see how failures show, and a few run with no port at all.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;
using static RFID_Demo_Software.Tests.Ui;

namespace RFID_Demo_Software.Tests
{
    public class ReaderJobTests
    {
        /// <summary>
        /// The six data boxes after reading page 1 of a fresh reader; PowerOff expects the same
        /// bytes in reverse order, 00 00 07 78 56 34.
        /// </summary>
        static readonly string[] PageOneBlock = { "00", "34", "56", "78", "07", "00" };

        static void Program(Form1 form, string page, string data)
        {
            Tab(form, "tabPage1");
            // The page is chosen before the text is set because choosing a page resets the box;
            // choosing page 1 sets MaxLength 2 and the text 00.
            Get<ComboBox>(form, "programpage_comboBox").SelectedItem = page;
            Set(form, "programpage_textbox", data);
            Click(form, "programpage_button");
        }

        static void ReadPage(Form1 form, string page)
        {
            Tab(form, "tabPage1");
            Get<ComboBox>(form, "readpage_comboBox").SelectedItem = page;
            Click(form, "ReadPage_button");
        }

        /// <summary>
        /// Calls a protected On-method through reflection so Leave or Click handlers run without
        /// focus changes or a mouse.
        /// </summary>
        static void Raise(Control control, string method)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void Start_HoldsTheConstructorsSelections()
        {
            // Needs no Reader, since only the selections the form holds after start are checked.
            WithForm(form =>
            {
                Assert.Equal("1", Get<ComboBox>(form, "readpage_comboBox").SelectedItem);
                Assert.Equal("8", Get<ComboBox>(form, "programpage_comboBox").SelectedItem);
                Assert.Equal("green", Get<ComboBox>(form, "Choose_LED_comboBox").SelectedItem);
            }, false);
        }

        [Fact]
        public void Crc16Ccitt_GivesZeroOverABlockFollowedByItsChecksum()
        {
            var crc = new Crc16Ccitt(InitialCrcValue.NonZero2);
            // Pins the checksum of ASCII "123456789" at E5 CC for this initial value, so a change
            // to the algorithm or start value shows up here.
            Assert.Equal(new byte[] { 0xE5, 0xCC }, crc.ComputeChecksumBytes(Encoding.ASCII.GetBytes("123456789")));
            var form = new Form1();
            byte[] block = { 0x21, 0x55, 0x44, 0x33, 0x22, 0x11, 0, 0 };
            // The checksum of the six leading bytes, with byteflip applied before and after, goes
            // into the last two bytes; running the same steps over all eight bytes must then give
            // 00 00.
            byte[] sum = form.byteflip(crc.ComputeChecksumBytes(form.byteflip(new byte[] { 0x21, 0x55, 0x44, 0x33, 0x22, 0x11 })));
            block[6] = sum[0];
            block[7] = sum[1];
            Assert.Equal(new byte[] { 0, 0 }, form.byteflip(crc.ComputeChecksumBytes(form.byteflip(block))));
            form.Dispose();
        }

        [Fact]
        public void ReadPage_ShowsThePageOneBlockAndAProgrammedPage()
        {
            using (new Reader())
                WithForm(form =>
                {
                    // Page 1 of a fresh reader must pass its CRC and show PageOneBlock.
                    ReadPage(form, "1");
                    Assert.Equal("CRC Correct", Text(form, "Pass_Fail_textBox"));
                    Assert.Equal(PageOneBlock, Data(form));
                    // Ten hex digits fill a five-byte page; reading it back shows 00 in the first
                    // box and the five bytes after it, with the page unlocked.
                    Program(form, "9", "A1B2C3D4E5");
                    ReadPage(form, "9");
                    Assert.Equal(new[] { "00", "A1", "B2", "C3", "D4", "E5" }, Data(form));
                    Assert.Equal("Page Unlocked", Text(form, "lock_unlock_textBox"));
                });
        }

        [Fact]
        public void ProgramPage_WritesFiveByteAndOneBytePages()
        {
            using (new Reader())
                WithForm(form =>
                {
                    Program(form, "8", "1122334455");
                    Assert.Equal("Programmed", Text(form, "program_done_textBox"));
                    Assert.Equal(new[] { "00", "11", "22", "33", "44", "55" }, Data(form));
                    // Choosing page 1 alone must narrow the box to two characters and reset its
                    // text to 00.
                    Get<ComboBox>(form, "programpage_comboBox").SelectedItem = "1";
                    Assert.Equal(2, Get<TextBox>(form, "programpage_textbox").MaxLength);
                    Assert.Equal("00", Text(form, "programpage_textbox"));
                    Program(form, "1", "5A");
                    Assert.Equal("Programmed", Text(form, "program_done_textBox"));
                    // The single byte of page 1 shows in the first box.
                    Assert.Equal("5A", Data(form)[0]);
                });
        }

        [Fact]
        public void LockPage_KeepsTheBytesAgainstLaterProgramming()
        {
            using (new Reader())
                WithForm(form =>
                {
                    Program(form, "8", "1122334455");
                    // After page 8 is locked a second write is refused: the status reads Not
                    // programmed and the boxes still hold the first data.
                    Get<ComboBox>(form, "lockpage_comboBox").SelectedItem = "8";
                    Click(form, "lockpage_button");
                    Assert.Equal("Page Locked", Text(form, "lock_unlock_textBox"));
                    Program(form, "8", "AABBCCDDEE");
                    Assert.Equal("Not programmed", Text(form, "program_done_textBox"));
                    Assert.Equal("Page Locked", Text(form, "lock_unlock_textBox"));
                    Assert.Equal(new[] { "00", "11", "22", "33", "44", "55" }, Data(form));
                });
        }

        [Fact]
        public void MspAccess_ShowsTheMicrocontrollersAnswer()
        {
            using (new Reader())
                WithForm(form =>
                {
                    // Twelve hex digits go to the microcontroller; the boxes then hold its answer,
                    // with Programmed as the status.
                    Set(form, "MSPAccess_textBox", "0102030405AB");
                    Click(form, "MSPAccess_button");
                    Assert.Equal(new[] { "AB", "05", "01", "5E", "00", "00" }, Data(form));
                    Assert.Equal("Programmed", Text(form, "program_done_textBox"));
                });
        }

        [Fact]
        public void BatteryCheck_ShowsEachLevelAfterCharges()
        {
            using (new Reader())
                WithForm(form =>
                {
                    // Each charge click steps the level up: Low at first, Medium after one charge,
                    // Full after three, the last read through the demo tab's check button; a
                    // charge click also relabels its button Charging.
                    Click(form, "BatteryCheck_button");
                    Assert.Equal("Battery Low", Text(form, "Battery_Level_textBox"));
                    Click(form, "Battery_Charge_button");
                    Assert.Equal("Charging", Text(form, "Battery_Charge_button"));
                    Click(form, "BatteryCheck_button");
                    Assert.Equal("Battery Medium", Text(form, "Battery_Level_textBox"));
                    Click(form, "Battery_Charge_button");
                    Click(form, "Battery_Charge_button");
                    Tab(form, "tabPage2");
                    Click(form, "Battery_Check_Demo_button");
                    Assert.Equal("Battery Full", Text(form, "Batter_Level_Demo_textBox"));
                    Assert.Equal("Success", Text(form, "Success_textBox"));
                });
        }

        [Fact]
        public void ConfigurePushButton_WritesPageNine_AndLeavingTheBoxCorrectsItsValue()
        {
            using (new Reader())
                WithForm(form =>
                {
                    Tab(form, "tabPage2");
                    // 07 written through this job lands in the last data box when page 9 is read.
                    Set(form, "Configure_Push_testBox", "07");
                    Click(form, "Configure_Push_button");
                    Assert.Equal("Success", Text(form, "Success_textBox"));
                    ReadPage(form, "9");
                    Assert.Equal(new[] { "00", "00", "00", "00", "00", "07" }, Data(form));
                    var box = Get<TextBox>(form, "Configure_Push_testBox");
                    // Leaving the box corrects its text: empty, "abc" and "0" all become 04, while
                    // "7" gains a leading zero.
                    foreach (string text in new[] { "", "abc", "0" })
                    {
                        box.Text = text;
                        Raise(box, "OnLeave");
                        Assert.Equal("04", box.Text);
                    }
                    box.Text = "7";
                    Raise(box, "OnLeave");
                    Assert.Equal("07", box.Text);
                });
        }

        [Fact]
        public void MspAccessDemo_EndsInSuccess_AndMspBatteryCheckShowsTheVoltage()
        {
            using (new Reader())
                WithForm(form =>
                {
                    Tab(form, "tabPage2");
                    Set(form, "Configure_MSP_Access_textBox", "05");
                    // With LED red and value 05 the demo shows its answer and Success; the battery
                    // check then reads 1 V on red, and after two Power_On clicks 3 V on lime.
                    Get<ComboBox>(form, "Choose_LED_comboBox").SelectedItem = "red";
                    Click(form, "MSP_Access_Demo_button");
                    Assert.Equal("Success", Text(form, "Success_textBox"));
                    Assert.Equal(new[] { "05", "01", "01", "5E", "00", "00" }, Data(form));
                    Click(form, "MSP_BatCheck_Demo_button");
                    Assert.Equal("1 V", Text(form, "Batter_Level_Demo_textBox"));
                    Assert.Equal(Color.Red, Get<TextBox>(form, "Batter_Level_Demo_textBox").BackColor);
                    Assert.Equal("1", Text(form, "Degree_textBox"));
                    Click(form, "Power_On_button");
                    Click(form, "Power_On_button");
                    Click(form, "MSP_BatCheck_Demo_button");
                    Assert.Equal("3 V", Text(form, "Batter_Level_Demo_textBox"));
                    Assert.Equal(Color.Lime, Get<TextBox>(form, "Batter_Level_Demo_textBox").BackColor);
                    Assert.Equal("Success", Text(form, "Success_textBox"));
                });
        }

        [Fact]
        public void PowerOnCharges_AndPowerOffReadsThePageOneBlock()
        {
            using (new Reader())
                WithForm(form =>
                {
                    Tab(form, "tabPage2");
                    Click(form, "Power_On_button");
                    Assert.Equal("Charging", Text(form, "Battery_Charge_button"));
                    Assert.Equal("Success", Text(form, "Success_textBox"));
                    Click(form, "Power_Off_button");
                    Assert.Equal(new[] { "00", "00", "07", "78", "56", "34" }, Data(form));
                    Assert.Equal("Success", Text(form, "Success_textBox"));
                });
            // The sed script rewrites only the first reply line, putting FF in the two characters
            // after 010B0000, so that reply fails its CRC; the search is off and the port chosen
            // by hand so that first reply goes to Power_On.
            using (new Reader(replies: "1s/^010B0000../010B0000FF/"))
                WithForm(form =>
                {
                    Get<ComboBox>(form, "COMPorts").SelectedItem = Reader.Port;
                    Tab(form, "tabPage2");
                    Click(form, "Power_On_button");
                    Assert.Equal("CRC Failed", Text(form, "Pass_Fail_textBox"));
                    Assert.Equal("Fail", Text(form, "Success_textBox"));
                }, false);
        }

        [Fact]
        public void FlashLed_RunsItsSequenceToSuccess()
        {
            using (var reader = new Reader())
                WithForm(form =>
                {
                    Tab(form, "tabPage2");
                    Set(form, "Configure_MSP_Access_textBox", "01");
                    // Once the sequence ends the button must be enabled again with the label
                    // "Flash LED (w/o bat)", and the log must hold the frame sent during it.
                    Click(form, "Extended_Mode_button");
                    Assert.Equal("Success", Text(form, "Success_textBox"));
                    Assert.Equal("Flash LED (w/o bat)", Text(form, "Extended_Mode_button"));
                    Assert.True(Get<Button>(form, "Extended_Mode_button").Enabled);
                    Assert.Contains("frame 010E0632487D01", reader.Log);
                });
        }

        [Fact]
        public void TestButton_ShowsTheReadersVersion()
        {
            using (new Reader())
                WithForm(form =>
                {
                    Click(form, "Test_button");
                    // The version shows without the leading zero the status bar's detection label
                    // carries.
                    Assert.Equal("1012322", Text(form, "readpage_textbox"));
                });
        }

        [Fact]
        public void ReadWholeMemory_WritesBothCsvFiles()
        {
            using (new Reader())
                WithForm(form =>
                {
                    Program(form, "8", "1122334455");
                    Program(form, "40", "F1F2F3F4F5");
                    Click(form, "read_whole_trp_button");
                    // Both files go to the working directory with a separator after each value, so
                    // Split gives one field more than values: 120 bytes and 60 values. Page 8's
                    // block as read, 00 11 22 33 44 55, opens TestFile.csv reversed, and
                    // values[20] ends in page 40's F4 F5.
                    string[] bytes = File.ReadAllText("TestFile.csv").Split(',');
                    Assert.Equal(121, bytes.Length);
                    Assert.Equal(new[] { "55", "44", "33", "22", "11", "00" }, new[] { bytes[0], bytes[1], bytes[2], bytes[3], bytes[4], bytes[5] });
                    string[] values = File.ReadAllText("Temperature.csv").Split(',');
                    Assert.Equal(61, values.Length);
                    Assert.Equal("0000004455", values[0]);
                    Assert.Equal("FFFFFFF4F5", values[20]);
                });
            using (new Reader(replies: "1s/^010B0000../010B0000FF/"))
                WithForm(form =>
                {
                    Get<ComboBox>(form, "COMPorts").SelectedItem = Reader.Port;
                    Click(form, "read_whole_trp_button");
                    // With the first reply spoiled by the sed script the dump is shorter: 115
                    // bytes, 23 groups of five, and 57 values instead of 60.
                    Assert.Equal(23 * 5 + 1, File.ReadAllText("TestFile.csv").Split(',').Length);
                    Assert.Equal(57 + 1, File.ReadAllText("Temperature.csv").Split(',').Length);
                }, false);
        }

        [Fact]
        public void PeButton_SendsAFrameWithAGoodCheckByte()
        {
            using (var reader = new Reader())
                WithForm(form =>
                {
                    Click(form, "PE_Button");
                    // Frames reach the log through stderr events that arrive later, so the test
                    // polls it instead of checking once; the text, including "check byte good",
                    // must match exactly.
                    Reader.WaitFor(() => reader.Log.Contains("frame 010A1A051055550108C2010EC1 check byte good"));
                });
        }

        [Fact]
        public void Trim_RestartsAndChecksPageTwo()
        {
            using (new Reader())
                WithForm(form =>
                {
                    Tab(form, "tabPage4");
                    // RestartTrim shows RestartDone; CheckTrim reports FAIL until page 2 holds 01.
                    // Program leaves tabPage1 selected, so tabPage4 is chosen again before the
                    // second check, and clicking the page itself hides both labels.
                    Click(form, "RestartTrim");
                    Assert.True(Get<Label>(form, "RestartDone").Visible);
                    Click(form, "CheckTrim");
                    Assert.Equal("---> FAIL", Text(form, "TrimmingDone"));
                    Program(form, "2", "01");
                    Tab(form, "tabPage4");
                    Click(form, "CheckTrim");
                    Assert.Equal("---> Done", Text(form, "TrimmingDone"));
                    Assert.True(Get<Label>(form, "TrimmingDone").Visible);
                    Raise(Get<TabPage>(form, "tabPage4"), "OnClick");
                    Assert.False(Get<Label>(form, "RestartDone").Visible);
                    Assert.False(Get<Label>(form, "TrimmingDone").Visible);
                });
        }

        [Fact]
        public void Selective_ShowsItsBoxAndSendsItsValue()
        {
            using (new Reader())
                WithForm(form =>
                {
                    Tab(form, "tabPage2");
                    var selective = Get<CheckBox>(form, "Selective_checkBox");
                    // Checking Selective shows its text box and unchecking hides it; the value 12
                    // goes out as 0C, so the sent frame must contain 7D040000000C00.
                    selective.Checked = true;
                    Assert.True(Get<TextBox>(form, "MSPAccess_Selective_textBox").Visible);
                    selective.Checked = false;
                    Assert.False(Get<TextBox>(form, "MSPAccess_Selective_textBox").Visible);
                    selective.Checked = true;
                    Set(form, "MSPAccess_Selective_textBox", "12");
                    Click(form, "MSP_Access_Demo_button");
                    Assert.Contains("7D040000000C00", Text(form, "txsend_textBox"));
                    Assert.Equal("Success", Text(form, "Success_textBox"));
                });
        }

        [Fact]
        public void SilentReader_GivesCrcFailedAndNoBatteryInfo()
        {
            // sleep 60 keeps the PTY open without ever answering, so the port opens but no job
            // gets a reply: a read gives CRC Failed, Lock undefined and empty boxes, the battery
            // check gives No Bat Info and Fail, and each of the three tabPage2 jobs raises one
            // Serial Communication Error box.
            using (new Reader("sleep 60"))
                WithForm(form =>
                {
                    Get<ComboBox>(form, "COMPorts").SelectedItem = Reader.Port;
                    ReadPage(form, "8");
                    Assert.Equal("CRC Failed", Text(form, "Pass_Fail_textBox"));
                    Assert.Equal("Lock undefined", Text(form, "lock_unlock_textBox"));
                    Assert.Equal(new[] { "", "", "", "", "", "" }, Data(form));
                    Click(form, "BatteryCheck_button");
                    Assert.Equal("No Bat Info", Text(form, "Battery_Level_textBox"));
                    Assert.Equal("Fail", Text(form, "Success_textBox"));
                    Tab(form, "tabPage2");
                    foreach (string button in new[] { "Power_Off_button", "Configure_Push_button", "MSP_Access_Demo_button" })
                    {
                        Assert.StartsWith("Serial Communication Error | ", Assert.Single(Dismissing(form, () => Click(form, button))));
                        Assert.Equal("Communication Error", Text(form, "Success_textBox"));
                    }
                }, false);
        }

        [Fact]
        public void ReaderButton_WithoutAPort_ShowsNoValidComConnection()
        {
            // No Reader here, so no port is open for any job.
            WithForm(form =>
            {
                Click(form, "ReadPage_button");
                Assert.Equal("No valid COM connection", Text(form, "Pass_Fail_textBox"));
                foreach (string job in new[]
                {
                    "tabPage1 Test_button Success_textBox", "tabPage1 read_whole_trp_button Pass_Fail_textBox",
                    "tabPage1 PE_Button Pass_Fail_textBox", "tabPage2 Power_On_button Success_textBox",
                    "tabPage2 Power_Off_button Success_textBox", "tabPage2 MSP_BatCheck_Demo_button Success_textBox"
                })
                {
                    string[] parts = job.Split(' ');
                    // Each entry is "tab button box"; the box is cleared first so the message can
                    // only come from this click.
                    Set(form, parts[2], "");
                    Tab(form, parts[0]);
                    Click(form, parts[1]);
                    Assert.Equal("No valid COM connection", Text(form, parts[2]));
                }
                // Without a port the Selective flash job sets Communication Error instead of the
                // COM message.
                Get<CheckBox>(form, "Selective_checkBox").Checked = true;
                Click(form, "Extended_Mode_button");
                Assert.Equal("Communication Error", Text(form, "Success_textBox"));
            }, false);
        }
    }
}
