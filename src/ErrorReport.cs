/*
 * Small dialog that turns an On/Off choice into a one-character option and sends it through
 * CommandSendingRoutines.globalRef.ErrorMaxCommand. The caller sets DeviceType before showing it,
 * because both radio handlers pick the character from that value. Accept, Cancel and a user close
 * all hide the dialog rather than closing it, so the one instance kept in globalRef stays usable.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleLor
{
    public class ErrorReport : Form
    {
        private Form1 _errorSetForm;
        /// <summary>
        /// Set by the constructor to the most recently created instance; other code reaches the
        /// dialog through it.
        /// </summary>
        public static ErrorReport globalRef;
        public String optionSet;
        public String deviceType;
        private RadioButton rbOFF;
        private RadioButton rbON;
        private Label label1;
        private Button btnCancel;
        private Button btnAccept;
        private IContainer components = null;

        public ErrorReport()
        {
            InitializeComponent();

            globalRef = this;
        }

        /// <summary>
        /// CheckedChanged also fires when this button is cleared, so choosing Off can leave the On
        /// value here, and btnAccept_Click recomputes before sending. MD33 gives "+", every other
        /// type gives "1".
        /// </summary>
        private void rbON_CheckedChanged(object sender, EventArgs e)
        {
            if (deviceType == "MD33")
                optionSet = "+";
            else
                optionSet = "1";
        }

        /// <summary>
        /// AM43 gives "0", NM42(U) gives "2", and any other type, MD33 included, gives "-".
        /// </summary>
        private void rbOFF_CheckedChanged(object sender, EventArgs e)
        {
            if (deviceType == "AM43")
                optionSet = "0";
            else if (deviceType == "NM42(U)")
                optionSet = "2";
            else
            optionSet = "-";
        }

        private void btnAccept_Click(object sender, EventArgs e)
        {
            // The checked button's option is worked out again for the device type the dialog was
            // last opened for.
            if (rbON.Checked) rbON_CheckedChanged(sender, e);
            if (rbOFF.Checked) rbOFF_CheckedChanged(sender, e);
            CommandSendingRoutines.globalRef.ErrorMaxCommand(optionSet);
            Form1.globalRef.Enabled = true;
            this.Hide();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel sends nothing and clears the main form's CommandData.
            Form1.globalRef.CommandData = String.Empty;
            Form1.globalRef.Enabled = true;
            this.DialogResult = DialogResult.Cancel;
            this.Hide();
        }

        public Form1 ErrorSet
        {
            get { return _errorSetForm; }
            set { _errorSetForm = value; }
        }

        public String DeviceType
        {
            get { return deviceType; }
            set { deviceType = value; }
        }

        private void ErrorReport_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes for other reasons, such as application exit, go ahead; only a user close is
            // cancelled and turned into a hide.
            if (e.CloseReason != CloseReason.UserClosing) return;
            this.Hide();
            e.Cancel = true;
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
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAccept = new System.Windows.Forms.Button();
            this.rbOFF = new System.Windows.Forms.RadioButton();
            this.rbON = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(80, 51);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(50, 21);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnAccept
            // 
            this.btnAccept.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAccept.Location = new System.Drawing.Point(21, 51);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new System.Drawing.Size(50, 21);
            this.btnAccept.TabIndex = 3;
            this.btnAccept.Text = "Accept";
            this.btnAccept.UseVisualStyleBackColor = true;
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // rbOFF
            // 
            this.rbOFF.AutoSize = true;
            this.rbOFF.Location = new System.Drawing.Point(73, 29);
            this.rbOFF.Name = "rbOFF";
            this.rbOFF.Size = new System.Drawing.Size(39, 17);
            this.rbOFF.TabIndex = 2;
            this.rbOFF.TabStop = true;
            this.rbOFF.Text = "Off";
            this.rbOFF.UseVisualStyleBackColor = true;
            this.rbOFF.CheckedChanged += new System.EventHandler(this.rbOFF_CheckedChanged);
            // 
            // rbON
            // 
            this.rbON.AutoSize = true;
            this.rbON.Location = new System.Drawing.Point(28, 29);
            this.rbON.Name = "rbON";
            this.rbON.Size = new System.Drawing.Size(39, 17);
            this.rbON.TabIndex = 1;
            this.rbON.TabStop = true;
            this.rbON.Text = "On";
            this.rbON.UseVisualStyleBackColor = true;
            this.rbON.CheckedChanged += new System.EventHandler(this.rbON_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(126, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Error Reporting:";
            // 
            // ErrorReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Silver;
            this.ClientSize = new System.Drawing.Size(167, 79);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.rbOFF);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rbON);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ErrorReport";
            this.Text = "Error Reporting Status";
            this.TransparencyKey = System.Drawing.Color.DarkRed;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ErrorReport_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
