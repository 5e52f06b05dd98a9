using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Sellaza
{
    public partial class CommentDialog : Form
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region
        private Button ClearButton;
        private Button CancelButton;
        private Button OKButton;
        private TextBox CommentTextBox;

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CommentDialog));

            ClearButton = new Button();
            CancelButton = new Button();
            OKButton = new Button();
            CommentTextBox = new TextBox();

            SuspendLayout();

            ClearButton.Enabled = false;
            ClearButton.Location = new Point(16, 221);
            ClearButton.Margin = new Padding(4);
            ClearButton.Name = "ClearButton";
            ClearButton.Size = new Size(100, 29);
            ClearButton.TabIndex = 199;
            ClearButton.Text = "設定解除";
            ClearButton.UseVisualStyleBackColor = true;
            ClearButton.Click += ClearButton_Click;

            CancelButton.DialogResult = DialogResult.Cancel;
            CancelButton.Location = new Point(283, 221);
            CancelButton.Margin = new Padding(4);
            CancelButton.Name = "CancelButton";
            CancelButton.Size = new Size(100, 29);
            CancelButton.TabIndex = 201;
            CancelButton.Text = "キャンセル";
            CancelButton.UseVisualStyleBackColor = true;
            CancelButton.Click += CancelButton_Click;

            OKButton.Location = new Point(149, 221);
            OKButton.Margin = new Padding(4);
            OKButton.Name = "OKButton";
            OKButton.Size = new Size(100, 29);
            OKButton.TabIndex = 200;
            OKButton.Text = "決定";
            OKButton.UseVisualStyleBackColor = true;
            OKButton.Click += OKButton_Click;

            CommentTextBox.Location = new Point(16, 15);
            CommentTextBox.Margin = new Padding(4);
            CommentTextBox.Multiline = true;
            CommentTextBox.Name = "CommentTextBox";
            CommentTextBox.Size = new Size(364, 193);
            CommentTextBox.TabIndex = 0;

            AutoScaleDimensions = new SizeF(8F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(397, 265);
            Controls.Add(CommentTextBox);
            Controls.Add(ClearButton);
            Controls.Add(CancelButton);
            Controls.Add(OKButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CommentDialog";
            Text = "コメント";
            Load += CommentDialog_Load;
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
