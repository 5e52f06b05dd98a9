/*
 * Drives the NordeTec component and its NordeTecManager, reached through M, the way a host program
 * does. Each test gets a fresh workspace tree from OrcaManager, a new project under its Workspace
 * node, the ADX bank selected and a private folder of generated WAV files. Tests add sources
 * through the manager, then check ids, names, codecs, undo and redo, CSV and XML round trips,
 * dialogs, and full builds through EncodeBinaryWindow and the command-line encoders. Private
 * controls are reached by reflection on their field names. Modal message boxes are closed from a
 * UI timer so that refused edits can be asserted on. Dispose releases the component before
 * deleting the folder.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VellaNia.BrireRen.Controls;
using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.BrireRen.Core;
using VellaNia.DradaVan;
using VellaNia.DradaVan.Controls;
using VellaNia.DradaVan.Core;
using VellaNia.DradaVan.Forms;
using VellaNia.DradaVan.Objects;
using Xunit;

namespace VellaNia.Tests
{
	// The NordeTec component as a host program uses it: a workspace tree, a project in a
	// temporary folder and WAV files the tests write. Run under xvfb (the component is a control).
	public class DradaVanTests : IDisposable
	{
		/// <summary>
		/// The GUID suffix gives each test instance its own folder.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "dradavan-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// The workspace tree manager, with redo enabled. Its root receives the Workspace node that
		/// projects are created under.
		/// </summary>
		readonly OrcaManager orca = new OrcaManager(new OrcaObject()) { EnableRedo = true };
		readonly NordeTec tec = new NordeTec();

		NordeTecManager M { get { return this.tec.ComponentManager; } }

		public DradaVanTests()
		{
			Directory.CreateDirectory(this.dir);
			// A project needs a parent object, so the Workspace node is created first. NewProject
			// must succeed before the bank lookup. The ADX bank then becomes the default target
			// for added sources.
			this.orca.Create(this.orca.RootObject, "Workspace", typeof(OrcaObject));
			Assert.True(this.tec.NewProject(this.orca.RootObject.Child));
			this.M.SelectedSoundBank = this.M.GetSoundBank("ADX");
		}

		public void Dispose()
		{
			this.tec.Dispose();
			Directory.Delete(this.dir, true);
		}

		// 16-bit PCM; with loopEnd > 0 a smpl chunk holds one loop.
		string Wav(string name, short channels, int rate, int frames, int loopStart = 0, int loopEnd = 0)
		{
			string path = Path.Combine(this.dir, name);
			using (var w = new BinaryWriter(File.Create(path)))
			{
				int data = frames * channels * 2;
				// The RIFF size is 36 (WAVE tag, 24-byte fmt chunk and 8-byte data header) plus
				// the sample bytes, plus 68 when a smpl chunk is written (8-byte header and
				// 60-byte body).
				w.Write("RIFF".ToCharArray()); w.Write(36 + data + (loopEnd > 0 ? 68 : 0)); w.Write("WAVEfmt ".ToCharArray());
				// Byte rate is rate × channels × 2 and block align is channels × 2, which fits
				// 16-bit samples.
				w.Write(16); w.Write((short)1); w.Write(channels); w.Write(rate); w.Write(rate * channels * 2); w.Write((short)(channels * 2)); w.Write((short)16);
				w.Write("data".ToCharArray()); w.Write(data);
				for (int i = 0; i < frames * channels; i++) w.Write((short)(Math.Sin(i * 0.05) * 8000));
				if (loopEnd > 0)
				{
					w.Write("smpl".ToCharArray()); w.Write(60);
					for (int i = 0; i < 7; i++) w.Write(0);
					// The loop count is 1 and sampler data is 0, followed by one loop with id and
					// type 0, the given start and end, and zero fraction and play count.
					w.Write(1); w.Write(0); w.Write(0); w.Write(0); w.Write(loopStart); w.Write(loopEnd); w.Write(0); w.Write(0);
				}
			}
			return path;
		}

		/// <summary>
		/// Sources are returned in the project folder's child order; Names and the index-based
		/// assertions rely on that order.
		/// </summary>
		FensaRaSoundSource[] Sources()
		{
			return this.M.Project.SoundSourceFolder.ChildOrcaObjects.Cast<FensaRaSoundSource>().ToArray();
		}

		SoundSourceView View()
		{
			// The private field is declared on FensaRaControl and is read from this.tec.
			return (SoundSourceView)typeof(FensaRaControl).GetField("soundSourceView1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.tec);
		}

		string Names()
		{
			// Produces id:name pairs joined by commas, for example "0:b,1:c", so that order and
			// ids are checked in one string.
			return string.Join(",", Sources().Select(s => s.Id + ":" + s.OrcaName));
		}

		// Closes the message box that a refused edit shows and returns its text.
		static string RunClosingMessageBox(Action action)
		{
			string text = null;
			// A WinForms Timer ticks on the UI thread. It can fire only while action's modal box
			// runs its own message loop, and the tick then finds that box in OpenForms.
			using (var timer = new Timer { Interval = 200 })
			{
				timer.Tick += delegate
				{
					foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
					{
						// Message boxes are recognised by a private msgbox_text field. Each such
						// form is closed, and the last text read is returned.
						FieldInfo field = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
						if (field != null)
						{
							text = (string)field.GetValue(f);
							f.Close();
						}
					}
				};
				timer.Start();
				action();
			}
			// The result is null when no matching box appeared during the action.
			return text;
		}

		[Fact]
		public void ProjectNewSaveCloseOpen()
		{
			this.M.AddSoundSource(Wav("a.wav", 1, 44100, 4410), this.M.SelectedSoundBank);
			string file = Path.Combine(this.dir, "p.ateproj");
			Assert.True(this.M.SaveProject(file));
			// Closing the project leaves Project null, so the next load starts from nothing.
			this.M.CloseProject();
			Assert.Null(this.M.Project);

			// The file is loaded under the same Workspace node the project was created in.
			Assert.True(this.tec.LoadProject(this.orca.RootObject.Child, file));
			Assert.Equal(file, this.M.Project.ProjectFilePath);
			Assert.Equal("0:a", Names());
			// The source path comes back as the absolute path of the original WAV.
			Assert.Equal(Path.Combine(this.dir, "a.wav"), Sources()[0].SourceFilePath);
		}

		[Fact]
		public void SourcesFromFilesAndFoldersShowTheirFormat()
		{
			string sub = Path.Combine(this.dir, "sub");
			Directory.CreateDirectory(sub);
			// b.wav, in the subfolder, has a loop from 100 to 20000, so its LoopFlag is expected
			// to be 1.
			Wav(Path.Combine("sub", "b.wav"), 2, 48000, 24000, 100, 20000);
			this.M.AddRangeSoundSource(new[] { Wav("a.wav", 1, 44100, 4410) }, this.M.SelectedSoundBank);
			// SerchFiles expands the folder into the files it finds, and they are added as a
			// range.
			this.M.AddRangeSoundSource(FensaRaObjectUtility.SerchFiles(new[] { sub }).ToArray(), this.M.SelectedSoundBank);

			// Files dropped on the list arrive as SoundSourceView.LocalFileAdded.
			typeof(SoundSourceView).GetMethod("OnLocalFileAdded", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(View(), new object[] { new LocalFileAddedEventArgs(new[] { Wav("c.wav", 1, 8000, 80) }) });

			FensaRaSoundSource[] s = Sources();
			Assert.Equal("0:a,1:b,2:c", Names());
			// The ADX codec comes from the selected bank. a.wav has no smpl chunk, so its LoopFlag
			// is 0.
			Assert.Equal(new object[] { EnumEncodeCodecs.ADX, (ushort)1, 44100u, 4410L, 0 }, new object[] { s[0].Codec, s[0].Channels, s[0].SamplingRate, (long)s[0].SampleFrames, s[0].LoopFlag });
			Assert.Equal(new object[] { (ushort)2, 48000u, 24000L, 1 }, new object[] { s[1].Channels, s[1].SamplingRate, (long)s[1].SampleFrames, s[1].LoopFlag });
		}

		[Fact]
		public void RemoveMoveRenumberAndSourceSettings()
		{
			this.M.AddRangeSoundSource(new[] { Wav("a.wav", 1, 44100, 441), Wav("b.wav", 1, 44100, 441), Wav("c.wav", 1, 32000, 320) }, this.M.SelectedSoundBank);
			string c = Path.Combine(this.dir, "c.wav");

			// Removing a path that is not in the project returns false and leaves the sources as
			// they are.
			Assert.True(this.tec.RemoveSoundSource(Path.Combine(this.dir, "a.wav")));
			Assert.False(this.tec.RemoveSoundSource(Path.Combine(this.dir, "none.wav")));
			Assert.Equal("0:b,1:c", Names());
			// c is moved ahead of the source at index 0. Ids move with their sources, so the order
			// reads 1:c,0:b until LineupSoundSource renumbers them by position.
			this.M.MoveSoundSource(new[] { this.tec.GetSoundSource(c) }, this.M.GetSoundSourceAt(0), 0, null);
			Assert.Equal("1:c,0:b", Names());
			this.M.LineupSoundSource();
			Assert.Equal("0:c,1:b", Names());

			this.tec.SetResamplingRate(c, 24000);
			Assert.Equal(24000, this.tec.GetSoundSource(c).ReSamplingRate);
			// A 32-entry pattern of 0 to 31 is stored and must read back with equal values.
			int[] pattern = Enumerable.Range(0, 32).ToArray();
			this.tec.SetAhxBitAllocationPattern(c, pattern);
			Assert.Equal(pattern, this.tec.GetAhxBitAllocationPattern(c));
		}

		[Fact]
		public void IdsTakenAfterMoveAndRenumberAreRefused()
		{
			this.M.AddRangeSoundSource(new[] { Wav("a.wav", 1, 44100, 441), Wav("b.wav", 1, 44100, 441), Wav("c.wav", 1, 44100, 441) }, this.M.SelectedSoundBank);
			this.M.MoveSoundSource(new[] { Sources()[2] }, this.M.GetSoundSourceAt(0), 0, null);
			this.M.LineupSoundSource();
			Assert.Equal("0:c,1:a,2:b", Names());
			bool ok = true;
			foreach (int id in new[] { 0, 1 })
			{
				// Sources()[2] is b with id 2. After the lineup, ids 0 and 1 belong to c and a, so
				// each proposed id is refused with the same message.
				string message = RunClosingMessageBox(() => ok = this.M.AeValidate(new ItemPropertyChangedEventArgs(this, new[] { new UpdatePropertyStruct { PropertyName = "Id", Target = Sources()[2], OldValue = 2, NewValue = id } })));
				Assert.False(ok);
				Assert.Equal("This ID is already used.", message);
			}
		}

		// Removing a source frees its own ID only; the other sources keep theirs.
		[Fact]
		public void RemovingASourceFreesItsOwnId()
		{
			this.M.AddRangeSoundSource(new[] { Wav("a.wav", 1, 44100, 441), Wav("b.wav", 1, 44100, 441), Wav("c.wav", 1, 44100, 441) }, this.M.SelectedSoundBank);
			// Picks the first source whose id differs from the bank's BankId.
			FensaRaSoundSource gone = Sources().First(s => s.Id != this.M.SelectedSoundBank.BankId);
			this.M.RemoveSoundSources(new[] { gone });
			// After removal, the keys of the folder's IdTables must match the remaining sources'
			// ids exactly, compared sorted.
			Assert.Equal(Sources().Select(s => s.Id).OrderBy(i => i), this.M.Project.SoundSourceFolder.IdTables.Keys.Cast<int>().OrderBy(i => i));
		}

		// The send menu's entry moves the selected sources to the bank of that entry's type.
		[Fact]
		public void SendMenuMovesSourcesToTheChosenBank()
		{
			using (var form = new Form())
			{
				// The component is placed on a shown form before sources are added and selected
				// through the view.
				form.Controls.Add(this.tec);
				form.Show();
				this.M.AddRangeSoundSource(new[] { Wav("a.wav", 1, 44100, 441), Wav("b.wav", 1, 44100, 441) }, this.M.SelectedSoundBank);
				View().SelectAllSources();
				((ToolStripMenuItem)typeof(SoundSourceView).GetField("toolStripMenuItem_hca", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(View())).PerformClick();
				Assert.Equal(new[] { EnumEncodeCodecs.HCA, EnumEncodeCodecs.HCA }, Sources().Select(s => s.Codec).ToArray());
			}
		}

		[Fact]
		public void EditIsUndoneAndRedone()
		{
			this.M.AddSoundSource(Wav("a.wav", 1, 44100, 441), this.M.SelectedSoundBank);
			FensaRaSoundSource a = Sources()[0];
			// OldValue 1 is the starting volume, which Undo is expected to restore.
			var edit = new UpdatePropertyStruct { PropertyName = "Volume", Target = a, OldValue = a.Volume, NewValue = 0.5f, ReEncode = true };
			// The edit is applied through AeItemPropertyChanged. Undo and Redo then move Volume
			// between 1 and 0.5.
			this.M.AeItemPropertyChanged(new ItemPropertyChangedEventArgs(this, new[] { edit }));
			Assert.Equal(0.5f, a.Volume);
			this.M.Undo();
			Assert.Equal(1f, a.Volume);
			this.M.Redo();
			Assert.Equal(0.5f, a.Volume);
		}

		[Fact]
		public void ShowingABankAgainKeepsItsRates()
		{
			using (var form = new Form())
			{
				form.Controls.Add(this.tec);
				form.Show();
				FensaRaSoundBank adx = this.M.SelectedSoundBank;
				this.M.AddRangeSoundSource(new[] { Wav("a.wav", 1, 22050, 441), Wav("b.wav", 2, 48000, 480) }, adx);
				// Deselecting and reselecting the ADX bank must leave both sources, at 22050 and
				// at 48000, with the bank's 44100 resampling rate.
				this.M.SelectedSoundBank = null;
				this.M.SelectedSoundBank = adx;
				Assert.Equal(new[] { 44100, 44100 }, Sources().Select(s => s.ReSamplingRate).ToArray());
				object editor = typeof(FensaRaControl).GetField("encodeEditor1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.tec);
				var combo = (ComboBox)typeof(EncodeEditor).GetField("comboBox_srate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
				// The editor's rate combo box shows the bank's selected rate index.
				Assert.Equal(adx.SelectedResamplingRateIndex, combo.SelectedValue);
			}
		}

		[Fact]
		public void StreamTypeMenuListsEveryTypeAndSetsTheChoice()
		{
			// The form is sized so the StreamType column of the outline view lies inside the
			// visible area.
			using (var form = new Form { Width = 1200, Height = 400 })
			{
				this.tec.Dock = DockStyle.Fill;
				form.Controls.Add(this.tec);
				form.Show();
				this.M.AddRangeSoundSource(new[] { Wav("a.wav", 1, 44100, 441), Wav("b.wav", 1, 44100, 441) }, this.M.SelectedSoundBank);
				var outline = (OutlineView)typeof(SoundSourceView).GetField("outlineView1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(View());
				// These are the bounds of the StreamType cell in the first row, clicked 5 pixels
				// inside its corner.
				Rectangle cell = outline.GetCellBounds(outline.Rows[0], (int)SourceListItem.StreamType);
				foreach (int i in new[] { 0, 1 })
					ControlsTests.Click(outline, cell.X + 5, cell.Y + 5);
				var menu = (ContextMenuStrip)typeof(TableMenuSelectColumnHeader).GetField("contextMenuStrip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(outline.Columns[(int)SourceListItem.StreamType]);
				Assert.Equal(new[] { "None", "Memory", "Stream", "Zero-Latency Stream" }, menu.Items.Cast<ToolStripItem>().Select(item => item.Text).ToArray());
				// Picking the second entry, Memory, and pumping messages applies the choice to the
				// first source.
				menu.Items[1].PerformClick();
				Application.DoEvents();
				Assert.Equal(FensaRaObject.EnumStreamType.Memory, Sources()[0].StreamType);
			}
		}

		[Fact]
		public void AdpcmEditorPolyphonyAndRateChoicesReachTheBankAndSources()
		{
			string cfg = Path.Combine(this.dir, "FensaRaSetting.cfg");
			// A settings file with target DS is loaded before NewProject, so the new project's
			// banks include the DS ADPCM bank looked up below.
			File.WriteAllText(cfg, "<FensaRaSoundSettings><TargetType>DS</TargetType><Version>1</Version></FensaRaSoundSettings>");
			this.M.SoundSettings = FensaRaSoundSettings.LoadSoundSetting(cfg);
			Assert.True(this.tec.NewProject(this.orca.RootObject.Child));
			using (var form = new Form())
			{
				form.Controls.Add(this.tec);
				form.Show();
				var bank = (FensaRaAdpcmBank)this.M.GetSoundBank(FensaRaObjectUtility.GetCodecName(EnumEncodeCodecs.DSADPCM));
				this.M.SelectedSoundBank = bank;
				object editor = typeof(FensaRaControl).GetField("adpcmEncodeEditor1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.tec);
				this.M.AddSoundSource(Wav("a.wav", 1, 44100, 441), bank);
				foreach (string name in new[] { "comboBox_polyphony", "comboBox_srate" })
				{
					var combo = (ComboBox)typeof(AdpcmEncodeEditor).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
					// Polyphony index 11 is expected to show up in the bank as 12. Rate index 1
					// must reach the bank and the source's resampling rate.
					combo.SelectedIndex = name == "comboBox_srate" ? 1 : 11;
					// Setting SelectedIndex in code does not raise SelectionChangeCommitted, so
					// its handler is called through ControlsTests.Call.
					ControlsTests.Call(combo, "OnSelectionChangeCommitted", EventArgs.Empty);
				}
				Assert.Equal(new object[] { 12u, 1, bank.GetSamplingRate(1) }, new object[] { bank.Polyphony, bank.SelectedResamplingRateIndex, Sources()[0].ReSamplingRate });
			}
		}

		[Fact]
		public void ValidationRefusesTakenNameAndIdWithItsMessage()
		{
			this.M.AddRangeSoundSource(new[] { Wav("a.wav", 1, 44100, 441), Wav("b.wav", 1, 44100, 441) }, this.M.SelectedSoundBank);
			FensaRaSoundSource b = Sources()[1];
			bool ok = true;
			// Renaming b to a, a name already in use, is refused with a message box.
			string message = RunClosingMessageBox(() => ok = this.M.AeValidate(new ItemPropertyChangedEventArgs(this, new[] { new UpdatePropertyStruct { PropertyName = "OrcaName", Target = b, OldValue = "b", NewValue = "a" } })));
			Assert.False(ok);
			Assert.Equal("This contents name is already used.", message);
			message = RunClosingMessageBox(() => ok = this.M.AeValidate(new ItemPropertyChangedEventArgs(this, new[] { new UpdatePropertyStruct { PropertyName = "Id", Target = b, OldValue = 1, NewValue = 0 } })));
			Assert.False(ok);
			Assert.Equal("This ID is already used.", message);
			// An unused name passes validation without any box, so no timer is needed here.
			Assert.True(this.M.AeValidate(new ItemPropertyChangedEventArgs(this, new[] { new UpdatePropertyStruct { PropertyName = "OrcaName", Target = b, OldValue = "b", NewValue = "c" } })));
		}

		[Fact]
		public void TargetDownMixAndFilter()
		{
			this.M.AddRangeSoundSource(new[] { Wav("s.wav", 2, 44100, 441), Wav("m.wav", 1, 44100, 441) }, this.M.SelectedSoundBank);
			this.M.TargetType = TargetType.PS4;
			Assert.Equal(TargetType.PS4, this.M.Project.TargetType);
			// A down-mix change marks the sources with two or more channels as edited.
			Sources()[0].LastEditDateTime = Sources()[1].LastEditDateTime = DateTime.MinValue;
			this.M.DownMixMode = DownMixMode.DownMixMono;
			Assert.Equal(DownMixMode.DownMixMono, this.M.Project.DownMixMode);
			Assert.NotEqual(DateTime.MinValue, Sources()[0].LastEditDateTime);
			Assert.Equal(DateTime.MinValue, Sources()[1].LastEditDateTime);
			// The list filter set on the manager must reach the source view.
			this.M.FileListDisplayFilterType = FileListDisplayFilterTypes.ManualResampling;
			Assert.Equal(FileListDisplayFilterTypes.ManualResampling, View().FileListDisplayFilterType);
		}

		[Fact]
		public void CsvExportAndImportRoundTrip()
		{
			this.M.AddRangeSoundSource(new[] { Wav("a.wav", 1, 44100, 441), Wav("b.wav", 2, 48000, 480) }, this.M.SelectedSoundBank);
			Sources()[1].Volume = 0.5f;
			Sources()[1].HcaQuality = VellaNia.BrireRen.Audio.Media.IO.HCA.Quality.HIGHEST;
			string csv = Path.Combine(this.dir, "list.csv");
			// With relative paths, b.wav is written without its folder, as the check on the third
			// line shows (header, then a, then b).
			Assert.True(this.M.ExportSoundSourceCSVFile(csv, EnumFilePathType.Relative));
			Assert.StartsWith("\"FilePath\",\"ContentsName\",\"ContentsId\",\"Codec\"", File.ReadAllLines(csv)[0]);
			Assert.StartsWith("\"b.wav\",\"b\",\"1\",\"ADX\"", File.ReadAllLines(csv)[2]);

			this.M.RemoveSoundSourceAll();
			int index = 0;
			// Relative paths are resolved against this.dir. The volume and HCA quality set on b
			// must come back from the file.
			Assert.Equal(EnumAtomEncoderError.NoError, this.M.ImportSoundSourceCSV(csv, false, this.dir, EnumEncodeCodecs.HCA, FensaRaObject.EnumStreamType.Memory, ref index));
			Assert.Equal("0:a,1:b", Names());
			Assert.Equal(Path.Combine(this.dir, "b.wav"), Sources()[1].SourceFilePath);
			Assert.Equal(0.5f, Sources()[1].Volume);
			Assert.Equal(VellaNia.BrireRen.Audio.Media.IO.HCA.Quality.HIGHEST, Sources()[1].HcaQuality);
		}

		[Fact]
		public void DialogsOpenAndKeyCodeIsChecked()
		{
			using (var settings = new EncoderToolSettings { NordeTecManager = this.M })
			{
				Assert.Equal(this.M.Preferences.PostBuildEvent, settings.PostBuildEvent);
			}
			new AboutDialog().Dispose();
			new DetailMessageDialog { Caption = "c", Details = "d" }.Dispose();

			using (var key = new FormKeyCode())
			{
				Control box = (Control)typeof(FormKeyCode).GetField("textBox_keyCode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(key);
				MethodInfo validating = typeof(FormKeyCode).GetMethod("textBox_keyCode_Validating", BindingFlags.NonPublic | BindingFlags.Instance);
				// Sets the text, runs the private Validating handler and reports whether it
				// cancelled.
				Func<string, bool> refused = text => { box.Text = text; var e = new CancelEventArgs(); validating.Invoke(key, new object[] { box, e }); return e.Cancel; };
				// Empty text is accepted, letters are refused, and "007" is accepted and rewritten
				// as "7".
				Assert.False(refused(""));
				Assert.True(refused("abc"));
				Assert.False(refused("007"));
				Assert.Equal("7", box.Text);
			}
		}

		[Fact]
		public void CsvHeadersMustStartWithTheEightParametersInOrder()
		{
			// Matching ignores case, and the first eight headers must appear in this order. Seven
			// headers are too few, swapping the first two fails, and null is refused.
			string[] good = { "filepath", "ContentsName", "CONTENTSID", "Codec", "ResamplingRate", "EncodingQuality", "Volume", "CutoffFrequency", "StreamType" };
			Assert.True(NordeTecDefines.ValidCsvHeaders(good));
			Assert.False(NordeTecDefines.ValidCsvHeaders(good.Take(7).ToArray()));
			Assert.False(NordeTecDefines.ValidCsvHeaders(new[] { "ContentsName", "FilePath" }.Concat(good.Skip(2)).ToArray()));
			Assert.False(NordeTecDefines.ValidCsvHeaders(null));
			// Each header maps to a property name, and an unknown header maps to an empty string.
			Assert.Equal(new[] { "SourceFilePath", "", "StreamType" }, NordeTecDefines.GetPropertyListPairedWithHeaders(new[] { "FILEPATH", "Unknown", "streamtype" }, true));
		}

		[Fact]
		public void SoundSettingsFallBackToDefaults()
		{
			string missing = Path.Combine(this.dir, "none.cfg");
			// A missing file yields default settings with target ADX2 and a non-empty list of
			// settings.
			FensaRaSoundSettings settings = FensaRaSoundSettings.LoadSoundSetting(missing);
			Assert.Equal(TargetType.ADX2, settings.TargetType);
			Assert.NotEmpty(settings.GetSounrSettings());
			// A file that is not XML also falls back to the ADX2 default.
			File.WriteAllText(missing, "not xml");
			Assert.Equal(TargetType.ADX2, FensaRaSoundSettings.LoadSoundSetting(missing).TargetType);
		}
			// --- Build ---

		static string RepoBin
		{
			get
			{
				// Walks up the parent folders of the test's base directory to the one holding
				// Program.slnx, and returns its bin subfolder.
				string d = AppDomain.CurrentDomain.BaseDirectory;
				while (!File.Exists(Path.Combine(d, "Program.slnx"))) d = Path.GetDirectoryName(d);
				return Path.Combine(d, "bin");
			}
		}

		static uint AwbEntries(string awb)
		{
			// Checks the AFS2 magic and returns the entry count stored at offset 4.
			byte[] b = File.ReadAllBytes(awb);
			Assert.Equal("AFS2", System.Text.Encoding.ASCII.GetString(b, 0, 4));
			return BitConverter.ToUInt32(b, 4);
		}

		/// <summary>Waits for the build thread while serving the window's Invoke calls from it.</summary>
		static void WaitForThread(VellaNia.DradaVan.Encode.AtmEnc encoder)
		{
			// The blocking wait runs on a pool thread while this thread calls DoEvents every 20
			// ms.
			var wait = System.Threading.Tasks.Task.Run(() => encoder.WaitForThread());
			while (!wait.Wait(20)) Application.DoEvents();
		}

		// Runs the build window as a user does: set the output, click Encode, wait for the end.
		EncodeBinaryWindow Build(string awb, bool stopAtOnce = false)
		{
			// The ACB maker is looked up next to the program, as the library's callers ship it.
			string acbMaker = VellaNia.BrireRen.Audio.Media.IO.ProcessEncoder.GetEntryEncoderApplicationPath("VelriRex.exe");
			// The ACB maker is copied from the repository's bin folder only when it is not already
			// in place.
			if (!File.Exists(acbMaker)) File.Copy(Path.Combine(RepoBin, "VelriRex.exe"), acbMaker);
			var window = new EncodeBinaryWindow { EncoderComponent = this.M };
			window.AwbFilePath = awb;
			window.MakeAcbFile = true;
			window.MakeLogFile = true;
			window.Show();
			var encode = (Button)typeof(EncodeBinaryWindow).GetField("button_encode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
			var encoder = (VellaNia.DradaVan.Encode.AtmEnc)typeof(EncodeBinaryWindow).GetField("encoder", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
			// The first click starts the build. With stopAtOnce, a second click right away is
			// expected to abort it.
			encode.PerformClick();
			if (stopAtOnce) encode.PerformClick();
			// Waits up to 60 seconds for the Encode button to be enabled again, then joins the
			// build thread.
			DateTime end = DateTime.Now.AddSeconds(60);
			while (encode.Enabled && DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			WaitForThread(encoder);
			Application.DoEvents();
			return window;
		}

		[Fact]
		public void BuildWindowMakesAwbAcbHeaderAndLog()
		{
			// b.wav is stereo at 32000 with a loop from 10 to 3000, next to a plain mono a.wav.
			this.M.AddRangeSoundSource(new[] { Wav("a.wav", 1, 44100, 4410), Wav("b.wav", 2, 32000, 3200, 10, 3000) }, this.M.SelectedSoundBank);
			string outDir = Path.Combine(this.dir, "out");
			Directory.CreateDirectory(outDir);
			using (EncodeBinaryWindow window = Build(Path.Combine(outDir, "se.awb")))
			{
				Assert.Equal("Encoding completed.", window.Text);
			}
			Assert.Equal(2u, AwbEntries(Path.Combine(outDir, "se.awb")));
			// The header, ACB, ACB header and log names are derived from the AWB name se.awb.
			foreach (string f in new[] { "se_awb.h", "se.acb", "se_acb.h", "se_log.ateproj" })
			{
				Assert.True(File.Exists(Path.Combine(outDir, f)), f);
			}
		}

		[Fact]
		public void BuildStopsWhenAborted()
		{
			// 441000 frames is 10 seconds at 44100, a long job for the abort to interrupt.
			this.M.AddSoundSource(Wav("a.wav", 1, 44100, 441000), this.M.SelectedSoundBank);
			string outDir = Path.Combine(this.dir, "out");
			Directory.CreateDirectory(outDir);
			using (EncodeBinaryWindow window = Build(Path.Combine(outDir, "se.awb"), true))
			{
				var encoder = (VellaNia.DradaVan.Encode.AtmEnc)typeof(EncodeBinaryWindow).GetField("encoder", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
				Assert.Equal(VellaNia.DradaVan.Encode.BuildState.Abort, encoder.BuildStatus);
			}
			// An aborted build leaves no AWB file.
			Assert.False(File.Exists(Path.Combine(outDir, "se.awb")));
		}

		// An encoder that has built once builds again when started again.
		[Fact]
		public void SameEncoderBuildsAgain()
		{
			this.M.AddSoundSource(Wav("a.wav", 1, 44100, 441), this.M.SelectedSoundBank);
			string awb = Path.Combine(this.dir, "se.awb");
			using (EncodeBinaryWindow window = Build(awb))
			{
				var encoder = (VellaNia.DradaVan.Encode.AtmEnc)typeof(EncodeBinaryWindow).GetField("encoder", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
				// The AWB is deleted first, so its presence after the second StartEncode shows
				// that this run wrote it.
				File.Delete(awb);
				encoder.StartEncode();
				WaitForThread(encoder);
			}
			Assert.True(File.Exists(awb));
		}

		// The ACB maker's list gives the source's frame count when the source is not resampled.
		[Fact]
		public void AcbListKeepsTheFramesOfASourceNotResampled()
		{
			this.M.AddSoundSource(Wav("a.wav", 1, 44100, 4410), this.M.SelectedSoundBank);
			// With NoResample, the frame count written to the list must be the source's own 4410.
			Sources()[0].ReSamplingRate = FensaRaSoundSource.NoResample;
			string csv = Path.Combine(this.dir, "acb.csv");
			using (var encoder = new VellaNia.DradaVan.Encode.AtmEnc { EncoderComponentManager = this.M })
			{
				Assert.True(encoder.GenarateAcbCsv(csv));
			}
			// Field 7 (0-based) of the first line holds the frame count.
			Assert.Equal("4410", File.ReadAllLines(csv)[0].Split(',')[7]);
		}

		[Fact]
		public void FailedSourceShowsItsError()
		{
			this.M.AddSoundSource(Wav("a.wav", 1, 44100, 441), this.M.SelectedSoundBank);
			// After the source is added, its file is overwritten with text so the build fails on
			// it.
			File.WriteAllText(Path.Combine(this.dir, "a.wav"), "not a wave file");
			string outDir = Path.Combine(this.dir, "out");
			Directory.CreateDirectory(outDir);
			using (EncodeBinaryWindow window = Build(Path.Combine(outDir, "se.awb")))
			{
				var encoder = (VellaNia.DradaVan.Encode.AtmEnc)typeof(EncodeBinaryWindow).GetField("encoder", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
				// The log text box sits inside the window's private encodeProgress1 control.
				var log = (Control)typeof(EncodeProgress).GetField("richTextBox1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(typeof(EncodeBinaryWindow).GetField("encodeProgress1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window));
				Assert.Equal(VellaNia.DradaVan.Encode.BuildState.Error, encoder.BuildStatus);
				Assert.Contains("Error", log.Text);
			}
		}

		[Fact]
		public void TestEncodeWritesEachSource()
		{
			this.M.AddRangeSoundSource(new[] { Wav("a.wav", 1, 44100, 441), Wav("b.wav", 1, 44100, 441) }, this.M.SelectedSoundBank);
			// The test encode writes its files using the project's AWB path.
			this.M.Project.AwbFilePath = Path.Combine(this.dir, "t.awb");
			this.M.EncodeFiles(Sources(), false);
			foreach (FensaRaSoundSource s in Sources())
			{
				Assert.True(File.Exists(s.EncodeFilePath), s.EncodeFilePath);
				Assert.NotEqual(DateTime.MinValue, s.LastEncodeDateTime);
			}
		}

		[Fact]
		public void TestEncodeShowsAPostProcessThatCannotStart()
		{
			this.M.AddSoundSource(Wav("a.wav", 1, 44100, 441), this.M.SelectedSoundBank);
			FensaRaProject p = this.M.Project;
			p.AwbFilePath = Path.Combine(this.dir, "t.awb");
			p.UsePostProcess = true;
			p.PostProcessExecutePath = Path.Combine(this.dir, "no-tool");
			p.PostProcessOptionOutputPath = this.dir;
			// CreateControl creates the component's window handle before encoding starts.
			this.tec.CreateControl();
			string message = RunClosingMessageBox(() => { this.M.EncodeFiles(Sources(), false); Application.DoEvents(); });
			Assert.Contains("no-tool", message);
		}

		[Fact]
		public void PostProcessRunsTheCommandOnTheAwb()
		{
			string awb = Path.Combine(this.dir, "a.awb"), copy = Path.Combine(this.dir, "copy");
			File.WriteAllText(awb, "awb");
			FensaRaProject p = this.M.Project;
			p.ProjectFilePath = Path.Combine(this.dir, "p.ateproj");
			p.AwbFilePath = awb;
			p.UsePostProcess = true;
			p.PostProcessExecutePath = "/bin/cp";
			// The placeholders are replaced with the AWB path and the output path, so cp copies
			// the AWB to copy.
			p.PostProcessOption = "%AWBPATH% %OUTPUT%";
			p.PostProcessOptionOutputPath = copy;
			Assert.True(this.M.DoEncodePostProcess());
			// The command runs as a separate process, so the test polls for the copy for up to 5
			// seconds.
			for (int i = 0; i < 100 && !File.Exists(copy); i++) System.Threading.Thread.Sleep(50);
			Assert.Equal("awb", File.ReadAllText(copy));
		}

		// A quoted executable path that holds a space is run as one path.
		[Fact]
		public void TargetCommandRunsAQuotedPathWithASpace()
		{
			string tool = Path.Combine(this.dir, "my tools", "cp"), a = Path.Combine(this.dir, "a"), copy = Path.Combine(this.dir, "copy");
			Directory.CreateDirectory(Path.GetDirectoryName(tool));
			File.Copy("/bin/cp", tool);
			File.WriteAllText(a, "a");
			bool ok = false;
			RunClosingMessageBox(() => ok = this.M.DoPreviewPostEvent("\"" + tool + "\" " + a + " " + copy));
			Assert.True(ok);
			Assert.Equal("a", File.ReadAllText(copy));
		}

		// A save that fails throws and leaves no partly written file.
		[Fact]
		public void FailedXmlSaveThrowsAndLeavesNoFile()
		{
			string path = Path.Combine(this.dir, "s.xml");
			File.WriteAllText(path, "old");
			// XmlSerializer cannot serialize a Hashtable, so the call throws. The file that held
			// "old" must then be gone, not left truncated.
			Assert.ThrowsAny<Exception>(() => FensaRaObjectUtility.XmlSerialize(path, new System.Collections.Hashtable()));
			Assert.False(File.Exists(path));
		}

		// A project saved as CSV loads back with its sources, also one whose path holds a comma.
		[Fact]
		public void ProjectCsvKeepsItsSources()
		{
			string csv = Path.Combine(this.dir, "p.csv");
			// The second file name contains a comma, which the CSV serializer must keep within one
			// field.
			string[] wavs = { Wav("a.wav", 1, 44100, 441), Wav("b,c.wav", 1, 44100, 441) };
			this.M.AddRangeSoundSource(wavs, this.M.SelectedSoundBank);
			Sources()[0].ReSamplingRate = 32000;
			new FensaRaCsvSerializer().Serialize(csv, this.M.Project);
			this.M.CloseProject();
			// The project is read back under the same Workspace node, with the resampling rate set
			// on the first source.
			var proj = (FensaRaProject)new FensaRaCsvSerializer().DeSerialize(csv, this.orca.RootObject.Child);
			FensaRaSoundSource[] loaded = proj.SoundSourceFolder.ChildOrcaObjects.Cast<FensaRaSoundSource>().ToArray();
			Assert.Equal(wavs, loaded.Select(s => s.SourceFilePath));
			Assert.Equal(32000, loaded[0].ReSamplingRate);
		}

		static string RunEncoder(string workDir, params string[] args)
		{
			// Runs the command-line encoder exe from the bin folder under mono, in workDir, and
			// returns its standard output.
			var start = new System.Diagnostics.ProcessStartInfo("mono", "\"" + Path.Combine(RepoBin, "CRI", "tools", "criatomex", "criatomencd.exe") + "\" " + string.Join(" ", args))
			{
				UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = workDir,
			};
			using (var p = System.Diagnostics.Process.Start(start))
			{
				// All output is read before WaitForExit, so a full pipe cannot block the child
				// process.
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output;
			}
		}

		[Fact]
		public void CommandLineEncoderMakesAwbAndAcb()
		{
			Wav("a.wav", 1, 44100, 4410);
			Wav("b.wav", 2, 44100, 4410);
			// The first line uses an absolute path and the second a path relative to the working
			// directory. The sixth field gives an HCA quality name.
			File.WriteAllLines(Path.Combine(this.dir, "sounds.csv"), new[] { Path.Combine(this.dir, "a.wav") + ", , , , , HIGHEST, 1.0", "b.wav, , , , , HIGH, 1.0" });
			string output = RunEncoder(this.dir, "sounds.csv", "out/se.awb", "-acb");
			// The tool's success line is matched exactly as it prints it.
			Assert.Contains("Complited!", output);
			Assert.Equal(2u, AwbEntries(Path.Combine(this.dir, "out", "se.awb")));
			foreach (string f in new[] { "se.acb", "se_acb.h", "se_log.ateproj" })
			{
				Assert.True(File.Exists(Path.Combine(this.dir, "out", f)), f);
			}
		}

		// A settings file next to the program makes DS the target, so the sources take the ADPCM bank.
		[Fact]
		public void CommandLineEncoderRefusesAnAdpcmBufferTooSmall()
		{
			// The settings file goes next to the test binary and is deleted in finally, so later
			// tests see the default target.
			string cfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FensaRaSetting.cfg");
			File.WriteAllText(cfg, "<FensaRaSoundSettings><TargetType>DS</TargetType><Version>1</Version></FensaRaSoundSettings>");
			try
			{
				Directory.CreateDirectory(Path.Combine(this.dir, "in"));
				Wav(Path.Combine("in", "a.wav"), 1, 44100, 44100);
				// One second of mono audio at 44100 with -bufsize=512. Initialize succeeds, and
				// PrepairEncode is expected to refuse the buffer size.
				var encoder = new VellaNia.DradaVan.Encode.DradaVanEncd(new[] { Path.Combine(this.dir, "in"), Path.Combine(this.dir, "o.awb"), "-bufsize=512" });
				Assert.True(encoder.Initialize());
				Assert.False(encoder.PrepairEncode());
			}
			finally
			{
				File.Delete(cfg);
			}
		}

		[Fact]
		public void CommandLineEncoderArgumentErrorsPrintHelp()
		{
			// Running with no arguments prints usage. An unknown codec prints an error and usage,
			// and a list naming a missing WAV reports an error without writing the AWB.
			Assert.Contains("Usage:", RunEncoder(this.dir));
			string bad = RunEncoder(this.dir, "x.csv", "o.awb", "-codec=NOPE");
			Assert.Contains("Encoder Error", bad);
			Assert.Contains("Usage:", bad);
			File.WriteAllText(Path.Combine(this.dir, "m.csv"), "missing.wav, , , , , HIGH, 1.0");
			string missing = RunEncoder(this.dir, "m.csv", "o.awb");
			Assert.Contains("Error", missing);
			Assert.False(File.Exists(Path.Combine(this.dir, "o.awb")));
		}
	}
}
