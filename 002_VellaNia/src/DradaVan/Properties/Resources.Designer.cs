namespace VellaNia.DradaVan.Properties {
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder というクラスを 
    // ResGen または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されるキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VellaNia.DradaVan.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AdditionalSourceFileFilter {
            get {
                return ResourceManager.GetString("AdditionalSourceFileFilter", resourceCulture);
            }
        }
        
        internal static string ApplicationName {
            get {
                return ResourceManager.GetString("ApplicationName", resourceCulture);
            }
        }
        
        internal static string AwbFileFilter {
            get {
                return ResourceManager.GetString("AwbFileFilter", resourceCulture);
            }
        }
        
        internal static string CannotMakeAcbIsIncludeEncodedFile {
            get {
                return ResourceManager.GetString("CannotMakeAcbIsIncludeEncodedFile", resourceCulture);
            }
        }
        
        internal static string ChangeCodec {
            get {
                return ResourceManager.GetString("ChangeCodec", resourceCulture);
            }
        }
        
        internal static string ClosingProjectFile {
            get {
                return ResourceManager.GetString("ClosingProjectFile", resourceCulture);
            }
        }
        
        internal static string ConsolEncoderTitle {
            get {
                return ResourceManager.GetString("ConsolEncoderTitle", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap control {
            get {
                object obj = ResourceManager.GetObject("control", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap control_org {
            get {
                object obj = ResourceManager.GetObject("control_org", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap control_stop_square {
            get {
                object obj = ResourceManager.GetObject("control_stop_square", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string CpkPacking {
            get {
                return ResourceManager.GetString("CpkPacking", resourceCulture);
            }
        }
        
        internal static string CsvFileImpotInvalidContents {
            get {
                return ResourceManager.GetString("CsvFileImpotInvalidContents", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap database__plus {
            get {
                object obj = ResourceManager.GetObject("database__plus", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap database_delete {
            get {
                object obj = ResourceManager.GetObject("database_delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string DeleteSelectedFilesDscription {
            get {
                return ResourceManager.GetString("DeleteSelectedFilesDscription", resourceCulture);
            }
        }
        
        internal static string DeleteSelectedFilesTitle {
            get {
                return ResourceManager.GetString("DeleteSelectedFilesTitle", resourceCulture);
            }
        }
        
        internal static string EditManualCom {
            get {
                return ResourceManager.GetString("EditManualCom", resourceCulture);
            }
        }
        
        internal static string EncErrorCanntEncodeFileContains {
            get {
                return ResourceManager.GetString("EncErrorCanntEncodeFileContains", resourceCulture);
            }
        }
        
        internal static string EncErrorNotFoundSourceFile {
            get {
                return ResourceManager.GetString("EncErrorNotFoundSourceFile", resourceCulture);
            }
        }
        
        internal static string EncodeCompleted {
            get {
                return ResourceManager.GetString("EncodeCompleted", resourceCulture);
            }
        }
        
        internal static string EncodeErrorHasZenkakuNameDetails {
            get {
                return ResourceManager.GetString("EncodeErrorHasZenkakuNameDetails", resourceCulture);
            }
        }
        
        internal static string EncodeStateCpkPacking {
            get {
                return ResourceManager.GetString("EncodeStateCpkPacking", resourceCulture);
            }
        }
        
        internal static string EncodeStateFileEncoding {
            get {
                return ResourceManager.GetString("EncodeStateFileEncoding", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap encoding {
            get {
                object obj = ResourceManager.GetObject("encoding", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string FileOpenError {
            get {
                return ResourceManager.GetString("FileOpenError", resourceCulture);
            }
        }
        
        internal static string FileWriteError {
            get {
                return ResourceManager.GetString("FileWriteError", resourceCulture);
            }
        }
        
        internal static string HELP {
            get {
                return ResourceManager.GetString("HELP", resourceCulture);
            }
        }
        
        internal static string HelpFilePath {
            get {
                return ResourceManager.GetString("HelpFilePath", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap icon_no_pack {
            get {
                object obj = ResourceManager.GetObject("icon_no_pack", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_open_project {
            get {
                object obj = ResourceManager.GetObject("icon_open_project", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_pack {
            get {
                object obj = ResourceManager.GetObject("icon_pack", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_project {
            get {
                object obj = ResourceManager.GetObject("icon_project", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_save_project {
            get {
                object obj = ResourceManager.GetObject("icon_save_project", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap lineup {
            get {
                object obj = ResourceManager.GetObject("lineup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap loop {
            get {
                object obj = ResourceManager.GetObject("loop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string MaximumPlayingTime {
            get {
                return ResourceManager.GetString("MaximumPlayingTime", resourceCulture);
            }
        }
        
        internal static string NoAppointmentDestination {
            get {
                return ResourceManager.GetString("NoAppointmentDestination", resourceCulture);
            }
        }
        
        internal static string NotFoundOutputDirectory {
            get {
                return ResourceManager.GetString("NotFoundOutputDirectory", resourceCulture);
            }
        }
        
        internal static string NotFoundSourceFilePath {
            get {
                return ResourceManager.GetString("NotFoundSourceFilePath", resourceCulture);
            }
        }
        
        internal static string NotSupportAt9EncodingOf12And24kHz {
            get {
                return ResourceManager.GetString("NotSupportAt9EncodingOf12And24kHz", resourceCulture);
            }
        }
        
        internal static string NotSupportFileFormatError {
            get {
                return ResourceManager.GetString("NotSupportFileFormatError", resourceCulture);
            }
        }
        
        internal static string NotSupportWiiAndPspCodec {
            get {
                return ResourceManager.GetString("NotSupportWiiAndPspCodec", resourceCulture);
            }
        }
        
        internal static string NotUsedPathNameContaine {
            get {
                return ResourceManager.GetString("NotUsedPathNameContaine", resourceCulture);
            }
        }
        
        internal static string NumberOfRegisteredFiles {
            get {
                return ResourceManager.GetString("NumberOfRegisteredFiles", resourceCulture);
            }
        }
        
        internal static string ProjectManagerName {
            get {
                return ResourceManager.GetString("ProjectManagerName", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ShowList {
            get {
                object obj = ResourceManager.GetObject("ShowList", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string SoundBankFolderName {
            get {
                return ResourceManager.GetString("SoundBankFolderName", resourceCulture);
            }
        }
        
        internal static string SoundBankName {
            get {
                return ResourceManager.GetString("SoundBankName", resourceCulture);
            }
        }
        
        internal static string SoundSetting {
            get {
                return ResourceManager.GetString("SoundSetting", resourceCulture);
            }
        }
        
        internal static string SoundSettingFolderName {
            get {
                return ResourceManager.GetString("SoundSettingFolderName", resourceCulture);
            }
        }
        
        internal static string SoundSettingName {
            get {
                return ResourceManager.GetString("SoundSettingName", resourceCulture);
            }
        }
        
        internal static string StopEncode {
            get {
                return ResourceManager.GetString("StopEncode", resourceCulture);
            }
        }
        
        internal static string TitleEincoding {
            get {
                return ResourceManager.GetString("TitleEincoding", resourceCulture);
            }
        }
        
        internal static string WorningPreviewChooseItem {
            get {
                return ResourceManager.GetString("WorningPreviewChooseItem", resourceCulture);
            }
        }
    }
}
