/*
 * Class-level attribute that gives a type a CSV section name, an object type and its column tags.
 * GetAttribute returns null for a type without it, and Tags hands back the array given to the
 * constructor, not a copy.
 */
using System;

namespace VellaNia.DradaVan.Core
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class FensaRaCsvSerializeAttribute : Attribute
	{
		private readonly Type objectType;
		private readonly string name;
		private readonly string[] tags;

		public FensaRaCsvSerializeAttribute(string name, Type objectType, params string[] tags)
		{
			this.name = name;
			this.objectType = objectType;
			this.tags = tags;
		}

		public Type ObjectType
		{
			get { return objectType; }
		}

		public string Name
		{
			get { return name; }
		}

		public string[] Tags
		{
			get
			{
				return tags;
			}
		}

		public static FensaRaCsvSerializeAttribute GetAttribute(Type type)
		{
			return Attribute.GetCustomAttribute(type, typeof(FensaRaCsvSerializeAttribute)) as FensaRaCsvSerializeAttribute;
		}
	}
}
