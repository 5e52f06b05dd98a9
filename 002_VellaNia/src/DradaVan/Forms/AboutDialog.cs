using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;

namespace VellaNia.DradaVan.Forms
{
	/// <summary>
	/// バージョン情報ダイアログです。
	/// </summary>
	public partial class AboutDialog : Form, INotifyPropertyChanged
	{
		/// <summary>
		/// アプリケーション名を格納するフィールドです。
		/// </summary>
		private string appName = String.Empty;

		/// <summary>
		/// 著作情報を格納するフィールドです。
		/// </summary>
		private string copyright = String.Empty;

		/// <summary>
		/// <see cref="VellaNia.DradaVan.Forms.AboutDialog"/> クラスのインスタンスを初期化します。
		/// </summary>
		public AboutDialog()
		{
			InitializeComponent();

			this.label_appName.DataBindings.Add("Text", this, "AppName", false, DataSourceUpdateMode.OnPropertyChanged);
			this.label_copyright.DataBindings.Add("Text", this, "Copyright", false, DataSourceUpdateMode.OnPropertyChanged);
		}

		#region INotifyPropertyChanged メンバ

		/// <summary>
		/// プロパティの値が変更されたときに発生します。
		/// </summary>
		[Browsable(false)]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// <see cref="VellaNia.DradaVan.Forms.AboutDialog.PropertyChanged"/> イベントを発生させます。
		/// </summary>
		/// <param name="propertyName">プロパティの名前。</param>
		protected void OnPropertyChanged(string propertyName)
		{
			// Handlers are invoked only when at least one is attached.
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		#region コンポーネント プロパティ (Components Properties)

		/// <summary>
		/// アプリケーション名を取得または設定します。
		/// </summary>
		[DefaultValue("")]
		[Description("アプリケーション名を取得または設定します。")]
		[Category("表示")]
		public string AppName
		{
			get
			{
				return this.appName;
			}
			set
			{
				// The static String.Equals accepts null on either side, and an unchanged value
				// raises no event, so bound labels are not refreshed needlessly.
				if (!String.Equals(value, this.appName))
				{
					this.appName = value;
					this.OnPropertyChanged("AppName");
				}
			}
		}

		/// <summary>
		/// 著作情報を取得または設定します。
		/// </summary>
		[DefaultValue("")]
		[Category("表示")]
		[Description("著作情報を取得または設定します。")]
		public string Copyright
		{
			get
			{
				return this.copyright;
			}
			set
			{
				if (!String.Equals(value, this.copyright))
				{
					this.copyright = value;
					this.OnPropertyChanged("Copyright");
				}
			}
		}

		#endregion

		private void linkLabel_companyUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Control control = (Control)sender;
			// The label's displayed text, applied from resources, is the target handed to the
			// shell, so that text must be something Process.Start can open.
			Process.Start(control.Text);
		}
	}
}
