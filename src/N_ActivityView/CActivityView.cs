/*
 * Shows archive entries as rows of a WinForms ListView that has an icon column followed by date,
 * time and action columns. Callers on any thread use ShowArchiveEntry_Invoke, which runs
 * ShowArchiveEntry on the list view's UI thread. ShowArchiveEntry drops entries the filter
 * rejects, swaps CProtocol.FMCKeyValue for its dummy when the key path appears, and adds a marker.
 * It then passes the text to AddArchiveEntryLine, which picks the icon through GetTypeIconIndex
 * and wraps long text onto continuation rows.
 */
using System;
using System.Windows.Forms;
using N_ActivityFilter;
using N_ArchiveEntry;
using N_MultiCulture;
using N_Protocol;
using EArchiveType = N_ArchiveEntry.CArchiveEntry.EArchiveType;

namespace N_ActivityView {
  public class CActivityView {

    /// <summary>
    /// Each value is cast to int and used as the ImageList index, so these numbers must follow the
    /// image order in the list view's ImageList, or rows show the wrong icons.
    /// </summary>
    enum EAVIconIndex {
      // IDs in the ImageList component
      IMAGE_QUESTION           =  0,
      IMAGE_OPEN               =  1,
      IMAGE_CLOSE              =  2,
      IMAGE_READ               =  3,
      IMAGE_TEXT               =  4,
      IMAGE_READY              =  5,
      IMAGE_TIMEOUT            =  6,
      IMAGE_ERROR              =  7,
      IMAGE_FAILURE            =  8,
      IMAGE_INPUT_YELLOW_EOR   =  9,
      IMAGE_INPUT_YELLOW_ADF   = 10,
      IMAGE_INPUT_YELLOW_ADF_EOR = 11,
      IMAGE_INPUT_YELLOW_ADF_EOT = 12,
      IMAGE_INPUT_YELLOW_EOT   = 13,
      IMAGE_INPUT_YELLOW_ACK   = 14,
      IMAGE_INPUT_YELLOW_SYN   = 15,
      IMAGE_INPUT_YELLOW_CAN   = 16,
      IMAGE_INPUT_YELLOW_TEF   = 17,
      IMAGE_INPUT_YELLOW_NAK   = 18,
      IMAGE_OUTPUT_YELLOW_EOR  = 19,
      IMAGE_OUTPUT_YELLOW_ADF  = 20,
      IMAGE_OUTPUT_YELLOW_ADF_EOR = 21,
      IMAGE_OUTPUT_YELLOW_ADF_EOT = 22,
      IMAGE_OUTPUT_YELLOW_EOT  = 23,
      IMAGE_OUTPUT_YELLOW_ACK  = 24,
      IMAGE_OUTPUT_YELLOW_CAN  = 25,
      IMAGE_OUTPUT_YELLOW_TEF  = 26,
      IMAGE_OUTPUT_YELLOW_NAK  = 27,
      IMAGE_INPUT_GREEN        = 28,
      IMAGE_OUTPUT_GREEN       = 29,
      IMAGE_INPUT_ERROR        = 30,
    }

