/*
 * Holds the editor settings for one table view cell: the owning cell, which the internal
 * constructor sets and nothing changes afterwards, the hosted editor control, the name of the
 * member used to read its value, and an internal edit state. The converter below makes the object
 * expandable in a property grid and shows an empty string as its collapsed text. When the object
 * being edited in the grid is a Button, the converter lists only the properties that carry the
 * marker attribute declared alongside.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>
    /// テーブルビューのセルエディタの外見を表します。
    /// </summary>
    [TypeConverter(typeof(TableViewCellEditorAppearanceConverter))]
    public class TableViewCellEditorAppearance : IDisposable
    {
        TableViewRow.TableViewCell owner;
        Control control;
        Rectangle cellBounds = Rectangle.Empty;
        Rectangle controlBounds = Rectangle.Empty;
        string valueMember = string.Empty;

        internal TableViewCellEditorAppearance(TableViewRow.TableViewCell owner)
        {
            this.owner = owner;
        }
        
        /// <summary>
        /// このプロパティを所有している TableViewRow.TableViewCell を取得します。
        /// </summary>
        [DefaultValue(null)]
        public TableViewRow.TableViewCell Owner
        {
            get { return owner; }
        }

        /// <summary>
        /// セルのコントロールを取得または設定します。
        /// </summary>
        [DefaultValue(null)]
        public Control Control
        {
            get { return control; }
            set { control = value; }
        }

        /// <summary>
        /// Control の値を取得する方法を示す値を取得または設定します。
        /// </summary>
        [DefaultValue("")]
        public string ValueMember
        {
            get { return valueMember; }
            set { valueMember = value; }
        }

        /// <summary>
        /// Hidden from the property grid and from editor member lists. Its default of None matches
        /// the zero value the field starts with.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(typeof(EditStates), "None")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal EditStates EditState
        {
            get { return editState; }
            set { editState = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Dispose()
        {
            
        }

        /// <summary>
        /// Three steps of a cell's editing. None is the zero value, so a new instance starts there.
        /// </summary>
        internal enum EditStates
        {
            None = 0,
            Standby = 1,
            Edit = 2,
        }
        EditStates editState;
    }

    /// <summary>
    /// A marker with no members, used only as a filter in the converter's property lookup.
    /// </summary>
    sealed class ApplicableToTableViewCellEditorAttribute : Attribute
    {

    }

    class TableViewCellEditorAppearanceConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Returning an empty string leaves the collapsed row of the expandable property blank
            // instead of showing the type name.
            if (destinationType == typeof(string))
                return string.Empty;

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            if (context != null && context.Instance is Button)
            {
                // The array is one longer than the caller's filter, so the caller's attributes are
                // kept and the marker is appended. TypeDescriptor.GetProperties then returns only
                // the properties that match all of them.
                Attribute[] temp = new Attribute[attributes.Length + 1];
                attributes.CopyTo(temp, 0);
                temp[attributes.Length] = new ApplicableToTableViewCellEditorAttribute();
                attributes = temp;
            }
            return TypeDescriptor.GetProperties(value, attributes);
        }
    }
}
