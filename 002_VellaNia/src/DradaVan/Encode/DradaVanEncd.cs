/*
 * Runs a command-line audio encoder: it turns the arguments into option fields, builds an encoding
 * project around an AtmEnc instance, then runs the encode and reports it on the console. The
 * constructor loads the saved sound settings and picks a starting codec from their target.
 * Initialize creates the encoder and calls AnalyCommandArgs, which resolves the input path, the
 * output path and every option. PrepairEncode reads those fields to build a NordeTecManager
 * project, choose a sound bank and resampling index, and register the sources from a directory, a
 * CSV list or a single audio file. DoEncode then starts the encode and blocks until it ends.
 * Failures print a message and return false, encoder events drive a text progress bar, and a
 * source-registration failure sets lastError, which stops DoEncode.
 */
using HcaQuality = VellaNia.BrireRen.Audio.Media.IO.HCA.Quality;
using System;
using System.Diagnostics;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using System.Reflection;
using System.Globalization;
using System.IO;
using System.Linq;
using VellaNia.DradaVan.Core;
using VellaNia.DradaVan.Objects;
using VellaNia.DradaVan.Properties;
using VellaNia.BrireRen.Audio.Media.IO;
using VellaNia.BrireRen.Utilities;
using VellaNia.BrireRen.Core;
using VellaNia.BrireRen.Converters.ZalroLia;

using VellaNia.DradaVan.Encode;

namespace VellaNia.DradaVan.Encode
{
    /// <summary>
    /// Keeps all option state for one run in instance fields. Each step reads what the step before
    /// it wrote: encoder stays null until Initialize, PrepairEncode relies on the fields
    /// AnalyCommandArgs filled, and DoEncode needs the EncoderComponentManager and the event
    /// handlers that PrepairEncode attaches.
    /// </summary>
    public class DradaVanEncd
    {
        #region メッセージ
        /// <summary>
        /// コマンドライン オプション
        /// </summary>
        public enum CommandOptions
        {
            /// <summary>
            /// Each member's ToString() is the exact, case-sensitive option name that
            /// AnalyCommandArgs compares with cmd.Command, so renaming a member renames the
            /// command-line option.
            /// </summary>
            target,
            codec,
            rate,
            /// <summary>
            /// The argument loop accepts template and does nothing with it; PrepairEncode reads it
            /// again as a fallback sampling-rate argument when no rate option is given.
            /// </summary>
            template,
            poly,
            bufsize,
            quality,
            acb,
            id,
            dir,
            /// <summary>
            /// hcaquality and encquality share one branch and both set the HCA quality.
            /// </summary>
            hcaquality,
            encquality,
            cof,
            name,
            lpoff,
            keycode,
            volume,
            downmix,
            memory,
            lps,
            lpe,
            lpa,
            nodelterm,
            /// <summary>
            /// Each of the eight bus options maps one-to-one onto the SynthParameters member with
            /// the same name through SetBusSendLevel.
            /// </summary>
            bussendlevel0,
            bussendlevel1,
            bussendlevel2,
            bussendlevel3,
            bussendlevel4,
            bussendlevel5,
            bussendlevel6,
            bussendlevel7,
            charactercode,
            log
        }

        /// <summary>
        /// 入力の種類
        /// </summary>
        public enum InputFileTypes
        {
            /// <summary>
            /// フォルダ
            /// </summary>
            Directory,
            /// <summary>
            /// FensaRa で出力した CSV ファイル
            /// </summary>
            CSVFile,
            /// <summary>
            /// 標準 WAVE ファイル
            /// </summary>
            WaveFile
        }

        #region メッセージ

        /// <summary>
        /// {0} receives the codec and {1} receives either the comma-joined list of allowed rate
        /// names or the rejected numeric rate.
        /// </summary>
        private const string IllegalInputSamplingRate = "Incorrect resampling rate is input.\n-rate=[RATE]\n{0} ={1}";

        /// <summary>
        /// {0} receives the buffer size computed from the longest source's encoded size.
        /// </summary>
        private const string SoundBufferSizeIsSmall = "Sound buffer size is smaller than encode file size.\nPlease specify sound buffer size more than {0} to enable encoding.";

        private const string MakeBufferSizeMultipleOf512 = "Buffer size should be in multiples of 512.";

        private const string ChangeBuffetSizeAlignment = "Buffer size is changed to 512 byte alignment.";

        private const string StringEncodeError = "Encoder Error !!";

        private const string StringNotFoundSoundFiles = "Directory containing sound files is not specified.";

        private const string FileIsNotExists = "{0} does not exist.";

        private const string StringNotFoundEncodeFiles = "The file that can be encoded is not included in the directory.";

        private const string StringNotFoundOutputAwbFilePath = "Output target of AWB file is not specified.";

        private const string StringNotFoundOutputEncodeFilePath = "Output target of encode file is not specified.";

        private const string StringNotSupportedCommandLineArgment = "Invalid option is specified.";

        private const string StringCommandLineOptionName = "Option Name: ";

        private const string StringFailedReadingOfCsvFile = "Reading of CSV file failed.";

        private const string StringFailedRegisterdSourceFile = "Reading of source file failed.";

        private const string StringIllegalCharacterIsTargetType = "Invalid value is specified for the target.";

        private const string StringTragetName = "Target: ";

        private const string StringIllegalCharacterIsCodecType = "Invalid value is specified for the codec.";

        private const string StringCodecName = "Codec : ";

        private const string StringIllegalCharacterIsHcaQuality = "Invalid value is specified for the HCA Quality.";

        private const string StringHcaQualityName = "HCA Quality: ";

        private const string StringIllegalCharacterIsPolyohony = "Invalid value is specified for the number of playbacks.";

        private const string StringPolyphonyName = "Polyphony: ";

        private const string StringIllegalCharacterIsBufferSize = "Invalid value is specified for the buffer size.";

        private const string StringBufferSizeName = "Buffer Size: ";

        private const string StringBufferSizeCannotAppointValueOfUnder512 = "A value less than 512 cannot be specified for the buffer size.";

        private const string StringIllegalCharacterIsCPKFileMode = "Invalid value is specified for the the CPK file mode";

        private const string StringModeName = "Mode: ";

        private const string StringIllegalCharacterIsQuality = "Invalid value is specified for the quality";

        private const string StringQualityName = "Quality: ";

        /// <summary>
        /// This text is appended directly after the offending file name, so it starts with a
        /// separator.
        /// </summary>
        private const string StringOutputFileNameIncludedZenkakuCode = " , file name contains two-byte characters.";

        private const string StringCannotEncodingFileInDirectory = "A file that cannot be encoded is contained in the directory.";

        private const string StringNotSupportTarget = "Target [{0}] is not supported.";

        #endregion
        #endregion
        #region 定数

        /// <summary>
        /// ダウンミックスタイプ: ステレオ
        /// </summary>
        private const string DOWNMIX_STEREO = "STEREO";

        /// <summary>
        /// ダウンミックスタイプ: モノラル
        /// </summary>
        private const string DOWNMIX_MONO = "MONO";

        /// <summary>
        /// 文字コード UTF8
        /// </summary>
        private const string CHARACTER_CODE_UTF8 = "UTF8";

        /// <summary>
        /// 文字コード シフトJIS
        /// </summary>
        private const string CHARACTER_CODE_SHIFTJIS = "SHIFTJIS";

        /// <summary>
        /// 出力ログの種類: CSV
        /// </summary>
        private const string LOG_TYPE_CSV = "CSV";

        /// <summary>
        /// 出力ログの種類: プロジェクトファイル
        /// </summary>
        private const string LOG_TYPE_PROJECT = "PROJECT";

        /// <summary>
        /// リサンプリング可能な サンプリング レートの最低値
        /// </summary>
        private const int MIN_SAMPLINGRATE = 1000;
        #endregion
        #region int型変数

        #endregion
        #region int型プロパティ
        #endregion
        #region string型変数
        /// <summary>
        /// The raw arguments are kept because PrepairEncode parses them a second time to look up
        /// only the rate and template options.
        /// </summary>
        private string[] argments;
        /// <summary>
        /// Absolute path of the first positional argument; relative input is resolved against the
        /// working directory before it is stored here.
        /// </summary>
        private string inputPath = string.Empty;
        /// <summary>
        /// Absolute output path as the user gave it. SetAwbFilePath cannot change this string, so
        /// for single-file input it keeps its own extension and becomes the encoded file's path,
        /// while the encoder's AWB path may get ".awb" appended.
        /// </summary>
        private string outputFilePath = string.Empty;
        /// <summary>
        /// Set only by -dir, with backslashes turned into forward slashes; PrepairEncode passes it
        /// to the CSV import and it stays empty otherwise.
        /// </summary>
        private string currentDirectory = String.Empty;

        #endregion
        #region string型プロパティ
        #endregion
        #region bool型変数

        /// <summary>
        /// Set by the source-added error handler. PrepairEncode then skips its generic "no files"
        /// message, because one was already printed, and DoEncode refuses to start.
        /// </summary>
        private bool lastError;

        /// <summary>
        /// Records that -rate appeared at all, so PrepairEncode can tell "no rate option" apart
        /// from a numeric rate for ADX, AHX and HCA.
        /// </summary>
        private bool useSamplingRateOption;

        /// <summary>
        /// True when the source's own sampling rate should be kept. It comes from -rate=NoResample
        /// or, in PrepairEncode, from the codec rules when no usable rate was given.
        /// </summary>
        private bool noResampling;

        /// <summary>
        /// Copied onto every registered source's Nodelterm and echoed in the encoding summary.
        /// </summary>
        private bool nodelterm;

        /// <summary>
        /// Set by -lpa; in the single-file path it makes the loop cover the whole sample range and
        /// conflicts with an explicit lps/lpe range.
        /// </summary>
        private bool loopAll;

        /// <summary>
        /// ループオフフラグ
        /// <para>未指定の場合、またはCSVエンコードの場合はtrue</para>
        /// <para>-lpoff オプションが指定された場合は false</para>
        /// </summary>
        private bool loopOffFlag = true;
        #endregion
        #region bool型プロパティ
        #endregion
        #region decimal型変数
        #endregion
        #region デリゲート
        #endregion
        #region イベント
        #endregion
        #region 構造体
        #endregion
        #region enum変数

        /// <summary>
        /// ACBファイルの文字コード
        /// </summary>
        private CharacterCodeTypes characterCodeType;

        /// <summary>
        /// 出力ログファイルの種類
        /// </summary>
        private LogTypes logType;

        #endregion
        #region enum型プロパティ
        #endregion
        #region その他の型変数
        /// <summary>
        /// 設定記憶
        /// </summary>
        private FensaRaSoundSettings soundSettings;

        /// <summary>
        /// エンコーダ変数
        /// </summary>
        private AtmEnc encoder;

        /// <summary>
        /// 入力ソースの種類
        /// </summary>
        private InputFileTypes inputFileType;

        /// <summary>
        /// ファイルパスの種類
        /// </summary>
        private EnumFilePathType filePathType;

        /// <summary>
        /// エンコードのターゲット
        /// </summary>
        private TargetType targetType;

        /// <summary>
        /// HCAのカットオフ周波数
        /// </summary>
        private int hcaCutoffFreq = 0;

        /// <summary>
        /// リサンプリング時のサンプリングレート
        /// </summary>
        private int samplingRate;

        /// <summary>
        /// name オプションのコンテンツ名として使われるIDを使用するか。
        /// -1 : 未指定
        /// 0 : 使用しない
        /// 1 : 使用する
        /// </summary>
        private int useNameContentsId = -1;

        /// <summary>
        /// AWBファイルの作製方法とコーデック
        /// </summary>
        private VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs codec = VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCA;

        /// <summary>
        /// HCAエンコードのクオリティ
        /// </summary>
        private HcaQuality hcaQuality = HcaQuality.HIGH;

        /// <summary>
        /// キーコード
        /// </summary>
        private ulong keyCode;

        /// <summary>
        /// 音量(0 - 5.0)
        /// </summary>
        private float gain = 1f;

        /// <summary>
        /// ループの開始点指定
        /// </summary>
        private long userLoopStart = 0;

        /// <summary>
        /// ループの終了点指定
        /// </summary>
        private long userLoopEnd = 0;

        /// <summary>
        /// ダウンミックス タイプ
        /// </summary>
        private DownMixMode downMixMode = DownMixMode.None;

