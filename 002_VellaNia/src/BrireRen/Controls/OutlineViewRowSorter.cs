using System.Windows.Forms;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>
    /// <see cref="OutlineView"/> が持つ行の順序を定義します。比較は <see cref="TableViewRowSorter"/> が行い、
    /// IComparer&lt;TableViewRow&gt; は IComparer&lt;OutlineViewRow&gt; としても使えます。
    /// </summary>
    public class OutlineViewRowSorter : TableViewRowSorter
    {
        public OutlineViewRowSorter()
        {
        }

        public OutlineViewRowSorter(int column, SortOrder order, ComparerMode mode)
            : base(column, order, mode)
        {
        }
    }
}
