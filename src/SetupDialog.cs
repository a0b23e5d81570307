/*
 * Gives the derived dialogs one shared form: the constructor builds a radio button per choice
 * string or, when none are passed, shows the entry box, and a derived class only supplies Send.
 * Set calls Send and Cancel empties Form1.CommandData without sending; both re-enable the main
 * window and hide the dialog, so one instance is reused.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleLor
{
    /// <summary>
    /// Base of the small set-up dialogs that send one setting to the device: a prompt, then either
    /// a row of choices (the first one chosen at the start) or, with no choices, an entry box, and
    /// Set and Cancel. Closing only hides it, like the other set-up dialogs.
    /// </summary>
    public abstract class SetupDialog : Form
    {
        private Label lblPrompt;
        private TextBox tbxEntry;
        private RadioButton[] rbChoices;
        private Button btnSet;
        private Button btnCancel;
        private IContainer components = null;

        protected SetupDialog(string title, string prompt, params string[] choices)
        {
            InitializeComponent(choices);
            this.Text = title;
            lblPrompt.Text = prompt;
            // Runs after the prompt is set because the label sizes itself to its text; the width
            // stays 170 unless the prompt's right edge plus a 12 margin is wider.
            this.ClientSize = new Size(Math.Max(this.ClientSize.Width, lblPrompt.Right + 12), this.ClientSize.Height);
        }

        /// <summary>
        /// Sends the setting through CommandSendingRoutines; Entry or Choice holds what was chosen.
        /// </summary>
        protected abstract void Send();

        protected string Entry
        {
            get { return tbxEntry.Text; }
        }

        protected byte Choice
        {
            // Position of the ticked radio button in the order the choices were passed, e.g. 0 for
            // the first one, which starts ticked.
            get { return (byte)Array.FindIndex(rbChoices, rb => rb.Checked); }
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            Send();
            // The main window is enabled again only after Send has returned.
            Form1.globalRef.Enabled = true;
            this.Hide();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Clearing CommandData here is what keeps a cancelled dialog from leaving a command
            // behind; nothing reaches the device.
            Form1.globalRef.CommandData = String.Empty;
            Form1.globalRef.Enabled = true;
            this.DialogResult = DialogResult.Cancel;
            this.Hide();
        }

        private void SetupDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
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

        /// <summary>
        /// Choice rows are 20 apart from y 30 and the buttons sit at 36 + 20 per row, counting one
        /// row when there are no choices: four choices put the buttons at 116 and make the window
        /// 144 high, the entry box puts them at 56 and 84.
        /// </summary>
        private void InitializeComponent(string[] choices)
        {
            this.lblPrompt = new Label();
            this.tbxEntry = new TextBox();
            this.btnSet = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblPrompt
            // 
            this.lblPrompt.AutoSize = true;
            this.lblPrompt.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblPrompt.Location = new Point(12, 9);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.TabIndex = 0;
            // 
            // tbxEntry
            // 
            this.tbxEntry.Location = new Point(15, 32);
            this.tbxEntry.Name = "tbxEntry";
            this.tbxEntry.Size = new Size(140, 20);
            this.tbxEntry.TabIndex = 1;
            this.tbxEntry.Visible = choices.Length == 0;
            // 
            // rbChoices, one row each below the prompt
            // 
            this.rbChoices = new RadioButton[choices.Length];
            for (int i = 0; i < choices.Length; i++)
            {
                this.rbChoices[i] = new RadioButton();
                this.rbChoices[i].AutoSize = true;
                this.rbChoices[i].Checked = i == 0;
                this.rbChoices[i].Location = new Point(40, 30 + 20 * i);
                this.rbChoices[i].Name = "rb" + choices[i];
                this.rbChoices[i].TabIndex = 1 + i;
                this.rbChoices[i].Text = choices[i];
                this.Controls.Add(this.rbChoices[i]);
            }
            int buttonsTop = 36 + 20 * Math.Max(1, choices.Length);
            // 
            // btnSet
            // 
            this.btnSet.Location = new Point(15, buttonsTop);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new Size(67, 22);
            this.btnSet.TabIndex = 10;
            this.btnSet.Text = "Set";
            this.btnSet.Click += new EventHandler(this.btnSet_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(88, buttonsTop);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(67, 22);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // SetupDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Silver;
            this.ClientSize = new Size(170, buttonsTop + 28);
            this.Controls.Add(this.lblPrompt);
            this.Controls.Add(this.tbxEntry);
            this.Controls.Add(this.btnSet);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.FormClosing += new FormClosingEventHandler(this.SetupDialog_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
