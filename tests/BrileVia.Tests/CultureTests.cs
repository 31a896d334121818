/*
 * Changes the form's culture through the flag panel's dialog, reaching private controls and
 * handlers by reflection, and checks the new labels, the caption, the log entry and the culture
 * kept in the config file, which a second start reads back. A culture without resources leaves
 * everything in English, and the dialog's list holds each culture only once.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using N_Archive;
using N_BrileVia;
using N_MultiCutureForm;
using N_MultipleCulturePanel;
using N_MultipleCultureSelect;
using Xunit;
using static TestProgram;

public class CultureTests
{
    /// <summary>
    /// Clicks the flag panel and picks the culture in the list of the dialog that opens.
    /// </summary>
    static void ChooseCulture(CMainForm oForm, string strCulture)
    {
        // Armed before the panel click, since the click opens the dialog and this callback does
        // the picking.
        WhenOpen<CMultiCultureForm>(oDialog =>
        {
            MultipleCultureSelect oSelect = Field<MultipleCultureSelect>(oDialog, "_MCultureSelect");
            ListView oList = Field<ListView>(oSelect, "_ListView");
            // Each row's tag carries its culture name.
            ListViewItem oItem = oList.Items.Cast<ListViewItem>().First(i => ((CImageData)i.Tag).Language == strCulture);
            // A left mouse down inside the row's bounds, sent to the private handler, selects the
            // row as a user's click would.
            Call(oSelect, "_ListView_MouseDown", oList, new MouseEventArgs(MouseButtons.Left, 1, oItem.Bounds.X + 40, oItem.Bounds.Y + 2, 0));
            Field<Button>(oSelect, "_OK_Button").PerformClick();
        });
        MultipleCulturePanel oPanel = Field<MultipleCulturePanel>(oForm, "_FlagPanel");
        Call(oPanel, "MultipleCulturePanel_Click", oPanel, EventArgs.Empty);
    }

    [Fact]
    public void ChoosingGermanRelabelsLogsAndIsStoredForTheNextStart()
    {
        CMainForm oForm = Start();
        try
        {
            // The culture of a fresh start.
            Assert.Equal("en-GB", Field<MultipleCulturePanel>(oForm, "_FlagPanel").CultureName);

            ChooseCulture(oForm, "de-DE");

            Assert.Equal("Senden", Field<Button>(oForm, "_SendButton").Text);
            Assert.Equal("Gerätetyp", Field<GroupBox>(oForm, "_Group_DeviceType").Text);
            Assert.Contains("[de-DE]", oForm.Text);
            Assert.Contains(CArchive.Archive, e => e.ToString() == "Neue aktuelle Sprache: de-DE");
            // The choice is written to the config file, which Start(false) must read for German to
            // show without being chosen again.
            Assert.Contains("CultureName=\"de-DE\"", File.ReadAllText(ConfigFile));
        }
        finally { Stop(oForm); }

        oForm = Start(false);
        try
        {
            Assert.Equal("Senden", Field<Button>(oForm, "_SendButton").Text);
            ChooseCulture(oForm, "en-GB");
            Assert.Equal("Transmit", Field<Button>(oForm, "_SendButton").Text);
        }
        finally { Stop(oForm); }
    }

    [Fact]
    public void CultureListShownAgainHoldsEachCultureOnce()
    {
        CMainForm oForm = Start();
        try
        {
            int[] aiRows = null;
            WhenOpen<CMultiCultureForm>(oDialog =>
            {
                MultipleCultureSelect oSelect = Field<MultipleCultureSelect>(oDialog, "_MCultureSelect");
                ListView oList = Field<ListView>(oSelect, "_ListView");
                int iRows = oList.Items.Count;
                // Filling the list a second time must not add its rows again.
                oSelect.ShowList();
                aiRows = new[] { iRows, oList.Items.Count };
                // Cancel closes the dialog and leaves the culture as it is.
                Field<Button>(oSelect, "_Cancel_Button").PerformClick();
            });
            MultipleCulturePanel oPanel = Field<MultipleCulturePanel>(oForm, "_FlagPanel");
            Call(oPanel, "MultipleCulturePanel_Click", oPanel, EventArgs.Empty);

            Assert.True(aiRows[0] > 0);
            Assert.Equal(aiRows[0], aiRows[1]);
        }
        finally { Stop(oForm); }
    }

    [Fact]
    public void CultureWithoutResourcesLeavesTheLanguage()
    {
        CMainForm oForm = Start();
        try
        {
            ChooseCulture(oForm, "tr-TR");

            // Labels, caption and stored culture all stay en-GB.
            Assert.Equal("Transmit", Field<Button>(oForm, "_SendButton").Text);
            Assert.Contains("[en-GB]", oForm.Text);
            Assert.Contains("CultureName=\"en-GB\"", File.ReadAllText(ConfigFile));
        }
        finally { Stop(oForm); }
    }
}