        /// <summary>
        /// BUS の参照レベル定義
        /// </summary>
        private Dictionary<SynthParameters, object> busSendLevel = new Dictionary<SynthParameters, object>();

        /// <summary>
        /// 既定のストリーム タイプ
        /// </summary>
        private FensaRaObject.EnumStreamType defaultStreamType = FensaRaObject.EnumStreamType.Stream;


        /// <summary>
        /// Left margin for the option lines built in help, matching the literal indentation
        /// ShowHelp writes so the columns line up.
        /// </summary>
        private string helpIndent = "                           ";

        #endregion
        #region プロパティ
        /// <summary>
        /// Null until Initialize creates the encoder.
        /// </summary>
        [DefaultValue(null)]
        public AtmEnc Encoder
        {
            get { return encoder; }
        }

        /// <summary>
        /// エンコーダの種類
        /// </summary>
        public VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs Codec
        {
            // The setter is used by the constructor, the -codec option and the codec fallback in
            // PrepairEncode; other code reads the codec field directly, which holds the same
            // value.
            get { return codec; }
            set { codec = value; }
        }

        /// <summary>
        /// 既定のストリーム タイプ
        /// </summary>
        public FensaRaObject.EnumStreamType DefaultStreamType
        {
            get { return defaultStreamType; }
            set { defaultStreamType = value; }
        }


        /// <summary>
        /// エンコードのターゲット
        /// </summary>
        [DefaultValue(typeof(TargetType), "ADX2")]
        public TargetType TargetType
        {
            // PrepairEncode can overwrite this from the saved project or from the single source's
            // codec; the final value is copied to the manager and labels the encoding summary.
            get { return targetType; }
            set { targetType = value; }
        }

        #endregion
        #region コンストラクタ・初期化

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DradaVanEncd(string[] args)
        {
			// CultureInfoを英語に。
			System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US", false);

			// Stored for Initialize, which parses these arguments only after the encoder exists.
			argments = args;

            // The same settings file is loaded again in ShowHelp and PrepairEncode; here it only
            // seeds the default codec.
            string path = FensaRaSoundSettings.GetSettingConfigPath();
            soundSettings = FensaRaSoundSettings.LoadSoundSetting(path);

            // 設定の記憶がある時のみ処理
            if (soundSettings != null)
            {
                // Maps the saved target to a starting codec: ADX7 gives HCAMX, DS gives DSADPCM,
                // and every other target gives HCA. With no saved settings the field keeps its HCA
                // initializer, and a -codec option later replaces either choice.
                switch (soundSettings.TargetType)
                {
                    case TargetType.ADX7:
                        Codec = VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCAMX;
                        break;
                    case TargetType.DS:
                        Codec = VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.DSADPCM;
                        break;
                    case TargetType.ADX2:
                    case TargetType.PS4:
                    case TargetType.Xbox360:
                    default:
                        Codec = VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCA;
                        break;
                }
            }
        }

        /// <summary>
        /// エンコード準備
        /// </summary>
        public bool Initialize()
        {
            // The encoder has to exist before parsing, because AnalyCommandArgs writes its source
            // list, polyphony, buffer size, quality and output paths straight into it.
            encoder = new AtmEnc();

            // Subscribes the same handler that the parser calls directly with a null sender, so
            // errors raised by the encoder and by this class are printed in one format.
            encoder.ArgmentAnalizeError += encoder_ArgmentAnalizeError;

            // Any parse failure, including the catch-all at the end of AnalyCommandArgs, prints
            // the help text after whatever specific message was already written.
            if (!AnalyCommandArgs(argments))
            {
                ShowHelp();
                return false;
            }
            return true;
        }

