/*
 * Matches one line of text against a space-separated format holding {n:Type} fields and writes the
 * converted values back into the targets array. Scan first wraps each brace token in a capture
 * group and records which groups are fields. It then replaces each token with a regex fragment
 * chosen by the runtime type of the target at the same position, taken from the shared
 * typePatterns table that InitializeRegexPattern fills on first use. Whitespace in the format is
 * relaxed to \s+ and the assembled regex is matched against the text. Each captured group then
 * goes through ChangeType or, for :X fields, ChangeHexType.
 */
using System;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;

namespace VellaNia.BrireRen.Utilities {
	/// <summary>
	/// 空白文字列を含むテキスト・データを解析するクラス。
	/// <para>本来のscanf書式では書式指定文字列の改行、半角空白文字はスキップ対象となり、
	/// 変換対象テキスト中の改行、青空文字はレコードのフィールド区切りとして使用されていましたが、
	/// 本処理系では書式指定文字列を半角空白でフィールド分割し、
	/// 変換対象のレコード分割には改行（CR、LF、CR+LF）を使用します。</para>
	/// <para>フィールドの型は書式文字列中へ{数値:型名}で指定します。
	/// {数値}で指定する場合、Scanf関数へ渡す値の順序と同じ順で０ベースの番号を指定しますが、
	/// {}では、引き渡す引数の順で自動的に番号が採番されます。</para>
	/// <para>以下の型が指定できます。</para>
	/// <para>String, Int16, UInt16, Int32, UInt32, Int32Hex, UInt32Hex,
	/// Int64, UInt64, Single, Double, Boolean, Byte, SByte, Char, Decimal</para>
	/// <para>以下の書式は文字列「00052:0004」を取り出して、指定された型の変数へ代入する処理を行います。</para>
	/// <para>Scanf(line, "{:Int32} {:String}", intValue, stringValue);</para>
	/// <para>以下の例では上記の文字列を {0}には52、{1}には"0004"を代入します。</para>
	/// <para>{}で示された型は自動採番されますので、引き渡す引数の順状になります。</para>
	/// <para>Scanf(line, "{0:Int32}:{1:String}", index, detail);</para>
	/// </summary>
	public class Scanf {
		/// <summary>
		/// 型文字列と正規表現パターンのハッシュテーブル
		/// </summary>
		private static Hashtable typePatterns;

		/// <summary>
		/// 正規表現パターンを設定します。
		/// </summary>
		private static void InitializeRegexPattern() {
			// The table is filled only while still null, so later calls from Scan cost one check;
			// ReturnPattern indexes it directly and throws NullReferenceException if it runs
			// before this.
			if (typePatterns == null) {
				typePatterns = new Hashtable();
#pragma warning disable 618
				typePatterns.Add("String", "[\\w\\d\\S]+");
				typePatterns.Add("Int16", "-[0-9]+|[0-9]+");
				typePatterns.Add("UInt16", "[0-9]+");
				typePatterns.Add("Int32", "-[0-9]+|[0-9]+");
				typePatterns.Add("UInt32", "[0-9]+");
				typePatterns.Add("Int32Hex", "-[A-Za-f0-9]+|[A-Za-f0-9]+");
				typePatterns.Add("UInt32Hex", "[A-Za-f0-9]+");
				typePatterns.Add("Int64", "-[0-9]+|[0-9]+");
				typePatterns.Add("UInt64", "[0-9]+");
				// Conditional group: when the next character is a dot it takes a dot and digits,
				// otherwise an optional minus, digits, an optional dot and more digits; for -3.25
				// the second branch takes the whole text.
				typePatterns.Add("Single", "(?(\\.)\\.[0-9]+|-?[0-9]+\\.?[0-9]*)+");
				typePatterns.Add("Double", "(?(\\.)\\.[0-9]+|-?[0-9]+\\.?[0-9]*)+");
				typePatterns.Add("Boolean", "true|false");
				// Up to three digits are accepted, so 999 matches here although it is outside the
				// byte range; the range is only checked at conversion, where Convert.ChangeType
				// throws OverflowException.
				typePatterns.Add("Byte", "[0-9]{1,3}");
				typePatterns.Add("SByte", "-[0-9]{1,3}|[0-9]{1,3}");
				typePatterns.Add("Char", "[\\w\\S]{1}");
				typePatterns.Add("Decimal", "(?(\\.)\\.[0-9]+|-?[0-9]+\\.?[0-9]*)+");
#pragma warning restore 618
			}
	}

