/*
 * Paints the table's border, the corner between the two scroll bars, drag-and-drop markers and
 * hover arrows, and runs the timer that keeps a selection growing while the cursor is held outside
 * the rows. The theme handles that CreateThemeDataHandle opens are read by DrawBorder's Fixed3D
 * path and closed by ReleaseThemeDataHandle, which Dispose calls. StartSelectItemAutoScroll and
 * StopSelectItemAutoScroll share selectItemAutoScrollTimer, duringTimerSelectExecution and
 * prevEndSelectColumnIndex with the tick handlers. Stop resets that state so that the next Start
 * begins a fresh session.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace VellaNia.BrireRen.Controls
{
  public partial class TableView
      : System.Windows.Forms.Control, System.ComponentModel.INotifyPropertyChanged
  {
    [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand,
        Flags =
            System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode
)]
    protected virtual void DrawBorder(System.Drawing.Graphics g, System.Drawing.Rectangle r)
    {
      // FixedSingle fills all of r with borderColor, then fills r shrunk by one pixel with
      // BackColor, which leaves a one-pixel frame. For example, a 100x50 rectangle at (0,0) gets a
      // 98x48 inner fill at (1,1).
      switch (this.borderStyle)
      {
        case System.Windows.Forms.BorderStyle.FixedSingle:
          using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(this.borderColor))
          {
            g.FillRectangle(brush, r);
          }
          {
            System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(this.BackColor);
            try
            {
              // r is a struct parameter, so the inset only changes this local copy and not the
              // caller's rectangle.
              r.Inflate(-1, -1);
              g.FillRectangle(brush, r);
            }
            finally
            {
              if (brush != null)
                ((System.IDisposable)brush).Dispose();
            }
          }
          break;
        case System.Windows.Forms.BorderStyle.Fixed3D:
          if (this.CanVisualStyle)
          {
            System.Drawing.Region region = new System.Drawing.Region(r);
            try
            {
              // The current clip is saved and drawing is limited to r so the theme part stays
              // inside it; the saved clip is put back once drawing is done.
              System.Drawing.Region clip = g.Clip;
              g.Clip = region;
              // The flag stays true unless DrawThemeBackground returns normally, so a missing
              // theme handle or any caught exception falls through to the hand-drawn frame.
              bool flag = true;
              if (this.listViewThemeHandle != System.IntPtr.Zero)
              {
                // While the HDC is held, the Graphics object is locked for GDI+ calls, so it is
                // released in the finally block before the fallback drawing runs.
                nint hdc = g.GetHdc();
                try
                {
                  try
                  {
                    System.Windows.Forms.VisualStyles.VisualStyleElement pstate = System.Windows.Forms.VisualStyles.VisualStyleElement.ListView.Detail.Normal;
                    VellaNia.BrireRen.Win32.RECT rect1 = new VellaNia.BrireRen.Win32.RECT(r.Left, r.Top, r.Right, r.Bottom);
                    // The second rectangle reaches one pixel past r on the right and bottom, while
                    // the first matches r exactly.
                    VellaNia.BrireRen.Win32.RECT rect = new VellaNia.BrireRen.Win32.RECT(r.Left, r.Top, r.Right + 1, r.Bottom + 1);
                    VellaNia.BrireRen.Win32.UxTheme.DrawThemeBackground(this.listViewThemeHandle, hdc,
                        pstate.Part, pstate.State, ref rect1, ref rect);
                    flag = false;
                  }
                  catch (System.Security.SecurityException)
                  {
                  }
                  catch (System.Exception)
                  {
                  }
                }
                finally
                {
                  if (hdc != System.IntPtr.Zero)
                    g.ReleaseHdc(hdc);
                }
              }
              if (flag)
              {
                using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(this.BackColor))
                {
                  g.FillRectangle(brush, r);
                }
                // DrawRectangle covers width+1 pixels, hence the -1. With a 100-pixel-wide r, the
                // outer line spans x 0..99, and the inner BackColor line, at an inset of 1 with
                // width-3, spans x 1..98.
                g.DrawRectangle(System.Drawing.SystemPens.InactiveBorder, r.Left, r.Top, r.Width - 1,
                    r.Height - 1);
                System.Drawing.Pen pen = new System.Drawing.Pen(this.BackColor);
                try
                {
                  g.DrawRectangle(pen, r.Left + 1, r.Top + 1, r.Width - 3, r.Height - 3);
                }
                finally
                {
                  if (pen != null)
                    ((System.IDisposable)pen).Dispose();
                }
              }
              g.Clip = clip;
            }
            finally
            {
              if (region != null)
                ((System.IDisposable)region).Dispose();
            }
          }
          else
          {
            // Without visual styles, the classic sunken 3D edge is drawn instead.
            System.Windows.Forms.ControlPaint.DrawBorder3D(g, r, System.Windows.Forms.Border3DStyle.Sunken);
          }
          break;
        case System.Windows.Forms.BorderStyle.None:
          break;
      }
    }
    /// <summary>
    /// Fills the square where both scroll bars meet with the back color, because neither bar paints
    /// that corner. For example, with r.Width 300, a vertical bar 17 wide and borderWidth 2, the
    /// fill starts at x 281.
    /// </summary>
    protected virtual void DrawExtra(System.Drawing.Graphics g, System.Drawing.Rectangle r)
    {
      if (this.hscrollBar.Visible && this.vscrollBar.Visible)
      {
        // The clip is reset so that any clip set earlier during painting cannot hide the corner
        // square.
        g.ResetClip();
        using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(base.BackColor))
        {
          g.FillRectangle(brush, r.Width - this.vscrollBar.Width - this.borderWidth,
              r.Height - this.hscrollBar.Height - this.borderWidth, this.vscrollBar.Width, this.hscrollBar
              .Height);
        }
      }
    }
    protected virtual void RenderDropRowBackground(System.Drawing.Graphics g, object source,
        System.Drawing.Rectangle bounds)
    {
      // The source argument is not used, so every drop row is filled the same way.
      using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(this.itemDropRowBackColor))
      {
        g.FillRectangle(brush, bounds);
      }
    }
    protected virtual void RenderDropLine(System.Drawing.Graphics g, object source)
    {
      // Only TableViewRow sources draw a line. Insert draws a 2-pixel line just below the row's
      // top edge, Parent draws one at its bottom edge, and any other RowMoveState draws nothing.
      // Each line runs from rowsRect.X to vsize short of rowsRect.Right.
      TableViewRow tr = source as TableViewRow;
      if (tr != null)
      {
        System.Drawing.Rectangle r = tr.Bounds;
        using (System.Drawing.Pen pen = new System.Drawing.Pen(this.DropLineBrush, 2.0f))
        {
          switch (this.RowMoveState)
          {
            case EnumRowMoveStates.Insert:
              g.DrawLine(pen, this.rowsRect.X, r.Y + 1, this.rowsRect.Right - this.vsize, r.Y + 1);
              break;
            case EnumRowMoveStates.Parent:
              g.DrawLine(pen, this.rowsRect.X, r.Y + r.Height - 1, this.rowsRect.Right - this.vsize,
                  r.Y + r.Height - 1);
              break;
          }
        }
      }
    }
    /// <summary>
    /// Draws two small filled triangles facing each other. The left one points right, with its tip
    /// at lpos.X+5, and the right one points left, with its tip at rpos.X-5. Each triangle spans
    /// from y-6 to y+5 around its point.
    /// </summary>
    protected virtual void DrawHover(System.Drawing.Graphics g, System.Drawing.Point lpos, System.Drawing.Point
        rpos)
    {
      using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(this.DropLineColor))
      {
        g.FillPolygon(brush, new System.Drawing.Point[]
        {new System.Drawing.Point(lpos.X, lpos.Y - 6),
        new System.Drawing.Point(lpos.X + 5, lpos.Y), new System.Drawing.Point(lpos.X, lpos.Y + 5)});
        g.FillPolygon(brush, new System.Drawing.Point[]
        {new System.Drawing.Point(rpos.X - 5, rpos.Y),
        new System.Drawing.Point(rpos.X, rpos.Y - 6), new System.Drawing.Point(rpos.X, rpos.Y + 5)});
      }
    }
    [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand,
        Flags =
            System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode
)]
    private void CreateThemeDataHandle()
    {
      // Each handle is opened only while it is zero, so repeated calls do not open a second one.
      // Reading Handle creates the window if it does not exist yet. Without visual styles (and
      // where uxtheme.dll does not exist) no theme applies and the classic drawing is used.
      if (!this.CanVisualStyle) return;
      if (this.headerThemeHandle == System.IntPtr.Zero)
      {
        this.headerThemeHandle = VellaNia.BrireRen.Win32.UxTheme.OpenThemeData(this.Handle, "HEADER");
      }
      if (this.listViewThemeHandle == System.IntPtr.Zero)
      {
        this.listViewThemeHandle = VellaNia.BrireRen.Win32.UxTheme.OpenThemeData(this.Handle, "LISTVIEW");
      }
    }
    [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand,
        Flags =
            System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode
)]
    private void ReleaseThemeDataHandle()
    {
      // Both fields are set to zero whether or not they were open, so a second call skips
      // CloseThemeData and CreateThemeDataHandle can open new handles later.
      if (this.headerThemeHandle != System.IntPtr.Zero)
      {
        VellaNia.BrireRen.Win32.UxTheme.CloseThemeData(this.headerThemeHandle);
      }
      this.headerThemeHandle = System.IntPtr.Zero;
      if (this.listViewThemeHandle != System.IntPtr.Zero)
      {
        VellaNia.BrireRen.Win32.UxTheme.CloseThemeData(this.listViewThemeHandle);
      }
      this.listViewThemeHandle = System.IntPtr.Zero;
    }
    protected void StartSelectItemAutoScroll()
    {
      // The guard keeps a second timer from being created while one session is already running.
      if (!this.duringTimerSelectExecution && this.selectItemAutoScrollTimer == null)
      {
        this.duringTimerSelectExecution = true;
        this.selectItemAutoScrollTimer = new System.Windows.Forms.Timer();
        this.selectItemAutoScrollTimer.Interval = 100;
        // The tick runs once right away so the selection updates without waiting 100 ms.
        // Invalidate followed by Update then repaints the rows at once, before the timer starts
        // raising further ticks.
        this.selectRowItemAutoScrollTimer_Tick(this.selectItemAutoScrollTimer, System.EventArgs.Empty);
        this.Invalidate(this.rowsRect);
        this.Update();
        this.selectItemAutoScrollTimer.Tick +=
            new System.EventHandler(this.selectRowItemAutoScrollTimer_Tick);
        this.selectItemAutoScrollTimer.Start();
      }
    }
    /// <summary>
    /// Does nothing when no timer exists. Otherwise it resets prevEndSelectColumnIndex to -1 so
    /// that the first tick of the next session always applies a range.
    /// </summary>
    protected void StopSelectItemAutoScroll()
    {
      if (this.selectItemAutoScrollTimer != null)
      {
        this.selectItemAutoScrollTimer.Stop();
        this.selectItemAutoScrollTimer.Dispose();
        this.selectItemAutoScrollTimer = null;
        this.prevEndSelectColumnIndex = -1;
        this.prevEndSelectCellFromTimerSelect = null;
        this.duringTimerSelectExecution = false;
      }
    }
    private void selectColumnHeaderItemAutoScrollTimer_Tick(object sender, System.EventArgs e)
    {
      if (this == null || this.IsDisposed)
        return;
      // Works only in ColumnSelect mode. It maps the cursor to a target column index: to the left
      // of the rows area, to the right of it, or inside it.
      if (this.userMode == OutlineViewInternal.EnumTableViewUserMode.ColumnSelect)
      {
        System.Drawing.Point pos = this.PointToClient(System.Windows.Forms.Cursor.Position);
        TableColumnHeader checkHeader = this.GetColumn(this.FirstSelectColumnIndex);
        if (checkHeader != null)
        {
          int index = -1;
          if (pos.X < this.RowsRect.X)
          {
            // When the view is not scrolled horizontally, the target is the column just before the
            // leftmost visible one, clamped to 0.
            if (this.HScrollValue == 0)
              index = System.Math.Max(this.GetLeftColumnIndex() - 1, 0);
            else
            {
              // Takes the end of SelectedColumnHeaders that is not the anchor header: if the last
              // entry is the anchor, the first entry is used. It then steps to the header before
              // it, and a null PrevHeader gives -1.
              TableColumnHeader tch =
                  object.ReferenceEquals(this.SelectedColumnHeaders[this.SelectedColumnHeaders.Count - 1], checkHeader)
                  ? this.SelectedColumnHeaders[0] : this.SelectedColumnHeaders[this.SelectedColumnHeaders.Count - 1];
              tch = tch.PrevHeader;
              index = (tch != null) ? tch.Index : -1;
            }
          }
          else if (pos.X > this.RowsRect.Right)
          {
            if (this.FixEvenAppointedColumnIndex >= 0)
              index = this.GetRightLastColumnIndex();
            else
              index = this.GetRightColumnIndex();
            // One column past the rightmost visible one is chosen. With five columns and rightmost
            // index 4 this gives 5, which is out of range, so tch becomes null below. An index of
            // -1 maps to Columns.Count-1.
            index = (index >= 0) ? index + 1 : this.Columns.Count - 1;
          }
          else
          {
            // With fixed columns, the anchor's side of the fixed boundary and the cursor's side of
            // FixedColumnWidth plus any row header width decide whether GetColumnIndexAt or
            // GetLastColumnIndexAt is used.
            if (this.FixEvenAppointedColumnIndex >= 0)
            {
              if (checkHeader != null)
              {
                int headerwidth = (this.RowHeaderStyle != 0) ? this.RowHeaderWidth : 0;
                if (checkHeader.Index > this.FixEvenAppointedColumnIndex)
                {
                  if (pos.X > this.FixedColumnWidth + headerwidth)
                    index = System.Math.Min(this.GetColumnIndexAt(pos), this.Columns.Count - 1);
                  else
                    index = System.Math.Min(this.GetLastColumnIndexAt(pos), this.Columns.Count - 1);
                }
                else
                {
                  if (pos.X > this.FixedColumnWidth + headerwidth)
                    index = System.Math.Min(this.GetLastColumnIndexAt(pos), this.Columns.Count - 1);
                  else
                    index = System.Math.Min(this.GetColumnIndexAt(pos), this.Columns.Count - 1);
                }
              }
            }
            else
              index = System.Math.Min(this.GetColumnIndexAt(pos), this.Columns.Count - 1);
          }
          // The range is applied only when the target changes, so ticks every 100 ms with a still
          // cursor do no work.
          if (index != this.prevEndSelectColumnIndex)
          {
            TableColumnHeader tch = (index >= 0 && index < this.Columns.Count) ? this.Columns[index] : null;
            this.prevEndSelectColumnIndex = index;
            this.ColumnSelecteRange(checkHeader, tch);
          }
        }
      }
    }
    /// <summary>
    /// Empty here; StartSelectItemAutoScroll still calls it and hooks it to the timer, so a derived
    /// class supplies row behavior.
    /// </summary>
    protected virtual void selectRowItemAutoScrollTimer_Tick(object sender, System.EventArgs e)
    {
    }
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Brushes.DarkGray is a shared system brush, so it is left alone and only a brush created
        // for this control is disposed.
        if (this.dropLineBrush != null && this.dropLineBrush != System.Drawing.Brushes.DarkGray)
        {
          this.dropLineBrush.Dispose();
          this.dropLineBrush = null;
        }
        this.ReleaseThemeDataHandle();
      }
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }
      // Runs whether or not disposing is true, stopping and disposing any running auto-scroll
      // timer.
      this.StopSelectItemAutoScroll();
      this.checkedImage = null;
      base.Dispose(disposing);
    }
    /// <summary>
    /// Creates the container that Dispose releases.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
  }
}
