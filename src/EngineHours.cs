/*
 * Dialog for resetting engine hours. The user ticks Port and/or Stbd and enters a value, which is
 * padded to four digits. Reset hands each ticked side to CommandSendingRoutines.EHResetCommand,
 * then asks whether to reset the device. Key filtering lets only digits through, and
 * CheckResetValue normalizes the text when a box loses focus. A user close only hides the form, so
 * the instance in globalRef stays usable and keeps its tick state in setPortEHR and setStbdEHR.
 */
namespace JalleLor
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class EngineHours : Form
    {
        private IContainer components = null;
        private Panel pnlStbd;
        private CheckBox cbxStbdEHR;
        private Label lblStbd;
        private Panel pnlPort;
        private CheckBox cbxPortEHR;
        private Label lblPort;
        private TextBox tbxEHRValue_stbd;
        private TextBox tbxEHRValue_port;
        private Button btnCancel;
        private Button btnReset;
        private Form1 _engineHours;
        public static EngineHours globalRef;
        private string PortEHR_entry;
        /// <summary>
        /// These two flags mirror the check boxes so InitializeForm can push the saved state back
        /// into them.
        /// </summary>
        private bool setPortEHR = false;
        private bool setStbdEHR = false;
        private string StbdEHR_entry;

        public EngineHours()
        {
            this.InitializeComponent();
            globalRef = this;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlStbd = new System.Windows.Forms.Panel();
            this.cbxStbdEHR = new System.Windows.Forms.CheckBox();
            this.lblStbd = new System.Windows.Forms.Label();
            this.pnlPort = new System.Windows.Forms.Panel();
            this.cbxPortEHR = new System.Windows.Forms.CheckBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.tbxEHRValue_port = new System.Windows.Forms.TextBox();
            this.tbxEHRValue_stbd = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.pnlStbd.SuspendLayout();
            this.pnlPort.SuspendLayout();
            this.SuspendLayout();
            // pnlStbd
            this.pnlStbd.Controls.Add(this.tbxEHRValue_stbd);
            this.pnlStbd.Controls.Add(this.cbxStbdEHR);
            this.pnlStbd.Controls.Add(this.lblStbd);
            this.pnlStbd.Location = new System.Drawing.Point(12, 40);
            this.pnlStbd.Name = "pnlStbd";
            this.pnlStbd.Size = new System.Drawing.Size(110, 29);
            this.pnlStbd.TabIndex = 7;
            // cbxStbdEHR
            this.cbxStbdEHR.AutoSize = true;
            this.cbxStbdEHR.Location = new System.Drawing.Point(3, 7);
            this.cbxStbdEHR.Name = "cbxStbdEHR";
            this.cbxStbdEHR.Size = new System.Drawing.Size(15, 14);
            this.cbxStbdEHR.TabIndex = 11;
            this.cbxStbdEHR.UseVisualStyleBackColor = true;
            this.cbxStbdEHR.CheckedChanged += new System.EventHandler(this.cbxStbdEHR_CheckedChanged);
            // lblStbd
            this.lblStbd.AutoSize = true;
            this.lblStbd.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblStbd.Enabled = false;
            this.lblStbd.Location = new System.Drawing.Point(21, 7);
            this.lblStbd.Name = "lblStbd";
            this.lblStbd.Size = new System.Drawing.Size(34, 15);
            this.lblStbd.TabIndex = 1;
            this.lblStbd.Text = "Stbd:";
            // pnlPort
            this.pnlPort.Controls.Add(this.tbxEHRValue_port);
            this.pnlPort.Controls.Add(this.cbxPortEHR);
            this.pnlPort.Controls.Add(this.lblPort);
            this.pnlPort.Location = new System.Drawing.Point(12, 12);
            this.pnlPort.Name = "pnlPort";
            this.pnlPort.Size = new System.Drawing.Size(110, 29);
            this.pnlPort.TabIndex = 11;
            // cbxPortEHR
            this.cbxPortEHR.AutoSize = true;
            this.cbxPortEHR.Location = new System.Drawing.Point(3, 8);
            this.cbxPortEHR.Name = "cbxPortEHR";
            this.cbxPortEHR.Size = new System.Drawing.Size(15, 14);
            this.cbxPortEHR.TabIndex = 7;
            this.cbxPortEHR.UseVisualStyleBackColor = true;
            this.cbxPortEHR.CheckedChanged += new System.EventHandler(this.cbxPortEHR_CheckedChanged);
            // lblPort
            this.lblPort.AutoSize = true;
            this.lblPort.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblPort.Enabled = false;
            this.lblPort.Location = new System.Drawing.Point(24, 7);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(31, 15);
            this.lblPort.TabIndex = 0;
            this.lblPort.Text = "Port:";
            // tbxEHRValue_port
            this.tbxEHRValue_port.Enabled = false;
            this.tbxEHRValue_port.Location = new System.Drawing.Point(61, 4);
            this.tbxEHRValue_port.Name = "tbxEHRValue_port";
            this.tbxEHRValue_port.Size = new System.Drawing.Size(34, 20);
            this.tbxEHRValue_port.TabIndex = 8;
            this.tbxEHRValue_port.Text = "0000";
            this.tbxEHRValue_port.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbxEHRValue_port.TextChanged += new System.EventHandler(this.tbxEHRValue_port_TextChanged);
            this.tbxEHRValue_port.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxEHRValue_port_KeyPress);
            this.tbxEHRValue_port.Leave += new System.EventHandler(this.tbxEHRValue_port_Leave);
            // tbxEHRValue_stbd
            this.tbxEHRValue_stbd.Enabled = false;
            this.tbxEHRValue_stbd.Location = new System.Drawing.Point(62, 4);
            this.tbxEHRValue_stbd.Name = "tbxEHRValue_stbd";
            this.tbxEHRValue_stbd.Size = new System.Drawing.Size(34, 20);
            this.tbxEHRValue_stbd.TabIndex = 12;
            this.tbxEHRValue_stbd.Text = "0000";
            this.tbxEHRValue_stbd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbxEHRValue_stbd.TextChanged += new System.EventHandler(this.tbxEHRValue_stbd_TextChanged);
            this.tbxEHRValue_stbd.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxEHRValue_stbd_KeyPress);
            this.tbxEHRValue_stbd.Leave += new System.EventHandler(this.tbxEHRValue_stbd_Leave);
            // btnCancel
            this.btnCancel.Location = new System.Drawing.Point(73, 87);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(67, 22);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // btnReset
            this.btnReset.Enabled = false;
            this.btnReset.Location = new System.Drawing.Point(2, 87);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(67, 22);
            this.btnReset.TabIndex = 12;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // EngineHours
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(145, 117);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.pnlStbd);
            this.Controls.Add(this.pnlPort);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "EngineHours";
            this.Text = "Engine Hours Reset";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EngineHours_FormClosing);
            this.pnlStbd.ResumeLayout(false);
            this.pnlStbd.PerformLayout();
            this.pnlPort.ResumeLayout(false);
            this.pnlPort.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A changed Checked value raises CheckedChanged, which syncs the label, the text box and
        /// the Reset button.
        /// </summary>
        private void InitializeForm()
        {
            this.cbxPortEHR.Checked = setPortEHR;
            this.cbxStbdEHR.Checked = setStbdEHR;
        }

        /// <summary>
        /// Public way for other code to reapply the saved tick state.
        /// </summary>
        public void SetUpGUI()
        {
            this.InitializeForm();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        
        /// <summary>
        /// Port is sent before Stbd, each as its own stop-plus-seven-writes sequence; with neither
        /// ticked, only the prompt appears. Yes sends the reset and turns SerialRoutines.BTerminal
        /// back on after EHResetCommand turned it off; No leaves it off. Either way Form1 is
        /// re-enabled and this form is hidden.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            string resetValue;

            if (cbxPortEHR.Checked)
            {
                resetValue = tbxEHRValue_port.Text;
                CommandSendingRoutines.globalRef.EHResetCommand(resetValue, "P");                
            }

            if (cbxStbdEHR.Checked)
            {
                resetValue = tbxEHRValue_stbd.Text;
                CommandSendingRoutines.globalRef.EHResetCommand(resetValue, "S");               
            }
           
            DialogResult dResult = MessageBox.Show(
            "Your update is completed. You will need to reset device.\r\n" +
            " Do you wish to continue?",
            "Confirm \"Reset\" device!",
            MessageBoxButtons.YesNo,
                
            MessageBoxIcon.Question);
                

            if (dResult == DialogResult.Yes)
            {
                CommandSendingRoutines.globalRef.ResetCommand();
                SerialRoutines.globalRef.BTerminal = true;
            }
            
            Form1.globalRef.Enabled = true;
            this.Hide();
        }

        public Form1 ENGHours
        {
            get
            {
                return this._engineHours;
            }
            set
            {
                this._engineHours = value;
            }
        }

        /// <summary>
        /// Only a close by the user becomes a hide; closes for other reasons, such as application
        /// exit, go through.
        /// </summary>
        private void EngineHours_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing) return;
            this.Hide();
            e.Cancel = true;
        }

        /// <summary>
        /// Reset is enabled on any change, ticked or not; the label and the text box follow the
        /// tick.
        /// </summary>
        private void cbxPortEHR_CheckedChanged(object sender, EventArgs e)
        {
            btnReset.Enabled = true;            

            if (cbxPortEHR.Checked)
            {
                setPortEHR = true;
                lblPort.Enabled = true;

                tbxEHRValue_port.Enabled = true;
            }
            else
            {
                setPortEHR = false;
                lblPort.Enabled = false;

                tbxEHRValue_port.Enabled = false;
            }            
        }

        private void cbxStbdEHR_CheckedChanged(object sender, EventArgs e)
        {
            btnReset.Enabled = true;

            if (cbxStbdEHR.Checked)
            {
                setStbdEHR = true;
                lblStbd.Enabled = true;
                tbxEHRValue_stbd.Enabled = true;
            }
            else
            {
                setStbdEHR = false;
                lblStbd.Enabled = false;
                tbxEHRValue_stbd.Enabled = false;
            }
        }

        private void tbxEHRValue_port_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Backspace passes. Enter moves focus to Reset, which raises Leave and pads the value, and
        /// is then swallowed along with every other non-digit. Pasted text skips this filter, so
        /// CheckResetValue parses the text again.
        /// </summary>
        private void tbxEHRValue_port_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Back) return;
            if (e.KeyChar == (char)Keys.Enter) { btnReset.Focus(); }                

            if ((e.KeyChar < '0' || e.KeyChar > '9') | (e.KeyChar == (char)Keys.Back))
                e.Handled = true;
        }

        /// <summary>
        /// Replaces the text with the padded or capped value, so btnReset_Click reads the
        /// normalized string.
        /// </summary>
        private void tbxEHRValue_port_Leave(object sender, EventArgs e)
        {
            string resetText = tbxEHRValue_port.Text;
            PortEHR_entry = CheckResetValue(resetText, tbxEHRValue_port);
            tbxEHRValue_port.Text = this.PortEHR_entry;
        }

        /// <summary>
        /// Pads a digit string to four characters: "7" gives "0007", "42" gives "0042", "123" gives
        /// "0123". Empty input gives "0000". Above 9999, or on pasted text that is not a number, it
        /// warns, returns "9999" and puts focus back on the entry box.
        /// </summary>
        public string CheckResetValue(string value1, TextBox entry)
        {
            if (string.IsNullOrEmpty(value1))
                return "0000";

            int value2;
            // NumberStyles.None rejects signs, spaces and separators. Any parse failure, including
            // overflow, is forced to int.MaxValue so it takes the over-9999 path; for example,
            // "12a" gives "9999".
            if (!int.TryParse(value1, System.Globalization.NumberStyles.None, null, out value2))
                value2 = int.MaxValue;

            if (value2 <= 9999)
            {
                if (value1.Length < 4)
                {
                    string value;
                    if (value1.Length == 1)
                    {
                        value = string.Format("000{0}", value1);
                        return value;
                    }
                    else if (value1.Length == 2) 
                    {                        
                        value = string.Format("00{0}", value1);
                        return value;
                    }
                    else
                    {
                        value = string.Format("0{0}", value1);
                        return value;
                    }
                }
                else
                {
                    return value1;
                }
            }

            MessageBox.Show(string.Format("Reset Value cannot be greater than 9999. "), "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            // Puts focus back on the box whose Leave handler called this method.
            entry.Focus();
            return "9999";
        }

        private void tbxEHRValue_stbd_TextChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Same digit filter and Enter handling as the port box.
        /// </summary>
        private void tbxEHRValue_stbd_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Back) return;
            if (e.KeyChar == (char)Keys.Enter) { btnReset.Focus(); }
            if ((e.KeyChar < '0' || e.KeyChar > '9') | (e.KeyChar == (char)Keys.Back))
                e.Handled = true;
        }

        /// <summary>
        /// Same normalization as the port box, stored in StbdEHR_entry.
        /// </summary>
        private void tbxEHRValue_stbd_Leave(object sender, EventArgs e)
        {
            string resetText = tbxEHRValue_stbd.Text;
            StbdEHR_entry = CheckResetValue(resetText, tbxEHRValue_stbd);
            tbxEHRValue_stbd.Text = this.StbdEHR_entry;
        }    
    }
}