		/// <summary>
		/// fieldSpecificationに指定したフォーマットをtextから抽出し変換を行います。
		/// </summary>
		/// <param name="text">変換対象の文字列</param>
		/// <param name="fieldSpecification">アンマネージドフォーマット文字列</param>
		/// <param name="targets">変換した値を代入する変数</param>
		/// <exception cref="System.ArgumentException"></exception>
		/// <exception cref="System.Exception"></exception>
		public static void Scan(string text, string fieldSpecification, params object[] targets) {
			InitializeRegexPattern();
			try {
				List<int> indexs = new List<int>();
				string pattern = "";
				#region 正規表現パターン作成
				// Every non-blank run in braces, e.g. {0:Int32}, becomes ({0:Int32}), so after
				// substitution each field is its own capture group and an alternation such as
				// -[0-9]+|[0-9]+ stays inside that group.
				pattern = "(\\{\\S+\\})";
				//書式指定文字列から{}を探し()で囲みます。grouping(item[1])して変数格納部分を取り出します。
				string replace = "($1)";
				fieldSpecification = fieldSpecification.Trim();
				fieldSpecification = Regex.Replace(fieldSpecification, pattern, replace);
				// Parenthesised chunks are numbered in order of appearance; indexs keeps the
				// ordinal of each chunk holding a brace, which maps to regex group ordinal+1.
				pattern = "(\\([\\w\\d\\S]+\\))";
				Regex rgx = new Regex(pattern);
				MatchCollection mc = rgx.Matches(fieldSpecification);
				for (int num = 0; num < mc.Count; num++) {
					Match m = mc[num];
					string patternTest = m.Groups[1].Captures[0].Value;
					if (patternTest.IndexOf('{') >= 0) {
						// 変換対象の番号を格納
						indexs.Add(num);
					}
				}
				#endregion
				#region Textから取得する型を個数分設定
				// Brace tokens are found again in the wrapped spec; notAutoNumberCheck gets one
				// slot per token to remember which fields are hexadecimal.
				pattern = "(\\{\\S+\\})";
				rgx = new Regex(pattern);
				mc = rgx.Matches(fieldSpecification);
				bool[] notAutoNumberCheck = new bool[mc.Count];
				#endregion
				#region {数値:型名}を(.+):を取って正規表現パターンと変換処理パターンに置き換える処理
				// 引数の数分繰り替えて、正規表現パターンと変換処理パターンを追加する
				for (int arg = 0; arg < targets.Length && arg < mc.Count; arg++) {
					string pattern1 = "";
					// Any token containing :X or :x, such as {0:X8}, marks the field as
					// hexadecimal.
					notAutoNumberCheck[arg] = (mc[arg].Value.ToUpper().IndexOf(":X") >= 0) ? true : false;
					// The runtime type of the target's current value picks the pattern, so each
					// target must be a non-null boxed value such as 0 for Int32; a null target
					// throws NullReferenceException here.
					Type type = targets[arg].GetType();
					// +記法だと{0:X8}と{0:X}等を区別できないので、これで判定している
					if (notAutoNumberCheck[arg]) {
						// Only Int32Hex and UInt32Hex exist in the table, so hex fields of other
						// types get an empty pattern from ReturnPattern.
						pattern1 = ReturnPattern(type.Name + "Hex");
					}
					else {
						pattern1 = ReturnPattern(type.Name);
					}
					// Bare {0} is replaced first, then {0 with a suffix such as {0:Int32}; the
					// digit matched is arg, so n in {n:Type} must equal the target's position.
					string pattern2 = string.Concat("\\{", arg, "\\}");
					fieldSpecification = Regex.Replace(fieldSpecification, pattern2, pattern1);
					pattern2 = string.Concat("\\{", arg, "\\S+\\}");
					fieldSpecification = Regex.Replace(fieldSpecification, pattern2, pattern1);
				}
				#endregion
				#region 記述された空白文字列を、正規表現の空白文字指定式に置換する
				// 書式指定文字列をスキャン対象文字列に変換
				// スキャン対象文字列は常に半角空白1つで区切られているので、
				// 書式指定文字列の空白指定を任意の回数の空白指定に置き換える
				pattern = "\\s+";
				// Each whitespace run in the format becomes \s+, so {0:Int32} {1:String} also
				// matches text separated by tabs or several spaces.
				fieldSpecification = Regex.Replace(fieldSpecification, pattern, "\\s+");
				#endregion
				#region 変換結果を検索対象の文字列へ格納する処理
				// Only the first match is used; if text does not match at all, mc[0] throws
				// ArgumentOutOfRangeException, which passes through the catch below.
				rgx = new Regex(fieldSpecification);
				mc = rgx.Matches(text);
				for (int arg = 0; arg < indexs.Count; arg++) {
					int num = indexs[arg];
					if (num < mc[0].Groups.Count) {
						// Group num+1 holds the field, since group 0 is the whole match.
						string value = mc[0].Groups[num + 1].Captures[0].Value;
						// Converted values replace elements of targets; when separate arguments
						// are passed, params builds a new array, so only a caller that passes its
						// own array can read the results.
						Type type = targets[arg].GetType();
						// 値を書き込む
						targets[arg] = (!notAutoNumberCheck[arg]) ? ChangeType(value, type) : ChangeHexType(value, type);
					}
				}
				#endregion
			}
			catch (System.Exception e) {
				// Any exception from the steps above leaves the method with its type and message
				// unchanged.
				throw (e);
			}
		}
		/// <summary>
		/// stringの値をtypeNameで指定した型へ変換されたオブジェクトへ返します。
		/// </summary>
		/// <param name="typeName">型の名前</param>
		/// <param name="sValue">変換する文字列</param>
		/// <returns>変換結果</returns>
		private static object ReturnValue(string typeName, string sValue) {
			// Stays null when the name is not listed or TryParse fails, e.g. 300 for Byte or ab
			// for Char; numeric parsing uses the current culture.
			object targetRes = null;

