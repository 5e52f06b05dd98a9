/*
 * User preferences for the application: language, paths last saved or opened, command strings for
 * several events, CSV import options and toolbar visibility. LoadPreferences reads them from an
 * XML file through FensaRaObjectUtility. It falls back to a fresh instance with a default project
 * path when the file is missing or cannot be read.
 */
using System;

namespace VellaNia.DradaVan
{
	using System.IO;
	using System.Xml.Serialization;
	using VellaNia.DradaVan.Objects;

	public class NordeTecPreferences
	{
		/// <summary>
		/// The fixed file name for preferences; LoadPreferences itself takes whatever path the
		/// caller passes.
		/// </summary>
		public const string FileName = "FensaRa.prf";

		/// <summary>
		/// With no initialiser, this starts at the enum's zero value, as does localFilePathType
		/// below.
		/// </summary>
		private EnumLanguageType languageType;

		/// <summary>
		/// String settings start as empty strings, so a fresh instance never returns null for them
		/// unless null is assigned.
		/// </summary>
		private string lastSaveProjectFilePath = string.Empty;

		private string lastSaveCsvProjectFilePath = string.Empty;

		private string lastSaveCsvLogFilePath = string.Empty;

		private string lastOpenedSourceFileDirectory = string.Empty;

		private string targetConnectEvent = string.Empty;

		private string postBuildEvent = string.Empty;

		private string sendPreviewFileEvent = string.Empty;

		private string playEncodedFileEvent = string.Empty;

		private string stopEncodedFileEvent = string.Empty;

		private bool afs2Mode = true;

		private bool importCsvChangePorjectNameToFilePath = false;

		private bool importCsvChangeAwbFilePathToDirectoryPointOfCSVFile = false;

		private bool importCsvClearCache = true;

		private bool addExtensionToFileName = true;

		private bool showStanderdToolBar = true;

		private bool showEncodeOptionToolBar = false;

		private EnumFilePathType localFilePathType;

		/// <summary>
		/// アプリケーションで使用する言語を決定する
		/// </summary>
		public EnumLanguageType LanguageType
		{
			get { return languageType; }
			set { this.languageType = value; }
		}

		public string LastSaveProjectFilePath
		{
			get { return this.lastSaveProjectFilePath; }
			set { this.lastSaveProjectFilePath = value; }
		}

		public string LastSaveCsvProjectFilePath
		{
			get { return this.lastSaveCsvProjectFilePath; }
			set { this.lastSaveCsvProjectFilePath = value; }
		}

		public string LastSaveCsvLogFilePath
		{
			get { return this.lastSaveCsvLogFilePath; }
			set { this.lastSaveCsvLogFilePath = value; }
		}

		public string LastOpenedSourceFileDirectory
		{
			get { return this.lastOpenedSourceFileDirectory; }
			set { this.lastOpenedSourceFileDirectory = value; }
		}

		public string TargetConnectEvent
		{
			get { return this.targetConnectEvent; }
			set { this.targetConnectEvent = value; }
		}

		public string PostBuildEvent
		{
			get { return this.postBuildEvent; }
			set { this.postBuildEvent = value; }
		}

		public string SendPreviewFileEvent
		{
			get { return this.sendPreviewFileEvent; }
			set { this.sendPreviewFileEvent = value; }
		}

		public string PlayEncodedFileEvent
		{
			get { return this.playEncodedFileEvent; }
			set { this.playEncodedFileEvent = value; }
		}

		public string StopEncodedFileEvent
		{
			get { return this.stopEncodedFileEvent; }
			set { this.stopEncodedFileEvent = value; }
		}

		/// <summary>
		/// AfsArchive作成モードがSofdec2モードかどうか
		/// </summary>
		[XmlIgnore]
		public bool Afs2Mode
		{
			get { return this.afs2Mode; }
			set
			{
				this.afs2Mode = value;
				this.afs2Mode = true;
			}
		}

		/// <summary>
		/// The public name differs from its backing field; the XML element follows the property
		/// name.
		/// </summary>
		public bool ImportCsvChangePorjectNameToSoundFileListFileName
		{
			get { return importCsvChangePorjectNameToFilePath; }
			set { this.importCsvChangePorjectNameToFilePath = value; }
		}

		/// <summary>
		/// インポートの際,CSVファイルに記録されたAWBファイルパスを,CSVファイルへのパスに変更します
		/// </summary>
		public bool ImportCsvChangeAwbFilePathToDirectoryPointOfCSVFile
		{
			get { return importCsvChangeAwbFilePathToDirectoryPointOfCSVFile; }
			set { this.importCsvChangeAwbFilePathToDirectoryPointOfCSVFile = value; }
		}

		/// <summary>
		/// インポートの際,FensaRaが作成したファイルキャッシュファイルを削除するかどうかを決定する
		/// </summary>
		public bool ImportCsvClearCache
		{
			get { return importCsvClearCache; }
			set { this.importCsvClearCache = value; }
		}

		/// <summary>
		/// ゲームで使用する際, ファイル名に拡張子を含めるかどうか
		/// </summary>
		public bool AddExtensionToFileName
		{
			get { return addExtensionToFileName; }
			set { this.addExtensionToFileName = value; }
		}

		/// <summary>
		/// 標準のツールバーを表示するかどうか
		/// </summary>
		public bool ShowStanderdToolBar
		{
			get { return showStanderdToolBar; }
			set { this.showStanderdToolBar = value; }
		}

		/// <summary>
		/// エンコードオプションのツールバーを表示するかどうか
		/// </summary>
		public bool ShowEncodeOptionToolBar
		{
			get { return showEncodeOptionToolBar; }
			set { this.showEncodeOptionToolBar = value; }
		}

		public EnumFilePathType LocalFilePathType
		{
			get { return localFilePathType; }
			set { localFilePathType = value; }
		}

		/// <summary>
		/// Never returns null. Any failure while reading the file is swallowed and replaced by
		/// defaults.
		/// </summary>
		public static NordeTecPreferences LoadPreferences(string fileName)
		{
			NordeTecPreferences prefs = null;
			if (File.Exists(fileName))
			{
				try
				{
					// A result that is not a NordeTecPreferences becomes null through the as cast
					// and is treated like a failed read.
					prefs = FensaRaObjectUtility.XmlDeserialize(fileName, typeof(NordeTecPreferences)) as NordeTecPreferences;
				}
				catch (Exception)
				{
				}
			}

			// Defaults come from the field initialisers, plus a project file path named
			// "NewProject" from GetDefaultProjectFilePath.
			if (prefs == null)
			{
				prefs = new NordeTecPreferences();
				prefs.LastSaveProjectFilePath = FensaRaObjectUtility.GetDefaultProjectFilePath("NewProject");

				try
				{
					// Creates the folder that holds the default project path. CreateDirectory
					// leaves an existing folder as it is, and any error here is ignored.
					if (!Directory.Exists(prefs.LastSaveProjectFilePath))
					{
						Directory.CreateDirectory(Path.GetDirectoryName(prefs.LastSaveProjectFilePath));
					}

				}
				catch (Exception)
				{
				}
			}

			return prefs;
		}
	}
}
