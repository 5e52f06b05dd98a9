/*
 * Defines an enum of three resampling types, numbered zero to two in declaration order.
 */
using VellaNia.BrireRen.Core;

namespace VellaNia.BrireRen.Converters.ZalroLia.Objects
{
	public enum EnumResamplingTypes
	{
		Up,
		Down,
		Near,
	}
}
