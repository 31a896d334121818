/*
 * A modal dialog for one entry of a tree item list. From it the user can read, write or clear that
 * entry, or view its attributes. The caller passes the list and an index to SetTreeItemContextData
 * before showing the dialog. That call caches the item, its node or variable attribute and its
 * special type, then sets which buttons and which write frame are visible. Each button handler
 * builds a text command from the entry's tree path. If CMainForm._bTcpIpActive is set, the command
 * is sent at once over FTL TCP/IP. Otherwise it is wrapped in a CDatagram that the caller reads
 * from DlgDatagram once the dialog closes. The Info button and the next Write click share
 * _bInfoFlg, which toggles between the attribute panel and the write frame.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using N_ConverterMethods;
using N_Datagram;
using N_TreeItem;
using N_TreeItemAttribute;
using N_Protocol;
using N_BrileVia;

namespace N_TreeItemContext
{
    public class CTreeItemContext_Dlg : Form
    {
        /// <summary>
        /// Set only by SetTreeItemContextData. Every command reads the entry's path through
        /// GetTreePath(_iTreeItemIdx), so the list and index must stay valid while the dialog is
        /// open.
        /// </summary>
        private CTreeItemList                                                           _oDlgTreeItemList;
        private CTreeItem                                                               _oDlgTreeItem;
        /// <summary>
        /// Non-null only when the item is a node. The node branch of the Info handler relies on it.
        /// </summary>
        private CTreeItemAttributeNode                                   _oTreeItemAttributeNode       = null;
        /// <summary>
        /// Non-null only when the item is a variable. The variable branches of the Info handler and
        /// SelectWriteFrame rely on it.
        /// </summary>
        private CTreeItemAttributeVariable                            _oTreeItemAttributeVariable   = null;
        private int                                                                     _iTreeItemIdx;
        private CDatagram                                               _oDlgDatagram;
        /// <summary>
        /// Reset to NO_SPECIAL_TYPE and then copied from the node or variable attribute. It decides
        /// which write frame is shown, how the SET command is formatted, and which format the
        /// copy-system-time buttons produce.
        /// </summary>
        private CTreeItemAttributeNodeVariable.ESpecialType _eSpecialType;
        /// <summary>
        /// True while the attribute panel is open. The next Write click then closes the panel and
        /// restores the write frame instead of sending anything.
        /// </summary>
        private bool                                                               _bInfoFlg                      = false;
        /// <summary>
        /// Taken from the Read button's designer colour before that button is recoloured, so the
        /// inactive button can be restored to it.
        /// </summary>
        private Color                                                              _oStdForegroundColor;
        private readonly Color                                              _oActiveColor                  = Color.FromArgb(0, 0, 192);
        /// <summary>
        /// The designer position of _GroupBox_Write_1, (120,123). The special date/time frames are
        /// designed further down, at y 231, 333 and 434, and are moved here so they appear in the
        /// same spot.
        /// </summary>
        private Point                                                              _pWriteBoxLocation;

        /// <summary>
        /// Empty until the hidden secure panel is clicked on an FMC_KEY item. After that it holds
        /// an optional "FAS," prefix plus CProtocol.FMCKeyPath, and the Write handler sends it
        /// verbatim after "SET,". The text box content and the tree path are then ignored.
        /// </summary>
        private string                                                     _strFMCSecurePathAndValue;


        private System.Windows.Forms.Button _Button_Read;
        private System.Windows.Forms.Button _Button_Write;
        private System.Windows.Forms.Button _Button_Clear;
        private System.Windows.Forms.Button _Button_Info;
        private System.Windows.Forms.Label _Label_TreeNodePath;
        private System.Windows.Forms.GroupBox _GroupBox_Write_1;
        private System.Windows.Forms.Label _Label_WriteFormat_1;
        private System.Windows.Forms.TextBox _TextBox_Write_1;
        private System.Windows.Forms.Label _Label_Time_411;
        private System.Windows.Forms.Label _Label_Date_411;
        private System.Windows.Forms.TextBox _TextBoxFAS_Time;
        private System.Windows.Forms.TextBox _TextBoxFAS_Date;
        private System.Windows.Forms.Button _Button_GetSystem_411_DateTime;
        private System.Windows.Forms.GroupBox _GroupBox_Write_411_DateTime;
        private System.Windows.Forms.GroupBox _GroupBox_Info;

        private System.Windows.Forms.Label _Label_VariableType;
        private System.Windows.Forms.Label _Label_SpecialType;
        private System.Windows.Forms.Label _Label_ResponseType;
        private System.Windows.Forms.Label _Label_Access;
        private System.Windows.Forms.Label _Label_Level;
        private System.Windows.Forms.Label _Label_ItemIndex;
        private System.Windows.Forms.Label _Label_T_Format;
        private System.Windows.Forms.Label _Label_T_VariableType;
        private System.Windows.Forms.Label _Label_T_SpecialType;
        private System.Windows.Forms.Label _Label_T_ResponseType;
        private System.Windows.Forms.Label _Label_T_Access;
        private System.Windows.Forms.Label _Label_T_Protocol;
        private System.Windows.Forms.Label _Label_T_Level;
        private System.Windows.Forms.Label _Label_T_ItemIndex;
        private System.Windows.Forms.Label _Label_Protocol;
        private System.Windows.Forms.Label _Label_Format;
        private System.Windows.Forms.Panel _Panel_FMCSecure;
        private System.Windows.Forms.GroupBox            _GroupBox_Write_FTL_DateTime;
        private System.Windows.Forms.TextBox             _TextBox_DateTime_FTL;
        private System.Windows.Forms.Button              _Button_GetSystem_FTL_DateTime;
        private System.Windows.Forms.Label               _Label_DateTime_FTL;
        private System.Windows.Forms.GroupBox _GroupBox_Write_FAS_DateOrTime;
        private System.Windows.Forms.TextBox _TextBoxFAS_DateOrTime;
        private System.Windows.Forms.Button _Button_GetSystemFAS_DateOrTime;
        private System.Windows.Forms.Label _Label_FAS_DateOrTime;

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        public CTreeItemContext_Dlg()
        {
            //
            // Erforderlich für die Windows Form-Designerunterstützung
            //
            InitializeComponent();

            // Mono stops drawing a button once its Region is set, so there the buttons keep their
            // plain shape.
            if (Type.GetType("Mono.Runtime") != null)
            {
                _Button_Info.Paint  -= _Button_Info_Paint;
                _Button_Read.Paint  -= _Button_Read_Paint;
                _Button_Write.Paint -= _Button_Write_Paint;
                _Button_Clear.Paint -= _Button_Clear_Paint;
            }
        }

        public CTreeItemList DlgTreeItemList
        {
            get { return _oDlgTreeItemList; }
        }

        public CTreeItem DlgTreeItem
        {
            get { return _oDlgTreeItem; }
        }



        public CTreeItemAttributeNode TreeItemAttributeNode
        {
            get { return _oTreeItemAttributeNode; }
        }

        public CTreeItemAttributeVariable TreeItemAttributeVariable
        {
            get { return _oTreeItemAttributeVariable; }
        }

        public int TreeItemIdx
        {
            get { return _iTreeItemIdx; }
        }

        /// <summary>
        /// The caller reads the result here after the dialog closes. It is null when the write
        /// found no matching protocol. It is left unchanged when a command went straight out over
        /// TCP/IP, or when a read or clear matched no branch.
        /// </summary>
        public CDatagram DlgDatagram
        {
            get
            {
                return _oDlgDatagram;
            }
            private set
            {
                _oDlgDatagram = value;
            }
        }

        private CTreeItemAttributeNodeVariable.ESpecialType SpecialType
        {
            get { return _eSpecialType; }
        }

        /// <summary>
        /// Each SpecialTypeIs… property compares the cached _eSpecialType with a single enum
        /// member, so at most one of them is true at any time.
        /// </summary>
        private bool SpecialTypeIs_411_CLOCK
        {
            get
            {
                if (SpecialType == CTreeItemAttributeNodeVariable.ESpecialType._411_CLOCK)
                    return true;
                return false;
            }
        }

        private bool SpecialTypeIsFTL_DATE_TIME
        {
            get
            {
                if (SpecialType == CTreeItemAttributeNodeVariable.ESpecialType.FTL_DATE_TIME)
                    return true;
                return false;
            }
        }

        private bool SpecialTypeIsFAS_DATE
        {
            get
            {
                if (SpecialType == CTreeItemAttributeNodeVariable.ESpecialType.FAS_DATE)
                    return true;
                return false;
            }
        }

        private bool SpecialTypeIsFAS_TIME
        {
            get
            {
                if (SpecialType == CTreeItemAttributeNodeVariable.ESpecialType.FAS_TIME)
                    return true;
                return false;
            }
        }

        private bool SpecialTypeIsFMC_KEY
        {
            get
            {
                if (SpecialType == CTreeItemAttributeNodeVariable.ESpecialType.FMC_KEY)
                    return true;
                return false;
            }
        }



        private bool SpecialTypeIsNO_SPECIAL_TYPE
        {
            get
            {
                if (SpecialType == CTreeItemAttributeNodeVariable.ESpecialType.NO_SPECIAL_TYPE)
                    return true;
                return false;
            }
        }

        private bool SpecialTypeIsunknown
        {
            get
            {
                if (SpecialType == CTreeItemAttributeNodeVariable.ESpecialType.unknown)
                    return true;
                return false;
            }
        }



        /// <summary>
        /// Hides all four write frames and shows the attribute panel at x 120, 5 px above the Info
        /// button. With the Info button at y 34, the panel lands at (120,29). Label rows are then
        /// hidden by item kind.
        /// </summary>
        private void _Button_Info_Click(object sender, EventArgs e)
        {
            _bInfoFlg = true;

            _GroupBox_Write_1.Visible           = false;
            _GroupBox_Write_411_DateTime.Visible = false;
            _GroupBox_Write_FAS_DateOrTime.Visible = false;
            _GroupBox_Write_FTL_DateTime.Visible   = false;

            var iButY = _Button_Info.Location.Y;
            _GroupBox_Info.Location = new Point(120, iButY - 5);
            _GroupBox_Info.Visible = true;

            // These four rows apply to every item kind, so they are filled before branching. The
            // remaining rows depend on whether the item is root, node or variable.
            _Label_Level.Text     = DlgTreeItem.TreeItemAttribute.LevelInt.ToString();
            _Label_ItemIndex.Text = DlgTreeItem.TreeItemIndex.ToString();
            _Label_Protocol.Text  = DlgTreeItem.TreeItemAttribute.Protocol.ToString();
            _Label_Access.Text    = DlgTreeItem.TreeItemAttribute.Access.ToString();

            // Root items, and any kind not matched below, show only level, index, protocol and
            // access. These labels are never made visible again, so later Info clicks on the same
            // dialog keep them hidden.
            if (DlgTreeItem.TreeItemAttribute.ItemTypeIsROOT)
            {
                _Label_T_ResponseType.Visible = false;
                _Label_ResponseType.Visible   = false;
                _Label_T_SpecialType.Visible  = false;
                _Label_SpecialType.Visible    = false;
                _Label_T_VariableType.Visible = false;
                _Label_VariableType.Visible   = false;
                _Label_T_Format.Visible       = false;
                _Label_Format.Visible         = false;
            }
            else if (DlgTreeItem.TreeItemAttribute.ItemTypeIsNODE)
            {
                // Nodes have a response type and special type but no format or variable type, so
                // those two rows are hidden.
                _Label_ResponseType.Text      = TreeItemAttributeNode.ResponseType.ToString();
                _Label_SpecialType.Text       = TreeItemAttributeNode.SpecialTypeStr;
                _Label_T_VariableType.Visible = false;
                _Label_VariableType.Visible   = false;
                _Label_T_Format.Visible       = false;
                _Label_Format.Visible         = false;
            }
            else if (DlgTreeItem.TreeItemAttribute.ItemTypeIsVARIABLE)
            {
                _Label_ResponseType.Text    = TreeItemAttributeVariable.ResponseType.ToString();
                _Label_SpecialType.Text     = TreeItemAttributeVariable.SpecialTypeStr;
                _Label_Format.Text          = TreeItemAttributeVariable.Format.ToString();
                _Label_VariableType.Text    = TreeItemAttributeVariable.VariableType.ToString();
            }
           else
            {
                _Label_T_ResponseType.Visible = false;
                _Label_ResponseType.Visible   = false;
                _Label_T_SpecialType.Visible  = false;
                _Label_SpecialType.Visible    = false;
                _Label_T_VariableType.Visible = false;
                _Label_VariableType.Visible   = false;
                _Label_T_Format.Visible       = false;
                _Label_Format.Visible         = false;
            }
        }

      

        /// <summary>
        /// In TCP/IP mode the command always uses FTL framing, whatever the item's own protocol.
        /// Example: for path "A.B", FTL and TCP/IP send "ENQ,A.B", while 411/TDL items get
        /// "REQUEST,A.B". The designer gives this button DialogResult.OK, so the dialog closes with
        /// OK after every click, even when no branch matched.
        /// </summary>
        private void _Button_Read_Click(object sender, System.EventArgs e)
        {
            string strDatagram = string.Empty;

            if (CMainForm._bTcpIpActive)
            {
                strDatagram = "ENQ," + DlgTreeItemList.GetTreePath(TreeItemIdx);

                byte[] bytTcpIpDatagram = CMainForm._oProtocol_FTL.Build_FTL_TcpIp(strDatagram);
                CMainForm._oProtocol_FTL.WriteTcpIpData(bytTcpIpDatagram);
            }
            else if (DlgTreeItem.TreeItemAttribute.ProtocolIsFTL)
            {
                strDatagram = "ENQ," + DlgTreeItemList.GetTreePath(TreeItemIdx);
                _oDlgDatagram = new CDatagram(CProtocol.EProtocolType.FTL, strDatagram);
            }
            else if (DlgTreeItem.TreeItemAttribute.ProtocolIs_411OrTDL)
            {
                strDatagram = "REQUEST," + DlgTreeItemList.GetTreePath(TreeItemIdx);
                _oDlgDatagram = new CDatagram(CProtocol.EProtocolType.FAS, strDatagram);
            }
        }

        /// <summary>
        /// No DialogResult is set for this button in the designer. The dialog therefore closes only
        /// when DialogResult is assigned at the end, and the early return below keeps it open.
        /// </summary>
        private void _Button_Write_Click(object sender, EventArgs e)
        {
            string strDatagram = string.Empty;

            if (_bInfoFlg)
            {
                _GroupBox_Info.Visible = false;
                _bInfoFlg = false;
                SelectWriteFrame();
                return;
            }
            else
            {
                // An FMC_KEY item uses the secure path once the panel has been clicked. Until then
                // it falls back to the ordinary "SET,path=value" form.
                if (SpecialTypeIsFMC_KEY)
                {
                    if (string.IsNullOrEmpty(_strFMCSecurePathAndValue))
                        strDatagram = "SET,"                    + DlgTreeItemList.GetTreePath(TreeItemIdx) + "="     + _TextBox_Write_1.Text;
                    else
                        strDatagram = "SET,"                    + _strFMCSecurePathAndValue;                    
                }
                else if (SpecialTypeIs_411_CLOCK)
                {
                    // Unlike the other cases, a comma follows the path here rather than "=".
                    // Example: path "P", date "d", time "t" gives "SET,P,Date=d;Time=t".
                    strDatagram = "SET," + DlgTreeItemList.GetTreePath(TreeItemIdx) + ",Date=" + _TextBoxFAS_Date.Text + ";Time=" + _TextBoxFAS_Time.Text;
                }
                else if (SpecialTypeIsFTL_DATE_TIME)
                {
                    strDatagram = "SET,"                    + DlgTreeItemList.GetTreePath(TreeItemIdx) + "="     + _TextBox_DateTime_FTL.Text;
                }
                else if (SpecialTypeIsFAS_DATE)
                {
                    strDatagram = "SET,"                    + DlgTreeItemList.GetTreePath(TreeItemIdx) + "="     + _TextBoxFAS_DateOrTime.Text;
                }
                else if (SpecialTypeIsFAS_TIME)
                {
                    strDatagram = "SET,"                    + DlgTreeItemList.GetTreePath(TreeItemIdx) + "="     + _TextBoxFAS_DateOrTime.Text;
                }
                else
                {
                    strDatagram = "SET,"                    + DlgTreeItemList.GetTreePath(TreeItemIdx) + "="     + _TextBox_Write_1.Text;
                }

                // The datagram goes out the same way the Read handler chooses. If neither TCP/IP
                // nor a known protocol matches, DlgDatagram is cleared so the caller has nothing
                // to send.
                if (CMainForm._bTcpIpActive)
                {
                    byte[] bytTcpIpDatagram = CMainForm._oProtocol_FTL.Build_FTL_TcpIp(strDatagram);
                    CMainForm._oProtocol_FTL.WriteTcpIpData(bytTcpIpDatagram);
                }
                else if (DlgTreeItem.TreeItemAttribute.ProtocolIsFTL)
                    _oDlgDatagram = new CDatagram(CProtocol.EProtocolType.FTL, strDatagram);
                else if (DlgTreeItem.TreeItemAttribute.ProtocolIs_411OrTDL)
                    _oDlgDatagram = new CDatagram(CProtocol.EProtocolType.FAS, strDatagram);
                else                                                                       
                    _oDlgDatagram = null;

                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// The designer sets DialogResult.OK on this button. Only the last branch overrides it with
        /// Cancel. That branch covers every non-FTL protocol outside TCP/IP mode and leaves no
        /// datagram. All three paths end by closing the dialog.
        /// </summary>
        private void _Button_Clear_Click(object sender, System.EventArgs e)
        {
            string strDatagram = string.Empty;

            if (CMainForm._bTcpIpActive)
            {
                strDatagram = "CLR," + DlgTreeItemList.GetTreePath(TreeItemIdx);

                byte[] bytTcpIpDatagram = CMainForm._oProtocol_FTL.Build_FTL_TcpIp(strDatagram);
                CMainForm._oProtocol_FTL.WriteTcpIpData(bytTcpIpDatagram);
            }
            else if (DlgTreeItem.TreeItemAttribute.ProtocolIsFTL)
            {
                strDatagram = "CLR," + DlgTreeItemList.GetTreePath(TreeItemIdx);
                _oDlgDatagram = new CDatagram(CProtocol.EProtocolType.FTL, strDatagram);
            }
            else
            {
                DialogResult = DialogResult.Cancel;
                _oDlgDatagram = null;
            }

            Close();
        }


        /// <summary>
        /// One DateTime.Now value feeds both fields so the date and time agree. Write is
        /// highlighted because a value is now ready to send.
        /// </summary>
        private void _CopySystem_411_DateTime_Click(object sender, System.EventArgs e)
        {
            ButtonWriteToActiveColor();
            DateTime dateTime = DateTime.Now;
            _TextBoxFAS_Date.Text = CConverterMethods.DateTimeTo411DateString(dateTime);
            _TextBoxFAS_Time.Text = CConverterMethods.DateTimeTo411TimeString(dateTime);
        }

        private void _CopySystemDateTimeFTL_Click(object sender, System.EventArgs e)
        {
            ButtonWriteToActiveColor();
            DateTime dateTime = DateTime.Now;
            _TextBox_DateTime_FTL.Text = CConverterMethods.DateTimeToFTLDateTimeString(dateTime);
        }

        /// <summary>
        /// The date or time form is chosen by special type, using the FTL date and time converters
        /// to match the "CCYYMMDD"/"hhmmss" hints. For other special types only the Write colour
        /// changes.
        /// </summary>
        private void _CopySystemFAS_DateOrTime_Click(object sender, System.EventArgs e)
        {

            ButtonWriteToActiveColor();
            DateTime dateTime = DateTime.Now;
            if(SpecialTypeIsFAS_DATE)
                _TextBoxFAS_DateOrTime.Text = CConverterMethods.DateTimeToFTLDateString(dateTime);

            else if(SpecialTypeIsFAS_TIME)
                _TextBoxFAS_DateOrTime.Text = CConverterMethods.DateTimeToFTLTimeString(dateTime);


        }

  

        /// <summary>
        /// This overload has the EventHandler signature and is wired to the Enter event of every
        /// entry text box, so focusing a field highlights Write.
        /// </summary>
        private void ButtonWriteToActiveColor(object sender, System.EventArgs e)
        {            
            ButtonWriteToActiveColor();            
        }

        /// <summary>
        /// Read and Write always swap colours together, so exactly one of them shows _oActiveColor.
        /// </summary>
        private void ButtonReadToActiveColor()
        {
            _Button_Read.ForeColor = _oActiveColor;
            _Button_Write.ForeColor = _oStdForegroundColor;
        }

        private void ButtonWriteToActiveColor()
        {
            _Button_Read.ForeColor = _oStdForegroundColor;
            _Button_Write.ForeColor = _oActiveColor; 
        }

        /// <summary>
        /// The 10×20 panel sits just right of _TextBox_Write_1 and only acts on FMC_KEY items. The
        /// box gets CProtocol.FMCKeyValueDummy for display, while the stored path and value are
        /// what the Write handler sends.
        /// </summary>
        private void _SecurePanel_Click(object sender, MouseEventArgs e)
        {
            if (!SpecialTypeIsFMC_KEY)
                return;

            _TextBox_Write_1.Text = CProtocol.FMCKeyValueDummy;

            // FTL items get a "FAS," prefix before the key path; other protocols get the key path
            // alone.
            if(DlgTreeItem.TreeItemAttribute.ProtocolIsFTL)
                _strFMCSecurePathAndValue = "FAS,";
            else
                _strFMCSecurePathAndValue = string.Empty;

            _strFMCSecurePathAndValue += CProtocol.FMCKeyPath;

            ButtonWriteToActiveColor();
        }


        /// <summary>
        /// On each paint, the button's Region is reset to an ellipse joined with a small polygon,
        /// and winding fill merges the overlapping shapes. Drawing and clicks are then clipped to
        /// that outline. The path can be disposed afterwards because the Region is built from it.
        /// </summary>
        private void _Button_Info_Paint(object sender, PaintEventArgs e)
        {
            Point[] aptPoints = { new Point(15,27), new Point(23,27), new Point(23,36), new Point(22,36), new Point(15,27) };

            GraphicsPath graphicsPath = new GraphicsPath(FillMode.Winding);
            graphicsPath.AddEllipse(3, 3, 47, 38);
            graphicsPath.AddLines(aptPoints);
            ((Button)sender).Region = new Region(graphicsPath);
            graphicsPath.Dispose();
        }

        /// <summary>
        /// The six points trace a 76×35 arrow pointing left, with its tip at (3,18).
        /// </summary>
        private void _Button_Read_Paint(object sender, PaintEventArgs e)
        {
            Point[] aptPoints = { new Point(3, 18), new Point(18, 3), new Point(75, 3), new Point(75, 34), new Point(18, 34), new Point(3, 18) };

            GraphicsPath graphicsPath = new GraphicsPath(FillMode.Winding);
            graphicsPath.AddLines(aptPoints);
            ((Button)sender).Region = new Region(graphicsPath);
            graphicsPath.Dispose();
        }

        /// <summary>
        /// The same arrow pointing right, with its tip at (75,18).
        /// </summary>
        private void _Button_Write_Paint(object sender, PaintEventArgs e)
        {
            Point[] aptPoints = { new Point(3, 3), new Point(59, 3), new Point(75, 18), new Point(59, 34), new Point(3, 34), new Point(3, 3) };

            GraphicsPath graphicsPath = new GraphicsPath(FillMode.Winding);
            graphicsPath.AddLines(aptPoints);
            ((Button)sender).Region = new Region(graphicsPath);
            graphicsPath.Dispose();
        }

        /// <summary>
        /// The outline is identical to the Write button's.
        /// </summary>
        private void _Button_Clear_Paint(object sender, PaintEventArgs e)
        {
            Point[] aptPoints = { new Point(3, 3), new Point(59, 3), new Point(75, 18), new Point(59, 34), new Point(3, 34), new Point(3, 3) };

            GraphicsPath graphicsPath = new GraphicsPath(FillMode.Winding);
            graphicsPath.AddLines(aptPoints);
            ((Button)sender).Region = new Region(graphicsPath);
            graphicsPath.Dispose();
        }

        /// <summary>
        /// Must be called once before the dialog is shown. Every handler depends on the item,
        /// attributes and special type cached here.
        /// </summary>
        public void SetTreeItemContextData(CTreeItemList oTreeItemList, int iTreeItemIdx)
        {
            _oDlgTreeItemList    = oTreeItemList;
            _iTreeItemIdx        = iTreeItemIdx;
            _oDlgTreeItem        = DlgTreeItemList[TreeItemIdx];

            _eSpecialType = CTreeItemAttributeNodeVariable.ESpecialType.NO_SPECIAL_TYPE;

            if (DlgTreeItem.TreeItemAttribute.ItemTypeIsNODE)
            {
                _oTreeItemAttributeNode = (CTreeItemAttributeNode)DlgTreeItem.TreeItemAttribute;
                _eSpecialType           = _oTreeItemAttributeNode.SpecialType;

            }
            else if (DlgTreeItem.TreeItemAttribute.ItemTypeIsVARIABLE)
            {
                _oTreeItemAttributeVariable = (CTreeItemAttributeVariable)DlgTreeItem.TreeItemAttribute;
                _eSpecialType               = _oTreeItemAttributeVariable.SpecialType;
            }

            // The designer colour has to be captured before the Read button is recoloured.
            // Otherwise _oStdForegroundColor would already hold the active colour.
            _oStdForegroundColor     = _Button_Read.ForeColor;
            _Button_Read.ForeColor = _oActiveColor;

            _pWriteBoxLocation       = _GroupBox_Write_1.Location;

            // The designer form is 723 px tall, with every frame stacked below the next. Cutting
            // it to 280 hides the unused lower frames. The chosen frame is moved up to
            // _pWriteBoxLocation, so it stays in view.
            var iWidth = Size.Width;
            Size = new Size(iWidth, 280);



            // NO_ACCESS leaves only the Info button. WRITE hides Read and highlights Write. Only
            // READ_WRITE_CLEAR keeps Clear. Example: READ access with no special type hides Write
            // and Clear and keeps Read.
            if (DlgTreeItem.TreeItemAttribute.Access == CTreeItemAttribute.EAccess.NO_ACCESS)
            {
                Only_Info();
            }
            else
            {
                ButtonReadToActiveColor();

                if (DlgTreeItem.TreeItemAttribute.Access == CTreeItemAttribute.EAccess.WRITE)
                {
                    No_Read();
                    ButtonWriteToActiveColor();
                }

                if (EnableWriteFrame())
                    SelectWriteFrame();
                else
                    No_Write();

                if (!(DlgTreeItem.TreeItemAttribute.Access == CTreeItemAttribute.EAccess.READ_WRITE_CLEAR))
                {
                    No_Clear();
                }

                // Use "ENQ." (or "REQ.") for "READ"
                if (DlgTreeItem.TreeItemAttribute.ProtocolIsFTL)
                    _Button_Read.Text = "ENQ.";
                else
                    _Button_Read.Text = "REQ.";
            }

            // The path is put on the clipboard as the dialog opens. Passing false means the data
            // is not kept on the clipboard after the application exits.
            Clipboard.SetDataObject(oTreeItemList.GetTreePath(iTreeItemIdx), false);

            _Label_TreeNodePath.Text = oTreeItemList.GetTreePath(iTreeItemIdx);
        }

        /// <summary>
        /// Hides every command button and leaves Info as the only control that reacts.
        /// </summary>
        private void Only_Info()
        {
            _Button_Read.Visible  = false;
            _Button_Write.Visible = false;
            _Button_Clear.Visible = false;
        }

        private void No_Read() { _Button_Read.Visible  = false; }
        private void No_Write() { _Button_Write.Visible = false; }
        private void No_Clear() { _Button_Clear.Visible = false; }

        // true, if any write frame possible

        private bool EnableWriteFrame()
        {
            // A 411_CLOCK item always gets a write frame and keeps its Write button, even with
            // READ access. Every other item needs an access level that includes writing.
            if (SpecialTypeIs_411_CLOCK)
            {
                return true;
            }
            else if (DlgTreeItem.TreeItemAttribute.Access == CTreeItemAttribute.EAccess.READ_WRITE)
            {
                return true;
            }
            else if (DlgTreeItem.TreeItemAttribute.Access == CTreeItemAttribute.EAccess.WRITE)
            {
                return true;
            }
            else if (DlgTreeItem.TreeItemAttribute.Access == CTreeItemAttribute.EAccess.READ_WRITE_CLEAR)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The special date/time types move their own frame to the write position and fill in the
        /// format hint. A variable without a special type gets the plain text frame with its
        /// format. A node without a special type gets no frame. The Write handler calls this again
        /// when the attribute panel closes.
        /// </summary>
        private void SelectWriteFrame()
        {           
            if (SpecialTypeIs_411_CLOCK)
            {
                _Button_GetSystem_411_DateTime.Text = N_MultiCulture.CMultiCulture.GetResourceString("_Copy_Date_Time");
                _GroupBox_Write_411_DateTime.Visible = true;
                _GroupBox_Write_411_DateTime.Location = _pWriteBoxLocation;
                _Label_Date_411.Text = "DD.MM.CCYY";
                _Label_Time_411.Text = "hh[:mm[:ss]]";

            }
            else if (SpecialTypeIsFTL_DATE_TIME)
            {
                _Button_GetSystem_FTL_DateTime.Text = N_MultiCulture.CMultiCulture.GetResourceString("_Copy_Date_Time");
                _GroupBox_Write_FTL_DateTime.Visible = true;
                _GroupBox_Write_FTL_DateTime.Location = _pWriteBoxLocation;
                _Label_DateTime_FTL.Text = "CCYYMMDDhhmmss";
            }
            else if (SpecialTypeIsFAS_DATE)
            {
                _Button_GetSystemFAS_DateOrTime.Text = N_MultiCulture.CMultiCulture.GetResourceString("_Copy_Date");
                _GroupBox_Write_FAS_DateOrTime.Visible = true;
                _GroupBox_Write_FAS_DateOrTime.Location = _pWriteBoxLocation;
                _Label_FAS_DateOrTime.Text = "CCYYMMDD";
            }
            else if (SpecialTypeIsFAS_TIME)
            {
                _Button_GetSystemFAS_DateOrTime.Text = N_MultiCulture.CMultiCulture.GetResourceString("_Copy_Time");
                _GroupBox_Write_FAS_DateOrTime.Visible = true;
                _GroupBox_Write_FAS_DateOrTime.Location = _pWriteBoxLocation;
                _Label_FAS_DateOrTime.Text = "hhmmss";                
            }
            else if(DlgTreeItem.TreeItemAttribute.ItemTypeIsVARIABLE)
            {
                _GroupBox_Write_1.Visible = true;                
                _Label_WriteFormat_1.Text = "Format: " + TreeItemAttributeVariable.Format;
            }
        }

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Designer setup. All write frames and the attribute panel start hidden, each at its own
        /// height. Read and Clear carry DialogResult.OK; Write carries none.
        /// </summary>
        private void InitializeComponent()
        {
            this._Label_TreeNodePath = new System.Windows.Forms.Label();
            this._GroupBox_Write_1 = new System.Windows.Forms.GroupBox();
            this._Label_WriteFormat_1 = new System.Windows.Forms.Label();
            this._Panel_FMCSecure = new System.Windows.Forms.Panel();
            this._TextBox_Write_1 = new System.Windows.Forms.TextBox();
            this._Label_Time_411 = new System.Windows.Forms.Label();
            this._Label_Date_411 = new System.Windows.Forms.Label();
            this._TextBoxFAS_Time = new System.Windows.Forms.TextBox();
            this._TextBoxFAS_Date = new System.Windows.Forms.TextBox();
            this._Button_GetSystem_411_DateTime = new System.Windows.Forms.Button();
            this._GroupBox_Write_411_DateTime = new System.Windows.Forms.GroupBox();
            this._GroupBox_Info = new System.Windows.Forms.GroupBox();
            this._Label_T_Protocol = new System.Windows.Forms.Label();
            this._Label_VariableType = new System.Windows.Forms.Label();
            this._Label_SpecialType = new System.Windows.Forms.Label();
            this._Label_ResponseType = new System.Windows.Forms.Label();
            this._Label_Access = new System.Windows.Forms.Label();
            this._Label_Protocol = new System.Windows.Forms.Label();
            this._Label_Level = new System.Windows.Forms.Label();
            this._Label_Format = new System.Windows.Forms.Label();
            this._Label_ItemIndex = new System.Windows.Forms.Label();
            this._Label_T_SpecialType = new System.Windows.Forms.Label();
            this._Label_T_VariableType = new System.Windows.Forms.Label();
            this._Label_T_ItemIndex = new System.Windows.Forms.Label();
            this._Label_T_ResponseType = new System.Windows.Forms.Label();
            this._Label_T_Access = new System.Windows.Forms.Label();
            this._Label_T_Level = new System.Windows.Forms.Label();
            this._Label_T_Format = new System.Windows.Forms.Label();
            this._Button_Info = new System.Windows.Forms.Button();
            this._Button_Clear = new System.Windows.Forms.Button();
            this._Button_Write = new System.Windows.Forms.Button();
            this._Button_Read = new System.Windows.Forms.Button();
            this._GroupBox_Write_FTL_DateTime = new System.Windows.Forms.GroupBox();
            this._TextBox_DateTime_FTL = new System.Windows.Forms.TextBox();
            this._Button_GetSystem_FTL_DateTime = new System.Windows.Forms.Button();
            this._Label_DateTime_FTL = new System.Windows.Forms.Label();
            this._GroupBox_Write_FAS_DateOrTime = new System.Windows.Forms.GroupBox();
            this._TextBoxFAS_DateOrTime = new System.Windows.Forms.TextBox();
            this._Button_GetSystemFAS_DateOrTime = new System.Windows.Forms.Button();
            this._Label_FAS_DateOrTime = new System.Windows.Forms.Label();
            this._GroupBox_Write_1.SuspendLayout();
            this._GroupBox_Write_411_DateTime.SuspendLayout();
            this._GroupBox_Info.SuspendLayout();
            this._GroupBox_Write_FTL_DateTime.SuspendLayout();
            this._GroupBox_Write_FAS_DateOrTime.SuspendLayout();
            this.SuspendLayout();
            // 
            // _Label_TreeNodePath
            // 
            this._Label_TreeNodePath.AutoSize = true;
            this._Label_TreeNodePath.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._Label_TreeNodePath.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_TreeNodePath.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._Label_TreeNodePath.Location = new System.Drawing.Point(20, 8);
            this._Label_TreeNodePath.Name = "_Label_TreeNodePath";
            this._Label_TreeNodePath.Size = new System.Drawing.Size(20, 24);
            this._Label_TreeNodePath.TabIndex = 3;
            this._Label_TreeNodePath.Text = "..";
            // 
            // _GroupBox_Write_1
            // 
            this._GroupBox_Write_1.Controls.Add(this._Label_WriteFormat_1);
            this._GroupBox_Write_1.Controls.Add(this._Panel_FMCSecure);
            this._GroupBox_Write_1.Controls.Add(this._TextBox_Write_1);
            this._GroupBox_Write_1.Location = new System.Drawing.Point(120, 123);
            this._GroupBox_Write_1.Name = "_GroupBox_Write_1";
            this._GroupBox_Write_1.Size = new System.Drawing.Size(370, 82);
            this._GroupBox_Write_1.TabIndex = 4;
            this._GroupBox_Write_1.TabStop = false;
            this._GroupBox_Write_1.Visible = false;
            // 
            // _Label_WriteFormat_1
            // 
            this._Label_WriteFormat_1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._Label_WriteFormat_1.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_WriteFormat_1.ForeColor = System.Drawing.Color.Gray;
            this._Label_WriteFormat_1.Location = new System.Drawing.Point(19, 56);
            this._Label_WriteFormat_1.Name = "_Label_WriteFormat_1";
            this._Label_WriteFormat_1.Size = new System.Drawing.Size(335, 23);
            this._Label_WriteFormat_1.TabIndex = 1;
            this._Label_WriteFormat_1.Text = "..";
            this._Label_WriteFormat_1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _Panel_FMCSecure
            // 
            this._Panel_FMCSecure.Location = new System.Drawing.Point(357, 32);
            this._Panel_FMCSecure.Name = "_Panel_FMCSecure";
            this._Panel_FMCSecure.Size = new System.Drawing.Size(10, 20);
            this._Panel_FMCSecure.TabIndex = 2;
            this._Panel_FMCSecure.MouseClick += new System.Windows.Forms.MouseEventHandler(this._SecurePanel_Click);
            // 
            // _TextBox_Write_1
            // 
            this._TextBox_Write_1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._TextBox_Write_1.BackColor = System.Drawing.Color.White;
            this._TextBox_Write_1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._TextBox_Write_1.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._TextBox_Write_1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._TextBox_Write_1.Location = new System.Drawing.Point(22, 32);
            this._TextBox_Write_1.Name = "_TextBox_Write_1";
            this._TextBox_Write_1.Size = new System.Drawing.Size(334, 25);
            this._TextBox_Write_1.TabIndex = 0;
            this._TextBox_Write_1.Enter += new System.EventHandler(this.ButtonWriteToActiveColor);
            // 
            // _Label_Time_411
            // 
            this._Label_Time_411.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_Time_411.ForeColor = System.Drawing.Color.Gray;
            this._Label_Time_411.Location = new System.Drawing.Point(122, 56);
            this._Label_Time_411.Name = "_Label_Time_411";
            this._Label_Time_411.Size = new System.Drawing.Size(85, 23);
            this._Label_Time_411.TabIndex = 8;
            this._Label_Time_411.Text = "..";
            this._Label_Time_411.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _Label_Date_411
            // 
            this._Label_Date_411.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_Date_411.ForeColor = System.Drawing.Color.Gray;
            this._Label_Date_411.Location = new System.Drawing.Point(8, 56);
            this._Label_Date_411.Name = "_Label_Date_411";
            this._Label_Date_411.Size = new System.Drawing.Size(110, 23);
            this._Label_Date_411.TabIndex = 10;
            this._Label_Date_411.Text = "..";
            this._Label_Date_411.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _TextBoxFAS_Time
            // 
            this._TextBoxFAS_Time.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._TextBoxFAS_Time.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._TextBoxFAS_Time.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._TextBoxFAS_Time.Location = new System.Drawing.Point(122, 32);
            this._TextBoxFAS_Time.MaxLength = 8;
            this._TextBoxFAS_Time.Name = "_TextBoxFAS_Time";
            this._TextBoxFAS_Time.Size = new System.Drawing.Size(85, 25);
            this._TextBoxFAS_Time.TabIndex = 6;
            this._TextBoxFAS_Time.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._TextBoxFAS_Time.Enter += new System.EventHandler(this.ButtonWriteToActiveColor);
            // 
            // _TextBoxFAS_Date
            // 
            this._TextBoxFAS_Date.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._TextBoxFAS_Date.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._TextBoxFAS_Date.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._TextBoxFAS_Date.Location = new System.Drawing.Point(22, 32);
            this._TextBoxFAS_Date.MaxLength = 10;
            this._TextBoxFAS_Date.Name = "_TextBoxFAS_Date";
            this._TextBoxFAS_Date.Size = new System.Drawing.Size(85, 25);
            this._TextBoxFAS_Date.TabIndex = 5;
            this._TextBoxFAS_Date.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._TextBoxFAS_Date.Enter += new System.EventHandler(this.ButtonWriteToActiveColor);
            // 
            // _Button_GetSystem_411_DateTime
            // 
            this._Button_GetSystem_411_DateTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._Button_GetSystem_411_DateTime.Cursor = System.Windows.Forms.Cursors.Hand;
            this._Button_GetSystem_411_DateTime.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Button_GetSystem_411_DateTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._Button_GetSystem_411_DateTime.Location = new System.Drawing.Point(217, 29);
            this._Button_GetSystem_411_DateTime.Name = "_Button_GetSystem_411_DateTime";
            this._Button_GetSystem_411_DateTime.Size = new System.Drawing.Size(137, 30);
            this._Button_GetSystem_411_DateTime.TabIndex = 11;
            this._Button_GetSystem_411_DateTime.Text = "..";
            this._Button_GetSystem_411_DateTime.UseVisualStyleBackColor = false;
            this._Button_GetSystem_411_DateTime.Click += new System.EventHandler(this._CopySystem_411_DateTime_Click);
            // 
            // _GroupBox_Write_411_DateTime
            // 
            this._GroupBox_Write_411_DateTime.Controls.Add(this._Label_Time_411);
            this._GroupBox_Write_411_DateTime.Controls.Add(this._TextBoxFAS_Date);
            this._GroupBox_Write_411_DateTime.Controls.Add(this._Button_GetSystem_411_DateTime);
            this._GroupBox_Write_411_DateTime.Controls.Add(this._Label_Date_411);
            this._GroupBox_Write_411_DateTime.Controls.Add(this._TextBoxFAS_Time);
            this._GroupBox_Write_411_DateTime.Location = new System.Drawing.Point(120, 231);
            this._GroupBox_Write_411_DateTime.Name = "_GroupBox_Write_411_DateTime";
            this._GroupBox_Write_411_DateTime.Size = new System.Drawing.Size(370, 82);
            this._GroupBox_Write_411_DateTime.TabIndex = 4;
            this._GroupBox_Write_411_DateTime.TabStop = false;
            this._GroupBox_Write_411_DateTime.Visible = false;
            // 
            // _GroupBox_Info
            // 
            this._GroupBox_Info.Controls.Add(this._Label_T_Protocol);
            this._GroupBox_Info.Controls.Add(this._Label_VariableType);
            this._GroupBox_Info.Controls.Add(this._Label_SpecialType);
            this._GroupBox_Info.Controls.Add(this._Label_ResponseType);
            this._GroupBox_Info.Controls.Add(this._Label_Access);
            this._GroupBox_Info.Controls.Add(this._Label_Protocol);
            this._GroupBox_Info.Controls.Add(this._Label_Level);
            this._GroupBox_Info.Controls.Add(this._Label_Format);
            this._GroupBox_Info.Controls.Add(this._Label_ItemIndex);
            this._GroupBox_Info.Controls.Add(this._Label_T_SpecialType);
            this._GroupBox_Info.Controls.Add(this._Label_T_VariableType);
            this._GroupBox_Info.Controls.Add(this._Label_T_ItemIndex);
            this._GroupBox_Info.Controls.Add(this._Label_T_ResponseType);
            this._GroupBox_Info.Controls.Add(this._Label_T_Access);
            this._GroupBox_Info.Controls.Add(this._Label_T_Level);
            this._GroupBox_Info.Controls.Add(this._Label_T_Format);
            this._GroupBox_Info.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._GroupBox_Info.ForeColor = System.Drawing.Color.Black;
            this._GroupBox_Info.Location = new System.Drawing.Point(120, 536);
            this._GroupBox_Info.Name = "_GroupBox_Info";
            this._GroupBox_Info.Size = new System.Drawing.Size(370, 166);
            this._GroupBox_Info.TabIndex = 4;
            this._GroupBox_Info.TabStop = false;
            this._GroupBox_Info.Visible = false;
            // 
            // _Label_T_Protocol
            // 
            this._Label_T_Protocol.AutoSize = true;
            this._Label_T_Protocol.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_T_Protocol.ForeColor = System.Drawing.Color.Black;
            this._Label_T_Protocol.Location = new System.Drawing.Point(17, 40);
            this._Label_T_Protocol.Name = "_Label_T_Protocol";
            this._Label_T_Protocol.Size = new System.Drawing.Size(73, 21);
            this._Label_T_Protocol.TabIndex = 8;
            this._Label_T_Protocol.Text = "Protokoll";
            // 
            // _Label_VariableType
            // 
            this._Label_VariableType.AutoSize = true;
            this._Label_VariableType.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_VariableType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._Label_VariableType.Location = new System.Drawing.Point(279, 127);
            this._Label_VariableType.Name = "_Label_VariableType";
            this._Label_VariableType.Size = new System.Drawing.Size(18, 21);
            this._Label_VariableType.TabIndex = 12;
            this._Label_VariableType.Text = "..";
            // 
            // _Label_SpecialType
            // 
            this._Label_SpecialType.AutoSize = true;
            this._Label_SpecialType.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_SpecialType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._Label_SpecialType.Location = new System.Drawing.Point(121, 127);
            this._Label_SpecialType.Name = "_Label_SpecialType";
            this._Label_SpecialType.Size = new System.Drawing.Size(18, 21);
            this._Label_SpecialType.TabIndex = 9;
            this._Label_SpecialType.Text = "..";
            // 
            // _Label_ResponseType
            // 
            this._Label_ResponseType.AutoSize = true;
            this._Label_ResponseType.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_ResponseType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._Label_ResponseType.Location = new System.Drawing.Point(121, 96);
            this._Label_ResponseType.Name = "_Label_ResponseType";
            this._Label_ResponseType.Size = new System.Drawing.Size(18, 21);
            this._Label_ResponseType.TabIndex = 10;
            this._Label_ResponseType.Text = "..";
            // 
            // _Label_Access
            // 
            this._Label_Access.AutoSize = true;
            this._Label_Access.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_Access.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._Label_Access.Location = new System.Drawing.Point(121, 69);
            this._Label_Access.Name = "_Label_Access";
            this._Label_Access.Size = new System.Drawing.Size(18, 21);
            this._Label_Access.TabIndex = 15;
            this._Label_Access.Text = "..";
            // 
            // _Label_Protocol
            // 
            this._Label_Protocol.AutoSize = true;
            this._Label_Protocol.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_Protocol.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._Label_Protocol.Location = new System.Drawing.Point(121, 40);
            this._Label_Protocol.Name = "_Label_Protocol";
            this._Label_Protocol.Size = new System.Drawing.Size(18, 21);
            this._Label_Protocol.TabIndex = 13;
            this._Label_Protocol.Text = "..";
            // 
            // _Label_Level
            // 
            this._Label_Level.AutoSize = true;
            this._Label_Level.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_Level.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._Label_Level.Location = new System.Drawing.Point(121, 13);
            this._Label_Level.Name = "_Label_Level";
            this._Label_Level.Size = new System.Drawing.Size(18, 21);
            this._Label_Level.TabIndex = 13;
            this._Label_Level.Text = "..";
            // 
            // _Label_Format
            // 
            this._Label_Format.AutoSize = true;
            this._Label_Format.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_Format.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._Label_Format.Location = new System.Drawing.Point(279, 40);
            this._Label_Format.Name = "_Label_Format";
            this._Label_Format.Size = new System.Drawing.Size(18, 21);
            this._Label_Format.TabIndex = 14;
            this._Label_Format.Text = "..";
            // 
            // _Label_ItemIndex
            // 
            this._Label_ItemIndex.AutoSize = true;
            this._Label_ItemIndex.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_ItemIndex.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._Label_ItemIndex.Location = new System.Drawing.Point(279, 13);
            this._Label_ItemIndex.Name = "_Label_ItemIndex";
            this._Label_ItemIndex.Size = new System.Drawing.Size(18, 21);
            this._Label_ItemIndex.TabIndex = 14;
            this._Label_ItemIndex.Text = "..";
            // 
            // _Label_T_SpecialType
            // 
            this._Label_T_SpecialType.AutoSize = true;
            this._Label_T_SpecialType.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_T_SpecialType.Location = new System.Drawing.Point(20, 127);
            this._Label_T_SpecialType.Name = "_Label_T_SpecialType";
            this._Label_T_SpecialType.Size = new System.Drawing.Size(90, 21);
            this._Label_T_SpecialType.TabIndex = 1;
            this._Label_T_SpecialType.Text = "SpecialType";
            // 
            // _Label_T_VariableType
            // 
            this._Label_T_VariableType.AutoSize = true;
            this._Label_T_VariableType.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_T_VariableType.Location = new System.Drawing.Point(175, 127);
            this._Label_T_VariableType.Name = "_Label_T_VariableType";
            this._Label_T_VariableType.Size = new System.Drawing.Size(98, 21);
            this._Label_T_VariableType.TabIndex = 4;
            this._Label_T_VariableType.Text = "VariableType";
            // 
            // _Label_T_ItemIndex
            // 
            this._Label_T_ItemIndex.AutoSize = true;
            this._Label_T_ItemIndex.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_T_ItemIndex.Location = new System.Drawing.Point(175, 13);
            this._Label_T_ItemIndex.Name = "_Label_T_ItemIndex";
            this._Label_T_ItemIndex.Size = new System.Drawing.Size(79, 21);
            this._Label_T_ItemIndex.TabIndex = 6;
            this._Label_T_ItemIndex.Text = "ItemIndex";
            // 
            // _Label_T_ResponseType
            // 
            this._Label_T_ResponseType.AutoSize = true;
            this._Label_T_ResponseType.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_T_ResponseType.Location = new System.Drawing.Point(20, 96);
            this._Label_T_ResponseType.Name = "_Label_T_ResponseType";
            this._Label_T_ResponseType.Size = new System.Drawing.Size(108, 21);
            this._Label_T_ResponseType.TabIndex = 2;
            this._Label_T_ResponseType.Text = "ResponseType";
            // 
            // _Label_T_Access
            // 
            this._Label_T_Access.AutoSize = true;
            this._Label_T_Access.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_T_Access.Location = new System.Drawing.Point(17, 69);
            this._Label_T_Access.Name = "_Label_T_Access";
            this._Label_T_Access.Size = new System.Drawing.Size(56, 21);
            this._Label_T_Access.TabIndex = 7;
            this._Label_T_Access.Text = "Access";
            // 
            // _Label_T_Level
            // 
            this._Label_T_Level.AutoSize = true;
            this._Label_T_Level.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_T_Level.Location = new System.Drawing.Point(17, 13);
            this._Label_T_Level.Name = "_Label_T_Level";
            this._Label_T_Level.Size = new System.Drawing.Size(45, 21);
            this._Label_T_Level.TabIndex = 5;
            this._Label_T_Level.Text = "Level";
            // 
            // _Label_T_Format
            // 
            this._Label_T_Format.AutoSize = true;
            this._Label_T_Format.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_T_Format.Location = new System.Drawing.Point(175, 40);
            this._Label_T_Format.Name = "_Label_T_Format";
            this._Label_T_Format.Size = new System.Drawing.Size(61, 21);
            this._Label_T_Format.TabIndex = 3;
            this._Label_T_Format.Text = "Format";
            // 
            // _Button_Info
            // 
            this._Button_Info.BackColor = System.Drawing.SystemColors.Control;
            this._Button_Info.Cursor = System.Windows.Forms.Cursors.Hand;
            this._Button_Info.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._Button_Info.ForeColor = System.Drawing.SystemColors.Control;
            this._Button_Info.Image = global::N_BrileVia.Properties.Resources.Info_2;
            this._Button_Info.Location = new System.Drawing.Point(45, 34);
            this._Button_Info.Name = "_Button_Info";
            this._Button_Info.Size = new System.Drawing.Size(55, 55);
            this._Button_Info.TabIndex = 2;
            this._Button_Info.UseVisualStyleBackColor = false;
            this._Button_Info.Click += new System.EventHandler(this._Button_Info_Click);
            this._Button_Info.Paint += new System.Windows.Forms.PaintEventHandler(this._Button_Info_Paint);
            // 
            // _Button_Clear
            // 
            this._Button_Clear.BackColor = System.Drawing.SystemColors.Control;
            this._Button_Clear.Cursor = System.Windows.Forms.Cursors.Hand;
            this._Button_Clear.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._Button_Clear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._Button_Clear.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Button_Clear.ForeColor = System.Drawing.Color.LightBlue;
            this._Button_Clear.Image = global::N_BrileVia.Properties.Resources.Clear;
            this._Button_Clear.Location = new System.Drawing.Point(24, 205);
            this._Button_Clear.Name = "_Button_Clear";
            this._Button_Clear.Size = new System.Drawing.Size(76, 35);
            this._Button_Clear.TabIndex = 2;
            this._Button_Clear.Text = "Clear";
            this._Button_Clear.UseVisualStyleBackColor = false;
            this._Button_Clear.Click += new System.EventHandler(this._Button_Clear_Click);
            this._Button_Clear.Paint += new System.Windows.Forms.PaintEventHandler(this._Button_Clear_Paint);
            // 
            // _Button_Write
            // 
            this._Button_Write.BackColor = System.Drawing.SystemColors.Control;
            this._Button_Write.Cursor = System.Windows.Forms.Cursors.Hand;
            this._Button_Write.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._Button_Write.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Button_Write.ForeColor = System.Drawing.Color.LightBlue;
            this._Button_Write.Image = global::N_BrileVia.Properties.Resources.Write;
            this._Button_Write.Location = new System.Drawing.Point(24, 149);
            this._Button_Write.Name = "_Button_Write";
            this._Button_Write.Size = new System.Drawing.Size(76, 35);
            this._Button_Write.TabIndex = 2;
            this._Button_Write.Text = "SET";
            this._Button_Write.UseVisualStyleBackColor = false;
            this._Button_Write.Click += new System.EventHandler(this._Button_Write_Click);
            this._Button_Write.Paint += new System.Windows.Forms.PaintEventHandler(this._Button_Write_Paint);
            // 
            // _Button_Read
            // 
            this._Button_Read.BackColor = System.Drawing.SystemColors.Control;
            this._Button_Read.Cursor = System.Windows.Forms.Cursors.Hand;
            this._Button_Read.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._Button_Read.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._Button_Read.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Button_Read.ForeColor = System.Drawing.Color.LightBlue;
            this._Button_Read.Image = global::N_BrileVia.Properties.Resources.Read;
            this._Button_Read.Location = new System.Drawing.Point(24, 95);
            this._Button_Read.Name = "_Button_Read";
            this._Button_Read.Size = new System.Drawing.Size(76, 35);
            this._Button_Read.TabIndex = 2;
            this._Button_Read.Text = "   REQUEST";
            this._Button_Read.UseVisualStyleBackColor = false;
            this._Button_Read.Click += new System.EventHandler(this._Button_Read_Click);
            this._Button_Read.Paint += new System.Windows.Forms.PaintEventHandler(this._Button_Read_Paint);
            // 
            // _GroupBox_Write_FTL_DateTime
            // 
            this._GroupBox_Write_FTL_DateTime.Controls.Add(this._TextBox_DateTime_FTL);
            this._GroupBox_Write_FTL_DateTime.Controls.Add(this._Button_GetSystem_FTL_DateTime);
            this._GroupBox_Write_FTL_DateTime.Controls.Add(this._Label_DateTime_FTL);
            this._GroupBox_Write_FTL_DateTime.Location = new System.Drawing.Point(120, 333);
            this._GroupBox_Write_FTL_DateTime.Name = "_GroupBox_Write_FTL_DateTime";
            this._GroupBox_Write_FTL_DateTime.Size = new System.Drawing.Size(370, 82);
            this._GroupBox_Write_FTL_DateTime.TabIndex = 4;
            this._GroupBox_Write_FTL_DateTime.TabStop = false;
            this._GroupBox_Write_FTL_DateTime.Visible = false;
            // 
            // _TextBox_DateTime_FTL
            // 
            this._TextBox_DateTime_FTL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._TextBox_DateTime_FTL.BackColor = System.Drawing.Color.White;
            this._TextBox_DateTime_FTL.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._TextBox_DateTime_FTL.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._TextBox_DateTime_FTL.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._TextBox_DateTime_FTL.Location = new System.Drawing.Point(21, 32);
            this._TextBox_DateTime_FTL.Name = "_TextBox_DateTime_FTL";
            this._TextBox_DateTime_FTL.Size = new System.Drawing.Size(181, 25);
            this._TextBox_DateTime_FTL.TabIndex = 0;
            this._TextBox_DateTime_FTL.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._TextBox_DateTime_FTL.Enter += new System.EventHandler(this.ButtonWriteToActiveColor);
            // 
            // _Button_GetSystem_FTL_DateTime
            // 
            this._Button_GetSystem_FTL_DateTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._Button_GetSystem_FTL_DateTime.Cursor = System.Windows.Forms.Cursors.Hand;
            this._Button_GetSystem_FTL_DateTime.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Button_GetSystem_FTL_DateTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._Button_GetSystem_FTL_DateTime.Location = new System.Drawing.Point(217, 30);
            this._Button_GetSystem_FTL_DateTime.Name = "_Button_GetSystem_FTL_DateTime";
            this._Button_GetSystem_FTL_DateTime.Size = new System.Drawing.Size(137, 30);
            this._Button_GetSystem_FTL_DateTime.TabIndex = 11;
            this._Button_GetSystem_FTL_DateTime.Text = "..";
            this._Button_GetSystem_FTL_DateTime.UseVisualStyleBackColor = false;
            this._Button_GetSystem_FTL_DateTime.Click += new System.EventHandler(this._CopySystemDateTimeFTL_Click);
            // 
            // _Label_DateTime_FTL
            // 
            this._Label_DateTime_FTL.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_DateTime_FTL.ForeColor = System.Drawing.Color.Gray;
            this._Label_DateTime_FTL.Location = new System.Drawing.Point(20, 56);
            this._Label_DateTime_FTL.Name = "_Label_DateTime_FTL";
            this._Label_DateTime_FTL.Size = new System.Drawing.Size(182, 23);
            this._Label_DateTime_FTL.TabIndex = 10;
            this._Label_DateTime_FTL.Text = "..";
            this._Label_DateTime_FTL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _GroupBox_Write_FAS_DateOrTime
            // 
            this._GroupBox_Write_FAS_DateOrTime.Controls.Add(this._TextBoxFAS_DateOrTime);
            this._GroupBox_Write_FAS_DateOrTime.Controls.Add(this._Button_GetSystemFAS_DateOrTime);
            this._GroupBox_Write_FAS_DateOrTime.Controls.Add(this._Label_FAS_DateOrTime);
            this._GroupBox_Write_FAS_DateOrTime.Location = new System.Drawing.Point(120, 434);
            this._GroupBox_Write_FAS_DateOrTime.Name = "_GroupBox_Write_FAS_DateOrTime";
            this._GroupBox_Write_FAS_DateOrTime.Size = new System.Drawing.Size(370, 82);
            this._GroupBox_Write_FAS_DateOrTime.TabIndex = 4;
            this._GroupBox_Write_FAS_DateOrTime.TabStop = false;
            this._GroupBox_Write_FAS_DateOrTime.Visible = false;
            // 
            // _TextBoxFAS_DateOrTime
            // 
            this._TextBoxFAS_DateOrTime.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._TextBoxFAS_DateOrTime.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._TextBoxFAS_DateOrTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._TextBoxFAS_DateOrTime.Location = new System.Drawing.Point(73, 32);
            this._TextBoxFAS_DateOrTime.MaxLength = 10;
            this._TextBoxFAS_DateOrTime.Name = "_TextBoxFAS_DateOrTime";
            this._TextBoxFAS_DateOrTime.Size = new System.Drawing.Size(85, 25);
            this._TextBoxFAS_DateOrTime.TabIndex = 5;
            this._TextBoxFAS_DateOrTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._TextBoxFAS_DateOrTime.Enter += new System.EventHandler(this.ButtonWriteToActiveColor);
            // 
            // _Button_GetSystemFAS_DateOrTime
            // 
            this._Button_GetSystemFAS_DateOrTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this._Button_GetSystemFAS_DateOrTime.Cursor = System.Windows.Forms.Cursors.Hand;
            this._Button_GetSystemFAS_DateOrTime.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Button_GetSystemFAS_DateOrTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this._Button_GetSystemFAS_DateOrTime.Location = new System.Drawing.Point(217, 29);
            this._Button_GetSystemFAS_DateOrTime.Name = "_Button_GetSystemFAS_DateOrTime";
            this._Button_GetSystemFAS_DateOrTime.Size = new System.Drawing.Size(137, 30);
            this._Button_GetSystemFAS_DateOrTime.TabIndex = 11;
            this._Button_GetSystemFAS_DateOrTime.Text = "..";
            this._Button_GetSystemFAS_DateOrTime.UseVisualStyleBackColor = false;
            this._Button_GetSystemFAS_DateOrTime.Click += new System.EventHandler(this._CopySystemFAS_DateOrTime_Click);
            // 
            // _Label_FAS_DateOrTime
            // 
            this._Label_FAS_DateOrTime.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Label_FAS_DateOrTime.ForeColor = System.Drawing.Color.Gray;
            this._Label_FAS_DateOrTime.Location = new System.Drawing.Point(34, 56);
            this._Label_FAS_DateOrTime.Name = "_Label_FAS_DateOrTime";
            this._Label_FAS_DateOrTime.Size = new System.Drawing.Size(158, 23);
            this._Label_FAS_DateOrTime.TabIndex = 10;
            this._Label_FAS_DateOrTime.Text = "..";
            this._Label_FAS_DateOrTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CTreeItemContext_Dlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(515, 723);
            this.Controls.Add(this._GroupBox_Write_FAS_DateOrTime);
            this.Controls.Add(this._GroupBox_Write_411_DateTime);
            this.Controls.Add(this._GroupBox_Write_FTL_DateTime);
            this.Controls.Add(this._GroupBox_Write_1);
            this.Controls.Add(this._Label_TreeNodePath);
            this.Controls.Add(this._Button_Info);
            this.Controls.Add(this._Button_Clear);
            this.Controls.Add(this._Button_Write);
            this.Controls.Add(this._Button_Read);
            this.Controls.Add(this._GroupBox_Info);
            this.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CTreeItemContext_Dlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TreeContext";
            this._GroupBox_Write_1.ResumeLayout(false);
            this._GroupBox_Write_1.PerformLayout();
            this._GroupBox_Write_411_DateTime.ResumeLayout(false);
            this._GroupBox_Write_411_DateTime.PerformLayout();
            this._GroupBox_Info.ResumeLayout(false);
            this._GroupBox_Info.PerformLayout();
            this._GroupBox_Write_FTL_DateTime.ResumeLayout(false);
            this._GroupBox_Write_FTL_DateTime.PerformLayout();
            this._GroupBox_Write_FAS_DateOrTime.ResumeLayout(false);
            this._GroupBox_Write_FAS_DateOrTime.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