    /// <summary>
    /// The _P and _S variants share one icon. ENQUIRY, REQUEST, SET and CLEAR reuse the output EOT
    /// icon, and REPORT reuses the input EOT icon. unknown, OTHER and any type not listed fall
    /// through to IMAGE_QUESTION.
    /// </summary>
    private EAVIconIndex GetTypeIconIndex(EArchiveType eArchiveEntryType)
    {
      switch (eArchiveEntryType)
      {
        case EArchiveType.COMPORT_OPEN_SUCCESS : return EAVIconIndex.IMAGE_OPEN;
        case EArchiveType.COMPORT_CLOSE        : return EAVIconIndex.IMAGE_CLOSE;
        case EArchiveType.COMPORT_OPEN_ERROR   : return EAVIconIndex.IMAGE_FAILURE;
        case EArchiveType.FILE_READ            : return EAVIconIndex.IMAGE_READ;
        case EArchiveType.TEXT                 : return EAVIconIndex.IMAGE_TEXT;
        case EArchiveType.TIMEOUT              : return EAVIconIndex.IMAGE_TIMEOUT;
        case EArchiveType.QUESTION             : return EAVIconIndex.IMAGE_QUESTION;
        case EArchiveType.ERROR                : return EAVIconIndex.IMAGE_INPUT_ERROR;
        case EArchiveType.TRANSACTION_READY    : return EAVIconIndex.IMAGE_READY;

        case EArchiveType.INPUT_EOR_P          :
        case EArchiveType.INPUT_EOR_S          : return EAVIconIndex.IMAGE_INPUT_YELLOW_EOR;
        case EArchiveType.INPUT_ADF_P          : 
        case EArchiveType.INPUT_ADF_S          : return EAVIconIndex.IMAGE_INPUT_YELLOW_ADF;
        case EArchiveType.INPUT_ADF_SUMM_EOR   : return EAVIconIndex.IMAGE_INPUT_YELLOW_ADF_EOR;
        case EArchiveType.INPUT_ADF_SUMM_EOT   : return EAVIconIndex.IMAGE_INPUT_YELLOW_ADF_EOT;
        case EArchiveType.INPUT_EOT            :
        case EArchiveType.INPUT_EOT_P          :
        case EArchiveType.INPUT_EOT_S          : return EAVIconIndex.IMAGE_INPUT_YELLOW_EOT;
        case EArchiveType.INPUT_ACK            : return EAVIconIndex.IMAGE_INPUT_YELLOW_ACK;
        case EArchiveType.INPUT_SYN            : return EAVIconIndex.IMAGE_INPUT_YELLOW_SYN;
        case EArchiveType.INPUT_CAN            : return EAVIconIndex.IMAGE_INPUT_YELLOW_CAN;
        case EArchiveType.INPUT_TEF            : return EAVIconIndex.IMAGE_INPUT_YELLOW_TEF;
        case EArchiveType.INPUT_NAK            : return EAVIconIndex.IMAGE_INPUT_YELLOW_NAK;

        case EArchiveType.OUTPUT_EOR_P         :
        case EArchiveType.OUTPUT_EOR_S         : return EAVIconIndex.IMAGE_OUTPUT_YELLOW_EOR;
        case EArchiveType.OUTPUT_ADF_P         : 
        case EArchiveType.OUTPUT_ADF_S         : return EAVIconIndex.IMAGE_OUTPUT_YELLOW_ADF;
        case EArchiveType.OUTPUT_ADF_SUMM_EOR  : return EAVIconIndex.IMAGE_OUTPUT_YELLOW_ADF_EOR;
        case EArchiveType.OUTPUT_ADF_SUMM_EOT  : return EAVIconIndex.IMAGE_OUTPUT_YELLOW_ADF_EOT;
        case EArchiveType.OUTPUT_EOT           :
        case EArchiveType.OUTPUT_EOT_P         :
        case EArchiveType.OUTPUT_EOT_S         : return EAVIconIndex.IMAGE_OUTPUT_YELLOW_EOT;
        case EArchiveType.OUTPUT_ACK           : return EAVIconIndex.IMAGE_OUTPUT_YELLOW_ACK;
        case EArchiveType.OUTPUT_CAN           : return EAVIconIndex.IMAGE_OUTPUT_YELLOW_CAN;
        case EArchiveType.OUTPUT_TEF           : return EAVIconIndex.IMAGE_OUTPUT_YELLOW_TEF;
        case EArchiveType.OUTPUT_NAK           : return EAVIconIndex.IMAGE_OUTPUT_YELLOW_NAK;

        case EArchiveType.ENQUIRY              :
        case EArchiveType.REQUEST              :
        case EArchiveType.SET                  :
        case EArchiveType.CLEAR                : return EAVIconIndex.IMAGE_OUTPUT_YELLOW_EOT;
        case EArchiveType.REPORT               : return EAVIconIndex.IMAGE_INPUT_YELLOW_EOT;

        case EArchiveType.unknown              :
        case EArchiveType.OTHER                :
        default                                : break;
      }

      return EAVIconIndex.IMAGE_QUESTION;
    }

    private ListView _oActivityView = null;

    /// <summary>
    /// Headers are set at once, so the list view must already have at least four columns, or the
    /// Columns indexer throws.
    /// </summary>
    public CActivityView(ListView oListView)
    {
      _oActivityView = oListView;
      MakeThisViewTopical();
    }

    public void Clear()
    {
      _oActivityView.Items.Clear();
    }

