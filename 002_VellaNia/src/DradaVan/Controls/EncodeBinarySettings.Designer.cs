namespace VellaNia.DradaVan.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using VellaNia.BrireRen.Converters.ZalroLia;
    using VellaNia.BrireRen.Utilities;
    using System.Reflection;
    using System.IO;

    public class EncodeBinarySettings : UserControl, INotifyPropertyChanged
    {
        private TargetType targetType;
        private bool makeAcbFile;
        private bool useIDtoContentsName;
        private DownMixMode downMixMode;
        private CharacterCodeTypes characterCodeType;
        private EnumFilePathType encodeLogPathType;

        private IContainer components;
        private Label label_charactorCodeType;
        private ComboBox comboBox_charactorCodeType;
        private Label label1;
        private CheckBox checkBox_settingPostProcess;
        private CheckBox checkBox_createHeaderFile;
        private Panel panel_logFilePathType;
        private RadioButton radioButton_absolutePath;
        private RadioButton radioButton_relativePath;
        private CheckBox checkBox_logFile;
        private ComboBox comboBox_downmixMode;
        private Label label_resamplingQuality;
        private Label label_downmixMode;
        private ComboBox comboBox_resamplingQuality;
        private Label label_keyCode;
        private ComboBox comboBox_target;
        private KeyCodeTextBox textBox_keyCode;
        private TextBox textBox_headerFilePath;
        private CheckBox checkBox_useIDtoContentsName;
        private CheckBox checkBox_outputAcbFile;
        private TextBox textBox_acbFile;
        private TextBox textBox_logFile;
        private CheckBox checkBox_contentsNameChangedtoID;

        private EnumQualityResampling quality = EnumQualityResampling.MinimumQuality;
        private bool isMakeHeaderFile = true;
        private bool makeLogFile = true;
        private bool isExtensionAddedToContentIdDefine = true;
        private string keyCode = string.Empty;

        public EncodeBinarySettings()
            : base()
        {
            this.InitializeComponent();
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [DefaultValue(typeof(TargetType), "ADX2")]
        public TargetType TargetType
        {
            get
            {
                return this.targetType;
            }

            set
            {
                if (value != this.targetType)
                {
                    this.targetType = value;
                    this.OnPropertyChanged("TargetType");
                }
            }
        }

        [DefaultValue(typeof(EnumQualityResampling), "MinimumQuality")]
        public EnumQualityResampling Quality
        {
            get
            {
                return this.quality;
            }

            set
            {
                if (value != this.quality)
                {
                    this.quality = value;
                    this.OnPropertyChanged("Quality");
                }
            }
        }

        [DefaultValue(false)]
        public bool MakeAcbFile
        {
            get
            {
                return this.makeAcbFile;
            }

            set
            {
                if (value != this.makeAcbFile)
                {
                    this.makeAcbFile = value;
                    this.OnPropertyChanged("MakeAcbFile");
                }
            }
        }

        [DefaultValue(true)]
        public bool MakeHeaderFile
        {
            get
            {
                return this.isMakeHeaderFile;
            }

            set
            {
                if (value != this.isMakeHeaderFile)
                {
                    this.isMakeHeaderFile = value;
                    this.OnPropertyChanged("MakeHeaderFile");
                }
            }
        }

        [DefaultValue(true)]
        public bool MakeLogFile
        {
            get
            {
                return this.makeLogFile;
            }

            set
            {
                if (value != this.makeLogFile)
                {
                    this.makeLogFile = value;
                    this.OnPropertyChanged("MakeLogFile");
                }
            }
        }

        [DefaultValue(true)]
        public bool IsExtensionAddedToContentIdDefine
        {
            get
            {
                return this.isExtensionAddedToContentIdDefine;
            }

            set
            {
                if (value != this.isExtensionAddedToContentIdDefine)
                {
                    this.isExtensionAddedToContentIdDefine = value;
                    this.OnPropertyChanged("IsExtensionAddedToContentIdDefine");
                }
            }
        }

        [DefaultValue(false)]
        public bool UseIDtoContentsName
        {
            get
            {
                return this.useIDtoContentsName;
            }

            set
            {
                if (value != this.useIDtoContentsName)
                {
                    this.useIDtoContentsName = value;
                    this.OnPropertyChanged("UseIDtoContentsName");
                }
            }
        }

        [DefaultValue("")]
        public string KeyCode
        {
            get
            {
                return this.keyCode;
            }

            set
            {
                if (value != this.keyCode)
                {
                    this.keyCode = value;
                    this.OnPropertyChanged("KeyCode");
                }
            }
        }

        [DefaultValue(typeof(DownMixMode), "None")]
        public DownMixMode DownMixMode
        {
            get
            {
                return this.downMixMode;
            }
            set {
                if (value != this.downMixMode)
                {
                    this.downMixMode = value;
                    this.OnPropertyChanged("DownMixMode");
                }
            }
        }

        [DefaultValue(typeof(CharacterCodeTypes), "Utf8")]
        public CharacterCodeTypes CharacterCodeType
        {
            get
            {
                return this.characterCodeType;
            }
            set
            {
                if (value != this.characterCodeType)
                {
                    this.characterCodeType = value;
                    this.OnPropertyChanged("CharacterCodeType");
                }
            }
        }

        [DefaultValue(typeof(EnumFilePathType), "Absolute")]
        public EnumFilePathType EncodeLogPathType
        {
            get
            {
                return this.encodeLogPathType;
            }

            set
            {
                if (value != this.encodeLogPathType)
                {
                    this.encodeLogPathType = value;
                    this.ChangeEncodeLogPathType(value);
                }
            }
        }

        public void InitializeControls(TargetType target)
        {
            //QualityResamplingLevel
            BindingSource qualityData = new BindingSource();
            qualityData.DataSource = typeof(KeyValuePair<string, EnumQualityResampling>);
            qualityData.Add(new KeyValuePair<string, EnumQualityResampling>("Hi Quality", EnumQualityResampling.MaximumQuality));
            qualityData.Add(new KeyValuePair<string, EnumQualityResampling>("Default（High speed）", EnumQualityResampling.MinimumQuality));
            this.comboBox_resamplingQuality.DisplayMember = "Key";
            this.comboBox_resamplingQuality.ValueMember = "Value";
            this.comboBox_resamplingQuality.DataSource = qualityData;
            this.comboBox_resamplingQuality.DataBindings.Add("SelectedValue", this, "Quality", false, DataSourceUpdateMode.OnPropertyChanged);

            //DownMixMode
            BindingSource downMixModeData = new BindingSource();
            downMixModeData.DataSource = typeof(KeyValuePair<string, DownMixMode>);
            Array downMixModeEnum = Enum.GetValues(typeof(DownMixMode));
            foreach (DownMixMode enm in downMixModeEnum)
            {
                downMixModeData.Add(new KeyValuePair<string, DownMixMode>(LocalizeTextHelper.GetText(enm), enm));    
            }
            this.comboBox_downmixMode.DisplayMember = "Key";
            this.comboBox_downmixMode.ValueMember = "Value";
            this.comboBox_downmixMode.DataSource = downMixModeData;
            this.comboBox_downmixMode.DataBindings.Add("SelectedValue", this, "DownMixMode", false, DataSourceUpdateMode.OnPropertyChanged);

            BindingSource characterCodeTypes = new BindingSource();
            characterCodeTypes.DataSource = typeof(KeyValuePair<string, CharacterCodeTypes>);
            Array characterCodeTypeEnum = Enum.GetValues(typeof(CharacterCodeTypes));
            foreach (CharacterCodeTypes enm in characterCodeTypeEnum)
            {
                characterCodeTypes.Add(new KeyValuePair<string, CharacterCodeTypes>(LocalizeTextHelper.GetText(enm), enm));
            }
            this.comboBox_charactorCodeType.DisplayMember = "Key";
            this.comboBox_charactorCodeType.ValueMember = "Value";
            this.comboBox_charactorCodeType.DataSource = characterCodeTypes;
            this.comboBox_charactorCodeType.DataBindings.Add("SelectedValue", this, "CharacterCodeType", false, DataSourceUpdateMode.OnPropertyChanged);

            this.comboBox_charactorCodeType.DataBindings.Add("Enabled", this, "MakeAcbFile", false, DataSourceUpdateMode.OnPropertyChanged);
            this.checkBox_createHeaderFile.DataBindings.Add("Checked", this, "MakeHeaderFile", false, DataSourceUpdateMode.OnPropertyChanged);
            this.checkBox_outputAcbFile.DataBindings.Add("Checked", this, "MakeAcbFile", false, DataSourceUpdateMode.OnPropertyChanged);
            this.checkBox_logFile.DataBindings.Add("Checked", this, "MakeLogFile", false, DataSourceUpdateMode.OnPropertyChanged);
            this.checkBox_contentsNameChangedtoID.DataBindings.Add("Checked", this, "IsExtensionAddedToContentIdDefine", true, DataSourceUpdateMode.OnPropertyChanged);
            this.checkBox_useIDtoContentsName.DataBindings.Add("Checked", this, "UseIDtoContentsName", true, DataSourceUpdateMode.OnPropertyChanged);
            this.textBox_keyCode.DataBindings.Add("Text", this, "KeyCode", true, DataSourceUpdateMode.OnPropertyChanged);

            this.radioButton_absolutePath.Tag = EnumFilePathType.Absolute;
            this.radioButton_relativePath.Tag = EnumFilePathType.Relative;

            this.panel_logFilePathType.DataBindings.Add("Enabled", this.checkBox_logFile, "Checked", true, DataSourceUpdateMode.OnPropertyChanged);

            if (target == TargetType.ADX7)
            {
                this.comboBox_target.Visible = false;
                this.label1.Visible = false;
            }
            else if (target == TargetType.DS)
            {
                this.comboBox_target.Enabled = false;
            }

            BindingSource targetData = new BindingSource();
            targetData.DataSource = typeof(KeyValuePair<string, TargetType>);
            Type userType = typeof(TargetType);
            Array targets = Enum.GetValues(userType);
            foreach (TargetType val in targets)
            {
                switch (val)
                {
                    case TargetType.DS:
                    case TargetType.ADX7:
                        if (val == this.TargetType)
                        {
                            var attributeFileInfo = Attribute.GetCustomAttribute(userType.GetField(val.ToString()), typeof(CategoryAttribute)) as CategoryAttribute;
                            if (attributeFileInfo != null)
                            {
                                targetData.Add(new KeyValuePair<string, TargetType>(attributeFileInfo.Category, val));
                            }
                        }
                        continue;
                    default:
                        if (val != TargetType.PSP2 || (File.Exists(AtomEncoder.VagConv2Path) || File.Exists(AtomEncoder.At9toolPath)))
                        {
                            var attributeFileInfo = Attribute.GetCustomAttribute(userType.GetField(val.ToString()), typeof(CategoryAttribute)) as CategoryAttribute;
                            if (attributeFileInfo != null)
                            {
                                targetData.Add(new KeyValuePair<string, TargetType>(attributeFileInfo.Category, val));
                            }
                        }
                        continue;
                }
            }
            this.comboBox_target.DisplayMember = "Key";
            this.comboBox_target.ValueMember = "Value";
            this.comboBox_target.DataSource = targetData;
            this.comboBox_target.DataBindings.Add("SelectedValue", this, "TargetType", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        public void ChangeEncodeLogPathType(EnumFilePathType pathType)
        {
            switch (pathType)
            {
                case EnumFilePathType.Absolute:
                    if (!this.radioButton_absolutePath.Checked)
                    {
                        this.radioButton_absolutePath.Checked = true;
                    }
                    break;
                case EnumFilePathType.Relative:
                    if (!this.radioButton_relativePath.Checked)
                    {
                        this.radioButton_relativePath.Checked = true;
                    }
                    break;
                default:
                    break;
            }
        }

        private void radioButtonEncodeLogPathType_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;

            if (rb.Checked)
            {
                this.EncodeLogPathType = (EnumFilePathType)rb.Tag;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EncodeBinarySettings));
            this.label_charactorCodeType = new Label();
            this.comboBox_charactorCodeType = new ComboBox();
            this.label1 = new Label();
            this.checkBox_settingPostProcess = new CheckBox();
            this.checkBox_createHeaderFile = new CheckBox();
            this.panel_logFilePathType = new Panel();
            this.radioButton_absolutePath = new RadioButton();
            this.radioButton_relativePath = new RadioButton();
            this.checkBox_logFile = new CheckBox();
            this.comboBox_downmixMode = new ComboBox();
            this.label_resamplingQuality = new Label();
            this.label_downmixMode = new Label();
            this.comboBox_resamplingQuality = new ComboBox();
            this.label_keyCode = new Label();
            this.comboBox_target = new ComboBox();
            this.textBox_headerFilePath = new TextBox();
            this.checkBox_useIDtoContentsName = new CheckBox();
            this.checkBox_outputAcbFile = new CheckBox();
            this.textBox_acbFile = new TextBox();
            this.textBox_logFile = new TextBox();
            this.checkBox_contentsNameChangedtoID = new CheckBox();
            this.textBox_keyCode = new KeyCodeTextBox();
            this.panel_logFilePathType.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_charactorCodeType
            // 
            resources.ApplyResources(this.label_charactorCodeType, "label_charactorCodeType");
            this.label_charactorCodeType.Name = "label_charactorCodeType";
            // 
            // comboBox_charactorCodeType
            // 
            this.comboBox_charactorCodeType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_charactorCodeType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox_charactorCodeType, "comboBox_charactorCodeType");
            this.comboBox_charactorCodeType.Name = "comboBox_charactorCodeType";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // checkBox_settingPostProcess
            // 
            resources.ApplyResources(this.checkBox_settingPostProcess, "checkBox_settingPostProcess");
            this.checkBox_settingPostProcess.Name = "checkBox_settingPostProcess";
            this.checkBox_settingPostProcess.UseVisualStyleBackColor = true;
            // 
            // checkBox_createHeaderFile
            // 
            resources.ApplyResources(this.checkBox_createHeaderFile, "checkBox_createHeaderFile");
            this.checkBox_createHeaderFile.Checked = true;
            this.checkBox_createHeaderFile.CheckState = CheckState.Checked;
            this.checkBox_createHeaderFile.Name = "checkBox_createHeaderFile";
            this.checkBox_createHeaderFile.UseVisualStyleBackColor = true;
            // 
            // panel_logFilePathType
            // 
            this.panel_logFilePathType.Controls.Add(this.radioButton_absolutePath);
            this.panel_logFilePathType.Controls.Add(this.radioButton_relativePath);
            resources.ApplyResources(this.panel_logFilePathType, "panel_logFilePathType");
            this.panel_logFilePathType.Name = "panel_logFilePathType";
            // 
            // radioButton_absolutePath
            // 
            resources.ApplyResources(this.radioButton_absolutePath, "radioButton_absolutePath");
            this.radioButton_absolutePath.Checked = true;
            this.radioButton_absolutePath.Name = "radioButton_absolutePath";
            this.radioButton_absolutePath.TabStop = true;
            this.radioButton_absolutePath.UseVisualStyleBackColor = true;
            this.radioButton_absolutePath.CheckedChanged += new EventHandler(this.radioButtonEncodeLogPathType_CheckedChanged);
            // 
            // radioButton_relativePath
            // 
            resources.ApplyResources(this.radioButton_relativePath, "radioButton_relativePath");
            this.radioButton_relativePath.Name = "radioButton_relativePath";
            this.radioButton_relativePath.UseVisualStyleBackColor = true;
            this.radioButton_relativePath.CheckedChanged += new EventHandler(this.radioButtonEncodeLogPathType_CheckedChanged);
            // 
            // checkBox_logFile
            // 
            resources.ApplyResources(this.checkBox_logFile, "checkBox_logFile");
            this.checkBox_logFile.Checked = true;
            this.checkBox_logFile.CheckState = CheckState.Checked;
            this.checkBox_logFile.Name = "checkBox_logFile";
            this.checkBox_logFile.UseVisualStyleBackColor = true;
            // 
            // comboBox_downmixMode
            // 
            this.comboBox_downmixMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_downmixMode.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox_downmixMode, "comboBox_downmixMode");
            this.comboBox_downmixMode.Name = "comboBox_downmixMode";
            // 
            // label_resamplingQuality
            // 
            resources.ApplyResources(this.label_resamplingQuality, "label_resamplingQuality");
            this.label_resamplingQuality.Name = "label_resamplingQuality";
            // 
            // label_downmixMode
            // 
            resources.ApplyResources(this.label_downmixMode, "label_downmixMode");
            this.label_downmixMode.Name = "label_downmixMode";
            // 
            // comboBox_resamplingQuality
            // 
            this.comboBox_resamplingQuality.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_resamplingQuality.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox_resamplingQuality, "comboBox_resamplingQuality");
            this.comboBox_resamplingQuality.Name = "comboBox_resamplingQuality";
            // 
            // label_keyCode
            // 
            resources.ApplyResources(this.label_keyCode, "label_keyCode");
            this.label_keyCode.Name = "label_keyCode";
            // 
            // comboBox_target
            // 
            this.comboBox_target.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_target.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox_target, "comboBox_target");
            this.comboBox_target.Name = "comboBox_target";
            // 
            // textBox_headerFilePath
            // 
            resources.ApplyResources(this.textBox_headerFilePath, "textBox_headerFilePath");
            this.textBox_headerFilePath.Name = "textBox_headerFilePath";
            this.textBox_headerFilePath.ReadOnly = true;
            // 
            // checkBox_useIDtoContentsName
            // 
            resources.ApplyResources(this.checkBox_useIDtoContentsName, "checkBox_useIDtoContentsName");
            this.checkBox_useIDtoContentsName.Name = "checkBox_useIDtoContentsName";
            this.checkBox_useIDtoContentsName.UseVisualStyleBackColor = true;
            // 
            // checkBox_outputAcbFile
            // 
            resources.ApplyResources(this.checkBox_outputAcbFile, "checkBox_outputAcbFile");
            this.checkBox_outputAcbFile.Name = "checkBox_outputAcbFile";
            this.checkBox_outputAcbFile.UseVisualStyleBackColor = true;
            // 
            // textBox_acbFile
            // 
            resources.ApplyResources(this.textBox_acbFile, "textBox_acbFile");
            this.textBox_acbFile.Name = "textBox_acbFile";
            this.textBox_acbFile.ReadOnly = true;
            // 
            // textBox_logFile
            // 
            resources.ApplyResources(this.textBox_logFile, "textBox_logFile");
            this.textBox_logFile.Name = "textBox_logFile";
            this.textBox_logFile.ReadOnly = true;
            // 
            // checkBox_contentsNameChangedtoID
            // 
            this.checkBox_contentsNameChangedtoID.Checked = true;
            this.checkBox_contentsNameChangedtoID.CheckState = CheckState.Checked;
            resources.ApplyResources(this.checkBox_contentsNameChangedtoID, "checkBox_contentsNameChangedtoID");
            this.checkBox_contentsNameChangedtoID.Name = "checkBox_contentsNameChangedtoID";
            this.checkBox_contentsNameChangedtoID.UseVisualStyleBackColor = true;
            // 
            // textBox_keyCode
            // 
            resources.ApplyResources(this.textBox_keyCode, "textBox_keyCode");
            this.textBox_keyCode.Name = "textBox_keyCode";
            // 
            // EncodeBinarySettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label_charactorCodeType);
            this.Controls.Add(this.comboBox_charactorCodeType);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBox_settingPostProcess);
            this.Controls.Add(this.checkBox_createHeaderFile);
            this.Controls.Add(this.panel_logFilePathType);
            this.Controls.Add(this.checkBox_logFile);
            this.Controls.Add(this.comboBox_downmixMode);
            this.Controls.Add(this.label_resamplingQuality);
            this.Controls.Add(this.label_downmixMode);
            this.Controls.Add(this.comboBox_resamplingQuality);
            this.Controls.Add(this.label_keyCode);
            this.Controls.Add(this.comboBox_target);
            this.Controls.Add(this.textBox_keyCode);
            this.Controls.Add(this.textBox_headerFilePath);
            this.Controls.Add(this.checkBox_useIDtoContentsName);
            this.Controls.Add(this.checkBox_outputAcbFile);
            this.Controls.Add(this.textBox_acbFile);
            this.Controls.Add(this.textBox_logFile);
            this.Controls.Add(this.checkBox_contentsNameChangedtoID);
            this.Name = "EncodeBinarySettings";
            this.panel_logFilePathType.ResumeLayout(false);
            this.panel_logFilePathType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
