/*
 * Declares a marker attribute with no members that can be placed on classes, structs, properties
 * and fields.
 */
using System;

namespace VellaNia.BrireRen.Utilities
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class CsvSerializableAttribute : Attribute
	{
		public CsvSerializableAttribute()
		{
		}
	}
}
