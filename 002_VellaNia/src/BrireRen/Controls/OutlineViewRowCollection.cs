/*
 * Holds the ordered rows at the top level of an OutlineView or under one parent row, and keeps
 * each row's links in step with where it sits. When Relationalable is set, adds and inserts reject
 * rows already placed, hook MouseDown, and set the row's Parent and owner view. Removals cancel
 * any edit, pass focus to a neighbour and undo those links. Every change ends with
 * OnRowsAddedInternal or OnRowsRemovedInternal, which reach the view only when one is known. A
 * child collection has no view of its own and reads it through its parent row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>
    /// OutlineViewRow オブジェクトのコレクションを表します。OutlineView の最上位の行、または親の行の子の行を保持します。
    /// 追加された行には所属する OutlineView と親の行 (最上位では null) が設定されます。
    /// </summary>
    public class OutlineViewRowCollection : RowCollectionBase<OutlineViewRow>
    {
        /// <summary>
        /// Set only for a top-level collection, here or in AddOwnerViewInternal; child collections
        /// leave it null.
        /// </summary>
        private OutlineView view;
        private readonly OutlineViewRow parent;

        internal OutlineViewRowCollection(OutlineView owner)
        {
            view = owner;
        }

        /// <summary>
        /// The flag goes to the base. When it is false, link bookkeeping and event forwarding are
        /// all skipped.
        /// </summary>
        internal OutlineViewRowCollection(OutlineView owner, bool relationalable)
            : base(relationalable)
        {
            view = owner;
        }

        internal OutlineViewRowCollection(OutlineViewRow parent)
        {
            this.parent = parent;
        }

        public new OutlineViewRow this[int index]
        {
            set
            {
                // Only MouseDown is hooked here; the row's Parent and owner view are left as they
                // are.
                base[index] = value;
                base[index].MouseDown += new MouseEventHandler(OnMouseDown);
            }
            get { return base[index]; }
        }

        /// <summary>指定した行のインデックスを取得します。</summary>
        public int this[OutlineViewRow item]
        {
            get { return IndexOf(item); }
        }

        /// <summary>このコレクションが所属する OutlineView を取得します。子の行のコレクションでは親の行の OutlineView です。</summary>
        public OutlineView View
        {
            // A child collection asks its parent row, so a nested collection gets its view from
            // its parent row.
            get { return parent != null ? parent.OutlineView : view; }
        }

        /// <summary>このコレクションを持つ親の行を取得します。最上位のコレクションでは null です。</summary>
        public OutlineViewRow Parent
        {
            get { return parent; }
        }

        public new void Add(OutlineViewRow item)
        {
            // The check runs before the list changes, so a rejected row throws with the collection
            // untouched.
            AddRowInternal(item);
            base.Add(item);
            OnRowsAddedInternal(EventArgs.Empty);
        }

        public void AddRange(IEnumerable<OutlineViewRow> collection)
        {
            // The input is copied once so it is enumerated a single time. The same copy is used to
            // link the rows and to add them.
            List<OutlineViewRow> rows = new List<OutlineViewRow>(collection);
            foreach (OutlineViewRow row in rows) AddRowInternal(row);
            base.AddRange(rows);
            OnRowsAddedInternal(EventArgs.Empty);
        }

        public new void Clear()
        {
            if (Relationalable)
            {
                // Clear only detaches rows; unlike Remove, it does not cancel an edit or move
                // focus.
                for (int i = 0; i < Count; i++) DetachRow(this[i]);
            }
            base.Clear();
            OnRowsRemovedInternal(EventArgs.Empty);
        }

        public void Insert(int index, OutlineViewRow item)
        {
            AddRowInternal(item);
            base.Insert(index, item);
            OnRowsAddedInternal(EventArgs.Empty);
        }

        public void InsertRange(int index, IEnumerable<OutlineViewRow> collection)
        {
            List<OutlineViewRow> rows = new List<OutlineViewRow>(collection);
            foreach (OutlineViewRow row in rows) AddRowInternal(row);
            base.InsertRange(index, rows);
            OnRowsAddedInternal(EventArgs.Empty);
        }

        public new bool Remove(OutlineViewRow item)
        {
            // This runs while the row is still in the list, because RemoveRowInternal does nothing
            // for rows it cannot find. Removing a row that is not here returns false with no
            // event.
            RemoveRowInternal(item);
            if (base.Remove(item))
            {
                OnRowsRemovedInternal(EventArgs.Empty);
                return true;
            }
            return false;
        }

        public new void RemoveAt(int index)
        {
            // An out-of-range index is ignored instead of throwing.
            OutlineViewRow item = (index >= 0 && index < Count) ? this[index] : null;
            if (item != null)
            {
                RemoveRowInternal(item);
                base.RemoveAt(index);
                OnRowsRemovedInternal(EventArgs.Empty);
            }
        }

        public void RemoveRange(int index, int count)
        {
            // Every row in the range is detached before the base removes the range.
            for (int i = index; i < index + count; i++) RemoveRowInternal(this[i]);
            base.RemoveRange(index, count);
            OnRowsRemovedInternal(EventArgs.Empty);
        }

        /// <summary>
        /// 指定の名前をもつ行を検索して、見つかったすべての行を返します。searchAllChildren が true の場合は子の行も検索します。
        /// </summary>
        public OutlineViewRow[] Find(string key, bool searchAllChildren)
        {
            List<OutlineViewRow> rows = new List<OutlineViewRow>();
            // Results come depth-first: A, then A's descendants, then B.
            FindInternal(key, searchAllChildren, rows);
            return rows.ToArray();
        }

        private void FindInternal(string key, bool searchAllChildren, List<OutlineViewRow> result)
        {
            for (int i = 0; i < Count; i++)
            {
                OutlineViewRow row = this[i];
                if (string.Equals(row.Name, key)) result.Add(row);
                if (searchAllChildren) row.Rows.FindInternal(key, true, result);
            }
        }

        #region Private members

        private void AddRowInternal(OutlineViewRow row)
        {
            // Without Relationalable the row is stored with no checks or links.
            if (!Relationalable) return;

            // A row that already has a parent, or already stands in this view, must be removed first.
            if (row.Parent != null || (View != null && View == row.TableView))
            {
                throw new ArgumentException("複数の場所にアイテム" + row.Text + "を追加または挿入することはできません。最初に現在の場所から削除するか、複数を作成しなければなりません。");
            }
            // The handler is hooked before Parent and owner are set. Top-level rows get a null
            // Parent.
            row.MouseDown += new MouseEventHandler(OnMouseDown);
            row.Parent = parent;
            row.SetOwnerInternal(View);
        }

        private void RemoveRowInternal(OutlineViewRow row)
        {
            // Null rows and rows not in this collection are ignored.
            if (!Relationalable || row == null || !Contains(row)) return;

            // Any edit in progress in the view is cancelled, whether or not it belongs to this
            // row.
            if (View != null && View.Editing != OutlineViewInternal.EnumEditStatus.None)
            {
                View.CancelEdit();
            }
            if (row.Focused)
            {
                // The row that is leaving hands the focus to its neighbour.
                OutlineViewRow next = row.NextRow ?? row.PrevRow;
                // The next row is preferred; the previous row is used when the row is last. If
                // neither exists, no row takes the focus.
                if (next != null) next.Focused = true;
            }
            DetachRow(row);
        }

        private void DetachRow(OutlineViewRow row)
        {
            // A freshly made delegate removes the earlier one because delegates compare equal by
            // target and method.
            row.MouseDown -= new MouseEventHandler(OnMouseDown);
            row.SetOwnerInternal(null);
            row.Parent = null;
        }

        /// <summary>
        /// このコレクションが所属する OutlineView を設定し、子の行にも同じ OutlineView を設定します。
        /// </summary>
        internal void AddOwnerViewInternal(OutlineView view)
        {
            if (!Relationalable) return;

            // Only a top-level collection stores the view, and only rows directly in this
            // collection are updated here.
            if (parent == null) this.view = view;
            for (int i = 0; i < Count; i++) this[i].SetOwnerInternal(view);
        }

        internal override void OnRowsAddedInternal(EventArgs e)
        {
            // Events are dropped when the collection is not relational or has no view yet.
            if (Relationalable && View != null) View.OnRowsAddedInternal(e);
        }

        internal override void OnRowsRemovedInternal(EventArgs e)
        {
            if (Relationalable && View != null) View.OnRowsRemovedInternal(e);
        }

        internal override void OnItemActivateInternal(EventArgs e)
        {
            if (Relationalable && View != null) View.OnItemActivateInternal(e);
        }

        #endregion
    }
}
