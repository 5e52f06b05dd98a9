namespace Sellaza
{
    partial class GraphDialog
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphDialog));
            this.NameTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.GraphTypeRadioButton2 = new System.Windows.Forms.RadioButton();
            this.GraphTypeRadioButton1 = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.GraphStyleRadioButton8 = new System.Windows.Forms.RadioButton();
            this.GraphStyleRadioButton7 = new System.Windows.Forms.RadioButton();
            this.GraphStyleRadioButton6 = new System.Windows.Forms.RadioButton();
            this.GraphStyleRadioButton5 = new System.Windows.Forms.RadioButton();
            this.GraphStyleRadioButton4 = new System.Windows.Forms.RadioButton();
            this.GraphStyleRadioButton3 = new System.Windows.Forms.RadioButton();
            this.GraphStyleRadioButton2 = new System.Windows.Forms.RadioButton();
            this.GraphStyleRadioButton1 = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.PictureBox1 = new System.Windows.Forms.PictureBox();
            this.ColorPanel1 = new System.Windows.Forms.Panel();
            this.ColorLabel1 = new System.Windows.Forms.Label();
            this.SizeLabel = new System.Windows.Forms.Label();
            this.IntervalLabel = new System.Windows.Forms.Label();
            this.NumberLabel = new System.Windows.Forms.Label();
            this.ColorNameLabel1 = new System.Windows.Forms.Label();
            this.ColorNameLabel2 = new System.Windows.Forms.Label();
            this.SizeTextBox = new System.Windows.Forms.TextBox();
            this.IntervalTextBox = new System.Windows.Forms.TextBox();
            this.NumberTextBox = new System.Windows.Forms.TextBox();
            this.ColorPanel2 = new System.Windows.Forms.Panel();
            this.ColorLabel2 = new System.Windows.Forms.Label();
            this.BGColorCheckBox = new System.Windows.Forms.CheckBox();
            this.CancelButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.ClearButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
            this.ColorPanel1.SuspendLayout();
            this.ColorPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // NameTextBox
            // 
            this.NameTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.NameTextBox.Location = new System.Drawing.Point(64, 15);
            this.NameTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.NameTextBox.Name = "NameTextBox";
            this.NameTextBox.Size = new System.Drawing.Size(215, 22);
            this.NameTextBox.TabIndex = 0;
            this.NameTextBox.Text = "GRAPH";
            this.NameTextBox.Leave += new System.EventHandler(this.NameTextBox_Leave);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 19);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 15);
            this.label3.TabIndex = 103;
            this.label3.Text = "名前";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.GraphTypeRadioButton2);
            this.groupBox1.Controls.Add(this.GraphTypeRadioButton1);
            this.groupBox1.Location = new System.Drawing.Point(16, 54);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(264, 54);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "グラフの種類";
            // 
            // GraphTypeRadioButton2
            // 
            this.GraphTypeRadioButton2.AutoSize = true;
            this.GraphTypeRadioButton2.Location = new System.Drawing.Point(131, 22);
            this.GraphTypeRadioButton2.Margin = new System.Windows.Forms.Padding(4);
            this.GraphTypeRadioButton2.Name = "GraphTypeRadioButton2";
            this.GraphTypeRadioButton2.Size = new System.Drawing.Size(103, 19);
            this.GraphTypeRadioButton2.TabIndex = 1;
            this.GraphTypeRadioButton2.Text = "折れ線グラフ";
            this.GraphTypeRadioButton2.UseVisualStyleBackColor = true;
            this.GraphTypeRadioButton2.CheckedChanged += new System.EventHandler(this.GraphTypeRadioButton2_CheckedChanged);
            // 
            // GraphTypeRadioButton1
            // 
            this.GraphTypeRadioButton1.AutoSize = true;
            this.GraphTypeRadioButton1.Checked = true;
            this.GraphTypeRadioButton1.Location = new System.Drawing.Point(19, 22);
            this.GraphTypeRadioButton1.Margin = new System.Windows.Forms.Padding(4);
            this.GraphTypeRadioButton1.Name = "GraphTypeRadioButton1";
            this.GraphTypeRadioButton1.Size = new System.Drawing.Size(75, 19);
            this.GraphTypeRadioButton1.TabIndex = 0;
            this.GraphTypeRadioButton1.TabStop = true;
            this.GraphTypeRadioButton1.Text = "棒グラフ";
            this.GraphTypeRadioButton1.UseVisualStyleBackColor = true;
            this.GraphTypeRadioButton1.CheckedChanged += new System.EventHandler(this.GraphTypeRadioButton1_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.GraphStyleRadioButton8);
            this.groupBox2.Controls.Add(this.GraphStyleRadioButton7);
            this.groupBox2.Controls.Add(this.GraphStyleRadioButton6);
            this.groupBox2.Controls.Add(this.GraphStyleRadioButton5);
            this.groupBox2.Controls.Add(this.GraphStyleRadioButton4);
            this.groupBox2.Controls.Add(this.GraphStyleRadioButton3);
            this.groupBox2.Controls.Add(this.GraphStyleRadioButton2);
            this.groupBox2.Controls.Add(this.GraphStyleRadioButton1);
            this.groupBox2.Location = new System.Drawing.Point(16, 122);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox2.Size = new System.Drawing.Size(432, 140);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "グラフの起点と並べ方";
            // 
            // GraphStyleRadioButton8
            // 
            this.GraphStyleRadioButton8.AutoSize = true;
            this.GraphStyleRadioButton8.Location = new System.Drawing.Point(227, 106);
            this.GraphStyleRadioButton8.Margin = new System.Windows.Forms.Padding(4);
            this.GraphStyleRadioButton8.Name = "GraphStyleRadioButton8";
            this.GraphStyleRadioButton8.Size = new System.Drawing.Size(174, 19);
            this.GraphStyleRadioButton8.TabIndex = 7;
            this.GraphStyleRadioButton8.Text = "右上を起点、下へ並べる";
            this.GraphStyleRadioButton8.UseVisualStyleBackColor = true;
            this.GraphStyleRadioButton8.CheckedChanged += new System.EventHandler(this.GraphStyleRadioButton8_CheckedChanged);
            // 
            // GraphStyleRadioButton7
            // 
            this.GraphStyleRadioButton7.AutoSize = true;
            this.GraphStyleRadioButton7.Location = new System.Drawing.Point(19, 106);
            this.GraphStyleRadioButton7.Margin = new System.Windows.Forms.Padding(4);
            this.GraphStyleRadioButton7.Name = "GraphStyleRadioButton7";
            this.GraphStyleRadioButton7.Size = new System.Drawing.Size(174, 19);
            this.GraphStyleRadioButton7.TabIndex = 6;
            this.GraphStyleRadioButton7.Text = "右上を起点、左へ並べる";
            this.GraphStyleRadioButton7.UseVisualStyleBackColor = true;
            this.GraphStyleRadioButton7.CheckedChanged += new System.EventHandler(this.GraphStyleRadioButton7_CheckedChanged);
            // 
            // GraphStyleRadioButton6
            // 
            this.GraphStyleRadioButton6.AutoSize = true;
            this.GraphStyleRadioButton6.Location = new System.Drawing.Point(227, 79);
            this.GraphStyleRadioButton6.Margin = new System.Windows.Forms.Padding(4);
            this.GraphStyleRadioButton6.Name = "GraphStyleRadioButton6";
            this.GraphStyleRadioButton6.Size = new System.Drawing.Size(174, 19);
            this.GraphStyleRadioButton6.TabIndex = 5;
            this.GraphStyleRadioButton6.Text = "左上を起点、下へ並べる";
            this.GraphStyleRadioButton6.UseVisualStyleBackColor = true;
            this.GraphStyleRadioButton6.CheckedChanged += new System.EventHandler(this.GraphStyleRadioButton6_CheckedChanged);
            // 
            // GraphStyleRadioButton5
            // 
            this.GraphStyleRadioButton5.AutoSize = true;
            this.GraphStyleRadioButton5.Location = new System.Drawing.Point(19, 79);
            this.GraphStyleRadioButton5.Margin = new System.Windows.Forms.Padding(4);
            this.GraphStyleRadioButton5.Name = "GraphStyleRadioButton5";
            this.GraphStyleRadioButton5.Size = new System.Drawing.Size(174, 19);
            this.GraphStyleRadioButton5.TabIndex = 4;
            this.GraphStyleRadioButton5.Text = "左上を起点、右へ並べる";
            this.GraphStyleRadioButton5.UseVisualStyleBackColor = true;
            this.GraphStyleRadioButton5.CheckedChanged += new System.EventHandler(this.GraphStyleRadioButton5_CheckedChanged);
            // 
            // GraphStyleRadioButton4
            // 
            this.GraphStyleRadioButton4.AutoSize = true;
            this.GraphStyleRadioButton4.Location = new System.Drawing.Point(227, 51);
            this.GraphStyleRadioButton4.Margin = new System.Windows.Forms.Padding(4);
            this.GraphStyleRadioButton4.Name = "GraphStyleRadioButton4";
            this.GraphStyleRadioButton4.Size = new System.Drawing.Size(174, 19);
            this.GraphStyleRadioButton4.TabIndex = 3;
            this.GraphStyleRadioButton4.Text = "右下を起点、上へ並べる";
            this.GraphStyleRadioButton4.UseVisualStyleBackColor = true;
            this.GraphStyleRadioButton4.CheckedChanged += new System.EventHandler(this.GraphStyleRadioButton4_CheckedChanged);
            // 
            // GraphStyleRadioButton3
            // 
            this.GraphStyleRadioButton3.AutoSize = true;
            this.GraphStyleRadioButton3.Location = new System.Drawing.Point(19, 51);
            this.GraphStyleRadioButton3.Margin = new System.Windows.Forms.Padding(4);
            this.GraphStyleRadioButton3.Name = "GraphStyleRadioButton3";
            this.GraphStyleRadioButton3.Size = new System.Drawing.Size(174, 19);
            this.GraphStyleRadioButton3.TabIndex = 2;
            this.GraphStyleRadioButton3.Text = "右下を起点、左へ並べる";
            this.GraphStyleRadioButton3.UseVisualStyleBackColor = true;
            this.GraphStyleRadioButton3.CheckedChanged += new System.EventHandler(this.GraphStyleRadioButton3_CheckedChanged);
            // 
            // GraphStyleRadioButton2
            // 
            this.GraphStyleRadioButton2.AutoSize = true;
            this.GraphStyleRadioButton2.Location = new System.Drawing.Point(227, 24);
            this.GraphStyleRadioButton2.Margin = new System.Windows.Forms.Padding(4);
            this.GraphStyleRadioButton2.Name = "GraphStyleRadioButton2";
            this.GraphStyleRadioButton2.Size = new System.Drawing.Size(174, 19);
            this.GraphStyleRadioButton2.TabIndex = 1;
            this.GraphStyleRadioButton2.Text = "左下を起点、上へ並べる";
            this.GraphStyleRadioButton2.UseVisualStyleBackColor = true;
            this.GraphStyleRadioButton2.CheckedChanged += new System.EventHandler(this.GraphStyleRadioButton2_CheckedChanged);
            // 
            // GraphStyleRadioButton1
            // 
            this.GraphStyleRadioButton1.AutoSize = true;
            this.GraphStyleRadioButton1.Checked = true;
            this.GraphStyleRadioButton1.Location = new System.Drawing.Point(19, 24);
            this.GraphStyleRadioButton1.Margin = new System.Windows.Forms.Padding(4);
            this.GraphStyleRadioButton1.Name = "GraphStyleRadioButton1";
            this.GraphStyleRadioButton1.Size = new System.Drawing.Size(174, 19);
            this.GraphStyleRadioButton1.TabIndex = 0;
            this.GraphStyleRadioButton1.TabStop = true;
            this.GraphStyleRadioButton1.Text = "左下を起点、右へ並べる";
            this.GraphStyleRadioButton1.UseVisualStyleBackColor = true;
            this.GraphStyleRadioButton1.CheckedChanged += new System.EventHandler(this.GraphStyleRadioButton1_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.PictureBox1);
            this.panel1.Location = new System.Drawing.Point(307, 18);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(109, 102);
            this.panel1.TabIndex = 106;
            // 
            // PictureBox1
            // 
            this.PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph01;
            this.PictureBox1.Location = new System.Drawing.Point(0, 0);
            this.PictureBox1.Margin = new System.Windows.Forms.Padding(4);
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.Size = new System.Drawing.Size(107, 100);
            this.PictureBox1.TabIndex = 0;
            this.PictureBox1.TabStop = false;
            // 
            // ColorPanel1
            // 
            this.ColorPanel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ColorPanel1.Controls.Add(this.ColorLabel1);
            this.ColorPanel1.Location = new System.Drawing.Point(351, 274);
            this.ColorPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.ColorPanel1.Name = "ColorPanel1";
            this.ColorPanel1.Size = new System.Drawing.Size(27, 25);
            this.ColorPanel1.TabIndex = 107;
            // 
            // ColorLabel1
            // 
            this.ColorLabel1.AutoSize = true;
            this.ColorLabel1.Font = new System.Drawing.Font("MS UI Gothic", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.ColorLabel1.Location = new System.Drawing.Point(-13, -5);
            this.ColorLabel1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ColorLabel1.Name = "ColorLabel1";
            this.ColorLabel1.Size = new System.Drawing.Size(49, 34);
            this.ColorLabel1.TabIndex = 0;
            this.ColorLabel1.Text = "■";
            this.ColorLabel1.Click += new System.EventHandler(this.ColorLabel1_Click);
            // 
            // SizeLabel
            // 
            this.SizeLabel.AutoSize = true;
            this.SizeLabel.Location = new System.Drawing.Point(56, 278);
            this.SizeLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.SizeLabel.Name = "SizeLabel";
            this.SizeLabel.Size = new System.Drawing.Size(49, 15);
            this.SizeLabel.TabIndex = 108;
            this.SizeLabel.Text = "棒の幅";
            // 
            // IntervalLabel
            // 
            this.IntervalLabel.AutoSize = true;
            this.IntervalLabel.Location = new System.Drawing.Point(56, 312);
            this.IntervalLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.IntervalLabel.Name = "IntervalLabel";
            this.IntervalLabel.Size = new System.Drawing.Size(64, 15);
            this.IntervalLabel.TabIndex = 109;
            this.IntervalLabel.Text = "棒の間隔";
            // 
            // NumberLabel
            // 
            this.NumberLabel.AutoSize = true;
            this.NumberLabel.Location = new System.Drawing.Point(56, 348);
            this.NumberLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.NumberLabel.Name = "NumberLabel";
            this.NumberLabel.Size = new System.Drawing.Size(64, 15);
            this.NumberLabel.TabIndex = 110;
            this.NumberLabel.Text = "棒の本数";
            // 
            // ColorNameLabel1
            // 
            this.ColorNameLabel1.AutoSize = true;
            this.ColorNameLabel1.Location = new System.Drawing.Point(295, 278);
            this.ColorNameLabel1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ColorNameLabel1.Name = "ColorNameLabel1";
            this.ColorNameLabel1.Size = new System.Drawing.Size(49, 15);
            this.ColorNameLabel1.TabIndex = 111;
            this.ColorNameLabel1.Text = "棒の色";
            // 
            // ColorNameLabel2
            // 
            this.ColorNameLabel2.AutoSize = true;
            this.ColorNameLabel2.Enabled = false;
            this.ColorNameLabel2.Location = new System.Drawing.Point(259, 384);
            this.ColorNameLabel2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ColorNameLabel2.Name = "ColorNameLabel2";
            this.ColorNameLabel2.Size = new System.Drawing.Size(79, 15);
            this.ColorNameLabel2.TabIndex = 112;
            this.ColorNameLabel2.Text = "棒の背景色";
            // 
            // SizeTextBox
            // 
            this.SizeTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.SizeTextBox.Location = new System.Drawing.Point(135, 274);
            this.SizeTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.SizeTextBox.Name = "SizeTextBox";
            this.SizeTextBox.Size = new System.Drawing.Size(92, 22);
            this.SizeTextBox.TabIndex = 3;
            this.SizeTextBox.Text = "40";
            this.SizeTextBox.Leave += new System.EventHandler(this.SizeTextBox_Leave);
            // 
            // IntervalTextBox
            // 
            this.IntervalTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.IntervalTextBox.Location = new System.Drawing.Point(135, 309);
            this.IntervalTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.IntervalTextBox.Name = "IntervalTextBox";
            this.IntervalTextBox.Size = new System.Drawing.Size(92, 22);
            this.IntervalTextBox.TabIndex = 4;
            this.IntervalTextBox.Text = "80";
            this.IntervalTextBox.Leave += new System.EventHandler(this.IntervalTextBox_Leave);
            // 
            // NumberTextBox
            // 
            this.NumberTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.NumberTextBox.Location = new System.Drawing.Point(135, 344);
            this.NumberTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.NumberTextBox.Name = "NumberTextBox";
            this.NumberTextBox.Size = new System.Drawing.Size(92, 22);
            this.NumberTextBox.TabIndex = 5;
            this.NumberTextBox.Text = "10";
            this.NumberTextBox.Leave += new System.EventHandler(this.NumberTextBox_Leave);
            // 
            // ColorPanel2
            // 
            this.ColorPanel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ColorPanel2.Controls.Add(this.ColorLabel2);
            this.ColorPanel2.Enabled = false;
            this.ColorPanel2.Location = new System.Drawing.Point(351, 380);
            this.ColorPanel2.Margin = new System.Windows.Forms.Padding(4);
            this.ColorPanel2.Name = "ColorPanel2";
            this.ColorPanel2.Size = new System.Drawing.Size(27, 25);
            this.ColorPanel2.TabIndex = 108;
            // 
            // ColorLabel2
            // 
            this.ColorLabel2.AutoSize = true;
            this.ColorLabel2.Font = new System.Drawing.Font("MS UI Gothic", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.ColorLabel2.Location = new System.Drawing.Point(-13, -5);
            this.ColorLabel2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ColorLabel2.Name = "ColorLabel2";
            this.ColorLabel2.Size = new System.Drawing.Size(49, 34);
            this.ColorLabel2.TabIndex = 0;
            this.ColorLabel2.Text = "■";
            this.ColorLabel2.Click += new System.EventHandler(this.ColorLabel2_Click);
            // 
            // BGColorCheckBox
            // 
            this.BGColorCheckBox.AutoSize = true;
            this.BGColorCheckBox.Location = new System.Drawing.Point(49, 382);
            this.BGColorCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.BGColorCheckBox.Name = "BGColorCheckBox";
            this.BGColorCheckBox.Size = new System.Drawing.Size(132, 19);
            this.BGColorCheckBox.TabIndex = 6;
            this.BGColorCheckBox.Text = "棒に背景をつける";
            this.BGColorCheckBox.UseVisualStyleBackColor = true;
            this.BGColorCheckBox.CheckedChanged += new System.EventHandler(this.BGColorCheckBox_CheckedChanged);
            // 
            // CancelButton
            // 
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(348, 421);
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
            this.OKButton.Location = new System.Drawing.Point(215, 421);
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
            this.ClearButton.Location = new System.Drawing.Point(81, 421);
            this.ClearButton.Margin = new System.Windows.Forms.Padding(4);
            this.ClearButton.Name = "ClearButton";
            this.ClearButton.Size = new System.Drawing.Size(100, 29);
            this.ClearButton.TabIndex = 199;
            this.ClearButton.Text = "設定解除";
            this.ClearButton.UseVisualStyleBackColor = true;
            this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
            // 
            // GraphDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 465);
            this.Controls.Add(this.ClearButton);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.BGColorCheckBox);
            this.Controls.Add(this.ColorPanel2);
            this.Controls.Add(this.NumberTextBox);
            this.Controls.Add(this.IntervalTextBox);
            this.Controls.Add(this.SizeTextBox);
            this.Controls.Add(this.ColorNameLabel2);
            this.Controls.Add(this.ColorNameLabel1);
            this.Controls.Add(this.NumberLabel);
            this.Controls.Add(this.IntervalLabel);
            this.Controls.Add(this.SizeLabel);
            this.Controls.Add(this.ColorPanel1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.NameTextBox);
            this.Controls.Add(this.label3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GraphDialog";
            this.Text = "グラフの表示";
            this.Load += new System.EventHandler(this.GraphDialog_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).EndInit();
            this.ColorPanel1.ResumeLayout(false);
            this.ColorPanel1.PerformLayout();
            this.ColorPanel2.ResumeLayout(false);
            this.ColorPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox NameTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton GraphTypeRadioButton2;
        private System.Windows.Forms.RadioButton GraphTypeRadioButton1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton GraphStyleRadioButton8;
        private System.Windows.Forms.RadioButton GraphStyleRadioButton7;
        private System.Windows.Forms.RadioButton GraphStyleRadioButton6;
        private System.Windows.Forms.RadioButton GraphStyleRadioButton5;
        private System.Windows.Forms.RadioButton GraphStyleRadioButton4;
        private System.Windows.Forms.RadioButton GraphStyleRadioButton3;
        private System.Windows.Forms.RadioButton GraphStyleRadioButton2;
        private System.Windows.Forms.RadioButton GraphStyleRadioButton1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox PictureBox1;
        private System.Windows.Forms.Panel ColorPanel1;
        private System.Windows.Forms.Label ColorLabel1;
        private System.Windows.Forms.Label SizeLabel;
        private System.Windows.Forms.Label IntervalLabel;
        private System.Windows.Forms.Label NumberLabel;
        private System.Windows.Forms.Label ColorNameLabel1;
        private System.Windows.Forms.Label ColorNameLabel2;
        private System.Windows.Forms.TextBox SizeTextBox;
        private System.Windows.Forms.TextBox IntervalTextBox;
        private System.Windows.Forms.TextBox NumberTextBox;
        private System.Windows.Forms.Panel ColorPanel2;
        private System.Windows.Forms.Label ColorLabel2;
        private System.Windows.Forms.CheckBox BGColorCheckBox;
        private System.Windows.Forms.Button CancelButton;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button ClearButton;
    }
}
