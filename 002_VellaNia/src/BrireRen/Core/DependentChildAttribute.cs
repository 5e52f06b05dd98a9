/*
 * Declares an attribute for classes or structs that carries one boolean flag, set when it is built
 * and then only read.
 */
using System;

namespace VellaNia.BrireRen.Core
{
	[AttributeUsage( AttributeTargets.Class | AttributeTargets.Struct )]
	public class DependentChildAttribute : System.Attribute
	{
		private bool isDependentChild = false;

		public bool IsDependentChild {
			get { return isDependentChild; }
		}

		public DependentChildAttribute( bool isDependentChild )
			: base()
		{
			this.isDependentChild = isDependentChild;
		}
	}
}
