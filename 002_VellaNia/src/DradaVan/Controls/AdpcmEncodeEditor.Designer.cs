namespace VellaNia.DradaVan.Controls
{
	partial class AdpcmEncodeEditor
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( AdpcmEncodeEditor ) );
			this.label_re = new System.Windows.Forms.Label();
			this.comboBox_srate = new System.Windows.Forms.ComboBox();
			this.numericUpDown_maxmumPlaybackLength = new System.Windows.Forms.NumericUpDown();
			this.comboBox_polyphony = new System.Windows.Forms.ComboBox();
			this.groupBox_sound = new System.Windows.Forms.GroupBox();
			this.radioButton_bufferSize = new System.Windows.Forms.RadioButton();
			this.radioButton_playbackLength = new System.Windows.Forms.RadioButton();
			this.numericTextBox_soundBufferSize = new System.Windows.Forms.NumericUpDown();
			this.numericTextBox_totalSoundBufferSize = new System.Windows.Forms.TextBox();
			this.label_multiplication = new System.Windows.Forms.Label();
			this.label_equal = new System.Windows.Forms.Label();
			this.label_totalSoundBufferSize = new System.Windows.Forms.Label();
			this.label_polyphony = new System.Windows.Forms.Label();
			this.label_header = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label_loopSetting = new System.Windows.Forms.Label();
			this.comboBox_loopInterpretation = new System.Windows.Forms.ComboBox();
			( (System.ComponentModel.ISupportInitialize)( this.numericUpDown_maxmumPlaybackLength ) ).BeginInit();
			this.groupBox_sound.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize)( this.numericTextBox_soundBufferSize ) ).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label_re
			// 
			resources.ApplyResources( this.label_re, "label_re" );
			this.label_re.Name = "label_re";
			// 
			// comboBox_srate
			// 
			this.comboBox_srate.BackColor = System.Drawing.Color.Gainsboro;
			this.comboBox_srate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources( this.comboBox_srate, "comboBox_srate" );
			this.comboBox_srate.FormattingEnabled = true;
			this.comboBox_srate.Name = "comboBox_srate";
			this.comboBox_srate.SelectionChangeCommitted += new System.EventHandler( this.comboBox_srate_SelectionChangeCommitted );
			// 
			// numericUpDown_maxmumPlaybackLength
			// 
			this.numericUpDown_maxmumPlaybackLength.BackColor = System.Drawing.Color.Gainsboro;
			this.numericUpDown_maxmumPlaybackLength.DecimalPlaces = 2;
			this.numericUpDown_maxmumPlaybackLength.Increment = new decimal( new int[] {
            1,
            0,
            0,
            65536} );
			resources.ApplyResources( this.numericUpDown_maxmumPlaybackLength, "numericUpDown_maxmumPlaybackLength" );
			this.numericUpDown_maxmumPlaybackLength.Maximum = new decimal( new int[] {
            7200,
            0,
            0,
            0} );
			this.numericUpDown_maxmumPlaybackLength.Minimum = new decimal( new int[] {
            1,
            0,
            0,
            65536} );
			this.numericUpDown_maxmumPlaybackLength.Name = "numericUpDown_maxmumPlaybackLength";
			this.numericUpDown_maxmumPlaybackLength.Value = new decimal( new int[] {
            20,
            0,
            0,
            65536} );
			this.numericUpDown_maxmumPlaybackLength.ValueChanged += new System.EventHandler( this.numericUpDown_maxmumPlaybackLength_ValueChanged );
			this.numericUpDown_maxmumPlaybackLength.Leave += new System.EventHandler( this.numericUpDown_maxmumPlaybackLength_Leave );
			this.numericUpDown_maxmumPlaybackLength.Enter += new System.EventHandler( this.numericUpDown_maxmumPlaybackLength_Enter );
			// 
			// comboBox_polyphony
			// 
			this.comboBox_polyphony.BackColor = System.Drawing.Color.Gainsboro;
			this.comboBox_polyphony.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources( this.comboBox_polyphony, "comboBox_polyphony" );
			this.comboBox_polyphony.FormattingEnabled = true;
			this.comboBox_polyphony.Name = "comboBox_polyphony";
			this.comboBox_polyphony.SelectionChangeCommitted += new System.EventHandler( this.comboBox_polyphony_SelectionChangeCommitted );
			// 
			// groupBox_sound
			// 
			this.groupBox_sound.BackColor = System.Drawing.Color.Transparent;
			this.groupBox_sound.Controls.Add( this.radioButton_bufferSize );
			this.groupBox_sound.Controls.Add( this.radioButton_playbackLength );
			this.groupBox_sound.Controls.Add( this.numericTextBox_soundBufferSize );
			this.groupBox_sound.Controls.Add( this.label_re );
			this.groupBox_sound.Controls.Add( this.comboBox_srate );
			this.groupBox_sound.Controls.Add( this.numericUpDown_maxmumPlaybackLength );
			resources.ApplyResources( this.groupBox_sound, "groupBox_sound" );
			this.groupBox_sound.Name = "groupBox_sound";
			this.groupBox_sound.TabStop = false;
			// 
			// radioButton_bufferSize
			// 
			resources.ApplyResources( this.radioButton_bufferSize, "radioButton_bufferSize" );
			this.radioButton_bufferSize.Name = "radioButton_bufferSize";
			this.radioButton_bufferSize.UseVisualStyleBackColor = true;
			this.radioButton_bufferSize.CheckedChanged += new System.EventHandler( this.radioButton_CheckedChanged );
			// 
			// radioButton_playbackLength
			// 
			resources.ApplyResources( this.radioButton_playbackLength, "radioButton_playbackLength" );
			this.radioButton_playbackLength.Checked = true;
			this.radioButton_playbackLength.Name = "radioButton_playbackLength";
			this.radioButton_playbackLength.TabStop = true;
			this.radioButton_playbackLength.UseVisualStyleBackColor = true;
			this.radioButton_playbackLength.CheckedChanged += new System.EventHandler( this.radioButton_CheckedChanged );
			// 
			// numericTextBox_soundBufferSize
			// 
			this.numericTextBox_soundBufferSize.BackColor = System.Drawing.Color.Gainsboro;
			resources.ApplyResources( this.numericTextBox_soundBufferSize, "numericTextBox_soundBufferSize" );
			this.numericTextBox_soundBufferSize.Increment = new decimal( new int[] {
            512,
            0,
            0,
            0} );
			this.numericTextBox_soundBufferSize.Maximum = new decimal( new int[] {
            3999744,
            0,
            0,
            0} );
			this.numericTextBox_soundBufferSize.Minimum = new decimal( new int[] {
            512,
            0,
            0,
            0} );
			this.numericTextBox_soundBufferSize.Name = "numericTextBox_soundBufferSize";
			this.numericTextBox_soundBufferSize.Value = new decimal( new int[] {
            16896,
            0,
            0,
            0} );
			this.numericTextBox_soundBufferSize.ValueChanged += new System.EventHandler( this.numericTextBox_soundBufferSize_ValueChanged );
			// 
			// numericTextBox_totalSoundBufferSize
			// 
			resources.ApplyResources( this.numericTextBox_totalSoundBufferSize, "numericTextBox_totalSoundBufferSize" );
			this.numericTextBox_totalSoundBufferSize.Name = "numericTextBox_totalSoundBufferSize";
			this.numericTextBox_totalSoundBufferSize.ReadOnly = true;
			this.numericTextBox_totalSoundBufferSize.TabStop = false;
			// 
			// label_multiplication
			// 
			resources.ApplyResources( this.label_multiplication, "label_multiplication" );
			this.label_multiplication.BackColor = System.Drawing.Color.Transparent;
			this.label_multiplication.Name = "label_multiplication";
			// 
			// label_equal
			// 
			resources.ApplyResources( this.label_equal, "label_equal" );
			this.label_equal.BackColor = System.Drawing.Color.Transparent;
			this.label_equal.Name = "label_equal";
			// 
			// label_totalSoundBufferSize
			// 
			resources.ApplyResources( this.label_totalSoundBufferSize, "label_totalSoundBufferSize" );
			this.label_totalSoundBufferSize.BackColor = System.Drawing.Color.Transparent;
			this.label_totalSoundBufferSize.Name = "label_totalSoundBufferSize";
			// 
			// label_polyphony
			// 
			resources.ApplyResources( this.label_polyphony, "label_polyphony" );
			this.label_polyphony.BackColor = System.Drawing.Color.Transparent;
			this.label_polyphony.Name = "label_polyphony";
			// 
			// label_header
			// 
			this.label_header.BackColor = System.Drawing.Color.DimGray;
			resources.ApplyResources( this.label_header, "label_header" );
			this.label_header.Name = "label_header";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.DarkGray;
			this.panel1.Controls.Add( this.label_loopSetting );
			this.panel1.Controls.Add( this.comboBox_loopInterpretation );
			this.panel1.Controls.Add( this.groupBox_sound );
			this.panel1.Controls.Add( this.comboBox_polyphony );
			this.panel1.Controls.Add( this.label_totalSoundBufferSize );
			this.panel1.Controls.Add( this.label_multiplication );
			this.panel1.Controls.Add( this.label_polyphony );
			this.panel1.Controls.Add( this.numericTextBox_totalSoundBufferSize );
			this.panel1.Controls.Add( this.label_equal );
			resources.ApplyResources( this.panel1, "panel1" );
			this.panel1.Name = "panel1";
			// 
			// label_loopSetting
			// 
			resources.ApplyResources( this.label_loopSetting, "label_loopSetting" );
			this.label_loopSetting.Name = "label_loopSetting";
			// 
			// comboBox_loopInterpretation
			// 
			this.comboBox_loopInterpretation.BackColor = System.Drawing.Color.Gainsboro;
			this.comboBox_loopInterpretation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources( this.comboBox_loopInterpretation, "comboBox_loopInterpretation" );
			this.comboBox_loopInterpretation.FormattingEnabled = true;
			this.comboBox_loopInterpretation.Name = "comboBox_loopInterpretation";
			this.comboBox_loopInterpretation.SelectedIndexChanged += new System.EventHandler( this.comboBox_loopInterpretation_SelectedIndexChanged );
			// 
			// AdpcmEncodeEditor
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.panel1 );
			this.Controls.Add( this.label_header );
			this.ForeColor = System.Drawing.Color.White;
			this.Name = "AdpcmEncodeEditor";
			( (System.ComponentModel.ISupportInitialize)( this.numericUpDown_maxmumPlaybackLength ) ).EndInit();
			this.groupBox_sound.ResumeLayout( false );
			this.groupBox_sound.PerformLayout();
			( (System.ComponentModel.ISupportInitialize)( this.numericTextBox_soundBufferSize ) ).EndInit();
			this.panel1.ResumeLayout( false );
			this.panel1.PerformLayout();
			this.ResumeLayout( false );
		}

		#endregion

		private System.Windows.Forms.Label label_re;
		private System.Windows.Forms.ComboBox comboBox_srate;
		private System.Windows.Forms.NumericUpDown numericUpDown_maxmumPlaybackLength;
		private System.Windows.Forms.ComboBox comboBox_polyphony;
		private System.Windows.Forms.GroupBox groupBox_sound;
		private System.Windows.Forms.TextBox numericTextBox_totalSoundBufferSize;
		private System.Windows.Forms.NumericUpDown numericTextBox_soundBufferSize;
		private System.Windows.Forms.Label label_multiplication;
		private System.Windows.Forms.Label label_equal;
		private System.Windows.Forms.Label label_polyphony;
		private System.Windows.Forms.Label label_totalSoundBufferSize;
		private System.Windows.Forms.RadioButton radioButton_bufferSize;
		private System.Windows.Forms.RadioButton radioButton_playbackLength;
		private System.Windows.Forms.Label label_header;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label_loopSetting;
		private System.Windows.Forms.ComboBox comboBox_loopInterpretation;
	}
}
