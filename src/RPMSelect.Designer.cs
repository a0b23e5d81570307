namespace JalleLor
{
    partial class RPMSelect
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbxFhi = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSetRPM = new System.Windows.Forms.Button();
            this.rbFlo = new System.Windows.Forms.RadioButton();
            this.rbFhi = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.rbOff = new System.Windows.Forms.RadioButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Controls.Add(this.tbxFhi);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnSetRPM);
            this.panel1.Controls.Add(this.rbFlo);
            this.panel1.Controls.Add(this.rbFhi);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.rbOff);
            this.panel1.Location = new System.Drawing.Point(6, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(124, 153);
            this.panel1.TabIndex = 0;
            this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseMove);
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            this.panel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseUp);
            // 
            // tbxFhi
            // 
            this.tbxFhi.Location = new System.Drawing.Point(71, 53);
            this.tbxFhi.MaxLength = 3;
            this.tbxFhi.Name = "tbxFhi";
            this.tbxFhi.Size = new System.Drawing.Size(38, 20);
            this.tbxFhi.TabIndex = 6;
            this.tbxFhi.Visible = false;
            this.tbxFhi.TextChanged += new System.EventHandler(this.tbxFhi_TextChanged);
            this.tbxFhi.Leave += new System.EventHandler(this.tbxFhi_Leave);
            this.tbxFhi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxFhi_KeyPress);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(62, 127);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(53, 18);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSetRPM
            // 
            this.btnSetRPM.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetRPM.Location = new System.Drawing.Point(3, 127);
            this.btnSetRPM.Name = "btnSetRPM";
            this.btnSetRPM.Size = new System.Drawing.Size(53, 18);
            this.btnSetRPM.TabIndex = 4;
            this.btnSetRPM.Text = "Set RPM ";
            this.btnSetRPM.UseVisualStyleBackColor = true;
            this.btnSetRPM.Click += new System.EventHandler(this.btnSetRPM_Click);
            // 
            // rbFlo
            // 
            this.rbFlo.AutoSize = true;
            this.rbFlo.Location = new System.Drawing.Point(12, 88);
            this.rbFlo.Name = "rbFlo";
            this.rbFlo.Size = new System.Drawing.Size(39, 17);
            this.rbFlo.TabIndex = 3;
            this.rbFlo.TabStop = true;
            this.rbFlo.Text = "Flo";
            this.rbFlo.UseVisualStyleBackColor = true;
            this.rbFlo.CheckedChanged += new System.EventHandler(this.rbFlo_CheckedChanged);
            // 
            // rbFhi
            // 
            this.rbFhi.AutoSize = true;
            this.rbFhi.Location = new System.Drawing.Point(12, 53);
            this.rbFhi.Name = "rbFhi";
            this.rbFhi.Size = new System.Drawing.Size(39, 17);
            this.rbFhi.TabIndex = 2;
            this.rbFhi.TabStop = true;
            this.rbFhi.Text = "Fhi";
            this.rbFhi.UseVisualStyleBackColor = true;
            this.rbFhi.CheckedChanged += new System.EventHandler(this.rbFhi_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Choose RPM Input:";
            // 
            // rbOff
            // 
            this.rbOff.AutoSize = true;
            this.rbOff.Location = new System.Drawing.Point(12, 23);
            this.rbOff.Name = "rbOff";
            this.rbOff.Size = new System.Drawing.Size(45, 17);
            this.rbOff.TabIndex = 1;
            this.rbOff.TabStop = true;
            this.rbOff.Text = "OFF";
            this.rbOff.UseVisualStyleBackColor = true;
            this.rbOff.CheckedChanged += new System.EventHandler(this.rbOff_CheckedChanged);
            // 
            // RPMSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DarkRed;
            this.ClientSize = new System.Drawing.Size(135, 163);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RPMSelect";
            this.Text = "Form2";
            this.TransparencyKey = System.Drawing.Color.DarkRed;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RPMSelect_FormClosing);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rbOff;
        private System.Windows.Forms.RadioButton rbFlo;
        private System.Windows.Forms.RadioButton rbFhi;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnSetRPM;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox tbxFhi;
    }
}
