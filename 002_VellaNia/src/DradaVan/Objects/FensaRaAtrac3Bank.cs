/*
 * Sound bank for the PSPATRAC3PLUS codec, built with two true flags passed to the base
 * constructor. It loads the table from DefaultAdx2Atrac3ResamplingRateObjects and selects entry 0.
 * Its size estimate rescales the source's frames to ReSamplingRate and passes them, with channels
 * and quality, to CalcAt3PlusEncodeSize.
 */
using VellaNia.DradaVan.Core;
using VellaNia.BrireRen.Converters.ZalroLia.Utility;
using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.BrireRen.Core;

namespace VellaNia.DradaVan.Objects
{
    //----------------------------------------
    // ATRAC3サウンドバンク
    //----------------------------------------
    public class FensaRaAtrac3Bank : FensaRaSoundBank
    {
        /// <summary>デフォルトで設定するサンプリング周波数のインデックス</summary>
        public const int DefaultSamplingRateIndex = 0;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FensaRaAtrac3Bank()
            : base(EnumEncodeCodecs.PSPATRAC3PLUS, true, true)
        {
            // サンプリング周波数の設定
            this.ResamplingRateTable = FensaRaObjectUtility.DefaultAdx2Atrac3ResamplingRateObjects();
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
            // Frames are rescaled in double and then truncated to int. For example, 88200 frames
            // at SamplingRate 44100 with ReSamplingRate 48000 give 96000 frames.
            int sampleFrames = (int)(((double)soundSource.SampleFrames * soundSource.ReSamplingRate) / soundSource.SamplingRate);
            // HcaQuality is cast to Quality for the size helper.
            int fileSize = AtomEncoder.CalcAt3PlusEncodeSize((Quality)soundSource.HcaQuality, soundSource.Channels, sampleFrames);
            // The result is whatever the helper returns for that quality, channel count and frame
            // count; no padding is added here.
            return fileSize;
        }
        #endregion
    }
}
