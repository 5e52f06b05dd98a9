/*
 * Describes a sound bank for the WIIUADPCM codec and estimates its encoded size. The constructor
 * passes the codec to the base class, loads the resampling rate table from FensaRaObjectUtility
 * and selects the default index. CalcEncodeFileSize turns the source's sampling rate, duration and
 * channel count into a byte count.
 */
using System;

using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.BrireRen.Core;
using VellaNia.BrireRen.Converters;

namespace VellaNia.DradaVan.Objects
{
	/// <summary>
	/// WiiU用ADPCMサウンドバンククラス
	/// </summary>
	public class FensaRaAdpcmWiiUBank : FensaRaSoundBank
	{
		/// <summary>
		/// 標準のサンプリングレートインデックス
		/// </summary>
		public const int DefaultSamplingRateIndex = 0;

		/// <summary>
		/// エンコードレートの最大値
		/// </summary>
		public const int MaxResamplingRate = 48000;

		/// <summary>
		/// WiiU用ADPCMサウンドバンククラスの<see cref="FensaRaAdpcmWiiUBank"/> をデフォルトの値で初期化します。
		/// </summary>
		public FensaRaAdpcmWiiUBank() : base(EnumEncodeCodecs.WIIUADPCM)
		{
			// リサンプリングレートの初期化
			base.ResamplingRateTable = FensaRaObjectUtility.DefaultAdx2HcaResamplingRateObjects();
			// DefaultRateIndex is overridden to return 0, so a new bank starts on the first entry
			// of the rate table.
			base.SelectedResamplingRateIndex = base.DefaultRateIndex;
		}

		/// <summary>
		/// デフォルト値を記憶用のリサンプリングレートインデックスを取得します
		/// </summary>
		[OrcaSerializeable(false)]
		public override int DefaultRateIndex
		{
			get { return 0; }
		}

		/// <summary>
		/// エンコードファイルのサイズを算出する
		/// </summary>
		/// <param name="soundSource">サウンドソースのオブジェクト</param>
		/// <returns>バイト数</returns>
		public override int CalcEncodeFileSize(FensaRaSoundSource soundSource)
		{
			// 基準値：32kHzあたりのファイルサイズ x 2ch
			int sampling = Math.Min(soundSource.EncodingSamplingRate, 32000);
			// The rate is capped at 32000, and the duration in milliseconds has 1 added before it
			// is converted to seconds.
			uint sampleframe = VellaNia.BrireRen.Converters.ZalroLia.Utility.AtomEncObjectUtility.CalcSampleFrames(sampling, (soundSource.Duration + 1) * 0.001);

			// A source with no sample frames yields 0, even though a frame count was computed from
			// the duration.
			if (soundSource.SampleFrames <= 0)
			{
				return 0;
			}
			else
			{
				// For example, 32000 frames in stereo gives 32000 × 2 × 2 = 128000, and 128000 /
				// 3.2 = 40000 bytes. The integer product is divided as a double, and the cast
				// truncates.
				return (int)((sampleframe * soundSource.Channels * 2) / 3.2);
			}
		}
	}
}
