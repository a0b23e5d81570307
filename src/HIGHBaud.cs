/*
 * A small tool-window dialog lets the user pick one of four baud rates and hands that choice to a
 * shared command object. The radio-button handlers store an index in BaudSelect. Set Baud passes
 * the index to CommandSendingRoutines.globalRef.HIGHBaudCommand, re-enables the main form through
 * Form1.globalRef and hides the dialog. One instance is kept and reused through the static
 * globalRef. A caller sets DeviceType and then calls SetMode so the label, title and 4800 option
 * match the device. The form paints its own gradient background and 3D border.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace JalleLor
{
    public  class HIGHBaud : Form  
    {
        Form1 _hiBaudForm;
        /// <summary>
        /// The constructor points this at the newest instance, so other code reaches the dialog
        /// without holding a reference.
        /// </summary>
        public static HIGHBaud globalRef;
        /// <summary>
        /// Index of the chosen rate: 0 is 4800, 1 is 9600, 2 is 19200 and 3 is 38400. It starts at
        /// 0, so pressing Set Baud without picking a rate sends 0 even when the 4800 button is
        /// hidden.
        /// </summary>
        public byte BaudSelect = 0;
        public string deviceType = null;

        private RadioButton rb9600;
        private RadioButton rb38400;
        private RadioButton rb19200;
        private Label label1;
        private Button btnSetBaud;
        private Button btnCancel;
        private RadioButton rb4800;
        private IContainer components = null;

        public HIGHBaud()
        {
            InitializeComponent();
            globalRef = this;
            // deviceType is still null here, so no case matches and the designer's label, title
            // and hidden 4800 button stay as they are.
            InitializeForm();

        }
        void InitializeForm()
        {
            // Any other device type matches no case and leaves the texts and the 4800 visibility
            // as the last call set them.
            switch (deviceType)
            {
                case "NM42(U)":

                    label1.Text = "Choose HIGH Baud Rate:";
                    this.Text = "NM42(U) HIGH ";
                    rb4800.Visible = false;
                    break;
                case "AM43":

                    label1.Text = "Choose (INh/OUTh) Baud Rate:";
                    this.Text = "AM43 (INh/OUTh)";
                    rb4800.Visible = true;
                    break;
                case "MD33":

                    label1.Text = "Choose OUT Baud Rate:";
                    this.Text = "MD33 OUT";
                    rb4800.Visible = true;
                    break;
            }
        }
        /// <summary>
        /// The DeviceType setter does not refresh the form, so call this after changing the device
        /// type.
        /// </summary>
        public void SetMode()
        {
            InitializeForm();
        }
        bool _dragging = false;
        Point _dragAt = Point.Empty;

        /// <summary>
        /// Stores the grab point in the control's own coordinates and captures the mouse, so move
        /// events keep arriving while the pointer is outside the control.
        /// </summary>
        public void Pick(Control control, int x, int y)
        {
            _dragging = true;
            _dragAt = new Point(x, y);
            control.Capture = true;
        }
        public void Drop(Control control)
        {
            _dragging = false;
            control.Capture = false;
        }

        private void panel1_MouseDown(object sender, MouseEventArgs e)
        {
            Pick((Control)sender, e.X, e.Y);
        }

        private void panel1_MouseUp(object sender, MouseEventArgs e)
        {
            Drop((Control)sender);
        }

        private void panel1_MouseMove(object sender, MouseEventArgs e)
        {
            if (_dragging)
            {
                // Shifts the form by the pointer's offset from the grab point. For example, with a
                // grab at (10,5) and the pointer now at (14,5), Left grows by 4.
                this.Left = e.X + this.Left - _dragAt.X;
                this.Top = e.Y + this.Top - _dragAt.Y;
            }
            else
                _dragAt = new Point(e.X, e.Y);
        }
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // Getting the graphics object
            Graphics g = pevent.Graphics;
            Rectangle rectangle = new Rectangle(0, 0, this.Width, this.Height);

            // Drawing the gradient banner
            using (LinearGradientBrush lgb = new LinearGradientBrush(rectangle, gradientColorOne, gradientColorTwo, lgm))
            {
                g.FillRectangle(lgb, rectangle);
            }
            // Draw Borders
            ControlPaint.DrawBorder3D(g, rectangle, b3dstyle);
        }

        // Properties
        [Category("Appearance"), DefaultValue(typeof(Color), "Silver")
         , Description("The first gradient color.")]
        public Color GradientColorOne
        {
            get { return gradientColorOne; }
            // Invalidate forces a repaint, so the new color shows at once; the other appearance
            // setters work the same way.
            set { gradientColorOne = value; this.Invalidate(); }
        }
        [Category("Appearance"), DefaultValue(typeof(Color), "Gainsboro")
        , Description("The second gradient color.")]
        public Color GradientColorTwo
        {
            get { return gradientColorTwo; }
            set { gradientColorTwo = value; this.Invalidate(); }
        }
        [Category("Appearance"), DefaultValue(typeof(LinearGradientMode), "ForwardDiagonal")
        , Description("Gradient Mode")]
        public LinearGradientMode GradientMode
        {
            get { return lgm; }
            set { lgm = value; this.Invalidate(); }
        }
        [Category("Appearance"), DefaultValue(typeof(Border3DStyle), "RaisedInner")
        , Description("BorderStyle")]
        public Border3DStyle BorderStyle
        {
            get { return b3dstyle; }
            set { b3dstyle = value; this.Invalidate(); }
        }

        // hiding standard properties
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override Color BackColor
        {
            // Always returns an empty Color and ignores assignments, so the LightGray set in
            // InitializeComponent has no effect and only the gradient colors the background.
            get { return new Color(); }
            set { }
        }

        protected Color gradientColorOne = System.Drawing.Color.Silver;
        protected Color gradientColorTwo = System.Drawing.Color.Gainsboro;
        protected LinearGradientMode lgm = LinearGradientMode.ForwardDiagonal;
        protected Border3DStyle b3dstyle = Border3DStyle.RaisedInner;

        private void rb4800_CheckedChanged(object sender, EventArgs e)
        {
            // These handlers write BaudSelect without checking Checked, so each one runs on both
            // checking and unchecking.
            BaudSelect = 0;
        }

        private void rb9600_CheckedChanged(object sender, EventArgs e)
        {
             BaudSelect = 1;
        }

        private void rb19200_CheckedChanged(object sender, EventArgs e)
        {
            BaudSelect = 2;
        }

        private void rb38400_CheckedChanged(object sender, EventArgs e)
        {
            BaudSelect = 3;
        }

        private void btnSetBaud_Click(object sender, EventArgs e)
        {
               // The index goes out first; the main form is re-enabled only after that call
               // returns.
               CommandSendingRoutines.globalRef.HIGHBaudCommand(BaudSelect);
               Form1.globalRef.Enabled = true;
               this.Hide();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Only Cancel clears the main form's pending CommandData and sets a Cancel
            // DialogResult; Set Baud leaves both untouched.
            Form1.globalRef.CommandData = string.Empty;
            Form1.globalRef.Enabled = true;
            this.DialogResult = DialogResult.Cancel;           
            this.Hide();
        }



        public Form1 HighBaud
        {
            get { return this._hiBaudForm; }
            set { this._hiBaudForm = value; }
        }

        public string DeviceType
        {
            get { return deviceType; }
            set { deviceType = value; }
        }

        /// <summary>
        /// A user's close is cancelled and the form is only hidden, so the instance stays alive for
        /// later showings through globalRef. Closing for exit or shutdown goes ahead.
        /// </summary>
        private void HIGHBaud_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing) return;
            this.Hide();
            e.Cancel = true;
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null unless something assigns it, so normally only the base form's
            // resources are released.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the 4800 button starts hidden until SetMode shows it for AM43 or MD33,
        /// and all the CheckedChanged and Click handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.rb4800 = new RadioButton();
            this.btnCancel = new Button();
            this.btnSetBaud = new Button();
            this.rb38400 = new RadioButton();
            this.rb19200 = new RadioButton();
            this.label1 = new Label();
            this.rb9600 = new RadioButton();
            this.SuspendLayout();
            // 
            // rb4800
            // 
            this.rb4800.AutoSize = true;
            this.rb4800.Location = new Point(55, 22);
            this.rb4800.Name = "rb4800";
            this.rb4800.Size = new Size(49, 17);
            this.rb4800.TabIndex = 6;
            this.rb4800.TabStop = true;
            this.rb4800.Text = "4800";
            this.rb4800.UseVisualStyleBackColor = true;
            this.rb4800.Visible = false;
            this.rb4800.CheckedChanged += new EventHandler(this.rb4800_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(100, 106);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(67, 22);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnSetBaud
            // 
            this.btnSetBaud.Location = new Point(7, 106);
            this.btnSetBaud.Name = "btnSetBaud";
            this.btnSetBaud.Size = new Size(67, 22);
            this.btnSetBaud.TabIndex = 4;
            this.btnSetBaud.Text = "Set Baud ";
            this.btnSetBaud.UseVisualStyleBackColor = true;
            this.btnSetBaud.Click += new EventHandler(this.btnSetBaud_Click);
            // 
            // rb38400
            // 
            this.rb38400.AutoSize = true;
            this.rb38400.Location = new Point(55, 85);
            this.rb38400.Name = "rb38400";
            this.rb38400.Size = new Size(55, 17);
            this.rb38400.TabIndex = 3;
            this.rb38400.TabStop = true;
            this.rb38400.Text = "38400";
            this.rb38400.UseVisualStyleBackColor = true;
            this.rb38400.CheckedChanged += new EventHandler(this.rb38400_CheckedChanged);
            // 
            // rb19200
            // 
            this.rb19200.AutoSize = true;
            this.rb19200.Location = new Point(55, 62);
            this.rb19200.Name = "rb19200";
            this.rb19200.Size = new Size(55, 17);
            this.rb19200.TabIndex = 2;
            this.rb19200.TabStop = true;
            this.rb19200.Text = "19200";
            this.rb19200.UseVisualStyleBackColor = true;
            this.rb19200.CheckedChanged += new EventHandler(this.rb19200_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(15, 4);
            this.label1.Name = "label1";
            this.label1.Size = new Size(130, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Choose HIGH Baud Rate:";
            // 
            // rb9600
            // 
            this.rb9600.AutoSize = true;
            this.rb9600.Location = new Point(55, 42);
            this.rb9600.Name = "rb9600";
            this.rb9600.Size = new Size(49, 17);
            this.rb9600.TabIndex = 1;
            this.rb9600.TabStop = true;
            this.rb9600.Text = "9600";
            this.rb9600.UseVisualStyleBackColor = true;
            this.rb9600.CheckedChanged += new EventHandler(this.rb9600_CheckedChanged);
            // 
            // HIGHBaud
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.LightGray;
            this.ClientSize = new Size(196, 131);
            this.Controls.Add(this.rb4800);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSetBaud);
            this.Controls.Add(this.rb9600);
            this.Controls.Add(this.rb38400);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rb19200);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "HIGHBaud";
            this.Text = "Baud Rate Selector";
            this.TransparencyKey = Color.Transparent;
            this.FormClosing += new FormClosingEventHandler(this.HIGHBaud_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
