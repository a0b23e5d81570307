using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleLor
{
    /// <summary>
    /// The compact terminal shown by "Terminal Only" while the main window is hidden. Closing it
    /// only hides it and brings the main window back.
    /// </summary>
    public class microTerminal : Form
    {
        public static microTerminal globalRef;
        private TextBox tbxTerminal;
        public Button btnPauseTerminal;
        private IContainer components = null;

        public microTerminal()
        {
            InitializeComponent();
            globalRef = this;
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
        /// Pauses and resumes the display like the main terminal's Pause; "||" means running and
        /// "//" paused.
        /// </summary>
        private void btnPauseTerminal_Click(object sender, EventArgs e)
        {
            MiniTerminal.globalRef.bTerminal = !MiniTerminal.globalRef.bTerminal;
            SerialRoutines.globalRef.BTerminal = MiniTerminal.globalRef.bTerminal;
            btnPauseTerminal.Text = MiniTerminal.globalRef.bTerminal ? "||" : "//";
        }

        /// <summary>
        /// Hands the display back to the main window, whose Pause button is set to the pause
        /// state chosen here.
        /// </summary>
        private void microTerminal_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing) return;
            this.Hide();
            e.Cancel = true;
            Form1.globalRef.miniTermOpen = false;
            MiniTerminal.globalRef.btnPause.Text = MiniTerminal.globalRef.bTerminal ? "Pause" : "Resume";
            Form1.globalRef.Visible = true;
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
            this.tbxTerminal = new TextBox();
            this.btnPauseTerminal = new Button();
            this.SuspendLayout();
            // 
            // tbxTerminal
            // 
            this.tbxTerminal.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tbxTerminal.Location = new Point(2, 2);
            this.tbxTerminal.Multiline = true;
            this.tbxTerminal.Name = "tbxTerminal";
            this.tbxTerminal.ReadOnly = true;
            this.tbxTerminal.ScrollBars = ScrollBars.Vertical;
            this.tbxTerminal.Size = new Size(380, 160);
            this.tbxTerminal.TabIndex = 0;
            // 
            // btnPauseTerminal
            // 
            this.btnPauseTerminal.Location = new Point(2, 165);
            this.btnPauseTerminal.Name = "btnPauseTerminal";
            this.btnPauseTerminal.Size = new Size(30, 22);
            this.btnPauseTerminal.TabIndex = 1;
            this.btnPauseTerminal.Text = "||";
            this.btnPauseTerminal.Click += new EventHandler(this.btnPauseTerminal_Click);
            // 
            // microTerminal
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Gainsboro;
            this.ClientSize = new Size(384, 189);
            this.Controls.Add(this.tbxTerminal);
            this.Controls.Add(this.btnPauseTerminal);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "microTerminal";
            this.Text = "Terminal";
            this.FormClosing += new FormClosingEventHandler(this.microTerminal_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private delegate void updateTerminalDelegate(string text);
    }
}
