/*
 * Dialog form that asks for an IP address and a port as text. The constructor stores the initial
 * values and the text of the confirm button, and Load copies them into the controls. The confirm
 * button copies the edited text back into strIpAddress and strIpPort before closing with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace N_MessageBox
{
    public class ConnectTcpIp_MessageBox : Form
    {

        public string strResult;

        private string _strIpPort;
        public string strIpPort
        {
            get { return _strIpPort; }
            set { _strIpPort = value; }
        }

        private string _strIpAddress;
        public string strIpAddress
        {
            get { return _strIpAddress; }
            set { _strIpAddress = value; }
        }


        private string _strButtonText;

        private Label Label_IpAdress;
        private Label Label_Port;
        private TextBox _IpAddress;
        private TextBox _TcpIpPort;
        private Button _Cancel;
        private Button _Connect;

        private IContainer components = null;


        public ConnectTcpIp_MessageBox(string strAddress, string strPort, string strButtonText)
        {
            _strIpAddress = strAddress;
            _strIpPort = strPort;
            _strButtonText = strButtonText;
            InitializeComponent();
        }

        /// <summary>
        /// Load runs after InitializeComponent, so these values replace the designer defaults in
        /// the text boxes.
        /// </summary>
        private void ConnectTcpIp_MessageBox_Load(object sender, EventArgs e)
        {
            _IpAddress.Text = _strIpAddress;
            _TcpIpPort.Text = _strIpPort;
            _Connect.Text = _strButtonText;
        }

        /// <summary>
        /// Only this path writes the text boxes back. Cancel or closing the window leaves the
        /// properties as they were, and no check is made that the text is a valid address or
        /// number.
        /// </summary>
        private void _Connect_Click(object sender, EventArgs e)
        {
            _strIpAddress = _IpAddress.Text;
            _strIpPort = _TcpIpPort.Text;

            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConnectTcpIp_MessageBox));
            this.Label_IpAdress = new Label();
            this.Label_Port = new Label();
            this._IpAddress = new TextBox();
            this._TcpIpPort = new TextBox();
            this._Cancel = new Button();
            this._Connect = new Button();
            this.SuspendLayout();
            //
            // Label_IpAdress
            //
            this.Label_IpAdress.AutoSize = true;
            this.Label_IpAdress.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Label_IpAdress.Location = new Point(17, 16);
            this.Label_IpAdress.Margin = new Padding(4, 0, 4, 0);
            this.Label_IpAdress.Name = "Label_IpAdress";
            this.Label_IpAdress.Size = new Size(72, 16);
            this.Label_IpAdress.TabIndex = 0;
            this.Label_IpAdress.Text = "Ip address";
            //
            // Label_Port
            //
            this.Label_Port.AutoSize = true;
            this.Label_Port.Location = new Point(17, 57);
            this.Label_Port.Margin = new Padding(4, 0, 4, 0);
            this.Label_Port.Name = "Label_Port";
            this.Label_Port.Size = new Size(32, 16);
            this.Label_Port.TabIndex = 1;
            this.Label_Port.Text = "Port";
            //
            // _IpAddress
            //
            this._IpAddress.Location = new Point(130, 16);
            this._IpAddress.Name = "_IpAddress";
            this._IpAddress.Size = new Size(91, 22);
            this._IpAddress.TabIndex = 2;
            this._IpAddress.Text = "1.1.1.1";
            //
            // _TcpIpPort
            //
            this._TcpIpPort.Location = new Point(130, 57);
            this._TcpIpPort.Name = "_TcpIpPort";
            this._TcpIpPort.Size = new Size(91, 22);
            this._TcpIpPort.TabIndex = 3;
            this._TcpIpPort.Text = "8888";
            //
            // _Cancel
            //
            this._Cancel.DialogResult = DialogResult.Cancel;
            this._Cancel.Location = new Point(20, 109);
            this._Cancel.Name = "_Cancel";
            this._Cancel.Size = new Size(90, 24);
            this._Cancel.TabIndex = 4;
            this._Cancel.Text = "Cancel";
            this._Cancel.UseVisualStyleBackColor = true;
            //
            // _Connect
            //
            this._Connect.DialogResult = DialogResult.OK;
            this._Connect.Location = new Point(130, 109);
            this._Connect.Name = "_Connect";
            this._Connect.Size = new Size(91, 24);
            this._Connect.TabIndex = 5;
            this._Connect.Text = "Connect";
            this._Connect.UseVisualStyleBackColor = true;
            this._Connect.Click += new EventHandler(this._Connect_Click);
            //
            // ConnectTcpIp_MessageBox
            //
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this._Cancel;
            this.ClientSize = new Size(239, 152);
            this.Controls.Add(this._Connect);
            this.Controls.Add(this._Cancel);
            this.Controls.Add(this._TcpIpPort);
            this.Controls.Add(this._IpAddress);
            this.Controls.Add(this.Label_Port);
            this.Controls.Add(this.Label_IpAdress);
            this.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectTcpIp_MessageBox";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "FTL over TCPIP";
            this.Load += new EventHandler(this.ConnectTcpIp_MessageBox_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
