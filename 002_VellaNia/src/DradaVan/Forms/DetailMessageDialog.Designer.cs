namespace VellaNia.DradaVan.Forms
{
	partial class DetailMessageDialog
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetailMessageDialog));
			this.label_test = new System.Windows.Forms.Label();
			this.pictureBox_icon = new System.Windows.Forms.PictureBox();
			this.button_ok = new System.Windows.Forms.Button();
			this.textBox_details = new System.Windows.Forms.TextBox();
			this.button_details = new System.Windows.Forms.Button();
			this.panel_top = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_icon)).BeginInit();
			this.panel_top.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label_test
			// 
			this.label_test.AccessibleDescription = null;
			this.label_test.AccessibleName = null;
			resources.ApplyResources(this.label_test, "label_test");
			this.label_test.Font = null;
			this.label_test.Name = "label_test";
			// 
			// pictureBox_icon
			// 
			this.pictureBox_icon.AccessibleDescription = null;
			this.pictureBox_icon.AccessibleName = null;
			resources.ApplyResources(this.pictureBox_icon, "pictureBox_icon");
			this.pictureBox_icon.BackgroundImage = null;
			this.pictureBox_icon.Font = null;
			this.pictureBox_icon.ImageLocation = null;
			this.pictureBox_icon.Name = "pictureBox_icon";
			this.pictureBox_icon.TabStop = false;
			this.pictureBox_icon.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_icon_Paint);
			// 
			// button_ok
			// 
			this.button_ok.AccessibleDescription = null;
			this.button_ok.AccessibleName = null;
			resources.ApplyResources(this.button_ok, "button_ok");
			this.button_ok.BackgroundImage = null;
			this.button_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_ok.Font = null;
			this.button_ok.Name = "button_ok";
			this.button_ok.UseVisualStyleBackColor = true;
			// 
			// textBox_details
			// 
			this.textBox_details.AccessibleDescription = null;
			this.textBox_details.AccessibleName = null;
			resources.ApplyResources(this.textBox_details, "textBox_details");
			this.textBox_details.BackColor = System.Drawing.SystemColors.Control;
			this.textBox_details.BackgroundImage = null;
			this.textBox_details.Font = null;
			this.textBox_details.Name = "textBox_details";
			// 
			// button_details
			// 
			this.button_details.AccessibleDescription = null;
			this.button_details.AccessibleName = null;
			resources.ApplyResources(this.button_details, "button_details");
			this.button_details.BackgroundImage = null;
			this.button_details.Font = null;
			this.button_details.Name = "button_details";
			this.button_details.UseVisualStyleBackColor = true;
			this.button_details.Click += new System.EventHandler(this.button_details_Click);
			// 
			// panel_top
			// 
			this.panel_top.AccessibleDescription = null;
			this.panel_top.AccessibleName = null;
			resources.ApplyResources(this.panel_top, "panel_top");
			this.panel_top.BackgroundImage = null;
			this.panel_top.Controls.Add(this.pictureBox_icon);
			this.panel_top.Controls.Add(this.button_details);
			this.panel_top.Controls.Add(this.label_test);
			this.panel_top.Controls.Add(this.button_ok);
			this.panel_top.Font = null;
			this.panel_top.Name = "panel_top";
			// 
			// panel2
			// 
			this.panel2.AccessibleDescription = null;
			this.panel2.AccessibleName = null;
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.BackgroundImage = null;
			this.panel2.Controls.Add(this.textBox_details);
			this.panel2.Font = null;
			this.panel2.Name = "panel2";
			// 
			// DetailMessageDialog
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel_top);
			this.Font = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DetailMessageDialog";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_icon)).EndInit();
			this.panel_top.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Label label_test;
		private System.Windows.Forms.PictureBox pictureBox_icon;
		private System.Windows.Forms.Button button_ok;
		private System.Windows.Forms.TextBox textBox_details;
		private System.Windows.Forms.Button button_details;
		private System.Windows.Forms.Panel panel_top;
		private System.Windows.Forms.Panel panel2;
	}
}
