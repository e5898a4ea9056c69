namespace SwAddin3Dwox
{
    partial class PrinterInfo
    {
        private System.ComponentModel.IContainer components = null;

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
            this.material = new System.Windows.Forms.Label();
            this.fila0 = new System.Windows.Forms.Label();
            this.fila1 = new System.Windows.Forms.Label();
            this.fila2 = new System.Windows.Forms.Label();
            this.fila3 = new System.Windows.Forms.Label();
            this.fila4 = new System.Windows.Forms.Label();
            this.fila5 = new System.Windows.Forms.Label();
            this.fila6 = new System.Windows.Forms.Label();
            this.fila7 = new System.Windows.Forms.Label();
            this.fila8 = new System.Windows.Forms.Label();
            this.fila9 = new System.Windows.Forms.Label();
            this.openMaterial = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // material
            // 
            this.material.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.material.Font = new System.Drawing.Font("Gulim", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.material.Location = new System.Drawing.Point(90, 0);
            this.material.Name = "material";
            this.material.Size = new System.Drawing.Size(56, 28);
            this.material.TabIndex = 0;
            this.material.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // fila0
            // 
            this.fila0.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.fila0.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(208)))));
            this.fila0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fila0.Location = new System.Drawing.Point(5, 4);
            this.fila0.MaximumSize = new System.Drawing.Size(7, 30);
            this.fila0.MinimumSize = new System.Drawing.Size(5, 18);
            this.fila0.Name = "fila0";
            this.fila0.Size = new System.Drawing.Size(6, 18);
            this.fila0.TabIndex = 1;
            this.fila0.Text = " ";
            // 
            // fila1
            // 
            this.fila1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.fila1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(208)))));
            this.fila1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fila1.Location = new System.Drawing.Point(13, 4);
            this.fila1.MaximumSize = new System.Drawing.Size(7, 30);
            this.fila1.MinimumSize = new System.Drawing.Size(5, 18);
            this.fila1.Name = "fila1";
            this.fila1.Size = new System.Drawing.Size(6, 18);
            this.fila1.TabIndex = 2;
            this.fila1.Text = " ";
            // 
            // fila2
            // 
            this.fila2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.fila2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(208)))));
            this.fila2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fila2.Location = new System.Drawing.Point(21, 4);
            this.fila2.MaximumSize = new System.Drawing.Size(7, 30);
            this.fila2.MinimumSize = new System.Drawing.Size(5, 18);
            this.fila2.Name = "fila2";
            this.fila2.Size = new System.Drawing.Size(6, 18);
            this.fila2.TabIndex = 3;
            this.fila2.Text = " ";
            // 
            // fila3
            // 
            this.fila3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.fila3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(208)))));
            this.fila3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fila3.Location = new System.Drawing.Point(29, 4);
            this.fila3.MaximumSize = new System.Drawing.Size(7, 30);
            this.fila3.MinimumSize = new System.Drawing.Size(5, 18);
            this.fila3.Name = "fila3";
            this.fila3.Size = new System.Drawing.Size(6, 18);
            this.fila3.TabIndex = 4;
            this.fila3.Text = " ";
            // 
            // fila4
            // 
            this.fila4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.fila4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(208)))));
            this.fila4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fila4.Location = new System.Drawing.Point(37, 4);
            this.fila4.MaximumSize = new System.Drawing.Size(7, 30);
            this.fila4.MinimumSize = new System.Drawing.Size(5, 18);
            this.fila4.Name = "fila4";
            this.fila4.Size = new System.Drawing.Size(6, 18);
            this.fila4.TabIndex = 5;
            this.fila4.Text = " ";
            // 
            // fila5
            // 
            this.fila5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.fila5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(208)))));
            this.fila5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fila5.Location = new System.Drawing.Point(45, 4);
            this.fila5.MaximumSize = new System.Drawing.Size(7, 30);
            this.fila5.MinimumSize = new System.Drawing.Size(5, 18);
            this.fila5.Name = "fila5";
            this.fila5.Size = new System.Drawing.Size(6, 18);
            this.fila5.TabIndex = 6;
            this.fila5.Text = " ";
            // 
            // fila6
            // 
            this.fila6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.fila6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(208)))));
            this.fila6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fila6.Location = new System.Drawing.Point(53, 4);
            this.fila6.MaximumSize = new System.Drawing.Size(7, 30);
            this.fila6.MinimumSize = new System.Drawing.Size(5, 18);
            this.fila6.Name = "fila6";
            this.fila6.Size = new System.Drawing.Size(6, 18);
            this.fila6.TabIndex = 7;
            this.fila6.Text = " ";
            // 
            // fila7
            // 
            this.fila7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.fila7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(208)))));
            this.fila7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fila7.Location = new System.Drawing.Point(61, 4);
            this.fila7.MaximumSize = new System.Drawing.Size(7, 30);
            this.fila7.MinimumSize = new System.Drawing.Size(5, 18);
            this.fila7.Name = "fila7";
            this.fila7.Size = new System.Drawing.Size(6, 18);
            this.fila7.TabIndex = 8;
            this.fila7.Text = " ";
            // 
            // fila8
            // 
            this.fila8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.fila8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(208)))));
            this.fila8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fila8.Location = new System.Drawing.Point(69, 4);
            this.fila8.MaximumSize = new System.Drawing.Size(7, 30);
            this.fila8.MinimumSize = new System.Drawing.Size(5, 18);
            this.fila8.Name = "fila8";
            this.fila8.Size = new System.Drawing.Size(6, 18);
            this.fila8.TabIndex = 9;
            this.fila8.Text = " ";
            // 
            // fila9
            // 
            this.fila9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.fila9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(208)))));
            this.fila9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fila9.Location = new System.Drawing.Point(77, 4);
            this.fila9.MaximumSize = new System.Drawing.Size(7, 30);
            this.fila9.MinimumSize = new System.Drawing.Size(5, 18);
            this.fila9.Name = "fila9";
            this.fila9.Size = new System.Drawing.Size(6, 18);
            this.fila9.TabIndex = 10;
            this.fila9.Text = " ";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.material);
            this.panel1.Controls.Add(this.fila0);
            this.panel1.Controls.Add(this.fila9);
            this.panel1.Controls.Add(this.fila1);
            this.panel1.Controls.Add(this.fila8);
            this.panel1.Controls.Add(this.fila2);
            this.panel1.Controls.Add(this.fila7);
            this.panel1.Controls.Add(this.fila3);
            this.panel1.Controls.Add(this.fila6);
            this.panel1.Controls.Add(this.fila4);
            this.panel1.Controls.Add(this.fila5);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(190, 28);
            this.panel1.TabIndex = 11;
            // 
            // PrinterInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.Controls.Add(this.panel1);
            this.Name = "PrinterInfo";
            this.Size = new System.Drawing.Size(190, 28);
            this.Load += new System.EventHandler(this.PrinterInfo_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

            this.openMaterial.Image = global::SwAddin3Dwox.Properties.Resources.open_material;
            this.panel1.Controls.Add(this.openMaterial);
            this.openMaterial.Refresh();
            this.openMaterial.Visible = false;
        }

        private System.Windows.Forms.Label material;
        private System.Windows.Forms.Label fila0;
        private System.Windows.Forms.Label fila1;
        private System.Windows.Forms.Label fila2;
        private System.Windows.Forms.Label fila3;
        private System.Windows.Forms.Label fila4;
        private System.Windows.Forms.Label fila5;
        private System.Windows.Forms.Label fila6;
        private System.Windows.Forms.Label fila7;
        private System.Windows.Forms.Label fila8;
        private System.Windows.Forms.Label fila9;
        private System.Windows.Forms.PictureBox openMaterial;
        private System.Windows.Forms.Panel panel1;
    }
}
