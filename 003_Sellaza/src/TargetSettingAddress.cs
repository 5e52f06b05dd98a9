using System.Windows.Forms;

namespace Sellaza
{
    /// <summary>
    /// Wizard page for a remote target: the machine to play on.
    /// </summary>
    public partial class TargetSettingAddress : UserControl
    {
        public TargetSettingAddress()
        {
            InitializeComponent();
        }
    }
}
