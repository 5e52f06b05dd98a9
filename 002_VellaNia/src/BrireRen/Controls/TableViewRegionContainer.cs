/*
 * Groups hit-test regions so that a point can be tested against all of them at once. Items starts
 * null and must be assigned before Contains is called.
 */
using System;
using System.Drawing;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>
    ///  ヒットテストを行うための領域を保持します。
    ///  セルやトグルボタンなど入れ子状態のコントロールの Bounds をヒットテスト可能にするためのコンテナです。
    /// </summary>
    public class TableViewRegionContainer
    {
        public TableViewRegionContainer()
        {
        }

        public TableViewRegionCollection Items
        {
            get { return this.items; }
            set { this.items = value; }
        }

        /// <summary>
        /// Returns true at the first region containing the point, and false when none does or the
        /// collection is empty.
        /// </summary>
        public bool Contains(Point pt)
        {
            foreach (TableViewRegion region in this.items)
            {
                if (region.Contains(pt))
                    return true;
            }
            return false;
        }

        TableViewRegionCollection items;
    }
}
