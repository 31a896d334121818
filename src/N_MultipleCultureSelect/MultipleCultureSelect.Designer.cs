namespace N_MultipleCultureSelect {
    partial class MultipleCultureSelect {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this._ListView = new System.Windows.Forms.ListView();
            this.Column_Icon = new System.Windows.Forms.ColumnHeader();
            this.Column_Abreviation = new System.Windows.Forms.ColumnHeader();
            this.Column_Country = new System.Windows.Forms.ColumnHeader();
            this._OK_Button = new System.Windows.Forms.Button();
            this._Cancel_Button = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _ListView
            // 
            this._ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Column_Icon,
            this.Column_Abreviation,
            this.Column_Country});
            this._ListView.Font = new System.Drawing.Font("Arial", 9F);
            this._ListView.FullRowSelect = true;
            this._ListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this._ListView.Location = new System.Drawing.Point(3, 3);
            this._ListView.Name = "_ListView";
            this._ListView.Size = new System.Drawing.Size(240, 114);
            this._ListView.TabIndex = 11;
            this._ListView.UseCompatibleStateImageBehavior = false;
            this._ListView.View = System.Windows.Forms.View.Details;
            this._ListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this._ListView_MouseDown);
            // 
            // Column_Icon
            // 
            this.Column_Icon.Text = "";
            this.Column_Icon.Width = 35;
            // 
            // Column_Abreviation
            // 
            this.Column_Abreviation.Text = "";
            this.Column_Abreviation.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Column_Abreviation.Width = 50;
            // 
            // Column_Country
            // 
            this.Column_Country.Text = "";
            this.Column_Country.Width = 150;
            // 
            // _OK_Button
            // 
            this._OK_Button.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._OK_Button.Location = new System.Drawing.Point(3, 120);
            this._OK_Button.Name = "_OK_Button";
            this._OK_Button.Size = new System.Drawing.Size(120, 24);
            this._OK_Button.TabIndex = 12;
            this._OK_Button.Text = "OK";
            this._OK_Button.UseVisualStyleBackColor = true;
            this._OK_Button.Click += new System.EventHandler(this.OK_Button_Click);
            // 
            // _Cancel_Button
            // 
            this._Cancel_Button.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Cancel_Button.Location = new System.Drawing.Point(123, 120);
            this._Cancel_Button.Name = "_Cancel_Button";
            this._Cancel_Button.Size = new System.Drawing.Size(120, 24);
            this._Cancel_Button.TabIndex = 12;
            this._Cancel_Button.Text = "Cancel";
            this._Cancel_Button.UseVisualStyleBackColor = true;
            this._Cancel_Button.Click += new System.EventHandler(this.Cancel_Button_Click);
            // 
            // MultipleCultureSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Cancel_Button);
            this.Controls.Add(this._OK_Button);
            this.Controls.Add(this._ListView);
            this.Name = "MultipleCultureSelect";
            this.Size = new System.Drawing.Size(246, 147);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView _ListView;
        private System.Windows.Forms.ColumnHeader Column_Icon;
        private System.Windows.Forms.ColumnHeader Column_Abreviation;
        private System.Windows.Forms.ColumnHeader Column_Country;
        private System.Windows.Forms.Button _OK_Button;
        private System.Windows.Forms.Button _Cancel_Button;
    }
}
