/*
 * Shows the images of an assigned ImageList as clickable rows and reports which row the user
 * picked. Setting SmallImageList resizes the list, buttons and control; ShowList then splits each
 * image key at commas into language and country, sorts the entries by language and adds one
 * coloured row per entry, going through Invoke when called off the UI thread. A non-right click on
 * a row stores that row's data; OK raises SelectReadyEvent with it, Cancel with null. The row
 * colour flag is never reset, so it carries over between ShowList calls.
 */
namespace N_MultipleCultureSelect {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.ComponentModel;

    public partial class MultipleCultureSelect : UserControl {
        #region - Members -
        private const int _iRand = 3;

        private bool _bColorSwap = true;

        /// <summary>
        /// Rows alternate between these two colours, steered by _bColorSwap.
        /// </summary>
        private Color _LineColorEven = Color.FromArgb(0xff, 0xff, 0xc0);
        private Color _LineColorOdd = Color.FromArgb(0xc0, 0xff, 0xc0);

        /// <summary>
        /// Holds the last clicked row's data: ShowList sets it to null, a mouse click sets it,
        /// Cancel clears it, and OK hands it to SelectReadyEvent.
        /// </summary>
        CImageData _oLastImageData;
        List<CImageData> _oImageDataList;

        private delegate void AddImageLine_Delegate(CImageData oListViewImage);
        #endregion

        #region - Konstruktoren -
        public MultipleCultureSelect() {
            this.InitializeComponent();
            this._oImageDataList = new System.Collections.Generic.List<CImageData>();
            _ListView.SmallImageList = null;
        }
        #endregion
        #region - Properties -
        public ImageList SmallImageList {
            set {
                _ListView.SmallImageList = value;

                // Null only clears the list; the sizes stay as they are.
                if (value == null) return;
                // At most five rows get height; more images scroll. Eight images: 5*22+4=114,
                // buttons at y 120, control 147 high, as in the designer. Three images: 70,
                // buttons at 76, control 103.
                int iRows = _ListView.SmallImageList.Images.Count;
                if (iRows > 5) {
                    iRows = 5;
                    _ListView.Columns[2].Width = 135;
                }

                int iListHeight = iRows * 22 + 4;
                _ListView.Size = new Size(_ListView.Size.Width, iListHeight);
                _OK_Button.Location = new System.Drawing.Point(_OK_Button.Location.X, iListHeight + 6);
                _Cancel_Button.Location = new System.Drawing.Point(_Cancel_Button.Location.X, iListHeight + 6);

                Size = new Size(Size.Width, _OK_Button.Location.Y + _OK_Button.Size.Height + 3); // Höhe des Controls anpassen an die geänderte Größe
            }
        }

        CImageData ImageData {
            get {
                return _oLastImageData;
            }
            set {
                _oLastImageData = value;
            }
        }
        #endregion

        #region - Methoden -
        // Liste anzeigen, Delegate verwendet
        public void ShowList() {
            if (_ListView.SmallImageList == null)
                return;

            // Each call shows the image list anew, so the rows of an earlier call are dropped.
            _oImageDataList.Clear();
            for (int i = 0; i < _ListView.SmallImageList.Images.Count; i++) {
                string strKey = _ListView.SmallImageList.Images.Keys[i];
                // "de,DE" gives language "de" and country "DE"; "de" gives language only; a key
                // with two or more commas splits into three or more parts and gets neither.
                string[] astr = strKey.Split(',');
                CImageData oImageData;
                if (astr.Length == 2) {
                    oImageData = new CImageData(i, astr[0], astr[1]);
                }
                else {
                    if (astr.Length == 1) {
                        oImageData = new CImageData(i, astr[0]);
                    }
                    else {
                        oImageData = new CImageData(i);
                    }
                }
                _oImageDataList.Add(oImageData);
            }
            // Sorting by language only; SourceIndex still points at the original image, so each
            // row keeps its own icon.
            _oImageDataList.Sort();

            _oLastImageData = null;
            // Each row is added by its own Invoke call, so the list is built on the control's
            // thread.
            if (_ListView.InvokeRequired) {
                _ListView.Invoke(new MethodInvoker(_ListView.Items.Clear));
                for (int i = 0; i < _oImageDataList.Count; i++) {
                    _ListView.Invoke(new AddImageLine_Delegate(this.AddLine), _oImageDataList[i]);
                }
            }
            else {
                _ListView.Items.Clear();
                for (int i = 0; i < _oImageDataList.Count; i++) {
                    AddLine(_oImageDataList[i]);
                }
            }
        }


