/*
 * Checks how Form1 finds and opens the serial port: the automatic search at start, choosing a port
 * by hand, the message each job shows when the chosen port can't be opened, and the driver menu
 * item that searches again. Status joins the connection and detection labels with " | ", so an
 * empty detection label leaves a trailing separator.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;
using static RFID_Demo_Software.Tests.Ui;

namespace RFID_Demo_Software.Tests
{
    public class PortJobTests
    {
        static string Status(Form1 form)
        {
            return Get<ToolStripStatusLabel>(form, "StLab_COMto").Text + " | " + Get<ToolStripStatusLabel>(form, "StLab_ReaDet").Text;
        }

        [Fact]
        public void Start_FindsTheReaderAndConnects()
        {
            using (new Reader())
                WithForm(form =>
                {
                    var ports = Get<ComboBox>(form, "COMPorts");
                    Assert.Contains(Reader.Port, ports.Items.Cast<object>());
                    Assert.Equal(Reader.Port, ports.SelectedItem);
                    Assert.Equal("Connected to: /dev/ttyUSB0 | Reader detected: 01012322", Status(form));
                });
        }

        [Fact]
        public void PickingAPort_ConnectsToIt_OrShowsTheFailure()
        {
            using (new Reader())
                WithForm(form =>
                {
                    var ports = Get<ComboBox>(form, "COMPorts");
                    // With the automatic search off, choosing the port by hand connects but leaves
                    // the detection label at unknown.
                    ports.SelectedItem = Reader.Port;
                    Assert.Equal("Connected to: /dev/ttyUSB0 | Device on COM port unknown", Status(form));
                    // A path with no device behind it makes opening fail, which the connection
                    // label then reports by name.
                    ports.Items.Add("/dev/ttyNONE");
                    ports.SelectedItem = "/dev/ttyNONE";
                    Assert.Equal("Failed to open COM Port </dev/ttyNONE> | ", Status(form));
                    // Each job reports the port that can't be opened in one message box.
                    foreach (string job in new[]
                    {
                        "tabPage1 ReadPage_button", "tabPage1 programpage_button", "tabPage1 lockpage_button",
                        "tabPage1 MSPAccess_button", "tabPage1 Battery_Charge_button", "tabPage1 BatteryCheck_button",
                        "tabPage1 Test_button", "tabPage1 PE_Button", "tabPage2 Configure_Push_button",
                        "tabPage2 MSP_Access_Demo_button", "tabPage2 Power_On_button", "tabPage2 Power_Off_button",
                        "tabPage2 MSP_BatCheck_Demo_button"
                    })
                    {
                        Tab(form, job.Split(' ')[0]);
                        // Each entry is "tab button"; Dismissing must collect exactly one message
                        // box per click.
                        Assert.Single(Dismissing(form, () => Click(form, job.Split(' ')[1])));
                    }
                    Get<CheckBox>(form, "Selective_checkBox").Checked = true;
                    // With Selective checked this job raises two boxes instead of one and ends in
                    // Communication Error.
                    Assert.Equal(2, Dismissing(form, () => Click(form, "Extended_Mode_button")).Count);
                    Assert.Equal("Communication Error", Text(form, "Success_textBox"));
                }, false);
        }

        [Fact]
        public void DriverInstallation_RunsTheInstallerAndSearchesAgain()
        {
            using (var reader = new Reader())
                WithForm(form =>
                {
                    string installer = Path.Combine(Application.StartupPath, "CDM20824_Setup.exe");
                    // Counts logged frames with this prefix before the click; exactly one more
                    // afterwards shows the menu item ran one new search, and the status must still
                    // name the port.
                    int searches = Regex.Matches(reader.Log, "frame 01010908 ").Count;
                    Get<ToolStripMenuItem>(form, "FTDIDriverInstallation_ToolStripMenuItem").PerformClick();
                    Assert.False(File.Exists(installer));
                    Assert.Equal(searches + 1, Regex.Matches(reader.Log, "frame 01010908 ").Count);
                    Assert.Equal("Connected to: /dev/ttyUSB0 | Reader detected: 01012322", Status(form));
                });
        }
    }
}
