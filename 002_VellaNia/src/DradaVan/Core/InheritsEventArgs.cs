/*
 * Defines the event argument types that carry sound sources through add, remove, pre-removal,
 * move, parameter-change, selection-request, view-error and play notifications. Most derive from
 * NordeTecEventArgs, and each constructor fixes the update event type, so callers never choose it.
 * The move, view-error and play types derive straight from EventArgs and carry no such type. The
 * selection request is the only mutable one: its sources start empty and are filled through its
 * setter.
 */
using System;
using VellaNia.DradaVan.Objects;
using VellaNia.BrireRen.Controls;

namespace VellaNia.DradaVan.Core
{
	#region SoundSource events args
	/// <summary>
	/// Event parameters of SoundSource.
	/// </summary>
	public class SoundSourceEventArgs : NordeTecEventArgs
	{
		/// <summary>
		/// Pairs each source with its own bank, while the event-level soundBank below can be null,
		/// as it is for the added and removed subclasses.
		/// </summary>
		private readonly UpdateSoundSourceObject[] sources;
		private readonly FensaRaSoundBank soundBank;
		private readonly FensaRaSoundSourceFolder soundSourceFolder;

		/// <summary>
		/// Stores every reference as given with no null checks, so any of these may be null for
		/// consumers.
		/// </summary>
		public SoundSourceEventArgs(EnumAtomEncoderUpdateEventTypes updateEventType, FensaRaSoundBank soundBank, FensaRaSoundSourceFolder soundSourceFolder, UpdateSoundSourceObject[] sources)
			: base(updateEventType)
		{
			this.soundBank = soundBank;
			this.soundSourceFolder = soundSourceFolder;
			this.sources = sources;
		}

		public UpdateSoundSourceObject[] Sources
		{
			// Returns the same array instance passed to the constructor, so element changes made
			// by one handler are seen by later handlers.
			get {return sources;}
		}
		public FensaRaSoundBank SoundBank
		{
			get {return soundBank;}
		}

		/// <summary>
		/// The sound source folder is a folder containing a set of Sound sources.
		/// </summary>
		public FensaRaSoundSourceFolder SoundSourceFolder
		{
			get {return soundSourceFolder;}
		}
	}
	/// <summary>
	/// Sound source added event parameter.
	/// </summary>
	public class SoundSourceAddedEventArgs : SoundSourceEventArgs
	{
		/// <summary>
		/// Passes null for the bank, so handlers must read each source's bank from its
		/// UpdateSoundSourceObject entry.
		/// </summary>
		public SoundSourceAddedEventArgs(FensaRaSoundSourceFolder soundSourceFolder, UpdateSoundSourceObject[] sources)
			: base(EnumAtomEncoderUpdateEventTypes.SourceAdded, null, soundSourceFolder, sources)
		{
		}
	}
	/// <summary>
	/// Sound source with its sound bank.
	/// </summary>
	public struct UpdateSoundSourceObject
	{
		/// <summary>
		/// Because this is a struct, setting a field on a copy taken from the Sources array leaves
		/// the array element unchanged.
		/// </summary>
		public FensaRaSoundBank SoundBank;
		public FensaRaSoundSource Source;

		public UpdateSoundSourceObject(FensaRaSoundBank soundBank, FensaRaSoundSource source)
		{
			this.SoundBank = soundBank;
			this.Source = source;
		}
	}
	/// <summary>
	/// Sound source deleted event parameter.
	/// </summary>
	public class SoundSourceRemovedEventArgs : SoundSourceEventArgs
	{
		/// <summary>
		/// Same shape as the added args, differing only in the fixed SourceRemoved event type.
		/// </summary>
		public SoundSourceRemovedEventArgs(FensaRaSoundSourceFolder soundSourceFolder, UpdateSoundSourceObject[] sources)
			: base(EnumAtomEncoderUpdateEventTypes.SourceRemoved, null, soundSourceFolder, sources)
		{
		}
	}
	/// <summary>
	/// Sound source should be deleted event parameter.
	/// </summary>
	public class SoundSourceRemovingEventArgs : NordeTecCancelEventArgs
	{
		private readonly FensaRaSoundSource[] sources;
		/// <summary>
		/// Carries plain sources without banks and always passes false to the cancel base
		/// constructor.
		/// </summary>
		public SoundSourceRemovingEventArgs(FensaRaSoundSource[] sources)
			: base(EnumAtomEncoderUpdateEventTypes.SourceRemoving, false)
		{
			this.sources = sources;
		}
		public FensaRaSoundSource[] Sources
		{
			get {return sources;}
		}
	}
	/// <summary>
	/// Sound source moved event parameter.
	/// </summary>
	public class SoundSourceMovedEventArgs : EventArgs
	{
		private readonly bool isInsert;
		private readonly FensaRaSoundSource[] sources;
		/// <summary>
		/// Unlike the added and removed args, this stores no event type and no folder, only the
		/// sources and the flag.
		/// </summary>
		public SoundSourceMovedEventArgs(FensaRaSoundSource[] sources, bool isInsert)
		{
			this.sources = sources;
			this.isInsert = isInsert;
		}
		public bool IsInsert
		{
			get {return isInsert;}
		}
		public FensaRaSoundSource[] Sources
		{
			get {return sources;}
		}
	}
	/// <summary>
	/// Sound source changed event parameter.
	/// </summary>
	public class SoundSourceParamterChangedEventArgs : NordeTecEventArgs
	{
		private readonly FensaRaSoundSource[] sources;
		public SoundSourceParamterChangedEventArgs(FensaRaSoundSource[] sources)
			: base(EnumAtomEncoderUpdateEventTypes.SourceParamterChanged)
		{
			this.sources = sources;
		}
		public FensaRaSoundSource[] Sources
		{
			get {return sources;}
		}
	}
	#endregion

	#region Used internaly
	public class SelectedSourcesRequestEventArgs : NordeTecEventArgs
	{
		FensaRaSoundSource[] sources;
		/// <summary>
		/// Sources stays null until a handler assigns it, so the raiser must handle a null result
		/// when no handler answered.
		/// </summary>
		public SelectedSourcesRequestEventArgs() : base()
		{
		}
		public FensaRaSoundSource[] Sources
		{
			get {return sources;}
			set {sources=value;}
		}
	}
	public class SoundSourceViewUpdateError : EventArgs
	{
		private readonly FensaRaSoundSource	source;
		private readonly OutlineViewRow				row;
		/// <summary>
		/// Pairs the source whose view update failed with the outline row showing it.
		/// </summary>
		public SoundSourceViewUpdateError(FensaRaSoundSource	source, OutlineViewRow row)
		{
			this.source = source;
			this.row = row;
		}
		public FensaRaSoundSource Source
		{
			get {return source;}
		}
		public OutlineViewRow Row
		{
			get {return row;}
		}
	}
	#endregion
	public class PlaySoundLocationEventArgs : EventArgs
	{
		private readonly FensaRaSoundSource location;
		/// <summary>
		/// The location is itself a sound source object, not a coordinate.
		/// </summary>
		public PlaySoundLocationEventArgs(FensaRaSoundSource location)
		{
			this.location = location;
		}
		public FensaRaSoundSource Location
		{
			get {return location;}
		}
	}
}
