/*
 * Holds one audio source file's metadata and encode settings inside the project tree, and derives
 * encode parameters, size estimates and encode status from them. Load reads the file through
 * AudioFileInfo and fills the shared fields via SetWaveInfo, either as a validated WAVE or AIFF
 * source or as an already encoded file whose codec comes from its format. Refresh reruns Load when
 * the file's write time changes. Many getters build on each other: EncodingSamplingRate feeds the
 * size estimates, and EncodeStatus compares edit, encode and source write times and is read by
 * EncodeFileSize and EncodingProgress. Several members need a bank object, a parent folder or a
 * project two levels up, and the TextForCSV properties convert settings to and from CSV strings.
 */
using HcaQuality = VellaNia.BrireRen.Audio.Media.IO.HCA.Quality;
using System;
using System.Collections.Generic;
using VellaNia.BrireRen.Converters.ZalroLia;
using System.IO;
using VellaNia.BrireRen.Audio.Media.IO;
using VellaNia.BrireRen.Utilities;
using VellaNia.DradaVan.Core;
using VellaNia.DradaVan;
using VellaNia.BrireRen.Core;
using System.ComponentModel;
using VellaNia.BrireRen.Converters.ZalroLia.Utility;

namespace VellaNia.DradaVan.Objects
{
	/// <summary>
	/// 音声ファイルオブジェクトクラス
	/// </summary>
	[FensaRaCsvSerialize("SoundSource", typeof(FensaRaSoundSource),
		"Name",
		"Id",
		"CodecType",
		"BankId",
		"SourceFilePath",
		"ReSamplingRate",
		"TemplateId",
		"LoopInterpretation",
		"Volume",
		"BPS",
		"StereoCodingMode",
		"COF",
		"EncodeFilePath",
		"EditMode",
		"CreateDateTime",
		"LastEditDateTime",
		"LastEncodeDateTime",
		"LastWritedSourceTime",
		"OrcaType"
	)]
	[CsvSerializable]
	[DesignTimeVisible(false)]
	public class FensaRaSoundSource : FensaRaObject
	{
		#region 定数群
		public const bool HOLD_ID = true;

		public const string ConstStringId = "Id";
		public const string PropertyStringById = "Id";
		public const string ConstStringSourceFilePath = "SourceFilePath";
		public const string ConstStringOutputChannels = "OutputChannels";
		/// <summary>
		/// Sentinel stored in reSamplingRate meaning "keep the source rate". The ReSamplingRate
		/// setter turns it into NoResampling = true, and EncodingSamplingRate treats it, like any
		/// value not above zero, as "use SamplingRate".
		/// </summary>
		public const int NoResample = -1;
		public const string ConstStringResamplingRate = "ReSamplingRate";
		public const string ConstStringNoResampling = "NoResampling";
		public const string ConstStringResamplingRateTextForCSV = "ResamplingRateTextForCSV";
		/// <summary>
		/// Marker written into and searched for in ResamplingRateTextForCSV, so a CSV value such as
		/// "44100(NoResample)" reads back as NoResample.
		/// </summary>
		public const string NoResamplingText = "NoResample";
		public const string ConstStringBitsPerSecond = "BitsPerSecond";
		public const string ConstStringHcaOqality = "HcaQuality";
		public const string ConstStringHcaCutOffFrequencyFlag = "HcaCutOffFrequencyFlag";
		public const string ConstStringHcaCutOffFrequency = "HcaCutOffFrequency";
		public const string ConstStringHcaCutOffFreqTextForCSV = "HcaCutOffFreqTextForCSV";
		public const string ConstStringLoopInterpretation = "LoopInterpretation";
		public const string ConstStringCodecType = "CodecType";
		public const string ConstNameStreamType = "StreamType";
		public const string ConstNameEncodingStreamType = "EncodingStreamType";
		public const string PropertyStringByVolume = "Volume";
		public const string ConstStringPrefetchTime = "PrefetchTime";
		public const string ConstStringAutoEditMode = "AutoEditMode";
		public const string ConstStringLastEditDateTime = "LastEditDateTime";
		public const string ConstStringLastEncodeDateTime = "LastEncodeDateTime";
		#endregion

		#region フィールド

		/// <summary>
		/// -1 is the unassigned state. The Id setter never registers a negative id in the parent
		/// folder's IdTables.
		/// </summary>
		int id = -1;
		string sourceFilePath = string.Empty;
		string encodeFilePath = string.Empty; // エンコード先ファイル
		uint sourceFileSize;
		private ushort channels; // 元となる音声ファイルのチャンネル数
		/// <summary>
		/// Zero means "not overridden", and OutputChannels then reports channels instead.
		/// </summary>
		private ushort outputChannels;
		private uint samplingRate; // 元となる音声ファイルのサンプリング周波数
		private uint sampleFrames; // 音声のサンプル数
		private EnumLoopType loopType; // 元となる音声ファイルのループタイプ
		private long loopStart; // 元となる音声ファイルのループ開始位置
		private long loopEnd; // 元となる音声ファイルのループ終了位置
		private LoopMarkerTypes loopMarkerType; // 元となる音声ファイルのループ位置指定タイプ
		private bool nodelterm; // ADX-LOOPの時にデフォルトのループポイントではなくユーザー指定のポイント
		private bool userLoopFlag;
		private long userLoopStart;
		private long userLoopEnd;
		/// <summary>
		/// Zero means "not yet chosen", and SetWaveInfo then fills it with the source rate on the
		/// next load. -1 (NoResample) means "do not resample".
		/// </summary>
		private int reSamplingRate; // 再サンプリングする周波数
		private bool noResampling; // 再サンプリングしない

		/// <summary>
		/// When true, the source path is itself the encoded output. EncodeFilePath, ReSamplingRate,
		/// LoopFlag, EncodeFileSize and EncodingProgress all switch to their encoded-file branches.
		/// </summary>
		private bool isEncodedFile; // すでに変換済みのファイル

