/*
 * Holds the display settings for the menu-select button that TableMenuSelectColumnHeader paints
 * inside its cells, and tells a property grid how to show them. Each TableMenuSelectAppearance
 * belongs to one column header, which creates it and reads it when drawing cells. ShowEditor
 * repaints the owner's view when it changes; the colour and corner-size setters only store the
 * value, and the new value shows on the next paint. TableMenuSelectAppearanceConverter makes the
 * object expandable with an empty summary string. When the instance being edited is a Button, it
 * filters the listed properties down to those marked with ApplicableToTableMenuSelectAttribute.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace VellaNia.BrireRen.Controls
{

	/// <summary>
	/// <see cref="TableMenuSelectColumnHeader"/>の表示状態を制御するクラスです。
	/// </summary>
	[TypeConverter(typeof(TableMenuSelectAppearanceConverter))]
	public class TableMenuSelectAppearance : IDisposable
	{
		#region フィールド

		/// <summary>
		/// Column header that owns these settings; ShowEditor goes through it to reach the view
		/// that must be repainted.
		/// </summary>
		private TableMenuSelectColumnHeader owner;

		/// <summary>
		/// Off by default, so the cell shows only its label until this is turned on.
		/// </summary>
		private bool showEditor;
		private Color backColor = Color.DarkGray;
		private Color gradientColor = Color.LightGray;
		private Color borderColor = Color.DimGray;
		private int roundedConerSize = 3;

		#endregion

		#region 構築

		/// <summary>
		/// 新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="owner"></param>
		internal TableMenuSelectAppearance(TableMenuSelectColumnHeader owner)
		{
			// The owner is fixed here, and no member of this class changes it afterwards.
			this.owner = owner;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// 編集待機状態のときMenu選択ボタンのイメージを表示するかどうかを示します。
		/// </summary>
		[DefaultValue(false)]
		[ApplicableToTableMenuSelect]
		[Category("表示")]
		[Description("編集待機状態のときMenu選択ボタンのイメージを表示するかどうかを示します。")]
		public bool ShowEditor
		{
			get
			{
				return this.showEditor;
			}
			set
			{
				// Repaints only on a real change, and only once the owner is attached to a view;
				// before that the value is just stored.
				if (value != this.showEditor)
				{
					this.showEditor = value;
					if (this.owner.View != null)
					{
						this.owner.View.Invalidate();
					}
				}
			}
		}

		/// <inheritdoc />
		[ApplicableToTableMenuSelect]
		public Color BackColor
		{
			get { return this.backColor; }
			// Stored without a repaint; RenderMenuSelectButtonIcon reads it the next time a cell
			// is drawn.
			set { this.backColor = value; }
		}

		/// <inheritdoc />
		[ApplicableToTableMenuSelect]
		public Color GradientColor
		{
			get { return this.gradientColor; }
			set { this.gradientColor = value; }
		}

		/// <inheritdoc />
		[ApplicableToTableMenuSelect]
		public Color BorderColor
		{
			get { return this.borderColor; }
			set { this.borderColor = value; }
		}

		/// <summary>
		/// コントロールの角丸サイズを示します。
		/// </summary>
		[DefaultValue(3)]
		[ApplicableToTableMenuSelect]
		[NotifyParentProperty(true)]
		[Description("コントロールの角丸サイズを示します。")]
		public int RoundedConerSize
		{
			get
			{
				return this.roundedConerSize;
			}
			set
			{
				// The radius in pixels that GetRoundRect receives for each corner of the button
				// outline.
				if (this.roundedConerSize != value)
				{
					this.roundedConerSize = value;
				}
			}
		}

		#endregion

		#region メソッド

		/// <summary>
		/// リソースを解放します。
		/// </summary>
		/// <remarks>
		/// このメソッドがコールされることは想定されていません。
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Dispose() { }
		#endregion
	}

	/// <summary>
	/// 対象の値が<see cref="TableMenuSelectAppearance"/>用の選択状態値であることを示します。
	/// </summary>
	internal sealed class ApplicableToTableMenuSelectAttribute : Attribute { }

	/// <summary>
	/// <see cref="TableMenuSelectAppearance"/>のプロパティをExpandableObjectConverterによって展開する際の表示を制御します。
	/// </summary>
	internal class TableMenuSelectAppearanceConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// 変換元のオブジェクトを目的の型に変換します。
		/// </summary>
		/// <param name="context">システム コンテキスト。</param>
		/// <param name="culture">カルチャ情報。</param>
		/// <param name="value">変換するオブジェクト。</param>
		/// <param name="destinationType">呼び出し側がこのオブジェクトを変換しようとする型。</param>
		/// <returns>変換された値。変換に失敗した場合は例外をスローします。</returns>
		/// <exception cref="ArgumentNullException">パラメータ <paramref name="destinationType"/> は <c>null</c> です。</exception>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// An empty string means the collapsed property-grid row shows no summary text; its
			// sub-properties are shown when the row is expanded.
			if (destinationType == typeof(string))
			{
				return String.Empty;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// 編集するオブジェクトによって公開されているプロパティを取得します。
		/// </summary>
		/// <param name="context">書式指定コンテキスト。</param>
		/// <param name="value"><see cref="TypeConverter.GetProperties(ITypeDescriptorContext, object, Attribute[])">GetProperties</see> を呼び出すオブジェクト型の <see cref="Object">Object</see>。</param>
		/// <param name="attributes">プロパティのフィルタとして使われる <see cref="System.Attribute">Attribute</see> 配列。nullの可能性があります。</param>
		/// <returns>プロパティ記述子を含む <see cref="PropertyDescriptorCollection">PropertyDescriptorCollection</see>。戻り値が <c>null</c> の場合もあります。</returns>
		/// <exception cref="ArgumentException"><paramref name="value"/> が <c>null</c>、プロパティ値を含まないオブジェクトの型または有効でないオブジェクトの場合。</exception>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// For a Button instance, the attribute filter is extended with
			// ApplicableToTableMenuSelectAttribute, so only properties carrying that marker are
			// listed. For any other context, the caller's filter is used as given.
			if (context != null && context.Instance is Button)
			{
				var newattributes = new Attribute[attributes.Length + 1];
				attributes.CopyTo(newattributes, 0);
				newattributes[attributes.Length] = new ApplicableToTableMenuSelectAttribute();
				attributes = newattributes;
			}
			return TypeDescriptor.GetProperties(value, attributes);
		}
	}
}
