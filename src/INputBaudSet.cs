/*
 * Dialog for choosing input baud rates and sending them to the device through
 * CommandSendingRoutines.globalRef.INputBaudCommand. The caller sets DeviceType and then calls
 * SetUpGUI, which shows a four-rate panel for MD33 or per-input rows for NM42(U) and AM43. Radio
 * and checkbox handlers store the chosen rate text in fields and enable Set Baud, and
 * btnSetBaud_Click turns that text into numeric codes, sends them and offers a device reset. Every
 * exit path re-enables the main form and hides the dialog, so the single instance in globalRef is
 * reused.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleLor
{
    public class INputBaudSet : Form
    {
        private Form1 _inBaudForm;
        public static INputBaudSet globalRef;
        /// <summary>
        /// Rate text chosen by the radio handlers: BaudSelect for the MD33 panel, the other two for
        /// the IN1 and IN2 rows. Each stays null until a matching radio first changes, and keeps
        /// its value between openings.
        /// </summary>
        public String BaudSelect, BaudSelect_IN1, BaudSelect_IN2;
        public String deviceType;
        private Panel pnlMD33;
        private RadioButton rb9600;
        private RadioButton rb38400;
        private RadioButton rb19200;
        private Label label1;
        private Button btnSetBaud;
        private Button btnCancel;
        private RadioButton rb4800;
        private Panel pnlNM42AM43;
        private Panel pnlIN2;
        private CheckBox cbxIN2;
        private Label lblIN2;
        private RadioButton rbn9600_IN2;
        private RadioButton rbn4800_IN2;
        private Panel pnlIN1;
        private CheckBox cbxIN1;
        private Label lblIN1;
        private RadioButton rbn9600_IN1;
        private RadioButton rbn4800_IN1;
        /// <summary>
        /// Follow cbxIN1 and cbxIN2, set by their CheckedChanged handlers.
        /// </summary>
        bool IN1_On = false;
        bool IN2_On = false;
        private IContainer components = null;

        public INputBaudSet()
        {
            InitializeComponent();

            globalRef = this;
        }

       
        /// <summary>
        /// Chooses the visible panel from deviceType, so DeviceType must be set first; any other
        /// value leaves the controls as they were. For AM43, cbxIN1 is checked and then hidden, so
        /// IN1 is always sent and cannot be turned off, while IN2 is hidden and unchecked. Setting
        /// Checked here runs the checkbox handlers when the state actually changes, which enables
        /// or disables each row's radios.
        /// </summary>
        private void InitializeForm()
        {
            switch(deviceType)
            {
                case "NM42(U)":
                    pnlNM42AM43.Visible = true;
                    pnlMD33.Visible= false;
                    pnlIN1.Visible = true;
                    pnlIN2.Visible = true;
                    cbxIN1.Visible = true;
                    cbxIN1.Checked = false;
                    cbxIN2.Checked = false;
                    break;
                case "AM43":
                    pnlNM42AM43.Visible = true; 
                    pnlMD33.Visible= false;
                    pnlIN1.Visible = true;
                    pnlIN2.Visible = false;
                    cbxIN2.Checked = false;
                    cbxIN1.Checked = true;
                    cbxIN1.Visible = false;  
                    break;
                case "MD33":
                    pnlNM42AM43.Visible = false; 
                    pnlMD33.Visible = true;
                    break;

            }

        }

        public void SetUpGUI()
        {
            InitializeForm();
        }

        /// <summary>
        /// The designer starts btnSetBaud disabled; every rate or checkbox handler enables it and
        /// nothing here disables it again, so it stays enabled on later openings.
        /// </summary>
        private void rb4800_CheckedChanged(object sender, EventArgs e)
        {
            BaudSelect = "4800";
            btnSetBaud.Enabled = true;
        }

        private void rb9600_CheckedChanged(object sender, EventArgs e)
        {
            BaudSelect = "9600";
            btnSetBaud.Enabled = true;
        }

        private void rb19200_CheckedChanged(object sender, EventArgs e)
        {
            BaudSelect = "19200";
            btnSetBaud.Enabled = true;
        }

        private void rb38400_CheckedChanged(object sender, EventArgs e)
        {
            BaudSelect = "38400";
            btnSetBaud.Enabled = true;
        }

        private void btnSetBaud_Click(object sender, EventArgs e)
        {
            // For NM42(U) and AM43 each checked input sends its own code: IN1 sends 1 for "4800"
            // and 2 otherwise, IN2 sends 3 for "4800" and 4 otherwise. A row with no rate picked
            // has a null field and takes the otherwise branch; with both rows checked, IN1 is sent
            // first.
            if (deviceType != "MD33")
            {
                if (cbxIN1.Checked)
                {
                    if (BaudSelect_IN1 == "4800")
                        CommandSendingRoutines.globalRef.INputBaudCommand(1);
                    else
                        CommandSendingRoutines.globalRef.INputBaudCommand(2);
                }
                if (cbxIN2.Checked)
                {
                    if (BaudSelect_IN2 == "4800")
                        CommandSendingRoutines.globalRef.INputBaudCommand(3);
                    else
                        CommandSendingRoutines.globalRef.INputBaudCommand(4);
                }

            }
            else
            {
                // MD33 sends one code for the rate; for example "19200" gives 2.
                byte Baud = GetBaudSelectCodeFromBaudRate(BaudSelect);
                CommandSendingRoutines.globalRef.INputBaudCommand(Baud);
            }

            // The prompt appears after every send; answering No leaves the device unreset but
            // still closes the dialog.
            DialogResult dr1 = MessageBox.Show("Your update is completed. You will need to reset device.\r\n Do you wish to continue?", "Confirm \"Reset\" device!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr1 == DialogResult.Yes)
            {
                CommandSendingRoutines.globalRef.ResetCommand();

                // BTerminal is set only when the reset command was sent.
                SerialRoutines.globalRef.BTerminal = true;
            }

            Form1.globalRef.Enabled = true;
            this.Hide();
        }

        /// <summary>
        /// Maps the four MD33 rates to 0 through 3 in ascending order; anything else, including
        /// null when no rate was picked, falls through to 0, the same code as 4800.
        /// </summary>
        byte GetBaudSelectCodeFromBaudRate(String BaudSelect)
        {
            switch(BaudSelect)
            {
                case "4800":
                    return 0;
                case "9600":
                    return 1;
                case "19200":
                    return 2;
                case "38400":
                    return 3;
            }
             return 0;
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel sends nothing, clears the main form's CommandData and returns
            // DialogResult.Cancel.
            Form1.globalRef.CommandData = String.Empty;
            Form1.globalRef.Enabled = true;
            this.DialogResult = DialogResult.Cancel;
            this.Hide();
        }

        public Form1 INBaud
        {
            get { return _inBaudForm; }
            set { _inBaudForm = value; }
        }


        private void INputBaudSet_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is cancelled and turned into a hide; other close reasons proceed.
            if (e.CloseReason != CloseReason.UserClosing) return;
            this.Hide();
            e.Cancel = true;

        }

        public String DeviceType
        {
            get { return deviceType; }
            set { deviceType = value; }
        }

        /// <summary>
        /// Unchecking still enables Set Baud but disables the row's label and radios;
        /// BaudSelect_IN1 keeps its last value.
        /// </summary>
        private void cbxIN1_CheckedChanged(object sender, EventArgs e)
        {
            btnSetBaud.Enabled = true;
            if (cbxIN1.Checked)
            {
                IN1_On = true;
                lblIN1.Enabled = true;
                rbn4800_IN1.Enabled = true;
                rbn9600_IN1.Enabled = true;
            }
            else
            {
                IN1_On = false;
                lblIN1.Enabled = false;
                rbn4800_IN1.Enabled = false;
                rbn9600_IN1.Enabled = false;
            }
        }

        private void cbxIN2_CheckedChanged(object sender, EventArgs e)
        {
            btnSetBaud.Enabled = true;
            if (cbxIN2.Checked)
            {
                IN2_On = true;
                lblIN2.Enabled = true;
                rbn4800_IN2.Enabled = true;
                rbn9600_IN2.Enabled = true;
            }
            else
            {
                IN2_On = false;
                lblIN2.Enabled = false;
                rbn4800_IN2.Enabled = false;
                rbn9600_IN2.Enabled = false;
            }
        }

        /// <summary>
        /// The IN1 and IN2 radios sit in separate panels, so each row keeps its own selection.
        /// </summary>
        private void rbn4800_IN1_CheckedChanged(object sender, EventArgs e)
        {
            BaudSelect_IN1 = "4800";
            btnSetBaud.Enabled = true;
        }

        private void rbn9600_IN1_CheckedChanged(object sender, EventArgs e)
        {
            BaudSelect_IN1 = "9600";
            btnSetBaud.Enabled = true;
        }

        private void rbn4800_IN2_CheckedChanged(object sender, EventArgs e)
        {
            BaudSelect_IN2 = "4800";
            btnSetBaud.Enabled = true;
        }

        private void rbn9600_IN2_CheckedChanged(object sender, EventArgs e)
        {
            BaudSelect_IN2 = "9600";
            btnSetBaud.Enabled = true;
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
            this.pnlMD33 = new System.Windows.Forms.Panel();
            this.rb4800 = new System.Windows.Forms.RadioButton();
            this.rb38400 = new System.Windows.Forms.RadioButton();
            this.rb19200 = new System.Windows.Forms.RadioButton();
            this.rb9600 = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSetBaud = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlNM42AM43 = new System.Windows.Forms.Panel();
            this.pnlIN2 = new System.Windows.Forms.Panel();
            this.cbxIN2 = new System.Windows.Forms.CheckBox();
            this.lblIN2 = new System.Windows.Forms.Label();
            this.rbn9600_IN2 = new System.Windows.Forms.RadioButton();
            this.rbn4800_IN2 = new System.Windows.Forms.RadioButton();
            this.pnlIN1 = new System.Windows.Forms.Panel();
            this.cbxIN1 = new System.Windows.Forms.CheckBox();
            this.lblIN1 = new System.Windows.Forms.Label();
            this.rbn9600_IN1 = new System.Windows.Forms.RadioButton();
            this.rbn4800_IN1 = new System.Windows.Forms.RadioButton();
            this.pnlMD33.SuspendLayout();
            this.pnlNM42AM43.SuspendLayout();
            this.pnlIN2.SuspendLayout();
            this.pnlIN1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMD33
            // 
            this.pnlMD33.BackColor = System.Drawing.Color.LightGray;
            this.pnlMD33.Controls.Add(this.rb4800);
            this.pnlMD33.Controls.Add(this.rb38400);
            this.pnlMD33.Controls.Add(this.rb19200);
            this.pnlMD33.Controls.Add(this.rb9600);
            this.pnlMD33.Location = new System.Drawing.Point(46, 23);
            this.pnlMD33.Name = "pnlMD33";
            this.pnlMD33.Size = new System.Drawing.Size(81, 99);
            this.pnlMD33.TabIndex = 0;
            // 
            // rb4800
            // 
            this.rb4800.AutoSize = true;
            this.rb4800.Location = new System.Drawing.Point(13, 9);
            this.rb4800.Name = "rb4800";
            this.rb4800.Size = new System.Drawing.Size(49, 17);
            this.rb4800.TabIndex = 6;
            this.rb4800.TabStop = true;
            this.rb4800.Text = "4800";
            this.rb4800.UseVisualStyleBackColor = true;
            this.rb4800.CheckedChanged += new System.EventHandler(this.rb4800_CheckedChanged);
            // 
            // rb38400
            // 
            this.rb38400.AutoSize = true;
            this.rb38400.Location = new System.Drawing.Point(12, 72);
            this.rb38400.Name = "rb38400";
            this.rb38400.Size = new System.Drawing.Size(55, 17);
            this.rb38400.TabIndex = 3;
            this.rb38400.TabStop = true;
            this.rb38400.Text = "38400";
            this.rb38400.UseVisualStyleBackColor = true;
            this.rb38400.CheckedChanged += new System.EventHandler(this.rb38400_CheckedChanged);
            // 
            // rb19200
            // 
            this.rb19200.AutoSize = true;
            this.rb19200.Location = new System.Drawing.Point(12, 49);
            this.rb19200.Name = "rb19200";
            this.rb19200.Size = new System.Drawing.Size(55, 17);
            this.rb19200.TabIndex = 2;
            this.rb19200.TabStop = true;
            this.rb19200.Text = "19200";
            this.rb19200.UseVisualStyleBackColor = true;
            this.rb19200.CheckedChanged += new System.EventHandler(this.rb19200_CheckedChanged);
            // 
            // rb9600
            // 
            this.rb9600.AutoSize = true;
            this.rb9600.Location = new System.Drawing.Point(12, 29);
            this.rb9600.Name = "rb9600";
            this.rb9600.Size = new System.Drawing.Size(49, 17);
            this.rb9600.TabIndex = 1;
            this.rb9600.TabStop = true;
            this.rb9600.Text = "9600";
            this.rb9600.UseVisualStyleBackColor = true;
            this.rb9600.CheckedChanged += new System.EventHandler(this.rb9600_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(92, 128);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(67, 22);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSetBaud
            // 
            this.btnSetBaud.Enabled = false;
            this.btnSetBaud.Location = new System.Drawing.Point(21, 128);
            this.btnSetBaud.Name = "btnSetBaud";
            this.btnSetBaud.Size = new System.Drawing.Size(67, 22);
            this.btnSetBaud.TabIndex = 4;
            this.btnSetBaud.Text = "Set Baud ";
            this.btnSetBaud.UseVisualStyleBackColor = true;
            this.btnSetBaud.Click += new System.EventHandler(this.btnSetBaud_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(129, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Choose INput Baud Rate:";
            // 
            // pnlNM42AM43
            // 
            this.pnlNM42AM43.Controls.Add(this.pnlIN2);
            this.pnlNM42AM43.Controls.Add(this.pnlIN1);
            this.pnlNM42AM43.Location = new System.Drawing.Point(5, 35);
            this.pnlNM42AM43.Name = "pnlNM42AM43";
            this.pnlNM42AM43.Size = new System.Drawing.Size(191, 77);
            this.pnlNM42AM43.TabIndex = 6;
            // 
            // pnlIN2
            // 
            this.pnlIN2.Controls.Add(this.cbxIN2);
            this.pnlIN2.Controls.Add(this.lblIN2);
            this.pnlIN2.Controls.Add(this.rbn9600_IN2);
            this.pnlIN2.Controls.Add(this.rbn4800_IN2);
            this.pnlIN2.Location = new System.Drawing.Point(0, 33);
            this.pnlIN2.Name = "pnlIN2";
            this.pnlIN2.Size = new System.Drawing.Size(191, 29);
            this.pnlIN2.TabIndex = 7;
            // 
            // cbxIN2
            // 
            this.cbxIN2.AutoSize = true;
            this.cbxIN2.Location = new System.Drawing.Point(3, 5);
            this.cbxIN2.Name = "cbxIN2";
            this.cbxIN2.Size = new System.Drawing.Size(15, 14);
            this.cbxIN2.TabIndex = 11;
            this.cbxIN2.UseVisualStyleBackColor = true;
            this.cbxIN2.CheckedChanged += new System.EventHandler(this.cbxIN2_CheckedChanged);
            // 
            // lblIN2
            // 
            this.lblIN2.AutoSize = true;
            this.lblIN2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblIN2.Enabled = false;
            this.lblIN2.Location = new System.Drawing.Point(26, 8);
            this.lblIN2.Name = "lblIN2";
            this.lblIN2.Size = new System.Drawing.Size(29, 15);
            this.lblIN2.TabIndex = 1;
            this.lblIN2.Text = "IN2:";
            // 
            // rbn9600_IN2
            // 
            this.rbn9600_IN2.AutoSize = true;
            this.rbn9600_IN2.Enabled = false;
            this.rbn9600_IN2.Location = new System.Drawing.Point(116, 6);
            this.rbn9600_IN2.Name = "rbn9600_IN2";
            this.rbn9600_IN2.Size = new System.Drawing.Size(49, 17);
            this.rbn9600_IN2.TabIndex = 9;
            this.rbn9600_IN2.TabStop = true;
            this.rbn9600_IN2.Text = "9600";
            this.rbn9600_IN2.UseVisualStyleBackColor = true;
            this.rbn9600_IN2.CheckedChanged += new System.EventHandler(this.rbn9600_IN2_CheckedChanged);
            // 
            // rbn4800_IN2
            // 
            this.rbn4800_IN2.AutoSize = true;
            this.rbn4800_IN2.Enabled = false;
            this.rbn4800_IN2.Location = new System.Drawing.Point(62, 6);
            this.rbn4800_IN2.Name = "rbn4800_IN2";
            this.rbn4800_IN2.Size = new System.Drawing.Size(49, 17);
            this.rbn4800_IN2.TabIndex = 10;
            this.rbn4800_IN2.TabStop = true;
            this.rbn4800_IN2.Text = "4800";
            this.rbn4800_IN2.UseVisualStyleBackColor = true;
            this.rbn4800_IN2.CheckedChanged += new System.EventHandler(this.rbn4800_IN2_CheckedChanged);
            // 
            // pnlIN1
            // 
            this.pnlIN1.Controls.Add(this.cbxIN1);
            this.pnlIN1.Controls.Add(this.lblIN1);
            this.pnlIN1.Controls.Add(this.rbn9600_IN1);
            this.pnlIN1.Controls.Add(this.rbn4800_IN1);
            this.pnlIN1.Location = new System.Drawing.Point(0, 5);
            this.pnlIN1.Name = "pnlIN1";
            this.pnlIN1.Size = new System.Drawing.Size(191, 29);
            this.pnlIN1.TabIndex = 11;
            // 
            // cbxIN1
            // 
            this.cbxIN1.AutoSize = true;
            this.cbxIN1.Location = new System.Drawing.Point(3, 8);
            this.cbxIN1.Name = "cbxIN1";
            this.cbxIN1.Size = new System.Drawing.Size(15, 14);
            this.cbxIN1.TabIndex = 7;
            this.cbxIN1.UseVisualStyleBackColor = true;
            this.cbxIN1.CheckedChanged += new System.EventHandler(this.cbxIN1_CheckedChanged);
            // 
            // lblIN1
            // 
            this.lblIN1.AutoSize = true;
            this.lblIN1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblIN1.Enabled = false;
            this.lblIN1.Location = new System.Drawing.Point(24, 9);
            this.lblIN1.Name = "lblIN1";
            this.lblIN1.Size = new System.Drawing.Size(29, 15);
            this.lblIN1.TabIndex = 0;
            this.lblIN1.Text = "IN1:";
            // 
            // rbn9600_IN1
            // 
            this.rbn9600_IN1.AutoSize = true;
            this.rbn9600_IN1.Enabled = false;
            this.rbn9600_IN1.Location = new System.Drawing.Point(116, 7);
            this.rbn9600_IN1.Name = "rbn9600_IN1";
            this.rbn9600_IN1.Size = new System.Drawing.Size(49, 17);
            this.rbn9600_IN1.TabIndex = 7;
            this.rbn9600_IN1.TabStop = true;
            this.rbn9600_IN1.Text = "9600";
            this.rbn9600_IN1.UseVisualStyleBackColor = true;
            this.rbn9600_IN1.CheckedChanged += new System.EventHandler(this.rbn9600_IN1_CheckedChanged);
            // 
            // rbn4800_IN1
            // 
            this.rbn4800_IN1.AutoSize = true;
            this.rbn4800_IN1.Enabled = false;
            this.rbn4800_IN1.Location = new System.Drawing.Point(61, 6);
            this.rbn4800_IN1.Name = "rbn4800_IN1";
            this.rbn4800_IN1.Size = new System.Drawing.Size(49, 17);
            this.rbn4800_IN1.TabIndex = 8;
            this.rbn4800_IN1.TabStop = true;
            this.rbn4800_IN1.Text = "4800";
            this.rbn4800_IN1.UseVisualStyleBackColor = true;
            this.rbn4800_IN1.CheckedChanged += new System.EventHandler(this.rbn4800_IN1_CheckedChanged);
            // 
            // INputBaudSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightGray;
            this.ClientSize = new System.Drawing.Size(206, 160);
            this.Controls.Add(this.pnlNM42AM43);
            this.Controls.Add(this.pnlMD33);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSetBaud);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "INputBaudSet";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Input Baud Select";
            this.TransparencyKey = System.Drawing.Color.DarkRed;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.INputBaudSet_FormClosing);
            this.pnlMD33.ResumeLayout(false);
            this.pnlMD33.PerformLayout();
            this.pnlNM42AM43.ResumeLayout(false);
            this.pnlIN2.ResumeLayout(false);
            this.pnlIN2.PerformLayout();
            this.pnlIN1.ResumeLayout(false);
            this.pnlIN1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


    }
}
