using System;
using System.IO;
using System.Windows.Forms;

namespace StradaEmb
{
    partial class StradaEmb
    {
        private System.Windows.Forms.Panel PannelMain;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button ButtonConnect;
        private System.Windows.Forms.TextBox TextRecv;


        /// <summary>
        /// コンポーネント デザイナで使用される変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用されているすべてのリソースをクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true。破棄しない場合は false。</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StradaEmb));
            this.PannelMain = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.TextRecv = new System.Windows.Forms.TextBox();
            this.ButtonConnect = new System.Windows.Forms.Button();
            this.TransitionGroup = new System.Windows.Forms.GroupBox();
            this.CameraON = new System.Windows.Forms.Button();
            this.CameraOFF = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.TransPage = new System.Windows.Forms.Button();
            this.TransNameList = new System.Windows.Forms.ComboBox();
            this.NumGroup = new System.Windows.Forms.GroupBox();
            this.NumMax = new System.Windows.Forms.TextBox();
            this.NumMin = new System.Windows.Forms.TextBox();
            this.NumAuto = new System.Windows.Forms.Button();
            this.NumParam = new System.Windows.Forms.TextBox();
            this.NumSet = new System.Windows.Forms.Button();
            this.NumList = new System.Windows.Forms.ComboBox();
            this.NumTrack = new System.Windows.Forms.TrackBar();
            this.ParamGroup = new System.Windows.Forms.GroupBox();
            this.ParamAuto = new System.Windows.Forms.Button();
            this.ParamMax = new System.Windows.Forms.TextBox();
            this.ParamMin = new System.Windows.Forms.TextBox();
            this.ParamParam = new System.Windows.Forms.TextBox();
            this.ParamTrack = new System.Windows.Forms.TrackBar();
            this.ParamSet = new System.Windows.Forms.Button();
            this.ParamList = new System.Windows.Forms.ComboBox();
            this.PannelMain.SuspendLayout();
            this.panel2.SuspendLayout();
            this.TransitionGroup.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.NumGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumTrack)).BeginInit();
            this.ParamGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ParamTrack)).BeginInit();
            this.SuspendLayout();
            // 
            // PannelMain
            // 
            this.PannelMain.AllowDrop = true;
            this.PannelMain.BackColor = System.Drawing.SystemColors.Window;
            this.PannelMain.Controls.Add(this.label1);
            this.PannelMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.PannelMain.Location = new System.Drawing.Point(0, 45);
            this.PannelMain.Name = "PannelMain";
            this.PannelMain.Size = new System.Drawing.Size(354, 41);
            this.PannelMain.TabIndex = 1;
            this.PannelMain.DragDrop += new System.Windows.Forms.DragEventHandler(this.PannelMain_DragDrop);
            this.PannelMain.DragEnter += new System.Windows.Forms.DragEventHandler(this.PannelMain_DragEnter);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(109, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(135, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Drop here AEB/APE File.";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.TextRecv);
            this.panel2.Controls.Add(this.ButtonConnect);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(354, 45);
            this.panel2.TabIndex = 0;
            // 
            // TextRecv
            // 
            this.TextRecv.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TextRecv.Location = new System.Drawing.Point(81, 15);
            this.TextRecv.MaxLength = 32;
            this.TextRecv.Name = "TextRecv";
            this.TextRecv.ReadOnly = true;
            this.TextRecv.Size = new System.Drawing.Size(261, 19);
            this.TextRecv.TabIndex = 1;
            this.TextRecv.TabStop = false;
            // 
            // ButtonConnect
            // 
            this.ButtonConnect.Location = new System.Drawing.Point(13, 13);
            this.ButtonConnect.Name = "ButtonConnect";
            this.ButtonConnect.Size = new System.Drawing.Size(58, 23);
            this.ButtonConnect.TabIndex = 0;
            this.ButtonConnect.Text = "Connect";
            this.ButtonConnect.UseVisualStyleBackColor = true;
            this.ButtonConnect.Click += new System.EventHandler(this.ButtonConnect_Click);
            // 
            // TransitionGroup
            // 
            this.TransitionGroup.Controls.Add(this.CameraOFF);
            this.TransitionGroup.Controls.Add(this.CameraON);
            this.TransitionGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.TransitionGroup.Location = new System.Drawing.Point(0, 86);
            this.TransitionGroup.Name = "TransitionGroup";
            this.TransitionGroup.Size = new System.Drawing.Size(354, 81);
            this.TransitionGroup.TabIndex = 3;
            this.TransitionGroup.TabStop = false;
            this.TransitionGroup.Text = "カメラ";
            // 
            // CameraON
            // 
            this.CameraON.Location = new System.Drawing.Point(192, 18);
            this.CameraON.Name = "CameraON";
            this.CameraON.Size = new System.Drawing.Size(75, 49);
            this.CameraON.TabIndex = 4;
            this.CameraON.Text = "ON";
            this.CameraON.UseVisualStyleBackColor = true;
            this.CameraON.Click += new System.EventHandler(this.CameraON_Click);
            // 
            // CameraOFF
            // 
            this.CameraOFF.Location = new System.Drawing.Point(273, 18);
            this.CameraOFF.Name = "CameraOFF";
            this.CameraOFF.Size = new System.Drawing.Size(75, 49);
            this.CameraOFF.TabIndex = 5;
            this.CameraOFF.Text = "OFF";
            this.CameraOFF.UseVisualStyleBackColor = true;
            this.CameraOFF.Click += new System.EventHandler(this.CameraOFF_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.TransPage);
            this.groupBox1.Controls.Add(this.TransNameList);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 167);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(354, 100);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "画面";
            // 
            // TransPage
            // 
            this.TransPage.Location = new System.Drawing.Point(273, 45);
            this.TransPage.Name = "TransPage";
            this.TransPage.Size = new System.Drawing.Size(75, 49);
            this.TransPage.TabIndex = 4;
            this.TransPage.Text = "切り替え";
            this.TransPage.UseVisualStyleBackColor = true;
            this.TransPage.Click += new System.EventHandler(this.TransPage_Click);
            // 
            // TransNameList
            // 
            this.TransNameList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TransNameList.FormattingEnabled = true;
            this.TransNameList.Location = new System.Drawing.Point(6, 19);
            this.TransNameList.Name = "TransNameList";
            this.TransNameList.Size = new System.Drawing.Size(342, 20);
            this.TransNameList.TabIndex = 0;
            // 
            // NumGroup
            // 
            this.NumGroup.Controls.Add(this.NumMax);
            this.NumGroup.Controls.Add(this.NumMin);
            this.NumGroup.Controls.Add(this.NumAuto);
            this.NumGroup.Controls.Add(this.NumParam);
            this.NumGroup.Controls.Add(this.NumSet);
            this.NumGroup.Controls.Add(this.NumList);
            this.NumGroup.Controls.Add(this.NumTrack);
            this.NumGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.NumGroup.Location = new System.Drawing.Point(0, 267);
            this.NumGroup.Name = "NumGroup";
            this.NumGroup.Size = new System.Drawing.Size(354, 126);
            this.NumGroup.TabIndex = 5;
            this.NumGroup.TabStop = false;
            this.NumGroup.Text = "数値";
            // 
            // NumMax
            // 
            this.NumMax.Location = new System.Drawing.Point(219, 44);
            this.NumMax.Name = "NumMax";
            this.NumMax.ReadOnly = true;
            this.NumMax.Size = new System.Drawing.Size(48, 19);
            this.NumMax.TabIndex = 3;
            this.NumMax.TabStop = false;
            this.NumMax.Text = "0";
            this.NumMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // NumMin
            // 
            this.NumMin.Location = new System.Drawing.Point(87, 44);
            this.NumMin.Name = "NumMin";
            this.NumMin.ReadOnly = true;
            this.NumMin.Size = new System.Drawing.Size(48, 19);
            this.NumMin.TabIndex = 2;
            this.NumMin.TabStop = false;
            this.NumMin.Text = "0";
            this.NumMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // NumAuto
            // 
            this.NumAuto.Location = new System.Drawing.Point(6, 44);
            this.NumAuto.Name = "NumAuto";
            this.NumAuto.Size = new System.Drawing.Size(75, 75);
            this.NumAuto.TabIndex = 1;
            this.NumAuto.Text = "おまかせ";
            this.NumAuto.UseVisualStyleBackColor = true;
            this.NumAuto.Click += new System.EventHandler(this.NumAuto_Click);
            // 
            // NumParam
            // 
            this.NumParam.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.NumParam.Location = new System.Drawing.Point(145, 101);
            this.NumParam.Name = "NumParam";
            this.NumParam.Size = new System.Drawing.Size(63, 19);
            this.NumParam.TabIndex = 5;
            this.NumParam.Text = "0";
            this.NumParam.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.NumParam.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumParam_KeyPress);
            // 
            // NumSet
            // 
            this.NumSet.Location = new System.Drawing.Point(273, 44);
            this.NumSet.Name = "NumSet";
            this.NumSet.Size = new System.Drawing.Size(75, 75);
            this.NumSet.TabIndex = 6;
            this.NumSet.Text = "設定";
            this.NumSet.UseVisualStyleBackColor = true;
            this.NumSet.Click += new System.EventHandler(this.NumSet_Click);
            // 
            // NumList
            // 
            this.NumList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.NumList.FormattingEnabled = true;
            this.NumList.Location = new System.Drawing.Point(6, 18);
            this.NumList.Name = "NumList";
            this.NumList.Size = new System.Drawing.Size(342, 20);
            this.NumList.TabIndex = 0;
            this.NumList.SelectedIndexChanged += new System.EventHandler(this.NumList_SelectedIndexChanged);
            // 
            // NumTrack
            // 
            this.NumTrack.Location = new System.Drawing.Point(87, 69);
            this.NumTrack.Maximum = 100;
            this.NumTrack.Name = "NumTrack";
            this.NumTrack.Size = new System.Drawing.Size(180, 45);
            this.NumTrack.TabIndex = 4;
            this.NumTrack.TickFrequency = 10;
            this.NumTrack.Scroll += new System.EventHandler(this.NumTrack_Scroll);
            // 
            // ParamGroup
            // 
            this.ParamGroup.Controls.Add(this.ParamAuto);
            this.ParamGroup.Controls.Add(this.ParamMax);
            this.ParamGroup.Controls.Add(this.ParamMin);
            this.ParamGroup.Controls.Add(this.ParamParam);
            this.ParamGroup.Controls.Add(this.ParamTrack);
            this.ParamGroup.Controls.Add(this.ParamSet);
            this.ParamGroup.Controls.Add(this.ParamList);
            this.ParamGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.ParamGroup.Location = new System.Drawing.Point(0, 393);
            this.ParamGroup.Name = "ParamGroup";
            this.ParamGroup.Size = new System.Drawing.Size(354, 126);
            this.ParamGroup.TabIndex = 7;
            this.ParamGroup.TabStop = false;
            this.ParamGroup.Text = "パラメータ制御";
            // 
            // ParamAuto
            // 
            this.ParamAuto.Location = new System.Drawing.Point(6, 44);
            this.ParamAuto.Name = "ParamAuto";
            this.ParamAuto.Size = new System.Drawing.Size(75, 75);
            this.ParamAuto.TabIndex = 3;
            this.ParamAuto.Text = "おまかせ";
            this.ParamAuto.UseVisualStyleBackColor = true;
            this.ParamAuto.Click += new System.EventHandler(this.ParamAuto_Click);
            // 
            // ParamMax
            // 
            this.ParamMax.Location = new System.Drawing.Point(219, 44);
            this.ParamMax.Name = "ParamMax";
            this.ParamMax.ReadOnly = true;
            this.ParamMax.Size = new System.Drawing.Size(48, 19);
            this.ParamMax.TabIndex = 2;
            this.ParamMax.TabStop = false;
            this.ParamMax.Text = "0";
            this.ParamMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // ParamMin
            // 
            this.ParamMin.Location = new System.Drawing.Point(87, 45);
            this.ParamMin.Name = "ParamMin";
            this.ParamMin.ReadOnly = true;
            this.ParamMin.Size = new System.Drawing.Size(48, 19);
            this.ParamMin.TabIndex = 1;
            this.ParamMin.TabStop = false;
            this.ParamMin.Text = "0";
            this.ParamMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // ParamParam
            // 
            this.ParamParam.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ParamParam.Location = new System.Drawing.Point(145, 100);
            this.ParamParam.Name = "ParamParam";
            this.ParamParam.Size = new System.Drawing.Size(63, 19);
            this.ParamParam.TabIndex = 5;
            this.ParamParam.Text = "0";
            this.ParamParam.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ParamParam.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ParamParam_KeyPress);
            // 
            // ParamTrack
            // 
            this.ParamTrack.Location = new System.Drawing.Point(87, 69);
            this.ParamTrack.Maximum = 100;
            this.ParamTrack.Name = "ParamTrack";
            this.ParamTrack.Size = new System.Drawing.Size(180, 45);
            this.ParamTrack.TabIndex = 4;
            this.ParamTrack.TickFrequency = 10;
            this.ParamTrack.Scroll += new System.EventHandler(this.ParamTrack_Scroll);
            // 
            // ParamSet
            // 
            this.ParamSet.Location = new System.Drawing.Point(273, 45);
            this.ParamSet.Name = "ParamSet";
            this.ParamSet.Size = new System.Drawing.Size(75, 75);
            this.ParamSet.TabIndex = 6;
            this.ParamSet.Text = "設定";
            this.ParamSet.UseVisualStyleBackColor = true;
            this.ParamSet.Click += new System.EventHandler(this.ParamSet_Click);
            // 
            // ParamList
            // 
            this.ParamList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ParamList.FormattingEnabled = true;
            this.ParamList.Location = new System.Drawing.Point(6, 18);
            this.ParamList.Name = "ParamList";
            this.ParamList.Size = new System.Drawing.Size(342, 20);
            this.ParamList.TabIndex = 0;
            this.ParamList.SelectedIndexChanged += new System.EventHandler(this.ParamList_SelectedIndexChanged);
            // 
            // StradaEmb
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(354, 525);
            this.Controls.Add(this.ParamGroup);
            this.Controls.Add(this.NumGroup);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.TransitionGroup);
            this.Controls.Add(this.PannelMain);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StradaEmb";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Strada Embedded";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.StradaEmb_FormClosed);
            this.PannelMain.ResumeLayout(false);
            this.PannelMain.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.TransitionGroup.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.NumGroup.ResumeLayout(false);
            this.NumGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumTrack)).EndInit();
            this.ParamGroup.ResumeLayout(false);
            this.ParamGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ParamTrack)).EndInit();
            this.ResumeLayout(false);

        }
        private System.Windows.Forms.GroupBox TransitionGroup;
        private System.Windows.Forms.Button CameraON;
        private System.Windows.Forms.Button CameraOFF;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button TransPage;
        private System.Windows.Forms.ComboBox TransNameList;
        private System.Windows.Forms.GroupBox NumGroup;
        private System.Windows.Forms.TextBox NumMax;
        private System.Windows.Forms.TextBox NumMin;
        private System.Windows.Forms.Button NumAuto;
        private System.Windows.Forms.TextBox NumParam;
        private System.Windows.Forms.Button NumSet;
        private System.Windows.Forms.ComboBox NumList;
        private System.Windows.Forms.TrackBar NumTrack;
        private System.Windows.Forms.GroupBox ParamGroup;
        private System.Windows.Forms.Button ParamAuto;
        private System.Windows.Forms.TextBox ParamMax;
        private System.Windows.Forms.TextBox ParamMin;
        private System.Windows.Forms.TextBox ParamParam;
        private System.Windows.Forms.TrackBar ParamTrack;
        private System.Windows.Forms.Button ParamSet;
        private System.Windows.Forms.ComboBox ParamList;

        #endregion
    }
}
