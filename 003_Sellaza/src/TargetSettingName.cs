using System.Windows.Forms;

namespace Sellaza
{
    /// <summary>
    /// Last wizard page: the name the new target is saved under.
    /// </summary>
    public partial class TargetSettingName : UserControl
    {
        public TargetSettingName()
        {
            InitializeComponent();
        }
    }
}
