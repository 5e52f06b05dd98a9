/*
 * Describes an HCA encode bank. The constructor fills the resampling-rate table with the HCA
 * defaults and selects index 2. The mx flag switches the reported codec to HCAMX. Static helpers
 * turn a sound source and compression ratios into whole-number bitrates for the bitrate choices.
 */
using System;
using System.Linq;
using VellaNia.BrireRen.Converters;

using VellaNia.BrireRen.Converters.ZalroLia.Utility;
using VellaNia.BrireRen.Converters.ZalroLia;

using atomDef = VellaNia.DradaVan.Objects.FensaRaAttribDefines;
using VellaNia.BrireRen.Core;
using System.Xml.Serialization;
using VellaNia.BrireRen.Utilities;

namespace VellaNia.DradaVan.Objects
{
	/// <summary>
	/// 音声エンコードバンク中でサポートしているHCAコーデックの情報を提供するクラス
	/// </summary>
	public class FensaRaHcaBank : FensaRaSoundBank
	{
		/// <summary>
		/// サンプリングレートのデフォルト設定値
		/// </summary>
		public const int DefaultSamplingRateIndex = 2;
		/// <summary>
		/// ビットレート
		/// </summary>
		private int		bitsPerSecond;

		/// <summary>
		/// Shared backing state for both Mx and IsMx, so writes through either property or the
		/// field itself are seen by Codec.
		/// </summary>
		public bool mx;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FensaRaHcaBank() : base( EnumEncodeCodecs.HCA, true, true )
		{
			// The table must be assigned before the index is selected, because the index refers to
			// a slot in this table.
			this.ResamplingRateTable = FensaRaObjectUtility.DefaultHcaResamplingRateObjects();
			this.SelectedResamplingRateIndex = this.DefaultRateIndex;
		}

		public FensaRaHcaBank( bool mx ) : this()
		{
			// Runs after this(), so the table and default index are already set when the flag is
			// stored.
			this.mx = mx;
		}





		/// <summary>
		/// 選択されているデフォルトのリサンプリング設定の取得
		/// </summary>
		[OrcaSerializeable( false )]
		public override int DefaultRateIndex
		{
			get
			{
				return DefaultSamplingRateIndex;
			}
		}
		/// <summary>
		/// ビットレートの取得・設定
		/// </summary>
		public int BitsPerSecond
		{
			get
			{
				return bitsPerSecond;
			}
			set
			{
				bitsPerSecond = value;
			}
		}
		/// <summary>
		/// コーデックを得る
		/// </summary>
		public override EnumEncodeCodecs Codec
		{
			get
			{
				// When mx is false the base codec is reported; when it is true the codec is HCAMX.
				if ( ! mx )
					return base.Codec;
				else
					return EnumEncodeCodecs.HCAMX;
			}
		}

		/// <summary>
		/// HCA-MXの場合、true
		/// </summary>
		[CsvSerializable]
		public bool Mx
		{
			get
			{
				return mx;
			}
			set
			{
				mx = value;
			}
		}

		/// <summary>
		/// Same field as Mx; kept so old callers still work.
		/// </summary>
		[Obsolete( "削除予定 MXに変更")]
		public bool IsMx
		{
			get
			{
				return mx;
			}
			set
			{
				mx = value;
			}
		}

		/// <summary>
		/// 指定したサンプリング設定から、HCAのビットレートを求める
		/// </summary>
		/// <param name="soundSource">音声データ</param>
		/// <param name="compless">圧縮率</param>
		/// <returns>
		/// ビットレートの値
		/// </returns>
		public static int CalcHcaBitPerSecond( FensaRaSoundSource soundSource, double compless )
		{
			// Uses the lower of the source rate and the resampling rate, so downsampling lowers
			// the bitrate. For example, 48000 and 32000 give 32000.
			double bps = AtomEncObjectUtility.CalcHcaBps( Math.Min( soundSource.SamplingRate, (uint)soundSource.ReSamplingRate ), (short)soundSource.Channels, compless );
			// The cast truncates any fractional bits per second.
			return (int)bps;
		}

		/// <summary>
		/// 引数で渡された音声データからHCAのビットレートリストを計算して返す
		/// </summary>
		/// <param name="source">音声データ</param>
		/// <returns>
		/// ビットレートの配列（引数のsourceから求められるビットレートは低い順で格納されます）
		/// </returns>
		public static int[] GetHcaBitPerSecondValues( FensaRaSoundSource source )
		{
			// Only levels whose enum value falls in 0–4 are computed. A slot whose cast matches no
			// case stays 0.
			var list = new int[5];

			for ( int i = 0; i < list.Length; i++ )
			{
				var level = (atomDef.HcaBitrateUIMiddleLevel)i;
				switch ( level )
				{
					case atomDef.HcaBitrateUIMiddleLevel.Level1:
						list[i] = CalcHcaBitPerSecond( source, 0.16666666666666666 );
						break;
					case atomDef.HcaBitrateUIMiddleLevel.Level2:
						list[i] = CalcHcaBitPerSecond( source, 0.14583333333333334 );
						break;
					case atomDef.HcaBitrateUIMiddleLevel.Level3:
						list[i] = CalcHcaBitPerSecond( source, 0.125 );
						break;
					case atomDef.HcaBitrateUIMiddleLevel.Level4:
						list[i] = CalcHcaBitPerSecond( source, 0.10416666666666667 );
						break;
					case atomDef.HcaBitrateUIMiddleLevel.Level5:
						list[i] = CalcHcaBitPerSecond( source, 0.08333333333333333 );
						break;
					case atomDef.HcaBitrateUIMiddleLevel.Level5_05:
						list[i] = CalcHcaBitPerSecond( source, 0.07798573975044563 );
						break;
					case atomDef.HcaBitrateUIMiddleLevel.Level6:
						list[i] = CalcHcaBitPerSecond( source, 0.0625 );
						break;
				}
			}

			return list;
		}
	}
}
