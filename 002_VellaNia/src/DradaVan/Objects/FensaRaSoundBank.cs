/*
 * Holds the settings of one sound bank: a codec and the looping and bit-rate flags fixed at
 * construction, a resampling-rate table with a selected index, the AWB output path and the
 * subfolder for encoded files. The selected rate is not stored; each read looks it up in the table
 * by index. TemplateId and ReSamplingRate are other names for the index and that rate, used in the
 * class's CSV column list. The table must be assigned before the index is set or any lookup other
 * than HasSamplingRate runs, because those lookups read its Length.
 */
using System;
using System.ComponentModel;
using VellaNia.DradaVan.Core;
using VellaNia.BrireRen.Core;
using VellaNia.BrireRen.Utilities;
using VellaNia.BrireRen.Converters.ZalroLia;


namespace VellaNia.DradaVan.Objects
{
	/// <summary>
	/// FensaRaのサウンドバンクオブジェクトクラス
	/// </summary>
	[DesignTimeVisible( false )]
	[EditorBrowsable( EditorBrowsableState.Never )]
	[FensaRaCsvSerialize( "SoundBank", typeof( FensaRaSoundBank ),
		new String[] { "Name", "BankId", "ReSamplingRate", "TemplateId", "LoopInterpretation", "SoundBufferSize", "Polyphony", "Mx", "SubFolderName", "OrcaType" } )]
	[CsvSerializable]
	public class FensaRaSoundBank : FensaRaObject,
		IFensaRaSoundBank
	{
		#region 定数
		// Property-name strings for SelectedResamplingRateIndex and LoopInterpretation.
		public const string ConstStringSelectedResamplingRateIndex = "SelectedResamplingRateIndex";
		public const string ConstStringLoopInterpretation = "LoopInterpretation";
		#endregion 定数

		#region メンバ変数
		// Set only by the constructors and exposed read-only through Codec; the parameterless
		// constructor leaves the enum's default value.
		EnumEncodeCodecs codec;
		EnumAwbFileMode fileMode;
		// Fixed at construction, like canLoop: only the three-argument constructor sets it.
		bool useBitsPerSecond = false;
		// The lookup methods below match entries by Value and label them by ShortDisplay.
		FensaRaResamplingRateObject[] resamplingRateTable; // 再生周波数テーブル
		Int32 selectedResamplingRate;
		Int32 selectedResamplingRateIndex;
		LoopInterpretation loopInterpretation;
		// Stays -1 until a bank ID is assigned.
		private Int32 bankId = -1;
		private String awbFilePath = string.Empty;
		EnumQualityResampling quality = EnumQualityResampling.MinimumQuality;
		bool isMakeHeaderFile = true;
		// Defaults to true; only the three-argument constructor can change it.
		bool canLoop = true;
		string subFolderName = string.Empty;
		#endregion メンバ変数

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FensaRaSoundBank()
		{
		}

		/// <summary>
		/// コーデックを指定するコンストラクタ
		/// </summary>
		/// <param name="codec"></param>
		public FensaRaSoundBank( EnumEncodeCodecs codec )
		{
			this.codec = codec;
		}

		/// <summary>
		/// コーデック、ビットレート使用、ループ可否を指定するコンストラクタ
		/// </summary>
		/// <param name="codec"></param>
		/// <param name="useBitsPerSecond"></param>
		/// <param name="canLoop"></param>
		public FensaRaSoundBank( EnumEncodeCodecs codec, bool useBitsPerSecond, bool canLoop )
			: this( codec )
		{
			this.useBitsPerSecond = useBitsPerSecond;
			this.canLoop = canLoop;
		}
		#endregion コンストラクタ

		#region プロパティ
		/// <summary>
		/// サウンドバンク名を取得、設定
		/// </summary>
		[OrcaSerializeable( false )]
		public string SoundBankName { get { return this.OrcaName; } set { this.OrcaName = value; } }

		/// <summary>
		/// サウンドバンクのID
		/// </summary>
		[CsvSerializable]
		public virtual Int32 BankId { get { return this.bankId; } set { this.bankId = value; } }

		[OrcaSerializeable( false )]
		public string AwbFilePath
		{
			get
			{
				// Filled on first read from OrcaName and then stored, so after that the path no
				// longer follows renames; assigning null or empty makes the next read derive it
				// again.
				if( string.IsNullOrEmpty( this.awbFilePath ) ) {
					this.awbFilePath = FensaRaObjectUtility.GetDefaultAwbFilePath( this.OrcaName );
				}
				return this.awbFilePath;
			}
			set
			{
				this.awbFilePath = value;
			}
		}

		/// <summary>
		/// CODEC
		/// </summary>
		[DefaultValue( typeof( EnumEncodeCodecs ), "ADPCM" )]
		[OrcaSerializeable( false )]
		public virtual EnumEncodeCodecs		Codec { get { return this.codec; } }

		/// <summary>
		/// AWBファイルモード
		/// </summary>
		public EnumAwbFileMode AwbFileMode { get { return this.fileMode; } set { this.fileMode = value; } }

		/// <summary>
		/// リサンプリング品質
		/// </summary>
		public EnumQualityResampling Quality { get { return this.quality; } set { this.quality = value; } }

		/// <summary>
		/// ヘッダーファイルを作るか否か
		/// <para></para>
		/// <para>True (def)	ヘッダーファイルを作る</para>
		/// <para>False			作らない</para>
		/// </summary>
		public bool			MakeHeaderFile { get { return this.isMakeHeaderFile; } set { this.isMakeHeaderFile = value; } }

		public bool			UseBitsPerSecond { get { return this.useBitsPerSecond; } }
		public bool			CanLoop { get { return this.canLoop; } }

		/// <summary>
		/// エンコードファイルを作成するディレクトリを取得、設定
		/// </summary>
		[CsvSerializable]
		public string SubFolderName { get { return this.subFolderName; } set { this.subFolderName = value; } }

		/// <summary>
		/// エンコードファイルを作成するディレクトリ
		/// </summary>
		[OrcaSerializeable( false )]
		public string EncodeFileDirectory
		{
			get
			{
				// Spaces and hyphens become underscores, so "my sub-dir" becomes "my_sub_dir"; an
				// empty subfolder name leaves just the AWB file's directory.
				string subFolderNameCalc = string.Empty;
				if( string.IsNullOrEmpty( subFolderName ) == false ) {
					subFolderNameCalc = subFolderName.Replace( ' ', '_' );
					subFolderNameCalc = subFolderNameCalc.Replace( '-', '_' );
				}
				// For example, an AWB path of "out\bank.awb" with that subfolder gives
				// "out\my_sub_dir".
				return System.IO.Path.Combine( System.IO.Path.GetDirectoryName( this.AwbFilePath ), subFolderNameCalc );
			}
		}

		/// <summary>
		/// サンプリングレートテーブル
		/// </summary>
		[OrcaSerializeable( false )]
		public FensaRaResamplingRateObject[]	ResamplingRateTable { get { return this.resamplingRateTable; } set { this.resamplingRateTable = value; } }

		/// <summary>
		/// エンコーダに設定するサンプリング周波数
		/// </summary>
		[OrcaSerializeable( false )]
		public int			SelectedResamplingRate { get { return GetSamplingRate( this.selectedResamplingRateIndex ); } }
		// CSV alias for SelectedResamplingRate.
		[OrcaSerializeable( false )]
		[CsvSerializable]
		public int			ReSamplingRate { get { return this.SelectedResamplingRate; } }

		/// <summary>
		/// リサンプリングレートのデフォルトインデックス <para />
		/// サウンドバンクがジェネレートされ、有効なサウンドソースが存在しない時のインデックス
		/// </summary>
		[OrcaSerializeable( false )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual int	DefaultRateIndex { get { return 0; } }

		/// <summary>
		/// 選択したサンプリングレート
		/// </summary>
		public Int32 SelectedResamplingRateIndex
		{
			set
			{
				// The index is not range-checked here; an out-of-range index makes
				// SelectedResamplingRate read 0.
				this.selectedResamplingRateIndex = value;
				// Requires ResamplingRateTable to be set, because GetSamplingRate reads its
				// Length.
				this.selectedResamplingRate = GetSamplingRate( this.selectedResamplingRateIndex );
			}
			get
			{
				return this.selectedResamplingRateIndex;
			}
		}
		// Shares storage with SelectedResamplingRateIndex, so the CSV TemplateId column holds the
		// table index.
		[CsvSerializable]
		[OrcaSerializeable( false )]
		public int			TemplateId { get { return this.SelectedResamplingRateIndex; } set { this.SelectedResamplingRateIndex = value; } }

		/// <summary>
		/// ループ仕様
		/// </summary>
		[DefaultValue( typeof( LoopInterpretation ), "UseAllMarkers" )]
		[CsvSerializable]
		public LoopInterpretation		LoopInterpretation { get { return this.loopInterpretation; } set { this.loopInterpretation = value; } }

		#endregion プロパティ
		#region メソッド
		public bool HasSamplingRate( int srate )
		{
			// A missing table means no rate is present.
			if( this.ResamplingRateTable != null ) {
				for( int i = 0; i < this.ResamplingRateTable.Length; ++i ) {
					if( srate == this.ResamplingRateTable[i].Value ) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// サンプリングレートを取得
		/// </summary>
		/// <param name="freqIndex"></param>
		/// <returns></returns>
		public virtual int GetSamplingRate( int freqIndex )
		{
			// Out-of-range indexes return 0 instead of throwing; for example, with a two-entry
			// table, index 2 or -1 returns 0.
			if( freqIndex < 0 || freqIndex >= this.ResamplingRateTable.Length ) return 0;
			return this.ResamplingRateTable[freqIndex].Value;
		}

		/// <summary>
		/// サウンドソースの再サンプリングレートがテーブルに入っていなければデフォルトリサンプリングレートを返す
		/// </summary>
		/// <param name="soundSource"></param>
		/// <returns></returns>
		public virtual int GetIncludeReSamplingRate( FensaRaSoundSource soundSource )
		{
			// For example, a source at 22050 checked against a table of 48000 and 24000, with
			// index 0 selected, returns 48000; a source at 24000 keeps 24000.
			if( this.HasSamplingRate( soundSource.ReSamplingRate ) == false ) {
				return this.SelectedResamplingRate;
			} else {
				return soundSource.ReSamplingRate;
			}
		}

		/// <summary>
		/// サンプリングレートからテーブルのインデックスを取得
		/// </summary>
		/// <param name="srate"></param>
		/// <returns></returns>
		public virtual int GetResamplingTableIndex( int srate )
		{
			// When rates repeat, the first matching entry wins; -1 means no entry matches.
			for( int i = 0; i < this.ResamplingRateTable.Length; ++i ) {
				if( srate == this.ResamplingRateTable[i].Value ) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// サンプリングレートのラベルを取得
		/// </summary>
		/// <param name="srate"></param>
		/// <returns></returns>
		public string GetFrequencyLabel( int srate )
		{
			// Returns empty text when the rate is not in the table.
			for( int i = 0; i < this.ResamplingRateTable.Length; ++i ) {
				if( srate == this.ResamplingRateTable[i].Value ) {
					return this.ResamplingRateTable[i].ShortDisplay;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// エンコードして書き出すファイルサイズを計算
		/// </summary>
		/// <param name="soundSource"></param>
		/// <returns></returns>
		public virtual int CalcEncodeFileSize( FensaRaSoundSource soundSource )
		{
			// The base class reports 0; overrides can compute a real size.
			return 0;
		}
		public virtual bool CanEncodeSoundSource( FensaRaSoundSource soundSource )
		{
			// A null source cannot be encoded; otherwise the source's Exists property decides.
			if( soundSource == null ) {
				return false;
			}
			return soundSource.Exists;
		}
		#endregion メソッド
	}
}
