/*
 * A message dialog showing a main caption, an optional system icon and a details text area that
 * can be shown or hidden. Caption and Details are bound to a label and a text box through
 * PropertyChanged. MessageBoxIcon is read when the picture box paints to pick a system icon. The
 * details button toggles the lower panel, resizing the form and switching its border style, and
 * remembers the panel's last visible height between toggles.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace VellaNia.DradaVan.Forms
{
	/// <summary>
	/// 詳細メッセージダイアログです。
	/// </summary>
	public partial class DetailMessageDialog : Form, INotifyPropertyChanged
	{
		/// <summary>
		/// 表示するアイコンの種類を格納するフィールドです。
		/// </summary>
		private MessageBoxIcon messageBoxIcon;

		/// <summary>
		/// 表示する主なメッセージを格納するフィールドです。
		/// </summary>
		private string caption = String.Empty;

		/// <summary>
		/// 表示する詳細メッセージを格納するフィールドです。
		/// </summary>
		private string details = String.Empty;

		/// <summary>
		/// 詳細メッセージ表示エリアのパネルの高さを格納するフィールドです。
		/// </summary>
		private int panelHeight;

		/// <summary>
		/// <see cref="VellaNia.DradaVan.Forms.DetailMessageDialog"/> クラスのインスタンスを初期化します。
		/// </summary>
		public DetailMessageDialog()
		{
			this.InitializeComponent();

			this.label_test.DataBindings.Add("Text", this, "Caption");
			this.textBox_details.DataBindings.Add("Text", this, "Details");
		}

		#region INotifyPropertyChanged メンバ

		/// <summary>
		/// プロパティの値が変更されたときに発生します。
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// <see cref="VellaNia.DradaVan.Forms.DetailMessageDialog.PropertyChanged"/> イベントを発生させます。
		/// </summary>
		/// <param name="propertyName">プロパティの名前。</param>
		protected void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		#region コンポーネント プロパティ (Components Properties)

		/// <summary>
		/// 表示するアイコンの種類を取得または設定します。
		/// </summary>
		[DefaultValue(typeof(MessageBoxIcon), "None")]
		public MessageBoxIcon MessageBoxIcon
		{
			get
			{
				return this.messageBoxIcon;
			}
			// Unlike Caption and Details, this setter raises no event and does not invalidate the
			// picture box, so the new icon appears only at the next paint; setting it before the
			// dialog is shown avoids a stale icon.
			set
			{
				this.messageBoxIcon = value;
			}
		}

		/// <summary>
		/// 表示する主なメッセージを取得または設定します。
		/// </summary>
		[DefaultValue("")]
		public string Caption
		{
			get
			{
				return this.caption;
			}
			set
			{
				if (!String.Equals(value, this.caption))
				{
					this.caption = value;
					this.OnPropertyChanged("Caption");
				}
			}
		}

		/// <summary>
		/// 表示する詳細メッセージを取得または設定します。
		/// </summary>
		[DefaultValue("")]
		public string Details
		{
			get
			{
				return this.details;
			}
			set
			{
				if (!String.Equals(value, this.details))
				{
					this.details = value;
					this.OnPropertyChanged("Details");
				}
			}
		}

		#endregion

		/// <summary>
		/// <see cref="System.Windows.Forms.PictureBox"/> コントロールの Paint イベントを処理します。
		/// </summary>
		/// <param name="sender">イベント ソース。</param>
		/// <param name="e">イベント データ。</param>
		private void pictureBox_icon_Paint(object sender, PaintEventArgs e)
		{
			if (this.MessageBoxIcon != MessageBoxIcon.None)
			{
				Icon icon = null;
				// Enum aliases share these cases: Information equals Asterisk, and Error and Stop
				// equal Hand. Any other value leaves icon null and nothing is drawn.
				switch (this.MessageBoxIcon)
				{
					case MessageBoxIcon.Asterisk:
						icon = SystemIcons.Asterisk;
						break;
					case MessageBoxIcon.Hand:
						icon = SystemIcons.Error;
						break;
					case MessageBoxIcon.Exclamation:
						icon = SystemIcons.Exclamation;
						break;
					case MessageBoxIcon.Question:
						icon = SystemIcons.Question;
						break;
				}

				if (icon != null)
					e.Graphics.DrawIcon(icon, 0, 0);
			}
		}

		/// <summary>
		/// <see cref="System.Windows.Forms.Button"/> コントロールの Click イベントを処理します。
		/// </summary>
		/// <param name="sender">イベント ソース。</param>
		/// <param name="e">イベント データ。</param>
		private void button_details_Click(object sender, EventArgs e)
		{
			// The height is captured only while the panel is shown, so a size the user dragged to
			// while the form was sizable is reused the next time the details open.
			if (this.panel2.Visible)
				this.panelHeight = this.panel2.Height;

			bool next = !this.panel2.Visible;
			// Example: with panel_top 120 high and panelHeight 200, expanding sets 120 + 200 + 36
			// = 356, and collapsing sets 120 + 36 = 156.
			this.Height = next ? (this.panel_top.Height + this.panelHeight + 36) : (this.panel_top.Height + 36);
			// The form can be resized only while the details are visible; the collapsed form keeps
			// a fixed border.
			this.FormBorderStyle = next ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog;
			// Visibility changes last because next and the saved height were both derived from the
			// state before the toggle.
			this.panel2.Visible = next;
		}
	}
}
