#pragma warning disable 1591

namespace Sellaza
{
    partial class TargetSettingResolution
    {
        /// <summary> 
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容をコード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.FullScreenRadioButton = new System.Windows.Forms.RadioButton();
            this.SettingRadioButton = new System.Windows.Forms.RadioButton();
            this.SlideRadioButton = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.PageWidth = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.PageHeight = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.FullScreenRadioButton);
            this.panel1.Controls.Add(this.SettingRadioButton);
            this.panel1.Controls.Add(this.SlideRadioButton);
            this.panel1.Location = new System.Drawing.Point(51, 60);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(339, 98);
            this.panel1.TabIndex = 3;
            // 
            // FullScreenRadioButton
            // 
            this.FullScreenRadioButton.AutoSize = true;
            this.FullScreenRadioButton.Location = new System.Drawing.Point(236, 75);
            this.FullScreenRadioButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.FullScreenRadioButton.Name = "FullScreenRadioButton";
            this.FullScreenRadioButton.Size = new System.Drawing.Size(103, 19);
            this.FullScreenRadioButton.TabIndex = 2;
            this.FullScreenRadioButton.Text = "フルスクリーン";
            this.FullScreenRadioButton.UseVisualStyleBackColor = true;
            this.FullScreenRadioButton.Visible = false;
            // 
            // SettingRadioButton
            // 
            this.SettingRadioButton.AutoSize = true;
            this.SettingRadioButton.Location = new System.Drawing.Point(4, 74);
            this.SettingRadioButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.SettingRadioButton.Name = "SettingRadioButton";
            this.SettingRadioButton.Size = new System.Drawing.Size(115, 19);
            this.SettingRadioButton.TabIndex = 1;
            this.SettingRadioButton.Text = "解像度の設定";
            this.SettingRadioButton.UseVisualStyleBackColor = true;
            // 
            // SlideRadioButton
            // 
            this.SlideRadioButton.AutoSize = true;
            this.SlideRadioButton.Checked = true;
            this.SlideRadioButton.Location = new System.Drawing.Point(4, 25);
            this.SlideRadioButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.SlideRadioButton.Name = "SlideRadioButton";
            this.SlideRadioButton.Size = new System.Drawing.Size(236, 19);
            this.SlideRadioButton.TabIndex = 0;
            this.SlideRadioButton.TabStop = true;
            this.SlideRadioButton.Text = "表示するスライドのサイズに合わせる";
            this.SlideRadioButton.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(33, 31);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(168, 15);
            this.label1.TabIndex = 2;
            this.label1.Text = "解像度を設定してください。";
            // 
            // PageWidth
            // 
            this.PageWidth.ImeMode = System.Windows.Forms.ImeMode.Alpha;
            this.PageWidth.Location = new System.Drawing.Point(129, 165);
            this.PageWidth.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.PageWidth.Name = "PageWidth";
            this.PageWidth.Size = new System.Drawing.Size(63, 22);
            this.PageWidth.TabIndex = 3;
            this.PageWidth.Text = "1920";
            this.PageWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(91, 169);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(22, 15);
            this.label2.TabIndex = 6;
            this.label2.Text = "幅";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(201, 169);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(121, 15);
            this.label3.TabIndex = 8;
            this.label3.Text = "pixel (180～3740)";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(201, 199);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(121, 15);
            this.label4.TabIndex = 11;
            this.label4.Text = "pixel (180～3740)";
            // 
            // PageHeight
            // 
            this.PageHeight.ImeMode = System.Windows.Forms.ImeMode.Alpha;
            this.PageHeight.Location = new System.Drawing.Point(128, 195);
            this.PageHeight.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.PageHeight.Name = "PageHeight";
            this.PageHeight.Size = new System.Drawing.Size(64, 22);
            this.PageHeight.TabIndex = 4;
            this.PageHeight.Text = "1080";
            this.PageHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(91, 199);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(32, 15);
            this.label5.TabIndex = 9;
            this.label5.Text = "高さ";
            // 
            // TargetSettingResolution
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.PageHeight);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.PageWidth);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "TargetSettingResolution";
            this.Size = new System.Drawing.Size(480, 250);
            this.Load += new System.EventHandler(this.TargetSettingResolution_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        internal System.Windows.Forms.RadioButton SlideRadioButton;
        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.TextBox PageWidth;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        internal System.Windows.Forms.TextBox PageHeight;
        private System.Windows.Forms.Label label5;
        internal System.Windows.Forms.RadioButton FullScreenRadioButton;
        internal System.Windows.Forms.RadioButton SettingRadioButton;
    }
}
