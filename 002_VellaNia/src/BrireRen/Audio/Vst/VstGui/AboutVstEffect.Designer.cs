namespace VellaNia.BrireRen.Audio.Vst.VstGui
{
	partial class AboutVstEffect
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.button1 = new System.Windows.Forms.Button();
			this.label_info = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button1.Location = new System.Drawing.Point(145, 289);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 3;
			this.button1.Text = "OK";
			this.button1.UseVisualStyleBackColor = true;
			// 
			// label_info
			// 
			this.label_info.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_info.Location = new System.Drawing.Point(12, 9);
			this.label_info.Name = "label_info";
			this.label_info.Size = new System.Drawing.Size(338, 266);
			this.label_info.TabIndex = 2;
			// 
			// AboutVstEffect
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(360, 318);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.label_info);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutVstEffect";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label_info;
	}
}
