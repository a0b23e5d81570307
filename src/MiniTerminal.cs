using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

namespace JalleLor
{
    /// <summary>
    /// The terminal on the main window: chooses and opens the port, shows what the device sends,
    /// sends typed text or hex, and keeps the logging state. The constructor stores the newest
    /// instance in globalRef.
    /// </summary>
    public class MiniTerminal : UserControl
    {
        public static MiniTerminal globalRef;
        private SerialRoutines serialRoutines = new SerialRoutines();

        /// <summary>
        /// True while incoming data is shown; Pause and the compact terminal's pause clear it.
        /// </summary>
        public bool bTerminal = false;
        public bool txSend = false;
        public bool SerialTest = false;

        /// <summary>
        /// While logging is on, received lines are saved; LoggedItems holds the identifiers to
        /// save when not every line is logged.
        /// </summary>
        public bool logging = false;
        public string[] LoggedItems = new string[12];

        private TextBox tbxTerminal;
        private Label lblPort;
        public ComboBox cbxCOMport;
        private Label lblBaud;
        private ComboBox cbxBaud;
        public Button btnConnect;
        private CheckBox cbxHex;
        public Button btnPause;
        private Button btnClear;
        private Button btnLog;
        private TextBox tbxSend;
        private Button btnSend;
        public System.Windows.Forms.Timer queryTimer;
        private IContainer components = null;

        public MiniTerminal()
        {
            InitializeComponent();
            globalRef = this;
            cbxCOMport.Items.AddRange(SerialPort.GetPortNames());
            // Creates the dated log folder, and with it the myDportfiles folder that the settings
            // file is saved in.
            LogObject.SetDefaultLogFolder();
        }

        public string CurrentCOMport { get; set; }

        public string CurrentBAUElladex { get; set; }

        /// <summary>
        /// Shows the current port, baud rate and hex mode. Changing them this way enables Save,
        /// so a caller that has just loaded the settings disables it again.
        /// </summary>
        public void SetControlValues()
        {
            cbxCOMport.Text = CurrentCOMport;
            cbxBaud.Text = CurrentBAUElladex;
            cbxHex.Checked = Form1.globalRef.hexMode;
        }

        public string COMportCheck()
        {
            return cbxCOMport.Text;
        }

        public string BaudRateCheck()
        {
            return cbxBaud.Text;
        }

        /// <summary>
        /// Connect opens the chosen port at the chosen baud rate and runs the terminal. The button
        /// reads "Disconnect" before the port is opened; OpenPort puts "Connect" back if it fails.
        /// </summary>
        public void btnConnect_Click(object sender, EventArgs e)
        {
            if (btnConnect.Text == "Connect")
            {
                SerialRoutines.globalRef.PortNum = COMportCheck();
                SerialRoutines.globalRef.BaudRate = BaudRateCheck();
                btnConnect.Text = "Disconnect";
                btnPause.Text = "Pause";
                bTerminal = true;
                SerialRoutines.globalRef.BTerminal = true;
                SerialRoutines.globalRef.OpenPort();
            }
            else
            {
                SerialRoutines.globalRef.ClosePort();
                btnConnect.Text = "Connect";
            }
        }

        /// <summary>
        /// The device commands, Auto Select, Terminal Only and sending work only while the port is
        /// open, and the port cannot be changed then.
        /// </summary>
        public void EnableControls(bool portOpen)
        {
            Form1.globalRef.pnlControls.Enabled = portOpen;
            Form1.globalRef.btnAutoSelect.Enabled = portOpen;
            Form1.globalRef.btnMini.Enabled = portOpen;
            tbxSend.Enabled = portOpen;
            btnSend.Enabled = portOpen;
            cbxCOMport.Enabled = !portOpen;
        }

        /// <summary>
        /// Called from the serial port's thread as well, so the call is sent to the UI thread when
        /// needed.
        /// </summary>
        public void updateTerminal(string text)
        {
            if (tbxTerminal.InvokeRequired)
            {
                updateTerminalDelegate utd = new updateTerminalDelegate(updateTerminal);
                tbxTerminal.Invoke(utd, new object[] { text });
            }
            else
            {
                tbxTerminal.AppendText(text);
            }
        }

        /// <summary>
        /// Appends a received line, which still ends in its CR LF, to the log file in the log
        /// folder.
        /// </summary>
        public void DoSaving(string line)
        {
            File.AppendAllText(LogObject.LogFolder + "\\Elladex.log", line);
        }

        public void btnClear_Click(object sender, EventArgs e)
        {
            tbxTerminal.Clear();
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            if (btnPause.Text == "Pause")
            {
                btnPause.Text = "Resume";
                bTerminal = false;
            }
            else
            {
                btnPause.Text = "Pause";
                bTerminal = true;
            }
            SerialRoutines.globalRef.BTerminal = bTerminal;
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            SerialRoutines.globalRef.SendData(tbxSend.Text);
        }

        private void btnLog_Click(object sender, EventArgs e)
        {
            Form1.globalRef.LoggingSetup();
        }

        private void cbxHex_CheckedChanged(object sender, EventArgs e)
        {
            Form1.globalRef.hexMode = cbxHex.Checked;
            SerialRoutines.globalRef.HexMode = cbxHex.Checked;
            CommandSendingRoutines.globalRef.HexMode = cbxHex.Checked;
            Form1.globalRef.btnSave.Enabled = true;
        }

        private void portSetting_Changed(object sender, EventArgs e)
        {
            Form1.globalRef.btnSave.Enabled = true;
        }

        /// <summary>
        /// Shows the values that the main form was given or loaded, once the control is shown.
        /// </summary>
        private void MiniTerminal_Load(object sender, EventArgs e)
        {
            SetControlValues();
        }

