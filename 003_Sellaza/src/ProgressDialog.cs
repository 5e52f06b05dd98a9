using System.Windows.Forms;

namespace Sellaza
{
    /// <summary>
    /// A modeless window with a message and a bar. The work that drives it runs on the UI thread
    /// without a message pump, so each change repaints at once.
    /// </summary>
    public class ProgressDialog : Form
    {
        private Label MessageLabel = new Label();
        private ProgressBar Bar = new ProgressBar();

        public ProgressDialog()
        {
            MessageLabel.SetBounds(12, 12, 360, 20);
            Bar.SetBounds(12, 40, 360, 20);
            Controls.Add(MessageLabel);
            Controls.Add(Bar);
            ClientSize = new System.Drawing.Size(384, 72);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Sellaza";
        }

        /// <summary>
        /// Starts the bar at 0 of max (max may be 0) with the given step and window title.
        /// </summary>
        public void InitBar(int max, int step, string title)
        {
            Text = title;
            Bar.Minimum = 0;
            Bar.Maximum = max;
            Bar.Step = step;
            Bar.Value = 0;
            Refresh();
        }

        public void SetMessage(string msg)
        {
            MessageLabel.Text = msg;
            MessageLabel.Refresh();
        }

        public void StepBar()
        {
            Bar.PerformStep();
            Bar.Refresh();
        }

        public void FinishBar()
        {
            Bar.Value = Bar.Maximum;
            Bar.Refresh();
        }
    }
}
