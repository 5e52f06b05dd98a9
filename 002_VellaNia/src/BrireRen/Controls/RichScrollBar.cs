/*
 * A WinForms scroll bar that, when FlatStyle is Flat, stops using the native scroll bar window and
 * does its own hit testing, value stepping and painting; in every other style the range, step and
 * value setters forward to the base ScrollBar. In Flat mode, mouse input is turned into a
 * ScrollEventType by GetScrollEventTypeAt. RaiseScrollEvent sends that type back to the control as
 * a reflected scroll message, and WndProc hands it to WmReflectScroll and DoScroll, which compute
 * the new Value and raise Scroll. A WinForms timer repeats arrow and track steps while the button
 * is held. Layout lives in shared rectangle fields rebuilt by GenerateControlRect on resize and by
 * GenerateThumbRect on value or range changes, and the per-part state fields decide which regions
 * are invalidated and how FlatScrollBarAppearance draws them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using VellaNia.BrireRen.Controls.RichScrollBarInternal.Win32;
using VellaNia.BrireRen.Controls.RichScrollBarInternal;
using System.Drawing.Design;

#region MS RichScrollBar source

namespace VellaNia.BrireRen.Controls {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RichScrollBar : ScrollBar, INotifyPropertyChanged {

		#region メンバ変数

		/// <summary>
		/// Milliseconds between repeated steps once a held arrow or track press is repeating;
		/// timer_Tick switches the timer to this interval after its first tick.
		/// </summary>
		private const int timerInterval = 60;
		/// <summary>
		/// Initial delay before the first repeat; StartTimer and StopTimer reset the interval to
		/// this value, so each new press waits 400 ms and then repeats every 60 ms.
		/// </summary>
		private const int holdTime = 400;

		/// <summary>
		/// SBS_VERT style bit, read in the constructor to decide the orientation.
		/// </summary>
		private const int sbsVert = 0x0001;
		/// <summary>
		/// SIF_ALL mask, so every field of the SCROLLINFO built in UpdateScrollInfo counts as set.
		/// </summary>
		private const uint sifAll = 0x17;
		/// <summary>
		/// Mouse messages whose lParam coordinates WndProc records in lastOnMovePoint before
		/// passing them on.
		/// </summary>
		private const int wmMouseMove = 0x0200;
		private const int wmLButtonDown = 0x0201;
		private const int wmLButtonUp = 0x0202;
		private const int wmLButtonDblClk = 0x0203;
		/// <summary>
		/// Reflected horizontal and vertical scroll messages; RaiseScrollEvent sends one of these
		/// to the control's own handle, and WndProc routes it to WmReflectScroll in Flat mode.
		/// </summary>
		private const int wmReflectHScroll = 0x2114;
		private const int wmReflectVScroll = 0x2115;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Private copies of the range and steps, written only by the Flat setters; OnPaint
		/// compares maximum and minimum with the base values to notice range changes made outside
		/// those setters.
		/// </summary>
		private int largeChange = 10;
		private int smallChange = 1;
		private int maximum = 100;

		/// <summary>
		/// Wheel rotation not yet turned into steps; it carries the remainder between events so
		/// that partial notches add up.
		/// </summary>
		private int wheelDelta;

		/// <summary>
		/// フラット表示スタイル
		/// </summary>
		private FlatStyle flatStyle = FlatStyle.Standard;

		/// <summary>
		/// スクロール方向
		/// </summary>
		private ScrollOrientation scrollOrientation;

		/// <summary>
		/// スクロールトラック矩形
		/// </summary>
		protected Rectangle trackRect;

		/// <summary>
		/// スクロールバーサムの最小幅（V：高さ）
		/// </summary>
		private int minimumScrollBarThumbWidth =
				SystemInformation.HorizontalScrollBarThumbWidth;

		/// <summary>
		/// Private copy of Value, kept in step with base.Value by the Value setter and
		/// OnValueChanged; DoScroll and UpdateScrollInfo read this field.
		/// </summary>
		private int minimum;
		private int value;
		/// <summary>
		/// Created in the constructor with this control; it performs all drawing in Flat mode.
		/// </summary>
		private readonly FlatScrollBarAppearance flatScrollBarAppearance;
		/// <summary>
		/// True from mouse down until mouse up in any style, so readers can tell a drag or hold
		/// from a finished change.
		/// </summary>
		private bool isValueChanging;
		/// <summary>
		/// Only stored and returned by ZoomControl here.
		/// </summary>
		private IRichScrollBarZoomControl zoomControl;

		/// <summary>
		/// Mouse-down position; together with lastClickedThumbRectangle it anchors the drag
		/// arithmetic in DoScroll and GenerateThumbRect.
		/// </summary>
		protected Point lastClickedPoint = Point.Empty;
		/// <summary>
		/// Latest pointer position taken from a raw mouse message in WndProc, used as the current
		/// drag point.
		/// </summary>
		protected Point lastOnMovePoint = Point.Empty;
		protected Rectangle lastClickedThumbRectangle = Rectangle.Empty;
		/// <summary>
		/// Gesture type most recently raised; starting as EndScroll, it decides the part states,
		/// whether the thumb follows the pointer, and what the timer repeats.
		/// </summary>
		protected ScrollEventType scrollEventType = ScrollEventType.EndScroll;
		/// <summary>
		/// Visual states of the thumb and of the track areas on each side of it, set by
		/// UpdateThumbButtonState and passed to the renderer.
		/// </summary>
		internal ScrollBarState thumbButtonState = ScrollBarState.Normal;
		internal ScrollBarState upperTrackeState = ScrollBarState.Normal;
		internal ScrollBarState lowerTrackState = ScrollBarState.Normal;
		/// <summary>
		/// Arrow states default to horizontal values; the constructor switches them to Down and Up
		/// for a vertical bar.
		/// </summary>
		internal ScrollBarArrowButtonState upperArrowButtonState = ScrollBarArrowButtonState.RightNormal;
		internal ScrollBarArrowButtonState lowerArrowButtonState = ScrollBarArrowButtonState.LeftNormal;
		/// <summary>
		/// Layout rectangles in client coordinates, rebuilt by GenerateControlRect and
		/// GenerateThumbRect; hit testing and invalidation both use them.
		/// </summary>
		internal Rectangle thumbRectangle = Rectangle.Empty;
		internal Rectangle upperArrowButtonRect = Rectangle.Empty;
		internal Rectangle lowerArrowButtonRect = Rectangle.Empty;

		#endregion

		public RichScrollBar() {
			// Orientation comes from the SBS_VERT bit of the window style. A vertical bar swaps
			// the arrow defaults to Down and Up and uses the system vertical thumb height as the
			// minimum thumb length.
			this.scrollOrientation = ((this.CreateParams.Style & sbsVert) == 0) ? ScrollOrientation.HorizontalScroll : ScrollOrientation.VerticalScroll;
			if (this.scrollOrientation == ScrollOrientation.VerticalScroll) {
				upperArrowButtonState = ScrollBarArrowButtonState.DownNormal;
				lowerArrowButtonState = ScrollBarArrowButtonState.UpNormal;
				minimumScrollBarThumbWidth = SystemInformation.VerticalScrollBarThumbHeight;
			}

			this.InitializeComponent();

			// Appearance and timer are set up after InitializeComponent; the timer starts disabled
			// and runs only while an arrow or track is held.
			this.flatScrollBarAppearance = new FlatScrollBarAppearance(this);
			CreateTimer();
		}

		protected override void Dispose(bool disposing) {
			// The timer is stopped before anything else, whether or not managed disposal is
			// requested, so no tick runs against a control being torn down.
			StopTimer();
			if (disposing) {
				if (this.components != null) {
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}

		#region プロパティ


		#region ウィンドウプロパティ

		protected override CreateParams CreateParams {
			[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
			get {
				// In Flat mode the class name is cleared, so the window is not created from the
				// native scroll bar class and the control paints itself through OnPaint.
				CreateParams cp = base.CreateParams;
				if (this.flatStyle == FlatStyle.Flat) {
					cp.ClassName = null;
				}

				return cp;
			}
		}

		#endregion

		#region 新規デザイン

		[Description("ユーザーがスクロール矢印をクリックしたとき、または方向キーを押したときに、移動したスクロールボックスの位置の移動量です。")]
		[Category("動作")]
		[DefaultValue(10)]
		new public int LargeChange {
			get {
				return base.LargeChange;
			}
			// In Flat mode a negative value is ignored and an equal value does nothing; otherwise
			// the field and base are updated, PropertyChanged is raised, and the thumb is
			// recomputed. Other styles pass the value straight to the base.
			set {
				if (this.FlatStyle == FlatStyle.Flat) {
					if (value >= 0) {
						if (largeChange != value) {
							if (value < 0) {
								throw new ArgumentOutOfRangeException("LargeChange");
							}
							largeChange = value;
							base.LargeChange = value;
							OnPropertyChanged("LargeChange");
							this.UpdateScrollInfo();
						}
					}
				}
				else {
					base.LargeChange = value;
				}
			}
		}

		new public int SmallChange {
			get {
				return base.SmallChange;
			}
			// In Flat mode a negative value throws, an equal value does nothing, and a new value
			// updates the field and base, raises PropertyChanged and refreshes the thumb. Other
			// styles go straight to the base.
			set {
				if (this.FlatStyle == FlatStyle.Flat) {
					if (smallChange != value) {
						if (value < 0) {
							throw new ArgumentOutOfRangeException("SmallChange");
						}
						smallChange = value;
						base.SmallChange = value;
						OnPropertyChanged("SmallChange");
						this.UpdateScrollInfo();
					}
				}
				else {
					base.SmallChange = value;
				}
			}
		}

		[Description("スクロール可能な範囲の上限終了値です。")]
		[Category("動作")]
		[DefaultValue(100)]
		[RefreshProperties(RefreshProperties.Repaint)]
		new public int Maximum {
			get {
				return base.Maximum;
			}

			// In Flat mode the minimum copy is lowered if it exceeds the new maximum, and Value is
			// pulled down before base.Maximum changes; for example, with Value 80, setting Maximum
			// to 50 first sets Value to 50. The thumb is then recomputed.
			set {
				if (this.FlatStyle == FlatStyle.Flat) {
					if (maximum != value) {
						if (minimum > value) {
							minimum = value;
						}
						if (value < this.value) {
							this.Value = value;
						}

						base.Maximum = value;
						maximum = value;

						this.UpdateScrollInfo();
					}
				}
				else {
					base.Maximum = value;
				}
			}
		}

		[Description("スクロール可能な範囲の下限終了値です。")]
		[Category("動作")]
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		new public int Minimum {
			get {
				return base.Minimum;
			}
			// In Flat mode the maximum copy is raised if it is below the new minimum, and the
			// value field is raised directly to the new minimum if it was lower, before
			// base.Minimum and the thumb are updated.
			set {
				if (this.FlatStyle == FlatStyle.Flat) {
					if (minimum != value) {
						if (maximum < value) {
							maximum = value;
						}
						if (value > this.value) {
							this.value = value;
						}

						base.Minimum = value;
						minimum = value;

						this.UpdateScrollInfo();
					}
				}
				else {
					base.Minimum = value;
				}
			}
		}

		/// <summary>
		/// 有効な値の範囲はMinimumからMaximumまでです。
		/// </summary>
		[Description("スクロール ボックスの位置が表す値です。")]
		[Category("動作")]
		[DefaultValue(0)]
		[Bindable(true)]
		new public int Value {
			get {
				return base.Value;
			}
			// In Flat mode the field is written before base.Value, so the OnValueChanged that
			// base.Value triggers finds the two already equal and skips its own refresh;
			// UpdateScrollInfo here then recomputes the thumb. An equal value does nothing.
			set {
				if (this.flatStyle == FlatStyle.Flat) {
					if (this.value != value) {
						this.value = value;
						base.Value = value;
						this.UpdateScrollInfo();
					}
				}
				else {
					base.Value = value;
				}
			}
		}

		// 独自に MouseDown イベントを処理、拡張
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		new public event MouseEventHandler MouseDown {
			add {
				base.MouseDown += value;
			}

			remove {
				base.MouseDown -= value;
			}
		}

		// 独自に MouseUp イベントを処理、拡張
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		new public event MouseEventHandler MouseUp {
			add {
				base.MouseUp += value;
			}

			remove {
				base.MouseUp -= value;
			}
		}

		[Description("描画をフラットにするかどうかを示します。")]
		[Category("表示")]
		[DefaultValue(typeof(FlatStyle), "Standard")]
		public new FlatStyle FlatStyle {
			get {
				return this.flatStyle;
			}
			// Changing the style tells NativeMethods whether managed scroll handling applies (true
			// for any style but Flat). Flat turns on user painting with double buffering.
			// CreateControl and GenerateControlRect then make sure a handle and a fresh layout
			// exist before the repaint.
			set {
				if (value != this.flatStyle) {
					this.flatStyle = value;
					NativeMethods.SetManagedScrollHandlers(this, this.flatStyle != FlatStyle.Flat);
					if (this.flatStyle == FlatStyle.Flat) {
						SetStyle(ControlStyles.UserPaint |
							ControlStyles.ResizeRedraw |
							ControlStyles.SupportsTransparentBackColor |
							ControlStyles.AllPaintingInWmPaint |
							ControlStyles.DoubleBuffer, true);
					}
					CreateControl();
					GenerateControlRect();
					Invalidate();
				}
			}
		}

		[Category("表示")]
		[DefaultValue(null)]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FlatScrollBarAppearance FlatScrollBarAppearance {
			get {
				return this.flatScrollBarAppearance;
			}
		}

		[DefaultValue(17)]
		public int MinimumScrollBarThumbWidth {
			get {
				return minimumScrollBarThumbWidth;
			}
			set {
				minimumScrollBarThumbWidth = value;
			}
		}

		[Browsable(false)]
		[DefaultValue(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsValueChanging {
			get {
				return this.isValueChanging;
			}
		}

		[DefaultValue(null)]
		public IRichScrollBarZoomControl ZoomControl {
			get {
				return this.zoomControl;
			}
			set {
				this.zoomControl = value;
			}
		}

		#endregion

		#region プロパティの変更通知拡張

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raised only by the Flat setters of LargeChange and SmallChange.
		/// </summary>
		protected void OnPropertyChanged(string propertyName) {
			if (this.PropertyChanged != null) {
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
		#endregion

		#region メソッド

		#region イベントハンドラ

		#region 新規イベント

		/// <summary>
		/// Raised by OnMouseUp after every mouse-up, in any style, right after IsValueChanging
		/// turns false.
		/// </summary>
		public event EventHandler EndValueChanged;

		protected virtual void OnEndValueChanged(EventArgs e) {
			if (EndValueChanged != null) {
				EndValueChanged(this, e);
			}
		}

		#endregion

		#region オーバーライドされたイベント
		#region サイズ

		/// <summary>
		/// Layout is rebuilt before base.OnResize, so Resize handlers and the repaint caused by
		/// ResizeRedraw see the new rectangles.
		/// </summary>
		protected override void OnResize(EventArgs e) {
			this.GenerateControlRect();
			base.OnResize(e);
		}

		#region 独自 MD MM MU

		protected override void OnMouseWheel(MouseEventArgs e) {
			if (flatStyle == FlatStyle.Flat) {
				// Wheel deltas accumulate; each full 120 units makes one small step, with upward
				// rotation (positive) decrementing. For example, two events of 60 make one step on
				// the second, and one event of 240 makes two steps.
				this.wheelDelta += e.Delta;
				bool changed = false;

				while (Math.Abs(wheelDelta) >= 120) {
					if (wheelDelta > 0) {
						this.wheelDelta -= 120;
						this.DoScroll(ScrollEventType.SmallDecrement);
					}
					else {
						this.wheelDelta += 120;
						this.DoScroll(ScrollEventType.SmallIncrement);
					}
					changed = true;
				}
				// One EndScroll follows a batch of wheel steps, and only if at least one step was
				// made.
				if (changed) {
					this.DoScroll(ScrollEventType.EndScroll);
				}

				// Marking the event handled keeps the wheel from also being processed further up,
				// for example by a scrolling parent.
				if (e is HandledMouseEventArgs) {
					((HandledMouseEventArgs)e).Handled = true;
				}
			}
			base.OnMouseWheel(e);
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			if (flatStyle == FlatStyle.Flat) {
				// The click point and thumb rectangle are recorded before hit testing, so a press
				// on the thumb is not yet ThumbTrack (GetScrollEventTypeAt needs the point to
				// differ from lastClickedPoint); dragging starts on the first move.
				this.lastClickedPoint = e.Location;
				this.lastClickedThumbRectangle = thumbRectangle;
				if (e.Button == MouseButtons.Left) {
					if (!this.Capture) {
						this.Capture = true;
					}
					// With capture now set, the pressed part becomes the gesture: an arrow or
					// track press raises a step and starts the repeat timer through
					// WmReflectScroll.
					ScrollEventType type = this.GetScrollEventTypeAt(e.Location);
					this.RaiseScrollEvent(type);
					this.UpdateThumbButtonState(e.Location);
					this.UpdateUpperArrowButtonState(e.Location);
					this.UpdateLowerArrowButtonState(e.Location);
				}
			}

			base.OnMouseDown(e);

			// Set after base.OnMouseDown, so MouseDown handlers still see IsValueChanging as
			// false.
			isValueChanging = true;
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			if (flatStyle == FlatStyle.Flat) {
				ScrollEventType type = this.GetScrollEventTypeAt(e.Location);
				// 独自のスクロールバーなら移動処理をマウス移動に任せる
				// this.Capture ---> マウス捕捉中
				if (this.Capture && !timer.Enabled) {
					this.RaiseScrollEvent(type);
				}
				this.UpdateThumbButtonState(e.Location);
				this.UpdateUpperArrowButtonState(e.Location);
				this.UpdateLowerArrowButtonState(e.Location);
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			if (flatStyle == FlatStyle.Flat) {
				// Release stops the repeat, ends the gesture so later hit tests are not sticky
				// ThumbTrack, then refreshes every part's visual state at the release point.
				this.StopTimer();
				this.RaiseScrollEvent(ScrollEventType.EndScroll);
				this.UpdateThumbButtonState(e.Location);
				this.UpdateUpperArrowButtonState(e.Location);
				this.UpdateLowerArrowButtonState(e.Location);
			}
			base.OnMouseUp(e);

			// Cleared after base.OnMouseUp, so MouseUp handlers still see IsValueChanging as true.
			isValueChanging = false;
			this.OnEndValueChanged(EventArgs.Empty);
		}

		protected override void OnMouseLeave(EventArgs e) {
			if (flatStyle == FlatStyle.Flat) {
				// On leave both arrows go back to their normal state, with only the changed button
				// invalidated; the thumb state is recomputed from the real cursor position, which
				// may still matter while captured.
				ScrollBarArrowButtonState oldUpperArrowButtonState = this.upperArrowButtonState;
				ScrollBarArrowButtonState oldLowerArrowButtonState = this.lowerArrowButtonState;
				if (this.scrollOrientation == ScrollOrientation.HorizontalScroll) {
					this.upperArrowButtonState = ScrollBarArrowButtonState.RightNormal;
					this.lowerArrowButtonState = ScrollBarArrowButtonState.LeftNormal;
				}
				else {
					this.upperArrowButtonState = ScrollBarArrowButtonState.DownNormal;
					this.lowerArrowButtonState = ScrollBarArrowButtonState.UpNormal;
				}
				if (oldUpperArrowButtonState != this.upperArrowButtonState) {
					this.Invalidate(this.upperArrowButtonRect);
				}
				if (oldLowerArrowButtonState != this.lowerArrowButtonState) {
					this.Invalidate(this.lowerArrowButtonRect);
				}
				this.UpdateThumbButtonState(this.PointToClient(Cursor.Position));
			}
			base.OnMouseLeave(e);
		}

		#endregion

		protected override void OnHandleCreated(EventArgs e) {
			// UpdateScrollInfo does nothing without a handle, so the thumb is first laid out here
			// once the handle exists.
			base.OnHandleCreated(e);
			UpdateScrollInfo();
		}

		protected override void OnEnabledChanged(EventArgs e) {
			// Only the change to enabled refreshes, since UpdateScrollInfo skips a disabled
			// control.
			if (this.Enabled) {
				if (flatStyle == FlatStyle.Flat) {
					UpdateScrollInfo();
				}
			}
			base.OnEnabledChanged(e);
		}

		/// <summary>
		/// Value プロパティの値が変更されたときに OnValueChanged メソッドが呼び出されます。
		/// </summary>
		/// <param name="e"></param>
		protected override void OnValueChanged(EventArgs e) {
			// Catches Value changes made through the base, for example by base paths or non-Flat
			// setters, and copies them into the private field before recomputing the thumb;
			// changes made through the Flat Value setter are already equal and skip this.
			if (base.Value != this.value) {
				this.value = base.Value;
				this.UpdateScrollInfo();
			}

			base.OnValueChanged(e);
		}

		/// <summary>
		/// Windows メッセージを処理します。
		/// </summary>
		/// <param name="m"></param>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m) {
			switch (m.Msg) {
				// In Flat mode the reflected scroll messages sent by RaiseScrollEvent are handled
				// here instead of by the native control.
				case wmReflectHScroll:
				case wmReflectVScroll:
					if (flatStyle == FlatStyle.Flat) {
						this.WmReflectScroll(ref m);
					}
					else {
						base.WndProc(ref m);
					}
					break;
				// マウス移動に伴うスクロール位置の補正
				case wmMouseMove:
				case wmLButtonDown:
				case wmLButtonUp:
				case wmLButtonDblClk:
					// The client point is packed in lParam, x in the low word and y in the high
					// word; casting each to short keeps negative coordinates, which occur when the
					// captured pointer is left of or above the control.
					int result = unchecked((int)m.LParam.ToInt64());
					lastOnMovePoint = new Point((short)(result & 0xffff), (short)((result >> 16) & 0xffff));
					base.WndProc(ref m);
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}

		/// <summary>
		/// Control::Paint で発生するイベント。
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e) {
			if (this.FlatStyle == FlatStyle.Flat) {
				// Range changes that bypassed the Flat setters leave the private copies different
				// from the base, so the thumb is recomputed before drawing.
				if (maximum != base.Maximum || minimum != base.Minimum) {
					this.GenerateThumbRect(this.trackRect);
				}
				this.RenderFlatScrollBar(e.Graphics, this.ClientRectangle, e.ClipRectangle);
			}
			else {
				// In other styles painting is passed to the base only when the user has visual
				// styles enabled.
				if (VisualStyleInformation.IsEnabledByUser) {
					base.OnPaint(e);
				}
			}
		}

		#endregion
		#endregion

		protected void UpdateScrollInfo() {
			if (this.flatStyle == FlatStyle.Flat) {
				// Work is done only when a handle exists and the control is enabled;
				// OnHandleCreated and OnEnabledChanged call again once these hold.
				if (this.IsHandleCreated && this.Enabled) {
					NativeMethods.SCROLLINFO si = new NativeMethods.SCROLLINFO();

					si.cbSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(NativeMethods.SCROLLINFO));
					si.fMask = sifAll;
					si.nMin = Minimum;
					si.nMax = Maximum;
					si.nPage = (uint)LargeChange;
					// With RightToLeft the position is mirrored by ReflectPosition, so value 0 on
					// a 0 to 100 bar with LargeChange 10 gives 91.
					si.nPos = (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes) ? this.ReflectPosition(value) : value;
					si.nTrackPos = 0;

					// The thumb is recomputed from the current Value and range, and only the track
					// area is repainted.
					this.GenerateThumbRect(this.trackRect);
					this.Invalidate(this.trackRect);
				}
			}
			else {
				base.UpdateScrollInfo();
			}
		}

		protected virtual void GenerateControlRect() {
			// Order matters: GenerateTrackRect shrinks by the lower button size just computed, and
			// GenerateThumbRect works inside the new trackRect.
			if (this.flatStyle == FlatStyle.Flat) {
				Rectangle r = this.ClientRectangle;

				this.GenerateLowerButtonRect(r);
				this.GenerateUpperButtonRect(r);
				this.GenerateTrackRect(r);
				this.GenerateThumbRect(this.trackRect);
			}
		}

		/// <summary>
		/// スクロールバーのレール部分を算出します。
		/// </summary>
		/// <param name="r"></param>
		protected virtual void GenerateTrackRect(Rectangle r) {
			// The track is the client rectangle shrunk on both ends by the lower button size, so
			// both buttons are taken to be the same size. For example, width 234 with 17-pixel
			// buttons gives a track at X 17 with width 200.
			this.trackRect = r;

			switch (this.scrollOrientation) {
				case ScrollOrientation.HorizontalScroll:
					trackRect.Inflate(-lowerArrowButtonRect.Width, 0);

					break;
				case ScrollOrientation.VerticalScroll:
					trackRect.Inflate(0, -lowerArrowButtonRect.Height);
					break;
			}
		}

		/// <summary>
		/// The upper, or incrementing, button sits at the right end of a horizontal bar and at the
		/// bottom of a vertical one, sized from the system arrow metric.
		/// </summary>
		protected virtual void GenerateUpperButtonRect(Rectangle r) {
			int arrowWidth = 0;

			switch (this.scrollOrientation) {
				case ScrollOrientation.HorizontalScroll:
					arrowWidth = SystemInformation.HorizontalScrollBarArrowWidth;
					this.upperArrowButtonRect = new Rectangle(r.Right - arrowWidth, r.Top, arrowWidth, r.Height);
					break;

				case ScrollOrientation.VerticalScroll:
					arrowWidth = SystemInformation.VerticalScrollBarArrowHeight;
					this.upperArrowButtonRect = new Rectangle(r.X, r.Bottom - arrowWidth, r.Width, arrowWidth);

					break;
			}
		}

		protected virtual void GenerateLowerButtonRect(Rectangle r) {
			// The lower, or decrementing, button sits at the left or top, with its long side taken
			// from the client size.
			int arrowWidth = (this.scrollOrientation == ScrollOrientation.HorizontalScroll) ? SystemInformation.HorizontalScrollBarArrowWidth : r.Width;
			int arrowHeight = (this.scrollOrientation == ScrollOrientation.HorizontalScroll) ? r.Height : SystemInformation.VerticalScrollBarArrowHeight;

			// マイナスボタンはクライアント矩形のサイズと求めたボタンサイズから
			// ボタン矩形を求める
			this.lowerArrowButtonRect = new Rectangle(r.X, r.Top, arrowWidth, arrowHeight);
		}

		/// <summary>
		/// スクロールバーのサム部分を算出します。
		/// </summary>
		/// <param name="r">リファレンス</param>
		protected virtual void GenerateThumbRect(Rectangle r) {
			// Added before each int cast to round to the nearest pixel instead of truncating.
			float resizeFixed = 0.49999f;
			int largeChange = this.LargeChange;

			if (this.scrollOrientation == ScrollOrientation.HorizontalScroll) {
				// The thumb length is the track length times LargeChange over the range count, at
				// least the minimum thumb width, and the remaining space is spread over
				// Max-Min+1-LargeChange positions. For example, track 200, range 0 to 100,
				// LargeChange 10: the length is 200/10.1 ≈ 19.8 (drawn 20), each step is
				// (200-19.8)/91 ≈ 1.98, and Value 50 puts the thumb at X ≈ 99 from the track
				// start.
				int fix = this.Maximum - this.Minimum + 1 - largeChange;
				float thumbUnit = (float)r.Width / (float)fix;
				float thumbWidth = Math.Max(this.MinimumScrollBarThumbWidth, r.Width / ((float)(this.Maximum - this.Minimum + 1) / (float)largeChange));
				thumbUnit = (r.Width - thumbWidth) / fix;
				float thumbPositionX = (thumbUnit * (this.Value - this.Minimum)) + r.X;

				// マウスで移動しているなら、移動先の位置を求める
				if (this.scrollEventType == ScrollEventType.ThumbTrack && this.Capture) {
					thumbPositionX = this.lastClickedThumbRectangle.X + (this.lastOnMovePoint.X - this.lastClickedPoint.X);
				}

				this.thumbRectangle = new Rectangle((int)(thumbPositionX + resizeFixed), r.Y, (int)(thumbWidth + resizeFixed), r.Height);
				// 最小値を超えている場合
				if (this.thumbRectangle.X < r.X) {
					this.thumbRectangle.X = r.X;
				}
				// 最大値を超えている場合
				if (this.thumbRectangle.Right > r.Right) {
					this.thumbRectangle.X = r.Right - this.thumbRectangle.Width;
				}
			}
			else {
				// Same computation as the horizontal branch, along the height and Y axis.
				int fix = this.Maximum - this.Minimum + 1 - largeChange;
				float thumbUnit = (float)r.Height / (float)fix;
				float thumbHeight = Math.Max(this.MinimumScrollBarThumbWidth, r.Height / ((float)(this.Maximum - this.Minimum + 1) / (float)largeChange));
				thumbUnit = (r.Height - thumbHeight) / fix;
				float thumbPositionY = (thumbUnit * (this.Value - this.Minimum)) + r.Y;

				// マウスで移動しているなら、移動先の位置を求める
				if (this.scrollEventType == ScrollEventType.ThumbTrack && this.Capture) {
					thumbPositionY = this.lastClickedThumbRectangle.Y + (this.lastOnMovePoint.Y - this.lastClickedPoint.Y);
				}

				this.thumbRectangle = new Rectangle(r.X, (int)(thumbPositionY + resizeFixed), r.Width, (int)(thumbHeight + resizeFixed));
				// 最小値を超えている場合
				if (this.thumbRectangle.Y < r.Y) {
					this.thumbRectangle.Y = r.Y;
				}
				// 最大値を超えている場合
				if (this.thumbRectangle.Bottom > r.Bottom) {
					this.thumbRectangle.Y = r.Bottom - this.thumbRectangle.Height;
				}
			}
		}

		/// <summary>
		/// スクロールバー上側（右側）トラック矩形を取得します。
		/// </summary>
		/// <returns></returns>
		private Rectangle GetUpperTrackRect() {
			// Area from the thumb to the upper button, used to invalidate and draw the
			// incrementing side of the track.
			Rectangle r = this.ClientRectangle;
			Rectangle upper;
			if (this.scrollOrientation == ScrollOrientation.HorizontalScroll) {
				// 上側トラック矩形
				upper = new Rectangle(
					this.thumbRectangle.Right,
					r.Top,
					r.Right - this.thumbRectangle.Right - this.upperArrowButtonRect.Width,
					r.Height);
			}
			else {
				// 上側トラック矩形
				upper = new Rectangle(
					0,
					thumbRectangle.Bottom,
					r.Width,
					r.Bottom - this.upperArrowButtonRect.Bottom - this.upperArrowButtonRect.Height);
			}

			return upper;
		}

		/// <summary>
		/// スクロールバー下側（左側）トラック矩形を取得します。
		/// </summary>
		/// <returns></returns>
		private Rectangle GetLowerTrackRect() {
			// Area from the lower button to the thumb; for example, with a 17-pixel button and the
			// thumb at X 116, it spans X 17 with width 99.
			Rectangle r = this.ClientRectangle;
			Rectangle lower;
			if (scrollOrientation == ScrollOrientation.HorizontalScroll) {
				// 下側トラック矩形
				lower = new Rectangle(
					lowerArrowButtonRect.Right,
					r.Top,
					thumbRectangle.Left - lowerArrowButtonRect.Width,
					r.Height);
			}
			else {
				// 下側トラック矩形
				lower = new Rectangle(
					0,
					lowerArrowButtonRect.Bottom,
					r.Width,
					thumbRectangle.Top - lowerArrowButtonRect.Height);
			}

			return lower;
		}

		#region ボタン状態変更

		/// <summary>
		/// Thumb ボタンのステートを更新
		/// </summary>
		/// <param name="point"></param>
		protected void UpdateThumbButtonState(Point point) {
			// Priority: disabled, then an ongoing drag (pressed), then hovering without capture
			// (hot); hovering while captured for another gesture stays normal. Only a changed
			// state invalidates the thumb area.
			ScrollBarState oldThumbButtonState = this.thumbButtonState;
			if (!this.Enabled) {
				this.thumbButtonState = ScrollBarState.Disabled;
			}
			else if (this.scrollEventType == ScrollEventType.ThumbTrack) {
				this.thumbButtonState = ScrollBarState.Pressed;
			}
			else if (this.thumbRectangle.Contains(point)) {
				if (this.Capture) {
					this.thumbButtonState = ScrollBarState.Normal;
				}
				else {
					this.thumbButtonState = ScrollBarState.Hot;
				}
			}
			else {
				this.thumbButtonState = ScrollBarState.Normal;
			}
			if (oldThumbButtonState != this.thumbButtonState) {
				this.Invalidate(this.thumbRectangle);
			}

			// A held track press shows the side being paged as pressed only while the pointer is
			// within the track; every other gesture leaves both sides normal.
			ScrollBarState oldUpperTrackState = this.upperTrackeState;
			ScrollBarState oldLowerTrackState = this.lowerTrackState;
			if (!this.Enabled) {
				this.upperTrackeState = ScrollBarState.Disabled;
				this.lowerTrackState = ScrollBarState.Disabled;
			}
			else if (this.scrollEventType == ScrollEventType.LargeDecrement) {
				this.upperTrackeState = ScrollBarState.Normal;
				this.lowerTrackState = (this.trackRect.Contains(point)) ? ScrollBarState.Pressed : ScrollBarState.Normal;
			}
			else if (this.scrollEventType == ScrollEventType.LargeIncrement) {
				this.upperTrackeState = (this.trackRect.Contains(point)) ? ScrollBarState.Pressed : ScrollBarState.Normal;
				this.lowerTrackState = ScrollBarState.Normal;
			}
			else {
				this.upperTrackeState = ScrollBarState.Normal;
				this.lowerTrackState = ScrollBarState.Normal;
			}
			if (oldUpperTrackState != this.upperTrackeState) {
				this.Invalidate(this.GetUpperTrackRect());
			}
			if (oldLowerTrackState != this.lowerTrackState) {
				this.Invalidate(this.GetLowerTrackRect());
			}
		}

		// 上ボタンのステートを更新
		protected void UpdateUpperArrowButtonState(Point point) {
			// The button shows pressed only while captured over it with a SmallIncrement gesture,
			// and hot when hovered without capture; the state names follow the orientation.
			ScrollBarArrowButtonState oldUpperArrowButtonState = this.upperArrowButtonState;
			bool horizontal = this.scrollOrientation == ScrollOrientation.HorizontalScroll;

			if (!this.Enabled) {
				this.upperArrowButtonState = horizontal ? ScrollBarArrowButtonState.RightDisabled : ScrollBarArrowButtonState.DownDisabled;
			}
			else if (this.upperArrowButtonRect.Contains(point)) {
				if (this.Capture) {
					if (this.scrollEventType == ScrollEventType.SmallIncrement) {
						this.upperArrowButtonState = horizontal ? ScrollBarArrowButtonState.RightPressed : ScrollBarArrowButtonState.DownPressed;
					}
					else {
						this.upperArrowButtonState = horizontal ? ScrollBarArrowButtonState.RightNormal : ScrollBarArrowButtonState.DownNormal;
					}
				}
				else {
					this.upperArrowButtonState = horizontal ? ScrollBarArrowButtonState.RightHot : ScrollBarArrowButtonState.DownHot;
				}
			}
			else {
				this.upperArrowButtonState = horizontal ? ScrollBarArrowButtonState.RightNormal : ScrollBarArrowButtonState.DownNormal;
			}

			if (oldUpperArrowButtonState != this.upperArrowButtonState) {
				this.Invalidate(this.upperArrowButtonRect);
			}
		}

		// 下ボタンのステートを更新
		protected void UpdateLowerArrowButtonState(Point point) {
			// Mirror of the upper button rules, using SmallDecrement and Left or Up states.
			ScrollBarArrowButtonState oldLowerArrowButtonState = this.lowerArrowButtonState;
			bool horizontal = (this.scrollOrientation == ScrollOrientation.HorizontalScroll);

			if (!this.Enabled) {
				this.lowerArrowButtonState = horizontal ? ScrollBarArrowButtonState.LeftDisabled : ScrollBarArrowButtonState.UpDisabled;
			}
			else if (this.lowerArrowButtonRect.Contains(point)) {
				if (this.Capture) {
					if (this.scrollEventType == ScrollEventType.SmallDecrement) {
						this.lowerArrowButtonState = horizontal ? ScrollBarArrowButtonState.LeftPressed : ScrollBarArrowButtonState.UpPressed;
					}
					else {
						this.lowerArrowButtonState = horizontal ? ScrollBarArrowButtonState.LeftNormal : ScrollBarArrowButtonState.UpNormal;
					}
				}
				else {
					this.lowerArrowButtonState = horizontal ? ScrollBarArrowButtonState.LeftHot : ScrollBarArrowButtonState.UpHot;
				}
			}
			else {
				this.lowerArrowButtonState = horizontal ? ScrollBarArrowButtonState.LeftNormal : ScrollBarArrowButtonState.UpNormal;
			}
			if (oldLowerArrowButtonState != this.lowerArrowButtonState) {
				this.Invalidate(this.lowerArrowButtonRect);
			}
		}
		#endregion

		/// <summary>
		/// 座標のある位置にあるトラックの部分からスクロールの方向を取得
		/// </summary>
		/// <param name="pt">座標</param>
		/// <returns></returns>
		private ScrollEventType GetScrollEventTypeAt(Point pt) {
			// Without capture the result is EndScroll, so plain hovering never scrolls. Once a
			// drag is ThumbTrack it stays so until release, wherever the pointer goes.
			ScrollEventType type = ScrollEventType.EndScroll;

			if (this.Capture) {
				if (this.scrollEventType == ScrollEventType.ThumbTrack) {
					type = ScrollEventType.ThumbTrack;
				}
				else if (this.upperArrowButtonRect.Contains(pt)) {
					type = ScrollEventType.SmallIncrement;
				}
				else if (this.lowerArrowButtonRect.Contains(pt)) {
					type = ScrollEventType.SmallDecrement;
				}
				else if (this.trackRect.Contains(pt)) {
					// A thumb hit counts as a drag only after the pointer has moved from the click
					// point. A track point before the thumb pages down and one after it pages up;
					// a point exactly on a thumb edge without movement stays EndScroll.
					if (this.thumbRectangle.Contains(pt) && this.lastClickedPoint != pt) {
						type = ScrollEventType.ThumbTrack;
					}
					else if ((pt.X < this.thumbRectangle.X && this.scrollOrientation == ScrollOrientation.HorizontalScroll) ||
						(pt.Y < this.thumbRectangle.Y && this.scrollOrientation == ScrollOrientation.VerticalScroll)) {
						type = ScrollEventType.LargeDecrement;
					}
					else if ((pt.X > this.thumbRectangle.Right && this.scrollOrientation == ScrollOrientation.HorizontalScroll) ||
						(pt.Y > this.thumbRectangle.Bottom && this.scrollOrientation == ScrollOrientation.VerticalScroll)) {
						type = ScrollEventType.LargeIncrement;
					}
				}
			}

			return type;
		}

		/// <summary>
		/// position を基に Thumb の位置を更新
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		private int ReflectPosition(int position) {
			// Mirrors a horizontal position across the reachable range:
			// Min+(Max-LargeChange+1)-position. With 0 to 100 and LargeChange 10, 0 becomes 91 and
			// 91 becomes 0. Vertical positions are returned unchanged.
			return ((this.scrollOrientation == ScrollOrientation.HorizontalScroll) ? (this.Minimum + (this.Maximum - this.LargeChange + 1) - position) : position);
		}

		private void RaiseScrollEvent(ScrollEventType scrollEvType) {
			// EndScroll が続けて送られた場合には、スクロールしない。
			if (scrollEvType != ScrollEventType.EndScroll || scrollEvType != this.scrollEventType) {
				// The type is stored before sending, because the message is handled synchronously
				// and DoScroll, the part states and the timer all read scrollEventType.
				int message = (this.scrollOrientation == ScrollOrientation.HorizontalScroll) ? wmReflectHScroll : wmReflectVScroll;
				this.scrollEventType = scrollEvType;
				// The type travels in the low word of wParam, where WmReflectScroll reads it back.
				NativeMethods.SendMessage(this.Handle, message, (int)scrollEvType, 0);
			}
		}

		/// <summary>
		/// RichScrollBar コントローラがスクロールのリクエストを受けたとき。
		/// </summary>
		/// <param name="m"></param>
		private void WmReflectScroll(ref Message m) {
			// Holding and paging gestures start the repeat timer; StartTimer does nothing if it
			// already runs, so repeated ticks do not restart the 400 ms delay.
			int lastValue = Value; //最終値を保存しておくのは SmallChange や LargeChange 等での Value の初期値を保存しておくため
			ScrollEventType evType = (ScrollEventType)NativeMethods.LOWORD(m.WParam);

			switch (evType) {
				case ScrollEventType.LargeDecrement:
				case ScrollEventType.LargeIncrement:
				case ScrollEventType.SmallDecrement:
				case ScrollEventType.SmallIncrement:
					this.StartTimer();
					break;
			}
			this.DoScroll(evType);

			// After an EndScroll that changed Value, the thumb is recomputed so it snaps from its
			// dragged position to the spot matching the final value.
			if (lastValue != Value && evType == ScrollEventType.EndScroll) {
				this.GenerateThumbRect(this.trackRect);
			}
		}

		/// <summary>
		/// スクロール動作を開始する。
		/// </summary>
		/// <param name="type"></param>
		private void DoScroll(ScrollEventType type) {
			// With RightToLeft every directional step is swapped, so the buttons and track act
			// mirrored; thumb positions are mirrored later through ReflectPosition.
			if (this.RightToLeft == RightToLeft.Yes) {
				switch (type) {
					case ScrollEventType.First:
						type = ScrollEventType.Last;
						break;
					case ScrollEventType.Last:
						type = ScrollEventType.First;
						break;
					case ScrollEventType.SmallDecrement:
						type = ScrollEventType.SmallIncrement;
						break;
					case ScrollEventType.SmallIncrement:
						type = ScrollEventType.SmallDecrement;
						break;
					case ScrollEventType.LargeDecrement:
						type = ScrollEventType.LargeIncrement;
						break;
					case ScrollEventType.LargeIncrement:
						type = ScrollEventType.LargeDecrement;
						break;
				}
			}

			int newValue = this.Value;
			int oldValue = this.Value;

			switch (type) {
				case ScrollEventType.First:
					newValue = this.Minimum;
					break;
				case ScrollEventType.Last:
					// Max-LargeChange+1 is the highest reachable value, so a full page still fits;
					// it is 91 for a 0 to 100 bar with LargeChange 10.
					newValue = this.Maximum - LargeChange + 1;
					break;
				case ScrollEventType.SmallDecrement:
					newValue = Math.Max(value - this.SmallChange, this.Minimum);
					break;
				case ScrollEventType.SmallIncrement:
					// Increments stop at the highest reachable value; when LargeChange is 0 or
					// less the limit becomes the current value, so the value does not move.
					int smallresult = this.LargeChange;
					newValue = Math.Min(value + this.SmallChange, smallresult > 0 ? this.Maximum - LargeChange + 1 : value);
					break;
				case ScrollEventType.LargeDecrement:
					newValue = Math.Max(value - this.LargeChange, this.Minimum);
					break;
				case ScrollEventType.LargeIncrement:
					int bigresult = this.LargeChange;
					newValue = Math.Min(value + this.LargeChange, bigresult > 0 ? this.Maximum - LargeChange + 1 : value);
					break;
				case ScrollEventType.ThumbPosition:
				case ScrollEventType.ThumbTrack:
					if (scrollOrientation == ScrollOrientation.HorizontalScroll) {
						// Drag position is turned into a value by its share of free travel. For
						// example, with track X 17, width 200, thumb width 20, click at 70 on a
						// thumb at 60 and pointer now at 100: free travel is 180, the thumb offset
						// is 43, the distance is 73, and the value is (int)(73/180×91) = 36.
						int fixHeight = Math.Max(this.trackRect.Width - this.thumbRectangle.Width, 1);
						int onMovePoint = Math.Max(this.lastOnMovePoint.X, this.trackRect.X);
						int imagePosition = this.lastClickedPoint.X - (this.lastClickedPoint.X - this.lastClickedThumbRectangle.X) - this.trackRect.X;
						int diff = onMovePoint - this.lastClickedPoint.X;
						int distance = Math.Min(diff + imagePosition, fixHeight);
						distance = Math.Max(distance, 0);
						newValue = ((int)(((double)distance / (double)fixHeight) * (this.Maximum - this.Minimum + 1d - this.LargeChange))) + this.Minimum;

						// If the thumb is not yet where the drag puts it, it is recomputed and
						// painted at once through Update, so it tracks the pointer before Scroll
						// handlers run.
						if (thumbRectangle.X != lastClickedThumbRectangle.X + (lastOnMovePoint.X - lastClickedPoint.X)) {
							this.GenerateThumbRect(this.trackRect);
							this.Invalidate(this.trackRect);
							this.Update();
						}
					}
					else {
						int fixHeight = Math.Max(this.trackRect.Height - this.thumbRectangle.Height, 1);
						int onMovePoint = Math.Max(this.lastOnMovePoint.Y, this.trackRect.Y);
						int imagePosition = this.lastClickedPoint.Y - (this.lastClickedPoint.Y - this.lastClickedThumbRectangle.Y) - this.trackRect.Y;
						int diff = onMovePoint - this.lastClickedPoint.Y;
						int distance = Math.Min(diff + imagePosition, fixHeight);
						distance = Math.Max(distance, 0);
						newValue = ((int)(((double)distance / (double)fixHeight) * (this.Maximum - this.Minimum + 1d - this.LargeChange))) + this.Minimum;

						if (thumbRectangle.Y != lastClickedThumbRectangle.Y + (lastOnMovePoint.Y - lastClickedPoint.Y)) {
							this.GenerateThumbRect(this.trackRect);
							this.Invalidate(this.trackRect);
							this.Update();
						}
					}

					// The dragged value is mirrored for RightToLeft and then clamped to
					// Minimum..Maximum.
					newValue = this.RightToLeft ==
						System.Windows.Forms.RightToLeft.Yes ? this.ReflectPosition(newValue) : newValue;
					newValue = Math.Min(Math.Max(newValue, this.Minimum), this.Maximum);
					break;
			}

			// Scroll handlers may change NewValue; whatever they leave is applied through the
			// Value setter, which refreshes the thumb in Flat mode.
			ScrollEventArgs evnwnt = new ScrollEventArgs(type, oldValue, newValue, this.scrollOrientation);
			this.OnScroll(evnwnt);
			this.Value = evnwnt.NewValue;
		}

		protected void RenderFlatScrollBar(Graphics g, Rectangle r, Rectangle clipRectangle) {
			// Drawing is clipped to the invalidated rectangle; the previous clip and smoothing
			// mode are restored afterwards, because the appearance object may change them.
			using (Region thumbRegion = new Region(clipRectangle)) {
				Region region = g.Clip;
				g.Clip = thumbRegion;
				flatScrollBarAppearance.DrawBackground(g, r, clipRectangle);

				SmoothingMode smoothingMode = g.SmoothingMode;
				if (scrollOrientation == ScrollOrientation.HorizontalScroll) {
					// 左ボタン
					if (lowerArrowButtonRect.Right > clipRectangle.X) {
						flatScrollBarAppearance.DrawArrowButton(g, lowerArrowButtonRect, lowerArrowButtonState);
					}
					// 右ボタン
					if (upperArrowButtonRect.X < clipRectangle.Right) {
						flatScrollBarAppearance.DrawArrowButton(g, upperArrowButtonRect, upperArrowButtonState);
					}
					// サム
					if (thumbRectangle.X < clipRectangle.Right || thumbRectangle.Right > clipRectangle.X) {
						flatScrollBarAppearance.DrawHorizontalThumb(g, thumbRectangle, thumbButtonState);
						// The grip is drawn only when the thumb is at least the system minimum
						// thumb size, so it does not crowd a small thumb.
						if (thumbRectangle.Width >= SystemInformation.HorizontalScrollBarThumbWidth) {
							flatScrollBarAppearance.DrawHorizontalThumbGrip(g, thumbRectangle, thumbButtonState);
						}
					}
				}
				else {
					// 下ボタン
					flatScrollBarAppearance.DrawArrowButton(g, lowerArrowButtonRect, lowerArrowButtonState);
					// 上ボタン
					flatScrollBarAppearance.DrawArrowButton(g, upperArrowButtonRect, upperArrowButtonState);
					// サム
					flatScrollBarAppearance.DrawVerticalThumb(g, thumbRectangle, thumbButtonState);
					if (thumbRectangle.Height >= SystemInformation.VerticalScrollBarThumbHeight) {
						flatScrollBarAppearance.DrawVerticalThumbGrip(g, thumbRectangle, thumbButtonState);
					}
				}
				g.SmoothingMode = smoothingMode;
				g.Clip = region;
			}
		}

		protected virtual void RenderVisualStyleScrollBar(Graphics g, Rectangle r, Rectangle clipRectangle) {
			// Draws with the system ScrollBarRenderer from the same rectangles and state fields
			// that the Flat painting uses.
			if (this.scrollOrientation == ScrollOrientation.HorizontalScroll) {
				ScrollBarRenderer.DrawArrowButton(g, lowerArrowButtonRect, lowerArrowButtonState);
				ScrollBarRenderer.DrawArrowButton(g, upperArrowButtonRect, upperArrowButtonState);
				ScrollBarRenderer.DrawLeftHorizontalTrack(g, GetLowerTrackRect(), lowerTrackState);
				ScrollBarRenderer.DrawRightHorizontalTrack(g, GetUpperTrackRect(), upperTrackeState);
				ScrollBarRenderer.DrawHorizontalThumb(g, thumbRectangle, thumbButtonState);
				if (thumbRectangle.Width >= SystemInformation.HorizontalScrollBarThumbWidth) {
					ScrollBarRenderer.DrawHorizontalThumbGrip(g, thumbRectangle, thumbButtonState);
				}
			}
			else {
				ScrollBarRenderer.DrawArrowButton(g, lowerArrowButtonRect, lowerArrowButtonState);
				ScrollBarRenderer.DrawArrowButton(g, upperArrowButtonRect, upperArrowButtonState);
				ScrollBarRenderer.DrawLeftHorizontalTrack(g, GetLowerTrackRect(), lowerTrackState);
				ScrollBarRenderer.DrawRightHorizontalTrack(g, GetUpperTrackRect(), upperTrackeState);
				ScrollBarRenderer.DrawVerticalThumb(g, thumbRectangle, thumbButtonState);
				if (thumbRectangle.Height >= SystemInformation.VerticalScrollBarThumbHeight) {
					ScrollBarRenderer.DrawVerticalThumbGrip(g, thumbRectangle, thumbButtonState);
				}
			}
		}

		protected virtual void RenderClassicStyleScrollBar(Graphics g, Rectangle r) {
			// Same ScrollBarRenderer drawing of the state fields, for the classic look.
			if (this.scrollOrientation == ScrollOrientation.HorizontalScroll) {
				ScrollBarRenderer.DrawArrowButton(g, upperArrowButtonRect, upperArrowButtonState);
				ScrollBarRenderer.DrawLeftHorizontalTrack(g, GetLowerTrackRect(), lowerTrackState);
				ScrollBarRenderer.DrawRightHorizontalTrack(g, GetUpperTrackRect(), upperTrackeState);
				ScrollBarRenderer.DrawHorizontalThumb(g, thumbRectangle, thumbButtonState);
				if (thumbRectangle.Width >= SystemInformation.HorizontalScrollBarThumbWidth) {
					ScrollBarRenderer.DrawHorizontalThumbGrip(g, thumbRectangle, thumbButtonState);
				}
			}
			else {
				ScrollBarRenderer.DrawArrowButton(g, lowerArrowButtonRect, lowerArrowButtonState);
				ScrollBarRenderer.DrawArrowButton(g, upperArrowButtonRect, upperArrowButtonState);
				ScrollBarRenderer.DrawLeftHorizontalTrack(g, GetLowerTrackRect(), lowerTrackState);
				ScrollBarRenderer.DrawRightHorizontalTrack(g, GetUpperTrackRect(), upperTrackeState);
				ScrollBarRenderer.DrawVerticalThumb(g, thumbRectangle, thumbButtonState);
				if (thumbRectangle.Height >= SystemInformation.VerticalScrollBarThumbHeight) {
					ScrollBarRenderer.DrawVerticalThumbGrip(g, thumbRectangle, thumbButtonState);
				}
			}
		}

		#region Timer
		private void CreateTimer() {
			// Created once and disabled; it starts at the hold delay, and its Tick handler repeats
			// steps.
			if (timer == null) {
				timer = new Timer();
				timer.Interval = holdTime;
				timer.Enabled = false;
				timer.Tick += new EventHandler(this.timer_Tick);
			}
		}

		/// <summary>
		/// タイマークリックを開始
		/// </summary>
		private void StartTimer() {
			// Each new press gets the hold delay again, unless the timer is already running.
			if (!timer.Enabled) {
				timer.Interval = RichScrollBar.holdTime;
				timer.Enabled = true;
			}
		}

		/// <summary>
		/// タイマークリックを終了
		/// </summary>
		private void StopTimer() {
			// The interval is reset on stop, so the next press waits the full hold delay before
			// repeating.
			if (timer != null && timer.Enabled) {
				timer.Enabled = false;
				timer.Interval = RichScrollBar.holdTime;
			}
		}

		private System.Windows.Forms.Timer timer = null;
		/// <summary>
		/// タイムアウトイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void timer_Tick(object sender, EventArgs e) {
			// Hit testing uses the real cursor position, because the pointer may not have moved
			// since the last mouse message.
			Point pt = this.PointToClient(Cursor.Position);
			ScrollEventType type = this.GetScrollEventTypeAt(pt);
			switch (scrollEventType) {
				case ScrollEventType.LargeDecrement:
				case ScrollEventType.LargeIncrement:
				case ScrollEventType.SmallDecrement:
				case ScrollEventType.SmallIncrement:
					// The step repeats only while the pointer stays over the same part that
					// started it; once it leaves, EndScroll is raised, which changes the stored
					// type and pauses the repeat.
					if (scrollEventType != type) {
						RaiseScrollEvent(ScrollEventType.EndScroll);
					}
					else {
						RaiseScrollEvent(this.scrollEventType);
					}
					break;
				case ScrollEventType.EndScroll:
					// After a pause the original press is checked again: an arrow hold resumes
					// when the pointer comes back over that arrow, while a paged track stays
					// stopped.
					ScrollEventType lastButtonDownType = this.GetScrollEventTypeAt(this.lastClickedPoint);
					switch (lastButtonDownType) {
						case ScrollEventType.LargeDecrement:
						case ScrollEventType.LargeIncrement:
							break;
						case ScrollEventType.SmallDecrement:
							if (this.lowerArrowButtonRect.Contains(pt)) {
								RaiseScrollEvent(ScrollEventType.SmallDecrement);
							}
							break;
						case ScrollEventType.SmallIncrement:
							if (this.upperArrowButtonRect.Contains(pt)) {
								RaiseScrollEvent(ScrollEventType.SmallIncrement);
							}
							break;
					}
					break;
			}
			// After the first tick the timer switches to the faster repeat interval.
			if (timer.Interval != RichScrollBar.timerInterval) {
				timer.Interval = RichScrollBar.timerInterval;
			}
		}
		#endregion

		/// <summary>
		/// ToString 拡張
		/// </summary>
		/// <returns></returns>
		public override string ToString() {
			// Text lists Minimum, Maximum and Value in the current culture's number format.
			return ", Minimum: " + this.Minimum.ToString(System.Globalization.CultureInfo.CurrentCulture) + ", Maximum: " + this.Maximum.ToString(System.Globalization.CultureInfo.CurrentCulture) + ", Value: " + this.Value.ToString(System.Globalization.CultureInfo.CurrentCulture);
		}
		#endregion
		#endregion
	}
}
#endregion
