/*
 * Holds hit-test results for the table and outline views and a set of static helpers the views
 * share. Cell values turn into display text through ConvertToString and back through
 * ConvertToValue, both driven by one format string. An array value gets one placeholder per
 * element, joined by the culture's list separator, and is parsed back with Scanf. The two
 * GetFormatText overloads map between a position in the rendered text and a placeholder of that
 * format. Other helpers measure text for hit-testing, alignment and truncation, read modifier
 * keys, and jump to the edge of a run of non-empty cells, either across visible rows or along one
 * row.
 */
#region using

using System;
using System.Drawing;
using System.Data;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using VellaNia.BrireRen.Utilities;
using VellaNia.BrireRen.Controls.Design;
using VellaNia.BrireRen.Controls.OutlineViewInternal;

#endregion

#pragma warning disable 1591

namespace VellaNia.BrireRen.Controls
{
	/// <summary>
	/// Immutable result of a hit test: the row, the cell within it and the part of the view that
	/// was hit, all fixed at construction.
	/// </summary>
	public class TableViewHitTestInfo
	{
		private TableViewRow row;
		private TableViewHitTestLocations location;
		private TableViewRow.TableViewCell cell;

		public TableViewHitTestInfo(TableViewRow hitRow, TableViewRow.TableViewCell hitCell, TableViewHitTestLocations hitLocation) 
		{
			this.row = hitRow;
			this.cell = hitCell;
			this.location = hitLocation;
		}

		public TableViewRow Row {
			get { return row; }	
		}

		public TableViewHitTestLocations Location {
			get { return location; }	
		}

		public TableViewRow.TableViewCell Cell {
			get {
				return cell;
			}
		}
	}

	public class OutlineViewHitTestInfo : TableViewHitTestInfo
	{
		public OutlineViewHitTestInfo(OutlineViewRow hitRow, TableViewRow.TableViewCell hitCell, TableViewHitTestLocations hitLocation)
			: base(hitRow, hitCell, hitLocation)
		{
		}

		/// <summary>
		/// Hides the base Row with the outline row type; the constructor accepts only an
		/// OutlineViewRow, so the cast yields null only when null was passed in.
		/// </summary>
		public new OutlineViewRow Row {
			get { return base.Row as OutlineViewRow; }	
		}

		public new TableViewRow.TableViewCell Cell {
			get {
				return base.Cell;
			}
		}
	}
}

namespace VellaNia.BrireRen.Controls.OutlineViewInternal
{
	public class OutlineViewUtility 
	{
		/// <summary>
		/// Pairs each column with its position in olv.Columns, in collection order; an empty column
		/// list gives an empty array.
		/// </summary>
		internal static KeyValuePair<int, TableColumnHeader>[] GetSortDisplayIndexColumns(OutlineView olv)
		{
			int cnt = olv.Columns.Count;
			KeyValuePair<int, TableColumnHeader>[] kv = new KeyValuePair<int, TableColumnHeader>[cnt];
			for(int i = 0; i < cnt; i++) {
				TableColumnHeader col = olv.Columns[i];
				kv[i] = new KeyValuePair<int, TableColumnHeader>(i, col);
			}
			return kv;
		}


		/// <summary>
		/// 配列の項数から適切な表示フォーマット文字列を作成します。
		/// </summary>
		internal static string GenerateFormatText(int length)
		{
			// Builds one numbered placeholder per element, separated by the current culture's list
			// separator, e.g. length 3 with a comma separator gives {0},{1},{2}; a length of 0 or
			// less gives an empty string.
			string format = string.Empty;
			for(int i = 0; i < length; i++){
				format += "{" + i.ToString() + "}";
				if(i < length - 1) {
					format += CultureInfo.CurrentCulture.TextInfo.ListSeparator;
				}
			}
			return format;
		}

		/// <summary>
		/// A null value gives an empty string; an empty format means plain text, otherwise the
		/// value, or for an enum its text, goes through string.Format.
		/// </summary>
		public static string ConvertToString(string format, object value)
		{
			string retValue = string.Empty;
			if(value != null) {
				if(value is Array) {
					/* Array はGUIツリーのための表示用の特殊処理 */
					if(string.IsNullOrEmpty(format)) {
						format = GenerateFormatText(((Array)value).Length);
					}
					// The elements are copied into an object[] so that string.Format receives them
					// as separate arguments {0}, {1} and so on, rather than the whole array as one
					// argument.
					object[] args = new object[((Array)value).Length];
					((Array)value).CopyTo(args, 0);
					retValue = string.Format(format, args);
				}
				else if(value is string) {
					retValue = (string.IsNullOrEmpty(format)
								? (string)value : string.Format(format, value));
				}
				else if(value is Enum) {
					LocalizeTextAttribute attr = null;
					// Any failure while reading the attribute is swallowed and treated as no
					// attribute, so the enum falls back to its ToString name.
					try {
						attr = LocalizeTextAttribute.GetAttribute((Enum)value);
					}
					catch(Exception) {
					}
					retValue = attr != null ? LocalizeTextHelper.GetText((Enum)value) : value.ToString();
					if(!string.IsNullOrEmpty(format)) {
						retValue = string.Format(format, retValue);
					}
				}
				else {
					/* 通常処理 */
					retValue = (string.IsNullOrEmpty(format)
								? value.ToString() : string.Format(format, value));
				}
			}
			return retValue;
		}
		
