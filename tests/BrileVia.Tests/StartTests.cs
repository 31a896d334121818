/*
 * Tests what the main form shows and stores right after start: title, labels, the configured tree
 * and the device type written to the config file. They also cover how switching the device type
 * changes the protocol label, the TCP group and the tree. A tree file altered so it fails its
 * schema check must raise a ValidationError message box and leave the tree empty. Each test starts
 * the form and stops it in a finally block, so a failed assertion still closes the port and
 * disposes the form.
 */
using System.IO;
using System.Windows.Forms;
using N_BrileVia;
using Xunit;
using static TestProgram;

public class StartTests
{
    [Fact]
    public void MainWindowOpensWithVersionLabelsAndTheConfiguredTree()
    {
        // Start copies the trees and deletes the config file, so this checks a first start.
        CMainForm oForm = Start();
        try
        {
            Assert.StartsWith("EMIS-Organizer 1.0.0", oForm.Text);
            Assert.Equal("Transmit", Field<Button>(oForm, "_SendButton").Text);
            Assert.Equal("Device type", Field<GroupBox>(oForm, "_Group_DeviceType").Text);

            TreeView oTree = Field<TreeView>(oForm, "_BrileViaTree");
            Assert.Equal("EMIS2", oTree.Nodes[0].Text);
            // The Ping node lies four levels below the EMIS2 root.
            Assert.Equal("Ping ?", oTree.Nodes[0].Nodes[0].Nodes[0].Nodes[0].Text);

            // The config file is already written during start and holds the default device type.
            Assert.Contains("Type=\"EMIS2-Dok411\"", File.ReadAllText(ConfigFile));
        }
        finally { Stop(oForm); }
    }

    [Fact]
    public void EachDeviceTypeShowsItsProtocolTreeAndTcpGroupAndIsStored()
    {
        CMainForm oForm = Start();
        try
        {
            ComboBox oDeviceType = Field<ComboBox>(oForm, "_DeviceType");
            // Both arrays are indexed by SelectedIndex: index 0 uses FAS under an EMIS2 root, and
            // indexes 1 to 3 use FTL.
            string[] astrProtocol = { "FAS", "FTL", "FTL", "FTL" };
            string[] astrRoot = { "EMIS2", "FTL", "FTL", "FTL" };
            // Counting down from 3 makes every assignment differ from the index before it, ending
            // on 0, which shows the same EMIS2 tree as at start.
            for (int i = 3; i >= 0; i--)
            {
                oDeviceType.SelectedIndex = i;

                Assert.Equal("Protocol (" + astrProtocol[i] + ")", Field<Label>(oForm, "_ProtocolLabel").Text);
                // Only index 3 enables the TCP/IP group.
                Assert.Equal(i == 3, Field<GroupBox>(oForm, "_Group_TCPIP").Enabled);
                Assert.Equal(astrRoot[i], Field<TreeView>(oForm, "_BrileViaTree").Nodes[0].Text);
                Assert.Contains("Type=\"" + oDeviceType.Text + "\"", File.ReadAllText(ConfigFile));
            }
        }
        finally { Stop(oForm); }
    }

    [Fact]
    public void TreeThatBreaksTheSchemaIsReportedAtStart()
    {
        // Preparing here and calling Start(false) below keeps the edited tree from being
        // overwritten by a fresh copy.
        PrepareStartFolder();
        string strTree = Path.Combine(StartFolder, "EMISTree_EMIS2_Dok411.xml");
        File.WriteAllText(strTree, File.ReadAllText(strTree).Replace("Access=\"RE_SE\"", "Access=\"READ_ALL\""));
        // The catcher is set up before the form exists, so it sees a box shown during start.
        System.Func<string> strMessage = CatchMessageBox();

        CMainForm oForm = Start(false);
        try
        {
            Assert.True(Pump(() => strMessage() != null, 5000));
            Assert.StartsWith("ValidationError", strMessage());
            Assert.Empty(Field<TreeView>(oForm, "_BrileViaTree").Nodes);
        }
        finally { Stop(oForm); }
    }
}
