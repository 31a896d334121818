/*
 * A user control that lets the user pick a serial port and connect or disconnect it, without
 * opening any port itself. On Load it fills its combo through CComPortComboBox. A button click
 * raises ComPortActivityEvent with a CComPortSelectActivity asking the host to OPEN or CLOSE, and
 * the host reports the outcome by setting Success and assigning the object to
 * ComPortSelectActivityResult. That setter updates the active port and repaints; PaintComPortPanel
 * picks label, button text and colors from one of four panel states and remembers the state so
 * MakeFormTopical can redraw it. Button words go through the optional Dictionary delegate, falling
 * back to the key without its leading underscore.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using N_ComPortComboBox;

namespace N_ComPortSelect
{
    [DefaultEvent("ComPortActivityEvent")]
    [ToolboxBitmap("D:\\Visual C# Projekte\\_Komponenten\\ComPortSelect\\ComPortSelect\\Resources\\ComPortSelect.bmp")]
    public partial class ComPortSelect : UserControl
    {
        #region ===== fields
        /// <summary>
        /// Defaults for the three state colors; _Gray matches the BackColor the designer sets.
        /// </summary>
        private static Color _Gray = Color.FromArgb(224, 224, 224);
        private static Color _ExtraLightGreen = Color.FromArgb(192, 255, 192);
        private static Color _ExtraLightBrown = Color.FromArgb(255, 224, 192);

        /// <summary>
        /// Chooses what PaintComPortPanel draws; unknown draws nothing.
        /// </summary>
        private enum EComPortPanelState
        {
            unknown = -1, TO_CONNECT = 0, TO_DISCONNECTED = 1, TO_OTHER_CONNECT = 2, 
            AFTER_ERROR_CONNECT = 3
        };
        /// <summary>
        /// Remembered by PaintComPortPanel so MakeFormTopical can repaint the same state; it stays
        /// unknown until the first paint.
        /// </summary>
        private ComPortSelect.EComPortPanelState _eLastDisplayedComPortPanelState
            = ComPortSelect.EComPortPanelState.unknown;
        #endregion

        #region ===== members
        private CComPortComboBox _oComPortComboBox;
        private ResourceManager _oResourceManager;
        private int _iPreferedComPortNo;
        /// <summary>
        /// Maps a culture-neutral key such as "_connect" to the text shown on the button.
        /// </summary>
        public delegate string Dictionary_Delegate(string strCultureNeutral);
        private Dictionary_Delegate _oDictionary;
        // the data member is of type delegate
        // so allocated constraints are - for delegate-type - applicable
        private int _iActiveComPortNo;
        #endregion

        #region ===== properties

        [Category("_Comp."), Browsable(true)]
        [Description("Prefered-ComPort(1 bis n), "+
            "wenn mehrere ComPort verfügbar sind")]
        public int PreferedComPortNo
        {
            // Negative values are clamped to 0. Before Load has filled the list the combo call
            // does nothing, so the value only takes effect when Load passes it on; afterwards it
            // moves the selection at once if that port is listed.
            set
            {
                if (value < 0)
                    _iPreferedComPortNo = 0;
                else
                    _iPreferedComPortNo = value;

                _oComPortComboBox.SetPreferedComPortNo(_iPreferedComPortNo);
            }
            get { return (_iPreferedComPortNo); }
        }

        /// <summary>
        /// A null assignment is ignored, so once set the delegate cannot be cleared; the getter is
        /// private, leaving it write-only for hosts.
        /// </summary>
        [Category(""), Browsable(false), Description("")]
        public Dictionary_Delegate Dictionary { private get { return (_oDictionary); } set { if (value != null) _oDictionary = value; } }

        /// <summary>
        /// _iActiveComPortNo holds the open port number with 0 meaning none, so any positive value
        /// counts as active.
        /// </summary>
        private bool AnyComPortActive
        {
            get
            {
                if (_iActiveComPortNo > 0)
                    return true;
                else
                    return false;
            }   // end getter
        }   // end AnyComPortActive

        [Browsable(false)]
        public CComPortSelectActivity ComPortSelectActivityResult
        {
            // A successful OPEN shows the port as connected and records it; a successful CLOSE
            // returns to the connect state and clears it; a failed OPEN shows the error state with
            // no port active. A failed CLOSE, or NOTHING, changes nothing, so the old port stays
            // active.
            set
            {
                if (value.Success)
                {
                    if (value.Activity == CComPortSelectActivity.EActivity.OPEN)
                    {
                        PaintComPortPanel(value.ComPortNo,
                            ComPortSelect.EComPortPanelState.TO_DISCONNECTED);
                        _iActiveComPortNo = value.ComPortNo;
                    }
                    else if (value.Activity == CComPortSelectActivity.EActivity.CLOSE)
                    {
                        PaintComPortPanel(value.ComPortNo,
                            ComPortSelect.EComPortPanelState.TO_CONNECT);
                        _iActiveComPortNo = 0;
                    }
                }
                else    // failed
                {
                    if (value.Activity == CComPortSelectActivity.EActivity.OPEN)
                    {
                        PaintComPortPanel(value.ComPortNo,
                            ComPortSelect.EComPortPanelState.AFTER_ERROR_CONNECT);
                        _iActiveComPortNo = 0;
                    }
                }

            }   // end setter
        }   // end ComPortSelectActivityResult

        [Category("_Comp."), Browsable(true)]
        [Description("Farbe (Color), wenn keine Verbindung besteht " +
                "und eine neue Verbindung erstellt werden kann")]
        public Color ToConnectColor
        {
            get { return (_oToConnectColor); }
            // Unlike the other two colors, this setter repaints panel and button at once; the
            // others take effect only at the next PaintComPortPanel.
            set { _oToConnectColor = value;
                  this.BackColor = _oToConnectColor;
                  _ComPortConnectButton.BackColor = _oToConnectColor;
            }
        }
        private Color _oToConnectColor = _Gray;

        [Category("_Comp."), Browsable(true)]
        [Description("Farbe, wenn bestehende Verbindung geschlossen werden kann")]
        public Color ToDisconnectColor
        {
            get { return (_oToDisconnectColor); }
            set { _oToDisconnectColor = value; }
        }
        private Color _oToDisconnectColor = _ExtraLightGreen;

        [Category("_Comp."), Browsable(true)]
        [Description("Farbe, wenn ausgeführet Aktivität NICHT erfolgreich war")]
        public Color AfterErrorConnectColor
        {
            get { return (_oAfterErrorConnectColor); }
            set { _oAfterErrorConnectColor = value; }
        }
        private Color _oAfterErrorConnectColor = _ExtraLightBrown;
        #endregion

        #region ===== constructor

        /// <summary>
        /// Used by the designer; leaves the preferred port at 0.
        /// </summary>
        public ComPortSelect()
        {
            InitializeComponent();
            _oComPortComboBox = new CComPortComboBox(_ComboBox);
        }

        public ComPortSelect(int iPreferedComPortNo) : this(iPreferedComPortNo, null)
        {
        }

        /// <summary>
        /// this() runs first, so the combo wrapper exists before the preferred number is clamped
        /// the same way the PreferedComPortNo setter does it.
        /// </summary>
        public ComPortSelect(int iPreferedComPortNo, ResourceManager oResourceManager)
            : this()
        {
            if (iPreferedComPortNo < 0)
                _iPreferedComPortNo = 0;
            else
                _iPreferedComPortNo = iPreferedComPortNo;
            _oResourceManager = oResourceManager;
        }
        #endregion

        #region ===== event-responsing methods
        private void ComPortSelect_Load(object sender, System.EventArgs e)
        {
            int iSelectedComPort = _oComPortComboBox.InitialComPortComboBox(_iPreferedComPortNo);
            // A result of 0 or less means only the placeholder, or an item whose name did not
            // parse, is selected; the combo is disabled and the button hidden so no activity can
            // be raised.
            if (iSelectedComPort <= 0)  // no valid ComPort available
            {
                _ComboBox.Enabled = false;
                _ComPortConnectButton.Visible = false;
            }
        }
        private void ComPortComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComPortSelect.EComPortPanelState ePanelState
                = ComPortSelect.EComPortPanelState.unknown;
            int iNewComPortNo = _oComPortComboBox.SelectedComPort;
            // With COM3 open, selecting COM3 again offers disconnect, while selecting COM5 offers
            // to connect COM5, with the panel keeping the connected color and the button taking
            // the error color; with nothing open it is a plain connect.
            if (AnyComPortActive)
            {
                if (_iActiveComPortNo == iNewComPortNo)
                    ePanelState = ComPortSelect.EComPortPanelState.TO_DISCONNECTED;
                else
                    ePanelState = ComPortSelect.EComPortPanelState.TO_OTHER_CONNECT;
            }
            else
                ePanelState = ComPortSelect.EComPortPanelState.TO_CONNECT;
            
            PaintComPortPanel(iNewComPortNo, ePanelState);
        }   // end ComboBoxIndexChanged

        /// <summary>
        /// With a port open, CLOSE is always raised first. If the same port is selected this is a
        /// plain disconnect; otherwise OPEN for the new port follows once the close succeeded, so
        /// one click switches ports.
        /// </summary>
        private void ComPortSelectButton_Click(object sender, EventArgs e)
        {
            int iNewComPortNo = _oComPortComboBox.SelectedComPort;
            if (AnyComPortActive)
            {
                int iOldComPortNo = _iActiveComPortNo;
                // Captured before CLOSE is raised because the host may report the result inside
                // its handler, and a successful close resets _iActiveComPortNo to 0. A failed close
                // keeps the old port active, and no OPEN follows.
                OnComPortActivity(new CComPortSelectActivity(
                    _iActiveComPortNo, CComPortSelectActivity.EActivity.CLOSE));
                if (iOldComPortNo == iNewComPortNo || AnyComPortActive)
                    return;
            }
            // Reached with no port active, or after a successful close of a different port.
            OnComPortActivity(new CComPortSelectActivity(
                iNewComPortNo, CComPortSelectActivity.EActivity.OPEN));
        }
        #endregion

        #region ===== events
        /// <summary>
        /// Each args object starts with Success false; handlers are expected to set Success and
        /// hand the object back through ComPortSelectActivityResult to update the panel.
        /// </summary>
        [Category("_Comp."), Browsable(true)]
        [Description("Ereignis nach <Click> - erforderliche Aktionen:" +
            "\n    Anwendung sollte versuchen, den ComPort zu ÖFFNEN" +
            "\n    Anwendung sollte versuchen, den ComPort zu SCHLIESSEN")]
        public event ComPortActivityEventHandler ComPortActivityEvent;
        #endregion

        #region ===== Event-Dispatcher
        /// <summary>
        /// With no subscribers nothing is raised, so a click changes neither state nor display.
        /// </summary>
        private void OnComPortActivity(CComPortSelectActivity e)
        {
            // fire Event
            if (ComPortActivityEvent != null)
                ComPortActivityEvent(this, e);
        }
        #endregion

        #region ===== private methods
        private void PaintComPortPanel(int iComPortNo,
            ComPortSelect.EComPortPanelState eComPortPanelState)
        {
            // Recorded first so MakeFormTopical can replay it; the default branch, reached for
            // unknown, paints nothing.
            _eLastDisplayedComPortPanelState = eComPortPanelState;
            // Port 3 gives "COM3" and, without a Dictionary, the button text "COM3 connect".
            string strComPortName = @"COM" + iComPortNo.ToString();

            switch (eComPortPanelState)
            {
                case ComPortSelect.EComPortPanelState.TO_CONNECT:
                    _ActiveComPortLabel.Text = "";
                    _ComPortConnectButton.Text = strComPortName + @" " + GetString("_connect");
                    this.BackColor = _oToConnectColor;
                    _ComPortConnectButton.BackColor = _oToConnectColor;
                    break;

                // The label is left as it was, so it keeps showing the port that is still active
                // while the button offers the new one.
                case ComPortSelect.EComPortPanelState.TO_OTHER_CONNECT:
                    _ComPortConnectButton.Text = strComPortName + @" " + GetString("_connect");
                    this.BackColor = _oToDisconnectColor;
                    _ComPortConnectButton.BackColor = _oAfterErrorConnectColor;
                    break;

                case ComPortSelect.EComPortPanelState.AFTER_ERROR_CONNECT:
                    _ActiveComPortLabel.Text = strComPortName + @" Error";
                    _ComPortConnectButton.Text = strComPortName + @" " + GetString("_connect");
                    this.BackColor = _oAfterErrorConnectColor;
                    _ComPortConnectButton.BackColor = _oAfterErrorConnectColor;
                    break;

                case ComPortSelect.EComPortPanelState.TO_DISCONNECTED:
                    _ActiveComPortLabel.Text = "[ " + strComPortName + " ]";
                    _ComPortConnectButton.Text = strComPortName + @" " + GetString("_disconnect");
                    this.BackColor = _oToDisconnectColor;
                    _ComPortConnectButton.BackColor = _oToDisconnectColor;
                    break;

                default:
                    _eLastDisplayedComPortPanelState = ComPortSelect.EComPortPanelState.unknown;
                    break;
            }   // end switch
        }   // end PaintComPortPanel
        #endregion

        #region ===== public methods
        /// <summary>
        /// Repaints the currently selected port in the last painted state, for example after the
        /// Dictionary or colors change; before any paint the state is unknown and nothing is drawn.
        /// </summary>
        public void MakeFormTopical()
        {
            PaintComPortPanel(_oComPortComboBox.SelectedComPort, _eLastDisplayedComPortPanelState);
        }

        /// <summary>
        /// Falls back to the key without its leading underscore when no Dictionary is set or the
        /// delegate throws, so "_connect" becomes "connect".
        /// </summary>
        private string GetString(string strResourceCodeText)
        {
            if (Dictionary == null)
                return (DeleteFirstUnderline(strResourceCodeText));
            try
            {
                return (Dictionary.Invoke(strResourceCodeText));
            }
            catch
            {
                return (DeleteFirstUnderline(strResourceCodeText));
            }
        }

        /// <summary>
        /// Only the first character is removed; null or empty gives an empty string.
        /// </summary>
        private string DeleteFirstUnderline(string strResourceString)
        {
            if (String.IsNullOrEmpty(strResourceString))
                return string.Empty;
            if (strResourceString[0] == '_')
                return (strResourceString.Remove(0, 1));
            return strResourceString;
        }
        #endregion

    }       // end class (partial) ComPortSelect

    #region ===== Komponenten-unabhängig
    /// <summary>
    /// The constructor is internal, so only the control creates these; hosts can read port and
    /// activity and can set only Success.
    /// </summary>
    public class CComPortSelectActivity
    {
        #region ===== fields

        /// <summary>
        /// The control raises only OPEN and CLOSE; ComPortSelectActivityResult ignores NOTHING.
        /// </summary>
        public enum EActivity { NOTHING, OPEN, CLOSE }
        #endregion

        #region ===== private data-members
        int _iComPortNo;
        CComPortSelectActivity.EActivity _eActivity;
        bool _bSuccess;
        #endregion

        #region ===== construktor
        internal CComPortSelectActivity(int iComPortNo,
            CComPortSelectActivity.EActivity eActivity)
        {
            _iComPortNo = iComPortNo;
            _eActivity = eActivity;
            _bSuccess = false;
        }
        #endregion

        #region ===== properties
        public int ComPortNo { get { return (_iComPortNo); } }
        public CComPortSelectActivity.EActivity Activity { get { return (_eActivity); } }
        public bool Success { get { return (_bSuccess); } set { _bSuccess = value; } }
        #endregion
    }   // end class CComPortSelectActivity

    /// <summary>
    /// Signature of ComPortActivityEvent; sender is the ComPortSelect that raised it.
    /// </summary>
    public delegate void ComPortActivityEventHandler(object sender, CComPortSelectActivity e);
    #endregion

}       // end namespace N_ComPortSelect
