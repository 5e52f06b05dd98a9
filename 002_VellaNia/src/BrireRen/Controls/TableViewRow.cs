/*
 * Models one row of a table-style view and the cells it holds, keeps the row in step with its
 * first cell, and drives in-place cell editing. A TableViewRow owns a TableViewCellCollection, and
 * adding a cell through it makes the row the cell's owner. The row's Value, Format, ImageIndex,
 * ReadOnly and colors are mirrored into Cells[0], and the cell mirrors most of them back; each
 * side stops when it sees an equal value. When a ModelIndex is attached, cell values and whole
 * cell sets are fetched from the TableView through callbacks on first read. Editing runs Edit,
 * then ShowEditor, then EditEnd or CancelEdit, where Commit reads the editor through a reflected
 * property, converts the result and raises change or data-error events; NumericTableViewCell adds
 * range checks and clamping done in decimal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using VellaNia.BrireRen.Controls.OutlineViewInternal;
using VellaNia.BrireRen.Utilities;
using System.Reflection;

namespace VellaNia.BrireRen.Controls
{
	/// <summary>
	/// OutlineViewのアイテムを表現するクラスです。
	/// </summary>
    [DesignTimeVisible(false),
    TypeConverter("TableViewRowConverter"),
    ToolboxItem(false),
    DefaultProperty("Text")]
    public class TableViewRow : Component, ICloneable, IBindableComponent, INotifyPropertyChanged
    {
        /// <summary>
        /// TableViewRow.TableViewCell クラスの新しいインスタンスを初期化します。
        /// </summary>
        [DesignTimeVisible(false),
        ToolboxItem(false),
        DefaultProperty("Text"),
        Description("TableViewRow.TableViewCell クラスの新しいインスタンスを初期化します。")]
        public class TableViewCell : ICloneable, INotifyPropertyChanged,IDisposable
        {
            #region private instance fields

            private bool disposed = false;          // 破棄されているかの?

            /// <summary>
            /// Recorded by Edit from the bounds it is passed; HideEditBox uses its Y and Height to
            /// choose which horizontal strip of the TableView to repaint after the editor closes.
            /// </summary>
            private Rectangle cellBounds = Rectangle.Empty;     // コントロールの入っているセルの大きさ
            /// <summary>
            /// Editor rectangle computed by GetTextBoxSettingInfo and stored by StandbyEditor;
            /// ShowEditor applies it as the editor's Bounds, or uses its left edge and bottom as
            /// the pop-up point for a context menu strip.
            /// </summary>
            private Rectangle controlBounds = Rectangle.Empty;  // textBox設定用情報

            private Color backcolor = Color.Empty;  // 項目の背景色
            private Color forecolor = Color.Empty;  // 項目の前景色
            private int imageindex = -1;          // 項目に表示されるImage
            private string name = string.Empty;     // 項目の名前
            private string text = string.Empty;     // 項目に表示される文字列
            /// <summary>
            /// Captured from the editor control's Text in ShowEditor, just after the cell value has
            /// been written into the editor.
            /// </summary>
            private string oldValue;             // コントロール表示前のセルの値
            private string format = string.Empty;

            /// <summary>
            /// Cell value captured by StandbyEditor when editing begins; ShowEditor writes it into
            /// the editor's ValueMember property only when the editor does not already hold an
            /// equal value.
            /// </summary>
            private object editValue;            // 編集するデータ
            private Font font = null;              // 項目に設定されているFont
            private TableViewRow owner = null;          // 項目が所有されているTableViewRowクラスのインスタンス
            private string emptyLabel = string.Empty; // Valueが空だった場合に表示される文字列。
            private Control itemControl = null;    // 項目に配置されているコントロール
            private object tag = null;	         // ユーザが設定したデータ

            /// <summary>
            /// Guards the lazy load in the Value getter: once true, the TableView callback is not
            /// asked again for this cell until ResetValue or the row's ClearCellValue methods clear
            /// it. The Value setter also raises it whenever a non-null value is stored.
            /// </summary>
            private bool isValueSetted = false;  // Valueの値が設定されているかどうか
            private object value;

            #endregion

            #region ctor

            /// <summary>
            /// Creates an unowned cell with a null value; Clone uses it, and the collection's Add
            /// later attaches an owner through AddOwnerInternal.
            /// </summary>
            public TableViewCell()
            {
                this.tableViewCellEditorAppearance = new TableViewCellEditorAppearance(this);
            }

            /// <summary>
            /// TableViewRow.TableViewCell クラスの新しいインスタンスを初期化します。
            /// </summary>
            public TableViewCell(TableViewRow owner, object value)
            {
                // The owner is assigned before Value so the Value setter can check whether this
                // cell is the owner's first cell; during row construction the cell has not been
                // added yet, so no syncing back to the row happens here.
                this.owner = owner;
                this.Value = value;

                this.tableViewCellEditorAppearance = new TableViewCellEditorAppearance(this);
            }

            /// <summary>
            /// TableViewRow.TableViewCell クラスの新しいインスタンスを初期化します。
            /// </summary>
            public TableViewCell(TableViewRow owner, object value, int imageIndex)
            {
                this.owner = owner;
                this.Value = value;
                // Writes the field directly, so the ImageIndex setter's push to the owner row is
                // skipped for this constructor.
                imageindex = imageIndex;

                this.tableViewCellEditorAppearance = new TableViewCellEditorAppearance(this);
            }

            /// <summary>
            /// TableViewRow.TableViewCell クラスの新しいインスタンスを初期化します。
            /// </summary>
            public TableViewCell(TableViewRow owner, object value, Color foreColor, Color backColor, Font font)
            {
                // Colors and font are stored as given; Color.Empty or a null font means the
                // getters later fall back to the TableView or to system defaults.
                this.owner = owner;
                this.forecolor = foreColor;
                this.backcolor = backColor;
                this.font = font;
                this.Value = value;

                this.tableViewCellEditorAppearance = new TableViewCellEditorAppearance(this);
            }

            #endregion

            #region Dispose

            #region IDisposable Members

            public void Dispose()
            {
                // Dispose(true) followed by SuppressFinalize keeps the finalizer from running a
                // second cleanup pass after an explicit Dispose.
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            #endregion

            /// <summary>	
            /// 未使用のリソースを解放する	
            /// </summary>	
            /// <param name="disposing">trueの場合は、通常解放処理を行う		
            /// falseの場合は、ファイナライザが処理する</param>	
            protected virtual void Dispose(bool disposing)
            {
                // Drops the user data and detaches the editor control from the appearance object
                // so the cell stops referring to it.
                this.tag = null;
                this.CellEditorAppearance.Control = null;
                
                disposed = true;
            }// Dispose

            /// <summary>
            /// TableViewRow.TableViewCell クラスによるリソースが解放処理される前に、
            /// 「 Dispose の実装」にある正常に破棄されることを確認  
            /// </summary>
            ~TableViewCell()
            {
                this.Dispose(false);
            }

            #endregion

            #region public instance properties

            /// <summary>
            /// 項目のテキストの背景色を取得または設定します。
            /// </summary>
            [Category("表示"),
            DefaultValue(typeof(Color), "Window"),
            Description("項目のテキストの背景色を取得または設定します。")]
            public Color BackColor
            {
                get
                {
                    // Color.Empty means no color of its own; the fallback order is the owner row's
                    // TableView background, then SystemColors.Window, so an unset cell follows the
                    // table rather than the row's own BackColor.
                    if (backcolor.Equals(Color.Empty))
                    {
                        // 内部色が未設定の場合、所有しているにコントローラが存在するかどうか調べる。
                        if (this.owner != null)
                        {
                            if (owner.TableView != null)
                            {
                                return owner.TableView.BackColor;
                            }
                            else
                            {
                                return System.Drawing.SystemColors.Window;
                            }// if -
                        }
                        else
                        {
                            // デフォルトの値を返す。
                            return System.Drawing.SystemColors.Window;
                        }// if - else
                    }
                    else
                    {
                        return backcolor;
                    }// if - else
                }
                set
                {
                    // Unlike ForeColor, this setter does not push the color to the owner row; the
                    // row's BackColor setter is the one that writes into Cells[0].
                    if (!backcolor.Equals(value))
                    {
                        backcolor = value;
                    }
                }
            }

            /// <summary>
            /// 項目によって表示されるテキストのフォントを取得または設定します。
            /// </summary>
            [Category("表示"),
            DefaultValue(null),
            Description("項目によって表示されるテキストのフォントを取得または設定します。")]
            public Font Font
            {
                get
                {
                    // A null font inherits the TableView font when the cell is attached, otherwise
                    // Control.DefaultFont; the row's Font property reads and writes Cells[0]
                    // through this property.
                    if (this.font == null)
                    {
                        if (owner != null && owner.TableView != null)
                        {
                            return owner.TableView.Font;
                        }
                        else
                        {
                            return System.Windows.Forms.Control.DefaultFont;
                        }// if - else
                    }
                    else
                    {
                        return this.font;
                    }// if - else
                }
                set
                {
                    font = value;
                }
            }

            /// <summary>
            /// 項目のテキストの前景色を取得または設定します。
            /// </summary>
            [Category("表示"),
            DefaultValue(typeof(Color), "WindowText"),
            Description("項目のテキストの前景色を取得または設定します。")]
            public Color ForeColor
            {
                get
                {
                    // Unlike BackColor, the fallback is the owner row's ForeColor, which in turn
                    // falls back to the TableView and then SystemColors.WindowText.
                    if (forecolor.Equals(Color.Empty))
                    {
                        // 内部色が未設定の場合、所有しているにコントローラが存在するかどうか調べる。
                        if (Owner != null)
                        {
                            return Owner.ForeColor;
                        }
                        else
                        {
                            // デフォルトの値を返す。
                            return SystemColors.WindowText;
                        }// if - else

                    }
                    else
                    {
                        return forecolor;
                    }// if - else
                }
                set
                {
                    if (!forecolor.Equals(value))
                    {
                        forecolor = value;
                        
                        // Only the first cell mirrors its color to the row; the row setter writes
                        // back into this cell, which now holds an equal color and stops, so the
                        // pair does not recurse.
                        if (this.Index == 0 && Owner != null)
                        {
                            // 親のテーブルビューの前景色も変更する。
                            Owner.ForeColor = value;
                        }
                    }
                }
            }

            [Browsable(false),
            DefaultValue(null)]
            public TableViewRow Owner
            {
                get
                {
                    return owner;
                }
            }

            [DefaultValue(null),
            Category("")]
            public Control ItemControl
            {
                get
                {
                    return itemControl;
                }
                set
                {
                    // Moves the MouseDown subscription from the old control to the new one, so
                    // only the current control feeds this cell's MouseDown event; assigning the
                    // same control again changes nothing.
                    if (!object.Equals(itemControl, value))
                    {
                        if (itemControl != null)
                        {
                            itemControl.MouseDown -= new MouseEventHandler(OnMouseDown);
                        }// if

                        itemControl = value;

                        if (itemControl != null)
                        {
                            itemControl.MouseDown += new MouseEventHandler(OnMouseDown);
                        }// if
                    }// if
                }
            }

            /// <summary>
            /// Position of this cell in the owner's collection, found by reference search; -1 when
            /// the cell has no owner or is not in the list. Several setters use Index == 0 to
            /// decide whether to mirror into the row.
            /// </summary>
            public int Index
            {
                get
                {
                    int index = -1;
                    
                    if (owner != null)
                    {
                        index = owner.cells.IndexOf(this);
                    }
                    return index;
                }
            }

            /// <summary>
            /// 項目に対して表示されるイメージのインデックスを取得または設定します。
            /// </summary>
            [Category("表示"),
            DefaultValue(-1),
            Description("項目に対して表示されるイメージのインデックスを取得または設定します。")]
            public int ImageIndex
            {
                get
                {
                    return imageindex;
                }
                set
                {
                    if (imageindex != value)
                    {
                        imageindex = value;
                        
                        // セルのイメージインデックスとTableViewRowのイメージインデックスを統一化。
                        if (owner != null && Index == 0)
                        {
                            // The row's ImageIndex setter writes back into Cells[0], which already
                            // holds the same index, so the mutual update ends after one round
                            // trip.
                            owner.ImageIndex = value;
                        }// if
                    }
                }
            }

            /// <summary>
            /// TableViewCellの名前を取得または設定します。
            /// </summary>
            [DefaultValue(""),
            Category("データ"),
            Description("TableViewCellの名前を取得または設定します。")]
            public string Name
            {
                get
                {
                    return name;
                }
                set
                {
                    name = value;
                }
            }

            /// <summary>
            /// 項目に関連付けられているデータを含むオブジェクトを取得または設定します。
            /// </summary>
            [Category("データ"),
            DefaultValue(null),
            Description("項目に関連付けられているデータを含むオブジェクトを取得または設定します。")]
            public object Tag
            {
                get
                {
                    return tag;
                }
                set
                {
                    tag = value;
                }
            }

            public string Text
            {
                get
                {
                    // The formatted text is cached in text, and an empty cache means recompute, so
                    // a value whose formatted form is the empty string is converted again on every
                    // read. The Value setter, ResetText and the Text setter clear the cache.
                    if (string.IsNullOrEmpty(text))
                    {
                        try
                        {
                            text = (Value != null) ? OutlineViewUtility.ConvertToString(format, Value) : string.Empty;
                        }
                        catch (Exception ex)
                        {
                            // A conversion error is rethrown, wrapped, only for a cell that is not
                            // attached to a row inside a TableView; once attached, a failing
                            // conversion yields an empty string instead.
                            if (this.Owner == null || this.Owner.TableView == null)
                            {
                                throw new Exception("get_Text Error", ex);
                            }// if

                            text = string.Empty;
                        }
                    }
                    return text;
                }
                set
                {
                    // The cache is cleared first so the next read of Text reformats from the
                    // parsed value.
                    text = string.Empty;

                    // Parsing depends on the current value: with no value the string itself
                    // becomes the Value; otherwise the string is converted back toward the
                    // existing value's type.
                    if (this.value != null)
                    {
                        // For an array value, the existing array is handed to Scanf.Scan as its
                        // only target, with a format generated from the array length when none is
                        // set; Value itself is not reassigned on this path.
                        if (this.value is Array)
                        {
                            string formatString = this.format;
                            if (string.IsNullOrEmpty(formatString))
                            {
                                formatString = OutlineViewUtility.GenerateFormatText(((Array)this.value).Length);
                            }
                            Scanf.Scan(value, formatString, new object[] { this.value });
                        }
                        else
                        {
                            // With a format, Scanf.Scan parses into a one-slot array seeded with
                            // the old value and the result is assigned through Value, which also
                            // resyncs the owner row when this is the first cell. Without a format,
                            // Scanf.ChangeType converts the string to the runtime type of the
                            // current value.
                            if (!string.IsNullOrEmpty(format))
                            {
                                object[] results = new object[] { this.value };
                                Scanf.Scan(value, format, results);
                                Value = results[0];
                            }
                            else
                            {
                                Value = Scanf.ChangeType(value, this.value.GetType());
                            }// if - else
                        }// if - else
                    }
                    else
                    {
                        Value = value;
                    }// if - else
                }
            }

            /// <summary>
            /// Valueの値が設定されているかどうか示す値を取得または設定します。
            /// </summary>
            internal bool IsValueSetted
            {
                get
                {
                    return isValueSetted;
                }
                set
                {
                    isValueSetted = value;
                }
            }

            public object Value
            {
                // Lazy load for model-backed rows: if the value is still null and the owner row
                // has a ModelIndex, the TableView callback supplies the value, at most once per
                // reset.
                get
                {
                    // Cellの値が設定されていなくて、ModelIndexが設定されている場合。
                    if (value == null && (Owner != null && Owner.ModelIndex != null))
                    {
                        // 既に設定ずみであれば再度読み込み防止。
                        if (!isValueSetted && Owner.TableView != null)
                        {
                            // The flag is raised before the callback, so a callback that returns
                            // null or reads Value again does not trigger another request; only
                            // ResetValue or the row's clear methods re-arm the load.
                            isValueSetted = true;
                            object newValue = null;

                            // The callback fills newValue by reference; the result is stored
                            // through the setter so type tracking, cache clearing and owner
                            // syncing all run as for a normal assignment.
                            Owner.TableView.raise_SetCellValueCallback(this.Owner, this, ref  newValue);

                            Value = newValue;
                        }
                    }
                    return value;
                }
                set
                {
                    // Equal values are ignored, which is what ends the mutual updates between the
                    // row and its first cell.
                    if (!object.Equals(this.value, value))
                    {
                        this.value = value;
                        
                        // 値のタイプを設定。
                        if (value != null)
                        {
                            // ValueType keeps the type of the last non-null value, so after
                            // ResetValue it still tells editing and conversion code which type the
                            // cell expects.
                            isValueSetted = true;
                            valueType = this.value.GetType();
                        }
                        this.text = string.Empty;

                        // For the owner's first cell the row is resynced: its Format is copied,
                        // and its value field is nulled first so the row's Value setter sees a
                        // change and stores the new value; the row setter then writes back here,
                        // finds an equal value and stops.
                        if (owner != null && owner.cells.Count > 0 && this.Equals(owner.cells[0]))
                        {
                            // 編集された時にText及びValueの値を再設定。

                            this.owner.Format = this.Format;
                            this.owner.value = null;
                            this.owner.Value = this.value;
                        }// if
                    }// if
                }
            }

            /// <summary>
            /// Declared type of the cell's value; set by the Value setter, or directly so that a
            /// cell with a null value can still be edited and converted.
            /// </summary>
            private Type valueType;
            public Type ValueType
            {
                get
                {
                    return valueType;
                }
                set
                {
                    valueType = value;
                }
            }

            /// <summary>
            /// When true, edited values skip type checking and conversion: ConvertEditedCellValue
            /// returns the editor's value as is and SetColumnValueAtRow accepts it whatever its
            /// type.
            /// </summary>
            private bool allowChangeModelValueDiffer;
            public bool AllowChangeModelValueDiffer
            {
                get { return allowChangeModelValueDiffer; }
                set { allowChangeModelValueDiffer = value; }
            }

            [Category("動作"),
            DefaultValue(""),
            Description("表示するテキストのフォーマットを指定する値を取得または設定します。")]
            public string Format
            {
                get
                {
                    return format;
                }
                set
                {
                    // For the owner's first cell, the row's cached text is dropped and its Format
                    // is updated; the row setter writes back here, sees an equal string and stops.
                    if (!string.Equals(format, value))
                    {
                        this.format = value;

                        if (owner != null && this.Equals(owner.Cells[0]))
                        {
                            // セルのフォーマットをTableViewRowにも適応する。
                            owner.text = null;
                            owner.Format = value;
                        }// if
                    }// if
                }
            }

            /// <summary>
            /// Edit refuses read-only cells, and the row's FindEditableCellIndex skips them.
            /// </summary>
            private bool readOnly = false;
            /// <summary>
            /// Cellが読み取り専用かどうかを示す値を取得または設定します。
            /// </summary>
            [Category("動作"),
            DefaultValue(false),
            Description("Cellが読み取り専用かどうかを示す値を取得または設定します。")]
            public bool ReadOnly
            {
                get { return readOnly; }
                set
                {
                    // Only the first cell mirrors its flag into the row, and the row writes back
                    // into Cells[0], which then holds the same value and stops.
                    if (readOnly != value)
                    {
                        readOnly = value;

                        if (owner != null)
                        {
                            if (Index == 0)
                            {
                                // Cells[0]のトリガーはTableViewRowにも影響する。
                                this.owner.ReadOnly = value;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Per-cell selection flag; each actual change notifies the TableView through
            /// raise_SelectedCellsChanged when the cell's row is attached.
            /// </summary>
            private bool selected;
            [Category("動作"),
            DefaultValue(false),
            Description("項目のすべてのサブ項目を格納しているコレクションを取得します。")]
            public bool Selected
            {
                get { return selected; }
                set
                {
                    if (this.selected != value)
                    {
                        this.selected = value;
                        if (this.Owner!=null && this.Owner.TableView!=null)
                        {
                            this.Owner.TableView.raise_SelectedCellsChanged(EventArgs.Empty);
                        }
                    }
                }
            }

            [DefaultValue("")]
            public string EmptyLabel
            {
                get
                {
                    return emptyLabel;
                }
                set
                {
                    emptyLabel = value;
                }
            }

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),                
            Category("表示"),
            DefaultValue(null),
            Browsable(true),]
            public TableViewCellEditorAppearance CellEditorAppearance
            {
                get
                {
                    return tableViewCellEditorAppearance;
                }
            }
            /// <summary>
            /// Created in every constructor and given this cell, so it is never null; it holds the
            /// editor control, its ValueMember and the edit state that the edit methods move
            /// through Standby, Edit and None.
            /// </summary>
            private readonly TableViewCellEditorAppearance tableViewCellEditorAppearance;

            #endregion

            #region MouseDown

            public event MouseEventHandler MouseDown;

            /// <summary>
            /// Re-raises a mouse press on ItemControl with the control as sender; the owner row
            /// subscribes to this event through OnSubItemsChanged and raises its own MouseDown with
            /// the row as sender.
            /// </summary>
            protected void OnMouseDown(object sender, MouseEventArgs e)
            {
                if (MouseDown != null)
                {
                    MouseDown(sender, e);
                }// if
            }

            #endregion

            #region private instance events

            [Browsable(false)]
            internal event EventHandler<TableViewCellChangeEventArgs> BeginCellEditInternal;

            /// <summary>
            /// セル編集開始時に発生するイベントを発生させます。
            /// </summary>
            /// <param name="e"></param>
            protected void OnBeginCellEditInternal(TableViewCellChangeEventArgs e)
            {
                if (this.BeginCellEditInternal != null)
                {
                    this.BeginCellEditInternal(this, e);
                }
            }

            #endregion

            #region INoitifyPropertyChanged

            [EditorBrowsable(EditorBrowsableState.Never)]
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// プロパティイベントを起こす
            /// </summary>
            /// <param name="info"></param>
            protected void OnPropertyChanged(string info)
            {
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(info));
                }
            }

            #endregion

            #region instance methods

            /// <summary>
            /// Sets the owner without touching Value or other properties; the collection calls it
            /// when a cell is added, so later Index and sync checks see the right row.
            /// </summary>
            internal void AddOwnerInternal(TableViewRow owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// 編集モードを開始します。
            /// </summary>
            public void BeginEdit()
            {
                // Does nothing when the cell is not on a row inside a TableView; otherwise the
                // TableView is asked to open the editor for this row and this cell's column.
                if (Owner != null && Owner.TableView != null)
                {
                    Owner.TableView.Edit(Owner, Index);
                }
            }

            /// <summary>
            /// 編集モードを開始します。
            /// </summary>
            public void BeginEdit(int valueIndex)
            {
                // A negative element index is rejected before any other state is checked.
                if (valueIndex < 0)
                    throw new ArgumentOutOfRangeException("BeginEdit");

                if (Owner != null && Owner.TableView != null)
                {
                    Owner.TableView.Edit(Owner, Index, valueIndex);
                }
            }

            public object Clone()
            {
                // The clone is unowned and gets copies of the colors, image index and font (a
                // cloned Font object), with no item control; Name, Tag, Format and the editor
                // appearance settings are not copied.
                TableViewCell clone = new TableViewCell();
                clone.backcolor = this.backcolor;
                clone.font = (this.font == null ? null : (Font)this.font.Clone());
                clone.forecolor = this.forecolor;
                clone.imageindex = this.imageindex;
                clone.ItemControl = null;
                // Because the clone has no value yet, the Text setter stores the formatted text
                // string itself as the clone's Value.
                clone.Text = this.Text;
                return clone;
            }

            public override string ToString()
            {
                // A hosted control describes the cell by its own ToString; otherwise the cached or
                // freshly formatted Text is used.
                if (itemControl != null)
                {
                    return itemControl.ToString();
                }
                else
                {
                    return Text;
                }
            }

            public void ResetText()
            {
                text = string.Empty;
            }

            public void ResetValue()
            {
                // Clears the value, the text cache and the load flag together, so the next Value
                // read asks the TableView callback again when the row has a ModelIndex; ValueType
                // is kept.
                value = null;
                ResetText();
                IsValueSetted = false;
            }

            /// <summary>
            /// A null index returns the whole value; otherwise the value must be an Array and only
            /// the first entry of valueIndex is used, so GetValue(new[] { 2 }) on an int[3] returns
            /// its last element.
            /// </summary>
            public object GetValue(int[] valueIndex)
            {
                if (valueIndex == null)
                {
                    return value;
                }
                else
                {
                    return ((Array)value).GetValue(valueIndex[0]);
                }// if - else
            }

            public void SetValue(object val, int[] valueIndex)
            {
                // A null val is rejected up front, so this method never clears a value.
                if (val == null)
                    throw new ArgumentNullException("SetValue");

                // スカラー変数
                if (valueIndex == null)
                {
                    // Scalar case: an existing value's runtime type must match exactly, so
                    // replacing an int with a long throws ArrayTypeMismatchException; an empty
                    // cell accepts any type through the Value setter.
                    if (value != null)
                    {
                        if (val != null)
                        {
                            if (value.GetType() != val.GetType())
                            {
                                throw new ArrayTypeMismatchException();
                            }
                        }
                        Value = val;
                    }
                    else
                    {
                        Value = val;
                    }// if - else
                }
                else
                {
                    // 配列の場合、
                    object current = GetValue(valueIndex);

                    // Element case: the current element is read through GetValue, and the new
                    // element must have the same runtime type unless the slot holds null; the
                    // array is then written in place.
                    if (current != null)
                    {
                        if (current.GetType() != val.GetType())
                        {
                            throw new ArrayTypeMismatchException();
                        }// if
                    }// if

                    ((Array)value).SetValue(val, valueIndex[0]);
                    // For the owner's first cell the element is also written into the row's Value
                    // array, so the row reflects the edit.
                    if (this.Equals(owner.Cells[0]))
                    {
                        ((Array)owner.Value).SetValue(val, valueIndex[0]);
                    }// if
                }// if - else
            }

            /// <summary>
            /// Formats the value field with an empty format, bypassing both the text cache and the
            /// lazy load; errors follow the same attached-or-not rule as the Text getter.
            /// </summary>
            public string GetTextWithoutFormat()
            {
                string text = string.Empty;

                try
                {
                    text = (value != null) ? OutlineViewUtility.ConvertToString(string.Empty, value) : string.Empty;
                }
                catch (Exception ex)
                {
                    if (this.Owner == null || this.Owner.TableView == null)
                    {
                        throw new Exception("get_Text Error", ex);
                    }// if

                    text = string.Empty;
                }// try - catch

                return text;
            }

            internal EnumEditStatus Edit(Rectangle bounds, bool readOnly, params int[] valueIndexes)
            {
                // Editing is refused with EnumEditStatus.None when the caller or the cell marks it
                // read-only, when no editor control is configured, or when the cell has neither a
                // value nor a known type.
                if (readOnly || this.ReadOnly)
                {
                    return EnumEditStatus.None;

                }// if

                if (tableViewCellEditorAppearance.Control == null)
                {
                    return EnumEditStatus.None;

                }// if

                // The cell rectangle is kept so HideEditBox can repaint the same strip later.
                this.cellBounds = bounds;

                // コントロールのサイズ設定の為にテキストを取得
                string stringValue = OutlineViewUtility.ConvertToString(string.Empty, this.Value);
                Rectangle controlRect = Rectangle.Empty;

                if (!this.GetTextBoxSettingInfo(bounds, ref  controlRect))
                {
                    return EnumEditStatus.None;
                }// if

                // The TableView's begin-edit notification can veto the edit; only when it returns
                // true is the editor prepared, shown and registered as the TableView's current
                // editor. This step assumes the cell's row is attached to a TableView.
                if (this.Owner.TableView.raise_BeginCellEdit(this))
                {
                    // 編集場所を確保。
                    this.StandbyEditor(this.Value, controlRect);
                    // Editstateを待機状態に。
                    this.tableViewCellEditorAppearance.EditState = TableViewCellEditorAppearance.EditStates.Standby;
                    this.ShowEditor();

                    this.Owner.TableView.SetCurrentEditor(this.tableViewCellEditorAppearance.Control);
                    return EnumEditStatus.Editing;
                }
                else
                {
                    return EnumEditStatus.None;
                }// if
            }

            /// <summary>
            /// TextBoxの大きさを確保。
            /// </summary>
            /// <returns></returns>
            internal bool GetTextBoxSettingInfo(Rectangle bounds, ref Rectangle controlRect)
            {
                // Returns false, and editing is refused, when the cell has neither a value nor a
                // declared ValueType.
                if (Value == null && ValueType == null)
                {
                    return false;
                }// if

                // The editor rectangle is the cell rectangle moved two pixels right and made one
                // pixel narrower; bounds (10, 40, 100, 18) become (12, 40, 99, 18).
                controlRect = bounds;
                controlRect.X += 2;
                controlRect.Width -= 1;

                return true;
            }

            /// <summary>
            /// コントロールを表示する場所を設定。
            /// </summary>
            private void StandbyEditor(object editorValue, Rectangle bounds)
            {
                // Only records data; nothing is shown until ShowEditor runs.
                this.editValue = editorValue;
                this.controlBounds = bounds;
            }

            /// <summary>
            /// 編集ボックスを表示。
            /// </summary>
            protected void ShowEditor()
            {
                // Assumes an owner row attached to a TableView. When no editor control or no
                // ValueMember is set, nothing is shown, but the edit state and the TableView's
                // Editing flag are still switched to editing at the end.
                TableView tableView = Owner.TableView;

                if (tableViewCellEditorAppearance.Control != null)
                {
                    if (!string.IsNullOrEmpty(tableViewCellEditorAppearance.ValueMember))
                    {

                        // A context menu strip is not parented or resized: it receives the value,
                        // is hooked for commit and cancel, and pops up at the left edge just below
                        // the editor rectangle, in TableView client coordinates.
                        if (tableViewCellEditorAppearance.Control is TableViewContextMenuStrip)
                        {
                            TableViewContextMenuStrip contextMenuStrip = (TableViewContextMenuStrip)tableViewCellEditorAppearance.Control;
                            Type type = tableViewCellEditorAppearance.Control.GetType();
                            // ValueMember must name a public instance property of the editor's
                            // type; the value is read and written through reflection.
                            PropertyInfo controlProperty = type.GetProperty(tableViewCellEditorAppearance.ValueMember);
                            object editorValue = controlProperty.GetValue(tableViewCellEditorAppearance.Control, null);

                            // The editor is written only when its current value differs, so an
                            // editor that already shows the cell value is not set again.
                            if (!object.Equals(editorValue, this.editValue))
                            {
                                controlProperty.SetValue(tableViewCellEditorAppearance.Control, this.editValue, null);
                            }

                            contextMenuStrip.EditEnd += new CancelEventHandler(control_EditEnd);
                            contextMenuStrip.CancelEdit += new CancelEventHandler(CancelEdit);

                            contextMenuStrip.Show(tableView, new Point(this.controlBounds.X, this.controlBounds.Bottom));
                        }
                        else
                        {
                            // 順番的にこれより後にする。
                            if (tableViewCellEditorAppearance.Control.Parent == null)
                            {
                                // A control without a parent is placed inside the TableView so its
                                // Bounds, given in TableView client coordinates, line up with the
                                // cell.
                                tableViewCellEditorAppearance.Control.Parent = tableView;
                            }// if

                            Type type = tableViewCellEditorAppearance.Control.GetType();
                            PropertyInfo controlProperty = type.GetProperty(tableViewCellEditorAppearance.ValueMember);
                            object editorValue = controlProperty.GetValue(tableViewCellEditorAppearance.Control, null);

                            if (!object.Equals(editorValue, this.editValue))
                            {
                                controlProperty.SetValue(tableViewCellEditorAppearance.Control, this.editValue, null);
                            }

                            // Only TableViewTextPath editors raise their own commit and cancel
                            // events; every other editor commits on Leave or Enter and cancels on
                            // Escape through the key handlers.
                            if (tableViewCellEditorAppearance.Control is TableViewTextPath)
                            {
                                TableViewTextPath textPath = ((TableViewTextPath)tableViewCellEditorAppearance.Control);
                                textPath.EditEnd += new CancelEventHandler(control_EditEnd);
                                textPath.CancelEdit += new CancelEventHandler(CancelEdit);
                            }
                            // HideEditBox removes these handlers using new delegates for the same
                            // methods; delegates compare equal by target and method, so -= matches
                            // them.
                            tableViewCellEditorAppearance.Control.Leave += new EventHandler(control_Leave);
                            tableViewCellEditorAppearance.Control.KeyDown += new KeyEventHandler(control_KeyDown);
                            tableViewCellEditorAppearance.Control.PreviewKeyDown += new PreviewKeyDownEventHandler(control_PreviewKeyDown);

                            // ２は左端の黒線の為の位置
                            tableViewCellEditorAppearance.Control.Bounds = this.controlBounds;

                            // Remembers the editor's text after the cell value was written into
                            // it.
                            this.oldValue = tableViewCellEditorAppearance.Control.Text;
                            tableViewCellEditorAppearance.Control.Visible = true;
                            tableViewCellEditorAppearance.Control.TabStop = true;
                            tableViewCellEditorAppearance.Control.BringToFront();
                            tableViewCellEditorAppearance.Control.Focus();

                            // 再描画フラグ
                            if (tableViewCellEditorAppearance.Control.Visible)
                            {
                                if (tableView != null)
                                {
                                    tableView.Invalidate(tableViewCellEditorAppearance.Control.Bounds);
                                }
                            }// if
                        }// if - else
                    }// if

                }// if

                // The state becomes Edit even when no editor was shown, so a later EditEnd will
                // try to commit; the TableView is marked as editing at the same time.
                tableViewCellEditorAppearance.EditState = TableViewCellEditorAppearance.EditStates.Edit;

                tableView.Editing = EnumEditStatus.Editing;
            }

            /// <summary>
            /// コントロール決定後にセルの値を変更する処理。
            /// </summary>
            protected bool Commit(object newValue)
            {
                // Returns false when reading or converting the edited value failed; the newValue
                // argument is replaced by the editor's own value and is otherwise only used to
                // report errors.
                bool result = true;
                // The state on entry is kept so that a data error the handler does not cancel can
                // restore it and leave the editor open.
                TableViewCellEditorAppearance.EditStates editstate = this.tableViewCellEditorAppearance.EditState;

                TableViewDataErrorContexts errorContext = TableViewDataErrorContexts.InitialValueRestoration;
                Exception ex = null;
                TableView tableView = Owner.TableView;
                object convertedValue = null;
                try
                {
                    // The editor is read only in the Edit state; in any other state convertedValue
                    // stays null and is handled like a null edit below.
                    if (tableViewCellEditorAppearance.EditState == TableViewCellEditorAppearance.EditStates.Edit)
                    {
                        Type type = tableViewCellEditorAppearance.Control.GetType();
                        PropertyInfo controlProperty = type.GetProperty(tableViewCellEditorAppearance.ValueMember);
                        newValue = controlProperty.GetValue(tableViewCellEditorAppearance.Control, null);

                        convertedValue = this.ConvertEditedCellValue(newValue);
                    }// if
                }
                catch (ScanExeption e)
                {
                    // A parse failure from Scanf keeps the InitialValueRestoration context, and an
                    // invalid cast, such as a non-string editor value that needs conversion,
                    // reports it too; null references, argument errors and all other exceptions
                    // report the Commit context.
                    ex = e;
                }
                catch (InvalidCastException e)
                {
                    errorContext = TableViewDataErrorContexts.InitialValueRestoration;
                    ex = e;
                }
                catch (NullReferenceException e)
                {
                    errorContext = TableViewDataErrorContexts.Commit;
                    ex = e;
                }
                catch (ArgumentException e)
                {
                    errorContext = TableViewDataErrorContexts.Commit;
                    ex = e;
                }
                catch (Exception e)
                {
                    errorContext = TableViewDataErrorContexts.Commit;
                    ex = e;
                }// try

                if (ex != null)
                {
                    // The error is reported for this row and this cell's column, with the raw
                    // editor value and a value index of 0.
                    TableViewDataErrorEventArgs dataErrorEventArgs =
                        new TableViewDataErrorEventArgs(
                        ex,
                        new[] { this.owner },
                        this.Index,
                        newValue,
                        0,
                        errorContext);

                    tableView.raise_DataError(dataErrorEventArgs);

                    // AbortingLetIt..Error(Cancel)の場合。
                    if (dataErrorEventArgs.Cancel)
                    {
                        // A handler that sets Cancel abandons the edit: the state becomes None and
                        // EditEnd then hides the editor; otherwise the previous state is restored
                        // so the editor stays open for correction.
                        this.tableViewCellEditorAppearance.EditState = TableViewCellEditorAppearance.EditStates.None;
                    }
                    else
                    {
                        // 編集を続ける場合。
                        this.tableViewCellEditorAppearance.EditState = editstate;
                    }// if - else

                    // A false result tells the caller that nothing was written to the cell.
                    result = false;
                }
                else
                {
                    // A null result is written only to cells whose declared type is a reference
                    // type; for value types a null result leaves the cell unchanged.
                    if (convertedValue != null || (valueType != null && valueType.IsClass))
                    {
                        SetColumnValueAtRow(convertedValue, true);
                    }

                    this.tableViewCellEditorAppearance.EditState = TableViewCellEditorAppearance.EditStates.None;
                }// if - else

                // The TableView leaves editing mode only when the cell's edit state ended up as
                // None.
                if (this.tableViewCellEditorAppearance.EditState == TableViewCellEditorAppearance.EditStates.None)
                {
                    tableView.Editing = EnumEditStatus.None;
                }
                
                return result;
            }

            protected object ConvertEditedCellValue(object value)
            {
                object result = null;
                Type newValueType = (value != null) ? value.GetType() : null;

                // Without a value or declared type there is nothing to convert to; the
                // NullReferenceException thrown here reaches Commit as a Commit-context data
                // error.
                if (Value == null && ValueType == null)
                {
                    throw new NullReferenceException("TableViewCell.Cell is undefined.");
                }// if

                // AllowChangeModelValueDiffer bypasses conversion and returns the editor value
                // unchanged.
                if (AllowChangeModelValueDiffer)
                {
                    return value;
                }// if

                if (value != null && !TableColumnHeader.IsTypeEquals(ValueType, newValueType))
                {
                    result = OutlineViewUtility.ConvertToValue((string)value, Format, Value);
                }
                else
                {
                    result = value;
                }// if - else

                // When TableColumnHeader.IsTypeEqualOrClassType rejects the editor value for
                // ValueType, the value is treated as a string and converted with the cell's Format
                // against the current Value; a non-string value here throws InvalidCastException,
                // which Commit reports with the InitialValueRestoration context.
                if (!TableColumnHeader.IsTypeEqualOrClassType(ValueType, value))
                {
                    result = OutlineViewUtility.ConvertToValue((string)value, Format, Value);
                }
                else
                {
                    result = value;
                }// if

                return result;
            }

            /// <summary>
            /// Convenience overload that always compares against the current value first.
            /// </summary>
            protected virtual void SetColumnValueAtRow(object value)
            {
                SetColumnValueAtRow(value, true);
            }

            protected virtual void SetColumnValueAtRow(object value, bool checkEquals)
            {
                int index = this.Index;

                // Values that fail IsTypeEqualOrClassType are dropped without any event unless
                // AllowChangeModelValueDiffer is set.
                if (AllowChangeModelValueDiffer || TableColumnHeader.IsTypeEqualOrClassType(this.ValueType, value))
                {
                    // With checkEquals, a value equal to the current one by
                    // OutlineViewUtility.IsEqualsValue raises no events.
                    if (!checkEquals || !OutlineViewUtility.IsEqualsValue(Value, value))
                    {
                        TableView tableView = this.Owner.TableView;
                        // Changing handlers may cancel or substitute the value: the cell stores
                        // e.NewValue, not the original argument, and only then raises the changed
                        // event with that same value.
                        OutlineViewCellChangeEventArgs e = new OutlineViewCellChangeEventArgs(this.Owner, index, value, false);
                        tableView.OnCellChangingInternal(e);
                        if (!e.CancelEdit)
                        {
                            Value = e.NewValue;
                            tableView.OnCellChangedInternal(new OutlineViewCellChangedEventArgs(Owner, index, e.NewValue));
                        }
                    }// if
                }// if

            }

            protected void HideEditBox()
            {
                // Focus is sampled before anything is hidden, because hiding a focused control
                // moves focus elsewhere; if the editor had it, the TableView takes it back below.
                bool isFocused = false;

                if (tableViewCellEditorAppearance.Control != null)
                {
                    isFocused = tableViewCellEditorAppearance.Control.Focused;
                }// if

                TableView tableView = Owner.TableView;

                if (tableView != null)
                {
                    // The TableView leaves editing mode before the editor disappears, for both the
                    // commit and cancel paths that call here.
                    if (tableView.Editing != EnumEditStatus.None)
                    {
                        tableView.Editing = EnumEditStatus.None;
                    }// if
                }// if

                if (isFocused && tableView != null && tableView.CanFocus && !tableView.Focused)
                {
                    tableView.Focus();
                }

                if (tableViewCellEditorAppearance.Control != null)
                {
                    // Teardown runs only for a visible editor; a context menu strip is only
                    // unhooked, while any other editor is hidden and loses every handler
                    // ShowEditor added.
                    if (tableViewCellEditorAppearance.Control.Visible)
                    {
                        if (tableViewCellEditorAppearance.Control is TableViewContextMenuStrip)
                        {
                            TableViewContextMenuStrip contextMenuStrip = (TableViewContextMenuStrip)this.tableViewCellEditorAppearance.Control;
                            contextMenuStrip.EditEnd -= new CancelEventHandler(control_EditEnd);
                            contextMenuStrip.CancelEdit -= new CancelEventHandler(CancelEdit);
                        }
                        else
                        {
                            tableViewCellEditorAppearance.Control.Visible = false;
                            tableViewCellEditorAppearance.Control.Leave -= new EventHandler(control_Leave);
                            tableViewCellEditorAppearance.Control.KeyDown -= new KeyEventHandler(control_KeyDown);
                            tableViewCellEditorAppearance.Control.PreviewKeyDown -= new PreviewKeyDownEventHandler(control_PreviewKeyDown);

                            if (tableViewCellEditorAppearance.Control is TableViewTextPath)
                            {
                                TableViewTextPath textPath = ((TableViewTextPath)tableViewCellEditorAppearance.Control);
                                textPath.EditEnd -= new CancelEventHandler(control_EditEnd);
                                textPath.CancelEdit -= new CancelEventHandler(CancelEdit);
                            }// if
                        }// if - else

                        if (tableView != null)
                        {
                            // Repaints a full-width row strip: the TableView's rows area
                            // horizontally and the edited cell's vertical span; with RowsRect (0,
                            // 20, 300, 400) and cell bounds at Y 56, height 18, the region is (0,
                            // 56, 300, 18).
                            Rectangle updateRect = tableView.RowsRect;
                            updateRect.Y = cellBounds.Y;
                            updateRect.Height = cellBounds.Height;
                            
                            tableView.Invalidate(updateRect);
                        }// if
                    }// if
                }// if
            }

            /// <summary>
            /// 編集を終了します。
            /// </summary>
            public void EditEnd()
            {
                // Public entry that commits the edit and hides the editor when the commit succeeds
                // or the data-error handler cancels.
                EditEnd(new CancelEventArgs());
            }

            /// <summary>
            /// 編集を終了します。
            /// </summary>
            /// <param name="e"></param>
            protected void EditEnd(CancelEventArgs e)
            {
                // A context menu strip signals a finished choice, so its state is forced to Edit
                // here to make Commit read its value.
                if (tableViewCellEditorAppearance.Control is TableViewContextMenuStrip)
                {
                    this.tableViewCellEditorAppearance.EditState = TableViewCellEditorAppearance.EditStates.Edit;
                }// if

                // Outside the Edit state nothing is committed, and the editor is simply hidden
                // below.
                if (this.tableViewCellEditorAppearance.EditState == TableViewCellEditorAppearance.EditStates.Edit)
                {
                    this.Commit(null);

                    if (Owner != null && Owner.TableView != null)
                    {
                        // After a commit attempt the whole row is repainted using the row's
                        // Bounds.
                        Owner.TableView.Invalidate(Owner.Bounds);
                    }// if
                }// if

                // The editor stays open only when Commit left the state at Edit, which happens
                // when a data error was reported and not cancelled.
                if (this.tableViewCellEditorAppearance.EditState != TableViewCellEditorAppearance.EditStates.Edit)
                {
                    this.HideEditBox();
                }// if
            }

            /// <summary>
            /// Discards the edit: the state goes to None before HideEditBox, so nothing is written
            /// back to the cell.
            /// </summary>
            public void CancelEdit()
            {
                tableViewCellEditorAppearance.EditState = TableViewCellEditorAppearance.EditStates.None;
                HideEditBox();
            }

            /// <summary>
            /// Handler form hooked to the editor's CancelEdit event; it behaves like CancelEdit().
            /// </summary>
            protected void CancelEdit(object sender, CancelEventArgs e)
            {
                tableViewCellEditorAppearance.EditState = TableViewCellEditorAppearance.EditStates.None;
                HideEditBox();
            }

            private void control_ValueChanged(object sender, EventArgs e)
            {
                EditEnd(new CancelEventArgs());
            }

            /// <summary>
            /// Leaving the editor commits it, the same as pressing Enter.
            /// </summary>
            private void control_Leave(object sender, EventArgs e)
            {
                EditEnd(new CancelEventArgs());
            }

            private void control_KeyDown(object sender, KeyEventArgs e)
            {
                // KeyData includes modifiers, so Shift+Tab is its own case and plain Tab matches
                // only without modifiers; Escape discards, Enter commits, and Tab or Shift+Tab
                // commit and ask the TableView to move the editor.
                switch (e.KeyData)
                {
                    case Keys.Escape:
                        CancelEdit();
                        e.SuppressKeyPress = false;
                        e.Handled = true;
                        break;
                    case Keys.Enter:
                        EditEnd(new CancelEventArgs());
                        e.SuppressKeyPress = false;
                        e.Handled = true;
                        break;
                    case Keys.Tab:
                        e.SuppressKeyPress = false;
                        e.Handled = true;
                        this.EditorMoved(EditorMoveStates.Next);
                        break;
                    case Keys.Shift | Keys.Tab:
                        e.SuppressKeyPress = false;
                        e.Handled = true;
                        this.EditorMoved(EditorMoveStates.Prev);
                        break;
                }
            }

            private void control_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
            {
                // Marking Tab, Enter and Escape as input keys makes them reach KeyDown on the
                // editor instead of being used for dialog navigation; KeyCode ignores modifiers,
                // so Shift+Tab is covered too.
                switch (e.KeyCode)
                {
                    case Keys.Tab:
                    case Keys.Enter:
                    case Keys.Escape:
                        e.IsInputKey = true;
                        break;
                }
            }

            /// <summary>
            /// Hooked to the EditEnd event of context menu strip and TableViewTextPath editors.
            /// </summary>
            protected void control_EditEnd(object sender, CancelEventArgs e)
            {
                this.EditEnd(e);
            }

            /// <summary>
            /// Commits an open edit when a selection changes; it does nothing when no editor is
            /// configured or the editor is hidden.
            /// </summary>
            public void tableViewCell_SelectedIndexChanged(object sender, EventArgs e)
            {
                if (this.tableViewCellEditorAppearance.Control != null)
                {
                    if (this.tableViewCellEditorAppearance.Control.Visible)
                    {
                        this.EditEnd(new CancelEventArgs());
                    }// if
                }// if
            }

            private void EditorMoved(EditorMoveStates state)
            {
                // The move is attempted only after the current edit ends; if Commit left the cell
                // in Edit because of an uncancelled data error, the editor does not move.
                this.EditEnd(new CancelEventArgs());
                
                TableView tableView = Owner.TableView;

                if (tableViewCellEditorAppearance.EditState!=TableViewCellEditorAppearance.EditStates.Edit )
                {
                    // With StanderdTab set the TableView is not asked to move the editor here.
                    // Outline rows get OutlineViewEditorMoveEventArgs and other rows
                    // TableViewEditorMoveEventArgs, both with value index -1.
                    if (!tableView.StanderdTab)
                    {
                        if (Owner is OutlineViewRow)
                        {
                            tableView.OnEditorMoveInternal(new OutlineViewEditorMoveEventArgs((OutlineViewRow)Owner, Index, -1, state));
                        }
                        else
                        {
                            tableView.OnEditorMoveInternal(new TableViewEditorMoveEventArgs(Owner, Index, -1, state));
                        }// if - else

                    }// if
                }// if
            }

            #endregion
        }

        /// <summary>
        /// Table
        /// </summary>
        public class NumericTableViewCell : TableViewCell
        {
            public NumericTableViewCell()
                : base()
            {
            }// NumericTableViewCell

            public NumericTableViewCell(TableViewRow owner, object value)
                : base(owner, value)
            {
            }// NumericTableViewCell

            public NumericTableViewCell(TableViewRow owner, object value, int imageIndex)
                : base(owner, value, imageIndex)
            {
            }// NumericTableViewCell

            public NumericTableViewCell(TableViewRow owner, object value, Color foreColor, Color backColor, Font font)
                : base(owner, value, foreColor, backColor, font)
            {
            }// NumericTableViewCell

            /// <summary>
            /// Bounds may be single values or arrays with one entry per element of an array Value;
            /// Validate, RoundValue and the indexed Combine pick the entry for the given value
            /// index.
            /// </summary>
            private object maximum = 100;
            /// <summary>
            /// Valueに設定できる値の最大値です。
            /// </summary>
            [Category("動作"),
            DefaultValue(100),
            Description("Valueに設定できる値の最大値です。")]
            public object Maximum
            {
                get
                {
                    return maximum;
                }
                set
                {
                    this.maximum = value;
                }
            }

            private object minimum = 0;
            /// <summary>
            /// Valueに設定できる値の最小値です。
            /// </summary>
            [Category("動作"),
            DefaultValue(0),
            Description("Valueに設定できる値の最小値です。")]
            public object Minimum
            {
                get
                {
                    return minimum;
                }
                set
                {
                    this.minimum = value;
                }
            }

            private object maximumMeter = null;
            [EditorBrowsable(EditorBrowsableState.Never),
            Browsable(false)]
            public object MaximumMeter
            {
                get
                {
                    return this.maximumMeter;
                }
                set
                {
                    maximumMeter = value;
                }
            }

            private object minimumMeter = null;
            [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
            public object MinimumMeter
            {
                get
                {
                    return this.minimumMeter;
                }
                set
                {
                    this.minimumMeter = value;
                }
            }

            private object increment = 1;
            /// <summary>
            /// Valueに設定できる値の最小値です。
            /// </summary>
            [Category("動作"),
            DefaultValue(1),
            Description("Valueに設定できる値の最小値です。")]
            public object Increment
            {
                get
                {
                    return increment;
                }
                set
                {
                    this.increment = value;
                }
            }

            private bool round = false;
            /// <summary>
            /// 入力した値が範囲を超えた場合、値を範囲内に丸めるかどうかを取得または設定します。
            /// </summary>
            [Category("動作"),
            DefaultValue(false),
            Description("入力した値が範囲を超えた場合、値を範囲内に丸めるかどうかを取得または設定します。")]
            public bool Round
            {
                get
                {
                    return round;
                }
                set
                {
                    this.round = value;
                }
            }

            private bool dragEditable = true;
            [DefaultValue(true)]
            public bool DragEditable
            {
                get
                {
                    return this.dragEditable;
                }
                set
                {
                    this.dragEditable = value;
                }
            }

            private object defaultValue;
            public object DefaultValue
            {
                get
                {
                    return this.defaultValue;
                }
                set
                {
                    this.defaultValue = value;
                }
            }

            private object baselineValue;
            public object BaselineValue
            {
                get
                {
                    return this.baselineValue;
                }
                set
                {
                    this.baselineValue = value;
                }
            }

            /// <summary>
            /// 値を検証。
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public bool Validate(object value, int valueIndex)
            {
                // An array bound is indexed by valueIndex; with a negative index the bound becomes
                // null, which Convert.ToDecimal turns into 0, so both limits become 0.
                object max = this.Maximum is Array ? ((valueIndex >= 0) ? ((Array)this.Maximum).GetValue(valueIndex) : null) : this.Maximum;
                object min = this.Minimum is Array ? ((valueIndex >= 0) ? ((Array)this.Minimum).GetValue(valueIndex) : null) : this.Minimum;


                // Comparisons run in decimal so integer and floating values mix; with Maximum 100
                // and Minimum 0, 100 passes and 100.5 fails, as both limits are inclusive.
                decimal dMax = System.Convert.ToDecimal(max);
                decimal dMin = System.Convert.ToDecimal(min);

                decimal dValue;
                // A decimal is used as is; anything else goes through Convert.ToDecimal, which
                // throws for values that cannot be converted.
                if (value is decimal)
                {
                    dValue = (decimal)value;
                }
                else
                {
                    dValue = Convert.ToDecimal(value);
                }// if - else

                if (dValue > dMax)
                {
                    return false;
                }// if

                if (dValue < dMin)
                {
                    return false;
                }// if

                return true;
            }

            /// <summary>
            /// Clamps the value to the same limits Validate uses and converts the result back to
            /// the type of the cell's value, or of its element at valueIndex.
            /// </summary>
            public object RoundValue(object value, int valueIndex)
            {

                object max = this.Maximum is Array ? ((valueIndex >= 0) ? ((Array)this.Maximum).GetValue(valueIndex) : null) : this.Maximum;
                object min = this.Minimum is Array ? ((valueIndex >= 0) ? ((Array)this.Minimum).GetValue(valueIndex) : null) : this.Minimum;


                decimal dMax = Convert.ToDecimal(max);
                decimal dMin = Convert.ToDecimal(min);

                decimal dValue;
                if (value is decimal)
                {
                    dValue = (decimal)value;
                }
                else
                {
                    dValue = Convert.ToDecimal(value);
                }// if - else

                return this.RoundValue(dValue, dMax, dMin, valueIndex);
            }
            
            private object RoundValue(decimal value, decimal max, decimal min, int valueIndex)
            {
                // Clamping applies min first and max second; with min 0 and max 100, a value of
                // 150 becomes 100 and a value of -5 becomes 0.
                value = Math.Max(value, min);
                value = Math.Min(value, max);

                // The result takes the runtime type of the current value, or of the element at
                // valueIndex for an array, so 100m becomes int 100 for an int cell; the current
                // value must be non-null, and a negative index on an array value leaves no element
                // to take the type from.
                object orgValue = this.Value is Array ? ((valueIndex >= 0) ? ((Array)this.Value).GetValue(valueIndex) : null) : this.Value;
                Type type = orgValue.GetType();

                return Scanf.ChangeType(value, type);
            }

            /// <summary>
            /// Adds two values and clamps the sum to the scalar Maximum and Minimum; 95 + 10 with
            /// limits 0 and 100 gives 100, converted to the cell value's type. It passes -1 as the
            /// index, so the cell's Value must be a scalar.
            /// </summary>
            public object Combine(object value1, object value2)
            {
                decimal max = Convert.ToDecimal(this.Maximum);
                decimal min = Convert.ToDecimal(this.Minimum);

                decimal dVallue1;
                if (value1 is decimal)
                {
                    dVallue1 = (decimal)value1;
                }
                else
                {
                    dVallue1 = Convert.ToDecimal(value1);
                }// if - else

                decimal dVallue2;
                if (value2 is decimal)
                {
                    dVallue2 = (decimal)value2;
                }
                else
                {
                    dVallue2 = Convert.ToDecimal(value2);
                }// if - else

                return this.RoundValue(dVallue1 + dVallue2, max, min, -1);
            }

            /// <summary>
            /// Indexed form: adds two values and clamps the sum to the bounds for that element,
            /// converting the result to the element's type.
            /// </summary>
            public object Combine(object value1, object value2, int valueIndex)
            {
                object max = this.Maximum is Array ? ((valueIndex >= 0) ? ((Array)this.Maximum).GetValue(valueIndex) : null) : this.Maximum;
                object min = this.Minimum is Array ? ((valueIndex >= 0) ? ((Array)this.Minimum).GetValue(valueIndex) : null) : this.Minimum;

                decimal dMax = Convert.ToDecimal(max);
                decimal dMin = Convert.ToDecimal(min);

                decimal dVallue1;
                if (value1 is decimal)
                {
                    dVallue1 = (decimal)value1;
                }
                else
                {
                    dVallue1 = Convert.ToDecimal(value1);
                }// if - else

                decimal dVallue2;
                if (value2 is decimal)
                {
                    dVallue2 = (decimal)value2;
                }
                else
                {
                    dVallue2 = Convert.ToDecimal(value2);
                }// if - else

                return this.RoundValue(dVallue1 + dVallue2, dMax, dMin, valueIndex);
            }
        }
        // NumericTableViewCell

        public class TableViewCellCollection : List<TableViewCell>
        {
            /// <summary>
            /// Keeps the row so that added cells can be given it as owner and the row's value can
            /// follow the first cell.
            /// </summary>
            public TableViewCellCollection(TableViewRow owner)
                : base()
            {
                this.owner = owner;
            }// TableViewCellCollection


            public new TableViewCell this[int index]
            {
                get
                {
                    // An index at or past Count returns null instead of throwing, so probing
                    // Cells[0] on an empty row yields null; a negative index still reaches List
                    // and throws.
                    if (this.Count <= index)
                    {
                        return null;
                    }
                    else
                    {
                        return base[index];
                    }// if - else
                }
                set
                {
                    // Replacing a slot raises ItemsChanged for it, so the row subscribes to the
                    // new cell's MouseDown; the new cell's owner is not set here.
                    base[index] = value;
                    this.OnItemsChanged(new RowsChangedEventArgs(index));
                }
            }

            public TableViewCell this[string name]
            {
                get
                {
                    // Matches by displayed Text, not by Name, and returns the first match or null;
                    // Find below searches by Name.
                    foreach (TableViewCell cell in this)
                    {
                        if (string.Equals(cell.Text,name))
                        {
                            return cell;
                        }// if
                    }// foreach

                    return null;
                }// get
            }// this[string name]

            private TableViewRow owner = null;
            public TableViewRow Owner
            {
                get
                {
                    return owner;
                }// get
            }// Owner

            public event EventHandler<RowsChangedEventArgs> ItemsChanged;

            /// <summary>
            /// アイテムが変わった時に発生するイベントを発生させます。
            /// </summary>
            protected void OnItemsChanged(RowsChangedEventArgs e)
            {
                if (this.ItemsChanged != null)
                {
                    this.ItemsChanged(this, e);
                }//if

            }// OnItemsChanged

            #region List<TableViewCell> methods

            /// <summary>
            /// Shadows List.Add, so calls through a List&lt;TableViewCell&gt; reference bypass this
            /// logic. For the first cell, the row takes the cell's value when the two differ; the
            /// cell is not yet in the list, so the row setter only stores it.
            /// </summary>
            public new int Add(TableViewCell cell)
            {
                if (Count == 0)
                {
                    if (!OutlineViewUtility.IsEqualsValue(owner.Value , cell.Value))
                    {
                        owner.Value = null;
                        owner.Value = cell.Value;
                    }
                }                

                base.Add(cell);
                // The owner is assigned after insertion and before ItemsChanged, so handlers see a
                // fully attached cell.
                cell.AddOwnerInternal(owner);

                // The returned index comes from a reference search after the add, so it is Count -
                // 1 unless the same cell was already in the list earlier.
                int index = this.IndexOf(cell);
                OnItemsChanged(new RowsChangedEventArgs(index));
                return index;
            }
            
            
            public TableViewCell Add(object value)
            {
                // Builds a cell already owned by this row and adds it through Add, which also
                // syncs the row value when it is the first cell.
                TableViewCell cell = new TableViewCell(owner, value);
                Add(cell);
                return cell;
            }

            /// <summary>
            /// Shadows List.AddRange; owners are set and the first-cell value sync is done while
            /// iterating, before any cell is inserted, and the sync applies only to the first item
            /// when the list starts empty.
            /// </summary>
            public new void AddRange(IEnumerable<TableViewCell> collection)
            {
                int count = Count;

                foreach (TableViewCell cell in collection)
                {
                    if (count == 0)
                    {
                        if (!OutlineViewUtility.IsEqualsValue(owner.Value, cell.Value))
                        {
                            owner.Value = null;
                            owner.Value = cell.Value;
                        }
                    }                

                    cell.AddOwnerInternal(owner);
                    ++count;
                }

                // start is the old Count; with two existing cells and three new ones, the loop
                // below raises events for indexes 2, 3 and 4.
                int start = Count;
                base.AddRange(collection);


                // One ItemsChanged event is raised for each added cell.
                for (int i = start; i < Count; i++)
                {
                    this.OnItemsChanged(new RowsChangedEventArgs(i));
                }

            }// AddRange

            /// <summary>
            /// Range-checked access that returns null for any index outside 0 to Count - 1,
            /// including negative ones.
            /// </summary>
            public TableViewCell GetCell(int index)
            {
                if (index < 0 || index >= Count)
                {
                    return null;
                }
                else
                {
                    return this[index];
                }
            }// GetCell

            /// <summary>
            /// Ordinal, case-sensitive match on Name; returns the first match or null.
            /// </summary>
            public TableViewCell Find(string key)
            {
                int count = this.Count;
                for (int i = 0; i < count; ++i)
                {
                    TableViewCell cell = this[i];
                    if (string.Equals(cell.Name,key))
                    {
                        return cell;
                    }
                }
                return null;
            }
            #endregion
        }// TableViewCellCollection

        #region private instance fields

        private Color backcolor = Color.Empty; // 項目の背景色
        private Rectangle bounds = new Rectangle(0, 0, 100, 18);   // サブ項目を含めた、項目の外接する四角形
        private bool checkedVisible = true; // OutlineViewRowの始りにチェッキングするかどうか?
        private bool checkedEnable = true; // OutlineViewRowの始りのチェッキングが有効かどうか?
        private bool ischecked;       // 項目がチェックされているかどうかを示す値

        private Color forecolor = Color.Empty; // 項目の前景色
        private string format = string.Empty;    // 項目の表示フォーマット
        private int imageindex = -1;  // 項目に対して表示されるイメージ
        private int index = -1;
        private ImageList smallImageList = null; // 項目に対して関連づけられたイメージリスト
        /// <summary>
        /// Set by SetOwnerInternal; a null view means the row is detached, and most view-aware
        /// members then fall back to defaults, null or -1.
        /// </summary>
        private TableView view = null;     // 項目を格納しているTableViewコントロール
        private bool selected;             // 項目が選択されているかどうかを示す値
        private int stateimageindex = -1;  // 項目に関連づけられたイメージのインデックス
        private string name = string.Empty;      // 項目の名前
        private string text = string.Empty;      // 項目の表示テキスト
        private object tag = null;	    // ユーザが設定したデータ
        private string toolTipText = "";   // 項目のツールチップテキスト
        private bool styleall = true;      // サブ項目の項目のスタイルを使用する値を示す値
        /// <summary>
        /// Created by the value and cell constructors, with its ItemsChanged event wired to
        /// OnSubItemsChanged.
        /// </summary>
        private readonly TableViewCellCollection cells = null;
        private bool visible = true;  // OutlineViewRowが見えるかどうかを示す値
        private readonly ControlBindingsCollection dataBindings;
        private BindingContext bindingContext;
        private bool readOnly = false;
        /// <summary>
        /// Row-level copy of Cells[0].Value; the Value setters of the row and the first cell keep
        /// the two in step.
        /// </summary>
        private object value = null;
        private bool isValueSetted = false;

        /// <summary>
        /// When set, row and cell values and the cell set itself are loaded lazily through
        /// TableView callbacks.
        /// </summary>
        private TableViewModelIndex modelIndex;

        #endregion

        #region ctor

        /// <summary>
        /// TableViewRow クラスの新しいインスタンスを初期化します。
        /// </summary>
        public TableViewRow()
            : this(new object[1], -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TableViewRow class.
        /// </summary>       
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TableViewRow(IContainer container)
        {
            // Required for Windows.Forms Class Composition Designer support
            container.Add(this);

            InitializeComponent();
            this.dataBindings = new ControlBindingsCollection(this);
        }

        /// <summary>
        /// TableViewRow クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="value"></param>
        public TableViewRow(object value)
            : this(new object[] { value }, -1)
        {
        }

        /// <summary>
        /// TableViewRow クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="values"></param>
        public TableViewRow(object[] values)
            : this(values, -1)
        {
        }

        /// <summary>
        /// TableViewRow クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="value"></param>
        /// <param name="imageIndex"></param>
        public TableViewRow(object value, int imageIndex)
            : this(new object[] { value }, imageIndex)
        {
        }

        /// <summary>
        /// TableViewRow クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="values"></param>
        /// <param name="imageIndex"></param>
        public TableViewRow(object[] values, int imageIndex)
        {            
            // Every value becomes one cell in order and the first value also becomes the row
            // value; an empty array fails on values[0], so at least one value is required. The
            // parameterless constructor passes a one-element array, giving a single null cell.
            if (values == null)
            {
                throw new ArgumentNullException();
            }// if

            InitializeComponent();
            this.cells = new TableViewCellCollection(this);
            this.cells.ItemsChanged +=new EventHandler<RowsChangedEventArgs>(this.OnSubItemsChanged);

            // The row value is set before the cells are added, so the first Add finds the row and
            // cell values equal and leaves the row value alone.
            this.value = values[0];
            foreach (object item in values)
            {
                cells.Add(item);
            }// foreach
            // ImageIndex goes through the setter so a non-default index is copied into Cells[0].
            ImageIndex = imageIndex;

            this.dataBindings = new ControlBindingsCollection(this);
        }// TableViewRow

        /// <summary>
        /// TableViewRow クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="items"></param>
        /// <param name="imageIndex"></param>
        public TableViewRow(TableViewCell[] items, int imageIndex)
        {            
            if (items == null)
            {
                throw new ArgumentNullException();
            }// if

            InitializeComponent();
            this.cells = new TableViewCellCollection(this);
            this.cells.ItemsChanged +=new EventHandler<RowsChangedEventArgs>(this.OnSubItemsChanged);

            // The row value is taken from the first cell, so an empty array fails here; AddRange
            // then makes this row the owner of every cell.
            this.value = items[0].Value;
            cells.AddRange(items);
            ImageIndex = imageIndex;

            this.dataBindings = new ControlBindingsCollection(this);
        }

        /// <summary>
        /// TableViewRow クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="values"></param>
        /// <param name="imageIndex"></param>
        /// <param name="foreColor"></param>
        /// <param name="backColor"></param>
        /// <param name="font"></param>
        public TableViewRow(object[] values, int imageIndex, Color foreColor, Color backColor, Font font)
        {            
            if (values == null)
            {
                throw new ArgumentNullException();
            }// if

            InitializeComponent();
            this.cells = new TableViewCellCollection(this);
            this.cells.ItemsChanged +=new EventHandler<RowsChangedEventArgs>(this.OnSubItemsChanged);
            
            this.value = values[0];
            foreach (object item in values)
            {
                cells.Add(item);
            }// foreach
            // Colors and font are applied through the setters after the cells exist, because each
            // of these setters writes into Cells[0].
            ImageIndex = imageIndex;
            ForeColor = foreColor;
            BackColor = backColor;
            Font = font;

            this.dataBindings = new ControlBindingsCollection(this);
        }// TableViewRow

        #endregion

        #region public instance properties

        /// <summary>
        /// 項目のテキストの背景色を取得または設定します。
        /// </summary>
        [Category("表示"),
        DefaultValue(typeof(Color), "Window"),
        Description("項目のテキストの背景色を取得または設定します。")]
        public Color BackColor
        {
            get
            {
                // An unset row color follows the TableView background, or SystemColors.Window when
                // detached.
                if (backcolor.Equals(Color.Empty))
                {
                    // 内部色が未設定の場合、所有しているにコントローラが存在するかどうか調べる。
                    if (TableView == null)
                    {
                        // デフォルトの値を返す。
                        return System.Drawing.SystemColors.Window;
                    }
                    else
                    {
                        return TableView.BackColor;
                    }
                }
                else
                {
                    return backcolor;
                }// if - else
            }
            set
            {
                if (!backcolor.Equals(value))
                {
                    backcolor = value;                    
                    // The color is pushed into Cells[0]; the cell's BackColor setter does not push
                    // back, so there is no round trip.
                    if (cells != null)
                    {
                        this.cells[0].BackColor = value;
                    }
                }
            }
        }// BackColor

        /// <summary>
        /// サブ項目を含めた、項目の外接する四角形を取得します。
        /// </summary>
        [Description("サブ項目を含めた、項目の外接する四角形を取得します。"),
        Browsable(false),
        DefaultValue(typeof(Rectangle), "0, 0, 100, 18")]
        public virtual Rectangle Bounds
        {
            get
            {
                // Computed from the row's position relative to the scroll offset: with
                // HeaderHeight 20, borderWidth 1, Index 5, VScrollValue 2 and RowHeight 18, Y is
                // 20 + 1 + 3 * 18 = 75, and the width spans all columns. The row must be attached
                // to a TableView.
                int rowHeight = this.TableView.RowHeight;

                return new Rectangle(
                    0,
                    this.TableView.HeaderHeight + this.TableView.borderWidth + (Index - this.TableView.VScrollValue) * rowHeight,
                    view.AllColsWidth,
                    rowHeight);
            }// get
        }// Bounds

        /// <summary>
        /// 項目がチェックされているかどうかを示す値を取得または設定します。
        /// </summary>
        [Category("動作"),
        DefaultValue(false),
        Description("項目がチェックされているかどうかを示す値を取得または設定します。")]
        public bool Checked
        {
            get
            {
                return ischecked;
            }
            set
            {
                ischecked = value;
            }
        }// Checked

        /// <summary>
        /// チェックアイコンを表示するかどうかを示します。
        /// </summary>
        [Category("動作"),
        DefaultValue(true),
        Description("チェックアイコンを表示するかどうかを示します。")]
        public bool CheckedVisible
        {
            get
            {
                return this.checkedVisible;
            }
            set
            {
                this.checkedVisible = value;
            }
        }// CheckedVisible

        /// <summary>
        /// チェックアイコンを無効状態にするかどうかを示します。
        /// </summary>
        [Category("動作"),
        DefaultValue(true),
        Description("チェックアイコンを無効状態にするかどうかを示します。")]
        public bool CheckedEnable
        {
            get
            {
                return this.checkedEnable;
            }
            set
            {
                this.checkedEnable = value;
            }
        }// CheckedEnable

        /// <summary>
        /// TableView コントロール内の項目にフォーカスが設定されているかどうかを示す値を取得または設定します。
        /// </summary>
        [DefaultValue(false),
        Browsable(false),
        Description("TableView コントロール内の項目にフォーカスが設定されているかどうかを示す値を取得または設定します。")]
        public bool Focused
        {
            get
            {
                if (view == null)
                {
                    return false;
                }// if

                // Focus is owned by the TableView: the row counts as focused only when it is the
                // view's FocusedRow.
                return object.Equals(view.FocusedRow, this);
            }
            set
            {
                if (view != null)
                {
                    // Setting true makes this row the focused one; setting false clears focus only
                    // if this row currently holds it, so it never clears another row's focus.
                    if (value)
                    {
                        view.SetFocusedRowInternal(this);
                    }
                    else if (object.Equals(view.FocusedRow, this))
                    {
                        view.SetFocusedRowInternal(null);
                    }// if - else
                }
            }
        }// Focused

        /// <summary>
        /// 項目によって表示されるテキストのフォントを取得または設定します。
        /// </summary>
        [Category("表示"),
        Description("項目によって表示されるテキストのフォントを取得または設定します。")]
        public Font Font
        {
            get
            {
                Font font = null;

                // The row has no font of its own: with cells it reports the first cell's font,
                // which itself falls back to the TableView or Control.DefaultFont.
                if (cells.Count == 0)
                {
                    if (TableView == null)
                    {
                        font = System.Windows.Forms.Control.DefaultFont;
                    }
                    else
                    {
                        font = TableView.Font;
                    }// if - else
                }
                else
                {
                    font = cells[0].Font;
                }// if - else
                
                return font;
            }
            set
            {
                // Writes straight to the first cell, so the row needs at least one cell.
                cells[0].Font = value;
            }
        }// Font

        /// <summary>
        /// 項目のテキストの前景色を取得または設定します。
        /// </summary>
        [Category("表示"),
        DefaultValue(typeof(Color), "WindowText"),
        Description("項目のテキストの前景色を取得または設定します。")]
        public Color ForeColor
        {
            get
            {
                if (forecolor.Equals(Color.Empty))
                {
                    // 内部色が未設定の場合、所有しているにコントローラが存在するかどうか調べる。
                    if (TableView == null)
                    {
                        return SystemColors.WindowText;
                    }
                    else
                    {
                        return TableView.ForeColor;
                    }// if
                }
                else
                {
                    return forecolor;
                }// if
            }
            set
            {
                if (!forecolor.Equals(value))
                {
                    forecolor = value;
                    // Pushed into Cells[0], whose setter calls back into this row; the row then
                    // sees an equal color and stops.
                    cells[0].ForeColor = value;
                }
            }
        }// ForeColor

        /// <summary>
        /// 表示するテキストのフォーマットを指定する値を取得または設定します。
        /// </summary>
        [Category("動作"),
        DefaultValue(""),
        Description("表示するテキストのフォーマットを指定する値を取得または設定します。")]
        public string Format
        {
            get
            {
                return format;
            }
            set
            {
                if (!string.Equals(format, value))
                {
                    format = value;

                    // Cells[0] mirrors the format and calls back into this setter, which sees an
                    // equal string and stops.
                    if (cells.Count > 0)
                    {
                        cells[0].Format = value;
                    }// if
                }
            }
        }// Format

        /// <summary>
        /// 項目に対して表示されるイメージのインデックスを取得または設定します。
        /// </summary>
        [Category("表示"),
        DefaultValue(-1),
        Description("項目に対して表示されるイメージのインデックスを取得または設定します。")]
        public int ImageIndex
        {
            get
            {
                return imageindex;
            }
            set
            {
                if (imageindex != value)
                {
                    imageindex = value;
                    // Mirrored to the first cell only; other cells keep their own image index.
                    if (cells.Count > 0)
                    {
                        cells[0].ImageIndex = value;
                    }
                }
            }
        }// ImageIndex

        /// <summary>
        /// 項目と共に表示されるイメージを格納している ImageList を取得します。
        /// </summary>
        [Category("動作"),
        DefaultValue(null),
        Description("項目と共に表示されるイメージを格納している ImageList を取得します。")]
        public ImageList SmallImageList
        {
            get
            {
                return smallImageList;
            }
            set
            {
            	smallImageList = value;
            }
        }

        /// <summary>
        /// TableView コントロール内の項目の 0 から始まるインデックスを取得します。
        /// </summary>
        [DefaultValue(-1),
        Browsable(false),
        Description("TableView コントロール内の項目の 0 から始まるインデックスを取得します。")]
        public virtual int Index
        {
            get
            {
                if (view == null)
                {
                    return -1;
                }// if

                // Computed from the TableView's Rows list on each read; -1 when detached or not in
                // the list.
                return view.Rows.IndexOf(this);
            }
        }// Index

        /// <summary>
        /// 項目を格納している TableView コントロールを取得します。
        /// </summary>
        [DefaultValue(null),
        Browsable(false),
        Description("項目を格納している TableView コントロールを取得します。"),
        Obsolete("古いプロパティです。TableViewを使用してください。")]
        public virtual TableView View
        {
            get
            {
                return view;
            }
        }// View

        /// <summary>
        /// 項目を格納している TableView コントロールを取得します。
        /// </summary>
        [DefaultValue(null),
        Browsable(false),
        Description("項目を格納している TableView コントロールを取得します。")]
        public TableView TableView
        {
            get
            {
                return view;
            }
        }// TableView

        /// <summary>
        /// 項目が選択されているかどうかを示す値を取得または設定します。
        /// </summary>
        [Category("動作"),
        DefaultValue(false),
        Description("項目が選択されているかどうかを示す値を取得または設定します。")]
        public virtual bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                // Notifies the TableView only on an actual change, with the row as sender.
                if(selected != value)
                {
                    selected = value;
                    if (TableView != null)
                    {
                        TableView.raise_SelectedIndexChanged(this, EventArgs.Empty);
                    }
                }
            }
        }// Selected

        /// <summary>
        /// 項目に対して表示される、状態のイメージ (オンまたはオフのチェック ボックスなど、項目の状態を示すイメージ) のインデックスを取得または設定します。
        /// </summary>
        [Category("動作"),
        DefaultValue(-1),
        Description("項目に対して表示される、状態のイメージ (オンまたはオフのチェック ボックスなど、項目の状態を示すイメージ) のインデックスを取得または設定します。")]
        public int StateImageIndex
        {
            get
            {
                return stateimageindex;
            }
            set
            {
                stateimageindex = value;
            }
        }// StateImageIndex

        /// <summary>
        /// 項目のすべてのサブ項目を格納しているコレクションを取得します。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),                
        Category("動作"),
        Description("項目のすべてのサブ項目を格納しているコレクションを取得します。"),
        Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(UITypeEditor))]
        public TableViewCellCollection Cells
        {
            get
            {
                // Reading Cells on an attached, model-backed row asks the TableView once to
                // generate the cells; the flag on the model index is set first, so a reentrant
                // read of Cells inside the callback does not repeat the request.
                if (modelIndex != null && !modelIndex.IsGeneratedCells && view != null)
                {
                    modelIndex.IsGeneratedCells = true;
                    view.raise_GenerateCellsCallback(this);
                }// if

                return this.cells;
            }
        }// Cells

        /// <summary>
        /// TableViewRow に関連付けられた名前を取得または設定します。
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Localizable(true),
        Description("TableViewRow に関連付けられた名前を取得または設定します。")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }// Name

        /// <summary>
        /// 前のレベルにある兄弟TableViewRowを取得します。
        /// </summary>
        [DefaultValue(null),
        Browsable(false),
        Description("前のレベルにある兄弟TableViewRowを取得します。")]
        public TableViewRow PrevRow
        {
            get
            {
                int index = this.Index;
                // The neighbour is looked up by position in the TableView's Rows; the first row
                // and detached rows have no previous row.
                if (view == null || index <= 0)
                {
                    return null;
                }// if - else
                
                return view.Rows[index-1];
            }
        }// PrevRow

        /// <summary>
        /// 次の兄弟TableViewRowを取得します。
        /// </summary>
        [DefaultValue(null),
        Browsable(false),
        Description("次の兄弟TableViewRowを取得します。")]
        public TableViewRow NextRow
        {
            get
            {
                 int index = this.Index;

                // The last row and detached rows have no next row.
                if (view == null || view.Rows == null || index >= view.Rows.Count - 1)
                {
                    return null;
                }// if

                return view.Rows[index + 1];
            }
        }// NextRow

        /// <summary>
        /// 項目に関連付けられているデータを含むオブジェクトを取得または設定します。
        /// </summary>
        [DefaultValue(null),
        Category("データ"),
        Description("項目に関連付けられているデータを含むオブジェクトを取得または設定します。")]
        public object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }// Tag

        /// <summary>
        /// 項目のテキストを取得または設定します。
        /// </summary>
        [Category("表示"),
        DefaultValue(""),
        Description("項目のテキストを取得または設定します。")]
        public string Text
        {
            get
            {
                // Cached like the cell's Text: an empty cache triggers formatting of the row value
                // with the row's Format, and the Value read may trigger the lazy load from the
                // first cell.
                if (string.IsNullOrEmpty(text))
                {
                    text = (Value != null) ? OutlineViewUtility.ConvertToString(format, value) : string.Empty;
                }

                return text;
            }
            set
            {
                // Parsing follows the cell's Text setter: a null row value takes the string
                // itself; with a Format, Scanf.Scan parses into a slot seeded with the old value
                // and only non-array results are assigned back; an array without a Format is
                // scanned with one placeholder per element joined by the culture's list separator;
                // otherwise the string is converted to the existing value's type.
                text = string.Empty;
                if (this.value != null)
                {
                    if (!string.IsNullOrEmpty(format))
                    {
                        object[] results = new object[] { this.value };
                        Scanf.Scan(value, format, results);
                        if (!(this.value is Array))
                        {
                            Value = results[0];
                        }
                    }
                    else if (this.value is Array)
                    {
                        int length = ((Array)this.value).Length;
                        string formatText = "";
                        for (int i = 0; i < length; i++)
                        {
                            formatText += (i < length - 1) ? "{" + i.ToString() + "}" + CultureInfo.CurrentCulture.TextInfo.ListSeparator : "{0}";
                        }

                        Scanf.Scan(value, formatText, new object[] { this.value });
                    }else
                    {
                        Value = Scanf.ChangeType(value, this.value.GetType());
                    }// if - else
                }
                else
                {
                    this.Value = value;
                }// if
            }// set
        }// Text

        /// <summary>
        /// マウス ポインタが TableViewItem 上に配置されたときに表示されるテキストを取得または設定します。
        /// </summary>
        [Category("データ"),
        DefaultValue(null),
        Description("マウス ポインタが TableViewItem 上に配置されたときに表示されるテキストを取得または設定します。")]
        public string ToolTipText
        {
            get
            {
                return this.toolTipText;
            }
            set
            {
                toolTipText = value;
            }
        }// ToolTipText

        /// <summary>
        /// 項目の Font プロパティ、ForeColor プロパティ、および BackColor プロパティがすべてのサブ項目に対して使用されるかどうかを示す値を取得または設定します。
        /// </summary>
        [Category("表示"),
        DefaultValue(true),
        Description("項目の Font プロパティ、ForeColor プロパティ、および BackColor プロパティがすべてのサブ項目に対して使用されるかどうかを示す値を取得または設定します。")]
        public bool UseItemStyleForSubItems
        {
            get
            {
                return styleall;
            }
            set
            {
                styleall = value;
            }
        }// UseItemStyleForSubItems

        [Description(""),
        DefaultValue(false),
        Browsable(false)]
        public bool Hovered
        {
            get
            {
                if (view == null)
                {
                    return false;
                }// if

                return object.Equals(view.HoveredRow, this);
            }
            set
            {
                if (view != null)
                {
                    // Works like Focused: the hover state lives in the TableView, and setting
                    // false affects it only if this row is the hovered one.
                    if (value)
                    {
                        view.SetHoveredRowInternal(this);
                    }
                    else if (object.Equals(view.HoveredRow, this))
                    {
                        view.SetHoveredRowInternal(null);
                    }// if - else
                }
            }
        }// Hovered

        /// <summary>
        /// Cellが読み取り専用かどうかを示す値を取得または設定します。
        /// </summary>
        [Category("動作"),
        DefaultValue(false),
        Description("Cellが読み取り専用かどうかを示す値を取得または設定します。")]
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                if (readOnly != value)
                {
                    readOnly = value;
                    
                    // Only the first cell mirrors the row's read-only flag, and its setter calls
                    // back here, sees an equal value and stops; other cells keep their own flags.
                    if (cells.Count > 0)
                    {
                        cells[0].ReadOnly = value;
                    }// if
                }
            }// set
        }

        /// <summary>
        /// Valueの値が設定されたかどうかを示す値を取得または設定します。
        /// </summary>
        internal bool IsValueSetted
        {
            get
            {
                return isValueSetted;
            }
            set
            {
                isValueSetted = value;
            }
        }// IsValueSetted

        [Category("データ"),
        DefaultValue(null)]
        public object Value
        {
            get
            {
                // On an attached, model-backed row with no value yet, the value is pulled from
                // Cells[0] unless that cell is already marked as loaded; reading cell.Value runs
                // the cell's callback load, whose setter also pushes the result into this row.
                if (view != null && value == null && modelIndex !=null && cells.Count > 0)
                {
                    TableViewCell cell = cells[0];

                    if (!cell.IsValueSetted)
                    {
                        this.value = cell.Value;
                    }// if
                }// if

                return this.value;
            }
            set
            {
                // While the first cell holds a value, a new value whose type differs from that
                // cell's ValueType throws ArrayTypeMismatchException; setting a string on a row
                // whose first cell holds an int fails, while an empty first cell accepts any type.
                if (!object.Equals(this.value, value))
                {
                    this.value = value;
                
                    if (cells.Count > 0)
                    {
                        TableViewCell tableViewCell = cells[0];

                        if (value != null && (tableViewCell.Value != null && tableViewCell.ValueType != value.GetType()))
                        {
                            throw new ArrayTypeMismatchException();
                        }// if

                        // Pushes the value into the first cell, whose setter calls back into this
                        // setter with an equal value and stops; the row's text cache is cleared
                        // afterwards.
                        tableViewCell.Value = value;
                    }// if
                
                    text = string.Empty;
                }// if
            }
        }// Value

        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                if (value != visible)
                {
                    visible = value;
                }// if
            }
        }// Visible
        #endregion

        #region instance methods

        /// <summary>
        /// サブ項目が存在するかどうかを示す値を返します。
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool HasCell(int index)
        {
            // True only for an existing cell position; it reads the cell field directly, so no
            // cell generation callback runs.
            return (0 <= index && index < this.cells.Count);
        }// HasCell

        /// <summary>
        /// Resets one cell so its next Value read reloads through the TableView callback; the index
        /// must be valid.
        /// </summary>
        internal void ClearCellValue(int index)
        {
            TableViewCell cell = cells[index];
            cell.ResetValue();
            cell.IsValueSetted = false;
        }// ClearCellValue

        /// <summary>
        /// Resets the row value, its text cache and every cell, so all values are fetched again on
        /// the next read when the row is model-backed.
        /// </summary>
        internal void ClearCellValueAll()
        {
            this.value = null;
            this.text = string.Empty;
            for (int i = 0; i < cells.Count; i++)
            {
                TableViewCell cell = cells[i];
                cell.ResetValue();
                cell.IsValueSetted = false;
            }// for
        }// ClearCellValueAll

        public TableViewModelIndex ModelIndex
        {
            get
            {
                return modelIndex;
            }
            set
            {
                // The old model index loses its back-reference to this row before the new one gets
                // it, so the replaced index no longer points at this row.
                if (modelIndex != null)
                {
                    modelIndex.Row = null;
                }// if

                modelIndex = value;

                if (modelIndex != null)
                {
                    modelIndex.Row = this;
                }// if
            }
        }// ModelIndex

        [Browsable(false)]
        public BindingContext BindingContext
        {
            get
            {
                // Created on first read when none was assigned.
                if (bindingContext == null)
                {
                    bindingContext = new BindingContext();
                }
                return this.bindingContext;
            }
            set
            {
                this.bindingContext = value;
            }
        }// BindingContext
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlBindingsCollection DataBindings
        {
            get
            {
                return this.dataBindings;
            }
        }// DataBindings

        #endregion

        #region MouseDown

        /// <summary>
        /// マウスが動作した時に発生するイベントです。
        /// </summary>
        public event MouseEventHandler MouseDown;

        /// <summary>
        /// Cellsが変化した時に発生するイベントを処理します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnSubItemsChanged(object sender, RowsChangedEventArgs e)
        {
            // Each added or replaced cell gets the row's forwarding handler; the collection raises
            // this event with the affected index.
            cells[e.IndexChanged].MouseDown += new MouseEventHandler(OnSubItemMouseDown);
        }

        /// <summary>
        /// Cellのマウスが動作した時に発生するイベントを処理します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnSubItemMouseDown(object sender, MouseEventArgs e)
        {
            // Re-raises a cell's mouse press with the row as sender.
            if (MouseDown != null)
            {
                MouseDown(this, e);
            }// if
        }

        #endregion

        #region INoitifyPropertyChanged

        [EditorBrowsable(EditorBrowsableState.Never)]
        public event PropertyChangedEventHandler PropertyChanged = null;

        /// <summary>
        /// プロパティイベントを起こす
        /// </summary>
        /// <param name="info"></param>
        protected void OnPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        #region internal/private instance methods

        /// <summary>
        /// Assigns the TableView that holds the row; Index, Bounds, Focused, Cells generation and
        /// the value lazy load all read this field.
        /// </summary>
        internal virtual void SetOwnerInternal(TableView owner)
        {
            view = owner;
        }// SetOwnerInternal

        public void BeginEdit()
        {
            if (this.Cells.Count < 0)
                throw new InvalidOperationException();
            // Starts editing the first cell, which asks the TableView to edit this row at column
            // 0; nothing happens when the row is detached.
            this.Cells[0].BeginEdit();
        }// BeginEdit

        public void BeginEdit(int valueIndex)
        {
            // Edits element valueIndex of the first column's value.
            this.BeginEdit(0, valueIndex);
        }// BeginEdit

        public void BeginEdit(int columnIndex, int valueIndex)
        {
            // Both indexes must be non-negative, and columnIndex must name an existing cell.
            if (columnIndex < 0 || valueIndex < 0)
                throw new ArgumentOutOfRangeException("BeginEdit");

            if (this.Cells.Count < 0)
                throw new InvalidOperationException();

            this.Cells[columnIndex].BeginEdit(valueIndex);
        }// BeginEdit

        public int FindEditableCellIndex()
        {
            int result = -1;

            // Scans cells left to right and returns the first one whose column has an editor and
            // is visible and whose cell is not read-only; the scan stops at the shorter of the
            // cell and column lists, and a read-only or detached row returns -1. With column 0
            // hidden and column 1 editable, the result is 1.
            if (this.TableView != null && !ReadOnly)
            {
                TableColumnHeaderCollection columns = this.TableView.Columns;
                for (int i = 0; i < this.Cells.Count; i++)
                {
                    if (i >= columns.Count)
                    {
                        break;
                    }// if

                    TableColumnHeader columnHeader = columns[i];
                    if (TableColumnHeader.HasEditor(columnHeader) && columnHeader.Visible 
                        && !Cells[i].ReadOnly)
                    {
                        result = i;
                        break;
                    }// if
                }// for
            }// if
            return result;
        }// FindEditableCellIndex


        #endregion

        #region ICloneable メンバ

        public object Clone()
        {
            // Cells are cloned first and passed to the constructor, whose AddRange makes the new
            // row their owner, so the row value comes from the first cloned cell.
            TableViewCell[] cells = new TableViewCell[this.cells.Count];
            for (int i = 0; i < this.cells.Count; i++)
            {
                cells[i] = (TableViewCell)this.cells[i].Clone();
            }// for

            // Color.FromArgb(ToArgb()) turns the resolved color, including one inherited from the
            // TableView, into a plain ARGB value, so the clone keeps the colors seen at clone time
            // instead of following its own TableView later.
            return new TableViewRow(cells, imageindex)
            {
                BackColor = Color.FromArgb(this.BackColor.ToArgb()),
                Checked = this.Checked,
                Font = (this.Font == null) ? null : (Font)this.Font.Clone(),
                ForeColor = Color.FromArgb(this.ForeColor.ToArgb()),
                SmallImageList = this.smallImageList,
                StateImageIndex = this.stateimageindex,
                Tag = this.tag,
                Text = (string)this.Text.Clone(),
                ToolTipText = (string)this.toolTipText.Clone(),
                UseItemStyleForSubItems = this.UseItemStyleForSubItems
            };
        }// Clone

        #endregion

        #region public instance methods

        /// <summary>
        /// TableViewの表示位置を自分位置まで調整する。
        /// </summary>
        public virtual void EnsureVisible()
        {
            // Requires an attached row; the TableView scrolls this row into view.
            this.TableView.MakeSelectedVisibleInternal(this);
        }// EnsureVisible

		/// <summary>
		/// 指定した部位の境界ボックスを取得します。
		/// </summary>
        /// <param name="item"></param>
		/// <returns></returns>
		public Rectangle GetBounds(ItemBoundsPortion item) 
        {
            return Rectangle.Empty; 
        }// GetBounds

        public virtual void Remove()
        {
            if (this.view != null)
            {
                // Removal goes through the TableView's Rows collection; a detached row is left as
                // is.
                view.Rows.Remove(this);
            }// if
        }// Remove

        internal void SetIndexInternal(int index)
        {
            this.index = index;
        }// SetIndexInternal

        public override string ToString()
        {
            // Reading Text here can trigger text formatting and a lazy value load.
            String s = base.ToString();
            return s + ", Text: " + Text.ToString(CultureInfo.CurrentCulture) +
                   ", Index: " + Index.ToString(CultureInfo.CurrentCulture) +
                   ", Selected: " + Selected.ToString(CultureInfo.CurrentCulture);
        }// ToString

        /// <summary>
        /// 
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Clean up any resources being used.
            if (disposing && components != null)
            {
                components.Dispose();
            }// if
            
			// Cells are disposed from last to first and the collection is then emptied; Tag is
			// cleared before the base Component disposal.
			if(cells != null && cells.Count > 0)
			{
                for(int i = 0; i < cells.Count; i++)
                {
                    // With three cells the loop disposes indexes 2, 1 and 0.
                    cells[cells.Count - i - 1].Dispose();
                }// for

				cells.Clear();
			}// if

            tag = null;
            
            base.Dispose(disposing);
        }// Dispose

        #endregion

		#region Component Designer generated code
		/// <summary>
		/// Required by the Visual Component Designer
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Required method for Designer support. Do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
		}// InitializeComponent

		#endregion
	}
}
