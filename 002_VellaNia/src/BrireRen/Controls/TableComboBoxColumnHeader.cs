/*
 * Lets a table column edit its cells through a single TableViewComboBox that the column creates
 * once and moves over whichever cell is being edited. Edit checks the cell and stores its bounds,
 * value and row. ShowEditor then places, parents, fills and focuses the combo, and the edit state
 * goes None, Standby, ComboEdit. EditEnd, driven by the combo's events, commits the selected value
 * through ConvertEditedCellValue and SetColumnValueAtRow, or raises DataError, and hides the box
 * once the state is no longer ComboEdit. Idle cells show the text of the data-source item whose
 * ValueMember equals the cell value. Enum-valued cells get a name/value data source built on the
 * fly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using VellaNia.BrireRen.Controls.OutlineViewInternal;
using VellaNia.BrireRen.Utilities;

namespace VellaNia.BrireRen.Controls {
    /// <summary>
    /// ドロップダウンリストのセルを利用可能とした<see cref="TableColumnHeader"/>を提供します。
    /// </summary>
    public class TableComboBoxColumnHeader : TableColumnHeader {

        /// <summary>
        /// このコントロールの編集状態を表します。
        /// </summary>
        private enum EditStates {
            //
            // 概要:
            //     編集を行っていません。
            None,
            //
            // 概要:
            //     編集状態に入る直前の状態です。
            Standby,
            //
            // 概要:
            //     コンボボックスで編集状態に入ります。
            ComboEdit,
        }

        /// <summary>
        /// 現在編集している<see cref="TableViewComboBox"/>のデータを格納するための変数。
        /// </summary>
        private object editValue;

        /// <summary>
        /// 編集時に使用する<see cref="TableViewComboBox"/>を保持する変数。
        /// </summary>
        private TableViewComboBox edit;

        /// <summary>
        /// 現在の編集状態を表す値を保持する変数。
        /// </summary>
        private EditStates editState;

        /// <summary>
        /// オーナードロー可能なセルの範囲を格納する変数。
        /// </summary>
        private Rectangle cellBounds = Rectangle.Empty;

        /// <summary>
        /// コンボボックスを表示する範囲を格納する変数。
        /// </summary>
        private Rectangle comboBoxBounds = Rectangle.Empty;

        /// <summary>
        /// <see cref="TableComboBoxColumnHeader"/>のインスタンスを初期化します。
        /// </summary>
        public TableComboBoxColumnHeader() {
            // コンボボックスの初期化
            this.InitializeSubControl();
            // InitializeSubControl must run first because the appearance object and every
            // pass-through property depend on this.edit existing. The same pair of steps is
            // repeated in each constructor.
            this.editorAppearance = new TableComboBoxAppearance(this);
        }

        /// <summary>
        /// 指定した文字列を表示する、
        /// <see cref="TableComboBoxColumnHeader"/>のインスタンスを初期化します。
        /// </summary>
        /// <param name="text">列の表示文字列。</param>
        public TableComboBoxColumnHeader(string text)
            : base(text) {
            // コンボボックスの初期化
            this.InitializeSubControl();
            this.editorAppearance = new TableComboBoxAppearance(this);
        }

        /// <summary>
        /// 指定した文字列と指定した列幅を指定して
        ///  <see cref="TableComboBoxColumnHeader"/>のインスタンスを初期化します。
        /// </summary>
        /// <param name="text">列の表示文字列。</param>
        /// <param name="columnWidth">列の幅。</param>
        public TableComboBoxColumnHeader(string text, int columnWidth)
            : base(text, -1, columnWidth) {
            // コンボボックスの初期化
            this.InitializeSubControl();
            this.editorAppearance = new TableComboBoxAppearance(this);
        }

        /// <summary>
        /// The base class is disposed first. The combo is then taken out of its parent's control
        /// collection and disposed, and edit becomes null, so the pass-through properties throw
        /// NullReferenceException afterwards.
        /// </summary>
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
            if (this.edit != null) {
                if (this.edit.Parent != null) {
                    this.edit.Parent.Controls.Remove(this.edit);
                    this.edit.Parent = null;
                }
                this.edit.Dispose();
                this.edit = null;
            }
        }

        /// <summary>
        /// <see cref="TableComboBoxColumnHeader"/> によって管理されているコンボボックスの
        /// インスタンスを取得します。
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        [Description("編集するコントローラを取得します。")]
        public TableViewComboBox ComboBox {
            get {
                return this.edit;
            }
        }

        /// <summary>
        /// 編集状態を設定、または取得します。
        /// </summary>
        [DefaultValue(EditStates.None)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private EditStates EditState {
            get {
                return this.editState;
            }
            set {
                if (this.editState != value) {
                    this.editState = value;
                }
            }
        }

        /// <summary>
        /// ComboBoxのデータソースを取得または設定します。
        /// </summary>
        [Description("コンボ ボックスの選択項目を決定するデータ ソースを取得または設定します。")]
        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        [RefreshProperties(RefreshProperties.Repaint)]
        public object DataSource {
            // This and the following properties forward straight to the column's combo box, so
            // settings made here apply to every row this column edits.
            get {
                return this.edit.DataSource;
            }
            set {
                this.edit.DataSource = value;
            }
        }

        /// <summary>
        ///  ComboBoxの表示プロパティ名を設定、または取得し、
        ///  その名前の指定したプロパティから文字列を返却します。
        /// </summary>
        [DefaultValue("Display")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, " +
            "System.Design, Version=2.0.0.0, Culture=neutral, " +
            "PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [TypeConverter("System.Windows.Forms.Design.DataMemberFieldConverter, " +
            "System.Design, Version=2.0.0.0, Culture=neutral, " +
            "PublicKeyToken=b03f5f7f11d50a3a")]
        public string DisplayMember {
            get {
                return this.edit.DisplayMember;
            }
            set {
                this.edit.DisplayMember = value;
            }
        }

        /// <summary>
        /// コンボ ボックスのドロップダウン部分の幅を設定、または取得します。
        /// </summary>
        [DefaultValue(1)]
        public int DropDownWidth {
            get {
                return this.edit.DropDownWidth;
            }
            set {
                this.edit.DropDownWidth = value;
            }
        }
        public FlatStyle FlatStyle {
            get {
                return this.edit.FlatStyle;
            }
            set {
                this.edit.FlatStyle = value;
            }
        }
        [DefaultValue(8)]
        public int MaxDropDownItems {
            get {
                return this.edit.MaxDropDownItems;
            }
            set {
                this.edit.MaxDropDownItems = value;
            }
        }

        [DefaultValue(false)]
        public bool Sorted {
            get {
                return this.edit.Sorted;
            }
            set {
                this.edit.Sorted = value;
            }
        }

        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, " +
            "System.Design, Version=2.0.0.0, Culture=neutral, " +
            "PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [DefaultValue("Value")]
        [TypeConverter("System.Windows.Forms.Design.DataMemberFieldConverter, " +
            "System.Design, Version=2.0.0.0, Culture=neutral, " +
            "PublicKeyToken=b03f5f7f11d50a3a")]
        public string ValueMember {
            get {
                return this.edit.ValueMember;
            }
            set {
                this.edit.ValueMember = value;
            }
        }

        // コントロールの初期化を行います。
        private void InitializeSubControl() {

            // One combo box serves every row of this column; Edit only repositions it and reloads
            // its value.
            this.edit = new TableViewComboBox();

            // 半角、カタカナ、ひらがな、アルファベット、漢字を入力できないようにする
            this.edit.DropDownStyle = ComboBoxStyle.DropDownList;

            // イベントのハンドラを登録
            this.edit.EditEnd += this.EditEnd;
            // The combo reports finishing, cancelling and tab moves through these events, which
            // feed EditEnd, CancelEdit and EditorMoved.
            this.edit.CancelEdit += this.CancelEdit;
            this.edit.NextEditorMoved += this.NextEditorMoved;
            this.edit.PrevEditorMoved += this.PrevEditorMoved;
            // Leave is what hides the box when focus goes elsewhere outside ComboEdit.
            this.edit.Leave += this.comboBox_Leave;
        }


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(true)]
		[Category("表示")]
		public TableComboBoxAppearance EditorAppearance {
			get { return this.editorAppearance; }
		}

		private readonly TableComboBoxAppearance editorAppearance;

        //
        // 概要:
        //     指定した値のタイプから値を取得してコンボボックスのデータソースを自動的に生成します。
        //
        // パラメーター:
        //   cellValue:
        //     列に登録されている要素の値。
        protected virtual void GenerateComboBoxDataSource(object cellValue) {
            // Only a non-null enum value builds a data source. For any other value DataSource
            // stays null, so GetCellDisplayText calls this method again on every draw until a data
            // source exists.
            if (cellValue != null) {
                if (cellValue.GetType().IsEnum) {
                    this.edit.SuspendLayout();

                    // バインドソースを生成
                    BindingSource bindingSource = new BindingSource();

                    // 生成するデータ型を指定
                    bindingSource.DataSource = typeof(KeyValuePair<string, object>);

                    Type enumType = cellValue.GetType();
                    Array enumValues = Enum.GetValues(enumType);

                    foreach (object value in enumValues) {
                        // Each enum member becomes a pair of its name and boxed value; an enum
                        // with members Red = 0 and Blue = 1 yields ("Red", Red) and ("Blue",
                        // Blue).
                        var item = new KeyValuePair<string, object>(Enum.GetName(enumType, value), value);
                        bindingSource.Add(item);
                    }

                    this.edit.DataSource = bindingSource;

                    // KeyValuePair のキーを表示し、値を選択値とする
                    this.edit.DisplayMember = "Key";
                    // These names are the property names of KeyValuePair, which the combo binds to
                    // and GetCellDisplayText later looks up by reflection.
                    this.edit.ValueMember = "Value";
                    this.edit.ResumeLayout();
                }
            }
        }

        //
        // 概要:
        //     フォーカスを失い、最終的にコントロールを非表示にして終了します。
        protected internal virtual void ConcedeFocus() {
            //
            // 範囲を空にし非表示にする
            this.edit.Bounds = Rectangle.Empty;
            // Empties the bounds and hides the combo, without touching the edit state or the
            // view's Editing flag.
            this.edit.Visible = false;
        }

        // テキストボックスを非表示にします。
        protected void HideEditBox() {
            // Focus is read before anything else, so the later check can give focus back to the
            // view only if the combo held it when hiding began.
            var editFocus = this.edit.Focused;
            // フォーカスを失う
            if (this.View.Editing != EnumEditStatus.None) {
                // Editプロパティの変更を通知
                this.View.Editing = EnumEditStatus.None;
            }

            // コンボボックスがフォーカスを持っていた場合は
            // ビューコントロールが再度フォーカスを持つ
            if (editFocus) {
                if (this.View != null && this.View.CanFocus) {
                    if (!this.View.Focused) {
                        this.View.Focus();
                    }
                }
            }

            // テキストボックスがビジブルかどうか
            if (this.edit.Visible) {
                // テキストボックスを不可視に設定
                this.edit.Visible = false;

                if (this.View != null) {
                    // 編集していたセルの行の領域を無効化する
                    Rectangle rect = this.View.RowsRect;
                    // Repaints the full width of the rows area over just the edited row's band. A
                    // RowsRect of (0, 20, 300, 400) with cellBounds Y 60 and height 18 invalidates
                    // (0, 60, 300, 18).
                    rect.Y = this.cellBounds.Y;
                    rect.Height = this.cellBounds.Height;

                    // 更新通知
                    this.View.Invalidate(rect);
                }
            }
        }

        /// <summary>
        /// Adds two conditions to the base check: the column's index must lie within the row's
        /// cells, and that cell's value must not be null.
        /// </summary>
        public override bool CanEdit(TableViewRow source, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible) {
            if (!base.CanEdit(source, bounds, readOnly, displayText, cellIsVisible)) {
                return false;
            }

            int valueIndex = this.Index;
            if (valueIndex < 0 || valueIndex >= source.Cells.Count) {
                return false;
            }

            if (source.Cells[valueIndex].Value == null) {
                return false;
            }

            return true;
        }

        //
        // パラメーター:
        //   source:
        //     編集する対象のコントロールを含む行。
        //
        //   bounds:
        //     列の境界。
        //
        //   valueIndex:
        //     値のインデックス。
        //
        //   displayText:
        //     列に表示されるテキスト。
        //
        //   controlRect:
        //     コンボボックスを表示する範囲。
        //
        // 戻り値:
        //     セルに値がある場合、true。それ以外の場合、false。
        internal bool GetTextBoxSettingInfo(TableViewRow source, Rectangle bounds, int valueIndex, ref string displayText, ref Rectangle controlRect) {
            bool result = false;
            // The row's cells are indexed by this.Index with no range check, so callers need Index
            // to be inside source.Cells.
            TableViewRow.TableViewCell cell = source.Cells[this.Index];
            if (cell.Value != null) {
                // Works from the cellBounds field, which Edit sets just before calling, rather
                // than from the bounds parameter. A cellBounds of (10, 40, 100, 20) gives a
                // controlRect of (12, 40, 99, 20).
                controlRect = this.cellBounds;
                controlRect.X += 2;
                controlRect.Width -= 1;
                valueIndex = 0;

                result = true;
            }
            return result;
        }
        public override EnumEditStatus Edit(TableViewRow source, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible, params int[] valueIndexes) {

            // 現在の行に編集するコントロールの列位置を取得
            int index = this.Index;

            // A null row or an index past the last cell makes cell null. The begin-edit event
            // still fires, but editing then stops with None.
            TableViewRow.TableViewCell cell = source != null && index < source.Cells.Count
                        ? source.Cells[index]
                        : null;

            // raise_BeginCellEdit decides whether editing may start; when it returns false nothing
            // is changed and None is returned.
            if (this.View.raise_BeginCellEdit(cell)) {
                // 編集対象の行初期化処理および編集可能かどうかを判断するイベントを発生させる
                var status = base.Edit(source, bounds, readOnly, displayText, cellIsVisible, valueIndexes);
                // Any non-None status from the base class is passed back at once, and the combo is
                // not shown.
                if (status != EnumEditStatus.None) {
                    return status;
                } else if (readOnly || this.ReadOnly || cell == null) {
                    return EnumEditStatus.None;
                }

                // This must happen before GetTextBoxSettingInfo, which computes the combo
                // rectangle from this field.
                this.cellBounds = bounds;

                // 表示文字列
                string displayStr = this.GetEditingText(cell.Format, source);

                // テキストボックスの設定情報を取得
                Rectangle controlRect = Rectangle.Empty;
                if (!this.GetTextBoxSettingInfo(source, bounds, 0, ref displayStr, ref controlRect)) {
                    return EnumEditStatus.None;
                }

                /////////////////////////////////
                // 編集対象項目情報を初期化及び、編集したコントロール情報を更新
                this.StandbyEditor(source, cell.Value, controlRect);
                /////////////////////////////////

                // 編集状態にし、コントロールの初期化を行います
                this.EditState = EditStates.Standby;

                // 編集を開始するのに必要な情報を計算して表示用のコントロールにセット
                this.ShowEditor();

                // 編集状態にした対象(行およびコントロール)をビューに登録
                this.View.SetCurrentEditor(this.edit);

                // Reaching this line means the combo is visible, focused, registered with the view
                // and in ComboEdit.
                return EnumEditStatus.Editing;
            } else {
                return EnumEditStatus.None;
            }
        }

        /// <summary>
        /// テキストボックスを表示するのに必要な情報をセットする
        /// </summary>
        /// <param name="row">編集対象の行。</param>
        /// <param name="editorValue">編集するコントロールに初期化される値。</param>
        /// <param name="bounds">編集コントロールを表示させる範囲。</param>
        private void StandbyEditor(TableViewRow row, object editorValue, Rectangle bounds) {

            // 編集対象の行情報を保持
            this.SetEditRow(row);

            // These values are only stored here; ShowEditor applies them to the combo.
            this.editValue = editorValue;

            this.comboBoxBounds = bounds;
        }

        /// <summary>
        /// 表示対象のコントロールを初期化し、引数で渡された対象に対してビジブルな状態にします
        /// </summary>
        protected override void ShowEditor() {

            // 編集用のコントロールに必要な情報を計算及び
            // 編集対象のコントロールをビジブルに設定
            base.ShowEditor();

            TableViewRow.TableViewCell cell = this.editRow.Cells[this.Index];

            // コンボボックスにコントロールを設定
            this.edit.Bounds = this.comboBoxBounds;

            // The combo is parented to the view on first display, or again after AddOwner has
            // detached it from an earlier view.
            if (this.edit.Parent == null) {
                this.edit.Parent = this.View;
            }
            // Setting SelectedValue picks the data-source item whose ValueMember equals the cell
            // value.
            this.edit.SelectedValue = editValue;

            // The combo's displayed text, read after the selection is made, is kept in oldValue.
            this.oldValue = this.edit.Text;

            /////////////////////////////
            // 表示させるコントールの初期化
            //
            edit.Visible = true;

            this.edit.BringToFront();
            this.edit.Focus();
            if (edit.Visible) {
                this.View.Invalidate(this.edit.Bounds);
            }
            // Entering ComboEdit makes comboBox_Leave hold focus and makes EditEnd commit.
            this.EditState = EditStates.ComboEdit;
            this.View.Editing = EnumEditStatus.Editing;
        }

        protected override string GetCellDisplayText(TableViewRow.TableViewCell cell) {
		    object value = cell.Value;
            // DBNull displays as an empty string before any lookup is attempted.
            if (value is DBNull) {
                return String.Empty;
            }

            object source;


            // Every exception in the lookup is swallowed: a missing ValueMember or DisplayMember
            // property, or a bad format string, falls through to the null check and cell.Text
            // below.
            try {
                // Lazily builds the enum data source the first time an enum value is drawn, so
                // even a cell that is never edited can show the member name.
                if (this.edit.DataSource == null) {
                    this.GenerateComboBoxDataSource(value);
                }

                source = this.edit.DataSource;
                if (source is IEnumerable) {
                    // 表示するプロパティ情報を取得
                    var displayMemberStr = this.edit.DisplayMember;
                    var valueMemberStr = this.edit.ValueMember;

                    // A linear scan over the data source, with a reflection lookup on every item,
                    // for each cell drawn.
                    foreach (var item in (IEnumerable)source) {
                        var type = item.GetType();

                        // セルが持つ値と同じ値を持つ要素を探す
                        PropertyInfo valuePropertyInfo = type.GetProperty(valueMemberStr);
                        // Object.Equals compares the boxed cell value with each item's ValueMember
                        // property, so the types must match as well as the values.
                        if (Object.Equals(value, valuePropertyInfo.GetValue(item, null))) {
                            // 表示対象のキーから値情報を取得する
                            var display = type.GetProperty(displayMemberStr).GetValue(item, null).ToString();
                            // With Format "[{0}]" and display "Blue" the cell shows "[Blue]"; with
                            // an empty Format it shows "Blue".
                            return string.IsNullOrEmpty(cell.Format)
                                       ? display
                                       : string.Format(cell.Format, display);
                        }

                    }
                }
            } catch (Exception) {
            }


            // nullを受け取っても例外が発生しないように
            if (value == null) {
                // With no matching item, a null value shows as empty text and anything else falls
                // back to the cell's own Text.
                return String.Empty;
            }

            // コンボボックスに渡された値情報が見つからなかった
            //
            return cell.Text;
        }

        /// <summary>
        /// 編集を取り消します。
        /// </summary>
        public override void CancelEdit() {
            // 編集状態を解除
            this.EditState = EditStates.None;

            // 非表示にする
            this.HideEditBox();

            // The state is set to None and the box hidden before the base class runs, so
            // comboBox_Leave, if it fires while the box hides, sees None and does not take focus
            // back.
            base.CancelEdit();
        }

        /// <summary>
        /// Handler for the combo's CancelEdit event; it follows the same order as the public
        /// CancelEdit.
        /// </summary>
        protected override void CancelEdit(object sender, System.ComponentModel.CancelEventArgs e) {

            // 編集状態を解除
            this.EditState = EditStates.None;

            // 非表示にする
            this.HideEditBox();

            base.CancelEdit(sender, e);
        }

        /// <summary>
        /// コンボボックスからフォーカスが外れたときのイベント
        /// </summary>
        /// <param name="sender">イベント情報。</param>
        /// <param name="e">sender パラメータが送ったイベント データ。</param>
        private void comboBox_Leave(object sender, EventArgs e) {

            // コンボがリストで選択状態にある場合は、フォーカスを保持
            if (this.EditState == EditStates.ComboEdit) {
                // While in ComboEdit, leaving the combo just refocuses it, so the editor only
                // closes through EditEnd or a cancel, both of which change the state first.
                this.edit.Focus();
                return;
            }

            // 編集中でなければ非表示にする
            this.HideEditBox();
        }

        /// <summary>
        /// データを変更状態を確定します。
        /// </summary>
        /// <returns>確定した場合は<c>true</c>。そうではない場合は <c>false</c>。</returns>
        protected override bool Commit() {
            // Passes null because Commit(object) replaces the value with the combo's SelectedValue
            // whenever it is in ComboEdit.
            return this.Commit(null);
        }

        /// <summary>
        /// 編集している全てのデータを指定した値で確定します。
        /// </summary>
        /// <param name="newValue">編集しているデータを変更して確定する値。</param>
        protected bool Commit(object newValue) {
            // Outside ComboEdit nothing is converted, so outputObject stays null, nothing is
            // written, and the state is simply set to None.
            bool result = true;
            EditStates prevState = this.EditState;
            TableViewDataErrorContexts errorContexts = TableViewDataErrorContexts.InitialValueRestoration;
            Exception error = null;
            object outputObject = null;

            try {
                if (this.EditState == EditStates.ComboEdit) {
                    // The given newValue is overwritten here, so the value reported in DataError
                    // is the combo's selection, or the caller's value if SelectedValue itself
                    // threw.
                    newValue = this.edit.SelectedValue;

                    outputObject = this.ConvertEditedCellValue(this.editRow, newValue);
                }
            } catch (ScanExeption ex) {
                error = ex;
            } catch (InvalidCastException ex) {
                // Conversion failures of ScanExeption and InvalidCastException keep the
                // InitialValueRestoration context. Every other exception is reported as Commit.
                errorContexts = TableViewDataErrorContexts.InitialValueRestoration;
                error = ex;
            } catch (NullReferenceException ex) {
                errorContexts = TableViewDataErrorContexts.Commit;
                error = ex;
            } catch (ArgumentException irex) {
                errorContexts = TableViewDataErrorContexts.Commit;
                error = irex;
            } catch (Exception ex) {
                errorContexts = TableViewDataErrorContexts.Commit;
                error = ex;
            }

            if (error != null) {
                var e = new TableViewDataErrorEventArgs(
                    error,
                    new TableViewRow[] {
						this.editRow
                    },
                    this.Index,
                    newValue,
                    0,
                    errorContexts);
                this.View.raise_DataError(e);

                // If a DataError handler sets Cancel, editing ends. Otherwise the previous state,
                // normally ComboEdit, is kept, so EditEnd leaves the combo open for another try.
                this.EditState = e.Cancel ? EditStates.None : prevState;

                result = false;
            } else {

                // 変換後の値がある時だけセット
                if (outputObject != null) {

                    // コンボボックスの値を列のセルに反映させます
                    this.SetColumnValueAtRow(
                        this.editRow,
                        outputObject,
                        this.editorAppearance.EditorStateChangeAllwaysNotify && !this.edit.IsChanged);
                }

                // A successful commit always leaves ComboEdit, even when outputObject was null and
                // nothing was written.
                this.EditState = EditStates.None;
            }
            // View.Editing is cleared only when editing actually ended, either after success or
            // after a cancelled error.
            if (this.EditState == EditStates.None) {
                // 現在編集を行ってないので、ビューに通知する
                this.View.Editing = EnumEditStatus.None;
            }
            return result;
        }

        public override bool RenderCell(Graphics g, Rectangle bounds, TableViewRow row) {

            int valueIndex = this.Index;

            // An index of -1 or one past the row's cells draws nothing. The method returns true in
            // every case.
            if (valueIndex != -1 && valueIndex < row.Cells.Count) {

                TableViewRow.TableViewCell cell = row.Cells[valueIndex];

                // The label bounds shrink by the button's width on the side where
                // RenderComboBoxIcon drew it, so text does not run under the button.
                if (this.editorAppearance.ShowEditor) {
                    this.RenderComboBoxIcon(g, bounds);
                    if (ComboBoxRenderer.IsSupported) {
                        if (this.edit.RightToLeft == System.Windows.Forms.RightToLeft.No) {
                            // With visual styles and left-to-right layout, bounds (0, 0, 100, 20)
                            // leave a label area 83 wide. In right-to-left layout the label starts
                            // at X 18 and is 82 wide.
                            bounds.Width -= 17;
                        } else {
                            bounds.X += 18;
                            bounds.Width -= 18;
                        }
                    } else {
                        if (this.edit.RightToLeft == System.Windows.Forms.RightToLeft.No) {
                            bounds.Width -= 16;
                        } else {
                            bounds.X += 17;
                            bounds.Width -= 17;
                        }
                    }
                }
                if (cell.Value != null) {
                    this.RenderCellLabel(g, bounds, cell);
                }
            }
            return true;
        }

        //
        // パラメーター:
        //   g:
        //     コントロールを描画する対象のグラフィックスを表すクラスのインスタンス。
        //
        //   bounds:
        //     コントロールを描画する範囲。
        private void RenderComboBoxIcon(Graphics g, Rectangle bounds) {
            // With visual styles, the button is 17 wide and 2 pixels shorter than the cell. It
            // sits 18 pixels in from the right edge, or 1 pixel in from the left for
            // right-to-left.
            if (ComboBoxRenderer.IsSupported) {
                Rectangle drawBounds = bounds;
                drawBounds.Height -= 1;

                Rectangle comboRectangle = new Rectangle(
                    this.edit.RightToLeft == System.Windows.Forms.RightToLeft.No
                        ? drawBounds.X + drawBounds.Width - 18
                        : drawBounds.X + 1,
                    drawBounds.Y,
                    17,
                    drawBounds.Height - 1);
                ComboBoxRenderer.DrawDropDownButton(
                    g,
                    comboRectangle,
                    this.ReadOnly ? System.Windows.Forms.VisualStyles.ComboBoxState.Disabled : System.Windows.Forms.VisualStyles.ComboBoxState.Normal);
            } else {
                // Without visual styles, a fixed 16 by 16 classic button is drawn 17 pixels in
                // from the right edge, or 1 in from the left for right-to-left. A read-only column
                // draws it inactive.
                ControlPaint.DrawComboButton(
                    g,
                    this.edit.RightToLeft == System.Windows.Forms.RightToLeft.No
                        ? bounds.X + bounds.Width - 17
                        : bounds.X + 1,
                    bounds.Y,
                    16,
                    16,
                    this.ReadOnly ? System.Windows.Forms.ButtonState.Inactive : System.Windows.Forms.ButtonState.Normal);
            }
		}

        private void PrevEditorMoved(object sender, EventArgs e) {
            this.EditorMoved(EditorMoveStates.Prev);
        }

        private void NextEditorMoved(object sender, EventArgs e) {
            this.EditorMoved(EditorMoveStates.Next);
        }

        private void EditorMoved(EditorMoveStates state) {
            // The row is captured before EditEnd runs, so the move event names the row that was
            // being edited.
            TableViewRow oldranRow = this.editRow;
            this.EditEnd(this, new CancelEventArgs());
            // The tab move is reported only when the view does not use standard tab handling and
            // the commit in EditEnd left ComboEdit. A failed commit that was not cancelled keeps
            // the editor open and suppresses the move.
            if (!this.View.StanderdTab && this.EditState != EditStates.ComboEdit) {
                // タブキーでの前後移動
				if (oldranRow is OutlineViewRow)
					this.View.OnEditorMoveInternal(new OutlineViewEditorMoveEventArgs((OutlineViewRow)oldranRow, this.Index, 0, state));
				else
					this.View.OnEditorMoveInternal(new TableViewEditorMoveEventArgs(oldranRow, this.Index, 0, state));
            }
        }

        protected override void EditEnd(object sender, CancelEventArgs e) {
            // 編集内容をデータに反映させる
            if (this.EditState == EditStates.ComboEdit) {
                // コンボボックスで自身が編集状態の時のみ呼ばれる
                this.Commit();
            }

            // Checked again after the commit: success or a cancelled error closes the editor,
            // while a failed commit that was not cancelled keeps it open and skips base.EditEnd.
            if (this.EditState != EditStates.ComboEdit) {
                // 編集を終了します
                this.HideEditBox();
                base.EditEnd(sender, e);
            }
        }

		protected override void AddOwner(TableView view) {
			if (this.View != null &&
				this.View.Controls.Contains(this.edit)) {
				// Removing the combo from the old view's controls clears its Parent, so the next
				// ShowEditor parents it to the new view.
				this.View.Controls.Remove(this.edit);
			}
			base.AddOwner(view);
		}
    }
}
