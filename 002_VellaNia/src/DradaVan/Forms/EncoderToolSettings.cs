/*
 * Implements a WinForms options dialog that holds its own copies of encoder-tool preferences and
 * binds them two-way to text boxes, check boxes and a language combo box, raising PropertyChanged
 * only when a value actually differs. Assigning NordeTecManager loads its values through the same
 * property setters, so notifications push them into the bound controls. The local file path type
 * is synchronised by hand instead of by binding: its setter checks the matching radio button, and
 * the buttons' shared CheckedChanged handler writes back using the enum value stored in each
 * button's Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using VellaNia.BrireRen.Utilities;
using VellaNia.DradaVan.Core;
using VellaNia.DradaVan.Properties;

namespace VellaNia.DradaVan.Forms
{
  /// <summary>
  /// FensaRa設定用フォームです。
  /// </summary>
  public class EncoderToolSettings : Form, INotifyPropertyChanged
  {
    #region Private

    /// <summary>
    /// This stays null until the NordeTecManager property is set. The dialog never writes its
    /// edited values back to it.
    /// </summary>
    NordeTecManager nordeTecManager;

    /// <summary>
    /// ターゲット接続コマンド
    /// </summary>
    string targetConnectEvent = string.Empty;

    /// <summary>
    /// エンコードコマンド
    /// </summary>
    string postBuildEvent = string.Empty;

    /// <summary>
    /// プレビューファイル送信コマンド
    /// </summary>
    string sendPreviewFileEvent = string.Empty;

    /// <summary>
    /// プレビューコマンド
    /// </summary>
    string playEncodedFileEvent = string.Empty;

    /// <summary>
    /// プレビュー停止コマンド
    /// </summary>
    string stopEncodedFileEvent = string.Empty;

    /// <summary>
    /// 言語コードタイプ
    /// </summary>
    EnumLanguageType languageType = EnumLanguageType.Auto;

    /// <summary>
    /// ローカルのファイルパスタイプ。
    /// </summary>
    EnumFilePathType localFilePathType = EnumFilePathType.Absolute;

    /// <summary>
    /// 拡張子を書き込むかを示す値。
    /// </summary>
    bool addExtensionToFileName = true;

    /// <summary>
    /// WorkUnitCsvをImportした際に、現在のプロジェクト名も変更するかを示す値。
    /// </summary>
    bool importCsvChangePorjectNameToFilePath = false;

    /// <summary>
    /// WorkUnitCsvをImportした際に、CsvCpkModeで作成するcpkのパスをCsvファイルと同じディレクトリパスにするかを示す値。
    /// </summary>
    bool importCsvChangeBuildPathToFilePath = false;

    /// <summary>
    /// WorkUnitCsvをImportした際に、キャッシュファイルのみ削除するかを示す値。
    /// </summary>
    bool importCsvClearCache = false;

    #endregion

    #region Public

    /// <summary>
    /// FensaRaを取得または設定します。
    /// </summary>
    [DefaultValue(null)]
    public NordeTecManager NordeTecManager
    {
      get { return nordeTecManager; }
      set
      {
        // Assigning null only clears the reference; values loaded from an earlier manager stay in
        // the properties and controls.
        nordeTecManager = value;
        if (nordeTecManager != null)
        {
          // Each copy goes through the public setter rather than the field, so only values that
          // differ from the current ones raise PropertyChanged and refresh their bound control.
          this.TargetConnectEvent = nordeTecManager.Preferences.TargetConnectEvent;
          this.PostBuildEvent = nordeTecManager.Preferences.PostBuildEvent;
          this.SendPreviewFileEvent = nordeTecManager.Preferences.SendPreviewFileEvent;
          this.PlayEncodedFileEvent = nordeTecManager.Preferences.PlayEncodedFileEvent;
          this.StopEncodedFileEvent = nordeTecManager.Preferences.StopEncodedFileEvent;
          // This value comes from the manager itself, not from Preferences, and its setter moves
          // the radio buttons instead of raising a notification.
          this.LocalFilePathType = nordeTecManager.LocalFilePathType;
          this.LanguageType = nordeTecManager.Preferences.LanguageType;
          this.ImportCsvChangePorjectNameToFilePath = nordeTecManager.Preferences.ImportCsvChangePorjectNameToSoundFileListFileName;
          this.ImportCsvChangeBuildPathToFilePath = nordeTecManager.Preferences.ImportCsvChangeAwbFilePathToDirectoryPointOfCSVFile;
          this.AddExtensionToFileName = nordeTecManager.Preferences.AddExtensionToFileName;
          this.ImportCsvClearCache = nordeTecManager.Preferences.ImportCsvClearCache;
        }
      }
    }

    /// <summary>
    /// 言語コードタイプを取得または設定します。
    /// </summary>
    [DefaultValue(EnumLanguageType.Auto)]
    public EnumLanguageType LanguageType
    {
      get { return languageType; }
      set
      {
        // The equality guard means a bound control writing back the value it was just given raises
        // no further notification.
        if (value != this.languageType)
        {
          this.languageType = value;
          OnPropertyChanged("LanguageType");
        }
      }
    }

    /// <summary>
    /// プロジェクトに保存するファイルのパスタイプを取得または設定します。
    /// </summary>
    [DefaultValue(EnumFilePathType.Absolute)]
    public EnumFilePathType LocalFilePathType
    {
      get { return localFilePathType; }
      set
      {
        if (value != this.localFilePathType)
        {
          this.localFilePathType = value;
          // No PropertyChanged is raised here, because no control binds to this property; the
          // radio buttons are updated directly instead.
          ChangeLocalFilePathType(this.localFilePathType);
        }
      }
    }

    /// <summary>
    /// ターゲット接続コマンドを取得または設定します。
    /// </summary>
    [DefaultValue("")]
    public string TargetConnectEvent
    {
      get { return targetConnectEvent; }
      set
      {
        // The static string.Equals accepts null on either side, and null and empty count as
        // different, so replacing "" with null still raises a notification.
        if (!string.Equals(value, this.targetConnectEvent))
        {
          this.targetConnectEvent = value;
          OnPropertyChanged("TargetConnectEvent");
        }
      }
    }

    /// <summary>
    /// エンコードコマンドを取得または設定します。
    /// </summary>
    [DefaultValue("")]
    public string PostBuildEvent
    {
      get { return postBuildEvent; }
      set
      {
        if (!string.Equals(value, this.postBuildEvent))
        {
          this.postBuildEvent = value;
          OnPropertyChanged("PostBuildEvent");
        }
      }
    }

    /// <summary>
    /// プレビューファイル送信コマンドを取得または設定します。
    /// </summary>
    [DefaultValue("")]
    public string SendPreviewFileEvent
    {
      get { return sendPreviewFileEvent; }
      set
      {
        if (!string.Equals(value, this.sendPreviewFileEvent))
        {
          this.sendPreviewFileEvent = value;
          OnPropertyChanged("SendPreviewFileEvent");
        }
      }
    }

    /// <summary>
    /// プレビューコマンドを取得または設定します。
    /// </summary>
    [DefaultValue("")]
    public string PlayEncodedFileEvent
    {
      get { return playEncodedFileEvent; }
      set
      {
        if (!string.Equals(value, this.playEncodedFileEvent))
        {
          this.playEncodedFileEvent = value;
          OnPropertyChanged("PlayEncodedFileEvent");
        }
      }
    }

    /// <summary>
    /// プレビュー停止コマンドを取得または設定します。
    /// </summary>
    [DefaultValue("")]
    public string StopEncodedFileEvent
    {
      get { return stopEncodedFileEvent; }
      set
      {
        if (!string.Equals(value, this.stopEncodedFileEvent))
        {
          this.stopEncodedFileEvent = value;
          OnPropertyChanged("StopEncodedFileEvent");
        }
      }
    }

    /// <summary>
    /// WorkUnitCsvをImportした際に、現在のプロジェクト名も変更するかを示す値を取得または設定します。
    /// </summary>
    [DefaultValue(false)]
    public bool ImportCsvChangePorjectNameToFilePath
    {
      get { return importCsvChangePorjectNameToFilePath; }
      set
      {
        if (value != this.importCsvChangePorjectNameToFilePath)
        {
          this.importCsvChangePorjectNameToFilePath = value;
          OnPropertyChanged("ImportCsvChangePorjectNameToFilePath");
        }
      }
    }

    /// <summary>
    /// WorkUnitCsvをImportした際に、CsvCpkModeで作成するcpkのパスをCsvファイルと同じディレクトリパスにするかを示す値を取得または設定します。
    /// </summary>
    [DefaultValue(false)]
    public bool ImportCsvChangeBuildPathToFilePath
    {
      get { return importCsvChangeBuildPathToFilePath; }
      set
      {
        if (value != this.importCsvChangeBuildPathToFilePath)
        {
          this.importCsvChangeBuildPathToFilePath = value;
          OnPropertyChanged("ImportCsvChangeBuildPathToFilePath");
        }
      }
    }

    /// <summary>
    /// ImportCsv時に、キャッシュファイルのみ削除するかを示す値を取得または設定します。
    /// </summary>
    [DefaultValue(true)]
    public bool ImportCsvClearCache
    {
      get { return importCsvClearCache; }
      set
      {
        if (value != this.importCsvClearCache)
        {
          this.importCsvClearCache = value;
          OnPropertyChanged("ImportCsvClearCache");
        }
      }
    }

    /// <summary>
    /// フォーム上のラジオボタンを適切に変更する。
    /// </summary>
    /// <param name="pathType">適切なラジオボタンを選択。</param>
    public void ChangeLocalFilePathType(EnumFilePathType pathType)
    {
      // Setting Checked fires CheckedChanged on both buttons of the group; the handler then
      // assigns LocalFilePathType the value it already has, which the setter's equality guard
      // stops, so the calls do not recurse. Enum values other than Absolute and Relative leave
      // both buttons as they are.
      switch (pathType)
      {
        case EnumFilePathType.Absolute:
          // The Checked test skips the assignment, and the events it would fire, when the button
          // already shows this type.
          if (!radioButton_absolutePath.Checked)
          {
            radioButton_absolutePath.Checked = true;
          }
          break;

        case EnumFilePathType.Relative:
          if (!radioButton_relativePath.Checked)
          {
            radioButton_relativePath.Checked = true;
          }
          break;
      }
    }

    /// <summary>
    /// 拡張子を書き込むかを示す値を取得または設定します。
    /// </summary>
    [DefaultValue(true)]
    public bool AddExtensionToFileName
    {
      get { return addExtensionToFileName; }
      set
      {
        if (value != this.addExtensionToFileName)
        {
          this.addExtensionToFileName = value;
          OnPropertyChanged("AddExtensionToFileName");
        }
      }
    }

    #endregion

    /// <summary>
    /// このクラスのインスタンスを初期化します。
    /// </summary>
    public EncoderToolSettings()
    {
      // This must run first, because every control used below is created inside it.
      InitializeComponent();
      // One line per macro member is appended to the label's designer text, shaped "\n%" + member
      // name + "\t\t: " + localized text; the enum value is concatenated as its member name.
      Array eventList = Enum.GetValues(typeof(FensaRaBuildEventMacro));
      foreach (FensaRaBuildEventMacro eventMacro in eventList)
      {
        string name = LocalizeTextHelper.GetText(eventMacro);
        this.label_eventMacro.Text += "\n%" + eventMacro + "\t\t: " + name;
      }

      //言語ComboBoxの初期化
      {
        BindingSource source = new BindingSource();
        // Typing the DataSource as KeyValuePair lets the loop add pairs and exposes Key and Value
        // as the display and value members named below.
        source.DataSource = typeof(KeyValuePair<string, EnumLanguageType>);
        {
          Array valueList = Enum.GetValues(typeof(EnumLanguageType));
          foreach (EnumLanguageType value in valueList)
          {
            // Each combo entry pairs a localized caption with its enum value, in the enum's
            // declaration order.
            string name = LocalizeTextHelper.GetText(value);
            source.Add(new KeyValuePair<string, EnumLanguageType>(name, value));
          }

          this.comboBox_language.DisplayMember = "Key";
          this.comboBox_language.ValueMember = "Value";
          this.comboBox_language.DataSource = source;

          // The current LanguageType, Auto unless changed, is selected before the binding is added
          // so the combo starts on that entry.
          this.comboBox_language.SelectedValue = LanguageType;
          // With DataSourceUpdateMode.OnPropertyChanged, each edit in a control is written to its
          // property at once, and the property's PropertyChanged notification pushes values set in
          // code back to the control.
          this.comboBox_language.DataBindings.Add("SelectedValue", this, "LanguageType", true, DataSourceUpdateMode.OnPropertyChanged);
          this.textBox_targetConnectCommandLine.DataBindings.Add("Text", this, "TargetConnectEvent", true, DataSourceUpdateMode.OnPropertyChanged);
          this.textBox_encodeCommandLine.DataBindings.Add("Text", this, "PostBuildEvent", true, DataSourceUpdateMode.OnPropertyChanged);
          this.textBox_sendPreviewFileCommandLine.DataBindings.Add("Text", this, "SendPreviewFileEvent", true, DataSourceUpdateMode.OnPropertyChanged);
          this.textBox_previewStartCommandLine.DataBindings.Add("Text", this, "PlayEncodedFileEvent", true, DataSourceUpdateMode.OnPropertyChanged);
          this.textBox_previewStopCommandLine.DataBindings.Add("Text", this, "StopEncodedFileEvent", true, DataSourceUpdateMode.OnPropertyChanged);
          this.checkBox_importChangePorjectName.DataBindings.Add("Checked", this, "ImportCsvChangePorjectNameToFilePath", true, DataSourceUpdateMode.OnPropertyChanged);
          this.checkBox_importChangeBuildPath.DataBindings.Add("Checked", this, "ImportCsvChangeBuildPathToFilePath", true, DataSourceUpdateMode.OnPropertyChanged);
          this.checkBox_addExtensionToFileName.DataBindings.Add("Checked", this, "AddExtensionToFileName", true, DataSourceUpdateMode.OnPropertyChanged);
          this.checkBox_clearCache.DataBindings.Add("Checked", this, "ImportCsvClearCache", true, DataSourceUpdateMode.OnPropertyChanged);
          // The shared CheckedChanged handler unboxes Tag to EnumFilePathType, so a null Tag would
          // throw; InitializeComponent checks the absolute button before it subscribes the
          // handler, so no event fires before these Tags exist.
          this.radioButton_absolutePath.Tag = EnumFilePathType.Absolute;
          this.radioButton_relativePath.Tag = EnumFilePathType.Relative;
        }
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The null test covers the case with no subscribers; the data bindings added in the
    /// constructor subscribe to this event.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #region EventHandler

    /// <summary>
    /// Both radio buttons share this handler, and it fires for the button being unchecked as well;
    /// only the newly checked one acts. Example: clicking Relative fires an ignored event for
    /// Absolute, then sets LocalFilePathType to Relative, and ChangeLocalFilePathType finds that
    /// button already checked.
    /// </summary>
    private void radioButton_localFilePathType_CheckedChanged(object sender, EventArgs e)
    {
      RadioButton button = (RadioButton)sender;
      if (button.Checked)
      {
        LocalFilePathType = (EnumFilePathType)button.Tag;
      }
    }

    #endregion

    #region Designer

    /// <summary>
    /// Dispose releases this container only when disposing is true and it is not null.
    /// </summary>
    private IContainer components = null;

    private Label label_encodeCommandLine;
    private TextBox textBox_encodeCommandLine;
    private Label label_previewStartCommandLine;
    private TextBox textBox_previewStartCommandLine;
    private Label label_eventMacro;
    private Button button_ok;
    private Button button_cancel;
    private Panel panel1;
    private TextBox textBox_previewStopCommandLine;
    private Label label_previewStopCommandLine;
    private TextBox textBox_targetConnectCommandLine;
    private Label label_targetConnectCommandLine;
    private Label label_sendPreviewFileCommandLine;
    private TextBox textBox_sendPreviewFileCommandLine;
    private TabControl tabControl_option;
    private TabPage tabPage_build;
    private TabPage tabPage_TargetPreviewSetting;
    private GroupBox groupBox_soundFileList;
    private CheckBox checkBox_importChangeBuildPath;
    private CheckBox checkBox_importChangePorjectName;
    private GroupBox groupBox_encode;
    private CheckBox checkBox_addExtensionToFileName;
    private CheckBox checkBox_clearCache;
    private GroupBox groupBox_displaySetting;
    private ComboBox comboBox_language;
    private Label label_language;
    private GroupBox groupBox_project;
    private RadioButton radioButton_relativePath;
    private RadioButton radioButton_absolutePath;
    private Label label_localFilePathType;

    /// <summary>
    /// Disposing the container runs before base.Dispose, which then releases the form and its child
    /// controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates every control, applies localized text and layout from the form's resources keyed by
    /// each control's name, puts the four group boxes on the first tab and the command fields and
    /// macro label on the second, and suspends layout until all nesting is done. The OK and Cancel
    /// buttons carry DialogResult values, so pressing either closes a modally shown dialog with
    /// that result.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(EncoderToolSettings));
      this.label_encodeCommandLine = new Label();
      this.textBox_encodeCommandLine = new TextBox();
      this.label_previewStartCommandLine = new Label();
      this.textBox_previewStartCommandLine = new TextBox();
      this.label_eventMacro = new Label();
      this.button_ok = new Button();
      this.button_cancel = new Button();
      this.panel1 = new Panel();
      this.textBox_previewStopCommandLine = new TextBox();
      this.label_previewStopCommandLine = new Label();
      this.textBox_targetConnectCommandLine = new TextBox();
      this.label_targetConnectCommandLine = new Label();
      this.label_sendPreviewFileCommandLine = new Label();
      this.textBox_sendPreviewFileCommandLine = new TextBox();
      this.tabControl_option = new TabControl();
      this.tabPage_build = new TabPage();
      this.groupBox_project = new GroupBox();
      this.radioButton_relativePath = new RadioButton();
      this.radioButton_absolutePath = new RadioButton();
      this.label_localFilePathType = new Label();
      this.groupBox_displaySetting = new GroupBox();
      this.comboBox_language = new ComboBox();
      this.label_language = new Label();
      this.groupBox_encode = new GroupBox();
      this.checkBox_addExtensionToFileName = new CheckBox();
      this.groupBox_soundFileList = new GroupBox();
      this.checkBox_clearCache = new CheckBox();
      this.checkBox_importChangePorjectName = new CheckBox();
      this.checkBox_importChangeBuildPath = new CheckBox();
      this.tabPage_TargetPreviewSetting = new TabPage();
      this.panel1.SuspendLayout();
      this.tabControl_option.SuspendLayout();
      this.tabPage_build.SuspendLayout();
      this.groupBox_project.SuspendLayout();
      this.groupBox_displaySetting.SuspendLayout();
      this.groupBox_encode.SuspendLayout();
      this.groupBox_soundFileList.SuspendLayout();
      this.tabPage_TargetPreviewSetting.SuspendLayout();
      this.SuspendLayout();
      //
      // label_encodeCommandLine
      //
      resources.ApplyResources(this.label_encodeCommandLine, "label_encodeCommandLine");
      this.label_encodeCommandLine.Name = "label_encodeCommandLine";
      //
      // textBox_encodeCommandLine
      //
      resources.ApplyResources(this.textBox_encodeCommandLine, "textBox_encodeCommandLine");
      this.textBox_encodeCommandLine.Name = "textBox_encodeCommandLine";
      //
      // label_previewStartCommandLine
      //
      resources.ApplyResources(this.label_previewStartCommandLine, "label_previewStartCommandLine");
      this.label_previewStartCommandLine.Name = "label_previewStartCommandLine";
      //
      // textBox_previewStartCommandLine
      //
      resources.ApplyResources(this.textBox_previewStartCommandLine, "textBox_previewStartCommandLine");
      this.textBox_previewStartCommandLine.Name = "textBox_previewStartCommandLine";
      //
      // label_eventMacro
      //
      this.label_eventMacro.BorderStyle = BorderStyle.FixedSingle;
      resources.ApplyResources(this.label_eventMacro, "label_eventMacro");
      this.label_eventMacro.Name = "label_eventMacro";
      //
      // button_ok
      //
      this.button_ok.DialogResult = DialogResult.OK;
      resources.ApplyResources(this.button_ok, "button_ok");
      this.button_ok.Name = "button_ok";
      this.button_ok.UseVisualStyleBackColor = true;
      //
      // button_cancel
      //
      this.button_cancel.DialogResult = DialogResult.Cancel;
      resources.ApplyResources(this.button_cancel, "button_cancel");
      this.button_cancel.Name = "button_cancel";
      this.button_cancel.UseVisualStyleBackColor = true;
      //
      // panel1
      //
      this.panel1.Controls.Add(this.button_ok);
      this.panel1.Controls.Add(this.button_cancel);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      //
      // textBox_previewStopCommandLine
      //
      resources.ApplyResources(this.textBox_previewStopCommandLine, "textBox_previewStopCommandLine");
      this.textBox_previewStopCommandLine.Name = "textBox_previewStopCommandLine";
      //
      // label_previewStopCommandLine
      //
      resources.ApplyResources(this.label_previewStopCommandLine, "label_previewStopCommandLine");
      this.label_previewStopCommandLine.Name = "label_previewStopCommandLine";
      //
      // textBox_targetConnectCommandLine
      //
      resources.ApplyResources(this.textBox_targetConnectCommandLine, "textBox_targetConnectCommandLine");
      this.textBox_targetConnectCommandLine.Name = "textBox_targetConnectCommandLine";
      //
      // label_targetConnectCommandLine
      //
      resources.ApplyResources(this.label_targetConnectCommandLine, "label_targetConnectCommandLine");
      this.label_targetConnectCommandLine.Name = "label_targetConnectCommandLine";
      //
      // label_sendPreviewFileCommandLine
      //
      resources.ApplyResources(this.label_sendPreviewFileCommandLine, "label_sendPreviewFileCommandLine");
      this.label_sendPreviewFileCommandLine.Name = "label_sendPreviewFileCommandLine";
      //
      // textBox_sendPreviewFileCommandLine
      //
      resources.ApplyResources(this.textBox_sendPreviewFileCommandLine, "textBox_sendPreviewFileCommandLine");
      this.textBox_sendPreviewFileCommandLine.Name = "textBox_sendPreviewFileCommandLine";
      //
      // tabControl_option
      //
      this.tabControl_option.Controls.Add(this.tabPage_build);
      this.tabControl_option.Controls.Add(this.tabPage_TargetPreviewSetting);
      resources.ApplyResources(this.tabControl_option, "tabControl_option");
      this.tabControl_option.Name = "tabControl_option";
      this.tabControl_option.SelectedIndex = 0;
      //
      // tabPage_build
      //
      this.tabPage_build.Controls.Add(this.groupBox_project);
      this.tabPage_build.Controls.Add(this.groupBox_displaySetting);
      this.tabPage_build.Controls.Add(this.groupBox_encode);
      this.tabPage_build.Controls.Add(this.groupBox_soundFileList);
      resources.ApplyResources(this.tabPage_build, "tabPage_build");
      this.tabPage_build.Name = "tabPage_build";
      this.tabPage_build.UseVisualStyleBackColor = true;
      //
      // groupBox_project
      //
      this.groupBox_project.Controls.Add(this.radioButton_relativePath);
      this.groupBox_project.Controls.Add(this.radioButton_absolutePath);
      this.groupBox_project.Controls.Add(this.label_localFilePathType);
      resources.ApplyResources(this.groupBox_project, "groupBox_project");
      this.groupBox_project.Name = "groupBox_project";
      this.groupBox_project.TabStop = false;
      //
      // radioButton_relativePath
      //
      resources.ApplyResources(this.radioButton_relativePath, "radioButton_relativePath");
      this.radioButton_relativePath.Name = "radioButton_relativePath";
      this.radioButton_relativePath.UseVisualStyleBackColor = true;
      this.radioButton_relativePath.CheckedChanged += new EventHandler(this.radioButton_localFilePathType_CheckedChanged);
      //
      // radioButton_absolutePath
      //
      resources.ApplyResources(this.radioButton_absolutePath, "radioButton_absolutePath");
      this.radioButton_absolutePath.Checked = true;
      this.radioButton_absolutePath.Name = "radioButton_absolutePath";
      this.radioButton_absolutePath.TabStop = true;
      this.radioButton_absolutePath.UseVisualStyleBackColor = true;
      this.radioButton_absolutePath.CheckedChanged += new EventHandler(this.radioButton_localFilePathType_CheckedChanged);
      //
      // label_localFilePathType
      //
      resources.ApplyResources(this.label_localFilePathType, "label_localFilePathType");
      this.label_localFilePathType.Name = "label_localFilePathType";
      //
      // groupBox_displaySetting
      //
      this.groupBox_displaySetting.Controls.Add(this.comboBox_language);
      this.groupBox_displaySetting.Controls.Add(this.label_language);
      resources.ApplyResources(this.groupBox_displaySetting, "groupBox_displaySetting");
      this.groupBox_displaySetting.Name = "groupBox_displaySetting";
      this.groupBox_displaySetting.TabStop = false;
      //
      // comboBox_language
      //
      this.comboBox_language.DropDownStyle = ComboBoxStyle.DropDownList;
      this.comboBox_language.FormattingEnabled = true;
      resources.ApplyResources(this.comboBox_language, "comboBox_language");
      this.comboBox_language.Name = "comboBox_language";
      //
      // label_language
      //
      resources.ApplyResources(this.label_language, "label_language");
      this.label_language.Name = "label_language";
      //
      // groupBox_encode
      //
      this.groupBox_encode.Controls.Add(this.checkBox_addExtensionToFileName);
      resources.ApplyResources(this.groupBox_encode, "groupBox_encode");
      this.groupBox_encode.Name = "groupBox_encode";
      this.groupBox_encode.TabStop = false;
      //
      // checkBox_addExtensionToFileName
      //
      resources.ApplyResources(this.checkBox_addExtensionToFileName, "checkBox_addExtensionToFileName");
      this.checkBox_addExtensionToFileName.Name = "checkBox_addExtensionToFileName";
      this.checkBox_addExtensionToFileName.UseVisualStyleBackColor = true;
      //
      // groupBox_soundFileList
      //
      this.groupBox_soundFileList.Controls.Add(this.checkBox_clearCache);
      this.groupBox_soundFileList.Controls.Add(this.checkBox_importChangePorjectName);
      this.groupBox_soundFileList.Controls.Add(this.checkBox_importChangeBuildPath);
      resources.ApplyResources(this.groupBox_soundFileList, "groupBox_soundFileList");
      this.groupBox_soundFileList.Name = "groupBox_soundFileList";
      this.groupBox_soundFileList.TabStop = false;
      //
      // checkBox_clearCache
      //
      resources.ApplyResources(this.checkBox_clearCache, "checkBox_clearCache");
      this.checkBox_clearCache.Name = "checkBox_clearCache";
      this.checkBox_clearCache.UseVisualStyleBackColor = true;
      //
      // checkBox_importChangePorjectName
      //
      resources.ApplyResources(this.checkBox_importChangePorjectName, "checkBox_importChangePorjectName");
      this.checkBox_importChangePorjectName.Name = "checkBox_importChangePorjectName";
      this.checkBox_importChangePorjectName.UseVisualStyleBackColor = true;
      //
      // checkBox_importChangeBuildPath
      //
      resources.ApplyResources(this.checkBox_importChangeBuildPath, "checkBox_importChangeBuildPath");
      this.checkBox_importChangeBuildPath.Name = "checkBox_importChangeBuildPath";
      this.checkBox_importChangeBuildPath.UseVisualStyleBackColor = true;
      //
      // tabPage_TargetPreviewSetting
      //
      this.tabPage_TargetPreviewSetting.Controls.Add(this.textBox_targetConnectCommandLine);
      this.tabPage_TargetPreviewSetting.Controls.Add(this.label_targetConnectCommandLine);
      this.tabPage_TargetPreviewSetting.Controls.Add(this.label_sendPreviewFileCommandLine);
      this.tabPage_TargetPreviewSetting.Controls.Add(this.textBox_previewStopCommandLine);
      this.tabPage_TargetPreviewSetting.Controls.Add(this.textBox_sendPreviewFileCommandLine);
      this.tabPage_TargetPreviewSetting.Controls.Add(this.label_previewStartCommandLine);
      this.tabPage_TargetPreviewSetting.Controls.Add(this.label_encodeCommandLine);
      this.tabPage_TargetPreviewSetting.Controls.Add(this.label_previewStopCommandLine);
      this.tabPage_TargetPreviewSetting.Controls.Add(this.textBox_encodeCommandLine);
      this.tabPage_TargetPreviewSetting.Controls.Add(this.textBox_previewStartCommandLine);
      this.tabPage_TargetPreviewSetting.Controls.Add(this.label_eventMacro);
      resources.ApplyResources(this.tabPage_TargetPreviewSetting, "tabPage_TargetPreviewSetting");
      this.tabPage_TargetPreviewSetting.Name = "tabPage_TargetPreviewSetting";
      this.tabPage_TargetPreviewSetting.UseVisualStyleBackColor = true;
      //
      // EncoderToolSettings
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.tabControl_option);
      this.Controls.Add(this.panel1);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "EncoderToolSettings";
      this.ShowInTaskbar = false;
      this.TopMost = true;
      this.panel1.ResumeLayout(false);
      this.tabControl_option.ResumeLayout(false);
      this.tabPage_build.ResumeLayout(false);
      this.groupBox_project.ResumeLayout(false);
      this.groupBox_project.PerformLayout();
      this.groupBox_displaySetting.ResumeLayout(false);
      this.groupBox_displaySetting.PerformLayout();
      this.groupBox_encode.ResumeLayout(false);
      this.groupBox_encode.PerformLayout();
      this.groupBox_soundFileList.ResumeLayout(false);
      this.groupBox_soundFileList.PerformLayout();
      this.tabPage_TargetPreviewSetting.ResumeLayout(false);
      this.tabPage_TargetPreviewSetting.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
