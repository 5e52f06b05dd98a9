/*
 * Edits the AREA setting on the shapes selected in the first window of the active presentation,
 * kept through SellazaShape in each shape's alternative text. Load shows an existing name, OK
 * writes the type and name to every selected shape, and Clear removes them after a prompt. Errors
 * from any of these go to Utility.DispCaution.
 */
using System;
using System.Windows.Forms;

namespace Sellaza
{
	using PPT = Microsoft.Office.Interop.PowerPoint;
	
	public partial class AreaDialog : Form
	{
		private void AreaDialog_Load(object sender, EventArgs e)
		{
			PPT.Selection select = Globals.Main.Application.ActivePresentation.Windows[1].Selection;
			try
			{
				// Only the first selected shape that carries AREA supplies the name and enables
				// Clear. With none, the default text and the disabled Clear button stay as
				// designed.
				foreach (PPT.Shape shp in select.ShapeRange)
				{
					// A foreach variable cannot be passed by ref, so it is copied into a local for
					// the SellazaShape calls.
					PPT.Shape target = shp;
					if (SellazaShape.HasAttributeData("AREA", target))
					{
						NameTextBox.Text = SellazaShape.GetAttributeParam("AREA", "name", ref target);
						ClearButton.Enabled = true;
						break;
					}
				}
			}
			catch (Exception err)
			{
				Utility.DispCaution(err);
			}
		}
		
		private void OKButton_Click(object sender, EventArgs e)
		{
			PPT.Selection select = Globals.Main.Application.ActivePresentation.Windows[1].Selection;
			try {
				foreach (PPT.Shape shp in select.ShapeRange) {
					PPT.Shape target = shp;
					// SHAPE is added first, so on untagged shapes it creates the SELLAZA_SHAPE
					// root. Running again overwrites the existing type and name.
					SellazaShape.AddAttributeParam("SHAPE", "type", "area", ref target);
					// Every selected shape gets the same name from the text box.
					SellazaShape.AddAttributeParam("AREA", "name", NameTextBox.Text, ref target);
				}
				Close();
			} catch (Exception err) {
				Utility.DispCaution(err);
			}
		}
		
		private void ClearButton_Click(object sender, EventArgs e)
		{
			PPT.Selection select = Globals.Main.Application.ActivePresentation.Windows[1].Selection;
			try {
				if (System.Windows.Forms.MessageBox.Show("エリアの設定を解除しますか？", "設定の解除", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.None) == DialogResult.OK)
				{
					foreach (PPT.Shape shp in select.ShapeRange) {
						PPT.Shape target = shp;
						// Removes the type attribute from SHAPE and the first AREA element,
						// leaving other tags on the shape alone; a cancelled prompt changes
						// nothing.
						SellazaShape.RemoveAttributeParam("SHAPE", "type", ref target);
						SellazaShape.RemoveElement("AREA", ref target);
					}
					Close();
				}
			} catch (Exception err) {
				Utility.DispCaution(err);
			}
		}
		
		private void CancelButton_Click(object sender, EventArgs e)
		{
			Close();
		}
		
		private void NameTextBox_Leave(object sender, EventArgs e)
		{
			// An emptied name box reverts to the default when focus leaves it.
			if (String.IsNullOrEmpty(NameTextBox.Text))
			{
				NameTextBox.Text = "AREA";
			}
		}
	}
}