        /// <summary>
        /// The reply to a query is handled as such until the timer ends. A device search that
        /// found nothing by then ends with no device.
        /// </summary>
        private void queryTimer_Tick(object sender, EventArgs e)
        {
            queryTimer.Stop();
            GlobalClass.querySent = false;
            if (GlobalClass.searchDevice)
            {
                GlobalClass.searchDevice = false;
                ProcessIncomingData.globalRef.FindDevice("none");
            }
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
            this.components = new Container();
            this.tbxTerminal = new TextBox();
            this.lblPort = new Label();
            this.cbxCOMport = new ComboBox();
            this.lblBaud = new Label();
            this.cbxBaud = new ComboBox();
            this.btnConnect = new Button();
            this.cbxHex = new CheckBox();
            this.btnPause = new Button();
            this.btnClear = new Button();
            this.btnLog = new Button();
            this.tbxSend = new TextBox();
            this.btnSend = new Button();
            this.queryTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // tbxTerminal
            // 
            this.tbxTerminal.BackColor = Color.White;
            this.tbxTerminal.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tbxTerminal.Location = new Point(3, 3);
            this.tbxTerminal.Multiline = true;
            this.tbxTerminal.Name = "tbxTerminal";
            this.tbxTerminal.ReadOnly = true;
            this.tbxTerminal.ScrollBars = ScrollBars.Vertical;
            this.tbxTerminal.Size = new Size(610, 225);
            this.tbxTerminal.TabIndex = 0;
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new Point(3, 238);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new Size(29, 13);
            this.lblPort.TabIndex = 1;
            this.lblPort.Text = "Port:";
            // 
            // cbxCOMport
            // 
            this.cbxCOMport.Location = new Point(35, 234);
            this.cbxCOMport.Name = "cbxCOMport";
            this.cbxCOMport.Size = new Size(110, 21);
            this.cbxCOMport.TabIndex = 2;
            this.cbxCOMport.TextChanged += new EventHandler(this.portSetting_Changed);
            // 
            // lblBaud
            // 
            this.lblBaud.AutoSize = true;
            this.lblBaud.Location = new Point(152, 238);
            this.lblBaud.Name = "lblBaud";
            this.lblBaud.Size = new Size(35, 13);
            this.lblBaud.TabIndex = 3;
            this.lblBaud.Text = "Baud:";
            // 
            // cbxBaud
            // 
            this.cbxBaud.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxBaud.Items.AddRange(new object[] { "4800", "9600", "19200", "38400" });
            this.cbxBaud.Location = new Point(190, 234);
            this.cbxBaud.Name = "cbxBaud";
            this.cbxBaud.Size = new Size(65, 21);
            this.cbxBaud.TabIndex = 4;
            this.cbxBaud.SelectedIndexChanged += new EventHandler(this.portSetting_Changed);
            // 
            // btnConnect
            // 
            this.btnConnect.BackColor = Color.LightCyan;
            this.btnConnect.Location = new Point(262, 233);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new Size(80, 23);
            this.btnConnect.TabIndex = 5;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = false;
            this.btnConnect.Click += new EventHandler(this.btnConnect_Click);
            // 
            // cbxHex
            // 
            this.cbxHex.AutoSize = true;
            this.cbxHex.Location = new Point(350, 237);
            this.cbxHex.Name = "cbxHex";
            this.cbxHex.Size = new Size(45, 17);
            this.cbxHex.TabIndex = 6;
            this.cbxHex.Text = "Hex";
            this.cbxHex.CheckedChanged += new EventHandler(this.cbxHex_CheckedChanged);
            // 
            // btnPause
            // 
            this.btnPause.Location = new Point(403, 233);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new Size(65, 23);
            this.btnPause.TabIndex = 7;
            this.btnPause.Text = "Pause";
            this.btnPause.Click += new EventHandler(this.btnPause_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new Point(475, 233);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(65, 23);
            this.btnClear.TabIndex = 8;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            // 
            // btnLog
            // 
            this.btnLog.Location = new Point(547, 233);
            this.btnLog.Name = "btnLog";
            this.btnLog.Size = new Size(65, 23);
            this.btnLog.TabIndex = 9;
            this.btnLog.Text = "Log";
            this.btnLog.Click += new EventHandler(this.btnLog_Click);
            // 
            // tbxSend
            // 
            this.tbxSend.Enabled = false;
            this.tbxSend.Location = new Point(3, 266);
            this.tbxSend.Name = "tbxSend";
            this.tbxSend.Size = new Size(440, 20);
            this.tbxSend.TabIndex = 10;
            // 
            // btnSend
            // 
            this.btnSend.BackColor = Color.LightCyan;
            this.btnSend.Enabled = false;
            this.btnSend.Location = new Point(450, 264);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new Size(65, 23);
            this.btnSend.TabIndex = 11;
            this.btnSend.Text = "Send";
            this.btnSend.UseVisualStyleBackColor = false;
            this.btnSend.Click += new EventHandler(this.btnSend_Click);
            // 
            // queryTimer
            // 
            this.queryTimer.Interval = 3000;
            this.queryTimer.Tick += new EventHandler(this.queryTimer_Tick);
            // 
            // MiniTerminal
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tbxTerminal);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.cbxCOMport);
            this.Controls.Add(this.lblBaud);
            this.Controls.Add(this.cbxBaud);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.cbxHex);
            this.Controls.Add(this.btnPause);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnLog);
            this.Controls.Add(this.tbxSend);
            this.Controls.Add(this.btnSend);
            this.Name = "MiniTerminal";
            this.Size = new Size(616, 297);
            this.Load += new EventHandler(this.MiniTerminal_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private delegate void updateTerminalDelegate(string text);
    }
}
