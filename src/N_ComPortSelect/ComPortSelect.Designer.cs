namespace N_ComPortSelect
{
    partial class ComPortSelect
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region ===== component designer generated code
        private void InitializeComponent()
        {
            this._ComPortConnectButton = new System.Windows.Forms.Button();
            this._ActiveComPortLabel = new System.Windows.Forms.Label();
            this._ComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // _ComPortConnectButton
            // 
            this._ComPortConnectButton.Location = new System.Drawing.Point(10, 50);
            this._ComPortConnectButton.Name = "_ComPortConnectButton";
            this._ComPortConnectButton.Size = new System.Drawing.Size(110, 22);
            this._ComPortConnectButton.TabIndex = 0;
            this._ComPortConnectButton.Text = "COMnn xxxx";
            this._ComPortConnectButton.UseVisualStyleBackColor = true;
            this._ComPortConnectButton.Click += new System.EventHandler(this.ComPortSelectButton_Click);
            // 
            // _ActiveComPortLabel
            // 
            this._ActiveComPortLabel.AutoSize = true;
            this._ActiveComPortLabel.Location = new System.Drawing.Point(10, 5);
            this._ActiveComPortLabel.Name = "_ActiveComPortLabel";
            this._ActiveComPortLabel.Size = new System.Drawing.Size(13, 14);
            this._ActiveComPortLabel.TabIndex = 1;
            this._ActiveComPortLabel.Text = "..";
            // 
            // _ComboBox
            // 
            this._ComboBox.FormattingEnabled = true;
            this._ComboBox.Location = new System.Drawing.Point(10, 22);
            this._ComboBox.Name = "_ComboBox";
            this._ComboBox.Size = new System.Drawing.Size(110, 22);
            this._ComboBox.TabIndex = 2;
            this._ComboBox.SelectedIndexChanged += new System.EventHandler(this.ComPortComboBox_SelectedIndexChanged);
            // 
            // ComPortSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this._ComboBox);
            this.Controls.Add(this._ComPortConnectButton);
            this.Controls.Add(this._ActiveComPortLabel);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximumSize = new System.Drawing.Size(130, 85);
            this.MinimumSize = new System.Drawing.Size(130, 85);
            this.Name = "ComPortSelect";
            this.Size = new System.Drawing.Size(130, 85);
            this.Load += new System.EventHandler(this.ComPortSelect_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Button _ComPortConnectButton;
        private System.Windows.Forms.Label _ActiveComPortLabel;
        private System.Windows.Forms.ComboBox _ComboBox;
    }
}
