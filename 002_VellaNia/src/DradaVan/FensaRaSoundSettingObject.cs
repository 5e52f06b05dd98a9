/*
 * Groups a sound setting's display name, codec, default sampling-rate index and resampling-rate
 * table; its text form shows only name and codec.
 */
using VellaNia.BrireRen.Converters.ZalroLia;

namespace VellaNia.DradaVan
{
    public struct FensaRaSoundSettingObject
    {
        public string DisplayName;
        public EnumEncodeCodecs ComplressType;
        public int DefaultSamplingRateIndex;
        public Objects.FensaRaResamplingRateObject[] ResamplingRateTables;

        public override string ToString()
        {
            return string.Format("Name:{0}, Codec:{1}", DisplayName, ComplressType);
        }
    }
}
