/*
 * Keeps per-shape settings as a small XML document in a PowerPoint shape's AlternativeText, with a
 * SELLAZA_SHAPE root holding one element per tag and settings as its attributes. Each method reads
 * that text and parses it with XmlDocument. It then queries or changes elements found by
 * GetElementsByTagName and writes the document back through StringWriterUTF8. The write methods
 * first clear any text not starting with an XML declaration. The two bulk removers drop fixed
 * groups of tags by calling RemoveElement once per tag.
 */
using System;
using System.Xml;

namespace Sellaza
{
	/// <summary>
	/// AlternativeText(代替テキスト/二次コマンド拡張機能)を触るクラス
	/// </summary>
	public class SellazaShape
	{
		/// <summary>
		/// この図形は指定のパラメータを持っているか？
		/// </summary>
		/// <param name="tag">タグ名</param>
		/// <param name="shp">対象図形</param>
		/// <returns>true:存在する</returns>
		public static bool HasAttributeData(string tag, Microsoft.Office.Interop.PowerPoint.Shape shp)
		{
			string xml = shp.AlternativeText;
			if (String.IsNullOrEmpty(xml) & !xml.StartsWith("<?xml")) { return false; }
			if (String.IsNullOrEmpty(tag)) { return false; }
			
			// Any element with this tag at any depth below the root makes the result true; text
			// that fails to parse gives false instead of throwing.
			bool result = false;
			XmlDocument doc = new XmlDocument();
			try
			{
				doc.LoadXml(xml);
				XmlElement root = doc.DocumentElement;
				XmlNodeList el_list = root.GetElementsByTagName(tag);
				if (el_list.Count > 0) { result = true; }
			}
			catch (XmlException)
			{
			}
			doc = null;
			return result;
		}

		/// <summary>
		/// このページに指定のパラメータを持っている図形は存在するか？
		/// </summary>
		/// <param name="tag">タグ名</param>
		/// <param name="sld">対象ページ</param>
		/// <returns>true:存在する</returns>
		public static bool HasAttributeData(string tag, Microsoft.Office.Interop.PowerPoint.Slide sld)
		{
			bool result = false;
			result = false;
			// Stops at the first shape on the slide that carries the tag.
			foreach(Microsoft.Office.Interop.PowerPoint.Shape shp in sld.Shapes)
			{
				if (HasAttributeData(tag, shp))
				{
					result = true;
					return result;
				}
			}
			return result;
		}

		/// <summary>
		/// 指定の要素を削除（無ければ何もしない）
		/// </summary>
		/// <param name="tag">タグ名</param>
		/// <param name="shp">対象図形</param>
		/// <returns>なし</returns>
		public static void RemoveElement(string tag, ref Microsoft.Office.Interop.PowerPoint.Shape shp)
		{
			string xml = shp.AlternativeText;
			XmlDocument doc = new XmlDocument();
			// Plain, non-XML alternative text is wiped here even though no element is removed.
			if (!xml.StartsWith("<?xml"))
			{
				xml = "";
				shp.AlternativeText = "";
			}
			if (string.IsNullOrEmpty(xml))
			{
				return;
			}
			try
			{
				doc.LoadXml(xml);
				XmlElement root = doc.DocumentElement;
				XmlNodeList el_list = root.GetElementsByTagName(tag);
				if (el_list.Count > 0)
				{
					// Only the first matching element is removed; further elements with the same
					// tag stay.
					root.RemoveChild(el_list.Item(0));
					// The text is rewritten only when something was removed, so an absent tag
					// leaves it unchanged.
					StringWriterUTF8 sw = new StringWriterUTF8();
					doc.Save(sw);
					shp.AlternativeText = sw.GetStringBuilder().ToString();
				}
			}
			catch (XmlException) {
				// Text that starts like XML but fails to parse is cleared.
				shp.AlternativeText = "";
			}
		}

