/*
 * A borderless popup that lets the user pick an RPM input mode and, for the Fhi mode, a
 * pulses-per-revolution value, then sends both through
 * CommandSendingRoutines.globalRef.RPMmodeCommand. The radio button handlers and the text box's
 * Leave handler write the shared fields RPMmode and RPMppr, and the Set button reads them. For
 * Fhi, the value is first padded to three digits and then range-checked before it reaches RPMppr.
 * The user moves the form by dragging its panel, and its background is drawn as a gradient with a
 * 3D border.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace JalleLor
{
    public partial class RPMSelect : Form
    {
        #region VARIABLE DECLARATION
        private Form1 _rpmSelectForm = null;
        /// <summary>
        /// Set by the constructor, so it holds the most recently created instance; other code
        /// reaches this form through it.
        /// </summary>
        public static RPMSelect globalRef;
        public string RPMSelected = string.Empty;
        private bool _dragging = false;
        private Point _dragAt = Point.Empty;
        /// <summary>
        /// The radio button handlers set this to 0 for OFF, 1 for Fhi and 2 for Flo; RPMppr holds "
        /// " for OFF and Flo, or the three-digit text for Fhi.
        /// </summary>
        public byte RPMmode;
        public string RPMppr;
        protected Color gradientColorOne = Color.Silver;
        protected Color gradientColorTwo = Color.Gainsboro;
        protected LinearGradientMode lgm = LinearGradientMode.ForwardDiagonal;
        protected Border3DStyle b3dstyle = Border3DStyle.RaisedInner;
        #endregion

        #region CONSTRUCTOR
        public RPMSelect()
        {
            this.InitializeComponent();
            globalRef = this;
        }
        #endregion

        #region DRAGGING
        /// <summary>
        /// Capturing the mouse keeps MouseMove events coming to the panel even when a fast drag
        /// puts the cursor outside it.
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
            Pick(sender as Control, e.X, e.Y);
        }

        private void panel1_MouseUp(object sender, MouseEventArgs e)
        {
            Drop(sender as Control);
        }

        private void panel1_MouseMove(object sender, MouseEventArgs e)
        {
            // e.X and e.Y are relative to the panel, which moves with the form, so the form shifts
            // by how far the cursor has drifted from the grab point. For example, grabbing at X=10
            // and then seeing e.X=15 moves the form 5 pixels right, which puts the grab point back
            // under the cursor.
            if (_dragging)
            {
                this.Left = e.X + this.Left - _dragAt.X;
                this.Top = e.Y + this.Top - _dragAt.Y;
            }
            else _dragAt = new Point(e.X, e.Y);
        }
        #endregion

        #region PAINT FORM
        /// <summary>
        /// The whole form rectangle is filled with the gradient and framed with the 3D border; each
        /// appearance property below calls Invalidate so that this code runs again with the new
        /// value.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            Graphics g = pevent.Graphics;
            Rectangle r = new Rectangle(0, 0, this.Width, this.Height);
            using (LinearGradientBrush b = new LinearGradientBrush(r, gradientColorOne, gradientColorTwo, lgm))
            {
                g.FillRectangle(b, r);
            }
            ControlPaint.DrawBorder3D(g, r, b3dstyle);
        }

        [DefaultValue(typeof(Color), "Silver"), Category("Appearance"), Description("The first gradient color.")]
        public Color GradientColorOne
        {
            get { return this.gradientColorOne; }
            set { this.gradientColorOne = value; this.Invalidate(); }
        }

        [DefaultValue(typeof(Color), "Gainsboro"), Category("Appearance"), Description("The second gradient color.")]
        public Color GradientColorTwo
        {
            get { return this.gradientColorTwo; }
            set { this.gradientColorTwo = value; this.Invalidate(); }
        }

        [DefaultValue(typeof(LinearGradientMode), "ForwardDiagonal"), Category("Appearance"), Description("Gradient Mode")]
        public LinearGradientMode GradientMode
        {
            get { return this.lgm; }
            set { this.lgm = value; this.Invalidate(); }
        }

        [DefaultValue(typeof(Border3DStyle), "RaisedInner"), Category("Appearance"), Description("BorderStyle")]
        public Border3DStyle BorderStyle
        {
            get { return this.b3dstyle; }
            set { this.b3dstyle = value; this.Invalidate(); }
        }

        /// <summary>
        /// The getter always returns an empty color and the setter discards every value, so the
        /// designer's DarkRed assignment has no effect and the background comes only from
        /// OnPaintBackground.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override Color BackColor
        {
            get { return default(Color); }
            set { }
        }
        #endregion

        #region RPMSelect FORM
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void RPMSelect_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing) return;
            // A user's close only hides the form and is cancelled, so the instance in globalRef
            // stays usable and keeps its selected mode and value.
            this.Hide();
            e.Cancel = true;
        }
        private void rbOff_CheckedChanged(object sender, EventArgs e)
        {
            // Unlike the Fhi handler, this one does not test Checked, so it also runs when the
            // button is being unchecked.
            RPMmode = 0x00;
            RPMppr = " ";  
          }

        private void rbFhi_CheckedChanged(object sender, EventArgs e)
        {
            // Returning on uncheck stops the prompt from appearing when the user leaves Fhi for
            // another mode. RPMppr is left as it was until tbxFhi loses focus.
            if (!rbFhi.Checked) return;
            RPMmode = 0x01;

            MessageBox.Show(string.Format("\n\nPlease enter Pulse/Rev value between (025-255)"), "Get Pulse/Rev value", MessageBoxButtons.OK, MessageBoxIcon.Error);
            tbxFhi.Visible = true;
            tbxFhi.Focus();
            
        }

        private void rbFlo_CheckedChanged(object sender, EventArgs e)
        {
           RPMmode = 0x02;
           RPMppr = " ";
        }

        private void btnSetRPM_Click(object sender, EventArgs e)
        {
            // Clicking the button takes focus away from tbxFhi, so its Leave handler has already
            // padded and checked the value. If no radio button was ever checked, RPMmode is still
            // 0 and RPMppr is still null.
            CommandSendingRoutines.globalRef.RPMmodeCommand(RPMmode, RPMppr);
            this.Hide();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Clears the main form's pending command text and sends nothing; RPMmode and RPMppr
            // keep their current values.
            Form1.globalRef.CommandData = string.Empty;
            DialogResult = DialogResult.Cancel;
            this.Hide();
        }

        private bool IsInteger(string dataString)
        {
            try
            {
                int intValue = Convert.ToInt32(dataString);
                return true;
            }
            catch (System.FormatException)
            {
                return false;
            }
        }

        /**
         *   Format the PPR parameter
         *   
         */
        public void setPPRFormat()
        {
            // Pads the text to three digits: "7" becomes "007" and "42" becomes "042". Empty text
            // has length 0, so it takes the two-digit branch and becomes "0". Text of three or
            // more characters is only trimmed.
            string strPulsesPerRev = tbxFhi.Text.Trim();
         
            if (strPulsesPerRev.Length < 3)
            {
                string convertedString;

               if (strPulsesPerRev.Length == 1)
                    convertedString = string.Format("00{0}", strPulsesPerRev);
                else
                    convertedString = string.Format("0{0}", strPulsesPerRev);

               RPMppr = convertedString;
               tbxFhi.Text = convertedString;

            }
            else
            {
                RPMppr = strPulsesPerRev;
                tbxFhi.Text = strPulsesPerRev;
            }
        }

        /**
         *   Checks the PPR parameter against the maximum PPR
         */
        public void CheckPPRValue()
        {
            string strPulsePRev = tbxFhi.Text;
            UInt16 Ppr;
            // NumberStyles.None accepts digits only, with no sign or whitespace. Values above
            // 65535 also fail to parse and end up in the too-large branch.
            if (!UInt16.TryParse(strPulsePRev, System.Globalization.NumberStyles.None, null, out Ppr))
                Ppr = UInt16.MaxValue;

            // Empty text is replaced with 025 without a warning. When this runs from Leave, the
            // text has already been padded to "0", so it reaches the below-025 warning instead.
            if (strPulsePRev == "")
            {
                RPMppr = "025";
                tbxFhi.Text = "025";
                return;
            }

            // The value is sent as a pulses-per-revolution count from 025 to 255, the largest
            // value that fits in one byte. Text that is not a number counts as too large.
            if (Ppr > 255)
            {
                MessageBox.Show(string.Format("RPM PPR cannot be greater than 255. "), "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tbxFhi.Focus();
                tbxFhi.Text = "255";
                // Moves the caret to the end of the replaced text.
                tbxFhi.Select(tbxFhi.Text.Length, 0);
                RPMppr = "255";
            }
            else if (Ppr < 25)
            {
                MessageBox.Show(string.Format("RPM PPR cannot be less than 025. "), "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tbxFhi.Focus();
                tbxFhi.Text = "025";
                tbxFhi.Select(tbxFhi.Text.Length, 0);
                RPMppr = "025";
            }
             else
            {
                // An in-range value is kept as typed, for example "099" or "255".
                RPMppr=strPulsePRev;
                tbxFhi.Text = strPulsePRev;
            }
        }

        private void tbxFhi_TextChanged(object sender, EventArgs e)
        {
        }

        private void tbxFhi_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Back)
                return;

            if (e.KeyChar == (char)Keys.Enter)
            {
                // Moving focus to the Set button raises tbxFhi_Leave, so pressing Enter formats
                // and checks the value without sending anything.
                btnSetRPM.Focus();
            }
                

                // Only the digits 0-9 reach the text box; backspace has already returned above,
                // and Enter is suppressed here after it moves focus.
                if ((e.KeyChar < '0' || e.KeyChar > '9') | (e.KeyChar == (char)Keys.Back))
                e.Handled = true;
        }

        private void tbxFhi_Leave(object sender, EventArgs e)
        {
            setPPRFormat();
            // Padding runs before the range check, so "7" becomes "007" and is then raised to 025;
            // the check always sees a three-character string when one or two digits were typed.
            CheckPPRValue();
        }

        /// <summary>
        /// A read/write wrapper over _rpmSelectForm, which stays null until a caller assigns it.
        /// </summary>
        public Form1 RPMSet
        {
            get { return _rpmSelectForm; }
            set { _rpmSelectForm = value; }
        }
        
        #endregion
    }
}