		/// <summary>
		/// targets supplies only the type of the value to parse from text, or for an array the
		/// element types and count; a null targets returns null.
		/// </summary>
		public static object ConvertToValue(string text, string format, object targets)
		{
			object newValue = null;
			if(targets != null) {
				if(targets is Array) {
					/* 配列はGUIツリーのための表示用の特殊処理 */
					if(string.IsNullOrEmpty(format)) {
						format = GenerateFormatText(((Array)targets).Length);
					}

					object[] values = new object[ ((Array)targets).Length ];
					int i = 0;
					foreach(object o in (Array)targets) {
						// Each slot gets a fresh instance of the element's runtime type as a
						// template; string needs its own case because it has no parameterless
						// constructor for Activator.CreateInstance, and elements must be non-null
						// because their runtime type is read.
						values[i++] = o is string ? (object)string.Empty : Activator.CreateInstance(o.GetType());
					}
					// The values array handed to Scanf.Scan is what gets returned, as an object[]
					// rather than the original array type.
					Scanf.Scan(text, format, values);
					newValue = values;
				}
				else if (!string.IsNullOrEmpty(format)) {
					/* format で指定されている */
					object[] values = new object[]{ targets is string ? (object)string.Empty : Activator.CreateInstance(targets.GetType()) };
					Scanf.Scan(text, format, values);
					if(values != null && values.Length > 0) {
						newValue = values[0];
					}
				}
				else if(targets is string) {
					// Without a format, a string target takes the text unchanged instead of going
					// through a conversion.
					newValue = (string)text;	/* string は可変長なので */
				}
				else {
					/* 通常 */
					newValue = Scanf.ChangeType(text, targets.GetType());
				}
			}
			return newValue;
		}
		
		/// <summary>
		/// Finds the character under pt.X by measuring ever longer prefixes and picking the first
		/// whose width range contains the point; both ends are inclusive, so a point on a boundary
		/// goes to the earlier character. E.g. for "ab", where "a" measures 7 and "ab" 14, pt.X 10
		/// fails at i 0 and matches at i 1. Returns -1 for empty text or for a point at or beyond
		/// the full width.
		/// </summary>
		public static int GetTextIndex(string text, Font font, Point pt)
		{
			int index = -1;
			if(!string.IsNullOrEmpty(text)) {
				SizeF strSize = (SizeF)TextRenderer.MeasureText(text, font);
				if(pt.X < strSize.Width) {
					SizeF overSize = SizeF.Empty;
					for(int i = 0; i < text.Length; i++) {
						string tmp = text.Substring(0, i+1);
						strSize = (SizeF)TextRenderer.MeasureText(tmp, font);
						if(pt.X >= overSize.Width && pt.X <= strSize.Width) {
							index = i;
							break;
						}
						overSize = strSize;
					}
				}
			}
			return index;
		}

