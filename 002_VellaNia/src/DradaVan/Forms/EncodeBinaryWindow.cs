/*
 * Shows a dialog that collects encode settings for a project, runs the encoder and then shows its
 * progress and result. Setting EncoderComponent copies the project's saved settings into the
 * form's properties. Data binding then keeps those properties in step with the controls in both
 * directions. The encode button checks the output path, the key code and the content names, then
 * copies the settings back onto the encoder and the project and starts the encode. Encoder events
 * can arrive off the UI thread, so each handler re-invokes itself on the UI thread before it
 * updates the progress control and the buttons.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.BrireRen.Utilities;

using VellaNia.DradaVan;
using VellaNia.DradaVan.Encode;
using VellaNia.DradaVan.Core;
using VellaNia.DradaVan.Objects;
using VellaNia.DradaVan.Controls;

using Resources = VellaNia.DradaVan.Properties.Resources;
using System.ComponentModel;

namespace VellaNia.DradaVan.Forms
{
	/// <summary>
	/// Encode時に表示するウィンドウです
	/// </summary>
	public class EncodeBinaryWindow : Form, INotifyPropertyChanged
	{
		/// <summary>
		/// Fixed English texts shown after "Error :" when the encoder reports that one of its
		/// external encoders is missing; they are not localized like the other messages.
		/// </summary>
		private const string StringNotFoundAdxEncoder = "Not Found ADX Encoder(adxencd.exe)";
		private const string StringNotFoundHCAEncoder = "Not Found HCA Encoder(hcaenc.dll)";

		/// <summary>
		/// Created and subscribed in the constructor and disposed and set to null in Dispose; every
		/// encode reuses this one instance.
		/// </summary>
		private AtmEnc encoder;

		/// <summary>
		/// Must be assigned through EncoderComponent before the window is used, because encoding,
		/// validation and the setter itself dereference it without a null check.
		/// </summary>
		private NordeTecManager encoderComponent;

		/// <summary>
		/// Backing fields start at the same values as the DefaultValue attributes on their
		/// properties, so a form that never gets a project still shows matching defaults.
		/// </summary>
		private string awbFilePath = string.Empty;
		private EnumQualityResampling quality = EnumQualityResampling.MinimumQuality;
		private EnumAwbFileMode fileMode = EnumAwbFileMode.IdOnly;
		private bool makeAcbFile = false;		
		private bool isMakeHeaderFile = true;
		private bool makeLogFile = true;
		private bool isExtensionAddedToContentIdDefine = true;
		private bool useIDtoContentsName = false;
		private string keyCode = string.Empty;
		private DownMixMode downMixMode = DownMixMode.None;
		private CharacterCodeTypes characterCodeType = CharacterCodeTypes.Utf8;
		private EnumFilePathType encodeLogPathType = EnumFilePathType.Absolute;
		private TargetType targetType = TargetType.ADX2;

		private string postProcessOptionOutputPath = string.Empty;
		private string postProcessExecutePath = string.Empty;
		private bool usePostProsessSetting = false;
		private bool postProcessShowToolWindow = false;
		private string postProcessOption = "\"%AWBPATH%\" \"%OUTPUT%\"";

		/// <summary>
		/// Passed to encodeProgress1.InitProgress as the total file count; set only in the
		/// EncoderComponent setter.
		/// </summary>
		private int totalEncFileLength;
		/// <summary>
		/// Incremented once per ComplitedFileEncode progress event and never reset, so it only
		/// counts correctly for a single encode run.
		/// </summary>
		private int completedFileLength;

		#region コントロール
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel_submit;
		private System.Windows.Forms.Button button_ok;
		private System.Windows.Forms.Button button_explorer;
		private System.Windows.Forms.Button button_encode;
		private System.Windows.Forms.TextBox textBox_headerFilePath;
		private System.Windows.Forms.CheckBox checkBox_createHeaderFile;
		private System.Windows.Forms.Panel panel_encodeSetting;
		private System.Windows.Forms.ComboBox comboBox_resamplingQuality;
		private System.Windows.Forms.Label label_resamplingQuality;
		private System.Windows.Forms.Panel panel_body;
		private System.Windows.Forms.CheckBox checkBox_contentsNameChangedtoID;
		private System.Windows.Forms.TextBox textBox_acbFile;
		private System.Windows.Forms.CheckBox checkBox_outputAcbFile;
		private System.Windows.Forms.ComboBox comboBox_target;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox_logFile;
		private System.Windows.Forms.CheckBox checkBox_logFile;
		private System.Windows.Forms.CheckBox checkBox_useIDtoContentsName;
		private Controls.KeyCodeTextBox textBox_keyCode;
		private System.Windows.Forms.Label label_keyCode;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.ComboBox comboBox_downmixMode;
		private System.Windows.Forms.Label label_downmixMode;
		private System.Windows.Forms.RadioButton radioButton_absolutePath;
		private System.Windows.Forms.RadioButton radioButton_relativePath;
		private System.Windows.Forms.Panel panel_logFilePathType;
		private System.Windows.Forms.CheckBox checkBox_settingPostProcess;
		private System.Windows.Forms.Panel panel_encodeSettingInternal;
		private Controls.PostProsessSetting postProsessSetting1;
		private System.Windows.Forms.Label label_charactorCodeType;
		private System.Windows.Forms.ComboBox comboBox_charactorCodeType;
		private Controls.EncodeProgress encodeProgress1;
		private Controls.BuildOutputPathSettings buildOutputPathSettings1;
		#endregion
						
		/// <summary>
		/// Builds the controls and fills the combo boxes first, because a binding on SelectedValue
		/// needs the DataSource in place. It then binds the controls to this form's properties and
		/// subscribes to the encoder's events.
		/// </summary>
		public EncodeBinaryWindow()
		{
			InitializeComponent();

			#region Setup combobox resampling data
			// Each combo box gets a list of text/value pairs; DisplayMember "Key" shows the text,
			// and ValueMember "Value" is the enum value pushed into the bound property.
			BindingSource resamplingDataSource = new BindingSource();
			resamplingDataSource.DataSource = typeof(KeyValuePair<string, EnumQualityResampling>);
			resamplingDataSource.Add(new KeyValuePair<string, EnumQualityResampling>("Hi Quality", EnumQualityResampling.MaximumQuality));
			resamplingDataSource.Add(new KeyValuePair<string, EnumQualityResampling>("Default（High speed）", EnumQualityResampling.MinimumQuality));
			comboBox_resamplingQuality.DisplayMember = "Key";
			comboBox_resamplingQuality.ValueMember = "Value";
			comboBox_resamplingQuality.DataSource = resamplingDataSource;			
			// With OnPropertyChanged mode a new selection is written to Quality at once. Because
			// the form raises PropertyChanged, a change made in code flows back to the selection
			// too.
			comboBox_resamplingQuality.DataBindings.Add("SelectedValue", this, "Quality", false, DataSourceUpdateMode.OnPropertyChanged);
			#endregion

			#region Setup combobox downmix data
			BindingSource downmixDataSource = new BindingSource();
			downmixDataSource.DataSource = typeof(KeyValuePair<string, DownMixMode>);
			// Every DownMixMode value gets an entry, with its text looked up through
			// LocalizeTextHelper, so adding an enum member adds a choice without editing this
			// code.
			Array enumDownmixValues = Enum.GetValues(typeof(DownMixMode));
			foreach (DownMixMode mode in enumDownmixValues)
			{
				downmixDataSource.Add(new KeyValuePair<string, DownMixMode>(LocalizeTextHelper.GetText(mode), mode));
			}
			comboBox_downmixMode.DisplayMember = "Key";
			comboBox_downmixMode.ValueMember = "Value";
			comboBox_downmixMode.DataSource = downmixDataSource;
			comboBox_downmixMode.DataBindings.Add("SelectedValue", this, "DownMixMode", false, DataSourceUpdateMode.OnPropertyChanged);
			#endregion

			#region Setup combobox CharactorCodeType data
			BindingSource charactorCodeTypeDataSource = new BindingSource();
			charactorCodeTypeDataSource.DataSource = typeof(KeyValuePair<string, CharacterCodeTypes>);
			Array enumCharactorCodeTypeValues = Enum.GetValues(typeof(CharacterCodeTypes));
			foreach (CharacterCodeTypes types in enumCharactorCodeTypeValues)
			{
				charactorCodeTypeDataSource.Add(new KeyValuePair<string, CharacterCodeTypes>(LocalizeTextHelper.GetText(types), types));
			}
			comboBox_charactorCodeType.DisplayMember = "Key";
			comboBox_charactorCodeType.ValueMember = "Value";
			comboBox_charactorCodeType.DataSource = charactorCodeTypeDataSource;
			comboBox_charactorCodeType.DataBindings.Add("SelectedValue", this, "CharacterCodeType", false, DataSourceUpdateMode.OnPropertyChanged);
			// The character code choice is only enabled while MakeAcbFile is true; the same
			// property drives the ACB check box.
			comboBox_charactorCodeType.DataBindings.Add("Enabled", this, "MakeAcbFile", false, DataSourceUpdateMode.OnPropertyChanged);
			#endregion

			#region データバインドをします
			#region チェックボックスのデータバインド
			//ファイル名設定
			buildOutputPathSettings1.DataBindings.Add("OutputFilePath", this, "AwbFilePath", true, DataSourceUpdateMode.OnPropertyChanged);

			//ヘッダ作成 
			checkBox_createHeaderFile.DataBindings.Add("Checked", this, "MakeHeaderFile", false, DataSourceUpdateMode.OnPropertyChanged);

			//ACBファイル出力
			checkBox_outputAcbFile.DataBindings.Add("Checked", this, "MakeAcbFile", false, DataSourceUpdateMode.OnPropertyChanged);
			//ログ出力
			checkBox_logFile.DataBindings.Add("Checked", this, "MakeLogFile", false, DataSourceUpdateMode.OnPropertyChanged);
			//IDは拡張子付きの定義名にする
			checkBox_contentsNameChangedtoID.DataBindings.Add("Checked", this, "IsExtensionAddedToContentIdDefine", true, DataSourceUpdateMode.OnPropertyChanged);
			//コンテンツ名をIDに変更します。
			checkBox_useIDtoContentsName.DataBindings.Add("Checked", this, "UseIDtoContentsName", true, DataSourceUpdateMode.OnPropertyChanged);
			#endregion
			
			#region テキストボックスのデータバインド
			//キーコード
			textBox_keyCode.DataBindings.Add("Text", this, "KeyCode", true, DataSourceUpdateMode.OnPropertyChanged);
			#endregion
			#endregion

			// Lets the settings panel fill panel_body; later the encode button hides it and docks
			// encodeProgress1 in the same space.
			panel_encodeSetting.Dock = DockStyle.Fill;

			#region エンコーダの初期化
			// Handlers are attached once here and not removed before Dispose disposes the encoder.
			encoder = new AtmEnc();
			encoder.BuildStateChanged += new EventHandler(encoder_BuildStateChanged);
			encoder.EncodeProgressChanged += new AtomEncodeProgressChangedEventHandler(encoder_EncodeProgressChanged);
			encoder.StopRequested += new EventHandler(encoder_StopRequested);
			encoder.EncodeCompleted += new AtomEncoderBuildCompletedEventHandler(encoder_EncodeCompleted);
			encoder.EncodeError += new AtomEncodeErrorEventHandler(encoder_EncodeError);
			#endregion			
			
			// The radio buttons carry their EnumFilePathType in Tag;
			// radioButtonEncodeLogPathType_CheckedChanged casts Tag back, so both buttons need a
			// Tag before the user can click.
			this.radioButton_absolutePath.Tag = EnumFilePathType.Absolute;
			this.radioButton_relativePath.Tag = EnumFilePathType.Relative;

			//エンコードログ出力パスタイプの設定
			this.panel_logFilePathType.DataBindings.Add("Enabled", this.checkBox_logFile, "Checked", true, DataSourceUpdateMode.OnPropertyChanged);

			#region CpkMaker実行設定
			// The post-process control shares AwbFilePath through OutputAwbPath, and the next
			// lines pass its other settings through form properties as well.
			postProsessSetting1.DataBindings.Add("OutputAwbPath", this, "AwbFilePath", true, DataSourceUpdateMode.OnPropertyChanged);
			postProsessSetting1.DataBindings.Add("OptionOutputPath", this, "PostProcessOptionOutputPath", true, DataSourceUpdateMode.OnPropertyChanged);
			postProsessSetting1.DataBindings.Add("ExecutePath", this, "PostProcessExecutePath", true, DataSourceUpdateMode.OnPropertyChanged);
			postProsessSetting1.DataBindings.Add("ShowToolWindow", this, "PostProcessShowToolWindow", true, DataSourceUpdateMode.OnPropertyChanged);
			postProsessSetting1.DataBindings.Add("Option", this, "PostProcessOption", true, DataSourceUpdateMode.OnPropertyChanged);
			// Whenever the post-process control reports a property change, the binding with that
			// property name writes the value back to this form. Every name the control reports
			// therefore needs a binding registered above.
			postProsessSetting1.PropertyChanged += delegate(object sender, PropertyChangedEventArgs e) { postProsessSetting1.DataBindings[e.PropertyName].WriteValue(); };
			// Reads the new AwbFilePath into the post-process control explicitly whenever it
			// changes here, so its OutputAwbPath follows the path chosen in the output settings.
			this.PropertyChanged += delegate(object sender, PropertyChangedEventArgs e) { if (e.PropertyName == "AwbFilePath") postProsessSetting1.DataBindings["OutputAwbPath"].ReadValue(); };
			checkBox_settingPostProcess.DataBindings.Add("Checked", this, "UsePostProsessSetting", true, DataSourceUpdateMode.OnPropertyChanged);
			#endregion

		}

		#region プロパティ
		/// <summary>
		/// エンコーダコンポーネント
		/// </summary>
		[DefaultValue(null)]
		public NordeTecManager EncoderComponent
		{
			get 
			{ 
				return this.encoderComponent; 
			}
			set 
			{
				// The setter is the form's initialization from a project: it copies saved settings
				// into the bound properties, narrows the target list and sizes the progress
				// control.
				this.encoderComponent = value;

				// Every value below is read from this project, so a component without a project
				// fails here.
				FensaRaProject project = this.encoderComponent.Project;

				// AwbFilePath is set first because the header and ACB names below are built from
				// it; for "sound.awb" they become "sound.h" and "sound.acb".
				this.AwbFilePath = project.AwbFilePath;
				this.textBox_headerFilePath.Text = System.IO.Path.GetFileNameWithoutExtension(AwbFilePath) + ".h";
				this.textBox_acbFile.Text = System.IO.Path.GetFileNameWithoutExtension(AwbFilePath) + ".acb";

				// Each assignment goes through a property setter, so bound controls are refreshed
				// by PropertyChanged and no control is written directly.
				this.Quality = project.Quality;
				this.AwbFileMode = project.AwbFileMode;
				this.MakeAcbFile = project.MakeAcbFile;
				this.MakeHeaderFile = project.MakeHeaderFile;
				this.MakeLogFile = project.MakeEncodeLog;
				this.IsExtensionAddedToContentIdDefine = project.IsExtensionAddedToContentIdDefine;
				// TargetType is assigned twice in a row; the project's value from the second
				// assignment is what remains.
				this.TargetType = this.encoderComponent.TargetType;
				this.TargetType = project.TargetType;
				this.UseIDtoContentsName = project.UseIDtoContentsName;

				this.KeyCode = project.GetKeyCodeText();
				this.DownMixMode = project.DownMixMode;
				this.CharacterCodeType = project.CharacterCodeType;
				this.EncodeLogPathType = project.EncodeLogPathType;

				postProsessSetting1.Project = project; 
				this.UsePostProsessSetting = project.UsePostProcess;
				this.PostProcessShowToolWindow = project.PostProcessShowToolWindow;
				this.PostProcessExecutePath = project.PostProcessExecutePath;
				this.PostProcessOptionOutputPath = project.PostProcessOptionOutputPath;
				this.PostProcessOption = project.PostProcessOption;

				FensaRaSoundSourceFolder soundSourceFolder = project.SoundSourceFolder;
				// The total file count for the progress display comes from the folder's Children
				// value, taken before any filtering by CanEncode.
				totalEncFileLength = soundSourceFolder.Children;

				// With an ADX7 sound setting the target choice is hidden together with its label,
				// and with DS it stays visible but cannot be changed.
				if (encoderComponent.SoundSettings.TargetType == TargetType.ADX7)
				{
					this.comboBox_target.Visible = false;
					this.label1.Visible = false;					
				}
				else if (encoderComponent.SoundSettings.TargetType == TargetType.DS)
				{
					comboBox_target.Enabled = false;
				}

				#region プロジェクトがエンコードするための設定を保持しているならcombobox項目を絞り込みます
				// Builds the target list from TargetType members that carry a CategoryAttribute,
				// whose Category text becomes the display text.
				BindingSource targetTypeDataSource = new BindingSource();
				targetTypeDataSource.DataSource = typeof(KeyValuePair<string, TargetType>);
				Type enumType = typeof(TargetType);
				Array enumValues = Enum.GetValues(enumType);
				foreach (TargetType tType in enumValues)
				{					
					switch (tType)
					{
						default:
							// PSP2 is dropped only when neither tool file exists; if either one is
							// present it stays in the list.
							if (tType == TargetType.PSP2)
							{
								// vagconvとat9toolのあるのかどうかチェックする
								// なければ除く
								if(!System.IO.File.Exists(AtomEncoder.VagConv2Path) &&
									!System.IO.File.Exists(AtomEncoder.At9toolPath))
								{
									break;
								}
							}

							// Members without a CategoryAttribute are skipped, so the attribute
							// also decides whether a target can be chosen.
							System.ComponentModel.CategoryAttribute attr = System.Attribute.GetCustomAttribute(enumType.GetField(tType.ToString()), typeof(System.ComponentModel.CategoryAttribute)) as System.ComponentModel.CategoryAttribute;
							if (attr != null)
							{
								targetTypeDataSource.Add(new KeyValuePair<string, TargetType>(attr.Category, tType));
							}
							break;
						// DS and ADX7 are offered only when they are already the current
						// TargetType, so the user cannot switch into them from another target.
						case TargetType.DS:
						case TargetType.ADX7:
						if (tType == this.TargetType)
						{
							System.ComponentModel.CategoryAttribute categoryAttr = System.Attribute.GetCustomAttribute(enumType.GetField(tType.ToString()), typeof(System.ComponentModel.CategoryAttribute)) as System.ComponentModel.CategoryAttribute;
							if (categoryAttr != null)
							{
								targetTypeDataSource.Add(new KeyValuePair<string, TargetType>(categoryAttr.Category, tType));
							}
							break;
						}
						break;
						// Wii and PSP are never added; continue moves straight to the next enum
						// value.
						case TargetType.Wii:
						case TargetType.PSP: continue;
					}
				}
				comboBox_target.DisplayMember = "Key";
				comboBox_target.ValueMember = "Value";
				comboBox_target.DataSource = targetTypeDataSource;
				comboBox_target.DataBindings.Add("SelectedValue", this, "TargetType", false, DataSourceUpdateMode.OnPropertyChanged);
				#endregion

				#region メモリ再生またはゼロレイテンシーストリームの波形があればACBファイル出力を必須にします
				// Set when at least one encodable source uses memory or zero-latency stream
				// playback, which makes ACB output compulsory.
				bool xbox360SoundResourceDaetedFilePathRenameAflag = false;
				foreach (FensaRaSoundSource source in soundSourceFolder.ChildOrcaObjects)
				{
					if (source.CanEncode)
					{
						FensaRaObject.EnumStreamType streamType = FensaRaObjectUtility.GetEncodingStreamType(source);

						// The loop stops at the first match; sources whose CanEncode is false are
						// ignored even if their stream type would match.
						if (streamType == FensaRaObject.EnumStreamType.Memory ||
							streamType == FensaRaObject.EnumStreamType.ZeroLatencyStream)
						{
							xbox360SoundResourceDaetedFilePathRenameAflag = true;
							break;
						}
					}
				}

				// Disabling the check box after forcing MakeAcbFile true keeps the user from
				// turning ACB output off. Through the binding it also enables the character code
				// combo box.
				if (xbox360SoundResourceDaetedFilePathRenameAflag)
				{
					this.checkBox_outputAcbFile.Enabled = false;
					this.MakeAcbFile = true;
				}
				#endregion

				// The progress control is sized from the count taken above; encoding later reports
				// completed files against this total.
				encodeProgress1.InitProgress(totalEncFileLength);
			}
		}
		
		/// <summary>
		/// AWBファイルのパス
		/// </summary>
		[DefaultValue("")]
		public string AwbFilePath
		{
			get
			{
				return this.awbFilePath;
			}
			set
			{
				// Equality guards in every setter stop PropertyChanged from firing when a binding
				// writes back the value it just read, which would otherwise loop. string.Equals
				// also treats two nulls as equal.
				if (!string.Equals(value, this.awbFilePath))
				{
					this.awbFilePath = value;
					OnPropertyChanged("AwbFilePath");
				}
			}
		}
		/// <summary>
		/// エンコード品質
		/// </summary>
		[DefaultValue(typeof(EnumQualityResampling), "MinimumQuality")]
		public EnumQualityResampling Quality
		{
			get
			{
				return this.quality;
			}
			set
			{
				// Enum properties compare by value and raise PropertyChanged with their own name,
				// which must match the name used in the DataBindings.Add calls.
				if (value != this.quality)
				{
					this.quality = value;
					OnPropertyChanged("Quality");
				}
			}
		}
		/// <summary>
		/// Awbファイル出力する際の番号制御
		/// </summary>
		[DefaultValue(typeof(EnumAwbFileMode), "IdOnly")]
		public EnumAwbFileMode AwbFileMode
		{
			get
			{
				return this.fileMode;
			}
			set
			{
				if (value != this.fileMode)
				{
					this.fileMode = value;
					OnPropertyChanged("AwbFileMode");
				}
			}
		}
		/// <summary>
		/// ACBファイル出力する
		/// </summary>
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
					OnPropertyChanged("MakeAcbFile");
				}
			}
		}		
		/// <summary>
		/// ヘッダファイル出力する
		/// </summary>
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
					OnPropertyChanged("MakeHeaderFile");
				}
			}
		}
		/// <summary>
		/// エンコードログを出力する
		/// </summary>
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
					OnPropertyChanged("MakeLogFile");
				}
			}
		}
		/// <summary>
		/// ヘッダファイルからコンテンツ名IDの拡張子を付けるかどうか
		/// </summary>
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
					OnPropertyChanged("IsExtensionAddedToContentIdDefine");
				}
			}
		}
		/// <summary>
		/// 波形データの名前をIDにして出力するかどうか
		/// </summary>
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
					OnPropertyChanged("UseIDtoContentsName");
				}
			}
		}
		/// <summary>
		/// キーコードテキスト フォーマット：string
		/// </summary>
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
					OnPropertyChanged("KeyCode");
				}
			}
		}
		/// <summary>
		/// ダウンミックス: DSのみ
		/// </summary>
		[DefaultValue(typeof(DownMixMode), "None")]
		public DownMixMode DownMixMode
		{
			get 
			{ 
				return this.downMixMode; 
			}
			set 
			{
				if (value != this.downMixMode)
				{
					this.downMixMode = value;
					OnPropertyChanged("DownMixMode");
				}
			}
		}
		/// <summary>
		/// コンテンツ名1byte文字処理
		/// </summary>
		[DefaultValue(typeof(DownMixMode), "Utf8")]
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
					OnPropertyChanged("CharacterCodeType");
				}
			}
		}
		/// <summary>
		/// エンコードログのパスタイプ
		/// </summary>
		[DefaultValue(typeof(EnumFilePathType), "Absolute")]
		public EnumFilePathType EncodeLogPathType
		{
			get {
				return this.encodeLogPathType; 
			}
			set { 
				// This setter raises no PropertyChanged. Instead it moves the radio buttons
				// directly through ChangeEncodeLogPathType.
				if(value != this.encodeLogPathType)
				{
					this.encodeLogPathType = value;
					// Checking a radio button raises CheckedChanged, which sets this property
					// again; the value is already equal, so the call ends there.
					ChangeEncodeLogPathType(value);
				}
			}
		}
		/// <summary>
		/// 出力ターゲット
		/// </summary>
		[DefaultValue(typeof(TargetType), "ADX2")]
		public TargetType TargetType
		{
			get {
				return targetType; 
			}
			set {
				if(value != this.targetType)
				{
					targetType = value;
					OnPropertyChanged("TargetType");
				}
			}
		}

		/// <summary>
		/// CpkMakerを使ってポスト処理の設定値
		/// </summary>
		[DefaultValue("")]
		[System.ComponentModel.Category("データ")]
		public string PostProcessOptionOutputPath
		{
			get
			{
				return this.postProcessOptionOutputPath;
			}
			set
			{
				if (!string.Equals(value, this.postProcessOptionOutputPath))
				{
					postProcessOptionOutputPath = value;
					OnPropertyChanged("PostProcessOptionOutputPath");
				}
			}
		}

		/// <summary>
		/// CpkMakerのパス
		/// </summary>
		[DefaultValue("")]
		[System.ComponentModel.Category("データ")]
		public string PostProcessExecutePath
		{
			get
			{
				return this.postProcessExecutePath;
			}
			set
			{
				if (!string.Equals(value, this.postProcessExecutePath))
				{
					postProcessExecutePath = value;
					OnPropertyChanged("PostProcessExecutePath");
				}
			}
		}

		/// <summary>
		/// ポスト処理を行うかどうか
		/// </summary>
		[DefaultValue(false)]
		public bool UsePostProsessSetting
		{
			get {
				return this.usePostProsessSetting; 
			}
			set {				
				if(value != this.usePostProsessSetting)
				{
					this.usePostProsessSetting = value;
					OnPropertyChanged("UsePostProsessSetting");
				}
			}
		}

		/// <summary>
		/// ツールウインドウを表示するかどうか
		/// </summary>
		[DefaultValue(false)]
		public bool PostProcessShowToolWindow
		{
			get
			{
				return this.postProcessShowToolWindow;
			}
			set
			{
				if (value != this.postProcessShowToolWindow)
				{
					this.postProcessShowToolWindow = value;
					OnPropertyChanged("PostProcessShowToolWindow");
				}
			}
		}
		

		/// <summary>
		/// ポスト処理のオプション
		/// </summary>
		[DefaultValue("\"%AWBPATH%\" \"%OUTPUT%\"")]
		[System.ComponentModel.Category("データ")]
		public string PostProcessOption
		{
			get
			{
				return this.postProcessOption;
			}
			set
			{
				if (!string.Equals(value, this.postProcessOption))
				{
					postProcessOption = value;
					OnPropertyChanged("PostProcessOption");
				}
			}
		}
		#endregion
		#region 非表示
		[EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises the event only when there are subscribers. Bindings, and the AwbFilePath
		/// forwarding in the constructor, listen here.
		/// </summary>
		protected void OnPropertyChanged(string propertyName)
		{
			if(PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
		/// <summary>
		/// ウインドウ表示時のサイズ
		/// </summary>
		/// <param name="e"></param>
		protected override void OnShown(EventArgs e)
		{
			// Height is title bar plus frame, output settings, button panel, the key code box
			// bottom plus 5, and 20 more. With 23, 4, 60, 40 and a bottom of 200 that is 352.
			int height = SystemInformation.CaptionHeight + SystemInformation.FrameBorderSize.Height;
			height += this.buildOutputPathSettings1.Height + this.panel_submit.Height;
			height += this.textBox_keyCode.Bottom + 5;
			height += 20;
			// Width is fixed at 708, whatever size the designer resources set.
			this.Size = new System.Drawing.Size(708, height);
			base.OnShown(e);
		}

		#region エンコード
		/// <summary>
		/// 出力ファイルパスが変わった時に実行
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void textBox_outputFilePath_TextChanged(object sender, EventArgs e)
		{
			// Wired only to the output settings control's OutputFilePathChanged event; other
			// senders are ignored.
			if (sender is Controls.BuildOutputPathSettings)
			{
				Controls.BuildOutputPathSettings control = (Controls.BuildOutputPathSettings)sender;
				try
				{
					// The names shown are derived from the file name without its extension. For
					// "sound.awb" they are "sound_awb.h", "sound.acb" and "sound_list.csv".
					string fileName = string.IsNullOrEmpty(control.OutputFilePath) ? string.Empty : System.IO.Path.GetFileNameWithoutExtension(control.OutputFilePath);
					// With an empty path the name part is empty, so the boxes show ".awb", ".acb"
					// and "_list.csv".
					string outputHeaderFile = string.IsNullOrEmpty(fileName) ? ".awb" : fileName + "_awb.h";
					string outputAcbFile = string.IsNullOrEmpty(fileName) ? ".acb" : fileName + ".acb";
					string outputLogFile = string.IsNullOrEmpty(fileName) ? "_list.csv" : fileName + "_list.csv";

					this.textBox_headerFilePath.Text = outputHeaderFile;
					this.textBox_acbFile.Text = outputAcbFile;
					this.textBox_logFile.Text = outputLogFile;
				}
				catch (Exception exception)
				{
					MessageBox.Show(this, exception.ToString(), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		/// <summary>
		/// ファイル書き込みの際の危険チェック。ファイル名をチェックする
		/// </summary>
		/// <param name="filePath"></param>
		/// <returns></returns>
		private bool CheckOutputFilePath(string filePath)
		{
			// Checks run in order: an empty path, invalid characters in the file name or the
			// directory, then a missing directory. Each failure shows its own warning and returns
			// false.
			if (string.IsNullOrEmpty(filePath))
			{
				MessageBox.Show(this, Resources.NoAppointmentDestination, Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			// Invalid characters are checked separately for the file name and for the directory
			// part, using the sets the System.IO.Path methods return.
			if (System.IO.Path.GetFileName(filePath).IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0 ||
				System.IO.Path.GetDirectoryName(filePath).IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0)
			{
				MessageBox.Show(this, Resources.NotUsedPathNameContaine, Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			else if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(filePath)))
			{
				MessageBox.Show(this, Resources.NotFoundOutputDirectory, Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			return true;
		}

		/// <summary>
		/// エンコード ボタンを押した時に実行
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_encode_Click(object sender, EventArgs e)
		{
			// Once StopRequested has set the button's DialogResult to OK, clicks no longer start
			// or stop anything.
			if (this.button_encode.DialogResult == DialogResult.None)
			{
				//出力ファイルパスチェック
				if (!CheckOutputFilePath(this.AwbFilePath))
				{
					return;
				}
				//キーコードチェック
				if (!KeyCodeVaidating())
				{
					return;
				}
				// Names with two-byte characters are rejected only while contents are kept by
				// name. With UseIDtoContentsName set, the check is skipped.
				if (!UseIDtoContentsName)
				{
					//ファイル名が2byte文字を含んでいないかチェックします
					VellaNia.DradaVan.Objects.FensaRaSoundSourceFolder folder = this.EncoderComponent.Project.SoundSourceFolder;
					// Any match lists every offending source name in a detail dialog, and the
					// encode does not start.
					VellaNia.DradaVan.Objects.FensaRaSoundSource[] twoByteSoundSources = this.EncoderComponent.FindTowByteCharContantsNameObject(folder);
					if (twoByteSoundSources.Length > 0)
					{
						DetailMessageDialog dialog = new DetailMessageDialog();
						dialog.MessageBoxIcon = MessageBoxIcon.Warning;

						System.Text.StringBuilder builder = new System.Text.StringBuilder();
						foreach (VellaNia.DradaVan.Objects.FensaRaSoundSource source in twoByteSoundSources)
						{
							builder.AppendLine(source.OrcaName);
						}

						dialog.Text = encoderComponent.ConponentName;
						dialog.Caption = Resources.EncodeErrorHasZenkakuNameDetails;
						dialog.Details = builder.ToString();
						dialog.ShowDialog();
						// The display counter is refreshed after the dialog closes, before
						// returning with nothing encoded.
						this.EncoderComponent.UpdateDisplayCounter();
						return;
					}
				}

				// The progress control's visibility doubles as the running state: the first click
				// starts the encode and the next one stops it.
				if (!encodeProgress1.Visible)
				{
					#region エンコード開始
					this.Text = Resources.TitleEincoding;

					encodeProgress1.Dock = DockStyle.Fill;
					encodeProgress1.Location = new System.Drawing.Point(0, 0);
					encodeProgress1.Visible = true;

					this.panel_encodeSetting.Visible = false;
					// The settings panel is swapped for the progress view and the window shrinks.
					// The output path, OK and explorer buttons stay disabled until a stop,
					// completion or error handler enables them.
					this.Height = this.buildOutputPathSettings1.Height + 313 + panel_submit.Height + 20;
					this.buildOutputPathSettings1.Enabled = false;
					button_ok.Enabled = false;
					button_explorer.Enabled = false;
					// The button caption becomes the localized stop text from DisplayText, so the
					// same button now stops the encode.
					button_encode.Text = LocalizeTextHelper.GetText(EncodeBinaryWindow.DisplayText.EncodeStop);
					DoEncodeBinary();
					#endregion
				}
				else
				{
					// Only asks the encoder to stop; the buttons are updated when the
					// StopRequested event comes back.
					StopEncodeBinary();
				}
			}
		}

		/// <summary>
		/// エクスプローラー ボタンを押した時に実行
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_explorer_Click(object sender, EventArgs e)
		{
			// Opens Explorer with the output file selected when it exists, otherwise on its
			// directory; nothing happens if neither exists.
			string awbFilePath = this.AwbFilePath;
			if (!string.IsNullOrEmpty(awbFilePath))
			{
				if (System.IO.File.Exists(awbFilePath))
				{
					//参照ダイアログで指定ファイルに移動
					Process.Start("EXPLORER.EXE", string.Format("/select,{0}", awbFilePath));
				}
				else
				{
					string directory = System.IO.Path.GetDirectoryName(awbFilePath);
					if (System.IO.Directory.Exists(directory))
					{
						//首位ダイアログで指定ディレクトリに移動
						Process.Start("EXPLORER.EXE", directory);
					}
				}
			}
		}
		#region 処理
		private void DoEncodeBinary()
		{
			// The settings go onto the encoder, the component and the project before StartEncode,
			// so the run uses the values shown at the time of the click.
			this.encoder.EncoderComponentManager = this.encoderComponent;
			this.encoderComponent.DownMixMode = this.DownMixMode;
			this.encoder.AwbFilePath = this.AwbFilePath;
			this.encoder.MemoryAwbFilePath = FensaRaObjectUtility.GetMemoryAwbFilePath(this.AwbFilePath);
			this.encoder.Quality = this.Quality;
			this.encoder.AwbFileMode = this.AwbFileMode;
			this.encoder.MakeHeaderFile = this.MakeHeaderFile;
			this.encoder.MakeAcbFile = this.MakeAcbFile;
			this.encoder.IsExtensionAddedToContentIdDefine = this.IsExtensionAddedToContentIdDefine;			
			this.encoderComponent.TargetType = this.TargetType;

			// Writing the values into the project also keeps them for the next time this window is
			// filled from that project.
			FensaRaProject project = encoderComponent.Project;
			project.MakeAcbFile = this.MakeAcbFile;
			project.MakeEncodeLog = this.MakeLogFile;
			project.CharacterCodeType = this.CharacterCodeType;
			project.EncodeLogPathType = this.EncodeLogPathType;
			project.UseIDtoContentsName = this.UseIDtoContentsName;
			//CpkMaker
			project.UsePostProcess = this.UsePostProsessSetting;
			project.PostProcessShowToolWindow = this.PostProcessShowToolWindow;
			project.PostProcessExecutePath = this.PostProcessExecutePath;
			project.PostProcessOptionOutputPath = this.PostProcessOptionOutputPath;
			project.PostProcessOption = this.PostProcessOption;
			// An empty key gives null. ulong.Parse relies on KeyCodeVaidating having already
			// accepted the text, so a value such as "abc" never gets here.
			ulong? keyCode = string.IsNullOrEmpty(this.KeyCode) ? null : (ulong?)ulong.Parse(this.KeyCode);
			// The key code is passed with a null first argument.
			encoderComponent.UpdateKeyCode(null, keyCode);
			//エンコードスタート
			this.encoder.StartEncode();
		}		
		private void StopEncodeBinary()
		{
			this.encoder.StopEncode();
		}
		/// <summary>
		/// Log出力からファイルへのパスの作成方式
		/// </summary>
		/// <param name="pathType"></param>
		public void ChangeEncodeLogPathType(EnumFilePathType pathType)
		{
			// Only the matching radio button is checked; values other than Absolute and Relative
			// change nothing.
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
			}
		}

		/// <summary>
		/// キーコードのバリデーション
		/// </summary>
		/// <returns></returns>
		private bool KeyCodeVaidating()
		{
			// An empty key passes. Text that ulong.TryParse rejects, such as "-1" or
			// "18446744073709551616" (one past the ulong maximum), sets the range error on the key
			// box and fails.
			ulong keyCode = 0;			
			if (!string.IsNullOrEmpty(textBox_keyCode.Text))
			{
				// A text of "0" parses and passes here.
				if (!ulong.TryParse(textBox_keyCode.Text, out keyCode))
				{
					this.errorProvider1.SetError(this.textBox_keyCode, LocalizeTextHelper.GetText(KeyCodeText.KeyRangeError));
					return false;
				}
				// Writes the parsed number back, so "007" becomes "7", and the KeyCode binding
				// picks up the normalized text before DoEncodeBinary parses it.
				textBox_keyCode.Text = keyCode.ToString();
			}
			// A successful check clears any error left from an earlier failed attempt.
			this.errorProvider1.Clear();
			return true;
		}

		private void radioButtonEncodeLogPathType_CheckedChanged(object sender, EventArgs e)
		{
			// Both radio buttons share this handler; it also fires for the one being unchecked, so
			// only the checked button updates EncodeLogPathType.
			RadioButton radioButton = (RadioButton)sender;
			if (radioButton.Checked)
			{
				// Relies on the Tag set in the constructor; a button without an EnumFilePathType
				// tag would fail the cast.
				this.EncodeLogPathType = (EnumFilePathType)radioButton.Tag;
			}
		}

		private void checkBox_settingPostProcess_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox checkBox = (CheckBox)sender;

			this.postProsessSetting1.Visible = checkBox.Checked;
			// The window grows or shrinks by the post-process panel's height. For a 120-pixel
			// panel, checking adds 120 and unchecking removes 120, so the two stay balanced.
			int height = this.postProsessSetting1.Height;
			if (checkBox.Checked)
			{				
				this.Height += height;					
			}
			else
			{
				this.Height -= height;
			}
		}
		#endregion
		#endregion
		#region ビルド開始ハンドラ
		/// <summary>
		/// いきなりビルドの状態が変わったら開かれます
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void encoder_BuildStateChanged(object sender, EventArgs e)
		{
			// Encoder events may be raised off the UI thread, so each handler passes the work to a
			// method that marshals itself.
			this.BuildStateChanged();
		}
		/// <summary>
		/// ビルドの状態が変わった時にスレッドセーフで更新するように設定
		/// </summary>
		private delegate void BuildStateChangedDelegate();
		/// <summary>
		/// ビルド状態更新のスレッドセーフ関数
		/// </summary>
		private void BuildStateChanged()
		{
			// Invoke runs this same method on the UI thread and waits for it; the return keeps the
			// worker thread from touching the controls.
			if (this.InvokeRequired)
			{
				this.Invoke(new BuildStateChangedDelegate(this.BuildStateChanged));
				return;
			}
			// The build status drives both the state shown by the progress control and its
			// localized message text.
			encodeProgress1.CurBuildState = encoder.BuildStatus;
			string mes = LocalizeTextHelper.GetText(encoder.BuildStatus);
			encodeProgress1.SetProgressMessage(mes);
		}
		#endregion
		#region エンコードの進行状況ハンドラ
		/// <summary>
		/// エンコードの進行状況が変わったら開かれます
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void encoder_EncodeProgressChanged(object sender, AtomEncodeProgressChangedEventArgs e)
		{
			ChangeEncodeProgressBar(e);
		}
		/// <summary>
		/// エンコードの進行状況が変わったらスレッドセーフに実行する用の関数ポインタ
		/// </summary>
		/// <param name="e"></param>
		private delegate void SetProgressBerValueDelegate(AtomEncodeProgressChangedEventArgs e);
		/// <summary>
		/// エンコードの進行状況が変わった時にスレッドセーフで更新するように設定
		/// </summary>
		/// <param name="e"></param>
		private void ChangeEncodeProgressBar(AtomEncodeProgressChangedEventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new SetProgressBerValueDelegate(this.ChangeEncodeProgressBar), e);
				return;
			}

			// Behaviour follows the encoder's current State rather than anything in the event
			// arguments; states not listed only refresh the progress below.
			switch (encoder.State)
			{
				case EncodeState.ComplitedFileEncode:
					// Only a ZalroLiaEncodeSource tag records a date. Its own Tag must be a
					// FensaRaSoundSource, or the cast throws.
					if (e.Tag is ZalroLiaEncodeSource)
					{
						ZalroLiaEncodeSource criEncodeSource = (ZalroLiaEncodeSource)e.Tag;

						VellaNia.DradaVan.Objects.FensaRaSoundSource soundSource = (VellaNia.DradaVan.Objects.FensaRaSoundSource)criEncodeSource.Tag;
						soundSource.LastEncodeDateTime = criEncodeSource.EncodeDateTime;
					}
					// Counted even when the tag is not a ZalroLiaEncodeSource, so every finished
					// file adds one to the completed count.
					this.completedFileLength++;
					break;
				// Both packing states change only the window title; the progress control is still
				// updated below.
				case EncodeState.CpkPacking:
				case EncodeState.ComplitedPackedCpk:
					this.Text = Resources.CpkPacking;
					break;
				case EncodeState.FileRead:
				case EncodeState.Resampling:
				case EncodeState.Encoding:
					break;
			}

			// The progress control gets the file percentage, the total percentage, the completed
			// count and both file paths on every event.
			encodeProgress1.CurBuildState = encoder.BuildStatus;
			encodeProgress1.ProgressChanging(encoder.State
				, e.ProgressPercentage
				, e.TotalProgressPersentage
				, completedFileLength
				, e.SourceFilePath
				, e.DestFilePath);
		}		
		#endregion
		#region ビルドの停止ハンドラ
		/// <summary>
		/// エンコードが止まった
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void encoder_StopRequested(object sender, EventArgs e)
		{
			this.StopRequested();
		}
		/// <summary>
		/// エンコードが止まった場合にスレッドセーフで更新するように設定
		/// </summary>
		private delegate void StopRequestedDelegate();
		/// <summary>
		/// エンコードが止まった
		/// </summary>
		private void StopRequested()
		{
			// After a stop the window can only be closed: encode is disabled, and its DialogResult
			// is set to OK.
			if (this.InvokeRequired)
			{
				this.Invoke(new StopRequestedDelegate(this.StopRequested));
				return;
			}
			encodeProgress1.CurBuildState = encoder.BuildStatus;
			encodeProgress1.SetProgressMessage(Resources.StopEncode);
			this.button_ok.Enabled = true;
			this.button_explorer.Enabled = true;
			// Disabling the button keeps it from being clicked again once a stop has been
			// reported.
			this.button_encode.Enabled = false;
			// With DialogResult OK the click handler's guard no longer matches, so the handler
			// does nothing.
			this.button_encode.DialogResult = DialogResult.OK;
		}
		#endregion

		#region ビルド完了ハンドラ
		/// <summary>
		/// エンコードが完了した
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void encoder_EncodeCompleted(object sender, AtomEncoderBuildCompletedEventArgs e)
		{
			this.EncodeComplited(e);
		}

		/// <summary>
		/// エンコードが完了する場合にスレッドセーフで更新するように設定
		/// </summary>
		/// <param name="e"></param>
		private delegate void DoCompletedDelegate(AtomEncoderBuildCompletedEventArgs e);
		/// <summary>
		/// エンコードが完了した
		/// </summary>
		/// <param name="e"></param>
		private void EncodeComplited(AtomEncoderBuildCompletedEventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new DoCompletedDelegate(this.EncodeComplited), e);
				return;
			}
			// On completion OK and explorer are enabled and encode is disabled, so a finished run
			// cannot be restarted from this window.
			button_ok.Enabled = true;
			this.Text = Resources.EncodeCompleted;
			encodeProgress1.CurBuildState = encoder.BuildStatus;
			encodeProgress1.SetProgressMessage(Resources.EncodeCompleted);
			encodeProgress1.Completed();
			// Any build result text from the encoder is appended to the log view; an empty result
			// adds nothing.
			if (!string.IsNullOrEmpty(e.BuildResultInfo))
			{
				encodeProgress1.AppendLogMessage(e.BuildResultInfo);
			}
			// Encode is disabled here as well, so after completion only OK and explorer stay
			// enabled.
			button_encode.Enabled = false;
			button_explorer.Enabled = true;
		}
		#endregion
		
		#region エンコード中断ハンドラ
		/// <summary>
		/// エンコード中にエラー発生通知ハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void encoder_EncodeError(object sender, AtomEncodeErrorEventArgs e)
		{
			this.EncodeError(e);
		}
		/// <summary>
		/// エンコード中にエラーが発生した場合にスレッドセーフで更新するように設定
		/// </summary>
		/// <param name="e"></param>
		private delegate void DoEncodeErrorDelegate(AtomEncodeErrorEventArgs e);
		/// <summary>
		/// エンコード中にエラーが発生した
		/// </summary>
		private void EncodeError(AtomEncodeErrorEventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new DoEncodeErrorDelegate(this.EncodeError), e);
				return;
			}

			// The message depends on the encoder's State at the time of the call. Known states
			// name the file from the event's source or destination path.
			string encodeMessage = string.Empty;
			#region エンコードメッセージを保持
			switch (encoder.State)
			{
				case EncodeState.FileOpenError:
					encodeMessage = string.Format(Resources.FileOpenError, System.IO.Path.GetFileName(e.SourceFilePath));
					break;
				case EncodeState.NotSupportFileFormatError:
					encodeMessage = string.Format(Resources.NotSupportFileFormatError, System.IO.Path.GetFileName(e.SourceFilePath));
					break;
				case EncodeState.FilWriteError:
					encodeMessage = string.Format(Resources.FileWriteError, System.IO.Path.GetFileName(e.DestFilePath));
					break;
				case EncodeState.NotFoundSourceFilePath:
					encodeMessage = string.Format(Resources.NotFoundSourceFilePath, System.IO.Path.GetFileName(e.SourceFilePath));
					break;
				// Missing external encoders use the fixed English constants declared at the top of
				// the class.
				case EncodeState.NotFoundAdxEncoder:
					encodeMessage = StringNotFoundAdxEncoder;
					break;
				case EncodeState.NotFoundHCAEncoder:
					encodeMessage = StringNotFoundHCAEncoder;
					break;
				// CannotMakeAcbIsIncludeEncodedFile shares the default branch, so it shows the
				// exception and message text too.
				case EncodeState.CannotMakeAcbIsIncludeEncodedFile:
				default:
					// Starts with the exception's full text when there is one, otherwise with an
					// empty string.
					encodeMessage = e.Exception != null ? e.Exception.ToString() : string.Empty;
					// With no exception and a Message of "x" the text becomes " x", shown as
					// "Error : x". With an exception, the message follows its text directly, with
					// no space.
					encodeMessage += string.IsNullOrEmpty(encodeMessage) ? " " + e.Message : e.Message;
					break;
			}
			#endregion

			// The same prefix is used for every state; the window title becomes "Error" and
			// encoding is disabled.
			string mes = "Error :" + encodeMessage;

			button_ok.Enabled = true;
			this.Text = "Error";
			button_encode.Enabled = false;
			encodeProgress1.CurBuildState = encoder.BuildStatus;
			encodeProgress1.SetProgressMessage(mes);
		}
		/// <summary>
		/// エンコード中にエラーが発生した
		/// </summary>
		private void EncodeError()
		{
			// This overload reads the file paths and the last message from the encoder instead of
			// from event arguments. It does not marshal to the UI thread, so it must be called
			// there.
			string encodeMessage = string.Empty;
			#region エンコードメッセージを保持
			switch (encoder.State)
			{
				case EncodeState.FileOpenError:
					encodeMessage = string.Format(Resources.FileOpenError,System.IO.Path.GetFileName(encoder.SourceFilePath));
					break;
				case EncodeState.NotSupportFileFormatError: 
					encodeMessage = string.Format(Resources.NotSupportFileFormatError, System.IO.Path.GetFileName(encoder.SourceFilePath)); 
					break;
				case EncodeState.FilWriteError: 
					encodeMessage = string.Format(Resources.FileWriteError, System.IO.Path.GetFileName(encoder.DestFilePath)); 
					break;
				case EncodeState.NotFoundSourceFilePath: 
					encodeMessage = string.Format(Resources.NotFoundSourceFilePath, System.IO.Path.GetFileName(encoder.SourceFilePath)); 
					break;
				case EncodeState.NotFoundAdxEncoder: 
					encodeMessage = StringNotFoundAdxEncoder;
					break;
				case EncodeState.NotFoundHCAEncoder:
					encodeMessage = StringNotFoundHCAEncoder;
					break;
				case EncodeState.CannotMakeAcbIsIncludeEncodedFile: 
				default: 
					// Here the fallback text is the encoder's LastEncodeMessage, not an exception.
					encodeMessage = encoder.LastEncodeMessage; 
					break;
			}
			#endregion

			string mes = "Error :" + encodeMessage;

			button_ok.Enabled = true;
			this.Text = "Error";
			button_encode.Enabled = false;
			// Unlike the event-driven overload, it does not refresh the progress control's build
			// state.
			encodeProgress1.SetProgressMessage(mes);
		}
		#endregion
		#region 後始末
		/// <summary>
		/// EncodeBinaryWindowWindow のクリーンアップに使用されているすべてのリソースを解放します。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true。それ以外の場合は false。</param>
		protected override void Dispose(bool disposing)
		{
			// The designer container is released only on an explicit dispose, while the encoder is
			// released on every call.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);

			// Setting the field to null after disposing means a second Dispose call skips the
			// encoder.
			if(encoder != null)
			{
				encoder.Dispose();
				encoder = null;
			}
		}
		#endregion

		#region 画面の初期化
		/// <summary>
		/// Creates all controls, applies their layout and texts from the form's resources, and
		/// wires the click, checked-changed and output-path-changed handlers. button_ok is also the
		/// CancelButton with DialogResult Cancel, so pressing Escape or clicking it closes the
		/// dialog with Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncodeBinaryWindow));
			this.panel_submit = new System.Windows.Forms.Panel();
			this.button_encode = new System.Windows.Forms.Button();
			this.button_ok = new System.Windows.Forms.Button();
			this.button_explorer = new System.Windows.Forms.Button();
			this.textBox_headerFilePath = new System.Windows.Forms.TextBox();
			this.checkBox_createHeaderFile = new System.Windows.Forms.CheckBox();
			this.panel_encodeSetting = new System.Windows.Forms.Panel();
			this.postProsessSetting1 = new Controls.PostProsessSetting();
			this.panel_encodeSettingInternal = new System.Windows.Forms.Panel();
			this.label_charactorCodeType = new System.Windows.Forms.Label();
			this.comboBox_charactorCodeType = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBox_settingPostProcess = new System.Windows.Forms.CheckBox();
			this.panel_logFilePathType = new System.Windows.Forms.Panel();
			this.radioButton_absolutePath = new System.Windows.Forms.RadioButton();
			this.radioButton_relativePath = new System.Windows.Forms.RadioButton();
			this.checkBox_logFile = new System.Windows.Forms.CheckBox();
			this.comboBox_downmixMode = new System.Windows.Forms.ComboBox();
			this.label_resamplingQuality = new System.Windows.Forms.Label();
			this.label_downmixMode = new System.Windows.Forms.Label();
			this.comboBox_resamplingQuality = new System.Windows.Forms.ComboBox();
			this.label_keyCode = new System.Windows.Forms.Label();
			this.comboBox_target = new System.Windows.Forms.ComboBox();
			this.textBox_keyCode = new Controls.KeyCodeTextBox();
			this.checkBox_useIDtoContentsName = new System.Windows.Forms.CheckBox();
			this.checkBox_outputAcbFile = new System.Windows.Forms.CheckBox();
			this.textBox_acbFile = new System.Windows.Forms.TextBox();
			this.textBox_logFile = new System.Windows.Forms.TextBox();
			this.checkBox_contentsNameChangedtoID = new System.Windows.Forms.CheckBox();
			this.panel_body = new System.Windows.Forms.Panel();
			this.encodeProgress1 = new Controls.EncodeProgress();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.buildOutputPathSettings1 = new Controls.BuildOutputPathSettings();
			this.panel_submit.SuspendLayout();
			this.panel_encodeSetting.SuspendLayout();
			this.panel_encodeSettingInternal.SuspendLayout();
			this.panel_logFilePathType.SuspendLayout();
			this.panel_body.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// panel_submit
			// 
			this.panel_submit.Controls.Add(this.button_encode);
			this.panel_submit.Controls.Add(this.button_ok);
			this.panel_submit.Controls.Add(this.button_explorer);
			resources.ApplyResources(this.panel_submit, "panel_submit");
			this.panel_submit.Name = "panel_submit";
			// 
			// button_encode
			// 
			resources.ApplyResources(this.button_encode, "button_encode");
			this.button_encode.Name = "button_encode";
			this.button_encode.UseVisualStyleBackColor = true;
			this.button_encode.Click += new System.EventHandler(this.button_encode_Click);
			// 
			// button_ok
			// 
			resources.ApplyResources(this.button_ok, "button_ok");
			this.button_ok.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_ok.Name = "button_ok";
			this.button_ok.UseVisualStyleBackColor = true;
			// 
			// button_explorer
			// 
			resources.ApplyResources(this.button_explorer, "button_explorer");
			this.button_explorer.Name = "button_explorer";
			this.button_explorer.UseVisualStyleBackColor = true;
			this.button_explorer.Click += new System.EventHandler(this.button_explorer_Click);
			// 
			// textBox_headerFilePath
			// 
			resources.ApplyResources(this.textBox_headerFilePath, "textBox_headerFilePath");
			this.textBox_headerFilePath.Name = "textBox_headerFilePath";
			this.textBox_headerFilePath.ReadOnly = true;
			// 
			// checkBox_createHeaderFile
			// 
			resources.ApplyResources(this.checkBox_createHeaderFile, "checkBox_createHeaderFile");
			this.checkBox_createHeaderFile.Checked = true;
			this.checkBox_createHeaderFile.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_createHeaderFile.Name = "checkBox_createHeaderFile";
			this.checkBox_createHeaderFile.UseVisualStyleBackColor = true;
			// 
			// panel_encodeSetting
			// 
			resources.ApplyResources(this.panel_encodeSetting, "panel_encodeSetting");
			this.panel_encodeSetting.Controls.Add(this.postProsessSetting1);
			this.panel_encodeSetting.Controls.Add(this.panel_encodeSettingInternal);
			this.panel_encodeSetting.Name = "panel_encodeSetting";
			// 
			// postProsessSetting1
			// 
			resources.ApplyResources(this.postProsessSetting1, "postProsessSetting1");
			this.postProsessSetting1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.postProsessSetting1.Name = "postProsessSetting1";
			// 
			// panel_encodeSettingInternal
			// 
			this.panel_encodeSettingInternal.Controls.Add(this.label_charactorCodeType);
			this.panel_encodeSettingInternal.Controls.Add(this.comboBox_charactorCodeType);
			this.panel_encodeSettingInternal.Controls.Add(this.label1);
			this.panel_encodeSettingInternal.Controls.Add(this.checkBox_settingPostProcess);
			this.panel_encodeSettingInternal.Controls.Add(this.checkBox_createHeaderFile);
			this.panel_encodeSettingInternal.Controls.Add(this.panel_logFilePathType);
			this.panel_encodeSettingInternal.Controls.Add(this.checkBox_logFile);
			this.panel_encodeSettingInternal.Controls.Add(this.comboBox_downmixMode);
			this.panel_encodeSettingInternal.Controls.Add(this.label_resamplingQuality);
			this.panel_encodeSettingInternal.Controls.Add(this.label_downmixMode);
			this.panel_encodeSettingInternal.Controls.Add(this.comboBox_resamplingQuality);
			this.panel_encodeSettingInternal.Controls.Add(this.label_keyCode);
			this.panel_encodeSettingInternal.Controls.Add(this.comboBox_target);
			this.panel_encodeSettingInternal.Controls.Add(this.textBox_keyCode);
			this.panel_encodeSettingInternal.Controls.Add(this.textBox_headerFilePath);
			this.panel_encodeSettingInternal.Controls.Add(this.checkBox_useIDtoContentsName);
			this.panel_encodeSettingInternal.Controls.Add(this.checkBox_outputAcbFile);
			this.panel_encodeSettingInternal.Controls.Add(this.textBox_acbFile);
			this.panel_encodeSettingInternal.Controls.Add(this.textBox_logFile);
			this.panel_encodeSettingInternal.Controls.Add(this.checkBox_contentsNameChangedtoID);
			resources.ApplyResources(this.panel_encodeSettingInternal, "panel_encodeSettingInternal");
			this.panel_encodeSettingInternal.Name = "panel_encodeSettingInternal";
			// 
			// label_charactorCodeType
			// 
			resources.ApplyResources(this.label_charactorCodeType, "label_charactorCodeType");
			this.label_charactorCodeType.Name = "label_charactorCodeType";
			// 
			// comboBox_charactorCodeType
			// 
			this.comboBox_charactorCodeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
			this.checkBox_settingPostProcess.CheckedChanged += new System.EventHandler(this.checkBox_settingPostProcess_CheckedChanged);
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
			this.radioButton_absolutePath.CheckedChanged += new System.EventHandler(this.radioButtonEncodeLogPathType_CheckedChanged);
			// 
			// radioButton_relativePath
			// 
			resources.ApplyResources(this.radioButton_relativePath, "radioButton_relativePath");
			this.radioButton_relativePath.Name = "radioButton_relativePath";
			this.radioButton_relativePath.UseVisualStyleBackColor = true;
			this.radioButton_relativePath.CheckedChanged += new System.EventHandler(this.radioButtonEncodeLogPathType_CheckedChanged);
			// 
			// checkBox_logFile
			// 
			resources.ApplyResources(this.checkBox_logFile, "checkBox_logFile");
			this.checkBox_logFile.Checked = true;
			this.checkBox_logFile.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_logFile.Name = "checkBox_logFile";
			this.checkBox_logFile.UseVisualStyleBackColor = true;
			// 
			// comboBox_downmixMode
			// 
			this.comboBox_downmixMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
			this.comboBox_resamplingQuality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
			this.comboBox_target.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_target.FormattingEnabled = true;
			resources.ApplyResources(this.comboBox_target, "comboBox_target");
			this.comboBox_target.Name = "comboBox_target";
			// 
			// textBox_keyCode
			// 
			resources.ApplyResources(this.textBox_keyCode, "textBox_keyCode");
			this.textBox_keyCode.Name = "textBox_keyCode";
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
			this.checkBox_contentsNameChangedtoID.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.checkBox_contentsNameChangedtoID, "checkBox_contentsNameChangedtoID");
			this.checkBox_contentsNameChangedtoID.Name = "checkBox_contentsNameChangedtoID";
			this.checkBox_contentsNameChangedtoID.UseVisualStyleBackColor = true;
			// 
			// panel_body
			// 
			this.panel_body.Controls.Add(this.encodeProgress1);
			this.panel_body.Controls.Add(this.panel_encodeSetting);
			resources.ApplyResources(this.panel_body, "panel_body");
			this.panel_body.Name = "panel_body";
			// 
			// encodeProgress1
			// 
			this.encodeProgress1.CurBuildState = BuildState.Ready;
			resources.ApplyResources(this.encodeProgress1, "encodeProgress1");
			this.encodeProgress1.Name = "encodeProgress1";
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// buildOutputPathSettings1
			// 
			resources.ApplyResources(this.buildOutputPathSettings1, "buildOutputPathSettings1");
			this.buildOutputPathSettings1.Name = "buildOutputPathSettings1";
			this.buildOutputPathSettings1.OutputFilePath = "";
			this.buildOutputPathSettings1.OutputFilePathChanged += new System.EventHandler(this.textBox_outputFilePath_TextChanged);
			// 
			// EncodeBinaryWindow
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.button_ok;
			this.ControlBox = false;
			this.Controls.Add(this.panel_body);
			this.Controls.Add(this.buildOutputPathSettings1);
			this.Controls.Add(this.panel_submit);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "EncodeBinaryWindow";
			this.ShowInTaskbar = false;
			this.panel_submit.ResumeLayout(false);
			this.panel_encodeSetting.ResumeLayout(false);
			this.panel_encodeSettingInternal.ResumeLayout(false);
			this.panel_encodeSettingInternal.PerformLayout();
			this.panel_logFilePathType.ResumeLayout(false);
			this.panel_logFilePathType.PerformLayout();
			this.panel_body.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region エンコード中断の画面

		/// <summary>
		/// Supplies the stop caption for the encode button; the attribute holds the default text
		/// and the ja-JP text that LocalizeTextHelper.GetText picks from.
		/// </summary>
		private enum DisplayText
		{
			[LocalizeText("Stop", "ja-JP", "中断")]
			EncodeStop
		}
		#endregion	
			
		#region キーコードをダウンロードするときのエラー

		/// <summary>
		/// Supplies the text that KeyCodeVaidating sets on the error provider when the key code
		/// cannot be parsed as an unsigned 64-bit number.
		/// </summary>
		private enum KeyCodeText
		{
			[LocalizeText("Key Code. Range (1 - 18446744073709551615(0xFFFFFFFFFFFFFFFF))",
				"ja-JP",
				"キーの有効範囲は1～18446744073709551615(0xFFFFFFFFFFFFFFFF)までです。0はキー無効")]
			KeyRangeError			
		}
		#endregion
	}
}
