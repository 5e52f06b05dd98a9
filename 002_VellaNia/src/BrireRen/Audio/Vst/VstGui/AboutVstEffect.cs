/*
 * Dialog that shows a VstHost's names and its input, output, synth and editor facts as text in one
 * label. Assigning VstHost stores the host and rebuilds that text at once.
 */
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace VellaNia.BrireRen.Audio.Vst.VstGui
{
	public partial class AboutVstEffect : Form
	{
		private VstHost vstHost;

		public AboutVstEffect()
		{
			this.InitializeComponent();
		}

		[DefaultValue(null)]
		public VstHost VstHost {
			get { return this.vstHost; }
			set {
				this.vstHost = value;
				// Runs on every assignment, even with the same host; a null host leaves whatever
				// text the label already had.
				this.RefreshInfo();
			}
		}

		protected void RefreshInfo() {
			if ( this.vstHost != null ) {
				StringBuilder builder = new StringBuilder();
				builder.AppendLine( "LibName " + this.vstHost.LibName );
				builder.AppendLine( "EffectName " + this.vstHost.EffectName );
				builder.AppendLine( "Vender " + this.vstHost.VenderString );
				builder.AppendLine( "Product " + this.vstHost.ProductString );
				// The two blank lines split the naming fields from the channel and capability
				// fields.
				builder.AppendLine(string.Empty);
				builder.AppendLine(string.Empty);
				builder.AppendLine( "Input " + this.vstHost.NumInput );
				builder.AppendLine( "Output " + this.vstHost.NumOutput );
				builder.AppendLine( "VSTi " + this.vstHost.IsSynth );
				builder.AppendLine( "Editor " + this.vstHost.HasEditor );

				this.label_info.Text = builder.ToString();
			}
		}
	}
}
