using System.ComponentModel;

using VellaNia.BrireRen.Core;
using VellaNia.DradaVan.Core;

namespace VellaNia.DradaVan.Objects {
	/// <summary>
	/// Adds no members to FensaRaObject; the type alone sets it apart.
	/// </summary>
	[
	EditorBrowsableAttribute(EditorBrowsableState.Never),
	DesignTimeVisibleAttribute(false)
	]
	internal class FensaRaWorkspace : FensaRaObject
	{

		public FensaRaWorkspace()
		{
		}
	}
}
