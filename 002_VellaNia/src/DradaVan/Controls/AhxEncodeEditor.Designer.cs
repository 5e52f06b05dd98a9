namespace VellaNia.DradaVan.Controls
{
    partial class AhxEncodeEditor
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AhxEncodeEditor));
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBox_silent = new System.Windows.Forms.CheckBox();
            this.label_re = new System.Windows.Forms.Label();
            this.comboBox_srate = new System.Windows.Forms.ComboBox();
            this.label_header = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.DarkGray;
            this.panel1.Controls.Add(this.checkBox_silent);
            this.panel1.Controls.Add(this.label_re);
            this.panel1.Controls.Add(this.comboBox_srate);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // checkBox_silent
            // 
            resources.ApplyResources(this.checkBox_silent, "checkBox_silent");
            this.checkBox_silent.Name = "checkBox_silent";
            this.checkBox_silent.UseVisualStyleBackColor = true;
            // 
            // label_re
            // 
            resources.ApplyResources(this.label_re, "label_re");
            this.label_re.Name = "label_re";
            // 
            // comboBox_srate
            // 
            this.comboBox_srate.BackColor = System.Drawing.Color.Gainsboro;
            this.comboBox_srate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_srate, "comboBox_srate");
            this.comboBox_srate.FormattingEnabled = true;
            this.comboBox_srate.Name = "comboBox_srate";
            // 
            // label_header
            // 
            this.label_header.BackColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.label_header, "label_header");
            this.label_header.Name = "label_header";
            // 
            // AhxEncodeEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label_header);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "AhxEncodeEditor";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label_re;
        private System.Windows.Forms.ComboBox comboBox_srate;
        private System.Windows.Forms.Label label_header;
        private System.Windows.Forms.CheckBox checkBox_silent;
    }
}
