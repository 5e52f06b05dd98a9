/*
 * Hosts one NordeTec control in a window and turns the component manager's jobs into menu
 * commands. The constructor creates a "Workspace" object under an OrcaManager root, and the
 * Project New and Open commands pass the root's Child to the control. Each command is a delegate
 * registered through Add, which groups items under top-level menus by title. File commands go
 * through Ask, which returns null on cancel, so the delegate then does nothing. Sound bank and
 * enum choices go through Menu, whose pop-up items call Apply with the title and the chosen value.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.BrireRen.Core;
using VellaNia.DradaVan;
using VellaNia.DradaVan.Controls;
using VellaNia.DradaVan.Core;
using VellaNia.DradaVan.Forms;
using VellaNia.DradaVan.Objects;

[assembly: AssemblyProduct("NordeTec Example")]
[assembly: AssemblyCopyright("Example program of the VellaNia library")]

namespace NordeTecExample
{
	/// <summary>
	/// A window holding a NordeTec, with one menu item per job of the component.
	/// </summary>
	public class MainForm : Form
	{
		readonly NordeTec nordeTec = new NordeTec();
		readonly OrcaManager orcaManager = new OrcaManager(new OrcaObject()) { EnableRedo = true };
		readonly MenuStrip menu = new MenuStrip();

		/// <summary>
		/// Every command reaches the component's manager through this property, which is read again
		/// on each access rather than stored.
		/// </summary>
		NordeTecManager Manager { get { return this.nordeTec.ComponentManager; } }

		public MainForm()
		{
			this.Text = "NordeTec Example";
			this.Size = new System.Drawing.Size(900, 600);
			// The OrcaManager has no child object until this call, so it comes before any menu
			// item exists.
			this.orcaManager.Create(this.orcaManager.RootObject, "Workspace", typeof(OrcaObject));
			this.nordeTec.Dock = DockStyle.Fill;
			// The menu is added after the fill-docked control because Windows Forms docks the
			// last-added control first. The menu strip therefore takes the top edge and the
			// NordeTec fills the rest; swapping the two Add calls would let the control cover the
			// menu.
			this.Controls.Add(this.nordeTec);
			this.Controls.Add(this.menu);
			this.MainMenuStrip = this.menu;

			Add("Project", "New", delegate { this.nordeTec.NewProject(this.orcaManager.RootObject.Child); });
			Add("Project", "Open...", delegate { string f = Ask(new OpenFileDialog(), "Project (*.ateproj)|*.ateproj"); if (f != null) this.nordeTec.LoadProject(this.orcaManager.RootObject.Child, f); });
			Add("Project", "Save As...", delegate { string f = Ask(new SaveFileDialog(), "Project (*.ateproj)|*.ateproj"); if (f != null) this.Manager.SaveProject(f); });
			Add("Project", "Close", delegate { this.Manager.CloseProject(); });
			// Ask is used only to set the filter and detect OK. The paths come from d.FileNames
			// because multiselect is on, and they all go into the currently selected sound bank.
			Add("Sources", "Add Files...", delegate { OpenFileDialog d = new OpenFileDialog(); d.Multiselect = true; if (Ask(d, "Wave (*.wav;*.aif;*.aiff)|*.wav;*.aif;*.aiff") != null) this.Manager.AddRangeSoundSource(d.FileNames, this.Manager.SelectedSoundBank); });
			// Every file that SerchFiles finds under the chosen folder is added to the selected
			// bank in one batch.
			Add("Sources", "Add Folder...", delegate { FolderBrowserDialog d = new FolderBrowserDialog(); if (d.ShowDialog(this) == DialogResult.OK) this.Manager.AddRangeSoundSource(FensaRaObjectUtility.SerchFiles(new string[] { d.SelectedPath }).ToArray(), this.Manager.SelectedSoundBank); });
			Add("Sources", "Remove Current", delegate { if (this.Manager.CurrentSoundSource != null) this.nordeTec.RemoveSoundSource(this.Manager.CurrentSoundSource.SourceFilePath); });
			Add("Sources", "Move Current To Top", delegate { FensaRaSoundSource s = this.Manager.CurrentSoundSource; if (s != null) this.Manager.MoveSoundSource(new FensaRaSoundSource[] { s }, this.Manager.GetSoundSourceAt(0), 0, null); });
			Add("Sources", "Renumber", delegate { this.Manager.LineupSoundSource(); });
			Add("Sources", "Current: Resampling 24000 Hz", delegate { if (this.Manager.CurrentSoundSource != null) this.nordeTec.SetResamplingRate(this.Manager.CurrentSoundSource.SourceFilePath, 24000); });
			// The pattern passed is the int array stored in the Tag of the first default AHX
			// resampling rate object.
			Add("Sources", "Current: AHX Bit Allocation FS2", delegate { if (this.Manager.CurrentSoundSource != null) this.nordeTec.SetAhxBitAllocationPattern(this.Manager.CurrentSoundSource.SourceFilePath, (int[])FensaRaObjectUtility.DefaultAhxResamplingRateObjects()[0].Tag); });
			Add("Edit", "Undo", delegate { this.Manager.Undo(); });
			Add("Edit", "Redo", delegate { this.Manager.Redo(); });
			// The list starts with the string "(all)". Apply turns that entry into a null
			// SelectedSoundBank because the as-cast on a string yields null.
			Add("Edit", "Sound Bank...", delegate { this.Menu("Sound Bank", this.Banks()); });
			Add("View", "Target...", delegate { this.Menu("Target", Enum.GetValues(typeof(TargetType))); });
			Add("View", "Down-mix...", delegate { this.Menu("Down-mix", Enum.GetValues(typeof(DownMixMode))); });
			Add("View", "Display Filter...", delegate { this.Menu("Display Filter", Enum.GetValues(typeof(FileListDisplayFilterTypes))); });
			// Imports with the ADX codec and memory stream type, passing the CSV's own folder.
			// index starts at 0 and is passed by ref, and the result is shown as text.
			Add("CSV", "Import...", delegate { string f = Ask(new OpenFileDialog(), "CSV (*.csv)|*.csv"); int index = 0; if (f != null) Report(this.Manager.ImportSoundSourceCSV(f, false, Path.GetDirectoryName(f), EnumEncodeCodecs.ADX, FensaRaObject.EnumStreamType.Memory, ref index).ToString()); });
			Add("CSV", "Export...", delegate { string f = Ask(new SaveFileDialog(), "CSV (*.csv)|*.csv"); if (f != null) this.Manager.ExportSoundSourceCSVFile(f, EnumFilePathType.Absolute); });
			Add("Tools", "Preferences...", delegate { EncoderToolSettings d = new EncoderToolSettings(); d.NordeTecManager = this.Manager; if (d.ShowDialog(this) == DialogResult.OK) { this.Manager.LocalFilePathType = d.LocalFilePathType; this.Manager.Preferences.TargetConnectEvent = d.TargetConnectEvent; this.Manager.Preferences.PostBuildEvent = d.PostBuildEvent; } });
			// The key is applied only after OK and only while a project is open. Text that fails
			// to parse, or parses to 0, is sent as null; for example "12345" gives 12345 and "abc"
			// or "0" gives null.
			Add("Tools", "Key Code...", delegate { FormKeyCode d = new FormKeyCode(); if (this.Manager.Project != null) d.KeyCode = this.Manager.Project.GetKeyCodeText(); ulong key; if (d.ShowDialog(this) == DialogResult.OK && this.Manager.Project != null) this.Manager.UpdateKeyCode(this, ulong.TryParse(d.KeyCode, out key) && key != 0 ? (ulong?)key : null); });
			Add("Tools", "Build...", delegate { this.Manager.ShowEncoderWindow(); });
			// Every child of the sound source folder must be a FensaRaSoundSource, or Cast throws
			// while the array is built.
			Add("Tools", "Test Encode All", delegate { if (this.Manager.Project != null) this.Manager.EncodeFiles(this.Manager.Project.SoundSourceFolder.ChildOrcaObjects.Cast<FensaRaSoundSource>().ToArray(), false); });
			Add("Tools", "Post-process", delegate { Report(this.Manager.DoEncodePostProcess().ToString()); });
			Add("Tools", "Connect To Target", delegate { this.Manager.ConnectToTarget(); });
			Add("Tools", "Disconnect From Target", delegate { this.Manager.DisConnectToTarget(); });
			// Lists the names of the folder's children one per line, or shows an empty text when
			// no project is open.
			Add("Help", "Details...", delegate { DetailMessageDialog d = new DetailMessageDialog(); d.Caption = "Sources"; d.Details = this.Manager.Project == null ? "" : string.Join(Environment.NewLine, this.Manager.Project.SoundSourceFolder.ChildOrcaObjects.Select(o => o.OrcaName)); d.ShowDialog(this); });
			Add("Help", "About...", delegate { AboutDialog d = new AboutDialog(); d.AppName = this.Manager.ConponentName; d.Copyright = ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyCopyrightAttribute))).Copyright; d.ShowDialog(this); });
		}

		/// <summary>
		/// Finds the top-level item whose text equals top and creates it on first use. Menus
		/// therefore appear in the order their first command was added, and later commands are
		/// appended under an existing menu.
		/// </summary>
		void Add(string top, string text, EventHandler click)
		{
			ToolStripMenuItem parent = null;
			foreach (ToolStripMenuItem item in this.menu.Items)
			{
				if (item.Text == top) parent = item;
			}
			if (parent == null)
			{
				parent = new ToolStripMenuItem(top);
				this.menu.Items.Add(parent);
			}
			parent.DropDownItems.Add(text, null, click);
		}

		/// <summary>
		/// Shows the dialog owned by the form and returns the chosen path, or null for any result
		/// other than OK.
		/// </summary>
		string Ask(FileDialog dialog, string filter)
		{
			dialog.Filter = filter;
			return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
		}

		void Report(string text)
		{
			MessageBox.Show(this, text, this.Text);
		}

		/// <summary>
		/// Builds the Sound Bank choices: "(all)" first, then banks read by index from 0 until
		/// GetSoundBankAt returns null. With no project open, only "(all)" is returned. With two
		/// banks, indexes 0 and 1 are added and the loop stops when index 2 returns null.
		/// </summary>
		System.Collections.IList Banks()
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			list.Add("(all)");
			for (int i = 0; this.Manager.Project != null && this.Manager.GetSoundBankAt(i) != null; i++)
			{
				list.Add(this.Manager.GetSoundBankAt(i));
			}
			return list;
		}

		/// <summary>
		/// Shows the values as a pop-up menu at the mouse and applies the chosen one.
		/// </summary>
		void Menu(string title, System.Collections.IEnumerable values)
		{
			ContextMenuStrip strip = new ContextMenuStrip();
			foreach (object value in values)
			{
				// Each item's delegate captures this per-item copy, so it applies its own value.
				object v = value;
				// Sound banks are labelled by OrcaName; enum values and the "(all)" string use
				// ToString.
				string text = v is FensaRaSoundBank ? ((FensaRaSoundBank)v).OrcaName : v.ToString();
				strip.Items.Add(text, null, delegate { this.Apply(title, v); });
			}
			strip.Show(Cursor.Position);
		}

		/// <summary>
		/// Dispatches on the title string that Menu passes in, so these cases must match the
		/// constructor's titles exactly; unknown titles are ignored. The enum casts unbox, so each
		/// value must be of exactly that enum type.
		/// </summary>
		void Apply(string title, object value)
		{
			switch (title)
			{
				case "Sound Bank": this.Manager.SelectedSoundBank = value as FensaRaSoundBank; break;
				case "Target": this.Manager.TargetType = (TargetType)value; break;
				case "Down-mix": this.Manager.DownMixMode = (DownMixMode)value; break;
				case "Display Filter": this.Manager.FileListDisplayFilterType = (FileListDisplayFilterTypes)value; break;
			}
		}

		/// <summary>
		/// Windows Forms and the common file dialogs need a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Visual styles must be enabled before the first form is created.
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
