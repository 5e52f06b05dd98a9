/*
 * Exposes an OrcaObject's children, a chain that starts at Child and follows Next, as an
 * enumerable with a count and positional access. Enumeration stops at the first null link, while
 * Count reads the parent's Children value.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace VellaNia.BrireRen.Core
{
	public class OrcaObjectCollection : IEnumerable<OrcaObject>
	{
		private readonly OrcaObject orcaObject;

		public int Count {
			get { return orcaObject.Children; }
		}

		public OrcaObject this[int index] {
			get {
				OrcaObject child = orcaObject.Child;
				// Walks index links from the first child, so the cost grows with the position.
				for( int i = 0; i < index; i++ ) {
					child = child.Next;
				}
				return child;
			}
		}

		public OrcaObjectCollection( OrcaObject orcaObject )
		{
			this.orcaObject = orcaObject;
		}

		public IEnumerator<OrcaObject> GetEnumerator()
		{
			OrcaObject child = orcaObject.Child;
			while( child != null ) {
				yield return child;
				child = child.Next;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class OrcaSorter : System.EventArgs
	{
		public OrcaSorter( OrcaObject orca1, OrcaObject orca2, object userObject )
		{
		}
	}
}
