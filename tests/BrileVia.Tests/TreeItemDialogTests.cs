/*
 * Exercises the tree item details dialog on an FTL connection over a SerialLine. Each step
 * right-clicks a node and answers the dialog from WhenOpen's timer. It then waits with WaitReady
 * until any transaction the dialog started is over. The steps cover Info and Read, Write, copying
 * the system time, Clear, and dialogs closed without an action.
 */
using System;
using System.Windows.Forms;
using N_BrileVia;
using N_TreeItemContext;
using Xunit;
using static TestProgram;

public class TreeItemDialogTests
{
    /// <summary>
    /// Right-clicks the tree item and answers its details dialog.
    /// </summary>
    static void Details(CMainForm oForm, string strPath, Action<CTreeItemContext_Dlg> oAnswer)
    {
        // The answer must be set up before the right-click, because the dialog opens modally
        // within the mouse handler.
        WhenOpen<CTreeItemContext_Dlg>(oAnswer);
        User.MouseDownOnTree(oForm, strPath, MouseButtons.Right);
        Assert.True(User.WaitReady(oForm));
    }

    static void Click(CTreeItemContext_Dlg oDialog, string strButton)
    {
        Field<Button>(oDialog, strButton).PerformClick();
    }

    [Fact]
    public void DetailsDialogReadsWritesClearsAndCancels()
    {
        using (SerialLine oLine = new SerialLine("FTL"))
        {
            CMainForm oForm = User.StartConnectedFtl();
            try
            {

                string strAccess = null;
                Details(oForm, "FTL,FS,CWD", d =>
                {
                    Click(d, "_Button_Info");
                    strAccess = Field<Label>(d, "_Label_Access").Text;
                    // Info fills the access label before Read sends the ENQ.
                    Click(d, "_Button_Read");
                });
                Assert.Equal("READ_WRITE", strAccess);
                Assert.True(User.Logged("ENQ,FTL,FS,CWD"));
                Assert.Equal("/", User.Variable(oForm, "FTL,FS,CWD").Value);

                Details(oForm, "FTL,FS,CWD", d =>
                {
                    Field<TextBox>(d, "_TextBox_Write_1").Text = "/dialog";
                    Click(d, "_Button_Write");
                });
                Assert.True(User.Logged("SET,FTL,FS,CWD=/dialog"));
                // After the write, the variable shows the new value in the "name =:value" form.
                Assert.Equal("CWD =:/dialog", User.Variable(oForm, "FTL,FS,CWD").NameWithIndexAndValue());

                string strCopied = null;
                Details(oForm, "FTL,SYSTEM,DateTime", d =>
                {
                    Click(d, "_Button_GetSystem_FTL_DateTime");
                    strCopied = Field<TextBox>(d, "_TextBox_DateTime_FTL").Text;
                    Click(d, "_Button_Write");
                });
                // The copied time is 14 digits beginning with 20, and Write stores exactly that
                // text.
                Assert.Matches("^20[0-9]{12}$", strCopied);
                Assert.Equal(strCopied, User.Variable(oForm, "FTL,SYSTEM,DateTime").Value);

                Details(oForm, "FTL,SYSTEM,ErrCount", d => Click(d, "_Button_Clear"));
                // Clear sends a CLR datagram for the error count, and the line's stub confirms
                // receiving it.
                Assert.True(oLine.StubGot("EI", "CLR,FTL,SYSTEM,ErrCount<03>"));

                int iEntries = N_Archive.CArchive.Archive.Count;
                // Closing a dialog without pressing a button must add no archive entries; the
                // count is checked below.
                Details(oForm, "FTL,PRN,Tx_Text", d => d.Close());
                string strPath = null;
                bool bRead = true;
                Details(oForm, "FTL,SYSTEM", d =>
                {
                    strPath = Field<Label>(d, "_Label_TreeNodePath").Text;
                    // For a path node such as FTL,SYSTEM the dialog shows the path and hides Read.
                    bRead = Field<Button>(d, "_Button_Read").Visible;
                    d.Close();
                });
                Assert.Equal("FTL,SYSTEM", strPath);
                Assert.False(bRead);
                Assert.Equal(iEntries, N_Archive.CArchive.Archive.Count);
            }
            finally { Stop(oForm); }
        }
    }
}
