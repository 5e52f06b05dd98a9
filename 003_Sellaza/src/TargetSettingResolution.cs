/*
 * Code-behind for the resolution control. A radio button decides whether the width and height
 * boxes can be edited. Each box corrects its own text when focus leaves it: numbers are clamped to
 * 180–3740, and empty or non-numeric input is reset to 1920 for the width or 1080 for the height.
 * The Load handler does nothing.
 */
#pragma warning disable 1591

using System;
using System.Windows.Forms;

namespace Sellaza
{
    public partial class TargetSettingResolution : UserControl
    {
        public TargetSettingResolution()
        {
            // InitializeComponent has to run first, because every control used below is created
            // there.
            InitializeComponent();
            // Matches the initial enabled state to the radio buttons. SlideRadioButton starts
            // checked, so the boxes and labels 2–5 start disabled.
            PageWidth.Enabled = SettingRadioButton.Checked;
            PageHeight.Enabled = SettingRadioButton.Checked;
            label2.Enabled = SettingRadioButton.Checked;
            label3.Enabled = SettingRadioButton.Checked;
            label4.Enabled = SettingRadioButton.Checked;
            label5.Enabled = SettingRadioButton.Checked;

            // The handlers are attached here in code rather than in the designer.
            SettingRadioButton.CheckedChanged += new EventHandler(RadioSetting_CheckedChanged);
            PageWidth.Leave += new EventHandler(PageWidth_Leave);
            PageHeight.Leave += new EventHandler(PageHeight_Leave);
        }

        private void TargetSettingResolution_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only toggles the two text boxes. Labels 2–5 keep the enabled state the constructor gave
        /// them.
        /// </summary>
        void RadioSetting_CheckedChanged(object sender, EventArgs e)
        {
            PageWidth.Enabled = SettingRadioButton.Checked;
            PageHeight.Enabled = SettingRadioButton.Checked;
        }

        /// <summary>
        /// Example: "5000" becomes "3740", "100" becomes "180", and "abc" or "" becomes "1920". A
        /// number too large for int, such as "99999999999", fails TryParse and is also reset to
        /// 1920 rather than clamped.
        /// </summary>
        void PageWidth_Leave(object sender, EventArgs e)
        {
            if (PageWidth.Text.Length > 0)
            {
                int va = 0;
                if (int.TryParse(PageWidth.Text, out va))
                {
                    if (va > 3740)
                    {
                        PageWidth.Text = Convert.ToString(3740);
                    }
                    else if (va < 180)
                    {
                        PageWidth.Text = Convert.ToString(180);
                    }
                }
                else
                {
                    PageWidth.Text = Convert.ToString(1920);
                }
            }
            else
            {
                PageWidth.Text = Convert.ToString(1920);
            }
        }

        /// <summary>
        /// Works the same way as PageWidth_Leave with the same bounds, but the fallback is 1080.
        /// </summary>
        void PageHeight_Leave(object sender, EventArgs e)
        {
            if (PageHeight.Text.Length > 0)
            {
                int va = 0;
                if (int.TryParse(PageHeight.Text, out va))
                {
                    if (va > 3740)
                    {
                        PageHeight.Text = Convert.ToString(3740);
                    }
                    else if (va < 180)
                    {
                        PageHeight.Text = Convert.ToString(180);
                    }
                }
                else
                {
                    PageHeight.Text = Convert.ToString(1080);
                }
            }
            else
            {
                PageHeight.Text = Convert.ToString(1080);
            }
        }
    }
}
