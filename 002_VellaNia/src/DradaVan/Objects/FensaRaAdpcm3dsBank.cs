/*
 * Sound bank for the _3DSADPCM codec. The constructor installs the table from
 * DefaultHcaResamplingRateObjects and selects entry DefaultSamplingRateIndex. CalcEncodeFileSize
 * estimates a source's encoded byte size from its duration, its encoding rate capped at 32000, and
 * its channel count.
 */
using System;
using VellaNia.DradaVan.Core;
using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.BrireRen.Converters.ZalroLia.Utility;
using VellaNia.BrireRen.Core;

namespace VellaNia.DradaVan.Objects
{
    public class FensaRaAdpcm3dsBank : FensaRaSoundBank
    {
        /// <summary>デフォルトで設定するサンプリング周波数のインデックス</summary>
        public const int DefaultSamplingRateIndex = 0;

        public FensaRaAdpcm3dsBank()
            : base(EnumEncodeCodecs._3DSADPCM)
        {
            // サンプリング周波数の設定
            this.ResamplingRateTable = FensaRaObjectUtility.DefaultHcaResamplingRateObjects();
            this.SelectedResamplingRateIndex = DefaultRateIndex;
        }

        #region プロパティ
        [OrcaSerializeable(false)]
        public override int DefaultRateIndex
        {
            get { return DefaultSamplingRateIndex; }
        }
        #endregion

        #region オーバーライド
        /// <summary>
        /// エンコード後のサイズの算出
        /// </summary>
        /// <param name="soundSource"></param>
        /// <returns></returns>
        public override int CalcEncodeFileSize(FensaRaSoundSource soundSource)
        {
            int resample = Math.Min(soundSource.EncodingSamplingRate, 32000);
            // Duration plus one is scaled by 0.001 and turned into a frame count at the capped
            // rate. This count is computed before the zero-frame check below.
            uint ssf = AtomEncObjectUtility.CalcSampleFrames(resample, (soundSource.Duration + 1) * 0.001);

            // A source with no sample frames gives 0. Otherwise the size is frames times channels
            // times 2, divided by 3.2; for example, 32000 stereo frames give 32000 * 2 * 2 / 3.2 =
            // 40000 bytes.
            if (soundSource.SampleFrames <= 0)
                return 0;
            else
                return (int)((ssf * soundSource.Channels * 2) / 3.2);
        }
        #endregion
    }
}
