/*
 * A table column whose cells are edited through one hosted text box, or by dragging the mouse
 * vertically over a numeric cell. Edit, WaitEdit and BeginCellEdit use GetTextBoxSettingInfo to
 * work out the text to edit, where the box goes and, for array values, which element is being
 * edited. StandbyEditor stores these in shared fields. ShowEditor later places, fills and focuses
 * the box. A finished edit goes through Commit, which converts the text, rounds or validates
 * numeric cells and reports failures through the view's DataError event. EditState moves between
 * None, Standby, TextEdit and DragEdit, and each mouse and keyboard handler acts according to it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using VellaNia.BrireRen.Controls.OutlineViewInternal;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using VellaNia.BrireRen.Utilities;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>TableView テキストボックスを表示・入力する列オブジェクトです。</summary>
    [Serializable]
    [DesignTimeVisible(false)]
    [TypeConverter(typeof(TableTextBoxColumnHeaderConverter))]
    public class TableTextBoxColumnHeader : TableColumnHeader
    {
        /// <summary>
        /// Current editing phase; MouseMove, MouseUp, Commit, EditEnd and textBox_Leave all branch
        /// on it.
        /// </summary>
        private EditStates editState;

        /// <summary>
        /// The one text box reused for every row of this column; created in InitializeSubControl,
        /// parented to View on first ShowEditor, detached and disposed in Dispose.
        /// </summary>
        private TableViewTextBox edit;
        /// <summary>
        /// Element of an array cell value being edited, or -1 when the whole value is edited;
        /// written only by StandbyEditor.
        /// </summary>
        private int editValueIndex = -1;
        /// <summary>
        /// Output of OutlineViewUtility.GetFormatText in GetTextBoxSettingInfo; it is kept between
        /// calls and fed to string.Format with the cell's values.
        /// </summary>
        private string formatText = string.Empty;
        /// <summary>
        /// Text that ShowEditor puts into the box when the box opens for an editable cell.
        /// </summary>
        private string editText = string.Empty;
        /// <summary>
        /// When false, ShowEditor puts the caret at the end of the text; BeginCellEdit clears it
        /// only around its own ShowEditor call.
        /// </summary>
        private bool isSelectAll = true;

        /// <summary>
        /// Bounds of the cell when editing last started; used for repaint bands and as the box
        /// rectangle for plain string cells.
        /// </summary>
        private Rectangle cellBounds = Rectangle.Empty;
        /// <summary>
        /// Rectangle ShowEditor gives the box; StandbyEditor grows it by one pixel on each side
        /// when the view shows the focused cell.
        /// </summary>
        private Rectangle textBoxBounds = Rectangle.Empty;

        /// <summary>
        /// Mouse point of the last applied drag change; the next drag delta is measured from here.
        /// </summary>
        private Point oldDragEditPoint = Point.Empty;

        /// <summary>TableView のテキストボックスを初期化します。</summary>
        public TableTextBoxColumnHeader()
        {
            // Every constructor ends here, so edit is non-null until Dispose.
            InitializeSubControl();
        }

        /// <summary>指定したイメージ リストのインデックスを使用して、TableView のテキストボックスを初期化します。</summary>
        /// <param name="imageIndex">列テキストに表示されるイメージリストのイメージを表すゼロから始まるインデックス。</param>
        public TableTextBoxColumnHeader(int imageIndex)
            : base(imageIndex)
        {
            InitializeSubControl();
        }

        /// <summary>指定したテキスト ラベルを使用して TableView のテキストボックスを初期化します。</summary>
        /// <param name="text">列見出しに表示するテキスト。</param>
        public TableTextBoxColumnHeader(string text)
            : base(text)
        {
            InitializeSubControl();
        }

        /// <summary>指定したテキスト ラベルとイメージ リストのインデックスを使用して、 TableView のテキストボックスを初期化します。</summary>
        /// <param name="text">列見出しに表示するテキスト。</param>
        /// <param name="imageIndex">列テキストに表示されるイメージリストのイメージを表すゼロから始まるインデックス。</param>
        public TableTextBoxColumnHeader(string text, int imageIndex)
            : base(text, imageIndex)
        {
            InitializeSubControl();
        }

        /// <summary>指定したテキスト ラベル、イメージ リストのインデックス、および列幅を使用して、 TableView のテキストボックスを初期化します。</summary>
        /// <param name="text">列見出しに表示するテキスト。</param>
        /// <param name="imageIndex">列テキストに表示されるイメージリストのイメージを表すゼロから始まるインデックス。</param>
        /// <param name="columnWidth">オブジェクトの指定された幅。</param>
        public TableTextBoxColumnHeader(string text, int imageIndex, int columnWidth)
            : base(text, imageIndex, columnWidth)
        {
            InitializeSubControl();
        }

        /// <summary>
        /// Creates the box and routes its end, cancel and navigation events back into this column;
        /// Leave keeps focus in the box during a text edit.
        /// </summary>
        private void InitializeSubControl()
        {
            this.edit = new TableViewTextBox();
            this.edit.EditEnd += new CancelEventHandler(this.EditEnd);
            this.edit.CancelEdit += new CancelEventHandler(this.CancelEdit);
            this.edit.NextEditorMoved += new EventHandler(this.NextEditorMoved);
            this.edit.PrevEditorMoved += new EventHandler(this.PrevEditorMoved);
            this.edit.ArrowKeyPressEditorMoved +=new KeyEventHandler(this.tableTextBoxColumnHeader_ArrowKeyPressEditorMoved);
            this.edit.Leave += new EventHandler(textBox_Leave);
            this.edit.Validating += new CancelEventHandler(textBox_Validating);
        }

        /// <summary>
        /// The base dispose runs first, then the box is taken out of its parent's controls and
        /// disposed; nulling edit stops a second Dispose from touching it again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (edit!=null)
            {
                if (edit.Parent!=null)
                {
                    edit.Parent.Controls.Remove(edit);
                    edit.Parent = null;
                }
                edit.Dispose();
                edit = null;
            }
        }

        /// <summary>
        /// Cell rectangle saved by the last Edit, WaitEdit or BeginCellEdit.
        /// </summary>
        public Rectangle CellBounds
        {
            get
            {
                return cellBounds;
            }
        }

        /// <summary>
        /// Box rectangle saved by StandbyEditor, including any one-pixel inflation.
        /// </summary>
        public Rectangle TextBoxBounds
        {
            get
            {
                return textBoxBounds;
            }
        }

        /// <summary>現在の編集タイプを取得または設定します。</summary>
        [DefaultValue(typeof(EditStates), "None")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected EditStates EditState
        {
            get { return this.editState; }
            set
            {
                // Only stores the value; changing state raises nothing by itself.
                if (this.editState != value)
                {
                    this.editState = value;
                }
            }
        }

        internal int EditValueIndex
        {
            get { return editValueIndex; }
        }

        /// <summary>編集するコントローラを取得します。</summary>
        /// <returns>編集するコントローラを表す <see cref="TableViewTextBox" />。</returns>
        [Browsable(false)]
        [Description("編集するコントローラを取得します。")]
        [DefaultValue(null)]
        public TableViewTextBox TextBox
        {
            get { return this.edit; }
        }

        // abort any editing in the column
        protected internal virtual void ConcedeFocus()
        {
            edit.Bounds = Rectangle.Empty;
            edit.Visible = false;
        }

        /// <summary>
        /// Ends the visible edit: the view's editing status is reset, focus goes back to the view
        /// if the box had it, and the row band under the cell is repainted.
        /// </summary>
        protected void HideEditBox()
        {
            // Read before anything else, because View.Focus and hiding the box both change which
            // control has focus.
            bool isEditBoxFocused = edit.Focused;

            if (View.Editing != EnumEditStatus.None)
            {
                View.Editing = EnumEditStatus.None;
            }

            if (isEditBoxFocused && View != null && View.CanFocus && !View.Focused)
            {
                View.Focus();
            }

            if (edit.Visible)
            {
                edit.Visible = false;
                if (View != null)
                {
                    // The repaint band is the full width of the rows area at the cell's height;
                    // Update paints it at once so the hidden box leaves no trace.
                    Rectangle r = View.RowsRect;
                    r.Y = cellBounds.Y;
                    r.Height = cellBounds.Height;
                    View.Invalidate(r);
                    View.Update();
                }
            }
        }

        /// <summary>
        /// The box first gets the cell's current value as text (null for DBNull); a non-null
        /// displayText replaces it only when the box is editable.
        /// </summary>
        protected internal virtual void UpdateUI(TableViewRow source, string displayText)
        {
            edit.Text = GetText(GetColumnValueAtRow(source));
            if (!edit.ReadOnly && displayText != null)
            {
                edit.Text = displayText;
            }
        }

        /// <summary>
        /// Beyond the base checks, editing is allowed only if the hit test under the current mouse
        /// position in GetTextBoxSettingInfo succeeds.
        /// </summary>
        public override bool CanEdit(TableViewRow source, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
        {
            if (!base.CanEdit(source, bounds, readOnly, displayText, cellIsVisible))
            {
                return false;
            }

            // Cursor.Position is in screen coordinates; the hit test needs View client
            // coordinates.
            Point pt = View.PointToClient(Cursor.Position);
            Rectangle ctrlRect = Rectangle.Empty;
            int valueIndex = 0;
            string str = string.Empty;
            // valueIndex starts at 0 here, so a failed element hit on an array still yields true;
            // the editing paths start at -1 instead.
            return GetTextBoxSettingInfo(source, bounds, pt, ref str, ref ctrlRect, ref valueIndex);
        }

        /// <summary>
        /// Hit-test form: finds the value under pt, sets controlRect to where the box goes and
        /// replaces displayText with the text to edit. It returns false only when valueIndex ends
        /// at -1.
        /// </summary>
        internal bool GetTextBoxSettingInfo(TableViewRow source, Rectangle bounds, Point pt, ref string displayText, ref Rectangle controlRect, ref int valueIndex)
        {
            TableViewRow.TableViewCell cell = source.Cells[Index];
            bool isArray = cell.Value is Array;
            controlRect = bounds;
            //フォーマットの取得
            string f = cell.Format;
            if (string.IsNullOrEmpty(cell.Format))
            {
                // With no explicit format, arrays get a generated format sized to their length and
                // scalars get "{0}".
                f = isArray ? OutlineViewUtility.GenerateFormatText(((Array)cell.Value).Length) : "{0}";
            }
            if (cell.Value == null || cell.Value is string)
            {
                // Null or string values with a bare "{0}" format on a non-numeric cell use the
                // whole cell, moved right 2 and narrowed 1; no text measuring is needed.
                if (string.Equals(f, "{0}") && !(cell is TableViewRow.NumericTableViewCell))
                {
                    controlRect = this.cellBounds;
                    controlRect.X += 2;
                    controlRect.Width -= 1;
                    valueIndex = 0;
                    return true;
                }
            }

            // The alignment offset uses the column width minus any small image; the x position is
            // made relative to where the text starts, and GetTextIndex gives the character under
            // it.
            int offset = GetAlignOffset(displayText, cell);
            int ix = OutlineViewUtility.GetTextIndex(displayText, View.Font, new Point(pt.X - bounds.X - offset, 0));
            // For arrays, a negative character index means the point is off the text, so nothing
            // is chosen and valueIndex keeps the caller's value.
            if (ix >= 0 || !isArray)
            {
                int textIndex = 0;
                bool isEditedText = cell.Value is Array;
                object[] paramArray = null;
                if (isEditedText)
                {
                    paramArray = new object[((Array)cell.Value).Length];
                    ((Array)cell.Value).CopyTo(paramArray, 0);
                }
                else
                {
                    // A scalar is wrapped as a one-element array with index 0, and ix = -1 tells
                    // GetFormatText to choose no element by position.
                    paramArray = new object[] { cell.Value };
                    valueIndex = 0;
                    ix = -1;
                }

                // On success, textIndex is used below as the length of the text before the chosen
                // value, and formatText as the format for it.
                if (OutlineViewUtility.GetFormatText(displayText, f, paramArray, ix, ref valueIndex, ref textIndex, ref formatText))
                {
                    try
                    {
                        // The width of the text before the value gives the value's x position in
                        // the cell.
                        SizeF size = View.GetTextSize(displayText.Substring(0, textIndex), View.Font);
                        displayText = string.Format(formatText, paramArray);
                        if (isEditedText)
                        {
                            // Array element: the box starts 4 pixels left of the element and is
                            // the text width plus 10 pixels wide.
                            controlRect = new Rectangle((int)(bounds.X + offset + size.Width - 4f), bounds.Y,
                                View.GetTextSize(displayText, View.Font).Width + 10, bounds.Height);
                        }
                        else
                        {
                            // Scalar: the whole cell, shifted right by one pixel and one pixel
                            // narrower.
                            controlRect = new Rectangle(controlRect.X + 1,
                                bounds.Y,
                                controlRect.Width - 1, bounds.Height);
                        }
                        object value = paramArray[valueIndex];
                        // Value types whose text starts with '0' not followed by '.' lose leading
                        // zeros. The loop runs length minus 1 times, so one character always
                        // remains. "007" becomes "7", "00" becomes "0", and "0" and "0.5" are
                        // unchanged.
                        if (value != null && value.GetType().IsValueType
                            && displayText.IndexOf('0') == 0
                            && displayText.IndexOf('.') != 1)
                        {
                            int ilen = displayText.Length;
                            while (ilen-- > 1)
                            {
                                if (displayText.IndexOf('0') == 0)
                                {
                                    displayText = displayText.Substring(1);
                                }
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        // If measuring or stripping throws, displayText is rebuilt from the format
                        // without stripping and the earlier controlRect is kept.
                        displayText = string.Format(formatText, paramArray);
                    }
                }
            }

            // -1 means no value was chosen, so no box can be placed.
            if (valueIndex == -1)
                return false;

            return true;
        }

        /// <summary>
        /// Index form for callers that already know the element; placement matches the hit-test
        /// form, without leading-zero stripping or the exception fallback.
        /// </summary>
        internal bool GetTextBoxSettingInfo(TableViewRow source, Rectangle bounds, int valueIndex, ref string displayText, ref Rectangle controlRect)
        {
            TableViewRow.TableViewCell cell = source.Cells[Index];
            controlRect = bounds;
            bool isArray = cell.Value is Array;
            //フォーマットの取得
            string f = cell.Format;
            if (string.IsNullOrEmpty(cell.Format))
            {
                f = isArray ? OutlineViewUtility.GenerateFormatText(((Array)cell.Value).Length) : "{0}";
            }

            if (cell.Value == null || cell.Value is string)
            {
                if (string.Equals(f, "{0}") && !(cell is TableViewRow.NumericTableViewCell))
                {
                    controlRect = this.cellBounds;
                    controlRect.X += 2;
                    controlRect.Width -= 1;
                    valueIndex = 0;
                    return true;
                }
            }

            int textIndex = 0;
            object[] paramArray = null;
            if (isArray)
            {
                paramArray = new object[((Array)cell.Value).Length];
                ((Array)cell.Value).CopyTo(paramArray, 0);
            }
            else
            {
                paramArray = new object[] { cell.Value };
                // Only the local copy is reset; the caller's index is unchanged, so a non-negative
                // index is expected only for array values (ShowEditor casts to Array when it is).
                valueIndex = 0;
            }

            if (OutlineViewUtility.GetFormatText(displayText, f, paramArray, valueIndex, ref textIndex, ref formatText))
            {
                int offset = GetAlignOffset(displayText, cell);
                SizeF size = View.GetTextSize(displayText.Substring(0, textIndex), View.Font);
                displayText = string.Format(formatText, paramArray);
                if (isArray)
                {
                    controlRect = new Rectangle((int)(bounds.X + offset + size.Width - 4f), bounds.Y,
                        View.GetTextSize(displayText, View.Font).Width + 10, bounds.Height);
                }
                else
                {
                    controlRect = new Rectangle(controlRect.X + 1,
                        bounds.Y,
                        controlRect.Width - 1, bounds.Height);
                }
            }
            if (valueIndex == -1)
                return false;

            return true;
        }

        /// <summary>
        /// Alignment offset over the full column width, without the small-image deduction made by
        /// the overload below.
        /// </summary>
        private int GetAlignOffset(string displayText)
        {
            int offset = OutlineViewUtility.GetTextAlignXOffset(displayText, View.Font, this.Width, 0, this.TextAlign);
            return offset;
        }

        private int GetAlignOffset(string displayText, TableViewRow.TableViewCell cell)
        {
            int offset = OutlineViewUtility.GetTextAlignXOffset(displayText, View.Font, this.Width - View.GetSmallImageOffset(cell), 0, this.TextAlign);
            return offset;
        }

        /// <summary>
        /// Prepares the editor in Standby without showing it and always returns None; only a
        /// non-None base result is passed through.
        /// </summary>
        internal override EnumEditStatus WaitEdit(TableViewRow source, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible, params int[] valueIndexes)
        {
            EnumEditStatus ret = EnumEditStatus.None;
            ret = base.WaitEdit(source, bounds, readOnly, displayText, cellIsVisible, valueIndexes);
            if (ret != EnumEditStatus.None)
            {
                return ret;
            }

            // Both the passed flag and the column's own ReadOnly block editing.
            if (readOnly || this.ReadOnly)
            {
                return EnumEditStatus.None;
            }

            this.cellBounds = bounds;
            string editingText = this.GetEditingText(source.Cells[this.Index].Format, source);
            // Only the first index in valueIndexes is used.
            int editValueIndex = valueIndexes != null ? valueIndexes[0] : -1;
            Rectangle ctrlRect = Rectangle.Empty;

            if (valueIndexes == null)
            {
                Point pt = View.PointToClient(Cursor.Position);
                if (!this.GetTextBoxSettingInfo(source, bounds, pt, ref editingText, ref ctrlRect, ref editValueIndex))
                {
                    return EnumEditStatus.None;
                }

                // After a hit test, scalars get -1 so ShowEditor and Commit treat the value as a
                // whole.
                editValueIndex = source.Cells[Index].Value is Array ? editValueIndex : -1;
            }
            else
            {
                if (!this.GetTextBoxSettingInfo(source, bounds, editValueIndex, ref editingText, ref ctrlRect))
                {
                    return EnumEditStatus.None;
                }
            }

            // Order matters: the row, text and bounds are stored before the state becomes Standby,
            // because MouseUp and MouseMove read them in that state.
            this.StandbyEditor(source, editingText, ctrlRect, editValueIndex);
            this.EditState = EditStates.Standby;
            View.SetCurrentEditor(this.edit);

            return EnumEditStatus.None;
        }

        /// <summary>
        /// Starts a mouse-driven edit if the view's BeginCellEdit event allows it. With explicit
        /// indexes the box opens at once; otherwise MouseUp opens it if the view's editing status
        /// is EditStandby and the row is the same, or MouseMove turns the press into a drag edit.
        /// </summary>
        public override EnumEditStatus Edit(TableViewRow source, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible, params int[] valueIndexes)
        {
            if (readOnly || this.ReadOnly)
            {
                return EnumEditStatus.None;
            }

            TableViewRow.TableViewCell currentCell = source.Cells[Index];
            if (View.raise_BeginCellEdit(currentCell))
            {
                EnumEditStatus ret = EnumEditStatus.None;
                ret = base.Edit(source, bounds, readOnly, displayText, cellIsVisible, valueIndexes);
                if (ret != EnumEditStatus.None)
                {
                    return ret;
                }

                this.cellBounds = bounds;
                string editingText = this.GetEditingText(currentCell.Format, source);
                int editValueIndex = valueIndexes != null ? valueIndexes[0] : -1;
                Rectangle ctrlRect = Rectangle.Empty;

                if (valueIndexes == null)
                {
                    Point pt = View.PointToClient(Cursor.Position);
                    if (!this.GetTextBoxSettingInfo(source, bounds, pt, ref editingText, ref ctrlRect, ref editValueIndex))
                    {
                        return EnumEditStatus.None;
                    }

                    editValueIndex = source.Cells[Index].Value is Array ? editValueIndex : -1;
                }
                else
                {
                    if (!this.GetTextBoxSettingInfo(source, bounds, editValueIndex, ref editingText, ref ctrlRect))
                    {
                        return EnumEditStatus.None;
                    }
                }

                this.StandbyEditor(source, editingText, ctrlRect, editValueIndex);
                this.EditState = EditStates.Standby;
                if (valueIndexes != null)
				{
                    ShowEditor();
				}
                View.SetCurrentEditor(this.edit);

                return EnumEditStatus.EditStandby;
            }

            // When the event refuses, both this column and the view go back to not editing.
            this.EditState = EditStates.None;
            View.Editing = EnumEditStatus.None;
            return EnumEditStatus.None;
        }

        /// <summary>
        /// Opens the box at once with startText for the whole value, with the caret placed after
        /// it. Returns true only if the box was shown.
        /// </summary>
        public bool BeginCellEdit(TableViewRow.TableViewCell cell, string startText)
        {
            if (cell.ReadOnly || this.ReadOnly)
			{
				return false;
			}

            if (View.raise_BeginCellEdit(cell))
            {
                TableViewRow source = cell.Owner;
                Rectangle bounds = View.GetEditorBounds(source, cell.Index, cell);
                bool cellIsVisible = true;
                int[] valueIndexes = null;
                bool readOnly = cell.ReadOnly;
                string textValue = startText;
                // The base edit runs with bounds from View.GetEditorBounds; any non-None result
                // abandons this edit.
                EnumEditStatus ret = base.Edit(source, bounds, readOnly, textValue, cellIsVisible, valueIndexes);
                if (ret != EnumEditStatus.None)
                {
                    return false;
                }

                this.cellBounds = bounds;
                string editingText = this.GetEditingText(cell.Format, source);
                int editValueIndex = -1;
                Rectangle ctrlRect = Rectangle.Empty;
                Point pt = View.PointToClient(Cursor.Position);
                // The hit test still uses the live cursor position, and its failure stops the edit
                // even though -1 is then passed on as the index.
                if (!this.GetTextBoxSettingInfo(source, bounds, pt, ref editingText, ref ctrlRect, ref editValueIndex))
                {
                    return false;
                }

                View.SetEditInfo(source, this.Index, EnumEditStatus.Editing);
                this.StandbyEditor(source, startText, ctrlRect, -1);
                this.EditState = EditStates.Standby;
                // Turning off select-all puts the caret after startText; the flag is restored so
                // later ShowEditor calls select as usual.
                isSelectAll = false;
                ShowEditor();
                isSelectAll = true;
                View.SetCurrentEditor(this.edit);

                return true;
            }
            else
            {
                this.EditState = EditStates.None;
                View.Editing = EnumEditStatus.None;
                return false;
            }
        }

        /// <summary>
        /// Stores everything ShowEditor needs. Example: with ShowFocusedCell, (10,5,100,20) becomes
        /// (9,4,102,22).
        /// </summary>
        void StandbyEditor(TableViewRow row, string editorText, Rectangle bounds, int valueIndex)
        {
            this.SetEditRow(row);
            this.editText = editorText;
            this.editValueIndex = valueIndex;
            this.textBoxBounds = bounds;

            if (View.ShowFocusedCell)
            {
                this.textBoxBounds.Inflate(1, 1);
            }
        }

        /// <summary>
        /// Asks the view's BeginCellEdit event again, then fills, places and focuses the box and
        /// moves to TextEdit. If the event refuses, the state is left unchanged.
        /// </summary>
        protected override void ShowEditor()
        {
            base.ShowEditor();
            TableViewRow.TableViewCell currentCell = editRow.Cells[Index];
            if (View.raise_BeginCellEdit(currentCell))
            {
                this.edit.ReadOnly = currentCell.ReadOnly || this.ReadOnly;
                this.edit.Bounds = this.textBoxBounds;
                if (this.edit.Parent == null)
                {
                    this.edit.Parent = View;
                }
                this.edit.Text = this.editText;
                // Read-only boxes notify the view, leave edit-or-navigate mode and show the cell's
                // displayed text instead of editText.
                if (this.edit.ReadOnly)
                {
                    View.ColumnStartedEditing(this.cellBounds);
                    this.edit.IsInEditOrNavigateMode = false;
                    this.edit.Text = currentCell.Text;
                }

                // The box is given the single element being edited, or the whole value;
                // editValueIndex >= 0 requires the cell value to be an Array.
                this.edit.TextFilterType = editValueIndex >= 0 ? ((Array)currentCell.Value).GetValue(editValueIndex) : currentCell.Value;
                this.edit.TextAlign = HorizontalAlignment.Left;

                if(!this.edit.ReadOnly)
                {
                    // The starting text is recorded only for editable boxes.
                    this.oldValue = this.edit.Text;   
                }

                if (!isSelectAll)
                {
                    this.edit.SelectionStart = this.edit.Text.Length;
                }

                this.edit.Visible = true;
                this.edit.BringToFront();
                this.edit.Focus();
                // Focus can raise events that hide the box, so visibility is checked again before
                // repainting.
                if (this.edit.Visible)
                {
                    View.Invalidate(this.edit.Bounds);
                }
                this.EditState = EditStates.TextEdit;
                View.Editing = EnumEditStatus.Editing;
            }
        }

        internal virtual string GetDisplayText(object value)
        {
            return GetText(value);
        }

        /// <summary>
        /// DBNull maps to null and null maps to an empty string; anything else uses ToString.
        /// </summary>
        private string GetText(object value)
        {
            if (value is DBNull)
            {
                return null;
            }

            return value == null ? string.Empty : value.ToString();
        }

        private void PrevEditorMoved(object sender, EventArgs e)
        {
            EditorMoved(EditorMoveStates.Prev);
        }
        private void NextEditorMoved(object sender, EventArgs e)
        {
            EditorMoved(EditorMoveStates.Next);
        }
        /// <summary>
        /// Arrow keys move the editor only when the view is an OutlineView with ShowFocusedCell
        /// set; other keys are ignored.
        /// </summary>
        void tableTextBoxColumnHeader_ArrowKeyPressEditorMoved(object sender, KeyEventArgs e)
        {
            if (View is OutlineView)
            {
                OutlineView ov = (OutlineView)View;
                if (ov.ShowFocusedCell)
                {
                    switch (e.KeyData)
                    {
                        case Keys.Up:
                            EditorMoved(EditorMoveStates.Up);
                            break;
                        case Keys.Down:
                            EditorMoved(EditorMoveStates.Down);
                            break;
                        case Keys.Left:
                            EditorMoved(EditorMoveStates.Left);                            
                            break;
                        case Keys.Right:
                            EditorMoved(EditorMoveStates.Right);
                            break;
                    }
                }                    
            }
        }

        /// <summary>
        /// The row is taken before EditEnd, which clears it. The move is raised only without
        /// standard tabbing and when the state is no longer TextEdit, so a failed commit that
        /// DataError did not cancel keeps the editor in place.
        /// </summary>
        void EditorMoved(EditorMoveStates state)
        {
            TableViewRow oldranRow = editRow;
            EditEnd(this, new CancelEventArgs());
            if (View.StanderdTab == false && this.EditState != EditStates.TextEdit)
            {
                if (oldranRow is OutlineViewRow)
                {
                    View.OnEditorMoveInternal(new OutlineViewEditorMoveEventArgs((OutlineViewRow)oldranRow, Index, editValueIndex, state));
                }
                else
                {
					View.OnEditorMoveInternal(new TableViewEditorMoveEventArgs(oldranRow, Index, editValueIndex, state));
				}
            }
        }

        /// <summary>
        /// A text edit is committed first. If the state is still TextEdit afterward, the commit
        /// failed and the box stays open; otherwise the box is hidden and the row cleared. EditCell
        /// is cleared in both cases.
        /// </summary>
        protected override void EditEnd(object sender, CancelEventArgs e)
        {
            if (this.EditState == EditStates.TextEdit)
            {
                this.Commit();
            }

            if (this.EditState != EditStates.TextEdit)
            {
                this.HideEditBox();
                base.EditEnd(sender, e);
                this.SetEditRow(null);
            }

            this.EditCell = null;
        }

        /// <summary>
        /// The state is set to None before hiding, so the Leave caused by refocusing the view hides
        /// the box instead of refocusing it.
        /// </summary>
        public override void CancelEdit()
        {
            this.EditState = EditStates.None;
            this.HideEditBox();
            base.CancelEdit();
            this.SetEditRow(null);
        }

        protected override void CancelEdit(object sender, CancelEventArgs e)
        {
            this.EditState = EditStates.None;
            this.HideEditBox();
            base.CancelEdit(sender, e);
            this.SetEditRow(null);
        }

        void SetOldDragEditPoint(Point pt)
        {
            this.oldDragEditPoint = pt;
        }

        /// <summary>
        /// The new value is the old value plus delta times the cell's increment, where delta is the
        /// old Y minus the new Y, so dragging up increases it. Ctrl halves the increment (decimal 5
        /// with scale 1 is 0.5). Example: increment 2 and a 3-pixel upward drag add 6, or 3 with
        /// Ctrl. RoundValue then applies. The anchor moves only when a change was made.
        /// </summary>
        object GetDragEditNewValue(object oldValue, Point pt)
        {
            object returnValue = oldValue;
            if (oldValue != null)
            {
                // The edited cell must be a NumericTableViewCell here, or the cast throws.
                TableViewRow.NumericTableViewCell cell = (TableViewRow.NumericTableViewCell)editRow.Cells[this.Index];
                decimal increment = Convert.ToDecimal(cell.Increment);

                if (OutlineViewUtility.IsCtrlKeyPressed)
                {
                    increment = increment * new decimal(5, 0, 0, false, 1);
                }

                int delta = oldDragEditPoint.Y - pt.Y;
                decimal kaer = delta != 0 && increment != new decimal(0) ? (((decimal)delta) * increment) : new decimal(0);
                if (kaer != new decimal(0))                
                {
                    decimal val = Convert.ToDecimal(oldValue) + kaer;
                    returnValue = cell.RoundValue(val, editValueIndex);
                    oldDragEditPoint = pt;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Live drag update: the changed value, with the element replaced for arrays, goes through
        /// the view's changing event with the drag flag set, and is written unless the event
        /// cancels it.
        /// </summary>
        void DoDragValueChanging(Point location)
        {
            if (editRow != null)
            {
                TableViewRow.NumericTableViewCell cell = (TableViewRow.NumericTableViewCell)editRow.Cells[this.Index];
                object oldValue = cell.GetValue(editValueIndex >= 0 ? new int[] { editValueIndex } : null);

                if (oldValue != null)
                {
                    object newValue = GetDragEditNewValue(oldValue, location);
                    if (!object.Equals(oldValue, newValue))
                    {
                        object changedValue = ReplaceToChangedValue(cell.Value, newValue, editValueIndex);
                        OutlineViewCellChangeEventArgs e = new OutlineViewCellChangeEventArgs(editRow, Index, changedValue, true);
                        View.OnCellChangingInternal(e);
                        if (!e.CancelEdit)
                        {
                            cell.Value = e.NewValue;
                        }

                        // The repaint widens the cell left over its small image and inflates it.
                        // Example: X 50, width 80 and offset 16 give X 34, width 96, then X 32,
                        // width 100.
                        Rectangle rc = cellBounds;
                        int offset = View.GetSmallImageOffset(cell);
                        rc.X = rc.X - offset;
                        rc.Width = rc.Width + offset;
                        rc.Inflate(2, 1);
                        View.Invalidate(rc);
                    }
                }
            }
        }

        /// <summary>
        /// Ends a drag by committing the final value through Commit(object) while still in
        /// DragEdit, then resets the view status, EditState and EditCell whatever happened.
        /// </summary>
        void DoDragValueChanged(Point location)
        {
            int colIndex = this.Index;
            // Guards both the column index and the cell type before the numeric cast.
            if (editRow != null && colIndex < editRow.Cells.Count && editRow.Cells[colIndex] is TableViewRow.NumericTableViewCell)
            {
                TableViewRow.NumericTableViewCell cell = (TableViewRow.NumericTableViewCell)editRow.Cells[colIndex];
                object oldValue = cell.GetValue(editValueIndex >= 0 ? new int[] { editValueIndex } : null);

                if (oldValue != null)
                {
                    object newValue = GetDragEditNewValue(oldValue, location);
                    object changedValue = ReplaceToChangedValue(cell.Value, newValue, editValueIndex);
                    this.Commit(changedValue);
                    View.Invalidate(this.textBoxBounds);
                }
            }

            if (View.Editing != EnumEditStatus.None)
            {
                View.Editing = EnumEditStatus.None;
            }

            this.EditState = EditStates.None;
            this.EditCell = null;
        }

        /// <summary>
        /// For numeric cells, rounding cells pass the edited element through RoundValue, and other
        /// cells must pass Validate. An out-of-range value throws ArgumentOutOfRangeException,
        /// which Commit reports as a commit error. An array with index -1 is returned unchanged.
        /// </summary>
        object EditedNumericValueRoundedRange(TableViewRow.NumericTableViewCell cell, object newValue)
        {
            if (cell.Round)
            {
                object singleValue = newValue is Array ? (editValueIndex >= 0 ? ((Array)newValue).GetValue(editValueIndex) : null) : newValue;
                if (singleValue != null)
                {
                    singleValue = cell.RoundValue(singleValue, editValueIndex);
                    if (newValue is Array)
                    {
                        ((Array)newValue).SetValue(singleValue, editValueIndex);
                    }
                    else
                    {
                        newValue = singleValue;
                    }
                }
            }
            else
            {
                object singleValue = newValue is Array ? (editValueIndex >= 0 ? ((Array)newValue).GetValue(editValueIndex) : null) : newValue;
                if (singleValue != null)
                {
                    if (!cell.Validate(singleValue, editValueIndex))
                    {
                        throw new ArgumentOutOfRangeException("Value", singleValue, string.Empty);
                    }
                    if (newValue is Array)
                    {
                        ((Array)newValue).SetValue(singleValue, editValueIndex);
                    }
                    else
                    {
                        newValue = singleValue;
                    }
                }
            }

            return newValue;
        }

        /// <summary>
        /// Validation of the box is not used; values are checked in Commit.
        /// </summary>
        private void textBox_Validating(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Leaving the box during a text edit pulls focus back into it; in any other state the box
        /// is hidden.
        /// </summary>
        private void textBox_Leave(object sender, EventArgs e)
        {
            if (EditState == EditStates.TextEdit)
            {
                edit.Focus();
            }
            else
            {
                HideEditBox();
            }
        }

        /// <summary>
        /// Returns a new object array with just the edited element replaced, for example [1,2,3]
        /// with index 1 and "9" gives [1,"9",3]. A negative index returns newValue alone, and a
        /// non-negative index on a non-array throws ArgumentException.
        /// </summary>
        private object ReplaceToChangedValue(object originalValue, object newValue, int editPramIndex)
        {
            object changedValue = null;
            if (editPramIndex >= 0)
            {
                if (!(originalValue is Array))
                {
                    throw new System.ArgumentException();
                }

                Array arry = (Array)originalValue;
                object[] ary = new object[arry.Length];
                int i = 0;
                foreach (object obj in arry)
                {
                    ary[i] = (i == editPramIndex) ? newValue : obj;
                    i++;
                }
                changedValue = ary;
            }
            else
            {
                changedValue = newValue;
            }
            return changedValue;
        }

        /// <summary>
        /// Source of the committed text; derived columns can supply different text.
        /// </summary>
        protected virtual string GetEditedText()
        {
            return this.TextBox.Text;
        }

        /// <summary>
        /// Puts the edited text into the cell's value, then formats the whole value back to one
        /// string, so editing one element still yields text for all elements.
        /// </summary>
        private string ChangeText(string txt, int valueIndex)
        {
            TableViewRow.TableViewCell currentCell = editRow.Cells[this.Index];
            object changedValue = ReplaceToChangedValue(currentCell.Value, txt, valueIndex);
            txt = OutlineViewUtility.ConvertToString(currentCell.Format, changedValue);
            return txt;
        }

        protected override bool Commit()
        {
            return Commit(null);
        }

        /// <summary>
        /// TextEdit converts the box text (merged into the full value), then rounds or validates
        /// numeric cells. DragEdit converts the supplied value. Other states only reset to None.
        /// Errors raise DataError; if it is cancelled the state becomes None, otherwise it stays as
        /// before and false is returned.
        /// </summary>
        protected bool Commit(object newValue)
        {
            bool commitSucceeded = true;
            EditStates oldEditState = this.EditState;
            // default context and exception
            TableViewDataErrorContexts context = TableViewDataErrorContexts.InitialValueRestoration;
            Exception exception = null;
            object cv = null;
            try
            {
                switch (this.EditState)
                {
                    case EditStates.TextEdit:
                        // In a text edit the raw box text replaces the argument, so DataError
                        // reports what the user typed.
                        newValue = edit.Text;
                        {
                            string changedText = ChangeText(this.GetEditedText(), editValueIndex);
                            cv = ConvertEditedCellValue(this.editRow, changedText);
                        }
                        if (editRow.Cells[this.Index] is TableViewRow.NumericTableViewCell)
                        {
                            cv = EditedNumericValueRoundedRange((TableViewRow.NumericTableViewCell)editRow.Cells[this.Index], cv);
                        }
                        break;
                    case EditStates.DragEdit:
                        {
                            cv = ConvertEditedCellValue(this.editRow, newValue);
                        }
                        break;
                }
            }
            catch (ScanExeption sex)
            {
                exception = sex;
            }
            catch (InvalidCastException iex)
            {
                context = TableViewDataErrorContexts.InitialValueRestoration;
                exception = iex;
            }
            catch (NullReferenceException nex)
            {
                context = TableViewDataErrorContexts.Commit;
                exception = nex;
            }
            catch (ArgumentException aex)
            {
                context = TableViewDataErrorContexts.Commit;
                exception = aex;
            }
            catch (Exception ex)
            {
                context = TableViewDataErrorContexts.Commit;
                exception = ex;
            }

            if (exception != null)
            {
                TableViewDataErrorEventArgs dataErrorEventArgs = new TableViewDataErrorEventArgs(exception, new TableViewRow[] { this.editRow }, this.Index, newValue, editValueIndex, context);
                View.raise_DataError(dataErrorEventArgs);

                this.EditState = dataErrorEventArgs.Cancel ? EditStates.None : oldEditState;
                commitSucceeded = false;
            }
            else
            {
                if (cv != null)
                {
                    // A null result writes nothing; the last argument is true except for drag
                    // edits.
                    this.SetColumnValueAtRow(this.editRow, cv, this.EditState != EditStates.DragEdit);
                }
                this.EditState = EditStates.None;
            }

            // The view's editing status is cleared only when the edit actually ended.
            if (this.EditState == EditStates.None)
            {
                View.Editing = EnumEditStatus.None;
            }
            return commitSucceeded;
        }

		/// <summary>
		/// Routes value changes through the view's changing event and writes args.NewValue to
		/// args.ColumnIndex, raising the changed event, only when the change is not cancelled.
		/// </summary>
		protected override void OnNotifyValueChanged(TableViewRow source, int cellIndex, object value)
		{
			bool flag = this.EditState == EditStates.DragEdit;
			OutlineViewCellChangeEventArgs args = new OutlineViewCellChangeEventArgs(source, cellIndex, value, flag);
			View.OnCellChangingInternal(args);
			if (!args.CancelEdit)
			{
				source.Cells[args.ColumnIndex].Value = args.NewValue;
				View.OnCellChangedInternal(new OutlineViewCellChangedEventArgs(args.Row, args.ColumnIndex, args.NewValue, flag));
			}
		}

        /// <summary>
        /// Works only while the view holds mouse capture. In Standby, moving more than 3 pixels on
        /// either axis from the click starts a drag edit on a drag-editable numeric cell, or else
        /// ends editing. For example, a click at (10,10) stays Standby at (13,12) but leaves it at
        /// (14,10).
        /// </summary>
        protected internal override void MouseMove(MouseEventArgs e, TableViewRow row)
        {
            base.MouseMove(e, row);
            if (View.Capture)
            {
                switch (this.EditState)
                {
                    case EditStates.Standby:
                        if (!(Math.Abs(e.X - lastClickedPoint.X) <= 3 && Math.Abs(e.Y - lastClickedPoint.Y) <= 3))
                        {
                            if (editRow.TableView == View && editRow.Cells[this.Index] is TableViewRow.NumericTableViewCell)
                            {
                                TableViewRow.NumericTableViewCell curCell = (TableViewRow.NumericTableViewCell)editRow.Cells[this.Index];
                                if (curCell.DragEditable)
                                {
                                    if (View.raise_BeginCellEdit(curCell))
                                    {
                                        this.EditState = EditStates.DragEdit;
                                        View.Editing = EnumEditStatus.Editing;
                                        SetOldDragEditPoint(e.Location);
                                    }
                                    else
                                    {
                                        this.EditState = EditStates.None;
                                        View.Editing = EnumEditStatus.None;
                                    }
                                }
                                else
                                {
                                    this.EditState = EditStates.None;
                                    View.Editing = EnumEditStatus.None;
                                }
                            }
                            else
                            {
                                this.EditState = EditStates.None;
                                View.Editing = EnumEditStatus.None;
                            }
                        }
                        break;
                    case EditStates.DragEdit:
                        DoDragValueChanging(e.Location);
                        break;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Standby opens the box only when the view is in EditStandby for this same row; a drag
        /// edit is finalized and ended. The base handler runs last in every case.
        /// </summary>
        protected internal override void MouseUp(MouseEventArgs e, TableViewRow row)
        {
            switch (this.EditState)
            {
                case EditStates.Standby:
                    {
                        if (View.Editing == EnumEditStatus.EditStandby && Object.Equals(editRow, row))
                        {
                            ShowEditor();
                        }
                    }
                    break;
                case EditStates.DragEdit:
                    {
                        this.DoDragValueChanged(e.Location);
                        base.EditEnd(this, new CancelEventArgs());
                    }
                    break;
            }
            base.MouseUp(e, row);
        }

        /// <summary>
        /// The box is removed from the previous view's controls before the owner changes;
        /// ShowEditor parents it to the new view when it is next shown.
        /// </summary>
        protected override void AddOwner(TableView view)
        {
            if (View != null && View.Controls.Contains(edit))
            {
                View.Controls.Remove(edit);
            }

            base.AddOwner(view);
        }

        /// <summary>
        /// None: not editing; Standby: editor prepared, waiting for mouse up or drag; DragEdit:
        /// value follows mouse drag; TextEdit: box visible and editable.
        /// </summary>
        protected enum EditStates
        {
            None,
            Standby,
            DragEdit,
            TextEdit,
        }
    }
}
