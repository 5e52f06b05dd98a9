namespace Sellaza
{
    partial class SoundListDialog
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
            this.ClearButton = new System.Windows.Forms.Button();
            this.CancelButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.FileNameTextBox1 = new System.Windows.Forms.TextBox();
            this.RefButton1 = new System.Windows.Forms.Button();
            this.RefButton2 = new System.Windows.Forms.Button();
            this.FileNameTextBox2 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.RefButton4 = new System.Windows.Forms.Button();
            this.FileNameTextBox4 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.RefButton3 = new System.Windows.Forms.Button();
            this.FileNameTextBox3 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.RefButton8 = new System.Windows.Forms.Button();
            this.FileNameTextBox8 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.RefButton7 = new System.Windows.Forms.Button();
            this.FileNameTextBox7 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.RefButton6 = new System.Windows.Forms.Button();
            this.FileNameTextBox6 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.RefButton5 = new System.Windows.Forms.Button();
            this.FileNameTextBox5 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.RefButton0 = new System.Windows.Forms.Button();
            this.FileNameTextBox0 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.RefButton15 = new System.Windows.Forms.Button();
            this.FileNameTextBox15 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.RefButton14 = new System.Windows.Forms.Button();
            this.FileNameTextBox14 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.RefButton13 = new System.Windows.Forms.Button();
            this.FileNameTextBox13 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.RefButton12 = new System.Windows.Forms.Button();
            this.FileNameTextBox12 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.RefButton11 = new System.Windows.Forms.Button();
            this.FileNameTextBox11 = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.RefButton10 = new System.Windows.Forms.Button();
            this.FileNameTextBox10 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.RefButton9 = new System.Windows.Forms.Button();
            this.FileNameTextBox9 = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.CommentTextBox0 = new System.Windows.Forms.TextBox();
            this.CommentTextBox15 = new System.Windows.Forms.TextBox();
            this.CommentTextBox14 = new System.Windows.Forms.TextBox();
            this.CommentTextBox13 = new System.Windows.Forms.TextBox();
            this.CommentTextBox12 = new System.Windows.Forms.TextBox();
            this.CommentTextBox11 = new System.Windows.Forms.TextBox();
            this.CommentTextBox10 = new System.Windows.Forms.TextBox();
            this.CommentTextBox9 = new System.Windows.Forms.TextBox();
            this.CommentTextBox8 = new System.Windows.Forms.TextBox();
            this.CommentTextBox7 = new System.Windows.Forms.TextBox();
            this.CommentTextBox6 = new System.Windows.Forms.TextBox();
            this.CommentTextBox5 = new System.Windows.Forms.TextBox();
            this.CommentTextBox4 = new System.Windows.Forms.TextBox();
            this.CommentTextBox3 = new System.Windows.Forms.TextBox();
            this.CommentTextBox2 = new System.Windows.Forms.TextBox();
            this.CommentTextBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // ClearButton
            // 
            this.ClearButton.Enabled = false;
            this.ClearButton.Location = new System.Drawing.Point(319, 564);
            this.ClearButton.Margin = new System.Windows.Forms.Padding(4);
            this.ClearButton.Name = "ClearButton";
            this.ClearButton.Size = new System.Drawing.Size(100, 29);
            this.ClearButton.TabIndex = 199;
            this.ClearButton.Text = "設定解除";
            this.ClearButton.UseVisualStyleBackColor = true;
            this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
            // 
            // CancelButton
            // 
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(585, 564);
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
            this.OKButton.Location = new System.Drawing.Point(452, 564);
            this.OKButton.Margin = new System.Windows.Forms.Padding(4);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(100, 29);
            this.OKButton.TabIndex = 200;
            this.OKButton.Text = "決定";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(24, 68);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(19, 19);
            this.label1.TabIndex = 51;
            this.label1.Text = "1";
            // 
            // FileNameTextBox1
            // 
            this.FileNameTextBox1.AllowDrop = true;
            this.FileNameTextBox1.Location = new System.Drawing.Point(216, 68);
            this.FileNameTextBox1.Margin = new System.Windows.Forms.Padding(4);
            this.FileNameTextBox1.Name = "FileNameTextBox1";
            this.FileNameTextBox1.Size = new System.Drawing.Size(373, 22);
            this.FileNameTextBox1.TabIndex = 4;
            // 
            // RefButton1
            // 
            this.RefButton1.Location = new System.Drawing.Point(603, 65);
            this.RefButton1.Margin = new System.Windows.Forms.Padding(4);
            this.RefButton1.Name = "RefButton1";
            this.RefButton1.Size = new System.Drawing.Size(83, 29);
            this.RefButton1.TabIndex = 5;
            this.RefButton1.Text = "参照";
            this.RefButton1.UseVisualStyleBackColor = true;
            this.RefButton1.Click += new System.EventHandler(this.RefButton1_Click);
            // 
            // RefButton2
            // 
            this.RefButton2.Location = new System.Drawing.Point(603, 96);
            this.RefButton2.Margin = new System.Windows.Forms.Padding(4);
            this.RefButton2.Name = "RefButton2";
            this.RefButton2.Size = new System.Drawing.Size(83, 29);
            this.RefButton2.TabIndex = 8;
            this.RefButton2.Text = "参照";
            this.RefButton2.UseVisualStyleBackColor = true;
            this.RefButton2.Click += new System.EventHandler(this.RefButton2_Click);
            // 
            // FileNameTextBox2
            // 
            this.FileNameTextBox2.AllowDrop = true;
            this.FileNameTextBox2.Location = new System.Drawing.Point(216, 99);
            this.FileNameTextBox2.Margin = new System.Windows.Forms.Padding(4);
            this.FileNameTextBox2.Name = "FileNameTextBox2";
            this.FileNameTextBox2.Size = new System.Drawing.Size(373, 22);
            this.FileNameTextBox2.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.Location = new System.Drawing.Point(24, 99);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(19, 19);
            this.label2.TabIndex = 52;
            this.label2.Text = "2";
            // 
            // RefButton4
            // 
            this.RefButton4.Location = new System.Drawing.Point(603, 161);
            this.RefButton4.Margin = new System.Windows.Forms.Padding(4);
            this.RefButton4.Name = "RefButton4";
            this.RefButton4.Size = new System.Drawing.Size(83, 29);
            this.RefButton4.TabIndex = 14;
            this.RefButton4.Text = "参照";
            this.RefButton4.UseVisualStyleBackColor = true;
            this.RefButton4.Click += new System.EventHandler(this.RefButton4_Click);
            // 
            // FileNameTextBox4
            // 
            this.FileNameTextBox4.AllowDrop = true;
            this.FileNameTextBox4.Location = new System.Drawing.Point(216, 164);
            this.FileNameTextBox4.Margin = new System.Windows.Forms.Padding(4);
            this.FileNameTextBox4.Name = "FileNameTextBox4";
            this.FileNameTextBox4.Size = new System.Drawing.Size(373, 22);
            this.FileNameTextBox4.TabIndex = 13;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.Location = new System.Drawing.Point(24, 164);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(19, 19);
            this.label3.TabIndex = 54;
            this.label3.Text = "4";
            // 
            // RefButton3
            // 
            this.RefButton3.Location = new System.Drawing.Point(603, 130);
            this.RefButton3.Margin = new System.Windows.Forms.Padding(4);
            this.RefButton3.Name = "RefButton3";
            this.RefButton3.Size = new System.Drawing.Size(83, 29);
            this.RefButton3.TabIndex = 11;
            this.RefButton3.Text = "参照";
            this.RefButton3.UseVisualStyleBackColor = true;
            this.RefButton3.Click += new System.EventHandler(this.RefButton3_Click);
            // 
            // FileNameTextBox3
            // 
            this.FileNameTextBox3.AllowDrop = true;
            this.FileNameTextBox3.Location = new System.Drawing.Point(216, 132);
            this.FileNameTextBox3.Margin = new System.Windows.Forms.Padding(4);
            this.FileNameTextBox3.Name = "FileNameTextBox3";
            this.FileNameTextBox3.Size = new System.Drawing.Size(373, 22);
            this.FileNameTextBox3.TabIndex = 10;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label4.Location = new System.Drawing.Point(24, 132);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(19, 19);
            this.label4.TabIndex = 53;
            this.label4.Text = "3";
            // 
            // RefButton8
            // 
            this.RefButton8.Location = new System.Drawing.Point(603, 291);
            this.RefButton8.Margin = new System.Windows.Forms.Padding(4);
            this.RefButton8.Name = "RefButton8";
            this.RefButton8.Size = new System.Drawing.Size(83, 29);
            this.RefButton8.TabIndex = 26;
            this.RefButton8.Text = "参照";
            this.RefButton8.UseVisualStyleBackColor = true;
            this.RefButton8.Click += new System.EventHandler(this.RefButton8_Click);
            // 
            // FileNameTextBox8
            // 
            this.FileNameTextBox8.AllowDrop = true;
            this.FileNameTextBox8.Location = new System.Drawing.Point(216, 294);
            this.FileNameTextBox8.Margin = new System.Windows.Forms.Padding(4);
            this.FileNameTextBox8.Name = "FileNameTextBox8";
            this.FileNameTextBox8.Size = new System.Drawing.Size(373, 22);
            this.FileNameTextBox8.TabIndex = 25;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label5.Location = new System.Drawing.Point(24, 294);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(19, 19);
            this.label5.TabIndex = 58;
            this.label5.Text = "8";
            // 
            // RefButton7
            // 
            this.RefButton7.Location = new System.Drawing.Point(603, 260);
            this.RefButton7.Margin = new System.Windows.Forms.Padding(4);
            this.RefButton7.Name = "RefButton7";
            this.RefButton7.Size = new System.Drawing.Size(83, 29);
            this.RefButton7.TabIndex = 23;
            this.RefButton7.Text = "参照";
            this.RefButton7.UseVisualStyleBackColor = true;
            this.RefButton7.Click += new System.EventHandler(this.RefButton7_Click);
            // 
            // FileNameTextBox7
            // 
            this.FileNameTextBox7.AllowDrop = true;
            this.FileNameTextBox7.Location = new System.Drawing.Point(216, 262);
            this.FileNameTextBox7.Margin = new System.Windows.Forms.Padding(4);
            this.FileNameTextBox7.Name = "FileNameTextBox7";
            this.FileNameTextBox7.Size = new System.Drawing.Size(373, 22);
            this.FileNameTextBox7.TabIndex = 22;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label6.Location = new System.Drawing.Point(24, 262);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(19, 19);
            this.label6.TabIndex = 57;
            this.label6.Text = "7";
            // 
            // RefButton6
            // 
            this.RefButton6.Location = new System.Drawing.Point(603, 226);
            this.RefButton6.Margin = new System.Windows.Forms.Padding(4);
            this.RefButton6.Name = "RefButton6";
            this.RefButton6.Size = new System.Drawing.Size(83, 29);
            this.RefButton6.TabIndex = 20;
            this.RefButton6.Text = "参照";
            this.RefButton6.UseVisualStyleBackColor = true;
            this.RefButton6.Click += new System.EventHandler(this.RefButton6_Click);
            // 
            // FileNameTextBox6
            // 
            this.FileNameTextBox6.AllowDrop = true;
            this.FileNameTextBox6.Location = new System.Drawing.Point(216, 229);
            this.FileNameTextBox6.Margin = new System.Windows.Forms.Padding(4);
            this.FileNameTextBox6.Name = "FileNameTextBox6";
            this.FileNameTextBox6.Size = new System.Drawing.Size(373, 22);
            this.FileNameTextBox6.TabIndex = 19;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label7.Location = new System.Drawing.Point(24, 229);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(19, 19);
            this.label7.TabIndex = 56;
            this.label7.Text = "6";
            // 
            // RefButton5
            // 
            this.RefButton5.Location = new System.Drawing.Point(603, 195);
            this.RefButton5.Margin = new System.Windows.Forms.Padding(4);
            this.RefButton5.Name = "RefButton5";
            this.RefButton5.Size = new System.Drawing.Size(83, 29);
            this.RefButton5.TabIndex = 17;
            this.RefButton5.Text = "参照";
            this.RefButton5.UseVisualStyleBackColor = true;
            this.RefButton5.Click += new System.EventHandler(this.RefButton5_Click);
            // 
            // FileNameTextBox5
            // 
            this.FileNameTextBox5.AllowDrop = true;
            this.FileNameTextBox5.Location = new System.Drawing.Point(216, 198);
            this.FileNameTextBox5.Margin = new System.Windows.Forms.Padding(4);
            this.FileNameTextBox5.Name = "FileNameTextBox5";
            this.FileNameTextBox5.Size = new System.Drawing.Size(373, 22);
            this.FileNameTextBox5.TabIndex = 16;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label8.Location = new System.Drawing.Point(24, 198);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(19, 19);
            this.label8.TabIndex = 55;
            this.label8.Text = "5";
            // 
            // RefButton0
            // 
            this.RefButton0.Location = new System.Drawing.Point(603, 34);
            this.RefButton0.Margin = new System.Windows.Forms.Padding(4);
            this.RefButton0.Name = "RefButton0";
            this.RefButton0.Size = new System.Drawing.Size(83, 29);
            this.RefButton0.TabIndex = 2;
            this.RefButton0.Text = "参照";
            this.RefButton0.UseVisualStyleBackColor = true;
            this.RefButton0.Click += new System.EventHandler(this.RefButton0_Click);
            // 
            // FileNameTextBox0
            // 
            this.FileNameTextBox0.AllowDrop = true;
            this.FileNameTextBox0.Location = new System.Drawing.Point(216, 36);
            this.FileNameTextBox0.Margin = new System.Windows.Forms.Padding(4);
            this.FileNameTextBox0.Name = "FileNameTextBox0";
            this.FileNameTextBox0.Size = new System.Drawing.Size(373, 22);
            this.FileNameTextBox0.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label9.Location = new System.Drawing.Point(24, 36);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(19, 19);
            this.label9.TabIndex = 50;
            this.label9.Text = "0";
            // 
            // RefButton15
            // 
            this.RefButton15.Location = new System.Drawing.Point(603, 518);
            this.RefButton15.Margin = new System.Windows.Forms.Padding(4);
            this.RefButton15.Name = "RefButton15";
            this.RefButton15.Size = new System.Drawing.Size(83, 29);
            this.RefButton15.TabIndex = 47;
            this.RefButton15.Text = "参照";
            this.RefButton15.UseVisualStyleBackColor = true;
            this.RefButton15.Click += new System.EventHandler(this.RefButton15_Click);
            // 
            // FileNameTextBox15
            // 
            this.FileNameTextBox15.AllowDrop = true;
            this.FileNameTextBox15.Location = new System.Drawing.Point(216, 520);
            this.FileNameTextBox15.Margin = new System.Windows.Forms.Padding(4);
            this.FileNameTextBox15.Name = "FileNameTextBox15";
            this.FileNameTextBox15.Size = new System.Drawing.Size(373, 22);
            this.FileNameTextBox15.TabIndex = 46;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label10.Location = new System.Drawing.Point(13, 520);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(29, 19);
            this.label10.TabIndex = 65;
            this.label10.Text = "15";
            // 
            // RefButton14
            // 
            this.RefButton14.Location = new System.Drawing.Point(603, 484);
            this.RefButton14.Margin = new System.Windows.Forms.Padding(4);
            this.RefButton14.Name = "RefButton14";
            this.RefButton14.Size = new System.Drawing.Size(83, 29);
            this.RefButton14.TabIndex = 44;
            this.RefButton14.Text = "参照";
            this.RefButton14.UseVisualStyleBackColor = true;
            this.RefButton14.Click += new System.EventHandler(this.RefButton14_Click);
            // 
            // FileNameTextBox14
            // 
            this.FileNameTextBox14.AllowDrop = true;
            this.FileNameTextBox14.Location = new System.Drawing.Point(216, 486);
            this.FileNameTextBox14.Margin = new System.Windows.Forms.Padding(4);
            this.FileNameTextBox14.Name = "FileNameTextBox14";
            this.FileNameTextBox14.Size = new System.Drawing.Size(373, 22);
            this.FileNameTextBox14.TabIndex = 43;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label11.Location = new System.Drawing.Point(13, 486);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(29, 19);
            this.label11.TabIndex = 64;
            this.label11.Text = "14";
            // 
            // RefButton13
            // 
            this.RefButton13.Location = new System.Drawing.Point(603, 452);
            this.RefButton13.Margin = new System.Windows.Forms.Padding(4);
            this.RefButton13.Name = "RefButton13";
            this.RefButton13.Size = new System.Drawing.Size(83, 29);
            this.RefButton13.TabIndex = 41;
            this.RefButton13.Text = "参照";
            this.RefButton13.UseVisualStyleBackColor = true;
            this.RefButton13.Click += new System.EventHandler(this.RefButton13_Click);
            // 
            // FileNameTextBox13
            // 
            this.FileNameTextBox13.AllowDrop = true;
            this.FileNameTextBox13.Location = new System.Drawing.Point(216, 455);
            this.FileNameTextBox13.Margin = new System.Windows.Forms.Padding(4);
            this.FileNameTextBox13.Name = "FileNameTextBox13";
            this.FileNameTextBox13.Size = new System.Drawing.Size(373, 22);
            this.FileNameTextBox13.TabIndex = 40;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label12.Location = new System.Drawing.Point(13, 455);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(29, 19);
            this.label12.TabIndex = 63;
            this.label12.Text = "13";
            // 
            // RefButton12
            // 
            this.RefButton12.Location = new System.Drawing.Point(603, 419);
            this.RefButton12.Margin = new System.Windows.Forms.Padding(4);
            this.RefButton12.Name = "RefButton12";
            this.RefButton12.Size = new System.Drawing.Size(83, 29);
            this.RefButton12.TabIndex = 38;
            this.RefButton12.Text = "参照";
            this.RefButton12.UseVisualStyleBackColor = true;
            this.RefButton12.Click += new System.EventHandler(this.RefButton12_Click);
            // 
            // FileNameTextBox12
            // 
            this.FileNameTextBox12.AllowDrop = true;
            this.FileNameTextBox12.Location = new System.Drawing.Point(216, 421);
            this.FileNameTextBox12.Margin = new System.Windows.Forms.Padding(4);
            this.FileNameTextBox12.Name = "FileNameTextBox12";
            this.FileNameTextBox12.Size = new System.Drawing.Size(373, 22);
            this.FileNameTextBox12.TabIndex = 37;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label13.Location = new System.Drawing.Point(13, 421);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(29, 19);
            this.label13.TabIndex = 62;
            this.label13.Text = "12";
            // 
            // RefButton11
            // 
            this.RefButton11.Location = new System.Drawing.Point(603, 388);
            this.RefButton11.Margin = new System.Windows.Forms.Padding(4);
            this.RefButton11.Name = "RefButton11";
            this.RefButton11.Size = new System.Drawing.Size(83, 29);
            this.RefButton11.TabIndex = 35;
            this.RefButton11.Text = "参照";
            this.RefButton11.UseVisualStyleBackColor = true;
            this.RefButton11.Click += new System.EventHandler(this.RefButton11_Click);
            // 
            // FileNameTextBox11
            // 
            this.FileNameTextBox11.AllowDrop = true;
            this.FileNameTextBox11.Location = new System.Drawing.Point(216, 390);
            this.FileNameTextBox11.Margin = new System.Windows.Forms.Padding(4);
            this.FileNameTextBox11.Name = "FileNameTextBox11";
            this.FileNameTextBox11.Size = new System.Drawing.Size(373, 22);
            this.FileNameTextBox11.TabIndex = 34;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label14.Location = new System.Drawing.Point(13, 390);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(29, 19);
            this.label14.TabIndex = 61;
            this.label14.Text = "11";
            // 
            // RefButton10
            // 
            this.RefButton10.Location = new System.Drawing.Point(603, 354);
            this.RefButton10.Margin = new System.Windows.Forms.Padding(4);
            this.RefButton10.Name = "RefButton10";
            this.RefButton10.Size = new System.Drawing.Size(83, 29);
            this.RefButton10.TabIndex = 32;
            this.RefButton10.Text = "参照";
            this.RefButton10.UseVisualStyleBackColor = true;
            this.RefButton10.Click += new System.EventHandler(this.RefButton10_Click);
            // 
            // FileNameTextBox10
            // 
            this.FileNameTextBox10.AllowDrop = true;
            this.FileNameTextBox10.Location = new System.Drawing.Point(216, 356);
            this.FileNameTextBox10.Margin = new System.Windows.Forms.Padding(4);
            this.FileNameTextBox10.Name = "FileNameTextBox10";
            this.FileNameTextBox10.Size = new System.Drawing.Size(373, 22);
            this.FileNameTextBox10.TabIndex = 31;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label15.Location = new System.Drawing.Point(13, 356);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(29, 19);
            this.label15.TabIndex = 60;
            this.label15.Text = "10";
            // 
            // RefButton9
            // 
            this.RefButton9.Location = new System.Drawing.Point(603, 322);
            this.RefButton9.Margin = new System.Windows.Forms.Padding(4);
            this.RefButton9.Name = "RefButton9";
            this.RefButton9.Size = new System.Drawing.Size(83, 29);
            this.RefButton9.TabIndex = 29;
            this.RefButton9.Text = "参照";
            this.RefButton9.UseVisualStyleBackColor = true;
            this.RefButton9.Click += new System.EventHandler(this.RefButton9_Click);
            // 
            // FileNameTextBox9
            // 
            this.FileNameTextBox9.AllowDrop = true;
            this.FileNameTextBox9.Location = new System.Drawing.Point(216, 325);
            this.FileNameTextBox9.Margin = new System.Windows.Forms.Padding(4);
            this.FileNameTextBox9.Name = "FileNameTextBox9";
            this.FileNameTextBox9.Size = new System.Drawing.Size(373, 22);
            this.FileNameTextBox9.TabIndex = 28;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label16.Location = new System.Drawing.Point(24, 325);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(19, 19);
            this.label16.TabIndex = 59;
            this.label16.Text = "9";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(49, 11);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(49, 15);
            this.label17.TabIndex = 48;
            this.label17.Text = "コメント";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(213, 11);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(49, 15);
            this.label18.TabIndex = 49;
            this.label18.Text = "ファイル";
            // 
            // CommentTextBox0
            // 
            this.CommentTextBox0.Location = new System.Drawing.Point(52, 36);
            this.CommentTextBox0.Margin = new System.Windows.Forms.Padding(4);
            this.CommentTextBox0.Name = "CommentTextBox0";
            this.CommentTextBox0.Size = new System.Drawing.Size(148, 22);
            this.CommentTextBox0.TabIndex = 0;
            this.CommentTextBox0.Text = "Sound0";
            this.CommentTextBox0.Leave += new System.EventHandler(this.CommentTextBox0_Leave);
            // 
            // CommentTextBox15
            // 
            this.CommentTextBox15.Location = new System.Drawing.Point(52, 520);
            this.CommentTextBox15.Margin = new System.Windows.Forms.Padding(4);
            this.CommentTextBox15.Name = "CommentTextBox15";
            this.CommentTextBox15.Size = new System.Drawing.Size(148, 22);
            this.CommentTextBox15.TabIndex = 45;
            this.CommentTextBox15.Text = "Sound15";
            this.CommentTextBox15.Leave += new System.EventHandler(this.CommentTextBox15_Leave);
            // 
            // CommentTextBox14
            // 
            this.CommentTextBox14.Location = new System.Drawing.Point(52, 486);
            this.CommentTextBox14.Margin = new System.Windows.Forms.Padding(4);
            this.CommentTextBox14.Name = "CommentTextBox14";
            this.CommentTextBox14.Size = new System.Drawing.Size(148, 22);
            this.CommentTextBox14.TabIndex = 42;
            this.CommentTextBox14.Text = "Sound14";
            this.CommentTextBox14.Leave += new System.EventHandler(this.CommentTextBox14_Leave);
            // 
            // CommentTextBox13
            // 
            this.CommentTextBox13.Location = new System.Drawing.Point(52, 455);
            this.CommentTextBox13.Margin = new System.Windows.Forms.Padding(4);
            this.CommentTextBox13.Name = "CommentTextBox13";
            this.CommentTextBox13.Size = new System.Drawing.Size(148, 22);
            this.CommentTextBox13.TabIndex = 39;
            this.CommentTextBox13.Text = "Sound13";
            this.CommentTextBox13.Leave += new System.EventHandler(this.CommentTextBox13_Leave);
            // 
            // CommentTextBox12
            // 
            this.CommentTextBox12.Location = new System.Drawing.Point(52, 421);
            this.CommentTextBox12.Margin = new System.Windows.Forms.Padding(4);
            this.CommentTextBox12.Name = "CommentTextBox12";
            this.CommentTextBox12.Size = new System.Drawing.Size(148, 22);
            this.CommentTextBox12.TabIndex = 36;
            this.CommentTextBox12.Text = "Sound12";
            this.CommentTextBox12.Leave += new System.EventHandler(this.CommentTextBox12_Leave);
            // 
            // CommentTextBox11
            // 
            this.CommentTextBox11.Location = new System.Drawing.Point(52, 390);
            this.CommentTextBox11.Margin = new System.Windows.Forms.Padding(4);
            this.CommentTextBox11.Name = "CommentTextBox11";
            this.CommentTextBox11.Size = new System.Drawing.Size(148, 22);
            this.CommentTextBox11.TabIndex = 33;
            this.CommentTextBox11.Text = "Sound11";
            this.CommentTextBox11.Leave += new System.EventHandler(this.CommentTextBox11_Leave);
            // 
            // CommentTextBox10
            // 
            this.CommentTextBox10.Location = new System.Drawing.Point(52, 356);
            this.CommentTextBox10.Margin = new System.Windows.Forms.Padding(4);
            this.CommentTextBox10.Name = "CommentTextBox10";
            this.CommentTextBox10.Size = new System.Drawing.Size(148, 22);
            this.CommentTextBox10.TabIndex = 30;
            this.CommentTextBox10.Text = "Sound10";
            this.CommentTextBox10.Leave += new System.EventHandler(this.CommentTextBox10_Leave);
            // 
            // CommentTextBox9
            // 
            this.CommentTextBox9.Location = new System.Drawing.Point(52, 325);
            this.CommentTextBox9.Margin = new System.Windows.Forms.Padding(4);
            this.CommentTextBox9.Name = "CommentTextBox9";
            this.CommentTextBox9.Size = new System.Drawing.Size(148, 22);
            this.CommentTextBox9.TabIndex = 27;
            this.CommentTextBox9.Text = "Sound9";
            this.CommentTextBox9.Leave += new System.EventHandler(this.CommentTextBox9_Leave);
            // 
            // CommentTextBox8
            // 
            this.CommentTextBox8.Location = new System.Drawing.Point(52, 294);
            this.CommentTextBox8.Margin = new System.Windows.Forms.Padding(4);
            this.CommentTextBox8.Name = "CommentTextBox8";
            this.CommentTextBox8.Size = new System.Drawing.Size(148, 22);
            this.CommentTextBox8.TabIndex = 24;
            this.CommentTextBox8.Text = "Sound8";
            this.CommentTextBox8.Leave += new System.EventHandler(this.CommentTextBox8_Leave);
            // 
            // CommentTextBox7
            // 
            this.CommentTextBox7.Location = new System.Drawing.Point(52, 262);
            this.CommentTextBox7.Margin = new System.Windows.Forms.Padding(4);
            this.CommentTextBox7.Name = "CommentTextBox7";
            this.CommentTextBox7.Size = new System.Drawing.Size(148, 22);
            this.CommentTextBox7.TabIndex = 21;
            this.CommentTextBox7.Text = "Sound7";
            this.CommentTextBox7.Leave += new System.EventHandler(this.CommentTextBox7_Leave);
            // 
            // CommentTextBox6
            // 
            this.CommentTextBox6.Location = new System.Drawing.Point(52, 229);
            this.CommentTextBox6.Margin = new System.Windows.Forms.Padding(4);
            this.CommentTextBox6.Name = "CommentTextBox6";
            this.CommentTextBox6.Size = new System.Drawing.Size(148, 22);
            this.CommentTextBox6.TabIndex = 18;
            this.CommentTextBox6.Text = "Sound6";
            this.CommentTextBox6.Leave += new System.EventHandler(this.CommentTextBox6_Leave);
            // 
            // CommentTextBox5
            // 
            this.CommentTextBox5.Location = new System.Drawing.Point(52, 198);
            this.CommentTextBox5.Margin = new System.Windows.Forms.Padding(4);
            this.CommentTextBox5.Name = "CommentTextBox5";
            this.CommentTextBox5.Size = new System.Drawing.Size(148, 22);
            this.CommentTextBox5.TabIndex = 15;
            this.CommentTextBox5.Text = "Sound5";
            this.CommentTextBox5.Leave += new System.EventHandler(this.CommentTextBox5_Leave);
            // 
            // CommentTextBox4
            // 
            this.CommentTextBox4.Location = new System.Drawing.Point(52, 164);
            this.CommentTextBox4.Margin = new System.Windows.Forms.Padding(4);
            this.CommentTextBox4.Name = "CommentTextBox4";
            this.CommentTextBox4.Size = new System.Drawing.Size(148, 22);
            this.CommentTextBox4.TabIndex = 12;
            this.CommentTextBox4.Text = "Sound4";
            this.CommentTextBox4.Leave += new System.EventHandler(this.CommentTextBox4_Leave);
            // 
            // CommentTextBox3
            // 
            this.CommentTextBox3.Location = new System.Drawing.Point(52, 132);
            this.CommentTextBox3.Margin = new System.Windows.Forms.Padding(4);
            this.CommentTextBox3.Name = "CommentTextBox3";
            this.CommentTextBox3.Size = new System.Drawing.Size(148, 22);
            this.CommentTextBox3.TabIndex = 9;
            this.CommentTextBox3.Text = "Sound3";
            this.CommentTextBox3.Leave += new System.EventHandler(this.CommentTextBox3_Leave);
            // 
            // CommentTextBox2
            // 
            this.CommentTextBox2.Location = new System.Drawing.Point(52, 99);
            this.CommentTextBox2.Margin = new System.Windows.Forms.Padding(4);
            this.CommentTextBox2.Name = "CommentTextBox2";
            this.CommentTextBox2.Size = new System.Drawing.Size(148, 22);
            this.CommentTextBox2.TabIndex = 6;
            this.CommentTextBox2.Text = "Sound2";
            this.CommentTextBox2.Leave += new System.EventHandler(this.CommentTextBox2_Leave);
            // 
            // CommentTextBox1
            // 
            this.CommentTextBox1.Location = new System.Drawing.Point(52, 68);
            this.CommentTextBox1.Margin = new System.Windows.Forms.Padding(4);
            this.CommentTextBox1.Name = "CommentTextBox1";
            this.CommentTextBox1.Size = new System.Drawing.Size(148, 22);
            this.CommentTextBox1.TabIndex = 3;
            this.CommentTextBox1.Text = "Sound1";
            this.CommentTextBox1.Leave += new System.EventHandler(this.CommentTextBox1_Leave);
            // 
            // SoundListDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(701, 608);
            this.Controls.Add(this.CommentTextBox0);
            this.Controls.Add(this.CommentTextBox15);
            this.Controls.Add(this.CommentTextBox14);
            this.Controls.Add(this.CommentTextBox13);
            this.Controls.Add(this.CommentTextBox12);
            this.Controls.Add(this.CommentTextBox11);
            this.Controls.Add(this.CommentTextBox10);
            this.Controls.Add(this.CommentTextBox9);
            this.Controls.Add(this.CommentTextBox8);
            this.Controls.Add(this.CommentTextBox7);
            this.Controls.Add(this.CommentTextBox6);
            this.Controls.Add(this.CommentTextBox5);
            this.Controls.Add(this.CommentTextBox4);
            this.Controls.Add(this.CommentTextBox3);
            this.Controls.Add(this.CommentTextBox2);
            this.Controls.Add(this.CommentTextBox1);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.RefButton0);
            this.Controls.Add(this.FileNameTextBox0);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.RefButton15);
            this.Controls.Add(this.FileNameTextBox15);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.RefButton14);
            this.Controls.Add(this.FileNameTextBox14);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.RefButton13);
            this.Controls.Add(this.FileNameTextBox13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.RefButton12);
            this.Controls.Add(this.FileNameTextBox12);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.RefButton11);
            this.Controls.Add(this.FileNameTextBox11);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.RefButton10);
            this.Controls.Add(this.FileNameTextBox10);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.RefButton9);
            this.Controls.Add(this.FileNameTextBox9);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.RefButton8);
            this.Controls.Add(this.FileNameTextBox8);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.RefButton7);
            this.Controls.Add(this.FileNameTextBox7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.RefButton6);
            this.Controls.Add(this.FileNameTextBox6);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.RefButton5);
            this.Controls.Add(this.FileNameTextBox5);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.RefButton4);
            this.Controls.Add(this.FileNameTextBox4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.RefButton3);
            this.Controls.Add(this.FileNameTextBox3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.RefButton2);
            this.Controls.Add(this.FileNameTextBox2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.RefButton1);
            this.Controls.Add(this.FileNameTextBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ClearButton);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SoundListDialog";
            this.Text = "サウンドリスト";
            this.Load += new System.EventHandler(this.SoundListDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        public const int LIST_NUM = 16;
        private System.Windows.Forms.Button ClearButton;
        private System.Windows.Forms.Button CancelButton;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox FileNameTextBox1;
        private System.Windows.Forms.Button RefButton1;
        private System.Windows.Forms.Button RefButton2;
        private System.Windows.Forms.TextBox FileNameTextBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button RefButton4;
        private System.Windows.Forms.TextBox FileNameTextBox4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button RefButton3;
        private System.Windows.Forms.TextBox FileNameTextBox3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button RefButton8;
        private System.Windows.Forms.TextBox FileNameTextBox8;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button RefButton7;
        private System.Windows.Forms.TextBox FileNameTextBox7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button RefButton6;
        private System.Windows.Forms.TextBox FileNameTextBox6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button RefButton5;
        private System.Windows.Forms.TextBox FileNameTextBox5;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button RefButton0;
        private System.Windows.Forms.TextBox FileNameTextBox0;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button RefButton15;
        private System.Windows.Forms.TextBox FileNameTextBox15;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button RefButton14;
        private System.Windows.Forms.TextBox FileNameTextBox14;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button RefButton13;
        private System.Windows.Forms.TextBox FileNameTextBox13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button RefButton12;
        private System.Windows.Forms.TextBox FileNameTextBox12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button RefButton11;
        private System.Windows.Forms.TextBox FileNameTextBox11;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Button RefButton10;
        private System.Windows.Forms.TextBox FileNameTextBox10;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button RefButton9;
        private System.Windows.Forms.TextBox FileNameTextBox9;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox CommentTextBox0;
        private System.Windows.Forms.TextBox CommentTextBox15;
        private System.Windows.Forms.TextBox CommentTextBox14;
        private System.Windows.Forms.TextBox CommentTextBox13;
        private System.Windows.Forms.TextBox CommentTextBox12;
        private System.Windows.Forms.TextBox CommentTextBox11;
        private System.Windows.Forms.TextBox CommentTextBox10;
        private System.Windows.Forms.TextBox CommentTextBox9;
        private System.Windows.Forms.TextBox CommentTextBox8;
        private System.Windows.Forms.TextBox CommentTextBox7;
        private System.Windows.Forms.TextBox CommentTextBox6;
        private System.Windows.Forms.TextBox CommentTextBox5;
        private System.Windows.Forms.TextBox CommentTextBox4;
        private System.Windows.Forms.TextBox CommentTextBox3;
        private System.Windows.Forms.TextBox CommentTextBox2;
        private System.Windows.Forms.TextBox CommentTextBox1;
    }
}
