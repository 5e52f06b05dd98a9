namespace VellaNia.BrireRen.Controls
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    using VellaNia.BrireRen.DrawingUtilities;

    /// <summary>
    /// 情報の型を <see cref="FlatScrollBarAppearance"/> クラスに、および
    /// <see cref="FlatScrollBarAppearance"/> クラスから変換します。
    /// </summary>
    internal class FlatScrollBarAppearanceConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// 指定したオブジェクトを、指定した型に変換します。
        /// </summary>
        /// <param name="context">
        /// コンテキストとして機能する <see cref="ITypeDescriptorContext"/> 。
        /// </param>
        /// <param name="culture">
        /// 現在の <see cref="CultureInfo"/> 。
        /// </param>
        /// <param name="value">System.Object に変換するオブジェクト。</param>
        /// <param name="destinationType">
        /// 変換する先のデータ型。
        /// </param>
        /// <returns>
        /// 変換に成功した場合は変換された値を表す <see cref="Object"/> ；
        /// 失敗した場合は空参照 (Visual Basic では
        /// Nothing) 。
        /// </returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // An empty string keeps the collapsed row in the property grid blank instead of
            // showing the type name. The nested properties still appear when the row is expanded.
            if (destinationType == typeof(string))
            {
                return string.Empty;
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }

        /// <summary>
        /// 指定した属性配列を使用して、指定した値型のプロパティを取得します。
        /// </summary>
        /// <param name="context">
        /// コンテキストとして機能する <see cref="ITypeDescriptorContext"/> 。
        /// </param>
        /// <param name="value">
        /// <see cref="PropertyDescriptorCollection"/> を取得する
        /// <see cref="Object"/> 。
        /// </param>
        /// <param name="attributes">
        /// 指定したオブジェクトを使用して <see cref="PropertyDescriptorCollection"/> を
        /// フィルタに掛けるために使用する <see cref="Attribute"/> 配列。
        /// この配列には、コンポーネントのプロパティ オブジェクトと照合する
        /// 列挙可能なオブジェクトを含めることもできます。
        /// </param>
        /// <returns>
        /// <paramref name="value"/>  で指定した型のプロパティがある
        /// <see cref="PropertyDescriptorCollection"/> 。
        /// </returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // For a Button, adding ApplicableToScrollBarAttribute to the filter limits the list to
            // properties marked with it, so SelectedBackColor is hidden there. Other instances use
            // the filter as given.
            if (context != null && context.Instance is Button)
            {   // Button なら ApplicableToScrollBarAttribute を付加
                Attribute[] newAttributes = new Attribute[attributes.Length + 1];
                attributes.CopyTo(newAttributes, 0);
                newAttributes[attributes.Length] = new ApplicableToScrollBarAttribute();
                attributes = newAttributes;
            }
            return TypeDescriptor.GetProperties(value, attributes);
        }
    }
}
