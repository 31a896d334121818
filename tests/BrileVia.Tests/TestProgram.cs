using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using N_ActivityFilter;
using N_Archive;
using N_BrileVia;
using N_Protocol;
using N_Protocol_FTL;
using N_Thread_EDL;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as Program.Main does. Its trees and its config file lie in the folder that
/// the runtime names as the program's start folder (under a test host, the host's folder), so the
/// shipped trees are copied there and each start begins without a config file, as a first start.
/// </summary>
static class TestProgram
{
    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    public static string StartFolder { get { return Application.StartupPath; } }

    public static string ConfigFile { get { return Path.ChangeExtension(Application.ExecutablePath, ".Config.xml"); } }

    public static void PrepareStartFolder()
    {
        foreach (string strFile in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "EMISTree*"))
            File.Copy(strFile, Path.Combine(StartFolder, Path.GetFileName(strFile)), true);
        File.Delete(ConfigFile);
    }

    /// <summary>
    /// A new process starts with the program's static state empty; the earlier form's handlers
    /// and entries are dropped so each test runs as a fresh start.
    /// </summary>
    public static CMainForm Start(bool bPrepare = true)
    {
        if (bPrepare) PrepareStartFolder();
        typeof(CExecuteDatagramList).GetField("ComboBoxTextEvent", Members).SetValue(null, null);
        typeof(CProtocol_FTL).GetField("OnNewCommandHandler", Members).SetValue(null, null);
        typeof(CProtocol_FTL).GetField("OnNewResultHandler", Members).SetValue(null, null);
        if (CArchive.Archive != null) CArchive.Archive.Clear();
        CActivityFilter.ArchiveEntryFilter = CActivityFilter.EArchiveEntryFilter.TEXT | CActivityFilter.EArchiveEntryFilter.QUESTION
                                           | CActivityFilter.EArchiveEntryFilter.ACKs | CActivityFilter.EArchiveEntryFilter.ADFs;
        CProtocol.TransactionRunning = false;
        CProtocol.FrameSuccessionRunning = false;
        CMainForm._bTcpIpActive = false;

        CMainForm oForm = new CMainForm();
        oForm.Show();
        ComboBox oLine = Field<ComboBox>(oForm, "_DatagramLine_ComboBox");
        Pump(() => CExecuteDatagramList._ThCopyOfDatagramLineComboBox == oLine, 5000);
        return oForm;
    }

    public static void Stop(CMainForm oForm)
    {
        Field<N_ComPort.CComPort>(oForm, "_oComPort").Close();
        oForm.Dispose();
        Application.DoEvents();
    }

    /// <summary>
    /// Runs the message loop until the condition holds; false when the time ran out.
    /// </summary>
    public static bool Pump(Func<bool> bCondition, int iTimeoutMs)
    {
        DateTime oEnd = DateTime.Now.AddMilliseconds(iTimeoutMs);
        while (!bCondition())
        {
            if (DateTime.Now > oEnd) return false;
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return true;
    }

    public static T Field<T>(object oObject, string strName)
    {
        Type oType = oObject.GetType();
        while (oType.GetField(strName, Members) == null) oType = oType.BaseType;
        return (T)oType.GetField(strName, Members).GetValue(oObject);
    }

    public static object Call(object oObject, string strMethod, params object[] aoArgs)
    {
        MethodInfo oMethod = oObject.GetType().GetMethods(Members)
            .First(m => m.Name == strMethod && m.GetParameters().Length == aoArgs.Length);
        return oMethod.Invoke(oObject, aoArgs);
    }

    /// <summary>
    /// Answers the next dialog of type T while a modal loop runs: a timer of the message loop
    /// waits for it to open and hands it to the action.
    /// </summary>
    public static void WhenOpen<T>(Action<T> oAnswer) where T : Form
    {
        WhenOpen(f => f is T, f => oAnswer((T)f));
    }

    public static void WhenOpen(Func<Form, bool> bIsDialog, Action<Form> oAnswer)
    {
        System.Windows.Forms.Timer oTimer = new System.Windows.Forms.Timer();
        oTimer.Interval = 50;
        oTimer.Tick += (s, e) =>
        {
            Form oDialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && bIsDialog(f));
            if (oDialog == null) return;
            oTimer.Stop();
            oTimer.Dispose();
            oAnswer(oDialog);
        };
        oTimer.Start();
    }

    /// <summary>
    /// Answers the next file dialog: types the file name and confirms, or cancels for null.
    /// </summary>
    public static void WhenFileDialogOpen(string strFile)
    {
        WhenOpen(f => f.GetType().Name == "DialogForm", oForm =>
        {
            object oDialog = Field<object>(oForm, "owner");
            if (strFile == null) Field<Button>(oDialog, "cancelButton").PerformClick();
            else
            {
                Field<ComboBox>(oDialog, "fileNameComboBox").Text = strFile;
                Field<Button>(oDialog, "openSaveButton").PerformClick();
            }
        });
    }

    /// <summary>
    /// Waits for the program's next message box, returns its text and closes it.
    /// </summary>
    public static Func<string> CatchMessageBox()
    {
        string strText = null;
        System.Windows.Forms.Timer oTimer = new System.Windows.Forms.Timer();
        oTimer.Interval = 50;
        oTimer.Tick += (s, e) =>
        {
            Form oBox = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
            if (oBox == null) return;
            oTimer.Stop();
            oTimer.Dispose();
            strText = (string)oBox.GetType().GetField("msgbox_text", Members).GetValue(oBox);
            oBox.Close();
        };
        oTimer.Start();
        return () => strText;
    }
}

