/*
 * One row of the parameter list: it shows a VST parameter's name, unit and display text and maps
 * its 0–1 value onto a track bar set up with a 0–1000 range. UpdateParam pulls values from the
 * host; scrolling the bar pushes a new value back.
 */
using System.Windows.Forms;

namespace VellaNia.BrireRen.Audio.Vst.VstGui
{
	public partial class ParamController : UserControl
	{
		private readonly VstHost vstHost;
		/// <summary>
		/// Stays -1 with the parameterless constructor, which also leaves vstHost null, so
		/// UpdateParam and scrolling do nothing.
		/// </summary>
		private readonly int paramIndex = -1;

		public ParamController()
		{
			this.InitializeComponent();
		}

		public ParamController(int paramIndex, VstHost vstHost)
		{
			this.InitializeComponent();
			this.paramIndex = paramIndex;
			this.vstHost = vstHost;
			this.UpdateParam();
		}

		public VstHost VstHost {
			get { return this.vstHost; }
		}

		public int ParamIndex {
			get { return this.paramIndex; }
		}

		public void UpdateParam() {
			if ( this.vstHost != null ) {
				this.label_name.Text = this.vstHost.GetParamName( this.paramIndex );
				this.label_unit.Text = this.vstHost.GetParamLabel( this.paramIndex );
				this.label_param.Text = this.vstHost.GetParamDisplay( this.paramIndex );
				float v = this.vstHost.GetParameter( this.paramIndex );
				// Scaled by 1000 to match the bar's range, with values above 1 pinned to 1000: 0.5
				// gives 500, 1.3 gives 1000.
				this.trackBar_param.Value = (int)( ( v > 1.0f ) ? 1000 : ( v * 1000 ) );
			}
		}

		private void trackBar_param_Scroll( object sender, System.EventArgs e ) {
			TrackBar tb = (TrackBar)sender;
			if ( this.vstHost != null ) {
				// Bar position 250 gives 0.25; the host is written only when this differs, and the
				// display text is then read back from it.
				float newValue = (float)tb.Value * 0.001f;
				if ( newValue != this.vstHost.GetParameter( this.paramIndex ) ) {
					this.vstHost.SetParameter( this.paramIndex, newValue );
					this.label_param.Text = this.vstHost.GetParamDisplay( this.paramIndex );
				}
			}
		}
	}
}
