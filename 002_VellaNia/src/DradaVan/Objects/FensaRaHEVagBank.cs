/*
 * Sound bank for the VITAVAG codec. It loads the table from DefaultAdx2HcaResamplingRateObjects
 * and selects entry 0. CalcEncodeFileSize rescales the source's frames to EncodingSamplingRate and
 * converts them to bytes with a fixed ratio, fixed extra bytes and a padding step.
 */
using VellaNia.DradaVan.Core;
using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.BrireRen.Converters.ZalroLia.Utility;
using VellaNia.BrireRen.Core;

namespace VellaNia.DradaVan.Objects
{
    /// <summary>
    /// VAGプラグインで使用するサウンドバンク
    /// </summary>
    public class FensaRaHEVagBank : FensaRaSoundBank
    {
        /// <summary>デフォルトで設定するサンプリング周波数のインデックス</summary>
        public const int DefaultSamplingRateIndex = 0;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FensaRaHEVagBank()
            : base(EnumEncodeCodecs.VITAVAG)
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
        /// VAGのエンコードファイルサイズを算出する
        /// Padding分等もあり、あくまでも目安の値です
        /// </summary>
        /// <param name="soundSource"></param>
        /// <returns></returns>
        public override int CalcEncodeFileSize(FensaRaSoundSource soundSource)
        {
            // Frames are rescaled from SamplingRate to EncodingSamplingRate in double and then
            // truncated to int.
            int sampleFrames = (int)(((double)soundSource.SampleFrames * soundSource.EncodingSamplingRate) / soundSource.SamplingRate);
            int fileSize = 0;
            if (sampleFrames > 0)
            {
                // The long cast keeps frames * channels * 2 * 16 from overflowing int. The
                // division is integer, and 48 + 32 bytes are added; for example, 28000 mono frames
                // give 16000 + 80 = 16080.
                fileSize = (int)((((long)sampleFrames * soundSource.Channels * 2) * 16 / 56) + 48 + 32);
                // A frame count that is not a multiple of 28 adds 16 bytes. For example, 28001
                // mono frames give 16080 + 16 = 16096.
                if (sampleFrames % 28 > 0)
                {
                    fileSize += 16;
                }
            }
            return fileSize;
        }
        #endregion
    }
}
