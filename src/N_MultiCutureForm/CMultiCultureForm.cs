/*
 * Modal dialog that shows a MultipleCultureSelect list when loaded and closes as soon as the list
 * reports a choice. A null choice ends the dialog with Cancel; any other choice ends it with OK
 * and is kept in ImageData.
 */
using System;
using System.Windows.Forms;
using N_MultipleCultureSelect;

namespace N_MultiCutureForm
{
  public class CMultiCultureForm : Form
  {
    private System.ComponentModel.IContainer components = null;

    private MultipleCultureSelect _MCultureSelect;

    private CImageData _oImageData;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources =
        new System.ComponentModel.ComponentResourceManager(typeof(CMultiCultureForm));
      this._MCultureSelect = new MultipleCultureSelect();
      this.SuspendLayout();
      // 
      // _MCultureSelect
      // 
      this._MCultureSelect.Location = new System.Drawing.Point(0, 2);
      this._MCultureSelect.Name = "_MCultureSelect";
      this._MCultureSelect.Size = new System.Drawing.Size(247, 149);
      this._MCultureSelect.TabIndex = 0;
      this._MCultureSelect.SelectReadyEvent += new
        N_MultipleCultureSelect.SelectReady_Delegate(this.MultiCultureForm_SelectReady);
      // 
      // CMultiCultureForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(248, 150);
      this.Controls.Add(this._MCultureSelect);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CMultiCultureForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "CultureName Selection";
      this.Load += new System.EventHandler(this.MultiCultureForm_Load);
      this.ResumeLayout(false);

    }

    #endregion Vom Windows Form-Designer generierter Code

    public CMultiCultureForm(ImageList oImageList)
    {
      InitializeComponent();
      this._oImageData = null;

      this._MCultureSelect.SmallImageList = oImageList;
      // The height follows the select control plus 30, while the width stays as designed.
      this.Size = new System.Drawing.Size(this.Size.Width, this._MCultureSelect.Height + 30);
    }

    private void MultiCultureForm_Load(object sender, System.EventArgs e)
    {
      this._MCultureSelect.ShowList();
    }

    private void MultiCultureForm_SelectReady(object sender, CImageData e)
    {
      if (e == null) this.DialogResult = DialogResult.Cancel;
      else
      {
        this.DialogResult = DialogResult.OK;
        this.ImageData = e;
      }
      this.Close();
    }

    public CImageData ImageData
    {
      get { return this._oImageData; }
      private set { this._oImageData = value; }
    }

    /// <summary>
    /// ImageIndex, Language and Country all read ImageData, which is set only after an OK result,
    /// so read them only after OK.
    /// </summary>
    public int ImageIndex
    {
      get { return this._oImageData.SourceIndex; }
    }

    public string Language
    {
      get { return this._oImageData.Language; }
    }

    public string Country
    {
      get { return this._oImageData.Country; }
    }
  }
}
