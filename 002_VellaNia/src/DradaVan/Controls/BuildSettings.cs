/*
 * Hosts the designer-laid-out build option controls and adds no behaviour beyond
 * InitializeComponent.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace VellaNia.DradaVan.Controls
{
	[ToolboxItem(false)]
	public partial class BuildSettings : UserControl
	{
        public BuildSettings()
		{
			this.InitializeComponent();
		}
	}
}
