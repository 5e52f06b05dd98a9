using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using VellaNia.BrireRen.Core;
using VellaNia.DradaVan.Controls;
using VellaNia.DradaVan.Core;
using VellaNia.DradaVan.Objects;

namespace VellaNia.DradaVan
{
	/// <summary>
	/// NordeTec の基底コントロール。サウンドソース一覧とエンコードエディタを持ち、
	/// それらのイベントを NordeTecManager へ渡します。
	/// </summary>
	[ToolboxItem(false)]
	public class FensaRaControl : UserControl
	{
		#region Fields

		private NordeTecManager componentManager;
		private SoundSourceView soundSourceView1;
		private Panel panel_editor;
		private AdpcmEncodeEditor adpcmEncodeEditor1;
		private AhxEncodeEditor ahxEncodeEditor1;
		private EncodeEditor encodeEditor1;
		private VScrollBar vScrollBar1;
		private HScrollBar hScrollBar1;

		#endregion

		#region Constructor

		/// <summary>
		/// サウンド設定(FensaRaSetting.cfg)と環境設定(FensaRa.prf)を実行ファイルの場所から読み込み、
		/// 新しい NordeTecManager を持つコントロールを作ります。
		/// </summary>
		public FensaRaControl()
		{
			this.soundSourceView1 = new SoundSourceView();
			this.panel_editor = new Panel();
			this.adpcmEncodeEditor1 = new AdpcmEncodeEditor();
			this.ahxEncodeEditor1 = new AhxEncodeEditor();
			this.encodeEditor1 = new EncodeEditor();
			this.vScrollBar1 = new VScrollBar();
			this.hScrollBar1 = new HScrollBar();
			// Layout is suspended while children and docking are set up. ResumeLayout(false) below
			// resumes it without forcing an immediate layout pass.
			this.SuspendLayout();

			this.soundSourceView1.Dock = DockStyle.Fill;
			this.vScrollBar1.Dock = DockStyle.Right;
			this.hScrollBar1.Dock = DockStyle.Bottom;
			this.panel_editor.Dock = DockStyle.Top;
			this.panel_editor.Height = 120;
			this.panel_editor.Visible = false;
			// All three editors are docked Top in the same panel and start hidden.
			// ShowEncodeEditor makes at most one of them visible.
			foreach (Control editor in new Control[] { this.adpcmEncodeEditor1, this.ahxEncodeEditor1, this.encodeEditor1 })
			{
				editor.Dock = DockStyle.Top;
				editor.Visible = false;
				this.panel_editor.Controls.Add(editor);
			}
			// WinForms docks the last-added control first. So the editor panel takes the top, then
			// the scroll bars take the bottom and right, and the list, added first, fills what is
			// left. Changing this add order changes the layout.
			this.Controls.Add(this.soundSourceView1);
			this.Controls.Add(this.vScrollBar1);
			this.Controls.Add(this.hScrollBar1);
			this.Controls.Add(this.panel_editor);
			this.soundSourceView1.AttachVScrollBar(this.vScrollBar1);
			this.soundSourceView1.AttachHScrollBar(this.hScrollBar1);

			this.soundSourceView1.LocalFileAdded += new LocalFileAddedEventHandler(this.soundSourceView1_LocalFileAdded);
			this.soundSourceView1.SelectedSoundSourceChanged += new EventHandler(this.soundSourceView1_SelectedSoundSourceChanged);
			this.ahxEncodeEditor1.SelectedResamplingIndexChanged += new EventHandler(this.ahxEncodeEditor1_SelectedResamplingIndexChanged);
			this.ahxEncodeEditor1.SelectedLoopInterpretationChanged += new EventHandler(this.ahxEncodeEditor1_SelectedLoopInterpretationChanged);
			this.Size = new System.Drawing.Size(640, 400);
			this.ResumeLayout(false);

			// The manager is assigned through the property so that its Owner, its events and all
			// child editors are wired in one place.
			NordeTecManager manager = new NordeTecManager();
			manager.SoundSettings = FensaRaSoundSettings.LoadSoundSetting(FensaRaSoundSettings.GetSettingConfigPath());
			manager.Preferences = NordeTecPreferences.LoadPreferences(Path.Combine(Application.StartupPath, "FensaRa.prf"));
			this.ComponentManager = manager;
		}

		#endregion

		#region Properties

