/*
 * Runs the main window of a serial terminal tool. It embeds the terminal control, lets the user
 * pick a device type whose command names fill a list, and sends the chosen command either through
 * the shared command sender or by opening a small dialog form for that setting. The constructor
 * gives fifteen dialog forms a reference back to this form, creates the hidden compact terminal,
 * reads the default configuration and then applies productConfig to the device combo and command
 * list. Commands are dispatched by position, so the combo's item order, the command arrays' item
 * order and CommandSendSelect's switch must all agree.
 */
namespace JalleLor
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;

    public class Form1 : Form
    {
        private MiniTerminal miniTerminal1;
        private Button btnUtility;
        private GroupBox gbxDevice;
        public ComboBox cbxDevice;
        public Button btnAutoSelect;
        public Panel pnlControls;
        public Button btnSendCmd;
        private ListBox lbxControls;
        private Label label5;
        private Panel pnlUtilities;
        public Button btnMacroSet;
        private Label label2;
        public Button btnSerialize;
        public Button btnTalkTest;
        public Button btnMini;
        private System.Windows.Forms.Timer TalkTimer;
        public Button btnSave;
        private IContainer components = null;
        /// <summary>
        /// These helper objects are created with the form, but nothing in this class reads these
        /// fields again.
        /// </summary>
        private ProcessData pd = new ProcessData();
        private GlobalClass gc = new GlobalClass();
        private ProcessIncomingData pid = new ProcessIncomingData();
        private SerialDataQueue sdq = new SerialDataQueue();
        private CommandSendingRoutines csr = new CommandSendingRoutines();
        /// <summary>
        /// Static handle to the most recently constructed Form1. The constructor sets it straight
        /// after InitializeComponent, so it is already set before any dialog or the compact
        /// terminal is created.
        /// </summary>
        public static Form1 globalRef;
        /// <summary>
        /// Has a single slot. InitializeMonitor creates it holding a null, and OpenMiniTerm puts
        /// the compact terminal into slot 0.
        /// </summary>
        public Form[] neFormArray;
        public string savedCOMPort = "COM1";
        public string savedBaudRate = "4800";
        public bool UtilityMode = false;
        public bool LogAll;
        public bool miniTermOpen = false;
        public bool hexMode = false;
        /// <summary>
        /// Holds the current device key. InitializeForm only recognises "none", "NM42(U)", "AM43",
        /// "RS11" and "MD33", so the initial empty string leaves the device UI as the designer
        /// built it.
        /// </summary>
        public string productConfig = string.Empty;
        /// <summary>
        /// Overwritten by each talker-test line before it is sent.
        /// </summary>
        public string CommandData = "NM42";
        /// <summary>
        /// The command-name arrays are shown in lbxControls. Their item positions are the indices
        /// CommandSendSelect switches on, so reordering an array changes which action a name
        /// triggers. Each list has 7, 7, 8 or 9 entries, which is why list indices 7 and 8 can only
        /// occur for the last two devices.
        /// </summary>
        private string[] NM42_U = new string[] { "Stop Data", "Help/Query", "Reset/Restart", "Error Report", "High Baud", "Input Baud", "Max Length" };
        private string[] AM43 = new string[] { "Stop Data", "Help/Query", "Reset/Restart", "Error Report", "(INh/OUTh) Baud", "Input Baud", "OutTLK Switch" };
        private string[] RS11 = new string[] { "Stop Data", "Help/Query", "Reset/Restart", "Eng Hours Reset", "Instance ID", "Current Source On/Off", "Port PPR", "Stbd PPR" };
        private string[] MD33 = new string[] { "Stop Data", "Help/Query", "Reset/Restart", "Error report", "OUTput Baud", "INput Baud", "Port PPR", "Stbd PPR", "Eng Hours Reset" };
        /// <summary>
        /// Dialog forms are created once here. Some setup methods show these same instances again,
        /// while HIGHBaudSetup, InputBaudSetup, LoggingSetup and SerialNoSet replace their field
        /// with a new form on each call.
        /// </summary>
        public ErrorReport error = new ErrorReport();
        public HIGHBaud hiBaud = new HIGHBaud();
        public LoggingForm logger = new LoggingForm();
        public INputBaudSet INBaud = new INputBaudSet();
        public InstChange instance = new InstChange();
        public MacroSetForm macro = new MacroSetForm();
        public MaxLength max = new MaxLength();
        public OUTputBaudSet outBaud = new OUTputBaudSet();
        public PortPPR PPRport = new PortPPR();
        public RPMSelect rpmSet = new RPMSelect();
        public SerialNo serialize = new SerialNo();
        public Talk_OUT talkOUT = new Talk_OUT();
        public StbdPPR PPRstbd = new StbdPPR();
        public microTerminal microTerm;
        public EngineHours eHours = new EngineHours();
        public CurrentSource currSrc = new CurrentSource();

        /// <summary>
        /// Disposes the designer container, which also owns TalkTimer, then lets the base Form
        /// dispose its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout. The cbxDevice items fix the device indices used throughout:
        /// 0 none, 1 to 4 the four device types. pnlControls, btnAutoSelect, btnMini and btnSave
        /// all start disabled. pnlUtilities sits at x 745, just past the width the constructor
        /// later gives the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
            this.btnUtility = new Button();
            this.gbxDevice = new GroupBox();
            this.cbxDevice = new ComboBox();
            this.btnAutoSelect = new Button();
            this.pnlControls = new Panel();
            this.btnSendCmd = new Button();
            this.lbxControls = new ListBox();
            this.label5 = new Label();
            this.pnlUtilities = new Panel();
            this.btnMacroSet = new Button();
            this.label2 = new Label();
            this.btnSerialize = new Button();
            this.btnTalkTest = new Button();
            this.btnMini = new Button();
            this.TalkTimer = new System.Windows.Forms.Timer(this.components);
            this.btnSave = new Button();
            this.miniTerminal1 = new MiniTerminal();
            this.gbxDevice.SuspendLayout();
            this.pnlControls.SuspendLayout();
            this.pnlUtilities.SuspendLayout();
            base.SuspendLayout();
            this.btnUtility.Location = new Point(0x2d4, 99);
            this.btnUtility.Name = "btnUtility";
            this.btnUtility.Size = new Size(14, 50);
            this.btnUtility.TabIndex = 0x2c;
            this.btnUtility.Text = ">";
            this.btnUtility.UseVisualStyleBackColor = true;
            this.btnUtility.Click += new EventHandler(this.btnUtility_Click);
            this.gbxDevice.Controls.Add(this.cbxDevice);
            this.gbxDevice.Controls.Add(this.btnAutoSelect);
            this.gbxDevice.Font = new Font("Microsoft Sans Serif", 6.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.gbxDevice.Location = new Point(0x271, 3);
            this.gbxDevice.Name = "gbxDevice";
            this.gbxDevice.Size = new Size(0x5d, 0x47);
            this.gbxDevice.TabIndex = 0x2b;
            this.gbxDevice.TabStop = false;
            this.gbxDevice.Text = "Choose Device:";
            this.cbxDevice.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cbxDevice.Items.AddRange(new object[] { "none", "AM43", "NM42(U)", "RS11(B)", "MD33" });
            this.cbxDevice.Location = new Point(8, 0x10);
            this.cbxDevice.Name = "cbxDevice";
            this.cbxDevice.Size = new Size(0x48, 0x15);
            this.cbxDevice.TabIndex = 6;
            this.cbxDevice.SelectedIndexChanged += new EventHandler(this.cbxDevice_SelectedIndexChanged);
            this.cbxDevice.Leave += new EventHandler(this.cbxDevice_Leave);
            this.btnAutoSelect.BackColor = Color.LightCyan;
            this.btnAutoSelect.Enabled = false;
            this.btnAutoSelect.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnAutoSelect.Location = new Point(8, 0x2a);
            this.btnAutoSelect.Name = "btnAutoSelect";
            this.btnAutoSelect.Size = new Size(0x4b, 0x17);
            this.btnAutoSelect.TabIndex = 0x27;
            this.btnAutoSelect.Text = "Auto Select";
            this.btnAutoSelect.UseVisualStyleBackColor = false;
            this.btnAutoSelect.Click += new EventHandler(this.btnAutoSelect_Click);
            this.pnlControls.BorderStyle = BorderStyle.FixedSingle;
            this.pnlControls.Controls.Add(this.btnSendCmd);
            this.pnlControls.Controls.Add(this.lbxControls);
            this.pnlControls.Controls.Add(this.label5);
            this.pnlControls.Enabled = false;
            this.pnlControls.Location = new Point(0x26a, 0x50);
            this.pnlControls.Name = "pnlControls";
            this.pnlControls.Size = new Size(0x67, 0xac);
            this.pnlControls.TabIndex = 0x2a;
            this.btnSendCmd.BackColor = Color.LightCyan;
            this.btnSendCmd.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnSendCmd.Location = new Point(2, 0x8d);
            this.btnSendCmd.Name = "btnSendCmd";
            this.btnSendCmd.Size = new Size(0x60, 0x17);
            this.btnSendCmd.TabIndex = 0x25;
            this.btnSendCmd.Text = "Send Command";
            this.btnSendCmd.UseVisualStyleBackColor = false;
            this.btnSendCmd.Click += new EventHandler(this.btnSendCmd_Click);
            this.lbxControls.FormattingEnabled = true;
            this.lbxControls.Location = new Point(2, 0x12);
            this.lbxControls.Name = "lbxControls";
            this.lbxControls.Size = new Size(0x60, 0x79);
            this.lbxControls.TabIndex = 5;
            this.lbxControls.Click += new EventHandler(this.lbxControls_Click);
            this.lbxControls.DoubleClick += new EventHandler(this.lbxControls_DoubleClick);
            this.lbxControls.KeyPress += new KeyPressEventHandler(this.lbxControls_KeyPress);
            this.lbxControls.SelectedIndexChanged += new EventHandler(this.lbxControls_SelectedIndexChanged);
            this.label5.AutoSize = true;
            this.label5.ForeColor = Color.White;
            this.label5.Location = new Point(0x12, 2);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x3e, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "Commands:";
            this.pnlUtilities.BackColor = Color.Gainsboro;
            this.pnlUtilities.BorderStyle = BorderStyle.Fixed3D;
            this.pnlUtilities.Controls.Add(this.btnMacroSet);
            this.pnlUtilities.Controls.Add(this.label2);
            this.pnlUtilities.Controls.Add(this.btnSerialize);
            this.pnlUtilities.Controls.Add(this.btnTalkTest);
            this.pnlUtilities.Location = new Point(0x2e9, 8);
            this.pnlUtilities.Name = "pnlUtilities";
            this.pnlUtilities.Size = new Size(0x6a, 0x116);
            this.pnlUtilities.TabIndex = 0x2d;
            this.btnMacroSet.BackColor = Color.LightCyan;
            this.btnMacroSet.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnMacroSet.Location = new Point(3, 0x57);
            this.btnMacroSet.Name = "btnMacroSet";
            this.btnMacroSet.Size = new Size(0x60, 0x17);
            this.btnMacroSet.TabIndex = 0x26;
            this.btnMacroSet.Text = "Macro Set";
            this.btnMacroSet.UseVisualStyleBackColor = false;
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Gainsboro;
            this.label2.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label2.ForeColor = Color.Black;
            this.label2.Location = new Point(20, 10);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x36, 0x10);
            this.label2.TabIndex = 5;
            this.label2.Text = "Utilities:";
            this.btnSerialize.BackColor = Color.LightCyan;
            this.btnSerialize.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnSerialize.Location = new Point(4, 0x25);
            this.btnSerialize.Name = "btnSerialize";
            this.btnSerialize.Size = new Size(0x60, 0x17);
            this.btnSerialize.TabIndex = 0x24;
            this.btnSerialize.Text = "Serialize Unit";
            this.btnSerialize.UseVisualStyleBackColor = false;
            this.btnSerialize.Click += new EventHandler(this.btnSerialize_Click);
            this.btnTalkTest.BackColor = Color.LightCyan;
            this.btnTalkTest.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnTalkTest.Location = new Point(4, 0x3e);
            this.btnTalkTest.Name = "btnTalkTest";
            this.btnTalkTest.Size = new Size(0x60, 0x17);
            this.btnTalkTest.TabIndex = 0x25;
            this.btnTalkTest.Text = "Talker Test";
            this.btnTalkTest.UseVisualStyleBackColor = false;
            this.btnTalkTest.Click += new EventHandler(this.btnTalkTest_Click);
            this.btnMini.BackColor = Color.LightCyan;
            this.btnMini.Enabled = false;
            this.btnMini.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnMini.Location = new Point(0x26d, 0x10b);
            this.btnMini.Name = "btnMini";
            this.btnMini.Size = new Size(0x60, 0x17);
            this.btnMini.TabIndex = 0x2e;
            this.btnMini.Text = "Terminal Only";
            this.btnMini.UseVisualStyleBackColor = false;
            this.btnMini.Click += new EventHandler(this.btnMini_Click);
            this.TalkTimer.Interval = 500;
            this.TalkTimer.Tick += new EventHandler(this.TalkTimer_Tick);
            this.btnSave.BackColor = Color.LightCyan;
            this.btnSave.Enabled = false;
            this.btnSave.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnSave.Location = new Point(0x207, 0x10b);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(0x60, 0x17);
            this.btnSave.TabIndex = 0x2f;
            this.btnSave.Text = "Save Settings";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.miniTerminal1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.miniTerminal1.CurrentBAUElladex = "4800";
            this.miniTerminal1.CurrentCOMport = "COM1";
            this.miniTerminal1.Location = new Point(3, 3);
            this.miniTerminal1.MaximumSize = new Size(720, 400);
            this.miniTerminal1.Name = "miniTerminal1";
            this.miniTerminal1.Size = new Size(616, 0x129);
            this.miniTerminal1.TabIndex = 0;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Gainsboro;
            base.ClientSize = new Size(0x359, 0x12a);
            base.Controls.Add(this.btnSave);
            base.Controls.Add(this.btnMini);
            base.Controls.Add(this.pnlUtilities);
            base.Controls.Add(this.btnUtility);
            base.Controls.Add(this.gbxDevice);
            base.Controls.Add(this.pnlControls);
            base.Controls.Add(this.miniTerminal1);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.Name = "Form1";
            this.Text = "JalleLor (v3.20)";
            base.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            this.gbxDevice.ResumeLayout(false);
            this.pnlControls.ResumeLayout(false);
            this.pnlControls.PerformLayout();
            this.pnlUtilities.ResumeLayout(false);
            this.pnlUtilities.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The order of these steps matters. InitializeMonitor must run before OpenMiniTerm,
        /// because OpenMiniTerm writes into neFormArray[0]. InitializeForm runs only after the
        /// default configuration file has been read.
        /// </summary>
        public Form1()
        {
            this.InitializeComponent();
            globalRef = this;
            this.InitializeMonitor();
            this.error.ErrorSet = this;
            this.hiBaud.HighBaud = this;
            this.logger.LogDataForm = this;
            this.INBaud.INBaud = this;
            this.instance.InstSet = this;
            this.macro.MACROSet = this;
            this.max.MAXLength = this;
            this.outBaud.OUTBaud = this;
            this.PPRport.PORTppr = this;
            this.rpmSet.RPMSet = this;
            this.serialize.SerialNumber = this;
            this.PPRstbd.STBDppr = this;
            this.talkOUT.TalkedOut = this;
            this.eHours.ENGHours = this;
            this.currSrc.CurrentSet = this;
            this.OpenMiniTerm();
            TermConfig.ReadDefaultConfigFile();
            this.InitializeForm();
            // Sets the form to 746 by 326 pixels, narrower than the designer client width of 857.
            // At 746 the utilities panel at x 745 is cut off until btnUtility widens the form.
            base.Size = new Size(0x2ea, 0x146);
            // UtilityMode is false unless something changes it between construction of the field
            // and this check. In the else branch the panel stays Visible but hidden off the edge,
            // and only two of its buttons are hidden.
            if (this.UtilityMode)
            {
                this.btnUtility.Visible = true;
                this.btnUtility.Enabled = true;
                this.pnlUtilities.Visible = true;
                this.Text = "IxvaLio Engineering Elladex v3.201 Terminal Program (Utility Mode)";
            }
            else
            {
                this.btnSerialize.Visible = false;
                this.btnTalkTest.Visible = false;
                this.btnUtility.Enabled = false;
                this.btnUtility.Visible = false;
                this.pnlUtilities.Visible = true;
                this.Text = "IxvaLio Engineering Elladex v3.20 Terminal Program";
            }
        }

        /// <summary>
        /// Copies the terminal control's current port and baud into the saved fields before
        /// SaveConfiguration is called, so the saved fields hold the live values by the time the
        /// save runs.
        /// </summary>
        public void SaveSettings()
        {
            this.savedCOMPort = MiniTerminal.globalRef.COMportCheck();
            this.savedBaudRate = MiniTerminal.globalRef.BaudRateCheck();
            TermConfig.SaveConfiguration();
        }

        /// <summary>
        /// Creates the one-slot array while microTerm is still null. OpenMiniTerm fills the slot
        /// later.
        /// </summary>
        public void InitializeMonitor()
        {
            this.neFormArray = new Form[] { this.microTerm };
        }

        /// <summary>
        /// Applies productConfig to the UI. Setting cbxDevice.SelectedIndex raises
        /// cbxDevice_SelectedIndexChanged when the index actually changes, which clears and refills
        /// the list again. Only after that does lbxControls.SelectedIndex = 0 select the first
        /// command, so that line must stay last.
        /// </summary>
        private void InitializeForm()
        {
            if (this.productConfig != null)
            {
                // For "none" the list is emptied and disabled. If the combo moves to index 0, its
                // handler also hides the list and its label.
                if (this.productConfig == "none")
                {
                    this.lbxControls.Items.Clear();
                    this.lbxControls.Enabled = false;
                    this.cbxDevice.SelectedIndex = 0;
                    return;
                }
                if (this.productConfig == "NM42(U)")
                {
                    this.lbxControls.Items.Clear();
                    this.lbxControls.Enabled = true;
                    this.lbxControls.Items.AddRange(this.NM42_U);
                    this.productConfig = "NM42(U)";
                    this.cbxDevice.SelectedIndex = 2;
                    this.lbxControls.SelectedIndex = 0;
                    return;
                }
                if (this.productConfig == "AM43")
                {
                    this.lbxControls.Items.Clear();
                    this.lbxControls.Enabled = true;
                    this.lbxControls.Items.AddRange(this.AM43);
                    this.productConfig = "AM43";
                    this.cbxDevice.SelectedIndex = 1;
                    this.lbxControls.SelectedIndex = 0;
                    return;
                }
                // This compares against "RS11", the key cbxDevice_SelectedIndexChanged writes, not
                // the combo text "RS11(B)".
                if (this.productConfig == "RS11")
                {
                    this.lbxControls.Items.Clear();
                    this.lbxControls.Enabled = true;
                    this.lbxControls.Items.AddRange(this.RS11);
                    this.productConfig = "RS11";
                    this.cbxDevice.SelectedIndex = 3;
                    this.lbxControls.SelectedIndex = 0;
                    return;
                }
                if (this.productConfig == "MD33")
                {
                    this.lbxControls.Items.Clear();
                    this.lbxControls.Enabled = true;
                    this.lbxControls.Items.AddRange(this.MD33);
                    this.productConfig = "MD33";
                    this.cbxDevice.SelectedIndex = 4;
                    this.lbxControls.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Animates the form's width one pixel per loop pass, from 746 up to 866 to reveal
        /// pnlUtilities, or back down to 746 to hide it. The arrow text records the current state.
        /// The loops are do-while, so each click changes the width by at least one pixel even if it
        /// is already at the target.
        /// </summary>
        private void btnUtility_Click(object sender, EventArgs e)
        {
            if (this.btnUtility.Text == ">")
            {
                do
                {
                    this.Width++;
                }
                while (this.Width < 0x362);
                this.btnUtility.Text = "<";
            }
            else
            {
                do
                {
                    this.Width--;
                }
                while (this.Width > 0x2ea);
                this.btnUtility.Text = ">";
            }
        }

        private void miniTerminal1_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Refreshes the terminal control's fields first, then reapplies productConfig to the
        /// device combo and command list.
        /// </summary>
        public void UpdateTerminalWindow()
        {
            MiniTerminal.globalRef.SetControlValues();
            this.InitializeForm();
        }

        /// <summary>
        /// Clears the shared query buffer, then raises txSend and SerialTest only for the duration
        /// of the clear and the query send, and lowers them again afterwards. It then arms the
        /// device search with foundDevice reset to "none", and saves the port settings.
        /// </summary>
        private void btnAutoSelect_Click(object sender, EventArgs e)
        {
            GlobalClass.query.Remove(0, GlobalClass.query.Length);
            MiniTerminal.globalRef.txSend = true;
            MiniTerminal.globalRef.SerialTest = true;
            MiniTerminal.globalRef.btnClear_Click(this, new EventArgs());
            CommandSendingRoutines.globalRef.QueryCommand();
            MiniTerminal.globalRef.txSend = false;
            MiniTerminal.globalRef.SerialTest = false;
            GlobalClass.searchDevice = true;
            GlobalClass.foundDevice = "none";
            this.SaveSettings();
        }

        /// <summary>
        /// Has an empty body, so the calls from updateDeviceIndex have no effect. Those calls
        /// change the device only through the SelectedIndex assignment that follows them.
        /// </summary>
        public void ChangeDevice(string changedDevice)
        {
        }

        /// <summary>
        /// Loads the command names for the selected device and records its productConfig key. Index
        /// -1 matches no case and leaves everything as it was. Only index 4 also makes pnlControls
        /// visible, and only index 0 hides the list and its label.
        /// </summary>
        private void cbxDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (this.cbxDevice.SelectedIndex)
            {
                case 0:
                    this.lbxControls.Items.Clear();
                    this.lbxControls.Enabled = false;
                    this.lbxControls.Visible = false;
                    this.label5.Visible = false;
                    this.productConfig = "none";
                    break;

                case 1:
                    this.lbxControls.Items.Clear();
                    this.lbxControls.Enabled = true;
                    this.lbxControls.Items.AddRange(this.AM43);
                    this.lbxControls.Visible = true;
                    this.label5.Visible = true;
                    this.productConfig = "AM43";
                    break;

                case 2:
                    this.lbxControls.Items.Clear();
                    this.lbxControls.Enabled = true;
                    this.lbxControls.Items.AddRange(this.NM42_U);
                    this.productConfig = "NM42(U)";
                    this.lbxControls.Visible = true;
                    this.label5.Visible = true;
                    break;

                case 3:
                    this.lbxControls.Items.Clear();
                    this.lbxControls.Enabled = true;
                    this.lbxControls.Items.AddRange(this.RS11);
                    this.productConfig = "RS11";
                    this.lbxControls.Visible = true;
                    this.label5.Visible = true;
                    break;

                case 4:
                    this.lbxControls.Items.Clear();
                    this.lbxControls.Enabled = true;
                    this.lbxControls.Items.AddRange(this.MD33);
                    this.productConfig = "MD33";
                    this.pnlControls.Visible = true;
                    this.lbxControls.Visible = true;
                    this.label5.Visible = true;
                    break;
            }
        }

        private void cbxDevice_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A new selection or a click re-enables the send button, which btnSendCmd_Click disables
        /// after each send.
        /// </summary>
        private void lbxControls_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnSendCmd.Enabled = true;
        }

        /// <summary>
        /// Sends straight away without checking whether btnSendCmd is enabled.
        /// </summary>
        private void lbxControls_DoubleClick(object sender, EventArgs e)
        {
            this.btnSendCmd_Click(this, new EventArgs());
        }

        private void lbxControls_Click(object sender, EventArgs e)
        {
            this.btnSendCmd.Enabled = true;
        }

        /// <summary>
        /// Enter sends at once in utility mode. Otherwise it only moves focus to the send button.
        /// </summary>
        private void lbxControls_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                if (this.UtilityMode)
                {
                    this.lbxControls_DoubleClick(this, new EventArgs());
                }
                else
                {
                    this.btnSendCmd.Focus();
                }
            }
        }

        private void btnSendCmd_Click(object sender, EventArgs e)
        {
            this.CommandSendSelect();
            this.btnSendCmd.Enabled = false;
        }

        /// <summary>
        /// The list index picks the action, and for list indices 3 to 6 the device index changes
        /// its meaning. For example, list 3 opens engine hours when the device index is 3 but the
        /// error report for device 4. List 6 opens port PPR for devices 3 and 4, max length for
        /// device 2, and the talker form otherwise. With nothing selected (index -1) the method
        /// returns without sending.
        /// </summary>
        public void CommandSendSelect()
        {
            int SelectIndex = this.lbxControls.SelectedIndex;
            int ComboIndex = this.cbxDevice.SelectedIndex;
            if (SelectIndex < 0) return;
            switch (SelectIndex)
            {
                case 0:
                    CommandSendingRoutines.globalRef.StopCommand();
                    break;

                case 1:
                    CommandSendingRoutines.globalRef.QueryCommand();
                    break;

                case 2:
                    CommandSendingRoutines.globalRef.ResetCommand();
                    break;

                case 3:
                    if (ComboIndex == 3)
                    {
                        this.EngineHourSetup();
                    }
                    else
                    {
                        this.ErrorReportSetup();
                    }
                    break;

                case 4:
                    if (ComboIndex == 3)
                    {
                        this.InstChangeSetup();
                    }
                    else
                    {
                        // GetDeviceFromIndex passes the combo's display text, not productConfig.
                        // For device 4 that is "MD33", and for device 3 it would be "RS11(B)", but
                        // device 3 never reaches this branch.
                        this.HIGHBaudSetup(this.GetDeviceFromIndex(ComboIndex));
                    }
                    break;

                case 5:
                    if (ComboIndex == 3)
                    {
                        this.CurrentSourceSetup();
                    }
                    else
                    {
                        this.InputBaudSetup(this.GetDeviceFromIndex(ComboIndex));
                    }
                    break;

                case 6:
                    if (ComboIndex >= 3)
                    {
                        this.PortPPRSetup();
                    }
                    else if (ComboIndex == 2)
                    {
                        this.MaxLengthSetup();
                    }
                    else
                    {
                        this.TalkOut();
                    }
                    break;

                case 7:
                    this.StbdPPRSetup();
                    break;

                case 8:
                    this.EngineHourSetup();
                    break;
            }
        }

        /// <summary>
        /// Maps a combo index to the combo's display text. Index 0 and any value outside 1 to 4
        /// give "none".
        /// </summary>
        private string GetDeviceFromIndex(int index)
        {
            switch (index)
            {
                case 1:
                    return "AM43";

                case 2:
                    return "NM42(U)";

                case 3:
                    return "RS11(B)";

                case 4:
                    return "MD33";
            }
            return "none";
        }

        /// <summary>
        /// Opens the error report form only if it is not already showing. DeviceType is set after
        /// Show and only on that path, so a form already on screen keeps its previous device.
        /// </summary>
        public void ErrorReportSetup()
        {
            if (!this.error.Visible)
            {
                this.error.Show();
                this.error.DeviceType = this.productConfig;
            }
        }

        /// <summary>
        /// Creates a new form on every call and replaces hiBaud. Device type and mode are applied
        /// before Show, so the window first appears already set up for the device.
        /// </summary>
        public void HIGHBaudSetup(string device)
        {
            this.hiBaud = new HIGHBaud();
            this.hiBaud.DeviceType = device;
            this.hiBaud.SetMode();
            this.hiBaud.Show();
        }

        /// <summary>
        /// Like HIGHBaudSetup, this replaces INBaud with a fresh form on each call and sets it up
        /// before showing it.
        /// </summary>
        public void InputBaudSetup(string device)
        {
            this.INBaud = new INputBaudSet();
            this.INBaud.DeviceType = device;
            this.INBaud.SetUpGUI();
            this.INBaud.Show();
        }

        public void EngineHourSetup()
        {
            if (!this.eHours.Visible)
            {
                this.eHours.Show();
            }
        }

        public void InstChangeSetup()
        {
            if (!this.instance.Visible)
            {
                this.instance.Show();
            }
        }

        public void MaxLengthSetup()
        {
            if (!this.max.Visible)
            {
                this.max.Show();
            }
        }

        /// <summary>
        /// Works on whatever form INBaud currently holds, which may be one created by
        /// InputBaudSetup. It does nothing while that form is visible.
        /// </summary>
        public void MD33INputSetup()
        {
            if (!this.INBaud.Visible)
            {
                this.INBaud.DeviceType = "MD33";
                this.INBaud.SetUpGUI();
                this.INBaud.Show();
            }
        }

        public void MD33OUTputSetup()
        {
            if (!this.outBaud.Visible)
            {
                this.outBaud.Show();
            }
        }

        public void PortPPRSetup()
        {
            if (!this.PPRport.Visible)
            {
                this.PPRport.Show();
            }
        }

        public void RPMSelectSetup()
        {
            if (!this.rpmSet.Visible)
            {
                this.rpmSet.Show();
            }
        }

        public void CurrentSourceSetup()
        {
            if (!this.currSrc.Visible)
            {
                this.currSrc.Show();
            }
        }

        public void TalkOut()
        {
            if (!this.talkOUT.Visible)
            {
                this.talkOUT.Show();
            }
        }

        public void StbdPPRSetup()
        {
            if (!this.PPRstbd.Visible)
            {
                this.PPRstbd.Show();
            }
        }

        public void LoggingSetup()
        {
            this.logger = new LoggingForm();
            this.logger.Show();
        }

        public void SerialNoSet()
        {
            this.serialize = new SerialNo();
            this.serialize.Show();
        }

        /// <summary>
        /// Called from off the UI thread, it re-invokes itself through cbxDevice.Invoke and blocks
        /// until the UI thread has run it. On the UI thread, setting SelectedIndex raises
        /// cbxDevice_SelectedIndexChanged, which loads the command list. ComboBox rejects values
        /// outside -1 to 4 with ArgumentOutOfRangeException.
        /// </summary>
        public void updateDeviceIndex(int indexSelect)
        {
            if (this.cbxDevice.InvokeRequired)
            {
                updateDeviceIndexDelegate uddd = new updateDeviceIndexDelegate(this.updateDeviceIndex);
                this.cbxDevice.Invoke(uddd, new object[] { indexSelect });
            }
            else
            {
                switch (indexSelect)
                {
                    case 1:
                        this.ChangeDevice("AM43");
                        break;

                    case 2:
                        this.ChangeDevice("NM42(U)");
                        break;

                    case 3:
                        this.ChangeDevice("RS11(B)");
                        break;

                    case 4:
                        this.ChangeDevice("MD33");
                        break;
                }
                this.cbxDevice.SelectedIndex = indexSelect;
            }
        }

        /// <summary>
        /// Mirrors the main terminal's pause state into the compact terminal, then hides this form
        /// and shows the compact terminal. It relies on OpenMiniTerm having already created
        /// microTerm in the constructor.
        /// </summary>
        private void btnMini_Click(object sender, EventArgs e)
        {
            if (MiniTerminal.globalRef.btnPause.Text == "Pause")
            {
                microTerminal.globalRef.btnPauseTerminal.Text = "||";
                MiniTerminal.globalRef.bTerminal = true;
            }
            else
            {
                microTerminal.globalRef.btnPauseTerminal.Text = "//";
                MiniTerminal.globalRef.bTerminal = false;
            }
            base.Visible = false;
            this.microTerm.Show();
            this.miniTermOpen = true;
        }

        /// <summary>
        /// Creates the compact terminal if there is none or the old one has been disposed, stores
        /// it in neFormArray[0] and keeps it hidden. Otherwise it restores the existing window and
        /// brings it to the front.
        /// </summary>
        public void OpenMiniTerm()
        {
            if ((this.microTerm == null) || this.microTerm.IsDisposed)
            {
                this.microTerm = new microTerminal();
                this.neFormArray[0] = this.microTerm;
                this.microTerm.Hide();
            }
            else
            {
                this.microTerm.WindowState = FormWindowState.Normal;
                this.microTerm.BringToFront();
            }
        }

        /// <summary>
        /// Starting the 500 ms timer delays the burst by one interval. The tick handler stops the
        /// timer again, so each click produces one burst.
        /// </summary>
        private void btnTalkTest_Click(object sender, EventArgs e)
        {
            this.TalkTimer.Start();
        }

        /// <summary>
        /// Sends three fixed lines in order, each ending in CR LF, with a 500 ms sleep after each.
        /// The tick runs on the UI thread, so the window does not respond for about 1.5 seconds per
        /// burst.
        /// </summary>
        private void TalkTimer_Tick(object sender, EventArgs e)
        {
            for (int i = 0; i <= 2; i++)
            {
                switch (i)
                {
                    case 0:
                        this.CommandData = "$RRRRRRRRRRRRRRRRRRRRRRRRRRRRRRRRRRRRRRRRRRRRR" + "\r\n";
                        SerialRoutines.globalRef.SendData(this.CommandData);
                        Thread.Sleep(500);
                        break;

                    case 1:
                        this.CommandData = "$EEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEEE" + "\r\n";
                        SerialRoutines.globalRef.SendData(this.CommandData);
                        Thread.Sleep(500);
                        break;

                    case 2:
                        this.CommandData = "$TTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTTT" + "\r\n";
                        SerialRoutines.globalRef.SendData(this.CommandData);
                        Thread.Sleep(500);
                        break;
                }
            }
            this.TalkTimer.Stop();
        }

        /// <summary>
        /// The button disables itself after saving, so it has to be re-enabled before the next save
        /// through it.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            this.SaveSettings();
            MessageBox.Show("Settings Saved!!");
            this.btnSave.Enabled = false;
        }

        /// <summary>
        /// Disables this whole form before opening a fresh serial-number form. Nothing in this
        /// class enables it again.
        /// </summary>
        private void btnSerialize_Click(object sender, EventArgs e)
        {
            base.Enabled = false;
            this.SerialNoSet();
        }

        /// <summary>
        /// Yes marks the app as closing, runs the terminal's connect handler only while the port is
        /// open, saves the settings and lets the close proceed. No clears the closing flag and
        /// cancels the close. The dialog offers only these two answers, so one branch always runs.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            DialogResult result1 = MessageBox.Show("The JalleLor will shutdown.  Are you sure?", "Closing JalleLor", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result1 == DialogResult.Yes)
            {
                SerialRoutines.globalRef.ClosingApp = true;
                if (SerialRoutines.globalRef.comPort.IsOpen)
                {
                    MiniTerminal.globalRef.btnConnect_Click(this, new EventArgs());
                }
                this.SaveSettings();
                e.Cancel = false;
            }
            if (result1 == DialogResult.No)
            {
                SerialRoutines.globalRef.ClosingApp = false;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Has the same signature as updateDeviceIndex, so Invoke can re-enter that method on the
        /// UI thread.
        /// </summary>
        private delegate void updateDeviceIndexDelegate(int indexChange);
    }
}