		/// <summary>
		/// パラメータ取得
		/// </summary>
		/// <param name="tag">タグ名</param>
		/// <param name="name">属性名</param>
		/// <param name="shp">対象図形</param>
		/// <returns>属性値</returns>
		public static string GetAttributeParam(string tag, string name, ref Microsoft.Office.Interop.PowerPoint.Shape shp)
		{
			string result = default(string);
			result = "";
			string xml = shp.AlternativeText;
			if (string.IsNullOrEmpty(xml) & !xml.StartsWith("<?xml"))
			{
				return "";
			}
			
			XmlDocument doc = new XmlDocument();
			try
			{
				doc.LoadXml(xml);
				XmlElement root = doc.DocumentElement;
				XmlNodeList el_list = root.GetElementsByTagName(tag);
				// Only the first element with the tag is read. GetAttribute returns an empty
				// string for a missing attribute, so a missing tag and a missing attribute both
				// give "".
				foreach(XmlElement el in el_list)
				{
					result = el.GetAttribute(name);
					break;
				}
			}
			catch (XmlException) {
				result = "";
			}
			doc = null;
			return result;
		}
		
		/// <summary>
		/// パラメータ追加
		/// </summary>
		/// <param name="tag">タグ名</param>
		/// <param name="name">属性名(空文字列の場合属性なしの要素を作成)</param>
		/// <param name="data">属性値(属性名が空文字列の場合は属性なしの要素を作成)</param>
		/// <param name="shp">対象図形</param>
		/// <returns>なし</returns>
		public static void AddAttributeParam(string tag, string name, string data, ref Microsoft.Office.Interop.PowerPoint.Shape shp)
		{
			string xml = shp.AlternativeText;
			XmlDocument doc = new XmlDocument();
			// Any plain text already there is discarded so the shape can hold the XML document.
			if (!xml.StartsWith("<?xml"))
			{
				xml = "";
				shp.AlternativeText = "";
			}
			if (string.IsNullOrEmpty(xml))
			{
				// A fresh document gets the SELLAZA_SHAPE root, so tags added later are appended
				// as its children.
				XmlElement target_element = doc.CreateElement("SELLAZA_SHAPE");
				doc.AppendChild(target_element);
				// With an empty name the element has no attributes, so tag PAGE with name "" gives
				// <PAGE /> under the root.
				XmlElement new_element = doc.CreateElement(tag);
				target_element.AppendChild(new_element);
				if (!string.IsNullOrEmpty(name))
				{
					new_element.SetAttribute(name, data);
				}
				StringWriterUTF8 sw = new StringWriterUTF8();
				doc.Save(sw);
				shp.AlternativeText = sw.GetStringBuilder().ToString();
				doc = null;
				return ;
			}
			try
			{
				doc.LoadXml(xml);
				XmlElement root = doc.DocumentElement;
				XmlNodeList no_de = root.GetElementsByTagName(tag);
				// A tag not yet present is appended directly under the root, carrying its
				// attribute if a name was given.
				if (no_de.Count <= 0)
				{
					XmlElement new_element = doc.CreateElement(tag);
					if (!string.IsNullOrEmpty(name))
					{
						new_element.SetAttribute(name, data);
					}
					root.AppendChild(new_element);
					StringWriterUTF8 sw = new StringWriterUTF8();
					doc.Save(sw);
					shp.AlternativeText = sw.GetStringBuilder().ToString();
					doc = null;
					return ;
				}
				// When the tag exists, only the first element is updated. The attribute is set or
				// overwritten, and the method saves and returns at once, leaving later elements
				// with that tag alone.
				foreach(XmlElement el in no_de)
				{
					if (String.IsNullOrEmpty(el.GetAttribute(name)))
					{
						if (!string.IsNullOrEmpty(name))
						{
							el.SetAttribute(name, data);
						}
						StringWriterUTF8 sw = new StringWriterUTF8();
						doc.Save(sw);
						shp.AlternativeText = sw.GetStringBuilder().ToString();
						doc = null;
						return ;
					}
					else
					{
						if (!string.IsNullOrEmpty(name))
						{
							el.SetAttribute(name, data);
						}
						StringWriterUTF8 sw = new StringWriterUTF8();
						doc.Save(sw);
						shp.AlternativeText = sw.GetStringBuilder().ToString();
						doc = null;
						return ;
					}
				}
			}
			catch(XmlException)
			{
				// Unparseable XML is replaced by a document whose root is an empty element of this
				// tag; the attribute is not written and there is no SELLAZA_SHAPE root.
				doc.RemoveAll();
				XmlElement new_element = doc.CreateElement(tag);
				doc.AppendChild(new_element);
				StringWriterUTF8 sw = new StringWriterUTF8();
				doc.Save(sw);
				shp.AlternativeText = sw.GetStringBuilder().ToString();
			}
		}
		