        /// <summary>
        /// コマンドライン引数の解析
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool AnalyCommandArgs(string[] args)
        {
            // The parser splits arguments into positional file names and option commands; the
            // first file name is the input and the second the output.
            CAnalyCmdArgs cmdArgs = new CAnalyCmdArgs();
            cmdArgs.AnalizeCmdArgs(args);

            try
            {
                // Relative input and output paths are resolved against the process working
                // directory, not against the -dir option.
                string currentDir = Environment.CurrentDirectory;

                // 入力ファイルの取得
                if (cmdArgs.Filename.Count == 0)
                {
                    // No positional argument at all is reported with an empty value, which the
                    // error handler turns into the "directory not specified" text instead of a
                    // "does not exist" text.
                    encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.NotFoundInputDirectory, string.Empty));
                    return false;
                }
                string input = cmdArgs.Filename[0];
                // A relative input is made absolute here and the project is later told to store
                // local and log paths as relative.
                if (!Path.IsPathRooted(input))
                {
                    input = FileUtility.GetAbsolutePath(currentDir, input);
                    filePathType = EnumFilePathType.Relative;
                }
                // A file input only records the path; whether it is a CSV list or a single audio
                // file is decided later in PrepairEncode by its extension.
                if (File.Exists(input))
                {
                    inputPath = input;
                }
                // フォルダの場合
                else if (Directory.Exists(input))
                {
                    inputPath = input;
                    inputFileType = InputFileTypes.Directory;
                    // Only a directory input fills encoder.SourceFiles, and PrepairEncode uses a
                    // non-empty SourceFiles to recognise directory mode. Only the top level is
                    // listed, without subdirectories.
                    encoder.SourceFiles = Directory.GetFiles(inputPath);
                    if (encoder.SourceFiles.Length == 0)
                    {
                        encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.NotFoundEncodeFiles, input));
                        return false;
                    }
                }
                else
                {
                    encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.NotFoundInputDirectory, input));
                    return false;
                }

                #region 入力/出力ファイル名
                // The missing-output message depends on the input: an audio file is named as
                // lacking an encode-file target and anything else as lacking an AWB target.
                // AudioFileInfo is also built for a directory path here.
                if (cmdArgs.Filename.Count < 2)
                {
                    AudioFileInfo info = new AudioFileInfo(inputPath);
                    // WAVE (RIFF) または AIFF (FORM) の場合
                    if ((long)info.FileFormat == 0x52494646 || (long)info.FileFormat == 0x464F524D)
                    {
                        encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.NotFoundOutputEncodeFilePath, string.Empty));
                    }
                    else
                    {
                        encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.NotFoundOutputAwbFilePath, string.Empty));
                    }
                    return false;
                }
                else
                {
                    // The second positional argument is resolved against the working directory
                    // before the AWB paths are derived from it.
                    outputFilePath = cmdArgs.Filename[1];
                    outputFilePath = FensaRaObjectUtility.GetAbsolutePath(outputFilePath, currentDir);
                    // SetAwbFilePath prints its own error and clears the encoder's AWB path when
                    // the file name has characters that are not single-byte, which the check below
                    // turns into a failed parse.
                    SetAwbFilePath(outputFilePath);

                    // 出力パスが無効な場合は進行不可
                    if (string.IsNullOrEmpty(outputFilePath) || string.IsNullOrEmpty(encoder.AwbFilePath))
                    {
                        // A cleared AWB path already produced a message, so this returns without
                        // another one.
                        return false;
                    }
                } 
                #endregion

                // オプションコマンド
                for (int i = 0; i < cmdArgs.Command.Count; i++)
                {
                    // Options are handled in command-line order, so when an option repeats, the
                    // later one wins. The bus send levels are the exception, because
                    // SetBusSendLevel keeps the first value.
                    ArgsCmdInfo cmd = cmdArgs.Command[i];
                    // 対象
                    if (string.Equals(cmd.Command, CommandOptions.target.ToString()))
                    {
                        try
                        {
                            // A target matches its enum name or its Category attribute text, both
                            // lower-cased. A value that matches neither leaves TargetType
                            // unchanged and raises no error.
                            Array values = Enum.GetValues(typeof(TargetType));
                            foreach (TargetType type in values)
                            {
                                string typeString = type.ToString().ToLower();
                                CategoryAttribute ca = Attribute.GetCustomAttribute(type.GetType().GetField(type.ToString()), typeof(CategoryAttribute))
                                as CategoryAttribute;
                                // ターゲットは大文字小文字を厳密に区別しない
                                // 入力値 == ターゲット名の省略名,ターゲット名
                                if (string.Equals(typeString, cmd.ParamString.ToLower())
                                    || (ca != null && string.Equals(ca.Category.ToLower(), cmd.ParamString.ToLower())))
                                {
                                    // "Default" is accepted as input but stored as ADX2.
                                    TargetType = type;
                                    if (TargetType == TargetType.Default)
                                    {
                                        TargetType = TargetType.ADX2;
                                    }
                                    break;
                                }
                            }
                            // WiiとPSPは未サポート
                            switch (TargetType)
                            {
                                // Wii and PSP can be selected by name but are rejected here as
                                // unsupported targets.
                                case TargetType.Wii:
                                case TargetType.PSP:
                                    encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.NotSupportTarget, TargetType.ToString()));
                                    return false;
                                case TargetType.Default:
                                case TargetType.ADX2:
                                case TargetType.ADX7:
                                case TargetType.DS:
                                case TargetType.PSP2:
                                case TargetType.PS4:
                                case TargetType.Xbox360:
                                case TargetType.Android:
                                case TargetType.WiiU:
                                case TargetType.Nintendo3DS:
                                default:
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                            encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.IllegalCharacterIsTargetType, cmd.ParamString));
                            return false;
                        }
                        // target, codec and template end with continue because they are plain ifs
                        // in front of the else-if chain that begins with rate.
                        continue;

                    }
                    //  コーデック
                    if (string.Equals(cmd.Command, CommandOptions.codec.ToString()))
                    {
                        try
                        {
                            // ConvertToCodec returns Non for text it does not recognise, which is
                            // treated the same as a thrown exception.
                            Codec = FensaRaObjectUtility.ConvertToCodec(cmd.ParamString);
                            if (Codec == VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.Non)
                            {
                                encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.IllegalCharacterIsCodecType, cmd.ParamString));
                                return false;
                            }
                        }
                        catch (Exception)
                        {
                            encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.IllegalCharacterIsCodecType, cmd.ParamString));
                            return false;
                        }
                        continue;

                    }
                    // ACB テンプレート
                    if (string.Equals(cmd.Command, CommandOptions.template.ToString()))
                    {
                        // Accepted so it is not reported as an unknown option; its value is read
                        // in PrepairEncode.
                        continue;
                    }
                    // サンプリングレート
                    if (string.Equals(cmd.Command, CommandOptions.rate.ToString()))
                    {
                        useSamplingRateOption = true;
                        // Only the exact, case-sensitive text NoResample turns off resampling; any
                        // other value is taken as the numeric ParamValue and checked later in
                        // PrepairEncode.
                        if (string.Equals(cmd.ParamString, "NoResample"))
                        {
                            noResampling = true;
                        }
                        else
                        {
                            samplingRate = cmd.ParamValue;
                        }
                    }
                    // ポリフォニー
                    else if (string.Equals(cmd.Command, CommandOptions.poly.ToString()))
                    {
                        try
                        {
                            // Polyphony must parse as an unsigned integer in 1 to 16; "0", "17"
                            // and non-numeric text all produce the polyphony error.
                            encoder.Polyphony = uint.Parse(cmd.ParamString);
                            if (encoder.Polyphony < 1 || encoder.Polyphony > 16)
                            {
                                encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.IllegalCharacterIsPolyohony, cmd.ParamString));
                                return false;
                            }
                        }
                        catch (Exception)
                        {
                            encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.IllegalCharacterIsPolyohony, cmd.ParamString));
                            return false;
                        }
                        continue;

                    }
                    // サウンドバッファーサイズ
                    else if (string.Equals(cmd.Command, CommandOptions.bufsize.ToString()))
                    {
                        try
                        {
                            int tempSize = int.Parse(cmd.ParamString);
                            // Values below 512 get their own message, while text that does not
                            // parse as an int gets the generic buffer-size error from the catch.
                            if (tempSize >= 512)
                            {
                                encoder.SoundBufferSize = (uint)(tempSize >= 512 ? tempSize : 22016);
                            }
                            else
                            {
                                encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.BufferSizeCannotAppointValueOfUnder512, cmd.ParamString));
                                return false;
                            }
                        }
                        catch (Exception)
                        {
                            encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.IllegalCharacterIsBufferSize, cmd.ParamString));
                            return false;
                        }
                        continue;

                    }
                    // クオリティ
                    else if (string.Equals(cmd.Command, CommandOptions.quality.ToString()))
                    {
                        string[] resamplingCompareStr = { "DEFAULT", "HIQUALITY" };
                        try
                        {
                            int quality = 0;
                            // The comparison is case-sensitive: only DEFAULT maps to 3 and
                            // HIQUALITY to 10, and those integers are cast to
                            // EnumQualityResampling. Any other text leaves quality at 0 and fails.
                            if (string.Equals(cmd.ParamString, resamplingCompareStr[0]))
                            {
                                quality = 3;
                            }
                            else if (string.Equals(cmd.ParamString, resamplingCompareStr[1]))
                            {
                                quality = 10;
                            }
                            if (quality > 0)
                            {
                                encoder.Quality = (EnumQualityResampling)quality;
                            }
                            else
                            {
                                encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.IllegalCharacterIsQuality, cmd.ParamString));
                                return false;
                            }
                        }
                        catch (Exception)
                        {
                            encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.IllegalCharacterIsQuality, cmd.ParamString));
                            return false;
                        }
                        continue;

                    }
                    // コンテンツ名にID を使用するか
                    else if (string.Equals(cmd.Command, CommandOptions.id.ToString()))
                    {
                        string[] compareStr = { "0", "1" };
                        try
                        {
                            // Only the text "0" gives false; any other value, including an empty
                            // one, gives true.
                            encoder.IsExtensionAddedToContentIdDefine = (string.Equals(cmd.ParamString, compareStr[0])) ? false : true;
                        }
                        catch (Exception)
                        {
                            // 切り捨て
                        }
						continue;

                    }
                    // ACB ファイルを作製する
                    else if (string.Equals(cmd.Command, CommandOptions.acb.ToString()))
                    {
                        // Turns on ACB creation; the summary then prints the ACB path and the ACB
                        // character code.
                        encoder.MakeAcbFile = true;
                    }
                    // コンテンツ名にID使用フラグ
                    else if (string.Equals(cmd.Command, CommandOptions.name.ToString()))
                    {
                        // Stores the raw integer; PrepairEncode applies it only when it is not -1,
                        // and Convert.ToBoolean makes any non-zero value true.
                        useNameContentsId = cmd.ParamValue;
                    }
                    // ワーキング ディレクトリ
                    else if (string.Equals(cmd.Command, CommandOptions.dir.ToString()))
                    {
                        // Backslashes become forward slashes before the directory reaches the CSV
                        // import.
                        currentDirectory = cmd.ParamString;
                        currentDirectory = currentDirectory.Replace("\\", "/");
                    }
                    // HCA クオリティ
                    else if (string.Equals(cmd.Command, CommandOptions.hcaquality.ToString()) || string.Equals(cmd.Command, CommandOptions.encquality.ToString()))
                    {
                        try
                        {
                            // Enum.Parse here is case-sensitive, so "high" fails. A failure prints
                            // the error but does not stop parsing, and the quality falls back to
                            // HIGH.
                            hcaQuality = (HcaQuality)Enum.Parse(typeof(HcaQuality), cmd.ParamString);
                        }
                        catch (Exception)
                        {
                            hcaQuality = HcaQuality.HIGH;
                            encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.IllegalCharacterIsHcaQuality, cmd.ParamString));
                        }
                        continue;

                    }
                    // HCA カットオフ
                    else if (string.Equals(cmd.Command, CommandOptions.cof.ToString()))
                    {
                        // Stored as given; PrepairEncode applies a cutoff only when the value is
                        // above 0.
                        hcaCutoffFreq = cmd.ParamValue;
                    }
                    // ループ オフ
                    else if (string.Equals(cmd.Command, CommandOptions.lpoff.ToString()))
                    {
                        // The flag starts true, so only this option turns off loop markers, and
                        // only for sources that PrepairEncode configures.
                        loopOffFlag = false;
                    }
                    // ループ再生の開始位置指定
                    else if (string.Equals(cmd.Command, CommandOptions.lps.ToString()))
                    {
                        // lps and lpe are used only in the single-file path, where an empty or
                        // reversed range (start not below end) is ignored.
                        userLoopStart = cmd.ParamInt64Value;
                    }
                    // ループ再生の終了位置指定
                    else if (string.Equals(cmd.Command, CommandOptions.lpe.ToString()))
                    {
                        userLoopEnd = cmd.ParamInt64Value;
                    }
                    // ループ再生の全サンプルを指定
                    else if (string.Equals(cmd.Command, CommandOptions.lpa.ToString()))
                    {
                        // Combined with a differing lps/lpe pair, this is rejected in the
                        // single-file path.
                        loopAll = true;
                    }
                    // ノードアイテム
                    else if (string.Equals(cmd.Command, CommandOptions.nodelterm.ToString()))
                    {
                        nodelterm = true;
                    }
                    // キーコード
                    else if (string.Equals(cmd.Command, CommandOptions.keycode.ToString()))
                    {
                        // A value that does not parse leaves keyCode at 0, which is what
                        // UpdateKeyCode later receives.
                        ulong.TryParse(cmd.ParamString, out keyCode);
                    }
                    // ボリューム
                    else if (string.Equals(cmd.Command, CommandOptions.volume.ToString()))
                    {
                        // TryParse leaves gain at 0 when parsing fails, and 0 passes both checks.
                        // A negative value becomes 1 and anything above 5 becomes 5, so
                        // "-volume=7.5" encodes at 5.
                        float.TryParse(cmd.ParamString, out gain);

                        if (gain < 0)
                        {
                            gain = 1;
                        }
                        if (gain > 5)
                        {
                            gain = 5f;
                        }


                    }
                    // ダウンミックス
                    else if (string.Equals(cmd.Command, CommandOptions.downmix.ToString()))
                    {
                        // Stereo downmix is set first, so a missing value, "stereo" and any
                        // unrecognised text all give DownMix; only "mono", in any case, gives
                        // DownMixMono.
                        downMixMode = DownMixMode.DownMix;
                        if (string.IsNullOrEmpty(cmd.ParamString))
                        {
                            downMixMode = DownMixMode.DownMix;
                        }
                        else if (string.Equals(cmd.ParamString.ToUpper(), DOWNMIX_MONO))
                        {
                            downMixMode = DownMixMode.DownMixMono;
                        }
                        else if (string.Equals(cmd.ParamString.ToUpper(), DOWNMIX_STEREO))
                        {
                            downMixMode = DownMixMode.DownMix;
                        }
                    }
                    // 常駐削減
                    else if (string.Equals(cmd.Command, CommandOptions.memory.ToString()))
                    {
                        // Replaces the default Stream type for every source registered in
                        // PrepairEncode.
                        defaultStreamType = FensaRaObject.EnumStreamType.Memory;
                    }
                    // BUS の参照レベル定義1 - 8
                    else if (string.Equals(cmd.Command, CommandOptions.bussendlevel0.ToString()))
                    {
                        // The values are parsed and clamped in SetBusSendLevel and reach the
                        // encoder as its SynthParamters in PrepairEncode.
                        SetBusSendLevel(SynthParameters.bussendlevel0, cmd.ParamString);
                    }
                    else if (string.Equals(cmd.Command, CommandOptions.bussendlevel1.ToString()))
                    {
                        SetBusSendLevel(SynthParameters.bussendlevel1, cmd.ParamString);
                    }
                    else if (string.Equals(cmd.Command, CommandOptions.bussendlevel2.ToString()))
                    {
                        SetBusSendLevel(SynthParameters.bussendlevel2, cmd.ParamString);
                    }
                    else if (string.Equals(cmd.Command, CommandOptions.bussendlevel3.ToString()))
                    {
                        SetBusSendLevel(SynthParameters.bussendlevel3, cmd.ParamString);
                    }
                    else if (string.Equals(cmd.Command, CommandOptions.bussendlevel4.ToString()))
                    {
                        SetBusSendLevel(SynthParameters.bussendlevel4, cmd.ParamString);
                    }
                    else if (string.Equals(cmd.Command, CommandOptions.bussendlevel5.ToString()))
                    {
                        SetBusSendLevel(SynthParameters.bussendlevel5, cmd.ParamString);
                    }
                    else if (string.Equals(cmd.Command, CommandOptions.bussendlevel6.ToString()))
                    {
                        SetBusSendLevel(SynthParameters.bussendlevel6, cmd.ParamString);
                    }
                    else if (string.Equals(cmd.Command, CommandOptions.bussendlevel7.ToString()))
                    {
                        SetBusSendLevel(SynthParameters.bussendlevel7, cmd.ParamString);
                    }
                    // ACB の文字コード
                    else if (string.Equals(cmd.Command, CommandOptions.charactercode.ToString()))
                    {
                        // An empty value or UTF8 gives Utf8 and SHIFTJIS gives ShiftJis, both
                        // case-insensitive; any other text leaves the current value unchanged.
                        if (string.IsNullOrEmpty(cmd.ParamString))
                        {
                            characterCodeType = CharacterCodeTypes.Utf8;
                        }
                        else if (string.Equals(cmd.ParamString.ToUpper(), CHARACTER_CODE_UTF8))
                        {
                            characterCodeType = CharacterCodeTypes.Utf8;
                        }
                        else if (string.Equals(cmd.ParamString.ToUpper(), CHARACTER_CODE_SHIFTJIS))
                        {
                            characterCodeType = CharacterCodeTypes.ShiftJis;
                        }
                    }
                    // ログ 出力
                    else if (string.Equals(cmd.Command, CommandOptions.log.ToString()))
                    {
                        // Same pattern as the character code: an empty value or CSV gives Csv,
                        // PROJECT gives Project, and unknown text leaves the value unchanged.
                        if (string.IsNullOrEmpty(cmd.ParamString))
                        {
                            logType = LogTypes.Csv;
                        }
                        else if (string.Equals(cmd.ParamString.ToUpper(), LOG_TYPE_CSV))
                        {
                            logType = LogTypes.Csv;
                        }
                        else if (string.Equals(cmd.ParamString.ToUpper(), LOG_TYPE_PROJECT))
                        {
                            logType = LogTypes.Project;
                        }
                    }
                    else
                    {
                        // Any command name not matched above fails the parse, so a misspelled
                        // option stops the run.
                        encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.NotSupportedCommandLineArgment, cmd.Command));
                        return false;
                    }
                }

            }
            catch (Exception e )
            {
                // An unexpected exception is written only to the debug output, so on the console
                // the user sees just the help text that Initialize prints.
                Debug.Write(e.ToString());
                return false;
            }
            return true; // Successed
        }


        /// <summary>
        /// BUS の参照レベルを定義する
        /// </summary>
        /// <param name="busId"></param>
        /// <param name="value"></param>
        public void SetBusSendLevel(SynthParameters busId, string value)
        {
            // A parsed value is clamped into 0 to 1 and unparsable text becomes 1. For example
            // "1.5" is stored as 1, "-0.2" as 0 and "abc" as 1.
            float val = 1.0f;
            if (float.TryParse(value, out val))
            {
                val = Math.Max(val, 0f);
                val = Math.Min(val, 1f);
            }
            else
            {
                // 規制値の1を入力する
                val = 1f;
            }

            // The first value given for a bus is kept and later ones for the same bus are ignored,
            // so "-bussendlevel2=0.3 -bussendlevel2=0.8" stores 0.3.
            if (!busSendLevel.ContainsKey(busId))
            {
                busSendLevel.Add(busId, val);
            }
        }


        /// <summary>
        /// AWBファイルパスの設定
        /// </summary>
        /// <param name="filePath"></param>
        void SetAwbFilePath(string filePath)
        {
            // filePath is a local copy, so adding ".awb" below changes only the encoder's paths
            // and not the caller's outputFilePath.
            string extension = Path.GetExtension(filePath);
            // Only the file-name part is checked for characters that are not single-byte;
            // directory names may contain them.
            if (!FensaRaObjectUtility.IsOneByteChar(Path.GetFileName(filePath)))
            {
                encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.OutputFileNameIncludedZenkakuCode, Path.GetFileName(filePath)));
                encoder.AwbFilePath = string.Empty;
                encoder.MemoryAwbFilePath = string.Empty;
                return;
            }

            // Any extension other than ".awb" (case-insensitive) gets ".awb" appended instead of
            // being replaced, so "out.hca" becomes "out.hca.awb".
            if (string.IsNullOrEmpty(extension) || !string.Equals(extension.ToLower(), ".awb"))
            {
                filePath += ".awb";
            }

            encoder.AwbFilePath = filePath;
            // The memory AWB path is derived from the final stream AWB path, so both follow the
            // same extension rule.
            encoder.MemoryAwbFilePath = FensaRaObjectUtility.GetMemoryAwbFilePath(filePath);
        }

        NordeTecPreferences LoadPreferences()
        {
            // Preferences are read from a fixed file name next to the running executable, not from
            // the working directory.
            string path = Path.Combine(Application.StartupPath, "FensaRa.prf");
            NordeTecPreferences preferences = NordeTecPreferences.LoadPreferences(path);
            return preferences;
        }


        /// <summary>
        /// エンコード準備
        /// </summary>
        /// <returns></returns>
        public bool PrepairEncode()
        {
            // A fresh manager and project are built for each call; the sound settings are loaded
            // again rather than reusing the copy read in the constructor.
            NordeTecManager encoderComponent = new NordeTecManager();
            string path = FensaRaSoundSettings.GetSettingConfigPath();
            encoderComponent.SoundSettings = FensaRaSoundSettings.LoadSoundSetting(path);

            encoderComponent.Preferences = this.LoadPreferences();

            // Creates a workspace object under a new root and opens the new project beneath it, so
            // the project exists before any of its properties are set below.
            OrcaManager manager = new OrcaManager(new OrcaObject());
            // Attached before any source is added, so registration failures set lastError and
            // print their file list.
            encoderComponent.SourceFileAddedError += encoderComponent_SourceFileAddedError;
            manager.Create(manager.RootObject, "Workspace", typeof(OrcaObject));
            encoderComponent.NewProject(manager.RootObject.Child);

            // The single-file path turns the encode log off again later.
            encoderComponent.Project.MakeEncodeLog = true;
            // The output directory is the folder of the AWB path, which for single-file input is
            // derived from the user's output path.
            encoderComponent.RootOutputDirectory = Path.GetDirectoryName(encoder.AwbFilePath);
            // The ACB and its header are named after the project's AWB path, so it is the output AWB.
            encoderComponent.Project.AwbFilePath = encoder.AwbFilePath;
            // Picks the bank by codec name; the result can be null, which the fallback below
            // handles.
            string codecText = FensaRaObjectUtility.GetCodecName(Codec);
            encoderComponent.SelectedSoundBank = encoderComponent.GetSoundBank(codecText);

            // Passes the -keycode value, which is 0 when the option was absent or did not parse.
            encoderComponent.UpdateKeyCode(null, keyCode);

            encoderComponent.Project.CharacterCodeType = characterCodeType;
            encoderComponent.Project.LocalFilePathType = filePathType;
            encoderComponent.Project.EncodeLogPathType = filePathType;
            // A project already targeting ADX7 or DS replaces this object's TargetType, overriding
            // -target. For every other project target the parsed TargetType is written into the
            // project.
            switch (encoderComponent.Project.TargetType)
            {
                case TargetType.ADX7:
                    TargetType = TargetType.ADX7;
                    break;
                case TargetType.DS:
                    TargetType = TargetType.DS;
                    break;
                default:
                    encoderComponent.Project.TargetType = TargetType;
                    break;
            }

            // サウンドバンクを指定していないときはデフォルトのサウンドバンクでエンコード
            if (encoderComponent.SelectedSoundBank == null)
            {
                // Without a bank for the requested codec, ADX2 falls back to HCA and ADX7 to
                // HCAMX. Other targets try HCA, HCAMX and ADX in that order, and use DSADPCM when
                // none of those banks exists.
                switch (encoderComponent.Project.TargetType)
                {
                    // 特にデフォルトはなし、HCA で設定しなおす
                    case TargetType.ADX2:
                        Codec = VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCA;
                        break;
                    case TargetType.ADX7:
                        Codec = VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCAMX;
                        break;
                    default:
                        if (encoderComponent.GetSoundBank(FensaRaObjectUtility.GetCodecName(VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCA)) != null)
                        {
                            Codec = VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCA;
                        }
                        else if (encoderComponent.GetSoundBank(FensaRaObjectUtility.GetCodecName(VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCAMX)) != null)
                        {
                            Codec = VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCAMX;
                        }
                        else if (encoderComponent.GetSoundBank(FensaRaObjectUtility.GetCodecName(VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.ADX)) != null)
                        {
                            Codec = VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.ADX;
                        }
                        else
                        {
                            Codec = VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.DSADPCM;
                        }
                        break;
                }
                // The bank is looked up again with the replacement codec, and the sampling-rate
                // rules below use that codec.
                codecText = FensaRaObjectUtility.GetCodecName(Codec);
                encoderComponent.SelectedSoundBank = encoderComponent.GetSoundBank(codecText);
            }

            // サンプリングレートチェック
            CAnalyCmdArgs cmdArgs = new CAnalyCmdArgs();
            // rate コマンドのみ確認
            cmdArgs.AnalizeCmdArgs(argments);
            // The arguments are parsed again just to find the rate option; when it is absent, the
            // template option's value is treated as the rate argument.
            ArgsCmdInfo samplingRateCommand = cmdArgs.GetMatchArgs(CommandOptions.rate.ToString());
            if (samplingRateCommand == null)
            {
                // テンプレートファイル
                samplingRateCommand = cmdArgs.GetMatchArgs(CommandOptions.template.ToString());
            }


            // selectedIndex starts from the saved default index for the codec and is replaced only
            // when a rate name matches. isSamplingRate marks codecs whose rate is picked from a
            // name table rather than given as a number.
            int selectedIndex = 0;
            bool isSamplingRate = true;
            switch (Codec)
            {
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.DSADPCM:
                    selectedIndex = encoderComponent.SoundSettings.AdpcmDefaultSamplingRateIndex;
                    break;
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.ADX:
                    selectedIndex = encoderComponent.SoundSettings.AdxDefaultSamplingRateIndex;
                    isSamplingRate = false;
                    // For ADX, AHX and HCA, leaving out -rate means the source's own rate is kept.
                    if (!useSamplingRateOption)
                    {
                        noResampling = true;
                    }
                    break;
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.AHX:
                    selectedIndex = encoderComponent.SoundSettings.AhxDefaultSamplingRateIndex;
                    isSamplingRate = false;
                    if (!useSamplingRateOption)
                    {
                        noResampling = true;
                    }
                    break;
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCA:
                    selectedIndex = encoderComponent.SoundSettings.HcaDefaultSamplingRateIndex;
                    isSamplingRate = false;
                    if (!useSamplingRateOption)
                    {
                        noResampling = true;
                    }
                    break;
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCAMX:
                    selectedIndex = encoderComponent.SoundSettings.HcaMxDefaultSamplingRateIndex;
                    isSamplingRate = false;
                    // HCAMX instead keeps the source rate whenever the numeric rate is below 1000,
                    // including the 0 left when -rate was absent. So "-rate=500" passes silently
                    // for HCAMX but fails the check below for HCA.
                    if (samplingRate < MIN_SAMPLINGRATE)
                    {
                        noResampling = true;
                    }
                    break;
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.WIIADPCM:
                    selectedIndex = encoderComponent.SoundSettings.WiiDefaultSamplingRateIndex;
                    break;
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.WIIUADPCM:
                    selectedIndex = encoderComponent.SoundSettings.WiiUDefaultSamplingRateIndex;
                    break;
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs._3DSADPCM:
                    selectedIndex = encoderComponent.SoundSettings.Nintendo3dsDefaultSamplingRateIndex;
                    break;
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.VAG:
                    selectedIndex = encoderComponent.SoundSettings.VagDefaultSamplingRateIndex;
                    break;
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.PSPATRAC3PLUS:
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.ATRAC3:
                    selectedIndex = encoderComponent.SoundSettings.Atrac3DefaultSamplingRateIndex;
                    break;
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.PSPATRAC3:
                    selectedIndex = encoderComponent.SoundSettings.PspAtrac3DefaultSamplingRateIndex;
                    break;
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.VITAVAG:
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.PSP2VAG:
                    selectedIndex = encoderComponent.SoundSettings.Vag2DefaultSamplingRateIndex;
                    // Both VAG variants are normalised to VITAVAG here, and the two ATRAC9
                    // variants below to VITAATRAC9, so later bank lookups and messages use the
                    // normalised codec.
                    Codec = VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.VITAVAG;
                    break;
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.VITAATRAC9:
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.PSP2ATRAC9:
                    selectedIndex = encoderComponent.SoundSettings.Atrac9DefaultSamplingRateIndex;
                    Codec = VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.VITAATRAC9;
                    break;
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.PS4ATRAC9:
                    selectedIndex = encoderComponent.SoundSettings.Atrac9DefaultSamplingRateIndex;
                    Codec = VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.PS4ATRAC9;
                    break;
                case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.XMA:
                    selectedIndex = encoderComponent.SoundSettings.XmaDefaultSamplingRateIndex;
                    break;
            }
            // Table-driven codecs need a rate option only if one was given; without one the saved
            // default index stays.
            if (isSamplingRate)
            {
                if (samplingRateCommand != null)
                {
                    bool isHit = false;
                    // The table holds the rate names accepted on the command line for this codec,
                    // and the matching position becomes the bank's resampling index.
                    string[] rateNameRange = encoderComponent.SoundSettings.GetCommandLineSamplingRateTable(Codec);
                    // Each entry is compared with the raw argument text and then with ParamValue
                    // written as decimal text, and the first match wins; an entry "32000" matches
                    // "-rate=32000" either way.
                    for (int j = 0; j < rateNameRange.Length; j++)
                    {
                        // 名前比較
                        if (string.Equals(rateNameRange[j], samplingRateCommand.ParamString))
                        {
                            selectedIndex = j;
                            isHit = true;
                            break;
                        }
                        // Value 比較
                        if (string.Equals(rateNameRange[j], samplingRateCommand.ParamValue.ToString()))
                        {
                            selectedIndex = j;
                            isHit = true;
                            break;
                        }
                    }

                    // With no match, every allowed name is joined with ", " into the error so the
                    // user sees the valid choices, and preparation stops.
                    if (!isHit)
                    {
                        // サンプリングレートの入力エラー
                        string rates = string.Empty;
                        for (int j = 0; j < rateNameRange.Length; j++)
                        {
                            rates += rateNameRange[j];
                            if (j < rateNameRange.Length - 1)
                            {
                                rates += ", ";
                            }
                        }
                        System.Text.StringBuilder sb = new StringBuilder();
                        sb.AppendLine(StringEncodeError);
                        sb.AppendLine(string.Format(IllegalInputSamplingRate, Codec, rates));
                        ShowError(sb.ToString());

                        // isHit is always false at this point.
                        return isHit;
                    }
                }
            }
            else if(!noResampling)
            {
                // Numeric-rate codecs that still resample need at least 1000; for HCA, "-rate=800"
                // stops here and shows 800 in the message.
                if (samplingRate < MIN_SAMPLINGRATE)
                {
                    // サンプリングレートの入力エラー
                    System.Text.StringBuilder sb = new StringBuilder();
                    sb.AppendLine(StringEncodeError);
                    sb.AppendLine(string.Format(IllegalInputSamplingRate, Codec, samplingRate.ToString()));
                    ShowError(sb.ToString());
                    return false;
                }
            }

            // ファイル名にIDを使用するかの指定オプションがあるばあい
            if (useNameContentsId != -1)
            {
                // Applied only when -name was given; otherwise the project keeps its own setting.
                encoderComponent.Project.UseIDtoContentsName = Convert.ToBoolean(useNameContentsId);
            }

            // ダウンミックスタイプ
            encoderComponent.DownMixMode = downMixMode;

            // BUS の参照レベル定義
            encoder.SynthParamters = busSendLevel;

            // Applies the index chosen above to whichever bank the fallback left selected.
            encoderComponent.SelectedSoundBank.SelectedResamplingRateIndex = selectedIndex;
            // This is the link DoEncode and ShowEncodingInfo rely on; the summary reads the
            // selected bank and project through it.
            encoder.EncoderComponentManager = encoderComponent;
            encoderComponent.Project.Quality = encoder.Quality;

            // ログコントローラ
            encoder.LogType = logType;
            // Handlers are attached before any source is loaded; they only run once DoEncode
            // starts the encode.
            encoder.BuildStateChanged += encoder_BuildStateChanged;
            encoder.EncodeProgressChanged += encoder_EncodeProgressChanged;
            encoder.EncodeCompleted += encoder_EncodeCompleted;
            encoder.EncodeError += encoder_EncodeError;

            // A non-empty SourceFiles exists only for directory input, so this branch is directory
            // mode and the else branch handles a file input.
            if (encoder.SourceFiles != null && encoder.SourceFiles.Length > 0)
            {
                // Collects each successfully added source by name and is passed back into
                // AddSoundSource for the next files.
                Dictionary<string, FensaRaSoundSource> addedSourceKeys = new Dictionary<string, FensaRaSoundSource>();
                for (int i = 0; i < encoder.SourceFiles.Length; i++)
                {
                    string filePath = encoder.SourceFiles[i];

                    // ACB 作製で、コンテンツ名としてファイル名を使用し、全角文字が含まれている場合はエラー終了する
                    if (!encoderComponent.Project.UseIDtoContentsName && !FensaRaObjectUtility.IsOneByteChar(filePath))
                    {
                        // When file names become content names, one path with characters that are
                        // not single-byte stops the whole run rather than skipping that file.
                        ShowError(string.Format("{0}\n{1}", LocalizeTextHelper.GetText(EnumAtomEncoderError.HasContantNameZenkakuCode), filePath));
                        return false;
                    }

                    // Load reports an unsupported format as an error code; that code stops the
                    // run, while other codes do not stop it here.
                    FensaRaSoundSource newSource = new FensaRaSoundSource(filePath);
                    EnumAtomEncoderError err = newSource.Load();
                    // Codec handling for each source: an unknown codec takes the command-line
                    // codec, and an HCA file is switched to HCAMX when HCAMX was requested, so the
                    // source lands in the HCAMX bank.
                    if (err == EnumAtomEncoderError.FileIsNotSupportFormat)
                    {
                        ShowError(string.Format("{0}\n{1}", LocalizeTextHelper.GetText(EnumAtomEncoderError.FileIsNotSupportFormat), filePath));
                        return false;
                    }

                    // コーデック
                    if (newSource.Codec == VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.Non)
                    {
                        // ファイルフォーマットからコーデック不明の時 -> 入力からコーデックを設定
                        newSource.Codec = this.codec;
                    }

                    // HCAMX
                    if (newSource.Codec == VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCA && codec == VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCAMX)
                    {
                        newSource.Codec = this.codec;
                    }

                    if (!loopOffFlag)
                    {
                        newSource.LoopInterpretation = LoopInterpretation.IgnoreAllMarkers;
                    }

                    newSource.Nodelterm = this.nodelterm;
                    newSource.StreamType = this.DefaultStreamType;

                    // 保存サウンドバンクを取得
                    FensaRaSoundBank bank = encoderComponent.GetSoundBank(FensaRaObjectUtility.GetCodecName(newSource.Codec));
                    // Each source goes into the bank for its own codec, which may differ from the
                    // selected bank. Only a 0 result leads to the source being configured and
                    // recorded.
                    int addRet = encoderComponent.AddSoundSource(newSource, bank, addedSourceKeys);
                    if (addRet == 0)
                    {
                        // Other codecs keep the bank's resampling rate. For ADX, HCA and HCAMX
                        // banks it is replaced by the source's own rate (noResampling) or the
                        // numeric -rate value.
                        newSource.ReSamplingRate = bank.ReSamplingRate;
                        if (bank.Codec == EnumEncodeCodecs.ADX || bank.Codec == EnumEncodeCodecs.HCA || bank.Codec == EnumEncodeCodecs.HCAMX)
                        {
                            if (noResampling)
                            {
                                newSource.ReSamplingRate = (int)newSource.SamplingRate;
                            }
                            else
                            {
                                newSource.ReSamplingRate = samplingRate;
                            }
                        }

                        newSource.HcaQuality = hcaQuality;
                        newSource.Volume = gain;
                        // A cutoff is applied only when positive; 0, the default, leaves the
                        // source's cutoff setting untouched.
                        if (hcaCutoffFreq > 0)
                        {
                            newSource.HcaCutOffFrequencyFlag = true;
                            newSource.HcaCutOffFrequency = hcaCutoffFreq;
                        }

                        addedSourceKeys.Add(newSource.OrcaName, newSource);
                    } 
                }
            }
            else
            {
                // A directory gives an empty extension. The extension is lower-cased so "list.CSV"
                // is also treated as a CSV list.
                string ext = File.Exists(inputPath) ? ext = Path.GetExtension(inputPath) : string.Empty;
                ext = !string.IsNullOrEmpty(ext) ? ext.ToLower() : ext;
                // CSVファイル
                if (string.Equals(ext, ".csv"))
                {
                    inputFileType = InputFileTypes.CSVFile;
                    if (File.Exists(inputPath))
                    {


                        int ret = 0;
                        // The import receives the -dir directory, the command-line codec and the
                        // default stream type. On failure ret is shown as the index the message
                        // refers to.
                        EnumAtomEncoderError error = encoderComponent.ImportSoundSourceCSV(inputPath, true, currentDirectory, codec, DefaultStreamType, ref ret);
                        if (error != EnumAtomEncoderError.NoError)
                        {
                            string message = string.Format("{0}\r\nIndex No = {1}", VellaNia.BrireRen.Utilities.LocalizeTextHelper.GetText(error), ret);
                            encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.FailedRegisterdSourceFile, message));
                            return false;
                        }
                        #region Csv File のロード

                        // The imported sources get the same loop and node settings as directory
                        // sources but keep the codec, rate, quality and volume values from the
                        // CSV.
                        foreach (FensaRaSoundSource source in encoderComponent.Project.SoundSourceFolder.ChildOrcaObjects)
                        {
                            // -lpoff 指定時はループマーカーを無視する
                            if (!loopOffFlag)
                            {
                                source.LoopInterpretation = LoopInterpretation.IgnoreAllMarkers;
                            }
                            source.Nodelterm = this.nodelterm;
                            // Clears each source's last-written time after import.
                            source.LastWritedSourceTime = DateTime.MinValue;
                            if (!encoderComponent.Project.UseIDtoContentsName && !FensaRaObjectUtility.IsOneByteChar(source.OrcaName))
                            {
                                ShowError(string.Format("{0}\n{1}", LocalizeTextHelper.GetText(EnumAtomEncoderError.HasContantNameZenkakuCode), source.OrcaName));
                                return false;
                            }
                        } 
                        #endregion
                    }
                }
                // WAVEファイル
                else
                {
                    // Any file input that is not .csv is treated as a single audio file, encoded
                    // on its own to outputFilePath with no AWB.
                    inputFileType = InputFileTypes.WaveFile;

                    encoder.IsMakeAwb = false;
                    // The file goes into the currently selected bank and is then read back as the
                    // first source; if none comes back, none of the settings below are applied.
                    encoderComponent.AddSoundSource(inputPath, encoderComponent.SelectedSoundBank);
                    FensaRaSoundSource targetSource = (FensaRaSoundSource)encoderComponent.GetSoundSourceAt(0);
                    if (targetSource != null)
                    {
                        // The encoded file uses the user's output path as given, not the AWB path
                        // with ".awb" appended.
                        targetSource.EncodeFilePath = outputFilePath;
                        targetSource.BankObject = null;

                        targetSource.HcaQuality = hcaQuality;
                        // A rate of 1000 or more is used as given; anything lower takes the file's
                        // own rate. For example, 0 with a 44100 Hz file gives 44100, and
                        // NoResample then overrides it with -1.
                        targetSource.ReSamplingRate = (int)(samplingRate >= MIN_SAMPLINGRATE ? (uint)samplingRate : targetSource.SamplingRate);
                        if (noResampling)
                        {
                            targetSource.ReSamplingRate = -1;
                        }
                        // samplingRate now holds the rate that will actually be encoded, which the
                        // single-file summary prints.
                        samplingRate = FensaRaObjectUtility.GetEncodeResamplingRate(targetSource.SamplingRate, targetSource.ReSamplingRate, TargetType, targetSource.Codec);
                        if (hcaCutoffFreq > 0)
                        {
                            targetSource.HcaCutOffFrequencyFlag = true;
                            targetSource.HcaCutOffFrequency = hcaCutoffFreq;
                        }
                        targetSource.Volume = gain;

                        #region ループ

                        // With -lpoff all loop markers are ignored and the user loop options are
                        // not checked at all.
                        if (!loopOffFlag)
                        {
                            targetSource.LoopInterpretation = LoopInterpretation.IgnoreAllMarkers;
                        }
                        else
                        {
                            // lps/lpe と lpa は同時に指定できない
                            if (userLoopStart != userLoopEnd &&
                                loopAll == true)
                            {
                                // The conflict is detected only when start and end differ, so -lpa
                                // combined with equal lps and lpe (such as both left at 0) is
                                // accepted.
                                ShowError(VellaNia.BrireRen.Utilities.LocalizeTextHelper.GetText(EnumAtomEncoderError.CannotUseLpsLpeAndLpaOpsionSimultaneously));
                                return false;
                            }
                            else if (loopAll == true)
                            {
                                // -lpa spans the whole file: start 0, end at its sample-frame
                                // count.
                                userLoopStart = 0;
                                userLoopEnd = targetSource.SampleFrames;
                            }
                            // A user loop is set only when start is at least 0 and below end, and
                            // the end is clamped to the file length; "-lps=1000 -lpe=50000" on a
                            // 44100-frame file loops 1000 to 44100.
                            if (userLoopStart >= 0 && userLoopStart < userLoopEnd)
                            {
                                targetSource.UserLoopFlag = true;
                                targetSource.UserLoopStart = userLoopStart;
                                targetSource.UserLoopEnd = Math.Min(userLoopEnd, targetSource.SampleFrames);
                            }
                        }
                        #endregion

                        targetSource.Nodelterm = this.nodelterm;

                        // The target follows the source codec for platform codecs. ADX, AHX, HCA
                        // and HCAMX are not listed and leave TargetType as it was.
                        switch (targetSource.Codec)
                        {
                            case EnumEncodeCodecs.DSADPCM:
                                TargetType = TargetType.DS;
                                break;
                            case EnumEncodeCodecs.WIIADPCM:
                                TargetType = TargetType.Wii;
                                break;
                            case EnumEncodeCodecs.WIIUADPCM:
                                TargetType = TargetType.WiiU;
                                break;
                            case EnumEncodeCodecs._3DSADPCM:
                                TargetType = TargetType.Nintendo3DS;
                                break;
                            case EnumEncodeCodecs.PSPATRAC3:
                            case EnumEncodeCodecs.PSPATRAC3PLUS:
                            case EnumEncodeCodecs.VAG:
							case EnumEncodeCodecs.ATRAC3:
                                TargetType = TargetType.PSP;
                                break;
                            case EnumEncodeCodecs.VITAVAG:
                            case EnumEncodeCodecs.VITAATRAC9:
                            case EnumEncodeCodecs.PSP2VAG:
                            case EnumEncodeCodecs.PSP2ATRAC9:
                                TargetType = TargetType.PSP2;
                                break;
                            case EnumEncodeCodecs.PS4ATRAC9:
                                TargetType = TargetType.PS4;
                                break;
                            case EnumEncodeCodecs.XMA:
                                TargetType = TargetType.Xbox360;
                                break;							
                        }
                        encoderComponent.Project.MakeEncodeLog = false;
                    }
                }
            }



            // Nothing registered means nothing to encode. If the source-added handler already
            // reported the failure, only false is returned, without a second message.
            if (encoderComponent.Project.SoundSourceFolder.Children == 0)
            {
                if (!lastError)
                {
                    encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.NotFoundEncodeFiles, string.Empty));
                }
                return false;
            }

            // DS 用
            if (encoderComponent.SelectedSoundBank is FensaRaAdpcmBank)
            {
                string message = string.Empty;
                FensaRaAdpcmBank bank = (FensaRaAdpcmBank)encoderComponent.SelectedSoundBank;
                FensaRaSoundSource maxLenSoundSource = encoderComponent.MaximumLengthSoundSource;
                // DS ADPCM banks need their buffer size and polyphony settled before encoding. A
                // message returned with true is a warning printed to the console, while one
                // returned with false stops preparation.
                bool isError = !InitializeDsAdpcmCodec(encoder, bank, maxLenSoundSource, ref message);
                if (!string.IsNullOrEmpty(message))
                {
                    if (isError)
                    {
                        ShowError(message);
                        return false;
                    }
                    else
                    {
                        Console.WriteLine(message);
                    }
                }
            }
            // Copies the final target, including any change made in the single-file path, to the
            // manager.
            encoderComponent.TargetType = TargetType;

            return true;

        }

        /// <summary>
        /// Returns false with a message when the buffer is too small, and true with a message when
        /// it had to be realigned.
        /// </summary>
        bool InitializeDsAdpcmCodec(AtmEnc enc, FensaRaAdpcmBank bank, FensaRaSoundSource maxLenSoundSource, ref string message)
        {
            // サウンドバッファサイズが指定されていないとき最大時間のファイルから求める
            if (enc.SoundBufferSize == 0 &&
                maxLenSoundSource != null)
            {
                // A buffer size of 0, meaning -bufsize was not given, is computed from the encoded
                // size of the longest source.
                enc.SoundBufferSize = (uint)FensaRaObjectUtility.GetSoundBufferSize((int)maxLenSoundSource.EncodeFileSize);
            }

            // The bank takes the encoder's values before any realignment, and the realigned size
            // is written back only to the encoder.
            bank.Polyphony = enc.Polyphony;
            bank.SoundBufferSize = enc.SoundBufferSize;

            // The size check runs before the alignment check, so a too-small buffer is reported
            // with the size it would need and is not realigned.
            if (maxLenSoundSource.EncodeFileSize > enc.SoundBufferSize)
            {
                message = string.Format(SoundBufferSizeIsSmall, FensaRaObjectUtility.GetSoundBufferSize((int)maxLenSoundSource.EncodeFileSize));
                return false;
            }
            // A size that GetSoundBufferSize would change is replaced by the adjusted value, and
            // the message shows "old -> new".
            if ((int)enc.SoundBufferSize != FensaRaObjectUtility.GetSoundBufferSize((int)enc.SoundBufferSize))
            {
                StringBuilder sb = new StringBuilder();
                uint size = (uint)FensaRaObjectUtility.GetSoundBufferSize((int)enc.SoundBufferSize);

                sb.AppendLine(MakeBufferSizeMultipleOf512);
                sb.AppendLine(ChangeBuffetSizeAlignment);
                sb.AppendLine(string.Format("{0} -> {1}", enc.SoundBufferSize, size));

                enc.SoundBufferSize = size;
                message = sb.ToString();
            }

            return true;
        }

        /// <summary>
        /// Reads a CSV straight into sound source objects. A failure is reported through the
        /// argument error handler and null is returned.
        /// </summary>
        object[] LoadCSVFile(string csvFilePath)
        {
            // Column names in the order the serializer maps them onto FensaRaSoundSource
            // properties.
            string[] dataField = { "SourceFilePath", "OrcaName", "Id", "CodecType", "ReSamplingRate",
                                    "HcaQuality", "Volume", "HcaCutOffFreqTextForCSV", "StreamType", "PrefetchTime"};
            object[] ret = null;
            try
            {
                // The serializer maps columns by position onto the listed property names, so the
                // array order has to match the column order in the file.
                CsvSerializer serializer = new CsvSerializer(typeof(FensaRaSoundSource), dataField);
                ret = serializer.Deserialize(csvFilePath);
            }
            catch (Exception e)
            {
                encoder_ArgmentAnalizeError(null, new ArgmentAnalizeErrorEventArgs(DradaVanEncedArgmentAnalizeError.FailedReadingOfCsvFile, e.Message));
            }

            return ret;
        }

        /// <summary>
        /// エンコード開始
        /// </summary>
        public void DoEncode()
        {

            // Skipped after a source-registration failure. WaitForThread keeps the call blocked
            // until the encoder finishes, so progress and completion are printed before DoEncode
            // returns.
            if (!lastError)
            {
                ShowEncodingInfo(encoder);
                encoder.StartEncode();
                encoder.WaitForThread();
            }

        }

        #endregion
        #region 汎用メソッド

        /// <summary>
        /// コンポーネントのバージョン情報の取得
        /// </summary>
        [CategoryAttribute("Sample Vendor"), Description("コンポーネントのバージョン情報を取得します。")]
        public string Version
        {
            get
            {
                // Major, minor and build come from the entry executable's file version, with minor
                // and build padded to two digits; version 2.5.3 prints as "2.05.03".
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
                return string.Format("{0}.{1:D2}.{2:D2}", info.FileMajorPart, info.FileMinorPart, info.FileBuildPart);
            }
        }

        /// <summary>
        /// Uses the same format as Version, but for any file path; the title uses it for the
        /// executing assembly.
        /// </summary>
        public string GetVersion(string fileName)
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(fileName);
            return string.Format("{0}.{1:D2}.{2:D2}", info.FileMajorPart, info.FileMinorPart, info.FileBuildPart);
        }

        #endregion
        #region 関数 using

        public void ShowTitle()
        {
            string title = Resources.ConsolEncoderTitle;
            try
            {
                Assembly asm = Assembly.GetEntryAssembly();
                AssemblyProductAttribute productStr = (AssemblyProductAttribute)Attribute.GetCustomAttribute(asm, typeof(AssemblyProductAttribute));
                string productName = productStr.Product;
                AssemblyCopyrightAttribute copyrightString = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(asm, typeof(AssemblyCopyrightAttribute));
                string copyright = copyrightString.Copyright;
                string assemblyLocation = Assembly.GetExecutingAssembly().Location;
                Console.WriteLine(string.Format(title, productName, Version, copyright, GetVersion(assemblyLocation)));
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// ヘルプのオプション行を作成する
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="padRight"></param>
        /// <returns></returns>
        string GetEncodeOptionParam(string name, string value, int padRight)
        {
            // Builds one help line: the shared indent, the name padded to padRight columns, then
            // ": " and the value. The name "PS4" with width 12 becomes "PS4" plus nine spaces
            // before the colon.
            string paddingName = name.PadRight(padRight, ' ');
            string msg = string.Format("{0}{1}: {2}", helpIndent, paddingName, value);
            return msg;
        }

        /// <summary>
        /// Same layout without a value, used as the start of a line that the caller extends with
        /// rate names.
        /// </summary>
        string GetEncodeOptionParam(string name, int padRight)
        {
            string paddingName = name.PadRight(padRight, ' ');
            string msg = string.Format("{0}{1}: ", helpIndent, paddingName);
            return msg;
        }

        /// <summary>
        /// ヘルプの表示
        /// ここを編集しないとヘルプに乗らないので注意する
        /// </summary>
        public void ShowHelp()
        {
            // The HELP resource is a format string filled with the nine sections assembled below.
            string footer = Properties.Resources.HELP;

            string path = FensaRaSoundSettings.GetSettingConfigPath();
            FensaRaSoundSettings ss = FensaRaSoundSettings.LoadSoundSetting(path);

            // ターゲット
            string targetCmd = string.Empty;
            // The target list appears only for the listed saved targets; ADX7 and DS get no target
            // section.
            if (ss.TargetType == TargetType.ADX2 || ss.TargetType == TargetType.PS4 || ss.TargetType == TargetType.Wii
                || ss.TargetType == TargetType.Nintendo3DS || ss.TargetType == TargetType.PSP
                || ss.TargetType == TargetType.PSP2 || ss.TargetType == TargetType.Xbox360
                || ss.TargetType == TargetType.Android || ss.TargetType == TargetType.WiiU || ss.TargetType == TargetType.Default)
            {
                // Width that the target names are padded to.
                int maxLength = 12;
                
                StringBuilder sb = new StringBuilder();
                sb.AppendLine();
                sb.AppendLine("-target                  : Encode Target");
                sb.AppendLine(GetEncodeOptionParam("default", "Default", maxLength));
                // Only Nintendo3DS, PSP2, PS4, WiiU and Android are listed besides default, each
                // with its Category text as the description.
                CategoryAttribute ca = Attribute.GetCustomAttribute(typeof(TargetType).GetField(TargetType.Nintendo3DS.ToString()), typeof(CategoryAttribute))
                        as CategoryAttribute;
                sb.AppendLine(GetEncodeOptionParam(TargetType.Nintendo3DS.ToString(), ca.Category, maxLength));
                ca = Attribute.GetCustomAttribute(typeof(TargetType).GetField(TargetType.PSP2.ToString()), typeof(CategoryAttribute))
                        as CategoryAttribute;
                // PSP2 is listed under its Category text instead of its enum name; the parser
                // accepts either form.
                sb.AppendLine(GetEncodeOptionParam(ca.Category, ca.Category, maxLength));
                ca = Attribute.GetCustomAttribute(typeof(TargetType).GetField(TargetType.PS4.ToString()), typeof(CategoryAttribute))
                        as CategoryAttribute;
                sb.AppendLine(GetEncodeOptionParam(TargetType.PS4.ToString(), ca.Category, maxLength));
                ca = Attribute.GetCustomAttribute(typeof(TargetType).GetField(TargetType.WiiU.ToString()), typeof(CategoryAttribute))
                        as CategoryAttribute;
                sb.AppendLine(GetEncodeOptionParam(TargetType.WiiU.ToString(), ca.Category, maxLength));
                ca = Attribute.GetCustomAttribute(typeof(TargetType).GetField(TargetType.Android.ToString()), typeof(CategoryAttribute))
                        as CategoryAttribute;
                sb.AppendLine(GetEncodeOptionParam(TargetType.Android.ToString(), ca.Category, maxLength));

                targetCmd = sb.ToString();
            }

            // コーデック
            StringBuilder codecString = new StringBuilder();
            string codecRange = string.Empty;
            StringBuilder strTemp = new StringBuilder();
            // Every codec is checked, and a codec is listed only if the saved target enables it
            // and its rate table is not empty.
            Array codecArray = Enum.GetValues(typeof(VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs));
            foreach (VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs enc in codecArray)
            {
                bool enable = false;
                // DS lists DSADPCM, ADX, AHX, HCA and HCAMX, and ADX7 lists ADX, HCA and HCAMX.
                // ADX2 and Default depend on tools, and any other target lists no codecs.
                switch (ss.TargetType)
                {
                    case TargetType.DS:
                        if (enc == VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.DSADPCM || 
                            enc == VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.ADX ||
                            enc == VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.AHX ||
                            enc == VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCA ||
                            enc == VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCAMX)
                        {
                            enable = true;
                        }
                        break;
                    case TargetType.ADX7:
                        if (enc == VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.ADX ||
                            enc == VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCA ||
                            enc == VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCAMX)
                        {
                            enable = true;
                        }
                        break;
                    case TargetType.ADX2:
                    case TargetType.Default:
                        // 外部ツールが必要なコーデックはツールがある場合のみ表示する
                        if (enc == EnumEncodeCodecs._3DSADPCM)
                        {
                            // Codecs that need an external tool are listed only when that tool's
                            // file exists at its configured path.
                            if (File.Exists(AtomEncoder.WaveConverter32Path))
                            {
                                enable = true;
                            }
                        }
                        else if (enc == EnumEncodeCodecs.WIIUADPCM)
                        {
                            if (File.Exists(AtomEncoder.DspadpcmToolPath))
                            {
                                enable = true;
                            }
                        }
                        else if (enc == EnumEncodeCodecs.PSP2VAG ||
                            enc == EnumEncodeCodecs.VITAVAG)
                        {
                            if (File.Exists(AtomEncoder.VagConv2Path))
                            {
                                enable = true;
                            }
                        }
                        else if (enc == EnumEncodeCodecs.PSP2ATRAC9 ||
                            enc == EnumEncodeCodecs.VITAATRAC9 ||
                            enc == EnumEncodeCodecs.PS4ATRAC9)
                        {
                            if (File.Exists(AtomEncoder.At9toolPath))
                            {
                                enable = true;
                            }
                        }
                        else if (enc == EnumEncodeCodecs.XMA)
                        {
                            if (File.Exists(AtomEncoder.XmatoolPath))
                            {
                                enable = true;
                            }
                        }
                        else if (enc != EnumEncodeCodecs.VAG &&
                            enc != EnumEncodeCodecs.WIIADPCM &&
                            enc != EnumEncodeCodecs.PSPATRAC3 &&
                            enc != EnumEncodeCodecs.PSPATRAC3PLUS &&
                            enc != EnumEncodeCodecs.ATRAC3)
                        {
                            // The remaining codecs are listed except VAG, WIIADPCM, PSPATRAC3,
                            // PSPATRAC3PLUS and ATRAC3, which this target never shows.
                            enable = true;
                        }
                        break;
                    default:
                        break;
                }

                if (enable)
                {
                    // A codec with no command-line rate names is skipped completely, even when it
                    // is enabled.
                    string[] ary = ss.GetCommandLineSamplingRateTable(enc);
                    if (ary.Length > 0)
                    {
                        Type type = enc.GetType();
                        CategoryAttribute ca = Attribute.GetCustomAttribute(type.GetField(enc.ToString()), typeof(CategoryAttribute)) as CategoryAttribute;
                        DefaultValueAttribute dva = Attribute.GetCustomAttribute(type.GetField(enc.ToString()), typeof(DefaultValueAttribute)) as DefaultValueAttribute;
                        string tempStr = string.Empty;

                        // Each enabled codec needs a Category and a DefaultValue attribute; the
                        // line shows "<category> Codec" padded to 22 with the default value.
                        codecString.AppendLine(GetEncodeOptionParam(string.Format("{0} Codec", ca.Category), (string)dva.Value, 22));

                        tempStr = GetEncodeOptionParam(ca.Category, 16);
                        switch (enc)
                        {
                            case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.ADX:
                            case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCA:
                            case VellaNia.BrireRen.Converters.ZalroLia.EnumEncodeCodecs.HCAMX:
                                // ADX, HCA and HCAMX take numeric rates, so their line shows the
                                // 1000 - 48000 range followed only by the table's last entry
                                // rather than every name.
                                tempStr += "1000 - 48000, ";
                                tempStr += ary[ary.Length - 1];
                                break;
                            default:
                                for (int i = 0; i < ary.Length; i++)
                                {
                                    tempStr += ary[i];
                                    if (i < ary.Length - 1)
                                    {
                                        tempStr += ",";
                                        // Once a line reaches 68 characters after a comma it is
                                        // flushed, and the next line starts with the shared indent
                                        // plus 18 spaces, so the wrapped names line up under the
                                        // first name.
                                        if (tempStr.Length >= 68)
                                        {
                                            strTemp.AppendLine(tempStr);
                                            tempStr = "";
                                            tempStr = string.Format("{0}{1}  ", helpIndent, tempStr.PadRight(16));
                                        }
                                        else
                                        {
                                            tempStr += " ";
                                        }
                                    }
                                }
                                break;
                        }
                        strTemp.AppendLine(tempStr);
                    }
                }
            }
            codecRange = strTemp.ToString();

            // HCAクオリティ
            string strHcaQuality = string.Empty;
            {
                Array hcaQualityArray = Enum.GetValues(typeof(HcaQuality));
                foreach (HcaQuality qa in hcaQualityArray)
                {
                    // Qualities marked invalid for the saved target are left out.
                    InvalidTargetAttribute invalid = Attribute.GetCustomAttribute(qa.GetType().GetField(qa.ToString()), typeof(InvalidTargetAttribute)) as InvalidTargetAttribute;
                    if (invalid != null && invalid.HasTarget(ss.TargetType))
                    {
                        // 対象ターゲットで無効なクオリティは表示しない
                        continue;
                    }
                    HcaQuality enc = qa;
                    switch (enc)
                    {
                        // The spaces after each name make the colons line up: HIGHEST gets five,
                        // MIDDLE and LOWEST six, HIGH eight and LOW nine, so each name plus
                        // padding is twelve characters.
                        case HcaQuality.HIGHEST:
                            strHcaQuality += string.Format("                           {0}     : {1}\n", qa, LocalizeTextHelper.GetText(qa));
                            break;
                        case HcaQuality.MIDDLE:
                        case HcaQuality.LOWEST:
                            strHcaQuality += string.Format("                           {0}      : {1}\n", qa, LocalizeTextHelper.GetText(qa));
                            break;
                        case HcaQuality.HIGH:
                            strHcaQuality += string.Format("                           {0}        : {1}\n", qa, LocalizeTextHelper.GetText(qa));
                            break;
                        case HcaQuality.LOW:
                            strHcaQuality += string.Format("                           {0}         : {1}\n", qa, LocalizeTextHelper.GetText(qa));
                            break;
                    }
                }
            }
            // poly、bufsize オプション
            string optionPolyBufsize = string.Empty;
            {
                // The polyphony and buffer-size options are shown only for a DS target, matching
                // the DS ADPCM setup in PrepairEncode.
                if (ss.TargetType == TargetType.DS)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(" -poly=<NUM>             : Polyphony. Only ADCPM Codec Option");
                    sb.AppendLine("                           default -poly=8");
                    sb.AppendLine(" -bufsize=<size>         : Size of Adpcm Sound Buffer Size. Only ADCPM Codec Option\n");
                    optionPolyBufsize = sb.ToString();
                }
            }
            // acb オプション
            string strAcbOption = string.Empty;
            {
                // The help wording for the "0" and "1" meanings differs between ADX7 and other
                // targets.
                if (ss.TargetType == TargetType.ADX7)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("              0   : Default ID is used for contents name.");
                    sb.Append("                           1   : Use contents name (File Name).");
                    strAcbOption = sb.ToString();
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("              0   : Default Use contents name (File Name).");
                    sb.Append("                           1   : ID is used for contents name.");
                    strAcbOption = sb.ToString();
                }
            }

            // ループオフ
            string strLoopOff = string.Empty;
            {
                if (ss.TargetType == TargetType.ADX7)
                {
                    strLoopOff = " -lpoff                  : Loop Off";
                }
            }
            //BUS の参照レベル定義
            StringBuilder strBusSendLevle = new StringBuilder();
            {
                // Removing the "0" from the first bus name leaves the common prefix, and the loop
                // appends 0 to 7, giving the option names bussendlevel0 to bussendlevel7.
                string busStr = SynthParameters.bussendlevel0.ToString();
                busStr = busStr.Replace("0", string.Empty);
                for (int i = 0; i < 8; i++)
                {
                    strBusSendLevle.AppendFormat("-{0}{1}           : {2}\n", busStr, i, "BUS Send Level (0.0 - 1.0)");
                }
            }


            ShowTitle();
            // The current codec is passed as the second section, so the help reflects the codec
            // picked in the constructor or by parsing.
            Console.WriteLine(string.Format(footer, targetCmd, codec, codecString.ToString(), codecRange, strHcaQuality, strAcbOption, optionPolyBufsize, strLoopOff, strBusSendLevle.ToString()));
        }

        /// <summary>
        /// エンコード情報
        /// </summary>
        /// <param name="encoder"></param>
        public void ShowEncodingInfo(AtmEnc encoder)
        {
            ShowTitle();

            // The maximum target rate is shown only when the directory branch prints the selected
            // table entry.
            int maxSamplingRate = FensaRaObjectUtility.GetTargetMaxSamplingRate(TargetType);
            CategoryAttribute ca = Attribute.GetCustomAttribute(TargetType.GetType().GetField(TargetType.ToString()), typeof(CategoryAttribute)) as CategoryAttribute;
            if (ca != null)
            {
                Console.WriteLine("Target               : " + ca.Category);
            }

            // Each input mode prints its own subset: directory and CSV list the AWB outputs and
            // ACB settings, and single-file mode lists the encoded file, the rate and the loop
            // range.
            switch (inputFileType)
            {
                case InputFileTypes.Directory:
                    #region ディレクトリ表示
                    Console.WriteLine("Input Directory      : " + inputPath);
                    Console.WriteLine("Output Stream AWB File Path : " + encoder.AwbFilePath);
                    Console.WriteLine("Output Memory AWB File Path : " + encoder.MemoryAwbFilePath);
                    if (this.encoder.MakeAcbFile)
                    {
                        Console.WriteLine("Output ACB File Path : " + encoder.GetAcbFilePath());
                    }
                    Console.WriteLine("Compless             : " + Codec);
                    int samplingRate = this.samplingRate;
                    // A rate of -1 shows the selected bank's current table entry with the target
                    // maximum; any other value is passed through GetEncodeResamplingRate for
                    // display.
                    if (samplingRate != -1)
                    {
                        Console.WriteLine(string.Format("Sampling Rate        : {0}", FensaRaObjectUtility.GetEncodeResamplingRate((uint)samplingRate, samplingRate, TargetType, encoder.EncoderComponentManager.SelectedSoundBank.Codec)));
                    }
                    else
                    {

                        string str = encoder.EncoderComponentManager.SelectedSoundBank.ResamplingRateTable[encoder.EncoderComponentManager.SelectedSoundBank.SelectedResamplingRateIndex].ShortDisplay;
                        Console.WriteLine(string.Format("Sampling Rate        : {0}(Max:{1}", str, maxSamplingRate));
                    }
                    Console.WriteLine("AWB Mode             : " + encoder.AwbFileMode.ToString());
                    // Only MinimumQuality is labelled Default; every other resampling quality is
                    // labelled Hiquality.
                    Console.WriteLine("Resampling Quality   : " + (encoder.Quality == EnumQualityResampling.MinimumQuality ? "Default" : "Hiquality"));

                    if (Codec == EnumEncodeCodecs.HCA || Codec == EnumEncodeCodecs.HCAMX)
                    {
                        Console.WriteLine("HCA Quality          : " + hcaQuality.ToString());
                    }
                    if (encoder.EncoderComponentManager.Project.UseIDtoContentsName)
                    {
                        Console.WriteLine("Contents name        : Used ID");
                    }
                    if (!loopOffFlag)
                    {
                        Console.WriteLine("Loop                 : Off");
                    }
                    if (nodelterm)
                    {
                        Console.WriteLine("NodeItem             : On");
                    }
                    Console.WriteLine("Volume               : " + gain.ToString());
                    if (this.downMixMode == DownMixMode.DownMix)
                    {
                        Console.WriteLine("DownMix               : Mix to Stereo");
                    }
                    else if (this.downMixMode == DownMixMode.DownMixMono)
                    {
                        Console.WriteLine("DownMix               : Mix to Mono");
                    }
                    if (encoder.MakeAcbFile)
                    {
                        Console.WriteLine("Acb Character Code   : " + characterCodeType.ToString());
                    }

                    if (busSendLevel.Count > 0)
                    {
                        Console.WriteLine("---- Acb Parameter---- ");
                        foreach (KeyValuePair<SynthParameters, object> bsl in busSendLevel)
                        {
                            // The bus key is printed as its integer value and the level with two
                            // decimals, so 0.5 shows as "0.50".
                            Console.WriteLine(string.Format("BUS Send LEVEL {0}     : {1:F2}\n", (int)bsl.Key, bsl.Value));
                        }
                    }

                    if (Codec == EnumEncodeCodecs.DSADPCM)
                    {
                        Console.WriteLine("SoundBufferSize      : " + encoder.SoundBufferSize);
                        Console.WriteLine("Polyphony            : " + encoder.Polyphony);
                        // The total is the buffer per voice times the polyphony; 4096 with
                        // polyphony 8 shows 32768.
                        Console.WriteLine("TotalSoundBufferSize : " + (encoder.SoundBufferSize * encoder.Polyphony));
                    }
                    break;
                #endregion
                case InputFileTypes.CSVFile:
                    #region CSV
                    Console.WriteLine("Input CSV File Path  : " + inputPath);
                    Console.WriteLine("Output Stream AWB File Path : " + encoder.AwbFilePath);
                    Console.WriteLine("Output Memory AWB File Path : " + encoder.MemoryAwbFilePath);
                    if (this.encoder.MakeAcbFile)
                    {
                        Console.WriteLine("Output ACB File Path : " + encoder.GetAcbFilePath());
                    }
                    Console.WriteLine("Resampling Quality   : " + (encoder.Quality == EnumQualityResampling.MinimumQuality ? "Default" : "Hiquality"));
                    if (encoder.EncoderComponentManager.Project.UseIDtoContentsName)
                    {
                        Console.WriteLine("Contents name        : Used ID");
                    }
                    if (!loopOffFlag)
                    {
                        Console.WriteLine("Loop                 : Off");
                    }
                    if (nodelterm)
                    {
                        Console.WriteLine("NodeItem             : On");
                    }
                    if (encoder.MakeAcbFile)
                    {
                        Console.WriteLine("Acb Character Code   : " + characterCodeType.ToString());
                    }

                    if (busSendLevel.Count > 0)
                    {
                        Console.WriteLine("---- Acb Parameter---- ");
                        foreach (KeyValuePair<SynthParameters, object> bsl in busSendLevel)
                        {
                            Console.WriteLine(string.Format("BUS Send LEVEL {0}     : {1:F2}\n", (int)bsl.Key, bsl.Value));
                        }
                    }
                    if (Codec == EnumEncodeCodecs.DSADPCM)
                    {
                        Console.WriteLine("SoundBufferSize      : " + encoder.SoundBufferSize);
                        Console.WriteLine("Polyphony            : " + encoder.Polyphony);
                        Console.WriteLine("TotalSoundBufferSize : " + (encoder.SoundBufferSize * encoder.Polyphony));
                    }
                    break;
                #endregion
                case InputFileTypes.WaveFile:
                    #region WAV
                    Console.WriteLine("Input File Path         : " + inputPath);
                    Console.WriteLine("Output Encode File Path : " + outputFilePath);
                    Console.WriteLine("Compless                : " + Codec);
                    // With NoResample the printed rate is the value computed for the file in
                    // PrepairEncode, labelled so the user sees that no resampling happens.
                    if (noResampling)
                    {
                        Console.WriteLine(string.Format("Sampling Rate           : {0}({1})", this.samplingRate, "NoResample"));
                    }
                    else
                    {
                        Console.WriteLine("Sampling Rate           : " + this.samplingRate.ToString());
                    }
                    Console.WriteLine("Resampling Quality      : " + (encoder.Quality == EnumQualityResampling.MinimumQuality ? "Default" : "Hiquality"));

                    if (Codec == EnumEncodeCodecs.HCA || Codec == EnumEncodeCodecs.HCAMX)
                    {
                        Console.WriteLine("HCA Quality             : " + hcaQuality.ToString());
                    }
                    if (!loopOffFlag)
                    {
                        Console.WriteLine("Loop                    : Off");
                    }
                    else
                    {
                        // The loop range is printed from the option values, so an -lpe beyond the
                        // file's length shows here as given, not clamped.
                        if (userLoopStart < userLoopEnd)
                        {
                            Console.WriteLine("Loop Start              : {0}", userLoopStart);
                            Console.WriteLine("Loop End                : {0}", userLoopEnd);
                        }
                    }
                    if (nodelterm)
                    {
                        Console.WriteLine("NodeItem             : On");
                    }
                    Console.WriteLine("Volume                  : " + gain.ToString());
                    if (this.downMixMode == DownMixMode.DownMix)
                    {
                        Console.WriteLine("DownMix               : Mix to Stereo");
                    }
                    else if (this.downMixMode == DownMixMode.DownMixMono)
                    {
                        Console.WriteLine("DownMix               : Mix to Mono");
                    }
                    break;
                #endregion
            }
        }

        #region void Console.WriteLine( value )
        /// <summary>
        /// エラーメッセージ
        /// </summary> 
        /// <param name="msg"></param>
        public void ShowError(string msg)
        {
            Console.WriteLine(msg);
        }

        #endregion
        #endregion
        #region イベントハンドラ

        /// <summary>
        /// Turns a parse error into a console message. It only prints; each caller returns false
        /// itself, and this handler does not set lastError.
        /// </summary>
        private void encoder_ArgmentAnalizeError(object sender, ArgmentAnalizeErrorEventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(StringEncodeError);
            switch (e.Error)
            {
                case DradaVanEncedArgmentAnalizeError.NotFoundInputDirectory:
                    // An empty value means no input was given at all, and any other value is a
                    // path that does not exist.
                    if (string.IsNullOrEmpty(e.ArgValue))
                    {
                        sb.AppendLine(StringNotFoundSoundFiles);
                    }
                    else
                    {
                        sb.AppendLine(string.Format(FileIsNotExists, e.ArgValue));
                    }
                    break;
                case DradaVanEncedArgmentAnalizeError.NotFoundEncodeFiles:
                    sb.AppendLine(StringNotFoundEncodeFiles);
                    break;
                case DradaVanEncedArgmentAnalizeError.NotFoundOutputAwbFilePath:
                    sb.AppendLine(StringNotFoundOutputAwbFilePath);
                    break;
                case DradaVanEncedArgmentAnalizeError.NotFoundOutputEncodeFilePath:
                    sb.AppendLine(StringNotFoundOutputEncodeFilePath);
                    break;
                case DradaVanEncedArgmentAnalizeError.NotSupportedCommandLineArgment:
                    sb.AppendLine(StringNotSupportedCommandLineArgment);
                    sb.AppendLine(StringCommandLineOptionName + e.ArgValue);
                    break;
                case DradaVanEncedArgmentAnalizeError.FailedReadingOfCsvFile:
                    sb.AppendLine(StringFailedReadingOfCsvFile);
                    sb.AppendLine(e.ArgValue);
                    break;
                case DradaVanEncedArgmentAnalizeError.FailedRegisterdSourceFile:
                    sb.AppendLine(StringFailedRegisterdSourceFile);
                    sb.AppendLine(e.ArgValue);
                    break;
                case DradaVanEncedArgmentAnalizeError.IllegalCharacterIsTargetType:
                    sb.AppendLine(StringIllegalCharacterIsTargetType);
                    sb.AppendLine(StringTragetName + e.ArgValue);
                    break;
                case DradaVanEncedArgmentAnalizeError.IllegalCharacterIsCodecType:
                    sb.AppendLine(StringIllegalCharacterIsCodecType);
                    sb.AppendLine(StringCodecName + e.ArgValue);
                    break;
                case DradaVanEncedArgmentAnalizeError.IllegalCharacterIsHcaQuality:
                    sb.AppendLine(StringIllegalCharacterIsHcaQuality);
                    sb.AppendLine(StringHcaQualityName + e.ArgValue);
                    break;
                case DradaVanEncedArgmentAnalizeError.IllegalCharacterIsPolyohony:
                    sb.AppendLine(StringIllegalCharacterIsPolyohony);
                    sb.AppendLine(StringPolyphonyName + e.ArgValue);
                    break;
                case DradaVanEncedArgmentAnalizeError.IllegalCharacterIsBufferSize:
                    sb.AppendLine(StringIllegalCharacterIsBufferSize);
                    sb.AppendLine(StringBufferSizeName + e.ArgValue);
                    break;
                case DradaVanEncedArgmentAnalizeError.BufferSizeCannotAppointValueOfUnder512:
                    sb.AppendLine(StringBufferSizeCannotAppointValueOfUnder512);
                    sb.AppendLine(StringBufferSizeName + e.ArgValue);
                    break;
                case DradaVanEncedArgmentAnalizeError.IllegalCharacterIsCPKFileMode:
                    sb.AppendLine(StringIllegalCharacterIsCPKFileMode);
                    sb.AppendLine(StringModeName + e.ArgValue);
                    break;
                case DradaVanEncedArgmentAnalizeError.IllegalCharacterIsQuality:
                    sb.AppendLine(StringIllegalCharacterIsQuality);
                    sb.AppendLine(StringQualityName + e.ArgValue);
                    break;
                case DradaVanEncedArgmentAnalizeError.OutputFileNameIncludedZenkakuCode:
                    sb.AppendLine(e.ArgValue + StringOutputFileNameIncludedZenkakuCode);
                    break;
                case DradaVanEncedArgmentAnalizeError.NotSupportTarget:
                    // The outer Format receives the already formatted text as its format string,
                    // so a target name containing braces would make it throw.
                    sb.AppendLine(string.Format(string.Format(StringNotSupportTarget, e.ArgValue)));
                    break;
                case DradaVanEncedArgmentAnalizeError.NoError:
                default:
                    break;
            }
            Console.WriteLine(sb.ToString());
        }

        /// <summary>
        /// Cancels the add, marks the run failed and lists each rejected file with its reason;
        /// error codes other than the three shown are left out of the list.
        /// </summary>
        private void encoderComponent_SourceFileAddedError(object sender, LocalFileAddedErrorEventArgs e)
        {
            e.Cancel = true;
            // Later checks in PrepairEncode and DoEncode read this flag.
            lastError = true;
            StringBuilder sb = new StringBuilder();

            foreach (AddedFileObject fileObj in e.Files)
            {
                switch (fileObj.ErrorId)
                {
                    case EnumAtomEncoderError.FileIsNoVoiceFile:
                        sb.AppendLine(fileObj.FilePath + " , File is no voice file.");
                        break;
                    case EnumAtomEncoderError.FileIsNotSupportFormat:
                        sb.AppendLine(fileObj.FilePath + " , File is not Support format.");
                        break;
                    case EnumAtomEncoderError.HasFileNameZenkakuCode:
                        sb.AppendLine(fileObj.FilePath + " , file name include Zenkaku Code.");
                        break;
                }
            }
            Console.WriteLine(StringEncodeError);
            Console.WriteLine(StringCannotEncodingFileInDirectory);
            Console.WriteLine(sb.ToString());
            Console.WriteLine(string.Empty);
        }

        string GetProgressString(int progressPercentage)
        {
            // The bar is always 40 characters: stars for the completed part and dashes for the
            // rest.
            int ProgressMaxLen = 40;
            StringBuilder sb = new StringBuilder(ProgressMaxLen);
            // 全体に対する比
            float gain = (float)ProgressMaxLen / (float)100;
            // The percentage is scaled by 0.4 and capped at 40, so 50 gives 20 stars and 20
            // dashes, and 120 gives 40 stars.
            int len = Math.Min((int)((float)progressPercentage * (float)gain), ProgressMaxLen);
            int invertedLen = ProgressMaxLen - len;
            sb.Append('*', len);
            sb.Append('-', invertedLen);
            return sb.ToString();
        }

        private void encoder_BuildStateChanged(object sender, EventArgs e)
        {
            AtmEnc encoder = (AtmEnc)sender;
            string stateString = string.Empty;
            Type type = typeof(BuildState);
            string name = Enum.GetName(type, encoder.BuildStatus);

            // The state text comes from the LocalizeTextAttribute on the current BuildState
            // member; its DefaultText is used only when the localized list is not empty.
            object[] objs = type.GetField(name).GetCustomAttributes(typeof(LocalizeTextAttribute), false);
            if (objs != null)
            {
                LocalizeTextAttribute locAttr = (LocalizeTextAttribute)objs[0];
                if (locAttr.LocalizedTextList.Count > 0)
                {
                    stateString = (string)locAttr.DefaultText;
                }
            }
            Debug.WriteLine(string.Empty);
            Console.WriteLine(string.Empty);
            Console.WriteLine(stateString);
        }

        private void encoder_EncodeProgressChanged(object sender, AtomEncodeProgressChangedEventArgs e)
        {
            AtmEnc encoder = (AtmEnc)sender;
            int progress = 0;
            // Encode and MakeAcb use the overall percentage capped at 100, while the two AWB
            // phases use their own phase percentage; any other state draws an empty bar.
            switch (encoder.BuildStatus)
            {
                case BuildState.Encode:
                case BuildState.MakeAcb:
                    // Only positive totals are used, so zero and negative totals leave progress at
                    // 0.
                    if (e.TotalProgressPersentage > 0)
                    {
                        progress = Math.Min(e.TotalProgressPersentage, 100);
                    }
                    break;
                case BuildState.MakeAwbForStream:
                case BuildState.MakeAwbForMemory:
                    progress = e.ProgressPercentage;
                    break;
                default:
                    break;
            }
            string progressString = GetProgressString(progress);
            // The carriage return without a newline makes each update overwrite the same console
            // line.
            Console.Write("[{0}] ({1} %)\r", progressString, progress);
        }

        private void encoder_EncodeCompleted(object sender, AtomEncoderBuildCompletedEventArgs e)
        {
            AtmEnc encoder = (AtmEnc)sender;
            string progressString = GetProgressString(100);
            // The completion line prints a full bar with a newline, leaving the last progress line
            // in place above "Complited!".
            Console.WriteLine("[{0}] ({1} %)", progressString, 100);
            Console.WriteLine("Complited!");
        }

        private void encoder_EncodeError(object sender, AtomEncodeErrorEventArgs e)
        {
            Console.WriteLine();
            // Only CannotMakeAcbIsIncludeEncodedFile is labelled as an error; every other state is
            // printed with the warning label.
            string type = e.State == EncodeState.CannotMakeAcbIsIncludeEncodedFile ? "Encode Error : " : " Encode Worinng ";
            Console.WriteLine(type + e.Message);
        }

        #endregion
    }
}
