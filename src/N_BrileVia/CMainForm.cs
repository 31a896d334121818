/*
 * Main window of a desktop tool that exchanges text datagrams with a device, over a COM port with
 * the FAS or FTL protocol objects or over TCP with FTL, and logs sent and received frames in a
 * list. Commands from the combo box, the item tree or a batch file are queued in one datagram
 * list, and a background send thread works through that list. Received frames and timeouts come
 * back through protocol events. They are logged to the archive and view, answered with ACK, NAK or
 * TEF frames, and written into tree values through Invoke helpers. Static flags on the protocol
 * class link the threads: a transaction ends and the send buttons come back when the frame
 * succession is ready and nothing is queued, or after a final timeout. The log can be stored as
 * Latin-1 text or printed, and texts are reloaded from culture resources when the language
 * changes. Defining DEBUG keeps the Debug.Write trace calls compiled in.
 */
#define DEBUG

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using System.Threading;

using N_Archive;
using N_ActivityFilter;
using N_ActivityView;
using N_ArchiveEntry;
using N_Beep;
using N_BatchJob;
using N_ComPort;
using N_ComPortSelect;
using N_Datagram;
using N_DatagramList;
using N_FTL;
using N_Frame;
using N_Generics;
using N_MultiCulture;
using N_MultipleCulturePanel;
using N_MultiCutureForm;
using N_Protocol;
using N_Protocol_FAS;
using N_Protocol_FTL;
using N_Thread_EDL;
using N_Timeout;
using N_TreeItem;
using N_TreeItemAttribute;
using N_TreeItemContext;
using N_TreeView;
using N_XMLValidation;
using N_Config_XML;
using N_MessageBox;


namespace N_BrileVia
{
	
	/// <summary>
	/// Form that wires the controls to the protocol objects and the send thread. Its fields are
	/// shared between UI handlers and protocol events that may arrive off the UI thread, which is
	/// why tree and combo box updates go through Invoke helpers.
	/// </summary>
	public class CMainForm : Form
	{
		/// <summary>
		/// Both are created together on a successful COM open and set back to null by
		/// CloseProtocol; the FTL one can also be created by the TCP button. Public and static, so
		/// they are reachable without a form instance.
		/// </summary>
		public static   CProtocol_FAS     _oProtocol_FAS     = null;
		public static   CProtocol_FTL     _oProtocol_FTL     = null;
		
		/// <summary>
		/// Replaced by a new batch job on each batch-file load; it works on the shared datagram
		/// list.
		/// </summary>
		private         N_BatchJob.CBatchJob              _oBatchJob = null;
		
		/// <summary>
		/// Log list wrapper created in MainForm_Load; this form shows its archive entries through
		/// its ShowArchiveEntry_Invoke.
		/// </summary>
		public static   CActivityView _oActivityView = null;
		
		/// <summary>
		/// True while a TCP connection is up. Then the send button, the Enter key and a tree
		/// double-click write FTL bytes straight to the connection instead of queuing datagrams for
		/// the send thread.
		/// </summary>
		public static  bool  _bTcpIpActive = false;
		/// <summary>
		/// Only read when the context menu texts are set, where it picks the ON or OFF label of the
		/// toggle item.
		/// </summary>
		private        bool  _bReportCounterON = false;
		
		
        private int _iDocumentLineIndex = 0;     // the index of the row to print
        /// <summary>
        /// Pages printed so far in the current job; reset by Print_Click and raised by PrintPage
        /// for the "n / m" footer.
        /// </summary>
        private int _iPageCounter       = 0;

        // Print Content Positioning
        private float[] _afColumnXPos   = {10F, 150F, 330F };
        

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Load problems such as an unknown protocol type or a tree file failing its schema are
		/// recorded here, and MainForm_Shown reports them in a message box.
		/// </summary>
		private bool                    _bMainFormLoadError  = false;
		private string                  _strMainFormLoadError = string.Empty;
		
		private CMultiCulture _oMultiCulture   = null;
		private CDatagramList  _oDatagramList = null;
		private CTreeView      _oTreeView     = null;
		private CComPort       _oComPort      = null;
		
		/// <summary>
		/// Counts FTL AT timeouts within one send run; see ProtocolTimeout.
		/// </summary>
		private int            _iTimeoutCounter_FTL            = 0;
		
		/// <summary>
		/// Set after a COM open builds both protocol objects; ExecuteDatagramList refuses to start
		/// a send thread while it is false.
		/// </summary>
		private bool           _bProtocolsInitialized    = false;

		/// <summary>
		/// Item detail dialog opened by a right click on the tree; every right click after the
		/// first replaces it with a new instance.
		/// </summary>
		private   CTreeItemContext_Dlg _oShowItemDetails_Dlg = null;
		
		/// <summary>
		/// Print_Click fills this field and the next one, and PrintPage reads them page after page
		/// together with _iDocumentLineIndex.
		/// </summary>
		private string _strHeaderLine;
		private string[] _astrDocumentLines;
		
		private System.Windows.Forms.Button _SendButton;
		private System.Windows.Forms.ComboBox _DatagramLine_ComboBox;
		private System.Windows.Forms.SplitContainer _SplitContainer;
		private System.Windows.Forms.TreeView _BrileViaTree;
		private System.Windows.Forms.ColumnHeader Column_Icon;
		private System.Windows.Forms.ColumnHeader Column_Date;
		private System.Windows.Forms.ColumnHeader Column_Time;
		private System.Windows.Forms.ColumnHeader Column_Text;
		private System.Windows.Forms.Label _ProtocolLabel;
		private System.Windows.Forms.ImageList TreeIcons;
		private System.Windows.Forms.ImageList _ListViewIcons;
		private System.Windows.Forms.ContextMenuStrip _ActivityListViewContext;
		private System.Windows.Forms.ToolStripMenuItem _Store;
		private System.Windows.Forms.ToolStripMenuItem __StoreAt;
		private System.Windows.Forms.ToolStripMenuItem __Print;
		private System.Windows.Forms.ToolStripMenuItem __LoadBatchJob;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripMenuItem __ClearTelegrams;
		private System.Windows.Forms.ToolStripMenuItem __TelegramFilter;
		private System.Windows.Forms.ToolStripMenuItem __ToggleReportCounter;
		private System.Windows.Forms.ToolStripMenuItem __SpecialACKs;
		private System.Windows.Forms.ToolStripMenuItem __ClearReportCounter;
		private System.Windows.Forms.Label _ReportCounterLabel;
		private System.Windows.Forms.TextBox _ReportCounter;
        private MultipleCulturePanel _FlagPanel;
		private System.Windows.Forms.ImageList _FlagsIcons;
		private System.Windows.Forms.Label _ItemCounter;
		private System.Windows.Forms.Label _LabelTreePath;
		private N_ComPortSelect.ComPortSelect _ComPortSelect;
		private System.Windows.Forms.ListView _ActivityListView;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.Button _Test_Button_1;
		private System.Windows.Forms.Button _Test_Button_2;
		private System.Windows.Forms.Button _Button_DeleteAllValues;
		private System.Windows.Forms.ComboBox _DeviceType;
		private System.Windows.Forms.GroupBox _Group_DeviceType;
		private System.Windows.Forms.GroupBox _Group_TCPIP;
		private System.Windows.Forms.Button _Button_ActivateTCPIP;
		private System.Windows.Forms.PictureBox _DradazoEVLAFEN_PictureBox;
		
		/// <summary>
		/// Most recent send thread; MainForm_FormClosing aborts and joins it.
		/// </summary>
		private Thread          _oSendThread       = null;

		/// <summary>
		/// Positions of the items in _ActivityListViewContext.Items as added in
		/// InitializeComponent, separators counted. MakeThisContextTopical indexes the menu with
		/// these, so the order must match. Example: TELEGRAM_FILTER is 7 because three items, a
		/// separator, two items and a second separator come before it.
		/// </summary>
		private enum ELogListContextItemsIdx { STORE = 0, STORE_AT, PRINT, Separator_1, CLEAR_TELEGRAMS, LOAD_BATCH_JOB, Separator_2, TELEGRAM_FILTER, Separator_3, CLEAR_REPORT_COUNTER, REPORT_COUNTER_TOGGLE, Separator_5, SPECIAL_ACKS };
		
		/// <summary>
		/// Collects the content of consecutive FTL ADF frames until a closing data frame arrives;
		/// empty means no collection is in progress.
		/// </summary>
		private string _strADF_Summary_Rx = string.Empty;
		/// <summary>
		/// Culture-dependent version text used as the window title and in the exported document
		/// header.
		/// </summary>
		private string _strVersion;

		private N_Config_XML.CConfig_XML                 _oConfig_XML = null;
		
		private N_MessageBox.ConnectTcpIp_MessageBox _fTcpIpBox = null;
			
		
    #region   ::: --------------- _Store_click - context menu click ------------

        // Store
        void Store_Click(object sender, EventArgs e)
        {
            // Store always writes LogList.txt beside the executable, replacing any earlier file.
            string strStoreFile = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "LogList.txt");
            Store(strStoreFile); 
        }

        // StoreAt
        void StoreAt_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.SaveFileDialog oSaveFileDialog = new System.Windows.Forms.SaveFileDialog();

            // Only .txt files are offered; a cancelled dialog writes nothing.
            oSaveFileDialog.DefaultExt       = "*.txt";
            oSaveFileDialog.Filter           = " (*.txt)|*.txt";
            oSaveFileDialog.Title            = CMultiCulture.GetResourceString("Store_AT File");

