/*
 * Collects the logging settings and hands them on when Start is pressed: the folder to LogObject,
 * the identifiers to MiniTerminal.LoggedItems with their count in ProcessIncomingData.SentNo, the
 * Log all tick to Form1.LogAll, and MiniTerminal.logging switches logging on or off. Start, Stop
 * and the close box all only hide the form, so the one instance in globalRef keeps what was typed
 * for the next time it is shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace JalleLor
{
    /// <summary>
    /// Logging set-up, opened from the terminal's Log button: the log folder, and either every
    /// received line or only the lines whose identifier is one of up to 12 nominated ones.
    /// </summary>
    public class LoggingForm : Form
    {
        private Form1 _logDataForm;
        public static LoggingForm globalRef;
        private Label lblFolder;
        private TextBox tbxFolder;
        private CheckBox cbxLogAll;
        private Label lblItems;
        private TextBox tbxItems;
        private Button btnStart;
        private Button btnStop;
        private IContainer components = null;

        public LoggingForm()
        {
            InitializeComponent();
            globalRef = this;
            // Shows the folder LogObject already holds, so pressing Start without editing it keeps
            // that folder.
            tbxFolder.Text = LogObject.LogFolder;
        }

        /// <summary>
        /// Uses the folder entered, creating it if needed, and the first 12 identifiers listed,
        /// one a line.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            LogObject.SetDefaultLogFolder(tbxFolder.Text);
            // Blank lines and surrounding spaces are dropped before the limit of 12 applies, e.g.
            // the lines "GPGGA", "" and " 12 " give GPGGA and 12, a count of 2.
            string[] items = tbxItems.Lines.Select(s => s.Trim()).Where(s => s.Length > 0).Take(12).ToArray();
            // Writes the identifiers from index 0; with none given, nothing is copied and SentNo
            // becomes 0.
            items.CopyTo(MiniTerminal.globalRef.LoggedItems, 0);
            ProcessIncomingData.globalRef.SentNo = items.Length;
            Form1.globalRef.LogAll = cbxLogAll.Checked;
            MiniTerminal.globalRef.logging = true;
            this.Hide();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // Only switches logging off; the folder and identifiers stay as they were set.
            MiniTerminal.globalRef.logging = false;
            this.Hide();
        }

        public Form1 LogDataForm
        {
            get { return _logDataForm; }
            set { _logDataForm = value; }
        }

        private void LoggingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Other close reasons, such as the application exiting, let the form close; only the
            // user's close box is turned into a hide.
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
            this.lblFolder = new Label();
            this.tbxFolder = new TextBox();
            this.cbxLogAll = new CheckBox();
            this.lblItems = new Label();
            this.tbxItems = new TextBox();
            this.btnStart = new Button();
            this.btnStop = new Button();
            this.SuspendLayout();
            // 
            // lblFolder
            // 
            this.lblFolder.AutoSize = true;
            this.lblFolder.Location = new Point(9, 9);
            this.lblFolder.Name = "lblFolder";
            this.lblFolder.TabIndex = 0;
            this.lblFolder.Text = "Log folder:";
            // 
            // tbxFolder
            // 
            this.tbxFolder.Location = new Point(12, 27);
            this.tbxFolder.Name = "tbxFolder";
            this.tbxFolder.Size = new Size(260, 20);
            this.tbxFolder.TabIndex = 1;
            // 
            // cbxLogAll
            // 
            this.cbxLogAll.AutoSize = true;
            this.cbxLogAll.Location = new Point(12, 55);
            this.cbxLogAll.Name = "cbxLogAll";
            this.cbxLogAll.TabIndex = 2;
            this.cbxLogAll.Text = "Log all";
            // 
            // lblItems
            // 
            this.lblItems.AutoSize = true;
            this.lblItems.Location = new Point(9, 80);
            this.lblItems.Name = "lblItems";
            this.lblItems.TabIndex = 3;
            this.lblItems.Text = "Or log identifiers (one a line, up to 12):";
            // 
            // tbxItems
            // 
            this.tbxItems.Location = new Point(12, 98);
            this.tbxItems.Multiline = true;
            this.tbxItems.Name = "tbxItems";
            this.tbxItems.ScrollBars = ScrollBars.Vertical;
            this.tbxItems.Size = new Size(260, 110);
            this.tbxItems.TabIndex = 4;
            // 
            // btnStart
            // 
            this.btnStart.Location = new Point(12, 216);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new Size(67, 22);
            this.btnStart.TabIndex = 5;
            this.btnStart.Text = "Start";
            this.btnStart.Click += new EventHandler(this.btnStart_Click);
            // 
            // btnStop
            // 
            this.btnStop.Location = new Point(85, 216);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new Size(67, 22);
            this.btnStop.TabIndex = 6;
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new EventHandler(this.btnStop_Click);
            // 
            // LoggingForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Silver;
            this.ClientSize = new Size(284, 246);
            this.Controls.Add(this.lblFolder);
            this.Controls.Add(this.tbxFolder);
            this.Controls.Add(this.cbxLogAll);
            this.Controls.Add(this.lblItems);
            this.Controls.Add(this.tbxItems);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnStop);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "LoggingForm";
            this.Text = "Logging";
            this.FormClosing += new FormClosingEventHandler(this.LoggingForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
