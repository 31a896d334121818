/*
 * Shows one image from a caller's ImageList in a small user control and remembers a culture name
 * taken from that image's key, namely the text before its first comma. SetCurrentImage picks the
 * image and sets the name, and GetImageIndex finds the index for a given name. A click on the
 * control or on its picture box raises MultipleCulturePanelEvent with the remembered name.
 * SetCurrentImage must therefore run first, or the event carries an empty string.
 */
using System;
using System.Drawing;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;

namespace N_MultipleCulturePanel
{
    [ToolboxBitmap(typeof(N_MultipleCulturePanel.MultipleCulturePanel), "_Sourcen.ToolboxBitmap.MultipleCulturePanel")]
    [DefaultEvent("MultipleCulturePanelEvent")]
    public partial class MultipleCulturePanel : UserControl
    {
        /// <summary>
        /// Stays empty until SetCurrentImage gets an index in range; the click event and
        /// CultureName hand out this value.
        /// </summary>
        private string _strCultureName = String.Empty;

        // Konstruktor
        public MultipleCulturePanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the first index whose key, up to its first comma, equals the name: "de-DE"
        /// matches the key "de-DE,Deutsch" and the key "de-DE". It returns -1 when nothing matches
        /// or the list is empty.
        /// </summary>
        public static int GetImageIndex
        (
            ImageList oImageList, 
            string strCultureName)
        {
            for (int i = 0; i < oImageList.Images.Count; i++)
            {
                string strBuffer = oImageList.Images.Keys[i];
                string[] aTemp = strBuffer.Split(',');
                if (
                        (aTemp.Length >= 1) 
                        && 
                        (aTemp[0] == strCultureName))
                {
                    return i;
                }
            }
            return -1;
        }

        private void MultipleCulturePanel_Load(object sender, EventArgs e)
        {

            // The designer sets a single border, and loading the control removes it.
            this.BorderStyle = BorderStyle.None;

        }

        public void SetCurrentImage
        (
            ImageList oImageList, 
            int iImageIndex)
        {
            // An out-of-range index falls back to image 0 if the list has one, but it leaves the
            // culture name as it was; an empty list shows nothing.
            if ((iImageIndex >= oImageList.Images.Count) || (iImageIndex < 0))
            {
                if (0 < oImageList.Images.Count)
                {
                    this._PictureBox.Image = oImageList.Images[0];
                    this._PictureBox.Visible = true;
                }
                return;
            }
            this._PictureBox.Image = oImageList.Images[iImageIndex];
            this._PictureBox.Visible = true;
            // aktuellen ,,CultureName" setzen
            string strBuffer = oImageList.Images.Keys[iImageIndex];
            string[] aTemp = strBuffer.Split(',');
            if (aTemp.Length < 1)
            {
                this._strCultureName = String.Empty;
                return;
            }
            if (String.IsNullOrEmpty(aTemp[0]))
            {
                this._strCultureName = String.Empty;
                return;
            }
            this._strCultureName = aTemp[0];
        }

        private void MultipleCulturePanel_Click(object sender, EventArgs e)
        {

            this.OnMultipleCulturePanel();

        }

        private void _PictureBox_Click(object sender, EventArgs e)
        {

            this.OnMultipleCulturePanel();

        }

        [Description("Ereignis nach <Click> - erforderliche Aktion:\n" +
                      "z.B.    <MultipleCultureSelect> öffnen\n")]
        [Category("_Comp.")]
        [Browsable(true)]
       public event MultipleCulturePanel_Delegate MultipleCulturePanelEvent;
        private void OnMultipleCulturePanel()
        {
            if (MultipleCulturePanelEvent != null) 
            { 
                // The sender is this panel, and the second argument is the culture name rather
                // than an EventArgs.
                MultipleCulturePanelEvent(this, this._strCultureName);
            }

        }

        [Description("Visible")]
        [Category("_Comp.")]
        [Browsable(true)]
        public new bool Visible
        {
            // Hides the inherited Visible and only shows or hides the picture box; it has no
            // getter.
            set { this._PictureBox.Visible = value; }
        }

        [Description("aktueller Kultur-Name: z.B. \"de-DE\"")]
        [Category("_Comp.")]
        [Browsable(true)]
        public string CultureName
        {
            get { return this._strCultureName; }
        }
    }

    public delegate void MultipleCulturePanel_Delegate(object sender, string e);
}
