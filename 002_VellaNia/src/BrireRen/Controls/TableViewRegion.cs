/*
 * Tests a point against a set of rectangles, each mapped to an item, and reports the first
 * rectangle that holds it through the ItemInRect event. A TableViewRegion carries a name fixed at
 * construction, a Bounds rectangle that Contains never consults, and a Rects dictionary whose keys
 * must be Rectangle values. Callers fill Rects, subscribe to ItemInRect and then call Contains.
 * TableViewRegionCollection is a plain list of regions. TableViewRegionInRectEventArgs carries the
 * matched item, its rectangle and an index, and handlers may overwrite all three.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections.Specialized;
using System.ComponentModel;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>
    /// <see cref="TableView"/>の特定領域を使って演算を行います。
    /// </summary>
    public class TableViewRegion
    {
        #region private_fields — 変数とアクセッサ

        private Rectangle bounds;

        /// <summary>
        /// Keys are Rectangle values and values are the items passed to handlers; Contains walks
        /// the entries in insertion order, so where rectangles overlap the one added first wins.
        /// </summary>
        private ListDictionary rects;

        /// <summary>
        /// 領域内にマウスが存在したときに発生するイベントです。
        /// </summary>
        private TableViewRegionInRectEventHandler itemInRect;

        private string name = "";

        #region コンストラクタ

        /// <summary>
        /// <see cref="TableViewRegion"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        public TableViewRegion(string name)
        {
            this.name = name;
        }

        #endregion

        /// <summary>
        /// 領域を表す名前を取得します。
        /// </summary>
        [DefaultValue("")]
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// 領域を表现する<see cref="Rectangle"/>値を取得または設定します。
        /// </summary>
        public Rectangle Bounds
        {
            get { return bounds; }
            set { bounds = value; }
        }

        public ListDictionary Rects
        {
            get { return rects; }
            set { rects = value; }
        }

        #endregion

        /// <summary>
        /// 領域内にマウスが存在する場合に発生します。
        /// </summary>
        public event TableViewRegionInRectEventHandler ItemInRect
        {
            // Subscribes without a lock: the current delegate is read, combined with value, and
            // swapped in only if the field still holds what was read; otherwise the loop reads
            // again and retries.
            add
            {
                TableViewRegionInRectEventHandler handler;
                do
                {
                    handler = itemInRect;
                }
                while (handler != System.Threading.Interlocked.CompareExchange<TableViewRegionInRectEventHandler>(ref itemInRect, handler + value, handler));
            }
            remove
            {
                TableViewRegionInRectEventHandler handler;
                do
                {
                    handler = itemInRect;
                }
                while (handler != System.Threading.Interlocked.CompareExchange<TableViewRegionInRectEventHandler>(ref itemInRect, handler - value, handler));
            }
        }

        /// <summary>
        /// Returns true only when a rectangle holds pt and ItemInRect has a handler, so with no
        /// subscriber it returns false even for a point inside. Rects must be assigned first,
        /// because the loop enumerates it directly.
        /// </summary>
        public bool Contains(Point pt)
        {
            Rectangle rect;

            foreach (System.Collections.DictionaryEntry data in rects)
            {
                rect = (Rectangle)data.Key;
                // Edges count as inside: for rectangle (10, 20, 30, 40), the point (40, 60) passes
                // because 10 <= 40 <= 40 and 20 <= 60 <= 60.
                if (rect.Left <= pt.X && rect.Left + rect.Width >= pt.X
                    && rect.Top <= pt.Y && rect.Top + rect.Height >= pt.Y
                    && itemInRect != null)
                {
                    // The index passed here is -1, so handlers identify the match only by its item
                    // and rectangle.
                    itemInRect(this, new TableViewRegionInRectEventArgs(data.Value, -1, rect));
                    return true;
                }
            }
            return false;
        }
    }

    public class TableViewRegionCollection : System.Collections.Generic.List<TableViewRegion>
    {
        public TableViewRegionCollection()
            : base()
        {
        }
    }

    /// <summary>
    /// <see cref="TableView"/>の特定領域を使って演算を行なっている間に発生するイベントの状態を格納します。
    /// </summary>
    public class TableViewRegionInRectEventArgs : EventArgs
    {
        private object item;

        private int index;

        private Rectangle bounds;

        #region コンストラクタ

        /// <summary>
        /// <see cref="TableViewRegionInRectEventArgs"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="bounds"></param>
        public TableViewRegionInRectEventArgs(object item, int index, Rectangle bounds)
        {
            this.item = item;
            this.index = index;
            this.bounds = bounds;
        }

        #endregion

        #region プロパティ

        public object Item
        {
            get { return item; }
            set { item = value; }
        }

        /// <summary>
        /// 領域の<see cref="Index"/>を取得または設定します。
        /// </summary>
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// 領域を表す<see cref="Rectangle"/>を取得または設定します。
        /// </summary>
        public Rectangle Bounds
        {
            get { return bounds; }
            set { bounds = value; }
        }

        #endregion
    }
}
