/*
 * Holds a display string and a value as one combo box entry. It is marked obsolete in favour of
 * KeyValuePair, whose Key plays the role of Display.
 */
using System;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>
    /// コンボボックス用データクラス
    /// </summary>
    [Obsolete("KeyValuePairを使用してください。DisplayをKeyに変更する必要があります。")]
    public struct TableViewComboBoxData
    {
        private string display;
        private object value;

        /// <summary>
        /// 表示文字列
        /// </summary>
        public string Display
        {
            get { return display; }
            set { display = value; }
        }

        /// <summary>
        /// 値
        /// </summary>
        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }


        public TableViewComboBoxData(string display, object value) {
            this.display = display;
            this.value = value;
        }

        public override string ToString() {
            // An entry built as ("Blue", 1) prints "Display Blue, Value 1". A default instance
            // prints "Display , Value " because both fields are null.
            return string.Format("Display {0}, Value {1}", display, value);
        }
    }
}
