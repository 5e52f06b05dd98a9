/*
 * Holds a table view's column headers as a list that, when relationalable is true (the default),
 * also wires every header it takes in. Wiring means rejecting a header already in the list,
 * subscribing to its WidthResized, handing it the owning view and telling that view the columns
 * changed. Header width changes are forwarded through the internal WidthResized event, so code
 * subscribed to the collection hears about any column. With relationalable false, the add, insert
 * and remove methods act close to a plain List. Because the redeclared methods hide rather than
 * override the List members, a caller holding this object as a List<TableColumnHeader> gets the
 * unwired base behaviour.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace VellaNia.BrireRen.Controls {
    /// <summary>
    /// <see cref="TableColumnHeader"/>のコレクションを提供します。
    /// </summary>
    public class TableColumnHeaderCollection : List<TableColumnHeader> {
        /// <summary>
        /// このリストが含まれているビューを取得します。
        /// </summary>
        private TableView view;

        /// <summary>
        /// 要素の追加・削除時にチェックとイベントの登録を行うかどうかを示します。
        /// </summary>
        private bool relationalable = true;

        // カラムの幅が変更されたときに発生させるイベント
        private ColumnWidthChangedEventHandler columnWidthChanged;

        /// <summary>
        /// <see cref="TableColumnHeaderCollection"/>クラの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="owner">このコレクションが含まれているテーブルビュー。</param>
        public TableColumnHeaderCollection(TableView owner) {
            // Leaves relationalable at true. The owner may be null; then OnItemActivateInternal
            // notifies nobody, and added headers are passed a null view through AddOwnerInternal.
            this.view = owner;
        }

        /// <summary>
        /// Passing false makes the collection skip the duplicate check, the width subscription and
        /// the owner hand-off. The string-based Add overloads then add nothing and return null.
        /// </summary>
        public TableColumnHeaderCollection(TableView owner, bool relationalable) {
            this.view = owner;
            this.relationalable = relationalable;
        }


        #region Method / Property

        /// <summary>
        /// 指定したインデックスにある要素を取得または設定します。
        /// </summary>
        /// <param name="index">要素の 0 から始まるインデックス。</param>
        public new TableColumnHeader this[int index] {
            get {
                return base[index];
            }
            // Unlike Add, this setter ignores Relationalable, runs no duplicate check, does not
            // call AddOwnerInternal and sends the view no change notice. A null value throws
            // NullReferenceException at the subscription, before the slot is written.
            set {
                // 幅が変更された時に発生するイベントを登録
                value.WidthResized += this.OnWidthResized;
                base[index] = value;
            }
        }

        /// <summary>
        /// 表示状態のカラム数を取得します。
        /// </summary>
        [Description("表示状態のカラム数を取得します。")]
        [DefaultValue(0)]
        [Browsable(false)]
        public int VisibleCount {
            // Counts by walking the whole list each time, so it costs one pass over all headers
            // and returns 0 for an empty collection.
            get {
                int count = 0;
                foreach (TableColumnHeader item in this) {
                    if (item.Visible) {
                        count++;
                    }
                }
                return count;
            }
        }

        // 列が変更されたとき発生します。
        internal event ColumnWidthChangedEventHandler WidthResized {
            // Adds the handler without a lock, retrying until no other thread has swapped the
            // delegate between the read and the write.
            add {
                ColumnWidthChangedEventHandler columnWidthChanged = this.columnWidthChanged;
                ColumnWidthChangedEventHandler columnWidthChangedCopy;
                do {
                    columnWidthChangedCopy = columnWidthChanged;
                    ColumnWidthChangedEventHandler value2 =
                        (ColumnWidthChangedEventHandler)
                        System.Delegate.Combine(columnWidthChangedCopy, value);
                    // CompareExchange stores the combined delegate only if the field still holds
                    // the copy read at the top of the pass, and it returns whatever the field
                    // held. A different value means another add or remove ran in between, so the
                    // loop combines again from that newer delegate.
                    columnWidthChanged = System.Threading.Interlocked.CompareExchange<ColumnWidthChangedEventHandler>(ref this.columnWidthChanged, value2, columnWidthChangedCopy);
                }
                while (columnWidthChanged != columnWidthChangedCopy);
            }
            // Uses the same retry loop with Delegate.Remove. Removing a handler that was never
            // added leaves the delegate as it was.
            remove {
                ColumnWidthChangedEventHandler columnWidthChanged = this.columnWidthChanged;
                ColumnWidthChangedEventHandler columnWidthChangedCopy;
                do {
                    columnWidthChangedCopy = columnWidthChanged;
                    ColumnWidthChangedEventHandler value2 =
                        (ColumnWidthChangedEventHandler)
                        System.Delegate.Remove(columnWidthChangedCopy, value);
                    columnWidthChanged = System.Threading.Interlocked.CompareExchange<ColumnWidthChangedEventHandler>(ref this.columnWidthChanged, value2, columnWidthChangedCopy);
                }
                while (columnWidthChanged != columnWidthChangedCopy);
            }
        }

        /// <summary>
        /// カラムの幅が変更されたときに発生します。
        /// </summary>
        /// <param name="sender">イベントのソース。</param>
        /// <param name="e"><see cref="ColumnWidthChangedEventArgs"/>を格納しているイベント データ。</param>
        private void OnWidthResized(object sender, ColumnWidthChangedEventArgs e) {
            // The sender passed on is the header that raised the event, not this collection, so
            // subscribers can tell which column changed width.
            if (this.columnWidthChanged != null) {
                this.columnWidthChanged(sender, e);
            }
        }

        /// <summary>
        /// コレクションの終端にオブジェクトを追加します。
        /// </summary>
        /// <param name="item">
        /// コレクションに追加する<see cref="TableColumnHeader"/>。
        /// 値は 参照型であるため、ヌルにすることができます。
        /// </param>
        /// <exception cref="NullReferenceException">
        ///	<paramref name="item"/>はヌルです。
        /// </exception>
        public void Add(TableColumnHeader item) {
            // The view is notified at the end even when Relationalable is false, unlike Insert,
            // Remove and AddRange, which notify only in relational mode.
            if (this.Relationalable) {
                // The check runs before anything is subscribed or added, so a duplicate throws
                // ArgumentException and leaves the header and list untouched. A null item passes
                // the check and then throws NullReferenceException at the subscription.
                this.AddCheck(item);

                // 幅が変更された時に発生するイベントを登録
                item.WidthResized += this.OnWidthResized;

                // View にアイテムの追加を報告
                item.AddOwnerInternal(view);
            }

            base.Add(item);

            this.OnItemActivateInternal(EventArgs.Empty);
        }

        /// <summary>
        /// コレクションの終端にオブジェクトを追加します。
        /// </summary>
        /// <param name="text">列の文字列。</param>
        /// <returns>追加した要素を返却する値。
        /// <see cref="Relationalable"/>が<c>false</c>ならば<c>null</c>を返却する。
        /// </returns>
        public virtual TableColumnHeader Add(string text) {
            // In relational mode a new header is built, subscribed, given the view, appended and
            // only then given its text. In non-relational mode nothing is added and null comes
            // back.
            TableColumnHeader item = null;
            if (this.Relationalable) {
                item = new TableColumnHeader();

                // 幅が変更された時に発生するイベントを登録
                item.WidthResized += this.OnWidthResized;

                // View にアイテムの追加を報告
                item.AddOwnerInternal(view);

                // 自身をコレクションに追加
                base.Add(item);

                // 列の文字列を設定
                item.Text = text;
                this.OnItemActivateInternal(EventArgs.Empty);
            }

            return item;
        }

        /// <summary>
        /// 列に表示文字列とイメージを指定して<see cref="TableColumnHeader"/>を追加します。
        /// </summary>
        /// <param name="text">列の文字列。</param>
        /// <param name="imageIndex">列のイメージを参照するインデックス値。</param>
        /// <returns>追加した要素を返却する値。
        /// <see cref="Relationalable"/>が<c>false</c>ならば<c>null</c>を返却する。
        /// </returns>
        public virtual TableColumnHeader Add(string text, int imageIndex) {
            // Here ImageIndex is set before the header gets its owner and is added. The
            // four-argument overload sets it last, after Text, TextAlign and Width.
            TableColumnHeader item = null;
            if (this.Relationalable) {
                item = new TableColumnHeader();

                // 幅が変更された時に発生するイベントを登録
                item.WidthResized += this.OnWidthResized;

                // イメージを設定
                item.ImageIndex = imageIndex;

                // View にアイテムの追加を報告
                item.AddOwnerInternal(view);

                // 自身をコレクションに追加
                base.Add(item);

                // 列の文字列を設定
                item.Text = text;
                this.OnItemActivateInternal(EventArgs.Empty);
            }

            return item;
        }

        /// <summary>
        /// 列に表示文字列、幅、アライメントを指定して<see cref="TableColumnHeader"/>を追加します。
        /// </summary>
        /// <param name="text">列の文字列。</param>
        /// <param name="width">列の幅。</param>
        /// <param name="textAlign"><see cref="TableColumnHeader.Text"/>プロパティの整列方向。</param>
        /// <returns>追加した要素を返却する値。
        /// <see cref="Relationalable"/>が<c>false</c>ならば<c>null</c>を返却する。
        /// </returns>
        public virtual TableColumnHeader Add(string text, int width, HorizontalAlignment textAlign) {
            // The header joins the list with default values, then receives Text, TextAlign and
            // Width in that order.
            TableColumnHeader item = null;

            if (this.Relationalable) {
                item = new TableColumnHeader();

                // 幅が変更された時に発生するイベントを登録
                item.WidthResized += this.OnWidthResized;

                // View にアイテムの追加を報告
                item.AddOwnerInternal(view);

                // 自身をコレクションに追加
                base.Add(item);

                // 各値の設定
                item.Text = text;
                item.TextAlign = textAlign;
                // Width is assigned after the header is already subscribed and owned by the view.
                item.Width = width;

                this.OnItemActivateInternal(EventArgs.Empty);
            }

            return item;
        }

        /// <summary>
        /// 列に表示文字列、イメージ、幅、アライメントを指定して<see cref="TableColumnHeader"/>を追加します。
        /// </summary>
        /// <param name="text">列の文字列。</param>
        /// <param name="imageIndex">列のイメージを参照するインデックス値。</param>
        /// <param name="width">列の幅。</param>
        /// <param name="textAlign"><see cref="TableColumnHeader.Text"/>プロパティの整列方向。</param>
        /// <returns>追加した要素を返却する値。
        /// <see cref="Relationalable"/>が<c>false</c>ならば<c>null</c>を返却する。
        /// </returns>
        public virtual TableColumnHeader Add(string text, int imageIndex, int width, HorizontalAlignment textAlign) {
            TableColumnHeader item = null;

            if (this.Relationalable) {
                item = new TableColumnHeader();

                // 幅が変更された時に発生するイベントを登録
                item.WidthResized += this.OnWidthResized;

                // View にアイテムの追加を報告
                item.AddOwnerInternal(view);

                // 自身をコレクションに追加
                base.Add(item);

                // 各値の設定
                item.Text = text;
                item.TextAlign = textAlign;
                item.Width = width;
                item.ImageIndex = imageIndex;

                this.OnItemActivateInternal(EventArgs.Empty);
            }

            return item;
        }

        /// <summary>
        /// 指定したいずれかのコレクションの終端に要素を追加します。
        /// </summary>
        /// <param name="collection">
        /// 追加する要素を格納するコレクション。
        /// このコレクションは<c>null</c>にすることはできません。
        /// </param>
        /// <exception cref="NullReferenceException">
        ///	<paramref name="collection"/>はヌルです。
        /// </exception>
        public void AddRange(IEnumerable<TableColumnHeader> collection) {
            // A null collection throws NullReferenceException at the foreach. If one header fails
            // the duplicate check, the headers before it stay added and wired, and the view gets
            // no change notice.
            foreach (TableColumnHeader item in collection) {
                if (this.Relationalable) {
                    // アイテムの重複をチェック
                    this.AddCheck(item);

                    // 幅が変更された時に発生するイベントを登録
                    item.WidthResized += this.OnWidthResized;

                    // View にアイテムの追加を報告
                    item.AddOwnerInternal(view);
                }

                // Each header is appended before the next one is checked, so a header listed twice
                // in the same batch fails on its second occurrence.
                base.Add(item);
            }
            // However many headers were added, the view is notified once after the loop, and only
            // in relational mode.
            if (this.Relationalable) {
                this.OnItemActivateInternal(EventArgs.Empty);
            }
        }

        /// <summary>
        /// 既存の要素を指定したインデックスに挿入します。
        /// </summary>
        /// <param name="index">
        /// <paramref name="item"/>を挿入する位置の0から始まるインデックス。
        /// </param>
        /// <param name="item">追加する新しいオブジェクト。値は参照型なので<c>null</c>を使用できます。</param>
        /// <exception cref="NullReferenceException"><paramref name="item"/>はヌルです。</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        ///	<paramref name="index"/>が<see cref="List{T}.Count"/>より大きっています。
        /// <para>-又は-</para>
        /// <paramref name="index"/>が0より小さくなっています。
        /// </exception>
        /// <exception cref="ArgumentException">指定した要素は既にコレクションの別の場所に登録済みです。</exception>
        public void Insert(int index, TableColumnHeader item) {
            // In relational mode a header already present throws ArgumentException before the list
            // changes.
            if (this.Relationalable) {
                // アイテムの重複をチェック
                this.AddCheck(item);

                // 幅が変更された時に発生するイベントを登録
                item.WidthResized += this.OnWidthResized;

                // View にアイテムの追加を報告
                item.AddOwnerInternal(view);
            }

            // List.Insert checks the index range only here, after the header has already been
            // subscribed and handed the view. An index of -1, or above Count, throws
            // ArgumentOutOfRangeException with those hooks still in place.
            base.Insert(index, item);

            if (this.Relationalable) {
                this.OnItemActivateInternal(EventArgs.Empty);
            }
        }

        /// <summary>
        /// コレクションから指定したオブジェクトを削除します。
        /// </summary>
        /// <param name="item">
        /// <see cref="TableColumnHeaderCollection"/>から削除する列。
        /// 値は参照型なので<c>null</c>を使用できます。
        /// </param>
        public void Remove(TableColumnHeader item) {
            // In relational mode a null item throws NullReferenceException. A header that is not
            // in the list is still unsubscribed and given a null owner.
            if (this.Relationalable) {
                // 変更を伝えるべきコントロールを解放させておく
                item.WidthResized -= this.OnWidthResized;

                // View にアイテムの削除を伝える
                item.AddOwnerInternal(null);
            }
            // The bool from List.Remove is discarded, so the view is notified in relational mode
            // whether or not anything was removed.
            base.Remove(item);

            if (this.Relationalable) {
                this.OnItemActivateInternal(EventArgs.Empty);
            }
        }

        /// <summary>
        /// その名前のキーを持つ最初の列を指定した文字列で検索し、返します。
        /// </summary>
        /// <param name="key">検索するセルの名前。</param>
        /// <returns>
        ///  その名前のキーを持つ最初の列。
        ///  検索に使用した<paramref name="key"/>と同じ名前の要素が見つかった場合は列オブジェクトを返し、
        ///  見つからなかった場合はnullを返します。
        /// </returns>
        public TableColumnHeader FindFirst(string key) {
            // Returns the first match in list order, so with two headers named the same, the lower
            // index wins.
            int count = Count;
            for (int i = 0; i < count; i++) {
                TableColumnHeader header = this[i];
                // string.Equals compares ordinally and case-sensitively: key "Name" does not match
                // a header named "name". A null key matches the first header whose Name is null.
                if (string.Equals(header.Name, key)) {
                    return header;
                }
            }
            return null;
        }

        /// <summary>
        /// このコレクションに追加される<see cref="TableColumnHeader"/>が事前にチェックされなければならないか
        /// どうかを示す値を取得する。<c>true</c>の場合は事前にチェックを行う。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        protected bool Relationalable {
            get {
                return relationalable;
            }
        }

        /// <summary>
        /// 1つのアイテムが複数の領域に登録されないようにするためのチェックメソッド
        /// </summary>
        /// <param name="item">チェックするアイテム。</param>
        /// <exception cref="ArgumentException">
        /// 同一のアイテムを複数の列に追加しようとしています。
        /// </exception>
        internal void AddCheck(TableColumnHeader item) {
            // アイテムの重複をチェック
            if (this.Contains(item)) {
                // 一つのアイテムを複数の領域に表示できないのでエラー
                throw new ArgumentException(
                    "複数の場所にアイテム" + item.Text + "を追加または挿入することはできません。" +
                    "最初に現在の場所から削除するか、複数を作成しなければなりません。");
            }
        }

        /// <summary>
        /// このコレクションを使用する<see cref="TableView"/>を取得する。
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public TableView View {
            get {
                return view;
            }
        }


        /// <summary>
        /// 列が変更されたことをビューに通知します。
        /// </summary>
        /// <param name="e">イベント データ。</param>
        internal void OnItemActivateInternal(EventArgs e) {
            // With no owning view the change is simply not reported. Every add, insert and remove
            // path ends here.
            if (this.View != null) {
                this.View.OnColumnChangedInternal(e);
            }
        }

        /// <summary>
        /// <see cref="TableColumnHeaderCollection"/> の指定したインデックス位置にある要素が
        /// 表示状態ならば取得する。
        /// </summary>
        /// <param name="index">取得する要素の 0 から始まるインデックス。</param>
        /// <returns>
        /// <paramref name="index"/> 位置にある表示状態の
        /// <see cref="TableColumnHeader"/>。表示状態でない場合は<c>null</c>。</returns>
        public TableColumnHeader GetVisibleColumn(int index) {
            // currentIndex counts every header, hidden or not, so the result is the element at
            // position index when that element is visible, and null otherwise. For headers [A
            // visible, B hidden, C visible], index 1 gives null and index 2 gives C.
            int currentIndex = 0;
            foreach (TableColumnHeader item in this) {
                if (item.Visible && currentIndex == index) {
                    return item;
                }
                currentIndex++;
            }
            return null;
        }

        /// <summary>
        /// 先頭にある列要素を取得します。
        /// </summary>
        /// <returns>
        /// 先頭の列要素。要素が無い場合は<c>null</c>。
        /// </returns>
        public TableColumnHeader GetFirstVisibleColumn() {
            TableColumnHeader result = null;

            if (this.Count > 0) {
                result = this[0];
            }

            return result;
        }

        /// <summary>
        /// 最後にある列要素を取得します。
        /// </summary>
        /// <returns>
        /// 最後の列要素。要素が無い場合は<c>null</c>。
        /// </returns>
        public TableColumnHeader GetLastVisibleColumn() {
            TableColumnHeader result = null;

            if (this.Count > 0) {
                result = this[this.Count - 1];
            }

            return result;
        }

        /// <summary>
        /// 指定した位置にある1つ前の表示状態の列要素を取得します。
        /// </summary>
        /// <param name="index">
        /// 基準となる列要素の0から始まるインデックス。
        /// </param>
        /// <returns>
        /// 1つ前の表示状態の列要素。範囲外の場合は<c>null</c>。
        /// </returns>
        public TableColumnHeader GetPrevVisibleCoumn(int index) {

            // Index 0 and any index outside the list give null without reading a header. Otherwise
            // the answer is that header's own PrevVisibleHeader.
            TableColumnHeader visibleHeader = null;

            // 範囲内?
            if (index > 0 && index < Count) {
                var currentHeader = this[index];

                // 指定した位置にあるヘッダーを保存
                visibleHeader = currentHeader.PrevVisibleHeader;
            }

            return visibleHeader;
        }

        /// <summary>
        /// 指定した位置にある1つ後の表示状態の列要素を取得します。
        /// </summary>
        /// <param name="index">
        /// 基準となる列要素の0から始まるインデックス。
        /// </param>
        /// <returns>
        /// 1つ後の表示状態の列要素。範囲外の場合は<c>null</c>。
        /// </returns>
        public TableColumnHeader GetNextVisibleColum(int index) {

            // The last index is excluded along with out-of-range ones: with Count 3, only 0 and 1
            // reach NextVisibleHeader. An empty list gives null because Count - 1 is -1.
            TableColumnHeader visibleHeader = null;

            // 範囲内?
            if (index >= 0 && index < Count - 1) {
                var currentHeader = this[index];

                // 指定した位置にあるヘッダーを保存
                visibleHeader = currentHeader.NextVisibleHeader;
            }

            return visibleHeader;

        }

        #endregion
    }
}
