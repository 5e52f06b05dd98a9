using System;

namespace VellaNia.BrireRen.Core
{
	/// <summary>
	/// This Attribute is for developers of OrcaRenderer
	/// </summary>
	[AttributeUsage( AttributeTargets.Class | AttributeTargets.Property )]
	public class OrcaSerializeable : Attribute
	{
		/// <summary>
		/// The constructor argument alone decides whether the class or property is saved.
		/// </summary>
		bool serializeable = true;

		public OrcaSerializeable( bool sw )
		{
			this.serializeable = sw;
		}
		public bool Serializeable {
			get { return serializeable; }
		}
	}
}
