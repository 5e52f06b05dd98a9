using System;
using System.Windows.Forms;

namespace Sellaza
{
    /// <summary>
    /// The add-in's ribbon tab: one button per action. The host shows it under its own menu.
    /// </summary>
    public class Sellaza : ToolStrip
    {
        /// <summary>
        /// The install folder holding the tools and Template, ending with a separator. It is read
        /// from the registry; without an entry it is the folder this add-in was loaded from.
        /// </summary>
        public static string SellazaPath = "";

        /// <summary>
        /// The list position of the active target, set when the settings file's targets are read.
        /// </summary>
        public static int StradaIndex = 0;

        public Sellaza()
        {
            SellazaPath = Utility.GetAfcPath();
            if (String.IsNullOrEmpty(SellazaPath))
            {
                SellazaPath = System.IO.Path.GetDirectoryName(typeof(Sellaza).Assembly.Location);
            }
            if (!SellazaPath.EndsWith("\\") && !SellazaPath.EndsWith("/"))
            {
                SellazaPath += System.IO.Path.DirectorySeparatorChar;
            }

            Name = "Sellaza";
            AddButton("エリア", "AreaButton", () => ShowForm(new AreaDialog()));
            AddButton("コメント", "CommentButton", () => ShowForm(new CommentDialog()));
            AddButton("グラフ", "GraphButton", () => ShowForm(new GraphDialog()));
            AddButton("多目的ボタン", "MultipurposeButton", () => ShowForm(new MultipurposeButtonDialog()));
            AddButton("サウンドリスト", "SoundListButton", () => ShowForm(new SoundListDialog()));
            AddButton("対象の追加", "AddStradaButton", () => ShowForm(new AddStradaWizard()));
        }

        private void AddButton(string text, string name, Action click)
        {
            ToolStripButton button = new ToolStripButton(text);
            button.Name = name;
            button.Click += (sender, e) =>
            {
                try
                {
                    click();
                }
                catch (Exception ex)
                {
                    Utility.DispError(ex);
                }
            };
            Items.Add(button);
        }

        private static void ShowForm(Form form)
        {
            using (form)
            {
                form.ShowDialog();
            }
        }
    }
}
