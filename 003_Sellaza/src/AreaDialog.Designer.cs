namespace Sellaza
{
	public partial class AreaDialog {
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox NameTextBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button CancelButton;
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.Button ClearButton;

		public AreaDialog()
		{
			InitializeComponent();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AreaDialog));
			this.NameTextBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.CancelButton = new System.Windows.Forms.Button();
			this.OKButton = new System.Windows.Forms.Button();
			this.ClearButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// NameTextBox
			// 
			this.NameTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.NameTextBox.Location = new System.Drawing.Point(64, 15);
			this.NameTextBox.Margin = new System.Windows.Forms.Padding(4);
			this.NameTextBox.Name = "NameTextBox";
			this.NameTextBox.Size = new System.Drawing.Size(225, 22);
			this.NameTextBox.TabIndex = 0;
			this.NameTextBox.Text = "AREA";
			this.NameTextBox.Leave += new System.EventHandler(this.NameTextBox_Leave);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(16, 19);
			this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(37, 15);
			this.label3.TabIndex = 105;
			this.label3.Text = "名前";
			// 
			// CancelButton
			// 
			this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton.Location = new System.Drawing.Point(285, 50);
			this.CancelButton.Margin = new System.Windows.Forms.Padding(4);
			this.CancelButton.Name = "CancelButton";
			this.CancelButton.Size = new System.Drawing.Size(100, 29);
			this.CancelButton.TabIndex = 201;
			this.CancelButton.Text = "キャンセル";
			this.CancelButton.UseVisualStyleBackColor = true;
			this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// OKButton
			// 
			this.OKButton.Location = new System.Drawing.Point(152, 50);
			this.OKButton.Margin = new System.Windows.Forms.Padding(4);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(100, 29);
			this.OKButton.TabIndex = 200;
			this.OKButton.Text = "決定";
			this.OKButton.UseVisualStyleBackColor = true;
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// ClearButton
			// 
			this.ClearButton.Enabled = false;
			this.ClearButton.Location = new System.Drawing.Point(19, 50);
			this.ClearButton.Margin = new System.Windows.Forms.Padding(4);
			this.ClearButton.Name = "ClearButton";
			this.ClearButton.Size = new System.Drawing.Size(100, 29);
			this.ClearButton.TabIndex = 199;
			this.ClearButton.Text = "設定解除";
			this.ClearButton.UseVisualStyleBackColor = true;
			this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
			// 
			// AreaDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(401, 94);
			this.Controls.Add(this.ClearButton);
			this.Controls.Add(this.CancelButton);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.NameTextBox);
			this.Controls.Add(this.label3);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AreaDialog";
			this.Text = "エリア設定";
			this.Load += new System.EventHandler(this.AreaDialog_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
