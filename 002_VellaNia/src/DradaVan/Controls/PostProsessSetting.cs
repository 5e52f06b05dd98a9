/*
 * A WinForms user control that edits the settings for a user-chosen external command run after
 * encoding: the executable path, an argument template, an output folder and a show-window flag.
 * Each setting is a property that raises PropertyChanged only when its value really changes. The
 * constructor binds four child controls two-way to those properties, so typing in a box and
 * assigning in code both update the other side. The shared button handler fills paths from file or
 * folder dialogs, storing them with forward slashes, or shows the assembled command line, which
 * requires Project to be set when ExecutePath is relative.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using VellaNia.BrireRen.Utilities;
using VellaNia.DradaVan.Objects;

namespace VellaNia.DradaVan.Controls {
	public class PostProsessSetting : UserControl, INotifyPropertyChanged {
		#region INotifyPropertyChanged メンバ

		[System.ComponentModel.Browsable(false)]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The bindings made in the constructor listen to this event to refresh their control, so
		/// every setter must call it with the exact property name.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName){
			if(PropertyChanged != null){
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

		#region フィールド

		private FensaRaProject project;

		/// <summary>
		/// No control is bound to this value; it is set only from code and is substituted for
		/// %AWBPATH%.
		/// </summary>
		private string outputAwbPath = string.Empty;		//エンコード出力したAWBパス
		private string optionOutputPath = string.Empty;		//ユーザ処理出力
		private string executePath = string.Empty;			//ユーザ処理パス（プロジェクトからの相対パス）
		/// <summary>
		/// Both placeholders are quoted, so a path containing spaces stays a single argument after
		/// substitution.
		/// </summary>
		private string option = "\"%AWBPATH%\" \"%OUTPUT%\"";	//オプション
		private bool showToolWindow = false;		//実行中ウィンドウを表示するか

		#endregion

		#region コントロール

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label_command;
		private System.Windows.Forms.CheckBox checkBox_showToolWindow;
		private System.Windows.Forms.Label label_executePath;
		private System.Windows.Forms.TextBox textBox_excuetePath;
		private System.Windows.Forms.Button button_executePath;
		private System.Windows.Forms.Label label_option;
		private System.Windows.Forms.TextBox textBox_option;
		private System.Windows.Forms.Button button_showCommand;
		private System.Windows.Forms.Label label_outputFilePath;
		private System.Windows.Forms.TextBox textBox_outputFilePath;
		private System.Windows.Forms.Button button_outputPathSelect;

		#endregion

		#region コンストラクタ

		public PostProsessSetting() {
			InitializeComponent();

			// OnPropertyChanged update mode pushes each keystroke into the property at once rather
			// than on validation, and the property name strings must match the property names
			// exactly.
			this.textBox_outputFilePath.DataBindings.Add("Text", this, "OptionOutputPath", true, DataSourceUpdateMode.OnPropertyChanged);
			this.textBox_excuetePath.DataBindings.Add("Text", this, "ExecutePath", true, DataSourceUpdateMode.OnPropertyChanged);
			this.checkBox_showToolWindow.DataBindings.Add("Checked", this, "ShowToolWindow", true, DataSourceUpdateMode.OnPropertyChanged);
			this.textBox_option.DataBindings.Add("Text", this, "Option", true, DataSourceUpdateMode.OnPropertyChanged);
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// プロジェクト
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		public FensaRaProject Project {
			get { return project; }
			set { project = value; }
		}


		/// <summary>
		/// エンコード出力したAWBパス
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Category("データ")]
		public string OutputAwbPath {
			get { return outputAwbPath; }
			set {
				// Skipping equal values keeps the binding and the event from re-triggering each
				// other.
				if (!string.Equals(value, outputAwbPath)) {
					this.outputAwbPath = value;
					this.OnPropertyChanged("OutputAwbPath");
				}
			}
		}

		/// <summary>
		/// ユーザ処理出力
		/// </summary>
		[System.ComponentModel.Category("データ")]
		[System.ComponentModel.DefaultValue("")]
		public string OptionOutputPath {
			get { return optionOutputPath; }
			set {
				if (!string.Equals(value, optionOutputPath)) {
					this.optionOutputPath = value;
					this.OnPropertyChanged("OptionOutputPath");
				}
			}
		}

		/// <summary>
		/// ユーザ処理パス（プロジェクトからの相対パス）
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Category("データ")]
		public string ExecutePath {
			get { return executePath; }
			set {
				if (!string.Equals(value, executePath)) {
					this.executePath = value;
					this.OnPropertyChanged("ExecutePath");
				}
			}
		}

		/// <summary>
		/// 実行中に実行中ウィンドウを表示するか
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool ShowToolWindow {
			get { return this.showToolWindow; }
			set {
				if (value != this.showToolWindow) {
					this.showToolWindow = value;
					this.OnPropertyChanged("ShowToolWindow");
				}
			}
		}

		/// <summary>
		/// オプションパラメータ
		/// </summary>
		[System.ComponentModel.Category("データ")]
		[System.ComponentModel.DefaultValue("\"%AWBPATH%\" \"%OUTPUT%\"")]
		public string Option {
			get { return option; }
			set {
				if (!string.Equals(value, option)) {
					this.option = value;
					this.OnPropertyChanged("Option");
				}
			}
		}

		#endregion



		#region メソッド

		/// <summary>
		/// /フォルダ区切り文字をシステムの区切り文字に直したオプション文字列を返す。
		/// </summary>
		public string GetOptionString() {
			// Example on Windows: template "\"%AWBPATH%\" \"%OUTPUT%\"", OutputAwbPath "out/a.awb"
			// and OptionOutputPath "res/x" give "\"out\\a.awb\" \"res\\x\"". The replacement is
			// case-sensitive and covers every occurrence.
			string str = this.option.Replace("%AWBPATH%", this.OutputAwbPath.Replace('/', Path.DirectorySeparatorChar));
			str = str.Replace("%OUTPUT%", OptionOutputPath.Replace('/', Path.DirectorySeparatorChar));
			return str;
		}

		/// <summary>
		/// ボタンクリック時の処理
		/// </summary>
		private void button_Click(object sender, EventArgs e) {
			// The three buttons share this handler and are told apart by comparing the sender
			// reference.
			if (sender == button_outputPathSelect) {
				//出力先フォルダの選択
				System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
				dialog.ShowNewFolderButton = true;
				dialog.SelectedPath = OptionOutputPath.Replace('/', Path.DirectorySeparatorChar);
				dialog.Description = "Select the output File folder";

				if (dialog.ShowDialog(this) == DialogResult.OK) {
					// The chosen path is stored with forward slashes, and GetOptionString and the
					// dialogs convert it back to the system separator.
					this.OptionOutputPath = dialog.SelectedPath.Replace("\\", "/");
				}
			} else if (sender == button_executePath) {
				//実行ファイルの選択
				System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
				dialog.FileName = this.ExecutePath.Replace('/', Path.DirectorySeparatorChar);
				dialog.Title = "Select the Execute File";

				if (dialog.ShowDialog(this) == DialogResult.OK) {
					this.ExecutePath = dialog.FileName.Replace("\\", "/");
				}
			} else if (sender == button_showCommand) {
				//コマンドラインの表示
				string exePath = this.executePath;
				// A relative path is resolved against the folder of the project file, while an
				// empty or rooted path is shown unchanged.
				if (!string.IsNullOrEmpty(exePath) && !Path.IsPathRooted(exePath)) {
					string projectDir = Path.GetDirectoryName(this.Project.ProjectFilePath);
					exePath = FileUtility.GetAbsolutePath(projectDir, exePath);
				}

				// Unlike the template's arguments, the executable path is not quoted here.
				string str = string.Format("{0} {1}", exePath, this.GetOptionString());
				MessageBox.Show(str);
			}
		}

		#endregion

		#region デザイナ

		/// <summary>
		/// 使用中のリソースを解放する
		/// </summary>
		protected override void Dispose(bool disposing) {
			// InitializeComponent never assigns components, so it stays null and only the base
			// disposal runs.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// コントロールの初期化
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PostProsessSetting));
			this.label_command = new System.Windows.Forms.Label();
			this.checkBox_showToolWindow = new System.Windows.Forms.CheckBox();
			this.label_executePath = new System.Windows.Forms.Label();
			this.textBox_excuetePath = new System.Windows.Forms.TextBox();
			this.button_executePath = new System.Windows.Forms.Button();
			this.label_option = new System.Windows.Forms.Label();
			this.textBox_option = new System.Windows.Forms.TextBox();
			this.button_showCommand = new System.Windows.Forms.Button();
			this.label_outputFilePath = new System.Windows.Forms.Label();
			this.textBox_outputFilePath = new System.Windows.Forms.TextBox();
			this.button_outputPathSelect = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label_command
			// 
			this.label_command.AccessibleDescription = null;
			this.label_command.AccessibleName = null;
			resources.ApplyResources(this.label_command, "label_command");
			this.label_command.Font = null;
			this.label_command.Name = "label_command";
			// 
			// checkBox_showToolWindow
			// 
			this.checkBox_showToolWindow.AccessibleDescription = null;
			this.checkBox_showToolWindow.AccessibleName = null;
			resources.ApplyResources(this.checkBox_showToolWindow, "checkBox_showToolWindow");
			this.checkBox_showToolWindow.BackgroundImage = null;
			this.checkBox_showToolWindow.Font = null;
			this.checkBox_showToolWindow.Name = "checkBox_showToolWindow";
			this.checkBox_showToolWindow.UseVisualStyleBackColor = true;
			// 
			// label_executePath
			// 
			this.label_executePath.AccessibleDescription = null;
			this.label_executePath.AccessibleName = null;
			resources.ApplyResources(this.label_executePath, "label_executePath");
			this.label_executePath.Font = null;
			this.label_executePath.Name = "label_executePath";
			// 
			// textBox_excuetePath
			// 
			this.textBox_excuetePath.AccessibleDescription = null;
			this.textBox_excuetePath.AccessibleName = null;
			resources.ApplyResources(this.textBox_excuetePath, "textBox_excuetePath");
			this.textBox_excuetePath.BackgroundImage = null;
			this.textBox_excuetePath.Font = null;
			this.textBox_excuetePath.Name = "textBox_excuetePath";
			// 
			// button_executePath
			// 
			this.button_executePath.AccessibleDescription = null;
			this.button_executePath.AccessibleName = null;
			resources.ApplyResources(this.button_executePath, "button_executePath");
			this.button_executePath.BackgroundImage = null;
			this.button_executePath.Font = null;
			this.button_executePath.Name = "button_executePath";
			this.button_executePath.UseVisualStyleBackColor = true;
			this.button_executePath.Click += new System.EventHandler(this.button_Click);
			// 
			// label_option
			// 
			this.label_option.AccessibleDescription = null;
			this.label_option.AccessibleName = null;
			resources.ApplyResources(this.label_option, "label_option");
			this.label_option.Font = null;
			this.label_option.Name = "label_option";
			// 
			// textBox_option
			// 
			this.textBox_option.AccessibleDescription = null;
			this.textBox_option.AccessibleName = null;
			resources.ApplyResources(this.textBox_option, "textBox_option");
			this.textBox_option.BackgroundImage = null;
			this.textBox_option.Font = null;
			this.textBox_option.Name = "textBox_option";
			// 
			// button_showCommand
			// 
			this.button_showCommand.AccessibleDescription = null;
			this.button_showCommand.AccessibleName = null;
			resources.ApplyResources(this.button_showCommand, "button_showCommand");
			this.button_showCommand.BackgroundImage = null;
			this.button_showCommand.Font = null;
			this.button_showCommand.Name = "button_showCommand";
			this.button_showCommand.UseVisualStyleBackColor = true;
			this.button_showCommand.Click += new System.EventHandler(this.button_Click);
			// 
			// label_outputFilePath
			// 
			this.label_outputFilePath.AccessibleDescription = null;
			this.label_outputFilePath.AccessibleName = null;
			resources.ApplyResources(this.label_outputFilePath, "label_outputFilePath");
			this.label_outputFilePath.Font = null;
			this.label_outputFilePath.Name = "label_outputFilePath";
			// 
			// textBox_outputFilePath
			// 
			this.textBox_outputFilePath.AccessibleDescription = null;
			this.textBox_outputFilePath.AccessibleName = null;
			resources.ApplyResources(this.textBox_outputFilePath, "textBox_outputFilePath");
			this.textBox_outputFilePath.BackgroundImage = null;
			this.textBox_outputFilePath.Font = null;
			this.textBox_outputFilePath.Name = "textBox_outputFilePath";
			// 
			// button_outputPathSelect
			// 
			this.button_outputPathSelect.AccessibleDescription = null;
			this.button_outputPathSelect.AccessibleName = null;
			resources.ApplyResources(this.button_outputPathSelect, "button_outputPathSelect");
			this.button_outputPathSelect.BackgroundImage = null;
			this.button_outputPathSelect.Font = null;
			this.button_outputPathSelect.Name = "button_outputPathSelect";
			this.button_outputPathSelect.UseVisualStyleBackColor = true;
			this.button_outputPathSelect.Click += new System.EventHandler(this.button_Click);
			// 
			// PostProsessSetting
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.button_showCommand);
			this.Controls.Add(this.textBox_option);
			this.Controls.Add(this.label_option);
			this.Controls.Add(this.label_executePath);
			this.Controls.Add(this.checkBox_showToolWindow);
			this.Controls.Add(this.label_command);
			this.Controls.Add(this.button_executePath);
			this.Controls.Add(this.button_outputPathSelect);
			this.Controls.Add(this.textBox_excuetePath);
			this.Controls.Add(this.textBox_outputFilePath);
			this.Controls.Add(this.label_outputFilePath);
			this.Font = null;
			this.Name = "PostProsessSetting";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
