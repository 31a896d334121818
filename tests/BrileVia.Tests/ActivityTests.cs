/*
 * Checks the activity log through the main form: Store and Store at write it to files, Print gives
 * a PDF, Clear view empties it, a batch file runs its datagrams against the FTL stub on a serial
 * line, and the view filter hides one entry type. Most tests need no device, since a send with no
 * open port logs an error entry, which gives them entries to work with. Every test starts a form
 * with Start and ends it with Stop in a finally block, so a failing assertion does not leave the
 * form running into the next test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using N_ActivityFilter;
using N_Archive;
using N_BrileVia;
using Xunit;
using static TestProgram;

public class ActivityTests
{
    /// <summary>
    /// Text of the error entry a send without an open port logs; it is matched in the list, the
    /// stored file and the printed pages.
    /// </summary>
    const string NotInitialized = "Port / protocols NOT initialized";

    /// <summary>
    /// The file the Store menu item writes, read back to check its lines.
    /// </summary>
    static string LogList { get { return Path.Combine(StartFolder, "LogList.txt"); } }

    /// <summary>
    /// Enter on a datagram while no port is open logs one error entry.
    /// </summary>
    static void LogErrors(CMainForm oForm, int iCount)
    {
        User.Type(oForm, "ENQ,FTL,SYSTEM,FTL_Vers");
        for (int i = 0; i < iCount; i++) User.Enter(oForm);
    }

    static string[] ShownTexts(CMainForm oForm)
    {
        ListView oView = Field<ListView>(oForm, "_ActivityListView");
        // The fourth column holds the entry's text; a row with fewer subitems gives an empty
        // string instead of an index error, so the result keeps one item per row.
        return oView.Items.Cast<ListViewItem>().Select(i => i.SubItems.Count > 3 ? i.SubItems[3].Text : "").ToArray();
    }

    static string TempFile(string strExtension)
    {
        // A new GUID in every name keeps test files apart from each other and from earlier runs.
        return Path.Combine(Path.GetTempPath(), "brilevia-" + Guid.NewGuid().ToString("N") + strExtension);
    }

    [Fact]
    public void StoreAndStoreAtWriteTheHeaderAndOneLinePerEntry()
    {
        CMainForm oForm = Start();
        string strStoreAt = TempFile(".txt");
        try
        {
            LogErrors(oForm, 2);
            User.Menu(oForm, "Store");

            // Header line, blank line, then one line per entry: two errors give four lines, each
            // starting with its type tag and ending with its text after a tab.
            string[] astrLines = File.ReadAllLines(LogList);
            Assert.Equal("\t\tBrileVia (" + oForm.Text + ") Protocol data F.A. Galvenex --- Version 1.0.0", astrLines[0]);
            Assert.Equal("", astrLines[1]);
            Assert.Equal(4, astrLines.Length);
            Assert.StartsWith("<Error>\t", astrLines[2]);
            Assert.EndsWith("\t" + NotInitialized, astrLines[3]);

            // The file name is handed to the dialog before the menu item opens it.
            WhenFileDialogOpen(strStoreAt);
            User.Menu(oForm, "Store at...");
            Assert.Equal(File.ReadAllText(LogList), File.ReadAllText(strStoreAt));
        }
        finally
        {
            Stop(oForm);
            // File.Delete raises no error when Store at never wrote the file.
            File.Delete(strStoreAt);
        }
    }

    /// <summary>
    /// Prints the activity list to the default printer (cups-pdf) and gives the PDF's pages as text.
    /// </summary>
    static string[] PrintedPages(CMainForm oForm)
    {
        string strPdfFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
        Directory.CreateDirectory(strPdfFolder);
        // PDFs already in the folder are excluded, so only the file of this print is taken.
        string[] astrBefore = Directory.GetFiles(strPdfFolder);
        User.Menu(oForm, "Print");

        string strPdf = null;
        // Pumps messages for up to 20 s until a new PDF appears, and fails the test if none does.
        Assert.True(Pump(() => (strPdf = Directory.GetFiles(strPdfFolder, "*.pdf").Except(astrBefore).FirstOrDefault()) != null, 20000));
        // One more second of pumping before reading, as the file can appear before it is written
        // in full.
        Pump(() => false, 1000);
        Process oText = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + strPdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
        // pdftotext writes the text to standard output ("-") with a form feed after each page;
        // splitting on it and dropping blank pieces leaves one string per printed page.
        string[] astrPages = oText.StandardOutput.ReadToEnd().Split(new[] { '\f' }, StringSplitOptions.RemoveEmptyEntries).Where(p => p.Trim().Length > 0).ToArray();
        File.Delete(strPdf);
        return astrPages;
    }

    /// <summary>
    /// An empty log prints one page, footed "Page 1 / 1". One entry more than a page holds needs
    /// a second page, and every page is footed with its number and the page count.
    /// </summary>
    [Fact]
    public void PrintGivesAPdfWithHeaderEntriesAndPageFootersOnEveryPage()
    {
        CMainForm oForm = Start();
        try
        {
            // Clearing first empties the log, so the first print has no entries.
            User.Menu(oForm, "Clear view");
            string[] astrPages = PrintedPages(oForm);
            Assert.Single(astrPages);
            Assert.Contains("BrileVia (" + oForm.Text + ") Protocol data", astrPages[0]);
            Assert.Contains("Page 1 / 1", astrPages[0]);

            LogErrors(oForm, 62);
            astrPages = PrintedPages(oForm);
            Assert.True(astrPages.Length >= 2);
            for (int i = 0; i < astrPages.Length; i++)
            {
                Assert.Contains("BrileVia (" + oForm.Text + ") Protocol data", astrPages[i]);
                Assert.Contains("Page " + (i + 1) + " / " + astrPages.Length, astrPages[i]);
            }
            // Each entry prints on one line, so the count over all pages must be 62: none lost or
            // doubled at a page break.
            Assert.Equal(62, astrPages.Sum(p => p.Split('\n').Count(l => l.Contains(NotInitialized))));
        }
        finally { Stop(oForm); }
    }

    [Fact]
    public void ClearViewEmptiesTheListAndTheArchive()
    {
        CMainForm oForm = Start();
        try
        {
            LogErrors(oForm, 2);
            User.Menu(oForm, "Clear view");

            // Both the list and the archive are empty, and a Store afterwards writes only the
            // header and the blank line.
            Assert.Empty(ShownTexts(oForm));
            Assert.Empty(CArchive.Archive);
            User.Menu(oForm, "Store");
            Assert.Equal(2, File.ReadAllLines(LogList).Length);
        }
        finally { Stop(oForm); }
    }

    [Fact]
    public void BatchFileRunsItsDatagramsInOrderAgainstTheStandIn()
    {
        string strJob = TempFile(".job");
        // Lines starting ';' or '!' are not sent, ';;' logs the rest as text, '#' sends an R or V
        // frame and the tab in its value arrives as a space: three datagrams reach the stub.
        File.WriteAllText(strJob, "; ENQ,FTL,SYSTEM,ErrCount\n! ENQ,FTL,SYSTEM,DateTime\n;;Batch begins\nENQ,FTL,SYSTEM,FTL_Vers\n#SET,FTL,FS,CWD=/batch\tjob\nENQ,FTL,FS,CWD\n");
        using (SerialLine oLine = new SerialLine("FTL"))
        {
            CMainForm oForm = User.StartConnectedFtl();
            try
            {
                // Lines the stub logged during the connect's init are skipped below.
                int iSent = oLine.StubLog.Count;

                WhenFileDialogOpen(null);
                User.Menu(oForm, "Load batch file...");
                Assert.True(User.WaitReady(oForm));
                // With no file chosen nothing is sent, so the stub log does not grow.
                Assert.Equal(iSent, oLine.StubLog.Count);

                WhenFileDialogOpen(strJob);
                User.Menu(oForm, "Load batch file...");
                Assert.True(User.WaitReady(oForm));

                Assert.True(User.Logged("Batch file: " + strJob));
                Assert.True(User.Logged(";Batch begins"));
                // Keeps received frames that carry a comma, that is datagrams rather than empty
                // ACK frames, and drops the "RX <02>" prefix so each string starts with the frame
                // type.
                string[] astrReceived = oLine.StubLog.Skip(iSent).Where(l => l.StartsWith("RX <02>") && l.Contains(",")).Select(l => l.Substring(7)).ToArray();
                Assert.Equal(3, astrReceived.Length);
                Assert.Matches("^[EI]ENQ,FTL,SYSTEM,FTL_Vers<03>", astrReceived[0]);
                Assert.Matches("^[RV]SET,FTL,FS,CWD=/batch job<03>", astrReceived[1]);
                Assert.Matches("^[EI]ENQ,FTL,FS,CWD<03>", astrReceived[2]);
                Assert.Equal("/batch job", User.Variable(oForm, "FTL,FS,CWD").Value);
            }
            finally
            {
                Stop(oForm);
                File.Delete(strJob);
            }
        }
    }

    [Fact]
    public void ViewFilterHidesAUntickedTypeInTheListAndInStore()
    {
        string strJob = TempFile(".job");
        File.WriteAllText(strJob, "ENQ,FTL,SYSTEM,FTL_Vers\n");
        CMainForm oForm = Start();
        try
        {
            // Without an open port the batch file logs its name and the error of its one datagram.
            WhenFileDialogOpen(strJob);
            User.Menu(oForm, "Load batch file...");
            string strFileEntry = "Batch file: " + strJob;
            Assert.Contains(strFileEntry, ShownTexts(oForm));

            // Unticking first and ticking again shows the filter hides entries rather than
            // deleting them: the file entry comes back.
            foreach (bool bText in new[] { false, true })
            {
                WhenOpen<CActivityFilter_Dlg>(oDialog =>
                {
                    Field<CheckBox>(oDialog, "__CheckBox_Text").Checked = bText;
                    Field<Button>(oDialog, "__OK_Button").PerformClick();
                });
                User.Menu(oForm, "View filter...");
                User.Menu(oForm, "Store");

                Assert.Equal(bText, ShownTexts(oForm).Contains(strFileEntry));
                // The error entry stays in both passes, so only the Text type is filtered out.
                Assert.Contains(NotInitialized, ShownTexts(oForm));
                // Store follows the same filter as the list.
                Assert.Equal(bText, File.ReadAllText(LogList).Contains(strFileEntry));
            }
        }
        finally
        {
            Stop(oForm);
            File.Delete(strJob);
        }
    }
}
