/*
 * Holds the per-item settings for one audio file in an encoding batch: paths, codec, quality,
 * resampling rate, loop handling, volume, channel mix and user objects. AwbMakerManager reads
 * these to drive AtomEncoder, and after a successful encode it writes back OutputFileSize and
 * EncodeDateTime. IsEncoded decides whether an item is encoded or skipped. Id and Name become the
 * item's AWB id and content id, and the designer attributes keep the type out of property grids.
 */
using System;

using System.Xml.Serialization;
using System.ComponentModel;

namespace VellaNia.BrireRen.Converters.ZalroLia
{
	/// <summary>
	/// エンコードを行う際のアイテムクラス
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	[DesignTimeVisible( false )]
	[Browsable( false )]
	public class ZalroLiaEncodeSource
	{
		/// <summary>エンコード前ID</summary>
		private int						id = 0;

		/// <summary>コンテントID</summary>
		private string					name = string.Empty;
		
		/// <summary>ソースファイルパス</summary>
		private string					sourceFilePath = null;

		/// <summary>エンコードするファイルの出力パス</summary>
		private string					outputFilePath = null;
		
		/// <summary>エンコードのコーデック指定</summary>
		private EnumEncodeCodecs		codec;

		/// <summary>エンコード品質指定</summary>
		private EnumQualityResampling	quality = EnumQualityResampling.MinimumQuality;

		/// <summary>エンコード時のサンプリング周波数</summary>
		private int						resamplingRate = 0;

		/// <summary>エンコード後のファイルサイズ</summary>
		private long					outputFileSize = 0;

		/// <summary>エンコード情報に関連付けたいオブジェクト</summary>
		private object					userData = null;

		/// <summary>モノラルをステレオ化するかどうか</summary>
		private bool					monoToSrereo = false;

		/// <summary>ループ情報の処理方法</summary>
		private LoopInterpretation		loopInterpretation;

		/// <summary>ループ情報を使用するかどうか</summary>
		private bool					useLoop = false;

		/// <summary>ループ開始位置(loopInformation=	UseLoopBySomeoneelsesInstruction時のみ有効）</summary>
		private long					loopStart = 0;

		/// <summary>ループ終了位置(loopInformation=	UseLoopBySomeoneelsesInstruction時のみ有効）</summary>
		private long					loopEnd = 0;

		/// <summary>Nodelterm</summary>
		private bool					nodelterm = false;

		/// <summary>ボリューム倍率（1.0f=100%）</summary>
		private float					volume = 1.0f;

		/// <summary>エンコード（ループストリーム化）時ｃｈをミックスする方法</summary>
		private EnumChannelMixMode		channelMixMode;

		/// <summary>エンコード完了されているかどうか</summary>
		private bool					isEncoded = true;

		/// <summary>エンコード日時</summary>
		private DateTime				encodeDateTime = DateTime.Now;

		/// <summary>ユーザー定義レイヤーの情報を持たせるためのプロパティ</summary>
		private object					tag = null;

		/// <summary>エンコード前ID</summary>
		public int Id
		{
			// AwbMakerManager casts this to uint when adding the file to the AWB.
			get { return id				; }
			set { id					= value; }
		}

		/// <summary>コンテントID</summary>
		public string Name
		{
			// This becomes the content id in the AWB. When IsExtensionAddedToContentIdDefine is
			// on, the output file's extension is appended.
			get { return name			; }
			set { name					= value; }
		}

		/// <summary>
		/// 新しいインスタンスを構築します。
		/// </summary>
		public ZalroLiaEncodeSource()
		{

		}

		/// <summary>
		/// エンコードを行う際のアイテムクラスのコンストラクタ
		/// </summary>
		/// <param name="name">コンテントID</param>
		/// <param name="sourceFilePath">ソースファイルのパス</param>
		/// <param name="outputFilePath">出力ファイルのパス</param>
		/// <param name="codec">エンコードのコーデック指定</param>
		/// <param name="quality">エンコード品質指定</param>
		/// <param name="resamplingRate">再サンプリング時のサンプリング周波数</param>
		/// <param name="loopInterpretation">ループ情報の処理方法</param>
		public ZalroLiaEncodeSource(
			 string name
			,string sourceFilePath
			,string outputFilePath
			,EnumEncodeCodecs codec
			,EnumQualityResampling quality
			,int resamplingRate
			,LoopInterpretation loopInterpretation
		)
		{
			// Only these seven values are set here. Id stays 0, UseLoop false, Volume 1.0 and
			// IsEncoded true, so the item is skipped until IsEncoded is set to false.
			this.name = name;
			this.sourceFilePath = sourceFilePath;
			this.outputFilePath = outputFilePath;
			this.codec = codec;
			this.quality = quality;
			this.resamplingRate = resamplingRate;
			this.loopInterpretation = loopInterpretation;
		}

