namespace VellaNia.BrireRen.Audio.Vst.VstGui
{
	partial class ParamController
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
			this.label_name = new System.Windows.Forms.Label();
			this.trackBar_param = new System.Windows.Forms.TrackBar();
			this.label_param = new System.Windows.Forms.Label();
			this.label_unit = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_param)).BeginInit();
			this.SuspendLayout();
			// 
			// label_name
			// 
			this.label_name.AutoSize = true;
			this.label_name.Location = new System.Drawing.Point(4, 9);
			this.label_name.Name = "label_name";
			this.label_name.Size = new System.Drawing.Size(60, 12);
			this.label_name.TabIndex = 0;
			this.label_name.Text = "PramName";
			this.label_name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// trackBar_param
			// 
			this.trackBar_param.AutoSize = false;
			this.trackBar_param.LargeChange = 10;
			this.trackBar_param.Location = new System.Drawing.Point(70, 9);
			this.trackBar_param.Maximum = 1000;
			this.trackBar_param.Name = "trackBar_param";
			this.trackBar_param.Size = new System.Drawing.Size(220, 20);
			this.trackBar_param.TabIndex = 1;
			this.trackBar_param.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBar_param.Scroll += new System.EventHandler(this.trackBar_param_Scroll);
			// 
			// label_param
			// 
			this.label_param.Location = new System.Drawing.Point(296, 7);
			this.label_param.Name = "label_param";
			this.label_param.Size = new System.Drawing.Size(58, 23);
			this.label_param.TabIndex = 2;
			this.label_param.Text = "value";
			this.label_param.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label_unit
			// 
			this.label_unit.AutoSize = true;
			this.label_unit.Location = new System.Drawing.Point(360, 12);
			this.label_unit.Name = "label_unit";
			this.label_unit.Size = new System.Drawing.Size(24, 12);
			this.label_unit.TabIndex = 3;
			this.label_unit.Text = "unit";
			// 
			// ParamController
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label_unit);
			this.Controls.Add(this.label_param);
			this.Controls.Add(this.trackBar_param);
			this.Controls.Add(this.label_name);
			this.Name = "ParamController";
			this.Size = new System.Drawing.Size(396, 32);
			((System.ComponentModel.ISupportInitialize)(this.trackBar_param)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label label_name;
		private System.Windows.Forms.TrackBar trackBar_param;
		private System.Windows.Forms.Label label_param;
		private System.Windows.Forms.Label label_unit;
	}
}