/// <summary>
/// What a user does on the main form, through the form's own controls and handlers.
/// </summary>
static class User
{
    /// <summary>
    /// Starts the program, chooses EMIS2-FTL and connects COM1; the init datagram is answered.
    /// </summary>
    public static CMainForm StartConnectedFtl()
    {
        CMainForm oForm = TestProgram.Start();
        ChooseDevice(oForm, 1);
        ClickComPort(oForm);
        if (!WaitReady(oForm)) throw new TimeoutException("COM1 init");
        return oForm;
    }

    public static void ChooseDevice(CMainForm oForm, int iDeviceType)
    {
        TestProgram.Field<ComboBox>(oForm, "_DeviceType").SelectedIndex = iDeviceType;
    }

    /// <summary>
    /// Clicks the COM port control's button: connect, or disconnect when connected.
    /// </summary>
    public static void ClickComPort(CMainForm oForm)
    {
        N_ComPortSelect.ComPortSelect oSelect = TestProgram.Field<N_ComPortSelect.ComPortSelect>(oForm, "_ComPortSelect");
        TestProgram.Field<Button>(oSelect, "_ComPortConnectButton").PerformClick();
    }

    public static void Type(CMainForm oForm, string strDatagram)
    {
        TestProgram.Field<ComboBox>(oForm, "_DatagramLine_ComboBox").Text = strDatagram;
    }

    public static void Enter(CMainForm oForm)
    {
        ComboBox oLine = TestProgram.Field<ComboBox>(oForm, "_DatagramLine_ComboBox");
        TestProgram.Call(oForm, "ComboBoxLine_KeyDown", oLine, new KeyEventArgs(Keys.Enter));
    }

    public static void Transmit(CMainForm oForm)
    {
        TestProgram.Field<Button>(oForm, "_SendButton").PerformClick();
    }

    /// <summary>
    /// Waits until the transaction is over and Send is enabled again.
    /// </summary>
    public static bool WaitReady(CMainForm oForm, int iTimeoutMs = 5000)
    {
        Button oSend = TestProgram.Field<Button>(oForm, "_SendButton");
        return TestProgram.Pump(() =>
        {
            Thread oThread = TestProgram.Field<Thread>(oForm, "_oSendThread");
            return oSend.Enabled && !CProtocol.TransactionRunning && (oThread == null || !oThread.IsAlive);
        }, iTimeoutMs);
    }

    /// <summary>
    /// Clicks the entry of the activity list's context menu that carries the label.
    /// </summary>
    public static void Menu(CMainForm oForm, string strLabel)
    {
        ContextMenuStrip oMenu = TestProgram.Field<ContextMenuStrip>(oForm, "_ActivityListViewContext");
        oMenu.Items.Cast<ToolStripItem>().First(i => i.Text == strLabel).PerformClick();
    }

    public static bool Logged(string strText)
    {
        return CArchive.Archive.ToArray().Any(e => e.ToString() == strText);
    }

    public static N_TreeItem.CTreeItemVariable Variable(CMainForm oForm, string strPath)
    {
        N_TreeItem.CTreeItemList oList = TestProgram.Field<N_TreeItem.CTreeItemList>(oForm, "_oTreeItemList");
        return oList.GenTreeItemList.OfType<N_TreeItem.CTreeItemVariable>().First(v => v.Path == strPath);
    }

    /// <summary>
    /// Mouse button pressed on the tree node of the path (a right click opens the details).
    /// </summary>
    public static void MouseDownOnTree(CMainForm oForm, string strPath, MouseButtons eButton, bool bDouble = false)
    {
        TreeView oTree = TestProgram.Field<TreeView>(oForm, "_BrileViaTree");
        oTree.ExpandAll();
        TreeNode oNode = Find(oTree.Nodes, strPath);
        oTree.TopNode = oNode;
        Application.DoEvents();
        MouseEventArgs oArgs = new MouseEventArgs(eButton, bDouble ? 2 : 1, oNode.Bounds.X + 4, oNode.Bounds.Y + 4, 0);
        TestProgram.Call(oForm, bDouble ? "ItemTree_MouseDoubleClick" : "ItemTree_MouseDown", oTree, oArgs);
    }

    static TreeNode Find(TreeNodeCollection oNodes, string strPath)
    {
        foreach (TreeNode oNode in oNodes)
        {
            string strNodePath = oNode.FullPath.Split(' ')[0];
            if (strNodePath == strPath || strNodePath.EndsWith("," + strPath)) return oNode;
            TreeNode oFound = Find(oNode.Nodes, strPath);
            if (oFound != null) return oFound;
        }
        return null;
    }
}
