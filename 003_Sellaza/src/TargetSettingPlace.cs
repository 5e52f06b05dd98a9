using System.Windows.Forms;

namespace Sellaza
{
    /// <summary>
    /// First wizard page: play here (local) or on a machine on the network (remote).
    /// </summary>
    public partial class TargetSettingPlace : UserControl
    {
        public TargetSettingPlace()
        {
            InitializeComponent();
        }
    }
}
