/*
 * Sound bank for the XMA codec, built with two true flags passed to the base constructor. It loads
 * the table from DefaultAdx2HcaResamplingRateObjects and selects entry 0. It sizes sources by
 * rescaling their frames to EncodingSamplingRate and passing them to CalcAt3PlusEncodeSize with
 * channels and quality.
 */
using VellaNia.DradaVan.Core;
using VellaNia.BrireRen.Converters.ZalroLia.Utility;
using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.BrireRen.Core;

namespace VellaNia.DradaVan.Objects
{
    //------------------------------------------------------
    // XMAサウンドバンク
    //------------------------------------------------------
    public class FensaRaXmaBank : FensaRaSoundBank
    {
        /// <summary>デフォルトで設定するサンプリング周波数のインデックス</summary>
        public const int DefaultSamplingRateIndex = 0;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FensaRaXmaBank()
            : base(EnumEncodeCodecs.XMA, true, true)
        {
            // サンプリング周波数の設定
            this.ResamplingRateTable = FensaRaObjectUtility.DefaultAdx2HcaResamplingRateObjects();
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
            // This rescale uses EncodingSamplingRate rather than ReSamplingRate. For example,
            // 44100 frames at SamplingRate 44100 with EncodingSamplingRate 48000 give 48000,
            // truncated to int.
            int sampleFrames = (int)(((double)soundSource.SampleFrames * soundSource.EncodingSamplingRate) / soundSource.SamplingRate);
            int fileSize = AtomEncoder.CalcAt3PlusEncodeSize((Quality)soundSource.HcaQuality, soundSource.Channels, sampleFrames);
            // The helper's result is returned unchanged, with no padding added here.
            return fileSize;
        }
        #endregion
    }
}