		/// <summary>エンコードするソースファイルのパスを取得します。</summary>
		public string SourceFilePath
		{
			get { return sourceFilePath	; }
			set { sourceFilePath		= value; }
		}

		/// <summary>エンコードするファイルの出力パスを取得します。</summary>
		public string OutputFilePath
		{
			get { return outputFilePath	; }
			set { outputFilePath		= value; }
		}

		/// <summary>エンコードのコーデック指定を取得、または設定します。</summary>
		public EnumEncodeCodecs Codec
		{
			get { return codec			; }
			set { codec					= value; }
		}

		/// <summary>エンコード品質指定を取得、または設定します。</summary>
		public EnumQualityResampling Quality
		{
			get { return quality		; }
			set { quality				= value; }
		}

		/// <summary>エンコード時のサンプリング周波数を取得、または設定します。</summary>
		public int ResamplingRate
		{
			get { return resamplingRate	; }
			set { resamplingRate		= value; }
		}

		/// <summary>エンコード後のファイルサイズを取得、または設定します。</summary>
		public long OutputFileSize
		{
			// The manager stores the size that Encode returns; only nonzero sizes are stored,
			// since 0 means failure.
			get { return outputFileSize	; }
			set { outputFileSize		= value; }
		}

		/// <summary>
		/// エンコード情報に関連付けたいオブジェクトを取得、設定します。
		/// </summary>
		public object UserData
		{
			// This is handed to the encoder both in Initialize and in the looping Encode overload.
			get { return userData		; }
			set { userData				= value; }
		}

		/// <summary>モノラルをステレオ化するかどうかを設定します。</summary>
		public bool MonoToSrereo
		{
			get { return monoToSrereo	; }
			set { monoToSrereo			= value; }
		}

		/// <summary>ループ情報の処理方法を設定します。</summary>
		[DefaultValue(LoopInterpretation.UseAllMarkers)]
		public LoopInterpretation LoopInterpretation
		{
			get { return loopInterpretation; }
			set { loopInterpretation	= value	; }
		}

		/// <summary>ループ情報を使用するかどうかを取得、または設定します。</summary>
		public bool UseLoop
		{
			// When true, the manager uses the Encode overload that takes LoopStart and LoopEnd.
			// Otherwise both values are ignored.
			get { return useLoop			; }
			set { useLoop				= value	; }
		}

		/// <summary>ループ開始位置を取得、または設定します（loopInformation=	UseLoopBySomeoneelsesInstruction時のみ有効）</summary>
		public long LoopStart
		{
			get { return loopStart		; }
			set { loopStart				= value	; }
		}

		/// <summary>ループ終了位置を取得、または設定します（loopInformation=	UseLoopBySomeoneelsesInstruction時のみ有効）</summary>
		public long LoopEnd
		{
			get { return loopEnd		; }
			set { loopEnd				= value	; }
		}

		/// <summary>Nodeltermを取得、または設定します</summary>
		public bool Nodelterm
		{
			get { return nodelterm	; }
			set { nodelterm			= value	; }
		}

		/// <summary>ボリューム倍率（1.0f=100％）取得、または設定します。</summary>
		[DefaultValue(typeof(float), "1.0f")]
		public float Volume
		{
			// The value is a plain multiplier: 1.0 is 100% and 0.5 is 50%. It is passed to the
			// encoder's Volume and to the looping Encode call.
			get { return volume			; }
			set { volume				= value	; }
		}

		/// <summary>エンコード（ループストリーム化）時のMixの仕方を設定する</summary>
		public EnumChannelMixMode ChannelMixMode
		{
			get { return channelMixMode	; }
			set { channelMixMode		= value	; }
		}

		/// <summary>エンコード完了かどうかを取得、または設定します。</summary>
		public bool IsEncoded
		{
			// This starts true, and AwbMakerManager encodes only items whose value is false. A
			// successful encode does not set it back to true.
			get { return isEncoded		; }
			set { isEncoded				= value	; }
		}

		/// <summary>エンコードした日時を取得、設定します。</summary>
		public DateTime EncodeDateTime
		{
			// This starts at the local time of construction. The manager overwrites it with
			// DateTime.Now after each successful encode.
			get { return encodeDateTime	; }
			set { encodeDateTime		= value	; }
		}

		/// <summary>
		/// ユーザー定義レイヤーの情報を取得、または設定します。
		/// </summary>
		public object Tag
		{
			// This goes to the encoder's Tag. The progress and error events carry the whole source
			// object as their tag, not this value.
			get { return tag			; }
			set { tag					= value	; }
		}
	}
}