		/// <summary>
		/// パラメータ削除
		/// </summary>
		/// <param name="tag">タグ名</param>
		/// <param name="name">属性名(空文字列の場合属性なしの要素を削除)</param>
		/// <param name="shp">対象図形</param>
		/// <returns>なし</returns>
		public static void RemoveAttributeParam(string tag, string name, ref Microsoft.Office.Interop.PowerPoint.Shape shp)
		{
			string xml = shp.AlternativeText;
			XmlDocument doc = new XmlDocument();
			if (!xml.StartsWith("<?xml"))
			{
				xml = "";
				shp.AlternativeText = "";
			}
			if (string.IsNullOrEmpty(xml))
			{
				return;
			}
			try
			{
				doc.LoadXml(xml);
				XmlElement root = doc.DocumentElement;
				XmlNodeList el_list = root.GetElementsByTagName(tag);
				// A tag that is not present leaves the text unchanged.
				if (el_list.Count <= 0) {
					return;
				}
				foreach(XmlElement el in el_list)
				{
					// With an empty name, the first matching element is removed from its parent,
					// wherever it sits. Otherwise only the named attribute is dropped from that
					// element, and the element itself stays.
					if (string.IsNullOrEmpty(name))
					{
						var el_child_node = el.ParentNode;
						el_child_node.RemoveChild(el);
						StringWriterUTF8 sw_1 = new StringWriterUTF8();
						doc.Save(sw_1);
						shp.AlternativeText = sw_1.GetStringBuilder().ToString();
						doc = null;
						return ;
					}
					else
					{
						if (!string.IsNullOrEmpty(name))
						{
							el.RemoveAttribute(name);
						}
						StringWriterUTF8 sw_2 = new StringWriterUTF8();
						doc.Save(sw_2);
						shp.AlternativeText = sw_2.GetStringBuilder().ToString();
						doc = null;
						return ;
					}
				}
			}
			catch (XmlException)
			{
				// Unparseable XML is cleared rather than left half-read.
				shp.AlternativeText = "";
			}
		}

		/// <summary>
		/// 図形情報を削除
		/// </summary>
		/// <param name="shp">対象図形</param>
		/// <returns>なし</returns>
		public static void RemoveShapeInfoElement(ref Microsoft.Office.Interop.PowerPoint.Shape shp)
		{
			// Each call reparses the text and skips absent tags. The first call also clears any
			// plain non-XML text.
			RemoveElement("NUMBER", ref shp);
			RemoveElement("MOVIE", ref shp);
			RemoveElement("QR_CODE", ref shp);
			RemoveElement("PEN", ref shp);
			RemoveElement("GRAPH", ref shp);
			RemoveElement("PATTERN_ANIMATION", ref shp);
			RemoveElement("EXTERNAL_DATA", ref shp);
			RemoveElement("USE_SHAPE_INFO", ref shp);
			RemoveElement("REPLACE_IMAGE", ref shp);
		}

		/// <summary>
		/// 図形エフェクトを削除
		/// </summary>
		/// <param name="shp">対象図形</param>
		/// <returns>なし</returns>
		public static void RemoveShapeEffectElement(ref Microsoft.Office.Interop.PowerPoint.Shape shp)
		{
			// Effect tags are handled the same way; SHAPE, AREA and the shape-info tags are left
			// in place.
			RemoveElement("PAGE", ref shp);
			RemoveElement("MESSAGE", ref shp);
			RemoveElement("SOUND", ref shp);
			RemoveElement("OUT_SIGNAL", ref shp);
			RemoveElement("PARAM_CTRL", ref shp);
		}
	}
}
