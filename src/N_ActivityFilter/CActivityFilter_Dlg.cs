/*
 * Lets the user edit a CActivityFilter.EArchiveEntryFilter flag value with four check boxes. The
 * constructor stores the incoming value, and the Load handler sets each box from its bit. As the
 * user clicks, each box's handler sets or clears that bit in _eArchiveFilter. The ADFs box can
 * only be changed while ACKs is checked, and clearing ACKs clears the ADFs bit too. OK and CANCEL
 * only set DialogResult and close; the caller then reads NewActivityFilter.
 */
using System;
using System.Windows.Forms;

namespace N_ActivityFilter
{
    public class CActivityFilter_Dlg : Form
    {
        private Button __OK_Button;
        private CheckBox __CheckBox_Text;
        private CheckBox __CheckBox_QuestionM;
        private Button __CANCEL_Button;
        private CheckBox __CheckBox_ACKs;
        private CheckBox __CheckBox_ADFs;
        /// <summary>
        /// Working copy of the filter flags: seeded by the constructor, changed bit by bit by the
        /// check box handlers, and returned by NewActivityFilter.
        /// </summary>
        private CActivityFilter.EArchiveEntryFilter _eArchiveFilter;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.__OK_Button = new System.Windows.Forms.Button();
            this.__CANCEL_Button = new System.Windows.Forms.Button();
            this.__CheckBox_Text = new System.Windows.Forms.CheckBox();
            this.__CheckBox_QuestionM = new System.Windows.Forms.CheckBox();
            this.__CheckBox_ACKs = new System.Windows.Forms.CheckBox();
            this.__CheckBox_ADFs = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // OK_Button
            // 
            this.__OK_Button.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.__OK_Button.Location = new System.Drawing.Point(12, 144);
            this.__OK_Button.Name = "__OK_Button";
            this.__OK_Button.Size = new System.Drawing.Size(92, 30);
            this.__OK_Button.TabIndex = 0;
            this.__OK_Button.Text = "OK";
            this.__OK_Button.UseVisualStyleBackColor = true;
            this.__OK_Button.Click += new System.EventHandler(this.OK_Button_Click);
            // 
            // CANCEL_Button
            // 
            this.__CANCEL_Button.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.__CANCEL_Button.Location = new System.Drawing.Point(135, 144);
            this.__CANCEL_Button.Name = "__CANCEL_Button";
            this.__CANCEL_Button.Size = new System.Drawing.Size(92, 30);
            this.__CANCEL_Button.TabIndex = 0;
            this.__CANCEL_Button.Text = "CANCEL";
            this.__CANCEL_Button.UseVisualStyleBackColor = true;
            this.__CANCEL_Button.Click += new System.EventHandler(this.CANCEL_Button_Click);
            // 
            // CheckBox_Text
            // 
            this.__CheckBox_Text.AutoSize = true;
            this.__CheckBox_Text.Location = new System.Drawing.Point(12, 23);
            this.__CheckBox_Text.Name = "__CheckBox_Text";
            this.__CheckBox_Text.Size = new System.Drawing.Size(47, 18);
            this.__CheckBox_Text.TabIndex = 1;
            this.__CheckBox_Text.Text = "Text";
            this.__CheckBox_Text.UseVisualStyleBackColor = true;
            this.__CheckBox_Text.CheckedChanged += new System.EventHandler(this.CheckBox_Text_CheckedChanged);
            // 
            // CheckBox_Question
            // 
            this.__CheckBox_QuestionM.AutoSize = true;
            this.__CheckBox_QuestionM.Location = new System.Drawing.Point(12, 59);
            this.__CheckBox_QuestionM.Name = "__CheckBox_QuestionM";
            this.__CheckBox_QuestionM.Size = new System.Drawing.Size(56, 18);
            this.__CheckBox_QuestionM.TabIndex = 1;
            this.__CheckBox_QuestionM.Text = "<???>";
            this.__CheckBox_QuestionM.UseVisualStyleBackColor = true;
            this.__CheckBox_QuestionM.Click += new System.EventHandler(this.CheckBox_Question_CheckedChanged);
            // 
            // CheckBox_ACKs
            // 
            this.__CheckBox_ACKs.AutoSize = true;
            this.__CheckBox_ACKs.Location = new System.Drawing.Point(12, 99);
            this.__CheckBox_ACKs.Name = "__CheckBox_ACKs";
            this.__CheckBox_ACKs.Size = new System.Drawing.Size(54, 18);
            this.__CheckBox_ACKs.TabIndex = 1;
            this.__CheckBox_ACKs.Text = "ACKs";
            this.__CheckBox_ACKs.UseVisualStyleBackColor = true;
            this.__CheckBox_ACKs.Click += new System.EventHandler(this.CheckBox_ACKs_CheckedChanged);
            // 
            // CheckBox_ADFs
            // 
            this.__CheckBox_ADFs.AutoSize = true;
            this.__CheckBox_ADFs.Location = new System.Drawing.Point(135, 99);
            this.__CheckBox_ADFs.Name = "__CheckBox_ADFs";
            this.__CheckBox_ADFs.Size = new System.Drawing.Size(53, 18);
            this.__CheckBox_ADFs.TabIndex = 1;
            this.__CheckBox_ADFs.Text = "ADFs";
            this.__CheckBox_ADFs.UseVisualStyleBackColor = true;
            this.__CheckBox_ADFs.CheckedChanged += new System.EventHandler(this.CheckBox_ADFs_CheckedChanged);
            this.__CheckBox_ADFs.Click += new System.EventHandler(this.CheckBox_ACKs_CheckedChanged);
            // 
            // CActivityFilter_Dlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(241, 194);
            this.Controls.Add(this.__CheckBox_ADFs);
            this.Controls.Add(this.__CheckBox_ACKs);
            this.Controls.Add(this.__CheckBox_QuestionM);
            this.Controls.Add(this.__CheckBox_Text);
            this.Controls.Add(this.__CANCEL_Button);
            this.Controls.Add(this.__OK_Button);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CActivityFilter_Dlg";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "_Protocol_Filter";
            this.Load += new System.EventHandler(this.ArchiveFilter_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components = null;

        // Property
        public CActivityFilter.EArchiveEntryFilter NewActivityFilter
        {
            // The handlers update the field as boxes change, so this holds the edits even after
            // CANCEL; the caller uses DialogResult to decide whether to take it.
            get { return _eArchiveFilter; }
        }

        // Constructor
        public CActivityFilter_Dlg(CActivityFilter.EArchiveEntryFilter eArchiveFilter)
        {
            InitializeComponent();

            _eArchiveFilter = eArchiveFilter;
        }

        #region ArchiveFilter Form Event Handling
        private void ArchiveFilter_Load(object sender, EventArgs e)
        {
            // A flag counts as set only when all of its bits are present, (x & F) == F; e.g. a
            // value holding TEXT and ACKs checks Text and ACKs and leaves QuestionM unchecked.
            if ((_eArchiveFilter & CActivityFilter.EArchiveEntryFilter.TEXT) == CActivityFilter.EArchiveEntryFilter.TEXT) __CheckBox_Text.Checked = true;
            else __CheckBox_Text.Checked = false;
            if ((_eArchiveFilter & CActivityFilter.EArchiveEntryFilter.QUESTION) == CActivityFilter.EArchiveEntryFilter.QUESTION) __CheckBox_QuestionM.Checked = true;
            else __CheckBox_QuestionM.Checked = false;

            // ACKs decides whether ADFs can be changed: without ACKs the ADFs box is unchecked and
            // disabled.
            if ((_eArchiveFilter & CActivityFilter.EArchiveEntryFilter.ACKs) == CActivityFilter.EArchiveEntryFilter.ACKs)
            {
                __CheckBox_ACKs.Checked = true;
                __CheckBox_ADFs.Enabled = true;
            }
            else
            {
                __CheckBox_ACKs.Checked = false;
                __CheckBox_ADFs.Checked = false;
                __CheckBox_ADFs.Enabled = false;
            }

            if ((_eArchiveFilter & CActivityFilter.EArchiveEntryFilter.ADFs) == CActivityFilter.EArchiveEntryFilter.ADFs) __CheckBox_ADFs.Checked = true;
            else __CheckBox_ADFs.Checked = false;
        }

        private void OK_Button_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void CANCEL_Button_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void CheckBox_Text_CheckedChanged(object sender, EventArgs e)
        {
            // Sets the TEXT bit with OR or clears it with AND of its complement, leaving every
            // other bit as it was.
            if (__CheckBox_Text.Checked) _eArchiveFilter |= CActivityFilter.EArchiveEntryFilter.TEXT;
            else _eArchiveFilter &= ~CActivityFilter.EArchiveEntryFilter.TEXT;
        }

        private void CheckBox_Question_CheckedChanged(object sender, EventArgs e)
        {
            if (__CheckBox_QuestionM.Checked) _eArchiveFilter |= CActivityFilter.EArchiveEntryFilter.QUESTION;
            else _eArchiveFilter &= ~CActivityFilter.EArchiveEntryFilter.QUESTION;
        }

        /// <summary>
        /// Unchecking ACKs clears both the ACKs and ADFs bits and disables the ADFs box. Checking
        /// ACKs again only re-enables ADFs and does not set its bit.
        /// </summary>
        private void CheckBox_ACKs_CheckedChanged(object sender, EventArgs e)
        {
            if (__CheckBox_ACKs.Checked)
            {
                _eArchiveFilter |= CActivityFilter.EArchiveEntryFilter.ACKs;
                __CheckBox_ADFs.Enabled = true;
            }
            else
            {
                _eArchiveFilter &= ~CActivityFilter.EArchiveEntryFilter.ACKs;
                _eArchiveFilter &= ~CActivityFilter.EArchiveEntryFilter.ADFs;
                __CheckBox_ADFs.Checked = false;
                __CheckBox_ADFs.Enabled = false;
            }
        }

        private void CheckBox_ADFs_CheckedChanged(object sender, EventArgs e)
        {
            if (__CheckBox_ADFs.Checked) _eArchiveFilter |= CActivityFilter.EArchiveEntryFilter.ADFs;
            else _eArchiveFilter &= ~CActivityFilter.EArchiveEntryFilter.ADFs;
        }
        #endregion
    }
}
