/*
 * A small tool window lets the user pick any of the rows A1 to A4, set each picked row On or Off,
 * and send those settings through CommandSendingRoutines.globalRef. A row's checkbox enables or
 * disables its label and radio buttons, and Accept sends one CurrentSrcCommand per checked row,
 * numbered 1 to 4. After sending, it asks whether to reset the device. On Yes it sends
 * ResetCommand and sets SerialRoutines.globalRef.BTerminal. A user close only hides the form, so
 * the instance stored in globalRef stays alive and keeps its selections for the next Show.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleLor
{
    public class CurrentSource : Form
    {
        Form1 _currentSource;
        /// <summary>
        /// Points at the most recently constructed instance; since user closes only hide the form,
        /// that instance remains usable through this reference.
        /// </summary>
        public static CurrentSource globalRef;
        /// <summary>
        /// The radio handlers set these flags, and Accept overwrites them with the radio state of
        /// each checked row.
        /// </summary>
        bool A1CurrentOn;
        bool A2CurrentOn;
        bool A3CurrentOn;
        bool A4CurrentOn;

        /// <summary>
        /// InitializeComponent never assigns components, so here it stays null and only
        /// base.Dispose runs.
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
            this.pnlA2 = new System.Windows.Forms.Panel();
            this.cbxA2Src = new System.Windows.Forms.CheckBox();
            this.lblA2 = new System.Windows.Forms.Label();
            this.rbnOff_A2 = new System.Windows.Forms.RadioButton();
            this.rbnOn_A2 = new System.Windows.Forms.RadioButton();
            this.pnlA1 = new System.Windows.Forms.Panel();
            this.cbxA1Src = new System.Windows.Forms.CheckBox();
            this.lblA1 = new System.Windows.Forms.Label();
            this.rbnOff_A1 = new System.Windows.Forms.RadioButton();
            this.rbnOn_A1 = new System.Windows.Forms.RadioButton();
            this.pnlA4 = new System.Windows.Forms.Panel();
            this.cbxA4Src = new System.Windows.Forms.CheckBox();
            this.lblA4 = new System.Windows.Forms.Label();
            this.rbnOff_A4 = new System.Windows.Forms.RadioButton();
            this.rbnOn_A4 = new System.Windows.Forms.RadioButton();
            this.pnlA3 = new System.Windows.Forms.Panel();
            this.cbxA3Src = new System.Windows.Forms.CheckBox();
            this.lblA3 = new System.Windows.Forms.Label();
            this.rbnOff_A3 = new System.Windows.Forms.RadioButton();
            this.rbnOn_A3 = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAccept = new System.Windows.Forms.Button();
            this.pnlA2.SuspendLayout();
            this.pnlA1.SuspendLayout();
            this.pnlA4.SuspendLayout();
            this.pnlA3.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlA2
            // 
            this.pnlA2.Controls.Add(this.cbxA2Src);
            this.pnlA2.Controls.Add(this.lblA2);
            this.pnlA2.Controls.Add(this.rbnOff_A2);
            this.pnlA2.Controls.Add(this.rbnOn_A2);
            this.pnlA2.Location = new System.Drawing.Point(12, 40);
            this.pnlA2.Name = "pnlA2";
            this.pnlA2.Size = new System.Drawing.Size(191, 29);
            this.pnlA2.TabIndex = 12;
            // 
            // cbxA2Src
            // 
            this.cbxA2Src.AutoSize = true;
            this.cbxA2Src.Location = new System.Drawing.Point(3, 8);
            this.cbxA2Src.Name = "cbxA2Src";
            this.cbxA2Src.Size = new System.Drawing.Size(15, 14);
            this.cbxA2Src.TabIndex = 11;
            this.cbxA2Src.UseVisualStyleBackColor = true;
            this.cbxA2Src.CheckedChanged += new System.EventHandler(this.cbxA2Src_CheckedChanged);
            // 
            // lblA2
            // 
            this.lblA2.AutoSize = true;
            this.lblA2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblA2.Enabled = false;
            this.lblA2.Location = new System.Drawing.Point(26, 8);
            this.lblA2.Name = "lblA2";
            this.lblA2.Size = new System.Drawing.Size(25, 15);
            this.lblA2.TabIndex = 1;
            this.lblA2.Text = "A2:";
            // 
            // rbnOff_A2
            // 
            this.rbnOff_A2.AutoSize = true;
            this.rbnOff_A2.Enabled = false;
            this.rbnOff_A2.Location = new System.Drawing.Point(129, 6);
            this.rbnOff_A2.Name = "rbnOff_A2";
            this.rbnOff_A2.Size = new System.Drawing.Size(39, 17);
            this.rbnOff_A2.TabIndex = 9;
            this.rbnOff_A2.TabStop = true;
            this.rbnOff_A2.Text = "Off";
            this.rbnOff_A2.UseVisualStyleBackColor = true;
            this.rbnOff_A2.CheckedChanged += new System.EventHandler(this.rbnOff_A2_CheckedChanged);
            // 
            // rbnOn_A2
            // 
            this.rbnOn_A2.AutoSize = true;
            this.rbnOn_A2.Enabled = false;
            this.rbnOn_A2.Location = new System.Drawing.Point(75, 6);
            this.rbnOn_A2.Name = "rbnOn_A2";
            this.rbnOn_A2.Size = new System.Drawing.Size(39, 17);
            this.rbnOn_A2.TabIndex = 10;
            this.rbnOn_A2.TabStop = true;
            this.rbnOn_A2.Text = "On";
            this.rbnOn_A2.UseVisualStyleBackColor = true;
            this.rbnOn_A2.CheckedChanged += new System.EventHandler(this.rbnOn_A2_CheckedChanged);
            // 
            // pnlA1
            // 
            this.pnlA1.Controls.Add(this.cbxA1Src);
            this.pnlA1.Controls.Add(this.lblA1);
            this.pnlA1.Controls.Add(this.rbnOff_A1);
            this.pnlA1.Controls.Add(this.rbnOn_A1);
            this.pnlA1.Location = new System.Drawing.Point(12, 12);
            this.pnlA1.Name = "pnlA1";
            this.pnlA1.Size = new System.Drawing.Size(191, 29);
            this.pnlA1.TabIndex = 13;
            // 
            // cbxA1Src
            // 
            this.cbxA1Src.AutoSize = true;
            this.cbxA1Src.Location = new System.Drawing.Point(3, 8);
            this.cbxA1Src.Name = "cbxA1Src";
            this.cbxA1Src.Size = new System.Drawing.Size(15, 14);
            this.cbxA1Src.TabIndex = 7;
            this.cbxA1Src.UseVisualStyleBackColor = true;
            this.cbxA1Src.CheckedChanged += new System.EventHandler(this.cbxA1Src_CheckedChanged);
            // 
            // lblA1
            // 
            this.lblA1.AutoSize = true;
            this.lblA1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblA1.Enabled = false;
            this.lblA1.Location = new System.Drawing.Point(26, 9);
            this.lblA1.Name = "lblA1";
            this.lblA1.Size = new System.Drawing.Size(25, 15);
            this.lblA1.TabIndex = 0;
            this.lblA1.Text = "A1:";
            // 
            // rbnOff_A1
            // 
            this.rbnOff_A1.AutoSize = true;
            this.rbnOff_A1.Enabled = false;
            this.rbnOff_A1.Location = new System.Drawing.Point(129, 7);
            this.rbnOff_A1.Name = "rbnOff_A1";
            this.rbnOff_A1.Size = new System.Drawing.Size(39, 17);
            this.rbnOff_A1.TabIndex = 7;
            this.rbnOff_A1.TabStop = true;
            this.rbnOff_A1.Text = "Off";
            this.rbnOff_A1.UseVisualStyleBackColor = true;
            this.rbnOff_A1.CheckedChanged += new System.EventHandler(this.rbnOff_A1_CheckedChanged);
            // 
            // rbnOn_A1
            // 
            this.rbnOn_A1.AutoSize = true;
            this.rbnOn_A1.Enabled = false;
            this.rbnOn_A1.Location = new System.Drawing.Point(74, 6);
            this.rbnOn_A1.Name = "rbnOn_A1";
            this.rbnOn_A1.Size = new System.Drawing.Size(39, 17);
            this.rbnOn_A1.TabIndex = 8;
            this.rbnOn_A1.TabStop = true;
            this.rbnOn_A1.Text = "On";
            this.rbnOn_A1.UseVisualStyleBackColor = true;
            this.rbnOn_A1.CheckedChanged += new System.EventHandler(this.rbnOn_A1_CheckedChanged);
            // 
            // pnlA4
            // 
            this.pnlA4.Controls.Add(this.cbxA4Src);
            this.pnlA4.Controls.Add(this.lblA4);
            this.pnlA4.Controls.Add(this.rbnOff_A4);
            this.pnlA4.Controls.Add(this.rbnOn_A4);
            this.pnlA4.Location = new System.Drawing.Point(12, 97);
            this.pnlA4.Name = "pnlA4";
            this.pnlA4.Size = new System.Drawing.Size(191, 29);
            this.pnlA4.TabIndex = 14;
            // 
            // cbxA4Src
            // 
            this.cbxA4Src.AutoSize = true;
            this.cbxA4Src.Location = new System.Drawing.Point(3, 9);
            this.cbxA4Src.Name = "cbxA4Src";
            this.cbxA4Src.Size = new System.Drawing.Size(15, 14);
            this.cbxA4Src.TabIndex = 11;
            this.cbxA4Src.UseVisualStyleBackColor = true;
            this.cbxA4Src.CheckedChanged += new System.EventHandler(this.cbxA4Src_CheckedChanged);
            // 
            // lblA4
            // 
            this.lblA4.AutoSize = true;
            this.lblA4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblA4.Enabled = false;
            this.lblA4.Location = new System.Drawing.Point(26, 8);
            this.lblA4.Name = "lblA4";
            this.lblA4.Size = new System.Drawing.Size(25, 15);
            this.lblA4.TabIndex = 1;
            this.lblA4.Text = "A4:";
            // 
            // rbnOff_A4
            // 
            this.rbnOff_A4.AutoSize = true;
            this.rbnOff_A4.Enabled = false;
            this.rbnOff_A4.Location = new System.Drawing.Point(129, 6);
            this.rbnOff_A4.Name = "rbnOff_A4";
            this.rbnOff_A4.Size = new System.Drawing.Size(39, 17);
            this.rbnOff_A4.TabIndex = 9;
            this.rbnOff_A4.TabStop = true;
            this.rbnOff_A4.Text = "Off";
            this.rbnOff_A4.UseVisualStyleBackColor = true;
            this.rbnOff_A4.CheckedChanged += new System.EventHandler(this.rbnOff_A4_CheckedChanged);
            // 
            // rbnOn_A4
            // 
            this.rbnOn_A4.AutoSize = true;
            this.rbnOn_A4.Enabled = false;
            this.rbnOn_A4.Location = new System.Drawing.Point(75, 6);
            this.rbnOn_A4.Name = "rbnOn_A4";
            this.rbnOn_A4.Size = new System.Drawing.Size(39, 17);
            this.rbnOn_A4.TabIndex = 10;
            this.rbnOn_A4.TabStop = true;
            this.rbnOn_A4.Text = "On";
            this.rbnOn_A4.UseVisualStyleBackColor = true;
            this.rbnOn_A4.CheckedChanged += new System.EventHandler(this.rbnOn_A4_CheckedChanged);
            // 
            // pnlA3
            // 
            this.pnlA3.Controls.Add(this.cbxA3Src);
            this.pnlA3.Controls.Add(this.lblA3);
            this.pnlA3.Controls.Add(this.rbnOff_A3);
            this.pnlA3.Controls.Add(this.rbnOn_A3);
            this.pnlA3.Location = new System.Drawing.Point(12, 69);
            this.pnlA3.Name = "pnlA3";
            this.pnlA3.Size = new System.Drawing.Size(191, 29);
            this.pnlA3.TabIndex = 15;
            // 
            // cbxA3Src
            // 
            this.cbxA3Src.AutoSize = true;
            this.cbxA3Src.Location = new System.Drawing.Point(3, 10);
            this.cbxA3Src.Name = "cbxA3Src";
            this.cbxA3Src.Size = new System.Drawing.Size(15, 14);
            this.cbxA3Src.TabIndex = 7;
            this.cbxA3Src.UseVisualStyleBackColor = true;
            this.cbxA3Src.CheckedChanged += new System.EventHandler(this.cbxA3Src_CheckedChanged);
            // 
            // lblA3
            // 
            this.lblA3.AutoSize = true;
            this.lblA3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblA3.Enabled = false;
            this.lblA3.Location = new System.Drawing.Point(26, 9);
            this.lblA3.Name = "lblA3";
            this.lblA3.Size = new System.Drawing.Size(25, 15);
            this.lblA3.TabIndex = 0;
            this.lblA3.Text = "A3:";
            // 
            // rbnOff_A3
            // 
            this.rbnOff_A3.AutoSize = true;
            this.rbnOff_A3.Enabled = false;
            this.rbnOff_A3.Location = new System.Drawing.Point(129, 7);
            this.rbnOff_A3.Name = "rbnOff_A3";
            this.rbnOff_A3.Size = new System.Drawing.Size(39, 17);
            this.rbnOff_A3.TabIndex = 7;
            this.rbnOff_A3.TabStop = true;
            this.rbnOff_A3.Text = "Off";
            this.rbnOff_A3.UseVisualStyleBackColor = true;
            this.rbnOff_A3.CheckedChanged += new System.EventHandler(this.rbnOff_A3_CheckedChanged);
            // 
            // rbnOn_A3
            // 
            this.rbnOn_A3.AutoSize = true;
            this.rbnOn_A3.Enabled = false;
            this.rbnOn_A3.Location = new System.Drawing.Point(74, 6);
            this.rbnOn_A3.Name = "rbnOn_A3";
            this.rbnOn_A3.Size = new System.Drawing.Size(39, 17);
            this.rbnOn_A3.TabIndex = 8;
            this.rbnOn_A3.TabStop = true;
            this.rbnOn_A3.Text = "On";
            this.rbnOn_A3.UseVisualStyleBackColor = true;
            this.rbnOn_A3.CheckedChanged += new System.EventHandler(this.rbnOn_A3_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(100, 133);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(50, 21);
            this.btnCancel.TabIndex = 17;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnAccept
            // 
            this.btnAccept.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAccept.Location = new System.Drawing.Point(41, 133);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new System.Drawing.Size(50, 21);
            this.btnAccept.TabIndex = 16;
            this.btnAccept.Text = "Accept";
            this.btnAccept.UseVisualStyleBackColor = true;
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // CurrentSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(215, 163);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.pnlA4);
            this.Controls.Add(this.pnlA2);
            this.Controls.Add(this.pnlA1);
            this.Controls.Add(this.pnlA3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CurrentSource";
            this.Text = "Current Source Set";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CurrentSource_FormClosing);
            this.pnlA2.ResumeLayout(false);
            this.pnlA2.PerformLayout();
            this.pnlA1.ResumeLayout(false);
            this.pnlA1.PerformLayout();
            this.pnlA4.ResumeLayout(false);
            this.pnlA4.PerformLayout();
            this.pnlA3.ResumeLayout(false);
            this.pnlA3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlA2;
        private System.Windows.Forms.CheckBox cbxA2Src;
        private System.Windows.Forms.Label lblA2;
        private System.Windows.Forms.RadioButton rbnOff_A2;
        private System.Windows.Forms.RadioButton rbnOn_A2;
        private System.Windows.Forms.Panel pnlA1;
        private System.Windows.Forms.CheckBox cbxA1Src;
        private System.Windows.Forms.Label lblA1;
        private System.Windows.Forms.RadioButton rbnOff_A1;
        private System.Windows.Forms.RadioButton rbnOn_A1;
        private System.Windows.Forms.Panel pnlA4;
        private System.Windows.Forms.CheckBox cbxA4Src;
        private System.Windows.Forms.Label lblA4;
        private System.Windows.Forms.RadioButton rbnOff_A4;
        private System.Windows.Forms.RadioButton rbnOn_A4;
        private System.Windows.Forms.Panel pnlA3;
        private System.Windows.Forms.CheckBox cbxA3Src;
        private System.Windows.Forms.Label lblA3;
        private System.Windows.Forms.RadioButton rbnOff_A3;
        private System.Windows.Forms.RadioButton rbnOn_A3;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnAccept;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// These mirror the row checkboxes, but Accept reads cbxAnSrc.Checked directly rather than
        /// these flags.
        /// </summary>
        bool setA1CurrSrcState = false;
        bool setA2CurrSrcState = false;
        bool setA3CurrSrcState = false;
        bool setA4CurrSrcState = false;

        public CurrentSource()
        {
            InitializeComponent();
            // This is set after InitializeComponent, so code reaching the form through globalRef
            // finds its controls already built.
            globalRef = this;
        }

        /// <summary>
        /// Gets or sets the Form1 reference kept in _currentSource; nothing in this form reads it.
        /// </summary>
        public Form1 CurrentSet
        {
            get { return _currentSource; }
            set { _currentSource = value; }
        }

        /// <summary>
        /// Only closes with CloseReason.UserClosing, such as the title-bar close or the Cancel
        /// button's Close(), are turned into Hide. Other reasons, such as application shutdown, let
        /// the form close normally.
        /// </summary>
        private void CurrentSource_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing) return;
            this.Hide();
            e.Cancel = true;
        }
        /// <summary>
        /// CheckedChanged fires both when a radio button becomes checked and when it becomes
        /// unchecked, so both handlers of a pair run on one click. Accept does not depend on these
        /// flags because it reads the radio buttons themselves.
        /// </summary>
        private void rbnOn_A1_CheckedChanged(object sender, EventArgs e)
        {
            A1CurrentOn = true;
        }

        private void rbnOff_A1_CheckedChanged(object sender, EventArgs e)
        {
            A1CurrentOn = false;
        }

        private void rbnOn_A2_CheckedChanged(object sender, EventArgs e)
        {
            A2CurrentOn = true;
        }

        private void rbnOff_A2_CheckedChanged(object sender, EventArgs e)
        {
            A2CurrentOn = false;
        }

        private void rbnOn_A3_CheckedChanged(object sender, EventArgs e)
        {
            A3CurrentOn = true;
        }

        private void rbnOff_A3_CheckedChanged(object sender, EventArgs e)
        {
            A3CurrentOn = false;
        }

        private void rbnOn_A4_CheckedChanged(object sender, EventArgs e)
        {
            A4CurrentOn = true;
        }

        private void rbnOff_A4_CheckedChanged(object sender, EventArgs e)
        {
            A4CurrentOn = false;
        }

        /// <summary>
        /// The radio buttons and label start disabled, so a row can be edited only while its
        /// checkbox is checked. Unchecking a row disables its controls but leaves its radio
        /// selection in place. Each toggle re-enables Accept.
        /// </summary>
        private void cbxA1Src_CheckedChanged(object sender, EventArgs e)
        {
            btnAccept.Enabled = true;
            if (cbxA1Src.Checked)
            {
                setA1CurrSrcState = true;
                lblA1.Enabled = true;
                rbnOn_A1.Enabled = true;
                rbnOff_A1.Enabled = true;
            }
            else
            {
                setA1CurrSrcState = false;
                lblA1.Enabled = false;
                rbnOn_A1.Enabled = false;
                rbnOff_A1.Enabled = false;
            }
        }

        private void cbxA2Src_CheckedChanged(object sender, EventArgs e)
        {
            btnAccept.Enabled = true;
            if (cbxA2Src.Checked)
            {
                setA2CurrSrcState = true;
                lblA2.Enabled = true;
                rbnOn_A2.Enabled = true;
                rbnOff_A2.Enabled = true;
            }
            else
            {
                setA2CurrSrcState = false;
                lblA2.Enabled = false;
                rbnOn_A2.Enabled = false;
                rbnOff_A2.Enabled = false;
            }
        }

        private void cbxA3Src_CheckedChanged(object sender, EventArgs e)
        {
            btnAccept.Enabled = true;
            if (cbxA3Src.Checked)
            {
                setA3CurrSrcState = true;
                lblA3.Enabled = true;
                rbnOn_A3.Enabled = true;
                rbnOff_A3.Enabled = true;
            }
            else
            {
                setA3CurrSrcState = false;
                lblA3.Enabled = false;
                rbnOn_A3.Enabled = false;
                rbnOff_A3.Enabled = false;
            }
        }

        private void cbxA4Src_CheckedChanged(object sender, EventArgs e)
        {
            btnAccept.Enabled = true;
            if (cbxA4Src.Checked)
            {
                setA4CurrSrcState = true;
                lblA4.Enabled = true;
                rbnOn_A4.Enabled = true;
                rbnOff_A4.Enabled = true;
            }
            else
            {
                setA4CurrSrcState = false;
                lblA4.Enabled = false;
                rbnOn_A4.Enabled = false;
                rbnOff_A4.Enabled = false;
            }
        }

        /// <summary>
        /// A checked row sends true only when its On button is checked. A checked row with neither
        /// radio button selected therefore sends false. For example, A1 checked with On and A3
        /// checked with nothing selected gives CurrentSrcCommand(1, true) and then
        /// CurrentSrcCommand(3, false). Unchecked rows send nothing.
        /// </summary>
        private void btnAccept_Click(object sender, EventArgs e)
        {
            bool cState;
            if (cbxA1Src.Checked)
            {
                if (rbnOn_A1.Checked) cState = true; else cState = false;
                A1CurrentOn = cState;
                CommandSendingRoutines.globalRef.CurrentSrcCommand(1, cState);
            }
            if (cbxA2Src.Checked)
            {
                if (rbnOn_A2.Checked) cState = true; else cState = false;
                A2CurrentOn = cState;
                CommandSendingRoutines.globalRef.CurrentSrcCommand(2, cState);
            }
            if (cbxA3Src.Checked)
            {
                if (rbnOn_A3.Checked) cState = true; else cState = false;
                A3CurrentOn = cState;
                CommandSendingRoutines.globalRef.CurrentSrcCommand(3, cState);
            }
            if (cbxA4Src.Checked)
            {
                if (rbnOn_A4.Checked) cState = true; else cState = false;
                A4CurrentOn = cState;
                CommandSendingRoutines.globalRef.CurrentSrcCommand(4, cState);
            }
            // The prompt appears even when no row was checked and no command was sent.
            DialogResult resetDevice = MessageBox.Show("Your update is completed. You will need to reset device.\r\n Do you wish to continue?",
                    "Confirm \"Reset\" device!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (resetDevice == DialogResult.Yes)
            {
                // The reset is sent first, and BTerminal is set to true only after ResetCommand
                // returns.
                CommandSendingRoutines.globalRef.ResetCommand();
                SerialRoutines.globalRef.BTerminal = true;
            }
        }

        /// <summary>
        /// Close goes through CurrentSource_FormClosing as a user close, so the form is hidden and
        /// its checkbox and radio states are kept.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }  
    }
}