		/// <summary>
		/// Finds the placeholder of format that covers position index of the rendered text, or the
		/// first placeholder when index is -1. It puts the placeholder text from its opening brace
		/// onward in formatText, its argument number in targetIndex and its start in the rendered
		/// text in textIndex. Returns false when no placeholder matches.
		/// </summary>
		public static bool GetFormatText(string text, 
					string format, object[] targets, int index, 
					ref int targetIndex, ref int textIndex, ref string formatText)
		{
			bool ret = false;
			char[] sign = new char[]{':', ',', '}'};
			
			if(format.IndexOf('}') >= 0) {
				string tmpFormat = format.Substring(0, format.IndexOf('}')+1);
				textIndex = -1;
				targetIndex = -1;
				int cnt = 0;
				while(true) {
					int i = tmpFormat.IndexOf('{');
					int j = tmpFormat.IndexOf('}');
					if(i < 0 || j < 0) {
						break;
					}
					if(index == -1 && (i >= 0 && j > i)) {
						formatText = tmpFormat.Substring(i);
						int ii = formatText.IndexOfAny(sign);
						// A number of two or more digits is parsed from between the brace and the
						// first ':', ',' or '}'; a one-digit number takes the placeholder's order
						// cnt instead, since {0} gives ii 2 and falls through to cnt.
						if(ii-1 > 1) {
							string tmp = formatText.Substring(1, ii-1);
							int.TryParse(tmp, out targetIndex);
						}
						else {
							targetIndex = cnt;
						}
						textIndex = i;
						ret = true;
						break;
					}
					// A placeholder matches when index lies between its start and the length of
					// the text rendered up to and including it.
					if(index >= i && index <= string.Format(tmpFormat, targets).Length)
					{
						formatText = tmpFormat.Substring(i);
						int ii = formatText.IndexOfAny(sign);
						if(ii-1 > 1) {
							string tmp = formatText.Substring(1, ii-1);
							int.TryParse(tmp, out targetIndex);
						}
						else {
							targetIndex = cnt;
						}
						textIndex = i;
						ret = true;
						break;
					}
					// Replaces the placeholders seen so far with their values, then appends the
					// format after the cnt+1-th '}' and cuts at the next '}', so the next i is
					// that placeholder's position in the rendered text. E.g. with format {0},{1},
					// targets ab and c, and index 3: {0} renders to length 2 and fails, tmpFormat
					// becomes ab,{1}, and {1} at i 3 matches with rendered length 4, giving
					// textIndex 3 and targetIndex 1.
					tmpFormat = string.Format(tmpFormat, targets);
					string tmp2 = format;
					for(int x = 0; x < cnt + 1; x++) {
						if(tmp2.IndexOf('}') >= 0) {
							tmp2 = tmp2.Substring(tmp2.IndexOf('}') + 1);
						}
					}
					tmpFormat += tmp2;
					if(tmpFormat.IndexOf('}') >= 0) {
						tmpFormat = tmpFormat.Substring(0, tmpFormat.IndexOf('}') + 1);
					}
					cnt++;
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns the targetIndex-th placeholder by order of appearance, counted from 0, and its
		/// start in the rendered text in textIndex. It uses the same step-by-step rendering as the
		/// overload above and returns false if format has fewer placeholders.
		/// </summary>
		public static bool GetFormatText(string text, 
					string format, object[] targets, 
					int targetIndex, 
					ref int textIndex, ref string formatText)
		{
			bool ret = false;
			if(format.IndexOf('}') >= 0) {
				string tmpFormat = format.Substring(0, format.IndexOf('}')+1);
				textIndex = -1;
				int cnt = 0;
				while(true) {
					int i = tmpFormat.IndexOf('{');
					int j = tmpFormat.IndexOf('}');
					if(i < 0 || j < 0) {
						break;
					}
					if(cnt == targetIndex) {
						formatText = tmpFormat.Substring(i);
						textIndex = i;
						ret = true;
						break;
					}
					tmpFormat = string.Format(tmpFormat, targets);
					string tmp2 = format;
					for(int x = 0; x < cnt + 1; x++) {
						if(tmp2.IndexOf('}') >= 0) {
							tmp2 = tmp2.Substring(tmp2.IndexOf('}') + 1);
						}
					}
					tmpFormat += tmp2;
					if(tmpFormat.IndexOf('}') >= 0) {
						tmpFormat = tmpFormat.Substring(0, tmpFormat.IndexOf('}') + 1);
					}
					cnt++;
				}
			}
			return ret;
		}

		/// <summary>
		/// Two arrays are compared with object.Equals at matching positions, walking the length of
		/// value1; any other pair goes straight to object.Equals, which treats two nulls as equal.
		/// </summary>
		internal static bool IsEqualsValue(object value1, object value2)
		{
			bool ret = false;
			if(value1 is Array && value2 is Array) {
				/* Array はGUIツリーのための表示用の特殊処理 */
				int j = 0;
				Array ary2 = (Array)value2;
				foreach(object i in (Array)value1) {
					if(!object.Equals(i, ary2.GetValue(j++))) {
						return false;
					}
				}
				ret = true;
			}
			else {
				ret = object.Equals(value1, value2);
			}
			return ret;
		}

		/// <summary>
		/// A cell counts as empty when its Value is null or its Text is null or empty, so a
		/// non-null value that renders to empty text is also empty.
		/// </summary>
		public static bool IsCellValueNullOrEmpty(TableViewRow.TableViewCell cell)
		{
			if(cell.Value == null) {
				return true;
			}
			if(string.IsNullOrEmpty(cell.Text)) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// An index outside the row's cells counts as empty.
		/// </summary>
		public static bool IsCellValueNullOrEmpty(TableViewRow row, int cellIndex)
		{
			if(cellIndex >= 0 && cellIndex < row.Cells.Count) {
				TableViewRow.TableViewCell cell = row.Cells[cellIndex];
				if(!OutlineViewUtility.IsCellValueNullOrEmpty(cell)) {
					return false;
				}
			}
			return true;
		}

		public static int GetTextAlignXOffset(string cellLabel, Font font, int cellWidth, int iconWidth, HorizontalAlignment align)
		{
			Size cellLabelTextSize = TextRenderer.MeasureText(cellLabel, font);
			return GetTextAlignXOffset(cellLabelTextSize, cellWidth, iconWidth, align);
		}

		/// <summary>
		/// Center splits the full cell width and then shifts by iconWidth, e.g. width 100, icon 16
		/// and text 40 give 30 + 16 = 46; it falls back to iconWidth when the text overflows the
		/// space after the icon. Right keeps 4 pixels from the right edge but never starts before
		/// iconWidth + 4, e.g. max(56, 20) = 56. Left and any other value use iconWidth + 4.
		/// </summary>
		public static int GetTextAlignXOffset(Size textSize, int cellWidth, int iconWidth, HorizontalAlignment align)
		{
			int xoffset = 0;
			switch(align) {
				case HorizontalAlignment.Center:
					xoffset = textSize.Width > cellWidth - iconWidth
						? iconWidth : (int)((cellWidth - textSize.Width) * 0.5) + iconWidth;
					break;
				case HorizontalAlignment.Right:
					xoffset = Math.Max(cellWidth - textSize.Width - 4, iconWidth + 4);
					break;
				case HorizontalAlignment.Left: 
				default :
					xoffset = iconWidth + 4;
					break;
			}
			return xoffset;
		}

		/// <summary>
		/// Measures s with g.MeasureString and shortens it until it fits within width minus offset,
		/// then replaces its last three kept characters with "..." while keeping at least the first
		/// character. Text that already fits is returned whole. Any exception, such as one from a
		/// null s, is swallowed and an empty string is returned.
		/// </summary>
		internal static string TruncatedString(string s, Graphics g, Font font, int width, int offset)
		{
			string ret = string.Empty;
			try {
				int length = (int)g.MeasureString(s, font).Width;
				int ep = s.Length;
				ep = s.Length;
				for(; ep > 0 && length > (width - offset); ep--) {
					length = (int)g.MeasureString(s.Substring(0, ep), font).Width;
				}
				if(ep < s.Length) {
					if(ep - 3 <= 0) {
						ret = s.Substring(0, 1) + "...";
					}
					else {
						ret = s.Substring(0, ep - 3) + "...";
					}
				}
				else {
					ret = s.Substring(0, ep);
				}
			}
			catch {
			}
			return ret;
		}


		/// <summary>
		/// Reads Control.ModifierKeys at call time, so the result reflects the keyboard state now,
		/// not the state when an event was raised; the same holds for the Shift and Alt properties
		/// below.
		/// </summary>
		internal static bool IsCtrlKeyPressed {
			get {
				if((Control.ModifierKeys & Keys.Control) != Keys.Control) {
					return false;
				}
				return true;
			}
		}

		internal static bool IsShiftKeyPressed
		{
			get {
				if((Control.ModifierKeys & Keys.Shift) != Keys.Shift) {
					return false;
				}
				return true;
			}
		}

		internal static bool IsAltKeyPressed
		{
			get {
				if((Control.ModifierKeys & Keys.Alt) != Keys.Alt) {
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Compares only the ARGB components, because Color's own equality also compares the name
		/// and known-color state, so Color.Red would not equal Color.FromArgb(255, 255, 0, 0).
		/// </summary>
		public static bool IsEqualsColor(Color color1, Color color2)
		{
			return (color1.A == color2.A
					&& color1.R == color2.R
					&& color1.G == color2.G
					&& color1.B == color2.B);
		}

		/// <summary>
		/// Walks upward through visible rows in column cellIndex. If the row just above is
		/// non-empty, it continues to the top of that contiguous non-empty run. If that row is
		/// empty, it skips empty rows and stops at the first non-empty one, or at the topmost
		/// visible row when none is found. E.g. with A, B, empty, empty above the start it stops at
		/// B; with A, B directly above it stops at A. With no row above, row itself is returned.
		/// </summary>
		public static OutlineViewRow JumpToPrevRowInterruptionOfCellData(OutlineViewRow row, int cellIndex)
		{
			OutlineViewRow getRow = row;
			bool already = false;
			for(OutlineViewRow prevRow = getRow.PrevVisibleRow; prevRow != null; prevRow = getRow.PrevVisibleRow) {
				if(!IsCellValueNullOrEmpty(prevRow, cellIndex)) {
					getRow = prevRow;
					if(!already) {
						for(OutlineViewRow prevRow2 = getRow.PrevVisibleRow; prevRow2 != null && !IsCellValueNullOrEmpty(prevRow2, cellIndex); prevRow2 = getRow.PrevVisibleRow) {
							getRow = prevRow2;
						}
					}
					break;
				}
				getRow = prevRow;
				already = true;
			}
			return getRow;
		}

		/// <summary>
		/// Mirrors the upward jump, walking down through visible rows and ending at the bottom of a
		/// run, at the first non-empty row below a gap, or at the last visible row.
		/// </summary>
		public static OutlineViewRow JumpToNextRowInterruptionOfCellData(OutlineViewRow row, int cellIndex)
		{
			OutlineViewRow getRow = row;
			bool already = false;
			for(OutlineViewRow nextRow = getRow.NextVisibleRow; nextRow != null; nextRow = getRow.NextVisibleRow) {
				if(!IsCellValueNullOrEmpty(nextRow, cellIndex)) {
					getRow = nextRow;
					if(!already) {
						for(OutlineViewRow nextRow2 = getRow.NextVisibleRow; nextRow2 != null && !IsCellValueNullOrEmpty(nextRow2, cellIndex); nextRow2 = getRow.NextVisibleRow) {
							getRow = nextRow2;
						}
					}
					break;
				}
				getRow = nextRow;
				already = true;
			}
			return getRow;
		}

		/// <summary>
		/// Applies the same run-edge rule leftward along the cell's own row. Returns null when cell
		/// or its owner is null, and returns the row's first cell when nothing non-empty lies to
		/// the left, including when cell is already first.
		/// </summary>
		public static TableViewRow.TableViewCell JumpToPrevCellInterruptionOfCellData(TableViewRow.TableViewCell cell)
		{
			TableViewRow.TableViewCell ret = null;
			TableViewRow.TableViewCellCollection cells = cell != null && cell.Owner != null ? cell.Owner.Cells : null;
			if(cells != null) {
				bool already = false;
				for(int i = cell.Index; i > 0 && i < cells.Count; i--) {
					TableViewRow.TableViewCell prevCell = cells[i-1];
					if(!IsCellValueNullOrEmpty(prevCell)) {
						ret = prevCell;
						if(already) {
							break;
						}
						// Steps past the found cell so the inner loop extends the run starting
						// from the cell to its left.
						i--;
						for(; i > 0; i--) {
							TableViewRow.TableViewCell prevCell2 = cells[i-1];
							if(prevCell2 == null || IsCellValueNullOrEmpty(prevCell2)) {
								break;
							}
							ret = prevCell2;
						}
						break;
					}
					already = true;
				}
				if(ret == null) {
					ret = cells.GetCell(0);
				}
			}
			return ret;
		}

		/// <summary>
		/// Rightward counterpart of the jump above, falling back to the row's last cell when
		/// nothing non-empty lies to the right.
		/// </summary>
		public static TableViewRow.TableViewCell JumpToNextCellInterruptionOfCellData(TableViewRow.TableViewCell cell)
		{
			TableViewRow.TableViewCell ret = null;
			TableViewRow.TableViewCellCollection cells = cell != null && cell.Owner != null ? cell.Owner.Cells : null;
			if(cells != null) {
				bool already = false;
				for(int i = cell.Index + 1; i < cells.Count; i++) {
					TableViewRow.TableViewCell nextCell = cells[i];
					if(!IsCellValueNullOrEmpty(nextCell)) {
						ret = nextCell;
						if(already) {
							break;
						}
						i++;
						for(; i < cells.Count; i++) {
							TableViewRow.TableViewCell nextCell2 = cells[i];
							if(nextCell2 == null || IsCellValueNullOrEmpty(nextCell2)) {
								break;
							}
							ret = nextCell2;
						}
						break;
					}
					already = true;
				}
				if(ret == null) {
					ret = cells.GetCell(cells.Count - 1);
				}
			}
			return ret;
		}
		
	}


	/// <summary>
	/// Pairs an outline row with the rectangle of its expand button.
	/// </summary>
	internal struct ExpandButtonRects
	{
		public OutlineViewRow Row;
		public Rectangle BottunRect;

		internal ExpandButtonRects(OutlineViewRow row, Rectangle bottonRect)
		{
			Row = row;
			BottunRect = bottonRect;
		}
	}

}
