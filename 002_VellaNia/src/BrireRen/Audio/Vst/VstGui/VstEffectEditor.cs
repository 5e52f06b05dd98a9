/*
 * Lists every parameter of the assigned VstHost as a ParamController row inside a scrolling panel.
 * The rows are rebuilt whenever a different host is assigned.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace VellaNia.BrireRen.Audio.Vst.VstGui
{
	/// <summary>
	/// VST プラグインのエディタ GUI です
	/// </summary>
	public partial class VstEffectEditor : UserControl
	{
		private VstHost vstHost;

		/// <summary>
		/// VstEffectEditor オブジェクトのインスタンスを初期化します
		/// </summary>
		public VstEffectEditor()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// GUIで操作する VSTホストを設定／取得 します
		/// </summary>
		[DefaultValue(null)]
		public VstHost VstHost
		{
			get { return this.vstHost; }
			set
			{
				// Assigning the same host again does not rebuild; call UpdatePramList directly to
				// refresh.
				if( value != this.vstHost )
				{
					this.vstHost = value;
					this.UpdatePramList();
				}
			}
		}


		/// <summary>
		/// VSTパラメータエディタの UIを更新します。
		/// </summary>
		public void UpdatePramList()
		{
			// Cleared before the null check, so a null host leaves an empty panel while the plugin
			// name label keeps its old text.
			this.panel_params.Controls.Clear();

			if( this.vstHost != null )
			{
				this.label_pluginName.Text = this.vstHost.EffectName;

				int num = this.vstHost.NumParam;
				if( num > 0 )
				{
					ParamController[] ctrls = new ParamController[num];
					for( int i=0; i<num; i++ )
					{
						ctrls[i] = new ParamController( i, this.vstHost );
						ctrls[i].Height = 31;
						// Rows are 31 px tall on a 32 px pitch, so row 2 sits at y=64 with a 1 px
						// gap, and all rows are added in one AddRange.
						ctrls[i].Location = new System.Drawing.Point( 0, i*32 );
					} 
					this.panel_params.Controls.AddRange( ctrls );
				}
			}
		}
	}
}
