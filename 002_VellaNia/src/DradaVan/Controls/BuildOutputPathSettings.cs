/*
 * Holds an output file path that the user can edit by typing into a text box or by choosing a file
 * in a save dialog. The text box is bound two-way to OutputFilePath, whose setter raises
 * OutputFilePathChanged only when the string differs. Key presses are rejected when the character
 * is one returned by Path.GetInvalidPathChars.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace VellaNia.DradaVan.Controls
{
    using BrireRen.Controls;
    using Properties;

	[ToolboxItem(false)]
	public partial class BuildOutputPathSettings : UserControl
	{
		[Category("プロパティ変更")]
        [Description("出力ファイルパスが変更されたとき発生します。")]
		public event EventHandler OutputFilePathChanged;

		/// <summary>
		/// Filled by the constructor and read only by the key validator.
		/// </summary>
		private readonly char[] InvalidPathChars;
		private string outputFilePath = string.Empty;

		[Description("出力ファイルパスを取得または設定します。"), Category("動作")]
		public string OutputFilePath
		{
			get
			{
				return this.outputFilePath;
			}
			set
			{
				if (value != this.outputFilePath)
				{
					this.outputFilePath = value;
					if (this.OutputFilePathChanged != null)
					{
						this.OutputFilePathChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		private void button_outputFilePath_Click(object sender, EventArgs e)
		{
			SaveFileDialog openFileDlg = new SaveFileDialog();
			openFileDlg.FileName = this.OutputFilePath;
			openFileDlg.Filter = Resources.AwbFileFilter;
			openFileDlg.FilterIndex = 0;
			// Only OK updates the path; cancelling leaves it as it was.
			if(openFileDlg.ShowDialog() == DialogResult.OK)
			{
				this.OutputFilePath = openFileDlg.FileName;
			}
		}

		private bool textBox_outputFilePath_InputKeyValidate(char keyChar)
		{
			if (keyChar == '\x0008')
			{
				// バックスペースは許可
				return true;
			}

			foreach (char invalidChar in InvalidPathChars)
			{
				if (invalidChar == keyChar)
				{
					return false; 
				}
			}
			return true;
		}

		public BuildOutputPathSettings()
		{
			this.InitializeComponent();
			this.textBox_outputFilePath.DataBindings.Add("Text", this, "OutputFilePath", true, DataSourceUpdateMode.OnPropertyChanged);

			// Set after the binding is added; the validator runs only on key presses, which cannot
			// occur before the constructor returns.
			InvalidPathChars = Path.GetInvalidPathChars();
		}
	}
}
