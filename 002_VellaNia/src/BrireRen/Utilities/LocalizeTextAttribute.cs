using System;
using System.Collections.Generic;

namespace VellaNia.BrireRen.Utilities
{
	/// <summary>
	/// Gives an enum field or a type its default text and its texts per culture, read by <see cref="LocalizeTextHelper"/>.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Class | AttributeTargets.Enum, AllowMultiple = false)]
	public sealed class LocalizeTextAttribute : Attribute
	{
		private readonly string defaultText;
		private readonly List<LocalizedText> localizedTextList = new List<LocalizedText>();

		/// <summary>
		/// The text used when no entry matches the current UI culture.
		/// </summary>
		public string DefaultText {
			get { return defaultText; }
		}

		/// <summary>
		/// One entry per culture name and text pair given to the constructor.
		/// </summary>
		public List<LocalizedText> LocalizedTextList {
			get { return localizedTextList; }
		}

		/// <param name="defaultText">The default text.</param>
		/// <param name="cultureTextPairs">Culture names each followed by its text, e.g. "ja-JP", "...".</param>
		public LocalizeTextAttribute(string defaultText, params string[] cultureTextPairs) {
			this.defaultText = defaultText;
			for (int i = 0; i + 1 < cultureTextPairs.Length; i += 2) {
				localizedTextList.Add(new LocalizedText(cultureTextPairs[i], cultureTextPairs[i + 1]));
			}
		}

		/// <summary>
		/// Returns the attribute on the field of an enum value, or null when it has none.
		/// </summary>
		public static LocalizeTextAttribute GetAttribute(Enum value) {
			System.Reflection.FieldInfo field = value.GetType().GetField(value.ToString());
			return (field == null) ? null : (LocalizeTextAttribute)GetCustomAttribute(field, typeof(LocalizeTextAttribute), false);
		}
	}
}
