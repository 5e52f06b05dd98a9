/*
 * Sound bank for the ADX codec. The constructor loads the ADX rate table and selects entry 3 by
 * default. CalcEncodeFileSize rescales the source's encode frames from its SamplingRate to its
 * EncodingSamplingRate and converts that sample count and the channel count into a byte estimate.
 */
using VellaNia.DradaVan.Core;
using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.BrireRen.Converters.ZalroLia.Utility;
using VellaNia.BrireRen.Core;

namespace VellaNia.DradaVan.Objects
{
    /// <summary>
    /// ADXプラグインで使用するサウンドバンク
    /// </summary>
    public class FensaRaAdxBank : FensaRaSoundBank
    {
        /// <summary>デフォルトで設定するサンプリング周波数のインデックス</summary>
        public const int DefaultSamplingRateIndex = 3;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FensaRaAdxBank() : base(EnumEncodeCodecs.ADX)
        {
            // サンプリング周波数の設定
            this.ResamplingRateTable = FensaRaObjectUtility.DefaultAdxResamplingRateObjects();
            // DefaultRateIndex returns 3, so a new ADX bank starts on the fourth entry of its
            // table.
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
            uint sampleFrames = soundSource.EncodeSampleFrames;
            // The float cast on SamplingRate keeps the rate ratio from being truncated to an
            // integer. For example, 44100 frames with EncodingSamplingRate 22050 and SamplingRate
            // 44100 give 22050 samples.
            uint samples = (uint)((float)(sampleFrames) * (soundSource.EncodingSamplingRate / (float)soundSource.SamplingRate));
            // Continuing the example, stereo gives 2 * 22050 * 4.5 / 8 = 24806.25, which truncates
            // to 24806 bytes.
            return (int)((float)(soundSource.Channels * (samples)) * 4.5f / 8);
        }
        #endregion
    }
}