            if (oSaveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
            	Store(oSaveFileDialog.FileName);
            }

        }

        /// <summary>
        /// Writes the filtered log text from CreateWholeDocumentString in one call; the file is
        /// overwritten, not appended to.
        /// </summary>
        void Store(string strStoreFile)
        {
            System.IO.StreamWriter oSW;
            
            // ISO-8859-1 keeps one byte per character; characters outside Latin-1 cannot be
            // written as themselves.
            oSW = new System.IO.StreamWriter(strStoreFile, false, System.Text.Encoding.GetEncoding("ISO-8859-1"));

            oSW.Write(CreateWholeDocumentString());
           
            oSW.Close();
        }	// end of 'Store'

  

    #region Print
        /// <summary>
        /// Splits the filtered log into a header line and data rows, then prints them through the
        /// PrintPage callback, which the print system calls once per page.
        /// </summary>
        void Print_Click(object sender, EventArgs e)
        {
            char[] aCR_LF = { '\n', '\r' };
            string strWholeDocument;
            int iIndex;
            string strDataLines;

            strWholeDocument = CreateWholeDocumentString();
            
           	// The header ends at its first CR or LF. CreateWholeDocumentString ends the header
           	// with two CR LF pairs, so a break is found; the return only covers text without one.
           	iIndex = strWholeDocument.IndexOfAny(aCR_LF);
           	if(iIndex >= 0)
           	{
            	// Trim drops the two leading tabs of the header text.
            	_strHeaderLine = strWholeDocument.Remove(iIndex);
            	_strHeaderLine = _strHeaderLine.Trim();
           	}
            else return;
            
            // Removing only up to the first CR leaves an LF and an empty CR LF at the start;
            // RemoveEmptyEntries drops those and any blank row, so the array holds only non-empty
            // rows.
            strDataLines = strWholeDocument.Remove(0, iIndex + 1);
            _astrDocumentLines = strDataLines.Split(aCR_LF, StringSplitOptions.RemoveEmptyEntries);
            
            // PrintPage carries on from these two fields across its calls, so they must be zeroed
            // before each job.
            _iDocumentLineIndex = 0;
            _iPageCounter       = 0;

            PrintDocument oPrintDocument = new PrintDocument();
            oPrintDocument.PrintPage += new PrintPageEventHandler(PrintPage);

            // Print the document.
            try
            {
                // Print raises PrintPage until HasMorePages is false; printer errors are shown in
                // a message box.
                oPrintDocument.Print();
            }
            catch (Exception oException)
            {
                MessageBox.Show(oException.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Draws one page: the header at the top margin, a blank row, as many data rows as fit, and
        /// a gray page counter near the bottom. The shared line index tells the next call where to
        /// continue.
        /// </summary>
        void PrintPage(object sender, PrintPageEventArgs oPageContext)
        {
            StringFormat oStringFormat      = new StringFormat();
            Graphics     oPrintArea         = oPageContext.Graphics;
            // The page is laid out in points: Mono places printed text in points whatever the
            // page unit is. PageBounds comes in hundredths of an inch, 72 points to the inch.
            oPrintArea.PageUnit             = GraphicsUnit.Point;
            Rectangle    oPageBounds        = Rectangle.Round(new RectangleF(0, 0, oPageContext.PageBounds.Width * 0.72F, oPageContext.PageBounds.Height * 0.72F));
            Font         oStringFont        = new Font("Arial", 10); 
            String[]     astrSeperatedLine;
            string       strPageCount;
            
            Brush        oGrayBrush         = Brushes.Gray;
			Brush        oBlackBrush        = Brushes.Black;
            
            // Lines that fit below the page top, with 77 points kept free for the page counter.
            // Example: height 841 and a font height of 12 give floor(764 / 12) = 63 lines.
            int          iLinesPerPage      = (int)(Math.Floor((oPageBounds.Height - 77) / oStringFont.GetHeight(oPrintArea)));
            // Total page count for the "n / m" footer, rounded up. A page holds its lines less the
            // header row and the blank row. Example: 62 lines at 63 per page (61 data rows) give
            // 2 pages. An empty log still prints its one page.
            int          iPageCount         = Math.Max(1, (int)(Math.Ceiling((double)_astrDocumentLines.Length / (double)(iLinesPerPage - 2))));

            float fLeftMargin = 20;
            float fTopMargin  = 20;

            // Row index on this page; rows 0 and 1 are taken by the header and the blank row, so
            // data starts at row 2.
            int   iPos = 0;
            
            // Print Header
            oPrintArea.DrawString(_strHeaderLine + "\r", oStringFont, oBlackBrush, fLeftMargin, fTopMargin, oStringFormat);
            iPos++;
            
            iPos++;
            
            // Print Content
            while ((iPos < iLinesPerPage) && (_iDocumentLineIndex < _astrDocumentLines.Length))
            {
            	float fPosY;
            	
				// Each log row is split at tabs and empty pieces are dropped, so a row with an
				// empty field moves its later fields one column to the left.
				astrSeperatedLine = _astrDocumentLines[_iDocumentLineIndex].Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
				
				// Rows sit one font height apart. Example: font height 12 and row 5 give y = 20 +
				// 60 = 80 points.
				fPosY = fTopMargin + (iPos * oStringFont.GetHeight(oPrintArea));
				
				for(int i = 0; i < astrSeperatedLine.Length; i++)
            	{
            		// Field i is drawn at _afColumnXPos[i], in points from the page edge: 10, 150
            		// and 330 for the first three fields.
            		oPrintArea.DrawString(astrSeperatedLine[i], oStringFont, oBlackBrush, _afColumnXPos[i], fPosY, oStringFormat);
            	}
                
                _iDocumentLineIndex++;
                iPos++;
            }
            
            // Counted after the rows are drawn, so the first page shows 1.
            _iPageCounter++;
            
            // Print-Counter - auf die gewünschten Positionsangaben achten
            float fPrintCounterX = oPageBounds.Width / 2 - 15;
            // 70 points above the bottom edge, inside the 77 points kept free when iLinesPerPage
            // was computed.
            float fPrintCounterY = oPageBounds.Height - 70;
            
            // Example: the third of five pages shows the _Page resource text followed by "3 / 5".
            strPageCount = CMultiCulture.GetResourceString("_Page") + " " + _iPageCounter.ToString() + " / " + iPageCount.ToString();
            oPrintArea.DrawString(strPageCount, oStringFont, oGrayBrush, fPrintCounterX, fPrintCounterY, oStringFormat);

            // If more lines exist, print another page.
            if (_iDocumentLineIndex < _astrDocumentLines.Length) oPageContext.HasMorePages = true;
            else oPageContext.HasMorePages = false;

            // The font and format are created per page, so both are disposed before the callback
            // returns; the shared gray and black brushes are not.
            oStringFont.Dispose();
            oStringFormat.Dispose();

        }	// end of 'PrintPage'

    #endregion Print


        // ClearView
        void ClearView_Click(object sender, EventArgs e)
        {
            _oActivityView.Clear();
            // This clears the view and the archive together.
            N_Archive.CArchive.ClearArchive();
        }

        // LoadBatchFile
        void LoadBatchFile_Click(object sender, EventArgs e)
        {
        	// A fresh batch job per click. HandleFileToDatagramList works on the shared datagram
        	// list; an empty BatchFileName afterwards skips both the log entry and the send.
        	_oBatchJob = new CBatchJob();
        	
        	_oBatchJob.HandleFileToDatagramList(_oDatagramList);
        	
        	if(!string.IsNullOrEmpty(_oBatchJob.BatchFileName))
        	{
        		_oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now, CArchiveEntry.EArchiveType.FILE_READ, CMultiCulture.GetResourceString("_Batch_File") + ": " + _oBatchJob.BatchFileName));
        		
        		Debug.Write("\n::: LoadBatchFile_Click\n");
				// Starts the send thread on the list as filled above, provided the protocols are
				// initialized.
				ExecuteDatagramList();
        	}
        }

        // ViewFilter
        void ViewFilter_Click(object sender, EventArgs e)
        {
            CActivityFilter ActivityFilter_Dlg = new CActivityFilter();
	            	
	        // When the dialog confirms a new filter, the view is cleared and each archive entry is
	        // passed to it again in archive order.
	        if (ActivityFilter_Dlg.NewActivityFilter())
            {
            	_oActivityView.Clear();
            	
            	foreach(CArchiveEntry oArchiveEntry in CArchive.Archive)
            	{
            		_oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry);
            	}
            }
        }

        // ReportCounterToggle
        void ReportCounterToggle_Click(object sender, EventArgs e)
        {
        }

        // ClearReportCounter
        void ClearReportCounter_Click(object sender, EventArgs e)
        {
        }

        // SpecialACKs
        void SpecialACKs_Click(object sender, EventArgs e)
        {
        }


    #endregion ::: --------------- _Store_click - context menu click ------------

        /// <summary>
        /// Builds the text used by both Store and Print: a header line, a blank line, then one row
        /// per archive entry the current activity filter accepts, in archive order. Each row is the
        /// entry's type text, its timestamp and a tab, its text, and CR LF.
        /// </summary>
        private string CreateWholeDocumentString()
        {
            StringBuilder oStringBuilder = new StringBuilder();
            
            // The doubled CR LF after the header gives the blank line, and Print_Click finds the
            // header end at its first break.
            oStringBuilder.Append("\t\tBrileVia (" + _strVersion + ") " + CMultiCulture.GetResourceString("_Protocoldata") + " F.A. Galvenex --- Version 1.0.0\r\n\r\n");
            
            foreach(CArchiveEntry oArchiveEntry in CArchive.Archive)
            {
	            if(CActivityFilter.FilterAccepts(oArchiveEntry.ArchiveType))
	            {
	                oStringBuilder.Append(oArchiveEntry.TypeStr);

	                oStringBuilder.Append(oArchiveEntry.DateTimeStampStr + "\t");
	
	                oStringBuilder.Append(oArchiveEntry.ToString());
	                oStringBuilder.Append("\r\n");
	            }
            }

            return(oStringBuilder.ToString());
        }	// end of 'CreateWholeDocumentString'


    #region MultiCulture --- MakeThisContextTopical ------------- MultiCulture

        /// <summary>
        /// Sets the context menu texts from the current culture resources; called from
        /// MakeThisFormTopical, so it runs at load and after each culture change.
        /// </summary>
        private void MakeThisContextTopical()
        {
            _ActivityListViewContext.Items[(int)ELogListContextItemsIdx.STORE].Text         = CMultiCulture.GetResourceString("_Store");
            _ActivityListViewContext.Items[(int)ELogListContextItemsIdx.STORE_AT].Text      = CMultiCulture.GetResourceString("_Store_at") + "...";
            _ActivityListViewContext.Items[(int)ELogListContextItemsIdx.PRINT].Text         = CMultiCulture.GetResourceString("_Print");
            
            _ActivityListViewContext.Items[(int)ELogListContextItemsIdx.CLEAR_TELEGRAMS].Text = CMultiCulture.GetResourceString("_Clear_View");
            _ActivityListViewContext.Items[(int)ELogListContextItemsIdx.LOAD_BATCH_JOB].Text = CMultiCulture.GetResourceString("_Load_Batch_File") + "...";
            _ActivityListViewContext.Items[(int)ELogListContextItemsIdx.TELEGRAM_FILTER].Text= CMultiCulture.GetResourceString("_View_Filter") + "...";
            
            // The toggle item shows the current state of _bReportCounterON.
            if(_bReportCounterON) _ActivityListViewContext.Items[(int)ELogListContextItemsIdx.REPORT_COUNTER_TOGGLE].Text = CMultiCulture.GetResourceString("_Report_Counter_ON");
            else			      _ActivityListViewContext.Items[(int)ELogListContextItemsIdx.REPORT_COUNTER_TOGGLE].Text = CMultiCulture.GetResourceString("_Report_Counter_OFF");
            
            _ActivityListViewContext.Items[(int)ELogListContextItemsIdx.CLEAR_REPORT_COUNTER].Text = CMultiCulture.GetResourceString("_Clear_Report_Counter");
            _ActivityListViewContext.Items[(int)ELogListContextItemsIdx.SPECIAL_ACKS].Text        = CMultiCulture.GetResourceString("_Special_ACKs") + "...";
        }

    #endregion   MultiCulture --- MakeThisContextTopical ------------- MultiCulture
        
        
    #region --- Protocol ----------------------------------------------
	#region FAS   --- Protocol ----------------------------------------------
        /// <summary>
        /// Handles one received FAS frame. Bad frames are answered with NAK, data frames are
        /// logged, answered with ACK and written to the tree, and control frames end or keep the
        /// current frame succession. It may run off the UI thread, so the log and tree are updated
        /// through their Invoke helpers.
        /// </summary>
        private void FrameReceived_FAS(CFrame_Rx_FAS oFrame_Rx_FAS)
        {
            CArchiveEntry oArchiveEntry  = null;

            if(oFrame_Rx_FAS.NoFrameError)
            {
                if( oFrame_Rx_FAS.IsDataFrame)
                {
                    oArchiveEntry = new CArchiveEntry(DateTime.Now, oFrame_Rx_FAS);

                    _oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry);

                    // The expected response type is read from the frame before the ACK goes out
                    // and the tree is updated.
                    CTreeItemAttributeNodeVariable.EResponseType eFrame_Rx_ResponseType = oFrame_Rx_FAS.Frame_Rx_ResponseType_FAS;

                    // The ACK is sent before the tree update, so the answer to the device does not
                    // wait for the UI thread.
                    SendACK_FAS();
					
                    SetTreeVariableValue_Invoke(oArchiveEntry);
                    
                    // A datagram expecting an ACK and one line is complete with this line, so the
                    // succession ends here; other response types keep it running for more frames.
                    if(eFrame_Rx_ResponseType == CTreeItemAttributeNodeVariable.EResponseType.ACK_AND_1_LINE)
                    {
                    	Debug.Write("\n<<ACK> FrameSuccessionReady\n");
						N_Protocol.CProtocol.FrameSuccessionRunning = false;
                    }
                }
                else
                {
                   if( oFrame_Rx_FAS.IsACKFrame)
                    {
                        oArchiveEntry = new CArchiveEntry(DateTime.Now, oFrame_Rx_FAS.ProtocolType, oFrame_Rx_FAS.ArchiveType, @"<ACK>>");

                        _oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry);

                    	// After a SET, the ACK applies the archive's last SET entry to the tree,
                    	// so a written value appears there only once it is acknowledged.
                    	if (CArchive.LastOpCodeIsSet) SetTreeVariableValue_Invoke(CArchive.LastSetArchiveEntry);
                  
                    	// Only an ACK-only response ends the succession here; an ACK for a
                    	// datagram still awaiting data keeps it running.
                    	if(oFrame_Rx_FAS.Frame_Rx_ResponseType_FAS_is_ACK_ONLY)
                    	{
                    	 	Debug.Write("\n<ACK>> FrameSuccessionReady\n");
							N_Protocol.CProtocol.FrameSuccessionRunning = false;
                    	}
                    }
                    else if (oFrame_Rx_FAS.IsNAKFrame)
                    {
                    	oArchiveEntry = new CArchiveEntry(DateTime.Now, oFrame_Rx_FAS.ArchiveType, @"<NAK>>");

                        _oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry);
                        
                    	Debug.Write("\n<NAK>> FrameSuccessionReady\n");
						N_Protocol.CProtocol.FrameSuccessionRunning = false;
                    }
                    // A WAIT ON or WAIT OFF keeps the succession running.
                    else if (!oFrame_Rx_FAS.IsSYNFrame)
                    {
						Debug.Write("\n<unknown>> FrameSuccessionReady\n");
						N_Protocol.CProtocol.FrameSuccessionRunning = false;
                    }
                }
            }
            else
            {
                // A frame with an error is answered with NAK; only the sent NAK is logged, not the
                // received frame.
                SendNAK_FAS();
            }
            
     		// The frame buffer is cleared after whichever branch used it, the NAK path included.
     		oFrame_Rx_FAS.ClearBuffer();
        }	// end of 'FrameReceived'
        
        
        /// <summary>
        /// Sends a bare FAS ACK frame with no response expected and logs it only when the transmit
        /// succeeded; the result tells whether it went out.
        /// </summary>
        private bool SendACK_FAS()
        {
            CFrame_Tx_FAS oFrame_Tx_FAS = new CFrame_Tx_FAS(string.Empty, CFrame.EFrameType.ACK, CTreeItemAttributeNodeVariable.EResponseType.NO_RESPONSE);

            if( _oProtocol_FAS.TransmitFrame_FAS(oFrame_Tx_FAS) )
            {
                string strSendACK = @"<" + N_Generics.CGenerics.CntrlCharInBrackets(N_Generics.CGenerics.ASCII._ACK);     
                
                CArchiveEntry oArchiveEntry_SendACK = new CArchiveEntry(DateTime.Now, oFrame_Tx_FAS.ArchiveType, strSendACK);
            
                _oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry_SendACK);

            	return(true);
            }
        	return(false);
        }	// end of 'SendACK'

        
        /// <summary>
        /// Same as SendACK_FAS, with a NAK frame and NAK log text.
        /// </summary>
        private bool SendNAK_FAS()
        {
            CFrame_Tx_FAS oFrame_Tx_FAS = new CFrame_Tx_FAS(string.Empty, CFrame.EFrameType.NAK, CTreeItemAttributeNodeVariable.EResponseType.NO_RESPONSE);

            if( _oProtocol_FAS.TransmitFrame_FAS(oFrame_Tx_FAS) )
            {
                string strSendNAK = @"<" + N_Generics.CGenerics.CntrlCharInBrackets(N_Generics.CGenerics.ASCII._NAK);     
                
                CArchiveEntry oArchiveEntry_SendNAK = new CArchiveEntry(DateTime.Now, oFrame_Tx_FAS.ArchiveType, strSendNAK);

                _oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry_SendNAK);

            	return(true);
            }
        	return(false);
        }	// end of 'SendNAK'
        
        // end of '--- Protocol FAS ----------------------------------------------
    #endregion Client - FrameReceived
    #endregion --- Protocol ----------------------------------------------
    
        
        
    #region Dispose - InitializeComponent - Windows Form Designer generated code

        protected override void Dispose(bool disposing)
		{
			// components owns the image lists and the context menu created with it in
			// InitializeComponent, so disposing it releases them with the form.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

    	/// <summary>
    	/// Designer-built layout: the left split panel holds the tree, its labels and the flag
    	/// panel; the right one the log list, command line, port selector, device and TCP groups.
    	/// The event wiring here connects controls to the handlers of this class, and the context
    	/// menu item order is the one ELogListContextItemsIdx assumes.
    	/// </summary>
    	private void InitializeComponent()
    	{
    		this.components = new System.ComponentModel.Container();
    		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CMainForm));
    		this._SplitContainer = new System.Windows.Forms.SplitContainer();
    		this._Button_DeleteAllValues = new System.Windows.Forms.Button();
    		this._BrileViaTree = new System.Windows.Forms.TreeView();
    		this.TreeIcons = new System.Windows.Forms.ImageList(this.components);
    		this._LabelTreePath = new System.Windows.Forms.Label();
    		this._ItemCounter = new System.Windows.Forms.Label();
    		this._FlagPanel = new N_MultipleCulturePanel.MultipleCulturePanel();
    		this._Group_TCPIP = new System.Windows.Forms.GroupBox();
    		this._Button_ActivateTCPIP = new System.Windows.Forms.Button();
    		this._Group_DeviceType = new System.Windows.Forms.GroupBox();
    		this._DeviceType = new System.Windows.Forms.ComboBox();
    		this._Test_Button_2 = new System.Windows.Forms.Button();
    		this._Test_Button_1 = new System.Windows.Forms.Button();
    		this._ComPortSelect = new N_ComPortSelect.ComPortSelect();
    		this._ReportCounterLabel = new System.Windows.Forms.Label();
    		this._ReportCounter = new System.Windows.Forms.TextBox();
    		this._ActivityListView = new System.Windows.Forms.ListView();
    		this.Column_Icon = new System.Windows.Forms.ColumnHeader();
    		this.Column_Date = new System.Windows.Forms.ColumnHeader();
    		this.Column_Time = new System.Windows.Forms.ColumnHeader();
    		this.Column_Text = new System.Windows.Forms.ColumnHeader();
    		this._ActivityListViewContext = new System.Windows.Forms.ContextMenuStrip(this.components);
    		this._Store = new System.Windows.Forms.ToolStripMenuItem();
    		this.__StoreAt = new System.Windows.Forms.ToolStripMenuItem();
    		this.__Print = new System.Windows.Forms.ToolStripMenuItem();
    		this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
    		this.__ClearTelegrams = new System.Windows.Forms.ToolStripMenuItem();
    		this.__LoadBatchJob = new System.Windows.Forms.ToolStripMenuItem();
    		this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
    		this.__TelegramFilter = new System.Windows.Forms.ToolStripMenuItem();
    		this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
    		this.__ClearReportCounter = new System.Windows.Forms.ToolStripMenuItem();
    		this.__ToggleReportCounter = new System.Windows.Forms.ToolStripMenuItem();
    		this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
    		this.__SpecialACKs = new System.Windows.Forms.ToolStripMenuItem();
    		this._ListViewIcons = new System.Windows.Forms.ImageList(this.components);
    		this._SendButton = new System.Windows.Forms.Button();
    		this._ProtocolLabel = new System.Windows.Forms.Label();
    		this._DatagramLine_ComboBox = new System.Windows.Forms.ComboBox();
    		this._FlagsIcons = new System.Windows.Forms.ImageList(this.components);
    		this._DradazoEVLAFEN_PictureBox = new System.Windows.Forms.PictureBox();
    		this._SplitContainer.Panel1.SuspendLayout();
    		this._SplitContainer.Panel2.SuspendLayout();
    		this._SplitContainer.SuspendLayout();
    		this._Group_TCPIP.SuspendLayout();
    		this._Group_DeviceType.SuspendLayout();
    		this._ActivityListViewContext.SuspendLayout();
    		((System.ComponentModel.ISupportInitialize)(this._DradazoEVLAFEN_PictureBox)).BeginInit();
    		this.SuspendLayout();
    		// 
    		// _SplitContainer
    		// 
    		this._SplitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
    					| System.Windows.Forms.AnchorStyles.Left) 
    					| System.Windows.Forms.AnchorStyles.Right)));
    		this._SplitContainer.Location = new System.Drawing.Point(12, 53);
    		this._SplitContainer.Name = "_SplitContainer";
    		// 
    		// _SplitContainer.Panel1
    		// 
    		this._SplitContainer.Panel1.Controls.Add(this._Button_DeleteAllValues);
    		this._SplitContainer.Panel1.Controls.Add(this._BrileViaTree);
    		this._SplitContainer.Panel1.Controls.Add(this._LabelTreePath);
    		this._SplitContainer.Panel1.Controls.Add(this._ItemCounter);
    		this._SplitContainer.Panel1.Controls.Add(this._FlagPanel);
    		this._SplitContainer.Panel1MinSize = 100;
    		// 
    		// _SplitContainer.Panel2
    		// 
    		this._SplitContainer.Panel2.Controls.Add(this._Group_TCPIP);
    		this._SplitContainer.Panel2.Controls.Add(this._Group_DeviceType);
    		this._SplitContainer.Panel2.Controls.Add(this._Test_Button_2);
    		this._SplitContainer.Panel2.Controls.Add(this._Test_Button_1);
    		this._SplitContainer.Panel2.Controls.Add(this._ComPortSelect);
    		this._SplitContainer.Panel2.Controls.Add(this._ReportCounterLabel);
    		this._SplitContainer.Panel2.Controls.Add(this._ReportCounter);
    		this._SplitContainer.Panel2.Controls.Add(this._ActivityListView);
    		this._SplitContainer.Panel2.Controls.Add(this._SendButton);
    		this._SplitContainer.Panel2.Controls.Add(this._ProtocolLabel);
    		this._SplitContainer.Panel2.Controls.Add(this._DatagramLine_ComboBox);
    		this._SplitContainer.Panel2MinSize = 100;
    		this._SplitContainer.Size = new System.Drawing.Size(1066, 439);
    		this._SplitContainer.SplitterDistance = 249;
    		this._SplitContainer.TabIndex = 2;
    		// 
    		// _Button_DeleteAllValues
    		// 
    		this._Button_DeleteAllValues.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    		this._Button_DeleteAllValues.BackColor = System.Drawing.SystemColors.Control;
    		this._Button_DeleteAllValues.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
    		this._Button_DeleteAllValues.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
    		this._Button_DeleteAllValues.Location = new System.Drawing.Point(187, 396);
    		this._Button_DeleteAllValues.Name = "_Button_DeleteAllValues";
    		this._Button_DeleteAllValues.Size = new System.Drawing.Size(35, 11);
    		this._Button_DeleteAllValues.TabIndex = 3;
    		this._Button_DeleteAllValues.UseVisualStyleBackColor = false;
    		this._Button_DeleteAllValues.Visible = false;
    		this._Button_DeleteAllValues.Click += new System.EventHandler(this.Button_DeleteAllValues_Click);
    		// 
    		// _BrileViaTree
    		// 
    		this._BrileViaTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
    					| System.Windows.Forms.AnchorStyles.Left) 
    					| System.Windows.Forms.AnchorStyles.Right)));
    		this._BrileViaTree.ImageIndex = 0;
    		this._BrileViaTree.ImageList = this.TreeIcons;
    		this._BrileViaTree.Location = new System.Drawing.Point(0, 20);
    		this._BrileViaTree.Name = "_BrileViaTree";
    		this._BrileViaTree.SelectedImageIndex = 0;
    		this._BrileViaTree.Size = new System.Drawing.Size(242, 374);
    		this._BrileViaTree.TabIndex = 2;
    		this._BrileViaTree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ItemTree_MouseDoubleClick);
    		this._BrileViaTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ItemTree_MouseDown);
    		// 
    		// TreeIcons
    		// 
    		this.TreeIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("TreeIcons.ImageStream")));
    		this.TreeIcons.TransparentColor = System.Drawing.Color.Transparent;
    		this.TreeIcons.Images.SetKeyName(0, "Question.ico");
    		this.TreeIcons.Images.SetKeyName(1, "Root.ico");
    		this.TreeIcons.Images.SetKeyName(2, "Node.ico");
    		this.TreeIcons.Images.SetKeyName(3, "ValueRead.ico");
    		this.TreeIcons.Images.SetKeyName(4, "ValueReadFactory.ico");
    		this.TreeIcons.Images.SetKeyName(5, "ValueReadHardware.ico");
    		this.TreeIcons.Images.SetKeyName(6, "ValueReadWrite.ico");
    		this.TreeIcons.Images.SetKeyName(7, "ValueWrite.ico");
    		this.TreeIcons.Images.SetKeyName(8, "ValueWriteAndReport.ico");
    		this.TreeIcons.Images.SetKeyName(9, "ListRead.ico");
    		this.TreeIcons.Images.SetKeyName(10, "ListReadWrite.ico");
    		this.TreeIcons.Images.SetKeyName(11, "ListReadWriteClear.ico");
    		this.TreeIcons.Images.SetKeyName(12, "ArrayRead.ico");
    		this.TreeIcons.Images.SetKeyName(13, "ArrayReadWrite.ico");
    		this.TreeIcons.Images.SetKeyName(14, "ArrayReadWriteClear.ico");
    		// 
    		// _LabelTreePath
    		// 
    		this._LabelTreePath.AutoSize = true;
    		this._LabelTreePath.Font = new System.Drawing.Font("Tahoma", 8.25F);
    		this._LabelTreePath.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
    		this._LabelTreePath.Location = new System.Drawing.Point(3, 3);
    		this._LabelTreePath.Name = "_LabelTreePath";
    		this._LabelTreePath.RightToLeft = System.Windows.Forms.RightToLeft.No;
    		this._LabelTreePath.Size = new System.Drawing.Size(15, 13);
    		this._LabelTreePath.TabIndex = 13;
    		this._LabelTreePath.Text = "..";
    		this._LabelTreePath.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    		this._LabelTreePath.Visible = false;
    		// 
    		// _ItemCounter
    		// 
    		this._ItemCounter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    		this._ItemCounter.AutoSize = true;
    		this._ItemCounter.Font = new System.Drawing.Font("Arial", 8.25F);
    		this._ItemCounter.ForeColor = System.Drawing.Color.Gray;
    		this._ItemCounter.Location = new System.Drawing.Point(183, 411);
    		this._ItemCounter.Name = "_ItemCounter";
    		this._ItemCounter.Size = new System.Drawing.Size(13, 14);
    		this._ItemCounter.TabIndex = 15;
    		this._ItemCounter.Text = "..";
    		this._ItemCounter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    		this._ItemCounter.Visible = false;
    		// 
    		// _FlagPanel
    		// 
    		this._FlagPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
    		this._FlagPanel.BackColor = System.Drawing.Color.Transparent;
    		this._FlagPanel.ForeColor = System.Drawing.Color.DimGray;
    		this._FlagPanel.Location = new System.Drawing.Point(0, 404);
    		this._FlagPanel.Margin = new System.Windows.Forms.Padding(4);
    		this._FlagPanel.Name = "_FlagPanel";
    		this._FlagPanel.Size = new System.Drawing.Size(32, 21);
    		this._FlagPanel.TabIndex = 16;
    		this._FlagPanel.MultipleCulturePanelEvent += new N_MultipleCulturePanel.MultipleCulturePanel_Delegate(this.FlagPanel_Click);
    		// 
    		// _Group_TCPIP
    		// 
    		this._Group_TCPIP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
    		this._Group_TCPIP.Controls.Add(this._Button_ActivateTCPIP);
    		this._Group_TCPIP.Location = new System.Drawing.Point(675, 187);
    		this._Group_TCPIP.Name = "_Group_TCPIP";
    		this._Group_TCPIP.Size = new System.Drawing.Size(126, 62);
    		this._Group_TCPIP.TabIndex = 19;
    		this._Group_TCPIP.TabStop = false;
    		this._Group_TCPIP.Text = "TCP-IP";
    		// 
    		// _Button_ActivateTCPIP
    		// 
    		this._Button_ActivateTCPIP.Location = new System.Drawing.Point(10, 23);
    		this._Button_ActivateTCPIP.Name = "_Button_ActivateTCPIP";
    		this._Button_ActivateTCPIP.Size = new System.Drawing.Size(108, 24);
    		this._Button_ActivateTCPIP.TabIndex = 0;
    		this._Button_ActivateTCPIP.Text = "Activate";
    		this._Button_ActivateTCPIP.UseVisualStyleBackColor = true;
    		this._Button_ActivateTCPIP.Click += new System.EventHandler(this._Button_ActivateTCPIP_Click);
    		// 
    		// _Group_DeviceType
    		// 
    		this._Group_DeviceType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
    		this._Group_DeviceType.Controls.Add(this._DeviceType);
    		this._Group_DeviceType.Location = new System.Drawing.Point(675, 119);
    		this._Group_DeviceType.Name = "_Group_DeviceType";
    		this._Group_DeviceType.Size = new System.Drawing.Size(126, 61);
    		this._Group_DeviceType.TabIndex = 18;
    		this._Group_DeviceType.TabStop = false;
    		this._Group_DeviceType.Text = "DeviceType";
    		// 
    		// _DeviceType
    		// 
    		this._DeviceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    		this._DeviceType.FormattingEnabled = true;
    		this._DeviceType.Items.AddRange(new object[] {
    						"EMIS2-Dok411",
    						"EMIS2-FTL",
    						"EMIS4",
    						"MultiTask"});
    		this._DeviceType.Location = new System.Drawing.Point(10, 25);
    		this._DeviceType.Name = "_DeviceType";
    		this._DeviceType.Size = new System.Drawing.Size(108, 21);
    		this._DeviceType.TabIndex = 17;
    		this._DeviceType.SelectedIndexChanged += new System.EventHandler(this.DeviceType_SelectedIndexChanged);
    		// 
    		// _Test_Button_2
    		// 
    		this._Test_Button_2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
    		this._Test_Button_2.Location = new System.Drawing.Point(675, 294);
    		this._Test_Button_2.Name = "_Test_Button_2";
    		this._Test_Button_2.Size = new System.Drawing.Size(126, 31);
    		this._Test_Button_2.TabIndex = 16;
    		this._Test_Button_2.Text = "Test 2";
    		this._Test_Button_2.UseVisualStyleBackColor = true;
    		this._Test_Button_2.Visible = false;
    		this._Test_Button_2.Click += new System.EventHandler(this._Test_Button_2_Click);
    		// 
    		// _Test_Button_1
    		// 
    		this._Test_Button_1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
    		this._Test_Button_1.Location = new System.Drawing.Point(675, 255);
    		this._Test_Button_1.Name = "_Test_Button_1";
    		this._Test_Button_1.Size = new System.Drawing.Size(126, 32);
    		this._Test_Button_1.TabIndex = 16;
    		this._Test_Button_1.Text = "Test 1";
    		this._Test_Button_1.UseVisualStyleBackColor = true;
    		this._Test_Button_1.Visible = false;
    		this._Test_Button_1.Click += new System.EventHandler(this._Test_Button_1_Click);
    		// 
    		// _ComPortSelect
    		// 
    		this._ComPortSelect.AfterErrorConnectColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
    		this._ComPortSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
    		this._ComPortSelect.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
    		this._ComPortSelect.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
    		this._ComPortSelect.Font = new System.Drawing.Font("Arial", 8.25F);
    		this._ComPortSelect.Location = new System.Drawing.Point(675, 20);
    		this._ComPortSelect.MaximumSize = new System.Drawing.Size(126, 78);
    		this._ComPortSelect.MinimumSize = new System.Drawing.Size(98, 69);
    		this._ComPortSelect.Name = "_ComPortSelect";
    		this._ComPortSelect.PreferedComPortNo = 1;
    		this._ComPortSelect.Size = new System.Drawing.Size(126, 78);
    		this._ComPortSelect.TabIndex = 14;
    		this._ComPortSelect.ToConnectColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
    		this._ComPortSelect.ToDisconnectColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(255)))), ((int)(((byte)(220)))));
    		this._ComPortSelect.ComPortActivityEvent += new N_ComPortSelect.ComPortActivityEventHandler(this.ComPortSelectActivity);
    		// 
    		// _ReportCounterLabel
    		// 
    		this._ReportCounterLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    		this._ReportCounterLabel.AutoSize = true;
    		this._ReportCounterLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Italic);
    		this._ReportCounterLabel.ForeColor = System.Drawing.Color.Navy;
    		this._ReportCounterLabel.Location = new System.Drawing.Point(676, 338);
    		this._ReportCounterLabel.Name = "_ReportCounterLabel";
    		this._ReportCounterLabel.Size = new System.Drawing.Size(95, 15);
    		this._ReportCounterLabel.TabIndex = 13;
    		this._ReportCounterLabel.Text = "_ReportCounter";
    		this._ReportCounterLabel.Visible = false;
    		// 
    		// _ReportCounter
    		// 
    		this._ReportCounter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    		this._ReportCounter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
    		this._ReportCounter.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
    		this._ReportCounter.ForeColor = System.Drawing.Color.Blue;
    		this._ReportCounter.Location = new System.Drawing.Point(675, 356);
    		this._ReportCounter.Name = "_ReportCounter";
    		this._ReportCounter.ReadOnly = true;
    		this._ReportCounter.Size = new System.Drawing.Size(130, 26);
    		this._ReportCounter.TabIndex = 12;
    		this._ReportCounter.Visible = false;
    		// 
    		// _ActivityListView
    		// 
    		this._ActivityListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
    					| System.Windows.Forms.AnchorStyles.Left) 
    					| System.Windows.Forms.AnchorStyles.Right)));
    		this._ActivityListView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(255)))), ((int)(((byte)(220)))));
    		this._ActivityListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
    						this.Column_Icon,
    						this.Column_Date,
    						this.Column_Time,
    						this.Column_Text});
    		this._ActivityListView.ContextMenuStrip = this._ActivityListViewContext;
    		this._ActivityListView.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
    		this._ActivityListView.FullRowSelect = true;
    		this._ActivityListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
    		this._ActivityListView.Location = new System.Drawing.Point(18, 20);
    		this._ActivityListView.Name = "_ActivityListView";
    		this._ActivityListView.Size = new System.Drawing.Size(641, 374);
    		this._ActivityListView.SmallImageList = this._ListViewIcons;
    		this._ActivityListView.TabIndex = 15;
    		this._ActivityListView.UseCompatibleStateImageBehavior = false;
    		this._ActivityListView.View = System.Windows.Forms.View.Details;
    		this._ActivityListView.Click += new System.EventHandler(this._ActivityListView_Click);
    		this._ActivityListView.DoubleClick += new System.EventHandler(this._ActivityListView_DoubleClick);
    		// 
    		// Column_Icon
    		// 
    		this.Column_Icon.Text = "";
    		this.Column_Icon.Width = 30;
    		// 
    		// Column_Date
    		// 
    		this.Column_Date.Text = "_Column_Date";
    		this.Column_Date.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    		this.Column_Date.Width = 80;
    		// 
    		// Column_Time
    		// 
    		this.Column_Time.Text = "_Column_Time";
    		this.Column_Time.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    		this.Column_Time.Width = 80;
    		// 
    		// Column_Text
    		// 
    		this.Column_Text.Text = "_Column_Text";
    		this.Column_Text.Width = 660;
    		// 
    		// _ActivityListViewContext
    		// 
    		this._ActivityListViewContext.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
    		this._ActivityListViewContext.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
    		this._ActivityListViewContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
    						this._Store,
    						this.__StoreAt,
    						this.__Print,
    						this.toolStripSeparator1,
    						this.__ClearTelegrams,
    						this.__LoadBatchJob,
    						this.toolStripSeparator2,
    						this.__TelegramFilter,
    						this.toolStripSeparator3,
    						this.__ClearReportCounter,
    						this.__ToggleReportCounter,
    						this.toolStripSeparator4,
    						this.__SpecialACKs});
    		this._ActivityListViewContext.Name = "ListViewContext";
    		this._ActivityListViewContext.Size = new System.Drawing.Size(207, 226);
    		// 
    		// _Store
    		// 
    		this._Store.Name = "_Store";
    		this._Store.Size = new System.Drawing.Size(206, 22);
    		this._Store.Text = "_Store";
    		this._Store.Click += new System.EventHandler(this.Store_Click);
    		// 
    		// __StoreAt
    		// 
    		this.__StoreAt.Image = ((System.Drawing.Image)(resources.GetObject("__StoreAt.Image")));
    		this.__StoreAt.Name = "__StoreAt";
    		this.__StoreAt.Size = new System.Drawing.Size(206, 22);
    		this.__StoreAt.Text = "_StoreAt";
    		this.__StoreAt.Click += new System.EventHandler(this.StoreAt_Click);
    		// 
    		// __Print
    		// 
    		this.__Print.Image = ((System.Drawing.Image)(resources.GetObject("__Print.Image")));
    		this.__Print.Name = "__Print";
    		this.__Print.Size = new System.Drawing.Size(206, 22);
    		this.__Print.Text = "_Print";
    		this.__Print.Click += new System.EventHandler(this.Print_Click);
    		// 
    		// toolStripSeparator1
    		// 
    		this.toolStripSeparator1.Name = "toolStripSeparator1";
    		this.toolStripSeparator1.Size = new System.Drawing.Size(203, 6);
    		// 
    		// __ClearTelegrams
    		// 
    		this.__ClearTelegrams.Name = "__ClearTelegrams";
    		this.__ClearTelegrams.Size = new System.Drawing.Size(206, 22);
    		this.__ClearTelegrams.Text = "_ClearView";
    		this.__ClearTelegrams.Click += new System.EventHandler(this.ClearView_Click);
    		// 
    		// __LoadBatchJob
    		// 
    		this.__LoadBatchJob.Name = "__LoadBatchJob";
    		this.__LoadBatchJob.Size = new System.Drawing.Size(206, 22);
    		this.__LoadBatchJob.Text = "_LoadBatchJob";
    		this.__LoadBatchJob.Click += new System.EventHandler(this.LoadBatchFile_Click);
    		// 
    		// toolStripSeparator2
    		// 
    		this.toolStripSeparator2.Name = "toolStripSeparator2";
    		this.toolStripSeparator2.Size = new System.Drawing.Size(203, 6);
    		// 
    		// __TelegramFilter
    		// 
    		this.__TelegramFilter.Name = "__TelegramFilter";
    		this.__TelegramFilter.Size = new System.Drawing.Size(206, 22);
    		this.__TelegramFilter.Text = "_TelegramFilter";
    		this.__TelegramFilter.Click += new System.EventHandler(this.ViewFilter_Click);
    		// 
    		// toolStripSeparator3
    		// 
    		this.toolStripSeparator3.Name = "toolStripSeparator3";
    		this.toolStripSeparator3.Size = new System.Drawing.Size(203, 6);
    		this.toolStripSeparator3.Visible = false;
    		// 
    		// __ClearReportCounter
    		// 
    		this.__ClearReportCounter.Name = "__ClearReportCounter";
    		this.__ClearReportCounter.Size = new System.Drawing.Size(206, 22);
    		this.__ClearReportCounter.Text = "_ReportCounter_ON_OFF";
    		this.__ClearReportCounter.Visible = false;
    		this.__ClearReportCounter.Click += new System.EventHandler(this.ClearReportCounter_Click);
    		// 
    		// __ToggleReportCounter
    		// 
    		this.__ToggleReportCounter.Name = "__ToggleReportCounter";
    		this.__ToggleReportCounter.Size = new System.Drawing.Size(206, 22);
    		this.__ToggleReportCounter.Text = "_ClearCounter";
    		this.__ToggleReportCounter.Visible = false;
    		this.__ToggleReportCounter.Click += new System.EventHandler(this.ReportCounterToggle_Click);
    		// 
    		// toolStripSeparator4
    		// 
    		this.toolStripSeparator4.Name = "toolStripSeparator4";
    		this.toolStripSeparator4.Size = new System.Drawing.Size(203, 6);
    		this.toolStripSeparator4.Visible = false;
    		// 
    		// __SpecialACKs
    		// 
    		this.__SpecialACKs.Name = "__SpecialACKs";
    		this.__SpecialACKs.Size = new System.Drawing.Size(206, 22);
    		this.__SpecialACKs.Text = "_SpecialACKs";
    		this.__SpecialACKs.Visible = false;
    		this.__SpecialACKs.Click += new System.EventHandler(this.SpecialACKs_Click);
    		// 
    		// _ListViewIcons
    		// 
    		this._ListViewIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_ListViewIcons.ImageStream")));
    		this._ListViewIcons.TransparentColor = System.Drawing.Color.Transparent;
    		this._ListViewIcons.Images.SetKeyName(0, "Question.ico");
    		this._ListViewIcons.Images.SetKeyName(1, "Open.ico");
    		this._ListViewIcons.Images.SetKeyName(2, "Close.ico");
    		this._ListViewIcons.Images.SetKeyName(3, "Read.ico");
    		this._ListViewIcons.Images.SetKeyName(4, "Text.ico");
    		this._ListViewIcons.Images.SetKeyName(5, "Ready.ico");
    		this._ListViewIcons.Images.SetKeyName(6, "Timeout.ico");
    		this._ListViewIcons.Images.SetKeyName(7, "Error.ico");
    		this._ListViewIcons.Images.SetKeyName(8, "Failure.ico");
    		this._ListViewIcons.Images.SetKeyName(9, "InputYellow_EOR.ico");
    		this._ListViewIcons.Images.SetKeyName(10, "InputYellow_ADF.ico");
    		this._ListViewIcons.Images.SetKeyName(11, "InputYellow_ADF_EOR.ico");
    		this._ListViewIcons.Images.SetKeyName(12, "InputYellow_ADF_EOT.ico");
    		this._ListViewIcons.Images.SetKeyName(13, "InputYellow.ico");
    		this._ListViewIcons.Images.SetKeyName(14, "InputYellow_ACK.ico");
    		this._ListViewIcons.Images.SetKeyName(15, "InputYellow_SYN.ico");
    		this._ListViewIcons.Images.SetKeyName(16, "InputYellow_CAN.ico");
    		this._ListViewIcons.Images.SetKeyName(17, "InputYellow_TEF.ico");
    		this._ListViewIcons.Images.SetKeyName(18, "InputYellow_NAK.ico");
    		this._ListViewIcons.Images.SetKeyName(19, "OutputYellow_EOR.ico");
    		this._ListViewIcons.Images.SetKeyName(20, "OutputYellow_ADF.ico");
    		this._ListViewIcons.Images.SetKeyName(21, "OutputYellow_ADF_EOR.ico");
    		this._ListViewIcons.Images.SetKeyName(22, "OutputYellow_ADF_EOT.ico");
    		this._ListViewIcons.Images.SetKeyName(23, "OutputYellow.ico");
    		this._ListViewIcons.Images.SetKeyName(24, "OutputYellow_ACK.ico");
    		this._ListViewIcons.Images.SetKeyName(25, "OutputYellow_CAN.ico");
    		this._ListViewIcons.Images.SetKeyName(26, "OutputYellow_TEF.ico");
    		this._ListViewIcons.Images.SetKeyName(27, "OutputYellow_NAK.ico");
    		this._ListViewIcons.Images.SetKeyName(28, "InputGreen.ico");
    		this._ListViewIcons.Images.SetKeyName(29, "OutputGreen.ico");
    		this._ListViewIcons.Images.SetKeyName(30, "InputError.ico");
    		// 
    		// _SendButton
    		// 
    		this._SendButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    		this._SendButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
    		this._SendButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
    		this._SendButton.Location = new System.Drawing.Point(675, 404);
    		this._SendButton.Name = "_SendButton";
    		this._SendButton.Size = new System.Drawing.Size(130, 27);
    		this._SendButton.TabIndex = 4;
    		this._SendButton.Text = "_Transmit";
    		this._SendButton.UseVisualStyleBackColor = false;
    		this._SendButton.Click += new System.EventHandler(this.Send_Click);
    		// 
    		// _ProtocolLabel
    		// 
    		this._ProtocolLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
    					| System.Windows.Forms.AnchorStyles.Left) 
    					| System.Windows.Forms.AnchorStyles.Right)));
    		this._ProtocolLabel.AutoSize = true;
    		this._ProtocolLabel.Font = new System.Drawing.Font("Tahoma", 9.75F);
    		this._ProtocolLabel.Location = new System.Drawing.Point(18, 3);
    		this._ProtocolLabel.Name = "_ProtocolLabel";
    		this._ProtocolLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
    		this._ProtocolLabel.Size = new System.Drawing.Size(16, 16);
    		this._ProtocolLabel.TabIndex = 13;
    		this._ProtocolLabel.Text = "..";
    		this._ProtocolLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    		// 
    		// _DatagramLine_ComboBox
    		// 
    		this._DatagramLine_ComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
    					| System.Windows.Forms.AnchorStyles.Right)));
    		this._DatagramLine_ComboBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
    		this._DatagramLine_ComboBox.Font = new System.Drawing.Font("Arial", 12F);
    		this._DatagramLine_ComboBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
    		this._DatagramLine_ComboBox.FormattingEnabled = true;
    		this._DatagramLine_ComboBox.Location = new System.Drawing.Point(18, 405);
    		this._DatagramLine_ComboBox.Name = "_DatagramLine_ComboBox";
    		this._DatagramLine_ComboBox.Size = new System.Drawing.Size(641, 26);
    		this._DatagramLine_ComboBox.TabIndex = 3;
    		this._DatagramLine_ComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBoxLine_KeyDown);
    		// 
    		// _FlagsIcons
    		// 
    		this._FlagsIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_FlagsIcons.ImageStream")));
    		this._FlagsIcons.TransparentColor = System.Drawing.Color.Transparent;
    		this._FlagsIcons.Images.SetKeyName(0, "bg-BG,България");
    		this._FlagsIcons.Images.SetKeyName(1, "de-DE,Deutschland");
    		this._FlagsIcons.Images.SetKeyName(2, "en-GB,Great Britain");
    		this._FlagsIcons.Images.SetKeyName(3, "en-US,USA");
    		this._FlagsIcons.Images.SetKeyName(4, "es-VE,Venezuela");
    		this._FlagsIcons.Images.SetKeyName(5, "tr-TR,Türkiye");
    		// 
    		// _DradazoEVLAFEN_PictureBox
    		// 
    		this._DradazoEVLAFEN_PictureBox.Image = ((System.Drawing.Image)(resources.GetObject("_DradazoEVLAFEN_PictureBox.Image")));
    		this._DradazoEVLAFEN_PictureBox.InitialImage = ((System.Drawing.Image)(resources.GetObject("_DradazoEVLAFEN_PictureBox.InitialImage")));
    		this._DradazoEVLAFEN_PictureBox.Location = new System.Drawing.Point(12, 1);
    		this._DradazoEVLAFEN_PictureBox.Name = "_DradazoEVLAFEN_PictureBox";
    		this._DradazoEVLAFEN_PictureBox.Size = new System.Drawing.Size(293, 46);
    		this._DradazoEVLAFEN_PictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
    		this._DradazoEVLAFEN_PictureBox.TabIndex = 13;
    		this._DradazoEVLAFEN_PictureBox.TabStop = false;
    		// 
    		// CMainForm
    		// 
    		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    		this.ClientSize = new System.Drawing.Size(1082, 492);
    		this.Controls.Add(this._DradazoEVLAFEN_PictureBox);
    		this.Controls.Add(this._SplitContainer);
    		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
    		this.Name = "CMainForm";
    		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
    		this.Text = "\"..\"";
    		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
    		this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
    		this.Load += new System.EventHandler(this.MainForm_Load);
    		this.Shown += new System.EventHandler(this.MainForm_Shown);
    		this._SplitContainer.Panel1.ResumeLayout(false);
    		this._SplitContainer.Panel1.PerformLayout();
    		this._SplitContainer.Panel2.ResumeLayout(false);
    		this._SplitContainer.Panel2.PerformLayout();
    		this._SplitContainer.ResumeLayout(false);
    		this._Group_TCPIP.ResumeLayout(false);
    		this._Group_DeviceType.ResumeLayout(false);
    		this._ActivityListViewContext.ResumeLayout(false);
    		((System.ComponentModel.ISupportInitialize)(this._DradazoEVLAFEN_PictureBox)).EndInit();
    		this.ResumeLayout(false);
    	}
    	
    #endregion def Dispose - InitializeComponent - Windows Form Designer generated code

        /// <summary>
        /// Sends an FTL ACK frame and logs it with a fixed text only when the transmit succeeds.
        /// </summary>
        private bool   SendACK_FTL()
        {
            CFrame_Tx_FTL oFrame_Tx_FTL = new CFrame_Tx_FTL(string.Empty, CFrame.EFrameType.ACK);

            if( _oProtocol_FTL.TransmitFrame_FTL(oFrame_Tx_FTL) )
            {
                string strSendACK = @"<<A_ACK>";     
                
                CArchiveEntry oArchiveEntry = new CArchiveEntry(DateTime.Now, oFrame_Tx_FTL.ArchiveType, strSendACK);
            
                _oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry);

            	return(true);
            }
        	return(false);
        }	// end of 'SendACK_FTL'

        
        /// <summary>
        /// Sends an FTL TEF frame, used here after a CRC error in a received frame and after an AT
        /// timeout on a control frame, and logs it on success.
        /// </summary>
        private bool SendTEF_FTL()
        {
            CFrame_Tx_FTL oFrame_Tx_FTL = new CFrame_Tx_FTL(string.Empty, CFrame.EFrameType.TEF);

            if( _oProtocol_FTL.TransmitFrame_FTL(oFrame_Tx_FTL) )
            {
                string strSendTEF = @"<<T_TEF>";     
                
                CArchiveEntry oArchiveEntry_SendTEF = new CArchiveEntry(DateTime.Now, oFrame_Tx_FTL.ArchiveType, strSendTEF);
    
                _oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry_SendTEF);

            	return(true);
            }
       	
        	return(false);
        }	// end of 'SendTEF_FTL'

        /// <summary>
        /// Retransmits the frame the send thread sent last, read from the static
        /// CExecuteDatagramList._oFrame_Tx. When that is not an FTL frame nothing is sent and false
        /// is returned.
        /// </summary>
        private bool   SendAgain_FTL()
        {
        	if(N_Thread_EDL.CExecuteDatagramList._oFrame_Tx is N_Frame.CFrame_Tx_FTL)
        	{
            	if(_oProtocol_FTL.TransmitFrame_FTL(N_Thread_EDL.CExecuteDatagramList._oFrame_Tx)) 
           		{
                	_oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now, N_Thread_EDL.CExecuteDatagramList._oFrame_Tx));

                	return(true);
            	}
        	}
        	return(false);
        }	// end of 'SendAgain_FTL'


    #region ::: --------------- Client Transmission ---------------

		/// <summary>
		/// Null until _LoadEMISTree builds a list from a tree file that passes validation.
		/// </summary>
		private N_TreeItem.CTreeItemList TreeItemList 
		{ 
			get
			{
				return(_oTreeItemList);
			} 
		}
		private CTreeItemList _oTreeItemList = null;
			
		public CMainForm()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Startup order matters: the configuration must exist first, the culture before any
		/// resource text, and the protocol type before MakeThisFormTopical labels it. Errors are
		/// only recorded here and shown in MainForm_Shown.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e)
		{
			_oConfig_XML = new N_Config_XML.CConfig_XML();
			
			
			_oMultiCulture = new CMultiCulture(_oConfig_XML.CultureName);

			// Static default dT timeout on the protocol class, taken from the configuration.
			CProtocol.DefaultTimeout_dT = _oConfig_XML.TimeoutdT;
			
			// An unknown protocol name does not stop loading; it is reported after the window is
			// shown.
			CProtocol.ValidateAndStoreProtocolType(_oConfig_XML.ProtocolType);
			if(CProtocol.ProtocolType_UNKNOWN)
			{
				_strMainFormLoadError = CMultiCulture.GetResourceString("_Unknown_Protocol") + " (" + _oConfig_XML.ProtocolType + ")";
				
				_bMainFormLoadError = true;
			}
			
			MakeThisFormTopical();

			
			_ComPortSelect.PreferedComPortNo                 = _oConfig_XML.ComPortNo;
			// The port selector looks up its own texts through the same culture resources.
			_ComPortSelect.Dictionary                        = new N_ComPortSelect.ComPortSelect.Dictionary_Delegate(CMultiCulture.GetResourceString);
			_ComPortSelect.MakeFormTopical();

			
			// Created after MakeThisFormTopical, which does not use it; MakeAllFormsTopical does,
			// and runs only after a culture change.
			_oActivityView = new CActivityView(_ActivityListView);
			
			// Creates the archive that the log view, the export and the SET acknowledgment
			// handling read from.
			CArchive.CreateArchive();
			
			// The one datagram list shared by typed commands, batch jobs, init datagrams and the
			// send thread.
			_oDatagramList = new N_DatagramList.CDatagramList();

			
			// The tree file is TreeName plus .xml beside the executable, checked against
			// EMISTree.xsd in the same folder.
			string strEMISTreeXml      = System.IO.Path.Combine(Application.StartupPath, _oConfig_XML.TreeName + ".xml");
			string strEMISTreeXsd      = System.IO.Path.Combine(Application.StartupPath, "EMISTree.xsd");

			// If the configured text matches an item of this drop-down list, setting Text selects
			// it and raises DeviceType_SelectedIndexChanged, which sets protocol and TreeName and
			// loads that tree. strEMISTreeXml was built before this line, so the load below still
			// uses the configured tree name.
			_DeviceType.Text     = _oConfig_XML.DeviceType;
			
			_LoadEMISTree(strEMISTreeXml, strEMISTreeXsd);

			
			// Opened later by ComPortSelectActivity.
			_oComPort = new CComPort();
			
			// Static events: the send thread reports each datagram for the combo box, and the FTL
			// TCP side reports commands and results. Their handlers marshal to the UI thread
			// themselves.
			CExecuteDatagramList.ComboBoxTextEvent      += new EventHandler<CDatagram>(ComboBoxText);
			
			CProtocol_FTL.OnNewCommandHandler      += new EventHandler<CProtocol_FTL.CTcpIpCommand>(ShowTcpIpComboBox);
			
			CProtocol_FTL.OnNewResultHandler       += new EventHandler<CProtocol_FTL.CTcpIpResult>(SetTreeValue);

		}	// end of 'MainForm_Load'
		
		
		private void MainForm_Shown(object sender, EventArgs e)
		{
			// The send thread reaches the combo box through this static field.
			CExecuteDatagramList._ThCopyOfDatagramLineComboBox = _DatagramLine_ComboBox;
           
            Text = _strVersion;
            
            // Sample FTL command lines are put at the top of the combo box list.
            if(CProtocol.ProtocolType_FTL)
            {
	            _DatagramLine_ComboBox.Items.Insert(0, @"SET,FTL,SYSTEM,DateTime=20161224200000");
	            _DatagramLine_ComboBox.Items.Insert(1, @"ENQ,FTL,SYSTEM,FTL_Vers");
	            _DatagramLine_ComboBox.Items.Insert(2, @"ENQ,FTL,SYSTEM,DateTime");
	            _DatagramLine_ComboBox.Items.Insert(3, @"ENQ,FTL,SYSTEM,DlgTreeItemList");

	            _DatagramLine_ComboBox.Items.Insert(4, @"SET,FTL,PRN,Tx_Text=Hallo Welt");
	            
	            _DatagramLine_ComboBox.Items.Insert(5, "SET,FTL,FS,CWD=xX");

	            // Inserting at 5 a second time puts this line before the CWD=xX line, which moves
	            // to index 6.
	            _DatagramLine_ComboBox.Items.Insert(5, "SET,FTL,FS,CWD=dT");
			}
			
            // Load errors are shown here, over the visible window.
            if(_bMainFormLoadError)
            {
            	N_Beep.CBeep.MessageBeep(N_Beep.CBeep.EBeepType.BEEP_EXCLAMATION);
            	MessageBox.Show(_strMainFormLoadError, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}	// end of 'MainForm_Shown'
		
		/// <summary>
		/// Opens the culture dialog; an accepted, different culture relabels the forms, logs the
		/// change and saves it to the configuration object.
		/// </summary>
		private void FlagPanel_Click(object sender, string strCurrentCultureName)
		{
		    // The flag panel stays disabled while the modal dialog is open and is enabled again
		    // afterwards, whether or not the culture changed.
		    _FlagPanel.Enabled = false;
		    
		    CMultiCultureForm  MultiCultureForm_Dlg = new CMultiCultureForm(_FlagsIcons);

		    if (MultiCultureForm_Dlg.ShowDialog() == DialogResult.OK)
            {
            	// NewCurrentCulture runs only when the language differs, because of the
            	// short-circuit &&; if it returns false nothing else changes.
            	if((MultiCultureForm_Dlg.ImageData.Language != strCurrentCultureName) && _oMultiCulture.NewCurrentCulture(MultiCultureForm_Dlg.ImageData.Language))
            	{
            		MakeAllFormsTopical();
            		
            		string strArchive = CMultiCulture.GetResourceString("_New_Current_Culture") + ": " + MultiCultureForm_Dlg.ImageData.Language;
            		
            		_oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now, CArchiveEntry.EArchiveType.TEXT, strArchive));
            		
            		_oConfig_XML.CultureName = MultiCultureForm_Dlg.ImageData.Language;
            	}
            }
            
        	_FlagPanel.Enabled = true;
		}

        #region ::: --------------- Click events - tree ------------

        /// <summary>
        /// A double left click on a tree item with read access sends its read datagram. Ignored
        /// while a transaction runs, before a tree view exists, or off an item (index below 0).
        /// </summary>
        private void ItemTree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (CProtocol.TransactionRunning)
            {
                return;
            }
            
            if(_oTreeView == null) return;

            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            int   iTreeItemIndex = _oTreeView.GetTreeItemIndex( (TreeView)sender, e);
            
            if(iTreeItemIndex < 0) return;
	           
         	ShowTreePathValue(TreeItemList.GetTreePath(iTreeItemIndex));
        	
        	CTreeItem   oTreeItem   = TreeItemList.GetTreeItem(iTreeItemIndex);
        	// Items without any read access do nothing on double click.
        	if(oTreeItem.TreeItemAttribute.AnyReadAccess == false)
	        {
	        }
	        else
	        {
            	CDatagram Datagram = TreeItemList.GetREADDatagramOfTreeItem(iTreeItemIndex);
            
            	if (Datagram != null)
				{
            		// Over TCP the datagram text is framed by the FTL protocol object and written
            		// at once, without the send thread.
            		if(_bTcpIpActive)
            		{
            			byte[] atByteCommandBuffer = _oProtocol_FTL.Build_FTL_TcpIp(Datagram.DatagramStr);
            			
              	  		_oProtocol_FTL.WriteTcpIpData(atByteCommandBuffer);
            		}
            		else
            		{
                		// Serial path: the datagram is queued and the send thread started.
                		ExecuteDatagramList(Datagram);
                	}
            	}
			}
        }	// end of 'ItemTree_MouseDoubleClick'

        /// <summary>
        /// A right click opens a modal detail dialog for the item and, on OK, queues and sends the
        /// datagram it returns; a left click only shows the item's tree path.
        /// </summary>
        void ItemTree_MouseDown(object sender, MouseEventArgs e)
        {
            if (CProtocol.TransactionRunning)
            {
                return;
            }
            
            if(_oTreeView == null) return;

            int   iTreeItemIndex = _oTreeView.GetTreeItemIndex( (TreeView)sender, e);
            
            if(iTreeItemIndex < 0) return;

            if (e.Button == MouseButtons.Right)
            {
	            ShowTreePathValue(TreeItemList.GetTreePath(iTreeItemIndex));

                // Any earlier dialog is closed first, with errors ignored, and a new one is made,
                // so each right click gets fresh dialog state.
                if(_oShowItemDetails_Dlg == null) _oShowItemDetails_Dlg = new CTreeItemContext_Dlg();
                else
                {
                	try
                	{
                		_oShowItemDetails_Dlg.Close();
                	}
                	catch {}
                	
                	_oShowItemDetails_Dlg = new CTreeItemContext_Dlg();
                }

                _oShowItemDetails_Dlg.SetTreeItemContextData(TreeItemList, iTreeItemIndex);
                // ShowDialog blocks until the dialog closes; its DialogResult then decides whether
                // anything is sent.
                _oShowItemDetails_Dlg.ShowDialog();
                
                if (_oShowItemDetails_Dlg.DialogResult == DialogResult.OK)
                {
	                CDatagram  Datagram = _oShowItemDetails_Dlg.DlgDatagram;
	               
	                if (Datagram != null) ExecuteDatagramList(Datagram);
                }

            }
            else if (e.Button == MouseButtons.Left)
            {
	            ShowTreePathValue(TreeItemList.GetTreePath(iTreeItemIndex));
            }
        }	// end of 'ItemTree_MouseDown'
		
        #endregion ::: --------------- Click events - tree ------------

        #region ::: --------------- Click events - Execute Datagram ------------

        /// <summary>
        /// Sends the combo box text: over TCP as FTL bytes at once, otherwise parsed by
        /// ExecuteDatagram and queued. Ignored while a transaction runs.
        /// </summary>
        void Send_Click(object sender, EventArgs e)
        {
        	if (CProtocol.TransactionRunning) return;
            
            Debug.Write("\n::: Send_Click\n");
            
            if(_bTcpIpActive)
			{
				byte[] atByteCommandBuffer = _oProtocol_FTL.Build_FTL_TcpIp(_DatagramLine_ComboBox.Text);
            			
            	_oProtocol_FTL.WriteTcpIpData(atByteCommandBuffer);
            }
            else
            {
	            ExecuteDatagram(_DatagramLine_ComboBox.Text);
            }
        }	// end of 'Send_Click'

        /// <summary>
        /// Enter does what the send button does, but beeps instead of returning silently while a
        /// transaction runs.
        /// </summary>
        void ComboBoxLine_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (CProtocol.TransactionRunning)
                {
                    N_Beep.CBeep.MessageBeep(N_Beep.CBeep.EBeepType.BEEP_EXCLAMATION);
                    return;
                }
                
                Debug.Write("\n::: ComboBoxLine_KeyDown\n");
                
	            if(_bTcpIpActive)
				{
					byte[] atByteCommandBuffer = _oProtocol_FTL.Build_FTL_TcpIp(_DatagramLine_ComboBox.Text);
            			
            		_oProtocol_FTL.WriteTcpIpData(atByteCommandBuffer);
            	}
	            else
	            {
		            ExecuteDatagram(_DatagramLine_ComboBox.Text);
        		}
            }
        }	// end of 'ComboBoxLine_KeyDown'

        /// <summary>
        /// Turns a command line into a queued datagram. A leading NOT_LAST_EXECUTABLE character is
        /// removed and marks the datagram type; otherwise the text goes unchanged with the current
        /// protocol type. Null or empty text does nothing.
        /// </summary>
        private void ExecuteDatagram(string strDatagram)
        {
            if(string.IsNullOrEmpty(strDatagram)) return;
			
            if(strDatagram[0] == C_FTL.NOT_LAST_EXECUTABLE_Char)
            {
                ExecuteDatagramList(new CDatagram(CProtocol.ProtocolType, CDatagram.EDatagramType.NOT_LAST_EXECUTABLE, strDatagram.Remove(0, 1)));
            }
            else
            {
                ExecuteDatagramList(new CDatagram(CProtocol.ProtocolType, strDatagram));
            }
        }	// end of 'ExecuteDatagram'

        /// <summary>
        /// The button is disabled during the loop; each tree item's variable value is cleared by
        /// index, and one log line records it.
        /// </summary>
        private void Button_DeleteAllValues_Click(object sender, EventArgs e)
        {
            _Button_DeleteAllValues.Enabled = false;
			
            for (int i = 0; i < TreeItemList.GenTreeItemList.Count; i++)
            {
	            TreeItemList.ClearVariableValue(i);
	        }
            
            string strArchive = CMultiCulture.GetResourceString("_Clear_all_Values");
            
    		_oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now, CArchiveEntry.EArchiveType.TEXT, strArchive));

    		_Button_DeleteAllValues.Enabled = true;
        }	// end of 'Button_DeleteAllValues_Click'

        /// <summary>
        /// Overload with a sender parameter, so it fits a handler taking a sender and a datagram.
        /// </summary>
        private void  ExecuteDatagramList(object sender, CDatagram  oDatagram)
        {
            ExecuteDatagramList(oDatagram);
        }	// end of 'ExecuteDatagramList'
        
        /// <summary>
        /// Appends the datagram to the shared list, then starts a send run on that list.
        /// </summary>
        private void  ExecuteDatagramList(CDatagram  oDatagram)
        {
            _oDatagramList.Add(oDatagram);

           	ExecuteDatagramList();
        }	// end of 'ExecuteDatagramList'
        
        /// <summary>
        /// Starts a send run: logs an error and returns if no protocols are initialized, otherwise
        /// disables the send and test buttons, resets the FTL timeout count and starts a new thread
        /// running CExecuteDatagramList.SendThread on the shared list. TransactionReady enables the
        /// buttons again.
        /// </summary>
        private void  ExecuteDatagramList()
        {
        	if(_bProtocolsInitialized == false) 
        	{
        		_oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now, CArchiveEntry.EArchiveType.ERROR, @"Port / " + CMultiCulture.GetResourceString("_Protocols") + @" " + CMultiCulture.GetResourceString("_NOT_initialized")));

        		return;
        	}
        	
            DisableAllExecutes();

 			_iTimeoutCounter_FTL             = 0;

 			Debug.Write("\n### ExecuteDatagramList\n");
 			
 			// A new thread per run; _oSendThread keeps only the latest one.
 			_oSendThread      = new Thread(new ParameterizedThreadStart(CExecuteDatagramList.SendThread));
 			_oSendThread.Start(_oDatagramList);
			
        }	// end of 'ExecuteDatagramList'
    #endregion ::: --------------- Click events - Execute Datagram ------------
    #endregion ::: --------------- Client Transmission ---------------

        
        #region ::: --------------- COM Port Interface ------------

        /// <summary>
        /// Port selector event, forwarded to the overload below.
        /// </summary>
        private void ComPortSelectActivity(object sender, CComPortSelectActivity e)
        {
            ComPortSelectActivity( e);
        }

        /// <summary>
        /// Opens or closes the COM port on the selector's request, builds or tears down both
        /// protocol objects, reports the outcome to the selector and the log, and after a good open
        /// queues one init datagram and runs it. Other activities return without reporting a
        /// result.
        /// </summary>
        private void ComPortSelectActivity(CComPortSelectActivity oComPortSelectActivity)
        {
            CArchiveEntry.EArchiveType eArchiveType = CArchiveEntry.EArchiveType.unknown;

            string sMsg = @"COM" + oComPortSelectActivity.ComPortNo + @" " + CMultiCulture.GetResourceString("_Interface");

            if (oComPortSelectActivity.Activity == CComPortSelectActivity.EActivity.OPEN)
            {
                if (_oComPort.Open(oComPortSelectActivity.ComPortNo))
                {
                    oComPortSelectActivity.Success = true;
                    
                    // Both protocol objects share the one port and the same receive and timeout
                    // handlers; FrameReceived tells them apart by frame type.
                    _oProtocol_FAS = new CProtocol_FAS(_oComPort);
					_oProtocol_FAS.RxFrameReadyEvent    += this.FrameReceived;
					_oProtocol_FAS.ProtocolTimeoutEvent += this.ProtocolTimeout;

                    _oProtocol_FTL = new CProtocol_FTL(_oComPort);
					_oProtocol_FTL.RxFrameReadyEvent    += this.FrameReceived;
					_oProtocol_FTL.ProtocolTimeoutEvent += this.ProtocolTimeout;
                    
                    _bProtocolsInitialized = true;

                    eArchiveType = CArchiveEntry.EArchiveType.COMPORT_OPEN_SUCCESS;
                    
                    // The baud rate in the message is fixed text, not read from the port.
                    sMsg = sMsg + @" " + CMultiCulture.GetResourceString("_opened") + @" (9600 Baud)";
                    			
                }
                else
                {
                    oComPortSelectActivity.Success = false;
                    
                	// A failed open also closes protocol objects left from an earlier open.
                	CloseProtocol();
                	
                    _bProtocolsInitialized   = false;

                    eArchiveType = CArchiveEntry.EArchiveType.COMPORT_OPEN_ERROR;

                    sMsg = sMsg + @" OPEN-Error";
                }

            }
            else if (oComPortSelectActivity.Activity == CComPortSelectActivity.EActivity.CLOSE)
            {
                _oComPort.Close();

                oComPortSelectActivity.Success = true;

            	CloseProtocol();
            	
                eArchiveType = CArchiveEntry.EArchiveType.COMPORT_CLOSE;

                sMsg = sMsg + @" " + CMultiCulture.GetResourceString("_closed");
            }
            else
            {
                return;
            }

            // The activity, with Success set, is passed back to the selector.
            _ComPortSelect.ComPortSelectActivityResult = oComPortSelectActivity;

            _oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now, eArchiveType, sMsg));
            
            if (oComPortSelectActivity.Activity == CComPortSelectActivity.EActivity.OPEN)
            {
            	if(oComPortSelectActivity.Success)
            	{
                 	// Anything still queued is dropped, so the init datagram runs alone.
                 	_oDatagramList.Clear();
           		
            		_Button_DeleteAllValues.Visible = true;
            		
            		// FTL starts with a version query, FAS with a SET ping.
            		if(CProtocol.ProtocolType_FTL)
            		{
						_oDatagramList.Add(new CDatagram(CProtocol.EProtocolType.FTL, "ENQ,FTL,SYSTEM,FTL_Vers"));
					}
            		else
            		{
						_oDatagramList.Add(new CDatagram(CProtocol.EProtocolType.FAS, "SET,ADMIN,PROTOCOL,Ping=COM-Init"));
					}
            		
            		
            		
					Debug.Write("\n::: Init\n");
          			
            		ExecuteDatagramList();
            	}
            }
        }	// end of 'ComPortSelectActivity'
        	
        /// <summary>
        /// The receive and timeout handlers are detached before closing, so a late frame or timeout
        /// no longer reaches this form.
        /// </summary>
        private void CloseProtocol()
        {
           	// Cleared first, so ExecuteDatagramList refuses to start until the port is opened
           	// again.
           	_bProtocolsInitialized   = false;

            if(_oProtocol_FAS != null)
            {
				_oProtocol_FAS.RxFrameReadyEvent    -= this.FrameReceived;
				_oProtocol_FAS.ProtocolTimeoutEvent -= this.ProtocolTimeout;
				_oProtocol_FAS.Close_FAS();
				
				_oProtocol_FAS = null;
            }

            if(_oProtocol_FTL != null)
            {
				_oProtocol_FTL.RxFrameReadyEvent    -= this.FrameReceived;
				_oProtocol_FTL.ProtocolTimeoutEvent -= this.ProtocolTimeout;
				_oProtocol_FTL.Close_FTL();
				
				_oProtocol_FTL = null;
            }
        }	// end of 'CloseProtocol'
        
        #endregion ::: --------------- COM Port Interface ------------

        
    #region FTL   --- Protocol ----------------------------------------------
        /// <summary>
        /// Handles one received FTL frame. Data frames are logged, collected or applied to the tree
        /// and always answered with ACK; control frames end the succession or trigger a resend; bad
        /// frames are logged, and a CRC error is answered with TEF.
        /// </summary>
        private void FrameReceived_FTL(CFrame_Rx_FTL oFrame_Rx_FTL)
        {
            CArchiveEntry     oArchiveEntry = null;

            if(oFrame_Rx_FTL.NoFrameError)
            {
                if( oFrame_Rx_FTL.IsDataFrame)
                {
                    oArchiveEntry = new CArchiveEntry(DateTime.Now, oFrame_Rx_FTL);

                    _oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry);
					
                    // ADF frames only add their content to the summary; the tree is not updated
                    // until a following data frame closes the collection.
                    if(oFrame_Rx_FTL.IsADFFrame)
                    {
                    	_strADF_Summary_Rx = _strADF_Summary_Rx + oFrame_Rx_FTL.ContentOfFrame;
                    }
				    else if(string.IsNullOrEmpty(_strADF_Summary_Rx))
                    {
                    	// A single data frame with no collection open goes straight to the tree.
                    	SetTreeVariableValue_Invoke(oArchiveEntry);
                    }
                    else
                    {
                        // A closing frame adds its own content, and the whole summary is logged as
                        // one entry, typed EOR or otherwise EOT, and applied to the tree. Example:
                        // ADF "A", ADF "B", then EOR "C" give one EOR entry with text "ABC".
                        _strADF_Summary_Rx =  _strADF_Summary_Rx + oFrame_Rx_FTL.ContentOfFrame;
				    	
                        if(oFrame_Rx_FTL.IsEORFrame)
                    		oArchiveEntry = new CArchiveEntry(DateTime.Now, oFrame_Rx_FTL.ProtocolType, CArchiveEntry.EArchiveType.INPUT_ADF_SUMM_EOR, _strADF_Summary_Rx);
                    	else
                    		oArchiveEntry = new CArchiveEntry(DateTime.Now, oFrame_Rx_FTL.ProtocolType, CArchiveEntry.EArchiveType.INPUT_ADF_SUMM_EOT, _strADF_Summary_Rx);
                    	
                    	// Emptied so the next ADF frame starts a new summary.
                    	_strADF_Summary_Rx = string.Empty;
                    	
                    	_oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry);
                    
                    	SetTreeVariableValue_Invoke(oArchiveEntry);
                    }
                    
                    // Every data frame, ADF or not, is acknowledged after it has been handled.
                    SendACK_FTL();
                }
                else
                {
                    // The ACK test stands apart from the chain below, so an ACK frame is also
                    // checked against SYN, CAN, TEF and NAK.
                    if( oFrame_Rx_FTL.IsACKFrame)
                    {
                        oArchiveEntry = new CArchiveEntry(DateTime.Now, oFrame_Rx_FTL.ArchiveType, @"<a_ACK>>");
                    	
                        _oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry);
                    
                    	// As with FAS, the archive's last SET entry is applied to the tree once
                    	// the device acknowledges it.
                    	if (CArchive.LastOpCodeIsSet) SetTreeVariableValue_Invoke(CArchive.LastSetArchiveEntry);
                    	
                    	Debug.Write("\n<a_ACK>> FrameSuccessionReady\n");
						N_Protocol.CProtocol.FrameSuccessionRunning = false;
                    }
                    
                    // SYN is logged and changes nothing else, so the succession keeps running.
                    if( oFrame_Rx_FTL.IsSYNFrame)
                    {
                        oArchiveEntry = new CArchiveEntry(DateTime.Now, oFrame_Rx_FTL.ArchiveType, @"<a_SYN>>");
                    	
                        _oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry);
                    }
                    else if( oFrame_Rx_FTL.IsCANFrame)
                    {
                        oArchiveEntry = new CArchiveEntry(DateTime.Now, oFrame_Rx_FTL.ArchiveType, @"<c_CAN>>");
                    	
                        _oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry);
                    	
                    	Debug.Write("\n<a_CAN>> FrameSuccessionReady\n");
						N_Protocol.CProtocol.FrameSuccessionRunning = false;
                    }
                    else if( oFrame_Rx_FTL.IsTEFFrame)
                    {
                        oArchiveEntry = new CArchiveEntry(DateTime.Now, oFrame_Rx_FTL.ArchiveType, @"<t_TEF>>");
                    	
                        _oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry);
                    	
                        // On TEF the last sent frame is transmitted again and the succession keeps
                        // running.
                        SendAgain_FTL();
                    }
                    else if( oFrame_Rx_FTL.IsNAKFrame)
                    {
                        // The NAK's content is shown in parentheses in the log text.
                        oArchiveEntry = new CArchiveEntry(DateTime.Now, oFrame_Rx_FTL.ArchiveType, "<n_NAK(" + oFrame_Rx_FTL.ContentOfFrame + ")>>");
                    	
                        _oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry);
                    	
                    	Debug.Write("\n<a_NAK>> FrameSuccessionReady\n");
						N_Protocol.CProtocol.FrameSuccessionRunning = false;
                    }
                }
            }
            else
            {
            	oArchiveEntry = new CArchiveEntry(DateTime.Now, CArchiveEntry.EArchiveType.ERROR, oFrame_Rx_FTL.DebugFrame);
            
                _oActivityView.ShowArchiveEntry_Invoke(oArchiveEntry);

                // A CRC error is answered with TEF and the succession keeps running; any other
                // frame error ends it.
                if(oFrame_Rx_FTL.FrameError == CFrame.EFrameError.WRONG_CRC16) SendTEF_FTL();
                else
                {
                	N_Protocol.CProtocol.FrameSuccessionRunning = false;
                }
			}
            
            oFrame_Rx_FTL.ClearBuffer();
        }	// end of 'FrameReceived_FTL'

    // end of "FTL   --- Protocol"
    #endregion FTL   --- Protocol ----------------------------------------------
    
    private void ComboBoxText(object sender, CDatagram oDatagram)
    {
    	// Shows a datagram the send thread reports in the combo box, in the form ExecuteDatagram
    	// reads back.
    	string strDatagram;
    	
    	// A datagram containing the FMC key path, case-insensitively, is shown as
    	// FMCKeyPathDummy instead of its real text.
    	if(!(oDatagram.DatagramStr.ToUpper().IndexOf(N_Protocol.CProtocol.FMCKeyPathToUpper) == -1))	strDatagram = N_Protocol.CProtocol.FMCKeyPathDummy;
    	else        																					strDatagram = oDatagram.DatagramStr;
    	
        // The NOT_LAST_EXECUTABLE marker is put back in front, so sending the shown line again
        // gives a datagram of the same type.
        if(oDatagram.DatagramType == CDatagram.EDatagramType.NOT_LAST_EXECUTABLE) strDatagram = strDatagram.Insert(0, C_FTL.NOT_LAST_EXECUTABLE_Char.ToString());
        
        ComboBoxText_Invoke(strDatagram);
    }
    
    // Ist notwendig, da diese Form nicht thread save ist.
    // Ein Aufruf aus einem anderen TAsk muss zum Task dieser Form umgeleitet werden.
    private void ComboBoxText_Invoke(string strComboBoxText)
    {
        // Invoke runs the overload below on the combo box's UI thread and blocks the calling
        // thread until it has finished.
        if (_DatagramLine_ComboBox.InvokeRequired)
        {
            _DatagramLine_ComboBox.Invoke(new String_Delegate(ComboBoxText), strComboBoxText);
        }
        else
        {
            ComboBoxText(strComboBoxText);
        }
    }

    /// <summary>
    /// Puts the text at the top of the list unless the first item already starts with it, then
    /// shows it in the edit field.
    /// </summary>
    private void ComboBoxText(string strComboBoxText)
    {
        // FindString returns the index of the first item starting with the text, ignoring case, or
        // -1; only a match at index 0 skips the insert. Example: with items
        // "ENQ,FTL,SYSTEM,DateTime" and "ENQ,A", the text "ENQ,A" is found at 1 and is inserted
        // again at 0.
        if (_DatagramLine_ComboBox.FindString(strComboBoxText) != 0)
        {
            _DatagramLine_ComboBox.Items.Insert(0, strComboBoxText);
        }

        _DatagramLine_ComboBox.Text = strComboBoxText;
    }
    

    #region MultiCulture

        /// <summary>
        /// Builds the version text for the given culture and shows it as the window title; the same
        /// field feeds the exported document header.
        /// </summary>
        private void VersionStringInHeader(string strCurrentCultureName)
        {
            _strVersion = N__MainForm.C_MainForm.CreateVersionString(strCurrentCultureName);
            
            Text = _strVersion;
        }

        /// <summary>
        /// Relabels this form, the port selector and the log view after a culture change; it needs
        /// _oActivityView, so it is only valid after MainForm_Load.
        /// </summary>
        private void MakeAllFormsTopical()
        {
            MakeThisFormTopical();
            _ComPortSelect.MakeFormTopical();
            _oActivityView.MakeThisViewTopical();
        }

        /// <summary>
        /// Sets this form's texts for the current culture: title, flag, protocol label, buttons,
        /// group and context menu.
        /// </summary>
        private void MakeThisFormTopical()
        {
            VersionStringInHeader(_oMultiCulture.CurrentCulture);
            
            if(_oConfig_XML.ShowCulture)
            {
            	int iImageIdx = MultipleCulturePanel.GetImageIndex(_FlagsIcons, _oMultiCulture.CurrentCulture);
            
            	// A culture with no flag in _FlagsIcons hides the flag panel.
            	if(iImageIdx >= 0) _FlagPanel.SetCurrentImage(_FlagsIcons, iImageIdx);
            	else               _FlagPanel.Visible = false;
            }
			
            string strProtocol = CMultiCulture.GetResourceString("_Protocol");
			// With ShowProtocolType off, the label shows only the word for protocol. Example: FTL
			// gives the _Protocol text followed by " (FTL)", an unknown type gives " (???)".
			if(_oConfig_XML.ShowProtocolType)
        	{
            	if(CProtocol.ProtocolType_UNKNOWN)  strProtocol = strProtocol + @" (???)";
            	else                                strProtocol = strProtocol + @" (" + CProtocol.ProtocolType.ToString() + @")";
            }
            
            _ProtocolLabel.Text       = strProtocol;
            _SendButton.Text          = CMultiCulture.GetResourceString("_transmit");

            
            _ReportCounterLabel.Text  = CMultiCulture.GetResourceString("_ReportCounter") + @":";


			_Group_DeviceType.Text    = CMultiCulture.GetResourceString("_DeviceType");
			_Button_ActivateTCPIP.Text= CMultiCulture.GetResourceString("_Activate");

			
            MakeThisContextTopical();
            
        }	// end of 'MakeThisFormTopical'

        /// <summary>
        /// The path label is hidden at start and becomes visible with the first tree click.
        /// </summary>
        private void ShowTreePathValue(string strTreePathValue)
        {
        	if(!_LabelTreePath.Visible) _LabelTreePath.Visible = true;

        	_LabelTreePath.Text = strTreePathValue;
        }	// end of 'ShowTreeValue'
        
    #endregion   MultiCulture

        /// <summary>
        /// Counterpart of TransactionReady; while these are disabled, no second run can be started
        /// from these buttons.
        /// </summary>
        private void DisableAllExecutes()
        {
            _SendButton.Enabled       = false;
            _Test_Button_1.Enabled    = false;
            _Test_Button_2.Enabled    = false;
        }

        /// <summary>
        /// Marshals TransactionReady onto the UI thread; the empty string only fills the
        /// String_Delegate parameter.
        /// </summary>
        private void TransactionReady_Invoke()
        {
        	if(InvokeRequired)
        	{
            	Invoke(new String_Delegate(TransactionReady), @"");
        	}
        	else
        	{
        		TransactionReady(@"");
        	}
        }
        
        /// <summary>
        /// Ends the transaction: clears the running flag and the transaction's protocol type on the
        /// protocol class, and enables the send and test buttons again.
        /// </summary>
        private void TransactionReady(string strNull)
        {
			N_Protocol.CProtocol.TransactionRunning = false;
			
			Debug.Write("\nCProtocol.TransactionRunning = <false>\n");

			N_Protocol.CProtocol.ProtocolTypeTransaction       = N_Protocol.CProtocol.EProtocolType.unknown;
			
            _SendButton.Enabled       = true;

            _Test_Button_1.Enabled    = true;
            _Test_Button_2.Enabled    = true;
        }	// end of 'TransactionReady'


        /// <summary>
        /// Abort then Join waits for a started send thread to end before the port is closed.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        	if(_oSendThread != null)
        	{
        		_oSendThread.Abort();
        		_oSendThread.Join();
        	}
        	
            _oComPort.Close();
        }	// end of 'MainForm_FormClosing'
        
        /// <summary>
        /// Closing this form ends the whole application.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        	Application.Exit();
        }
        /// <summary>
        /// A click in the log list enables the send button again, whatever the transaction state.
        /// </summary>
        private void _ActivityListView_Click(object sender, EventArgs e)
        {
        	_SendButton.Enabled = true;
        }
        
		private void _Test_Button_1_Click(object sender, EventArgs e)
		{
		}
		
		private void _Test_Button_2_Click(object sender, EventArgs e)
		{
		}
		
        /// <summary>
        /// Copies the texts of the first selected row's sub-items into a local array.
        /// </summary>
        private void _ActivityListView_DoubleClick(object sender, EventArgs e)
        {
            if (sender is System.Windows.Forms.ListView)
            {
                System.Windows.Forms.ListView oListView = (System.Windows.Forms.ListView)sender;
                
                ListView.SelectedListViewItemCollection oSelectedItems = oListView.SelectedItems;
                ListViewItem oSelectedItem = oSelectedItems[0];
                
                string[] SubItemEntries = new string[oSelectedItem.SubItems.Count];
                
                for (int i = 0; i < oSelectedItem.SubItems.Count; i++)
                {
                    SubItemEntries[i] = oSelectedItem.SubItems[i].Text;
                }
            }
        }

        /// <summary>
        /// Maps the device type list to protocol and tree file: index 0 uses FAS and the Dok411
        /// tree, 1 and 2 use FTL with the EMIS2-FTL and EMIS4 trees, and 3 uses FTL with the
        /// MultiTask tree and is the only one enabling the TCP group. The choice is saved to the
        /// configuration object and the tree reloaded.
        /// </summary>
        private void DeviceType_SelectedIndexChanged(object sender, EventArgs e)
        {
        	string strEMISTreeXml      = System.IO.Path.Combine(Application.StartupPath, _oConfig_XML.TreeName + ".xml");
			string strEMISTreeXsd      = System.IO.Path.Combine(Application.StartupPath, "EMISTree.xsd");

        	if(_DeviceType.SelectedIndex == 0)
        	{
        		CProtocol.ValidateAndStoreProtocolType(@"FAS");
        		_ProtocolLabel.Text = "Protocol (FAS)";
        		
        		_Group_TCPIP.Enabled = false;
        		_oConfig_XML.TreeName = @"EMISTree_EMIS2_Dok411";
        	}
        	else if(_DeviceType.SelectedIndex == 1)
        	{
        		CProtocol.ValidateAndStoreProtocolType(@"FTL");
        		_ProtocolLabel.Text = "Protocol (FTL)";

        		_Group_TCPIP.Enabled = false;
        		_oConfig_XML.TreeName = @"EMISTree_EMIS2_FTL";
        	}
        	else if(_DeviceType.SelectedIndex == 2)
        	{
        		CProtocol.ValidateAndStoreProtocolType(@"FTL");
        		_ProtocolLabel.Text = "Protocol (FTL)";
        		
        		_Group_TCPIP.Enabled = false;
        		_oConfig_XML.TreeName = @"EMISTree_EMIS4";
        	}
        	else if(_DeviceType.SelectedIndex == 3)
        	{
        		CProtocol.ValidateAndStoreProtocolType(@"FTL");
        		_ProtocolLabel.Text = "Protocol (FTL)";

        		_Group_TCPIP.Enabled = true;
        		
        		_oConfig_XML.TreeName = @"EMISTree_MultiTask";
        	}
        	
        	_oConfig_XML.DeviceType = _DeviceType.Text;
        	
        	// Rebuilt because TreeName was changed above. Example: index 2 gives
        	// EMISTree_EMIS4.xml in the startup folder.
        	strEMISTreeXml      = System.IO.Path.Combine(Application.StartupPath, _oConfig_XML.TreeName + ".xml");
        	
        	_LoadEMISTree(strEMISTreeXml, strEMISTreeXsd);
        }	// end of 'DeviceType_SelectedIndexChanged'
        
        /// <summary>
        /// Validates the tree XML against the schema and builds a new item list only when it
        /// passes; on failure the error is recorded and the previous list stays. A tree view is
        /// made when the current list has items.
        /// </summary>
        private void _LoadEMISTree(string strEMISTreeXml, string strEMISTreeXsd)
        {
			if(CXMLValidation.XmlValidationOK(strEMISTreeXml, strEMISTreeXsd))  _oTreeItemList  = new CTreeItemList(strEMISTreeXml);
			else                                                               
			{
				_strMainFormLoadError = CXMLValidation.ValidationError;
				
				_bMainFormLoadError = true;
			}
			
            if (TreeItemList != null)
            {
                if (TreeItemList.ValidationErrorCounter > 0)
                {
                    // Item-level validation errors do not stop loading; their count is written
                    // into the path label.
                    _LabelTreePath.Text = @"ValidationErrorCounter: " + TreeItemList.ValidationErrorCounter;
                }

                if (TreeItemList.GenTreeItemList.Count > 0)
                {
                    _oTreeView = new CTreeView(_BrileViaTree, TreeItemList);
                }
            }
        }	// end of '_LoadEMISTree'

        /// <summary>
        /// Toggles the TCP link of the FTL protocol. Connecting asks for address and port, saves
        /// them to the configuration object, and on success locks the port and device selectors and
        /// sends a version query over TCP; disconnecting unlocks them.
        /// </summary>
        private void _Button_ActivateTCPIP_Click(object sender, EventArgs e)
        {
        	if(!_bTcpIpActive)
        	{
        		string strIPAddress = _oConfig_XML.TcpIpAddress;
        		string strIPPort    = _oConfig_XML.TcpIpPort;

        		// An FTL protocol object on the serial port object is created when none exists,
        		// without attaching this form's frame and timeout handlers.
        		if(_oProtocol_FTL == null) _oProtocol_FTL = new CProtocol_FTL(_oComPort);
        		
              _fTcpIpBox = new ConnectTcpIp_MessageBox(strIPAddress, strIPPort, CMultiCulture.GetResourceString("_connect"));
                
				if (_fTcpIpBox.ShowDialog() == DialogResult.OK)
        		{
           			// The entered address and port are saved even when the connection then fails.
           			_oConfig_XML.TcpIpAddress = _fTcpIpBox.strIpAddress;
           			_oConfig_XML.TcpIpPort    = _fTcpIpBox.strIpPort;
           			
        			if(_oProtocol_FTL.ConnectTcpIp(_fTcpIpBox.strIpAddress, _fTcpIpBox.strIpPort))
        			{
        				_ComPortSelect.Enabled    = false;
        				_Group_DeviceType.Enabled = false;
        				
						_Button_ActivateTCPIP.Text      = CMultiCulture.GetResourceString("_disconnect");
           				_Button_ActivateTCPIP.BackColor = Color.LightGreen;
           				
           				_bTcpIpActive = true;
           				
        				if(_oShowItemDetails_Dlg == null) _oShowItemDetails_Dlg = new CTreeItemContext_Dlg();
           				
           				 _oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now, CArchiveEntry.EArchiveType.COMPORT_OPEN_SUCCESS, "TCP-IP " + CMultiCulture.GetResourceString("_connected")));
        
						string strDatagram = "ENQ,FTL,SYSTEM,FTL_Vers";
						
						byte[] atByteCommandBuffer = _oProtocol_FTL.Build_FTL_TcpIp(strDatagram);

						_oProtocol_FTL.WriteTcpIpData(atByteCommandBuffer);	
           			}
        			else
        			{
        				 _oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now, CArchiveEntry.EArchiveType.ERROR, "TCP-IP " + CMultiCulture.GetResourceString("_not_connected")));
           			}
        		}
        	}
        	else
        	{
        		_oProtocol_FTL.DisconnectTcpIp();
        			
        		_ComPortSelect.Enabled    = true;
        		_Group_DeviceType.Enabled = true;
        		
				_Button_ActivateTCPIP.Text      = CMultiCulture.GetResourceString("_Activate");
           		_Button_ActivateTCPIP.BackColor = SystemColors.ButtonFace;

           		_bTcpIpActive = false;
           		
                _oActivityView.ShowArchiveEntry_Invoke(new CArchiveEntry(DateTime.Now, CArchiveEntry.EArchiveType.COMPORT_CLOSE, "TCP-IP " + CMultiCulture.GetResourceString("_disconnected")));

        	}
        }	// end of '_Button_ActivateTCPIP_Click'
        
        
        /// <summary>
        /// Shows a command reported by the FTL TCP side in the combo box through the thread-safe
        /// helper.
        /// </summary>
        private void ShowTcpIpComboBox(object sender, CProtocol_FTL.CTcpIpCommand oCommandComboBox)
        {
        	ComboBoxText_Invoke(oCommandComboBox.strCommand);
        }	// end of 'ShowTcpIpComboBox'
        
        /// <summary>
        /// Turns a TCP result into an archive entry and applies it to the tree; the entry is not
        /// shown in the log here.
        /// </summary>
        private void SetTreeValue(object sender, CProtocol_FTL.CTcpIpResult oTreeEntry)
        {
        	CArchiveEntry oArchiveEntry = new CArchiveEntry(oTreeEntry.oDateTime, oTreeEntry.oProtocolType, oTreeEntry.oArchiveType, oTreeEntry.strResult);
     
            SetTreeVariableValue_Invoke(oArchiveEntry);
        }	// end of 'SetTreeValue'
        
        /// <summary>
        /// Public entry for tree updates from any thread; Invoke blocks the caller until the update
        /// has run on the UI thread.
        /// </summary>
        public void SetTreeVariableValue_Invoke(CArchiveEntry oArchiveEntry)
        {
            if (InvokeRequired)
            {
                Invoke(new CArchiveEntry.ArchiveEntry_Delegate(SetTreeVariableValue), oArchiveEntry);
            }
            else
            {
            	SetTreeVariableValue(oArchiveEntry);
            }
        }
        /// <summary>
        /// Does nothing before a tree list exists.
        /// </summary>
        private void SetTreeVariableValue(CArchiveEntry oArchiveEntry)
        {
            if(TreeItemList != null) TreeItemList.SetVariableValues(oArchiveEntry);
        }	// end of 'SetTreeVariableValue'
        
        /// <summary>
        /// Raised by both protocol objects. The transaction ends only when the frame succession is
        /// ready, no queued datagram remains and the answered frame was not an ADF frame, which
        /// always has further frames of its datagram behind it.
        /// </summary>
        private void FrameReceived(object sender, CFrame_Rx oFrame_Rx)
        {
            if(oFrame_Rx is CFrame_Rx_FAS)
            {
                FrameReceived_FAS((CFrame_Rx_FAS)oFrame_Rx);
            }
            else if(oFrame_Rx is CFrame_Rx_FTL)
            {
                FrameReceived_FTL((CFrame_Rx_FTL)oFrame_Rx);
            }
            
            // FrameSuccessionReady is read after the handler above may have cleared
            // FrameSuccessionRunning.
            if(N_Protocol.CProtocol.FrameSuccessionReady == true)
            {
            	// _oFrame_Tx is the frame the send thread sent last.
            	if(_oDatagramList.DatagramAvailable == false && !(CExecuteDatagramList._oFrame_Tx != null && CExecuteDatagramList._oFrame_Tx.IsADFFrame))
            	{
           			TransactionReady_Invoke();
            	}
            }
        }	// end of 'FrameReceived'
        
        /// <summary>
        /// Logs a protocol timeout and decides how the run goes on: any FAS timeout ends it; for
        /// FTL an AT timeout retries up to twice, a dT timeout is only logged, and any other type
        /// ends the run.
        /// </summary>
        private void ProtocolTimeout(object sender, CTimeoutEvent oTimeoutEvent)
        {
        	string strTimeoutMessage = oTimeoutEvent.TimeoutParameter.TimeoutMessage;
        	
        	// dT timeouts add the received character count. Example: a count of 4 gives the
        	// message followed by " [4]".
        	if(oTimeoutEvent.TimeoutParameter.TimeoutType == CTimeoutParameter.ETimeoutType.dT) strTimeoutMessage = strTimeoutMessage + " [" +  oTimeoutEvent.TimeoutParameter.TimeoutCharCount.ToString() + "]";
        	
        	CArchiveEntry oArchiveEntryTimeout = new CArchiveEntry(oTimeoutEvent.DateTime, oTimeoutEvent.ArchiveType, strTimeoutMessage);
        	
            _oActivityView.ShowArchiveEntry_Invoke(oArchiveEntryTimeout);

            if(oTimeoutEvent.TimeoutParameter.ProtocolType == CProtocol.EProtocolType.FAS)
            {
				Debug.Write("\nFrameSuccessionRunning: <false> ProtocolTimeout\n");
            	N_Protocol.CProtocol.FrameSuccessionRunning = false;

            	TransactionReady_Invoke();
            }
            else
            {
            	if(oTimeoutEvent.TimeoutParameter.TimeoutType == CTimeoutParameter.ETimeoutType.AT)
            	{
            		Debug.Write("\nFrameSuccessionRunning: <false> ProtocolTimeout\n");
						N_Protocol.CProtocol.FrameSuccessionRunning = false;

            		// The counter is reset in ExecuteDatagramList. With "< 3", the first and
            		// second AT timeouts of a run trigger a retry; the next one ends the
            		// transaction.
            		_iTimeoutCounter_FTL ++;
            		if(_iTimeoutCounter_FTL < 3)
            		{
            			// Retry by kind: after a control frame a TEF is sent, after a data frame
            			// the frame is transmitted again. Other sum types send nothing, but the
            			// count has still gone up.
            			if(oTimeoutEvent.TimeoutParameter.SumTimeoutType == CTimeoutParameter.ESumTimeoutType.AT_Client_Contrl)
            			{
            				SendTEF_FTL();
            			}
            			else if(oTimeoutEvent.TimeoutParameter.SumTimeoutType == CTimeoutParameter.ESumTimeoutType.AT_Client_Data)
            			{
            				SendAgain_FTL();
            			}
            		}
            		else TransactionReady_Invoke();
            	}
            	else if(oTimeoutEvent.TimeoutParameter.TimeoutType == CTimeoutParameter.ETimeoutType.dT)
            	{
            	}
            	else	// oTimeoutEvent.TimeoutParameter.TimeoutType == CTimeoutParameter.ETimeoutType.CT
            	{
            		TransactionReady_Invoke();
            	}
            }
        }	// end of 'ProtocolTimeout'

	}	// end of 'MainForm'
}	// end of 'namespace N_BrileVia'
