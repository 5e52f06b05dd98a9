using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>
    /// <see cref="TableView"/> が持つ行の順序を定義します。
    /// </summary>
    public class TableViewRowSorter : IComparer<TableViewRow>
    {
        int column;

        ComparerMode mode;

        ComparerMode[] columnModes;

        SortOrder order = SortOrder.Ascending;

        /// <summary>
        /// <see cref="TableViewRowSorter"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        public TableViewRowSorter()
        {
        }

        /// <summary>
        /// 指定した列、並び順、比較モードを使用して、<see cref="TableViewRowSorter"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="column">比較に使用する列。</param>
        /// <param name="order">比較に使用する並び順。</param>
        /// <param name="mode">比較に使用するモード。</param>
        public TableViewRowSorter(int column, SortOrder order, ComparerMode mode)
        {
            this.column = column;
            this.order = order;
            this.mode = mode;
        }

        /// <summary>
        /// セルを比較する列を示す値を取得または設定します。
        /// </summary>
        public int Column
        {
            get { return column; }
            set
            {
                // Setting the same column again flips Ascending and Descending, like a second
                // header click. A None order is left as None.
                if (column == value && order != SortOrder.None)
                    order = (order == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending;

                column = value;
            }
        }

        /// <summary>
        /// 並び順を取得または設定します。
        /// </summary>
        public SortOrder Order
        {
            get { return order; }
            set { order = value; }
        }


        /// <summary>
        /// <see cref="Compare"/> メソッド で使われるオブジェクトを比較する方法を取得または設定します。
        /// </summary>
        public ComparerMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        /// <summary>
        /// <see cref="TableView"/> の各列で使われるオブジェクトを比較する方法を取得または設定します。
        /// </summary>
        /// <value>
        /// <see cref="Compare"/> メソッド で使われるオブジェクトを比較する方法を格納した配列を取得または設定します。
        /// </value>
        public ComparerMode[] ColumnModes
        {
            // The getter is internal. Outside code can replace the per-column modes but cannot
            // read them back.
            internal get { return columnModes; }
            set { columnModes = value; }
        }

        /// <summary>
        /// 2 つの <see cref="TableViewRow"/> を比較して、一方が他方より小さいか、大きいか、そして等しいかを判断します。
        /// </summary>
        /// <param name="x">比較する最初のオブジェクト。</param>
        /// <param name="y">比較する 2 番目のオブジェクト。</param>
        /// <value>
        /// <para>
        /// 比較された値が等しいと決定された場合は 0。
        /// <paramref name="x"/> の値の方が <paramref name="y"/> の値より大きいと判断された場合は 0 より大きい値。
        /// <paramref name="x"/> の値の方が <paramref name="y"/> の値より小さいと判断された場合は 0 より小さい値。
        /// </para>
        /// 2 つの値を比較できない場合にスローされた例外は、このメソッドではなく、このメソッドを呼び出しているメソッドによって取り扱われます。
        /// </value>
        public virtual int Compare(TableViewRow x, TableViewRow y)
        {
            int result = 0;

            // A per-column mode overrides Mode for this comparison only; Mode itself is not
            // changed. Columns past the array's end use the current Mode.
            ComparerMode mode = this.mode;
            if (columnModes != null && columnModes.Length > column) mode = columnModes[column];

            switch (mode)
            {
                case ComparerMode.String:
                    // String mode puts "10" before "3". Integer mode parses them first and gives
                    // 10 - 3 = 7, so "3" comes first.
                    result = string.Compare(x.Cells[this.column].Text, y.Cells[this.column].Text);
                    break;
                case ComparerMode.Integer:
                    // int.Parse throws on empty or non-numeric text, and the exception reaches the
                    // caller of Compare.
                    result = int.Parse(x.Cells[this.column].Text) - int.Parse(y.Cells[this.column].Text);
                    break;
                case ComparerMode.DateTime:
                    result = DateTime.Compare(DateTime.Parse(x.Cells[this.column].Text), DateTime.Parse(y.Cells[this.column].Text));
                    break;
                case ComparerMode.Index:
                    // Index mode compares by current row position, for example rows 4 and 1 give
                    // 3.
                    result = x.Index - y.Index;
                    break;
            }

            // None makes every pair equal, so sorting leaves no meaningful order.
            if (order == SortOrder.Descending)
                result = -result;
            else if (order == SortOrder.None)
                result = 0;

            return result;
        }
    }
}
