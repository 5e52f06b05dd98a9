/*
 * Shows a dialog for entering a key code as text. The text box is bound two-way to the KeyCode
 * property through a WinForms binding that writes to the property on every text change. Validation
 * accepts empty text or anything ulong.TryParse can read and rewrites the digits in normal form;
 * any other input keeps focus in the box and shows an error icon. OK closes the dialog with
 * DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace VellaNia.DradaVan.Forms
{
	/// <summary>
	/// キーコードフォーム
	/// </summary>
	public class FormKeyCode : System.Windows.Forms.Form, 
		System.ComponentModel.INotifyPropertyChanged
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label_keyCode;
		private VellaNia.DradaVan.Controls.KeyCodeTextBox textBox_keyCode;
		private System.Windows.Forms.Button button_ok;
		private System.Windows.Forms.ErrorProvider errorProvider1;

		private System.String keyCode = string.Empty;

		/// <summary>
		/// キーコード初期化
		/// </summary>
		public FormKeyCode()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			// プロパティ変更をデータセットに通知するための設定
			this.textBox_keyCode.DataBindings.Add("Text", this,
				"KeyCode", true,
				System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
		}

		// デザイナでプロパティが有効にならないように属性値を設定
		[System.ComponentModel.Browsable( false )]
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// プロパティが変更されたことを通知する
		/// </summary>
		/// <param name="propertyName"></param>
		protected void OnPropertyChanged( System.String propertyName )
		{
			// Raised so the Text binding added in the constructor sees changes to KeyCode; nothing
			// happens when no handler is subscribed.
			if( this.PropertyChanged != null ) {
				this.PropertyChanged( this, new System.ComponentModel.PropertyChangedEventArgs( propertyName ) );
			}
		}

		// デザイナでプロパティが有効になるように属性値を設定
		/// <summary>
		/// キーコードのプロパティ
		/// </summary>
		[System.ComponentModel.DefaultValue( 0 )]
		public string KeyCode
		{
			set
			{
				// Skipping equal values stops the binding from passing the same change back and
				// forth between the text box and this property.
				if( value != this.keyCode ) {
					this.keyCode = value;
					OnPropertyChanged( "KeyCode" );
				}
			}
			get
			{
				return this.keyCode;
			}
		}

		private void textBox_keyCode_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			System.Windows.Forms.Control c = (Control)sender;

			// Empty text skips parsing and clears the error, so an empty key code is allowed.
			ulong key = 0;
			if( Object.Equals( c.Text, string.Empty ) == false ) {

				// Parsing fails for non-digits, negative numbers and values too large for ulong;
				// setting Cancel keeps focus in the text box.
				if( ulong.TryParse( c.Text, out key ) == false ) {
					e.Cancel = true;
					this.errorProvider1.SetError( c, "キーの有効範囲は0-2147483646までです。0はキー無効" );
					return;
				}
				// Rewrites the text in normal form, so "007" becomes "7", and the binding carries
				// the new text back into KeyCode.
				c.Text = key.ToString();
			}
			// テキストボックスに入力されたテキストが正常であればエラーを解除する
			this.errorProvider1.Clear();
		}

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( this.components != null ) ) {
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label_keyCode = new System.Windows.Forms.Label();
			this.textBox_keyCode = new VellaNia.DradaVan.Controls.KeyCodeTextBox();
			this.button_ok = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider( this.components );
			( (System.ComponentModel.ISupportInitialize)( this.errorProvider1 ) ).BeginInit();
			this.SuspendLayout();
			//
			// label_keyCode
			//
			this.label_keyCode.AutoSize = true;
			this.label_keyCode.Location = new System.Drawing.Point( 13, 13 );
			this.label_keyCode.Name = "label_keyCode";
			this.label_keyCode.Size = new System.Drawing.Size( 54, 12 );
			this.label_keyCode.TabIndex = 0;
			this.label_keyCode.Text = "Key Code";
			//
			// textBox_keyCode
			//
			this.textBox_keyCode.Location = new System.Drawing.Point( 15, 29 );
			this.textBox_keyCode.Name = "textBox_keyCode";
			this.textBox_keyCode.Size = new System.Drawing.Size( 194, 19 );
			this.textBox_keyCode.TabIndex = 1;
			this.textBox_keyCode.Validating += new System.ComponentModel.CancelEventHandler( this.textBox_keyCode_Validating );
			//
			// button_ok
			//
			this.button_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_ok.Location = new System.Drawing.Point( 134, 54 );
			this.button_ok.Name = "button_ok";
			this.button_ok.Size = new System.Drawing.Size( 75, 23 );
			this.button_ok.TabIndex = 2;
			this.button_ok.Text = "&OK";
			this.button_ok.UseVisualStyleBackColor = true;
			//
			// errorProvider1
			//
			this.errorProvider1.ContainerControl = this;
			//
			// FormKeyCode
			//
			this.AcceptButton = this.button_ok;
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 218, 88 );
			this.Controls.Add( this.button_ok );
			this.Controls.Add( this.textBox_keyCode );
			this.Controls.Add( this.label_keyCode );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormKeyCode";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FormKeyCode";
			( (System.ComponentModel.ISupportInitialize)( this.errorProvider1 ) ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}
		#endregion
	}
}
