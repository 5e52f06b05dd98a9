/*
 * Lets the user view, set or clear a text comment kept as the "SHAPE"/"comment" attribute on the
 * shapes selected in the active PowerPoint window. On load, the first selected shape's value fills
 * the text box, with "(nl)" markers turned back into line breaks, and Clear is enabled only when a
 * value exists. OK writes the text to every selected shape, and Clear removes the attribute from
 * each of them after the user confirms.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;

namespace Sellaza
{
    public partial class CommentDialog : Form
    {
        public CommentDialog()
        {
            InitializeComponent();
        }

        private void CommentDialog_Load(object sender, EventArgs e)
        {
            var sel = Globals.Main.Application.ActivePresentation.Windows[1].Selection;

            try
            {
                // Only the first selected shape supplies the initial text, even when several
                // shapes are selected.
                Shape sp = sel.ShapeRange[1];
                string value = SellazaShape.GetAttributeParam("SHAPE", "comment", ref sp);
                if (!string.IsNullOrEmpty(value))
                {
                    CommentTextBox.Text = value.Replace("(nl)", "\r\n");
                    ClearButton.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                Utility.DispCaution(ex);
            }
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            Selection sel = Globals.Main.Application.ActivePresentation.Windows[1].Selection;

            try
            {
                Shape target;
                string value = CommentTextBox.Text;
                // Line breaks are stored as markers, so "a\r\nb" is saved as "a(nl)b".
                value = value.Replace("\r\n", "(nl)");
                foreach (Shape sp in sel.ShapeRange)
                {
                    // The foreach variable cannot be passed by ref, so it is copied into target
                    // first.
                    target = sp;
                    SellazaShape.AddAttributeParam("SHAPE", "comment", value, ref target);
                }
                Close();
            }
            catch (Exception ex)
            {
                Utility.DispCaution(ex);
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ClearButton_Click(object sender, EventArgs e)
        {
            Selection sel = Globals.Main.Application.ActivePresentation.Windows[1].Selection;

            try
            {
                // The dialog closes whether or not the user confirms; the attribute is removed
                // only on OK.
                if (MessageBox.Show("コメントを解除しますか？", "コメントの解除", 
                    MessageBoxButtons.OKCancel, MessageBoxIcon.None) == DialogResult.OK)
                {
                    Shape target;
                    foreach (Shape sp in sel.ShapeRange)
                    {
                        target = sp;
                        SellazaShape.RemoveAttributeParam("SHAPE", "comment", ref target);
                    }
                    Close();
                }
                else
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                Utility.DispCaution(ex);
            }
        }
    }
}
