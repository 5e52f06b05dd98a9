using System;
using System.Windows.Forms;

namespace Ape2CodeOptimizer
{
	/// <summary>
	/// OptiProgress Form
	/// </summary>
	public partial class OptiProgress : Form
	{
		/// <summary>
		/// OptiProgress
		/// </summary>
		public OptiProgress()
		{
            InitializeComponent();
        }

        /// <summary>
        /// Set Progress value
        /// </summary>
        /// <param name="value">progress value</param>
        public void SetOptiValue(int value)
        {
            // Value must stay within 0 to 100, the designer-default bar range, or the setter
            // throws ArgumentOutOfRangeException.
            ProgressBar.Value = value;
        }
    }
}
