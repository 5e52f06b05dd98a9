/*
 * Sound bank for the VAG codec. It loads the table from DefaultAdx2HcaResamplingRateObjects and
 * selects entry 1 by default. Its size estimate rescales frames to EncodingSamplingRate and
 * applies the same ratio, fixed extra bytes and 28-frame padding as the VITAVAG bank.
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
    public class FensaRaVagBank : FensaRaSoundBank
    {
        /// <summary>デフォルトで設定するサンプリング周波数のインデックス</summary>
        public const int DefaultSamplingRateIndex = 1;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FensaRaVagBank()
            : base(EnumEncodeCodecs.VAG)
        {
            // サンプリング周波数の設定
            this.ResamplingRateTable = FensaRaObjectUtility.DefaultAdx2HcaResamplingRateObjects();
            // DefaultRateIndex returns 1, so a new VAG bank starts on the second entry of its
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
        /// VAGのエンコードファイルサイズを算出する
        /// Padding分等もあり、あくまでも目安の値です
        /// </summary>
        /// <param name="soundSource"></param>
        /// <returns></returns>
        public override int CalcEncodeFileSize(FensaRaSoundSource soundSource)
        {
            int sampleFrames = (int)(((double)soundSource.SampleFrames * soundSource.EncodingSamplingRate) / soundSource.SamplingRate);
            int fileSize = 0;
            if (sampleFrames > 0)
            {
                // The long cast keeps the product from overflowing int, and the division is
                // integer. For example, 56000 stereo frames give 56000 * 2 * 2 * 16 / 56 = 64000,
                // plus 80, which is 64080.
                fileSize = (int)((((long)sampleFrames * soundSource.Channels * 2) * 16 / 56) + 48 + 32);
                // A frame count that is not a multiple of 28 adds 16 bytes, so 56001 stereo frames
                // give 64080 + 16 = 64096.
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
