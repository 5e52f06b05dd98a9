/*
 * Wraps an open FensaRaProject in a WinForms component that the editor's controls drive: it
 * creates, loads, saves and closes projects, keeps sound banks and sources in step with the
 * FensaRaSoundSettings resampling tables, and fills AwbMakerManager and AtmEnc jobs for encoding.
 * A project is attached only through the private Project setter, reached from NewProject,
 * LoadProject and LoadAwbFile. That setter upgrades older project versions, adds missing banks,
 * rebinds every source to its bank by BankId, hooks the project's update events and raises
 * ProjectChanged. Batched edits built by the Change* methods are applied by reflection in
 * AeItemPropertyChanged inside one undo group. Undo and Redo set isDoUndoRedo, so the grouping
 * wrappers do nothing and project_UpdateProperty turns the replayed changes into this component's
 * own events. UpdateDisplayCounter recomputes the registered and encodeable counts after most
 * edits.
 */
using HcaQuality = VellaNia.BrireRen.Audio.Media.IO.HCA.Quality;
#region using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;
using System.ComponentModel;
using System.Drawing.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using VellaNia.DradaVan.Forms;
using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.DradaVan.Controls;
using VellaNia.DradaVan.Objects;
using VellaNia.DradaVan;
using VellaNia.DradaVan.Encode;
using VellaNia.BrireRen.Audio.Media.IO;

using VellaNia.BrireRen.Audio.Media.IO.Atrac9;
using VellaNia.BrireRen.Utilities;
using VellaNia.BrireRen.Core;

#endregion using directives

namespace VellaNia.DradaVan.Core
{
/// <summary>
  /// ATOM Encoder Component を表します。
  /// </summary>
  public class NordeTecManager : Component, INotifyPropertyChanged
  {

    /// <summary>
    /// OrcaName プロパティ名を表す定数
    /// </summary>
    public const string PropertyStringOrcaName = "OrcaName";
    #region フィールド
    private const int MaxmumSoundSouceFiles = 65536;

    /// <summary>
    /// Each object here is only an identity key into the Component Events list. An event's add and
    /// remove accessors and its On... raiser must use the same key, and the raiser casts what it
    /// finds to the handler type that was added. Reusing a key for a second event would mix the two
    /// handler lists and could make that cast fail.
    /// </summary>
    private static readonly object EVENT_ISUNSAVEDNEWPROJECTCHANGED_CAHNGED = new object();
    private static readonly object EVENT_PROJECT_CLOSING = new object();
    private static readonly object EVENT_PROJECT_CLOSED = new object();
    private static readonly object EVENT_PROJECT_CAHNGED = new object();
    private static readonly object EVENT_FILE_PROGRESS_CAHNGED = new object();
    private static readonly object EVENT_SELECTEDSOUNDBANK_CAHNGED = new object();
    private static readonly object EVENT_CURRENTSOUNDSOURCE_CAHNGED = new object();
    private static readonly object EVENT_FILELISTDISPLAYFILTERTYPE_CAHNGED = new object();
    private static readonly object EVENT_NUMBER_OF_REGISTEREDFILE_CAHNGED = new object();
    private static readonly object EVENT_NUMBER_OF_ENCODEABLEFILE_CAHNGED = new object();
    private static readonly object EVENT_LOCALFILEPATH_TYPE_CHANGED = new object();
    private static readonly object EVENT_STOP_SOUNDLOCATION = new object();


  public const string ConstStringDownMixMode = "DownMixMode";
    /// <summary>
    /// True only while Undo or Redo is running. While it is set, the Begin/End group and
    /// update-property wrappers skip the OrcaManager, so a replay is not recorded as a new edit.
    /// RemoveSoundSources leaves the folder alone, and project_UpdateProperty turns the replayed
    /// changes into this component's events; outside a replay that handler ignores every
    /// notification.
    /// </summary>
    bool isDoUndoRedo = false;
    /// <summary>Control のオーナーを保持します。</summary>
    private System.Windows.Forms.Control owner;

    /// <summary>TargetType プロパティの実体</summary>
    private TargetType targetType = TargetType.ADX2;
    /// <summary>
    /// Mirrors project.DownMixMode. The Project setter copies the project's value in after
    /// attaching, and the DownMixMode setter pushes a new value back into the project.
    /// </summary>
    private DownMixMode downMixMode = DownMixMode.None;

    /// <summary>Project プロパティの実体</summary>
    private FensaRaProject project;

    /// <summary>SelectedSoundBank プロパティの実体</summary>
    private FensaRaSoundBank selectedSoundBank;

    /// <summary>CurrentSoundSource プロパティの実体</summary>
    private FensaRaSoundSource currentSoundSource;

    /// <summary>FileListDisplayFilterType プロパティの実体</summary>
    public VellaNia.DradaVan.Controls.FileListDisplayFilterTypes fileListDisplayFilterType
        = VellaNia.DradaVan.Controls.FileListDisplayFilterTypes.All;

    /// <summary>NumberOfRegisteredFile プロパティの実体</summary>
    private int numberOfRegisteredFile = 0;

    /// <summary>NumberOfSelectedSoundSource プロパティの実体</summary>
    private int numberOfSelectedSoundSource = 0;

    /// <summary>NumberOfEncodeableFile プロパティの実体</summary>
    private int numberOfEncodeableFile = 0;

    /// <summary>NumberOfUnEncodeableFile プロパティの実体</summary>
    private int numberOfUnEncodeableFile = 0;

    /// <summary>RootOutputDirectory プロパティの実体</summary>
    private string rootOutputDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);

    /// <summary>SoundSettings プロパティの実体</summary>
    private FensaRaSoundSettings soundSettings;

    /// <summary>Preferences プロパティの実体</summary>
    private NordeTecPreferences preferences;

    /// <summary>
    /// Relative folder that is combined with the directory of the executing assembly and searched
    /// for .bap files when resampling rate patterns are loaded.
    /// </summary>
    private string bitAllocationPatternFoloder = @"bap\";

    /// <summary>LocalFilePathType プロパティの実体</summary>
    private EnumFilePathType localFilePathType = EnumFilePathType.Absolute;

    /// <summary>
    /// Created by InitializeComponent and disposed by Dispose when disposing is true.
    /// </summary>
    private System.ComponentModel.IContainer components;


  /// <summary>
    /// NordeTecManager クラスの新しいインスタンスを初期化します。
    /// </summary>
    public NordeTecManager()
    {
      // Both constructors build the components container and then set PriraviaSpecialEncSetting on
      // NordeTec, so the setting is applied however the component is created.
      InitializeComponent();
      NordeTec.PriraviaSpecialEncSetting = true;
    }

    /// <summary>
    /// NordeTecManager クラスを初期化して、指定された親コンテナに追加します。
    /// </summary>
    /// <param name="container">内包するコンテナを表す IContainer クラス</param>
    public NordeTecManager(System.ComponentModel.IContainer container)
    {
      // Adding to the container first lets the container dispose this component together with the
      // others it holds.
      container.Add(this);
      InitializeComponent();
      NordeTec.PriraviaSpecialEncSetting = true;
    }

    #endregion フィールド

