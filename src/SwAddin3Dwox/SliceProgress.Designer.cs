namespace SwAddin3Dwox
{
	partial class SliceProgress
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SliceProgress));
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.cancel_button = new System.Windows.Forms.Button();
			this.status = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(12, 34);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(260, 24);
			this.progressBar.Step = 100;
			this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progressBar.TabIndex = 0;
			this.progressBar.Visible = false;
			// 
			// cancel_button
			// 
			this.cancel_button.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cancel_button.Location = new System.Drawing.Point(196, 67);
			this.cancel_button.Name = "cancel_button";
			this.cancel_button.Size = new System.Drawing.Size(75, 23);
			this.cancel_button.TabIndex = 0;
			this.cancel_button.Text = "Cancel";
			this.cancel_button.Visible = false;
			this.cancel_button.Click += new System.EventHandler(this.cancel_button_Click);
			// 
			// status
			// 
			this.status.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.status.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.status.Location = new System.Drawing.Point(13, 13);
			this.status.Name = "status";
			this.status.Size = new System.Drawing.Size(189, 21);
			this.status.TabIndex = 1;
			this.status.Text = "Ready to slicing";
			// 
			// SliceProgress
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 101);
			this.ControlBox = false;
			this.Controls.Add(this.status);
			this.Controls.Add(this.cancel_button);
			this.Controls.Add(this.progressBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximumSize = new System.Drawing.Size(300, 140);
			this.MinimumSize = new System.Drawing.Size(300, 140);
			this.Name = "SliceProgress";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Slicing";
			this.ResumeLayout(false);
		}

		public System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button cancel_button;
		private System.Windows.Forms.Label status;
	}
}
