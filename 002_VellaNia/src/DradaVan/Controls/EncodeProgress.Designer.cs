using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using VellaNia.DradaVan.Encode;
using VellaNia.DradaVan.Objects;
using VellaNia.DradaVan.Properties;
using VellaNia.BrireRen.Converters.ZalroLia;
using System.IO;

namespace VellaNia.DradaVan.Controls
{
    /// <summary>
    /// 配置・編集ビジュアルコンポーネント: etc Encoder
    /// </summary>
    public class EncodeProgress : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private VellaNia.DradaVan.Encode.BuildState curBuildState;
        private int totalEncFileLength=0;
        private int completedFileLength = 0;
        private string prepProgressMessage = string.Empty; // ログ制御用：前回メッセージ
        private bool skipSameContentMessage = true;

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label_progress;
        private System.Windows.Forms.ProgressBar progressBar_enc;
        private System.Windows.Forms.Label label_filesProgress;
        private System.Windows.Forms.TextBox textBox_progress;
        private System.Windows.Forms.RichTextBox richTextBox1;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EncodeProgress()
            : base()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// BuildStateをセット
        /// </summary>
        public BuildState CurBuildState
        {
            get { return curBuildState; }
            set { curBuildState = value; }
        }

        /// <summary>
        /// 冗長な同内容メッセージを除外
        /// </summary>
        [DefaultValue(true)]
        public bool SkipSameContentMessage
        {
            get { return this.skipSameContentMessage; }
            set { this.skipSameContentMessage = value; }
        }

        /// <summary>
        /// 「実行状況」メッセージをセットし、ログへの追記
        /// </summary>
        /// <param name="message"></param>
        public void SetProgressMessage(string message)
        {
            if(!string.IsNullOrEmpty(message))
            {
                this.textBox_progress.Text = message;
                this.AppendLogMessage(message);
            }
        }

        /// <summary>
        /// ログへ直接メッセージ追記
        /// </summary>
        /// <param name="message"></param>
        public void AppendLogMessage(string message)
        {
            if (this.SkipSameContentMessage && string.Equals(message, this.prepProgressMessage))
            {
                return;
            }
            this.prepProgressMessage = message;

            DateTime time = DateTime.Now;
            string timeStr = string.Format("{0} :  ", time.ToLongTimeString());
            message = message.Replace("\r\n", "\n");

            var msgLines = message.Split('\n');
            if (msgLines.Length > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(timeStr);
                sb.AppendLine(msgLines[0]);// １行目は場所を空けない
                for (int i = 1; i < msgLines.Length; i++)
                {
                    sb.Append("             "); // 空白で字下げ
                    sb.AppendLine(msgLines[i]);
                }
                this.richTextBox1.AppendText(sb.ToString());
                this.richTextBox1.SelectionStart = this.richTextBox1.Text.Length; //caret position
                this.richTextBox1.ScrollToCaret();
            }
        }

        /// <summary>
        /// エンコード状況バー初期化
        /// </summary>
        /// <param name="totalEncFileLen"></param>
        public void InitProgress(int totalEncFileLen)
        {
            this.totalEncFileLength = totalEncFileLen;
            this.completedFileLength = 0;

            this.label_progress.Text = "0.0 %";
            this.label_filesProgress.Text = string.Format("{0:#,##0}/{1:#,##0}", this.completedFileLength, this.totalEncFileLength);
        }

