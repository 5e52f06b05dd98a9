/*
 * Sound bank for the PSPATRAC3 codec, built with two true flags passed to the base constructor. It
 * loads the table from DefaultAdx2Atrac3ResamplingRateObjects and selects entry 0. It sizes
 * sources like the ATRAC3 plus bank: frames rescaled to ReSamplingRate are passed to
 * CalcAt3PlusEncodeSize with the source's quality cast to Quality.
 */
using VellaNia.DradaVan.Core;
using VellaNia.BrireRen.Converters.ZalroLia.Utility;
using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.BrireRen.Core;

namespace VellaNia.DradaVan.Objects
{
    //------------------------------------------------------
    // PSP ATRAC3サウンドバンク
    //------------------------------------------------------
    public class FensaRaPspAtrac3Bank : FensaRaSoundBank
    {
        /// <summary>デフォルトで設定するサンプリング周波数のインデックス</summary>
        public const int DefaultSamplingRateIndex = 0;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FensaRaPspAtrac3Bank()
            : base(EnumEncodeCodecs.PSPATRAC3, true, true)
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
            // Frames are rescaled in double and then truncated. For example, 44100 frames at
            // SamplingRate 44100 with ReSamplingRate 48000 give 48000.
            int sampleFrames = (int)(((double)soundSource.SampleFrames * soundSource.ReSamplingRate) / soundSource.SamplingRate);
            // HcaQuality is cast to Quality before the call.
            int fileSize = AtomEncoder.CalcAt3PlusEncodeSize((Quality)soundSource.HcaQuality, soundSource.Channels, sampleFrames);
            return fileSize;
        }
        #endregion
    }
}