		/// <summary>
		/// このコントロールが操作する NordeTecManager を取得または設定します。
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NordeTecManager ComponentManager
		{
			get { return this.componentManager; }
			set
			{
				// The old manager's events are unhooked first, so a replaced manager no longer
				// drives this control. Removal with a new delegate works because delegate equality
				// compares target and method.
				if (this.componentManager != null)
				{
					this.componentManager.SelectedSoundBankChanged -= new EventHandler(this.componentManager_SelectedSoundBankChanged);
					this.componentManager.FileListDisplayFilterTypeChanged -= new EventHandler(this.componentManager_FileListDisplayFilterTypeChanged);
					this.componentManager.ProjectClosed -= new EventHandler(this.componentManager_ProjectClosed);
					// The ADPCM editor's changes go straight to the manager's handler, unlike the
					// AHX editor's, which pass through this control's handlers.
					this.adpcmEncodeEditor1.AdpcmEncodeEditorParameterChanged -= new AdpcmEncodeEditorParameterChangedEventHandler(this.componentManager.adpcmEncodeEditor1_AdpcmEncodeEditorParameterChanged);
				}
				this.componentManager = value;
				if (value != null)
				{
					value.Owner = this;
					value.SelectedSoundBankChanged += new EventHandler(this.componentManager_SelectedSoundBankChanged);
					value.FileListDisplayFilterTypeChanged += new EventHandler(this.componentManager_FileListDisplayFilterTypeChanged);
					value.ProjectClosed += new EventHandler(this.componentManager_ProjectClosed);
					this.adpcmEncodeEditor1.AdpcmEncodeEditorParameterChanged += new AdpcmEncodeEditorParameterChangedEventHandler(value.adpcmEncodeEditor1_AdpcmEncodeEditorParameterChanged);
				}
				// The children receive the value even when it is null, so assigning null detaches
				// them all.
				this.soundSourceView1.AeComponentManager = value;
				this.adpcmEncodeEditor1.AeComponentManager = value;
				this.ahxEncodeEditor1.AeComponentManager = value;
				this.encodeEditor1.AeComponentManager = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// rootObject の子に新しいプロジェクトを作ります。
		/// </summary>
		public virtual bool NewProject(OrcaObject rootObject)
		{
			return this.ComponentManager.NewProject(rootObject);
		}

		/// <summary>
		/// プロジェクトファイル(.ateproj)を rootObject の OrcaManager へ読み込み、開きます。
		/// 読み込んだツリーは rootObject のツリーと置き換わるので、プロジェクトの親は
		/// 読み込んだツリーのオブジェクトです。
		/// </summary>
		public virtual bool LoadProject(OrcaObject rootObject, string projectFilePath)
		{
			OrcaManager manager = rootObject.OrcaManager;
			if (!manager.DeSerialize(projectFilePath, typeof(FensaRaProject).Assembly))
			{
				return false;
			}
			// This walks the Child chain from the loaded root until it finds the node whose Child
			// is the project. That node becomes the project's parent. The walk stops if the chain
			// ends first.
			OrcaObject parent = manager.RootObject;
			while (parent != null && parent.Child != null && !(parent.Child is FensaRaProject))
			{
				parent = parent.Child;
			}
			// If no project was found in the chain, the method returns false without changing
			// ComponentManager.
			if (parent == null || !(parent.Child is FensaRaProject))
			{
				return false;
			}
			this.ComponentManager.LoadProject(parent, projectFilePath);
			// Success is judged by whether a project is set after loading.
			return this.ComponentManager.Project != null;
		}

		/// <summary>
		/// 指定したソースの一覧の行を更新します。
		/// </summary>
		protected void UpdateSource(FensaRaSoundSource source)
		{
			this.soundSourceView1.UpdateSource(source);
		}

		/// <summary>
		/// プロジェクトが設定された後に、一覧とエディタを新しいプロジェクトに合わせます。
		/// </summary>
		public void UpdateControls(FensaRaProject project)
		{
			this.soundSourceView1.SelectedSoundBank = this.ComponentManager.SelectedSoundBank;
			this.ShowEncodeEditor(this.ComponentManager.SelectedSoundBank);
		}

		/// <summary>
		/// バンクの種類に合うエンコードエディタにバンクの値を入れて表示します。null なら隠します。
		/// </summary>
		private void ShowEncodeEditor(FensaRaSoundBank bank)
		{
			Control shown = null;
			// Tags are cleared first and set only after the values are loaded. Change events
			// raised while the values load find no bank and are ignored by the handlers below. A
			// hidden editor also never keeps a stale bank.
			foreach (Control editor in this.panel_editor.Controls)
			{
				editor.Tag = null;
			}
			// A missing or empty resampling table shows no editor.
			if (bank != null && bank.ResamplingRateTable != null && bank.ResamplingRateTable.Length > 0)
			{
				// ADPCM banks get the editor with polyphony and buffer size. AHX banks get their
				// own editor, and any other bank gets the generic one.
				if (bank is FensaRaAdpcmBank)
				{
					FensaRaAdpcmBank adpcm = (FensaRaAdpcmBank)bank;
					this.adpcmEncodeEditor1.BankIndex = bank.BankId;
					this.adpcmEncodeEditor1.ComplessType = bank.Codec;
					this.adpcmEncodeEditor1.ResamplingRateTable = bank.ResamplingRateTable;
					this.adpcmEncodeEditor1.SelectedResamplingIndex = bank.SelectedResamplingRateIndex;
					this.adpcmEncodeEditor1.SelectedLoopInterpretation = bank.LoopInterpretation;
					this.adpcmEncodeEditor1.Polyphony = (int)adpcm.Polyphony;
					this.adpcmEncodeEditor1.SoundBufferSize = (int)adpcm.SoundBufferSize;
					shown = this.adpcmEncodeEditor1;
				}
				else if (bank is FensaRaAhxBank)
				{
					this.ahxEncodeEditor1.BankIndex = bank.BankId;
					this.ahxEncodeEditor1.ComplessType = bank.Codec;
					this.ahxEncodeEditor1.ResamplingRateTable = bank.ResamplingRateTable;
					this.ahxEncodeEditor1.SelectedResamplingIndex = bank.SelectedResamplingRateIndex;
					this.ahxEncodeEditor1.SelectedLoopInterpretation = bank.LoopInterpretation;
					shown = this.ahxEncodeEditor1;
				}
				else
				{
					this.encodeEditor1.BankIndex = bank.BankId;
					this.encodeEditor1.ComplessType = bank.Codec;
					this.encodeEditor1.ResamplingRateTable = bank.ResamplingRateTable;
					this.encodeEditor1.SelectedResamplingIndex = bank.SelectedResamplingRateIndex;
					this.encodeEditor1.SelectedLoopInterpretation = bank.LoopInterpretation;
					shown = this.encodeEditor1;
				}
				((IEncodeEditor)shown).Tag = bank;
			}
			foreach (Control editor in this.panel_editor.Controls)
			{
				editor.Visible = editor == shown;
			}
			if (shown != null)
			{
				// The panel takes the shown editor's height, because that editor is docked Top
				// inside it.
				this.panel_editor.Height = shown.Height;
			}
			// With no editor shown, the panel is hidden and the list uses the full height.
			this.panel_editor.Visible = shown != null;
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// This does the same work as UpdateControls whenever the manager's selected bank changes.
		/// </summary>
		private void componentManager_SelectedSoundBankChanged(object sender, EventArgs e)
		{
			this.soundSourceView1.SelectedSoundBank = this.ComponentManager.SelectedSoundBank;
			this.ShowEncodeEditor(this.ComponentManager.SelectedSoundBank);
		}

		private void componentManager_FileListDisplayFilterTypeChanged(object sender, EventArgs e)
		{
			this.soundSourceView1.FileListDisplayFilterType = this.ComponentManager.FileListDisplayFilterType;
		}

		private void componentManager_ProjectClosed(object sender, EventArgs e)
		{
			this.soundSourceView1.RefreshSourceAll();
		}

		private void soundSourceView1_LocalFileAdded(object sender, LocalFileAddedEventArgs e)
		{
			this.ComponentManager.AddRangeSoundSource(e.Files, this.ComponentManager.SelectedSoundBank);
		}

		private void soundSourceView1_SelectedSoundSourceChanged(object sender, EventArgs e)
		{
			FensaRaSoundSource[] sources = this.soundSourceView1.SelectedSoundSources;
			// The first selected source becomes the current one. An empty selection clears it to
			// null.
			this.ComponentManager.CurrentSoundSource = sources.Length > 0 ? sources[0] : null;
		}

		private void ahxEncodeEditor1_SelectedResamplingIndexChanged(object sender, EventArgs e)
		{
			FensaRaSoundBank bank = this.ahxEncodeEditor1.Tag as FensaRaSoundBank;
			// The call is skipped when the editor already matches the bank, so echoes of values
			// loaded from the bank do not reach the manager.
			if (bank != null && bank.SelectedResamplingRateIndex != this.ahxEncodeEditor1.SelectedResamplingIndex)
			{
				this.ComponentManager.ChangeSourceOfResamplingRate(this.ahxEncodeEditor1, bank, false, this.ahxEncodeEditor1.SelectedResamplingIndex);
			}
		}

		private void ahxEncodeEditor1_SelectedLoopInterpretationChanged(object sender, EventArgs e)
		{
			FensaRaSoundBank bank = this.ahxEncodeEditor1.Tag as FensaRaSoundBank;
			// As above, the call is skipped when the loop interpretation already matches the bank.
			if (bank != null && bank.LoopInterpretation != this.ahxEncodeEditor1.SelectedLoopInterpretation)
			{
				this.ComponentManager.ChangeSelectedLoopInterpretation(this.ahxEncodeEditor1, bank, this.ahxEncodeEditor1.SelectedLoopInterpretation);
			}
		}

		#endregion
	}
}