    /// <summary>
    /// Off the UI thread, Control.Invoke runs ShowArchiveEntry on the list view's thread and blocks
    /// until it returns; on the UI thread it is called directly.
    /// </summary>
    public void ShowArchiveEntry_Invoke(CArchiveEntry oArchiveEntry)
    {
      if (_oActivityView.InvokeRequired) {
        _oActivityView.Invoke(new CArchiveEntry.ArchiveEntry_Delegate(ShowArchiveEntry), new object[] { oArchiveEntry });
      }
      else {
        ShowArchiveEntry(oArchiveEntry);
      }
    }

    private void ShowArchiveEntry(CArchiveEntry oArchiveEntry)
    {
      if (CActivityFilter.FilterAccepts(oArchiveEntry.ArchiveType)) {

        // suppress FMC code key path
        string strPrint;
        // The search ignores case because it upper-cases the text and compares it with an already
        // upper-cased key path. The Replace below is case-sensitive, so only exact-case
        // occurrences of FMCKeyValue are swapped.
        int iIdx = oArchiveEntry.ToString().ToUpper().IndexOf(CProtocol.FMCKeyPathToUpper);

        if (iIdx >= 0) {
          strPrint = oArchiveEntry.ToString().Replace(CProtocol.FMCKeyValue, CProtocol.FMCKeyValueDummy);
        }
        else {
          strPrint = oArchiveEntry.ToString();
        }

        // add markers to output
        if      (oArchiveEntry.ArchiveTypeIsPrimary  ) strPrint = '.' + strPrint;
        else if (oArchiveEntry.ArchiveTypeIsSecondary) strPrint = ':' + strPrint;

        // The '.' or ':' marker added above is part of the text being wrapped, so it counts toward
        // the first 80-character chunk.
        AddArchiveEntryLine(GetTypeIconIndex(oArchiveEntry.ArchiveType), oArchiveEntry.DateTime, strPrint);
      }
    }

    /// <summary>
    /// Adds a main row (icon, date, time, first chunk) and one continuation row for each further
    /// chunk. Example: 170 characters give chunks of 80, 80 and 10, so the main row plus two
    /// continuation rows. Empty text skips the loop, and the row gets no action sub-item.
    /// </summary>
    private void AddArchiveEntryLine(EAVIconIndex eIconIdx, System.DateTime oDateTime, string strLineText)
    {
      ListViewItem oItem  = _oActivityView.Items.Add("", (int) eIconIdx);

      String strDate = string.Format("{0:d}", oDateTime);
      oItem.SubItems.Add(strDate);

      // Long-time format plus milliseconds padded to three digits, so 7 ms shows as -007 after the
      // time.
      String strTime = string.Format("{0:T}", oDateTime) + "-" + oDateTime.Millisecond.ToString("D3");
      oItem.SubItems.Add(strTime);

      string strNewLine;
      int    iStartIdx    = 0;
      int    iRestLength  = strLineText.Length;
      bool   bFirstLine   = true;
      int    iChunkLength;
      while (iRestLength > 0) {
        iChunkLength = iRestLength;
        // Each chunk is capped at 80 characters; the last chunk takes whatever is left.
        if (iChunkLength > 80) iChunkLength = 80;
        strNewLine = strLineText.Substring(iStartIdx, iChunkLength);

        if (bFirstLine) {
          oItem.SubItems.Add(strNewLine);
          bFirstLine = false;
        }
        else { 
          ContinueLine(strNewLine);
        }
        iStartIdx   += iChunkLength;
        iRestLength -= iChunkLength;
      }
      oItem.EnsureVisible();
    }

    /// <summary>
    /// Empty text in the first column and empty date and time, with the chunk in the action column,
    /// so the row reads as the rest of the row above.
    /// </summary>
    private void ContinueLine(string strLineText)
    {
      ListViewItem oItem = _oActivityView.Items.Add("");
      oItem.SubItems.Add("");
      oItem.SubItems.Add("");
      oItem.SubItems.Add(strLineText);
      oItem.EnsureVisible();
    }

    /// <summary>
    /// Column 0, the icon column, keeps its header. Calling this again re-reads the header strings
    /// from CMultiCulture.
    /// </summary>
    public void MakeThisViewTopical()
    {
      _oActivityView.Columns[1].Text = CMultiCulture.GetResourceString("_Date");
      _oActivityView.Columns[2].Text = CMultiCulture.GetResourceString("_Time");
      _oActivityView.Columns[3].Text = CMultiCulture.GetResourceString("_Action");
    }
  }
}
