using VellaNia.DradaVan.Core;
using VellaNia.BrireRen.Core;
using VellaNia.BrireRen.Converters.ZalroLia;

namespace VellaNia.DradaVan.Objects
{
    /// <summary>
    /// ATRAC9サウンドバンク
    /// </summary>
    public class FensaRaAtrac9Ps4Bank : FensaRaAtrac9Bank
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FensaRaAtrac9Ps4Bank()
            : base(EnumEncodeCodecs.PS4ATRAC9)
        {
        }
    }
}
