using System;

namespace VellaNia.BrireRen.Utilities
{
	/// <summary>
	/// 国際化テキストを扱うためのヘルパークラスです。
	/// </summary>
	public static class LocalizeTextHelper
	{
		/// <summary>
		/// 列挙体の値から現在のスレッドの UI の CultureInfo に対応する国際化テキストを取得します。
		/// </summary>
		/// <param name="enumValue">国際化テキストを取得する対象の列挙体の値です。</param>
		/// <returns>列挙体の値より、現在のスレッドの UI の CultureInfo に対応する国際化テキストが取得できた場合にはその国際化テキスト、できなかった場合には null が返ります。</returns>
		/// <exception cref="ArgumentNullException"><paramref name="enumValue"/> が null です。</exception>
		public static string GetText(Enum enumValue) {
			if (enumValue == null)
				throw new ArgumentNullException("enumValue");

			// Enum.GetName returns null for a value with no named member, such as a cast integer,
			// and the private overload then throws ArgumentNullException for enumValueName.
			Type enumType = enumValue.GetType();
			string enumValueName = Enum.GetName(enumType, enumValue);
			return GetText(enumValueName, enumType);
		}

		/// <summary>
		/// 列挙体の値から現在のスレッドの UI の CultureInfo に対応する国際化テキストを取得します。
		/// 取得した国際化テキストに書式指定子が指定されていた場合には書式化されます。
		/// </summary>
		/// <param name="enumValue">国際化テキストを取得する対象の列挙体の値です。</param>
		/// <param name="args">国際化テキストを書式化するのに使うオブジェクトの配列です。</param>
		/// <returns>列挙体の値より、現在のスレッドの UI の CultureInfo に対応する国際化テキストが取得できた場合にはその国際化テキスト、できなかった場合には null が返ります。</returns>
		/// <exception cref="ArgumentNullException"><paramref name="enumValue"/> が null です。</exception>
		public static string GetText(Enum enumValue, params object[] args) {
			if (enumValue == null)
				throw new ArgumentNullException("enumValue");

			Type enumType = enumValue.GetType();
			string enumValueName = Enum.GetName(enumType, enumValue);
			// With no LocalizeTextAttribute the looked-up text is null, and null is then
			// returned without formatting.
			string text = GetText(enumValueName, enumType);
			return (text == null) ? null : string.Format(text, args);
		}

		private static string GetText(string enumValueName, Type enumType) {
			if (enumValueName == null)
				throw new ArgumentNullException("enumValueName");
			if (enumType == null)
				throw new ArgumentNullException("enumType");

			// Only the first LocalizeTextAttribute on the enum field counts, and inherited
			// attributes are not searched.
			object[] localizeTextAttributeArray = enumType.GetField(enumValueName).GetCustomAttributes(typeof(LocalizeTextAttribute), false);
			if (localizeTextAttributeArray.Length == 0) {
				// 国際化テキストの属性がついていない場合には null です。
				return null;
			}

			// 国際化テキストの属性です。
			LocalizeTextAttribute localizeTextAttribute = localizeTextAttributeArray[0] as LocalizeTextAttribute;
			if (localizeTextAttribute == null) {
				return string.Empty;
			}

			// The first entry whose culture equals CurrentUICulture wins. Equality is by culture
			// name, so a UI culture of "ja" does not match a "ja-JP" entry and falls back to
			// DefaultText.
			foreach (LocalizedText localizedText in localizeTextAttribute.LocalizedTextList) {
				if (localizedText.CultureInfo.Equals(System.Globalization.CultureInfo.CurrentUICulture)) {
					return localizedText.Text;
				}
			}
			return localizeTextAttribute.DefaultText;
		}

		/// <summary>
		/// 型から現在のスレッドの UI の CultureInfo に対応する国際化テキストを取得します。
		/// </summary>
		/// <param name="valueType">国際化テキストを取得する型です。</param>
		/// <returns>型より、現在のスレッドの UI の CultureInfo に対応する国際化テキストが取得できた場合にはその国際化テキスト、できなかった場合には null が返ります。</returns>
		public static string GetText(Type valueType) {
			// valueType must not be null, because it is dereferenced without a check.
			object[] localizeTextAttributeArray = valueType.GetCustomAttributes(typeof(LocalizeTextAttribute), false);
			if (localizeTextAttributeArray.Length == 0) {
				// 国際化テキストの属性がついていない場合には null です。
				return null;
			}

			// 国際化テキストの属性です。
			LocalizeTextAttribute localizeTextAttribute = localizeTextAttributeArray[0] as LocalizeTextAttribute;
			if (localizeTextAttribute == null) {
				return string.Empty;
			}

			foreach (LocalizedText localizedText in localizeTextAttribute.LocalizedTextList) {
				if (localizedText.CultureInfo.Equals(System.Globalization.CultureInfo.CurrentUICulture)) {
					return localizedText.Text;
				}
			}
			return localizeTextAttribute.DefaultText;
		}

