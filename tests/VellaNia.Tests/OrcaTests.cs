/*
 * Exercises the OrcaManager object tree through small OrcaObject subclasses: building and
 * reordering children, saving to a file and loading it back, undo and redo, and cut, copy and
 * paste. Each test starts from NewTree, which gives a manager with redo turned on and one child
 * under its root. Names reads a parent's children back as a comma-joined string, so that order can
 * be checked in one assertion. The three subclasses carry the attributes whose effects the save
 * and load test checks: a default value, a dependent child and a type left out of saving.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VellaNia.BrireRen.Core;
using Xunit;

namespace VellaNia.Tests
{
	public class OrcaBank : OrcaObject
	{
		/// <summary>
		/// Starts at 100 so that a new bank matches its declared default, which the saved file
		/// leaves out and loading restores.
		/// </summary>
		private int volume = 100;
		[OrcaDefaultValue(100)]
		public int Volume { get { return volume; } set { volume = value; } }
		public string Comment { get; set; }
	}

	/// <summary>
	/// Marks tracks as dependent children: on load, a track's Create event is raised once, after
	/// the objects inside it.
	/// </summary>
	[DependentChild(true)]
	public class OrcaTrack : OrcaObject
	{
		public int Number { get; set; }
	}

	/// <summary>
	/// Keeps this type out of saved files.
	/// </summary>
	[OrcaSerializeable(false)]
	public class OrcaScratch : OrcaObject
	{
	}

	public class OrcaTests
	{
		// The tree as DradaVanEncd sets it up: a plain root with a "Workspace" object under it.
		static OrcaManager NewTree(out OrcaObject work)
		{
			var manager = new OrcaManager(new OrcaObject()) { EnableRedo = true };
			work = manager.Create(manager.RootObject, "Workspace", typeof(OrcaObject));
			return manager;
		}

		static string Names(OrcaObject parent)
		{
			return string.Join(",", parent.ChildOrcaObjects.Cast<OrcaObject>().Select(o => o.OrcaName));
		}

		[Fact]
		public void CreateSortSearchMoveInsertDuplicateDelete()
		{
			OrcaObject work;
			var m = NewTree(out work);
			m.Create<OrcaBank>(work, "b");
			var a = m.Create<OrcaBank>(work, "a");
			var c = m.Create<OrcaBank>(work, "c");
			// The comparer answers whether x belongs at or before y by ordinal name, so b, a, c
			// becomes a, b, c.
			m.Sort(work, (x, y, u) => string.CompareOrdinal(x.OrcaName, y.OrcaName) <= 0, null);
			Assert.Equal("a,b,c", Names(work));

			var t = m.Create<OrcaTrack>(a, "t");
			// With true, the name search reaches t, a grandchild of work, and t's Path resolves
			// back to the same instance.
			Assert.Same(t, m.SearchByName(work, "t", true));
			Assert.Same(t, m.GetOrcaObjectFromPath(t.Path));
			// Move(c, t) takes t out of a and puts it under c; Insert(a, c) then places c ahead of
			// a, giving c, a, b.
			Assert.True(m.Move(c, t));
			Assert.Same(c, t.Parent);
			Assert.True(m.Insert(a, c));
			Assert.Equal("c,a,b", Names(work));

			// Duplicate appends a copy of c at the end of work, with a separate copy of its child
			// t.
			var dup = m.Duplicate(work, c);
			Assert.Equal("c,a,b,c", Names(work));
			Assert.Equal("t", dup.Child.OrcaName);
			Assert.NotSame(t, dup.Child);
			Assert.True(m.Delete(m.SearchByName(work, "b", false)));
			Assert.Equal("c,a,c", Names(work));
		}

		[Fact]
		public void XmlRoundTripKeepsValuesDefaultsAndDependentChildren()
		{
			OrcaObject work;
			var m = NewTree(out work);
			var bank = m.Create<OrcaBank>(work, "bank");
			bank.Comment = "two words";
			m.Create<OrcaBank>(work, "loud").Volume = 7;
			var track = m.Create<OrcaTrack>(bank, "track");
			track.Number = 3;
			m.Create<OrcaBank>(track, "inner");
			// An unsaved last child of bank; bank's sibling "loud" is still saved after it.
			m.Create<OrcaScratch>(bank, "scratch");
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			// A cancelled save returns false and leaves no file.
			Assert.False(m.Serialize(path, (n, max, u) => n < 2, null));
			Assert.False(File.Exists(path));
			Assert.True(m.Serialize(path));
			// The bank's Volume equals its default of 100, so no attribute with that value is
			// written.
			Assert.DoesNotContain("Volume=\"100\"", File.ReadAllText(path));

			var loaded = new OrcaManager();
			var created = new List<string>();
			loaded.UpdateProperty += (s, e) => {
				if (e.UpdateType == OrcaEventArgs.EnumUpdateType.Create) created.Add(e.UpdatedOrcaObject.OrcaName);
			};
			// Loading works with types found either in an assembly or in an explicit type list.
			Assert.True(loaded.DeSerialize(path, typeof(OrcaTests).Assembly));
			Assert.True(new OrcaManager().DeSerialize(path, new[] { typeof(OrcaBank), typeof(OrcaTrack) }));
			File.Delete(path);
			var bank2 = loaded.SearchByName<OrcaBank>(loaded.RootObject, "bank", true);
			// The unwritten Volume comes back as the default 100, while loud keeps its saved 7.
			Assert.Equal(100, bank2.Volume);
			Assert.Equal("two words", bank2.Comment);
			Assert.Equal(7, loaded.SearchByName<OrcaBank>(loaded.RootObject, "loud", true).Volume);
			var track2 = (OrcaTrack)bank2.Child;
			Assert.Equal(3, track2.Number);
			Assert.Equal("inner", track2.Child.OrcaName);
			// A dependent child is announced once, after the objects inside it.
			Assert.Equal(1, created.Count(n => n == "track"));
			Assert.True(created.IndexOf("track") > created.IndexOf("inner"));
		}

		[Fact]
		public void UndoRedoOfAddPropertyChangeAndDelete()
		{
			OrcaObject work;
			var m = NewTree(out work);
			var a = m.Create<OrcaBank>(work, "a");
			// Bracketing the change records it as one undo step, so the history holds create,
			// change and delete.
			m.BeginUpdateProperty(a);
			a.Volume = 5;
			m.EndUpdateProperty(a);
			m.Delete(a);
			System.Func<OrcaBank> find = () => m.SearchByName<OrcaBank>(work, "a", false);

			Assert.Null(find());
			// Each Undo steps back one action: it restores the deleted a, then its old Volume,
			// then removes it. The Redo calls replay them in order.
			m.Undo();
			Assert.Equal(5, find().Volume);
			m.Undo();
			Assert.Equal(100, find().Volume);
			m.Undo();
			Assert.Null(find());
			m.Redo();
			Assert.Equal(100, find().Volume);
			m.Redo();
			Assert.Equal(5, find().Volume);
			m.Redo();
			Assert.Null(find());

			// An empty group does not keep the history from being trimmed to its limit.
			m = NewTree(out work);
			// With a limit of 2, four creates after an empty group leave exactly 2 entries.
			m.MaxHistoryCount = 2;
			m.BeginUndoGroup();
			m.EndUndoGroup();
			for (int i = 0; i < 4; i++) m.Create<OrcaBank>(work, "n" + i);
			Assert.Equal(2, m.UndoCount);
		}

		[Fact]
		public void CopyPastesIndependentSubtreesAndCutMovesOne()
		{
			OrcaObject work;
			var m = NewTree(out work);
			var a = m.Create<OrcaBank>(work, "a");
			m.Create<OrcaTrack>(a, "t");
			var dest = m.Create(work, "dest", typeof(OrcaObject));

			m.BeginCutCopy();
			Assert.True(m.Copy(new OrcaCopyPasteStruct(work, a)));
			m.EndCutCopy();
			// This change comes after the copy, so the pasted Volume of 100 shows that a copy
			// keeps the state it had when copied.
			a.Volume = 1;
			var p1 = (OrcaBank)m.Paste(dest);
			var p2 = (OrcaBank)m.Paste(dest);
			Assert.Equal(100, p1.Volume);
			Assert.Equal("t", p1.Child.OrcaName);
			Assert.NotSame(p1, p2);
			Assert.NotSame(p1.Child, p2.Child);
			Assert.Equal("a,a", Names(dest));

			m.BeginCutCopy();
			// Cut removes a from work, and the paste returns an object that carries the Volume of
			// 1 set before the cut.
			Assert.True(m.Cut(new OrcaCopyPasteStruct(work, a)));
			Assert.Equal("dest", Names(work));
			Assert.Equal(1, ((OrcaBank)m.Paste(dest)).Volume);
			Assert.Equal("a,a,a", Names(dest));

			// After a paste, the next copy is the latest entry.
			m.BeginCutCopy();
			m.Copy(new OrcaCopyPasteStruct(dest, p1));
			m.Copy(new OrcaCopyPasteStruct(dest, p2));
			// The paste sits between the copies, and the copy made after it is the one
			// PeekLatestCopiedObject returns.
			m.Paste(work);
			m.Copy(new OrcaCopyPasteStruct(work, dest));
			Assert.Equal("dest", m.PeekLatestCopiedObject().Obj.OrcaName);
		}
	}
}