		private string displayResamplingRate = string.Empty;
		private string resamplingRateTextForCSV = string.Empty;
		private int bitsPerSecond;
		/// <summary>
		/// Load assigns this field directly to Non for non-WAVE/AIFF input, which bypasses the
		/// mapping in the HcaQuality setter.
		/// </summary>
		private HcaQuality hcaQuality = HcaQuality.HIGH;
		private bool hcaCutOffFrequencyFlag = false;
		private int hcaCutOffFrequency = 0;
		private bool usedTemplate = true;
		private object encodeOption;
		private LoopInterpretation loopInterpretation;
		/// <summary>
		/// Non is the "no codec yet" state that the BankObject setter replaces with the bank's
		/// codec.
		/// </summary>
		private EnumEncodeCodecs codec = EnumEncodeCodecs.Non;
		private EnumStreamType streamType;
		private EnumStreamType encodingStreamType = EnumStreamType.Stream;
		private float volume = 1.0f;
		private int bankId;
		private uint prefetchTime = 100;
		private FensaRaSoundBank bankObject;
		private bool active = true;
		private bool editMode = true;
		private DateTime lastEditDateTime = DateTime.Now;
		/// <summary>
		/// MinValue stands for "never encoded". EncodeStatus skips every timestamp comparison in
		/// that case and reports Ready.
		/// </summary>
		private DateTime lastEncodeDateTime = DateTime.MinValue;
		private DateTime lastWritedSourceTime = DateTime.Now;
		private object tag;
		/// <summary>
		/// Each instance gets a fresh Guid at construction unless the Guid setter overwrites it.
		/// </summary>
		private Guid guid = Guid.NewGuid();
		private float encodingProgress;
		#endregion

		#region デフォルトコンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FensaRaSoundSource()
		{}
		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="sourceFilePath">音声ファイルのパス</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FensaRaSoundSource(string sourceFilePath)
		{
			// Only the display name and path are set here. Channels, rate and frames stay zero
			// until Load or SetWaveInfo runs, so Duration is 0 and the estimates are empty until
			// then.
			string fileName = FensaRaObjectUtility.GetSoundSourceName(sourceFilePath);
			this.OrcaName = fileName;
			this.sourceFilePath = sourceFilePath;
		}
		#endregion

		#region プロパティ

