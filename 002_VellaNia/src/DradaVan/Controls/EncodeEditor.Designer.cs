using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using VellaNia.DradaVan.Objects;

namespace VellaNia.DradaVan.Controls
{
    public class EncodeEditor : DradaVanControlBase, IEncodeEditor
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region コンストラクタ
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EncodeEditor()
            : base()
        {
            this.InitializeComponent();

            // バインディング前にバインド・リソースを設定
            var lookup = new BindingSource();
            lookup.DataSource = typeof(System.Collections.Generic.KeyValuePair<string, VellaNia.BrireRen.Converters.ZalroLia.LoopInterpretation>);
            var names = System.Enum.GetValues(typeof(VellaNia.BrireRen.Converters.ZalroLia.LoopInterpretation));
            foreach (VellaNia.BrireRen.Converters.ZalroLia.LoopInterpretation name in names)
            {
                var memInfo = name.GetType();
                var fieldInfo = memInfo.GetField(name.ToString());
                var attributes = fieldInfo.GetCustomAttributes(false);
                if (attributes != null && attributes.Length > 0)
                {
                    //DescriptionAttribute列挙型名に付けた属性を取得
                    var attribute = attributes[0] as System.ComponentModel.DescriptionAttribute;
                    if (attribute != null)
                    {
                        var kvp = new System.Collections.Generic.KeyValuePair<string, VellaNia.BrireRen.Converters.ZalroLia.LoopInterpretation>(attribute.Description, name);
                        lookup.Add(kvp);
                    }
                }
            }

            // ComboBoxのバインディング
            this.comboBox_loopInterpretation.DisplayMember = "Key";
            this.comboBox_loopInterpretation.ValueMember = "Value";
            this.comboBox_loopInterpretation.DataSource = lookup;

            this.comboBox_srate.DataBindings.Add("SelectedValue", this, "SelectedResamplingIndex", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.comboBox_loopInterpretation.DataBindings.Add("SelectedValue", this, "SelectedLoopInterpretation", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.comboBox_loopInterpretation.DataBindings.Add("Visible", this, "ShowLoopInterpretation", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.label_loopSetting.DataBindings.Add("Visible", this, "ShowLoopInterpretation", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
        }

        #endregion

        #region イベント

        /// <summary>
        /// SelectedLoopInterpretationプロパティが変更されたときに発生します。
        /// </summary>
        [Category("プロパティ変更")]
        [Description("SelectedLoopInterpretation プロパティが変更されたときに発生します。")]
        public event EventHandler SelectedLoopInterpretationChanged;

        /// <summary>
        /// SelectedLoopInterpretation プロパティが変更されたときに発生します。
        /// </summary>
        /// <param name="e">イベント引数。</param>
        protected void OnSelectedLoopInterpretationChanged(EventArgs e)
        {
            if (SelectedLoopInterpretationChanged != null)
            {
                SelectedLoopInterpretationChanged(this, e);
            }
        }
        #endregion
        #region プロパティ

        private Objects.FensaRaResamplingRateObject[] resamplingRateTable;
        [DefaultValue(null)]
        public Objects.FensaRaResamplingRateObject[] ResamplingRateTable
        {
            get { return resamplingRateTable; }
            set
            {
                resamplingRateTable = value;

                // バインディング前にバインド・リソースを設定
                var lookup = new BindingSource();
                lookup.DataSource = typeof(System.Collections.Generic.KeyValuePair<string, int>);

                List<VellaNia.DradaVan.Objects.FensaRaResamplingRateObject> listResamplingRateTable = new List<Objects.FensaRaResamplingRateObject>(this.ResamplingRateTable);
                listResamplingRateTable.Sort((x, y) => x.DisplayIndex - y.DisplayIndex);

                for (int i = 0; i < listResamplingRateTable.Count; i++)
                {
                    lookup.Add(new System.Collections.Generic.KeyValuePair<string, int>(
                        listResamplingRateTable[i].Display, listResamplingRateTable[i].Index));
                }

                // ComboBoxのバインディング
                this.comboBox_srate.DisplayMember = "Key";
                this.comboBox_srate.ValueMember = "Value";
                this.comboBox_srate.DataSource = lookup;
            }
        }

        public int SelectedResamplingRate
        {
            get
            {
                if (resamplingRateTable == null)
                {
                    return 0;
                }
                return resamplingRateTable[this.selectedResamplingIndex].Value;
            }
        }

        private int selectedResamplingIndex = -1;
        [DefaultValue(-1)]
        public int SelectedResamplingIndex
        {
            get { return selectedResamplingIndex; }
            set
            {
                if(value != this.selectedResamplingIndex)
                {
                    this.selectedResamplingIndex = value;
                    this.comboBox_srate.SelectedValue = value;
                    this.OnPropertyChanged("SelectedResamplingIndex"); 
                }
            }
        }

        private VellaNia.BrireRen.Converters.ZalroLia.LoopInterpretation selectedLoopInterpretation;
        [DefaultValue(typeof(VellaNia.BrireRen.Converters.ZalroLia.LoopInterpretation), "UseAllMarkers")]
        public VellaNia.BrireRen.Converters.ZalroLia.LoopInterpretation SelectedLoopInterpretation
        {
            get { return selectedLoopInterpretation; }
            set 
            {
                if (value != this.selectedLoopInterpretation)
                {
                    this.selectedLoopInterpretation = value;
                    this.OnSelectedLoopInterpretationChanged(EventArgs.Empty);
                } 
            }
        }

        VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs complessType = VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.Non;
        public VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs ComplessType
        {
            get { return complessType; }
            set
            {
                if (value != this.complessType)
                {
                    this.complessType = value;

                    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncodeEditor));
                    var sourceString = resources.GetString("label_header.Text");
                    var attr = (System.ComponentModel.CategoryAttribute)System.Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()),typeof(System.ComponentModel.CategoryAttribute));
                    this.label_header.Text = attr.Category + sourceString;
                }
            }
        }
       