        void AddLine(CImageData oImageData) {
            // The first column carries only the image; text goes into sub-items.
            ListViewItem Item = new ListViewItem("", oImageData.SourceIndex);
            Item.Tag = oImageData;
            _ListView.Items.Add(Item);
            if (_bColorSwap) {
                Item.BackColor = _LineColorEven;
            }
            else {
                Item.BackColor = _LineColorOdd;
            }

            // A sub-item is added only for non-empty text, so a country with no language lands in
            // the second column.
            if (!String.IsNullOrEmpty(oImageData.Language)) {
                Item.SubItems.Add(oImageData.Language);
            }
            if (!String.IsNullOrEmpty(oImageData.Country)) {
                Item.SubItems.Add(oImageData.Country);
            }
            Item.EnsureVisible();
            // The flip survives the call, so a new ShowList may start with either colour.
            _bColorSwap = !_bColorSwap;
        }
        #endregion
        #region - Events -
        // MouseDown event handler
        void _ListView_MouseDown(object sender, MouseEventArgs e) {
            // Right clicks leave the stored selection unchanged.
            if (e.Button == MouseButtons.Right) {
                return;
            }

            // Get the item that was clicked
            ListViewItem Item = _ListView.GetItemAt(e.X, e.Y);
            if (Item == null) {
                return;
            }
            // Tag holds the CImageData set in AddLine.
            ImageData = (CImageData)Item.Tag;
        }

        private void OK_Button_Click(object sender, EventArgs e) {
            // Sends null if no row was clicked since the last ShowList.
            OnSelectReady();
        }

        private void Cancel_Button_Click(object sender, EventArgs e) {
            ImageData = null;
            OnSelectReady();
        }
        #endregion
        #region - Events SelectReady -
        // Implementaion der Ereignis-Kommunikation eigenes Ereignis my...
        [Browsable(true), Category("_Comp."), Description("Ereignis nach <Select> - erforderliche Aktionen:\n    Anwendung sollte versuchen, den ComPort zu ÖFFNEN\n    Anwendung sollte versuchen, den ComPort zu SCHLIESSEN")]
        public event SelectReady_Delegate SelectReadyEvent;

        private void OnSelectReady() {
            // Without subscribers the result is dropped.
            if (SelectReadyEvent != null) {
                SelectReadyEvent(this, ImageData);
            }
        }
        #endregion
    }

    public delegate void SelectReady_Delegate(object sender, CImageData e);
    /// <summary>
    /// CompareTo compares language only; List.Sort is not stable, so rows with equal language may
    /// come in any order.
    /// </summary>
    public class CImageData : IComparable<CImageData> {
        int _iSourceIndex;
        string _strLanguage;
        string _strCountry;

        /// <summary>
        /// Missing parts become empty strings, so the ShowList path never stores null text.
        /// </summary>
        public CImageData(int iSourceIndex)
            : this(iSourceIndex, string.Empty, string.Empty) {
        }
        public CImageData(int iSourceIndex, string strLanguage)
            : this(iSourceIndex, strLanguage, string.Empty) {
        }
        public CImageData(int iSourceIndex, string strLanguage, string strCountry) {
            _iSourceIndex = iSourceIndex;
            _strLanguage = strLanguage;
            _strCountry = strCountry;
        }
        public int CompareTo(CImageData oImageData) {
            return _strLanguage.CompareTo(oImageData.Language);
        }

        public int SourceIndex {
            get {
                return _iSourceIndex;
            }
        }

        public string Language {
            get {
                return _strLanguage;
            }
        }
        public string Country {
            get {
                return _strCountry;
            }
        }
    }
}