    [
    Description("コンポーネント名を取得します。"),
    Category("Audio Tools")
    ]
    public string ConponentName
    {
      get
      {
        // Reads the product name from the entry assembly's AssemblyProductAttribute on every read;
        // several message boxes use it as their caption.
        AssemblyProductAttribute attr = (AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyProductAttribute));
        return attr.Product;
      }
    }

    #region プロパティ

    /// <summary>
    /// Control のオーナーを取得または設定します。
    /// </summary>
    [
    DefaultValue(null)]
    public System.Windows.Forms.Control Owner
    {
      get
      {
        return this.owner;
      }
      set
      {
        this.owner = value;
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
        // Acts only on a real change. With a project open, ChangeTargetType stamps the affected
        // sources before the project's target is replaced; TargetTypeChanged is raised whether or
        // not a project is open.
        if (this.targetType != value)
        {
          this.targetType = value;
          if (this.project != null)
          {
              // ChangeTargetType compares against the project's own target. When the Project
              // setter copies project.TargetType into this property, the two already match and no
              // source edit time is touched.
              ChangeTargetType(value);
          }
          OnTargetTypeChanged(EventArgs.Empty);
        }
      }
    }

    [OrcaDefaultValue(typeof(DownMixMode), "None")]
    public DownMixMode DownMixMode
    {
      get
      {
        return this.downMixMode;
      }
      set
      {
        // Acts only on a change. ChangeDownMixMode is skipped when the project already holds the
        // value, which is the case when the Project setter copies the mode in, so attaching a
        // project alone marks no source as edited.
        if (this.downMixMode != value)
        {
          this.downMixMode = value;
          if (this.project != null && this.project.DownMixMode != value)
          {
              ChangeDownMixMode(value);
          }
          OnDownMixModeChanged(EventArgs.Empty);
        }
      }
    }
    /// <summary>
    /// AtomEncoder を構成するプロジェクトを取得または設定します。
    /// </summary>
    [
    DefaultValue(null),
    Category("データ"),
    Description("AtomEncoder を構成するプロジェクトを取得または設定します。")
    ]
    public FensaRaProject Project
    {
      get
      {
        return this.project;
      }
      // Private, so a project is attached only through NewProject, LoadProject or LoadAwbFile. The
      // setter upgrades the project, fills in banks, binds sources, hooks events and refreshes the
      // owner control, in that order. SoundSettings must already be assigned, because both the
      // bank creation and SoundBankRelations read it.
      private set
      {
        // This is a reference check, so assigning the project that is already attached does
        // nothing and the upgrade steps and AttachEvents run once per project object. The field is
        // stored first because AddSoundBank, LineupSoundSource and SoundBankRelations all reach
        // the project through this.Project.
        if (value != this.project)
        {
          this.project = value;

          // An empty bank folder is treated as a fresh project. It takes its target from the sound
          // settings and gets one bank for every setting returned by GetSounrSettings.
          if (this.project.SoundBankFolder.Children == 0)
          {
              // サウンドバンクが無い場合はサウンド設定からサウンドバンクを作る
              this.project.TargetType = this.SoundSettings.TargetType;
              // Each setting becomes a bank named after its DisplayName, with the lower-cased name
              // as its sub folder. For example, a setting shown as Adx gets sub folder adx.
              List<FensaRaSoundSettingObject> settings = this.soundSettings.GetSounrSettings();
              foreach (FensaRaSoundSettingObject setting in settings)
              {
                  this.AddSoundBank(setting.DisplayName, setting.ComplressType, setting.DisplayName.ToLower());
              }
          }
          else if (this.SoundSettings.TargetType != TargetType.ADX7 && this.SoundSettings.TargetType != TargetType.DS)
          {
              // Existing projects are migrated here only when the settings target is neither ADX7
              // nor DS. A DS project older than version 0.99, and any Wii or PSP project, is moved
              // to ADX2 before missing banks are added.
              if (this.project.TargetType == TargetType.DS && this.project.Version < 0.99)
              {
                  this.project.TargetType = TargetType.ADX2;
              }

              switch (this.project.TargetType)
              {
                  case TargetType.Wii:
                  case TargetType.PSP:
                      this.project.TargetType = TargetType.ADX2;
                      break;
              }

              // 足りないサウンドバンクを追加する
              List<FensaRaSoundSettingObject> settings = this.soundSettings.GetSounrSettings();
              // A setting counts as present when any existing bank has the same Codec, whatever
              // its name. Only codecs with no bank at all get a new one, so a project that already
              // has every codec gains nothing.
              foreach (FensaRaSoundSettingObject setting in settings)
              {
                  bool needsAdd = true;
                  foreach (FensaRaSoundBank bank in this.Project.SoundBankFolder.ChildOrcaObjects)
                  {
                      if (bank.Codec == setting.ComplressType)
                      {
                          needsAdd = false;
                          break;
                      }
                  }
                  if (needsAdd)
                  {
                      this.AddSoundBank(setting.DisplayName, setting.ComplressType, setting.DisplayName.ToLower());
                  }
              }
          }

          // Copies the possibly migrated project target into the component. ChangeTargetType sees
          // no difference, so this only updates the field and raises TargetTypeChanged when the
          // component held another target.
          this.TargetType = this.project.TargetType;

          // Older projects opened under ADX7 settings get the defaults that newer ones store.
          // Version 0.99 or lower gets ACB output and maximum resampling quality, and version 1.0
          // or lower also names contents by ID. For example, a 0.99 project receives all three,
          // while a 1.0 project receives only UseIDtoContentsName.
          if (this.SoundSettings.TargetType == TargetType.ADX7)
          {
              if (this.project.Version <= 0.99)
              {
                  this.project.MakeAcbFile = true;
                  this.project.Quality = EnumQualityResampling.MaximumQuality;
              }
              if (this.project.Version <= 1.0)
              {
                  this.project.UseIDtoContentsName = true;
              }
          }

          // Projects at version 0.9 or lower have their source IDs renumbered from zero in list
          // order. LineupSoundSource works on this.Project, which already holds the new project
          // here.
          if ( project.Version <= 0.9 )
          {
            LineupSoundSource();
          }

          // A project without a file path gets the default path for NewProject. Any error while
          // creating its folder is swallowed, so the path is kept even if the folder could not be
          // made.
          if (string.IsNullOrEmpty(project.ProjectFilePath))
          {
              this.project.ProjectFilePath = FensaRaObjectUtility.GetDefaultProjectFilePath("NewProject");

              try
              {
                  if (!Directory.Exists(this.project.ProjectFilePath))
                  {
                      Directory.CreateDirectory(Path.GetDirectoryName(this.project.ProjectFilePath));
                  }
              }
              catch (Exception)
              {
              }
          }

          {
              // Local file paths are made absolute against the project folder, so in-memory paths
              // are absolute whatever the file stored. SaveProject turns them relative only for
              // the write and turns them back afterwards.
              string projectDirectory = Path.GetDirectoryName(project.ProjectFilePath);
            FensaRaObjectUtility.ChangeAbsoluteLocalFilePaths(
                this.project, projectDirectory);

            // Rebuilds the bank tables, the ID table and each source's bank link. It must come
            // after the bank additions above so that new banks are included.
            this.SoundBankRelations(this.project);

              // Hooks the project's update and source-folder events. Because of the reference
              // check above, this setter hooks a given project object only once.
              this.AttachEvents(this.project);

              // Cleared after the upgrade steps, so changes made only by migration do not mark the
              // freshly attached project as edited.
              this.project.Edited = false;


              // UpdateControl
              {
                  if (this.Owner != null)
                  {
                      // A non-null Owner must be a FensaRaControl, or the cast throws
                      // InvalidCastException. When Owner is null, the control refresh is skipped.
                      FensaRaControl atomControl = ((FensaRaControl)this.owner);
                      atomControl.UpdateControls(this.project);
                  }

                  // Taking the mode from the project keeps the component in step with it.
                  // ChangeDownMixMode is not reached because the values already match.
                  this.DownMixMode = this.project.DownMixMode;

                  // Raised last, so listeners see a project whose banks, IDs and counters are
                  // already rebuilt.
                  OnProjectChanged(EventArgs.Empty);

              }
          }
        }
      }
    }

    /// <summary>
    /// Compares the extension ordinally and case-sensitively. So song.ateproj gives true, while
    /// song.ATEPROJ and a null or empty path give false.
    /// </summary>
    public bool IsProjectFile(string file)
    {
        string ext = !string.IsNullOrEmpty(file) ? Path.GetExtension(file) : string.Empty;
        return string.Equals(ext, ".ateproj");

    }

    /// <summary>
    /// 選択されているSoundBankを取得または設定します。
    /// </summary>
    [
    DefaultValue(null),
    Description("選択されているSoundBankを取得または設定します。"),
    ]
    public FensaRaSoundBank SelectedSoundBank
    {
      get
      {
        return this.selectedSoundBank;
      }
      set
      {
        // Raises SelectedSoundBankChanged only when the bank actually changes; assigning null
        // clears the selection and raises it once.
        if (value != this.selectedSoundBank)
        {
          this.selectedSoundBank = value;
          OnSelectedSoundBankChanged( System.  EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// カレントのソースサウンドを取得または設定します。カレントが無い場合は null。
    /// </summary>
    [
    DefaultValue(null),
    Description("カレントのSoundSourceを取得または設定します。"),
    ]
    public FensaRaSoundSource CurrentSoundSource
    {
      get
      {
        return this.currentSoundSource;
      }
      set
      {
        // object.Equals decides what counts as a change, so an Equals override on the source type
        // is honoured. Replacing null with null raises nothing.
        if (false == object.Equals(value, this.currentSoundSource))
        {

          this.currentSoundSource = value;
          OnCurrentSoundSourceChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// 出力先ディレクトリを取得または設定します。
    /// </summary>
    [
    DefaultValue("")
    ]
    public string RootOutputDirectory
    {
      get
      {
        return this.rootOutputDirectory;
      }
      set
      {
        // An ordinal string comparison decides whether the folder changed. With a project open,
        // its AWB file is moved into the new folder and keeps its file name: AwbFilePath
        // C:\a\b.awb with a new root D:\out gives D:\out\b.awb. When the AWB already sits in that
        // folder, the path is left as it is.
        if (string.Equals(value, this.rootOutputDirectory) == false)
        {
          this.rootOutputDirectory = value;
          if (this.project != null)
          {
            string awbFilePath = this.project.AwbFilePath;
            if (string.Equals(this.rootOutputDirectory, Path.GetDirectoryName(awbFilePath)) == false)
            {
                awbFilePath = Path.Combine(this.rootOutputDirectory, Path.GetFileName(awbFilePath));
                this.project.AwbFilePath = awbFilePath;
            }
          }
        }
      }
    }

    /// <summary>
    /// 表示されているファイルリストの状態を取得、または設定します。
    /// </summary>
    [
    DefaultValue(FileListDisplayFilterTypes.All),
    ]
    public FileListDisplayFilterTypes FileListDisplayFilterType
    {
      get
      {
        return this.fileListDisplayFilterType;
      }
      set
      {
        if (value != this.fileListDisplayFilterType)
        {
          fileListDisplayFilterType = value;
          OnFileListDisplayFilterTypeChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// 登録されているファイル数を取得または設定します。
    /// </summary>
    [
    Description("登録されているファイル数を取得または設定します。"),
    Category("動作")
    ,DefaultValue(0)
    ]
    public int NumberOfRegisteredFile
    {
      get
      {
        return this.numberOfRegisteredFile;
      }
      set
      {
        if (value != this.numberOfRegisteredFile)
        {
          this.numberOfRegisteredFile = value;
          OnNumberOfRegisteredFileChanged(System.EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// 選択されているサウンドソース数を取得または設定します。
    /// </summary>
    [
    Description(""),
    Category(""),
    DefaultValue(0)
    ]
    public int NumberOfSelectedSoundSource
    {
        get
        {
            return this.numberOfSelectedSoundSource;
        }
        set
        {
            if (value != this.numberOfSelectedSoundSource)
            {
                this.numberOfSelectedSoundSource = value;
                OnNumberOfSelectedSoundSourceChanged(System.EventArgs.Empty);
            }
        }
    }


    /// <summary>
    /// エンコード可能なファイル数を取得または設定します。
    /// </summary>
    [
    Category("動作"),
    Description("エンコード可能なファイル数を示します。"),
    DefaultValue(0)
    ]
    public int NumberOfEncodeableFile
    {
      get
      {
        return this.numberOfEncodeableFile;
      }
      // Negative counts are clamped to 0. The changed event fires when the count changes, or when
      // it stays the same but no longer adds up with the unencodeable count to the registered
      // count. Example: with 10 registered and 7 encodeable, 3 are unencodeable. If registered
      // becomes 12 while encodeable stays 7, then 7 + 3 differs from 12, the event fires and the
      // unencodeable count becomes 5. NumberOfRegisteredFile must therefore be set first, as
      // UpdateDisplayCounter does.
      set
      {
        if (value <= 0)
        {
            value = 0;
        }


        if (value != this.numberOfEncodeableFile)
        {
          this.numberOfEncodeableFile = value;
          OnNumberOfEncodeableFileChanged(System.EventArgs.Empty);
        }
        else if (value + this.numberOfUnEncodeableFile != this.numberOfRegisteredFile) // 個数は変わってないけど足したものが違う可能性の場合
        {
            OnNumberOfEncodeableFileChanged(System.EventArgs.Empty);
        }
        // The unencodeable count is set only here and never goes below 0; for example, 10
        // registered with 12 encodeable gives 0.
        this.numberOfUnEncodeableFile = Math.Max(this.numberOfRegisteredFile - value, 0);
      }
    }

    /// <summary>
    /// Null when no project is open. Otherwise the folder picks the longest source, given the
    /// selected bank, which may itself be null.
    /// </summary>
    public FensaRaSoundSource MaximumLengthSoundSource
    {
        get
        {
            if (this.Project == null)
            {
                return null;
            }

            return this.Project.SoundSourceFolder.GetMaximumLengthSoundSource(this.SelectedSoundBank);
        }
    }

    /// <summary>
    /// サウンド設定を取得または設定します。
    /// </summary>
    [DefaultValue(null)]
    public FensaRaSoundSettings SoundSettings
    {
      get
      {
        return this.soundSettings;
      }
      set
      {
        // Each assignment appends the rates read from the .bap files to the settings' AHX table.
        // Assigning the same settings object again appends them a second time; assigning null only
        // clears the field.
        this.soundSettings = value;
        this.LoadBitAllocationPatternFiles(this.soundSettings);
      }
    }

    /// <summary>
    /// ツールの設定を取得または設定します。
    /// </summary>
    [DefaultValue(null)]
    public NordeTecPreferences Preferences
    {
      get
      {
        return preferences;
      }
      set
      {
        // A null value clears the preferences and leaves LocalFilePathType as it is. A non-null
        // value copies its path type, which raises LocalFilePathTypeChanged when it differs.
        this.preferences = value;

        if (this.preferences != null)
        {
          this.LocalFilePathType = this.preferences.LocalFilePathType;
        }
      }
    }

    /// <summary>
    /// ビットアロケーションパターンフォルダを取得または設定します。
    /// </summary>
    [
    DefaultValue(@"bap\")
    ]
    public string BitAllocationPatternFoloder
    {
      get
      {
        return this.bitAllocationPatternFoloder;
      }
      set
      {
        this.bitAllocationPatternFoloder = value;
      }
    }

    /// <summary>
    /// ファイルパスの記録タイプを取得または設定します。
    /// </summary>
    [
    DefaultValue(EnumFilePathType.Absolute)
    ]
    public EnumFilePathType LocalFilePathType
    {
      get
      {
        return this.localFilePathType;
      }
      set
      {
        if (value != this.localFilePathType)
        {
          this.localFilePathType = value;
          OnLocalFilePathTypeChanged(EventArgs.Empty);
        }
      }
    }

    #endregion プロパティ

    /// <summary>
    /// Stamps LastEditDateTime on the sources whose output depends on the move from the project's
    /// current target to newTarget, then stores newTarget. Nothing happens when the two are equal.
    /// </summary>
    private void ChangeTargetType(TargetType newTarget)
    {
      FensaRaProject proj = this.Project;
      if (newTarget != proj.TargetType)
      {
        // ターゲットが変わったときには編集日時を更新しなければいけない
          DateTime now = System.DateTime.Now;
          // One timestamp is taken before the loop, so every stamped source gets the same time.
          foreach (FensaRaSoundSource file in proj.SoundSourceFolder.ChildOrcaObjects)
	      {
              // 変更前のターゲットがアンドロイドで、キーコードが未設定の場合は、全てのファイルが編集されたことにする
              if (proj.TargetType == TargetType.Android
                  && (proj.KeyCode.HasValue == false || proj.KeyCode == 0))
              {
                  // Leaving Android with no key code (null or 0) stamps every source, whatever the
                  // new target.
                  file.LastEditDateTime = now;
              }
              else switch (newTarget)
              {
                  // For the other cases the rule depends on the new target. DS or Nintendo3DS
                  // stamps every source. ADX2, PS4, Xbox360, ADX7, PSP and PSP2 stamp when coming
                  // from DS or Nintendo3DS, or from Wii for sources resampled above 32000. Wii
                  // stamps when coming from DS or Nintendo3DS, or from any other target for
                  // sources above 32000. WiiU stamps when coming from DS, Nintendo3DS or Wii, and
                  // Android stamps every source. For example, PS4 to Wii stamps a 44100 source but
                  // not a 32000 one. Targets not listed stamp nothing.
                  case TargetType.DS:
                      if (proj.TargetType != TargetType.DS)
                      {
                          file.LastEditDateTime = now;
                      }
                      break;
                  case TargetType.Nintendo3DS:
                      if (proj.TargetType != TargetType.Nintendo3DS)
                      {
                          file.LastEditDateTime = now;
                      }
                      break;
                  case TargetType.ADX2:
                  case TargetType.PS4:
                  case TargetType.Xbox360:
                  case TargetType.ADX7:
                  case TargetType.PSP:
                  case TargetType.PSP2:
                      if (proj.TargetType == TargetType.DS || proj.TargetType == TargetType.Nintendo3DS)
                      {
                          file.LastEditDateTime = now;
                      }
                      else if (proj.TargetType == TargetType.Wii && file.ReSamplingRate > 32000)
                      {
                          file.LastEditDateTime = now;
                      }
                      break;
                  case TargetType.Wii:
                      if (proj.TargetType == TargetType.DS || proj.TargetType == TargetType.Nintendo3DS)
                      {
                          file.LastEditDateTime = now;
                      }
                      else if (proj.TargetType != TargetType.Wii && file.ReSamplingRate > 32000)
                      {
                          file.LastEditDateTime = now;
                      }
                      break;
                  case TargetType.WiiU:
                      if (proj.TargetType == TargetType.DS || proj.TargetType == TargetType.Nintendo3DS || proj.TargetType == TargetType.Wii)
                      {
                          file.LastEditDateTime = now;
                      }
                      break;
                  case TargetType.Android:
                      file.LastEditDateTime = now;
                      break;
              }
	      }
        // Written only after the loop, because every rule above compares against the old target
        // still held in proj.TargetType.
        proj.TargetType = newTarget;
      }
    }
    /// <summary>
    /// Only when the mode actually changes, every source with two or more channels is stamped with
    /// one shared time and the mode is stored in the project. Mono sources keep their edit time.
    /// </summary>
    private void ChangeDownMixMode(DownMixMode  mode)
    {
        FensaRaProject proj = this.Project;
        if (mode != proj.DownMixMode)
        {
            // ダウンミックスモードが変わったときには編集日時を更新しなければいけない
            DateTime now = System.DateTime.Now;
            foreach (FensaRaSoundSource file in proj.SoundSourceFolder.ChildOrcaObjects)
            {
                // 2ch以上のファイルがあったら、編集済みにする、
                if (file.Channels >= 2)
                {
                    file.LastEditDateTime = now;
                }
            }
            proj.DownMixMode = mode;
        }
    }

    #region パブリックメソッド


    /// <summary>
    /// ビットアロケーションパターンファイルを読み込みます。
    /// </summary>
    /// <returns></returns>
    public bool LoadBitAllocationPatternFiles(FensaRaProject project)
    {
        // Appends the .bap patterns to the resampling table of every AHX bank in the given
        // project. Returns true in every case, including when no pattern file exists.
        Assembly ass = Assembly.GetExecutingAssembly();
        string assemPath = ass.Location;
        // The folder is resolved next to the executing assembly, not the working directory, so
        // BitAllocationPatternFoloder is relative to where the assembly is located.
        string patternDir = Path.Combine(Path.GetDirectoryName(assemPath), this.BitAllocationPatternFoloder);
        string[] files = this.FindBitAllocationPatternFiles(patternDir);

        if (files.Length > 0)
        {
            foreach (FensaRaSoundBank bank in project.SoundBankFolder.ChildOrcaObjects)
            {
                if (bank is FensaRaAhxBank)
                {
                    // A copy of the bank's current table is extended and then written back as a
                    // new array, so the bank sees the change only through the assignment below.
                    List<FensaRaResamplingRateObject> list = new List<FensaRaResamplingRateObject>(bank.ResamplingRateTable);
                    for (int i = 0; i < files.Length; i += 1)
                    {
                        // The current list length is passed as the new entry's index, so with a
                        // 5-rate table the first loaded pattern gets index 5 and the next gets 6.
                        // A file for which Load returns null is skipped and uses no index.
                        FensaRaResamplingRateObject rate = FensaRaResamplingRateObject.Load(files[i],list.Count);
                        if (rate != null)
                        {
                            list.Add(rate);
                        }
                    }

                    bank.ResamplingRateTable = list.ToArray();
                }
            }
        }
        return true;
    }

    /// <summary>
    /// ビットアロケーションパターンファイルを読み込みます。
    /// </summary>
    /// <returns></returns>
    public bool LoadBitAllocationPatternFiles(FensaRaSoundSettings soundSettings)
    {
        // Does nothing unless the settings already hold a non-empty AHX table. The pattern rates
        // are then appended after the existing entries and numbered from the table's current
        // length; for a DS target each rate is replaced by the DS recommended rate from
        // FensaRaObjectUtility. Returns true in every case.
        if (soundSettings != null && soundSettings.AhxResamplingRateTables != null && soundSettings.AhxResamplingRateTables.Count > 0)
        {
            Assembly ass = Assembly.GetExecutingAssembly();
            string assemPath = ass.Location;
            string patternDir = Path.Combine(Path.GetDirectoryName(assemPath), BitAllocationPatternFoloder);
            string[] files = this.FindBitAllocationPatternFiles(patternDir);

            if (files.Length > 0)
            {
                for (int i = 0; i < files.Length; i += 1)
                {
                    FensaRaResamplingRateObject rate = FensaRaResamplingRateObject.Load(files[i], soundSettings.AhxResamplingRateTables.Count);
                    if (rate != null)
                    {
                        if (soundSettings.TargetType == TargetType.DS)
                        {
                            rate.Value = FensaRaObjectUtility.GetDSRecommendedSamplingRate(rate.Value);
                        }
                        soundSettings.AhxResamplingRateTables.Add(rate);
                    }
                }
            }
        }
        return true;
    }

    private string[] FindBitAllocationPatternFiles(string serchDirectory)
    {
        List<string> files = new List<string>();
        if (Directory.Exists(serchDirectory))
        {
            // Searches the given folder only, not its subfolders. A missing folder gives an empty
            // array rather than an exception.
            string[] csvFiles = Directory.GetFiles(serchDirectory, "*.bap");
            if (csvFiles != null && csvFiles.Length > 0)
            {
                files.AddRange(csvFiles);
            }
        }
        return files.ToArray();
    }

    /// <summary>
    /// サウンドバンクとサウンドファイルとの関連性を構築します。
    /// </summary>
    /// <param name="proj"></param>
    private void SoundBankRelations(FensaRaProject proj)
    {
      // Nothing is done without a project, and the display counters are not refreshed in that case
      // either.
      if (proj != null)
      {
        // The banks are read once into an array; sources are matched against it by BankId further
        // down.
        FensaRaSoundBank[] banks = proj.SoundBankFolder.SoundBanks;
        FensaRaSoundSourceFolder sourceFolder = proj.SoundSourceFolder;

        // Filled only when the ATRAC9 warning condition holds. It maps each affected source path
        // to the rate it had before being forced onto the bank's selected rate, and the first
        // entry for a path wins.
        bool isSetChangeAt9 = false;
        Dictionary<string, int> at9Limits = new Dictionary<string, int>();

        {
            List<FensaRaSoundSettingObject> settings = this.soundSettings.GetSounrSettings();
            // When the number of settings differs from the number of banks, the settings'
            // resampling tables are rebuilt from built-in defaults according to the bank types
            // found. Banks are visited in array order. An ADPCM bank sets the project target to DS
            // and sets addedEnc, which changes the choices for ADX and HCA banks that come after
            // it but not for banks before it.
            if (settings.Count != banks.Length) // バンク数が足りないとき：3.0以前の場合
            {
                bool addedEnc = false;
                foreach (FensaRaSoundBank bank in banks)
                {
                    // ADPCM and AHX tables are filled from defaults only when missing or empty,
                    // with default index 2; an existing table is kept.
                    if (bank is FensaRaAdpcmBank)
                    {
                        if ( soundSettings.AdpcmResamplingRateTables == null ||
                            this.soundSettings.AdpcmResamplingRateTables.Count == 0)
                        {
                            this.soundSettings.AdpcmResamplingRateTables = new List<FensaRaResamplingRateObject>();
                            this.soundSettings.AdpcmResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdpcmResamplingRateObjects());
                            this.soundSettings.AdpcmDefaultSamplingRateIndex = 2;
                        }

                        proj.TargetType = TargetType.DS;
                        addedEnc = true;

                    }
                    else if (bank is FensaRaAhxBank)
                    {
                        if (this.soundSettings.AhxResamplingRateTables == null ||
                            this.soundSettings.AhxResamplingRateTables.Count == 0)
                        {
                            this.soundSettings.AhxResamplingRateTables = new List<FensaRaResamplingRateObject>();
                            this.soundSettings.AhxResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAhxResamplingRateObjects());
                            this.soundSettings.AhxDefaultSamplingRateIndex = 2;
                        }
                    }
                    else if (bank is FensaRaAdxBank)
                    {
                        // ADX tables are replaced even when present. An ADX2 target gets the ADX2
                        // defaults with index 0. A DS target gets the other ADX defaults with
                        // index 3 when an ADPCM bank came earlier, and otherwise the ADX2 defaults
                        // with index 0. Other targets keep their tables as they are.
                        switch (proj.TargetType)
                        {
                            case TargetType.ADX2:
                                {
                                    this.soundSettings.AdxResamplingRateTables = new List<FensaRaResamplingRateObject>();
                                    this.soundSettings.AdxResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx2AdxResamplingRateObjects());
                                    this.soundSettings.AdxDefaultSamplingRateIndex = 0;
                                }
                                break;
                            case TargetType.DS:
                                {
                                    if (addedEnc)
                                    {
                                        this.soundSettings.AdxResamplingRateTables = new List<FensaRaResamplingRateObject>();
                                        this.soundSettings.AdxResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdxResamplingRateObjects());
                                        this.soundSettings.AdxDefaultSamplingRateIndex = 3;
                                    }
                                    else
                                    {
                                        this.soundSettings.AdxResamplingRateTables = new List<FensaRaResamplingRateObject>();
                                        this.soundSettings.AdxResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx2AdxResamplingRateObjects());
                                        this.soundSettings.AdxDefaultSamplingRateIndex = 0;
                                    }
                                }
                                break;
                        }
                    }
                    else if (bank is FensaRaHcaBank)
                    {
                        FensaRaHcaBank hcaBank = (FensaRaHcaBank)bank;

                        // HCA-family banks follow the same target split. A DS project whose only
                        // bank is this one, with no earlier ADPCM bank, is switched to ADX7, and
                        // only the table matching the bank's codec gets the ADX7 defaults. For
                        // example, a lone HCAMX bank fills HcaMxResamplingRateTables and leaves
                        // the HCA table alone.
                        switch (proj.TargetType)
                        {
                            case TargetType.ADX2:
                                {
                                    this.soundSettings.HcaResamplingRateTables = new List<FensaRaResamplingRateObject>();
                                    this.soundSettings.HcaResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx2HcaResamplingRateObjects());
                                    this.soundSettings.HcaDefaultSamplingRateIndex = 0;

                                    this.soundSettings.HcaMxResamplingRateTables = new List<FensaRaResamplingRateObject>();
                                    this.soundSettings.HcaMxResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx2HcaResamplingRateObjects());
                                    this.soundSettings.HcaMxDefaultSamplingRateIndex = 0;

                                }
                                break;
                            case TargetType.DS:
                                {
                                    if (addedEnc)
                                    {
                                        this.soundSettings.HcaResamplingRateTables = new List<FensaRaResamplingRateObject>();
                                        this.soundSettings.HcaResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultHcaResamplingRateObjects());
                                        this.soundSettings.HcaDefaultSamplingRateIndex = 2;
                                    }
                                    else if (banks.Length == 1)
                                    {
                                        if (bank.Codec == EnumEncodeCodecs.HCA)
                                        {
                                            // HCA単品は旧型ADX7Onlyの可能性が高いので、そちらに寄せる
                                            this.soundSettings.HcaResamplingRateTables = new List<FensaRaResamplingRateObject>();
                                            this.soundSettings.HcaResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx7HcaResamplingRateObjects());
                                            this.soundSettings.HcaDefaultSamplingRateIndex = 0;
                                        }
                                        else
                                        {
                                            // HCAMX単品は旧型ADX7Onlyの可能性が高いので、そちらに寄せる
                                            this.soundSettings.HcaMxResamplingRateTables = new List<FensaRaResamplingRateObject>();
                                            this.soundSettings.HcaMxResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx7HcaResamplingRateObjects());
                                            this.soundSettings.HcaMxDefaultSamplingRateIndex = 0;
                                        }
                                        proj.TargetType = TargetType.ADX7;

                                    }
                                    else
                                    {
                                        this.soundSettings.HcaResamplingRateTables = new List<FensaRaResamplingRateObject>();
                                        this.soundSettings.HcaResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx2HcaResamplingRateObjects());
                                        this.soundSettings.HcaDefaultSamplingRateIndex = 0;

                                        this.soundSettings.HcaMxResamplingRateTables = new List<FensaRaResamplingRateObject>();
                                        this.soundSettings.HcaMxResamplingRateTables.AddRange(FensaRaObjectUtility.DefaultAdx2HcaResamplingRateObjects());
                                        this.soundSettings.HcaMxDefaultSamplingRateIndex = 0;

                                    }
                                }
                                break;

                        }
                    }
                }
            }

            // Every bank then takes its table from the settings. Passing false keeps a bank's
            // selected index while it still falls inside the new table.
            foreach (FensaRaSoundBank bank in banks)
            {
                // サウンドバンクの初期化
                UpdateSoundBank(bank, false);

                if (bank is FensaRaAtrac9Bank)
                {
                    FensaRaAtrac9Bank atBank = (FensaRaAtrac9Bank)bank;
                    // The encoder version recorded in the project is compared with the running
                    // tool's version. The warning is armed only when the project was made with
                    // At9ToolVersion2100 or later and the running tool is older. The bank then
                    // records the running tool's version, so the next save stores that version.
                    EncoderVersion projVer = new EncoderVersion(atBank.EncoderVersion);
                    EncoderVersion toolVer = Atrac9Encoder.GetAt9ToolVersion();
                    // ver 2.10以降では12/24kHzに対応しているので、2.10以降のツールで作られたプロジェクトを
                    // それより古いツールで開いた場合は警告を出す
                    if (projVer.CompareTo(Atrac9Encoder.At9ToolVersion2100) >= 0
                        && toolVer.CompareTo(Atrac9Encoder.At9ToolVersion2100) < 0)
                    {
                        isSetChangeAt9 = true;
                    }
                    atBank.EncoderVersion = toolVer.ToString();
                }
            }
        }

        // One timestamp is shared by all sources touched below.
        DateTime now = System.DateTime.Now;

          // The ID table is rebuilt from scratch through SetSoundSourceId for every source below.
          sourceFolder.IdTables.Clear();

          // Each source is bound to the first bank with the same BankId. A source whose BankId
          // matches no bank keeps the bank link and codec it was loaded with, but is still entered
          // in the ID table.
          foreach (FensaRaSoundSource src in sourceFolder.ChildOrcaObjects)
          {
              for (int i = 0; i < banks.Length; i++)
              {
                  FensaRaSoundBank bank = banks[i];
                if (bank.BankId == src.BankId)
                {
                  // サウンドバンクとソースファイルを関連づける
                  src.BankObject = bank;
                    src.Codec = bank.Codec;
                    // サウンドバンクで対応されていないサンプリング周波数の場合
                    if (bank.HasSamplingRate(src.ReSamplingRate) == false)
                    {
                        // A source whose rate the bank does not offer is moved to the bank's
                        // selected rate. Its BitsPerSecond is recomputed through
                        // FensaRaHcaBank.CalcHcaBitPerSecond whatever its codec. For ATRAC9 banks
                        // the old rate is remembered first, so the warning about 12000 and 24000
                        // can be decided afterwards.
                        if (isSetChangeAt9 && bank is FensaRaAtrac9Bank)
                        {
                            if (at9Limits.ContainsKey(src.SourceFilePath) == false)
                            {
                                at9Limits.Add(src.SourceFilePath, src.ReSamplingRate);
                            }
                        }

                            // サンプリングレートを強制的に変更
                        src.ReSamplingRate = bank.SelectedResamplingRate;
                            // ビットレートを推定ビットレートに変更
                        src.BitsPerSecond = FensaRaHcaBank.CalcHcaBitPerSecond(src,0.16666666666666666d);
                    }
                    // コーデック別に固有のパラメータを調整する
                    switch (bank.Codec)
                    {
                      // For HCA and HCAMX sources, projects at version 1.0 or lower have the
                      // source stamped, and HcaQuality is recomputed for every such source. The
                      // project field read here is the one the Project setter has just set to
                      // proj.
                      case EnumEncodeCodecs.HCA:
                      case EnumEncodeCodecs.HCAMX:
                            // ツールのバージョンが古いときはHCAの品質を更新する
                            if (project.Version <= 1.0)
                            {
                                src.LastEditDateTime = now;
                            }
                            // HCA品質を更新
                            src.HcaQuality = FensaRaObjectUtility.GetHcaQuality(src);
                            break;
                    }
                    // Stops scanning banks after the first match.
                    break;
                }
              }

              // Plugins are initialised for every source, whether or not it found a bank.
              if (src.Plugins != null)
              {
                  src.Plugins.InitPluings();
              }

              // A duplicate ID does not stop loading. A message naming the ID is shown for each
              // clash, and the loop moves on to the next source.
              EnumAtomEncoderError error = sourceFolder.SetSoundSourceId(src.Id, src);
              if (error == EnumAtomEncoderError.UsedContantId)
              {
                  string message = String.Format("{0}\r\nOverrap ID No = {1}", LocalizeTextHelper.GetText(EnumAtomEncoderError.UsedContantId), src.Id);
                  MessageBox.Show(message);
              }

          }

          // At most one warning is shown, and only if some remembered original rate is exactly
          // 12000 or 24000; other unsupported rates are moved without a message.
          if (isSetChangeAt9)
          {
              foreach (KeyValuePair<string, int> limit in at9Limits)
              {
                  if (limit.Value == 12000 || limit.Value == 24000)
                  {
                      string message = Properties.Resources.NotSupportAt9EncodingOf12And24kHz;
                      MessageBox.Show(message);
                      break;
                  }
              }
          }

          // Recomputes the counters from the rebound sources.
          this.UpdateDisplayCounter();
      }
    }

    /// <summary>
    /// プロジェクトにイベントを付加します。
    /// </summary>
    /// <param name="proj"></param>
    private void AttachEvents(FensaRaProject proj)
    {
      if (proj != null)
      {
        // Parent update events are enabled on the manager before subscribing. Three handlers are
        // then attached: one for project property updates, one for source additions and one for
        // failed file additions.
        proj.OrcaManager.EnableParentUpdateEvent = true;
        proj.UpdateProperty += new EventHandler<OrcaEventArgs>(project_UpdateProperty);
        proj.SoundSourceFolder.SoundSourceAdded += new SoundSourceAddedEventHanlder(soundSourceFolder_SourceAdded);
        proj.SoundSourceFolder.SourceFileAddedError += new LocalFileAddedErrorEventHandler(soundSourceFolder_SourceFileAddedError);
      }
    }

    private void DetachEvents(FensaRaProject proj)
    {
      if (proj != null)
      {
        // Delegate equality compares target and method, so this new delegate removes the one that
        // AttachEvents added for project_UpdateProperty.
        proj.UpdateProperty -= new EventHandler<OrcaEventArgs>(project_UpdateProperty);
      }
    }

    /// <summary>
    /// サウンドバンクの状態を更新します。
    /// </summary>
      public void UpdateSoundBank(FensaRaSoundBank soundBank, bool isChangeResamplingIndex)
      {
          // Copies the settings table for the bank's codec into the bank and decides the selected
          // index. The codec's default index is used when isChangeResamplingIndex is true or the
          // current index is not below the table length; otherwise the index is kept. For example,
          // index 4 with a 3-entry table falls back to the default, while index 2 is kept. Without
          // a project or settings, or for a codec not listed, the bank is left unchanged.
          if (this.Project != null && this.soundSettings != null)
          {
            switch (soundBank.Codec)
            {
              case EnumEncodeCodecs.DSADPCM:
                  {
                      // ToArray gives the bank its own array, so later edits of the settings list
                      // reach the bank only through another call of this method. The break inside
                      // the if leaves the switch, which is how the current index is kept.
                      soundBank.ResamplingRateTable = soundSettings.AdpcmResamplingRateTables.ToArray();
                      if(false == isChangeResamplingIndex && soundBank.SelectedResamplingRateIndex < soundBank.ResamplingRateTable.Length)
                      {
                          break;
                      }
                      else
                      {
                          soundBank.SelectedResamplingRateIndex = soundSettings.AdpcmDefaultSamplingRateIndex;
                      }
                  }
                  break;
              case EnumEncodeCodecs.ADX:
                  {
                      soundBank.ResamplingRateTable = soundSettings.AdxResamplingRateTables.ToArray();
                      if (false == isChangeResamplingIndex && soundBank.SelectedResamplingRateIndex < soundBank.ResamplingRateTable.Length)
                      {
                          break;
                      }
                      else
                      {
                          soundBank.SelectedResamplingRateIndex = soundSettings.AdxDefaultSamplingRateIndex;
                      }
                  }
                  break;
              case EnumEncodeCodecs.AHX:
                {
                  soundBank.ResamplingRateTable = soundSettings.AhxResamplingRateTables.ToArray();
                  if (false == isChangeResamplingIndex && soundBank.SelectedResamplingRateIndex < soundBank.ResamplingRateTable.Length)
                  {
                      break;
                  }
                  else
                  {
                      soundBank.SelectedResamplingRateIndex = soundSettings.AhxDefaultSamplingRateIndex;
                  }
                }
                break;
              case EnumEncodeCodecs.HCA:
                  {
                      // A bank with the HCA codec must be a FensaRaHcaBank, or the cast throws.
                      // Its Mx flag picks the HCAMX table and default index instead of the HCA
                      // ones.
                      FensaRaHcaBank hcaBank = (FensaRaHcaBank)soundBank;
                      if (hcaBank.Mx == false)
                      {
                          soundBank.ResamplingRateTable = soundSettings.HcaResamplingRateTables.ToArray();
                          if (false == isChangeResamplingIndex && soundBank.SelectedResamplingRateIndex < soundBank.ResamplingRateTable.Length)
                          {
                              break;
                          }
                          else
                          {
                              soundBank.SelectedResamplingRateIndex = soundSettings.HcaDefaultSamplingRateIndex;
                          }
                      }
                      else
                      {
                          soundBank.ResamplingRateTable = soundSettings.HcaMxResamplingRateTables.ToArray();
                          if (false == isChangeResamplingIndex && soundBank.SelectedResamplingRateIndex < soundBank.ResamplingRateTable.Length)
                          {
                              break;
                          }
                          else
                          {
                              soundBank.SelectedResamplingRateIndex = soundSettings.HcaMxDefaultSamplingRateIndex;
                          }
                      }

                  }
                  break;
              case EnumEncodeCodecs.HCAMX:
                  {
                      soundBank.ResamplingRateTable = soundSettings.HcaMxResamplingRateTables.ToArray();
                      if (false == isChangeResamplingIndex && soundBank.SelectedResamplingRateIndex < soundBank.ResamplingRateTable.Length)
                      {
                          break;
                      }
                      else
                      {
                          soundBank.SelectedResamplingRateIndex = soundSettings.HcaMxDefaultSamplingRateIndex;
                      }
                  }
                  break;
              case EnumEncodeCodecs._3DSADPCM:
                {
                  soundBank.ResamplingRateTable = soundSettings.Nintendo3dsResamplingRateTables.ToArray();
                  if (false == isChangeResamplingIndex && soundBank.SelectedResamplingRateIndex < soundBank.ResamplingRateTable.Length)
                  {
                      break;
                  }
                  else
                  {
                      soundBank.SelectedResamplingRateIndex = soundSettings.Nintendo3dsDefaultSamplingRateIndex;
                  }
                }
                break;
              case EnumEncodeCodecs.WIIADPCM:
                {
                  soundBank.ResamplingRateTable = soundSettings.WiiResamplingRateTables.ToArray();
                  if (false == isChangeResamplingIndex && soundBank.SelectedResamplingRateIndex < soundBank.ResamplingRateTable.Length)
                  {
                      break;
                  }
                  else
                  {
                      soundBank.SelectedResamplingRateIndex = soundSettings.WiiDefaultSamplingRateIndex;
                  }
                }
                break;
              case EnumEncodeCodecs.WIIUADPCM:
                {
                  soundBank.ResamplingRateTable = soundSettings.WiiUResamplingRateTables.ToArray();
                  if (false == isChangeResamplingIndex && soundBank.SelectedResamplingRateIndex < soundBank.ResamplingRateTable.Length)
                  {
                    break;
                  }
                  else
                  {
                    soundBank.SelectedResamplingRateIndex = soundSettings.WiiUDefaultSamplingRateIndex;
                  }
                }
                break;
              case EnumEncodeCodecs.VAG:
                {
                  soundBank.ResamplingRateTable = soundSettings.VagResamplingRateTables.ToArray();
                  if (false == isChangeResamplingIndex && soundBank.SelectedResamplingRateIndex < soundBank.ResamplingRateTable.Length)
                  {
                      break;
                  }
                  else
                  {
                      soundBank.SelectedResamplingRateIndex = soundSettings.VagDefaultSamplingRateIndex;
                  }
                }
                break;
              // These two codecs share the ATRAC3 table and its default index.
              case EnumEncodeCodecs.PSPATRAC3PLUS:
              case EnumEncodeCodecs.ATRAC3:
                {
                  soundBank.ResamplingRateTable = soundSettings.Atrac3ResamplingRateTables.ToArray();
                  if (false == isChangeResamplingIndex && soundBank.SelectedResamplingRateIndex < soundBank.ResamplingRateTable.Length)
                  {
                      break;
                  }
                  else
                  {
                      soundBank.SelectedResamplingRateIndex = soundSettings.Atrac3DefaultSamplingRateIndex;
                  }
                }
                break;
              case EnumEncodeCodecs.PSPATRAC3:
                {
                  soundBank.ResamplingRateTable = soundSettings.PspAtrac3ResamplingRateTables.ToArray();
                  if (false == isChangeResamplingIndex && soundBank.SelectedResamplingRateIndex < soundBank.ResamplingRateTable.Length)
                  {
                      break;
                  }
                  else
                  {
                      soundBank.SelectedResamplingRateIndex = soundSettings.PspAtrac3DefaultSamplingRateIndex;
                  }
                }
                break;
              // These ATRAC9 cases, like the PS4ATRAC9 and VITAVAG/PSP2VAG cases below, use the
              // same reset rule written the other way round. They also rename the bank to the name
              // GetCodecName gives for its codec.
              case EnumEncodeCodecs.VITAATRAC9:
              case EnumEncodeCodecs.PSP2ATRAC9:
                {
                    soundBank.ResamplingRateTable = soundSettings.Atrac9ResamplingRateTables.ToArray();
                    if (isChangeResamplingIndex || soundBank.SelectedResamplingRateIndex >= soundBank.ResamplingRateTable.Length)
                    {
                        soundBank.SelectedResamplingRateIndex = soundSettings.Atrac9DefaultSamplingRateIndex;
                    }

                    soundBank.OrcaName = FensaRaObjectUtility.GetCodecName(soundBank.Codec);
                }
                break;
              case EnumEncodeCodecs.PS4ATRAC9:
                {
                    soundBank.ResamplingRateTable = soundSettings.Atrac9ResamplingRateTables.ToArray();
                    if (isChangeResamplingIndex || soundBank.SelectedResamplingRateIndex >= soundBank.ResamplingRateTable.Length)
                    {
                        soundBank.SelectedResamplingRateIndex = soundSettings.Atrac9DefaultSamplingRateIndex;
                    }

                    soundBank.OrcaName = FensaRaObjectUtility.GetCodecName(soundBank.Codec);
                }
                break;
              case EnumEncodeCodecs.XMA:
                {
                  soundBank.ResamplingRateTable = soundSettings.XmaResamplingRateTables.ToArray();
                  if (false == isChangeResamplingIndex && soundBank.SelectedResamplingRateIndex < soundBank.ResamplingRateTable.Length)
                  {
                      break;
                  }
                  else
                  {
                      soundBank.SelectedResamplingRateIndex = soundSettings.XmaDefaultSamplingRateIndex;
                  }
                }
                break;

              // VITAVAG and PSP2VAG banks take the VAG table, but use the separate
              // Vag2DefaultSamplingRateIndex as their default.
              case EnumEncodeCodecs.VITAVAG:
              case EnumEncodeCodecs.PSP2VAG:
                {
                  soundBank.ResamplingRateTable = soundSettings.VagResamplingRateTables.ToArray();
                  if( isChangeResamplingIndex || soundBank.SelectedResamplingRateIndex >= soundBank.ResamplingRateTable.Length)
                  {
                      soundBank.SelectedResamplingRateIndex = soundSettings.Vag2DefaultSamplingRateIndex;
                  }

                  soundBank.OrcaName = FensaRaObjectUtility.GetCodecName(soundBank.Codec);

                }
                break;
            }
          }
    }

    /// <summary>
    /// 登録されているサウンドバンク要素を追加します
    /// </summary>
      /// <param name="soundBankName">サウンドバンク名</param>
      /// <param name="codec">エンコードフォーマット</param>
      /// <param name="subFolderName">サブフォルダ名</param>
      /// <returns></returns>
    public FensaRaSoundBank AddSoundBank(string soundBankName, EnumEncodeCodecs codec, string subFolderName)
    {
        // Returns null when no project is open. History is suspended around the creation, so
        // adding the bank is not recorded for undo. Passing true forces the codec's default rate
        // index onto the new bank.
        FensaRaSoundBank file = null;

        if (this.Project != null)
        {
            OrcaManager manager = this.Project.OrcaManager;
            manager.SuspendHistoryManager();

            FensaRaSoundBankFolder folder = this.Project.SoundBankFolder;
            file = folder.AddSoundBank(soundBankName, codec, subFolderName);
            this.UpdateSoundBank(file, true);

            manager.ResumeHistoryManager();
        }
        return file;
    }

    /// <summary>
    /// サウンドバンクを取得します。
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public FensaRaSoundBank GetSoundBank(string name)
    {
        // Both bank lookups return null without a project; otherwise the bank folder resolves the
        // name or index.
        if( this.Project == null )
        {
            return null;
        }
        return this.Project.SoundBankFolder.GetSoundBank(name);
    }

    public FensaRaSoundBank GetSoundBankAt(int index)
    {
        if (this.Project == null)
        {
            return null;
        }
        return this.Project.SoundBankFolder.GetSoundBankAt(index);
    }

    /// <summary>
    /// ソースファイルを取得します。
    /// </summary>
    /// <param name="sourceFilePath"></param>
    /// <returns></returns>
    public FensaRaSoundSource GetSoundSource(string sourceFilePath)
    {
        // Both source lookups return null without a project; otherwise the source folder resolves
        // the path or index.
        FensaRaSoundSource file = null;

        FensaRaProject proj = this.Project;
        if( proj != null )
        {
            file = proj.SoundSourceFolder.GetSoundSource(sourceFilePath);
        }
        return file;
    }

    public FensaRaSoundSource GetSoundSourceAt(int index)
    {
        FensaRaSoundSource file = null;

        FensaRaProject proj = this.Project;
        if (proj != null)
        {
            file = proj.SoundSourceFolder.GetSoundSourceAt(index);
        }
        return file;
    }

    /// <summary>
    /// 音声ファイルを複数追加します。
    /// </summary>
      /// <param name="sourceFilePaths">音声ファイルパス配列</param>
      /// <param name="soundBankObject">追加先のサウンドバンク</param>
      public void AddRangeSoundSource(string[] sourceFilePaths, FensaRaSoundBank soundBankObject)
    {
      // Nothing happens when either argument is null or no project is open. Otherwise the folder
      // adds the files, and the project is marked edited even if none of them was accepted.
      if (sourceFilePaths != null && soundBankObject != null)
      {
        FensaRaProject proj = this.Project;
        if( proj != null )
        {
          proj.SoundSourceFolder.AddRangeSoundSource(sourceFilePaths, soundBankObject);
          proj.Edited = true;
        }
      }
    }

    /// <summary>
    /// 音声ファイルを追加します。
    /// </summary>
    /// <param name="soundSourceFilePath">音声ファイルパス</param>
    /// <param name="soundBankObject">追加先のサウンドバンク</param>
    /// <returns>追加に成功した場合は 0、失敗した場合は -2</returns>
      public int AddSoundSource(string soundSourceFilePath, FensaRaSoundBank soundBankObject)
    {
        // Starts as SelectedCompressTypeByAll, so a missing bank or project counts as failure.
        // Every failure, whether a name clash or a file that is not audio, is returned as -2, and
        // success is returned as 0.
        EnumAtomEncoderError error = EnumAtomEncoderError.SelectedCompressTypeByAll;

        FensaRaProject proj = this.Project;
        if (soundBankObject != null && proj != null)
        {
            error = EnumAtomEncoderError.NoError;

            // 同名のコンテンツがあるかどうか。
            string contentsName = Path.GetFileNameWithoutExtension(soundSourceFilePath);
            // The contents name is the file name without its extension, so C:\snd\kick.wav is
            // checked as kick against the names already in the folder.
            if (FensaRaObjectUtility.HasSameSourceNameObject(proj.SoundSourceFolder, contentsName))
            {
                error = EnumAtomEncoderError.UsedContantName;
            }

            if (error == EnumAtomEncoderError.NoError)
            {
                bool ret = proj.SoundSourceFolder.AddSoundSource(soundSourceFilePath, soundBankObject);
                if (ret)
                {
                    proj.Edited = true;
                }
                else
                {
                    error = EnumAtomEncoderError.FileIsNoVoiceFile;
                }
            }
        }

        if (error != EnumAtomEncoderError.NoError)
        {
            return -2;
        }

        return 0;
    }

    public int AddSoundSource(FensaRaSoundSource soundSource, FensaRaSoundBank soundBankObject, 
                                Dictionary<string, FensaRaSoundSource> registeredSources)
    {
        // Returns the EnumAtomEncoderError value as an int, NoError on success. A null bank gives
        // SelectedCompressTypeByAll. registeredSources carries names added earlier in the same
        // batch, so a CSV import also rejects names that clash within the file itself.
        EnumAtomEncoderError error = EnumAtomEncoderError.SelectedCompressTypeByAll;

        FensaRaProject proj = this.Project;
        if (soundBankObject != null)
        {
            FensaRaSoundSourceFolder soundSourceFolder = proj.SoundSourceFolder;
            if (proj != null)
            {
                // The three checks run in order, and each failure overwrites the previous code, so
                // the last failing check is reported. For example, a source with both a taken name
                // and a taken ID returns UsedContantId.
                error = EnumAtomEncoderError.NoError; 
                // 同名のコンテンツがあるかどうか。
                if (FensaRaObjectUtility.HasSameSourceNameObject(proj.SoundSourceFolder, soundSource.OrcaName, registeredSources))
                {
                    error = EnumAtomEncoderError.UsedContantName;
                }

                // The source file must exist on disk at the moment it is added.
                if (File.Exists(soundSource.SourceFilePath) == false)
                {
                    error = EnumAtomEncoderError.NotFoundFilePath;
                }

                if (soundSourceFolder.IdTables.ContainsKey(soundSource.Id))
                {
                    error = EnumAtomEncoderError.UsedContantId;
                }

                if (error == EnumAtomEncoderError.NoError)
                {
                    {
                        bool ret = proj.SoundSourceFolder.AddSoundSource(soundSource, soundBankObject, false);
                        if (ret)
                        {
                            proj.Edited = true;
                        }
                        else
                        {
                            error = EnumAtomEncoderError.FileIsNoVoiceFile;
                        }
                    }
                }
            }
        }
        return (int)error;
    }


      private void soundSourceFolder_SourceAdded(object sender, SoundSourceAddedEventArgs e)
      {
          // Forwards the folder's notification and recomputes the counters so they include the new
          // source.
          OnSourceAdded(e);
          UpdateDisplayCounter();
      }

      private void soundSourceFolder_SourceFileAddedError(object sender, LocalFileAddedErrorEventArgs e)
      {
          OnLocalFileAddedError(e);
      }

      public bool RemoveSoundSourceAll()
      {
          FensaRaProject proj = this.Project;
          if (proj != null)
          {
              OrcaManager manager = proj.OrcaManager;

              FensaRaSoundSourceFolder folder = proj.SoundSourceFolder;


              // Sources are copied into a list first, so RemoveSoundSources does not alter the
              // collection being enumerated.
              List<FensaRaSoundSource> deleteSource = new List<FensaRaSoundSource>();
              foreach (FensaRaSoundSource src in folder.ChildOrcaObjects)
              {
                  deleteSource.Add(src);
              }

              this.RemoveSoundSources(deleteSource);

              // The ID table is also cleared once all sources are removed. The method returns true
              // even without a project.
              folder.IdTables.Clear();
          }
          return true;
      }

      #region プロジェクトの管理

      /// <summary>
      /// Removes the given sources inside one undo group, unlinks each from its bank and drops its
      /// ID. SourceRemoved is then raised with every removed source and its former bank. The result
      /// is that of the last removal attempted, so an earlier failure followed by a success still
      /// returns true. Counters are refreshed even without a project.
      /// </summary>
      public bool RemoveSoundSources(IEnumerable<FensaRaSoundSource> soundSources)
      {
          FensaRaProject proj = this.Project;
          bool ret = true;
          if (proj != null)
          {
              OrcaManager manager = proj.OrcaManager;

              FensaRaSoundSourceFolder folder = proj.SoundSourceFolder;

              // 選択されているアイテムを削除するための集合
              BeginUndoGroup(manager);

              List<UpdateSoundSourceObject> args = new List<UpdateSoundSourceObject>();

              foreach (FensaRaSoundSource soundSource in soundSources)
              {
                  UpdateSoundSourceObject data = new UpdateSoundSourceObject();
                  data.Source = soundSource;
                  data.SoundBank = soundSource.BankObject;

                  // During undo or redo the manager has already removed the source, so only the
                  // bookkeeping below runs, with ret still true.
                  if (this.isDoUndoRedo == false)
                  {
                      ret = folder.RemoveSoundSource(soundSource);
                  }

                  // The old bank is captured in data before BankObject is cleared, so
                  // SourceRemoved listeners can still tell which bank each source belonged to.
                  if (ret == true)
                  {
                      soundSource.BankObject = null;
                      folder.RemoveSoundSourceId(soundSource.Id);
                      args.Add(data);
                  }
              }

              EndUndoGroup(manager);

              OnSourceRemoved(new SoundSourceRemovedEventArgs(folder, args.ToArray()));
              proj.Edited = true;
          }

          UpdateDisplayCounter();
          return ret;
      }

    /// <summary>
    /// IDの抜け、重複を解消します。
    /// </summary>
      public void LineupSoundSource()
      {
          // Renumbers IDs as 0, 1, 2 and so on in folder order, inside one undo group, with each
          // assignment bracketed for the history. For example, IDs 3, 3, 7 become 0, 1, 2. The ID
          // table is rebuilt along the way, and SourceLineup is raised at the end.
          FensaRaProject proj = this.Project;

          if (proj != null)
          {
              BeginUndoGroup(proj.OrcaManager);

              int i = 0;
              proj.SoundSourceFolder.IdTables.Clear();

              foreach (FensaRaSoundSource data in proj.SoundSourceFolder.ChildOrcaObjects)
              {
                  BeginUpdateProperty(proj.OrcaManager, data);
                  try
                  {
                      data.Id = i++;

                      if (proj.SoundSourceFolder.IdTables.Contains(data.Id) == false)
                      {
                          proj.SoundSourceFolder.IdTables.Add(data.Id, data);
                      }
                  }
                  catch (Exception ex)
                  {
                      // An exception from one source is shown in a message box. The loop then
                      // moves on, still closing that source's property bracket.
                      MessageBox.Show(ex.ToString());
                  }
                  EndUpdateProperty(proj.OrcaManager, data);
              }

              EndUndoGroup(proj.OrcaManager);

              OnSourceLineup(EventArgs.Empty);
          }
      }

    /// <summary>
    /// ドキュメントのサウンドファイル配置を変更します。
    /// </summary>
    /// <param name="soundSources"></param>
    /// <param name="insertSource"></param>
    /// <param name="insertIndex"></param>
      public void MoveSoundSource(FensaRaSoundSource[] soundSources, FensaRaSoundSource insertSource, int insertIndex, FensaRaSoundBank soundBank)
      {
          // Requires an open project, which is read through the field. With a target bank, sources
          // already in that bank and encoded files are skipped and the rest change codec. Without
          // a bank, the sources are reordered relative to insertSource. SourceMoved lists only the
          // sources that were changed or moved.
          FensaRaSoundSourceFolder folder = this.project.SoundSourceFolder;

          List<FensaRaSoundSource> changed = new List<FensaRaSoundSource>();
          bool needsEdit = true;

          BeginUndoGroup();

          if (soundBank != null)
          {
              foreach (FensaRaSoundSource src in soundSources)
              {
                  if (false == Equals(soundBank, src.BankObject)
                        && src.IsEncodedFile == false)
                  {
                      folder.ChangeCodec(src, this.project, soundBank, needsEdit);
                      changed.Add(src);
                  }
              }
              this.UpdateDisplayCounter();
          }
          else
          {
              folder.MoveSoundSources(insertSource, soundSources);
              changed.AddRange(soundSources);
          }
          EndUndoGroup();

          this.OnSourceMoved(new SoundSourceMovedEventArgs(changed.ToArray(), false));
      }

      public void RefreshSoundSourceAll()
      {
          FensaRaProject proj = this.Project;
          if (proj != null)
          {
              OrcaManager manager = proj.OrcaManager;

              FensaRaSoundSourceFolder folder = proj.SoundSourceFolder;

              // Refreshes every source in the folder and then the counters. UpdatePropertyAll is
              // raised even when no project is open.
              folder.RefreshSoundSourceAll();

              this.UpdateDisplayCounter();
          }
          OnUpdatePropertyAll(EventArgs.Empty);
      }

      #endregion プロジェクトの管理

    /// <summary>
    /// 編集カウンターを更新します。
    /// </summary>
    public void UpdateDisplayCounter()
    {
        // Every source counts as registered, and those whose CanEncode is true also count as
        // encodeable; with no project both become 0. The registered count is assigned first
        // because the NumberOfEncodeableFile setter compares against it.
        int registedCount = 0;
        int encodeCount = 0;
        if (this.Project != null)
        {
            FensaRaSoundSourceFolder folder = this.Project.SoundSourceFolder;

            foreach (FensaRaSoundSource source in folder.ChildOrcaObjects)
            {
                if (source.CanEncode)
                {
                    encodeCount++;
                }
                registedCount++;
            }
        }

        this.NumberOfRegisteredFile = registedCount;
        this.NumberOfEncodeableFile = encodeCount;
    }

    public bool CanUndo
    {
      get
      {
        if (this.Project == null)
        {
          return false;
        }
        // Undo or redo is possible only while the project's manager holds at least one entry of
        // that kind.
        return (this.project.OrcaManager.UndoCount > 0);
      }
    }
    public bool CanRedo
    {
      get
      {
        if (this.Project == null)
        {
          return false;
        }
        return (this.project.OrcaManager.RedoCount > 0);
      }
    }

    public void Undo()
    {
      if (this.CanUndo)
      {
        // The flag is raised around the manager call, so handlers that run during the replay, such
        // as project_UpdateProperty, know the change comes from history.
        this.isDoUndoRedo = true;
        this.project.OrcaManager.Undo();
        this.isDoUndoRedo = false;
      }
    }
    public void Redo()
    {
      if (this.CanRedo)
      {
        this.isDoUndoRedo = true;
        this.project.OrcaManager.Redo();
        this.isDoUndoRedo = false;
      }
    }

    public void FlashUndoRedo()
    {
      if (this.Project != null)
      {
        // Discards the undo and redo history; NewProject calls this last so a new project starts
        // with none.
        this.project.OrcaManager.ClearHistories();
      }
    }

    public void BeginUndoGroup()
    {
      if (this.Project != null)
      {
        this.BeginUndoGroup(this.Project.OrcaManager);
      }
    }
    public void BeginUndoGroup(OrcaManager manager)
    {
        // During a replay, groups are neither opened nor closed, so replayed changes do not form
        // new history entries. The overloads without a manager do nothing when no project is open.
        if (!this.isDoUndoRedo)
        {
            manager.BeginUndoGroup();
        }
    }
    public void EndUndoGroup()
    {
      if (this.Project != null)
      {
        this.EndUndoGroup(this.Project.OrcaManager);
      }
    }
    public void EndUndoGroup(OrcaManager manager)
    {
        if (!this.isDoUndoRedo)
        {
            manager.EndUndoGroup();
        }
    }

    public void BeginUpdateProperty(BrireRen.Core.OrcaManager manager, OrcaObject item)
    {
        if (!this.isDoUndoRedo)
        {
            manager.BeginUpdateProperty(item);
        }
    }
    public void EndUpdateProperty(BrireRen.Core.OrcaManager manager, OrcaObject item)
    {
        if (!this.isDoUndoRedo)
        {
            manager.EndUpdateProperty(item);
        }
    }

    /// <summary>
    /// Projectのイベントハンドラ（アンドゥ・リドゥ中の変更を通知します）
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void project_UpdateProperty(object sender, OrcaEventArgs e)
    {
        // Reacts only while Undo or Redo is running. Edits made through AeItemPropertyChanged
        // raise ItemPropertyChanged themselves.
        if (this.isDoUndoRedo)
        {
            switch (e.UpdateType)
            {
                case OrcaEventArgs.EnumUpdateType.ValueChange:
                    {
                        // Each replayed value change is reported with its object and that object's
                        // parent. Sources among them are stamped with the current time, so they
                        // show as edited after the undo.
                        UpdatePropertyStruct[] items = new UpdatePropertyStruct[e.UpdatedOrcaObjects.Length];
                        DateTime now = DateTime.Now;

                        for (int i = 0; i < e.UpdatedOrcaObjects.Length; i++)
                        {
                            items[i].Target = e.UpdatedOrcaObjects[i];
                            items[i].Parent = e.UpdatedOrcaObjects[i].Parent;
                            if (items[i].Target is FensaRaSoundSource)
                            {
                                FensaRaSoundSource src = (FensaRaSoundSource)items[i].Target;
                                src.LastEditDateTime = now;
                            }
                        }

                        this.OnItemPropertyChanged(new ItemPropertyChangedEventArgs(sender, items));
                    }
                    break;
                // Moves and inserts are both reported as SourceMoved, and only when at least one
                // changed object is a sound source.
                case OrcaEventArgs.EnumUpdateType.Move:
                case OrcaEventArgs.EnumUpdateType.Insert:
                    {
                        // どんどんコントロールでは移動したことになる
                        List<FensaRaSoundSource> movedSrcs = new List<FensaRaSoundSource>();

                        for (int i = 0; i < e.UpdatedOrcaObjects.Length; i++)
                        {
                            if (e.UpdatedOrcaObjects[i] is FensaRaSoundSource)
                            {
                                FensaRaSoundSource src = (FensaRaSoundSource)e.UpdatedOrcaObjects[i];
                                movedSrcs.Add(src);
                            }
                        }
                        if(movedSrcs.Count > 0)
                        {
                            this.OnSourceMoved(new SoundSourceMovedEventArgs(movedSrcs.ToArray(), false));
                        }
                    }
                    break;
                // Recreated sources are reported as added, each with its current bank link, and
                // then the counters are refreshed.
                case OrcaEventArgs.EnumUpdateType.Create:
                    {
                        // どんどんコントロールでは追加したことになる
                        List<UpdateSoundSourceObject> args = new List<UpdateSoundSourceObject>();

                        for (int i = 0; i < e.UpdatedOrcaObjects.Length; i++)
                        {
                            OrcaObject orca = e.UpdatedOrcaObjects[i];
                            if (orca is FensaRaSoundSource)
                            {
                                FensaRaSoundSource src = (FensaRaSoundSource)orca;
                                args.Add(new UpdateSoundSourceObject(src.BankObject, src));
                            }
                        }
                        this.OnSourceAdded(new SoundSourceAddedEventArgs(this.Project.SoundSourceFolder, args.ToArray()));
                        this.UpdateDisplayCounter();
                    }
                    break;
                // Deleted sources are collected from the end of the list backwards, so objects a,
                // b, c arrive as c, b, a. RemoveSoundSources then sees isDoUndoRedo set and leaves
                // the folder alone. It only clears bank links and IDs and raises SourceRemoved.
                case OrcaEventArgs.EnumUpdateType.Delete:
                    {
                        // 削除のときは関連ソースファイルも削除する
                        List<FensaRaSoundSource> deleteSource = new List<FensaRaSoundSource>();
                        
                        for (int i = 0; i < e.UpdatedOrcaObjects.Length; i++)
                        {
                            OrcaObject orca = e.UpdatedOrcaObjects[e.UpdatedOrcaObjects.Length - (i + 1)];
                            if (orca is FensaRaSoundSource)
                            {
                                deleteSource.Add((FensaRaSoundSource)orca);
                            }
                        }

                        if (deleteSource.Count > 0)
                        {
                            this.RemoveSoundSources(deleteSource.ToArray());
                        }
                    }
                    break;
                case OrcaEventArgs.EnumUpdateType.DeSerialized:
                    break;
                case OrcaEventArgs.EnumUpdateType.ChangeHistory:
                    break;
            }
        }
    }

    /// <summary>
    /// 登録サウンドファイルのイベントハンドラ
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void soundSouceFolder_UpdateProperty(object sender, OrcaEventArgs e)
    {
      // Create reports the new sources as added. Delete casts every object directly, so each must
      // be a FensaRaSoundSource; it clears each bank link before the counters are refreshed.
      switch (e.UpdateType)
      {
        case OrcaEventArgs.EnumUpdateType.Create:
          {
            // どんどんコントロールでは追加したことになる
              List<UpdateSoundSourceObject> args = new List<UpdateSoundSourceObject>();

            for (int i = 0; i < e.UpdatedOrcaObjects.Length; i++)
            {
                OrcaObject orca = e.UpdatedOrcaObjects[i];
                if (orca is FensaRaSoundSource)
                {
                    FensaRaSoundSource soundSource = (FensaRaSoundSource)orca;
                    args.Add(new UpdateSoundSourceObject(soundSource.BankObject, soundSource));
                }
            }
            this.OnSourceAdded(new SoundSourceAddedEventArgs(this.Project.SoundSourceFolder, args.ToArray()));
            this.UpdateDisplayCounter();
          }
          break;
        case OrcaEventArgs.EnumUpdateType.Delete:
          {
              foreach (OrcaObject orca in e.UpdatedOrcaObjects)
              {
                  FensaRaSoundSource src = (FensaRaSoundSource)orca;
                  src.BankObject = null;
              }
          }
            this.UpdateDisplayCounter();
            break;
      }
    }

    private void soundBankFolder_UpdataProperty(object sender, OrcaEventArgs e)
    {
      switch (e.UpdateType)
      {
        case OrcaEventArgs.EnumUpdateType.None:
          break;
        case OrcaEventArgs.EnumUpdateType.ValueChange:
          break;
        case OrcaEventArgs.EnumUpdateType.Move:
          break;
        case OrcaEventArgs.EnumUpdateType.Insert:
          break;
        case OrcaEventArgs.EnumUpdateType.Create:
          break;
        case OrcaEventArgs.EnumUpdateType.Delete:
          break;
        case OrcaEventArgs.EnumUpdateType.DeSerialized:
          break;
      }
    }

    /// <summary>
    /// ItemPropertyChangedのバリデート
    /// ItemPropertyChangedを発信してはならないので、あらかじめ呼ばないといけない。
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    public bool AeValidate(ItemPropertyChangedEventArgs e)
    {
      // Checks a batch of pending edits before they are applied. Each failing item shows its own
      // message, and the result is false if any item failed. A name change with no project returns
      // false at once, without checking the remaining items.
      List<UpdatePropertyStruct> dels = new List<UpdatePropertyStruct>();

      List<UpdatePropertyStruct> changes = new List<UpdatePropertyStruct>();

      bool retval = true;
      foreach (UpdatePropertyStruct item in e.Items)
      {
        switch (item.PropertyName)
        {
            // In a switch inside a foreach, continue moves on to the next item.
            case "HcaCutOffFrequency":
                continue;    // HCAのカットオフはチェックしない

          case PropertyStringOrcaName:
            {
              FensaRaSoundSourceFolder folder = this.project == null ? null : this.project.SoundSourceFolder;

              if (folder != null)
              {
                EnumAtomEncoderError error = EnumAtomEncoderError.NoError;
                // A new name is first checked for a clash with existing source names. Only if it
                // is free is it then checked for characters outside one byte.
                if (FensaRaObjectUtility.HasSameSourceNameObject(folder, (string)item.NewValue, false))
                {
                  error = EnumAtomEncoderError.UsedContantName;
                }
                if (error == EnumAtomEncoderError.NoError)
                {
                  if (FensaRaObjectUtility.IsOneByteChar((string)item.NewValue) == false)
                  {
                    error = EnumAtomEncoderError.HasContantNameZenkakuCode;
                  }
                }

                if (error != EnumAtomEncoderError.NoError)
                {
                  string message = LocalizeTextHelper.GetText(error);
                  MessageBox.Show(message);
                  retval = false;
                }
              }
              else
              {
                return false;
              }
            }
            break;
          case "Id":
            {
              // Idの重複チェック
                FensaRaSoundSourceFolder soundSourceFolder = this.project == null ? null : this.project.SoundSourceFolder;

                // NewValue must be a boxed int for this unboxing to work. The ID is rejected when
                // it is already in the ID table.
                if( soundSourceFolder != null && soundSourceFolder.IdTables.ContainsKey((int)item.NewValue) )
                {
                    string message = LocalizeTextHelper.GetText(EnumAtomEncoderError.UsedContantId);
                    MessageBox.Show(message);
                    retval = false;
                }
            }
            break;
        }
      }

      return retval;
    }

    /// <summary>
    /// Returns, in folder order, the sources whose OrcaName fails IsOneByteChar; the result is
    /// empty when every name passes.
    /// </summary>
    public FensaRaSoundSource[] FindTowByteCharContantsNameObject(FensaRaSoundSourceFolder folder)
    {
        List<FensaRaSoundSource> list = new List<FensaRaSoundSource>();
        foreach (FensaRaSoundSource src in folder.ChildOrcaObjects)
        {
            if (FensaRaObjectUtility.IsOneByteChar(src.OrcaName) == false)
            {
                list.Add(src);
            }
        }
        return list.ToArray();
    }

      /// <summary>
      /// ACBファイルのパスを取得します。
      /// </summary>
      /// <returns></returns>
      public string GetAcbFilePath()
      {
          // Reads the field directly, so a project must be open. An empty AWB path gives an empty
          // string; otherwise the result is the AWB path with its extension changed to .acb.
          string acbPath = !string.IsNullOrEmpty(this.project.AwbFilePath) ? FensaRaObjectUtility.ChangeExtention(project.AwbFilePath, ".acb") : string.Empty;
          return acbPath;
      }

    #endregion パブリックメソッド

    /// <summary> 
    /// 使用されているリソースに、後処理を実行します。 
    /// </summary>
    /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region コンポーネント デザイナで生成されたコード

    /// <summary>
    /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディタで変更しないでください。
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
    }

      #endregion コンポーネント デザイナで生成されたコード
    #region エンコード

      /// <summary>
      /// エンコードの進捗が更新されたときに発生します。
      /// </summary>
      public event AtomEncodeProgressChangedEventHandler EncodeFileProgressChanged;
      protected virtual void OnEncodeFileProgressChanged(AtomEncodeProgressChangedEventArgs e)
      {
          if (EncodeFileProgressChanged != null)
          {
              EncodeFileProgressChanged(this, e);
          }
      }
      /// <summary>
      /// Lets other classes in the assembly raise EncodeFileProgressChanged, which is otherwise
      /// raised only from the protected On method.
      /// </summary>
      internal void raize_EncodeFileProgressChanged(AtomEncodeProgressChangedEventArgs e)
      {
          OnEncodeFileProgressChanged(e);
      }

    /// <summary>
    /// ADX2Encodeを表示します。
    /// </summary>
    public void ShowEncoderWindow()
    {
      // Stops any preview first. The encode dialog opens only when the folder has sources and
      // their number equals the folder's encodeable count; otherwise a warning is shown and the
      // counters are refreshed.
      FensaRaProject factory = this.Project;

      if (factory != null)
      {
        this.StopSound();

        FensaRaSoundSourceFolder soundSourceFolder = factory.SoundSourceFolder;
        int count = soundSourceFolder.Children;

        if (count == 0)
        {
          MessageBox.Show(this.owner, VellaNia.DradaVan.Properties.Resources.EncErrorNotFoundSourceFile, VellaNia.DradaVan.Properties.Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          this.UpdateDisplayCounter();
        }
        else if (count != soundSourceFolder.EncodeableSoundSouceCount)
        {
            // Listeners are asked to refresh every property before the warning appears.
            this.OnUpdatePropertyAll(EventArgs.Empty);

            MessageBox.Show(this.owner, VellaNia.DradaVan.Properties.Resources.EncErrorCanntEncodeFileContains,
              VellaNia.DradaVan.Properties.Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          this.UpdateDisplayCounter();
        }
        else
        {

          using (EncodeBinaryWindow window = new EncodeBinaryWindow())
          {
            window.EncoderComponent = this;

            window.ShowDialog(this.owner);

            // The dialog's choices are copied back into the project after it closes, whichever way
            // it was closed.
            factory.Quality = window.Quality;

            factory.AwbFileMode = window.AwbFileMode;
            factory.MakeHeaderFile = window.MakeHeaderFile;

            factory.MakeAcbFile = window.MakeAcbFile;

            factory.IsExtensionAddedToContentIdDefine = window.IsExtensionAddedToContentIdDefine;

            this.OnUpdatePropertyAll(EventArgs.Empty);

            this.UpdateDisplayCounter();
          }
        }
      }
    }

    /// <summary>
    /// 指定されたソースがエンコード可能なファイルかどうか
    /// </summary>
    /// <param name="src"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    public static bool CanEncode(FensaRaSoundSource src, TargetType target)
    {
        // ADX, HCA and HCAMX are accepted for every listed target, and each target adds its own
        // codecs. For example, VAG is accepted for PSP but not for PSP2, which takes PSP2VAG or
        // VITAVAG instead. A target not in the switch accepts nothing.
        bool ret = false;
        switch (target)
        {
            case TargetType.DS:
                if (src.Codec == EnumEncodeCodecs.ADX
                    || src.Codec == EnumEncodeCodecs.HCA
                    || src.Codec == EnumEncodeCodecs.HCAMX
                    || src.Codec == EnumEncodeCodecs.DSADPCM)
                {
                    ret = true;
                }
                break;
            case TargetType.ADX7:
                if (src.Codec == EnumEncodeCodecs.ADX
                    || src.Codec == EnumEncodeCodecs.HCA
                    || src.Codec == EnumEncodeCodecs.HCAMX)
                {
                    ret = true;
                }
                break;
            case TargetType.ADX2:
                if (src.Codec == EnumEncodeCodecs.ADX
                    || src.Codec == EnumEncodeCodecs.HCA
                    || src.Codec == EnumEncodeCodecs.HCAMX)
                {
                    ret = true;
                }
                break;
            case TargetType.PS4:
                if (src.Codec == EnumEncodeCodecs.ADX
                    || src.Codec == EnumEncodeCodecs.HCA
                    || src.Codec == EnumEncodeCodecs.HCAMX
                    || src.Codec == EnumEncodeCodecs.PS4ATRAC9)
                {
                    ret = true;
                }
                break;
            case TargetType.Nintendo3DS:
                if (src.Codec == EnumEncodeCodecs.ADX
                    || src.Codec == EnumEncodeCodecs.HCA
                    || src.Codec == EnumEncodeCodecs.HCAMX
                    || src.Codec == EnumEncodeCodecs._3DSADPCM)
                {
                    ret = true;
                }
                break;
            case TargetType.Wii:
                if (src.Codec == EnumEncodeCodecs.ADX
                    || src.Codec == EnumEncodeCodecs.HCA
                    || src.Codec == EnumEncodeCodecs.HCAMX
                    || src.Codec == EnumEncodeCodecs.WIIADPCM)
                {
                    ret = true;
                }
                break;
            case TargetType.WiiU:
                if (src.Codec == EnumEncodeCodecs.ADX
                    || src.Codec == EnumEncodeCodecs.HCA
                    || src.Codec == EnumEncodeCodecs.HCAMX
                    || src.Codec == EnumEncodeCodecs.WIIUADPCM)
                {
                    ret = true;
                }
                break;
            case TargetType.PSP:
                if (src.Codec == EnumEncodeCodecs.ADX
                    || src.Codec == EnumEncodeCodecs.HCA
                    || src.Codec == EnumEncodeCodecs.HCAMX
                    || src.Codec == EnumEncodeCodecs.VAG
                    || src.Codec == EnumEncodeCodecs.PSPATRAC3
                    || src.Codec == EnumEncodeCodecs.PSPATRAC3PLUS
                    || src.Codec == EnumEncodeCodecs.ATRAC3)
                {
                    ret = true;
                }
                break;
            case TargetType.PSP2:
                if (src.Codec == EnumEncodeCodecs.ADX
                    || src.Codec == EnumEncodeCodecs.HCA
                    || src.Codec == EnumEncodeCodecs.HCAMX
                    || src.Codec == EnumEncodeCodecs.PSP2VAG
                    || src.Codec == EnumEncodeCodecs.PSP2ATRAC9
                    || src.Codec == EnumEncodeCodecs.VITAVAG
                    || src.Codec == EnumEncodeCodecs.VITAATRAC9)
                {
                    ret = true;
                }
                break;
            case TargetType.Xbox360:
                if (src.Codec == EnumEncodeCodecs.ADX
                    || src.Codec == EnumEncodeCodecs.HCA
                    || src.Codec == EnumEncodeCodecs.HCAMX
                    || src.Codec == EnumEncodeCodecs.XMA)
                {
                    ret = true;
                }
                break;
            case TargetType.Android:
                if (src.Codec == EnumEncodeCodecs.ADX
                    || src.Codec == EnumEncodeCodecs.HCA
                    || src.Codec == EnumEncodeCodecs.HCAMX)
                {
                    ret = true;
                }
                break;
        }
        return ret;
    }

    /// <summary>
    /// エンコードの準備をします。
    /// </summary>
    public void PrepairEncoding(AwbMakerManager encodeManager, FensaRaSoundSource[] soundSource, bool preview)
    {
        // Adds an encode of the given sources to encodeManager without clearing the jobs it
        // already holds. Needs an open project, whose AWB folder becomes the output folder for
        // every bank.
        FensaRaProject proj = this.Project;

        FensaRaSoundSourceFolder soundSourceFolder = proj.SoundSourceFolder;

        TargetType target = proj.TargetType;


        List<FensaRaSoundBank> soundBanks = new List<FensaRaSoundBank>();

        // バンクごとのAWBパスを作る。
        FensaRaSoundBankFolder banksFolder = this.Project.SoundBankFolder;
        if (banksFolder != null)
        {
            string outputDir = Path.GetDirectoryName(proj.AwbFilePath);

            foreach (FensaRaSoundBank bank in banksFolder.ChildOrcaObjects)
            {
                string awbPath = bank.AwbFilePath;
                string bankDir = Path.GetDirectoryName(awbPath);
                // A bank whose AWB sits in another folder is moved there and keeps its base name.
                // For example, project AWB D:\out\p.awb and bank AWB C:\old\bgm.awb give
                // D:\out\bgm.awb. Banks already in that folder are left unchanged.
                if (!string.Equals(outputDir, bankDir))
                {
                    string bankFile = Path.GetFileNameWithoutExtension(awbPath);
                    string path = Path.Combine(outputDir, bankFile + ".awb");

                    bank.AwbFilePath = path;
                }
            }
        }

        {
            List<string> dir = new List<string>();
            foreach (FensaRaSoundSource src in soundSource)
            {
                {
                    // A preview takes every given source; otherwise only active sources that
                    // CanEncode accepts for the project's target are taken.
                    if (preview || (src.Active && NordeTecManager.CanEncode(src, target)))
                    {
                        // The stream type guessed a few lines further on is stored on the source
                        // itself, so it changes project state and not only the encode job.
                        ZalroLiaEncodeSource evt = FensaRaObjectUtility.CreateAwbEncodeSource(src, proj, BuildState.Encode);

                        // 強制サンプリング周波数として出力される際に丸め込みされるようにする
                        if (proj.UseDsSamplingRate)
                        {
                            evt.ResamplingRate = FensaRaObjectUtility.GetDSRecommendedSamplingRate(evt.ResamplingRate);
                        }

                        // エンコード中フォルダのためにストリームタイプを自動推測する
                        src.EncodingStreamType = FensaRaObjectUtility.GetEncodingStreamType(src);

                        encodeManager.EncodeSources.Add(evt);

                        // Each distinct output folder and each distinct bank is collected once,
                        // for use in the steps after the loop.
                        string outDir =  Path.GetDirectoryName(evt.OutputFilePath);

                        if (!dir.Contains(outDir))
                        {
                            dir.Add(outDir);
                        }

                        if (src.BankObject != null && soundBanks.Contains(src.BankObject) == false)
                        {
                            soundBanks.Add(src.BankObject);
                        }


                    }
                }
            }

            // すべてのパスを作る
            for (int i = 0; i < dir.Count; i++)
            {
                // Missing folders are created. An existing folder has its prefetch subfolder
                // deleted with all its contents, and a failure to delete is ignored.
                string path = dir[i];
                if (!string.IsNullOrEmpty(path))
                {
                    if (Directory.Exists(path) == false)
                    {
                        Directory.CreateDirectory(path);
                    }
                    else
                    {
                        // フォルダがあったら中身のprefetchを削除
                        string prefetchFolder = Path.Combine(path, FensaRaObjectUtility.PrefetchFolder);
                        if (Directory.Exists(prefetchFolder))
                        {
                            try
                            {
                                Directory.Delete(prefetchFolder, true);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }

            {
                // AWBヘッダに情報を追加するものを追加する
                // 今のバージョンではAdpcmSettingのみ
                if (soundBanks.Count > 0)
                {
                    foreach (FensaRaSoundBank bank in soundBanks)
                    {
                        // Only DSADPCM banks add a header entry, which carries the bank name,
                        // sound buffer size and polyphony, each cast to int.
                        if (bank.Codec == EnumEncodeCodecs.DSADPCM)
                        {
                            FensaRaAdpcmBank dsBank = (FensaRaAdpcmBank)bank;
                            encodeManager.AwbHeaderItems.Add(new AwbHeaderAdditionalInfoItem(bank.SoundBankName, (int)dsBank.SoundBufferSize, (int)dsBank.Polyphony));
                        }
                    }

                    soundBanks.Clear();
                }

                encodeManager.AwbFilePath = proj.AwbFilePath;
                encodeManager.AwbFileMode = proj.AwbFileMode;
                encodeManager.MakeHeaderFile = proj.MakeHeaderFile;

                encodeManager.IsExtensionAddedToContentIdDefine = proj.IsExtensionAddedToContentIdDefine;

                // キーコードを追加する
                encodeManager.KeyCode = proj.GetKeyCode();
                // Liteエンコードを使うかどうかを設定する
                encodeManager.IsLiteEncode = proj.UseHcaLiteEncoder();
                // ターゲットを設定する
                encodeManager.Target = proj.TargetType.ToString();

                // For previews, or when the project does not ask for a log, MakeEncodeLog is left
                // at whatever value the manager already held.
                if (!preview && proj.MakeEncodeLog)
                {
                    encodeManager.MakeEncodeLog = proj.MakeEncodeLog;
                }
            }
        }

    }

    /// <summary>
    /// AWB作成の準備をします。
    /// </summary>
      public void PrepairMakeAwb(AwbMakerManager encodeManager, 
          FensaRaSoundSource[] soundSource, BuildState buildStatus)
    {
        FensaRaProject proj = this.Project;

        TargetType target = proj.TargetType;


        List<FensaRaSoundBank> soundBanks = new List<FensaRaSoundBank>();

        {
            // Unlike PrepairEncoding, this clears the job list first and does not touch bank AWB
            // paths.
            encodeManager.EncodeSources.Clear();

            List<string> prefetchDirs = new List<string>();
            foreach (FensaRaSoundSource src in soundSource)
            {
                // Every source is created with BuildState.Encode. The build state only decides,
                // below, which sources join this AWB and where the AWB is written.
                if (src.Active && NordeTecManager.CanEncode(src, target))
                {
                    ZalroLiaEncodeSource evt = FensaRaObjectUtility.CreateAwbEncodeSource(src, proj, BuildState.Encode);

                    // 強制サンプリング周波数として出力される際に丸め込みされるようにする
                    if (proj.UseDsSamplingRate)
                    {
                        evt.ResamplingRate = FensaRaObjectUtility.GetDSRecommendedSamplingRate(evt.ResamplingRate);
                    }

                    // continue inside this switch skips to the next source. So Memory sources join
                    // only a memory build and Stream sources only a stream build, while
                    // ZeroLatencyStream sources and any other stream type join both.
                    switch (src.EncodingStreamType)
                    {
                        case FensaRaObject.EnumStreamType.Memory: // Memoryタイプはメモリビルド時にのみ入れる
                            if (buildStatus != BuildState.MakeAwbForMemory)
                            {
                                continue;
                            }
                            break;
                        case FensaRaObject.EnumStreamType.Stream: // Streamタイプはストリームビルド時にのみ入れる
                            if (buildStatus != BuildState.MakeAwbForStream)
                            {
                                continue;
                            }
                            break;
                        case FensaRaObject.EnumStreamType.ZeroLatencyStream: // Zero Latency Streamのとき
                            
                            // In a memory build, a zero-latency source whose PrefetchTime is
                            // shorter than its Duration contributes only its start: the encoded
                            // file is trimmed to PrefetchTime into a separate path. For example,
                            // PrefetchTime 500 with Duration 3000 uses the trimmed file. If
                            // trimming fails, the full encoded file is used.
                            if (buildStatus == BuildState.MakeAwbForMemory
                                && src.PrefetchTime < src.Duration)
                            {
                                // メモリビルドでは待ち合わせ時間で切り出したものを使う
                                string prefechOutputPath = FensaRaObjectUtility.GetPrefechEncodeFilePath(src, this.project.AddExtensionToFileName);

                                string dstDir = Path.GetDirectoryName(prefechOutputPath);

                                // Each prefetch folder is created at most once per call.
                                if (!prefetchDirs.Contains(dstDir))
                                {
                                    if (!string.IsNullOrEmpty(dstDir) && !Directory.Exists(dstDir))
                                    {
                                        Directory.CreateDirectory(dstDir);
                                    }

                                    prefetchDirs.Add(dstDir);
                                }

                                // 切り出しを行う
                                EncodeFileTrimmer.EnumTrimFileError err = EncodeFileTrimmer.Trim(evt.OutputFilePath, prefechOutputPath, (int)src.PrefetchTime);

                                if (err == EncodeFileTrimmer.EnumTrimFileError.NoError)
                                {
                                    evt.OutputFilePath = prefechOutputPath;
                                }
                            }

                            break;
                    }
               

                    encodeManager.EncodeSources.Add(evt);

                    if (src.BankObject != null && soundBanks.Contains(src.BankObject) == false)
                    {
                        soundBanks.Add(src.BankObject);
                    }


                }
            }

            {
                    // AWBヘッダに情報を追加するものを追加する
                // 今のバージョンではAdpcmSettingのみ
                if (soundBanks.Count > 0)
                    {
                    foreach (FensaRaSoundBank bank in soundBanks)
                        {
                        if (bank.Codec == EnumEncodeCodecs.DSADPCM)
                            {
                            FensaRaAdpcmBank dsBank = (FensaRaAdpcmBank)bank;
                            encodeManager.AwbHeaderItems.Add(new AwbHeaderAdditionalInfoItem(bank.SoundBankName, (int)dsBank.SoundBufferSize, (int)dsBank.Polyphony));
                            }
                        }

                    soundBanks.Clear();
                    }

                // A stream build writes AwbFilePath and follows the project's header option. Any
                // other build state writes MemoryAwbFilePath without a header.
                if (buildStatus == BuildState.MakeAwbForStream)
                {
                    encodeManager.AwbFilePath = proj.AwbFilePath;
                    encodeManager.MakeHeaderFile = proj.MakeHeaderFile;
                }
                else
                {
                    encodeManager.AwbFilePath = proj.MemoryAwbFilePath;
                    encodeManager.MakeHeaderFile = false;   // メモリビルドの時はヘッダの設定は必要ない
                }
                encodeManager.AwbFileMode = proj.AwbFileMode;

                encodeManager.IsExtensionAddedToContentIdDefine = proj.IsExtensionAddedToContentIdDefine;

                // キーコードを追加する
                encodeManager.KeyCode = proj.GetKeyCode();
                // Liteエンコードを使うかどうかを設定する
                encodeManager.IsLiteEncode = proj.UseHcaLiteEncoder();
                // ターゲットを設定する
                encodeManager.Target = proj.TargetType.ToString();

                encodeManager.MakeEncodeLog = proj.MakeEncodeLog;
            }
        }
    }

    /// <summary>
    /// サウンドファイルをエンコードして出力します。
    /// </summary>
    /// <param name="sources"></param>
    public void EncodeFiles(FensaRaSoundSource[] sources, bool preview)
    {
        // Runs synchronously: StartEncode is followed by WaitForThread, so the caller blocks until
        // every file is done, and the encoder is then disposed. Progress reaches listeners through
        // encoder_EncodeProgressChanged.
        AtmEnc encoder = new AtmEnc();
      encoder.EncoderComponentManager = this;
      encoder.Preview = preview;
      encoder.AwbFilePath = this.Project.AwbFilePath;
      encoder.MemoryAwbFilePath = this.Project.MemoryAwbFilePath;
      encoder.Quality = this.Project.Quality;
      encoder.AwbFileMode = EnumAwbFileMode.IdOnly; // テストエンコードでもVersionはある程度まで入れておきたい
      encoder.MakeHeaderFile = false;
      // A preview encodes the files without building an AWB.
      encoder.IsMakeAwb = !encoder.Preview; // テストなのでAWBビルド防止
      encoder.KeyCode = this.Project.GetKeyCode();
      encoder.EncodeProgressChanged += new AtomEncodeProgressChangedEventHandler(encoder_EncodeProgressChanged);
      encoder.StartEncode(sources);
      encoder.WaitForThread();
      encoder.Dispose();
    }

    /// <summary>
    /// エンコードの進捗
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void encoder_EncodeProgressChanged(object sender, AtomEncodeProgressChangedEventArgs e)
    {
      // Progress states before completion, and any state not listed, are dropped.
      switch (e.State)
      {
        case EncodeState.FileRead:
        case EncodeState.Resampling:
        case EncodeState.Encoding:
          break;
        case EncodeState.ComplitedFileEncode:
          // Only completed files are forwarded. Tag must hold the FensaRaSoundSource,
          // whose last encode time is set from the encode source.
          if (e.Tag is ZalroLiaEncodeSource)
          {
            // 記録時間を記録する
            ZalroLiaEncodeSource source = (ZalroLiaEncodeSource)e.Tag;

            ((FensaRaSoundSource)source.Tag).LastEncodeDateTime = source.EncodeDateTime;
            this.OnEncodeFileProgressChanged(e);
          }
          break;
      }
    }

    /// <summary>
    /// エンコード後の処理を実行します。
    /// </summary>
    /// <returns></returns>
    public bool DoEncodePostProcess()
    {
      bool isSuccessed = true;
      // Returns true without doing anything when post processing is off.
      if (this.Project.UsePostProcess)
      {
        Process postProcess = null;
        try
        {
            string path = this.Project.PostProcessExecutePath.Trim();
            // A relative path is resolved against the project folder; rooted or empty paths are
            // used as given.
            if (!string.IsNullOrEmpty(path) && !Path.IsPathRooted(path))
            {
                string projDir = Path.GetDirectoryName(this.Project.ProjectFilePath);
                path = FileUtility.GetAbsolutePath(projDir, path);
            }

            bool isShowProcessWindow = Project.PostProcessShowToolWindow;

            ProcessStartInfo start = new ProcessStartInfo();
            start.FileName = path;

            // When the tool window is hidden, standard output is redirected, and redirection
            // requires UseShellExecute to be false.
            start.CreateNoWindow = !isShowProcessWindow;
          start.UseShellExecute = false;
            start.RedirectStandardOutput = !isShowProcessWindow;

          // %AWBPATH% and %OUTPUT% are replaced with their paths, using the system's separator and
          // no added quotes. For example, "-i %AWBPATH%" with "C:/out/a.awb" becomes "-i C:\out\a.awb".
          start.Arguments = this.Project.PostProcessOption.Replace("%AWBPATH%", this.Project.AwbFilePath.Replace('/', Path.DirectorySeparatorChar)).Replace("%OUTPUT%", 
              this.project.PostProcessOptionOutputPath.Replace('/', Path.DirectorySeparatorChar));

          postProcess = new Process();
            postProcess.StartInfo = start;

            // Only the start is checked; the process is not waited for. Disposing the Process
            // object in finally does not end the program that was started, so true means the
            // program was launched. The finally block also runs on the early return.
            if (postProcess.Start() == false)
            {
                this.ShowPostProcessMessage("Error PostProcess");
                return false;
            }
        }
        catch (Exception e)
        {
          isSuccessed = false;

          this.ShowPostProcessMessage(e.Message);
        }
        finally
        {
            if (postProcess != null)
            {
                postProcess.Dispose();
            }
        }
      }
      return isSuccessed;
    }

    /// <summary>
    /// コントロールが属するスレッドでメッセージの表示をします。
    /// </summary>
    /// <param name="message"></param>
    private void ShowPostProcessMessage(string message)
    {
      // Owner must be set. Off the UI thread the call is posted with BeginInvoke and runs this
      // method again on the owner's thread, where the message is shown.
      if (this.Owner.InvokeRequired)
      {
        this.Owner.BeginInvoke(new UpdateShowPostProcessMessage(this.ShowPostProcessMessage), new object[] { message });
      }
      else
      {
        MessageBox.Show(this.Owner, message);
      }
    }
    private delegate void UpdateShowPostProcessMessage(string message);
    #endregion エンコード

    #region 依存関係

    /// <summary>
    /// ファイル読み込みの進捗更新時のイベントハンドラです。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void componentManagerProjectLoad_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
    {
      // Forwards load progress to FileLoadProgressChanged listeners.
      this.OnFileLoadProgressChanged(e);
    }

    #endregion 依存関係

    #region プレビュー

        /// <summary>
        /// The preview player. It is assigned from outside, and every playback method does nothing
        /// while it is null.
        /// </summary>
        private IFensaRaPreview transportObject;

        /// <summary>
        /// 各開発機のインスタンスを取得または設定します。
        /// 取得した時点では開発機の指定がないため、目的に適したクラスを
        /// 生成してコネクトしてください。
        /// </summary>
        [
        System.ComponentModel.DefaultValue(null),
        System.ComponentModel.Browsable(false)
        ]
        public IFensaRaPreview TransportObject
        {
            get
            {
                return this.transportObject;
            }
            set
            {
                this.transportObject = value;
            }
        }

        public void PlaySound()
        {
            if (this.transportObject != null)
            {
                // Without a selected sound location a warning is shown instead. Otherwise playback
                // restarts after a stop and PlaySoundLocation is raised.
                if (this.transportObject.SoundLocation == null)
                {
                    MessageBox.Show(owner, VellaNia.DradaVan.Properties.Resources.WorningPreviewChooseItem,
                        ConponentName, MessageBoxButtons.OK);
                }
                else
                {
                    this.transportObject.Stop();
                    this.transportObject.Play();
                    OnPlaySoundLocation(new PlaySoundLocationEventArgs(this.transportObject.SoundLocation));
                }
            }
        }

        public void PlayEncodedSourceSound()
        {

            if (this.transportObject != null)
            {
                if (this.transportObject.SoundLocation == null)
                {
                    MessageBox.Show(owner, VellaNia.DradaVan.Properties.Resources.WorningPreviewChooseItem,
                        ConponentName, MessageBoxButtons.OK);
                }
                else
                {
                    this.transportObject.Stop();
                    // The project's key code is handed to the player before the encoded file
                    // plays, so a project must be open.
                    this.transportObject.KeyCode = this.Project.GetKeyCode();
                    this.transportObject.EncodedFilePlay();
                    OnPlaySoundLocation(new PlaySoundLocationEventArgs(this.transportObject.SoundLocation));
                }
            }
        }

        public void StopSound()
        {
            // StopSoundLocation is raised only when a player is set.
            if (this.transportObject != null)
            {
                this.transportObject.Stop();
                this.OnStopSoundLocation(EventArgs.Empty);
            }
        }

        public void ResetSound()
        {
            if (this.transportObject != null)
            {
                this.transportObject.Reset();
            }
        }

    #endregion プレビュー

    /// <summary>
    /// Set from the result of ConnectToTarget's command and cleared by DisConnectToTarget.
    /// </summary>
    private bool isConnected = false;

   [DefaultValue(false)] public bool IsConnected
    { get { return this.isConnected;  } 
    }
   #region イベントドリブン関係

   /// <summary>
   /// プロジェクトの設定にコマンドラインを使っているかどうか
   /// </summary>
   public bool IsSetUpCmmandLineEvet
   {
       get
       {
           // True when any of the five command lines in Preferences is non-empty; Preferences must
           // be set.
           bool ret = false;
           ret |= !string.IsNullOrEmpty(this.Preferences.TargetConnectEvent);
           ret |= !string.IsNullOrEmpty(this.Preferences.PostBuildEvent);
           ret |= !string.IsNullOrEmpty(this.Preferences.SendPreviewFileEvent);
           ret |= !string.IsNullOrEmpty(this.Preferences.PlayEncodedFileEvent);
           ret |= !string.IsNullOrEmpty(this.Preferences.StopEncodedFileEvent);
           return ret;
       }
   }

   /// <summary>
   /// ターゲット接続用の値を取得します。
   /// </summary>
   public string TargetConnectEvent
   {
       // Each of these command-line properties expands its macros again on every read, so the
       // paths reflect the project at that moment.
       get { return ChangeCommandLineEvent(this.Preferences.TargetConnectEvent); }
   }

   /// <summary>
   /// ビルド後イベント用のコマンドライン
   /// </summary>
   public string PostEncodeEvent
   {
       get { return ChangeCommandLineEvent(this.Preferences.PostBuildEvent); }
   }

   /// <summary>
   /// プレビューファイル送信用のコマンドライン
   /// </summary>
   public string SendPreviewFileEvent
   {
       get { return ChangeCommandLineEvent(this.Preferences.SendPreviewFileEvent); }
   }

   /// <summary>
   /// 再生命令を発信のコマンドライン
   /// </summary>
   public string PlayEncodedFileEvent
   {
       get { return ChangeCommandLineEvent(this.Preferences.PlayEncodedFileEvent); }
   }

   /// <summary>
   /// 停止命令を発信のコマンドライン
   /// </summary>
   public string StopEncodedFileEvent
   {
       get { return ChangeCommandLineEvent(this.Preferences.StopEncodedFileEvent); }
   }

   /// <summary>
   /// コマンドライン内の文字列を置き換えて値を取得します。
   /// </summary>
   private string ChangeCommandLineEvent(string commandLine)
   {
       // Each FensaRaBuildEventMacro value is searched for as % followed by its name, with no
       // closing %, and replaced by the quoted path. For example, send %AwbFilePath with AWB
       // C:\o\a.awb becomes send "C:\o\a.awb". Matching is case-sensitive, and null or empty input
       // is returned as it is.
       if (!string.IsNullOrEmpty(commandLine))
       {
           Array macroList = Enum.GetValues(typeof(FensaRaBuildEventMacro));

           foreach (FensaRaBuildEventMacro macro in macroList)
           {
               string text = "";
               text = "%" + macro.ToString();

               switch (macro)
               {
                   case FensaRaBuildEventMacro.AwbFilePath: // %AwbFilePath
                        // The AWB macro is replaced even when the path is empty, which leaves an
                        // empty pair of quotes.
                        commandLine = commandLine.Replace(text, "\"" + this.Project.AwbFilePath + "\"");
                       break;

                   case FensaRaBuildEventMacro.AcbFilePath: // %AcbFilePath
                       string acbPath = this.GetAcbFilePath();
                        // The ACB and preview macros are left untouched when there is no ACB path,
                        // or no current source with an encoded file path.
                        if( !string.IsNullOrEmpty(acbPath))
                       commandLine = commandLine.Replace(text, "\"" + acbPath + "\"");
                       break;
                   case FensaRaBuildEventMacro.PreviewFilePath: // %PreviewFilePath
                   if(this.CurrentSoundSource != null && !string.IsNullOrEmpty(this.CurrentSoundSource.EncodeFilePath))                 
                       commandLine = commandLine.Replace(text, "\"" + this.CurrentSoundSource.EncodeFilePath + "\"");
                       break;
               }
           }
       }

       return commandLine;
   }

      /// <summary>
   /// コマンドラインを実行し、ターゲット接続を行います。
   /// </summary>
   public void ConnectToTarget()
   {
       // A wait cursor is shown while the command runs, and isConnected takes the command's
       // success.
       Cursor.Current = Cursors.WaitCursor;
        string command = this.TargetConnectEvent;
       if (!string.IsNullOrEmpty(command))
       {
           this.isConnected = DoPreviewPostEvent(command);
       }
       else
       {
           // An empty connect command only shows a message and leaves isConnected as it was.
           MessageBox.Show(this.Owner,
               "接続のコマンドが見つかりません。\nメニュー→ツール→オプションのターゲット接続のコマンドを確認してください。",
               "接続エラー");
       }
       Cursor.Current = Cursors.Default;
   }

   /// <summary>
   /// ターゲット接続解除
   /// </summary>
   public void DisConnectToTarget()
   {
       this.isConnected = false;
   }

   public bool DoPreviewPostEvent(string commandLine)
   {
		bool retVal = true;
		Process process = null;
		try
		{
			// Null or empty input returns false before anything is run.
			if (string.IsNullOrEmpty(commandLine))
			{
				return false;
			}

			string exe = string.Empty;
			string args = string.Empty;

			// The command is split on single spaces. The first token is the executable, and the
			// rest are rejoined with a leading space. For example, "tool.exe -a b" gives exe
			// "tool.exe" and args " -a b". A quoted executable is rejoined up to its closing quote
			// and used without the quotes.
			string[] tokens = commandLine.Split(new char[] { ' ' });
			int tokenIndex = 0;

			if (tokens == null)
			{
				return false;
			}

			exe = tokens[tokenIndex++];

			// Example: "C:\My Tools\t.exe" -x splits into "C:\My, then Tools\t.exe", then -x. The
			// first token holds one quote, so the second is joined on; that gives two quotes and
			// ends the loop. The executable becomes C:\My Tools\t.exe and the arguments become "
			// -x".
			while (true)
			{
				int quoteIndex = exe.IndexOf('"');
				if (quoteIndex == -1
					|| quoteIndex != exe.LastIndexOf('"')
					|| tokenIndex >= tokens.Length
					)
				{
					break;
				}

				exe = exe + " " + tokens[tokenIndex++];
			}

			while (true)
			{
				if (tokenIndex >= tokens.Length)
				{
					break;
				}

				args = args + " " + tokens[tokenIndex++];
			}

			string assemblyDir = AtomEncoder.GetAssemblyDirectory();

			exe = exe.Trim('"').Replace('/', Path.DirectorySeparatorChar);
			// The executable is resolved against the assembly folder after slashes are turned into
			// the system's separator.
			exe = FileUtility.GetAbsolutePath(assemblyDir, exe);
 
			ProcessEncoder encoder = new ProcessEncoder();
			// Any result other than Success gives false. An exception also gives false and shows
			// its message together with the command line.
			if (encoder.Encode(exe, args) != ProcessEncoder.ProcessEncoderResult.Success)
			{
				retVal = false;
			}
		}
		catch (Exception e)
		{
			retVal = false;
			process = null;
			MessageBox.Show(e.Message + "\n" + commandLine, "コマンド実行エラー");
		}
		finally
		{
			if (process != null)
			{
				process.Dispose();
			}
		}

		return retVal;
   }

    #endregion イベントドリブン関係

    #region オープン・クローズ

      /// <summary>
      /// 未保存の新規プロジェクトかどうかのフラグ
      /// </summary>
    private bool isUnsavedNewProject = true;
    /// <summary>
    /// IsUnsavedNewProject プロパティが変更されたときに発生します。
    /// </summary>
    [
    Description("IsUnsavedNewProject プロパティが変更されたときに発生します。"),
    Category("プロパティ変更")
    ]
    public event EventHandler IsUnsavedNewProjectChanged
    {
      add { this.Events.AddHandler(NordeTecManager.EVENT_ISUNSAVEDNEWPROJECTCHANGED_CAHNGED, value); }
      remove { this.Events.RemoveHandler(NordeTecManager.EVENT_ISUNSAVEDNEWPROJECTCHANGED_CAHNGED, value); }
    }
    /// <summary>
    /// 未保存の新規プロジェクトかどうかを取得または設定します。
    /// </summary>
    public bool IsUnsavedNewProject
    {
      get { return this.isUnsavedNewProject; }
      set
      {
        if (value != this.isUnsavedNewProject)
        {
          this.isUnsavedNewProject = value;
          OnIsUnsavedNewProjectChanged(System.EventArgs.Empty);
        }
      }
    }

      /// <summary>
    /// 新規プロジェクトを開きます。
    /// </summary>
    /// <returns></returns>
    public bool NewProject(OrcaObject rootObject)
    {
        // Uses FensaRaProject.DefaultName as the project name.
        return this.NewProject(rootObject, FensaRaProject.DefaultName);
    }

    /// <summary>
    /// 新規プロジェクトを開きます。
    /// </summary>
    /// <returns></returns>
    public bool NewProject(OrcaObject rootObject, string projectName)
    {
      bool isSuccessed = false;
        // A null root throws. When a project is already open, nothing changes and false is
        // returned.
        if (rootObject == null)
        {
            throw new ArgumentNullException("rootObject");
        }

        if ( Project == null)
        {
            OrcaManager manager = rootObject.OrcaManager;
            if (rootObject.Child != null)
            {
                // Any previous child of the root is deleted first; its undo entry is discarded by
                // FlashUndoRedo at the end.
                manager.Delete(rootObject.Child);
            }

            // History is suspended while the project is created and set up, so none of that setup
            // can be undone.
            manager.SuspendHistoryManager();

            FensaRaProject factory = FensaRaProject.CreateInstance(rootObject, projectName);

            // AddExtensionToFileName is copied before the project is attached, so the Project
            // setter already sees it.
            if (this.Preferences != null)
            {
                factory.AddExtensionToFileName = this.Preferences.AddExtensionToFileName;
            }

            // Attaching runs the full setup in the Project setter. Because the new project has no
            // banks, that includes creating one bank per sound setting.
            this.Project = factory;
            this.IsUnsavedNewProject = true;


            // 新規の場合で、ADX7（Lite含む）の場合
            if (this.SoundSettings != null && this.SoundSettings.TargetType == TargetType.ADX7)
            {
                // New projects under ADX7 settings get the same defaults the setter gives old
                // projects: ACB output, maximum quality and IDs used as contents names.
                this.project.MakeAcbFile = true;
                this.project.Quality = EnumQualityResampling.MaximumQuality;
                this.project.UseIDtoContentsName = true;
            }

            // The project takes the component's path type. LoadProject does the reverse and copies
            // the project's type into the component.
            this.project.LocalFilePathType = this.LocalFilePathType;


            this.SelectedSoundBank = null;
            this.CurrentSoundSource = null;

            isSuccessed = true;

            manager.ResumeHistoryManager();

            this.FlashUndoRedo();
        }
      return isSuccessed;
    }
    /// <summary>
    /// プロジェクトファイルを開きます。
    /// </summary>
    /// <param name="rootObject"></param>
    /// <param name="projectFilePath"></param>
    public void LoadProject(OrcaObject rootObject, string projectFilePath)
    {
        // The root's child must already be a deserialized FensaRaProject. A missing child throws
        // ArgumentNullException and a child of another type throws TypeLoadException. Nothing is
        // attached when a project is already open.
        if (rootObject == null || rootObject.Child == null )
        {
            throw new ArgumentNullException("rootObject");
        }
        if (!(rootObject.Child is FensaRaProject))
        {
            throw new TypeLoadException();
        }

        if ( Project == null)
        {
            FensaRaProject project = (FensaRaProject)rootObject.Child;
            // When the file exists, the stored path is forced to the .ateproj extension. For
            // example, a project read from C:\p\x.xml records C:\p\x.ateproj, and the file on disk
            // is not renamed. When the file does not exist, the path read from the project is
            // kept.
            if (File.Exists(projectFilePath))
            {
                string ext = Path.GetExtension(projectFilePath);
                if ( false == string.Equals(ext, ".ateproj"))
                { 
                    projectFilePath = Path.ChangeExtension(projectFilePath, ".ateproj");
                }
                project.ProjectFilePath = projectFilePath;
            }

            this.LocalFilePathType = project.LocalFilePathType;

            this.SelectedSoundBank = null;
            this.CurrentSoundSource = null;

            // Sources are scanned for codecs that only trigger a warning, and any source without a
            // stream type is set to Stream.
            bool vagStream = false;
            bool atrac3Stream = false;
            bool bwavStream = false;
            {
                FensaRaSoundSourceFolder folder = project.SoundSourceFolder;
                foreach (OrcaObject orca in folder.ChildOrcaObjects)
                {
                    if (orca is FensaRaSoundSource)
                    {
                        FensaRaSoundSource src = (FensaRaSoundSource)orca;
                        if (src.Codec == EnumEncodeCodecs.PSPATRAC3PLUS
                            || src.Codec == EnumEncodeCodecs.ATRAC3 )
                        {
                            atrac3Stream = true;
                        }
                        else if (src.Codec == EnumEncodeCodecs.VAG)
                        {
                            vagStream = true;
                        }
                        else if (src.Codec == EnumEncodeCodecs.WIIADPCM
                            || src.Codec == EnumEncodeCodecs.ADPCMWII)
                        {
                            bwavStream = true;
                        }


                        // Memoryって定義が無かったので、ストリームで読み込む。
                        if (src.StreamType == FensaRaObject.EnumStreamType.None)
                        {
                            src.StreamType = FensaRaObject.EnumStreamType.Stream; 
                        }

                    }
                }

                // The warning lists the kinds found, joined by / in a fixed order; for example,
                // VAG and ATRAC3 sources give PSP-VAG/ATRAC3.
                if (vagStream || atrac3Stream || bwavStream)
                {
                    string types = string.Empty;
                    if (vagStream)
                    {
                       types = "PSP-VAG";
                    }
                    if (atrac3Stream)
                    {
                        types = types.Length > 0 ? types + "/ATRAC3" : "ATRAC3";
                    }
                    if (bwavStream)
                    {
                        types = types.Length > 0 ? types + "/WiiU ADPCM" : "WiiU ADPCM";
                    }
                    MessageBox.Show(this.Owner, string.Format(VellaNia.DradaVan.Properties.Resources.NotSupportWiiAndPspCodec, types), this.ConponentName,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // Attached after the scan, so the setter's upgrade and binding work on the adjusted
            // stream types.
            this.Project = project;
            this.IsUnsavedNewProject = false;
        }

        // Runs even when a project was already open; in that case it applies to the open project
        // rather than to the one passed in.
        if (this.Preferences != null)
        {
            this.Project.AddExtensionToFileName = this.Preferences.AddExtensionToFileName;
        }

    }

    /// <summary>
    /// プロジェクトを別名で保存します。
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
      public bool SaveProject(string filePath)
      {
          // Requires an open project. Saving stamps version 1.11 through Versgion, forces the
          // .ateproj extension and writes through the manager.
          bool ret = false;

          FensaRaProject proj = this.Project;
          OrcaManager manager = proj.OrcaManager;

          if (!Directory.Exists(filePath))
          {
              Directory.CreateDirectory(Path.GetDirectoryName(filePath));
          }

          proj.Versgion = 1.11;
          // The path stored in the project is changed before the write, so later saves go to the
          // same file.
          proj.ProjectFilePath = FensaRaObjectUtility.ChangeExtention(filePath, ".ateproj");


          {
              string projectDir = Path.GetDirectoryName(proj.ProjectFilePath);
              // In Relative mode, paths are written relative to the project folder. After the
              // write they are turned back to absolute, so the in-memory project keeps absolute
              // paths.
              switch (proj.LocalFilePathType)
              {
                  case EnumFilePathType.Absolute:
                      FensaRaObjectUtility.ChangeAbsoluteLocalFilePaths(this.project, projectDir);
                      break;
                  case EnumFilePathType.Relative:
                      FensaRaObjectUtility.ChangeRelativeLocalFilePaths(this.project, projectDir);
                      break;
              }
          }

          // Edited and IsUnsavedNewProject are cleared before Serialize runs, so they stay cleared
          // even when it returns false.
          proj.Edited = false;

          this.IsUnsavedNewProject = false;

          ret = manager.Serialize(proj.ProjectFilePath);

          {
              string projectDir = Path.GetDirectoryName(proj.ProjectFilePath);
              if (proj.LocalFilePathType == EnumFilePathType.Relative)
              {
                  FensaRaObjectUtility.ChangeAbsoluteLocalFilePaths(this.project, projectDir);
              }
          }
          return ret;
      }

    /// <summary>
    /// プロジェクトをクローズします。
    /// </summary>
    public void CloseProject()
    {
      // Nothing happens without a project. A ProjectClosing handler can set Cancel to keep the
      // project open.
      if (this.project != null)
      {
        CancelEventArgs ce = new CancelEventArgs();

        #region [削除時の処理]
        OnProjectClosing(ce);
        #endregion 削除時の処理

        if (!ce.Cancel)
        {
            try
            {
              OrcaManager orcaManager = this.project.OrcaManager;
              if (orcaManager != null)
              {
                // The field is cleared directly rather than through Project, so no ProjectChanged
                // is raised and the setter's setup does not run. Any exception in this block is
                // swallowed, and ProjectClosed is raised either way.
                orcaManager.Delete(this.project);
              }

              this.project = null;
              this.SelectedSoundBank = null;
              this.CurrentSoundSource = null;
              this.IsUnsavedNewProject = true;
            }
            catch (Exception)
            {
            }

            OnProjectClosed(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// AWBバイナリファイルを読み込みます。
    /// </summary>
    /// <param name="rootObject"></param>
    public void LoadAwbFile(OrcaObject rootObject)
    {
        // Same root checks as LoadProject. The project is attached only when none is open, and
        // without the path, stream-type and unsaved-flag handling that LoadProject performs.
        if ( rootObject == null || rootObject.Child == null)
        {
            throw new ArgumentNullException("rootObject");
        }
        if (!(rootObject.Child is FensaRaProject))
        {
            throw new TypeLoadException();
        }

      if (this.Project == null)
      {
          this.Project = (FensaRaProject)rootObject.Child;
          this.SelectedSoundBank = null;
          this.CurrentSoundSource = null;
      }
    }

    #endregion オープン・クローズ

    #region CSVファイル

      private string[] GetSoundSourceCSVHeader(string csvFilePath)
      {
          // Returns the header row as parsed by CsvSerializer. It returns null when the serializer
          // reports an error or throws; the handler cancels at the first error.
          string[] retVal = null;
          bool ret = true;
          try
          {
              CsvSerializer serializer = new CsvSerializer(typeof(FensaRaSoundSource), null);
              serializer.SerializeError += new CsvSerializeErrorEventHandler(delegate(object sender, CsvSerializeErrorEventArgs e)
              {
                  e.Cancel = true;
                  ret = false;
              });
              retVal = serializer.GetHeaderCsv(csvFilePath);
              if (ret == false)
              {
                  retVal = null;
              }
          }
          catch (Exception)
          {
          }
          return retVal;
      }

      private object[] LoadSoundSourceCSVFile(string csvFilePath, bool hasHeaders, string[] csvHeaderFormat, bool isCmmandLine)
      {
          // Returns the deserialized rows, or null after the first reported error or any
          // exception. A reported error is written to the console in command-line mode and
          // otherwise shown in a message box, with its row index, column index and value.
          object[] retValues = null;
          bool ret = true;
          try
          {
              CsvSerializer serializer = new CsvSerializer(typeof(FensaRaSoundSource), csvHeaderFormat, hasHeaders);
              serializer.SerializeError += new CsvSerializeErrorEventHandler(delegate(object sender, CsvSerializeErrorEventArgs e)
              {
                  {
                      string caption = "CSV File Import Error";
                      StringBuilder builder = new StringBuilder();

                      builder.AppendLine(string.Format(Properties.Resources.FileOpenError, csvFilePath));
                      builder.AppendLine(
                          string.Format(Properties.Resources.CsvFileImpotInvalidContents,
                                        e.Index, e.HeaderIndex, e.Value));

                      if (isCmmandLine)
                      {
                          Console.WriteLine(caption);
                          Console.WriteLine(builder.ToString());
                      }
                      else
                      {
                          MessageBox.Show(builder.ToString(), caption);
                      }
                  }
                  e.Cancel = true;
                  ret = false;
              });

              retValues = serializer.Deserialize(csvFilePath);

              if (ret == false)
              {
                  retValues = null;
              }
          }
          catch (Exception)
          {
          }

          return retValues;
      }
    /// <summary>
    /// 音声ソースファイル一覧ファイル(CSV)を入力します。
    /// </summary>
    /// <param name="csvFile"></param>
    /// <param name="isCmmandLine"></param>
    /// <param name="currentDirectory"></param>
    /// <param name="defaultCodec">デフォルトのエンコードフォーマット</param> 
    public EnumAtomEncoderError ImportSoundSourceCSV(string csvFile, bool isCmmandLine, string currentDirectory, EnumEncodeCodecs defaultCodec, FensaRaObject.EnumStreamType defaultStreamType, ref int errorIndex)
    {
        // Returns NoError when the file does not exist. In that case no source is added, but
        // progress is still reset and ProjectChanged is still raised.
        EnumAtomEncoderError retVal = EnumAtomEncoderError.NoError;
        if (File.Exists(csvFile))
        {
            // Next ID for rows that have none (-1). After each successful add it becomes that
            // source's ID + 1, so rows with IDs -1, 10, -1 get 0, 10 and 11.
            int id = 0;

            // Codec and stream type carry over from the previous accepted row; the first row falls
            // back to the defaults passed in.
            EnumEncodeCodecs currentCodec = defaultCodec;
            FensaRaObject.EnumStreamType currentStreamType = defaultStreamType;

            // Paths are rebased only onto a folder that exists; otherwise they stay as loaded.
            string replaceDirectory = !string.IsNullOrEmpty(currentDirectory) && Directory.Exists(currentDirectory) ? currentDirectory : String.Empty;

            // Without preferences, the cache is cleared.
            bool isClearCache = this.Preferences != null ? this.Preferences.ImportCsvClearCache : true;

            FensaRaSoundSource[] sources = null;
            {
                // ファイルの先頭行を読み込んでみてそれっぽいパラメータがあるかどうか調べる
                string[] csvHeader = GetSoundSourceCSVHeader(csvFile);
                // The first row decides whether the file has a header. The property list paired
                // with that header, or the default order when there is no header, tells the loader
                // which column fills which property.
                bool hasHeaders = NordeTecDefines.ValidCsvHeaders(csvHeader);
                string[] atomHeaders = NordeTecDefines.GetPropertyListPairedWithHeaders(hasHeaders ? csvHeader: null, isCmmandLine);

                object[] loaded = this.LoadSoundSourceCSVFile(csvFile, hasHeaders, atomHeaders, isCmmandLine);
                sources = loaded == null ? null : Array.ConvertAll(loaded, delegate(object o) { return (FensaRaSoundSource)o; });

            }
            if (sources != null)
            {
                // 1-based index of the row being added, reported through errorIndex when a row
                // fails.
                int position = 1;

                bool hasReplace = false;

                if (!string.IsNullOrEmpty(replaceDirectory))
                {
                    // One trailing / or \ is removed, so D:\snd\ becomes D:\snd.
                    string nowC = replaceDirectory.Substring(replaceDirectory.Length - 1, 1);
                    if(string.Equals(nowC, "/") || string.Equals(nowC, "\\") )
                    {
                        replaceDirectory = replaceDirectory.Substring(0, replaceDirectory.Length - 1);
                    }
                    hasReplace = true;
                }

                // All additions form one undo group.
                this.BeginUndoGroup();

            Dictionary<string, FensaRaSoundSource> registeredSources = new Dictionary<string, FensaRaSoundSource>();

                foreach (FensaRaSoundSource source in sources)
                {
                    // CSVファイルのFilePathはロードするときに絶対パスにしている。
                    // 置き換えディレクトリはユーザーが入力したローカルとなるはずなので、フルパスで置き換える。
                    if (hasReplace)
                    {
                        FensaRaObjectUtility.ChangeAbsoluteLocalFilePath(source, replaceDirectory);
                    }

                    // コーデックが指定されていない場合は形式でコーデックを推測する
                    if (source.Codec == EnumEncodeCodecs.Non)
                    {
                        // 音源ファイルがあったら形式で推定する
                        EnumEncodeCodecs analize = FensaRaObjectUtility.AnalizeFile(source.SourceFilePath);

                        // When a row has no codec, it is inferred from the file. An analysed HCA
                        // file keeps the carried codec, as does an HCAMX file while the carried
                        // codec is HCA, and a carried HCAMX codec is kept for any analysed file.
                        // Every other analysed codec is used as it is. For example, carried ADX
                        // with an analysed HCA file gives ADX, while carried ADX with an analysed
                        // HCAMX file gives HCAMX.
                        if (analize != EnumEncodeCodecs.Non)
                        {
                            // HCA と HCAMXの場合は現在のものを再利用する
                            if (analize == EnumEncodeCodecs.HCA
                                || (analize == EnumEncodeCodecs.HCAMX && currentCodec == EnumEncodeCodecs.HCA)
                                || currentCodec == EnumEncodeCodecs.HCAMX)
                            {
                                source.Codec = currentCodec;
                            }
                            else
                            {
                                source.Codec = analize;
                            }
                        }
                        else
                        {
                            source.Codec = currentCodec; // 分からない場合は以前のファイルの形式を再利用する
                        }
                    }

                    // ストリームタイプがない場合は以前のファイルのストリームタイプを再利用する
                    if (source.StreamType == FensaRaObject.EnumStreamType.None)
                    {
                        source.StreamType = currentStreamType;
                    }

                    // Only -1 means no ID. Any other value from the file is kept and checked for
                    // clashes when the source is added.
                    if (source.Id == -1)
                    {
                        source.Id = id;
                    }

                    // ファイルの名前が入力されていない場合はファイル名でインポートする
                    if (string.IsNullOrEmpty(source.FileName) || string.Equals(source.FileName, "(no name)"))
                    {
                        // The name is taken from the source file name without its extension.
                        source.OrcaName =Path.GetFileNameWithoutExtension(source.SourceFilePath);
                    }

                    // バンクはコーデックで選択
                    string bankName = FensaRaObjectUtility.GetCodecName(source.Codec);
                    // The bank is looked up by the codec's name. When none matches, bank is null,
                    // the add fails with SelectedCompressTypeByAll and the import ends.
                    FensaRaSoundBank bank = this.GetSoundBank(bankName);

                    // A quality outside HIGHEST..HIGHESTBeforeCutoff is set to HIGH.
                    if (source.HcaQuality < HcaQuality.HIGHEST || source.HcaQuality > HcaQuality.HIGHESTBeforeCutoff)
                        {
                            // ファイルから読み取れなかったらHIGHクオリティに設定しておく
                            source.HcaQuality = HcaQuality.HIGH;
                        }

                    // 更新日時とビルド日時を記録する
                    if (isClearCache)
                    {
                        // With cache clearing, each row is stamped as just edited and as never
                        // encoded (DateTime.MinValue).
                        source.LastEditDateTime = DateTime.Now;
                        source.LastEncodeDateTime = DateTime.MinValue;
                    }

                    // 追加
                    retVal = (EnumAtomEncoderError)this.AddSoundSource(source, bank, registeredSources);
               // On success, the row's codec, and its stream type when set, carry over to the rows
               // that follow.
               if (retVal == EnumAtomEncoderError.NoError)
			   {
                   id = source.Id + 1;

                   // 次回のコーデックを置き換える
                   currentCodec = source.Codec;
                   if (source.StreamType != FensaRaObject.EnumStreamType.None)
                   {
                       currentStreamType = source.StreamType;
                   }

                   // bank is non-null here because the add succeeded. A row whose rate differs
                   // from the bank's rate is switched out of automatic mode.
                   if (bank.ReSamplingRate != source.ReSamplingRate)
                   {
                       // オート状態のままインポートしたのにサンプリング周波数が違った場合はマニュアルに変える
                       source.AutoEditMode = false;
                   }

                   // Remembering the name lets later rows of this import be checked against it.
                   registeredSources.Add(source.OrcaName, source);

               }
               else
               {
                   // The first failing row ends the import. Rows already added stay in the
                   // project, and that row's error code is returned.
                   errorIndex = position;
                   // エラーが起きたらそこで処理を終わる
                   break;
               }

                position++; // 次のファイル

                // Progress is sent in thousandths of the row count, using the already-incremented
                // position; with 4 rows, the report after the first row is 2 * 1000 / 4 = 500.
                OnFileLoadProgressChanged(new ProgressChangedEventArgs((position * 1000) / sources.Length, null));
            }
                EndUndoGroup();

                // After the rows are added, the project may be renamed after the CSV file. With
                // D:\x\list.csv, the name becomes list, the project file D:/x/list.ateproj and the
                // AWB D:/x/list.awb, with backslashes turned into forward slashes. Preferences
                // must be set here.
                if (this.project != null && 
                    this.SoundSettings != null)
                {
                    string dir = Path.GetDirectoryName(csvFile);
                    string projectName = Path.GetFileNameWithoutExtension(csvFile);
                    string proj = Path.Combine(dir, projectName + ".ateproj");
                    proj = proj.Replace('\\', '/');


                    List<UpdatePropertyStruct> args = new List<UpdatePropertyStruct>();
                    // One preference controls both the project name and the project file path.
                    if (this.Preferences.ImportCsvChangePorjectNameToSoundFileListFileName)
                    {
                        UpdatePropertyStruct name = new UpdatePropertyStruct();
                        name.PropertyName = "Name";
                        name.Parent = null;
                        name.Target = this.project;
                        name.NewValue = projectName;
                        name.OldValue = this.project.Name;

                        args.Add(name);
                    }

                    if (this.Preferences.ImportCsvChangePorjectNameToSoundFileListFileName)
                    {
                        UpdatePropertyStruct prj = new UpdatePropertyStruct();
                        prj.PropertyName = "ProjectFilePath";
                        prj.Parent = null;
                        prj.Target = this.project;
                        prj.NewValue = proj;
                        prj.OldValue = this.project.ProjectFilePath;

                        args.Add(prj);
                    }

                    if (this.Preferences.ImportCsvChangeAwbFilePathToDirectoryPointOfCSVFile)
                    {
                        string awb = Path.Combine(dir, projectName + ".awb");
                        awb = awb.Replace('\\', '/');
                        

                        UpdatePropertyStruct aw = new UpdatePropertyStruct();
                        aw.PropertyName = "AwbFilePath";
                        aw.Parent = null;
                        aw.Target = this.project;
                        aw.NewValue = awb;
                        aw.OldValue = this.project.AwbFilePath;
                        args.Add(aw);
                    }

                    if (args.Count > 0)
                    {
                        ItemPropertyChangedEventArgs e = new ItemPropertyChangedEventArgs(this, args.ToArray());
                        // These project changes are applied without an undo entry, but they still
                        // raise ItemPropertyChanged and mark the project edited.
                        AeItemPropertyChangedUndoNoRecode(e);
                    }

                }
            }
        }


        // Progress is reset to 0 and ProjectChanged is raised on every path, including a missing
        // file or a failed row.
        OnFileLoadProgressChanged(new ProgressChangedEventArgs(0, null));

        OnProjectChanged(EventArgs.Empty);
        return retVal;
    }

    /// <summary>
    /// 音声ソースファイル一覧ファイル(CSV)を出力します。
    /// </summary>
    /// <param name="exportCsvFile">出力先のCSVファイル</param>
    /// <param name="filePathType">ファイルパスの記録タイプ</param>
    public bool ExportSoundSourceCSVFile(string exportCsvFile, EnumFilePathType filePathType)
    {
      // Requires an open project. Only active sources are exported, and under ADX7 only those that
      // CanEncode accepts; paths are written relative or absolute according to filePathType.
      FensaRaProject proj = this.Project;
      FensaRaSoundSourceFolder soundFolder = proj.SoundSourceFolder;

      TargetType target = proj.TargetType;

      List<FensaRaSoundSource> list = new List<FensaRaSoundSource>();

      // 出力対象のソースを抽出しておく
      foreach (FensaRaSoundSource src in soundFolder.ChildOrcaObjects)
      {
            if (src.Active)
            {
                if (target != TargetType.ADX7 || CanEncode(src, target))
                {
                    list.Add(src);
                }
            }
      }

      return this.ExportSoundSourceCSVFile(exportCsvFile, list.ToArray(), filePathType);
    }

    /// <summary>
    /// 音声ソースファイル一覧ファイル(CSV)を出力します。
    /// </summary>
    /// <param name="exportCsvFile">出力先のCSVファイル</param>
    /// <param name="items">出力するソース</param>
    /// <param name="filePathType">ファイルパスの記録タイプ</param>
    public bool ExportSoundSourceCSVFile(string exportCsvFile, FensaRaSoundSource[] items, EnumFilePathType filePathType)
    {
      // A null or empty list writes nothing and returns false. Any exception while writing returns
      // false and may leave a partly written file.
      if (items == null || items.Length == 0)
      {
        return false;
      }

      string projectDir = Path.GetDirectoryName(exportCsvFile);

      try
      {
        // The file is overwritten and encoded as Shift_JIS.
        using (StreamWriter w = new StreamWriter(exportCsvFile, false, Encoding.GetEncoding("shift_jis")))
        {
          // The header and every row walk the same enum order and skip the two reserved members,
          // so the columns line up. Every field, including the last, is followed by a comma.
          Array params1 = Enum.GetValues(typeof(SoundListCsvParams));
          StringBuilder ss = new StringBuilder();

          // ヘッダ用の文字列を書き出す
          foreach (SoundListCsvParams param in params1)
          {
              switch (param)
              {
                  case SoundListCsvParams.Reserve1:
                  case SoundListCsvParams.Reserve2:
                      break;
                  default:
                      ss.Append("\"" + param.ToString() + "\"");
                      ss.Append(",");
                      break;
              }
          }
          w.WriteLine(ss.ToString());

          foreach (FensaRaSoundSource src in items)
          {
            StringBuilder sb = new StringBuilder();
            foreach (SoundListCsvParams param in params1)
            {
              object value = null;
              switch (param)
              {
                // Relative paths are computed against the folder of the CSV file.
                case SoundListCsvParams.FilePath:
                  {
                    string val = src.SourceFilePath;
                    if (filePathType == EnumFilePathType.Relative)
                    {
                      val = FileUtility.GetRelativePath(projectDir, val);
                    }
                    value = val;
                  }
                  break;
                case SoundListCsvParams.ContentsName:
                  value = src.OrcaName;
                  break;
                case SoundListCsvParams.ContentsId:
                  value = src.Id;
                  break;
                case SoundListCsvParams.Codec:
                  {
                    // The codec's text comes from a DefaultValueAttribute on its enum member; a
                    // member without one leaves the field empty.
                    DefaultValueAttribute attrib = (DefaultValueAttribute)Attribute.GetCustomAttribute(src.Codec.GetType().GetField(src.Codec.ToString()),
                      typeof(DefaultValueAttribute));
                    if (attrib != null)
                    {
                      value = attrib.Value;
                    }
                  }
                  break;
                case SoundListCsvParams.ResamplingRate:
                  value = src.ResamplingRateTextForCSV;
                  break;
                case SoundListCsvParams.EncodingQuality:
                    value = src.HcaQuality;
                    break;
                case SoundListCsvParams.Volume:
                  // Values are turned into text with the current culture, both here and when dates
                  // and numbers are concatenated further down.
                  value = src.Volume.ToString("F2");
                  break;
                case SoundListCsvParams.CutoffFrequency:
                  value = src.HcaCutOffFreqTextForCSV;
                  break;
                case SoundListCsvParams.StreamType:
                  value = src.StreamType;
                  break;
                case SoundListCsvParams.PrefetchTime:
                  value = src.PrefetchTime;
                  break;
                case SoundListCsvParams.LoopFlag:
                  // LoopFlag 1 gives On, and any other value gives Off.
                  value = src.LoopFlag == 1 ? "On" : "Off";
                  break;
                case SoundListCsvParams.Channels:
                  {
                    // An encode channel count of 1 gives Mono and 2 gives Stereo; for any other
                    // count, the source's own Channels value is written.
                    int ch = src.GetEncodeChannel();

                    switch (ch)
                    {
                      case 1:
                        value = "Mono";
                        break;
                      case 2:
                        value = "Stereo";
                        break;
                      default:
                        value = src.Channels;
                        break;
                    }
                    break;
                  }
                case SoundListCsvParams.Duration:
                  value = src.DurationText;
                  break;
                case SoundListCsvParams.BuildStatus: // ビルド状態
                  // Written only for completed or already-encoded sources; otherwise the field is
                  // empty.
                  if (src.EncodeStatus == EnumEncodeStatus.Complete || src.IsEncodedFile)
                    {
                        value = "Encoding completed.";
                    }
                    break;
                case SoundListCsvParams.LastEditedTime:
                  value = src.LastEditDateTime;
                  break;
                case SoundListCsvParams.LastEncodedTime:
                  // DateTime.MinValue means never encoded and is written as an empty field.
                  if (DateTime.Equals(src.LastEncodeDateTime, DateTime.MinValue) == false)
                  {
                    value = src.LastEncodeDateTime;
                  }
                  break;
                case SoundListCsvParams.Reserve1:
                case SoundListCsvParams.Reserve2:
                    // continue moves to the next enum member without appending a comma, which
                    // matches the header.
                    continue;
              }

              // A null value gives an empty field; any other value is written between double
              // quotes exactly as its text stands.
              if( value != null)
              sb.Append(@"""" + value +@"""");

              sb.Append(",");
            }
            w.WriteLine(sb.ToString());
          }
        }
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// エンコードファイルリストのパスを取得します。
    /// </summary>
    /// <param name="awbFilePath"></param>
    public string GetEncodeFileListPath(string awbFilePath)
    {
        // D:\o\a.awb gives D:\o\a_list.csv, and an empty path gives an empty string.
        string exportCsvPath = string.Empty;
        if (!string.IsNullOrEmpty(awbFilePath))
        {
            string dir = Path.GetDirectoryName(awbFilePath);
            string file = Path.GetFileNameWithoutExtension(awbFilePath);
            exportCsvPath = Path.Combine(dir, file + "_list.csv");
        }
        return exportCsvPath;
    }

    /// <summary>
    /// プロジェクトの状態保存用のログファイル(.ateproj)の出力先を出力場所を元に推測する
    /// </summary>
    /// <param name="awbFilePath">AWBファイルの出力先</param>
    /// <returns></returns>
    public string GetProjectLogFilePath(string awbFilePath)
    {
        // D:\o\a.awb gives D:\o\a_log.ateproj, and an empty path gives an empty string.
        string exportCsvPath = string.Empty;
        if (!string.IsNullOrEmpty(awbFilePath))
        {
            string dir = Path.GetDirectoryName(awbFilePath);
            string file = Path.GetFileNameWithoutExtension(awbFilePath);
            exportCsvPath = Path.Combine(dir, file + "_log.ateproj");
        }
        return exportCsvPath;
    }

    public EnumFilePathType GetEncodeLogPathType()
    {
        // Absolute without a project; otherwise the project's own setting.
        if (this.Project == null)
        {
            return EnumFilePathType.Absolute;
        }
        return this.Project.EncodeLogPathType;
    }

    #endregion CSVファイル

    #region コンポーネント

    public void adpcmEncodeEditor1_AdpcmEncodeEditorParameterChanged(object sender, AdpcmEncodeEditorParameterChangedEventArgs e)
    {
      // Applies an ADPCM editor change to the selected bank, when that bank is an ADPCM bank,
      // inside one undo group. A changed rate index or buffer size sets isResamplingRate; a
      // polyphony change alone does not.
      FensaRaSoundBank soundBank = this.SelectedSoundBank;
      if (soundBank != null && soundBank is FensaRaAdpcmBank)
      {
        // リサンプリング周波数とサウンドバッファサイズとポリフォニー数が分かる
        OrcaManager manager = soundBank.OrcaManager;
        // The manager is called directly here rather than through the wrappers, so this group is
        // opened even during undo or redo.
        manager.BeginUndoGroup();
          manager.BeginUpdateProperty(soundBank);

          bool isResamplingRate = false;
        FensaRaAdpcmBank dsb = (FensaRaAdpcmBank)soundBank;
        if (e.SelectedSamplingRateIndex != dsb.SelectedResamplingRateIndex)
        {
          dsb.SelectedResamplingRateIndex = e.SelectedSamplingRateIndex;
          isResamplingRate = true;
        }
        if (e.SoundBufferSize != dsb.SoundBufferSize)
        {
          dsb.SoundBufferSize = (uint)e.SoundBufferSize;
          isResamplingRate = true;
        }
        if (e.Polyphony != dsb.Polyphony)
        {
          dsb.Polyphony = (uint)e.Polyphony;
        }


          manager.EndUpdateProperty(soundBank);

          // Sources are updated in the same undo group as the bank, but only for edits other than
          // Polyphony that changed the rate index or buffer size.
          if (e.EditType != EditTypes.Polyphony)
        {
            if (isResamplingRate)
            {
                ChangeAdpcmSourceParameters(sender, dsb, false, e);
            }
        }

        manager.EndUndoGroup();
      }
    }

    public void ChangeAdpcmSourceParameters(object sender,FensaRaSoundBank bank, bool allAutoMode,  AdpcmEncodeEditorParameterChangedEventArgs e)
    {
        // Builds source updates for the bank's members and applies them through
        // AeItemPropertyChanged. That call runs even when the list is empty and still marks the
        // project edited; Owner must be set for it.
        FensaRaProject proj = this.Project;
        if( proj != null )
        {
            FensaRaSoundSourceFolder folder = project.SoundSourceFolder;

            OrcaManager manager = folder.OrcaManager;

            DateTime editTime = DateTime.Now;

            List<UpdatePropertyStruct> args = new List<UpdatePropertyStruct>();

            // 全てのソースのサンプリングレートを変更する
            foreach (FensaRaSoundSource src in folder.ChildOrcaObjects)
            {
                // 属しているサウンドバンクの場合
                if(src.BankId == bank.BankId)
                {
                    // Only a resampling edit moves the bank's sources to the bank rate.
                    // This applies to sources in auto mode, or to all of them when allAutoMode is
                    // set.
                    if (e.EditType == EditTypes.Resampling)
                    {
                        // Affected sources are first switched back to automatic and then set to
                        // the bank's selected rate; only the rate change asks for a re-encode.
                        if (allAutoMode || src.AutoEditMode)
                        {
                            // 一時的に自動を消しているなら元に戻す。
                            if (!src.AutoEditMode)
                            {
                                UpdatePropertyStruct auto = new UpdatePropertyStruct();
                                auto.PropertyName = "AutoEditMode";
                                auto.Target = src;
                                auto.NewValue = true;
                                auto.OldValue = src.AutoEditMode;
                                auto.ReEncode = false;
                                args.Add(auto);
                            }
 
                            if (src.ReSamplingRate != bank.SelectedResamplingRate)
                            {
                                UpdatePropertyStruct auto = new UpdatePropertyStruct();
                                auto.PropertyName = "ReSamplingRate";
                                auto.Target = src;
                                auto.NewValue = bank.SelectedResamplingRate;
                                auto.OldValue = src.ReSamplingRate;
                                auto.ReEncode = true;
                                args.Add(auto);
                            }
                        }
                    }
                }
            }
            this.AeItemPropertyChanged(new ItemPropertyChangedEventArgs(sender, args.ToArray()));

            // Edits to playback length or buffer size also ask every listener to refresh all
            // properties.
            if (e.EditType == EditTypes.PlaybackLength
                || e.EditType == EditTypes.SoundBufferSize)
            {
                this.OnUpdatePropertyAll(EventArgs.Empty);
            }
        }

    }
    /// <summary>
    /// すべてサウンドファイルのリサンプリング周波数を変更する。
    /// </summary>
    public void ChangeSourceOfResamplingRate(object sender, FensaRaSoundBank bank, bool allAutoMode, int resaplingRateIndex)
    {
        // Nothing is done when the index is unchanged. Otherwise the bank's index change is listed
        // first and its members follow, so the bank is updated before its sources when the list is
        // applied.
        FensaRaProject proj = this.Project;
        if (proj != null)
        {
            List<UpdatePropertyStruct> items = new List<UpdatePropertyStruct>();
            FensaRaSoundSourceFolder src = project.SoundSourceFolder;
            OrcaManager manager = src.OrcaManager;
            if (resaplingRateIndex != bank.SelectedResamplingRateIndex)
            {
                {
                    UpdatePropertyStruct update = new UpdatePropertyStruct();
                    update.PropertyName = "SelectedResamplingRateIndex";
                    update.Target = bank;
                    update.NewValue = resaplingRateIndex;
                    update.OldValue = bank.SelectedResamplingRateIndex;
                    update.ReEncode = false;
                    items.Add(update);
                }

                // 全てのソースのサンプリングレートを変更する
                int sampleRate = bank.GetSamplingRate(resaplingRateIndex);
                // Encoded files are skipped. Members in automatic mode, or all members when
                // allAutoMode is set, are switched to automatic and moved to the rate at the new
                // index. For example, if the new index gives 32000, a 44100 member is updated and
                // a 32000 member's rate is left alone.
                foreach (FensaRaSoundSource source in src.ChildOrcaObjects)
                {
                    // エンコード済みファイルの場合は無視する。
                    if (source.IsEncodedFile == false)
                    {
                        // 属しているサウンドバンクの場合
                        if (source.BankId == bank.BankId)
                        {
                            {
                                if (allAutoMode || source.AutoEditMode)
                                {
                                        // 一時的に自動を消しているなら元に戻す。
                                        if (!source.AutoEditMode)
                                        {
                                            UpdatePropertyStruct auto = new UpdatePropertyStruct();
                                            auto.PropertyName = "AutoEditMode";
                                            auto.Target = source;
                                            auto.NewValue = true;
                                            auto.OldValue = source.AutoEditMode;
                                            auto.ReEncode = false;
                                            items.Add(auto);
                                        }

                                        if (source.ReSamplingRate != sampleRate)
                                        {
                                            UpdatePropertyStruct resamp = new UpdatePropertyStruct();
                                            resamp.PropertyName = "ReSamplingRate";
                                            resamp.Target = source;
                                            resamp.NewValue = sampleRate;
                                            resamp.OldValue = source.ReSamplingRate;
                                            resamp.ReEncode = true;
                                            items.Add(resamp);
                                        }
                                }
                            }
                        }
                    }
                }

                this.AeItemPropertyChanged(new ItemPropertyChangedEventArgs(sender, items.ToArray()));
            }
        }
    }
    /// <summary>
    /// サウンドバンクと所属するサウンドファイルのループ情報の解釈方法を変更する。
    /// </summary>
    public void ChangeSelectedLoopInterpretation(object sender, FensaRaSoundBank bank, LoopInterpretation loopInterpretation)
    {
        FensaRaProject proj = this.Project;
        if (proj != null)
        {
            List<UpdatePropertyStruct> items = new List<UpdatePropertyStruct>();
            FensaRaSoundSourceFolder src = project.SoundSourceFolder;
            OrcaManager manager = src.OrcaManager;
            // Nothing is done when the bank already uses that interpretation. Otherwise,
            // non-encoded members with a different interpretation follow the bank, and only their
            // changes ask for a re-encode.
            if (bank.LoopInterpretation != loopInterpretation)
            {
                {
                    UpdatePropertyStruct update = new UpdatePropertyStruct();
                    update.PropertyName = "LoopInterpretation";
                    update.Target = bank;
                    update.NewValue = loopInterpretation;
                    update.OldValue = bank.LoopInterpretation;
                    update.ReEncode = false;
                    items.Add(update);
                }

                List<FensaRaSoundSource> changed = new List<FensaRaSoundSource>();

                // 全てのソースのループ情報の解釈方法を変更する
                foreach (FensaRaSoundSource source in src.ChildOrcaObjects)
                {
                    // エンコード済みファイルの場合は無視する。
                    if (source.IsEncodedFile == false)
                    {
                        // 属しているサウンドバンクの場合
                        if (source.BankId == bank.BankId)
                        {
                            // サウンドバンクのループ情報モード違っていたら変更する
                            if (source.LoopInterpretation != loopInterpretation)
                            {
                                UpdatePropertyStruct update = new UpdatePropertyStruct();
                                update.PropertyName = "LoopInterpretation";
                                update.Target = source;
                                update.NewValue = loopInterpretation;
                                update.OldValue = source.LoopInterpretation;
                                update.ReEncode = true;
                                items.Add(update);
                            }
                        }
                    }

                }

                this.AeItemPropertyChanged(new ItemPropertyChangedEventArgs(sender, items.ToArray()));
            }
        }
    }

    public void UpdateKeyCode(object sender, ulong? keyCode)
    {
        // The key code is stored directly, outside the undo history, and every ADX, HCA or HCAMX
        // source is stamped with the current time. The change is reported, and the project marked
        // edited, only when at least one such source exists. Null and 0 count as different key
        // codes.
        if (project != null)
        {
            // キーコードが変わったら
            if (keyCode != project.KeyCode)
            {
                List<UpdatePropertyStruct> args = new List<UpdatePropertyStruct>();
                project.KeyCode = keyCode;
                DateTime now = DateTime.Now;

                FensaRaSoundSourceFolder folder = project.SoundSourceFolder;

                // リストの全ノードに対して
                foreach (FensaRaSoundSource source in folder.ChildOrcaObjects)
                {
                    if (source.Codec == EnumEncodeCodecs.ADX
                        || source.Codec == EnumEncodeCodecs.HCA
                        || source.Codec == EnumEncodeCodecs.HCAMX)
                    {
                        UpdatePropertyStruct chg = new UpdatePropertyStruct();
                        chg.Target = source;
                        chg.PropertyName = "LastEditDateTime";
                        chg.OldValue = source.LastEditDateTime;
                        chg.NewValue = now;
                        source.LastEditDateTime = now;
                        args.Add(chg);
                    }
                }
                if (args.Count > 0)
                {
                    OnItemPropertyChanged(new ItemPropertyChangedEventArgs(sender, args.ToArray()));
                    this.UpdateDisplayCounter();
                    project.Edited = true;
                }
            }
        }
    }


    /// <summary>
    /// サウンドファイルのリサンプリング周波数を変更する。
    /// </summary>
    public void ChangeResamplingRate(object sender, FensaRaSoundSource[] sources, bool allAutoMode, int newSRate)
    {
        // For the given sources other than encoded files, sets AutoEditMode to allAutoMode and the
        // rate to newSRate, listing only the values that differ. Only the rate change asks for a
        // re-encode.
        FensaRaProject proj = this.Project;
        if (proj != null)
        {
            List<UpdatePropertyStruct> items = new List<UpdatePropertyStruct>();
            foreach (FensaRaSoundSource source in sources)
            {
                // Db encode data can't edit
                if (source.IsEncodedFile == false)
                {
                    FensaRaSoundBank bank = source.BankObject;
                    {
                        // オートモードが違ったら（1件でも）入れ替え
                        if (source.AutoEditMode != allAutoMode)
                        {
                            UpdatePropertyStruct automode = new UpdatePropertyStruct();
                            automode.PropertyName = "AutoEditMode";
                            automode.Target = source;
                            automode.NewValue = allAutoMode;
                            automode.OldValue = source.AutoEditMode;
                            automode.ReEncode = false;
                            items.Add(automode);
                        }

                        // サンプリング周波数が違ったら入れ替え
                        if (source.ReSamplingRate != newSRate)
                        {
                            UpdatePropertyStruct resamp = new UpdatePropertyStruct();
                            resamp.PropertyName = "ReSamplingRate";
                            resamp.Target = source;
                            resamp.NewValue = newSRate;
                            resamp.OldValue = source.ReSamplingRate;
                            resamp.ReEncode = true;
                            items.Add(resamp);
                        }
                    }
                }
            }
            AeItemPropertyChanged(new ItemPropertyChangedEventArgs(sender, items.ToArray()));
        }
    }
    #endregion

    #region アンドゥ・リドゥ
    /// <summary>
    /// Undo/Redo対応させるための命令
    /// </summary>
    /// <param name="e"></param>
    public void AeItemPropertyChanged(ItemPropertyChangedEventArgs e)
    {
        // Owner must be set. Its cursor shows waiting during the update and is restored
        // afterwards.
        Cursor cur = Owner.Cursor;
        Owner.Cursor = Cursors.WaitCursor;

        // PropertyInfo lookups are cached per type name plus property name for the length of this
        // call.
        Dictionary<string, PropertyInfo> infoTables = new Dictionary<string, PropertyInfo>();
        List<UpdatePropertyStruct> items = new List<UpdatePropertyStruct>();
        DateTime editTime = DateTime.Now;

        OrcaManager manager = this.Project.OrcaManager;

        BeginUndoGroup(manager);

        for (int i = 0; i < e.Items.Length; i++)
        {
            UpdatePropertyStruct update = e.Items[i];
            Type willChangeType = update.Target.GetType();
            PropertyInfo currentInfo = null;
            string infoKey = willChangeType.ToString() + update.PropertyName;
            if (infoTables.ContainsKey(infoKey))
            {
                currentInfo = infoTables[infoKey];
            }
            else
            {
                currentInfo = willChangeType.GetProperty(update.PropertyName);
                infoTables.Add(infoKey, currentInfo);
            }
            // A property name that the target type does not have throws ArgumentNullException,
            // with the name appended to the message.
            if (currentInfo == null)
            {
                throw new ArgumentNullException("プロパティがみつからない。名前が変わった可能性がある。" + update.PropertyName);
            }

            object oldValue = currentInfo.GetValue(update.Target, null);
            // Both sides are typed object, so != compares references. Only the same instance or
            // two nulls are skipped, so a boxed value such as 44100 is applied even when it equals
            // the current one.
            if (oldValue != update.NewValue)
            {
                // Each change is bracketed so the manager can record it, and OldValue is refreshed
                // from the actual current value before the write.
                BeginUpdateProperty(manager, update.Target);

                update.OldValue = oldValue;
                currentInfo.SetValue(update.Target, update.NewValue, null);

                items.Add(update);

                // A re-encode request stamps LastEditDateTime on targets that have that property;
                // other targets are left alone.
                if (update.ReEncode)
                {
                    PropertyInfo lastEditTime = willChangeType.GetProperty("LastEditDateTime");
                    if (lastEditTime != null)
                    {
                        lastEditTime.SetValue(update.Target, editTime, null);
                    }
                }

                EndUpdateProperty(manager, update.Target);
            }
        }

        EndUndoGroup(manager);

        // Listeners receive only the items that were applied, together with the original sender
        // control.
        this.OnItemPropertyChanged(new ItemPropertyChangedEventArgs(e.SenderControl, items.ToArray()));

        this.UpdateDisplayCounter();

        this.Project.Edited = true;

        Owner.Cursor = cur;
    }

    /// <summary>
    /// Undo/Redoの履歴に記録せずにプロパティを変更する命令
    /// </summary>
    /// <param name="e"></param>
    public void AeItemPropertyChangedUndoNoRecode(ItemPropertyChangedEventArgs e)
    {
        // Same steps as AeItemPropertyChanged, but with no undo group and no update brackets
        // around the writes.
        Cursor cur = Owner.Cursor;
        Owner.Cursor = Cursors.WaitCursor;


        Dictionary<string, PropertyInfo> infoTables = new Dictionary<string, PropertyInfo>();
        List<UpdatePropertyStruct> items = new List<UpdatePropertyStruct>();
        DateTime editTime = DateTime.Now;

        OrcaManager manager = this.Project.OrcaManager;

        for (int i = 0; i < e.Items.Length; i++)
        {
            UpdatePropertyStruct update = e.Items[i];
            Type willChangeType = update.Target.GetType();
            PropertyInfo currentInfo = null;
            string infoKey = willChangeType.ToString() + update.PropertyName;
            if (infoTables.ContainsKey(infoKey))
            {
                currentInfo = infoTables[infoKey];
            }
            else
            {
                currentInfo = willChangeType.GetProperty(update.PropertyName);
                infoTables.Add(infoKey, currentInfo);
            }
            if (currentInfo == null)
            {
                throw new ArgumentNullException("プロパティがみつからない。名前が変わった可能性がある。" + update.PropertyName);
            }

            object oldValue = currentInfo.GetValue(update.Target, null);
            if (oldValue != update.NewValue)
            {
                update.OldValue = oldValue;
                currentInfo.SetValue(update.Target, update.NewValue, null);

                items.Add(update);

                if (update.ReEncode)
                {
                    PropertyInfo lastEditTime = willChangeType.GetProperty("LastEditDateTime");
                    if (lastEditTime != null)
                    {
                        lastEditTime.SetValue(update.Target, editTime, null);
                    }
                }
            }
        }

        this.OnItemPropertyChanged(new ItemPropertyChangedEventArgs(e.SenderControl, items.ToArray()));

        this.UpdateDisplayCounter();

        this.Project.Edited = true;

        Owner.Cursor = cur;
    }



    #endregion
    
    #region イベント

      /// <summary>
      /// プロパティが変更されたときに発生します。
      /// </summary>
      [
      System.ComponentModel.Browsable(false)
      ]
      public event PropertyChangedEventHandler PropertyChanged;
      /// <summary>
      /// PropertyChanged イベントを発生させます。
      /// </summary>
      /// <param name="propertyName"></param>
      protected void OnPropertyChanged(string propertyName)
      {
          // Raises PropertyChanged with the given name when anyone is subscribed.
          if (this.PropertyChanged != null)
          {
              this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
          }
      }

    /// <summary>
    /// ProjectClosingイベントハンドラです。
    /// </summary>
    [
    Description("プロジェクトが閉じられようとするときに発生します。"),
    Category("プロパティ変更")
    ]
    public event System.ComponentModel.CancelEventHandler ProjectClosing
    {
      // Handlers receive the CancelEventArgs from CloseProject; setting Cancel stops the close.
      add { this.Events.AddHandler(NordeTecManager.EVENT_PROJECT_CLOSING, value); }
      remove { this.Events.RemoveHandler(NordeTecManager.EVENT_PROJECT_CLOSING, value); }
    }

    /// <summary>
    /// ProjectClosedイベントハンドラです。
    /// </summary>
    [
    Description("プロジェクトが閉じられたときに発生します。"),
    Category("プロパティ変更")
    ]
    public event System.EventHandler ProjectClosed
    {
      add { this.Events.AddHandler(NordeTecManager.EVENT_PROJECT_CLOSED, value); }
      remove { this.Events.RemoveHandler(NordeTecManager.EVENT_PROJECT_CLOSED, value); }
    }

    /// <summary>
    /// Projectプロパティが変更されたときに発生します。
    /// </summary>
    [
    Description("プロジェクトプロパティが変更されたときに発生します。"),
    Category("プロパティ変更")
    ]
    public event System.EventHandler ProjectChanged
    {
      add { this.Events.AddHandler(NordeTecManager.EVENT_PROJECT_CAHNGED, value); }
      remove { this.Events.RemoveHandler(NordeTecManager.EVENT_PROJECT_CAHNGED, value); }
    }

    /// <summary>
    /// ファイル読み込みの進捗が更新されたときに発生します。
    /// </summary>
    [
        Category("更新"),
        Description("ファイル読み込みの進捗が更新されたときに発生します。"),
    ]
    public event System.ComponentModel.ProgressChangedEventHandler FileLoadProgressChanged
    {
      add { this.Events.AddHandler(NordeTecManager.EVENT_FILE_PROGRESS_CAHNGED, value); }
      remove { this.Events.RemoveHandler(NordeTecManager.EVENT_FILE_PROGRESS_CAHNGED, value); }
    }

    /// <summary>
    /// SelectedSoundBank プロパティが変更されたときに発生します。
    /// </summary>
    [
    Description("SelectedSoundBank プロパティが変更されたときに発生します。"),
    Category("プロパティ変更")
    ]
    public event System.EventHandler SelectedSoundBankChanged
    {
      add { this.Events.AddHandler(NordeTecManager.EVENT_SELECTEDSOUNDBANK_CAHNGED, value); }
      remove { this.Events.RemoveHandler(NordeTecManager.EVENT_SELECTEDSOUNDBANK_CAHNGED, value); }
    }

    /// <summary>
    /// CurrentSoundSource プロパティが変更されたときに発生します。
    /// </summary>
    [
    Description("CurrentSoundSource プロパティが変更されたときに発生します。"),
    Category("プロパティ変更")
    ]
    public event System.EventHandler CurrentSoundSourceChanged
    {
      add { this.Events.AddHandler(NordeTecManager.EVENT_CURRENTSOUNDSOURCE_CAHNGED, value); }
      remove { this.Events.RemoveHandler(NordeTecManager.EVENT_CURRENTSOUNDSOURCE_CAHNGED, value); }
    }

    /// <summary>
    /// FileListDisplayFilterType プロパティが変更されたときに発生します。
    /// </summary>
    [
    Description("FileListDisplayFilterType プロパティが変更されたときに発生します。"),
    Category("プロパティ変更")
    ]
    public event System.EventHandler FileListDisplayFilterTypeChanged
    {
      add { this.Events.AddHandler(NordeTecManager.EVENT_FILELISTDISPLAYFILTERTYPE_CAHNGED, value); }
      remove { this.Events.RemoveHandler(NordeTecManager.EVENT_FILELISTDISPLAYFILTERTYPE_CAHNGED, value); }
    }

    /// <summary>
    /// NumberOfRegisteredFile プロパティが変更されたときに発生します。
    /// </summary>
    [
    Description("NumberOfRegisteredFile プロパティが変更されたときに発生します。"),
    Category("プロパティ変更")
    ]
    public event System.EventHandler NumberOfRegisteredFileChanged
    {
      add { this.Events.AddHandler(NordeTecManager.EVENT_NUMBER_OF_REGISTEREDFILE_CAHNGED, value); }
      remove { this.Events.RemoveHandler(NordeTecManager.EVENT_NUMBER_OF_REGISTEREDFILE_CAHNGED, value); }
    }

    /// <summary>
    /// NumberOfEncodeableFile プロパティが変更されたときに発生します。
    /// </summary>
    [
    Description("NumberOfEncodeableFile プロパティが変更されたときに発生します。"),
    Category("プロパティ変更")
    ]
    public event System.EventHandler NumberOfEncodeableFileChanged
    {
      add { this.Events.AddHandler(NordeTecManager.EVENT_NUMBER_OF_ENCODEABLEFILE_CAHNGED, value); }
      remove { this.Events.RemoveHandler(NordeTecManager.EVENT_NUMBER_OF_ENCODEABLEFILE_CAHNGED, value); }
    }

     /// <summary>
    /// LocalFilePathType プロパティが変更されたときに発生します。
    /// </summary>
    [
    Description("LocalFilePathTypeChanged プロパティが変更されたときに発生します。"),
    Category("プロパティ変更")
    ]
    public event System.EventHandler LocalFilePathTypeChanged
    {
      add { this.Events.AddHandler(NordeTecManager.EVENT_LOCALFILEPATH_TYPE_CHANGED, value); }
      remove { this.Events.RemoveHandler(NordeTecManager.EVENT_LOCALFILEPATH_TYPE_CHANGED, value); }
    }

    /// <summary>
    /// 再生が行われるときに発生します。
    /// </summary>
    [
    Description("再生が行われるときに発生します。"),
    Category("動作")
    ]
    public event PlaySoundLocationEventHanlder PlaySoundLocation;

    /// <summary>
    /// 再生停止がされたときに発生します。
    /// </summary>
    [
    Description("再生停止がされたときに発生します。"),
    Category("動作")
    ]
    public event EventHandler StopSoundLocation
    {
      add { this.Events.AddHandler(NordeTecManager.EVENT_STOP_SOUNDLOCATION, value); }
      remove { this.Events.RemoveHandler(NordeTecManager.EVENT_STOP_SOUNDLOCATION, value); }
    }


    /// <summary>
    /// エンコード進捗規定デリゲート
    /// </summary>
      public event AtomEncodeProgressChangedEventHandler EncodeProgressChanged;

      /// <summary>
      /// These encoder events are raised only through the internal raize_ methods at the end of the
      /// class.
      /// </summary>
      public event EventHandler StopRequested;

      public event AtomEncoderBuildCompletedEventHandler EncodeCompleted;

      public event AtomEncodeErrorEventHandler EncodeError;


    /// <summary>
    /// ソースファイルが追加されたときに発生します。
    /// </summary>
    [
    Category("動作"),
    Description("プロジェクトにソースが追加されたときに発生します。")
    ]
    public event SoundSourceAddedEventHanlder SourceAdded;

	/// <summary>
	/// このイベントを発生させます。
	/// </summary>
	/// <param name="e"></param>
    private void OnSourceAdded(SoundSourceAddedEventArgs e)
    {
      // Raised on the calling thread, with this component as sender.
      if (this.SourceAdded != null)
      {
        this.SourceAdded(this, e);
      }
    }

    /// <summary>
    /// ソースファイルが削除されるときに発生します。
    /// </summary>
    [
    Category("動作"),
    Description("ソースファイルが削除されるときに発生します。")
    ]
    public event SoundSourceRemovingEventHanlder SourceRemoving;

	/// <summary>
	/// このイベントを発生させます。
	/// </summary>
	/// <param name="e"></param>
    private void OnSourceRemoving(SoundSourceRemovingEventArgs e)
    {
      if (this.SourceRemoving != null)
      {
        this.SourceRemoving(this, e);
      }
    }

    /// <summary>
    /// ソースファイルが削除されたときに発生します。
    /// </summary>
    [
    Category("動作"),
    Description("ソースファイルが削除されるときに発生します。")
    ]
    public event SoundSourceRemovedEventHanlder SourceRemoved;

	/// <summary>
	/// このイベントを発生させます。
	/// </summary>
	/// <param name="e"></param>
    private void OnSourceRemoved(SoundSourceRemovedEventArgs e)
    {
      if (this.SourceRemoved != null)
      {
        this.SourceRemoved(this, e);
      }
    }

    /// <summary>
    /// ソースファイルが移動されたときに発生します。
    /// </summary>
    [
    Category("動作"),
    Description("ソースファイルが移動されたときに発生します。")
    ]
    public event SoundSourceMovedEventHanlder SourceMoved;

	/// <summary>
	/// このイベントを発生させます。
	/// </summary>
    private void OnSourceMoved(SoundSourceMovedEventArgs e)
    {
        if (this.SourceMoved != null)
        {
        this.SourceMoved(this, e);
        }
    }


    /// <summary>
    /// ソースファイルの番号がリオーダリングされたときに発生します。
    /// </summary>
    public event EventHandler SourceLineup;

    /// <summary>
    /// このイベントを発生させます。
    /// </summary>
    private void OnSourceLineup(EventArgs e)
    {
      if (this.SourceLineup != null)
      {
        this.SourceLineup(this, e);
      }
    }

    /// <summary>
    /// 選択されているソースの一部のプロパティが変更されたときに発生します。
    /// </summary>
    public event SoundSourceParamterChangedEventHanlder SoundSourceParamterChanged;

    /// <summary>
    /// このイベントを発生させます。
    /// </summary>
    protected void OnSoundSourceParamterChanged(SoundSourceParamterChangedEventArgs e)
    {
      if (this.SoundSourceParamterChanged != null)
      {
        this.SoundSourceParamterChanged(this, e);
      }
    }


    /// <summary>
    /// 各コントロールの値が変更されたときに発生します。
    /// </summary>
      public event ItemPropertyChangedEventHandler ItemPropertyChanged;

    /// <summary>
    /// このイベントを発生させます。
    /// </summary>
    protected void OnItemPropertyChanged(ItemPropertyChangedEventArgs e)
    {
      if (this.ItemPropertyChanged != null)
      {
        this.ItemPropertyChanged(this, e);
      }
    }

    /// <summary>
    /// ファイルを追加しようとしたときに、形式が規定と違った場合のエラーハンドラ
    /// </summary>
    public event LocalFileAddedErrorEventHandler SourceFileAddedError;

    /// <summary>
    /// このイベントを発生させます。
    /// </summary>
    protected void OnLocalFileAddedError(LocalFileAddedErrorEventArgs e)
    {
      if (this.SourceFileAddedError != null)
      {
        this.SourceFileAddedError(this, e);
      }
    }

    /// <summary>
    /// A public delegate field rather than an event, so outside code can assign or invoke it
    /// directly; OnUpdatePropertyAll calls it when it is set.
    /// </summary>
    public EventHandler UpdatePropertyAll;

    protected void OnUpdatePropertyAll(EventArgs e)
    {
      if (this.UpdatePropertyAll != null)
      {
        this.UpdatePropertyAll(this, e);
      }
    }
    #endregion

    #region イベントハンドラ

    /// <summary>
    /// IsUnsavedNewProjectChanged イベントを発生させます。
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnIsUnsavedNewProjectChanged(EventArgs e)
    {
      // Events returns null when no handler was added under the key; the cast must match the
      // handler type the add accessor stored.
      EventHandler ev = (EventHandler)this.Events[NordeTecManager.EVENT_ISUNSAVEDNEWPROJECTCHANGED_CAHNGED];
      if (ev != null)
      {
        ev(this, e);
      }
    }

    /// <summary>
    /// ProjectClosingイベントを発生させます。
    /// </summary>
    /// <param name="ce"></param>
    protected virtual void OnProjectClosing(System.ComponentModel.CancelEventArgs ce)
    {
      System.ComponentModel.CancelEventHandler ev = (System.ComponentModel.CancelEventHandler)this.Events[NordeTecManager.EVENT_PROJECT_CLOSING];
      if (ev != null)
      {
        ev(this, ce);
      }
    }

    /// <summary>
    /// ProjectClosedイベントを発生させます。
    /// </summary>
    /// <param name="ce"></param>
    protected virtual void OnProjectClosed(EventArgs ce)
    {
      EventHandler ev = (EventHandler)this.Events[NordeTecManager.EVENT_PROJECT_CLOSED];
      if (ev != null)
      {
        ev(this, ce);
      }
    }

    /// <summary>
    /// ProjectChanged イベントを発生させます。
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnProjectChanged(EventArgs e)
    {
      EventHandler ev = (EventHandler)this.Events[NordeTecManager.EVENT_PROJECT_CAHNGED];
      if (ev != null)
      {
        ev(this, e);
      }
    }

    /// <summary>
    /// FileLoadProgressChanged イベントを発生させます。
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnFileLoadProgressChanged(System.ComponentModel.ProgressChangedEventArgs e)
    {
      System.ComponentModel.ProgressChangedEventHandler ev = (System.ComponentModel.ProgressChangedEventHandler)this.Events[NordeTecManager.EVENT_FILE_PROGRESS_CAHNGED];
      if (ev != null)
      {
        ev(this, e);
      }
    }

    /// <summary>
    /// Field-like event raised by the TargetType setter whenever its value changes.
    /// </summary>
    public event EventHandler TargetTypeChanged;

    /// <summary>
    /// TargetTypeChanged イベントを発生させます。
    /// </summary>
    protected void OnTargetTypeChanged(EventArgs e)
    {
        if (this.TargetTypeChanged != null)
        {
            this.TargetTypeChanged(this, e);
        }
    }

      /// <summary>
    /// DownMixMode プロパティが変更されたときに発生します。
    /// </summary>
      [Category("プロパティ変更"), Description("DownMixMode プロパティが変更されたときに発生します。")]
    public event EventHandler DownMixModeChanged;


      /// <summary>
    /// DownMixModeChanged イベントを発生させます。
    /// </summary>
    protected void OnDownMixModeChanged(EventArgs e)
    {
        if (this.DownMixModeChanged != null)
        {
            this.DownMixModeChanged(this, e);
        }
    }



    /// <summary>
    /// SelectedSoundBankChanged イベントを発生させます。
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnSelectedSoundBankChanged(EventArgs e)
    {
      EventHandler ev = (EventHandler)this.Events[NordeTecManager.EVENT_SELECTEDSOUNDBANK_CAHNGED];
      if (ev != null)
      {
        ev(this, e);
      }
    }

    /// <summary>
    /// CurrentSoundSourceChanged イベントを発生させます。
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnCurrentSoundSourceChanged(EventArgs e)
    {
      EventHandler ev = (EventHandler)this.Events[NordeTecManager.EVENT_CURRENTSOUNDSOURCE_CAHNGED];
      if (ev != null)
      {
        ev(this, e);
      }
    }

    /// <summary>
    /// FileListDisplayFilterTypeChanged イベントを発生させます。
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnFileListDisplayFilterTypeChanged(EventArgs e)
    {
      EventHandler ev = (EventHandler)this.Events[NordeTecManager.EVENT_FILELISTDISPLAYFILTERTYPE_CAHNGED];
      if (ev != null)
      {
        ev(this, e);
      }
    }

    /// <summary>
    /// NumberOfRegisteredFileChanged イベントを発生させます。
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnNumberOfRegisteredFileChanged(EventArgs e)
    {
      EventHandler ev = (EventHandler)this.Events[NordeTecManager.EVENT_NUMBER_OF_REGISTEREDFILE_CAHNGED];
      if (ev != null)
      {
        ev(this, e);
      }
    }

    /// <summary>
    /// NumberOfEncodeableFileChanged イベントを発生させます。
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnNumberOfEncodeableFileChanged(EventArgs e)
    {
      EventHandler ev = (EventHandler)this.Events[NordeTecManager.EVENT_NUMBER_OF_ENCODEABLEFILE_CAHNGED];
      if (ev != null)
      {
        ev(this, e);
      }
    }

      /// <summary>
    /// NumberOfSelectedSoundSource プロパティが変更されたときに発生します。
    /// </summary>
    [Category("プロパティ変更"), Description("NumberOfSelectedSoundSource プロパティが変更されたときに発生します。")]
    public event EventHandler NumberOfSelectedSoundSourceChanged;

    /// <summary>
    /// NumberOfSelectedSoundSourceChanged イベントを発生させます。
    /// </summary>
    /// <param name="e"></param>
    protected void OnNumberOfSelectedSoundSourceChanged(EventArgs e)
    {
      if (this.NumberOfSelectedSoundSourceChanged != null)
      {
        this.NumberOfSelectedSoundSourceChanged(this, e);
      }
    }


    /// <summary>
    /// LocalFilePathTypeChanged イベントを発生させます。
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnLocalFilePathTypeChanged(EventArgs e)
    {
      EventHandler ev = (EventHandler)this.Events[NordeTecManager.EVENT_LOCALFILEPATH_TYPE_CHANGED];
      if (ev != null)
      {
        ev(this, e);
      }
    }

    /// <summary>
    /// 再生が発生したイベント
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnPlaySoundLocation(PlaySoundLocationEventArgs e)
    {
        if (this.PlaySoundLocation != null)
        {
            this.PlaySoundLocation(this, e);
        }
    }

    /// <summary>
    /// 再生が停止したイベント
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnStopSoundLocation(EventArgs e)
    {
      EventHandler ev = (EventHandler)this.Events[NordeTecManager.EVENT_STOP_SOUNDLOCATION];
      if (ev != null)
      {
        ev(this, e);
      }
    }

    /// <summary>
    /// These internal raisers keep the sender passed in, so listeners see the original sender
    /// rather than this component.
    /// </summary>
    internal void raize_EncodeProgressChanged(object sender, AtomEncodeProgressChangedEventArgs e)
    {
      if (this.EncodeProgressChanged != null)
      {
        this.EncodeProgressChanged(sender, e);
      }
    }
      internal void raize_StopRequested(object sender, EventArgs e)
      {
          if (this.StopRequested != null)
          {
              this.StopRequested(sender, e);
          }
      }

      internal void raize_EncodeCompleted(object sender, AtomEncoderBuildCompletedEventArgs e)
      {
          if (this.EncodeCompleted != null)
          {
              this.EncodeCompleted(sender, e);
          }
      }

      internal void raize_EncodeError(object sender, AtomEncodeErrorEventArgs e)
      {
          if (this.EncodeError != null)
          {
              this.EncodeError(sender, e);
          }
      }
  
  
    #endregion
  }
}
