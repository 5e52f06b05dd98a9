/*
 * Exercises the table and outline view controls, plus a scroll bar and a titled panel, by hosting
 * each one in a shown form and driving it as WinForms would. Mouse input goes in by invoking the
 * protected OnMouseDown, OnMouseMove and OnMouseUp handlers through reflection, and key presses go
 * in as key-down messages passed to PreProcessMessage. The tests record raised events in a string
 * log and assert on it. Show must run and pump messages before any bounds or hit tests are used,
 * and each form is disposed by a using block, which also disposes the control docked in it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using VellaNia.BrireRen.Controls;
using Xunit;

// The windows of all test classes share Mono's one WinForms driver, so the classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VellaNia.Tests
{
    /// <summary>The controls in a window (run under Xvfb), driven with the mouse and keyboard messages WinForms would deliver.</summary>
    public class ControlsTests
    {
        /// <summary>
        /// Finds a non-public instance method by name, choosing the overload by the runtime type of
        /// the single argument, so a MouseEventArgs selects OnMouseDown(MouseEventArgs). If no
        /// method matches, GetMethod returns null and the Invoke call throws.
        /// </summary>
        internal static void Call(Control c, string method, object args)
        {
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { args.GetType() }, null).Invoke(c, new[] { args });
        }

        /// <summary>A left click as WinForms routes it: capture while pressed, then release.</summary>
        internal static void Click(Control c, int x, int y)
        {
            // Both events use a click count of 1 and the same point. The final DoEvents runs
            // queued messages that the handlers caused, such as repaints, before the caller
            // asserts.
            c.Capture = true;
            Call(c, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            Call(c, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            c.Capture = false;
            Application.DoEvents();
        }

        /// <summary>
        /// The form is shown and pumped so that the control has a handle and its layout is done
        /// before GetCellBounds or HitTest is called. Fill docking gives the control the whole
        /// 500×300 client area, which is wide enough for the 300 pixels of columns in the first
        /// test but not for the six 130-pixel columns of the scrolling test.
        /// </summary>
        static Form Show(Control c)
        {
            var form = new Form { Size = new Size(500, 300) };
            c.Dock = DockStyle.Fill;
            form.Controls.Add(c);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>Types text into the open cell editor and presses Enter.</summary>
        static void TypeInEditor(TableView view, string text)
        {
            // The editor is taken to be the view's first child control, and the visibility check
            // proves that the preceding click or Edit call opened it.
            var box = (TextBox)view.Controls[0];
            Assert.True(box.Visible);
            box.Text = text;
            // 0x0100 is WM_KEYDOWN. PreProcessMessage is the step where WinForms handles dialog
            // keys such as Enter before normal dispatch, so the commit takes the same route as a
            // real key press.
            var m = Message.Create(box.Handle, 0x0100, (IntPtr)Keys.Enter, IntPtr.Zero);
            box.PreProcessMessage(ref m);
            Application.DoEvents();
        }

        /// <summary>
        /// Integer division rounds down: Rectangle(0, 20, 120, 17) gives the point (60, 28).
        /// </summary>
        static Point Center(Rectangle r) { return new Point(r.X + r.Width / 2, r.Y + r.Height / 2); }

        [Fact]
        public void OutlineView_ExpandSelectEditCheckSortAndDraw()
        {
            // The steps run in order and build on each other: b is selected before its value is
            // edited, that edit sets the value later used for sorting, and a stays expanded until
            // it is toggled near the end.
            var view = new OutlineView();
            var log = new List<string>();
            using (Show(view))
            {
                view.Columns.Add(new TableTextBoxColumnHeader { Text = "Name", Width = 120 });
                view.Columns.Add(new TableTextBoxColumnHeader { Text = "Value", Width = 80 });
                view.Columns.Add(new TableCheckBoxColumnHeader { Text = "Flag", Width = 60, StateImageList = new ImageList() });
                var button = new TableButtonColumnHeader { Text = "Go", Width = 40 };
                view.Columns.Add(button);
                // Each row holds one value per column, including an empty value for the button
                // column.
                var a = new OutlineViewRow(new object[] { "a", "3", false, "" });
                var b = new OutlineViewRow(new object[] { "b", "1", false, "" }) { CheckedEnable = true };
                var c = new OutlineViewRow(new object[] { "c", "2", false, "" });
                view.Rows.Add(a);
                view.Rows.Add(b);
                // c becomes a child of a, so it has no visible bounds until a is expanded.
                a.Rows.Insert(0, c);
                view.CellEdit = true;
                // The handlers are attached only after the rows exist, so the log starts empty.
                view.BeforeExpand += (s, e) => log.Add("BeforeExpand " + e.Rows[0].Text);
                view.AfterExpand += (s, e) => log.Add("AfterExpand " + e.Rows[0].Text);
                view.AfterCollapse += (s, e) => log.Add("AfterCollapse " + e.Rows[0].Text);
                view.SelectedIndexChanged += (s, e) => log.Add("SelectedIndexChanged");
                view.CellChanged += (s, e) => log.Add("CellChanged " + e.Row.Text + " " + e.NewValue);
                view.EndCellEdit += (s, e) => log.Add("EndCellEdit");
                // Setting DrawDefaultText and DrawDefault = true keeps the view's own drawing
                // while the event is logged.
                view.DrawColumnHeader += (s, e) => { log.Add("DrawColumnHeader"); e.DrawDefaultText(); };
                view.DrawRowBackground += (s, e) => { log.Add("DrawRowBackground"); e.DrawDefault = true; };
                view.RowChecked += (s, e) => log.Add("RowChecked " + e.Row.Text);
                view.ItemDrag += (s, e) => log.Add("ItemDrag");
                button.Click += (s, e) => log.Add("Click");

                a.Expand();
                // Exact equality also shows that Expand itself raised no other logged event, such
                // as a draw event, synchronously.
                Assert.Equal(new[] { "BeforeExpand a", "AfterExpand a" }, log);
                Assert.Same(c, view.HitTest(Center(view.GetCellBounds(c, 0))).Row);

                // A click on the name cell selects b.
                Click(view, Center(view.GetCellBounds(b, 0)).X, Center(view.GetCellBounds(b, 0)).Y);
                Assert.True(b.Selected);
                Assert.Contains("SelectedIndexChanged", log);

                // A click on a cell of the selected row opens the editor because CellEdit is true.
                Point value = Center(view.GetCellBounds(b, 1));
                Click(view, value.X, value.Y);
                TypeInEditor(view, "5");
                Assert.Equal("5", b.Cells[1].Text);
                Assert.Contains("CellChanged b 5", log);
                Assert.Contains("EndCellEdit", log);

                Rectangle flag = view.GetCellBounds(b, 2);
                // An offset of 12 pixels from the cell's left edge targets the check glyph. The
                // value changes from false to true.
                Click(view, flag.X + 12, flag.Y + flag.Height / 2);
                Assert.Equal(true, b.Cells[2].Value);

                Point go = Center(view.GetCellBounds(b, 3));
                Click(view, go.X, go.Y);
                Assert.Contains("Click", log);

                // After CheckBoxes is turned on, the row gets its own check box near its left
                // edge, and Refresh redraws it there before the click at (X+8, Y+9).
                view.CheckBoxes = true;
                view.Refresh();
                Click(view, b.Bounds.X + 8, b.Bounds.Y + 9);
                Assert.True(b.Checked);
                Assert.Contains("RowChecked b", log);
                Assert.Equal(new[] { b }, view.GetCheckedRows());

                // Press on b and move, captured, one row down: WinForms delivers the move as WM_MOUSEMOVE.
                Point from = Center(view.GetCellBounds(b, 0));
                // The view keeps capture for the whole sequence, as it would while the button is
                // held.
                view.Capture = true;
                Call(view, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
                // The first move is only 3 pixels below the press point. The message below then
                // moves a full RowHeight down.
                Call(view, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, from.X, from.Y + 3, 0));
                // 0x0200 is WM_MOUSEMOVE. wParam 1 means the left button is down. lParam holds y
                // in the high 16 bits and x in the low 16 bits, so x = 60 and y = 45 give (45 <<
                // 16) | 60.
                var move = Message.Create(view.Handle, 0x0200, (IntPtr)1, (IntPtr)(((from.Y + view.RowHeight) << 16) | from.X));
                // WndProc is invoked through Control by reflection so that the view's own override
                // handles the move as if it came from the system.
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { move });
                Call(view, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y + view.RowHeight, 0));
                view.Capture = false;
                Assert.Contains("ItemDrag", log);

                // Only the top-level rows are sorted. By the integer value of column 1, a has 3
                // and b has 5 after the earlier edit, so the ascending order is a, b.
                view.Rows.Sort(new OutlineViewRowSorter(1, SortOrder.Ascending, ComparerMode.Integer));
                Assert.Equal(new[] { a, b }, view.Rows.ToArray());

                // a is still expanded from the start of the test, so Toggle collapses it.
                a.Toggle();
                Assert.Contains("AfterCollapse a", log);
                // Refresh paints synchronously, so both draw handlers have run before the asserts.
                view.Refresh();
                Assert.Contains("DrawColumnHeader", log);
                Assert.Contains("DrawRowBackground", log);

                // c's cell is included even though its parent a is now collapsed.
                view.CellSelectAll(true);
                Assert.Contains(c.Cells[0], view.SelectedCells);
            }
        }

        [Fact]
        public void OutlineView_ArrayCellShowsAndEditsItsElements()
        {
            var view = new OutlineView { CellEdit = true };
            using (Show(view))
            {
                view.Columns.Add(new TableTextBoxColumnHeader { Text = "Values", Width = 300 });
                var ints = new OutlineViewRow(new object[] { new[] { 1, 2 } });
                // There are eleven elements and eleven placeholders, one for each element, so the
                // text shows every element separated by spaces.
                var row = new OutlineViewRow(new object[] { new object[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 } });
                row.Cells[0].Format = "{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10}";
                view.Rows.Add(ints);
                view.Rows.Add(row);
                // Without a format, an int[] is shown joined by the culture's list separator; with
                // "," as the separator, the text is "1,2".
                string sep = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                Assert.Equal("1" + sep + "2", ints.Cells[0].Text);

                // Click the last element, "10", and type a new value for it; the editor reads the cursor.
                Rectangle cell = view.GetCellBounds(row, 0);
                // The x value is the cell's left edge plus the measured width of the whole text,
                // minus 4 pixels, which is just inside the last drawn element.
                Point last = new Point(cell.X + TextRenderer.MeasureText(row.Cells[0].Text, view.Font).Width - 4, cell.Y + cell.Height / 2);
                Cursor.Position = view.PointToScreen(last);
                Click(view, last.X, last.Y);
                TypeInEditor(view, "42");
                // Assert.Equal compares the elements with Equals, so the typed "42" must have been
                // stored as an int, not as a string.
                Assert.Equal(new object[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 42 }, (object[])row.Cells[0].Value);
                // Clicking the int[] cell opens the editor on one of its elements.
                Rectangle first = view.GetCellBounds(ints, 0);
                // The same offset on the text "1" + separator + "2" lands on the element 2.
                Point two = new Point(first.X + TextRenderer.MeasureText(ints.Cells[0].Text, view.Font).Width - 4, first.Y + first.Height / 2);
                Cursor.Position = view.PointToScreen(two);
                Click(view, two.X, two.Y);
                // The test only checks that the editor opened for the int[] cell; it types
                // nothing.
                Assert.True(view.Controls[0].Visible);
            }
        }

        [Fact]
        public void TableView_CallbacksEditAndDataError()
        {
            var view = new TableView();
            var log = new List<string>();
            using (Show(view))
            {
                view.Columns.Add(new TableTextBoxColumnHeader { Text = "Name", Width = 120 });
                view.Columns.Add(new TableTextBoxColumnHeader { Text = "Count", Width = 80 });
                view.Columns.Add(new TableComboBoxColumnHeader { Text = "Day", Width = 100 });
                view.CellEdit = true;
                // The row is created with only the name "x", and the callback adds a null Count
                // cell and a Sunday Day cell.
                view.GenerateCellsCallback += (s, row) => { row.Cells.Add((object)null); row.Cells.Add(DayOfWeek.Sunday); };
                // The callback sets the value through the ref parameter, which is why the Count
                // cell reads 7 after the row is added.
                view.SetCellValueCallback += (object s, TableViewRow row, TableViewRow.TableViewCell cell, ref object v) => v = 7;
                view.DataError += (s, e) => { log.Add("DataError " + e.Context); e.Cancel = true; };
                view.SelectedIndexChanged += (s, e) => log.Add("SelectedIndexChanged");

                var row = new TableViewRow(new object[] { "x" });
                // The model index is given before the row is added to the view.
                row.ModelIndex = new TableViewModelIndex(0, null);
                view.Rows.Add(row);
                Assert.Equal(7, row.Cells[1].Value);

                Point count = Center(view.GetCellBounds(row, 1));
                // The first click selects the row, and the second click opens the editor on the
                // Count cell.
                Click(view, count.X, count.Y);
                Click(view, count.X, count.Y);
                // "abc" is not a number, so a DataError is logged and the value stays 7.
                TypeInEditor(view, "abc");
                Assert.Contains("SelectedIndexChanged", log);
                Assert.Contains(log, l => l.StartsWith("DataError"));
                Assert.Equal(7, row.Cells[1].Value);

                // A numeric cell follows a drag; the combo box commits the chosen day.
                var second = new TableViewRow(new object[] { "y", null, DayOfWeek.Monday });
                // Cell 1 is replaced with a numeric cell that starts at 10 and can be changed by
                // dragging.
                second.Cells[1] = new TableViewRow.NumericTableViewCell(second, 10) { DragEditable = true };
                view.Rows.Add(second);
                view.Refresh();
                Point num = Center(view.GetCellBounds(second, 1));
                // This click selects the second row before the drag starts.
                Click(view, num.X, num.Y);
                view.Capture = true;
                Call(view, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, num.X, num.Y, 0));
                // Four moves go 5 pixels right and 5 pixels up each time and end at (+20, −20).
                // The only check is that the value grew above 10.
                for (int d = 5; d <= 20; d += 5)
                    Call(view, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, num.X + d, num.Y - d, 0));
                Call(view, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, num.X + 20, num.Y - 20, 0));
                view.Capture = false;
                Assert.True(Convert.ToInt32(second.Cells[1].Value) > 10);

                view.Edit(second, 2);
                ComboBox combo = null;
                // The view may hold more than one editor control, so the scan keeps the last
                // visible ComboBox.
                foreach (Control c in view.Controls) if (c is ComboBox && c.Visible) combo = (ComboBox)c;
                combo.SelectedValue = DayOfWeek.Friday;
                var enter = Message.Create(combo.Handle, 0x0100, (IntPtr)Keys.Enter, IntPtr.Zero);
                combo.PreProcessMessage(ref enter);
                Assert.Equal(DayOfWeek.Friday, second.Cells[2].Value);
            }
        }

        [Fact]
        public void OutlineView_TabInOpenEditorMovesToNextRow()
        {
            // StanderdTab is false, so Tab is passed to the EditorMove handler below, which picks
            // the next cell.
            var view = new OutlineView { CellEdit = true, StanderdTab = false };
            using (Show(view))
            {
                view.Columns.Add(new TableTextBoxColumnHeader { Text = "Name", Width = 120 });
                var a = new OutlineViewRow(new object[] { "a" });
                var b = new OutlineViewRow(new object[] { "b" });
                view.Rows.Add(a);
                view.Rows.Add(b);
                // Like the NordeTec sound list: the editor stays in its column, one row down.
                view.EditorMove += (s, e) => { e.NewColumnIndex = e.ColumnIndex; e.NewRow = e.Row.NextVisibleRow; };

                view.Edit(a, 0);
                var box = (TextBox)view.Controls[0];
                box.Text = "a2";
                var tab = Message.Create(box.Handle, 0x0100, (IntPtr)Keys.Tab, IntPtr.Zero);
                // One Tab commits "a2" to row a and reopens the editor on b, so the same box is
                // still visible and now shows b's text.
                box.PreProcessMessage(ref tab);
                Application.DoEvents();
                Assert.Equal("a2", a.Cells[0].Text);
                Assert.True(box.Visible);
                Assert.Equal("b", box.Text);
            }
        }

        [Fact]
        public void Views_ClickRaisesRowClickAndCellClick()
        {
            var log = new List<string>();
            var outline = new OutlineView();
            using (Show(outline))
            {
                outline.Columns.Add(new TableTextBoxColumnHeader { Text = "Name", Width = 120 });
                var a = new OutlineViewRow(new object[] { "a" });
                outline.Rows.Add(a);
                // OutlineView's row-click arguments carry a Rows list, while TableView's carry a
                // single Row.
                outline.RowClick += (s, e) => log.Add("RowClick " + e.Rows[0].Text);
                outline.CellClick += (s, e) => log.Add("CellClick " + e.Row.Text + " " + e.ColumnIndex);
                Point p = Center(outline.GetCellBounds(a, 0));
                Click(outline, p.X, p.Y);
            }
            var table = new TableView();
            using (Show(table))
            {
                table.Columns.Add(new TableTextBoxColumnHeader { Text = "Name", Width = 120 });
                table.Columns.Add(new TableTextBoxColumnHeader { Text = "Count", Width = 80 });
                var t = new TableViewRow(new object[] { "t", "1" });
                table.Rows.Add(t);
                table.RowClick += (s, e) => log.Add("RowClick " + e.Row.Text);
                table.CellClick += (s, e) => log.Add("CellClick " + e.Row.Text + " " + e.ColumnIndex);
                // The click is on column 1, so CellClick reports column index 1.
                Point p = Center(table.GetCellBounds(t, 1));
                Click(table, p.X, p.Y);
            }
            // The log is checked after both forms are disposed. In each view, RowClick comes
            // before CellClick.
            Assert.Equal(new[] { "RowClick a", "CellClick a 0", "RowClick t", "CellClick t 1" }, log);
        }

        /// <summary>Keeps the location each cell label is drawn at.</summary>
        class LabelTableView : TableView
        {
            /// <summary>
            /// The dictionary is keyed by cell, so a repaint overwrites the entry with the latest
            /// location.
            /// </summary>
            public readonly Dictionary<TableViewRow.TableViewCell, Point> Drawn = new Dictionary<TableViewRow.TableViewCell, Point>();

            protected override void DrawCellLabel(Graphics g, Point location, TableColumnHeader column, TableViewRow.TableViewCell cell)
            {
                // The location is recorded before the base class draws the label.
                Drawn[cell] = location;
                base.DrawCellLabel(g, location, column, cell);
            }
        }

        [Fact]
        public void TableView_ScrolledHorizontallyDrawsCellsInTheirBounds()
        {
            var view = new LabelTableView();
            using (Show(view))
            {
                // Six columns of 130 pixels give 780 pixels of content, wider than the 500-pixel
                // form, so horizontal scrolling is possible.
                for (int i = 0; i < 6; i++)
                    view.Columns.Add(new TableTextBoxColumnHeader { Text = "C" + i, Width = 130 });
                var row = new TableViewRow(new object[] { "a", "b", "c", "d", "e", "f" });
                view.Rows.Add(row);
                view.HScrollValue = 150;
                view.Refresh();
                // The scroll value is kept, not clamped or reset, by the paint.
                Assert.Equal(150, view.HScrollValue);
                // Column 2 starts 260 pixels into the content. The check needs the label to be
                // drawn shifted by the same scroll offset as the bounds.
                Assert.True(view.GetCellBounds(row, 2).Contains(view.Drawn[row.Cells[2]]));
            }
        }

        [Fact]
        public void TableView_ClickPastLastColumnAndCancelledResize()
        {
            var view = new TableView();
            using (Show(view))
            {
                var col = new TableTextBoxColumnHeader { Text = "Name", Width = 120 };
                view.Columns.Add(col);
                var row = new TableViewRow(new object[] { "a" });
                view.Rows.Add(row);
                view.Refresh();
                // A click in the empty part of the row, right of the only column.
                Point p = Center(view.GetCellBounds(row, 0));
                // x = 300 lies right of the only 120-pixel column, so the click hits the row but
                // no cell.
                Click(view, 300, p.Y);
                Assert.Null(view.HitTest(300, p.Y).Cell);

                view.ColumnWidthChanging += (s, e) => e.Cancel = true;
                Rectangle h = col.Bounds;
                view.Capture = true;
                // The press is 3 pixels inside the header's right edge, and the drag then moves 40
                // pixels right. Because ColumnWidthChanging cancels the resize, the width stays
                // 120.
                Call(view, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, h.Right - 3, h.Y + h.Height / 2, 0));
                Call(view, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, h.Right + 40, h.Y + h.Height / 2, 0));
                Call(view, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, h.Right + 40, h.Y + h.Height / 2, 0));
                view.Capture = false;
                Assert.Equal(120, col.Width);
            }
        }

        [Fact]
        public void TableView_RemoveRangeHandsOnFocus()
        {
            var view = new TableView();
            using (Show(view))
            {
                view.Columns.Add(new TableTextBoxColumnHeader { Text = "Name", Width = 120 });
                foreach (string s in new[] { "a", "b", "c", "d" })
                    view.Rows.Add(s);
                var rows = view.Rows.ToArray();
                rows[1].Focused = true;
                // RemoveRange(1, 2) removes b and c. Focus was on b, so it moves to d, the row
                // after the removed range.
                view.Rows.RemoveRange(1, 2);
                Assert.Same(rows[3], view.FocusedRow);
            }
        }

        [Fact]
        public void TableView_RowTextAndClone()
        {
            var row = new TableViewRow(new object[] { "a", 5 });
            row.Cells[1].Format = "{0} ms";
            // With the format "{0} ms", setting the text "7 ms" parses back to the int 7.
            row.Cells[1].Text = "7 ms";
            Assert.Equal(7, row.Cells[1].Value);
            // A copy keeps unset cell colours unset, so its text shows in the row's colour.
            var copy = (TableViewRow)row.Clone();
            // The colours are compared with ToArgb, which compares their values rather than the
            // Color structs themselves.
            Assert.Equal(row.Cells[1].ForeColor.ToArgb(), copy.Cells[1].ForeColor.ToArgb());
        }

        [Fact]
        public void TableView_PaintRaisesDrawRowBackground()
        {
            var view = new TableView();
            var log = new List<string>();
            using (Show(view))
            {
                view.Columns.Add(new TableTextBoxColumnHeader { Text = "Name", Width = 120 });
                view.Rows.Add(new TableViewRow(new object[] { "a" }));
                view.Rows.Add(new TableViewRow(new object[] { "b" }));
                // VisibleIndex counts the drawn rows from the top, so a is 0 and b is 1.
                view.DrawRowBackground += (s, e) => { log.Add(e.Row.Text + " " + e.VisibleIndex); e.DrawDefault = true; };
                view.Refresh();
                Assert.Contains("a 0", log);
                Assert.Contains("b 1", log);
            }
        }

        [Fact]
        public void RichScrollBar_FlatPaintsAndScrolls()
        {
            var bar = new RichScrollBar { FlatStyle = FlatStyle.Flat, Maximum = 100, LargeChange = 10, SmallChange = 1 };
            int changes = 0;
            bar.ValueChanged += (s, e) => changes++;
            var form = new Form();
            // The bar is horizontal, 200×17 pixels, with a value range of 0 to 100.
            bar.Bounds = new Rectangle(0, 0, 200, 17);
            form.Controls.Add(bar);
            using (form)
            {
                form.Show();
                Application.DoEvents();
                // x = 195 lies at the far end of the bar, and the step is SmallChange, so the
                // value goes from 0 to 1.
                Click(bar, 195, 8);
                Assert.Equal(1, bar.Value);
                // x = 150 lies in the track past the thumb, and the step is LargeChange, so the
                // value goes from 1 to 11.
                Click(bar, 150, 8);
                Assert.Equal(11, bar.Value);
                Assert.NotEqual(0, changes);
                // One ValueChanged event is raised per click.
                Assert.Equal(2, changes);

                using (var bmp = new Bitmap(200, 17))
                using (var g = Graphics.FromImage(bmp))
                {
                    // The bitmap is filled with magenta first, so a different pixel in the middle
                    // proves that the flat paint covered it.
                    g.Clear(Color.Magenta);
                    Call(bar, "OnPaint", new PaintEventArgs(g, bar.ClientRectangle));
                    Assert.NotEqual(Color.Magenta.ToArgb(), bmp.GetPixel(100, 8).ToArgb());
                }
            }
        }

        [Fact]
        public void TitledPanel_PaintsHeaderAboveContents()
        {
            var panel = new TitledPanel { HeaderText = "Title", HeaderColor = Color.Navy, HeaderTextColor = Color.White, ContentsBackColor = Color.Yellow };
            var child = new Button { Dock = DockStyle.Fill };
            panel.Controls.Add(child);
            using (Show(panel))
            {
                // The child is docked to fill the panel, and its top still starts at or below the
                // header height.
                Assert.True(child.Top >= panel.HeaderHeight);
                foreach (ITitledPanelRenderer renderer in new ITitledPanelRenderer[] { new StandardTitledPanelRenderer(panel), new SimpleTitledPanelRenderer(panel) })
                {
                    panel.Renderer = renderer;
                    using (var bmp = new Bitmap(panel.Width, panel.Height))
                    using (var g = Graphics.FromImage(bmp))
                    {
                        var e = new PaintEventArgs(g, panel.ClientRectangle);
                        // The background and the foreground are painted, in that order, onto the
                        // same bitmap, as a real paint would do.
                        Call(panel, "OnPaintBackground", e);
                        Call(panel, "OnPaint", e);
                        // The Standard renderer fills the contents; both draw the white header text.
                        Color body = bmp.GetPixel(panel.Width / 2, panel.HeaderHeight + 20);
                        // The pixel 20 pixels below the header must be yellow (high red and green,
                        // low blue) with the Standard renderer, and must not be yellow with the
                        // Simple one.
                        Assert.Equal(renderer is StandardTitledPanelRenderer, body.R > 200 && body.G > 200 && body.B < 100);
                        bool text = false;
                        // The loop scans the left 60 pixels of the header for any pixel brighter
                        // than 0.9, meaning the white text stands out from the navy header.
                        for (int x = 0; x < 60; x++)
                            for (int y = 0; y < panel.HeaderHeight; y++)
                                text |= bmp.GetPixel(x, y).GetBrightness() > 0.9f;
                        Assert.True(text);
                    }
                }
            }
        }

        [Fact]
        public void OutlineViewRowCollection_KeepsParentAndOwner()
        {
            var view = new OutlineView();
            var parent = new OutlineViewRow("p");
            var child = new OutlineViewRow("c");
            var grandChild = new OutlineViewRow("g") { Name = "g" };
            parent.Rows.Add(child);
            child.Rows.Add(grandChild);
            Assert.Same(parent, child.Parent);
            // A row tree that is not attached to a view has no OutlineView, even two levels down.
            Assert.Null(grandChild.OutlineView);

            view.Rows.Add(parent);
            Assert.Null(parent.Parent);
            // Adding the root to the view reaches every descendant, and a top-level row has no
            // Parent.
            Assert.Same(view, grandChild.OutlineView);
            // Find with true searches all nested rows. Find with false searches only the top
            // level, where no row is named "g".
            Assert.Equal(new[] { grandChild }, view.Rows.Find("g", true));
            Assert.Empty(view.Rows.Find("g", false));
            // child already belongs to the tree, so adding it again at the top level throws.
            Assert.Throws<ArgumentException>(() => view.Rows.Add(child));

            child.Remove();
            Assert.Null(child.Parent);
            // Remove clears the Parent of child and the OutlineView of its whole subtree. Insert
            // at 0 then restores the subtree and makes child the first row.
            Assert.Null(grandChild.OutlineView);
            view.Rows.Insert(0, child);
            Assert.Same(view, grandChild.OutlineView);
            Assert.Equal(0, child.Index);
        }

        [Fact]
        public void RowSorter_ComparesByMode()
        {
            var view = new OutlineView();
            foreach (string s in new[] { "10", "9", "2009/01/02" })
                view.Rows.Add(new OutlineViewRow(new object[] { s }));
            var rows = view.Rows.ToArray();
            var sorter = new OutlineViewRowSorter(0, SortOrder.Ascending, ComparerMode.String);
            // As strings, "10" sorts before "9" because '1' < '9'. As integers, 10 > 9.
            Assert.True(sorter.Compare(rows[0], rows[1]) < 0);
            sorter.Mode = ComparerMode.Integer;
            Assert.True(sorter.Compare(rows[0], rows[1]) > 0);
            // Setting the column that is already current flips the order to Descending, which
            // reverses the integer result.
            sorter.Column = 0;
            Assert.Equal(SortOrder.Descending, sorter.Order);
            Assert.True(sorter.Compare(rows[0], rows[1]) < 0);
            sorter.Mode = ComparerMode.Index;
            // In Index mode, row 2 and row 0 are compared by position, and the descending order
            // puts row 2 first.
            Assert.True(sorter.Compare(rows[2], rows[0]) < 0);
            sorter.Order = SortOrder.None;
            Assert.Equal(0, sorter.Compare(rows[2], rows[0]));
            sorter.Order = SortOrder.Ascending;
            sorter.Mode = ComparerMode.DateTime;
            // One of the two texts cannot be parsed as a date, and Compare throws.
            Assert.Throws<FormatException>(() => sorter.Compare(rows[2], rows[1]));
            // A per-column mode applies to its column only and leaves Mode as it was.
            sorter.Mode = ComparerMode.String;
            sorter.ColumnModes = new[] { ComparerMode.Integer };
            // The Integer entry for column 0 overrides the String mode. An empty array makes Mode
            // apply again.
            Assert.True(sorter.Compare(rows[0], rows[1]) > 0);
            sorter.ColumnModes = new ComparerMode[0];
            Assert.True(sorter.Compare(rows[0], rows[1]) < 0);
        }
    }
}
