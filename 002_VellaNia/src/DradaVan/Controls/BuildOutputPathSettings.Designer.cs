namespace VellaNia.DradaVan.Controls
{
	partial class BuildOutputPathSettings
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BuildOutputPathSettings));
			this.label_filePath = new System.Windows.Forms.Label();
			this.button_outputFilePath = new System.Windows.Forms.Button();
			this.textBox_outputFilePath = new VellaNia.BrireRen.Controls.TableViewTextBox();
			this.SuspendLayout();
			// 
			// label_filePath
			// 
			resources.ApplyResources(this.label_filePath, "label_filePath");
			this.label_filePath.Name = "label_filePath";
			// 
			// button_outputFilePath
			// 
			resources.ApplyResources(this.button_outputFilePath, "button_outputFilePath");
			this.button_outputFilePath.Name = "button_outputFilePath";
			this.button_outputFilePath.UseVisualStyleBackColor = true;
			this.button_outputFilePath.Click += new System.EventHandler(this.button_outputFilePath_Click);
			// 
			// textBox_outputFilePath
			// 
			resources.ApplyResources(this.textBox_outputFilePath, "textBox_outputFilePath");
			this.textBox_outputFilePath.Name = "textBox_outputFilePath";
			this.textBox_outputFilePath.TabStop = false;
			this.textBox_outputFilePath.TextFilterType = null;
			this.textBox_outputFilePath.InputKeyValidate += new VellaNia.BrireRen.Controls.TableViewTextBox.InputKeyValidateDelegate(this.textBox_outputFilePath_InputKeyValidate);
			// 
			// BuildOutputPathSettings
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label_filePath);
			this.Controls.Add(this.textBox_outputFilePath);
			this.Controls.Add(this.button_outputFilePath);
			this.Name = "BuildOutputPathSettings";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label_filePath;
		private VellaNia.BrireRen.Controls.TableViewTextBox textBox_outputFilePath;
		private System.Windows.Forms.Button button_outputFilePath;
	}
}
