/*
 * Tests the FTL protocol over TCP through the form's own controls. Each test picks device type 3,
 * the only one that enables the TCP group. Activate answers the connect dialog with the loopback
 * address and a port. The tests cover a full session against a TcpDevice, a port where nothing
 * listens, and typed text the protocol must refuse. Results are read from the archive, the tree
 * variables, the config file and what the device saw.
 */
using System.IO;
using System.Windows.Forms;
using N_BrileVia;
using N_MessageBox;
using Xunit;
using static TestProgram;

public class TcpTests
{
    const int MultiTask = 3;

    /// <summary>
    /// Clicks Activate and answers the TCP dialog with the address and port.
    /// </summary>
    static void Activate(CMainForm oForm, int iPort)
    {
        // The answer is registered before the click because the click opens the dialog modally;
        // the answering timer fires inside that modal loop.
        WhenOpen<ConnectTcpIp_MessageBox>(oDialog =>
        {
            Field<TextBox>(oDialog, "_IpAddress").Text = "127.0.0.1";
            Field<TextBox>(oDialog, "_TcpIpPort").Text = iPort.ToString();
            Field<Button>(oDialog, "_Connect").PerformClick();
        });
        Field<Button>(oForm, "_Button_ActivateTCPIP").PerformClick();
    }

    [Fact]
    public void FtlOverTcpConnectsReadsSetsAndDisconnects()
    {
        using (TcpDevice oDevice = new TcpDevice())
        {
            CMainForm oForm = Start();
            try
            {
                User.ChooseDevice(oForm, MultiTask);
                Activate(oForm, oDevice.Port);

                Assert.True(User.Logged("TCP-IP connected"));
                // The device's reply to the initial version query is archived and stored in the
                // tree variable.
                Assert.True(User.Logged("REP,FTL,SYSTEM,FTL_Vers=SIM-1.0"));
                Assert.Equal("SIM-1.0", User.Variable(oForm, "FTL,SYSTEM,FTL_Vers").Value);
                // A successful connect saves the address and port in the config file.
                Assert.Contains("Address=\"127.0.0.1\"", File.ReadAllText(ConfigFile));
                Assert.Contains("Port=\"" + oDevice.Port + "\"", File.ReadAllText(ConfigFile));

                User.Type(oForm, "SET,FTL,FS,CWD=/tcp");
                // Enter sends the typed line, and the last archive entry must then be its ACK.
                User.Enter(oForm);
                Assert.True(oDevice.Saw("SET,FTL,FS,CWD=/tcp"));
                Assert.Equal("<a_ACK>>", N_Archive.CArchive.Archive[N_Archive.CArchive.Archive.Count - 1].ToString());

                // A double click on the node reads the variable back from the device.
                User.MouseDownOnTree(oForm, "FTL,FS,CWD", MouseButtons.Left, true);
                Application.DoEvents();
                Assert.Equal("/tcp", User.Variable(oForm, "FTL,FS,CWD").Value);
                // The read and its ACK each close their own connection.
                Assert.DoesNotContain(System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections(),
                                      c => c.RemoteEndPoint.Port == oDevice.Port && c.State == System.Net.NetworkInformation.TcpState.CloseWait);

                // CAN is transmitted before the ENQ; the device then reports an error count of 3.
                User.Type(oForm, "CAN");
                User.Transmit(oForm);
                User.Type(oForm, "ENQ,FTL,SYSTEM,ErrCount");
                User.Transmit(oForm);
                Application.DoEvents();
                Assert.Equal("3", User.Variable(oForm, "FTL,SYSTEM,ErrCount").Value);

                // A second click on the same button disconnects and enables the COM port and
                // device type controls again.
                Field<Button>(oForm, "_Button_ActivateTCPIP").PerformClick();
                Assert.True(User.Logged("TCP-IP disconnected"));
                Assert.True(Field<N_ComPortSelect.ComPortSelect>(oForm, "_ComPortSelect").Enabled);
                Assert.True(Field<GroupBox>(oForm, "_Group_DeviceType").Enabled);
            }
            finally { Stop(oForm); }
        }
    }

    [Fact]
    public void TcpPortWhereNothingListensIsNotConnected()
    {
        CMainForm oForm = Start();
        try
        {
            User.ChooseDevice(oForm, MultiTask);
            // FreePort stops its listener before returning, so no one listens on that port.
            Activate(oForm, TcpDevice.FreePort());
            Assert.True(User.Logged("TCP-IP not connected"));
        }
        finally { Stop(oForm); }
    }

    [Fact]
    public void TextThatFtlCannotCarryIsRefusedWithoutAnException()
    {
        using (TcpDevice oDevice = new TcpDevice())
        {
            CMainForm oForm = Start();
            try
            {
                User.ChooseDevice(oForm, MultiTask);
                Activate(oForm, oDevice.Port);
                // The archive count is taken after connecting, so only entries caused by the
                // refused line would change it.
                int iEntries = N_Archive.CArchive.Archive.Count;

                User.Type(oForm, "SET,FTL,FS,CWD=ä");
                User.Enter(oForm);

                Assert.Equal(iEntries, N_Archive.CArchive.Archive.Count);
                // The device must not have received the CWD text at all.
                Assert.False(oDevice.Saw("CWD=<"));
            }
            finally { Stop(oForm); }
        }
    }
}