			switch (typeName) {
				case "String": {
						targetRes = sValue;
						break;
					}
				case "Int16": {
						short _Int16 = 0;
						if (!short.TryParse(sValue, out _Int16)) break;
						targetRes = _Int16;
						break;
					}
				case "UInt16": {
						ushort _UInt16 = 0;
						if (!ushort.TryParse(sValue, out _UInt16)) break;
						targetRes = _UInt16;
						break;
					}
				case "Int32": {
						int _Int32 = 0;
						if (!int.TryParse(sValue, out _Int32)) break;
						targetRes = _Int32;
						break;
					}
				case "UInt32": {
						uint _UInt32 = 0;
						if (!uint.TryParse(sValue, out _UInt32)) break;
						targetRes = _UInt32;
						break;
					}
				case "Int64": {
						long _Int64 = 0;
						if (!long.TryParse(sValue, out _Int64)) break;
						targetRes = _Int64;
						break;
					}
				case "UInt64": {
						ulong _UInt64 = 0;
						if (!ulong.TryParse(sValue, out _UInt64)) break;
						targetRes = _UInt64;
						break;
					}
				case "Single": {
						float _Single = 0;
						if (!float.TryParse(sValue, out _Single)) break;
						targetRes = _Single;
						break;
					}
				case "Double": {
						double _Double = 0;
						if (!double.TryParse(sValue, out _Double)) break;
						targetRes = _Double;
						break;
					}
				case "Boolean": {
						bool _Boolean = false;
						if (!bool.TryParse(sValue, out _Boolean)) break;
						targetRes = _Boolean;
						break;
					}
				case "Byte": {
						byte _Byte = Byte.MinValue;
						if (!byte.TryParse(sValue, out _Byte)) break;
						targetRes = _Byte;
						break;
					}
				case "SByte": {
						sbyte _SByte = SByte.MinValue;
						if (!sbyte.TryParse(sValue, out _SByte)) break;
						targetRes = _SByte;
						break;
					}
				case "Char": {
						char _Char = Char.MinValue;
						if (!char.TryParse(sValue, out _Char)) break;
						targetRes = _Char;
						break;
					}
				case "Decimal": {
						decimal _Decimal = new decimal(0);
						if (!decimal.TryParse(sValue, out _Decimal)) break;
						targetRes = _Decimal;
						break;
					}
				default: {
						break;
					}
			}

			return targetRes;
		}

		/// <summary>
		/// 文字列に型名を指定して正規表パターンを返します。
		/// </summary>
		/// <param name="typeName">型名</param>
		/// <returns></returns>
		private static string ReturnPattern(string typeName) {
			// Names not listed below, including hex names other than Int32Hex and UInt32Hex,
			// return the empty string.
			string rtn_str = "";
			switch (typeName) {
				case "Int16":
					rtn_str = (string)typePatterns["Int16"];
					break;
				case "UInt16":
					rtn_str = (string)typePatterns["UInt16"];
					break;
				case "Int32":
					rtn_str = (string)typePatterns["Int32"];
					break;
				case "UInt32":
					rtn_str = (string)typePatterns["UInt32"];
					break;
				case "Int32Hex":
					rtn_str = (string)typePatterns["Int32Hex"];
					break;
				case "UInt32Hex":
					rtn_str = (string)typePatterns["UInt32Hex"];
					break;
				case "Int64":
					rtn_str = (string)typePatterns["Int64"];
					break;
				case "UInt64":
					rtn_str = (string)typePatterns["UInt64"];
					break;
				case "Single":
					rtn_str = (string)typePatterns["Single"];
					break;
				case "Double":
					rtn_str = (string)typePatterns["Double"];
					break;
				case "Boolean":
					rtn_str = (string)typePatterns["Boolean"];
					break;
				case "Byte":
					rtn_str = (string)typePatterns["Byte"];
					break;
				case "SByte":
					rtn_str = (string)typePatterns["SByte"];
					break;
				case "Char":
					rtn_str = (string)typePatterns["Char"];
					break;
				case "Decimal":
					rtn_str = (string)typePatterns["Decimal"];
					break;
				case "String":
					rtn_str = (string)typePatterns["String"];
					break;
			}

			return rtn_str;
		}

