namespace VellaNia.BrireRen.Audio.Vst.VstGui
{
	partial class VstEffectEditor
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
			this.panel_params = new System.Windows.Forms.Panel();
			this.label_pluginName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// panel_params
			// 
			this.panel_params.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel_params.AutoScroll = true;
			this.panel_params.Location = new System.Drawing.Point(5, 31);
			this.panel_params.Name = "panel_params";
			this.panel_params.Size = new System.Drawing.Size(422, 275);
			this.panel_params.TabIndex = 7;
			// 
			// label_pluginName
			// 
			this.label_pluginName.AutoSize = true;
			this.label_pluginName.Location = new System.Drawing.Point(3, 0);
			this.label_pluginName.Name = "label_pluginName";
			this.label_pluginName.Size = new System.Drawing.Size(65, 12);
			this.label_pluginName.TabIndex = 6;
			this.label_pluginName.Text = "PluginName";
			// 
			// VstEffectEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel_params);
			this.Controls.Add(this.label_pluginName);
			this.Name = "VstEffectEditor";
			this.Size = new System.Drawing.Size(430, 328);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Panel panel_params;
		private System.Windows.Forms.Label label_pluginName;
	}
}
