namespace Sellaza
{
    partial class MultipurposeButtonDialog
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
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("スライドタイトル");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultipurposeButtonDialog));
            this.PageTransitionCheckBox = new System.Windows.Forms.CheckBox();
            this.NextSlideRadioButton = new System.Windows.Forms.RadioButton();
            this.PrevSlideRadioButton = new System.Windows.Forms.RadioButton();
            this.SpecifiedSlideRadioButton = new System.Windows.Forms.RadioButton();
            this.SendMessageCheckBox = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.ParamTextBox5 = new System.Windows.Forms.TextBox();
            this.AttributeTextBox5 = new System.Windows.Forms.TextBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.ParamTextBox4 = new System.Windows.Forms.TextBox();
            this.AttributeTextBox4 = new System.Windows.Forms.TextBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.ParamTextBox3 = new System.Windows.Forms.TextBox();
            this.AttributeTextBox3 = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.ParamTextBox2 = new System.Windows.Forms.TextBox();
            this.AttributeTextBox2 = new System.Windows.Forms.TextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.ParamTextBox1 = new System.Windows.Forms.TextBox();
            this.AttributeTextBox1 = new System.Windows.Forms.TextBox();
            this.panel8 = new System.Windows.Forms.Panel();
            this.SlidePreviewPictureBox = new System.Windows.Forms.PictureBox();
            this.SlideTreeView = new System.Windows.Forms.TreeView();
            this.CancelButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.SelectedSlideLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.NameTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ClearButton = new System.Windows.Forms.Button();
            this.SECheckBox = new System.Windows.Forms.CheckBox();
            this.SEComboBox = new System.Windows.Forms.ComboBox();
            this.OutputCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.OutputOnRadioButton = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.OutputOffRadioButton = new System.Windows.Forms.RadioButton();
            this.OutputToggleRadioButton = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.OutputComboBox = new System.Windows.Forms.ComboBox();
            this.panel1.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SlidePreviewPictureBox)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // PageTransitionCheckBox
            // 
            this.PageTransitionCheckBox.AutoSize = true;
            this.PageTransitionCheckBox.Location = new System.Drawing.Point(12, -1);
            this.PageTransitionCheckBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.PageTransitionCheckBox.Name = "PageTransitionCheckBox";
            this.PageTransitionCheckBox.Size = new System.Drawing.Size(138, 19);
            this.PageTransitionCheckBox.TabIndex = 0;
            this.PageTransitionCheckBox.Text = "ページを切り替える";
            this.PageTransitionCheckBox.UseVisualStyleBackColor = true;
            this.PageTransitionCheckBox.CheckedChanged += new System.EventHandler(this.PageTransitionCheckBox_CheckedChanged);
            // 
            // NextSlideRadioButton
            // 
            this.NextSlideRadioButton.AutoSize = true;
            this.NextSlideRadioButton.Checked = true;
            this.NextSlideRadioButton.Location = new System.Drawing.Point(27, 22);
            this.NextSlideRadioButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.NextSlideRadioButton.Name = "NextSlideRadioButton";
            this.NextSlideRadioButton.Size = new System.Drawing.Size(167, 19);
            this.NextSlideRadioButton.TabIndex = 1;
            this.NextSlideRadioButton.TabStop = true;
            this.NextSlideRadioButton.Text = "次のページ（初期設定）";
            this.NextSlideRadioButton.UseVisualStyleBackColor = true;
            this.NextSlideRadioButton.CheckedChanged += new System.EventHandler(this.NextSlideRadioButton_CheckedChanged);
            // 
            // PrevSlideRadioButton
            // 
            this.PrevSlideRadioButton.AutoSize = true;
            this.PrevSlideRadioButton.Location = new System.Drawing.Point(27, 50);
            this.PrevSlideRadioButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.PrevSlideRadioButton.Name = "PrevSlideRadioButton";
            this.PrevSlideRadioButton.Size = new System.Drawing.Size(91, 19);
            this.PrevSlideRadioButton.TabIndex = 2;
            this.PrevSlideRadioButton.Text = "前のページ";
            this.PrevSlideRadioButton.UseVisualStyleBackColor = true;
            this.PrevSlideRadioButton.CheckedChanged += new System.EventHandler(this.PrevSlideRadioButton_CheckedChanged);
            // 
            // SpecifiedSlideRadioButton
            // 
            this.SpecifiedSlideRadioButton.AutoSize = true;
            this.SpecifiedSlideRadioButton.Location = new System.Drawing.Point(27, 77);
            this.SpecifiedSlideRadioButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.SpecifiedSlideRadioButton.Name = "SpecifiedSlideRadioButton";
            this.SpecifiedSlideRadioButton.Size = new System.Drawing.Size(117, 19);
            this.SpecifiedSlideRadioButton.TabIndex = 3;
            this.SpecifiedSlideRadioButton.Text = "指定したページ";
            this.SpecifiedSlideRadioButton.UseVisualStyleBackColor = true;
            this.SpecifiedSlideRadioButton.CheckedChanged += new System.EventHandler(this.SpecifiedSlideRadioButton_CheckedChanged);
            // 
            // SendMessageCheckBox
            // 
            this.SendMessageCheckBox.AutoSize = true;
            this.SendMessageCheckBox.Enabled = false;
            this.SendMessageCheckBox.Location = new System.Drawing.Point(653, 52);
            this.SendMessageCheckBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.SendMessageCheckBox.Name = "SendMessageCheckBox";
            this.SendMessageCheckBox.Size = new System.Drawing.Size(125, 19);
            this.SendMessageCheckBox.TabIndex = 4;
            this.SendMessageCheckBox.Text = "メッセージを送信";
            this.SendMessageCheckBox.UseVisualStyleBackColor = true;
            this.SendMessageCheckBox.CheckedChanged += new System.EventHandler(this.SendMessageCheckBox_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.panel7);
            this.panel1.Controls.Add(this.panel6);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Location = new System.Drawing.Point(675, 98);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(465, 230);
            this.panel1.TabIndex = 5;
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel7.Controls.Add(this.ParamTextBox5);
            this.panel7.Controls.Add(this.AttributeTextBox5);
            this.panel7.Location = new System.Drawing.Point(11, 184);
            this.panel7.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(440, 36);
            this.panel7.TabIndex = 3;
            // 
            // ParamTextBox5
            // 
            this.ParamTextBox5.Location = new System.Drawing.Point(180, 6);
            this.ParamTextBox5.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ParamTextBox5.Name = "ParamTextBox5";
            this.ParamTextBox5.Size = new System.Drawing.Size(252, 22);
            this.ParamTextBox5.TabIndex = 15;
            // 
            // AttributeTextBox5
            // 
            this.AttributeTextBox5.Location = new System.Drawing.Point(7, 6);
            this.AttributeTextBox5.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.AttributeTextBox5.Name = "AttributeTextBox5";
            this.AttributeTextBox5.Size = new System.Drawing.Size(163, 22);
            this.AttributeTextBox5.TabIndex = 14;
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel6.Controls.Add(this.ParamTextBox4);
            this.panel6.Controls.Add(this.AttributeTextBox4);
            this.panel6.Location = new System.Drawing.Point(11, 140);
            this.panel6.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(440, 36);
            this.panel6.TabIndex = 2;
            // 
            // ParamTextBox4
            // 
            this.ParamTextBox4.Location = new System.Drawing.Point(180, 6);
            this.ParamTextBox4.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ParamTextBox4.Name = "ParamTextBox4";
            this.ParamTextBox4.Size = new System.Drawing.Size(252, 22);
            this.ParamTextBox4.TabIndex = 13;
            // 
            // AttributeTextBox4
            // 
            this.AttributeTextBox4.Location = new System.Drawing.Point(7, 6);
            this.AttributeTextBox4.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.AttributeTextBox4.Name = "AttributeTextBox4";
            this.AttributeTextBox4.Size = new System.Drawing.Size(163, 22);
            this.AttributeTextBox4.TabIndex = 12;
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel5.Controls.Add(this.ParamTextBox3);
            this.panel5.Controls.Add(this.AttributeTextBox3);
            this.panel5.Location = new System.Drawing.Point(11, 96);
            this.panel5.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(440, 36);
            this.panel5.TabIndex = 2;
            // 
            // ParamTextBox3
            // 
            this.ParamTextBox3.Location = new System.Drawing.Point(180, 6);
            this.ParamTextBox3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ParamTextBox3.Name = "ParamTextBox3";
            this.ParamTextBox3.Size = new System.Drawing.Size(252, 22);
            this.ParamTextBox3.TabIndex = 11;
            // 
            // AttributeTextBox3
            // 
            this.AttributeTextBox3.Location = new System.Drawing.Point(7, 6);
            this.AttributeTextBox3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.AttributeTextBox3.Name = "AttributeTextBox3";
            this.AttributeTextBox3.Size = new System.Drawing.Size(163, 22);
            this.AttributeTextBox3.TabIndex = 10;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel4.Controls.Add(this.ParamTextBox2);
            this.panel4.Controls.Add(this.AttributeTextBox2);
            this.panel4.Location = new System.Drawing.Point(11, 52);
            this.panel4.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(440, 36);
            this.panel4.TabIndex = 2;
            // 
            // ParamTextBox2
            // 
            this.ParamTextBox2.Location = new System.Drawing.Point(180, 6);
            this.ParamTextBox2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ParamTextBox2.Name = "ParamTextBox2";
            this.ParamTextBox2.Size = new System.Drawing.Size(252, 22);
            this.ParamTextBox2.TabIndex = 9;
            // 
            // AttributeTextBox2
            // 
            this.AttributeTextBox2.Location = new System.Drawing.Point(7, 6);
            this.AttributeTextBox2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.AttributeTextBox2.Name = "AttributeTextBox2";
            this.AttributeTextBox2.Size = new System.Drawing.Size(163, 22);
            this.AttributeTextBox2.TabIndex = 8;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel3.Controls.Add(this.ParamTextBox1);
            this.panel3.Controls.Add(this.AttributeTextBox1);
            this.panel3.Location = new System.Drawing.Point(11, 9);
            this.panel3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(440, 36);
            this.panel3.TabIndex = 1;
            // 
            // ParamTextBox1
            // 
            this.ParamTextBox1.Location = new System.Drawing.Point(180, 6);
            this.ParamTextBox1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ParamTextBox1.Name = "ParamTextBox1";
            this.ParamTextBox1.Size = new System.Drawing.Size(252, 22);
            this.ParamTextBox1.TabIndex = 7;
            // 
            // AttributeTextBox1
            // 
            this.AttributeTextBox1.Location = new System.Drawing.Point(7, 6);
            this.AttributeTextBox1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.AttributeTextBox1.Name = "AttributeTextBox1";
            this.AttributeTextBox1.Size = new System.Drawing.Size(163, 22);
            this.AttributeTextBox1.TabIndex = 6;
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel8.Controls.Add(this.SlidePreviewPictureBox);
            this.panel8.Location = new System.Drawing.Point(222, 92);
            this.panel8.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(333, 212);
            this.panel8.TabIndex = 6;
            // 
            // SlidePreviewPictureBox
            // 
            this.SlidePreviewPictureBox.Location = new System.Drawing.Point(7, 6);
            this.SlidePreviewPictureBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.SlidePreviewPictureBox.Name = "SlidePreviewPictureBox";
            this.SlidePreviewPictureBox.Size = new System.Drawing.Size(320, 200);
            this.SlidePreviewPictureBox.TabIndex = 0;
            this.SlidePreviewPictureBox.TabStop = false;
            // 
            // SlideTreeView
            // 
            this.SlideTreeView.Location = new System.Drawing.Point(53, 104);
            this.SlideTreeView.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.SlideTreeView.Name = "SlideTreeView";
            treeNode1.Name = "slidetitle";
            treeNode1.Text = "スライドタイトル";
            this.SlideTreeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
            this.SlideTreeView.Size = new System.Drawing.Size(160, 199);
            this.SlideTreeView.TabIndex = 4;
            this.SlideTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.SlideTreeView_AfterSelect);
            // 
            // CancelButton
            // 
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(481, 495);
            this.CancelButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(100, 29);
            this.CancelButton.TabIndex = 201;
            this.CancelButton.Text = "キャンセル";
            this.CancelButton.UseVisualStyleBackColor = true;
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(348, 495);
            this.OKButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(100, 29);
            this.OKButton.TabIndex = 200;
            this.OKButton.Text = "決定";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // SelectedSlideLabel
            // 
            this.SelectedSlideLabel.AutoSize = true;
            this.SelectedSlideLabel.Location = new System.Drawing.Point(219, 73);
            this.SelectedSlideLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.SelectedSlideLabel.Name = "SelectedSlideLabel";
            this.SelectedSlideLabel.Size = new System.Drawing.Size(51, 15);
            this.SelectedSlideLabel.TabIndex = 5;
            this.SelectedSlideLabel.Text = "dummy";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(693, 76);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(103, 15);
            this.label3.TabIndex = 20;
            this.label3.Text = "パラメータの種類";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(871, 76);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(61, 15);
            this.label4.TabIndex = 21;
            this.label4.Text = "パラメータ";
            // 
            // NameTextBox
            // 
            this.NameTextBox.ImeMode = System.Windows.Forms.ImeMode.Alpha;
            this.NameTextBox.Location = new System.Drawing.Point(64, 15);
            this.NameTextBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.NameTextBox.Name = "NameTextBox";
            this.NameTextBox.Size = new System.Drawing.Size(215, 22);
            this.NameTextBox.TabIndex = 1;
            this.NameTextBox.Text = "BUTTON";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 19);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "名前";
            // 
            // ClearButton
            // 
            this.ClearButton.Enabled = false;
            this.ClearButton.Location = new System.Drawing.Point(215, 495);
            this.ClearButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ClearButton.Name = "ClearButton";
            this.ClearButton.Size = new System.Drawing.Size(100, 29);
            this.ClearButton.TabIndex = 199;
            this.ClearButton.Text = "設定解除";
            this.ClearButton.UseVisualStyleBackColor = true;
            this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
            // 
            // SECheckBox
            // 
            this.SECheckBox.AutoSize = true;
            this.SECheckBox.Location = new System.Drawing.Point(12, -1);
            this.SECheckBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.SECheckBox.Name = "SECheckBox";
            this.SECheckBox.Size = new System.Drawing.Size(139, 19);
            this.SECheckBox.TabIndex = 0;
            this.SECheckBox.Text = "効果音を再生する";
            this.SECheckBox.UseVisualStyleBackColor = true;
            this.SECheckBox.CheckedChanged += new System.EventHandler(this.SECheckBox_CheckedChanged);
            // 
            // SEComboBox
            // 
            this.SEComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SEComboBox.Enabled = false;
            this.SEComboBox.FormattingEnabled = true;
            this.SEComboBox.Location = new System.Drawing.Point(27, 26);
            this.SEComboBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.SEComboBox.Name = "SEComboBox";
            this.SEComboBox.Size = new System.Drawing.Size(237, 23);
            this.SEComboBox.TabIndex = 1;
            // 
            // OutputCheckBox
            // 
            this.OutputCheckBox.AutoSize = true;
            this.OutputCheckBox.Location = new System.Drawing.Point(12, -1);
            this.OutputCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.OutputCheckBox.Name = "OutputCheckBox";
            this.OutputCheckBox.Size = new System.Drawing.Size(154, 19);
            this.OutputCheckBox.TabIndex = 0;
            this.OutputCheckBox.Text = "出力信号を操作する";
            this.OutputCheckBox.UseVisualStyleBackColor = true;
            this.OutputCheckBox.CheckedChanged += new System.EventHandler(this.GpioCheckBox_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.PageTransitionCheckBox);
            this.groupBox1.Controls.Add(this.NextSlideRadioButton);
            this.groupBox1.Controls.Add(this.PrevSlideRadioButton);
            this.groupBox1.Controls.Add(this.SpecifiedSlideRadioButton);
            this.groupBox1.Controls.Add(this.panel8);
            this.groupBox1.Controls.Add(this.SlideTreeView);
            this.groupBox1.Controls.Add(this.SelectedSlideLabel);
            this.groupBox1.Location = new System.Drawing.Point(12, 54);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(569, 320);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.OutputComboBox);
            this.groupBox2.Controls.Add(this.OutputToggleRadioButton);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.OutputOffRadioButton);
            this.groupBox2.Controls.Add(this.OutputOnRadioButton);
            this.groupBox2.Controls.Add(this.OutputCheckBox);
            this.groupBox2.Location = new System.Drawing.Point(314, 390);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(267, 87);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "\u3000\u3000\u3000\u3000\u3000";
            // 
            // OutputOnRadioButton
            // 
            this.OutputOnRadioButton.AutoSize = true;
            this.OutputOnRadioButton.Checked = true;
            this.OutputOnRadioButton.Enabled = false;
            this.OutputOnRadioButton.Location = new System.Drawing.Point(27, 57);
            this.OutputOnRadioButton.Name = "OutputOnRadioButton";
            this.OutputOnRadioButton.Size = new System.Drawing.Size(49, 19);
            this.OutputOnRadioButton.TabIndex = 1;
            this.OutputOnRadioButton.TabStop = true;
            this.OutputOnRadioButton.Text = "ON";
            this.OutputOnRadioButton.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.SECheckBox);
            this.groupBox3.Controls.Add(this.SEComboBox);
            this.groupBox3.Location = new System.Drawing.Point(12, 390);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(285, 64);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "\u3000\u3000\u3000\u3000\u3000";
            // 
            // OutputOffRadioButton
            // 
            this.OutputOffRadioButton.AutoSize = true;
            this.OutputOffRadioButton.Enabled = false;
            this.OutputOffRadioButton.Location = new System.Drawing.Point(107, 57);
            this.OutputOffRadioButton.Name = "OutputOffRadioButton";
            this.OutputOffRadioButton.Size = new System.Drawing.Size(55, 19);
            this.OutputOffRadioButton.TabIndex = 2;
            this.OutputOffRadioButton.Text = "OFF";
            this.OutputOffRadioButton.UseVisualStyleBackColor = true;
            // 
            // OutputToggleRadioButton
            // 
            this.OutputToggleRadioButton.AutoSize = true;
            this.OutputToggleRadioButton.Enabled = false;
            this.OutputToggleRadioButton.Location = new System.Drawing.Point(187, 57);
            this.OutputToggleRadioButton.Name = "OutputToggleRadioButton";
            this.OutputToggleRadioButton.Size = new System.Drawing.Size(63, 19);
            this.OutputToggleRadioButton.TabIndex = 3;
            this.OutputToggleRadioButton.Text = "トグル";
            this.OutputToggleRadioButton.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Enabled = false;
            this.label2.Location = new System.Drawing.Point(24, 27);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 15);
            this.label2.TabIndex = 202;
            this.label2.Text = "出力先";
            // 
            // OutputComboBox
            // 
            this.OutputComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.OutputComboBox.Enabled = false;
            this.OutputComboBox.FormattingEnabled = true;
            this.OutputComboBox.Items.AddRange(new object[] {
            "LED1",
            "LED2",
            "LED3"});
            this.OutputComboBox.Location = new System.Drawing.Point(92, 24);
            this.OutputComboBox.Name = "OutputComboBox";
            this.OutputComboBox.Size = new System.Drawing.Size(90, 23);
            this.OutputComboBox.TabIndex = 203;
            // 
            // MultipurposeButtonDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(594, 537);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.ClearButton);
            this.Controls.Add(this.NameTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.SendMessageCheckBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MultipurposeButtonDialog";
            this.Text = "ボタン動作";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MultipurposeButtonDialog_FormClosing);
            this.Load += new System.EventHandler(this.MultipurposeButtonDialog_Load);
            this.panel1.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SlidePreviewPictureBox)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox PageTransitionCheckBox;
        private System.Windows.Forms.RadioButton NextSlideRadioButton;
        private System.Windows.Forms.RadioButton PrevSlideRadioButton;
        private System.Windows.Forms.RadioButton SpecifiedSlideRadioButton;
        private System.Windows.Forms.CheckBox SendMessageCheckBox;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.TextBox ParamTextBox5;
        private System.Windows.Forms.TextBox AttributeTextBox5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.TextBox ParamTextBox4;
        private System.Windows.Forms.TextBox AttributeTextBox4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.TextBox ParamTextBox3;
        private System.Windows.Forms.TextBox AttributeTextBox3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TextBox ParamTextBox2;
        private System.Windows.Forms.TextBox AttributeTextBox2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox ParamTextBox1;
        private System.Windows.Forms.TextBox AttributeTextBox1;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.PictureBox SlidePreviewPictureBox;
        private System.Windows.Forms.TreeView SlideTreeView;
        private System.Windows.Forms.Button CancelButton;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Label SelectedSlideLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox NameTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button ClearButton;
        private System.Windows.Forms.CheckBox SECheckBox;
        private System.Windows.Forms.ComboBox SEComboBox;
        private System.Windows.Forms.CheckBox OutputCheckBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton OutputToggleRadioButton;
        private System.Windows.Forms.RadioButton OutputOffRadioButton;
        private System.Windows.Forms.RadioButton OutputOnRadioButton;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox OutputComboBox;
    }
}
