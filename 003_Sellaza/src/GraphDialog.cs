/*
 * Edits the graph settings that the SellazaShape helpers keep as "GRAPH" attribute parameters on a
 * PowerPoint shape. Load reads the selection in the active presentation's first window and looks
 * for a selected shape that carries GRAPH attributes; if it finds one, it fills the controls from
 * that shape. If no selected shape carries them, the first selected shape becomes the target. OK
 * writes every control's value back to the target, first creating a transparent rectangle if
 * nothing was selected, and Clear removes the attributes after a confirmation. The sld and shp
 * fields carry the target from Load to the button handlers, and the CheckedChanged and Leave
 * handlers keep labels, defaults, preview image and numeric ranges consistent.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office;
using _MSO = Microsoft.Office.Core;
using _PPoint = Microsoft.Office.Interop.PowerPoint;

namespace Sellaza
{
    public partial class GraphDialog : Form
    {
        /// <summary>
        /// Slide the dialog works on: the first slide of the selection, set in Load and used by OK
        /// only when it has to create a new shape.
        /// </summary>
        _PPoint.Slide sld;
        /// <summary>
        /// Target shape. It stays null when Load finds no selected shape, which makes OK create
        /// one. Clear uses it as it is, and Clear is enabled only after Load has found a tagged
        /// shape.
        /// </summary>
        _PPoint.Shape shp;

        /// <summary>
        /// Only builds the controls; the slide and shape are resolved later, in Load.
        /// </summary>
        public GraphDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs before any button handler can use sld or shp. The controls keep their designer
        /// defaults unless a tagged shape supplies values.
        /// </summary>
        private void GraphDialog_Load(object sender, EventArgs e)
        {
            // Stays 0 when reading ShapeRange throws, so the shape branch below is skipped and OK
            // will create a new shape.
            int sldCount = 0;
            // Office COM collections are 1-based, so index 1 is the first window.
            _PPoint.Selection oSel = Globals.Main.Application.ActivePresentation.Windows[1].Selection;
            sld = oSel.SlideRange[1];
            
            /// 選択範囲にシェイプが存在するか
            try
            {
                // The exception is swallowed on purpose: a selection with no shapes is a normal
                // case and leaves the count at 0.
                sldCount = oSel.ShapeRange.Count;
            }
            catch (Exception)
            {
            }
            
            try
            {
                // Errors from here on are reported by the outer catch instead of being swallowed.
                if (sldCount > 0)
                {
                    /// 選択範囲内に属性情報付きのシェイプがあるか
                    foreach (_PPoint.Shape s in oSel.ShapeRange)
                    {
                        // Each tagged shape overwrites shp, so when several selected shapes carry
                        // GRAPH attributes, the last one in the range becomes the target.
                        if (SellazaShape.HasAttributeData("GRAPH", s))
                        {
                            shp = s;
                            shp.Select(_MSO.MsoTriState.msoTrue);
                        }
                    }
                    
                    // shp is still null only when no selected shape was tagged; that case falls to
                    // the else branch.
                    if (shp != null)
                    {
                        /// 対象シェイプに属性情報が存在するか
                        if (SellazaShape.HasAttributeData("GRAPH", shp))
                        {
                            /// 属性情報の取得
                            NameTextBox.Text = SellazaShape.GetAttributeParam("GRAPH", "name", ref shp);
                            // Checking GraphTypeRadioButton2 fires its CheckedChanged handler,
                            // which resets the size, interval and number boxes to line defaults.
                            // The stored values are therefore read after this switch so the
                            // handler cannot overwrite them. A missing or unknown type falls back
                            // to bar.
                            switch ( SellazaShape.GetAttributeParam("GRAPH", "type", ref shp) )
                            {
                                case "bar":
                                    GraphTypeRadioButton1.Checked = true;
                                    break;

                                case "line":
                                    GraphTypeRadioButton2.Checked = true;
                                    break;

                                default:
                                    GraphTypeRadioButton1.Checked = true;
                                    break;
                            }
                            // A value outside "1".."8" leaves the style buttons unchanged, which
                            // on a freshly loaded dialog means style 1.
                            switch ( SellazaShape.GetAttributeParam("GRAPH", "style", ref shp) )
                            {
                                case "1":
                                    GraphStyleRadioButton1.Checked = true;
                                    break;

                                case "2":
                                    GraphStyleRadioButton2.Checked = true;
                                    break;

                                case "3":
                                    GraphStyleRadioButton3.Checked = true;
                                    break;

                                case "4":
                                    GraphStyleRadioButton4.Checked = true;
                                    break;

                                case "5":
                                    GraphStyleRadioButton5.Checked = true;
                                    break;

                                case "6":
                                    GraphStyleRadioButton6.Checked = true;
                                    break;

                                case "7":
                                    GraphStyleRadioButton7.Checked = true;
                                    break;

                                case "8":
                                    GraphStyleRadioButton8.Checked = true;
                                    break;
                            }
                            SizeTextBox.Text = SellazaShape.GetAttributeParam("GRAPH", "size", ref shp);
                            IntervalTextBox.Text = SellazaShape.GetAttributeParam("GRAPH", "interval", ref shp);
                            NumberTextBox.Text = SellazaShape.GetAttributeParam("GRAPH", "num", ref shp);
                            string bg = SellazaShape.GetAttributeParam("GRAPH", "bg", ref shp);
                            // Any value other than "0" or "1" leaves the checkbox unchanged.
                            // Checking it fires BGColorCheckBox_CheckedChanged, which enables the
                            // second colour controls.
                            if ( bg == "0" )
                                BGColorCheckBox.Checked = false;
                            else if ( bg == "1" )
                                BGColorCheckBox.Checked = true;
                            // Colours are stored as decimal "R,G,B", so "255,165,0" becomes
                            // orange. If there are fewer than three parts or a part is outside
                            // 0–255, an exception is thrown. The outer catch then reports it, and
                            // color2 and the Clear button are left as they were.
                            string[] color = SellazaShape.GetAttributeParam("GRAPH", "color1", ref shp).Split(',');
                            ColorLabel1.ForeColor = System.Drawing.Color.FromArgb(System.Convert.ToByte(color[0]), System.Convert.ToByte(color[1]), System.Convert.ToByte(color[2]));
                            color = SellazaShape.GetAttributeParam("GRAPH", "color2", ref shp).Split(',');
                            ColorLabel2.ForeColor = System.Drawing.Color.FromArgb(System.Convert.ToByte(color[0]), System.Convert.ToByte(color[1]), System.Convert.ToByte(color[2]));

                            // Clear is offered only when the shape already carried graph settings.
                            ClearButton.Enabled = true;
                        }
                    }
                    else
                    {
                        // No tagged shape was found, so the first selected shape is adopted and OK
                        // will tag it.
                        shp = oSel.ShapeRange[1];
                        shp.Select(_MSO.MsoTriState.msoTrue);
                    }
                }
            }
            catch(Exception ex)
            {
                // The dialog stays open, keeping whatever fields were filled before the failure.
                Utility.DispCaution(ex);
            }
        }

        /// <summary>
        /// Writes the same keys that Load reads, so a shape saved here can be reopened with the
        /// same settings.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            try
            {
                float shapeWidth;
                float shapeHeight;
                // Nothing was selected: a 320×180-point rectangle is added at the slide's top-left
                // corner. Transparency 1 makes its fill fully see-through.
                if (shp == null)
                {
                    shapeWidth = 320;
                    shapeHeight = 180;
                    shp = sld.Shapes.AddShape(_MSO.MsoAutoShapeType.msoShapeRectangle, 0, 0, shapeWidth, shapeHeight);
                    shp.Fill.Transparency = 1f;
                }
                shp.Select(_MSO.MsoTriState.msoTrue);

                //資源シェイプとして属性情報を付加
                SellazaShape.AddAttributeParam("SHAPE", "type", "graph", ref shp);
                // Each parameter is written from the control's current text or state. The numeric
                // boxes are normalised only by their Leave handlers.
                SellazaShape.AddAttributeParam("GRAPH", "name", NameTextBox.Text, ref shp);
                if (GraphTypeRadioButton1.Checked)
                    SellazaShape.AddAttributeParam("GRAPH", "type", "bar", ref shp);
                else if (GraphTypeRadioButton2.Checked)
                    SellazaShape.AddAttributeParam("GRAPH", "type", "line", ref shp);
                // Style is saved as the digit of the checked button, "1" to "8", matching the
                // cases in Load.
                if (GraphStyleRadioButton1.Checked)
                    SellazaShape.AddAttributeParam("GRAPH", "style", "1", ref shp);
                else if (GraphStyleRadioButton2.Checked)
                    SellazaShape.AddAttributeParam("GRAPH", "style", "2", ref shp);
                else if (GraphStyleRadioButton3.Checked)
                    SellazaShape.AddAttributeParam("GRAPH", "style", "3", ref shp);
                else if (GraphStyleRadioButton4.Checked)
                    SellazaShape.AddAttributeParam("GRAPH", "style", "4", ref shp);
                else if (GraphStyleRadioButton5.Checked)
                    SellazaShape.AddAttributeParam("GRAPH", "style", "5", ref shp);
                else if (GraphStyleRadioButton6.Checked)
                    SellazaShape.AddAttributeParam("GRAPH", "style", "6", ref shp);
                else if (GraphStyleRadioButton7.Checked)
                    SellazaShape.AddAttributeParam("GRAPH", "style", "7", ref shp);
                else if (GraphStyleRadioButton8.Checked)
                    SellazaShape.AddAttributeParam("GRAPH", "style", "8", ref shp);
                SellazaShape.AddAttributeParam("GRAPH", "size", SizeTextBox.Text, ref shp);
                SellazaShape.AddAttributeParam("GRAPH", "interval", IntervalTextBox.Text, ref shp);
                SellazaShape.AddAttributeParam("GRAPH", "num", NumberTextBox.Text, ref shp);
                // The flag is written for line graphs too, even though the checkbox is hidden for
                // them.
                if (BGColorCheckBox.Checked)
                    SellazaShape.AddAttributeParam("GRAPH", "bg", "1", ref shp);
                else
                    SellazaShape.AddAttributeParam("GRAPH", "bg", "0", ref shp);
                // Alpha is dropped and only decimal R, G and B are kept. For example, Color.Orange
                // is saved as "255,165,0", the format Load splits on commas.
                string colStr = System.Convert.ToString(ColorLabel1.ForeColor.R)+","+System.Convert.ToString(ColorLabel1.ForeColor.G)+","+System.Convert.ToString(ColorLabel1.ForeColor.B);
                SellazaShape.AddAttributeParam("GRAPH", "color1", colStr, ref shp);
                // color2 is saved even when the background option is off, so the chosen colour
                // survives toggling the checkbox.
                colStr = System.Convert.ToString(ColorLabel2.ForeColor.R) + "," + System.Convert.ToString(ColorLabel2.ForeColor.G) + "," + System.Convert.ToString(ColorLabel2.ForeColor.B);
                SellazaShape.AddAttributeParam("GRAPH", "color2", colStr, ref shp);

                // Marks the shape with the text "グラフ" in 16-point black. Clear later removes this
                // text only if it is still exactly that string.
                if (shp.HasTextFrame == _MSO.MsoTriState.msoTrue)
                {
                    shp.TextFrame.TextRange.Text = "グラフ";
                    shp.TextFrame.TextRange.Font.Size = 16;
                    shp.TextFrame.TextRange.Font.Color.RGB = Utility.GetFontColorRGB(0, 0, 0);
                }

                // Reached only after every attribute has been written; on an exception the dialog
                // stays open.
                Close();
            }
            catch (System.Exception ex)
            {
                Utility.DispCaution(ex);
            }
        }

        /// <summary>
        /// Asks first, then strips the graph settings from the shape that Load found.
        /// </summary>
        private void ClearButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show("グラフの設定を解除しますか？", "設定の解除", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    //資源シェイプの属性情報の削除
                    SellazaShape.RemoveAttributeParam("SHAPE", "type", ref shp);
                    // Removes the whole GRAPH element, whereas only the "type" key of the SHAPE
                    // element is removed above.
                    SellazaShape.RemoveElement("GRAPH", ref shp);
                    if (shp.HasTextFrame == _MSO.MsoTriState.msoTrue)
                    {
                        // Text the user has replaced is kept; only the placeholder written by OK
                        // is cleared.
                        if (shp.TextFrame.TextRange.Text == "グラフ")
                            shp.TextFrame.TextRange.Text = "";
                    }

                    // Cancelling the confirmation leaves both the shape and the dialog untouched.
                    Close();
                }
            }
            catch (System.Exception ex)
            {
                Utility.DispCaution(ex);
            }
        }

        /// <summary>
        /// Closes without touching the shape; the button also carries DialogResult.Cancel.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The ■ glyph's ForeColor is the stored first colour. The picker opens on the current
        /// colour, and cancelling it keeps that colour.
        /// </summary>
        private void ColorLabel1_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();

            dlg.Color = ColorLabel1.ForeColor;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ColorLabel1.ForeColor = dlg.Color;
            }
        }

        /// <summary>
        /// Same as for the first colour, but for ColorLabel2, whose colour OK saves as color2.
        /// </summary>
        private void ColorLabel2_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();

            dlg.Color = ColorLabel2.ForeColor;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ColorLabel2.ForeColor = dlg.Color;
            }
        }

        /// 棒グラフイメージ
        private void GraphTypeRadioButton1_CheckedChanged(object sender, EventArgs e)
        {
            // The handler also fires when this button is unchecked, and the guard ignores that
            // case. On check, the size, interval and number boxes are reset to the bar defaults
            // 40, 80 and 10, discarding typed values.
            if (GraphTypeRadioButton1.Checked)
            {
                /// ラベル類
                SizeLabel.Text = "棒の幅";
                IntervalLabel.Text = "棒の間隔";
                NumberLabel.Text = "棒の本数";
                ColorNameLabel1.Text = "棒の色";
                SizeTextBox.Text = "40";
                IntervalTextBox.Text = "80";
                NumberTextBox.Text = "10";
                // Moves the second colour row to its bar-graph position, next to the background
                // checkbox.
                ColorNameLabel2.Left = 194;
                ColorNameLabel2.Top = 307;
                ColorNameLabel2.Text = "棒の背景色";
                ColorPanel2.Top = 304;
                // Colour controls follow the checkbox state, which was kept while it was hidden
                // for line graphs.
                ColorNameLabel2.Enabled = (BGColorCheckBox.Checked == true);
                ColorPanel2.Enabled = (BGColorCheckBox.Checked == true);
                ColorLabel2.Enabled = (BGColorCheckBox.Checked == true);
                BGColorCheckBox.Visible = true;

                /// イメージ
                if (GraphStyleRadioButton1.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph01;
                else if (GraphStyleRadioButton2.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph02;
                else if (GraphStyleRadioButton3.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph03;
                else if (GraphStyleRadioButton4.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph04;
                else if (GraphStyleRadioButton5.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph05;
                else if (GraphStyleRadioButton6.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph06;
                else if (GraphStyleRadioButton7.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph07;
                else if (GraphStyleRadioButton8.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph08;
            }
        }

        /// 折れ線グラフイメージ
        private void GraphTypeRadioButton2_CheckedChanged(object sender, EventArgs e)
        {
            // On switching to a line graph, the defaults become 6, 80 and 10. The second colour is
            // relabelled as the line colour and is always enabled. The background checkbox is
            // hidden but keeps its state.
            if (GraphTypeRadioButton2.Checked)
            {
                /// ラベル類
                SizeLabel.Text = "点の大きさ";
                IntervalLabel.Text = "点の間隔";
                NumberLabel.Text = "点の個数";
                ColorNameLabel1.Text = "点の色";
                SizeTextBox.Text = "6";
                IntervalTextBox.Text = "80";
                NumberTextBox.Text = "10";
                ColorNameLabel2.Left = 221;
                ColorNameLabel2.Top = 250;
                ColorNameLabel2.Text = "線の色";
                ColorPanel2.Top = 247;
                ColorNameLabel2.Enabled = true;
                ColorPanel2.Enabled = true;
                ColorLabel2.Enabled = true;
                BGColorCheckBox.Visible = false;

                /// イメージ
                if (GraphStyleRadioButton1.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph11;
                else if (GraphStyleRadioButton2.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph12;
                else if (GraphStyleRadioButton3.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph13;
                else if (GraphStyleRadioButton4.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph14;
                else if (GraphStyleRadioButton5.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph15;
                else if (GraphStyleRadioButton6.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph16;
                else if (GraphStyleRadioButton7.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph17;
                else if (GraphStyleRadioButton8.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph18;
            }
        }
        /// <summary>
        /// Each style handler picks the preview for its style and the current type: bar uses
        /// fig_graph0n and line uses fig_graph1n, where n is the style number.
        /// </summary>
        private void GraphStyleRadioButton1_CheckedChanged(object sender, EventArgs e)
        {
            if (GraphStyleRadioButton1.Checked)
            {
                if (GraphTypeRadioButton1.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph01;
                else if (GraphTypeRadioButton2.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph11;
            }
        }
        private void GraphStyleRadioButton2_CheckedChanged(object sender, EventArgs e)
        {
            if (GraphStyleRadioButton2.Checked)
            {
                if (GraphTypeRadioButton1.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph02;
                else if (GraphTypeRadioButton2.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph12;
            }
        }
        private void GraphStyleRadioButton3_CheckedChanged(object sender, EventArgs e)
        {
            if (GraphStyleRadioButton3.Checked)
            {
                if (GraphTypeRadioButton1.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph03;
                else if (GraphTypeRadioButton2.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph13;
            }
        }
        private void GraphStyleRadioButton4_CheckedChanged(object sender, EventArgs e)
        {
            if (GraphStyleRadioButton4.Checked)
            {
                if (GraphTypeRadioButton1.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph04;
                else if (GraphTypeRadioButton2.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph14;
            }
        }
        private void GraphStyleRadioButton5_CheckedChanged(object sender, EventArgs e)
        {
            if (GraphStyleRadioButton5.Checked)
            {
                if (GraphTypeRadioButton1.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph05;
                else if (GraphTypeRadioButton2.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph15;
            }
        }
        private void GraphStyleRadioButton6_CheckedChanged(object sender, EventArgs e)
        {
            if (GraphStyleRadioButton6.Checked)
            {
                if (GraphTypeRadioButton1.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph06;
                else if (GraphTypeRadioButton2.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph16;
            }
        }
        private void GraphStyleRadioButton7_CheckedChanged(object sender, EventArgs e)
        {
            if (GraphStyleRadioButton7.Checked)
            {
                if (GraphTypeRadioButton1.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph07;
                else if (GraphTypeRadioButton2.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph17;
            }
        }
        private void GraphStyleRadioButton8_CheckedChanged(object sender, EventArgs e)
        {
            if (GraphStyleRadioButton8.Checked)
            {
                if (GraphTypeRadioButton1.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph08;
                else if (GraphTypeRadioButton2.Checked)
                    PictureBox1.Image = global::Sellaza.Properties.Resources.fig_graph18;
            }
        }

        /// <summary>
        /// Enables the background colour row only while the checkbox is ticked.
        /// </summary>
        private void BGColorCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ColorNameLabel2.Enabled = (BGColorCheckBox.Checked == true);
            ColorPanel2.Enabled = (BGColorCheckBox.Checked == true);
            ColorLabel2.Enabled = (BGColorCheckBox.Checked == true);
        }

        /// <summary>
        /// An empty name is replaced with the default "GRAPH", so OK never saves a blank name.
        /// </summary>
        private void NameTextBox_Leave(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(NameTextBox.Text))
            {
                NameTextBox.Text = "GRAPH";
            }
        }

        /// <summary>
        /// Reports whether double.Parse succeeds on the string, which uses the current culture; the
        /// parsed value is discarded.
        /// </summary>
        private bool TryParseToDouble(string s)
        {
            try
            {
                double.Parse(s);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// An empty or non-numeric size reverts to the default for the current type: 40 for bar, 6
        /// for line. A numeric size is clamped to 1–1000, so "0.5" becomes "1" and "2500" becomes
        /// "1000". In-range decimals such as "12.5" are kept as typed.
        /// </summary>
        private void SizeTextBox_Leave(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(SizeTextBox.Text))
            {
                if (GraphTypeRadioButton1.Checked)
                    SizeTextBox.Text = "40";
                else if (GraphTypeRadioButton2.Checked)
                    SizeTextBox.Text = "6";
            }
            else if (!this.TryParseToDouble(SizeTextBox.Text))
            {
                if (GraphTypeRadioButton1.Checked)
                    SizeTextBox.Text = "40";
                else if (GraphTypeRadioButton2.Checked)
                    SizeTextBox.Text = "6";
            }
            else
            {
                if (double.Parse(SizeTextBox.Text) < 1)
                {
                    SizeTextBox.Text = "1";
                }
                else if (double.Parse(SizeTextBox.Text) > 1000)
                {
                    SizeTextBox.Text = "1000";
                }
            }
        }

        /// <summary>
        /// An empty or non-numeric interval reverts to "80". Only values below 0 are raised, and
        /// they become "1", so "-5" becomes "1" while "0" and "0.5" are kept. Values above 1000
        /// become "1000".
        /// </summary>
        private void IntervalTextBox_Leave(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(IntervalTextBox.Text))
            {
                IntervalTextBox.Text = "80";
            }
            else if (!this.TryParseToDouble(IntervalTextBox.Text))
            {
                IntervalTextBox.Text = "80";
            }
            else
            {
                if (double.Parse(IntervalTextBox.Text) < 0)
                {
                    IntervalTextBox.Text = "1";
                }
                else if (double.Parse(IntervalTextBox.Text) > 1000)
                {
                    IntervalTextBox.Text = "1000";
                }
            }
        }

        /// <summary>
        /// An empty or non-numeric count reverts to "10". The count is clamped to 1–1000 but not
        /// rounded, so "2.5" is kept as typed.
        /// </summary>
        private void NumberTextBox_Leave(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(NumberTextBox.Text))
            {
                NumberTextBox.Text = "10";
            }
            else if (!this.TryParseToDouble(NumberTextBox.Text))
            {
                NumberTextBox.Text = "10";
            }
            else
            {
                if (double.Parse(NumberTextBox.Text) < 1)
                {
                    NumberTextBox.Text = "1";
                }
                else if (double.Parse(NumberTextBox.Text) > 1000)
                {
                    NumberTextBox.Text = "1000";
                }
            }
        }
    }
}
