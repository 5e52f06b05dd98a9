/*
 * Keeps the rows of a TableView in a list and, when the base collection's Relationalable flag is
 * set, ties each row to the owning view. Adding or inserting first rejects rows that already
 * report an owner, then attaches this collection's MouseDown handler and sets the row's owner, and
 * only afterwards changes the list and forwards RowsAdded to the view. Removing first cancels any
 * edit in progress, moves focus off a focused row, and clears handler and owner before the list
 * shrinks and RowsRemoved is forwarded. With Relationalable off, the helpers and forwarders return
 * at once, so most methods only change the list.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Design;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>
    /// 連结された TableViewRow オブジェクトのコレクションを表します。
    /// </summary>
    public class TableViewRowCollection : RowCollectionBase<TableViewRow>
    {
        /// <summary>
        /// Null after the parameterless constructor until AddOwnerViewInternal sets it; while null,
        /// rows receive a null owner and RowsAdded and RowsRemoved reach no view.
        /// </summary>
        private TableView view = null;

        /// <summary>
        /// <see cref="TableViewRowCollection"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        internal TableViewRowCollection() : base() { }

        /// <summary>
        /// <see cref="TableViewRowCollection"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        internal TableViewRowCollection(TableView owner)
        {
            view = owner;
        }

        /// <summary>
        /// <see cref="TableViewRowCollection"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        internal TableViewRowCollection(TableView owner, bool relationalable)
            : base(relationalable)
        {
            view = owner;
        }


        /// <summary>
        /// 指定のインデックスにある行を取得設定します。
        /// </summary>
        /// <param name="index">取得または設定する要素のインデックス。</param>
        public new TableViewRow this[int index]
        {
            set
            {
                // Assigning through the indexer detaches the old row, attaches the new row and
                // raises RowsAdded.
                TableViewRow old = base[index];
                // Reassigning the row already in this slot skips CheckAdd, which would throw if
                // that row reports an owner; any other incoming row must have no owner.
                if (!ReferenceEquals(old, value)) CheckAdd(value);
                if (old != null)
                {
                    old.MouseDown -= new MouseEventHandler(OnMouseDown);
                    if (Relationalable) old.SetOwnerInternal(null);
                }

                base[index] = value;

                // Unlike Add, the MouseDown handler is attached and detached here whether or not
                // Relationalable is set, so value must not be null.
                base[index].MouseDown += new MouseEventHandler(OnMouseDown);
                if (Relationalable) value.SetOwnerInternal(view);

                OnRowsAddedInternal(EventArgs.Empty);
            }
            get
            {
                return base[index];
            }
        }

        /// <summary>
        ///	指定した行のインデックスを取得します。
        /// </summary>
        /// <param name="item">インデックスを取得する行。</param>
        /// <value>指定した行のインデックス。</value>
        public int this[TableViewRow item]
        {
            get
            {
                return IndexOf(item);
            }
        }


        /// <summary>
        /// この <see cref="TableViewRowCollection"/> が現在所属している <see cref="TableView"/> のインスタンスを取得します。
        /// </summary>
        public TableView View
        {
            get { return view; }
        }


        /// <summary>
        /// コレクションの末尾に行を追加します。
        /// </summary>
        /// <param name="item">追加するアイテム。</param>
        public new void Add(TableViewRow item)
        {
            // Checking and wiring run before the list changes, so a row rejected by CheckAdd
            // leaves the list as it was.
            AddRowInternal(item);
            base.Add(item);

            OnRowsAddedInternal(EventArgs.Empty);
        }

        /// <summary>
        /// 指定した文字列を要素とする行をコレクションの末尾に追加します。
        /// </summary>
        /// <param name="value">
        /// 新しい行の要素とする <see cref="T:System.String"/>。
        /// </param>
        public void Add(string value)
        {
            // This overload creates a row from the string and adds it through Add(TableViewRow).
            TableViewRow row = new TableViewRow((object)value);
            Add(row);
        }

        /// <summary>
        /// <paramref name="value"/>を要素とした新しい<see cref="TableViewRow"/> オブジェクトを作成し、このコレクションの末尾に追加します。
        /// </summary>
        /// <remarks>
        /// <para>
        /// <paramref name="value"/> の型がクラスの場合は <see cref="ArgumentException"/> がスローされます。
        /// </para>
        /// </remarks>
        public virtual void Add(object value)
        {
            // IsClass is true for strings and arrays too, so only value types pass: Add(5) creates
            // a row, while a string typed as object throws even though Add(string) accepts it. A
            // null value throws at GetType.
            if (value.GetType().IsClass)
            {
                throw new ArgumentException(value.GetType().ToString() + " はサポートされていない型です。");
            }

            TableViewRow view = new TableViewRow(value);
            Add(view);
        }

        public virtual void Add(object[] values)
        {
            TableViewRow view = new TableViewRow(values);
            Add(view);
        }

        /// <summary>
        /// コレクションの要素を行の末尾に追加します。
        /// </summary>
        /// <param name="collection">
        /// 追加する行を含むコレクション。
        /// </param>
        public void AddRange(IEnumerable<TableViewRow> collection)
        {
            // The input is enumerated once into a list, so the rows that are checked and wired are
            // exactly the rows added, and one RowsAdded covers the whole batch.
            List<TableViewRow> rows = new List<TableViewRow>(collection);

            AddRangeInternal(rows);
            base.AddRange(rows);

            OnRowsAddedInternal(EventArgs.Empty);
        }


        /// <summary>
        /// すべての要素を削除します。
        /// </summary>
        public new void Clear()
        {
            // ClearInternal runs first because it reaches each row through the list; RowsRemoved
            // is raised even when the collection was already empty.
            ClearInternal();
            base.Clear();

            OnRowsRemovedInternal(EventArgs.Empty);
        }


        /// <summary>
        /// <see cref="TableViewRow"/> を指定したインデックスの位置に挿入します。
        /// </summary>
        /// <param name="index">
        /// <paramref name="item"/> を挿入する位置。
        /// </param>
        /// <param name="item">
        /// 挿入する行。
        /// </param>
        public void Insert(int index, TableViewRow item)
        {
            InsertRowInternal(index, item);
            base.Insert(index, item);

            OnRowsAddedInternal(EventArgs.Empty);
        }


        /// <summary>
        /// コレクションの要素を指定したインデックスの位置に挿入します。
        /// </summary>
        /// <param name="index">この位置から始めて、要素が挿入されます。</param>
        /// <param name="collection">挿入する行を含むコレクション。</param>
        public void InsertRange(int index, IEnumerable<TableViewRow> collection)
        {
            List<TableViewRow> rows = new List<TableViewRow>(collection);

            InsertRangeInternal(index, rows);
            base.InsertRange(index, rows);

            OnRowsAddedInternal(EventArgs.Empty);
        }


        /// <summary>
        /// 指定したオブジェクトを最初に見つけ出し、コレクションから削除します。
        /// </summary>
        /// <param name="item">削除するオブジェクト。</param>
        /// <returns>
        /// 削除した場合は true。それ以外の場合は false。
        /// 元のリストで <paramref name="item"/> が見つからなかった場合も false を返します。
        /// </returns>
        public new bool Remove(TableViewRow item)
        {
            // This runs while the row is still in place, and it runs even when item is not in this
            // collection; RowsRemoved follows only when base.Remove finds the row.
            RemoveRowInternal(item);

            if (base.Remove(item))
            {
                OnRowsRemovedInternal(EventArgs.Empty);
                return true;
            }

            return false;
        }


        /// <summary>
        /// 指定した述語によって定義される条件と一致する各要素を削除します。
        /// </summary>
        /// <param name="match">	削除対象の要素を検索するために使用する述語。</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("サポートされていません。")]
        public new void RemoveAll(Predicate<TableViewRow> match)
        {
            // Goes straight to the base list: matched rows keep their owner and MouseDown handler,
            // and no RowsRemoved is raised.
            base.RemoveAll(match);
        }


        /// <summary>
        /// コレクションから、指定したインデックス番号を持つ要素を削除します。
        /// </summary>
        /// <param name="index">削除する要素のインデックス。</param>
        public new void RemoveAt(int index)
        {
            // An index outside 0..Count-1 is ignored instead of throwing, as is a null row at a
            // valid index: with 3 rows, RemoveAt(3) does nothing.
            TableViewRow item = (index >= 0 && index < Count) ? this[index] : null;

            if (item != null)
            {
                RemoveAtInternal(index, item);
                base.RemoveAt(index);

                OnRowsRemovedInternal(EventArgs.Empty);
            }
        }

        /// <summary>
        /// 指定したインデックスの位置にある要素から、指定した要素数のコレクション要素を削除します。
        /// </summary>
        /// <param name="index">削除を開始するコレクションのインデックス。</param>
        /// <param name="count">
        /// 削除する要素数。
        /// </param>
        public void RemoveRange(int index, int count)
        {
            // With index 2 and count 3 on 10 rows, focus in the range moves to row 5. On 5 rows it
            // moves to row 1 instead.
            RemoveRangeInternal(index, count);
            base.RemoveRange(index, count);

            OnRowsRemovedInternal(EventArgs.Empty);
        }

        /// <summary>
        ///	指定の名前をもつ行を検索して、見つかったすべての行を返します。
        /// 一致する行が見つからない場合は空の配列を返します。
        /// </summary>
        public TableViewRow[] Find(string key)
        {
            int count = Count;
            List<TableViewRow> rows = new List<TableViewRow>();

            for (int i = 0; i < count; i++)
            {
                TableViewRow row = this[i];

                // string.Equals compares ordinally and case-sensitively; a null key matches rows
                // whose Name is null.
                if (string.Equals(row.Name, key) == true) rows.Add(row);
            }

            return rows.ToArray();
        }


        #region Private members

        /// <summary>
        /// 与えられた <see cref="TableViewRow"/> が有効かどうかを調べ、有効でない場合は <see cref="ArgumentException"/>
        /// 例外を発生させます。
        /// </summary>
        internal void AddRowInternal(TableViewRow row)
        {
            if (!Relationalable) return;

            CheckAdd(row);

            row.MouseDown += new MouseEventHandler(OnMouseDown);

            row.SetOwnerInternal(view);
        }

        protected void AddRangeInternal(IEnumerable<TableViewRow> collection)
        {
            if (!Relationalable) return;

            foreach (TableViewRow row in collection)
            {
                CheckAdd(row);

                row.MouseDown += new MouseEventHandler(OnMouseDown);
                row.SetOwnerInternal(view);
            }
        }

        internal void ClearInternal()
        {
            if (Relationalable == false) return;

            for (int i = 0; i < this.Count; i++)
            {
                TableViewRow row = this[i];

                row.MouseDown -= new MouseEventHandler(OnMouseDown);

                row.SetOwnerInternal(null);

                // Each cell's item control is taken out of its parent, hidden and released, so it
                // no longer stays in that parent after Clear.
                foreach (TableViewRow.TableViewCell cell in row.Cells)
                {
                    if (cell.ItemControl != null)
                    {
                        cell.ItemControl.Parent = null;
                        cell.ItemControl.Visible = false;
                        cell.ItemControl = null;
                    }
                }
            }
        }

        internal void InsertRowInternal(int index, TableViewRow row)
        {
            if (!Relationalable) return;

            CheckAdd(row);

            row.MouseDown += new MouseEventHandler(OnMouseDown);

            row.SetOwnerInternal(view);
        }

        protected void InsertRangeInternal(int index, IEnumerable<TableViewRow> collection)
        {
            if (!Relationalable) return;

            foreach (TableViewRow row in collection)
            {
                CheckAdd(row);

                row.MouseDown += new MouseEventHandler(OnMouseDown);
                row.SetOwnerInternal(view);
            }
        }

        internal void RemoveRowInternal(TableViewRow row)
        {
            if (!Relationalable || row == null) return;

            // Any edit in progress is cancelled before focus moves and the row loses its owner.
            if (View != null && View.Editing != OutlineViewInternal.EnumEditStatus.None)
            {
                View.CancelEdit();
            }

            OnBeforeRemoveFocusedChanging(row);

            row.MouseDown -= new MouseEventHandler(OnMouseDown);
            row.SetOwnerInternal(null);
        }

        internal void RemoveAtInternal(int index, TableViewRow row)
        {
            if (!Relationalable || row == null) return;

            // Unlike RemoveRowInternal, View is not null-checked here, so a relational collection
            // needs its view set before RemoveAt is used.
            if (View.Editing != OutlineViewInternal.EnumEditStatus.None)
            {
                View.CancelEdit();
            }

            OnBeforeRemoveFocusedChanging(row);

            row.MouseDown -= new MouseEventHandler(OnMouseDown);
            row.SetOwnerInternal(null);
        }

        internal void RemoveRangeInternal(int index, int count)
        {
            if (!Relationalable) return;

            if (View.Editing != OutlineViewInternal.EnumEditStatus.None)
            {
                View.CancelEdit();
            }

            bool focusedInRange = false;
            // The whole span is scanned first so focus moves only once: to the row just after the
            // span, or else to the row just before it.
            for (int i = index; i < index + count; i++)
            {
                if (this[i].Focused) focusedInRange = true;
            }

            if (focusedInRange && index + count < this.Count)
            {
                this[index + count].Focused = true;
            }
            else if (focusedInRange)
            {
                // When the span starts at 0 and reaches the end, such as index 0 and count 5 on 5
                // rows, no row receives focus.
                if (index > 0) this[index - 1].Focused = true;
            }

            // Handlers and owners are cleared while the rows are still in the list; RemoveRange
            // removes them from the base list afterwards.
            for (int i = index; i < index + count; i++)
            {
                TableViewRow row = this[i];

                row.MouseDown -= new MouseEventHandler(OnMouseDown);
                row.SetOwnerInternal(null);
            }
        }

        /// <summary>
        /// <see cref="Control"/> の活性化中（<see cref="Control.Focused"/> == true の時）に Remove が行われた時に起こる
        /// 例外への対処です。
        /// </summary>
        /// <param name="row"></param>
        private void OnBeforeRemoveFocusedChanging(TableViewRow row)
        {
            // The next row is preferred over the previous one; a focused row with neither
            // neighbour is left as it is.
            if (row != null && row.Focused)
            {
                // 現在ユーザーが操作している行は破棄されてしまうため、
                // 前後の行に対して Focus を与えます。

                TableViewRow nextRow = null;

                if ((nextRow = row.NextRow) != null)
                {
                    nextRow.Focused = true;
                    return;
                }
                else if ((nextRow = row.PrevRow) != null)
                {
                    nextRow.Focused = true;
                    return;
                }
            }
        }

        internal void CheckAdd(TableViewRow row)
        {
            if (!Relationalable) return;

            // Throws when the row already reports a TableView as its owner.
            if (row.TableView != null)
            {
                // 既に別の場所に追加されている場合
                throw new ArgumentException("複数の場所にアイテム" + row.Text + "を追加または挿入することはできません。最初に現在の場所から削除するか、複数を作成しなければなりません。");
            }
        }

        /// <summary>
        /// このコレクションが所属する TableView を設定します。
        /// </summary>
        internal void AddOwnerViewInternal(TableView view)
        {
            // Ignored when Relationalable is off, so such a collection keeps the view it was
            // constructed with.
            if (!Relationalable) return;

            this.view = view;
        }

        #region Events

        /// <summary>
        /// All three forwarders follow one rule: nothing is raised unless Relationalable is set and
        /// a view is attached.
        /// </summary>
        internal override void OnRowsAddedInternal(EventArgs e)
        {
            if (!Relationalable) return;

            if (View != null) View.OnRowsAddedInternal(e);
        }

        internal override void OnRowsRemovedInternal(EventArgs e)
        {
            if (!Relationalable) return;

            if (View != null) View.OnRowsRemovedInternal(e);
        }


        internal override void OnItemActivateInternal(EventArgs e)
        {
            if (!Relationalable) return;

            if (View != null) View.OnItemActivateInternal(e);
        }

        #endregion

        #endregion
    }
}
