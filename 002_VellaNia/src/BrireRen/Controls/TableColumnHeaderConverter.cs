using System.ComponentModel;

namespace VellaNia.BrireRen.Controls
{
    /// <summary>プロパティ グリッドで列ヘッダーのプロパティを展開して表示します。</summary>
    internal class TableColumnHeaderConverter : ExpandableObjectConverter
    {
    }

    internal class TableTextBoxColumnHeaderConverter : TableColumnHeaderConverter
    {
    }
}

// Namespaces that the files import without using any type from them.
namespace VellaNia.BrireRen.Controls.Design { }
namespace VellaNia.BrireRen.Types { }