        /// <summary>
        /// エンコード状況バー更新
        /// </summary>
        public void ProgressChanging(EncodeState state, int progressPersentage, int totalProgressPersentage, int completedFileLength, string inputFile, string outputFile)
        {
            string message = string.Empty;
            switch (state)
            {
                case EncodeState.FileRead:
                    message = string.Format(Resources.EncodeStateFileEncoding, Path.GetFileName(inputFile), state);
                    break;

                case EncodeState.Resampling:
                    message = string.Format(Resources.EncodeStateFileEncoding, Path.GetFileName(inputFile), state);
                    break;

                case EncodeState.Encoding:
                    message = string.Format(Resources.EncodeStateFileEncoding, Path.GetFileName(inputFile));
                    break;

                case EncodeState.CpkPacking:
                    this.progressBar_enc.Value = progressPersentage;
                    message = string.Format(Resources.EncodeStateCpkPacking, Path.GetFileName(outputFile));
                    this.Text = Resources.CpkPacking;
                    break;

                case EncodeState.ComplitedPackedCpk:
                    this.Text = Resources.CpkPacking;
                    this.textBox_progress.Text = string.Format(Resources.EncodeStateCpkPacking, Path.GetFileName(outputFile));
                    break;

                case EncodeState.Complited:
                    if (this.progressBar_enc.Value < this.progressBar_enc.Maximum)
                    {
                        this.progressBar_enc.Value += 1;
                    }
                    break;

                case EncodeState.FileOpenError:
                    message = string.Format(Resources.FileOpenError, Path.GetFileName(inputFile));
                    break;

                case EncodeState.FilWriteError:
                    message = string.Format(Resources.FileWriteError, Path.GetFileName(outputFile));
                    break;

                case EncodeState.EncodeError:
                    message = state.ToString();
                    break;

                case EncodeState.Ready:
                case EncodeState.Stop:
                case EncodeState.AllComplited:
                default:
                    break;
            }

            if(!string.IsNullOrEmpty(message))
            {
                this.SetProgressMessage(message); // 表示枠にはメッセージを常に上書き表示
            }

            this.completedFileLength = completedFileLength;

            //全体進捗ゲージ最大値を100に統一
            if (this.progressBar_enc.Maximum != 100)
            {
                this.progressBar_enc.Maximum = 100;
            }

            //進捗ゲージ
            if (state != EncodeState.CpkPacking)
            {
                if (totalProgressPersentage < this.progressBar_enc.Maximum && this.progressBar_enc.Value != totalProgressPersentage)
                {
                    this.progressBar_enc.Value = totalProgressPersentage;
                }
            }

            // 数値進捗状況
            this.label_filesProgress.Text = string.Format("{0:#,##0}/{1:#,##0}", this.completedFileLength, this.totalEncFileLength);

            //パーセンテージ
            this.label_progress.Text = (this.progressBar_enc.Value > 0) 
                ? string.Format("{0:F1} %", this.progressBar_enc.Value) : "0.0 %";
        }

        /// <summary>
        /// すべて完了
        /// </summary>
        public void Completed()
        {
            this.progressBar_enc.Value = this.progressBar_enc.Maximum;
            this.label_filesProgress.Text = string.Format("{0:#,##0}/{1:#,##0}", this.completedFileLength, this.totalEncFileLength);
            this.label_progress.Text = (this.progressBar_enc.Value > 0)
                ? string.Format("{0:F1} %", (this.progressBar_enc.Value * 100.0) / this.progressBar_enc.Maximum) : "0.0 %";
        }

        /// <summary>
        /// 使用されているすべてのリソースをクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true。アンマネージ リソースだけが破棄される場合は false。</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncodeProgress));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label_progress = new System.Windows.Forms.Label();
            this.progressBar_enc = new System.Windows.Forms.ProgressBar();
            this.label_filesProgress = new System.Windows.Forms.Label();
            this.textBox_progress = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.richTextBox1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label_progress);
            this.groupBox1.Controls.Add(this.progressBar_enc);
            this.groupBox1.Controls.Add(this.label_filesProgress);
            this.groupBox1.Controls.Add(this.textBox_progress);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.richTextBox1.ForeColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.Name = "richTextBox1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label_progress
            // 
            resources.ApplyResources(this.label_progress, "label_progress");
            this.label_progress.Name = "label_progress";
            // 
            // progressBar_enc
            // 
            resources.ApplyResources(this.progressBar_enc, "progressBar_enc");
            this.progressBar_enc.Name = "progressBar_enc";
            // 
            // label_filesProgress
            // 
            resources.ApplyResources(this.label_filesProgress, "label_filesProgress");
            this.label_filesProgress.Name = "label_filesProgress";
            // 
            // textBox_progress
            // 
            resources.ApplyResources(this.textBox_progress, "textBox_progress");
            this.textBox_progress.Name = "textBox_progress";
            this.textBox_progress.ReadOnly = true;
            // 
            // EncodeProgress
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "EncodeProgress";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
