/*
 * Serves as a List<T> base for row collections, adding a stable sort, overridable notification
 * hooks and a mouse-down event. Every sort it declares ends by calling OnItemActivateInternal, an
 * empty virtual hook that derived collections may override.
 */
#region using

using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;



#endregion

#pragma warning disable 1591

namespace VellaNia.BrireRen.Controls
{
	public abstract class RowCollectionBase<T> : List<T>
	{
		/// <summary>
		/// Set only by the constructor; it stays true unless false is passed in.
		/// </summary>
		private bool relationalable = true;

		public RowCollectionBase()
		{
		}

		public RowCollectionBase(bool relationalable)
		{
			this.relationalable = relationalable;
		}

		internal virtual void OnRowsAddedInternal(EventArgs e)
		{
		}

		internal virtual void OnRowsRemovedInternal(EventArgs e)
		{
		}

		internal virtual void OnItemActivateInternal(EventArgs e)
		{
		}

		/// <summary>
		/// Hides List&lt;T&gt;.Sort with new, so the hook runs only when this type is called
		/// directly; a call through a List&lt;T&gt; reference skips it.
		/// </summary>
		public new void Sort(Comparison<T> comparison)
		{
			base.Sort(comparison);
			this.OnItemActivateInternal(EventArgs.Empty);
		}

		public new void Sort(IComparer<T> comparer)
		{
			base.Sort(comparer);
			this.OnItemActivateInternal(EventArgs.Empty);
		}

		public new void Sort(int index, int count, IComparer<T> comparer)
		{
			base.Sort(index, count, comparer);
			this.OnItemActivateInternal(EventArgs.Empty);
		}

		/// <summary>
		/// Sorts an index array against a snapshot rather than the items themselves, because
		/// Array.Sort is not stable; ties fall back to original position, so equal items at 0 and 2
		/// keep that order. The comparer and the copy-back read only the snapshot, so writing into
		/// the list does not disturb the comparisons.
		/// </summary>
		public void StableSort(Comparison<T> comparison)
		{
			int[] ary = new int[this.Count];
			T[] clone = new T[this.Count];
			base.CopyTo(clone);
			for(int i = 0; i < ary.Length; i++) {
				ary[i] = i;
			}

			Array.Sort(ary, delegate(int x, int y)
			{
				/* xとyの関係を見て、同じならoriginalNoの大小で決める */
				int ret = comparison(clone[x], clone[y]);
				if(ret != 0) {
					return ret;
				}
				else if(x > y) {
					return 1;
				}
				else if(x < y) {
					return -1;
				}
				return 0;
			});

			for(int i = 0; i < ary.Length; i++) {
				base[i] = clone[ary[i]];
			}
			this.OnItemActivateInternal(EventArgs.Empty);
		}



		#region [validate selection]

		/// <summary>
		/// 全ての行がアイテムを持っているかチェックするメソッド
		/// </summary>
		/// <returns>true そうでなければ false を返します。</returns>
		protected virtual bool CheckRowSelected(T item)
		{
			return false;
		}
		
		/// <summary>
		/// 全ての行がアイテムを持っているかチェックするメソッド
		/// </summary>
		/// <returns>true そうでなければ false を返します。</returns>
		protected virtual bool CheckRowSelected(IEnumerable<T> items)
		{
			return false;
		}
		#endregion

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool Relationalable {
			get { return relationalable; }
		}



		#region [MouseDown Event]
		public event MouseEventHandler MouseDown;

		/// <summary>
		/// Forwards sender unchanged; with no subscribers nothing happens.
		/// </summary>
		protected virtual void OnMouseDown(object sender, MouseEventArgs e)
		{
			if(MouseDown != null) {
				MouseDown(sender, e);
			}
		}
		#endregion


	}
}