		/// <summary>
		/// 音声ファイルの名前を取得する(拡張子を省いたもの)
		/// </summary>
		[OrcaSerializeable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string FileName
		{
			get
			{
				return OrcaName;
			}
			set
			{
				OrcaName = value;
			}
		}

		///<summary>
		///ファイルID
		///</summary>
		[CsvSerializable]
		public int Id
		{
			// Reassigning the current value returns early and leaves the folder table untouched.
			get { return id; }
			set
			{
				if (value != this.id)
				{
					int oldId = this.id;
					this.id = value;

					if (this.Parent is FensaRaSoundSourceFolder)
					{
						FensaRaSoundSourceFolder folder = (FensaRaSoundSourceFolder)this.Parent;
						try
						{
							// The old id is removed from the folder table, when its entry is this
							// source's, before the new one is added, and negative ids are never
							// registered. Exceptions from the table are discarded, but the id field
							// has already changed by then.
							if (oldId >= 0 && folder.IdTables[oldId] == this)
							{
								folder.IdTables.Remove(oldId);
							}
							if (this.id >= 0)
							{
								folder.IdTables.Add(this.id, this);
							}
						}
						catch (Exception)
						{
						}
					}
				}
			}
		}
		/// <summary>
		/// ファイルIDを名前に変換する
		/// </summary>
		[OrcaSerializeable(false)]
		public string IdName
		{
			// The id is zero-padded to five digits, so id 42 gives "ID00042".
			get { return string.Format("ID{0:00000}", this.Id); }
		}

		/// <summary>
		/// 音声データのファイルパスを取得する
		/// </summary>
		[CsvSerializable]
		public string SourceFilePath
		{
			get { return sourceFilePath; }
			[EditorBrowsable(EditorBrowsableState.Never)]
			set { sourceFilePath = value; }
		}
		/// <summary>
		/// ソースファイルのバイト単位のファイルサイズを取得する
		/// </summary>
		public uint SourceFileSize
		{
			get { return this.sourceFileSize; }
			set { this.sourceFileSize = value; }
		}

		/// <summary>
		/// エンコード先ファイルパスを取得する
		/// </summary>
		[CsvSerializable]
		public string EncodeFilePath
		{
			// For an already encoded source there is no separate output file, so the source path
			// is reported as the output.
			get
			{
				if (isEncodedFile)
				{
					return this.sourceFilePath;
				}
				return this.encodeFilePath;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			set
			{
				// Deleting the previous output only on a real change keeps repeated sets of the
				// same path from removing the file. An encoded source is never deleted, because
				// its output path is its own source file. Errors from the deletion are swallowed,
				// and the new path is stored regardless.
				if(!string.Equals(value, encodeFilePath))
				{
					if (!string.IsNullOrEmpty(encodeFilePath)
						&& File.Exists(encodeFilePath))
					{
						// 以前の状態を消す
						try
						{
							if (!this.isEncodedFile)
							{
								File.Delete(encodeFilePath);
							}
						}
						catch
						{
						}
					}
					encodeFilePath = value;
				}
			}
		}

		/// <summary>
		/// 元となる音声ファイルの長さを取得する(ms単位)
		/// </summary>
		[OrcaSerializeable(false)]
		public uint Duration
		{
			get
			{
				// Both fields are unsigned, so this only catches zero. For example, 96000 frames
				// at 48000 Hz gives 2000 ms. The product is taken in double, so sampleFrames *
				// 1000 cannot wrap around in uint.
				if (this.sampleFrames <= 0 || this.samplingRate <= 0)
				{
					return 0;
				}
				return (uint)((this.sampleFrames * 1000.0) / this.samplingRate);
			}
		}

		/// <summary>
		/// 元となる音声ファイルのチャンネル数を取得する
		/// </summary>
		public ushort Channels
		{
			get { return this.channels; }
			set { this.channels = value; }
		}
		/// <summary>
		/// 出力チャンネル数を取得する
		/// </summary>
		[OrcaSerializeable(false)]
		public ushort OutputChannels
		{
			get
			{
				// Example: a 6-channel source with outputChannels 0 reports 6, and with
				// outputChannels 2 it reports 2.
				if (this.outputChannels != 0)
				{
					return this.outputChannels;
				}
				return this.channels;
			}
			set { this.outputChannels = value; }
		}

		/// <summary>
		/// 元となる音声ファイルのビット深度を取得する
		/// </summary>
		public uint BitsPerSamples
		{
			// 現在は、16bitのwavしか認めないので、こういう仕様です
			get { return 16; }
		}

		/// <summary>
		/// 元となる音声ファイルのサンプリング周波数を取得する
		/// </summary>
		public uint SamplingRate
		{
			get { return this.samplingRate; }
			set { this.samplingRate = value; }
		}

		/// <summary>
		/// 元となる音声ファイルのサンプル数を取得する
		/// </summary>
		public uint SampleFrames
		{
			get { return this.sampleFrames; }
			set { this.sampleFrames = value; }
		}

		/// <summary>
		/// ループフラグを取得する
		/// </summary>
		[DefaultValue(false)]
		[OrcaSerializeable(false)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int LoopFlag
		{
			get
			{
				// ループ情報
				int loopFlag = (this.LoopType == EnumLoopType.DoLooping) ? 1 : 0;
				// Only DoLooping starts as 1. For sources that are not yet encoded, the flag is
				// then cleared in three cases: UseLoopMarkers when the file has any loop marker
				// type other than None, IgnoreAllMarkers, and the AHX codec. Already encoded files
				// report their raw loop type.
				if (this.isEncodedFile == false && loopFlag == 1)
				{
					switch (this.LoopInterpretation)
					{
						case LoopInterpretation.UseLoopMarkers:
							if (LoopMarkerType != LoopMarkerTypes.None)
							{
								loopFlag = 0;
							}
							break;
						case LoopInterpretation.IgnoreAllMarkers:
							loopFlag = 0;
							break;
						case LoopInterpretation.UseAllMarkers:
							break;
					}

					// AHXの時はループに対応しない
					if (Codec == EnumEncodeCodecs.AHX)
					{
						loopFlag = 0;
					}
				}
				return loopFlag;
			}
		}

		/// <summary>
		/// ループタイプを取得する
		/// </summary>
		public EnumLoopType LoopType
		{
			get { return loopType; }
			set { loopType = value; }
		}

		/// <summary>
		/// ループ開始位置のサンプル数を取得する
		/// </summary>
		public long LoopStart
		{
			get { return loopStart; }
			set { loopStart = value; }
		}
		/// <summary>
		/// ループ終了位置のサンプル数を取得する
		/// </summary>
		public long LoopEnd
		{
			get { return loopEnd; }
			set { loopEnd = value; }
		}

		/// <summary>
		/// ループ位置指定タイプを取得する
		/// </summary>
		public LoopMarkerTypes LoopMarkerType
		{
			get { return loopMarkerType; }
			set { loopMarkerType = value; }
		}

		/// <summary>
		/// ADX-LOOP(ADX5)時のループポイントをデフォルトのものにするか、ユーザー指定のポイントにするか取得する
		/// </summary>
		[OrcaDefaultValue(false)]
		public bool Nodelterm
		{
			get { return this.nodelterm; }
			set { this.nodelterm = value; }
		}

		/// <summary>
		/// ユーザー指定のループポイントを有効にするか取得する
		/// </summary>
		[OrcaDefaultValue(false)]
		public bool UserLoopFlag
		{
			get { return this.userLoopFlag; }
			set { this.userLoopFlag = value; }
		}

		/// <summary>
		/// ユーザー指定のループポイントの開始位置を取得する
		/// </summary>
		[OrcaDefaultValue(0L)]
		public long UserLoopStart
		{
			get { return this.userLoopStart; }
			set { this.userLoopStart = value; }
		}

		/// <summary>
		/// ユーザー指定のループポイントの終了位置を取得する
		/// </summary>
		[OrcaDefaultValue(0L)]
		public long UserLoopEnd
		{
			get { return this.userLoopEnd; }
			set {this.userLoopEnd = value; }
		}

		/// <summary>
		/// 再サンプリングする周波数を取得する
		/// </summary>
		[CsvSerializable]
		public int ReSamplingRate
		{
			get
			{
				// An encoded file cannot be resampled, so its own rate is reported whatever
				// reSamplingRate holds.
				if (this.isEncodedFile)
				{
					return (int)this.samplingRate;
				}
				return this.reSamplingRate;
			}
			set
			{
				this.reSamplingRate = value;

				// NoResampling is kept in step with the sentinel. Any other value, including 0,
				// clears it.
				if (this.reSamplingRate == NoResample)
				{
					this.NoResampling = true;
				}
				else
				{
					this.NoResampling = false;
				}
			}
		}

		/// <summary>
		/// CSVに書き込んだ再サンプリング値の表示用文字列を取得する
		/// </summary>
		public string DisplayResamplingRate
		{
			get { return this.displayResamplingRate; }
			set{ this.displayResamplingRate = value; }
		}

		/// <summary>
		/// 再サンプリングしないかをを指定する
		/// </summary>
		public bool NoResampling
		{
			get { return this.noResampling; }
			set { this.noResampling = value; }
		}

		/// <summary>
		/// エンコード周波数を取得する
		/// </summary>
		public int EncodingSamplingRate
		{
			get
			{
				// Example: ReSamplingRate 22050 on a 44100 Hz source gives 22050, while -1
				// (NoResample) or 0 gives 44100.
				int encodeingFrequency = (int)((this.ReSamplingRate > 0) ? this.ReSamplingRate : (int)this.SamplingRate);
				return encodeingFrequency;
			}
		}

		/// <summary>
		/// CSV用の再サンプリングの文字列を取得する
		/// </summary>
		[OrcaSerializeable(false)]
		[CsvSerializable]
		public string ResamplingRateTextForCSV
		{
			get
			{
				// With NoResampling the text carries the source rate plus the marker, for example
				// "44100(NoResample)". Otherwise it is the effective rate as a bare number, such
				// as "22050".
				if (this.NoResampling)
				{
					return string.Format("{0}({1})", this.SamplingRate, NoResamplingText);
				}
				return this.EncodingSamplingRate.ToString();
			}
			set
			{
				// The order matters: the marker check runs first because "44100(NoResample)" would
				// not parse as an int. Text that is null or unparseable falls back to the source
				// rate, and that also clears NoResampling.
				if (!string.IsNullOrEmpty(value) && value.IndexOf(NoResamplingText) >= 0)
				{
					// リサンプリングしない
					this.ReSamplingRate = NoResample;
					return;
				}

				int samplingRate = 0;
				if (int.TryParse(value, out samplingRate))
				{
					this.ReSamplingRate = samplingRate;
					return;
				}
				this.ReSamplingRate = (int)this.SamplingRate;
			}
		}
		
		/// <summary>
		/// 変換済みのファイルかを示す値を取得または設定する
		/// </summary>
		public bool IsEncodedFile
		{
			get { return isEncodedFile; }
			set { isEncodedFile = value; }
		}
		/// <summary>
		/// ビットレートを取得する
		/// </summary>
		public int BitsPerSecond
		{
			get { return this.bitsPerSecond; }
			set { this.bitsPerSecond = value; }
		}
		/// <summary>
		/// HCA品質を取得/設定する
		/// </summary>
		[CsvSerializable]
		public HcaQuality HcaQuality
		{
			get
			{
				return this.hcaQuality;
			}
			set
			{
				// A request for VOICE_HIGH is stored as LOW, so this setter never leaves
				// VOICE_HIGH in the field.
				this.hcaQuality = value;

				if (this.hcaQuality == HcaQuality.VOICE_HIGH)
				{
					this.hcaQuality = HcaQuality.LOW;
				}
			}
		}
		/// <summary>
		/// カットオフ周波数の設定
		/// </summary>
		public bool HcaCutOffFrequencyFlag
		{
			get { return this.hcaCutOffFrequencyFlag; }
			set { this.hcaCutOffFrequencyFlag = value; }
		}
		/// <summary>
		/// カットオフ周波数値
		/// </summary>
		public int HcaCutOffFrequency
		{
			get { return this.hcaCutOffFrequency; }
			set { this.hcaCutOffFrequency = value; }
		}
		/// <summary>
		/// CSV用のHCAのカットオフ文字列を取得/設定する
		/// </summary>
		[OrcaSerializeable(false)]
		[CsvSerializable]
		public string HcaCutOffFreqTextForCSV
		{
			get
			{
				// Three outputs: 0 gives an empty string, a value with the flag off gives
				// "Off:8000", and a value with the flag on gives "8000". The setter below reads
				// all three forms back.
				if (this.hcaCutOffFrequency == 0)
				{
					return string.Empty;
				}

				if (!this.hcaCutOffFrequencyFlag)
				{
					return string.Format("Off:{0}", this.hcaCutOffFrequency);
				}
				return this.hcaCutOffFrequency.ToString();
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					this.HcaCutOffFrequency = 0;
					this.HcaCutOffFrequencyFlag = false;
					return;
				}

				// Colons are removed and then "Off" is removed. So "Off:8000" becomes "8000", with
				// the flag set to false, and parses to 8000. Text without "Off" sets the flag to
				// true. Text that does not parse leaves the flag as decided and the frequency at
				// 0.
				string checkString = value.Replace(":", "");
				if (checkString.IndexOf("Off") >= 0)
				{
					this.hcaCutOffFrequencyFlag = false;
					checkString = checkString.Replace("Off", "");
				}
				else
				{
					this.hcaCutOffFrequencyFlag = true;
				}
				int value2 = 0;
				if (int.TryParse(checkString, out value2))
				{
					this.HcaCutOffFrequency = value2;
					return;
				}
				this.HcaCutOffFrequency = 0;
			}
		}

		/// <summary>
		/// サンプリング周波数のラベル文字列を取得する
		/// </summary>
		[OrcaSerializeable(false)]
		public string FrequencyLabel
		{
			// Requires bankObject to be set, since the label comes from the bank for the effective
			// ReSamplingRate.
			get { return this.bankObject.GetFrequencyLabel(this.ReSamplingRate); }
		}
		/// <summary>
		/// サウンドソースのコーデック設定でプロジェクトのテンプレートを使用するか設定する
		/// </summary>
		public bool UsedTemplate
		{
			get { return this.usedTemplate; }
			set { this.usedTemplate = value; }
		}

		/// <summary>
		/// エンコード時に使用するパラメータを取得または設定する
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(null)]
		[OrcaSerializeable(false)]
		internal object EncodeOption
		{
			get { return this.encodeOption; }
			set { this.encodeOption = value; }
		}
		/// <summary>
		/// ループポイントの解釈方法を指定する
		/// </summary>
		[CsvSerializable]
		[DefaultValue(typeof(LoopInterpretation), "UseAllMarkers")]
		public LoopInterpretation LoopInterpretation
		{
			get { return this.loopInterpretation; }
			set { this.loopInterpretation = value; }
		}

		/// <summary>
		/// エンコードに使用するサンプル数を取得する
		/// </summary>
		public uint EncodeSampleFrames
		{
			get
			{
				// LoopType == 0 compares against the enum's zero value. The full SampleFrames is
				// used when there is no loop of that kind, when markers are ignored, or for
				// DoLooping with LoopPoints under UseLoopMarkers. In every other case the count
				// ends at the loop end: LoopEnd 9999 gives 10000 frames, so frames after the loop
				// end are not counted.
				uint encodeSampleFrames = ((this.LoopType == 0) || (this.LoopInterpretation == LoopInterpretation.IgnoreAllMarkers)
					|| ((this.LoopType == EnumLoopType.DoLooping)
					&& (this.LoopMarkerType == LoopMarkerTypes.LoopPoints) && (this.LoopInterpretation == LoopInterpretation.UseLoopMarkers)))
						? this.SampleFrames
						: (uint)this.LoopEnd + 1;
				return encodeSampleFrames;
			}
		}

		/// <summary>
		/// エンコード後のサンプル数を取得する
		/// </summary>
		public uint EncodedSampleFrames
		{
			get
			{
				// Delegates to AtomEncoder.ConvertPosition with the source frame count, the source
				// rate and the effective encoding rate.
				uint encodedSampleFrames = (uint)AtomEncoder.ConvertPosition(this.SampleFrames, this.SamplingRate, (uint)this.EncodingSamplingRate);
				return encodedSampleFrames;
			}
		}
		/// <summary>
		/// エンコード後のファイルサイズを取得する(バイト単位）
		/// ※この値は推測値です
		/// </summary>
		[OrcaSerializeable(false)]
		public uint EncodeFileSize
		{
			get
			{
				uint encFileSize = 0;

				// Three sources of the value, in priority order: the file size for an already
				// encoded source, the real length of the output file once EncodeStatus is
				// Complete, and otherwise a per-codec estimate. Reading EncodeStatus here can
				// delete files (see EncodeStatus).
				if (this.IsEncodedFile)
				{
					// エンコード済みの場合はファイルサイズ
					encFileSize = this.sourceFileSize;
				}
				else
				{
					if (this.EncodeStatus == EnumEncodeStatus.Complete)
					{
						// ファイルサイズとして使用する
						FileInfo info = new FileInfo(EncodeFilePath);
						encFileSize = (uint)info.Length;
					}
					else
					{
						switch (this.Codec)
						{
							// HCAの場合
							case EnumEncodeCodecs.HCA:
							case EnumEncodeCodecs.HCAMX:
								// Starts from the 16-bit PCM size at the encoding rate, as frames
								// * encRate / srcRate * channels * 2. Example: 48000 frames at
								// 48000 Hz stereo with no resampling gives 192000 bytes.
								double encFileFileSize3 = (double)this.SampleFrames * this.EncodingSamplingRate / this.SamplingRate * this.Channels * 2;
								{
									// This assumes the source sits two levels below a
									// FensaRaProject. Any other parent chain makes the
									// cast throw.
									if (((FensaRaProject)this.Parent.Parent).TargetType == TargetType.ADX7)
									{
										if (this.channels == 1)
										{
											switch (this.HcaQuality)
											{
												case HcaQuality.HIGHEST:
												case HcaQuality.HIGH:
													encFileSize = (uint)(encFileFileSize3 * 1.0 / 6.0);
													break;
												case HcaQuality.MIDDLE:
													encFileSize = (uint)(encFileFileSize3 * 1.0 / 6.0);
													break;
												case HcaQuality.LOW:
												case HcaQuality.LOWEST:
													encFileSize = (uint)(encFileFileSize3 * 1.0 / 7.0);
													break;
												case HcaQuality.VOICE_HIGH:
													// VOICE_HIGH recomputes the base with the encoding
													// rate capped at
													// FensaRaObjectUtility.SpeechQualitySamplingRate
													// before applying the divisor.
													encFileFileSize3 = (double)this.SampleFrames * Math.Min(this.EncodingSamplingRate, FensaRaObjectUtility.SpeechQualitySamplingRate) / this.SamplingRate * this.Channels * 2;
													encFileSize = (uint)(encFileFileSize3 * 1.0 / 6.0);
													break;
											}
										}
										else
										{
											switch (this.HcaQuality)
											{
												case HcaQuality.HIGHEST:
												case HcaQuality.HIGH:
													encFileSize = (uint)(encFileFileSize3 * 1.0 / 6.0);
													break;
												case HcaQuality.MIDDLE:
													encFileSize = (uint)(encFileFileSize3 * 1.0 / 7.0);
													break;
												case HcaQuality.LOW:
												case HcaQuality.LOWEST:
													encFileSize = (uint)(encFileFileSize3 * 3.0 / 28.0);
													break;
												case HcaQuality.VOICE_HIGH:
													encFileFileSize3 = (double)this.SampleFrames * Math.Min(this.EncodingSamplingRate, FensaRaObjectUtility.SpeechQualitySamplingRate) / this.SamplingRate * this.Channels * 2;
													encFileSize = (uint)(encFileFileSize3 * 1.0 / 6.0);
													break;
											}
										}
									}
									else
									{
										if (this.channels == 1)
										{
											switch (this.HcaQuality)
											{
												case HcaQuality.HIGHEST:
													encFileSize = (uint)(encFileFileSize3 * 0.25);
													break;
												case HcaQuality.HIGH:
													encFileSize = (uint)(encFileFileSize3 * 1.0 / 6.0);
													break;
												case HcaQuality.MIDDLE:
													encFileSize = (uint)(encFileFileSize3 * 7.0 / 48.0);
													break;
												case HcaQuality.LOW:
													encFileSize = (uint)(encFileFileSize3 * 1.0 / 8.0);
													break;
												case HcaQuality.LOWEST:
													encFileSize = (uint)(encFileFileSize3 * 1.0 / 9.0);
													break;
											}
										}
										else
										{
											switch (this.HcaQuality)
											{
												case HcaQuality.HIGHEST:
													encFileSize = (uint)(encFileFileSize3 * 0.25);
													break;
												case HcaQuality.HIGH:
													encFileSize = (uint)(encFileFileSize3 * 1.0 / 6.0);
													break;
												case HcaQuality.MIDDLE:
													encFileSize = (uint)(encFileFileSize3 * 1.0 / 8.0);
													break;
												case HcaQuality.LOW:
													encFileSize = (uint)(encFileFileSize3 * 3.0 / 32);
													break;
												case HcaQuality.LOWEST:
													encFileSize = (uint)(encFileFileSize3 * 1.0 / 12);
													break;
											}
										}
									}
									// 2000 is added only when an estimate was produced, so the
									// example reaches 34000. A quality with no matching case, such
									// as Non, leaves the size at 0.
									encFileSize += (uint)(encFileSize > 0 ? 2000 : 0);
								}
								break;
							case EnumEncodeCodecs.AHX:
								// AHX is estimated from Duration in milliseconds and the encoding
								// rate rather than from the frame count.
								encFileSize = AtomEncObjectUtility.CalcAHXEncodeSize(this.Duration, this.EncodingSamplingRate);
								break;
							case EnumEncodeCodecs.ADX:
								// ADX and every other codec defer to the bank's calculation, so
								// BankObject must be set on this path.
								encFileSize = (uint)(this.BankObject.CalcEncodeFileSize(this));
								break;
							default:
								encFileSize = (uint)(this.BankObject.CalcEncodeFileSize(this));
								break;
						}
					}
				}

				return encFileSize;
			}
		}

		/// <summary>
		/// エンコード結果のコーデックタイプを指定する 
		/// </summary>
		[OrcaSerializeable(false)]
		[CsvSerializable]
		public string CodecType
		{
			get
			{
				// The string form of the codec is the DefaultValueAttribute value on the matching
				// enum field, found by reflection. A codec field without that attribute yields an
				// empty string.
				System.ComponentModel.DefaultValueAttribute defaultValueAt =
				 System.Attribute.GetCustomAttribute(
				 codec.GetType().GetField(codec.ToString()),
					typeof(System.ComponentModel.DefaultValueAttribute)) as System.ComponentModel.DefaultValueAttribute;
 
				if (defaultValueAt == null)
				{
				 return string.Empty;
				}
				else
				{
				 return (string)defaultValueAt.Value;
				}
			}
			set
			{
				// Goes through the Codec property, so the parsed codec is also passed through
				// ReplaceCodec.
				this.Codec = FensaRaObjectUtility.ConvertToCodec(value);
 			}
		}

		/// <summary>
		/// エンコード時に使用するコーデックを取得または設定する
		/// </summary>
		public EnumEncodeCodecs Codec
		{
			get { return this.codec; }
			set
			{
				// ReplaceCodec runs only on a real change, so the stored codec can differ from the
				// value assigned.
				if (value != this.codec)
				{
					this.codec = FensaRaObjectUtility.ReplaceCodec(value);
				}
			}
		}

		/// <summary>
		/// 再生ストリームタイプを取得する
		/// </summary>
		[OrcaDefaultValue(EnumStreamType.None)]
		public virtual EnumStreamType StreamType
		{
			get { return this.streamType; }
			set { this.streamType = value; }
		}

		/// <summary>
		/// 再生ストリームタイプを取得する
		/// </summary>
		[OrcaDefaultValue(EnumStreamType.Stream)]
		[OrcaSerializeable(false)]
		public virtual EnumStreamType EncodingStreamType
		{
			get { return this.encodingStreamType; }
			set { this.encodingStreamType = value; }
		}
		/// <summary>
		/// このサウンドソースが所属しているバンクのIDを取得するのに使用する
		/// </summary>
		[CsvSerializable]
		public int BankId
		{
			get { return this.bankId; }
			set { this.bankId = value; }
		}
		/// <summary>
		/// サンドソースの所属先のバンクオブジェクトを取得する
		/// </summary>
		[OrcaSerializeable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FensaRaSoundBank BankObject
		{
			get { return this.bankObject; }
			set
			{
				this.bankObject = value;

				// バンクオブジェクトとコーデックと同期をとる
				if (this.bankObject != null && this.codec == EnumEncodeCodecs.Non)
				{
					this.codec = this.BankObject.Codec;
				}
			}
		}
		/// <summary>
		/// ボリュームを取得する
		/// </summary>
		[DefaultValue(typeof(float), "1.0f")]
		[CsvSerializable]
		public float Volume
		{
			get { return this.volume; }
			set { this.volume = value; }
		}

		/// <summary>
		/// プリフェッチタイムを取得する
		/// ※使用しない予定の値です。
		/// </summary>
		[OrcaDefaultValue(100u)]
		public uint PrefetchTime
		{
			get { return this.prefetchTime; }
			set { this.prefetchTime = value; }
		}

		/// <summary>
		/// リストビューに表示しない場合にfalseを返す
		/// </summary>
		public bool Active
		{
			get { return this.active; }
			set { this.active = value; }
		}

		/// <summary>
		/// エディットモードを取得/設定する
		/// </summary>
		[CsvSerializable]
		public VellaNia.DradaVan.EditMode EditMode
		{
			get
			{
				// EditMode is a view over the AutoEditMode flag: SoundSetting maps to true, and
				// any other assigned value maps to false and reads back as Manual.
				if (this.AutoEditMode == false)
				{
					return DradaVan.EditMode.Manual;
				}
				return DradaVan.EditMode.SoundSetting;
			}
			set
			{
				this.AutoEditMode = (value == DradaVan.EditMode.SoundSetting) ? true : false;
			}
		}

		/// <summary>
		/// 自動でボイスを作成するかのフラグを取得/設定する
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool AutoEditMode
		{
			get { return this.editMode; }
			set { this.editMode = value; }
		}

		/// <summary>
		/// オプションがオーサリングできるかどうかを示す値を取得する
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[OrcaSerializeable(false)]
		public bool CanEncode
		{
			get
			{
				// Without a bank the source cannot be encoded. Otherwise the bank decides.
				if (this.bankObject == null)
				{
					return false;
				}
				return this.bankObject.CanEncodeSoundSource(this);
			}
		}

		/// <summary>
		/// ソースファイルが存在するかを取得する
		/// </summary>
		public bool Exists
		{
			get { return File.Exists(this.sourceFilePath);}
		}

		/// <summary>
		/// 最終の編集日時を取得/設定する
		/// </summary>
		[CsvSerializable]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DateTime LastEditDateTime
		{
			get { return this.lastEditDateTime; }
			set { this.lastEditDateTime = value; }
		}

		/// <summary>
		/// 最終のエンコード日時を取得/設定する
		/// </summary>
		[CsvSerializable]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DateTime LastEncodeDateTime
		{
			get { return this.lastEncodeDateTime; }
			set { this.lastEncodeDateTime = value; }
		}

		/// <summary>
		/// ソースファイルの最終更新日時を取得/設定する
		/// </summary>
		[CsvSerializable]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DateTime LastWritedSourceTime
		{
			get { return this.lastWritedSourceTime; }
			set { this.lastWritedSourceTime = value; }
		}

		/// <summary>
		/// エンコードの状態を知る
		/// </summary>
		/// <returns></returns>
		public EnumEncodeStatus EncodeStatus
		{
			get
			{
				EnumEncodeStatus status = EnumEncodeStatus.Ready;
				// Reports Ready unless every check passes, and an empty output path is always
				// Ready. The getter has side effects, and it is read by EncodeFileSize and
				// EncodingProgress.
				if (!string.IsNullOrEmpty(this.encodeFilePath))
				{
					// プラグインのバージョンが変わったら再エンコード
					if (this.Plugins != null && this.Plugins.IsUpdate)
					{
						// After a plugin update the encode time is stamped now, and the output
						// file is deleted when the source file exists. The later check on the
						// output file then fails, so the status stays Ready until a new encode
						// writes it.
						this.LastEncodeDateTime = DateTime.Now;
						if (this.Exists)
						{
							File.Delete(this.encodeFilePath);
						}
					}

					// エンコード後に編集されていたら再エンコード
					if (this.LastEncodeDateTime != DateTime.MinValue)
					{
						long lastEncodeFileTime = this.LastEncodeDateTime.ToFileTime();
						long lastEditFileTime = this.LastEditDateTime.ToFileTime();
						// An edit made after the last encode (for example, one stamped by Refresh)
						// forces Ready.
						if (lastEditFileTime > lastEncodeFileTime)
						{
							return status;
						}

						// ソースファイルが更新された
						if (this.Exists)
						{
							FileInfo sourceFileInfo = new FileInfo(this.sourceFilePath);
							long lastWritedFileTime = sourceFileInfo.LastWriteTime.ToFileTime();
							// A source file written after the last encode forces Ready. A missing
							// source also leaves the status at Ready.
							if (lastWritedFileTime > lastEncodeFileTime)
							{
								return status;
							}

							if (File.Exists(this.encodeFilePath))
							{
								// エンコードされたデータのほうが新しい?
								FileInfo encodeFileInfo = new FileInfo(this.encodeFilePath);
								long lastEncodedFileTime = encodeFileInfo.LastWriteTime.ToFileTime();
								// Complete requires the output file to exist and to be written
								// later than the last edit.
								if (lastEncodedFileTime > lastEditFileTime)
								{
									status = EnumEncodeStatus.Complete;
								}
							}
						}
					}
				}
				return status;
			}
		}

		/// <summary>
		/// ユーザー付加情報を取得/設定する
		/// </summary>
		[OrcaSerializeable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object Tag
		{
			get { return this.tag; }
			set { this.tag = value; }
		}

		/// <summary>
		/// Guidを取得/設定する
		/// </summary>
		[OrcaSerializeable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Guid Guid
		{
			get { return this.guid; }
			set { this.guid = value; }
		}

		/// <summary>
		/// プラグイン群を取得する
		/// </summary>
		[OrcaSerializeable(false)]
		public FensaRaEffectPluginCollection Plugins
		{
			get
			{
				// Null when no child exists or the child is not a plugin collection.
				// GenaratePluginCollection creates it.
				return this.Child as FensaRaEffectPluginCollection;
			}
		}

		/// <summary>
		/// 再生時間の文字列を取得する
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string DurationText
		{
			get
			{
				uint duration = this.Duration;

				// 分、秒、ミリ秒を算出する
				int milliSecond = (duration != 0) ? (int)(duration % 1000) : 0;
				int second = (duration >= 1000) ? (int)((duration / 1000) % 60) : 0;
				int minute = (duration >= 60000) ? (int)((duration / (1000 * 60)) % 60) : 0;

				return string.Format("{0:00}:{1:00}.{2:000}", minute, second, milliSecond);
			}
		}
		/// <summary>
		/// エンコーディングの進捗率を取得する
		/// </summary>
		[OrcaSerializeable(false)]
		public float EncodingProgress
		{
			get
			{
				// Encoded sources and finished encodes always report 100. Otherwise the stored
				// value set by the caller is returned. Checking EncodeStatus here carries its side
				// effects.
				if (this.IsEncodedFile || this.EncodeStatus == EnumEncodeStatus.Complete)
				{
					return 100;
				}
				return this.encodingProgress;
			}
			set
			{
				this.encodingProgress = value;
			}
		}
		/// <summary>
		/// サウンドソースオブジェクトを作成する(使用していないため常にnullを返す)
		/// </summary>
		/// <param name="soundSourceFilePath"></param>
		/// <returns></returns>
		FensaRaSoundSource CreateInstance(string soundSourceFilePath)
		{
			return null;
		}
		/// <summary>
		/// 音声ファイルの情報を返す
		/// </summary>
		/// <param name="sourceFilePath">音声ファイルのパス</param>
		private EnumAtomEncoderError Load(string sourceFilePath)
		{
			// Stays FileIsNoVoiceFile when AudioFileInfo throws, in which case the catch below
			// zeroes all audio info.
			EnumAtomEncoderError err = EnumAtomEncoderError.FileIsNoVoiceFile;
			this.sourceFilePath = sourceFilePath;
			DateTime lastWriteTime = DateTime.Now;
			try
			{
				AudioFileInfo afi = new AudioFileInfo(this.sourceFilePath);
				if (afi != null)
				{
					// WAVEかAIFFなら取得できる
					if (afi.FileFormat == EnumFileFormat.WAVE || afi.FileFormat == EnumFileFormat.AIFF)
					{
						// WAVE and AIFF inputs are accepted only with 1 to 8 channels, at least
						// one frame and a rate above 1000 Hz. The checks run in that order, so the
						// first failing rule decides the error code.
						if ((afi.Channels <= 0 || afi.Channels >= 9))
						{
							err = EnumAtomEncoderError.FileIsChannel0; // チャンネル数が1～8以外はNG
						}
						else if (afi.SampleFrames <= 0)
						{
							err = EnumAtomEncoderError.FileIsNumFrame0; // サンプル数が0はNG
						}
						else if (afi.SamplingRate <= 1000)
						{
							err = EnumAtomEncoderError.FileIsSamplingRate1000; // 1000Hz以下は不可
						}
						else
						{
							// ソースファイルのサイズを取得する
							// 現在のファイルのチャンネルID、サンプルを取得
							this.SetWaveInfo((uint)afi.Length,
								(ushort)afi.Channels,
								(uint)afi.SamplingRate,
								(uint)afi.SampleFrames,
								afi.LoopType,
								afi.LoopStart,
								afi.LoopEnd,
								afi.LoopMarkerType
								);
							lastWriteTime = afi.LastWriteTime;

							// パスを登録
							err = EnumAtomEncoderError.NoError;
						}
					}
					else
					{
						// 非対応フォーマットの場合
						this.hcaQuality = HcaQuality.Non;

						// Formats in this list are taken as already encoded. Their info is stored,
						// the encode time becomes the file's write time, the codec is derived from
						// the format, and the result is InputFileIsEncodedFile rather than
						// NoError.
						switch (afi.FileFormat)
						{
							case EnumFileFormat.HeaderlessPCM_16:
							case EnumFileFormat.HeaderlessPCM_24:
							case EnumFileFormat.HeaderlessPCM_32:
							case EnumFileFormat.AWB:
							case EnumFileFormat.HCA:
							case EnumFileFormat.MHCA:
							case EnumFileFormat.AXWav:
							case EnumFileFormat.Atx:
							case EnumFileFormat.AT3:
							case EnumFileFormat.ADX:
							case EnumFileFormat.BWAV:
							case EnumFileFormat.DSPWAV:
							case EnumFileFormat.VAG:
							case EnumFileFormat.VAG_EXT:
							case EnumFileFormat.VPK:
							case EnumFileFormat.VITAVAG:
							case EnumFileFormat.VITA_EXT:
							case EnumFileFormat.PS4_AT9:
							case EnumFileFormat.XMA:
								// ソースファイルのサイズを取得する
								this.SetWaveInfo((uint)afi.Length,
									(ushort)afi.Channels,
									(uint)afi.SamplingRate,
									(uint)afi.SampleFrames,
									afi.LoopType,
									afi.LoopStart,
									afi.LoopEnd,
									afi.LoopMarkerType
									);

								// エンコードファイルのパスを登録
								this.LastEncodeDateTime = afi.LastWriteTime;
								this.Codec = FensaRaObjectUtility.ConvertToCodec(afi.FileFormat);
								this.IsEncodedFile = true;
								err = EnumAtomEncoderError.InputFileIsEncodedFile;
								break;
							default:
								err = EnumAtomEncoderError.FileIsNotSupportFormat;
								break;
						}
					}
				}
			}
			catch (Exception)
			{
				this.SetWaveInfo(0, 0, 0, 0, EnumLoopType.NoLooping, 0, 0, LoopMarkerTypes.None);
				// どうも、WAVの形式ではないみたいです。
			}
			// Only a successful WAVE/AIFF load records the file's real write time. Every other
			// outcome records the current time.
			this.LastWritedSourceTime = lastWriteTime;

			return err;
		}
		/// <summary>
		/// 情報取得の再トライ
		/// </summary>
		/// <returns></returns>
		internal EnumAtomEncoderError Load()
		{
			// An encoded source is never re-read, which keeps the codec and flags set by its first
			// load.
			if (this.IsEncodedFile)
			{
				// すでにエンコードされているファイルの場合はなにもしない
				return EnumAtomEncoderError.NoError;
			}
			return Load(this.sourceFilePath);
		}
		/// <summary>
		/// 音声情報を設定する
		/// </summary>
		/// <param name="fsize">ファイルサイズ</param>
		/// <param name="ch">チャンネル数</param>
		/// <param name="rate">周波数</param>
		/// <param name="frames">サンプル数</param>
		/// <param name="lpf">ループタイプ</param>
		/// <param name="lps">ループ開始位置</param>
		/// <param name="lpe">ループ終了位置</param>
		/// <param name="loopMarkerType">ループ位置指定タイプ</param>
		private void SetWaveInfo(uint fsize, ushort ch, uint rate, uint frames, EnumLoopType lpf, long lps, long lpe, LoopMarkerTypes loopMarkerType)
		{
			this.sourceFileSize = fsize;
			this.channels = ch;
			this.samplingRate = rate;

			// The resampling rate survives reloads: NoResampling pins it to -1, an unset 0 adopts
			// the new source rate, and a user-chosen rate is kept.
			if (this.NoResampling)
			{
				this.reSamplingRate = NoResample;
			}
			else if(this.reSamplingRate == 0)
			{
				this.reSamplingRate = (int)rate;
			}

			this.sampleFrames = frames;
			this.loopType = lpf;
			this.loopStart = lps;
			this.loopEnd = lpe;
			this.loopMarkerType = loopMarkerType;
		}

		/// <summary>
		/// サウンドソース表示を更新する
		/// </summary>
		public void Refresh()
		{
			// もう一回情報をとり直す
			if (this.Exists)
			{
				FileInfo info = new FileInfo(this.SourceFilePath);
				// ソースファイルの更新をチェックする
				long lastWriteTime = info.LastWriteTime.ToFileTime();
				// Reloads only when the file's write time differs from the recorded
				// LastWritedSourceTime, so repeated calls on an unchanged file do nothing.
				if (lastWriteTime != this.LastWritedSourceTime.ToFileTime())
				{
					this.Load();
					// The chosen rate is kept only if the reload found frames and the bank offers
					// that rate. Otherwise it becomes 0, which through the setter also clears
					// NoResampling. Stamping LastEditDateTime afterwards makes EncodeStatus report
					// Ready.
					this.ReSamplingRate = (this.SampleFrames > 0 && this.BankObject != null && this.BankObject.HasSamplingRate(this.ReSamplingRate)) ? this.ReSamplingRate : 0;
					LastEditDateTime = DateTime.Now;
				}
			}
		}
		/// <summary>
		/// プラグインコレクションを生成する
		/// </summary>
		public void GenaratePluginCollection()
		{
			OrcaManager manager = this.OrcaManager;
			// Creates the child named "Plugins" under this source through OrcaManager, which the
			// Plugins property then returns.
			manager.Create<FensaRaEffectPluginCollection>(this, "Plugins");
		}
		/// <summary>
		/// ループポジションを取得する
		/// </summary>
		public void GetLoopPosition(ref int start, ref int end)
		{
		}
		/// <summary>
		/// エンコーディングのチャンネル数を取得する
		/// </summary>
		/// <returns>エンコードチャンネル数</returns>
		public ushort GetEncodeChannel()
		{
			// エンコードモードのチャンネル数を算出する
			ushort encodeChannels = 1;

			// Codecs listed first always encode to 1 channel. The ADX, HCA, HCAMX, PS4ATRAC9 and
			// XMA group keeps the source count. The last group is capped at 2, so a 6-channel
			// source with ATRAC3 gives 2. Any codec not listed keeps the default of 1.
			switch (this.codec)
			{
				case EnumEncodeCodecs.DSADPCM:
				case EnumEncodeCodecs.AHX:
				case EnumEncodeCodecs.VAG:
				case EnumEncodeCodecs.WIIADPCM:
				case EnumEncodeCodecs.WIIUADPCM:
				case EnumEncodeCodecs._3DSADPCM:
				case EnumEncodeCodecs.VITAVAG:
				case EnumEncodeCodecs.PSP2VAG:
					encodeChannels = 1;
					break;
				case EnumEncodeCodecs.ADX:
				case EnumEncodeCodecs.HCA:
				case EnumEncodeCodecs.HCAMX:
				case EnumEncodeCodecs.PS4ATRAC9:
				case EnumEncodeCodecs.XMA:
					encodeChannels = this.channels;
					break;
				case EnumEncodeCodecs.PSPATRAC3:
				case EnumEncodeCodecs.PSPATRAC3PLUS:
				case EnumEncodeCodecs.VITAATRAC9:
				case EnumEncodeCodecs.PSP2ATRAC9:
				case EnumEncodeCodecs.ATRAC3:
					encodeChannels = Math.Min(this.channels, (ushort)2);
					break;
			}
			return encodeChannels;
		}
		#endregion
	}
}
