/*
 * Converts an audio source file into one of many output codecs, with one configurable instance
 * carrying the settings from one call to the next. Encode clears the read-only flag on the output,
 * checks that the source exists and dispatches on the codec. Most codec paths first render a
 * 16-bit PCM WAV temp file through GenarateWaveform and WriteSamples, which apply channel
 * selection or mixing, volume, resampling, optional intro and outro silence, loop trimming and
 * loop-block alignment. That file then goes to an in-process encoder class or to an external tool
 * found next to the assembly. Progress is reported on one 0–100 scale split into thirds for
 * reading, resampling and writing, and errors go through OnEncodeError, which also records
 * LastErrorMessage. Several paths rewrite ChannelMixMode, and the temp-file writers rewrite the
 * loop start and end fields, so these values carry into later calls on the same instance until
 * Initialize runs.
 */
namespace VellaNia.BrireRen.Converters.ZalroLia
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Reflection;
    using VellaNia.BrireRen.Converters.ZalroLia.Utility;
    using VellaNia.BrireRen.Audio.Media.IO;
    using VellaNia.BrireRen.Audio.Media.IO.Vag;
    using VellaNia.BrireRen.Audio.Media.IO.Wave;
    using System.Text;
    using VellaNia.BrireRen.Audio.Media.IO.HCA;
    using VellaNia.BrireRen.Audio.Media.IO.Raw;
    using VellaNia.BrireRen.Audio.Media.IO.Atrac3;
    using VellaNia.BrireRen.Audio.Media.IO.HeVag;
    using VellaNia.BrireRen.Audio.Media.IO.Atrac9;
    using VellaNia.BrireRen.Audio.Media.IO.DspAdpcm;
    using VellaNia.BrireRen.Audio.Media.IO.Xma;
    using VellaNia.BrireRen.Audio.Media.IO.AAC;
    using HcaQuality = VellaNia.BrireRen.Audio.Media.IO.HCA.Quality;

    /// <summary>
    /// This class allow you to encodes a source file to the specified encoded format.
    /// </summary>
    public class AtomEncoder : IDisposable
    {
        /// <summary>
        /// External tool file names. The lazily cached path properties further down join each one
        /// with the executing assembly's directory through GenerateEncoderPath, so the tools must
        /// sit beside this library rather than on the system path.
        /// </summary>
        public const string At3ToolExe = "at3tool.exe";
        public const string At9ToolExe = "at9tool.exe";
        public const string WaveConverter32Exe = "ctr_WaveConverter32.exe";

        /// <summary>
        /// Unity gain. ReadWriteSample skips its separate volume pass only when Volume is exactly
        /// this value and the input and output channel counts match; the mixing path always passes
        /// the gain through.
        /// </summary>
        public const float DefaultVolume = 1.0f;

         /// <summary>
        /// This constant is dividing 1.0 by the two approximate square roots and 
        /// obtain the multiplier that maintain the stereo volume when converting 
        /// it from stereo to monaural.
        /// </summary>
        public const double SplitVoice  = 0.7071;

        protected bool disposed = false;

        #region Events Definition

        /// <summary>
        /// This event is raised when progress changes.
        /// </summary>
        [Category("非同期")]
        [Description("エンコードの進捗が変更されたときに発生します。")]
        public event AtomEncodeProgressChangedEventHandler EncodeProgressChnaged = null;
        /// <summary>
        /// This event is raised when progress changes.
        /// </summary>
        /// <param name="e">Returns the progress information.</param>
        protected void OnEncodeProgressChanged(AtomEncodeProgressChangedEventArgs e)
        {
            // Handlers run synchronously inside whichever encoding step reports progress, so a
            // slow handler slows the encode itself.
            if (EncodeProgressChnaged != null)
            {
                this.EncodeProgressChnaged(this, e);
            }
        }
        /// <summary>
        /// This event is raised when encodeing error occurs.
        /// </summary>
        [Category("非同期")]
        [Description("エンコード中にエラーが発生したときに発生します。")]
        public event AtomEncodeErrorEventHandler EncodeError = null;
        /// <summary>
        /// This event is raised when encodeing error occurs.
        /// </summary>
        /// <param name="e">Returns the encoding error information.</param>
        protected void OnEncodeError(AtomEncodeErrorEventArgs e)
        {
            // The message is stored before the event fires, so LastErrorMessage holds the latest
            // error text even when no handler is attached.
            lastErrorMessage = e.Message;
            if (EncodeError != null)
            {
                this.EncodeError(this, e);
            }
        }
        /// <summary>
        /// This event is raised to process each block of samples.
        /// </summary>
        public event ProcessReplacingEventHandler ProcessReplacing;
        /// <summary>
        /// This event is raised to process each block of samples.
        /// </summary>
        /// <param name="inputs">Input samples.</param>
        /// <param name="outputs">Output samples.</param>
        /// <param name="blockSize">Number of samples per channel.</param>
        protected void OnProcessReplacing(double[][] inputs, double[][] outputs, int blockSize)
        {
            // Callers pass the same arrays as inputs and outputs, so a handler edits the block in
            // place before it is resampled and written. blockSize is the full buffer length (8192
            // in WriteSamples, 1024 in the split writer), not the number of valid samples read in
            // the current block.
            if (ProcessReplacing != null)
            {
                ProcessReplacing(this, inputs, outputs, blockSize);
            }
        }

        #endregion //Events Definition

        #region Constructors and Destructors
        /// <summary>
        /// Construcrot for AtomEncoder.
        /// </summary>
        public AtomEncoder()
        {
        }
        /// <summary>
        /// Releases the resources of AtomEncoder.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases the resources of AtomEncoder.
        /// </summary>
        /// <param name="disposing">Disposing flag.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the tag and user-data references are cleared. Readers, writers, converters and
            // external processes are opened and disposed inside each encoding call, not held on
            // the instance.
            this.tag = null;
            this.userData = null;

            disposed = true;
        }
        /// <summary>
        /// Destructor for AtomEncoder.
        /// </summary>
        ~AtomEncoder()
        {
            // The finalizer passes false, but Dispose(bool) does the same work either way and only
            // drops the two references.
            this.Dispose(false);
        }
        #endregion

        #region Get And Set Properties
        private string lastTempFileName = string.Empty;
        private string lastErrorMessage = string.Empty;
        /// <summary>
        /// Resampling quality, cast to int and handed to SamplingRateConverterEx.Initialize
        /// whenever the source and target rates differ.
        /// </summary>
        private EnumQualityResampling quality = EnumQualityResampling.MinimumQuality;
        /// <summary>
        /// Read by GetReadSampleFrame. When true and a wrapping loop gets its tail appended, the
        /// main read stops at the loop end instead of the file end.
        /// </summary>
        private bool trimLoopEnd = true;
        /// <summary>
        /// Chooses between unique names in the system temp folder and fixed _Temp\_tmpN.wav names
        /// beside the assembly. It also gates every deletion done by DeleteTempFile.
        /// </summary>
        private bool useTempFolder = true;
        private float volume = DefaultVolume;

        /// <summary>
        /// A error message of the last occurred to get.
        /// </summary>
        public string LastErrorMessage
        {
            get { return lastErrorMessage; }
        }
        /// <summary>
        /// Get an file path of the source file.
        /// </summary>
        public string SourceFilePath
        {
            get { return sourceFilePath; }
        }
        /// <summary>
        /// Get an file path of the output file.
        /// </summary>
        public string OutputFilePath
        {
            get { return outputFilePath; }
        }
        /// <summary>
        /// The type of encoded codec.
        /// </summary>
        public EnumEncodeCodecs Codec
        {
            get { return this.codec; }
            set { this.codec = value; }
        }

        /// <summary>
        /// Resampling quality used by WriteSamples, CreateSplitTempFile and EncodeToImaAdpcm2 when
        /// they create a sampling-rate converter.
        /// </summary>
        public EnumQualityResampling Quality
        {
            get { return this.quality; }
            set { this.quality = value; }
        }
        /// <summary>
        /// Get an ressampling rate hertz value. If zero it is the original.
        /// </summary>
        public int ResamplingRate
        {
            // Written by SetInfo on every encode. WriteSamples compares it with the reader's rate
            // to decide whether a converter is needed, and it is also the rate given to every temp
            // and output writer.
            get { return resamplingRate; }
        }
        /// <summary>
        /// Get the loop interpretation mode of file.
        /// </summary>
        public LoopInterpretation LoopInterpretation
        {
            get { return loopInterpretation; }
        }

        /// <summary>
        /// Set to true by the Encode overloads that take loop points and set back to false only by
        /// Initialize. While true, GetLoopSetting and GetResamplingLoopSetting use LoopStart and
        /// LoopEnd and ignore the file's markers.
        /// </summary>
        private bool RepleaseLoopPoint
        {
            get { return repleaseLoopPoint; }
            set { this.repleaseLoopPoint = value; }
        }
        /// <summary>
        /// The start position of the loop point.
        /// </summary>
        public long LoopStart
        {
            // WriteSamples and CreateSplitTempFile overwrite this field with the loop start they
            // actually wrote, in output-rate frames, or with 0 when not looping. Reading it after
            // an encode therefore returns that value rather than what the caller set.
            get { return loopStart; }
            set { loopStart = value; }
        }
        /// <summary>
        /// The end position of the loop point. If -1, it is the end position of the file.
        /// </summary>
        public long LoopEnd
        {
            // Also overwritten after each temp-file render. WriteSamples stores the exclusive,
            // block-aligned end and CreateSplitTempFile stores the resampled end. With the
            // override flag still set, the next encode starts from these stored values.
            get { return loopEnd; }
            set { loopEnd = value; }
        }
        /// <summary>
        /// If true, it does not insert the silence at the fold in loop playback. 
        /// （ The setting of onoff of the Nodelterm command of the existing encoder ） 
        /// </summary>
        public bool Nodelterm
        {
            // When true, WriteSamples appends no samples after the loop end, and
            // GetReadSampleFrame reads the whole file instead of stopping at the loop end.
            get { return nodelterm; }
            set { nodelterm = value; }
        }
        /// <summary>
        /// If true, it decodes at the stereo output.
        /// </summary>
        public bool MonoToSrereo
        {
            get { return channelMixMode == EnumChannelMixMode.MonoToStereo; }
            set 
            {
                // Setting true always selects MonoToStereo. Setting false resets the mode to None
                // only when MonoToStereo was active and leaves any other mode untouched.
                if (value)
                {
                    this.channelMixMode = EnumChannelMixMode.MonoToStereo; 
                }
                else if (channelMixMode == EnumChannelMixMode.MonoToStereo)
                {
                    channelMixMode = EnumChannelMixMode.None;
                }
            }
        }
        /// <summary>
        /// Get an channel mix mode.
        /// </summary>
        public EnumChannelMixMode ChannelMixMode
        {
            // The mono-only paths (AHX, 3DS, VAG, HE-VAG, IMA ADPCM, Wii ADPCM) change
            // DownMixToStereo to DownMixToMono and None to StereoToMono through this property and
            // never restore it. The changed mode therefore persists into later encodes with other
            // codecs.
            get { return channelMixMode; }
            set { channelMixMode = value; }
        }
        /// <summary>
        /// Get an end-trimming information.
        /// </summary>
        public bool TrimLoopEnd
        {
            get { return this.trimLoopEnd; }
            set { this.trimLoopEnd = value; }
        }

        /// <summary>
        /// Get an user-specific data and parameter.
        /// </summary>
        public object UserData
        {
            // Set only through the parameterised Initialize. Encode() passes it on as the
            // codec-specific argument: quality, bit rate, compression mode, bit-allocation pattern
            // or option data, depending on the codec.
            get { return this.userData; }
        }

        /// <summary>
        /// 一時ファイル保存先フォルダを取得する。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string TempFileDirectory
        {
            get
            {
                // The folder is not created here. GenarateWaveform and the split-file writer call
                // Directory.CreateDirectory on the output's folder before writing, which creates
                // it on first use.
                string assemblyPath = Assembly.GetExecutingAssembly().Location;
                string tempFolder = Path.Combine(Path.GetDirectoryName(assemblyPath), "_Temp");
                return tempFolder;
            }
        }
        /// <summary>
        /// コンバート時に一時フォルダ(追加設計)を使うかどうかを取得/設定します。
        /// </summary>
        public bool UseTempFolder
        {
            get { return this.useTempFolder; }
            set { this.useTempFolder = value; }
        }

        private object sourceObject;
        /// <summary>
        /// Get/Set a SourceObject.
        /// </summary>
        public object SourceObject
        {
            // Forwarded unchanged into the arguments of every progress event; no encoding logic
            // reads it.
            get { return sourceObject; }
            set { this.sourceObject = value; }
        }
        private EncodeState encodingStatus;
    
        /// <summary>
        /// エンコード状態を取得する。
        /// </summary>
        public EncodeState EncodingStatus
        {
            // No Encode call resets this value; the paths assign it only on specific outcomes.
            // After a success it can still hold an earlier state, and error events raised for
            // zero-length output reuse whatever value it holds.
            get { return encodingStatus; }
            private set { encodingStatus = value; }
        }
        /// <summary>
        /// ゲインをセットする。
        /// </summary>
        [DefaultValue(typeof(float), "1.0f")]
        public float Volume
        {
            // Linear gain applied while samples are read, through ChangeVolume or MixChannel in
            // the temp-file writers and through ChangeGain in EncodeToImaAdpcm2.
            get { return volume; }
            set { this.volume = value; }
        }
        /// <summary>
        /// HCAの暗号キー
        /// </summary>
        public ulong KeyCode
        {
            get
            {
                // Forwarded as the encryption number or key to the ADX, AHX, HCA and AAC encoders.
                // ToKeyCode converts decimal text into this value.
                return this.keyCode;
            }
            set
            {
                this.keyCode = value;
            }
        }
        /// <summary>
        /// ループ長の調整を外部ツールで行うかどうかを取得/設定します。
        /// </summary>
        public bool LoopAdjust
        {
            // Consulted only for HCAMX. When true, EncodeToHca passes no block boundary to
            // WriteSamples and LoopAdjuster.exe rescales the rendered loop afterwards instead.
            get { return this.loopAdjust; }
            set { this.loopAdjust = value; }
        }
        /// <summary>
        /// 有効な入力チャンネル番号を取得/設定します。
        /// </summary>
        public int[] ActiveInputChannelNumbers
        {
            // Passed to GetOutputChannels and MixChannel, which decide how many source channels
            // reach the temp file and which ones.
            get { return this.activeInputChannelNumbers; }
            set { this.activeInputChannelNumbers = value; }
        }
        /// <summary>
        /// 追加のエンコードパラメータを取得/設定します。
        /// </summary>
        public IEncodeParam[] EncodeParams
        {
            // Searched by type through GetEncodeParam. WriteSamples looks here for the intro and
            // outro silence parameters.
            get { return this.encodeParams; }
            set { this.encodeParams = value; }
        }
        /// <summary>
        /// Get/Set a user tag.
        /// </summary>
        public object Tag
        {
            get { return this.tag; }
            set { this.tag = value; }
        }
        /// <summary>
        /// HCAのエンコードにLite版のエンコーダを使うかどうかを取得/設定します。
        /// </summary>
        public bool IsLiteEncode
        {
            // Selects HcaEncoderLite instead of HcaEncoder, both for the executable-existence
            // check and for the encoder instance that EncodeToHca creates.
            get { return this.isLiteEocode; }
            set { this.isLiteEocode = value; }
        }
        /// <summary>
        /// ループとして扱わないマーカー文字列を取得/設定します。
        /// </summary>
        public string[] MarkerCharacterOutsideForLoop
        {
            // Given to the reader in GenarateWaveform and GenarateRawWave before OpenRead.
            // CreateSplitTempFile does not set it on its reader.
            get { return this.markerCharacterOutsideForLoop; }
            set { this.markerCharacterOutsideForLoop = value; }
        }

        #endregion

        #region Encoding Parameters

        private string sourceFilePath;
        private string outputFilePath;
        private EnumEncodeCodecs codec;
        /// <summary>
        /// Target rate in Hz. SetInfo stores it, and WriteSamples reads this field rather than a
        /// parameter, so it must be set before any temp file is rendered.
        /// </summary>
        private int resamplingRate;
        private LoopInterpretation loopInterpretation;
        private bool repleaseLoopPoint;
        private long loopStart;
        private long loopEnd;
        private bool nodelterm;
        private EnumChannelMixMode channelMixMode;
        private object userData;

        ulong keyCode;

        private bool loopAdjust;
        private int[] activeInputChannelNumbers;
        private IEncodeParam[] encodeParams;
        private object tag;
        private bool isLiteEocode;
        private string[] markerCharacterOutsideForLoop;

        /// <summary>
        /// Initialize the encoder parameter data.
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="outputFilePath"></param>
        /// <param name="resamplingRate"></param>
        private void SetInfo(string sourceFilePath, string outputFilePath, int resamplingRate)
        {
            // Every encoding path calls this first, so progress events and WriteSamples see this
            // call's paths and rate even when a public EncodeToX method is called directly instead
            // of through Encode.
            this.sourceFilePath = sourceFilePath;
            this.outputFilePath = outputFilePath;
            this.resamplingRate = resamplingRate;
        }
        /// <summary>
        /// Initialize the parameter.
        /// </summary>
        public void Initialize()
        {
            // Restores DSADPCM defaults. This overload leaves EncodingStatus, LoopAdjust,
            // TrimLoopEnd, UseTempFolder, the active-channel list, the encode parameters and the
            // marker filter as they were.
            this.sourceFilePath = string.Empty;
            this.outputFilePath = string.Empty;
            this.codec = EnumEncodeCodecs.DSADPCM;
            this.quality = EnumQualityResampling.MinimumQuality;
            this.resamplingRate = 0;
            this.loopInterpretation = LoopInterpretation.UseAllMarkers;

            this.userData = null;
            this.volume = DefaultVolume;
            this.repleaseLoopPoint = false;
            this.loopStart = 0;
            this.loopEnd = 0;
            this.isLiteEocode = false;
            keyCode = 0;
            channelMixMode = EnumChannelMixMode.None;
        }
        /// <summary>
        /// Initialize the parameter.
        /// </summary>
        public void Initialize(string sourceFilePath, string outputFilePath, EnumEncodeCodecs codec, EnumQualityResampling quality, int resamplingRate, LoopInterpretation loopInterpretation, object userData)
        {
            // Unlike the parameterless overload, this one also sets EncodingStatus back to Ready.
            // It clears the loop override, so the file's own markers apply again.
            this.sourceFilePath = sourceFilePath;
            this.outputFilePath = outputFilePath;
            this.codec = codec;
            this.quality = quality;
            this.userData = userData;
            this.resamplingRate = resamplingRate;
            this.loopInterpretation = loopInterpretation;
            repleaseLoopPoint = false;
            loopStart = 0;
            loopEnd = 0;
            volume = DefaultVolume;
            this.isLiteEocode = false;
            keyCode = 0;
            channelMixMode = EnumChannelMixMode.None;
            this.encodingStatus = EncodeState.Ready;
        }

        public static ulong ToKeyCode(string keyText)
        {
            // Parses decimal text only. Null, empty, non-numeric, hexadecimal, negative and
            // out-of-range text all give 0, because TryParse fails and its out value is then
            // forced to 0.
            ulong keyCode = 0;
            if (!string.IsNullOrEmpty(keyText))
            {
                if (!ulong.TryParse(keyText, out keyCode))
                {
                    keyCode = 0;
                }
            }
            return keyCode;
        }

        /// <summary>
        /// Encode from the source file to the output file based on the parameter.
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="outputFilePath"></param>
        /// <param name="codec"></param>
        /// <param name="resamplingRate"></param>
        /// <param name="userData">For ADX: Unused, For HCA: HcaQuality</param>
        /// <returns>Output file size</returns>
        public uint Encode(string sourceFilePath, string outputFilePath, EnumEncodeCodecs codec, int resamplingRate, long loopStart, long loopEnd, object userData, float volume)
        {
            // The override flag is still set when this returns. Later Encode calls without loop
            // arguments keep using LoopStart and LoopEnd, which WriteSamples has meanwhile
            // rewritten, until Initialize runs.
            this.RepleaseLoopPoint = true;
            this.LoopStart = loopStart;
            this.LoopEnd = loopEnd;
            this.Volume = volume;
            return this.Encode(sourceFilePath, outputFilePath, codec, resamplingRate, userData);
        }
        /// <summary>
        /// Encode from the source file to the output file based on the parameter.
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="outputFilePath"></param>
        /// <param name="codec"></param>
        /// <param name="resamplingRate"></param>
        /// <param name="userData">For ADX: Unused, For HCA: HcaQuality</param>
        /// <returns>Output file size</returns>
        public uint Encode(string sourceFilePath, string outputFilePath, EnumEncodeCodecs codec, int resamplingRate, long loopStart, long loopEnd, object userData)
        {
            // Same as the overload above, but Volume is reset to unity, so any gain set earlier
            // through the Volume property is discarded for this and later calls.
            this.RepleaseLoopPoint = true;
            this.LoopStart = loopStart;
            this.LoopEnd = loopEnd;
            this.Volume = AtomEncoder.DefaultVolume;
            return this.Encode(sourceFilePath, outputFilePath, codec, resamplingRate, userData);
        }
        /// <summary>
        /// Encode from the source file to the output file based on the parameter.
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="outputFilePath"></param>
        /// <param name="codec"></param>
        /// <param name="resamplingRate"></param>
        /// <param name="userData">For ADX: Unused, For HCA: HcaQuality</param>
        /// <returns>Output file size</returns>
        public uint Encode(string sourceFilePath, string outputFilePath, EnumEncodeCodecs codec, int resamplingRate, object userData)
        {
            uint encodedFileSize = 0;
            // The read-only attribute is cleared first so that the encoders and writers can
            // replace an existing output. This runs even when the source then turns out to be
            // missing.
            AtomEncObjectUtility.UnlockReadOnlyState(outputFilePath);
            // Stored before dispatch because WriteSamples, GetReadSampleFrame, EncodeToHca and
            // EncodeToAtrac9 read the codec field, not this argument.
            this.codec = codec;
            // A missing source raises NotFoundSourceFilePath and returns 0 before any temp file or
            // tool is touched.
            if (!File.Exists(sourceFilePath))
            {
                this.encodingStatus = EncodeState.NotFoundSourceFilePath;
                this.OnEncodeError(new AtomEncodeErrorEventArgs(this.encodingStatus, sourceFilePath, outputFilePath, string.Format("Not found input file. {0}", sourceFilePath), null, null));
                return encodedFileSize;
            }

            //ADX変換呼び出し
            switch (this.codec)
            {
                // ADX ignores userData. The loop points, key and volume all come from instance
                // state and from the rendered temp file.
                case EnumEncodeCodecs.ADX:
                    encodedFileSize = this.EncodeToAdx(sourceFilePath, outputFilePath, resamplingRate);
                    break;

                case EnumEncodeCodecs.AHX:
                    // userData may be an int[] bit-allocation pattern; any other value leaves the
                    // encoder's default pattern.
                    encodedFileSize = this.EncodeToAhx(sourceFilePath, outputFilePath, resamplingRate, userData);
                    break;
                case EnumEncodeCodecs.HCA:
                    // HCA and HCAMX share one path. EncodeToHca reads the codec field to decide
                    // whether loop lengths are aligned to 128-sample blocks.
                    encodedFileSize = this.EncodeToHca(sourceFilePath, outputFilePath, resamplingRate, userData);
                    break;
                case EnumEncodeCodecs.HCAMX:
                    encodedFileSize = this.EncodeToHca(sourceFilePath, outputFilePath, resamplingRate, userData);
                    break;
                case EnumEncodeCodecs.WAV:
                    // Both WAV variants skip the temp file and render straight to the output, as
                    // 16-bit PCM or as 32-bit IEEE float.
                    encodedFileSize = this.EncodeToWave(sourceFilePath, outputFilePath, EnumWaveFormat.WaveFormatPcm, resamplingRate, userData);
                    break;
                case EnumEncodeCodecs.WAV_FLOAT32:
                    encodedFileSize = this.EncodeToWave(sourceFilePath, outputFilePath, EnumWaveFormat.WaveFormatIeeeFloat, resamplingRate, userData);
                    break;
                case EnumEncodeCodecs.RAW_FLOAT32_LITTLE:
                case EnumEncodeCodecs.RAW_FLOAT32_BIG:
                    // The codec is passed on so that EncodeToRaw can choose the byte order of the
                    // file format.
                    encodedFileSize = this.EncodeToRaw(sourceFilePath, outputFilePath, this.codec, resamplingRate, userData);
                    break;
                case EnumEncodeCodecs.WIIADPCM:
                    // Wii ADPCM takes no userData; it needs dsptool.dll next to the encoder
                    // application.
                    encodedFileSize = this.EncodeToWiiADPCM(sourceFilePath, outputFilePath, resamplingRate);
                    break;
                case EnumEncodeCodecs.WIIUADPCM:
                    // WiiU ADPCM runs dspadpcm.exe, and for more than one channel it builds a
                    // container from the per-channel outputs.
                    encodedFileSize = this.EncodeToWiiUDspAdpcm(sourceFilePath, outputFilePath, resamplingRate);
                    break;
                case EnumEncodeCodecs.VAG:
                    // A null userData selects HIGH. Any other value is unboxed to
                    // VAGCompressionMode as it is.
                    VAGCompressionMode mode = (VAGCompressionMode)((userData != null) ? (VAGCompressionMode)userData : VAGCompressionMode.HIGH);
                    encodedFileSize = this.EncodeToVag(sourceFilePath, outputFilePath, resamplingRate, mode);
                    break;

                case EnumEncodeCodecs.PSPATRAC3:
                case EnumEncodeCodecs.PSPATRAC3PLUS:
                case EnumEncodeCodecs.ATRAC3:
                    // All three ATRAC3 names use one path. userData may be an int or ATRAC3 option
                    // data, read by GetAtracParam.
                    encodedFileSize = this.EncodeToAtrac3(sourceFilePath, outputFilePath, resamplingRate, userData);
                    break;

                case EnumEncodeCodecs._3DSADPCM:
                    // The 3DS path forces mono and runs ctr_WaveConverter32.exe.
                    encodedFileSize = this.EncodeTo3dsbcwav(sourceFilePath, outputFilePath, resamplingRate);
                    break;

                case EnumEncodeCodecs.VITAVAG:
                case EnumEncodeCodecs.PSP2VAG:
                    {
                        VAGCompressionMode heVagMode = (VAGCompressionMode)((userData != null) ? (VAGCompressionMode)userData : VAGCompressionMode.HIGH);
                        // Both names go through EncodeToHeVag, which picks the in-process or
                        // external-process encoder from the machine type of vagconv2.dll.
                        encodedFileSize = this.EncodeToHeVag(sourceFilePath, outputFilePath, resamplingRate, heVagMode);
                    }
                    break;

                case EnumEncodeCodecs.VITAATRAC9:
                case EnumEncodeCodecs.PS4ATRAC9:
                case EnumEncodeCodecs.PSP2ATRAC9:
                    // userData is unboxed to int as the bit rate, as it is for XMA and AAC below.
                    // A null userData makes the unboxing throw NullReferenceException before any
                    // work starts.
                    encodedFileSize = this.EncodeToAtrac9(sourceFilePath, outputFilePath, resamplingRate, (int)userData);
                    break;

                case EnumEncodeCodecs.XMA:
                    // The int sets the XMA quality. EncodeToXMA takes it as object and falls back
                    // to 80 if it is not an int.
                    encodedFileSize = this.EncodeToXMA(sourceFilePath, outputFilePath, resamplingRate, (int)userData);
                    break;

                case EnumEncodeCodecs.AAC_M4A:
                    // The int is the bit rate handed to AacEncoder; CalcAacBps shows the values
                    // for each quality level.
                    encodedFileSize = this.EncodeToAAC(sourceFilePath, outputFilePath, resamplingRate, (int)userData);
                    break;

                // Any codec value not listed above falls through to the DSADPCM case, which writes
                // IMA ADPCM through EncodeToImaAdpcm.
                default:
                case EnumEncodeCodecs.DSADPCM:
                    encodedFileSize = this.EncodeToImaAdpcm(sourceFilePath, outputFilePath, resamplingRate);
                    break;
            }
            // Forces a full garbage collection after every encode, whether it succeeded or failed.
            GC.Collect();
            return encodedFileSize;
        }

        /// <summary>
        /// Encode based on the initialized parameter.
        /// </summary>
        /// <returns></returns>
        public uint Encode()
        {
            // Uses the paths, codec, rate and userData stored by Initialize(...). The loop
            // override and volume come from the current properties.
            return this.Encode(this.sourceFilePath, this.outputFilePath, this.codec, this.resamplingRate, this.userData);
        }
        private void DeleteFile(string fileName)
        {
            try
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    // Any failure, for example a file still open in another process, is swallowed,
                    // so cleanup never changes the encode result.
                    File.Delete(fileName);
                }
            }
            catch (Exception)
            {
                // nop
            }
        }
        private void DeleteTempFile(string fileName)
        {
            // With UseTempFolder off, nothing is deleted. The fixed _Temp\_tmpN.wav files stay on
            // disk and are overwritten by the next encode that uses the same id.
            if (UseTempFolder)
            {
                DeleteFile(fileName);
            }
        }

        /// <summary>
        /// Get the encode parameter of the specified type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetEncodeParam<T>() where T : IEncodeParam
        {
            if (encodeParams != null)
            {
                // Returns the first element assignable to T in array order, so with duplicates
                // only the first counts. A null array or no match returns default(T), which is
                // null for class types.
                for (int i = 0; i < encodeParams.Length; i++)
                {
                    if (encodeParams[i] is T)
                    {
                        return (T)encodeParams[i];
                    }
                }
            }
            return default(T);
        }

        private void raise_EncodeProgressChanged(EncodeState state, int progressPercentage)
        {
            // Each report carries the paths stored by SetInfo and the SourceObject; the message
            // field is always empty.
            this.OnEncodeProgressChanged(new AtomEncodeProgressChangedEventArgs(this.SourceFilePath, this.OutputFilePath, this.SourceObject, state, progressPercentage, string.Empty));
        }

        private void audioReader_ProgressChanged(object sender, ReadProgressChangedEventArgs e)
        {
            int progress = e.ProgressPercentage;
            // Maps the read stage into the first third of the overall scale with rounding. 50
            // gives 16.67 + 0.5, which becomes 17, and 100 gives 33. Zero and negative values pass
            // through unchanged.
            progress = progress > 0 ? (int)(progress / 3d + 0.4999f) : progress;
            raise_EncodeProgressChanged(EncodeState.FileRead, progress);
        }

        private void samplingRateConverter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Offsets by 100 and divides by 3 in integer arithmetic before adding 0.4999, so 0
            // maps to 33, 50 maps to 50 and 100 maps to 66.
            int progress = e.ProgressPercentage + 100;
            progress = (int)(progress / 3 + 0.4999f);
            raise_EncodeProgressChanged(EncodeState.Resampling, progress);
        }

        private void audioWriter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Offsets by 200 for the last third. 0 maps to 66, 99 (the completion value some paths
            // report) maps to 99, and 100 maps to 100.
            int progress = e.ProgressPercentage + 200;
            progress = (int)(progress / 3 + 0.4999f);
            raise_EncodeProgressChanged(EncodeState.Encoding, progress);
        }

        /// <summary>
        /// Get a temporary file name.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private string GetTempFileName(int id)
        {
            string tempFileName = string.Empty;
            try
            {
                if (UseTempFolder)
                {
                    // Path.GetTempFileName creates an empty .tmp file. The code takes the same
                    // base name with a .wav extension, keeps it only if no such .wav exists yet,
                    // and deletes the .tmp either way, retrying with a new name on a clash.
                    while (true)
                    {
                        tempFileName = System.IO.Path.GetTempFileName();
                        string wfName = Path.Combine(Path.GetDirectoryName(tempFileName), Path.GetFileNameWithoutExtension(tempFileName) + ".wav");
                        if (!File.Exists(wfName))
                        {
                            DeleteTempFile(tempFileName);
                            tempFileName = wfName;
                            break;
                        }
                        else
                        {
                            DeleteTempFile(tempFileName);
                        }
                    }
                }
                else
                {
                    // Without the system temp folder, the name is fixed per id under _Temp beside
                    // the assembly; id 1 gives _Temp\_tmp1.wav. Two instances, or two steps, using
                    // the same id share one path.
                    tempFileName = GetTempWaveFileName(id);
                }

            }
            catch (Exception)
            {
            }
            // On any exception the name built so far is returned, which may be empty, and callers
            // pass it on without checking.
            return tempFileName;
        }
        private const string TempWaveFileName = "_tmp{0}.wav";
        private string GetTempWaveFileName(int id)
        {
            string tempFileName = Path.Combine(AtomEncoder.TempFileDirectory, string.Format(TempWaveFileName, id));
            return tempFileName;
        }

        public static string GetAssemblyDirectory()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            // The location of this library, not of the host executable. GenerateEncoderPath and
            // the 3DS and WiiU dependency checks resolve tool files against this folder.
            string directoryName = myAssembly.Location;
            directoryName = Path.GetDirectoryName(directoryName);
            return directoryName;
        }

        public static string GenerateEncoderPath(string fileName)
        {
            string directoryName = GetAssemblyDirectory();
            directoryName = Path.Combine(directoryName, fileName);
            return directoryName;
        }

        #endregion//Encoding Parameters

        #region AAC Encoding

        public static int CalcAacBps(Quality quality, ushort channels)
        {
            // Per-channel kbps multiplied by the channel count. HIGH stereo gives 96 × 2 = 192,
            // and a quality outside the five listed values gives 0.
            int kbps = 0;
            switch (quality)
            {
                case ZalroLia.Quality.HIGHEST:
                    kbps = 128;
                    break;
                case ZalroLia.Quality.HIGH:
                    kbps = 96;
                    break;
                case ZalroLia.Quality.MIDDLE:
                    kbps = 64;
                    break;
                case ZalroLia.Quality.LOW:
                    kbps = 48;
                    break;
                case ZalroLia.Quality.LOWEST:
                    kbps = 32;
                    break;
            }
            kbps *= channels;
            return kbps;
        }

        public static int ConverToValidRateWithAAC(int inputRate)
        {
            // Candidate rates in descending order. The search starts at index 1 and compares the
            // input with the midpoint between each rate and the next lower one.
            int[] validRates = new int[] { 96000, 88200, 64000, 48000, 44100, 32000, 24000, 22050, 16000, 12000, 11025, 8000, 7350 };
            for (int i = 1; i < validRates.Length; i++)
            {
                if (i < validRates.Length - 1)
                {
                    int rate = validRates[i];
                    int nextRate = validRates[i + 1];
                    // Midpoint between this rate and the next lower rate; the first rate whose
                    // midpoint is below the input is returned. For 44100 the midpoints 76100,
                    // 56000 and 46050 are all at or above it, then 38050 is below, so 44100 is
                    // returned. 45000 also returns 44100.
                    int threshold = rate - (rate - nextRate) / 2;
                    if (threshold >= inputRate)
                    {
                        continue;
                    }
                    inputRate = rate;
                    break;
                }
                // Reached only when every midpoint down to the 8000/7350 pair is at or above the
                // input, so any input of 7675 or less returns the lowest rate, 7350.
                inputRate = validRates[i];
            }
            return inputRate;
        }

        /// <summary>
        /// Encode to AAC.
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="outputFilePath"></param>
        /// <param name="resamplingRate"></param>
        /// <param name="bps"></param>
        /// <returns></returns>
        public uint EncodeToAAC(string sourceFilePath, string outputFilePath, int resamplingRate, int bps)
        {
            uint encodedFileSize = 0;
            SetInfo(sourceFilePath, outputFilePath, resamplingRate);
            string tempFileName = GetTempFileName(0);
            raise_EncodeProgressChanged(EncodeState.FileRead, 0);
            // Renders the source to a 16-bit PCM WAV at the target rate, with mixing, volume and
            // loop handling applied. The AAC encoder reads only that temp file.
            if (CreateTempFile(sourceFilePath, tempFileName, resamplingRate, 0))
            {
                AudioFileInfo info = new AudioFileInfo(tempFileName);
                long loopStart = 0;
                long loopEnd = 0;
                // Loop points are passed only for a real forward loop read back from the temp
                // file; otherwise both stay 0.
                if (info.LoopType == EnumLoopType.DoLooping && info.LoopStart < info.LoopEnd)
                {
                    loopStart = info.LoopStart;
                    loopEnd = info.LoopEnd;
                }
                // More than two channels after mixing are rejected before the encoder runs, and
                // the temp file is removed on this early return.
                if (info.Channels > 2)
                {
                    encodingStatus = EncodeState.OnlySupportChannelsMonoAndStereo;
                    OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Support channels only 1 or 2. " + string.Format("(Input File Channels {0})", info.Channels)));
                    DeleteTempFile(tempFileName);
                    return encodedFileSize;
                }
                AacEncoder encoder = new AacEncoder();
                // Returns an int status: 0 means success, -1000 means the encoder could not be
                // found, and any other value is reported as a generic failure.
                int result = encoder.Encode(tempFileName, outputFilePath, bps, loopStart, loopEnd, this.KeyCode);
                switch (result)
                {
                    case 0:
                        {
                            FileInfo fi = new FileInfo(outputFilePath);
                            // A missing or zero-length output counts as failure even when the
                            // encoder returned 0. The event then reuses the current EncodingStatus
                            // and carries an empty message.
                            encodedFileSize = (uint)((fi != null && fi.Exists) ? fi.Length : 0);
                            if (encodedFileSize == 0)
                            {
                                OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, ""));
                            }
                        }
                        break;
                    case -1000:
                        {
                            string message = "Not Found AAC Encoder";
                            // The message names the DLL only when AacEncoder.AacEncDllPath is
                            // absent on disk; otherwise it stays generic.
                            if (!File.Exists(AacEncoder.AacEncDllPath))
                            {
                                message = string.Format("Not Found AAC Encoder({0})", "CriAACEncoder.dll");
                            }
                            encodingStatus = EncodeState.NotFoundAacEncoder;
                            OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, message));
                        }
                        break;
                    default:
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, ""));
                        break;
                }
            }
            // Runs on both the success and failure paths of the encoder switch, and also when the
            // temp file could not be rendered.
            DeleteTempFile(tempFileName);
            return encodedFileSize;
        }

        #endregion //AAC Encoding

        #region ADX Encoding

        public const string AtomEncoderManagerExe = "FensaRaManager.exe";
        public const string ERROR_NOT_SUPPORT_FILE_FORMAT = "Not support file format. {0}";
        /// <summary>
        /// Format arguments: {0} is the source file name and {1} the channel count found.
        /// </summary>
        public const string ERROR_SUPPORT_CHANNEL_1OR2 = "Support channels only 1 or 2. ({0} Channels {1})";
        public const string ERROR_FAILED_READ_FILE = "Failed read file. {0}";
        public const string ERROR_FAILED_WRITE_FILE = "Failed write file. {0}";
        public const string ERROR_NOT_SUPPORT_VAG2_ENCODER = "Not support VAG Encoder{0}.Please use the latest encoder.";
        private string ERROR_NOT_FOUND_VAG2_ENCODER = "Not found VAG2 Encoder({0}).";

        /// <summary>
        /// The tool paths are static and filled lazily by their properties, so all instances share
        /// them and each is computed once per process.
        /// </summary>
        private static string adxEncoderPath = string.Empty;
        private static string at3toolPath = string.Empty;
        private static string at9toolPath = string.Empty;
        private static string waveConverter32Path = string.Empty;
        private static string dspToolPath = string.Empty;
        private static string vagConv2Path = string.Empty;
        private static string atomEncoderManagerExePath = string.Empty;
        /// <summary>
        /// Starts as AMD64. GeVagLibraryMachineType queries vagconv2.dll again while the field
        /// still holds AMD64 and keeps any other answer for the rest of the process.
        /// </summary>
        private static ImageFileMachine machineType = ImageFileMachine.AMD64;
        private static string vagConvPath = string.Empty;
        private static string loopAdusterPath = string.Empty;
        private static string DspadpcmPath = string.Empty;
        private static string xmatoolPath = string.Empty;


        private static string AdxEncoderPath
        {
            get
            {
                if (string.IsNullOrEmpty(adxEncoderPath))
                {
                    adxEncoderPath = AtomEncoder.GenerateEncoderPath("adxencd.exe");
                }
                return adxEncoderPath;
            }
        }

        /// <summary>
        /// Encode to ADX.
        /// </summary> 
        public uint EncodeToAdx(string sourceFilePath, string outputFilePath, int resamplingRate)
        {
            //以下の条件でコンバートを実施する
            //wavの読み込みとADX書き出し

            SetInfo(sourceFilePath, outputFilePath, resamplingRate);

            uint encodedFileSize = 0;
            string tempFileName = GetTempFileName(0);
            raise_EncodeProgressChanged(EncodeState.FileRead, 0);
            if (CreateTempFile(sourceFilePath, tempFileName, resamplingRate, 0))
            {
                AsyncAudioEncoder audioWriter = null;
                AudioReader reader = null;

                try
                {
                    // The temp file is opened and closed only to obtain its loop flag, loop points
                    // and frame count; these properties are read after Close.
                    reader = AudioReader.CreateInstance(tempFileName);
                    reader.OpenRead();
                    reader.Close();
                    audioWriter = new AsyncAudioEncoder();
                    audioWriter.Parameter.InputFileName = tempFileName;
                    audioWriter.Parameter.OutputFileName = outputFilePath;
                    audioWriter.Parameter.Codec = AudioCodec.Adx;
                    // Loop points come from the temp file, so they already include the override,
                    // resampling and the intro-silence shift applied by WriteSamples. The end is
                    // capped at the frame count.
                    audioWriter.AdxParameter.LoopEnabled = reader.LoopType == EnumLoopType.DoLooping;
                    audioWriter.AdxParameter.LoopBegin = reader.LoopStart;
                    audioWriter.AdxParameter.LoopEnd = Math.Min(reader.LoopEnd, reader.SampleFrames);
                    audioWriter.AdxParameter.EncryptionNumber = this.keyCode;
                    audioWriter.ProgressChanged += new ProgressChangedEventHandler(audioWriter_ProgressChanged);
                    // StartEncoding runs in the background and WaitForExit blocks until it
                    // finishes, so the method stays synchronous while progress arrives through
                    // audioWriter_ProgressChanged.
                    audioWriter.StartEncoding();
                    audioWriter.WaitForExit();
                    // Unsubscribing with a new delegate instance works because delegates for the
                    // same method on the same target compare equal.
                    audioWriter.ProgressChanged -= new ProgressChangedEventHandler(audioWriter_ProgressChanged);
                    //エンコードが完了して、呼び出し側にエンコードサイズを返す。
                    FileInfo fi = new FileInfo(outputFilePath);
                    // FileInfo.Length throws FileNotFoundException when no output was written. The
                    // catch turns that into a FilWriteError event and a 0 result.
                    encodedFileSize = (uint)fi.Length;
                }
                catch (Exception ex)
                {
                    encodingStatus = EncodeState.FilWriteError;
                    OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Failed write file. " + outputFilePath + " " + ex.Message, null, ex));
                    encodedFileSize = 0;
                }
                finally
                {
                    if (audioWriter != null)
                    {
                        audioWriter.Dispose();
                    }
                    if(reader!=null)
                    {
                        reader.Dispose();
                    }
                }
            }
            DeleteTempFile(tempFileName);

            return encodedFileSize;

        }

        /// <summary>
        /// Encode to AHX.
        /// </summary> 
        public uint EncodeToAhx(string sourceFilePath, string outputFilePath, int resamplingRate, object userData)
        {
            SetInfo(sourceFilePath, outputFilePath, resamplingRate);

            uint encodedFileSize = 0;
            string tempFileName = GetTempFileName(0);
            raise_EncodeProgressChanged(EncodeState.FileRead, 0);

            // AHX is fed mono. A stereo downmix request becomes a mono downmix, and no mixing
            // becomes StereoToMono. The instance property keeps the new value after this call.
            if (this.ChannelMixMode == EnumChannelMixMode.DownMixToStereo)
            {
                this.ChannelMixMode = EnumChannelMixMode.DownMixToMono;
            }
            if (this.ChannelMixMode == EnumChannelMixMode.None)
            {
                this.ChannelMixMode = EnumChannelMixMode.StereoToMono;
            }

            if (CreateTempFile(sourceFilePath, tempFileName, resamplingRate, 0))
            {
                AsyncAudioEncoder audioWriter = null;

                try
                {
                    audioWriter = new AsyncAudioEncoder();
                    audioWriter.Parameter.InputFileName = tempFileName;
                    audioWriter.Parameter.OutputFileName = outputFilePath;
                    audioWriter.Parameter.Codec = AudioCodec.Ahx;

                    audioWriter.AhxParameter.EncryptionNumber = this.keyCode;

                    // An int[] overwrites the bit-allocation pattern element by element, up to the
                    // shorter of the two lengths. For example, a 3-element array replaces only the
                    // first three entries.
                    if (userData is int[])
                    {
                        int[] bap = userData as int[];
                        for (int i = 0; i < bap.Length && i < audioWriter.AhxParameter.BitAllocationPattern.Length; i++)
                        {
                            audioWriter.AhxParameter.BitAllocationPattern[i] = bap[i];
                        }
                    }
                    audioWriter.ProgressChanged += new ProgressChangedEventHandler(audioWriter_ProgressChanged);
                    audioWriter.StartEncoding();
                    audioWriter.WaitForExit();
                    audioWriter.ProgressChanged -= new ProgressChangedEventHandler(audioWriter_ProgressChanged);

                    //エンコードが完了して、呼び出し側にエンコードサイズを返す。
                    FileInfo fi = new FileInfo(outputFilePath);
                    // Unlike the ADX path, a missing output gives 0 here without an exception or
                    // an error event.
                    encodedFileSize = (uint)((fi != null && fi.Exists) ? fi.Length : 0);
                }
                catch (Exception ex)
                {
                    encodingStatus = EncodeState.FilWriteError;
                    this.OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_FAILED_WRITE_FILE, outputFilePath), null, ex));
                    encodedFileSize = 0;
                }
                finally
                {
                    if (audioWriter != null)
                    {
                        audioWriter.Dispose();
                    }
                }
            }
            DeleteTempFile(tempFileName);

            return encodedFileSize;

        }
        public bool RemoveAdxFooter(string adxFilePath)
        {
            AudioReader reader = null;
            try
            {
                uint encodedFileSize = 0;
                // The reader type shows the file's format. Any non-ADX file is left untouched and
                // reported as true.
                reader = AudioReader.CreateInstance(adxFilePath);


                if (reader is AdxReader)
                {
                    AdxReader temp = (AdxReader)reader;
                    temp.ReadInfo();
                    // The returned position is the byte length to keep; everything after it is
                    // dropped.
                    encodedFileSize = temp.CalcFooterPosition();
                    // The reader is released before the file is moved. Setting it to null makes
                    // the finally block skip a second Dispose.
                    reader.Dispose();
                    reader = null;
                }
                else
                {
                    return true;
                }



                string directoryPath = Path.GetDirectoryName(adxFilePath);
                // The original is renamed to a "~~tmp_" file in the same folder, and a new file
                // with the original name is written from it.
                string tempFile = Path.Combine(directoryPath, "~~tmp_" + Path.GetFileName(adxFilePath));

                File.Move(adxFilePath, tempFile);

                const int bufSize = 1024;

                using (System.IO.BinaryReader br = new BinaryReader(File.OpenRead(tempFile)))
                using (System.IO.BinaryWriter bw = new BinaryWriter(new System.IO.FileStream(adxFilePath, FileMode.Create, FileAccess.Write, FileShare.Write)))
                {
                    while (br.BaseStream.Position < encodedFileSize)
                    {
                        // Copies in 1024-byte chunks with a short final chunk. A footer position
                        // of 2500 gives chunks of 1024, 1024 and 452 bytes.
                        int size = (br.BaseStream.Position) + bufSize < encodedFileSize ? bufSize : (int)((encodedFileSize) - br.BaseStream.Position);
                        byte[] buffer = br.ReadBytes(size);
                        bw.Write(buffer);
                    }
                }
                File.Delete(tempFile);

            }
            catch (Exception)
            {
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
            }
            // Every path, including a swallowed exception, returns true, so the result does not
            // tell whether the footer was removed.
            return true;
        }
        #endregion//ADX Encoding

        #region ATRAC3 Encoding

        public static string At3toolPath
        {
            get
            {
                if (string.IsNullOrEmpty(at3toolPath))
                {
                    at3toolPath = AtomEncoder.GenerateEncoderPath(At3ToolExe);
                }
                return at3toolPath;
            }
        }

        /// <summary>
        /// PSP ATRAC3のビットレートをBPSからKBPSに変換する
        /// </summary>
        /// <param name="quality"></param>
        /// <returns></returns>
        public static int CalcAt3plusBps(Quality quality, ushort channels)
        {
            // Same per-channel table as CalcAacBps, multiplied by the channel count. Mono MIDDLE
            // gives 64, and stereo LOWEST gives 32 × 2 = 64.
            int kbps = 0;
            switch (quality)
            {
                case ZalroLia.Quality.HIGHEST:
                    kbps = 128;
                    break;
                case ZalroLia.Quality.HIGH:
                    kbps = 96;
                    break;
                case ZalroLia.Quality.MIDDLE:
                    kbps = 64;
                    break;
                case ZalroLia.Quality.LOW:
                    kbps = 48;
                    break;
                case ZalroLia.Quality.LOWEST:
                    kbps = 32;
                    break;
            }
            return kbps * channels;
        }

        public static int CalcAt3Bps(Quality quality, ushort channels)
        {
            int kbps = 0;
            // Fixed totals rather than per-channel values. Mono gets 66 or 52, and every other
            // channel count uses the second table; stereo MIDDLE gives 105.
            if (channels == 1)
            {
                switch (quality)
                {
                    case ZalroLia.Quality.HIGHEST:
                        kbps = 66;
                        break;
                    case ZalroLia.Quality.HIGH:
                        kbps = 66;
                        break;
                    case ZalroLia.Quality.MIDDLE:
                        kbps = 66;
                        break;
                    case ZalroLia.Quality.LOW:
                        kbps = 52;
                        break;
                    case ZalroLia.Quality.LOWEST:
                        kbps = 52;
                        break;
                }
            }
            else
            {
                switch (quality)
                {
                    case ZalroLia.Quality.HIGHEST:
                        kbps = 132;
                        break;
                    case ZalroLia.Quality.HIGH:
                        kbps = 132;
                        break;
                    case ZalroLia.Quality.MIDDLE:
                        kbps = 105;
                        break;
                    case ZalroLia.Quality.LOW:
                        kbps = 105;
                        break;
                    case ZalroLia.Quality.LOWEST:
                        kbps = 66;
                        break;
                }
            }
            return kbps;
        }

        public static int CalcAt3PlusEncodeSize(Quality quality, ushort channels, int samples)
        {
            int kbps = CalcAt3plusBps(quality, channels);

            // Computes samples × 16 × channels × 2 and divides by the rate from CalcAt3plusBps.
            // 44100 samples in stereo at HIGH give 2,822,400 / 192 = 14700. A zero or negative
            // product returns 0 before dividing.
            int wavBps = samples * 16 * channels * 2;
            if (wavBps <= 0)
            {
                return 0;
            }
            else
            {
                return wavBps / kbps;
            }
        }


        /// <summary>
        /// Encode to ATRAC3.
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="outputFilePath"></param>
        /// <param name="resamplingRate"></param>
        /// <returns></returns>
        public uint EncodeToAtrac3(string sourceFilePath, string outputFilePath, int resamplingRate, object userData)
        {
            SetInfo(sourceFilePath, outputFilePath, resamplingRate);

            uint encodedFileSize = 0;
            string tempFileName = GetTempFileName(0);

            raise_EncodeProgressChanged(EncodeState.FileRead, 0);
            if (CreateTempFile(sourceFilePath, tempFileName, resamplingRate, 0))
            {
                AudioFileInfo afInfo = new AudioFileInfo(tempFileName);
                ushort channels = afInfo.Channels;
                // Three or more channels after mixing are rejected, and the temp file is deleted
                // on this early return.
                if (channels >= 3)
                {
                    encodingStatus = EncodeState.NotSupportChannelsInAtrac3;
                    OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Support channels only 1 or 2. " + string.Format("(Input File Channels {0})", afInfo.Channels)));
                    DeleteTempFile(tempFileName);
                    return encodedFileSize;
                }
                Atrac3Encoder enc = new Atrac3Encoder();
                // Taken from userData, which may be an int or option data; any other value gives
                // 0.
                int par = GetAtracParam(userData);

                // at3tool runs as an external process through Atrac3Encoder. Its result separates
                // a missing executable from a failed run, and the tool's messages become the error
                // text.
                ProcessEncoder.ProcessEncoderResult result = enc.Encode(tempFileName, outputFilePath, par);
                switch (result)
                {
                    case ProcessEncoder.ProcessEncoderResult.Success:
                        {
                            FileInfo fi = new FileInfo(outputFilePath);
                            // A successful run that leaves no output or an empty one still raises
                            // an error, with the tool's messages as its text.
                            encodedFileSize = (uint)((fi != null && fi.Exists) ? fi.Length : 0);
                            if (encodedFileSize == 0)
                            {
                                OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, enc.Messages));
                            }
                        }
                        break;
                    case ProcessEncoder.ProcessEncoderResult.NotFoundExe:
                        encodingStatus = EncodeState.NotFoundAtrac3Encoder;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Not Found Atrac3 Encoder(at3tool.exe)"));
                        break;
                    case ProcessEncoder.ProcessEncoderResult.Faliure:
                        encodingStatus = EncodeState.FilWriteError;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, enc.Messages));
                        break;
                    default:
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, enc.Messages));
                        break;
                }
            }
            DeleteTempFile(tempFileName);

            return encodedFileSize;
        }

        private static int GetAtracParam(object userData)
        {
            // Accepts a plain int or the BitPerSample of ATRAC3 option data. Anything else,
            // including null, gives 0.
            if (userData is int)
            {
                return (int)userData;
            }
            else if(userData is AtomEncoderAtrac3OptionData)
            {
                return ((AtomEncoderAtrac3OptionData)userData).BitPerSample;
            }
            return 0;
        }

        #endregion //ATRAC3 Encoding

        #region Atrac9 Encoding

        public static string At9toolPath
        {
            get
            {
                if (string.IsNullOrEmpty(at9toolPath))
                {
                    at9toolPath = AtomEncoder.GenerateEncoderPath(At9ToolExe);
                }
                return at9toolPath;
            }
        }

        public static int CalcAt9Bps(Quality quality, ushort channels)
        {
            int kbps = 0;
            // Queries the at9tool version on every call. An empty version uses the first table,
            // version 2.1.0 and later use the table keyed by channel count, and older versions use
            // the last table.
            EncoderVersion version = Atrac9Encoder.GetAt9ToolVersion();

            if (EncoderVersion.IsEmpty(version))
            {
                switch (quality)
                {
                    case ZalroLia.Quality.HIGHEST:
                        // With an empty version, mono HIGHEST gives 84 and mono LOWEST gives 60,
                        // where the pre-2.1 table gives 96 and 48. Every non-mono count is treated
                        // as stereo.
                        kbps = (channels == 1) ? 84 : 192;
                        break;
                    case ZalroLia.Quality.HIGH:
                        kbps = (channels == 1) ? 84 : 168;
                        break;
                    case ZalroLia.Quality.MIDDLE:
                        kbps = (channels == 1) ? 72 : 144;
                        break;
                    case ZalroLia.Quality.LOW:
                        kbps = (channels == 1) ? 60 : 120;
                        break;
                    case ZalroLia.Quality.LOWEST:
                        kbps = (channels == 1) ? 60 : 96;
                        break;
                }
            }
            else if (version.CompareTo(Atrac9Encoder.At9ToolVersion2100) >= 0)
            {
                switch (quality)
                {
                    case ZalroLia.Quality.HIGHEST:
                        // Only 1, 2, 4, 6 and 8 channels have entries; any other count leaves kbps
                        // at 0. For example, HIGH with 6 channels gives 360.
                        switch (channels)
                        {
                            case 1:
                                kbps = 96;
                                break;
                            case 2:
                                kbps = 192;
                                break;
                            case 4:
                                kbps = 288;
                                break;
                            case 6:
                                kbps = 360;
                                break;
                            case 8:
                                kbps = 504;
                                break;
                        }
                        break;
                    case ZalroLia.Quality.HIGH:
                        switch (channels)
                        {
                            case 1:
                                kbps = 84;
                                break;
                            case 2:
                                kbps = 168;
                                break;
                            case 4:
                                kbps = 288;
                                break;
                            case 6:
                                kbps = 360;
                                break;
                            case 8:
                                kbps = 504;
                                break;
                        }
                        break;
                    case ZalroLia.Quality.MIDDLE:
                        switch (channels)
                        {
                            case 1:
                                kbps = 72;
                                break;
                            case 2:
                                kbps = 144;
                                break;
                            case 4:
                                kbps = 240;
                                break;
                            case 6:
                                kbps = 300;
                                break;
                            case 8:
                                kbps = 420;
                                break;
                        }
                        break;
                    case ZalroLia.Quality.LOW:
                        switch (channels)
                        {
                            case 1:
                                kbps = 60;
                                break;
                            case 2:
                                kbps = 120;
                                break;
                            case 4:
                                kbps = 192;
                                break;
                            case 6:
                                kbps = 240;
                                break;
                            case 8:
                                kbps = 336;
                                break;
                        }
                        break;
                    case ZalroLia.Quality.LOWEST:
                        switch (channels)
                        {
                            case 1:
                                kbps = 48;
                                break;
                            case 2:
                                kbps = 96;
                                break;
                            case 4:
                                kbps = 192;
                                break;
                            case 6:
                                kbps = 240;
                                break;
                            case 8:
                                kbps = 336;
                                break;
                        }
                        break;
                }
            }
            else
            {
                switch (quality)
                {
                    case ZalroLia.Quality.HIGHEST:
                        kbps = (channels == 1) ? 96 : 192;
                        break;
                    case ZalroLia.Quality.HIGH:
                        kbps = (channels == 1) ? 84 : 168;
                        break;
                    case ZalroLia.Quality.MIDDLE:
                        kbps = (channels == 1) ? 72 : 144;
                        break;
                    case ZalroLia.Quality.LOW:
                        kbps = (channels == 1) ? 60 : 120;
                        break;
                    case ZalroLia.Quality.LOWEST:
                        kbps = (channels == 1) ? 48 : 96;
                        break;
                }
            }
            return kbps;
        }

        public static int CalcAt9EncodeSize(Quality quality, ushort channels, int samples)
        {
            int kbps = CalcAt9Bps(quality, channels);

            // Same formula as the ATRAC3plus size. Stereo HIGH on a pre-2.1 tool gives 168 kbps,
            // so 44100 samples give 2,822,400 / 168 = 16800.
            int wavBps = samples * 16 * channels * 2;
            if (wavBps <= 0)
            {
                return 0;
            }
            else
            {
                return wavBps / kbps;
            }
        }

        /// <summary>
        /// Encode to ATRAC9.
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="outputFilePath"></param>
        /// <param name="resamplingRate"></param>
        /// <returns></returns>
        public uint EncodeToAtrac9(string sourceFilePath, string outputFilePath, int resamplingRate, int bps)
        {
            SetInfo(sourceFilePath, outputFilePath, resamplingRate);

            uint encodedFileSize = 0;
            string tempFileName = GetTempFileName(0);

            raise_EncodeProgressChanged(EncodeState.FileRead, 0);
            if (CreateTempFile(sourceFilePath, tempFileName, resamplingRate, 0))
            {
                AudioFileInfo afInfo = new AudioFileInfo(tempFileName);
                ushort channels = afInfo.Channels;
                // The channel limits depend on the codec field, which Encode sets. A direct call
                // uses whatever codec was stored last, and codecs outside these cases skip the
                // channel check.
                switch (this.Codec)
                {
                    case EnumEncodeCodecs.PS4ATRAC9:
                        // PS4ATRAC9 accepts 1, 2, 4, 6 or 8 channels; 3, 5, 7 and anything from 9
                        // up are rejected.
                        if (channels == 3 || channels == 5 || channels == 7 || channels >= 9)
                        {
                            encodingStatus = EncodeState.NotSupportChannelsInPs4Atrac9;
                            OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Support channels only 1 or 2 or 4 or 5.1 or 7.1. " + string.Format("(Input File Channels {0})", afInfo.Channels)));
                            DeleteTempFile(tempFileName);
                            return encodedFileSize;
                        }
                        // More than two channels also require at9tool 2.1.0 or later; older tools
                        // stop here with OldEncoderVersion.
                        if (channels > 2)
                        {
                            EncoderVersion version = Atrac9Encoder.GetAt9ToolVersion();
                            if (version.CompareTo(Atrac9Encoder.At9ToolVersion2100) < 0)
                            {
                                encodingStatus = EncodeState.OldEncoderVersion;
                                OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Please use the at9tool.exe late the version 2.1." + string.Format("(Input File Channels {0})", afInfo.Channels)));
                                DeleteTempFile(tempFileName);
                                return encodedFileSize;
                            }
                        }
                        break;
                    case EnumEncodeCodecs.VITAATRAC9:
                    case EnumEncodeCodecs.PSP2ATRAC9:
                        // The handheld variants accept mono or stereo only; they reuse the ATRAC3
                        // channel status.
                        if (channels >= 3)
                        {
                            encodingStatus = EncodeState.NotSupportChannelsInAtrac3;
                            OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Support channels only 1 or 2. " + string.Format("(Input File Channels {0})", afInfo.Channels)));
                            DeleteTempFile(tempFileName);
                            return encodedFileSize;
                        }
                        break;
                }

                // Checked against the temp file's rate, which is the rate after resampling. Any
                // rate other than 48000 needs a tool for which CanRateOf12And24kHz returns true.
                if (afInfo.SamplingRate != 48000)
                {
                    if(!Atrac9Encoder.CanRateOf12And24kHz())
                    {
                        encodingStatus = EncodeState.NotSupportSamplingRate;
                        string message = string.Format(
                                "Encoder isn't supporting Sampling Rate {0}." +
                                "Please use the at9tool.exe Ver.after 2.1.0.",
                                afInfo.SamplingRate);
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, message));
                        DeleteTempFile(tempFileName);
                        return encodedFileSize;
                    }
                }

                Atrac9Encoder encoder = new Atrac9Encoder();
                // Both the bit rate from userData and the target rate are handed to at9tool.
                ProcessEncoder.ProcessEncoderResult result = encoder.Encode(tempFileName, outputFilePath, bps,resamplingRate);
                switch (result)
                {
                    case ProcessEncoder.ProcessEncoderResult.Success:
                        {
                            FileInfo fi = new FileInfo(outputFilePath);
                            encodedFileSize = (uint)((fi != null && fi.Exists) ? fi.Length : 0);
                            if (encodedFileSize == 0)
                            {
                                OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, encoder.Messages));
                            }
                        }
                        break;
                    case ProcessEncoder.ProcessEncoderResult.NotFoundExe:
                        encodingStatus = EncodeState.NotFoundAtrac9Encoder;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Not Found ATRAC9 Encoder(at9tool.exe)"));
                        break;
                    case ProcessEncoder.ProcessEncoderResult.Faliure:
                        encodingStatus = EncodeState.FilWriteError;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, encoder.Messages));
                        break;
                    default:
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, encoder.Messages));
                        break;
                }
            }
            DeleteTempFile(tempFileName);

            return encodedFileSize;
        }

        #endregion// Atrac9 Encoding

        #region 3dsbcwav Encoding

        public static string WaveConverter32Path
        {
            get
            {
                if (string.IsNullOrEmpty(waveConverter32Path))
                {
                    waveConverter32Path = AtomEncoder.GenerateEncoderPath(WaveConverter32Exe);
                }
                return waveConverter32Path;
            }
        }

        #region 3dsbcwav
        /// <summary>
        /// Encode to CtrBcwave.
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="outputFilePath"></param>
        /// <param name="resamplingRate"></param>
        /// <remarks>
        /// 制限：モノラルのみ対応。
        /// 3dsフォーマット仕様
        /// </remarks>
        public uint EncodeTo3dsbcwav(string sourceFilePath, string outputFilePath, int resamplingRate)
        {
            SetInfo(sourceFilePath, outputFilePath, resamplingRate);

            uint encodedFileSize = 0;
            string tempFileName = GetTempFileName(0);

            raise_EncodeProgressChanged(EncodeState.FileRead, 0);

            // The 3DS path forces mono in the same way as AHX, and the changed mode stays on the
            // instance.
            if (this.ChannelMixMode == EnumChannelMixMode.DownMixToStereo)
            {
                this.ChannelMixMode = EnumChannelMixMode.DownMixToMono;
            }
            if (this.ChannelMixMode == EnumChannelMixMode.None)
            {
                this.ChannelMixMode = EnumChannelMixMode.StereoToMono;
            }

            if (CreateTempFile(sourceFilePath, tempFileName, resamplingRate, 0))
            {
                Process proc = null;
                try
                {
                    AudioFileInfo info = new AudioFileInfo(tempFileName);
                    ushort channels = info.Channels;
                    // After the forced downmix the temp file must be mono; any other count stops
                    // here and the temp file is deleted.
                    if (channels != 1)
                    {
                        encodingStatus = EncodeState.OnlySupportChannelsMonoAndStereo;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Support channels only 1 or 2. " + string.Format("(Input File Channels {0})", channels)));
                        DeleteTempFile(tempFileName);
                        return encodedFileSize;
                    }
                    // Quoted input followed by -o and the quoted output path.
                    String fileNames = string.Format("\"{0}\" -o \"{1}\"", tempFileName, outputFilePath);
                    EncodeState result = EncodeState.Ready;
                    // The executable is checked first, so a missing tool gets its own status
                    // instead of a process failure.
                    if (!File.Exists(WaveConverter32Path))
                    {
                        result = EncodeState.NotFoundProssesEncExe;
                    }
                    else
                    {
                        ProcessEncoder encoder = new ProcessEncoder();
                        if (encoder.Encode(WaveConverter32Path, fileNames) == ProcessEncoder.ProcessEncoderResult.Success)
                        {
                            result = EncodeState.Complited;
                        }
                        else
                        {
                            result = EncodeState.FailedExecutionExternalEncoder;
                        }
                    }
                    switch (result)
                    {
                        case EncodeState.NotFoundProssesEncExe:
                            encodingStatus = EncodeState.NotFound3DSEncoder;
                            OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Not Found 3DS Encoder(ctr_WaveConverter32.exe)"));
                            break;
                        case EncodeState.FailedExecutionExternalEncoder:
                            // A failed run sets FilWriteError and returns 0 without raising
                            // EncodeError.
                            this.encodingStatus = EncodeState.FilWriteError;
                            encodedFileSize = 0;
                            break;
                        default:
                            FileInfo fi = new FileInfo(outputFilePath);
                            encodedFileSize = (uint)((fi != null && fi.Exists) ? fi.Length : 0);
                            // A successful run with empty output starts a dependency check, so the
                            // error can name the missing or mismatched DLL.
                            if (encodedFileSize == 0)
                            {
                                double coreVer = 0.0;
                                double tdkVer = 0.0;
                                double soundFoundationVer = 0.0;
                                string exePath = GetAssemblyDirectory();
                                FileVersionInfo v = FileVersionInfo.GetVersionInfo(WaveConverter32Path);
                                // Builds "major.minorbuild" and parses it as a double. Major 1,
                                // minor 3, build 1 gives "1.31", parsed as 1.31. A DLL that is
                                // absent keeps 0.0.
                                string strVer = string.Format("{0}.{1}{2}", v.FileMajorPart, v.FileMinorPart, v.FileBuildPart);
                                double.TryParse(strVer, out coreVer);

                                string filePath = Path.Combine(exePath, "ToolDevelopmentKit.dll");
                                if (File.Exists(filePath))
                                {
                                    v = FileVersionInfo.GetVersionInfo(filePath);
                                    strVer = string.Format("{0}.{1}{2}", v.FileMajorPart, v.FileMinorPart, v.FileBuildPart);
                                    double.TryParse(strVer, out tdkVer);
                                }

                                filePath = Path.Combine(exePath, "SoundFoundation.dll");
                                if (File.Exists(filePath))
                                {
                                    v = FileVersionInfo.GetVersionInfo(filePath);
                                    strVer = string.Format("{0}.{1}{2}", v.FileMajorPart, v.FileMinorPart, v.FileBuildPart);
                                    double.TryParse(strVer, out soundFoundationVer);
                                }

                                // Tool versions from 0.15 up need SoundFoundationCtr.dll,
                                // SoundFoundation.dll 2.00 or later, ToolDevelopmentKit.dll 1.31
                                // or later, and WaveCodecCtr.dll. The first failing check raises
                                // its error, and break leaves the switch.
                                if (coreVer >= 0.15)
                                {
                                    if (!File.Exists(Path.Combine(exePath, "SoundFoundationCtr.dll")))
                                    {
                                        encodingStatus = EncodeState.NotFound3DSEncoder;
                                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Not Found 3DS Encoder(SoundFoundationCtr.dll)"));
                                        break;
                                    }

                                    if (!File.Exists(Path.Combine(exePath, "SoundFoundation.dll")))
                                    {
                                        encodingStatus = EncodeState.NotFound3DSEncoder;
                                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Not Found 3DS Encoder(SoundFoundation.dll)"));
                                        break;
                                    }

                                    else if (soundFoundationVer < 2.0)
                                    {
                                        encodingStatus = EncodeState.NotFound3DSEncoder;
                                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Version after 2.00 are necessary.(SoundFoundation.dll)"));
                                        break;
                                    }

                                    if (!File.Exists(Path.Combine(exePath, "ToolDevelopmentKit.dll")))
                                    {
                                        encodingStatus = EncodeState.NotFound3DSEncoder;
                                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Not Found 3DS Encoder(ToolDevelopmentKit.dll)"));
                                        break;
                                    }

                                    if (tdkVer < 1.31)
                                    {
                                        encodingStatus = EncodeState.NotFound3DSEncoder;
                                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Version after 1.31 are necessary.(ToolDevelopmentKit.dll)"));
                                        break;
                                    }

                                    if (!File.Exists(Path.Combine(exePath, "WaveCodecCtr.dll")))
                                    {
                                        encodingStatus = EncodeState.NotFound3DSEncoder;
                                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Not Found 3DS Encoder(WaveCodecCtr.dll)"));
                                        break;
                                    }
                                }
                                else
                                {
                                    // Older tools need the opposite pairing: SoundFoundation.dll
                                    // below 2.00, ToolDevelopmentKit.dll below 1.31, and
                                    // WaveCodec.dll.
                                    if (!File.Exists(Path.Combine(exePath, "SoundFoundation.dll")))
                                    {
                                        encodingStatus = EncodeState.NotFound3DSEncoder;
                                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Not Found 3DS Encoder(SoundFoundation.dll)"));
                                        break;
                                    }

                                    else if (soundFoundationVer >= 2.0)
                                    {
                                        encodingStatus = EncodeState.NotFound3DSEncoder;
                                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Version before 2.00 are necessary.(SoundFoundation.dll)"));
                                        break;
                                    }

                                    if (!File.Exists(Path.Combine(exePath, "ToolDevelopmentKit.dll")))
                                    {
                                        encodingStatus = EncodeState.NotFound3DSEncoder;
                                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Not Found 3DS Encoder(ToolDevelopmentKit.dll)"));
                                        break;
                                    }

                                    if (tdkVer >= 1.31)
                                    {
                                        encodingStatus = EncodeState.NotFound3DSEncoder;
                                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Version before 1.31 are necessary.(ToolDevelopmentKit.dll)"));
                                        break;
                                    }

                                    if (!File.Exists(Path.Combine(exePath, "WaveCodec.dll")))
                                    {
                                        encodingStatus = EncodeState.NotFound3DSEncoder;
                                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Not Found 3DS Encoder(WaveCodec.dll)"));
                                        break;
                                    }
                                }
                            }
                            // If every dependency check passes, the empty output is returned as 0
                            // with no error event.
                            break;
                    }
                }
                catch (Exception)
                {
                    // Any exception, including one from the version lookups, sets FilWriteError
                    // and returns 0 without an event.
                    this.encodingStatus = EncodeState.FilWriteError;
                    encodedFileSize = 0;
                }
                finally
                {
                    if (proc != null)
                    {
                        proc.Dispose();
                    }
                }
            }
            DeleteTempFile(tempFileName);

            return encodedFileSize;
        }
        #endregion

        #endregion

        #region HCA Encoding

        /// <summary>
        /// Block size in samples that HCAMX loop lengths are aligned to, either inside WriteSamples
        /// or by LoopAdjuster.exe. GetCodecSampleBlockBoundary also returns it for plain HCA.
        /// </summary>
        public const int HCAMX_LOOP_BLOCK_BOUNDARY = 128;

        /// <summary>
        /// Encode to HCA.
        /// </summary>
        /// <param name="sourceFilePath">Input S16 signed 16bit Little endian</param>
        /// <param name="outputFilePath">Output HCA</param>
        /// <param name="resamplingRate">Resampling rate</param>
        /// <param name="userData">HCA quality or option data</param>
        /// <returns></returns>
        public uint EncodeToHca(string sourceFilePath, string outputFilePath, int resamplingRate, object userData)
        {
            SetInfo(sourceFilePath, outputFilePath, resamplingRate);


            // The executable path checked below follows IsLiteEncode, so the check matches the
            // encoder class created later.
            string encoderPath = this.IsLiteEncode ? HcaEncoderLite.HcaencPath : HcaEncoder.HcaencPath;
            // The source's own rate and channel count are read before rendering and passed to the
            // encoder alongside the temp file's channel count.
            AudioFileInfo si = new AudioFileInfo(sourceFilePath);
            string tempFileName = GetTempFileName(0);
            uint irate = si.SamplingRate;
            ushort channel = si.Channels;
            uint encodedFileSize = 0;
            // HCAMX without LoopAdjust gets 128-sample loop alignment inside WriteSamples. With
            // LoopAdjust the external tool does it afterwards, and plain HCA gets no explicit
            // boundary here.
            int loopBlockBoundary = (this.codec == EnumEncodeCodecs.HCAMX && !this.LoopAdjust) ? HCAMX_LOOP_BLOCK_BOUNDARY : 0;

            raise_EncodeProgressChanged(EncodeState.FileRead, 0);

            // Unlike the other paths, a failed render deletes the temp file and returns 0 right
            // away.
            if (!CreateTempFile(sourceFilePath, tempFileName, resamplingRate, loopBlockBoundary, LoopBlockBoundaryMode.Shift, EnumLoopChunkAlignment.LoopChunkAlign_AddLoopFlag))
            {
                DeleteTempFile(tempFileName);
                return encodedFileSize;
            }
            if ((this.codec == EnumEncodeCodecs.HCAMX && this.LoopAdjust))
            {
                AudioFileInfo ai = new AudioFileInfo(tempFileName);
                // LoopAdjuster runs only when the rendered loop length is not already a multiple
                // of 128. A 1000-sample loop gives a ratio of 1.024 and triggers it.
                if (ai.LoopType == EnumLoopType.DoLooping && GetLoopAdjustRatio(ai.LoopStart, ai.LoopEnd, HCAMX_LOOP_BLOCK_BOUNDARY) != 1.0)
                {
                    string temp2 = GetTempFileName(1);
                    var result = CreateTempAdustLoopFile(tempFileName, temp2, HCAMX_LOOP_BLOCK_BOUNDARY);
                    if (result != ProcessEncoder.ProcessEncoderResult.Success)
                    {
                        encodingStatus = EncodeState.FailedExecutionExternalEncoder;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format("Failed loop adjust. ({0})", LoopAduster)));
                        DeleteTempFile(tempFileName);
                        DeleteTempFile(temp2);
                        return encodedFileSize;
                    }
                    DeleteTempFile(tempFileName);
                    // On success the adjusted file (temp id 1) replaces the first temp file, which
                    // has been deleted; the later cleanup then removes the adjusted one.
                    tempFileName = temp2;
                }
            }

            Process proc = null;
            try
            {
                AudioFileInfo info = new AudioFileInfo(tempFileName);
                ushort channels = info.Channels;
                // Nine or more channels are rejected before the encoder is created.
                if (channels >= 9)
                {
                    encodingStatus = EncodeState.NotSupportChannelsInAtrac3;
                    OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Support channels only 1, 2, 6 or 8. " + string.Format("(Input File Channels {0})", channels)));
                    DeleteTempFile(tempFileName);
                    return encodedFileSize;
                }

                HcaQuality hcaQuality = HcaQuality.HIGH;
                int hcaCutOffFreq = 0;
                bool hcaQualityLimit = true;
                // Quality, cutoff and the quality-limit flag start at HIGH, 0 and true; userData
                // can override any of them.
                GetHcaParam(userData, (int)irate, resamplingRate, ref hcaQuality, ref hcaCutOffFreq, ref hcaQualityLimit);

                if (hcaCutOffFreq == 0)
                {
                    int minRate = Math.Min((int)irate, resamplingRate);
                    hcaCutOffFreq = minRate / 2;
                }

                // HCAEncode呼び出し
                EncodeState result = EncodeState.Ready;
                string message = string.Empty;

                // If the temp file is missing, result stays Ready and the default branch below
                // only measures whatever output exists.
                if(File.Exists(tempFileName))
                {
                    if (File.Exists(encoderPath))
                    {
                        IHcaEncoder encoder = this.IsLiteEncode ? (IHcaEncoder)new HcaEncoderLite() : new HcaEncoder();
                        try
                        {
                            // A status of 0 means success. On failure the encoder's
                            // LastErrorMessage becomes the event message.
                            var status = encoder.Encode(tempFileName, outputFilePath, (int)channel, (int)irate, (int)channels, resamplingRate, hcaQuality, hcaCutOffFreq, this.keyCode, hcaQualityLimit);
                            if (status == 0)
                            {
                                result = EncodeState.Complited;
                            }
                            else
                            {
                                result = EncodeState.FailedExecutionExternalEncoder;
                                message = encoder.LastErrorMessage;
                            }
                        }
                        finally
                        {
                            if (encoder != null)
                            {
                                // The encoder is disposed whether Encode returns or throws; an
                                // exception is then caught by the outer handler.
                                encoder.Dispose();
                            }
                        }
                    }
                    else
                    {
                        result = EncodeState.NotFoundHCAEncoder;
                    }
                }

                switch (result)
                {
                    case EncodeState.NotFoundHCAEncoder:
                    case EncodeState.NotFoundProssesEncExe:
                        this.encodingStatus = EncodeState.NotFoundHCAEncoder;
                        message = string.Format("Not Found HCA Encoder({0})", Path.GetFileName(encoderPath));
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, message));
                        break;
                    case EncodeState.Insufficient_buffer:
                        encodedFileSize = 0;
                        message = string.Format("Buffer size necessary for encoding is short.({0})", Path.GetFileName(encoderPath));
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, message));
                        break;

                    case EncodeState.FailedExecutionExternalEncoder:
                        encodedFileSize = 0;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, message));
                        break;
                    default:
                        FileInfo fi = new FileInfo(outputFilePath);
                        encodedFileSize = (uint)((fi != null && fi.Exists) ? fi.Length : 0);
                        break;
                }

            }
            catch (Exception)
            {
                // Exceptions give 0 and FilWriteError without an event; the temp file is still
                // deleted afterwards.
                encodedFileSize = 0;
                this.encodingStatus = EncodeState.FilWriteError;
            }
            finally
            {
                if (proc != null)
                {
                    proc.Dispose();
                }
            }

            DeleteTempFile(tempFileName);

            return encodedFileSize;
        }
        public static int CalcHcaCutOffFreq(int ifreq, int ofreq, int cof)
        {
            int cutOffFreq = 0;
            // A non-positive cutoff request gives 0.
            if (cof > 0)
            {
                int lowRateFreq = Math.Min(ifreq, ofreq);

                // The request is kept only when it is below half the lower of the two rates;
                // otherwise the result stays 0.
                if (cof < lowRateFreq * 0.5)
                {
                    cutOffFreq = cof;
                }
                // Kept values are raised to at least 400. With 48000 in, 44100 out and a request
                // of 300, the result is 400; a request of 30000 gives 0.
                if (cutOffFreq > 0 && cutOffFreq < 400)
                {
                    cutOffFreq = 400;
                }
            }
            return cutOffFreq;
        }
        private static void GetHcaParam(object userData, int irate, int orate, ref HcaQuality hcaQuality, ref int cutoff, ref bool qualityLimit)
        {
            // A bare HcaQuality sets only the quality.
            if (userData is HcaQuality)
            {
                hcaQuality = (HcaQuality)userData;
            }
            // Option data sets quality, cutoff and the quality-limit flag together.
            if (userData is AtomEncoderHcaOptionData)
            {
                AtomEncoderHcaOptionData option = (AtomEncoderHcaOptionData)userData;
                hcaQuality = option.Quality;
                cutoff = option.Cutoff;
                qualityLimit = option.QualityLimit;
            }
            else if (userData is object[])
            {
                // An object array is read by position: [0] is the quality and [1] the cutoff in
                // Hz. Missing items or items of the wrong type keep their defaults.
                object[] ary = (object[])userData;
                if (ary.Length >= 1 && ary[0] is HcaQuality)
                {
                    hcaQuality = (HcaQuality)ary[0];
                }
                if (ary.Length >= 2 && ary[1] is int)
                {
                    cutoff = (int)ary[1];
                }
            }

            // A cutoff of 0 from any source becomes half the lower rate; 48000 in and 44100 out
            // gives 22050.
            if (cutoff == 0)
            {
                int minRate = Math.Min(irate, orate);
                cutoff = minRate / 2;
            }
        }
        #endregion

        #region HE-VAG Encoding

        public const string VagConv2 = "vagconv2.dll";

        public static string VagConv2Path
        {
            get
            {
                if (string.IsNullOrEmpty(vagConv2Path))
                {
                    vagConv2Path = AtomEncoder.GenerateEncoderPath(VagConv2);
                }
                return vagConv2Path;
            }
        }
        public static string AtomEncoderManagerExePath
        {
            get
            {
                if (string.IsNullOrEmpty(atomEncoderManagerExePath))
                {
                    atomEncoderManagerExePath = AtomEncoder.GenerateEncoderPath(AtomEncoder.AtomEncoderManagerExe);
                }
                return atomEncoderManagerExePath;
            }
        }

        public ImageFileMachine GeVagLibraryMachineType()
        {
            if (machineType == ImageFileMachine.AMD64)
            {
                // Asks AssemblyMachineTypeAnalyzer for the machine type of vagconv2.dll; any
                // answer other than AMD64 stays cached in the static field.
                machineType = AssemblyMachineTypeAnalyzer.GetMachineType(VagConv2Path);
            }
            return machineType;
        }

        public uint EncodeToHeVag(string sourceFilePath, string outputFilePath, int resamplingRate, VAGCompressionMode mode)
        {
            uint encodedFileSize = 0;
            ImageFileMachine vagMachineType = GeVagLibraryMachineType();
            // I386 means the library is used in-process by EncodeToPSP2Vag, and IA64 routes
            // through the separate manager executable. Any other machine type, AMD64 included, is
            // reported as an unsupported encoder.
            if (vagMachineType == ImageFileMachine.I386)
            {
                encodedFileSize = this.EncodeToPSP2Vag(sourceFilePath, outputFilePath, resamplingRate, mode);
            }
            else if (vagMachineType == ImageFileMachine.IA64)
            {
                encodedFileSize = this.EncodeToHeVagFromEncodeManager(sourceFilePath, outputFilePath, resamplingRate, mode);
            }
            else
            {
                encodingStatus = EncodeState.NotSupportVagEncoder;
                OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_NOT_SUPPORT_VAG2_ENCODER, VagConv2)));
            }
            return encodedFileSize;
        }

        /// <summary>
        /// Encode to PSP2 Vag.
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="outputFilePath"></param>
        /// <param name="resamplingRate"></param>
        /// <returns></returns>
        public uint EncodeToPSP2Vag(string sourceFilePath, string outputFilePath, int resamplingRate, VAGCompressionMode mode)
        {
            SetInfo(sourceFilePath, outputFilePath, resamplingRate);

            // ProcessEncoder.GetEntryEncoderApplicationPath resolves the DLL name. When it is
            // missing, nothing is rendered and 0 is returned.
            string exePath = ProcessEncoder.GetEntryEncoderApplicationPath(AtomEncoder.VagConv2);
            if (!File.Exists(exePath))
            {
                encodingStatus = EncodeState.NotFoundVagEncoder;
                string message = string.Format(ERROR_NOT_FOUND_VAG2_ENCODER, AtomEncoder.VagConv2);
                OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, message));
                return 0;
            }

            uint encodedFileSize = 0;
            string tempFileName = GetTempFileName(0);

            raise_EncodeProgressChanged(EncodeState.FileRead, 0);


            // HE-VAG is fed mono, using the same persistent mix-mode rewrite as the other mono
            // paths.
            if (this.ChannelMixMode == EnumChannelMixMode.DownMixToStereo)
            {
                this.ChannelMixMode = EnumChannelMixMode.DownMixToMono;
            }
            if (this.ChannelMixMode == EnumChannelMixMode.None)
            {
                this.ChannelMixMode = EnumChannelMixMode.StereoToMono;
            }


            if (CreateTempFile(sourceFilePath, tempFileName, resamplingRate, 0))
            {
                string message = string.Empty;
                // The encoder reports progress through audioWriter_ProgressChanged and returns
                // negative codes: -1 for channel count, -2 for format, -3 for read and -4 for
                // write failures. Other values raise no event.
                var result = HeVagEncoder.EncodeToHeVag(tempFileName, outputFilePath, mode, ref message, new ProgressChangedEventHandler(this.audioWriter_ProgressChanged));
                switch (result)
                {
                    case -2:
                        encodingStatus = EncodeState.NotSupportFileFormatError;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_NOT_SUPPORT_FILE_FORMAT, sourceFilePath)));
                        break;
                    case -1:
                        encodingStatus = EncodeState.OnlySupportChannelsMonoAndStereo;
                        AudioFileInfo info = new AudioFileInfo(tempFileName);
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_SUPPORT_CHANNEL_1OR2, Path.GetFileName(sourceFilePath), info.Channels)));
                        break;
                    case -4:
                        encodingStatus = EncodeState.FilWriteError;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_FAILED_WRITE_FILE, outputFilePath)));
                        break;
                    case -3:
                        encodingStatus = EncodeState.FileRead;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_FAILED_READ_FILE, outputFilePath)));
                        break;
                }

                // The output size is measured whatever code came back.
                FileInfo fi = new FileInfo(outputFilePath);
                encodedFileSize = (uint)((fi != null && fi.Exists) ? fi.Length : 0);
            }
            DeleteTempFile(tempFileName);
            return encodedFileSize;
        }

        public uint EncodeToHeVagFromEncodeManager(string sourceFilePath, string outputFilePath, int resamplingRate, VAGCompressionMode mode)
        {
            SetInfo(sourceFilePath, outputFilePath, resamplingRate);

            // The manager executable path is resolved the same way as the DLL in the in-process
            // variant.
            string exePath = ProcessEncoder.GetEntryEncoderApplicationPath(AtomEncoder.AtomEncoderManagerExePath);
            if (!File.Exists(exePath))
            {
                encodingStatus = EncodeState.NotFoundVagEncoder;
                string message = string.Format(ERROR_NOT_FOUND_VAG2_ENCODER, AtomEncoder.AtomEncoderManagerExePath);
                OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, message));
                return 0;
            }

            uint encodedFileSize = 0;
            string tempFileName = GetTempFileName(0);

            raise_EncodeProgressChanged(EncodeState.FileRead, 0);


            if (this.ChannelMixMode == EnumChannelMixMode.DownMixToStereo)
            {
                this.ChannelMixMode = EnumChannelMixMode.DownMixToMono;
            }
            if (this.ChannelMixMode == EnumChannelMixMode.None)
            {
                this.ChannelMixMode = EnumChannelMixMode.StereoToMono;
            }

            if (CreateTempFile(sourceFilePath, tempFileName, resamplingRate, 0))
            {
                AudioReader reader = null;
                HeVagEncoder encoder = null;
                try
                {
                    reader = AudioReader.CreateInstance(tempFileName);
                    // Only the header is read, to check format and channel count; the external
                    // process reads the temp file itself.
                    reader.ReadInfo();

                    if (reader == null || reader.FileFormat == EnumFileFormat.NONE)
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                        }
                        encodingStatus = EncodeState.NotSupportFileFormatError;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_NOT_SUPPORT_FILE_FORMAT, sourceFilePath)));
                        DeleteTempFile(tempFileName);
                        return 0;
                    }
                    // The temp file must be mono after the forced downmix.
                    if (reader.Channels != 1)
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                        }
                        encodingStatus = EncodeState.OnlySupportChannelsMonoAndStereo;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_SUPPORT_CHANNEL_1OR2, Path.GetFileName(sourceFilePath), reader.Channels)));
                        DeleteTempFile(tempFileName);
                        return 0;
                    }
                    // Quoted input and output paths, with no other options; the compression mode
                    // is not passed to the process.
                    String fileNames = string.Format("\"{0}\" \"{1}\"", tempFileName, outputFilePath);
                    ProcessEncoder enc = new ProcessEncoder();
                    var result = enc.Encode(exePath, fileNames);
                    switch (result)
                    {
                        case ProcessEncoder.ProcessEncoderResult.Success:
                            FileInfo fi = new FileInfo(outputFilePath);
                            encodedFileSize = (uint)((fi != null && fi.Exists) ? fi.Length : 0);
                            break;
                        case ProcessEncoder.ProcessEncoderResult.NotFoundExe:
                            encodingStatus = EncodeState.NotFoundVagEncoder;
                            OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_NOT_FOUND_VAG2_ENCODER, AtomEncoder.VagConv2)));
                            break;
                        case ProcessEncoder.ProcessEncoderResult.Faliure:
                            encodingStatus = EncodeState.FilWriteError;
                            OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, ""));
                            break;
                    }
                }
                catch (Exception ex)
                {
                    encodingStatus = EncodeState.FileRead;
                    OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_FAILED_READ_FILE, outputFilePath), null, ex));
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                    }
                    if (encoder != null)
                    {
                        encoder.Dispose();
                    }
                    // The size is read again in finally. It replaces the value set in the switch
                    // and also covers the exception path.
                    FileInfo fi = new FileInfo(outputFilePath);
                    encodedFileSize = (uint)((fi != null && fi.Exists) ? fi.Length : 0);
                }
            }
            DeleteTempFile(tempFileName);

            return encodedFileSize;
        }
        #endregion

        #region IMA ADPCM Encoding
        /// <summary>
        /// Encode to IMA ADPCM.
        /// </summary>
        /// <param name="sourceFilePath">Input S16 signed 16bit Little endian</param>
        /// <param name="outputFilePath">Output IMA ADPCM</param>
        /// <param name="resamplingRate">Resampling rate</param>
        /// <returns></returns>
        public uint EncodeToImaAdpcm(string sourceFilePath, string outputFilePath, int resamplingRate)
        {
            //以下の条件でコンバートを実施する
            //wavの読み込みとADX書き出し

            uint encodedFileSize = 0;
            short[][] samples = null;

            SetInfo(sourceFilePath, outputFilePath, resamplingRate);
            string tempFileName = GetTempFileName(0);

            // IMA ADPCM is fed mono, using the same persistent mix-mode rewrite as the other mono
            // paths.
            if (this.ChannelMixMode == EnumChannelMixMode.DownMixToStereo)
            {
                this.ChannelMixMode = EnumChannelMixMode.DownMixToMono;
            }
            if (this.ChannelMixMode == EnumChannelMixMode.None)
            {
                this.ChannelMixMode = EnumChannelMixMode.StereoToMono;
            }

            if (CreateTempFile(sourceFilePath, tempFileName, resamplingRate, 0))
            {
                AudioReader reader = null;
                AudioWriter writer = null;

                try
                {
                    //ファイル読み込み
                    raise_EncodeProgressChanged(EncodeState.FileRead, 0);
                    reader = AudioReader.CreateInstance(tempFileName);
                    if (reader == null || reader.FileFormat == EnumFileFormat.NONE)
                    {
                        encodingStatus = EncodeState.NotSupportFileFormatError;
                        this.OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_NOT_SUPPORT_FILE_FORMAT, sourceFilePath)));
                        return 0;
                    }
                    // After OpenRead the samples are taken from reader.Samples as one short array
                    // per channel.
                    reader.OpenRead();
                    samples = reader.Samples;
                    long loopStart = reader.LoopStart;
                    long loopEnd = reader.LoopEnd;

                    if (reader.LoopType == EnumLoopType.DoLooping)
                    {
                        if (loopStart > 0)
                        {
                            // A loop start that is not a multiple of 8 is moved up to the next
                            // multiple by prepending zeros to every channel. A start of 13 gives r
                            // = 5, so 3 zeros are inserted, and start and end both move by 3 to 16
                            // and end + 3.
                            int r = (int)(loopStart % 8);
                            if (r > 0)
                            {
                                loopStart += 8 - r;
                                loopEnd += 8 - r;
                                for (int i = 0; i < samples.Length; i++)
                                {
                                    List<short> buf = new List<short>(samples[i]);
                                    buf.InsertRange(0, new short[8 - r]);
                                    samples[i] = buf.ToArray();
                                }
                            }
                        }
                    }


                    // Write AudioWriter
                    writer = AudioWriter.CreateInstance(EnumFileFormat.BWAV, outputFilePath, (uint)resamplingRate, 1, 16, loopEnd, (uint)loopStart, (uint)loopEnd);
                    if (writer == null)
                    {
                        encodingStatus = EncodeState.FilWriteError;
                        this.OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_FAILED_WRITE_FILE, outputFilePath)));
                        return 0;
                    }

                    // The writing stage is reported only at its start (0) and end (99), by calling
                    // the handler directly.
                    this.audioWriter_ProgressChanged(writer, new ProgressChangedEventArgs(0, null));
                    // Only channel 0 is written, matching the forced mono temp file.
                    writer.WriteSamples(new short[][] { samples[0] });
                    writer.Close();

                    // The size comes from the writer, not from the file on disk.
                    encodedFileSize = (uint)writer.FileSize;
                    this.audioWriter_ProgressChanged(writer, new ProgressChangedEventArgs(99, null));

                }
                catch (Exception)
                {
                    // Exceptions give 0 with no error event.
                    encodedFileSize = 0;
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                    }
                    if (writer != null)
                    {
                        writer.Dispose();
                    }
                }
            }
            DeleteTempFile(tempFileName);

            return encodedFileSize;
        }
        /// <summary>
        /// Encode to IMA ADPCM.
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="outputFilePath"></param>
        /// <param name="resamplingRate"></param>
        /// <returns></returns>
        public uint EncodeToImaAdpcm2(string sourceFilePath, string outputFilePath, int resamplingRate)
        {
            //以下の条件でコンバートを実施する
            //wavの読み込みとADX書き出し

            uint encodedFileSize = 0;
            short[][] samples = null;

            SetInfo(sourceFilePath, outputFilePath, resamplingRate);

            AudioReader reader = null;
            AudioWriter writer = null;


            try
            {
                //ファイル読み込み
                raise_EncodeProgressChanged(EncodeState.FileRead, 0);

                // Reads the source directly, without a temp file. Resampling, downmixing and gain
                // are applied here on whole-file arrays.
                reader = AudioReader.CreateInstance(sourceFilePath);

                if (reader == null || reader.FileFormat == EnumFileFormat.NONE)
                {
                    encodingStatus = EncodeState.NotSupportFileFormatError;
                    this.OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_NOT_SUPPORT_FILE_FORMAT, sourceFilePath)));
                    return 0;
                }
                reader.ReadProgressChanged += new ReadProgressChangedEventHandler(audioReader_ProgressChanged);
                reader.OpenRead();
                int irate = (int)reader.SamplingRate;
                int channel = reader.Channels;
                short[][] inBuf = reader.Samples;
                long loopStart = reader.LoopStart;
                EnumLoopType loopFlag = reader.LoopType;
                long loopEnd = reader.LoopEnd;
                // When looping, only frames up to the loop end are kept and the rest of the source
                // is dropped.
                long frames = (loopFlag == EnumLoopType.NoLooping) ? reader.SampleFrames : reader.LoopEnd;
                reader.ReadProgressChanged -= new ReadProgressChangedEventHandler(audioReader_ProgressChanged);
                using (SamplingRateConverterEx conv = new SamplingRateConverterEx())
                {
                    conv.LoadProgressChanged += new ProgressChangedEventHandler(samplingRateConverter_ProgressChanged);

                    conv.Initialize(channel, irate, resamplingRate, (int)quality);
                    // Converts the whole kept range in one call instead of block by block.
                    samples = conv.ConvertAll(inBuf, (int)frames, 8000);
                    conv.LoadProgressChanged -= new ProgressChangedEventHandler(samplingRateConverter_ProgressChanged);

                    if (loopFlag == EnumLoopType.DoLooping)
                    {
                        // The loop points are mapped to the output rate by the converter before
                        // the 8-sample padding is applied.
                        loopStart = conv.ConvertPosition((uint)loopStart);
                        loopEnd = conv.ConvertPosition((uint)loopEnd);

                        if (loopStart > 0)
                        {
                            int r = (int)(loopStart % 8);
                            if (r > 0)
                            {
                                loopStart += 8 - r;
                                loopEnd += 8 - r;

                                for (int i = 0; i < samples.Length; i++)
                                {
                                    List<short> buf = new List<short>(samples[i]);
                                    buf.InsertRange(0, new short[8 - r]);
                                    samples[i] = buf.ToArray();
                                }
                            }

                        }


                    }
                }

                writer = AudioWriter.CreateInstance(EnumFileFormat.BWAV, outputFilePath, (uint)resamplingRate, 1, 16, loopEnd, (uint)loopStart, (uint)loopEnd);

                if (writer == null)
                {
                    encodingStatus = EncodeState.FilWriteError;
                    this.OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_FAILED_WRITE_FILE, outputFilePath)));
                    return 0;
                }

                this.audioWriter_ProgressChanged(writer, new ProgressChangedEventArgs(0, null));
                short[] outBuf = null;
                // Multi-channel input gets the gain and is then folded to mono with SplitVoice
                // weights. Mono input gets the gain and is written as is.
                if (samples.Length > 1)
                {
                    // モノラル変換
                    ConvertSample.ChangeGain(samples, (short)reader.Channels, this.Volume, false);
                    outBuf = new short[samples[0].Length];

                    ConvertSample.ConvertMono16(samples, ref outBuf, (float)SplitVoice);
                }
                else
                {
                    ConvertSample.ChangeGain(samples, (short)reader.Channels, this.Volume, true);
                    outBuf = samples[0];
                }
                writer.WriteSamples(new short[][] { outBuf });
                writer.Close();

                encodedFileSize = (uint)writer.FileSize;
                this.audioWriter_ProgressChanged(writer, new ProgressChangedEventArgs(99, null));

            }
            catch (Exception)
            {
                encodedFileSize = 0;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
                if (writer != null)
                {
                    writer.Dispose();
                }
            }
            return encodedFileSize;
        }
        #endregion

        #region RAW FLOAT32 Encoding
        /// <summary>
        /// Encode to RAW.
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="outputFilePath"></param>
        /// <param name="resamplingRate"></param>
        /// <param name="userData"></param>
        /// <returns></returns>
        public uint EncodeToRaw(string sourceFilePath, string outputFilePath, EnumEncodeCodecs format, int resamplingRate, object userData)
        {
            SetInfo(sourceFilePath, outputFilePath, resamplingRate);

            AudioFileInfo info = new AudioFileInfo(sourceFilePath);

            uint encodedFileSize = 0;
            int loopBlockBoundary = 0;
            raise_EncodeProgressChanged(EncodeState.FileRead, 0);

            try
            {
                var loopFlag = info.LoopType;
                var lps = info.LoopStart;
                var lpe = info.LoopEnd;

                GetLoopSetting(info.SampleFrames, info.LoopMarkerType, ref loopFlag, ref lps, ref lpe);

                EnumFileFormat outputFormat = EnumFileFormat.RIFF_PCM;
                // RAW_FLOAT32_BIG selects RIFFX_PCM and anything else RIFF_PCM; the choice is
                // passed to RawDataWriter as its file format.
                if(format == EnumEncodeCodecs.RAW_FLOAT32_BIG)
                {
                    outputFormat = EnumFileFormat.RIFFX_PCM;
                }
                // Renders straight to the output without a temp file. A false result sets
                // FilWriteError, and any error event comes from GenarateRawWave itself.
                if (!GenarateRawWave(sourceFilePath, outputFilePath, outputFormat, resamplingRate, loopBlockBoundary))
                {
                    encodingStatus = EncodeState.FilWriteError;
                    return 0;
                }

                if (File.Exists(outputFilePath))
                {
                    FileInfo fi = new FileInfo(outputFilePath);
                    encodedFileSize = (uint)((fi != null && fi.Exists) ? fi.Length : 0);
                }
            }
            catch (Exception )
            {
                encodedFileSize = 0;
                encodingStatus = EncodeState.FilWriteError;
            }

            return encodedFileSize;
        }
        #endregion
        #region VAG

        public const string VagConv = "vagconv.dll";


        public static string VagConvPath
        {
            get
            {
                if (string.IsNullOrEmpty(vagConvPath))
                {
                    vagConvPath = AtomEncoder.GenerateEncoderPath(AtomEncoder.VagConv);
                }
                return vagConvPath;
            }
        }

        public uint EncodeToVag(string sourceFilePath, string outputFilePath, int resamplingRate, VAGCompressionMode mode)
        {
            SetInfo(sourceFilePath, outputFilePath, resamplingRate);

            // The DLL must be present. Otherwise nothing is rendered and NotFoundVagEncoder is
            // raised.
            string exePath = ProcessEncoder.GetEntryEncoderApplicationPath(AtomEncoder.VagConv);
            if (!File.Exists(exePath))
            {
                encodingStatus = EncodeState.NotFoundVagEncoder;
                string message = string.Format("Not found VAG Encoder({0}).", AtomEncoder.VagConv);
                OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, message));
                return 0;
            }

            uint encodedFileSize = 0;
            string tempFileName = GetTempFileName(0);
            raise_EncodeProgressChanged(EncodeState.FileRead, 0);

            // VAG is fed mono, using the same persistent mix-mode rewrite as the other mono paths.
            if (this.ChannelMixMode == EnumChannelMixMode.DownMixToStereo)
            {
                this.ChannelMixMode = EnumChannelMixMode.DownMixToMono;
            }
            if (this.ChannelMixMode == EnumChannelMixMode.None)
            {
                this.ChannelMixMode = EnumChannelMixMode.StereoToMono;
            }


            if (CreateTempFile(sourceFilePath, tempFileName, resamplingRate, 0))
            {
                AudioReader reader = null;
                VagEncoder encoder = null;
                try
                {
                    reader = AudioReader.CreateInstance(tempFileName);
                    // Only the header is read here. Samples are pulled block by block in the loop
                    // below.
                    reader.ReadInfo();

                    if (reader == null || reader.FileFormat == EnumFileFormat.NONE)
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                        }
                        encodingStatus = EncodeState.NotSupportFileFormatError;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_NOT_SUPPORT_FILE_FORMAT, sourceFilePath)));
                        DeleteTempFile(tempFileName);
                        return 0;
                    }
                    // The temp file must be mono after the forced downmix.
                    if (reader.Channels != 1)
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                        }
                        encodingStatus = EncodeState.OnlySupportChannelsMonoAndStereo;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_SUPPORT_CHANNEL_1OR2, Path.GetFileName(sourceFilePath), reader.Channels)));
                        DeleteTempFile(tempFileName);
                        return 0;
                    }
                    // Created on the output path with the target rate and the chosen compression
                    // mode.
                    encoder = new VagEncoder(outputFilePath, (uint)resamplingRate, mode);
                    if (encoder == null)
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                        }
                        encodingStatus = EncodeState.FilWriteError;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_FAILED_WRITE_FILE, outputFilePath)));
                        DeleteTempFile(tempFileName);
                        return 0;
                    }

                    this.audioWriter_ProgressChanged(encoder, new ProgressChangedEventArgs(0, null));
                    // Loop values come from the rendered temp file, so overrides, resampling and
                    // the silence shift are already applied.
                    encoder.LoopType = reader.LoopType;
                    encoder.LoopStart = reader.LoopStart;
                    encoder.LoopEnd = reader.LoopEnd;

                    var loopType = reader.LoopType;
                    var ch = reader.Channels;
                    // One 28-sample buffer per channel, reused for every block.
                    var samples = new short[reader.Channels][];
                    for (var j = 0; j < samples.Length; j++)
                    {
                        samples[j] = new short[28];
                    }

                    // Walks the file in 28-sample blocks and tags each one. Without a loop, 100
                    // frames give blocks at 0, 28 and 56 tagged CONTINUE, and a 16-sample block at
                    // 84 tagged END, zero-filled to 28.
                    for (var i = 0; i < reader.SampleFrames; )
                    {
                        var writeSample = i + 28 <= reader.SampleFrames ? 28 : (int)(reader.SampleFrames - i);
                        var remain = 0L;
                        var readedSample = reader.ReadSamples(samples, ref remain, writeSample);
                        SCE_VAG_BLKATR atr;
                        if (loopType == EnumLoopType.DoLooping)
                        {
                            // With a loop, the block containing LoopStart is LOOP_FIRST and the
                            // others are LOOP_MID. LoopStart 30 and LoopEnd 70 give MID at 0,
                            // FIRST at 28 and END at 56.
                            if (i <= reader.LoopStart && reader.LoopStart < i + 28)
                            {
                                atr = SCE_VAG_BLKATR.SCE_VAG_BLKATR_LOOP_FIRST;
                            }
                            else
                            {
                                atr = SCE_VAG_BLKATR.SCE_VAG_BLKATR_LOOP_MID;
                            }
                            // The block holding the last looped sample (LoopEnd − 1) becomes
                            // LOOP_END, overriding FIRST when both fall in one block. i jumps to
                            // SampleFrames, so nothing after that block is encoded.
                            if (i <= reader.LoopEnd - 1 && reader.LoopEnd - 1 < i + 28)
                            {
                                atr = SCE_VAG_BLKATR.SCE_VAG_BLKATR_LOOP_END;
                                i = (int)reader.SampleFrames;

                            }
                        }
                        else if ((reader.SampleFrames) - i <= 28)
                        {
                            atr = SCE_VAG_BLKATR.SCE_VAG_BLKATR_END;
                            // Clears the unread tail of the last block in every channel, so stale
                            // samples from the previous block are not encoded.
                            for (var j = (int)readedSample; j < 28; j++)
                            {
                                for (var ch2 = 0; ch2 < ch; ch2++)
                                {
                                    samples[ch2][j] = 0;
                                }
                            }
                        }
                        else
                        {
                            atr = SCE_VAG_BLKATR.SCE_VAG_BLKATR_CONTINUE;
                        }
                        encoder.WriteSamples(samples, atr);
                        i += writeSample;
                    }
                }
                catch (Exception ex)
                {
                    encodingStatus = EncodeState.FilWriteError;
                    OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Failed rite file. " + outputFilePath, null, ex));
                }
                finally
                {


                    if (reader != null)
                    {
                        reader.Dispose();
                    }
                    if (encoder != null)
                    {
                        encoder.Dispose();
                    }

                    // Measured in finally, so the exception path also returns whatever length was
                    // written.
                    FileInfo fi = new FileInfo(outputFilePath);
                    encodedFileSize = (uint)((fi != null && fi.Exists) ? fi.Length : 0);
                }
            }
            DeleteTempFile(tempFileName);

            return encodedFileSize;
        }

        #endregion

        /// <summary>
        /// Encode to Wave.
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="outputFilePath"></param>
        /// <param name="resamplingRate"></param>
        /// <param name="userData"></param>
        /// <returns></returns>
        public uint EncodeToWave(string sourceFilePath, string outputFilePath, EnumWaveFormat waveformat, int resamplingRate, object userData)
        {
            SetInfo(sourceFilePath, outputFilePath, resamplingRate);

            AudioFileInfo info = new AudioFileInfo(sourceFilePath);

            uint encodedFileSize = 0;
            int loopBlockBoundary = 0;
            raise_EncodeProgressChanged(EncodeState.FileRead, 0);

            try
            {
                // Defaults to AddLoopFlag. A valid forward loop (0 ≤ start < end after
                // GetLoopSetting) switches to OnlyWaveChunk.
                EnumLoopChunkAlignment loopChunkAlign = EnumLoopChunkAlignment.LoopChunkAlign_AddLoopFlag;
                

                var loopFlag = info.LoopType;
                var lps = info.LoopStart;
                var lpe = info.LoopEnd;

                // Resolved on the source's frame count before any resampling; only the flag and
                // the order of the points matter here.
                GetLoopSetting(info.SampleFrames, info.LoopMarkerType, ref loopFlag, ref lps, ref lpe);
                if (loopFlag == EnumLoopType.DoLooping && lps >= 0 && lps < lpe)
                {
                    loopChunkAlign = EnumLoopChunkAlignment.LoopChunkAlign_OnlyWaveChunk;
                }
                // Renders straight into the output with the requested format and no explicit loop
                // boundary.
                if (!GenarateWaveform(sourceFilePath, outputFilePath, waveformat, resamplingRate, loopBlockBoundary, LoopBlockBoundaryMode.Shift, loopChunkAlign))
                {
                    encodingStatus = EncodeState.FilWriteError;
                    return 0;
                }

                if (File.Exists(outputFilePath))
                {
                    FileInfo fi = new FileInfo(outputFilePath);
                    encodedFileSize = (uint)((fi != null && fi.Exists) ? fi.Length : 0);
                }
            }
            catch (Exception)
            {
                encodedFileSize = 0;
                encodingStatus = EncodeState.FilWriteError;
            }


            return encodedFileSize;
        }

        #region WiiADPCM Encoding

        public static string DspToolPath
        {
            get
            {
                if (string.IsNullOrEmpty(dspToolPath))
                {
                    dspToolPath = AtomEncoder.GenerateEncoderPath("dsptool.dll");
                }
                return dspToolPath;
            }
        }
        /// <summary>
        /// Encode to Wii ADPCM.
        /// </summary>
        /// <param name="sourceFilePath">Input S16 signed 16bit Little endian</param>
        /// <param name="outputFilePath">Output Wii ADPCM</param>
        /// <param name="resamplingRate">Resampling rate</param>
        /// <returns></returns>
        public uint EncodeToWiiADPCM(string sourceFilePath, string outputFilePath, int resamplingRate)
        {
            SetInfo(sourceFilePath, outputFilePath, resamplingRate);

            // dsptool.dll must be present, or nothing is rendered.
            string toolPath = ProcessEncoder.GetEntryEncoderApplicationPath("dsptool.dll");
            if (!File.Exists(toolPath))
            {
                encodingStatus = EncodeState.NotFoundVagEncoder;
                string message = string.Format("Not found DSP Tool Encoder({0}).", "dsptool.dll");
                OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, message));
                return 0;
            }

            uint encodedFileSize = 0;
            string tempFileName = GetTempFileName(0);
            raise_EncodeProgressChanged(EncodeState.FileRead, 0);

            // Wii ADPCM is fed mono, using the same persistent mix-mode rewrite as the other mono
            // paths.
            if (this.ChannelMixMode == EnumChannelMixMode.DownMixToStereo)
            {
                this.ChannelMixMode = EnumChannelMixMode.DownMixToMono;
            }
            if (this.ChannelMixMode == EnumChannelMixMode.None)
            {
                this.ChannelMixMode = EnumChannelMixMode.StereoToMono;
            }

            if (CreateTempFile(sourceFilePath, tempFileName, resamplingRate, 0))
            {
                AudioReader reader = null;
                BinaryWriter writer = null;
                try
                {

                    byte[][] ret = null;
                    reader = AudioReader.CreateInstance(tempFileName);
                    // Only the header is read before the checks; DspAdpcmEncoder pulls the samples
                    // itself.
                    reader.ReadInfo();

                    if (reader == null || reader.FileFormat == EnumFileFormat.NONE)
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                        }
                        encodingStatus = EncodeState.NotSupportFileFormatError;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, sourceFilePath));
                        DeleteTempFile(tempFileName);
                        return 0;
                    }
                    if (reader.Channels != 1)
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                        }
                        encodingStatus = EncodeState.OnlySupportChannelsMonoAndStereo;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_SUPPORT_CHANNEL_1OR2, Path.GetFileName(sourceFilePath), reader.Channels)));
                        DeleteTempFile(tempFileName);
                        return 0;
                    }

                    DspToolMethods.ADPCMINFO adpcmInfo = new DspToolMethods.ADPCMINFO();

                    // Encodes from the open reader and fills adpcmInfo. ret holds one byte array
                    // per channel, and only ret[0] is written, matching the mono check above.
                    ret = DspAdpcmEncoder.EncodeToDspAdpcm(reader, ref adpcmInfo);

                    // The header's sample count is the loop end when looping, capped at the frame
                    // count, and otherwise all frames. 1000 frames with LoopEnd 800 give 800.
                    uint sampleFrame = reader.LoopType == EnumLoopType.DoLooping ? Math.Min((uint)reader.LoopEnd, (uint)reader.SampleFrames) : (uint)reader.SampleFrames;
                    DspToolMethods.DSPADPCMHEADER dspAdpcmHeader = DspAdpcmEncoder.GetDSPAdpcmHeader(ret[0], sampleFrame, reader.SamplingRate, reader.LoopType == EnumLoopType.DoLooping, (uint)reader.LoopStart, (uint)reader.LoopEnd, ref adpcmInfo);

                    writer = new BinaryWriter(new FileStream(outputFilePath, FileMode.Create, FileAccess.Write, FileShare.Write));
                    if (writer == null)
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                        }
                        encodingStatus = EncodeState.FilWriteError;
                        OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, outputFilePath));
                        DeleteTempFile(tempFileName);
                        return 0;
                    }

                    // The header struct is serialized to bytes and written before the encoded
                    // data.
                    byte[] hdrBuf = AudioStreamUtility.StructureToArray(dspAdpcmHeader);
                    writer.Write(hdrBuf);
                    writer.Write(ret[0]);
                }
                catch (Exception ex)
                {
                    encodingStatus = EncodeState.FileRead;
                    OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format(ERROR_FAILED_READ_FILE, outputFilePath), null, ex));
                }
                finally
                {

                    if (reader != null)
                    {
                        reader.Dispose();
                    }
                    if (writer != null)
                    {
                        writer.Close();
                    }
                    writer = null;
                    // Measured in finally, so the exception path returns whatever length reached
                    // disk.
                    FileInfo fi = new FileInfo(outputFilePath);
                    encodedFileSize = (uint)((fi != null && fi.Exists) ? fi.Length : 0);
                }
            }
            DeleteTempFile(tempFileName);
            return encodedFileSize;
        }

        #endregion

        private const string LoopAduster = "LoopAdjuster.exe";

        /// <summary>
        /// LoopAdjuster.exeのパスを取得する。
        /// </summary>
        public static string LoopAdusterPath
        {
            get
            {
                if (string.IsNullOrEmpty(loopAdusterPath))
                {
                    loopAdusterPath = AtomEncoder.GenerateEncoderPath(AtomEncoder.LoopAduster);
                }
                return loopAdusterPath;
            }
        }


        #region Create Temp WaveFile

        /// <summary>
        /// Samples per channel read per step in WriteSamples; the loop-tail read also uses it.
        /// </summary>
        private const int BLOCK_SIZE = 8192;

        private bool CreateTempFile(string sourceFilePath, string outputFilePath, int resamplingRate, int loopBlockBoundary)
        {
            // The defaults used by every caller except EncodeToHca, which passes its own boundary
            // explicitly.
            return this.CreateTempFile(sourceFilePath, outputFilePath, resamplingRate, loopBlockBoundary, LoopBlockBoundaryMode.Shift, EnumLoopChunkAlignment.LoopChunkAlign_AddLoopFlag);
        }

        /// <summary>
        /// IMA ADPCMのリピート領域を調整したWAVを作成する。
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="outputFilePath"></param>
        /// <param name="resamplingRate"></param>
        /// <returns></returns>
        /// <remarks>
        /// 本メソッドは、１ブロック(8サンプル)が16バイトになるように、
        /// リピートポイントを考慮して無音データを挿入するよう調整したWAVファイルを作成します。
        /// </remarks>
        private bool CreateTempFile(string sourceFilePath, string outputFilePath, int resamplingRate, int loopBlockBoundary, LoopBlockBoundaryMode mode, EnumLoopChunkAlignment loopChunkAlign = EnumLoopChunkAlignment.LoopChunkAlign_AddLoopFlag)
        {
            // Temp files are always 16-bit PCM WAV; EncodeToWave calls GenarateWaveform directly
            // to get other formats.
            return this.GenarateWaveform(sourceFilePath, outputFilePath, EnumWaveFormat.WaveFormatPcm, resamplingRate, loopBlockBoundary, mode, loopChunkAlign);

        }
        private bool GenarateWaveform(string sourceFilePath, string outputFilePath, EnumWaveFormat waveformat, int resamplingRate, int loopBlockBoundary, LoopBlockBoundaryMode mode, EnumLoopChunkAlignment loopChunkAlign = EnumLoopChunkAlignment.LoopChunkAlign_AddLoopFlag)
        {
            bool ret = false;
            // Clears read-only on the target so that an existing file at that path can be
            // replaced.
            AtomEncObjectUtility.UnlockReadOnlyState(outputFilePath);

            // The resampler DLL is required even when no rate change is needed. Without it nothing
            // is written and NotFoundResampler is reported.
            string dllPath = ProcessEncoder.GetEntryEncoderApplicationPath("CriSamplingRateConverter.dll");
            if (!File.Exists(dllPath))
            {
                encodingStatus = EncodeState.NotFoundResampler;
                string message = string.Format("Not found sampling rate convert DLL({0}).", "CriSamplingRateConverter.dll");
                OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, string.Empty, message));
                return ret;
            }
            AudioReader reader = null;
            AudioWriter writer = null;

            try
            {
                reader = AudioReader.CreateInstance(sourceFilePath);
                if (reader == null || reader.FileFormat == EnumFileFormat.NONE)
                {
                    encodingStatus = EncodeState.NotSupportFileFormatError;
                    this.OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, sourceFilePath));
                    return false;
                }
                reader.MarkerCharacterOutsideForLoop = MarkerCharacterOutsideForLoop;
                reader.OpenRead();
                // The output channel count is derived from the reader's channels, the
                // active-channel list and the mix mode. The writer and all later buffers use this
                // count.
                ushort readerOutputChannels = AtomEncObjectUtility.GetOutputChannels(reader.Channels, this.ActiveInputChannelNumbers, this.ChannelMixMode);

                uint bitPerSample = GetBitPerSamples(waveformat);

                Directory.CreateDirectory(Path.GetDirectoryName(outputFilePath));
                // Gets the target rate, the mixed channel count and the format's bit depth;
                // loopChunkAlign chooses how loop information is stored.
                writer = new WaveWriter(outputFilePath, waveformat, (uint)resamplingRate, readerOutputChannels, bitPerSample, 48000, 0, 0, loopChunkAlign);
                if (writer == null)
                {
                    encodingStatus = EncodeState.FilWriteError;
                    this.OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, outputFilePath));
                    return false;
                }

                // The result is true whenever WriteSamples finishes; any exception inside it is
                // caught below.
                ret = WriteSamples(reader, writer, readerOutputChannels, loopBlockBoundary);

            }
            catch (Exception ex)
            {
                // Reported as FileRead with the exception attached, and false is returned.
                encodingStatus = EncodeState.FileRead;
                this.OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format("Failed write temp file. {0}", outputFilePath), null, ex));
            }
            finally
            {
                // Close and Dispose run on both reader and writer whatever the outcome, so the
                // loop values set in WriteSamples reach the writer before it is closed.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                }
                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                    writer = null;
                }
            }
            return ret;
        }


        private bool GenarateRawWave(string sourceFilePath, string outputFilePath,EnumFileFormat fileFormat, int resamplingRate, int loopBlockBoundary)
        {
            // Same flow as GenarateWaveform, but samples go through RawDataWriter in the given
            // file format and no loop chunk alignment is passed.
            bool ret = false;
            AtomEncObjectUtility.UnlockReadOnlyState(outputFilePath);

            string dllPath = ProcessEncoder.GetEntryEncoderApplicationPath("CriSamplingRateConverter.dll");
            if (!File.Exists(dllPath))
            {
                encodingStatus = EncodeState.NotFoundResampler;
                string message = string.Format("Not found sampling rate convert DLL({0}).", "CriSamplingRateConverter.dll");
                OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, string.Empty, message));
                return ret;
            }
            AudioReader reader = null;
            AudioWriter writer = null;

            try
            {
                reader = AudioReader.CreateInstance(sourceFilePath);
                if (reader == null || reader.FileFormat == EnumFileFormat.NONE)
                {
                    encodingStatus = EncodeState.NotSupportFileFormatError;
                    this.OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, sourceFilePath));
                    return false;
                }
                reader.MarkerCharacterOutsideForLoop = MarkerCharacterOutsideForLoop;
                reader.OpenRead();
                // Same channel derivation as GenarateWaveform, so raw and WAV outputs get
                // identical channel layouts.
                ushort readerOutputChannels = AtomEncObjectUtility.GetOutputChannels(reader.Channels, this.ActiveInputChannelNumbers, this.ChannelMixMode);
                Directory.CreateDirectory(Path.GetDirectoryName(outputFilePath));

                writer = new RawDataWriter(outputFilePath, fileFormat, (uint)resamplingRate, readerOutputChannels, 0);
                if (writer == null)
                {
                    encodingStatus = EncodeState.FilWriteError;
                    this.OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, outputFilePath));
                    return false;
                }

                ret = WriteSamples(reader, writer, readerOutputChannels, loopBlockBoundary);

            }
            catch (Exception ex)
            {
                encodingStatus = EncodeState.FileRead;
                this.OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, string.Format("Failed write temp file. {0}", outputFilePath), null, ex));
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                }
                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                    writer = null;
                }
            }
            return ret;
        }

        /// <summary>
        /// putWaveDataは、WaveDataを追加出力する。
        /// </summary>
        /// <param name="writer"></param>
        private bool WriteSamples(AudioReader reader, AudioWriter writer, ushort outputChannels, int loopBlockBoundary)
        {
            bool ret = false;
            SamplingRateConverterEx converter = null;
            double[][] readBuf;
            double[][] ibuf;
            double[][] obuf = null;
            int oSize = 0;
            int cnt = 0;

            // The optional silence padding comes from EncodeParams; a missing parameter means no
            // padding.
            EncodeParamInsertSilenceIntro silenceIntro = this.GetEncodeParam<EncodeParamInsertSilenceIntro>();
            EncodeParamInsertSilenceOutro silenceOutro = this.GetEncodeParam<EncodeParamInsertSilenceOutro>();
            long insertIntroSilenceSample = silenceIntro != null ? silenceIntro.SilenceSamples : 0;
            long insertOutroInsertSilenceSample = silenceOutro != null ? silenceOutro.SilenceSamples : 0;


            // readBuf holds every source channel and ibuf the mixed output channels. obuf gets its
            // arrays only from the converter.
            readBuf = new double[reader.Channels][];
            ibuf = new double[outputChannels][];
            obuf = new double[outputChannels][];

            CreateBuffer(BLOCK_SIZE, ref readBuf, ref ibuf, ref obuf);

            EnumLoopType loopFlag = reader.LoopType;
            long lps = reader.LoopStart;
            long lpe = reader.LoopEnd;
            long frames = reader.SampleFrames;

            // Resolves overrides and marker interpretation in source frames, before anything is
            // shifted or resampled.
            GetLoopSetting(reader.SampleFrames, reader.LoopMarkerType, ref loopFlag, ref lps, ref lpe);
            // rFrames is the number of source frames the main loop reads: the loop end when
            // trimming applies, otherwise the whole file, rounded up to the codec block when no
            // explicit boundary is given.
            long rFrames = GetReadSampleFrame(reader.SampleFrames, this.Codec, loopFlag, lpe, insertOutroInsertSilenceSample, loopBlockBoundary > 0);

            // frames is the planned output length including padding; the real count is assigned
            // again from cnt at the end.
            frames += insertIntroSilenceSample + insertOutroInsertSilenceSample;

            //insertIntroSilenceSampleでシフトしていない場合。
            if (loopFlag == EnumLoopType.DoLooping)
            {
                // The loop points move right by the intro silence, so they keep pointing at the
                // same audio.
                lps += insertIntroSilenceSample;
                lpe += insertIntroSilenceSample;
            }

            int orate = this.resamplingRate;

            //サンプリング変換する場合は再計算する。
            if (reader.SamplingRate != orate)
            {
                // With resampling, the padded length is mapped to the output rate and the loop
                // points follow.
                frames = ConvertPosition(reader.SampleFrames + insertIntroSilenceSample + insertOutroInsertSilenceSample, reader.SamplingRate, (uint)orate);

                GetResamplingLoopSetting(reader.SamplingRate, (uint)orate, frames, ref loopFlag, ref lps, ref lpe);

                //insertIntroSilenceSampleでシフトしている場合。
                if (insertIntroSilenceSample > 0 || insertOutroInsertSilenceSample > 0)
                {
                    // Converts the padding lengths. From 44100 to 22050 with 44100 frames and 1000
                    // intro samples, src is ConvertPosition(45100) = 22550 and the 44100 frames
                    // map to 22050, so the intro becomes 500.
                    var src = ConvertPosition(reader.SampleFrames + insertIntroSilenceSample, reader.SamplingRate, (uint)orate);
                    if (insertIntroSilenceSample > 0)
                    {
                        var introSrc = ConvertPosition(reader.SampleFrames, reader.SamplingRate, (uint)orate);
                        insertIntroSilenceSample = src - introSrc;
                    }
                    if (insertOutroInsertSilenceSample > 0)
                    {
                        insertOutroInsertSilenceSample = frames - src;
                    }
                }
            }



            long loopBlockShift = 0;
            if (loopBlockBoundary > 0 && loopFlag == EnumLoopType.DoLooping)
            {

                // Aligns the loop length to the boundary by moving only the end.
                long loopSampleFrame = lpe - lps;
                long reminder = loopSampleFrame % loopBlockBoundary;

                if (reminder != 0)
                {
                    // A remainder up to half the boundary shortens the loop and a larger one
                    // lengthens it. With 128, a length of 900 (remainder 4) loses 4, giving 896,
                    // and 1000 (remainder 104) gains 24, giving 1024.
                    if (Math.Min(reminder, (long)(loopBlockBoundary * 0.5)) == reminder)
                    {
                        loopBlockShift = -reminder;
                    }
                    else
                    {
                        loopBlockShift = loopBlockBoundary - reminder;
                    }
                    lpe += loopBlockShift;
                }

            }


            // A provisional length is given to the writer before any sample is written; it is
            // replaced by the actual count later.
            writer.SampleFrames = frames;

            // Intro silence is written before any audio; it is already converted to output-rate
            // samples.
            this.WriteSilenceSample(writer, outputChannels, insertIntroSilenceSample);
            cnt += (int)insertIntroSilenceSample;

            if (orate != (int)reader.SamplingRate)
            {
                // The converter exists only when the rates differ, which is also the only case in
                // which ReadWriteSample uses it.
                converter = new SamplingRateConverterEx();
                converter.Initialize(outputChannels, (int)reader.SamplingRate, orate, (int)this.quality);
            }

            int index = 0;


            // Reads rFrames source frames in 8192-frame blocks and writes each block mixed, scaled
            // and, if needed, resampled.
            while (index < rFrames)
            {
                int blocks = index + BLOCK_SIZE <= rFrames ? BLOCK_SIZE : (int)(rFrames - index);
                oSize = this.ReadWriteSample(reader, writer, converter, blocks, readBuf, ibuf, obuf);
                cnt += oSize;

                index += blocks;
                // Progress is reported as index out of the source's total frame count.
                this.audioReader_ProgressChanged(this, new ReadProgressChangedEventArgs(sourceFilePath, ReadingState.ReadData, reader.FileSize, 0, reader.SampleFrames, index));
            }

            //折り返し時の無音挿入が有効な場合は、
            //ループポイントの終端からBLOCK_SIZE分のデータに折り返し時の無音分のデータを追加する。
            if (loopFlag == EnumLoopType.DoLooping && !this.Nodelterm && insertOutroInsertSilenceSample == 0)
            {
                // When the loop wraps and no outro silence is requested, audio from one frame
                // after the loop start is appended after the loop end. It is twice the boundary
                // long: 64 samples for ADX, 256 for HCA and HCAMX, or twice an explicit boundary.
                int boundarySize = loopBlockBoundary > 0 ? loopBlockBoundary : AtomEncoder.GetCodecSampleBlockBoundary(this.codec);
                if (boundarySize > 0)
                {
                    EnumLoopType lpft = loopFlag;
                    long lpst = reader.LoopStart;
                    long lpet = reader.LoopEnd;

                    // The loop points are read again from the reader in source frames, because lps
                    // and lpe have already been shifted and resampled above.
                    GetLoopSetting(reader.SampleFrames, reader.LoopMarkerType, ref lpft, ref lpst, ref lpet);

                    // Reading resumes at loop start + 1. blocks is computed from that index
                    // against rFrames, but only boundarySize × 2 samples are passed on.
                    reader.Seek(lpst + 1);
                    index = (int)lpst + (1);
                    int blocks = index + BLOCK_SIZE <= rFrames ? BLOCK_SIZE : (int)(rFrames - index);
                    oSize = this.ReadWriteSample(reader, writer, converter, blocks, readBuf, ibuf, obuf, boundarySize * 2);
                    cnt += oSize;
                }
            }

            if (orate != (int)reader.SamplingRate)
            {
                // コンバータに溜まっているデータを書き込む
                converter.Flush(ref obuf, ref oSize);
                if (oSize > 0)
                {
                    WriteSample(writer, obuf, oSize);
                    cnt += oSize;
                }
            }
            // Outro silence goes last, after any flushed converter output.
            this.WriteSilenceSample(writer, outputChannels, insertOutroInsertSilenceSample);
            cnt += (int)insertOutroInsertSilenceSample;

            //リピートの調整
            writer.SampleFrames = cnt;
            writer.LoopType = loopFlag;
            if (loopFlag == EnumLoopType.DoLooping)
            {
                // The writer's loop start is the shifted, resampled start.
                writer.LoopStart = lps;

                // The writer gets lpe − 1 as an inclusive end, capped at the last written frame.
                if (this.Codec == EnumEncodeCodecs.HCAMX)
                {
                    writer.LoopEnd = Math.Min(lpe - (1), writer.SampleFrames - 1);
                }
                else
                {
                    writer.LoopEnd = Math.Min(lpe - (1), writer.SampleFrames - 1);
                }
                // The instance's loop fields receive the exclusive, aligned, output-rate values,
                // overwriting any LoopStart or LoopEnd the caller set.
                this.loopStart = lps;
                this.loopEnd = lpe;
            }
            else
            {
                this.loopStart = 0;
                this.loopEnd = 0;
            }

            // Always true once reached. Failures before this point arrive as exceptions in
            // GenarateWaveform or GenarateRawWave.
            ret = true;

            if (converter != null)
            {
                converter.Dispose();
                converter = null;
            }
            return ret;
        }
        #endregion //Create Temp WaveFile
        #region DSP ADPCM Encoding
        public const string DspadpcmExe = "dspadpcm.exe";
        /// <summary>
        /// Fixed intermediate name in the temp file's folder for multi-channel WiiU output; every
        /// such encode reuses it.
        /// </summary>
        private const string TmpDspFileName = "tdsp0.dsp";

        public static string DspadpcmToolPath
        {
            get
            {
                if (string.IsNullOrEmpty(DspadpcmPath))
                {
                    DspadpcmPath = AtomEncoder.GenerateEncoderPath(DspadpcmExe);
                }
                return DspadpcmPath;
            }
        }

        /// <summary>
        /// Encode to WiiU ADPCM.
        /// </summary>
        /// <param name="sourceFilePath">Input S16 signed 16bit Little endian</param>
        /// <param name="outputFilePath">Output WiiU ADPCM</param>
        /// <param name="resamplingRate">Resampling rate</param>
        /// <returns></returns>
        public uint EncodeToWiiUDspAdpcm(string sourceFilePath, string outputFilePath, int resamplingRate)
        {
            SetInfo(sourceFilePath, outputFilePath, resamplingRate);

            string tempFileName = GetTempFileName(0);
            string message = string.Empty;

            uint encodedFileSize = 0;
            raise_EncodeProgressChanged(EncodeState.FileRead, 0);


            // Only a stereo downmix request is changed to mono. None is left as is, so
            // multi-channel sources reach dspadpcm.exe with all their channels.
            if (this.ChannelMixMode == EnumChannelMixMode.DownMixToStereo)
            {
                this.ChannelMixMode = EnumChannelMixMode.DownMixToMono;
            }

            if (CreateTempFile(sourceFilePath, tempFileName, resamplingRate, 0))
            {
                Process proc = null;
                try
                {
                    AudioFileInfo info = new AudioFileInfo(tempFileName);
                    ushort channels = info.Channels;
                    // Mono output goes straight to the target. Otherwise the tool writes to the
                    // fixed intermediate name, and the per-channel files derived from it are
                    // gathered into a container afterwards.
                    string temp = channels == 1 ? outputFilePath : GetSplitTempDspAdpcmFile(tempFileName);
                    // A path that begins with '/' has every '/' replaced by '\' before it is
                    // quoted for the tool.
                    if (temp.IndexOf('/') == 0)
                    {
                        temp = temp.Replace('/', '\\');
                    }

                    // -e followed by the quoted input and output paths.
                    String fileNames = string.Format("-e \"{0}\" \"{1}\"", tempFileName, temp);
                    EncodeState state = EncodeState.Ready;
                    if (!File.Exists(DspadpcmToolPath))
                    {
                        state = EncodeState.NotFoundProssesEncExe;
                    }
                    else
                    {
                        //stderrで死んでしまうくせに、直接collectしないと全てのものが落ちる。
                        StringBuilder errStrings = new StringBuilder();
                        ProcessEncoder encoder = new ProcessEncoder();

                        // StandardErrorをリダイレクトし、ハンドラを登録します。
                        encoder.ErrorDataReceived +=
                            (sender, e) => { if (e.Data != null)errStrings.Append(e.Data); };


                        // Standard error is collected through the handler above, and its text
                        // becomes the error message whatever the outcome.
                        if (encoder.Encode(DspadpcmToolPath, fileNames) == ProcessEncoder.ProcessEncoderResult.Success)
                        {
                            if (channels >= 2)
                            {
                                // For two or more channels, the per-channel files are combined
                                // into one container and then deleted, but only when UseTempFolder
                                // is on.
                                var chFiles = DspAdpcmWriter.GetSplitDspAdpcmFilePath(temp, (int)channels);
                                // マルチチャンネルはコンテナ形式のフォーマットを使用
                                // コンテナ形式 + セパレート型のフォーマットをなりwiiu_hcs_wave.exe に渡すとセパレート形式の中のコンテナ形式と解釈する
                                CreateContainerizeBcwave(outputFilePath, chFiles);
                                for (var ch = 0; ch < chFiles.Length; ch++)
                                {
                                    DeleteTempFile(chFiles[ch]);
                                }
                            }
                            state = EncodeState.Complited;
                        }
                        else
                        {
                            state = EncodeState.FailedExecutionExternalEncoder;
                        }
                        message = errStrings.ToString();
                    }
                    switch (state)
                    {
                        case EncodeState.NotFoundProssesEncExe:
                            encodingStatus = EncodeState.NotFoundWiiUAdpcmEncoder;
                            OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Not Found WiiU ADPCM Encoder(dspadpcm.exe)"));
                            break;

                        case EncodeState.FailedExecutionExternalEncoder:
                            // A failed run sets FilWriteError, returns 0 and reports the collected
                            // stderr text.
                            this.encodingStatus = EncodeState.FilWriteError;
                            encodedFileSize = 0;
                            OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, message));
                            break;

                        default:
                            FileInfo fi = new FileInfo(outputFilePath);
                            encodedFileSize = (uint)((fi != null && fi.Exists) ? fi.Length : 0);
                            // An empty output after a successful run is blamed on dsptool.dll or
                            // soundfile.dll if either is missing beside the assembly, and
                            // otherwise reported with the stderr text.
                            if (encodedFileSize == 0)
                            {
                                string dataDir = AtomEncoder.GetAssemblyDirectory();
                                if (!File.Exists(Path.Combine(dataDir, "dsptool.dll")))
                                {
                                    encodingStatus = EncodeState.NotFoundWiiUAdpcmEncoder;
                                    OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Not Found WiiU ADPCM Encoder(dsptool.dll)"));
                                }
                                else if (!File.Exists(Path.Combine(dataDir, "soundfile.dll")))
                                {
                                    encodingStatus = EncodeState.NotFoundWiiUAdpcmEncoder;
                                    OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Not Found WiiU ADPCM Encoder(soundfile.dll)"));
                                }
                                else
                                {
                                    encodingStatus = EncodeState.FilWriteError;
                                    OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, message));
                                }
                            }
                            break;
                    }
                }
                catch (Exception)
                {
                    // Exceptions give 0 and FilWriteError without an event; the temp WAV is still
                    // deleted.
                    this.encodingStatus = EncodeState.FilWriteError;
                    encodedFileSize = 0;
                }
                finally
                {
                    if (proc != null)
                    {
                        proc.Dispose();
                    }
                }
            }
            DeleteTempFile(tempFileName);

            return encodedFileSize;
        }


        public string GetSplitTempDspAdpcmFile(string filePath)
        {
            // Always the same name in the given file's folder, so concurrent multi-channel encodes
            // into one temp folder share the path.
            var dir = Path.GetDirectoryName(filePath);
            return Path.Combine(dir, TmpDspFileName);
        }


        private void WriteWiiUDspAdpcmConatainerHeader(BinaryWriter bw, CriWiiUBcwavContainerFormat hdr)
        {
            // The header struct is serialized to bytes and written at the stream's current
            // position.
            var buf = AudioStreamUtility.StructureToArray(hdr);
            bw.Write(buf, 0, buf.Length);
        }

        /// <summary>
        /// Create containerize bcwave.
        /// </summary>
        /// <param name="ofile"></param>
        /// <param name="bcwavFiles"></param>
        public void CreateContainerizeBcwave(string ofile, string[] bcwavFiles)
        {
            CriWiiUBcwavContainerFormat hdr = new CriWiiUBcwavContainerFormat();
            // Six offset slots. More than six channel files make the offset assignment throw
            // IndexOutOfRangeException.
            hdr.DataOffset = new uint[6];

            BinaryWriter bw = new BinaryWriter(new FileStream(ofile, FileMode.Create, FileAccess.Write, FileShare.Write));

            // FormatId and every offset are stored byte-reversed through ReverseEndian.
            hdr.FormatId = AudioStreamUtility.ReverseEndian(1129791811u);
            hdr.Channels = (byte)bcwavFiles.Length;

            // The first header write only reserves space. It is written again at the end, once the
            // offsets are known.
            this.WriteWiiUDspAdpcmConatainerHeader(bw, hdr);

            // The first payload starts at byte 32 of the container.
            uint offset = 32;

            for (int i = 0; i < bcwavFiles.Length; i++)
            {
                hdr.DataOffset[i] = AudioStreamUtility.ReverseEndian(offset);
                uint size = (uint)AudioWriter.WriteInFile(bw, bcwavFiles[i]);
                // Each payload is padded to a multiple of 32 bytes. Sizes of 1000 and 2000 get 24
                // and 16 bytes of padding, giving offsets 32 and 1056.
                uint step = (uint)(size % 32 > 0 ? 32 - size % 32 : 0);
                if (step > 0)
                {
                    bw.Write(new byte[step]);
                }
                offset += size + step;
            }
            // Rewrites the header in place with the filled offsets before the file is closed.
            bw.Seek(0, SeekOrigin.Begin);

            this.WriteWiiUDspAdpcmConatainerHeader(bw, hdr);

            bw.Close();
        }
        #endregion

        #region XMA Encoding

        private const int XmaDefaultQuality = 80;

        public static string XmatoolPath
        {
            get
            {
                if (string.IsNullOrEmpty(xmatoolPath))
                {
                    xmatoolPath = AtomEncoder.GenerateEncoderPath("xma2encode.exe");
                }
                return xmatoolPath;
            }
        }

        /// <summary>
        /// XMA にエンコードする
        /// </summary>
        /// <param name="sourceFilePath"></param>
        /// <param name="outputFilePath"></param>
        /// <param name="resamplingRate"></param>
        /// <param name="userData"></param>
        /// <returns></returns>
        private uint EncodeToXMA(string sourceFilePath, string outputFilePath, int resamplingRate,  object userData)
        {
            SetInfo(sourceFilePath, outputFilePath, resamplingRate);

            AudioFileInfo info = new AudioFileInfo(sourceFilePath);
            // The output channel count decides how many mono temp files are made. Each file gets
            // its own id, so the fixed _Temp names do not collide.
            ushort outputChannels = AtomEncObjectUtility.GetOutputChannels(info.Channels, this.ActiveInputChannelNumbers, this.ChannelMixMode);

            string[] tempFileNames = new string[outputChannels];
            for (int i = 0; i < outputChannels; i++)
            {
                tempFileNames[i] = GetTempFileName(i);
            }

            uint encodedFileSize = 0;

            raise_EncodeProgressChanged(EncodeState.FileRead, 0);
            // Splits the source into one mono 16-bit file per output channel, resampled and mixed.
            if (CreateSplitTempFile(sourceFilePath, tempFileNames, resamplingRate))
            {
                if (!File.Exists(AtomEncoder.XmatoolPath))
                {
                    OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath, "Not Found XMA Encoder(xma2encode.exe)"));
                    return 0;
                }

                XmaEncoder xmaEncoder = new XmaEncoder();

                // Any userData that is not an int leaves the quality at 80.
                if (userData is int)
                {
                    xmaEncoder.Quality = (int)userData;
                }
                else
                {
                    xmaEncoder.Quality = XmaDefaultQuality;
                }
                EnumLoopType lopeType = info.LoopType;
                long lps = info.LoopStart;
                long lpe = info.LoopEnd;
                // Only the loop flag from the source, after overrides and marker rules, is handed
                // to XmaEncoder.
                GetLoopSetting(info.SampleFrames, info.LoopMarkerType, ref lopeType, ref lps, ref lpe);
                xmaEncoder.LoopFlag = (lopeType == EnumLoopType.DoLooping);
                // The tool gets every per-channel file at once; a false result leaves the size at
                // 0 without an event.
                if (xmaEncoder.Encode(AtomEncoder.XmatoolPath, tempFileNames, outputFilePath))
                {
                    FileInfo fi = new FileInfo(outputFilePath);
                    encodedFileSize = (uint)((fi != null && fi.Exists) ? fi.Length : 0);
                }
            }

            for (int i = 0; i < tempFileNames.Length; i++)
            {
                DeleteTempFile(tempFileNames[i]);
            }

            return encodedFileSize;
        }

        private bool CreateSplitTempFile(string sourceFilePath, string[] outputFilePath, int resamplingRate)
        {
            bool ret = false;

            // Clears read-only on every target path so existing files can be replaced.
            for (int i = 0; i < outputFilePath.Length; i++)
            {
                AtomEncObjectUtility.UnlockReadOnlyState(outputFilePath[i]);
            }

            string dllPath = ProcessEncoder.GetEntryEncoderApplicationPath("CriSamplingRateConverter.dll");
            if (!File.Exists(dllPath))
            {
                encodingStatus = EncodeState.NotFoundResampler;
                string message = string.Format("Not found sampling rate convert DLL({0}).", "CriSamplingRateConverter.dll");
                OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, string.Empty, message));
                return ret;
            }

            // A converter is always created and used here, even when the rates already match.
            using (SamplingRateConverterEx converter = new SamplingRateConverterEx())
            {
                AudioReader reader = null;
                AudioWriter[] writers = null;
                int oSize = 0;
                int cnt = 0;

                try
                {
                    reader = AudioReader.CreateInstance(sourceFilePath);
                    if (reader == null || reader.FileFormat == EnumFileFormat.NONE)
                    {
                        encodingStatus = EncodeState.NotSupportFileFormatError;
                        this.OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath[0], sourceFilePath));
                        return false;
                    }

                    reader.OpenRead();

                    ushort readerOutputChannels = AtomEncObjectUtility.GetOutputChannels(reader.Channels, ActiveInputChannelNumbers, ChannelMixMode);

                    // 1024-sample buffers, smaller than the 8192 used by WriteSamples.
                    double[][] readBuf = new double[reader.Channels][];
                    double[][] ibuf = new double[readerOutputChannels][];
                    double[][] obuf = new double[readerOutputChannels][];

                    for (int i = 0; i < readBuf.Length; i++)
                    {
                        readBuf[i] = new double[1024];
                    }
                    for (int i = 0; i < ibuf.Length; i++)
                    {
                        ibuf[i] = new double[1024];
                    }

                    System.IO.Directory.CreateDirectory(Path.GetDirectoryName(outputFilePath[0]));
                    writers = new AudioWriter[outputFilePath.Length];
                    for (int i = 0; i < outputFilePath.Length; i++)
                    {
                        // Each output channel gets its own mono 16-bit WAVE writer at the target
                        // rate.
                        writers[i] = AudioWriter.CreateInstance(EnumFileFormat.WAVE, outputFilePath[i], (uint)resamplingRate, 1, 16);
                        if (writers == null)
                        {
                            encodingStatus = EncodeState.FilWriteError;
                            OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath[0], outputFilePath[0]));
                            return false;
                        }
                    }

                    var loopFlag = reader.LoopType;
                    var lps = reader.LoopStart;
                    var lpe = reader.LoopEnd;
                    long frames = reader.SampleFrames;
                    GetLoopSetting(reader.SampleFrames, reader.LoopMarkerType, ref loopFlag, ref lps, ref lpe);
                    long readLpe = lpe;

                    if (reader.SamplingRate != resamplingRate)
                    {
                        frames = AtomEncoder.ConvertPosition(reader.SampleFrames, reader.SamplingRate, (uint)resamplingRate);
                        GetResamplingLoopSetting(reader.SamplingRate, (uint)resamplingRate, frames, ref loopFlag, ref lps, ref lpe);
                    }


                    for (int i = 0; i < outputFilePath.Length; i++)
                    {
                        writers[i].SampleFrames = frames;
                    }

                    converter.Initialize(readerOutputChannels, (int)reader.SamplingRate, resamplingRate, (int)quality);
                    int index = 0;
                    // When looping, reading stops after the inclusive loop end, taken before
                    // resampling because index counts source frames, capped at the source length.
                    int max = loopFlag == EnumLoopType.DoLooping ? (int)System.Math.Min(readLpe + 1, reader.SampleFrames) : (int)reader.SampleFrames;
                    while (index < max)
                    {
                        int readSample = index + 1024 <= max ? 1024 : (max - index);

                        ReadSample(reader, readBuf, readSample);
                        // Mixing and volume are applied together; there is no equal-channel
                        // shortcut as in ReadWriteSample.
                        AtomEncObjectUtility.MixChannel(readBuf, ActiveInputChannelNumbers, ibuf, ChannelMixMode, Volume);
                        if (ibuf[0] != null)
                        {
                            // The same arrays go in as inputs and outputs, so a handler edits the
                            // block in place before resampling.
                            OnProcessReplacing(ibuf, ibuf, ibuf[0].Length);
                        }
                        converter.Convert(ibuf, readSample, ref obuf, ref oSize);

                        for (int i = 0; i < outputFilePath.Length; i++)
                        {
                            // Output channel i goes to writer i, each as a one-channel array.
                            WriteSample(writers[i], new double[][] { obuf[i] }, oSize);
                        }

                        index += readSample;
                        this.audioReader_ProgressChanged(this, new ReadProgressChangedEventArgs(sourceFilePath, ReadingState.ReadData, reader.FileSize, 0, reader.SampleFrames, index));
                        cnt += oSize;
                    }

                    // Leftover converter output is written to every channel after the read loop
                    // ends.
                    converter.Flush(ref obuf, ref oSize);
                    if (oSize > 0)
                    {
                        for (int i = 0; i < outputFilePath.Length; i++)
                        {
                            WriteSample(writers[i], new double[][] { obuf[i] }, oSize);
                        }
                        cnt += oSize;
                    }

                    for (int i = 0; i < outputFilePath.Length; i++)
                    {
                        writers[i].SampleFrames = cnt;
                        writers[i].LoopType = loopFlag;
                        if (loopFlag == EnumLoopType.DoLooping)
                        {
                            writers[i].LoopStart = lps;
                            // The resampled end is stored capped at the last frame, without the
                            // one-sample adjustment WriteSamples applies.
                            writers[i].LoopEnd = Math.Min(lpe, writers[i].SampleFrames - 1);
                            this.loopStart = lps;
                            this.loopEnd = lpe;
                        }
                        else
                        {
                            this.loopStart = 0;
                            this.loopEnd = 0;
                        }
                    }

                    ret = true;
                }
                catch (Exception ex)
                {
                    encodingStatus = EncodeState.FileRead;
                    this.OnEncodeError(new AtomEncodeErrorEventArgs(encodingStatus, sourceFilePath, outputFilePath[0], string.Format("Failed write temp file. {0}", outputFilePath[0]), null, ex));
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                    }
                    if (writers != null)
                    {
                        for (int i = 0; i < outputFilePath.Length; i++)
                        {
                            writers[i].Dispose();
                        }
                    }
                }
            }

            return ret;
        }

        #endregion
        public VellaNia.BrireRen.Audio.Media.IO.ProcessEncoder.ProcessEncoderResult CreateTempAdustLoopFile(string inputFile, string outputFile, int loopBlockBoundary)
        {
            ProcessEncoder processEncoder = new ProcessEncoder();
            // Arguments are the block size followed by the quoted input and output paths; the
            // process result is returned unchanged.
            ProcessEncoder.ProcessEncoderResult result = processEncoder.Encode(LoopAdusterPath,string.Format("{0} \"{1}\" \"{2}\"", loopBlockBoundary, inputFile, outputFile));

            return result;
        }
        #region GetBitPerSamples

        /// <summary>
        /// フォーマットからビットレートを計算する。
        /// </summary>
        /// <param name="waveformat"></param>
        /// <returns></returns>
        public uint GetBitPerSamples(EnumWaveFormat waveformat)
        {
            // 32 bits for IEEE float and 16 for every other format, unlisted ones included.
            switch (waveformat)
            {
                default:
                case EnumWaveFormat.WaveFormatPcm:
                case EnumWaveFormat.WaveFormatALaw:
                    return 16;
                case EnumWaveFormat.WaveFormatIeeeFloat:
                    return 32;
            }
        }


        // function for Lag between loop start-point and end point
        /// <summary>
        /// ループ点の計算を行う
        /// </summary>
        /// <param name="lps"></param>
        /// <param name="lpe"></param>
        /// <param name="loopBlock"></param>
        /// <returns></returns>
        /// <devdoc>
        /// <pala>
        /// ループデータブロックのサイズは任意の固定値。
        /// （ただしブロックサイズが128となる場合は、loop start point、loop end pointが128の倍数であること）
        /// ループスタートポイント付近に戻るために、ブロックサイズにあわせて、
        /// ループスタートポイントと終端に無音を挿入。
        /// 挿入する場合は、ループスタートポイントが基本。</pala>
        /// <pala>
        /// ループがオフの場合は、挿入の必要なし。
        /// ブロックの長さ調整用の無音データの挿入目的は、ブロック通りのデータをとどけるため。
        /// HCAMXはシステム内でサンプリングレートを3分の1に落して、配送する。
        /// →3データを1つにまとめるので、最低切り捨てるようなことが発生したら、
        /// 内部処理でアサートをかける。
        /// </pala>
        /// </devdoc>
        public static double GetLoopAdjustRatio(long lps, long lpe, int loopBlockBoundary)
        {
            double ret = 1;
            long lp = lpe - lps;
            // A negative start or an end before the start gives 1, meaning no adjustment.
            if (lps < 0 || lp < 0)
            {
                return ret;
            }

            // An exact multiple, an empty loop included, also gives 1. A boundary of 0 throws
            // DivideByZeroException here.
            if (lp % loopBlockBoundary == 0)
            {
                return ret;
            }

            // Rounds the loop length up to the next multiple. Start 0 and end 1000 with 128 give
            // 1024, so the ratio is 1.024.
            long nlp = (((lp / loopBlockBoundary) * loopBlockBoundary) + loopBlockBoundary);
            ret = (double)nlp / (double)lp;

            return ret;

        }
        #endregion

        #region Input/Output CODEC(Sample format=16bit int) common

        private void CreateBuffer(int blocksize, ref double[][] readbuf, ref double[][] ibuf, ref double[][] obuf)
        {
            // Allocates the read and mix buffers only; obuf is left as passed and is filled by the
            // converter through its ref argument.
            for (int i = 0; i < readbuf.Length; i++)
            {
                readbuf[i] = new double[blocksize];
            }

            for (int i = 0; i < ibuf.Length; i++)
            {
                ibuf[i] = new double[blocksize];
            }
        }

        private void ReadSample(AudioReader reader, double[][] readbuf, int blockSize)
        {
            // The remaining-count output of ReadSamples is discarded.
            long remain = 0;
            reader.ReadSamples(readbuf, ref remain, blockSize);
        }
        private void ReadSample(AudioReader reader, short[][] readbuf, short[][] obuf, int blockSize)
        {
            long remain = 0;
            reader.ReadSamples(readbuf, ref remain, blockSize);
            // Mono input with MonoToStereo and a two-channel output is copied to both channels
            // scaled by SplitVoice, so a sample of 10000 becomes 7071 in each.
            if ((ChannelMixMode == EnumChannelMixMode.MonoToStereo) && (reader.Channels == 1) && (obuf.Length == 2))
            {
                for (int i = 0; i < obuf[0].Length; i++)
                {
                    short sample = readbuf[0][i];
                    for (int ch = 0; ch < obuf.Length; ch++)
                    {
                        obuf[ch][i] = (short)(sample * SplitVoice);
                    }
                }
            }
            else
            {
                // Otherwise the channel arrays are shared by reference, not copied, for as many
                // channels as both sides have.
                for (int ch = 0; ch < obuf.Length && ch < readbuf.Length; ch++)
                {
                    obuf[ch] = readbuf[ch];
                }
            }
        }

        private void WriteSample(AudioWriter writer, double[][] obuf, int osize)
        {
            // obuf starts with null entries until the converter fills it; in that case nothing is
            // written.
            if (obuf[0] != null)
            {
                writer.WriteSamples(obuf, 0, osize);
            }
        }

        private int ReadWriteSample(AudioReader reader,AudioWriter writer, SamplingRateConverterEx converter, int blockSize, double[][] readBuf, double[][] ibuf, double[][] obuf)
        {
            return this.ReadWriteSample(reader, writer, converter, blockSize, readBuf, ibuf, obuf, 0);
        }
        private int ReadWriteSample(AudioReader reader, AudioWriter writer, SamplingRateConverterEx converter, int blockSize, double[][] readBuf, double[][] ibuf, double[][] obuf, int boundarySize)
        {
            int oSize = 0;
            // wSize is the count passed on for writing or conversion: blockSize normally, or the
            // loop-tail length when boundarySize is given.
            int wSize = boundarySize == 0 ? blockSize : boundarySize;
            float gain = this.Volume;
            // When the channel counts match, samples are read directly into ibuf and only the
            // volume is applied; the active-channel list and mix mode are not applied on this
            // path.
            if (readBuf.Length == ibuf.Length)
            {
                ReadSample(reader, ibuf, blockSize);
                if (gain != 1.0f)
                {
                    AtomEncObjectUtility.ChangeVolume(ibuf, gain);
                }
            }
            else
            {
                ReadSample(reader, readBuf, blockSize);
                // Different counts go through MixChannel, which selects, mixes and scales in one
                // pass.
                AtomEncObjectUtility.MixChannel(readBuf, this.ActiveInputChannelNumbers, ibuf, this.ChannelMixMode, gain);
            }


            //コンバートエンジン
            if (ibuf[0] != null)
            {
                OnProcessReplacing(ibuf, ibuf, ibuf[0].Length);
            }

            // Resamples when the writer and reader rates differ; the converter's output count, not
            // the input count, is returned.
            if (writer.SamplingRate != reader.SamplingRate)
            {
                converter.Convert(ibuf, wSize, ref obuf, ref oSize);
                WriteSample(writer, obuf, oSize);
            }
            else
            {
                WriteSample(writer, ibuf, wSize);
                // Without resampling, the written count equals the input count.
                oSize = wSize;
            }

            return oSize;
        }

        private void WriteSilenceSample(AudioWriter writer, ushort channel, long silenceSamples)
        {
            if (silenceSamples > 0)
            {
                // A zero-filled buffer per channel, reused for every write.
                double[][] buf = new double[channel][];
                for (int i = 0; i < buf.Length; i++)
                {
                    buf[i] = new double[8192];
                }
                long index = 0;
                while (index < silenceSamples)
                {
                    // Writes in 8192-sample chunks with a short final chunk, so 20000 samples are
                    // written as 8192, 8192 and 3616.
                    int blockSize = (index + 8192) <= silenceSamples ? 8192 : (int)(silenceSamples - index);
                    this.WriteSample(writer, buf, blockSize);
                    index += blockSize;
                }
            }
        }

        #endregion //Input/Output CODEC(Sample format=16bit int) common

        #region Support Loop Point Interpretation

        /// <summary>
        /// ADX:32、HCA(MX):128 のデフォルトを返す
        /// </summary>
        /// <returns></returns>
        private static int GetCodecSampleBlockBoundary(EnumEncodeCodecs codec)
        {
            // Every codec not listed gets 0, which turns off both the read rounding in
            // GetReadSampleFrame and the loop tail in WriteSamples unless an explicit boundary is
            // given.
            int ret = 0;
            switch (codec)
            {
                case EnumEncodeCodecs.ADX:
                    ret = 32;
                    break;
                case EnumEncodeCodecs.HCA:
                    ret = HCAMX_LOOP_BLOCK_BOUNDARY;
                    break;
                case EnumEncodeCodecs.HCAMX:
                    ret = HCAMX_LOOP_BLOCK_BOUNDARY;
                    break;
                case EnumEncodeCodecs.VAG:
                    //VAGの場合座標位置問わず。
                    break;
                case EnumEncodeCodecs.VITAVAG:
                    break;
                case EnumEncodeCodecs.PSP2VAG:
                    break;
                default:
                    break;
            }
            return ret;
        }

        private long GetReadSampleFrame(long frames, EnumEncodeCodecs codec, EnumLoopType lpf, long lpe, long outroInsertSilenceSample, bool loopBlockBoundary)
        {
            long ret = 0;

            if (this.TrimLoopEnd)
            {
                // Stops at the loop end only when trimming is on, the loop wraps, Nodelterm is off
                // and no outro silence is requested; otherwise the whole file is read.
                ret = lpf == EnumLoopType.DoLooping && !Nodelterm && outroInsertSilenceSample == 0 ?
                 Math.Min(lpe, frames)
                 : frames;
            }
            else
            {
                ret = frames;
            }

            if (!loopBlockBoundary)
            {
                int boundary = AtomEncoder.GetCodecSampleBlockBoundary(codec);
                if (boundary > 0)
                {
                    // Without an explicit boundary, the count is rounded up to the codec block.
                    // ADX with a loop end of 500 gives 500 % 32 = 20, so 12 is added, giving 512.
                    long reminder = ret % boundary;

                    if (reminder > 0 && boundary > reminder)
                    {
                        ret += boundary - reminder;
                    }
                }
            }
            // The rounded value never exceeds the source frame count; with 1000 frames, 512 is
            // kept as it is.
            return Math.Min(ret, frames);
        }

        private void GetLoopSetting(long frames, LoopMarkerTypes lpMrkTyp, ref EnumLoopType lpf, ref long lps, ref long lpe)
        {
            if (this.RepleaseLoopPoint)
            {
                //ループを再指定
                lps = Math.Max(0, this.LoopStart);
                lpe = Math.Min(this.LoopEnd, frames);
                lpf = lps < lpe ? EnumLoopType.DoLooping : EnumLoopType.NoLooping;
                return;
            }

            // The points are kept and clamped, with the flag unchanged, only under
            // IgnoreAllMarkers, or under UseLoopMarkers when the marker type is None.
            if (this.LoopInterpretation == LoopInterpretation.IgnoreAllMarkers || this.LoopInterpretation == LoopInterpretation.UseLoopMarkers && lpMrkTyp == LoopMarkerTypes.None)
            {
                //ループ指示値を先端終端に合わせる
                lps = Math.Max(0, lps);
                lpe = Math.Min(lpe, frames);
                return;
            }

            // Every other combination clears the flag, UseAllMarkers included.
            lpf = EnumLoopType.NoLooping;
        }

        private void GetResamplingLoopSetting(uint irate, uint orate, long frames, ref EnumLoopType lpf, ref long lps, ref long lpe)
        {
            if (this.RepleaseLoopPoint)
            {
                //ループを再指定
                lps = Math.Max(0, AtomEncoder.ConvertPosition(lps, irate, orate));
                lpe = Math.Min(AtomEncoder.ConvertPosition(lpe, irate, orate), frames);
                lpf = lps < lpe ? EnumLoopType.DoLooping : EnumLoopType.NoLooping;
                return;
            }
            //ループ指示値を先端終端に合わせる
            lps = AtomEncoder.ConvertPosition(lps, irate, orate);
            lpe = Math.Min(AtomEncoder.ConvertPosition(lpe, irate, orate), frames);
        }

        public static long ConvertPosition(long position, uint baseRate, uint newRate)
        {
            // Scales by newRate / baseRate and rounds half up. Position 1000 from 44100 to 48000
            // gives 1088.44 + 0.5, truncated to 1088; equal rates return the position unchanged.
            long ret = baseRate == newRate ? position : (long)(((double)newRate / (double)baseRate) * position + 0.5);
            return ret;
        }

        #endregion
    }
}
