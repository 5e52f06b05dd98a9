/*
 * Runs a wizard that fills one StradaParam and saves it with the entries read through SellazaIni.
 * Each step is a user control swapped in and out of the form's Controls, and Next and Back find
 * the step on show by its Name. The place step leads to a resolution step for a local target or an
 * address step otherwise, and both lead to the name step. That step stores the entry and closes
 * the form, while prev_setting remembers which step led there.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Sellaza
{
	using PPT = Microsoft.Office.Interop.PowerPoint;
	using Office = Microsoft.Office.Core;
	
	public partial class AddStradaWizard : Form
	{
		// Strada情報
		private StradaParam strada = new StradaParam();

		/// <summary>
		/// Step controls are created the first time they are needed and then kept, so moving back
		/// and forward reuses the same instance with the values already entered.
		/// </summary>
		private TargetSettingPlace setting_place;
		private TargetSettingResolution setting_resolution;
		private TargetSettingAddress setting_address;
		private TargetSettingName setting_name;

		// 前回実行した設定コントロール
		private Control prev_setting = null;

		// ウィザードで追加した場合の設定
		private void AddStradaWizard_Load(object sender, EventArgs e)
		{
			
		}
		
		// 次へが押された
		private void NextButton_Click(object sender, EventArgs e)
		{
			// The switch matches each child's Name, so the button panel and anything without one
			// of these names falls through and only the step on show acts.
			foreach(Control control in this.Controls) {
				switch (control.Name) {
					case "TargetSettingPlace":
						// A checked local radio button leads to the resolution step, and any other
						// choice leads to the address step.
						if (((TargetSettingPlace)control).LocalRadioButton.Checked)
						{
							if (setting_resolution == null)
							{
								setting_resolution = new TargetSettingResolution();
							}
							this.Controls.Add(setting_resolution);
						}
						else
						{
							if (setting_address == null)
							{
								setting_address = new TargetSettingAddress();
							}
							this.Controls.Add(setting_address);
						}
						// Overwritten when the following step is left, so by the name step it
						// holds the resolution or address control.
						prev_setting = control;
						this.Controls.Remove(control);
						// Find searches recursively, which reaches the Back button inside the
						// panel even though it is not a direct child of the form.
						this.Controls.Find("PrevButton", true)[0].Enabled = true;
						break;
						
					case "TargetSettingResolution":
						// Each display mode maps to viewer arguments and a control type. Custom
						// size joins the two text boxes, so 1024 and 768 give "-width=1024
						// -height=768". If no button is checked, the earlier values stay.
						if (((TargetSettingResolution)control).FullScreenRadioButton.Checked)
						{
							strada.ViewerPath = "-full_screen=1";
							strada.ControlType = "StradaTabControlL1";
						}
						else if (((TargetSettingResolution)control).SlideRadioButton.Checked)
						{
							strada.ViewerPath = "";
							strada.ControlType = "StradaTabControlL2";
						}
						else if (((TargetSettingResolution)control).SettingRadioButton.Checked)
						{
							strada.ViewerPath = "-width=" + ((TargetSettingResolution)control).PageWidth.Text + " -height=" + ((TargetSettingResolution)control).PageHeight.Text;
							strada.ControlType = "StradaTabControlL0";
						}
						// Local targets carry no machine name; only the address step supplies one.
						strada.MachineName = "";
						prev_setting = control;
						this.Controls.Remove(control);
						if (setting_name == null) {
							setting_name = new TargetSettingName();
						}
						// On the final step Next becomes the add button; Back from the name step
						// puts the original label back.
						this.Controls.Find("NextButton", true)[0].Text = "追加";
						this.Controls.Add(setting_name);
						break;
						
					case "TargetSettingAddress":
						// Remote targets always get this control type and an empty viewer path,
						// with the machine name taken from the address step.
						strada.ControlType = "StradaTabControlR";
						strada.ViewerPath = "";
						strada.MachineName = ((TargetSettingAddress)control).MachineName.Text;
						prev_setting = control;
						this.Controls.Remove(control);
						if (setting_name == null) {
							setting_name = new TargetSettingName();
						}
						this.Controls.Find("NextButton", true)[0].Text = "追加";
						this.Controls.Add(setting_name);
						break;
						
					case "TargetSettingName":
						// An empty name falls back to a default before the clash check, so
						// repeated defaults are numbered too.
						strada.TargetName = ((TargetSettingName)control).TargetName.Text;
						if (String.IsNullOrEmpty(strada.TargetName)) {
							strada.TargetName = "再生";
						}
						List<StradaParam> strada_param_list = SellazaIni.GetStradaParamFromFile();
						int dupplicate_name = 0;
						// Stored names that start with the new name are scanned for the highest
						// numeric suffix, and an exact match counts as 1. With X and X2 stored,
						// adding X gives 1, then 3, so it is saved as X3. A suffix that is not a
						// number, such as Xa, is ignored.
						foreach(StradaParam key in strada_param_list)
						{
							if (key.TargetName.IndexOf(strada.TargetName) == 0)
							{
								// The suffix is the text after the new name's length, which
								// Substring takes from the end of the stored name.
								int dupplicate_length = ((StradaParam)key).TargetName.Length - this.strada.TargetName.Length;
								string dupplicate_str = ((StradaParam)key).TargetName.Substring(((StradaParam)key).TargetName.Length - dupplicate_length, dupplicate_length);
								int dupplicate_key = 0;
								if (String.IsNullOrEmpty(dupplicate_str))
								{
									if (dupplicate_name < 1)
									{
										dupplicate_name = 1;
									}
								} else if (Int32.TryParse(dupplicate_str, out dupplicate_key)) {
									if (dupplicate_name <= dupplicate_key)
									{
										dupplicate_name = dupplicate_key + 1;
									}
								}
							}
						}
						// Zero means no stored name clashed, so the name is kept as typed.
						if (dupplicate_name > 0)
						{
							strada.TargetName += dupplicate_name;
						}
						// The new entry joins the full list, and the whole list is handed back for
						// writing, with the new entry passed as well.
						strada_param_list.Add(strada);
						SellazaIni.SetStradaParamToFile(strada_param_list, this.strada);
						strada_param_list.Clear();
						// setting_place always exists because the constructor creates it; the
						// other two steps are released only if they were ever shown.
						setting_place.Dispose();
						if (setting_address != null) {
							setting_address.Dispose();
						}
						if (setting_resolution != null) {
							setting_resolution.Dispose();
						}
						Close();
						break;
				}
			}
		}
		
		// 戻るが押された
		private void PrevButton_Click(object sender, EventArgs e)
		{
			// From resolution or address, Back returns to the place step and disables itself,
			// since that step has nothing before it.
			foreach(Control control in this.Controls) {
				switch (control.Name) {
					case "TargetSettingResolution":
						this.Controls.Find("PrevButton", true)[0].Enabled = false;
						this.Controls.Remove(control);
						this.Controls.Add(setting_place);
						break;
						
					case "TargetSettingAddress":
						this.Controls.Find("PrevButton", true)[0].Enabled = false;
						this.Controls.Remove(control);
						this.Controls.Add(setting_place);
						break;
						
					case "TargetSettingName":
						// Restores whichever of resolution or address led to the name step, and
						// resets Next to its step label.
						if (prev_setting != null) {
							this.Controls.Remove(control);
							this.Controls.Add(prev_setting);
							prev_setting = null;
							this.Controls.Find("NextButton", true)[0].Text = "次へ(&N) >";
						}
						break;
				}
			}
		}
	}
}
