/*
 * Sound bank for the AHX codec, built with two false flags passed to the base constructor. It
 * loads the AHX rate table and selects entry 2. CalcEncodeFileSize does not count frames. Instead
 * it picks a fixed bytes-per-second figure from the source's ReSamplingRate value and multiplies
 * it by the source's Duration.
 */
using VellaNia.DradaVan.Core;
using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.BrireRen.Converters.ZalroLia.Utility;
using VellaNia.BrireRen.Core;

namespace VellaNia.DradaVan.Objects
{
    /// <summary>
    /// AHXプラグインで使用するサウンドバンクのクラス
    /// </summary>
    public class FensaRaAhxBank : FensaRaSoundBank
    {
        /// <summary>デフォルトで設定するサンプリング周波数のインデックス</summary>
        public const int DefaultSamplingRateIndex = 2;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FensaRaAhxBank() : base(EnumEncodeCodecs.AHX, false, false)
        {
            // サンプリング周波数の設定
            this.ResamplingRateTable = FensaRaObjectUtility.DefaultAhxResamplingRateObjects();
            // DefaultRateIndex returns 2, so a new AHX bank starts on the third entry of the AHX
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
        /// AHXのエンコードファイルサイズを算出する
        /// Padding分等もあり、あくまでも目安の値です
        /// </summary>
        /// <param name="soundSource"></param>
        /// <returns></returns>
        public override int CalcEncodeFileSize(FensaRaSoundSource soundSource)
        {
            double bytePerSec = 0;
            // The byte rate is chosen by the ReSamplingRate value itself, which is matched only
            // for 0 through 10. Some neighbouring values share a rate: 4 and 5, and 6 and 7.
            switch (soundSource.ReSamplingRate)
            {
                case 0:
                    bytePerSec = 9321;
                    break;
                case 1:
                    bytePerSec = 7767.5;
                    break;
                case 2:
                    bytePerSec = 6214;
                    break;
                case 3:
                    bytePerSec = 4660;
                    break;
                case 4:
                    bytePerSec = 3728;
                    break;
                case 5:
                    bytePerSec = 3728;
                    break;
                case 6:
                    bytePerSec = 3107;
                    break;
                case 7:
                    bytePerSec = 3107;
                    break;
                case 8:
                    bytePerSec = 2663;
                    break;
                case 9:
                    bytePerSec = 2330;
                    break;
                case 10:
                    bytePerSec = 2071;
                    break;
                // Any other ReSamplingRate leaves the rate at 0, so the estimate becomes 0.
                default:
                    break;

            }

            // Duration is multiplied by the byte rate and by 0.001, then truncated. For example,
            // ReSamplingRate 2 with Duration 10000 gives 10000 * 6214 * 0.001 = 62140 bytes.
            return (int)(soundSource.Duration * bytePerSec * 0.001);
        }
        #endregion
    }
}