		/// <summary>
		/// 列挙体の型から現在のスレッドの UI の CultureInfo に対応する国際化テキストの配列を取得します。
		/// </summary>
		/// <param name="enumType">国際化テキストを取得する列挙体の型です。</param>
		/// <returns>列挙体の値より、現在のスレッドの UI の CultureInfo に対応する国際化テキストが取得できた場合にはその国際化テキストの配列、できなかった場合には null が返ります。</returns>
		/// <exception cref="ArgumentNullException"><paramref name="enumType"/> が null です。</exception>
		/// <exception cref="ArgumentException"><paramref name="enumType"/> が列挙体ではありません。</exception>
		public static string[] GetTexts(Type enumType) {
			if (enumType == null) {
				throw new ArgumentNullException("enumType");
			}
			if (!enumType.IsEnum) {
				throw new ArgumentException(string.Format("{0}は列挙体ではありません。", enumType));
			}

			// Enum.GetValues orders by underlying value, not by declaration order. An entry is
			// null for a value without the attribute.
			Array enumValueArray = Enum.GetValues(enumType);
			string[] texts = new string[enumValueArray.Length];
			for (int i = 0; i < enumValueArray.Length; i++) {
				texts[i] = GetText((Enum)enumValueArray.GetValue(i));
			}
			return texts;
		}

		/// <summary>
		/// 列挙体において、指定された文字列が有効な列挙値であるかを取得します。
		/// </summary>
		/// <typeparam name="TEnum">変換先の <see cref="System.Enum"/> の型です。</typeparam>
		/// <param name="enumText">変換する値。</param>
		/// <returns>有効な列挙値である場合は true、それ以外の場合は false。</returns>
		public static bool IsValue<TEnum>(string enumText) {
			object result = GetValue(enumText, typeof(TEnum));
			return (result != null);
		}

		/// <summary>
		/// 指定された列挙体に変換する文字列より、列挙値を取得します。
		/// </summary>
		/// <typeparam name="TEnum">変換先の <see cref="System.Enum"/> の型です。</typeparam>
		/// <param name="enumText">変換する値。</param>
		/// <returns>変換後の値。変換できなかった場合は既定値。</returns>
		public static TEnum GetValue<TEnum>(string enumText) {
			// A miss yields default(TEnum), which cannot be told apart from the member with value
			// 0. Call IsValue first when that matters.
			object result = GetValue(enumText, typeof(TEnum));
			return (result == null) ? default(TEnum) : (TEnum)result;
		}

		/// <summary>
		/// 指定された列挙体に変換する文字列より、列挙値を取得します。
		/// </summary>
		/// <remarks>
		/// この関数では、国際化テキストの値と指定された値が等価であるかの検査を行っている為、
		/// 列挙体に定義されていない場合でもオブジェクトが戻ってくる事があります。
		/// </remarks>
		/// <param name="enumText">変換する値。</param>
		/// <param name="enumType">変換先の<see cref="System.Enum"/>の型。</param>
		/// <returns>変換後の値。変換できなかった場合、または <paramref name="enumType"/> が列挙体でない場合は null。</returns>
		public static Enum GetValue(string enumText, Type enumType) {
			if (!enumType.IsEnum) {
				return null;
			}

			Array values = Enum.GetValues(enumType);
			foreach (Enum value in values) {
				// Matching uses the text for the current UI culture, ignores case and does not
				// trim. The first value in GetValues order whose text matches wins, and a null
				// enumText matches the first value that has no attribute.
				string localizedText = GetText(value);
				if (string.Equals(localizedText, enumText, StringComparison.InvariantCultureIgnoreCase)) {
					return value;
				}
			}

			return null;
		}

		/// <summary>
		/// Ignores the UI culture and returns DefaultText only.
		/// </summary>
		public static string GetDefaultText(Type valueType) {
			object[] localizeTextAttributeArray = valueType.GetCustomAttributes(typeof(LocalizeTextAttribute), false);
			if (localizeTextAttributeArray.Length == 0) {
				// 国際化テキストの属性がついていない場合には null です。
				return null;
			}

			// 国際化テキストの属性です。
			LocalizeTextAttribute localizeTextAttribute = localizeTextAttributeArray[0] as LocalizeTextAttribute;
			if (localizeTextAttribute == null) {
				return string.Empty;
			}
			return localizeTextAttribute.DefaultText;
		}
	}
}
