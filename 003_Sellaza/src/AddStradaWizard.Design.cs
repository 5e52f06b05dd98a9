/*
 * Builds the wizard's fixed frame, a bordered bottom panel holding Cancel, Back and Next wired to
 * their click handlers. The constructor then places the first step control above that panel and
 * focuses Next so the wizard responds to the keyboard.
 */
namespace Sellaza
{
	using System;
	
	public partial class AddStradaWizard
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button CancelButton;
		private System.Windows.Forms.Button PrevButton;
		private System.Windows.Forms.Button NextButton;

		public AddStradaWizard()
		{
			InitializeComponent();

			// 初期状態では場所を設定画面を表示しておく
			setting_place = new TargetSettingPlace();
			this.Controls.Add(setting_place);
			// ウィザード自体を有効とするためボタンにフォーカスする
			this.ActiveControl = NextButton;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddStradaWizard));
			this.panel1 = new System.Windows.Forms.Panel();
			this.CancelButton = new System.Windows.Forms.Button();
			this.PrevButton = new System.Windows.Forms.Button();
			this.NextButton = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.CancelButton);
			this.panel1.Controls.Add(this.PrevButton);
			this.panel1.Controls.Add(this.NextButton);
			this.panel1.Location = new System.Drawing.Point(-1, 201);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(346, 54);
			this.panel1.TabIndex = 0;
			// 
			// CancelButton
			// 
			this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton.Location = new System.Drawing.Point(57, 15);
			this.CancelButton.Name = "CancelButton";
			this.CancelButton.Size = new System.Drawing.Size(75, 23);
			this.CancelButton.TabIndex = 10;
			this.CancelButton.Text = "キャンセル";
			this.CancelButton.UseVisualStyleBackColor = true;
			// 
			// PrevButton
			// 
			this.PrevButton.Location = new System.Drawing.Point(157, 15);
			this.PrevButton.Name = "PrevButton";
			this.PrevButton.Size = new System.Drawing.Size(75, 23);
			this.PrevButton.TabIndex = 11;
			this.PrevButton.Text = "< 戻る(&B)";
			this.PrevButton.UseVisualStyleBackColor = true;
			this.PrevButton.Click += new System.EventHandler(this.PrevButton_Click);
			// 
			// NextButton
			// 
			this.NextButton.Location = new System.Drawing.Point(257, 15);
			this.NextButton.Name = "NextButton";
			this.NextButton.Size = new System.Drawing.Size(75, 23);
			this.NextButton.TabIndex = 12;
			this.NextButton.Text = "次へ(&N) >";
			this.NextButton.UseVisualStyleBackColor = true;
			this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
			// 
			// AddStradaWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(344, 254);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddStradaWizard";
			this.Text = "新しい対象の追加";
			this.Load += new System.EventHandler(this.AddStradaWizard_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
