namespace VellaNia.DradaVan.Forms
{
	partial class AboutDialog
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDialog));
			this.label_appName = new System.Windows.Forms.Label();
			this.label_copyright = new System.Windows.Forms.Label();
			this.button_ok = new System.Windows.Forms.Button();
			this.linkLabel_companyUrl = new System.Windows.Forms.LinkLabel();
			this.pictureBox_criLogo = new System.Windows.Forms.PictureBox();
			this.pictureBox_appIcon = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_criLogo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_appIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// label_appName
			// 
			resources.ApplyResources(this.label_appName, "label_appName");
			this.label_appName.Name = "label_appName";
			// 
			// label_copyright
			// 
			resources.ApplyResources(this.label_copyright, "label_copyright");
			this.label_copyright.Name = "label_copyright";
			// 
			// button_ok
			// 
			resources.ApplyResources(this.button_ok, "button_ok");
			this.button_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_ok.Name = "button_ok";
			this.button_ok.UseVisualStyleBackColor = true;
			// 
			// linkLabel_companyUrl
			// 
			resources.ApplyResources(this.linkLabel_companyUrl, "linkLabel_companyUrl");
			this.linkLabel_companyUrl.Name = "linkLabel_companyUrl";
			this.linkLabel_companyUrl.TabStop = true;
			this.linkLabel_companyUrl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_companyUrl_LinkClicked);
			// 
			// pictureBox_criLogo
			// 
			resources.ApplyResources(this.pictureBox_criLogo, "pictureBox_criLogo");
			this.pictureBox_criLogo.Name = "pictureBox_criLogo";
			this.pictureBox_criLogo.TabStop = false;
			// 
			// pictureBox_appIcon
			// 
			resources.ApplyResources(this.pictureBox_appIcon, "pictureBox_appIcon");
			this.pictureBox_appIcon.Name = "pictureBox_appIcon";
			this.pictureBox_appIcon.TabStop = false;
			// 
			// AboutDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pictureBox_appIcon);
			this.Controls.Add(this.pictureBox_criLogo);
			this.Controls.Add(this.linkLabel_companyUrl);
			this.Controls.Add(this.button_ok);
			this.Controls.Add(this.label_copyright);
			this.Controls.Add(this.label_appName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_criLogo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_appIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label_appName;
		private System.Windows.Forms.Label label_copyright;
		private System.Windows.Forms.Button button_ok;
		private System.Windows.Forms.LinkLabel linkLabel_companyUrl;
		private System.Windows.Forms.PictureBox pictureBox_criLogo;
		private System.Windows.Forms.PictureBox pictureBox_appIcon;
	}
}
