/*
 * Connects the form to COM1, one end of a socat pty pair made by SerialLine, and checks the FTL
 * and FAS exchanges. With a protocol named, the DeviceStub process answers on the other end and
 * its RX/TX log shows what arrived; without one, a test thread plays the device byte by byte to
 * send flow-control bytes, bad checksums and NAKs. Results are read from the archive, the activity
 * list, the tree's variables and CProtocol.TransactionRunning. Each SerialLine is disposed by
 * using, which stops the stub and socat and removes the COM1 link.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using N_Archive;
using N_ArchiveEntry;
using N_BrileVia;
using N_Frame;
using N_Protocol;
using N_TreeItem;
using Xunit;
using static TestProgram;

public class SerialTests
{
    /// <summary>
    /// Device type given to User.ChooseDevice to select EMIS2 with FTL; tests without it connect
    /// with FAS.
    /// </summary>
    const int EMIS2_FTL = 1;

    [Fact]
    public void ConnectOpensCom1SendsTheFtlInitAndDisconnectCloses()
    {
        using (new SerialLine("FTL"))
        {
            CMainForm oForm = Start();
            try
            {
                // The port list is reached through the private combo box inside the port selector;
                // COM1 is listed because SerialLine linked it in the working folder.
                ComboBox oPorts = Field<ComboBox>(Field<N_ComPortSelect.ComPortSelect>(oForm, "_ComPortSelect"), "_ComboBox");
                Assert.Equal("COM1", oPorts.Text);

                User.ChooseDevice(oForm, EMIS2_FTL);
                User.ClickComPort(oForm);
                Assert.True(User.WaitReady(oForm));

                Assert.True(User.Logged("COM1 interface opened (9600 Baud)"));
                // Connecting with FTL sends the init read of FTL_Vers, and the stub's REP answer
                // reaches the tree.
                Assert.True(User.Logged("ENQ,FTL,SYSTEM,FTL_Vers"));
                Assert.True(User.Logged("REP,FTL,SYSTEM,FTL_Vers=SIM-1.0"));
                Assert.Equal("SIM-1.0", User.Variable(oForm, "FTL,SYSTEM,FTL_Vers").Value);

                User.ClickComPort(oForm);
                Assert.True(User.Logged("COM1 interface closed"));
                // Both the log entry and the closed port object are checked.
                Assert.False(Field<N_ComPort.CComPort>(oForm, "_oComPort").IsOpen);
            }
            finally { Stop(oForm); }
        }
    }

    [Fact]
    public void ConnectWithoutTheStandInLogsTheOpenError()
    {
        File.Delete(SerialLine.ComLink);
        // A link to a path that does not exist lists COM1 while opening it fails.
        System.Diagnostics.Process.Start("ln", "-s /nonexistent/pty " + SerialLine.ComLink).WaitForExit();
        CMainForm oForm = Start();
        try
        {
            User.ClickComPort(oForm);
            Assert.True(User.Logged("COM1 interface OPEN-Error"));

            // Filled again once the port is gone, the list holds only its placeholder.
            File.Delete(SerialLine.ComLink);
            object oPortList = Field<object>(Field<N_ComPortSelect.ComPortSelect>(oForm, "_ComPortSelect"), "_oComPortComboBox");
            Assert.Equal(-1, Call(oPortList, "InitialComPortComboBox", 0));
        }
        finally
        {
            Stop(oForm);
            // Removes the dangling link so later tests start without it.
            File.Delete(SerialLine.ComLink);
        }
    }

    [Fact]
    public void FtlDatagramsGoOutFramedAndTheirAnswersReachTheTree()
    {
        using (SerialLine oLine = new SerialLine("FTL"))
        {
            CMainForm oForm = User.StartConnectedFtl();
            try
            {
                int iEntries = CArchive.Archive.Count;
                User.Type(oForm, "");
                User.Transmit(oForm);
                // An empty input sends nothing and logs nothing.
                Assert.Equal(iEntries, CArchive.Archive.Count);

                User.Type(oForm, "SET,FTL,FS,CWD=/data");
                User.Enter(oForm);
                Assert.True(User.WaitReady(oForm));
                Assert.True(oLine.StubGot("EI", "SET,FTL,FS,CWD=/data<03>"));
                CTreeItemVariable oCwd = User.Variable(oForm, "FTL,FS,CWD");
                // The value comes from the SET itself; the stub only acknowledges it.
                Assert.Equal(CTreeItemVariable.EValueStatus.VALUE_BY_SET, oCwd.ValueStatus);
                Assert.Equal("/data", oCwd.Value);

                User.Type(oForm, "ENQ,FTL,SYSTEM,ErrCount");
                User.Transmit(oForm);
                Assert.True(User.WaitReady(oForm));
                // After the REP answer the program acknowledged with an empty A frame; the text
                // holds the CRC digits as the stub logs them.
                Assert.True(oLine.StubSaw("RX <02>A<03>51A0"));
                Assert.Equal("3", User.Variable(oForm, "FTL,SYSTEM,ErrCount").Value);

                User.Type(oForm, "#SET,FTL,SYSTEM,ErrCount=0");
                User.Enter(oForm);
                Assert.True(User.WaitReady(oForm));
                // The '#' prefix turns the datagram into an R or V frame, which the stub answers
                // with an ACK only.
                Assert.True(oLine.StubGot("RV", "SET,FTL,SYSTEM,ErrCount=0<03>"));
            }
            finally { Stop(oForm); }
        }
    }

    [Fact]
    public void FtlContentLongerThanOneFrameGoesAsAdfFramesAndEndsRight()
    {
        using (SerialLine oLine = new SerialLine("FTL"))
        {
            CMainForm oForm = User.StartConnectedFtl();
            try
            {
                // Records, for each frame the program receives, whether the transaction still runs
                // once the program has handled it.
                var oRunning = new System.Collections.Generic.List<bool>();
                // Subscribed on the static FTL protocol; each frame the program receives adds one
                // entry.
                CMainForm._oProtocol_FTL.RxFrameReadyEvent += (s, f) => { lock (oRunning) oRunning.Add(CProtocol.TransactionRunning); };

                // 300 characters do not fit one frame, so the SET is split.
                string strText = new string('x', 300);
                User.Type(oForm, "SET,FTL,PRN,Tx_Text=" + strText);
                User.Enter(oForm);
                Assert.True(User.WaitReady(oForm));

                // The first part goes as L or P and starts with the datagram, the last as E or I.
                Assert.True(oLine.StubGot("LP", "SET,FTL,PRN,Tx_Text=xxx"));
                Assert.True(oLine.StubGot("EI", "xxx"));
                // The stand-in logs a frame as "RX " with STX and ETX as four characters each.
                Assert.All(oLine.StubLog.Where(l => l.Contains("xxx")), f => Assert.True(f.Length - 3 - 6 < N_FTL.C_FTL.MaxFrameSize_FTL));
                // The stub answers each of the two frames with an ACK: after the first the
                // transaction still runs, after the last it has ended, giving true then false.
                Assert.Equal(new[] { true, false }, oRunning.ToArray());

                Assert.Equal(strText, User.Variable(oForm, "FTL,PRN,Tx_Text").Value);
            }
            finally { Stop(oForm); }
        }
    }

    [Fact]
    public void FtlTimeoutsAreLoggedAndTheProgramIsReadyAgain()
    {
        using (SerialLine oLine = new SerialLine("FTL"))
        {
            CMainForm oForm = User.StartConnectedFtl();
            try
            {
                // Only the stub is stopped; the line stays open, so nothing answers.
                oLine.StopStub();
                User.Type(oForm, "ENQ,FTL,SYSTEM,FTL_Vers");
                User.Enter(oForm);

                Assert.True(User.WaitReady(oForm, 8000));
                // The one unanswered ENQ logs exactly three timeouts before the program is ready
                // again within 8 s.
                Assert.Equal(3, CArchive.Archive.Count(e => e.ArchiveType == CArchiveEntry.EArchiveType.TIMEOUT));
            }
            finally { Stop(oForm); }
        }
    }

    [Fact]
    public void FasInitAndDatagramsAreAnsweredAndReachTheTree()
    {
        using (SerialLine oLine = new SerialLine("FAS"))
        {
            CMainForm oForm = Start();
            try
            {
                // Without ChooseDevice the connect runs the FAS init, a SET of Ping that the stub
                // reports back.
                User.ClickComPort(oForm);
                Assert.True(User.WaitReady(oForm));
                // The two characters after ETX are the frame's BCC as the stub logs it.
                Assert.True(oLine.StubSaw("RX <02>SET,ADMIN,PROTOCOL,Ping=COM-Init<03>5A"));
                Assert.True(User.Logged("REPORT,ADMIN,PROTOCOL,Ping=COM-Init"));
                Assert.Equal("COM-Init", User.Variable(oForm, "ADMIN,PROTOCOL,Ping").Value);

                User.Type(oForm, "REQUEST,DEVICE,Type");
                User.Enter(oForm);
                Assert.True(User.WaitReady(oForm));
                Assert.Equal("EMIS2", User.Variable(oForm, "DEVICE,Type").Value);

                User.Type(oForm, "SET,ADMIN,CLOCK,Date=20261213");
                User.Transmit(oForm);
                Assert.True(User.WaitReady(oForm));
                // As with FTL, the status comes from the SET; the stub only acknowledges.
                Assert.Equal(CTreeItemVariable.EValueStatus.VALUE_BY_SET, User.Variable(oForm, "ADMIN,CLOCK,Date").ValueStatus);
                Assert.Equal("20261213", User.Variable(oForm, "ADMIN,CLOCK,Date").Value);

                // ADMIN holds no variable of its own; DEVICE's Type is not ADMIN's.
                User.Type(oForm, "SET,ADMIN,Type=X");
                User.Enter(oForm);
                Assert.True(User.WaitReady(oForm));
                // A SET of an unknown path under ADMIN must leave DEVICE's Type alone.
                Assert.Equal("EMIS2", User.Variable(oForm, "DEVICE,Type").Value);

                User.Type(oForm, "REQUEST,DEVICE,Nothing");
                User.Enter(oForm);
                Assert.True(User.WaitReady(oForm));
                // The stub holds no such variable and answers NAK; an incoming NAK is logged as
                // "<NAK>>", the program's own as "<<NAK>".
                Assert.True(User.Logged("<NAK>>"));
            }
            finally { Stop(oForm); }
        }
    }

    [Fact]
    public void LeftClickShowsThePathAndDoubleClickReadsTheValue()
    {
        using (new SerialLine("FTL"))
        {
            CMainForm oForm = User.StartConnectedFtl();
            try
            {
                User.MouseDownOnTree(oForm, "FTL,SYSTEM,DateTime", MouseButtons.Left);
                Assert.Equal("FTL,SYSTEM,DateTime", Field<Label>(oForm, "_LabelTreePath").Text);

                // The last argument makes it a double click, which sends an ENQ for the variable.
                User.MouseDownOnTree(oForm, "FTL,FS,CWD", MouseButtons.Left, true);
                Assert.True(User.WaitReady(oForm));
                Assert.True(User.Logged("ENQ,FTL,FS,CWD"));
                Assert.Equal("/", User.Variable(oForm, "FTL,FS,CWD").Value);
                // The tree label joins name and value with " = ".
                Assert.Equal("CWD = /", User.Variable(oForm, "FTL,FS,CWD").NameWithIndexAndValue());
            }
            finally { Stop(oForm); }
        }
    }

    [Fact]
    public void DeleteAllValuesClearsEveryValueAndLogsIt()
    {
        using (new SerialLine("FTL"))
        {
            CMainForm oForm = User.StartConnectedFtl();
            try
            {
                Button oDelete = Field<Button>(oForm, "_Button_DeleteAllValues");
                // The button shows once connected with FTL.
                Assert.True(oDelete.Visible);
                Assert.Equal("SIM-1.0", User.Variable(oForm, "FTL,SYSTEM,FTL_Vers").Value);

                oDelete.PerformClick();

                N_TreeItem.CTreeItemList oList = Field<N_TreeItem.CTreeItemList>(oForm, "_oTreeItemList");
                // Every variable in the tree list is emptied, not only those that held values.
                Assert.All(oList.GenTreeItemList.OfType<CTreeItemVariable>(), v => Assert.Equal(CTreeItemVariable.EValueStatus.VALUE_EMPTY, v.ValueStatus));
                Assert.True(User.Logged("All values cleared"));
            }
            finally { Stop(oForm); }
        }
    }

    /// <summary>
    /// Line the tests send as the device, with its two checksum characters after ETX; the
    /// bad-checksum test changes the last of them.
    /// </summary>
    static readonly byte[] PingReport = System.Text.Encoding.ASCII.GetBytes("\u0002REPORT,ADMIN,PROTOCOL,Ping=Pong\u0003" + "4F");

    /// <summary>
    /// SYN, and WAIT ON / WAIT OFF, hold the answer past the FAS timeout; a CAN from the device
    /// ends the next transaction at once.
    /// </summary>
    [Fact]
    public void FasSynOrWaitFromTheDeviceKeepsItsAnswerAliveAndCanEndsATransaction()
    {
        // No protocol named: the test's threads act as the device.
        using (SerialLine oLine = new SerialLine())
        {
            CMainForm oForm = Start();
            try
            {
                Thread oDevice = new Thread(() =>
                {
                    // Waits for the init frame: ETX plus its two checksum characters.
                    oLine.ReadUntil(0x03, 2);
                    Thread.Sleep(2000);
                    // The answer is held 7 s in all: 2 s, SYN, 1 s, 0x13, 2 s, 0x14, 2 s, then ACK
                    // and the report; no gap is longer than 2 s.
                    oLine.Write(0x16);
                    Thread.Sleep(1000);
                    oLine.Write(0x13);
                    Thread.Sleep(2000);
                    oLine.Write(0x14);
                    Thread.Sleep(2000);
                    oLine.Write(0x06);
                    oLine.Write(PingReport);
                    // Waits for the program's ACK of the report before the thread ends.
                    oLine.ReadUntil(0x06);
                });
                User.ClickComPort(oForm);
                oDevice.Start();

                // Pumps messages until the device thread has finished, at most 10 s.
                Assert.True(Pump(() => !oDevice.IsAlive, 10000));
                Assert.True(User.WaitReady(oForm));
                Assert.Equal("Pong", User.Variable(oForm, "ADMIN,PROTOCOL,Ping").Value);

                oDevice = new Thread(() =>
                {
                    oLine.ReadUntil(0x03, 2);
                    Thread.Sleep(100);
                    // CAN 100 ms after the frame, with no ACK or answer.
                    oLine.Write(0x18);
                });
                oDevice.Start();
                User.Type(oForm, "REQUEST,DEVICE,Type");
                User.Enter(oForm);
                Assert.True(User.WaitReady(oForm, 2500));
                // Ready within 2.5 s and with no timeout entry, so the CAN ended the transaction,
                // not a timer.
                Assert.DoesNotContain(CArchive.Archive, e => e.ArchiveType == CArchiveEntry.EArchiveType.TIMEOUT);
            }
            finally { Stop(oForm); }
        }
    }

    [Fact]
    public void FtlFrameWithAWrongCrcIsLoggedWithItsCharacters()
    {
        using (SerialLine oLine = new SerialLine())
        {
            CMainForm oForm = Start();
            try
            {
                Thread oDevice = new Thread(() =>
                {
                    // An FTL frame ends with ETX and four CRC digits.
                    oLine.ReadUntil(0x03, 4);
                    // The answer carries a Latin-1 degree sign and CRC digits that do not match
                    // its content.
                    oLine.Write(System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes("\u0002eREP,FTL,SYSTEM,FTL_Vers=25°\u00030000"));
                });
                User.ChooseDevice(oForm, EMIS2_FTL);
                User.ClickComPort(oForm);
                oDevice.Start();

                Assert.True(Pump(() => CArchive.Archive.ToArray().Any(e => e.ArchiveType == CArchiveEntry.EArchiveType.ERROR), 3000));
                // The error entry shows ETX as <ETX> and keeps the degree sign.
                Assert.Contains(CArchive.Archive, e => e.ArchiveType == CArchiveEntry.EArchiveType.ERROR && e.ToString().Contains("FTL_Vers=25°<ETX>0000"));
                // Disconnecting stops the wait for the frame asked for again.
                User.ClickComPort(oForm);
            }
            finally { Stop(oForm); }
        }
    }

    /// <summary>
    /// The line sent again after the NAK ends the transaction.
    /// </summary>
    [Fact]
    public void FasLineWithAWrongChecksumIsAnsweredWithAShownNak()
    {
        using (SerialLine oLine = new SerialLine())
        {
            CMainForm oForm = Start();
            try
            {
                System.Collections.Generic.List<byte> oAnswer = null;
                Thread oDevice = new Thread(() =>
                {
                    oLine.ReadUntil(0x03, 2);
                    oLine.Write(0x06);
                    byte[] abyWrong = (byte[])PingReport.Clone();
                    // Changing the last checksum character makes the program reject the line.
                    abyWrong[abyWrong.Length - 1] = (byte)'0';
                    oLine.Write(abyWrong);
                    // Reads up to the program's NAK; the assertion below needs that single byte
                    // and nothing before it.
                    oAnswer = oLine.ReadUntil(0x15);
                    // The same line with its right checksum is accepted and acknowledged.
                    oLine.Write(PingReport);
                    oLine.ReadUntil(0x06);
                });
                User.ClickComPort(oForm);
                oDevice.Start();

                Assert.True(Pump(() => !oDevice.IsAlive, 5000));
                Assert.Equal(new byte[] { 0x15 }, oAnswer.ToArray());
                ListView oView = Field<ListView>(oForm, "_ActivityListView");
                // The program's NAK shows in the list's text column as "<<NAK>".
                Assert.True(Pump(() => oView.Items.Cast<ListViewItem>().Any(i => i.SubItems.Count > 3 && i.SubItems[3].Text == "<<NAK>"), 2000));
                Assert.Contains(CArchive.Archive, e => e.ArchiveType == CArchiveEntry.EArchiveType.OUTPUT_NAK && e.ToString() == "<<NAK>");
                Assert.True(User.WaitReady(oForm));
                Assert.Equal("Pong", User.Variable(oForm, "ADMIN,PROTOCOL,Ping").Value);
            }
            finally { Stop(oForm); }
        }
    }

    [Fact]
    public void ClosingThePortWhileAnAnswerIsAwaitedStopsItsTimeouts()
    {
        using (SerialLine oLine = new SerialLine("FTL"))
        {
            CMainForm oForm = User.StartConnectedFtl();
            try
            {
                oLine.StopStub();
                User.Type(oForm, "ENQ,FTL,SYSTEM,FTL_Vers");
                User.Enter(oForm);
                // Waits until the ENQ is logged and its transaction runs, so the port closes while
                // an answer is awaited.
                Assert.True(Pump(() => User.Logged("ENQ,FTL,SYSTEM,FTL_Vers") && CProtocol.TransactionRunning, 2000));
                User.ClickComPort(oForm);

                // 2.5 s of pumping gives any timer still armed the time to fire.
                Pump(() => false, 2500);
                Assert.True(User.Logged("COM1 interface closed"));
                Assert.DoesNotContain(CArchive.Archive, e => e.ArchiveType == CArchiveEntry.EArchiveType.TIMEOUT);
            }
            finally { Stop(oForm); }
        }
    }
}
