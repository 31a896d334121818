namespace N_MultipleCulturePanel
{
    partial class MultipleCulturePanel
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung -
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
        this._PictureBox = new System.Windows.Forms.PictureBox();
        ((System.ComponentModel.ISupportInitialize)(this._PictureBox)).BeginInit();
        this.SuspendLayout();
        // 
        // _PictureBox
        // 
        this._PictureBox.Location = new System.Drawing.Point(0, 0);
        this._PictureBox.Name = "_PictureBox";
        this._PictureBox.Size = new System.Drawing.Size(32, 21);
        this._PictureBox.TabIndex = 0;
        this._PictureBox.TabStop = false;
        this._PictureBox.Visible = false;
        this._PictureBox.Click += new System.EventHandler(this._PictureBox_Click);
        // 
        // MultipleCulturePanel
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.Transparent;
        this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.Controls.Add(this._PictureBox);
        this.ForeColor = System.Drawing.SystemColors.AppWorkspace;
        this.Name = "MultipleCulturePanel";
        this.Size = new System.Drawing.Size(32, 21);
        this.Load += new System.EventHandler(this.MultipleCulturePanel_Load);
        this.Click += new System.EventHandler(this.MultipleCulturePanel_Click);
        ((System.ComponentModel.ISupportInitialize)(this._PictureBox)).EndInit();
        this.ResumeLayout(false);

        }
        private System.Windows.Forms.PictureBox _PictureBox;

        #endregion
    }
}