        private int bankIndex = -1;
        [DefaultValue(-1)]
        public int BankIndex
        {
            get { return bankIndex; }
            set
            {
                bankIndex = value;
            }
        }

        private bool showLoopInterpretation = true;
        [DefaultValue(true)]
        public bool ShowLoopInterpretation
        {
            get { return showLoopInterpretation; }
            set
            {
                if(value != this.showLoopInterpretation)
                {
                    this.showLoopInterpretation = value;
                    this.OnPropertyChanged("ShowLoopInterpretation"); 
                }
            }
        }
        #endregion

        #region パブリックメソッド

        protected override void OnItemPropertyChanged(ItemPropertyChangedEventArgs e)
        {
            base.OnItemPropertyChanged(e);
            
            foreach(var item in e.Items)
            {
                if( item.Target is VellaNia.DradaVan.Objects.FensaRaSoundBank)
                {
                    var bank = (VellaNia.DradaVan.Objects.FensaRaSoundBank)item.Target;
                    if (bank.BankId == this.BankIndex)
                    {
                        //サンプリングレート変更
                        if(bank.SelectedResamplingRateIndex != this.SelectedResamplingIndex)
                        {
                            this.SelectedResamplingIndex = bank.SelectedResamplingRateIndex;
                        }

                        //ループ設定変更
                        if (bank.LoopInterpretation!=this.SelectedLoopInterpretation)
                        {
                            this.SelectedLoopInterpretation = bank.LoopInterpretation;
                        }
                    }
                }
            }
        }
        
        protected override void OnSelectedSoundBankChanged(EventArgs e)
        {
        }

        #endregion

        #region UIイベント

        private void comboBox_srate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.AeComponentManager != null)
            {
                VellaNia.DradaVan.Objects.FensaRaSoundBank encSoundBank = this.Tag as VellaNia.DradaVan.Objects.FensaRaSoundBank;
                if (encSoundBank != null && encSoundBank.BankId == this.BankIndex)
                {
                    if (encSoundBank.SelectedResamplingRateIndex != this.SelectedResamplingIndex)
                    {
                        this.AeComponentManager.ChangeSourceOfResamplingRate(this, encSoundBank, false, this.SelectedResamplingIndex);
                    }
                }
            }
        }

        private void comboBox_loopInterpretation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.AeComponentManager != null)
            {
                VellaNia.DradaVan.Objects.FensaRaSoundBank encSoundBank = this.Tag as VellaNia.DradaVan.Objects.FensaRaSoundBank;
                if (encSoundBank != null && encSoundBank.BankId == this.BankIndex)
                {
                    if(encSoundBank.LoopInterpretation != this.SelectedLoopInterpretation)
                    {
                        this.AeComponentManager.ChangeSelectedLoopInterpretation(this, encSoundBank, this.SelectedLoopInterpretation);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// 使用されているすべてのリソースをクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージリソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncodeEditor));
            this.panel1 = new System.Windows.Forms.Panel();
            this.label_loopSetting = new System.Windows.Forms.Label();
            this.comboBox_loopInterpretation = new System.Windows.Forms.ComboBox();
            this.label_re = new System.Windows.Forms.Label();
            this.comboBox_srate = new System.Windows.Forms.ComboBox();
            this.label_header = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.DarkGray;
            this.panel1.Controls.Add(this.label_loopSetting);
            this.panel1.Controls.Add(this.comboBox_loopInterpretation);
            this.panel1.Controls.Add(this.label_re);
            this.panel1.Controls.Add(this.comboBox_srate);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label_loopSetting
            // 
            resources.ApplyResources(this.label_loopSetting, "label_loopSetting");
            this.label_loopSetting.Name = "label_loopSetting";
            // 
            // comboBox_loopInterpretation
            // 
            this.comboBox_loopInterpretation.BackColor = System.Drawing.Color.Gainsboro;
            this.comboBox_loopInterpretation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_loopInterpretation, "comboBox_loopInterpretation");
            this.comboBox_loopInterpretation.FormattingEnabled = true;
            this.comboBox_loopInterpretation.Name = "comboBox_loopInterpretation";
            this.comboBox_loopInterpretation.SelectedIndexChanged += new System.EventHandler(this.comboBox_loopInterpretation_SelectedIndexChanged);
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
            this.comboBox_srate.SelectedIndexChanged += new System.EventHandler(this.comboBox_srate_SelectedIndexChanged);
            // 
            // label_header
            // 
            this.label_header.BackColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.label_header, "label_header");
            this.label_header.Name = "label_header";
            // 
            // EncodeEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label_header);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "EncodeEditor";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label_re;
        private System.Windows.Forms.ComboBox comboBox_srate;
        private System.Windows.Forms.Label label_header;
        private System.Windows.Forms.Label label_loopSetting;
        private System.Windows.Forms.ComboBox comboBox_loopInterpretation;
        #region IEncodeEditor メンバ

        object IEncodeEditor.Tag
        {
            get
            {
                return this.Tag;
            }
            set
            {
                this.Tag = value;
            }
        }

        #endregion
    }
}
