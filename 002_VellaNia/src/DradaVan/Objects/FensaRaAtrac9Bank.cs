/*
 * ATRAC9 sound bank. The public constructor uses VITAATRAC9, while the protected one lets a
 * derived bank supply its own codec. Both load the ATRAC9 rate table, select entry 0, and pass two
 * true flags to the base constructor. The bank also carries an EncoderVersion string and sizes
 * sources with CalcAt9EncodeSize after rescaling their frames to ReSamplingRate.
 */
using VellaNia.DradaVan.Core;
using VellaNia.BrireRen.Converters.ZalroLia.Utility;
using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.BrireRen.Core;

namespace VellaNia.DradaVan.Objects
{
    /// <summary>
    /// ATRAC9サウンドバンク
    /// </summary>
    public class FensaRaAtrac9Bank : FensaRaSoundBank
    {
        /// <summary>デフォルトで設定するサンプリング周波数のインデックス</summary>
        public const int DefaultSamplingRateIndex = 0;

        /// <summary>
        /// Chains to the protected constructor, so every ATRAC9 bank shares the same table setup
        /// whatever codec it uses.
        /// </summary>
        public FensaRaAtrac9Bank() : this(EnumEncodeCodecs.VITAATRAC9) { }

        /// <summary>
        /// Starts empty, which matches the OrcaDefaultValue on EncoderVersion.
        /// </summary>
        private string encoderVersion = "";
        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected FensaRaAtrac9Bank(EnumEncodeCodecs codec)
            : base(codec, true, true)
        {
            // サンプリング周波数の設定
            this.ResamplingRateTable = FensaRaObjectUtility.DefaultAtrac9ResamplingRateObjects();
            this.SelectedResamplingRateIndex = DefaultRateIndex;
        }

        #region プロパティ
        [OrcaDefaultValue("")]
        public string EncoderVersion
        {
            get { return encoderVersion; }
            set { encoderVersion = value; }
        }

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
            // For example, 88200 frames at SamplingRate 44100 with ReSamplingRate 48000 become
            // 96000 frames, truncated to int before the AT9 helper is called.
            int sampleFrames = (int)(((double)soundSource.SampleFrames * soundSource.ReSamplingRate) / soundSource.SamplingRate);
            int fileSize = AtomEncoder.CalcAt9EncodeSize((Quality)soundSource.HcaQuality, soundSource.Channels, sampleFrames);
            return fileSize;
        }
        #endregion
    }
}