		// 基本データ型 MSDN から
		/// <summary>
		/// 指定した型にオブジェクトの値を変換します。
		/// </summary>
		/// <param name="value">変換するオブジェクト</param>
		/// <param name="conversionType">返される型</param>
		/// <returns>変換したオブジェクト</returns>
		public static object ChangeType(string value, Type conversionType) {
			// The cast to object selects the overload below; without it this call would choose
			// itself again and recurse until the stack overflows.
			return ChangeType((object)value, conversionType);
		}
		/// <summary>
		/// 指定した型にオブジェクトの値を変換します。
		/// </summary>
		/// <param name="value"></param>
		/// <param name="conversionType">返される型</param>
		/// <returns>変換したオブジェクト</returns>
		public static object ChangeType(object value, Type conversionType) {
			// 返される型が「スカラー値型」、「列挙型」ならば
			if (conversionType == typeof(string)) {
				// A string target gets the same object back unchanged.
				return value;
			}
			else if (conversionType.IsEnum) {
				// 列挙型に変換して処理する
				return Enum.Parse(conversionType, (value is string) ? (string)value : value.ToString());
			}
			else if (conversionType.IsValueType) {
				// Convert.ChangeType uses the current culture and throws FormatException or
				// OverflowException on unsuitable text, e.g. 999 for Byte.
				return Convert.ChangeType(value, conversionType);
			}
			else if (conversionType.IsClass) {
				// Reference types other than string are refused; interfaces, being neither class
				// nor value type, fall through to null.
				throw new ArgumentException(string.Format("{0} 型の変換は未サポートです。", conversionType.Name), "value");
			}
			else {
				return null;
			}
		}
		/// <summary>
		/// 指定した型にオブジェクトの値を変換します。
		/// </summary>
		/// <param name="value">変換するオブジェクト</param>
		/// <param name="conversionType">返される型</param>
		/// <returns>変換したオブジェクト</returns>
		public static object ChangeHexType(string value, Type conversionType) {
			// 返される型が「スカラー値型」、「列挙型」ならば
			if (conversionType == typeof(string)) {
				return value;
			}
			else if (conversionType.IsEnum) {
				// 列挙型に変換して処理する
				if (value != null) {
					// Enum.Parse accepts a member name or a numeric string and throws
					// ArgumentException for anything else.
					return Enum.Parse(conversionType, value as string ?? value.ToString());
				}
			}
			else if (conversionType == typeof(int)) {
				// Base 16 parsing: ff gives 255 and FFFFFFFF gives -1, since the bits are read as
				// two's complement; an optional 0x prefix is allowed.
				return Convert.ToInt32(value, 16);
			}
			else if (conversionType == typeof(uint)) {
				return Convert.ToUInt32(value, 16);
			}
			else if (conversionType == typeof(short)) {
				return Convert.ToInt16(value, 16);
			}
			else if (conversionType == typeof(ushort)) {
				return Convert.ToUInt16(value, 16);
			}
			else if (conversionType.IsClass) {
				throw new ArgumentException(string.Format("{0} 型の変換は未サポートです。", conversionType.Name), "value");
			}
			// Value types not listed above, such as Int64 or Byte, and an enum with null text, end
			// here with null.
			return null;
		}

	}
	/// <summary>
	/// Scanf固有の例外を定義したクラスです。
	/// </summary>
	public class ScanExeption : Exception {
		public ScanExeption()
			: base() {
		}
		public ScanExeption(string message)
			: base(message) {
		}
		public ScanExeption(string message, Exception inner)
			: base(message, inner) {
		}
		/// <summary>
		/// Serialization constructor, passing the stored state to Exception so a deserialised
		/// instance keeps its message and inner exception.
		/// </summary>
		public ScanExeption(SerializationInfo info, StreamingContext context)
			: base(info, context) {
		}
	}
}
