/*
 * Shapes how TableComboBoxAppearance shows up in a property grid: as an expandable node whose
 * collapsed text is empty, with its child properties listed beneath it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace VellaNia.BrireRen.Controls {
    /// <summary>
    /// <see cref="TableComboBoxColumnHeader"/>のエディタの表示方法
    /// について型を変換するクラスを定義します。
    /// </summary>
    internal class TableComboBoxAppearanceConverter : ExpandableObjectConverter {

        public override object ConvertTo(
            ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,
            object value,
            Type destinationType)
        {
            // Returning an empty string for string conversion means the collapsed node shows no
            // summary text.
            if (destinationType == typeof(string)) {
                return string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override PropertyDescriptorCollection GetProperties(
            ITypeDescriptorContext context,
            object value,
            Attribute[] attributes)
        {
            // When the inspected instance is a Button, an ApplicableToTableComboBoxAttribute is
            // appended to the filter array, so TypeDescriptor filters the properties by it as
            // well. In that case a null attributes array throws NullReferenceException at
            // attributes.Length.
            if (context != null &&
                context.Instance is System.Windows.Forms.Button)
            {
                Attribute[] appendAttributes = new Attribute[attributes.Length + 1];
                attributes.CopyTo(appendAttributes, 0);
                appendAttributes[attributes.Length] = new ApplicableToTableComboBoxAttribute();

                attributes = appendAttributes;
            }
            return TypeDescriptor.GetProperties(value, attributes);
        }
    }

    /// <summary>
    /// <see cref="TableComboBoxAppearance"/>のプロパティの絞り込みに使用する属性です。
    /// </summary>
    internal sealed class ApplicableToTableComboBoxAttribute : Attribute {
        public ApplicableToTableComboBoxAttribute() {
        }
    }
}
