namespace VellaNia.DradaVan.Controls
{
	partial class BuildSettings
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナで生成されたコード

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BuildSettings));
			this.label_charactorCodeType = new System.Windows.Forms.Label();
			this.comboBox_charactorCodeType = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBox_settingPostProcess = new System.Windows.Forms.CheckBox();
			this.checkBox_createHeaderFile = new System.Windows.Forms.CheckBox();
			this.panel_logFilePathType = new System.Windows.Forms.Panel();
			this.radioButton_absolutePath = new System.Windows.Forms.RadioButton();
			this.radioButton_relativePath = new System.Windows.Forms.RadioButton();
			this.checkBox_logFile = new System.Windows.Forms.CheckBox();
			this.comboBox_downmixMode = new System.Windows.Forms.ComboBox();
			this.label_resamplingQuality = new System.Windows.Forms.Label();
			this.label_downmixMode = new System.Windows.Forms.Label();
			this.comboBox_resamplingQuality = new System.Windows.Forms.ComboBox();
			this.label_keyCode = new System.Windows.Forms.Label();
			this.comboBox_target = new System.Windows.Forms.ComboBox();
			this.textBox_keyCode = new KeyCodeTextBox();
			this.textBox_headerFilePath = new System.Windows.Forms.TextBox();
			this.checkBox_useIDtoContentsName = new System.Windows.Forms.CheckBox();
			this.checkBox_outputAcbFile = new System.Windows.Forms.CheckBox();
			this.textBox_acbFile = new System.Windows.Forms.TextBox();
			this.textBox_logFile = new System.Windows.Forms.TextBox();
			this.checkBox_contentsNameChangedtoID = new System.Windows.Forms.CheckBox();
			this.panel_logFilePathType.SuspendLayout();
			this.SuspendLayout();
			// 
			// label_charactorCodeType
			// 
			resources.ApplyResources(this.label_charactorCodeType, "label_charactorCodeType");
			this.label_charactorCodeType.Name = "label_charactorCodeType";
			// 
			// comboBox_charactorCodeType
			// 
			resources.ApplyResources(this.comboBox_charactorCodeType, "comboBox_charactorCodeType");
			this.comboBox_charactorCodeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_charactorCodeType.FormattingEnabled = true;
			this.comboBox_charactorCodeType.Name = "comboBox_charactorCodeType";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// checkBox_settingPostProcess
			// 
			resources.ApplyResources(this.checkBox_settingPostProcess, "checkBox_settingPostProcess");
			this.checkBox_settingPostProcess.Name = "checkBox_settingPostProcess";
			this.checkBox_settingPostProcess.UseVisualStyleBackColor = true;
			// 
			// checkBox_createHeaderFile
			// 
			resources.ApplyResources(this.checkBox_createHeaderFile, "checkBox_createHeaderFile");
			this.checkBox_createHeaderFile.Checked = true;
			this.checkBox_createHeaderFile.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_createHeaderFile.Name = "checkBox_createHeaderFile";
			this.checkBox_createHeaderFile.UseVisualStyleBackColor = true;
			// 
			// panel_logFilePathType
			// 
			resources.ApplyResources(this.panel_logFilePathType, "panel_logFilePathType");
			this.panel_logFilePathType.Controls.Add(this.radioButton_absolutePath);
			this.panel_logFilePathType.Controls.Add(this.radioButton_relativePath);
			this.panel_logFilePathType.Name = "panel_logFilePathType";
			// 
			// radioButton_absolutePath
			// 
			resources.ApplyResources(this.radioButton_absolutePath, "radioButton_absolutePath");
			this.radioButton_absolutePath.Checked = true;
			this.radioButton_absolutePath.Name = "radioButton_absolutePath";
			this.radioButton_absolutePath.TabStop = true;
			this.radioButton_absolutePath.UseVisualStyleBackColor = true;
			// 
			// radioButton_relativePath
			// 
			resources.ApplyResources(this.radioButton_relativePath, "radioButton_relativePath");
			this.radioButton_relativePath.Name = "radioButton_relativePath";
			this.radioButton_relativePath.UseVisualStyleBackColor = true;
			// 
			// checkBox_logFile
			// 
			resources.ApplyResources(this.checkBox_logFile, "checkBox_logFile");
			this.checkBox_logFile.Checked = true;
			this.checkBox_logFile.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_logFile.Name = "checkBox_logFile";
			this.checkBox_logFile.UseVisualStyleBackColor = true;
			// 
			// comboBox_downmixMode
			// 
			resources.ApplyResources(this.comboBox_downmixMode, "comboBox_downmixMode");
			this.comboBox_downmixMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_downmixMode.FormattingEnabled = true;
			this.comboBox_downmixMode.Name = "comboBox_downmixMode";
			// 
			// label_resamplingQuality
			// 
			resources.ApplyResources(this.label_resamplingQuality, "label_resamplingQuality");
			this.label_resamplingQuality.Name = "label_resamplingQuality";
			// 
			// label_downmixMode
			// 
			resources.ApplyResources(this.label_downmixMode, "label_downmixMode");
			this.label_downmixMode.Name = "label_downmixMode";
			// 
			// comboBox_resamplingQuality
			// 
			resources.ApplyResources(this.comboBox_resamplingQuality, "comboBox_resamplingQuality");
			this.comboBox_resamplingQuality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_resamplingQuality.FormattingEnabled = true;
			this.comboBox_resamplingQuality.Name = "comboBox_resamplingQuality";
			// 
			// label_keyCode
			// 
			resources.ApplyResources(this.label_keyCode, "label_keyCode");
			this.label_keyCode.Name = "label_keyCode";
			// 
			// comboBox_target
			// 
			resources.ApplyResources(this.comboBox_target, "comboBox_target");
			this.comboBox_target.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_target.FormattingEnabled = true;
			this.comboBox_target.Name = "comboBox_target";
			// 
			// textBox_keyCode
			// 
			resources.ApplyResources(this.textBox_keyCode, "textBox_keyCode");
			this.textBox_keyCode.Name = "textBox_keyCode";
			// 
			// textBox_headerFilePath
			// 
			resources.ApplyResources(this.textBox_headerFilePath, "textBox_headerFilePath");
			this.textBox_headerFilePath.Name = "textBox_headerFilePath";
			this.textBox_headerFilePath.ReadOnly = true;
			// 
			// checkBox_useIDtoContentsName
			// 
			resources.ApplyResources(this.checkBox_useIDtoContentsName, "checkBox_useIDtoContentsName");
			this.checkBox_useIDtoContentsName.Name = "checkBox_useIDtoContentsName";
			this.checkBox_useIDtoContentsName.UseVisualStyleBackColor = true;
			// 
			// checkBox_outputAcbFile
			// 
			resources.ApplyResources(this.checkBox_outputAcbFile, "checkBox_outputAcbFile");
			this.checkBox_outputAcbFile.Name = "checkBox_outputAcbFile";
			this.checkBox_outputAcbFile.UseVisualStyleBackColor = true;
			// 
			// textBox_acbFile
			// 
			resources.ApplyResources(this.textBox_acbFile, "textBox_acbFile");
			this.textBox_acbFile.Name = "textBox_acbFile";
			this.textBox_acbFile.ReadOnly = true;
			// 
			// textBox_logFile
			// 
			resources.ApplyResources(this.textBox_logFile, "textBox_logFile");
			this.textBox_logFile.Name = "textBox_logFile";
			this.textBox_logFile.ReadOnly = true;
			// 
			// checkBox_contentsNameChangedtoID
			// 
			resources.ApplyResources(this.checkBox_contentsNameChangedtoID, "checkBox_contentsNameChangedtoID");
			this.checkBox_contentsNameChangedtoID.Checked = true;
			this.checkBox_contentsNameChangedtoID.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_contentsNameChangedtoID.Name = "checkBox_contentsNameChangedtoID";
			this.checkBox_contentsNameChangedtoID.UseVisualStyleBackColor = true;
			// 
			// BuildSettings
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label_charactorCodeType);
			this.Controls.Add(this.comboBox_charactorCodeType);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.checkBox_settingPostProcess);
			this.Controls.Add(this.checkBox_createHeaderFile);
			this.Controls.Add(this.panel_logFilePathType);
			this.Controls.Add(this.checkBox_logFile);
			this.Controls.Add(this.comboBox_downmixMode);
			this.Controls.Add(this.label_resamplingQuality);
			this.Controls.Add(this.label_downmixMode);
			this.Controls.Add(this.comboBox_resamplingQuality);
			this.Controls.Add(this.label_keyCode);
			this.Controls.Add(this.comboBox_target);
			this.Controls.Add(this.textBox_keyCode);
			this.Controls.Add(this.textBox_headerFilePath);
			this.Controls.Add(this.checkBox_useIDtoContentsName);
			this.Controls.Add(this.checkBox_outputAcbFile);
			this.Controls.Add(this.textBox_acbFile);
			this.Controls.Add(this.textBox_logFile);
			this.Controls.Add(this.checkBox_contentsNameChangedtoID);
			this.Name = "BuildSettings";
			this.panel_logFilePathType.ResumeLayout(false);
			this.panel_logFilePathType.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label_charactorCodeType;
		private System.Windows.Forms.ComboBox comboBox_charactorCodeType;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBox_settingPostProcess;
		private System.Windows.Forms.CheckBox checkBox_createHeaderFile;
		private System.Windows.Forms.Panel panel_logFilePathType;
		private System.Windows.Forms.RadioButton radioButton_absolutePath;
		private System.Windows.Forms.RadioButton radioButton_relativePath;
		private System.Windows.Forms.CheckBox checkBox_logFile;
		private System.Windows.Forms.ComboBox comboBox_downmixMode;
		private System.Windows.Forms.Label label_resamplingQuality;
		private System.Windows.Forms.Label label_downmixMode;
		private System.Windows.Forms.ComboBox comboBox_resamplingQuality;
		private System.Windows.Forms.Label label_keyCode;
		private System.Windows.Forms.ComboBox comboBox_target;
		private KeyCodeTextBox textBox_keyCode;
		private System.Windows.Forms.TextBox textBox_headerFilePath;
		private System.Windows.Forms.CheckBox checkBox_useIDtoContentsName;
		private System.Windows.Forms.CheckBox checkBox_outputAcbFile;
		private System.Windows.Forms.TextBox textBox_acbFile;
		private System.Windows.Forms.TextBox textBox_logFile;
		private System.Windows.Forms.CheckBox checkBox_contentsNameChangedtoID;
	}
}
