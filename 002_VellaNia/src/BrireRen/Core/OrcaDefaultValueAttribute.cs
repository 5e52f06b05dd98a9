/*
 * Extends the component-model default-value attribute for properties. It adds static lookups that
 * find the attribute on a property through reflection, and a static check of a value against the
 * stored default. The lookup by object and name resolves the property on the object's runtime type
 * and then hands off to the PropertyInfo overload. That overload returns the first matching
 * attribute, or null when there is none.
 */
using System;
using System.Reflection;

namespace VellaNia.BrireRen.Core
{
	/// <summary>
	/// This Attribute is for developers of OrcaRenderer
	/// </summary>
	[AttributeUsage( AttributeTargets.Property )]
	public class OrcaDefaultValueAttribute : System.ComponentModel.DefaultValueAttribute
	{
		/// <summary>
		/// デフォルト値が指定されていない場合はnullを返す
		/// </summary>
		/// <param name="item">ORCAオブジェクト</param>
		/// <param name="propertyName">プロパティ名</param>
		public static OrcaDefaultValueAttribute GetAttribute( object item , string propertyName )
		{
			Type t = item.GetType();
			// GetProperty with only a name searches public properties of the runtime type.
			System.Reflection.PropertyInfo pi = t.GetProperty( propertyName );
			return GetAttribute( pi );
		}
		/// <summary>
		/// デフォルト値の取得
		/// </summary>
		/// <param name="pi">プロパティ情報</param>
		public static OrcaDefaultValueAttribute GetAttribute( PropertyInfo pi )
		{
			object[] o_attrs = pi.GetCustomAttributes( typeof( OrcaDefaultValueAttribute ) , true );
			if( o_attrs == null || o_attrs.Length <= 0 ) {
				return null;
			}
			// The attribute usage does not allow multiple instances, so index 0 is the single
			// match.
			return (OrcaDefaultValueAttribute)o_attrs[0];
		}

		#region コンストラクタ
		public OrcaDefaultValueAttribute( Boolean value )
			: base( value )
		{
		}
		public OrcaDefaultValueAttribute( byte value )
			: base( value )
		{
		}
		public OrcaDefaultValueAttribute( char value )
			: base( value )
		{
		}
		public OrcaDefaultValueAttribute( double value )
			: base( value )
		{
		}
		public OrcaDefaultValueAttribute( float value )
			: base( value )
		{
		}
		public OrcaDefaultValueAttribute( int value )
			: base( value )
		{
		}
		public OrcaDefaultValueAttribute( long value )
			: base( value )
		{
		}
		public OrcaDefaultValueAttribute( object value )
			: base( value )
		{
		}
		public OrcaDefaultValueAttribute( short value )
			: base( value )
		{
		}
		public OrcaDefaultValueAttribute( string value )
			: base( value )
		{
		}
		public OrcaDefaultValueAttribute( Type type , string value )
			: base( type , value )
		{
		}
		/// <summary>
		/// The cast to object selects the base constructor that takes object, so Value holds the
		/// boxed unsigned number.
		/// </summary>
		public OrcaDefaultValueAttribute( UInt32 value )
			: base( (object)value )
		{
		}
		public OrcaDefaultValueAttribute( UInt64 value )
			: base( (object)value )
		{
		}
		#endregion


		public static bool Equals( OrcaDefaultValueAttribute defaultValueObj ,
												   object obj )
		{
			// Starts false, so a null attribute never counts as equal.
			bool bEquals = false;
			if( null != defaultValueObj ) {
				// Colors are compared by ToArgb, so Color.Red and Color.FromArgb(255, 255, 0, 0)
				// match here even though Color equality treats them as different. obj must then be
				// a Color, or the cast throws.
				if( defaultValueObj.Value is System.Drawing.Color ) {
					System.Drawing.Color target1 =
					   (System.Drawing.Color)defaultValueObj.Value;
					System.Drawing.Color target2 =
					   (System.Drawing.Color)obj;
					bEquals = target1.ToArgb() == target2.ToArgb();
				} else {
					// When the default itself is null, object.Equals counts only a null obj as
					// equal.
					if( defaultValueObj.Value != null )
						bEquals = defaultValueObj.Value.Equals( obj );
					else
						bEquals = object.Equals( obj , defaultValueObj.Value );
				}
			}
			return bEquals;
		}


		/// <summary>
		/// The object cast routes DateTime to the base constructor that takes object.
		/// </summary>
		public OrcaDefaultValueAttribute( DateTime value )
			: base( (object)value )
		{
		}
	}
}
