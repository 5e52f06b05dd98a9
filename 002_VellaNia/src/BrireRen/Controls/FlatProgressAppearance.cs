/*
 * Holds the colors, border size and padding of a flat progress-style control, and keeps a cached
 * brush and pen that match the back and border colors. Setting BackColor or BorderColor to a new
 * value builds a new brush or pen, and setting the same value again does nothing. The internal
 * BackBrush and BorderPen properties hand these cached objects to drawing code. Until a color is
 * first changed, they are the shared stock Silver brush and Black pen, which Dispose leaves alone.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace VellaNia.BrireRen.Controls {
	#region FlatProgressAppearance
	/// <summary>
	/// コントロール外観レイアウトを管理するクラスです。
	/// </summary>
	/// <version>1.0.0</version>
	public class FlatProgressAppearance : IDisposable {
		/// <summary>
		/// 背景色
		/// </summary>
		private Color backColor = SystemColors.Control;

		/// <summary>
		/// 選択時背景色
		/// </summary>
		private Color	selectedBackColor = SystemColors.Highlight;
		
		/// <summary>
		/// 枠色
		/// </summary>
		private	Color	borderColor = Color.Black;

		/// <summary>
		/// 枠線のサイズ
		/// </summary>
		private	int		borderSize = 1;

		/// <summary>
		/// 描画する余白
		/// </summary>
		private	Padding	padding = Padding.Empty;

		/// <summary>
		/// 背景ブラシ
		/// </summary>
		private Brush backBrush = Brushes.Silver;

		/// <summary>
		/// 枠ペン
		/// </summary>
		private Pen	borderPen = Pens.Black;

		/// <summary>
		/// 描画する余白のプロパティを取得・設定します。
		/// </summary>
		public Padding Padding {
			get {
				return(this.padding);
			}
			set {
				this.padding = value;
			}
		}

		/// <summary>
		/// 進捗バーのクライアント領域の色を取得または設定します。
		/// </summary>
		[Description("進捗バーのクライアント領域の色を取得または設定します。")]
		[DefaultValue(typeof(Color), "Control")]
		public Color BackColor {
			get {
				return(this.backColor);
			}
			set {
				// The equality check means a new brush is only built when the color really
				// changes, not on every assignment.
				if(!object.Equals((object)value, (object)this.backColor)) {
					this.backColor = value;

					// Rebuilding here keeps BackBrush in step with BackColor, so drawing code can
					// use the brush without checking the color.
					this.GenerateBackBrush();
				}
			}
		}

		/// <summary>
		/// 選択時の背景色を取得または設定します。
		/// </summary>
		public Color SelectedBackColor {
			get {
				return(this.selectedBackColor);
			}
			set {
				if(!object.Equals((object)value, (object)this.selectedBackColor)) {
					// Unlike BackColor, this color has no cached brush, so only the value is
					// stored.
					this.selectedBackColor = value;
				}
			}
		}

		/// <summary>
		/// 進捗バーを囲む境界線の色を取得または設定します。
		/// </summary>
		[Description("進捗バーを囲む境界線の色を取得または設定します。")]
		[DefaultValue(typeof(Color), "Black")]
		public Color BorderColor {
			get {
				return(this.borderColor);
			}
			set {
				if(!object.Equals((object)this.borderColor, (object)value)) {
					this.borderColor = value;

					this.GenerateBorderPen();
				}
			}
		}

		/// <summary>
		/// 進捗バーを囲む境界線のサイズをピクセル (px) 単位で指定する値を取得または設定します。
		/// </summary>
		[Description("進捗バーを囲む境界線のサイズをピクセル単位で指定する値を取得または設定します。")]
		[DefaultValue(1)]
		public int BorderSize {
			get {
				return(this.borderSize);
			}
			set {
				if(this.borderSize != value) {
					// Only stored; BorderPen keeps its own width, so changing this value does not
					// rebuild the pen.
					this.borderSize = value;
				}
			}
		}

		/// <summary>
		/// 背景ブラシのプロパティを取得します。
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Brush BackBrush { get { return(this.backBrush); } }

		/// <summary>
		/// 枠ペンのプロパティを取得します。
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Pen BorderPen { get { return(this.borderPen); } }

		/// <summary>
		/// 背景ブラシを生成します。
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void GenerateBackBrush() {
			this.backBrush = new SolidBrush(this.backColor);
		}

		/// <summary>
		/// 枠線ペンを生成します。
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void GenerateBorderPen() {
			this.borderPen = new Pen(this.borderColor);
		}

		/// <summary>
		/// リソースを破棄します。
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Dispose() {
			// The stock Brushes.Silver object is shared by the whole process, so it is skipped and
			// only a brush built by GenerateBackBrush is released.
			if(this.backBrush != null && !object.ReferenceEquals(this.backBrush, Brushes.Silver)) {
				this.backBrush.Dispose();
			}

			// The stock Pens.Black object is skipped for the same reason, so only a pen built by
			// GenerateBorderPen is released.
			if(this.borderPen != null && !object.ReferenceEquals(this.borderPen, Pens.Black)) {
				this.borderPen.Dispose();
			}
		}
	}
	#endregion
}
