/*
 * Sound bank for the WIIADPCM codec. It uses the table from DefaultHcaResamplingRateObjects with
 * entry 0 selected. It estimates encoded size from the source's duration, its encoding rate capped
 * at MaxResamplingRate, and its channel count, in the same way as the 3DS ADPCM bank.
 */
using System;
using VellaNia.DradaVan.Core;
using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.BrireRen.Converters.ZalroLia.Utility;
using VellaNia.BrireRen.Core;

namespace VellaNia.DradaVan.Objects
{
    /// <summary>
    /// Wii ADPCMサウンドバンク
    /// </summary>
    public class FensaRaAdpcmWiiBank : FensaRaSoundBank
    {
        /// <summary>デフォルトで設定するサンプリング周波数のインデックス</summary>
        public const int DefaultSamplingRateIndex = 0;
        /// <summary>再生レートの最大値</summary>
        public const int MaxResamplingRate = 32000;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FensaRaAdpcmWiiBank()
            : base(EnumEncodeCodecs.WIIADPCM)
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
        /// ADPCMのエンコードファイルサイズを算出する
        /// Padding分等もあり、あくまでも目安の値です
        /// </summary>
        /// <param name="soundSource"></param>
        /// <returns></returns>
        public override int CalcEncodeFileSize(FensaRaSoundSource soundSource)
        {
            // The encoding rate is capped at 32000 before frames are counted, so a 48000 source is
            // sized as if it ran at 32000.
            int resample = Math.Min(soundSource.EncodingSamplingRate, MaxResamplingRate);
            // Duration plus one is scaled by 0.001 before CalcSampleFrames returns a frame count
            // at the capped rate.
            uint ssf = AtomEncObjectUtility.CalcSampleFrames(resample, (soundSource.Duration + 1) * 0.001);

            // Zero frames give 0. Otherwise, for example, 16000 mono frames give 16000 * 1 * 2 /
            // 3.2 = 10000 bytes, truncated to int.
            if (soundSource.SampleFrames <= 0)
                return 0;
            else
                return (int)((ssf * soundSource.Channels * 2) / 3.2);
        }
        #endregion
    }
}
