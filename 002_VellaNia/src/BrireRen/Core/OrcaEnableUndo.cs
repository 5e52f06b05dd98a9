using System;

namespace VellaNia.BrireRen.Core
{
	/// <summary>
	/// This Attribute is for developers of OrcaRenderer
	/// </summary>
	[AttributeUsage( AttributeTargets.Property, AllowMultiple = false )]
	public class OrcaEnableUndo : Attribute
	{
		private bool enableUndo = true;

		/// <summary>
		/// The argument alone decides undo support; one per property.
		/// </summary>
		public OrcaEnableUndo( bool sw )
		{
			this.enableUndo = sw;
		}
		public bool EnableUndo {
			get { return enableUndo; }
		}
	}
}
