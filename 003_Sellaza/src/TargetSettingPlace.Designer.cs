namespace Sellaza
{
    partial class TargetSettingPlace
    {
        private System.ComponentModel.IContainer components = null;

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
            this.panel1 = new System.Windows.Forms.Panel();
            this.LocalRadioButton = new System.Windows.Forms.RadioButton();
            this.RemoteRadioButton = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.LocalRadioButton);
            this.panel1.Controls.Add(this.RemoteRadioButton);
            this.panel1.Location = new System.Drawing.Point(51, 60);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(339, 98);
            this.panel1.TabIndex = 3;
            // 
            // LocalRadioButton
            // 
            this.LocalRadioButton.AutoSize = true;
            this.LocalRadioButton.Checked = true;
            this.LocalRadioButton.Location = new System.Drawing.Point(4, 25);
            this.LocalRadioButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.LocalRadioButton.Name = "LocalRadioButton";
            this.LocalRadioButton.Size = new System.Drawing.Size(236, 19);
            this.LocalRadioButton.TabIndex = 0;
            this.LocalRadioButton.TabStop = true;
            this.LocalRadioButton.Text = "このコンピューターで再生する";
            this.LocalRadioButton.UseVisualStyleBackColor = true;
            // 
            // RemoteRadioButton
            // 
            this.RemoteRadioButton.AutoSize = true;
            this.RemoteRadioButton.Location = new System.Drawing.Point(4, 74);
            this.RemoteRadioButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.RemoteRadioButton.Name = "RemoteRadioButton";
            this.RemoteRadioButton.Size = new System.Drawing.Size(236, 19);
            this.RemoteRadioButton.TabIndex = 1;
            this.RemoteRadioButton.Text = "ネットワーク上の機器で再生する";
            this.RemoteRadioButton.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(33, 31);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(168, 15);
            this.label1.TabIndex = 2;
            this.label1.Text = "再生する場所を選んでください。";
            // 
            // TargetSettingPlace
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "TargetSettingPlace";
            this.Size = new System.Drawing.Size(480, 250);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.RadioButton LocalRadioButton;
        internal System.Windows.Forms.RadioButton RemoteRadioButton;
    }
}
