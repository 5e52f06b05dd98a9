/*
 * Holds a folder's sound sources and gives each a numeric ID, tracked in idTables keyed by ID.
 * Adding goes NewSoundSource (name check, file check, Load, codec check), then SetSoundSourceId,
 * then OrcaManager.Add or AddRange, then the SoundSourceAdded event; failures go out through
 * SourceFileAddedError instead. New IDs come from GetMaxId()+1, and LineupId renumbers all
 * children from zero. Removing, moving and codec changes also go through the OrcaManager.
 */
using HcaQuality = VellaNia.BrireRen.Audio.Media.IO.HCA.Quality;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using VellaNia.BrireRen.Core;
using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.DradaVan.Core;

#region Encoder Namespace
namespace VellaNia.DradaVan.Objects {

	/// <summary>
	/// Holds the sound sources of one folder and keeps their numeric IDs unique through idTables.
	/// Every child is cast to FensaRaSoundSource, so no other object type may be a child.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never), DesignTimeVisibleAttribute(false)]	
	public class FensaRaSoundSourceFolder : FensaRaObject 
	{

		#region -------------- const field --------------
		/// <summary>
		/// Exclusive ceiling on the IDs AddRangeSoundSource gives out: with the highest ID at 65533
		/// only two more files are accepted.
		/// </summary>
		public const int MaxmumSoundSouceFiles = 65536;
		#endregion
		
		#region --------------- fields ---------------
		/// <summary>
		/// Hashtable.Add throws on a duplicate key, which SetSoundSourceId turns into
		/// UsedContantId. Entries are added by SetSoundSourceId and LineupId, removed by
		/// RemoveSoundSourceId and cleared by LineupId.
		/// </summary>
		private readonly Hashtable idTables;
		#endregion

		#region ------------- constructor ---------------
		public FensaRaSoundSourceFolder()
		{
			this.idTables = new Hashtable();
		}
		#endregion
		
		#region ------------- properties ---------------
		public Hashtable IdTables {
			get { return this.idTables; }
		}
		#endregion
		
		#region ------------ events/eventhandlers ---------
		public event LocalFileAddedErrorEventHandler SourceFileAddedError;
		
		protected void OnLocalFileAddedError(LocalFileAddedErrorEventArgs e) {
			if ( this.SourceFileAddedError != null ) {
				this.SourceFileAddedError( this, e );
			}
		}
		
		public event SoundSourceAddedEventHanlder SoundSourceAdded;
		
		protected void OnSoundSourceAdded(SoundSourceAddedEventArgs e) {
			if ( this.SoundSourceAdded != null ) {
				this.SoundSourceAdded( this, e );
			}
		}		
		#endregion

		#region --------------- internal methods ----------------
		/// <summary>
		/// Fixed name returned on every read.
		/// </summary>
		internal static string DefaultName {
			get { return "SoundSourceFolder"; }
		}
		#endregion
		
		#region -------------- private/protected metodes -------
		
		[OrcaSerializeable( false )]
		public int EncodeableSoundSouceCount {
			// Recounted by walking all children on each read.
			get {
				int r = 0;
				foreach(FensaRaSoundSource ss in this.ChildOrcaObjects) {
					if ( ss.CanEncode ) { r++; }
				}
				return r;
			}
		}

		/// <summary>
		/// Matches on the file name without extension, compared exactly by String.Equals, so
		/// "a/b/voice.wav" finds a child whose path ends in "voice.aiff". The first match wins; a
		/// null or empty path gives null.
		/// </summary>
		public FensaRaSoundSource GetSoundSource(string sourceFilePath) {
			FensaRaSoundSource r = null;
			if ( String.IsNullOrEmpty( sourceFilePath ) == false ) {
				try {	
					// Forward slashes are turned into the system's separator before the name is taken.
					// Any exception from the path API gives null rather than propagating.
					sourceFilePath = sourceFilePath.Replace('/', System.IO.Path.DirectorySeparatorChar);
					string filename = System.IO.Path.GetFileNameWithoutExtension( sourceFilePath );
					foreach(FensaRaSoundSource ss in this.ChildOrcaObjects) {
						if (String.Equals(System.IO.Path.GetFileNameWithoutExtension(ss.SourceFilePath), filename)) {
							r = ss;
							break;
						}
					}
				} catch(Exception) {
					r = null;
				}
			}
			return r;
		}

		/// <summary>
		/// Walks children in their enumeration order; a negative or too-large index gives null.
		/// </summary>
		public FensaRaSoundSource GetSoundSourceAt(int index) {

			FensaRaSoundSource r = null;
			int count = 0;
			foreach(FensaRaSoundSource ss in this.ChildOrcaObjects) {
				if ( count == index ) {
					r = ss;
					break;
				}
				count++;
			}
			return r;
		}

		/// <summary>
		/// Strict &gt; keeps the first of equal durations; gives null when no child belongs to the
		/// bank.
		/// </summary>
		public FensaRaSoundSource GetMaximumLengthSoundSource(
			FensaRaSoundBank soundBank) {
				
			FensaRaSoundSource r = null;
			foreach(FensaRaSoundSource ss in this.ChildOrcaObjects) {
				if (ss.BankObject == soundBank)
				{
					if ((r == null) || (ss.Duration > r.Duration))
					{
						r = ss;
					}
				}
			}
			return r;
		}
		
        /// <summary>
        /// Gives -1 with no children, so the next ID is 0; gaps are not reused, so IDs 0 and 5 lead
        /// to 6.
        /// </summary>
        public int GetMaxId()
        {
            int maxId = -1;
            foreach (FensaRaSoundSource soundSouce in this.ChildOrcaObjects)
            {
                maxId = Math.Max(maxId, soundSouce.Id);
            }
            return maxId;
        }

		/// <summary>
		/// Ascending list of every child's ID.
		/// </summary>
		public List<int> GetSoundSourceIdCollection() {
			List<int> r = new List<int>();
			foreach(FensaRaSoundSource ss in this.ChildOrcaObjects) {
				r.Add( ss.Id );
			}
			r.Sort();
			return r;
		}

		/// <summary>
		/// Returns how many files were added. With the highest ID at 65533, startId is 65534 and
		/// the quota is 2: of five good paths the first two are added and the rest are skipped
		/// without an error event, while failures before the quota runs out are reported.
		/// </summary>
		public int AddRangeSoundSource(
			string[] sourceFilePaths, FensaRaSoundBank soundBankObject)
		{
			OrcaManager orcaManager = this.OrcaManager;
			List<FensaRaSoundSource> newSources= 
				new List<FensaRaSoundSource>();
			int startId = this.GetMaxId() + 1;
			int leftFileCount = MaxmumSoundSouceFiles - startId;
			int rest = leftFileCount;

			List<AddedFileObject> addErrorFiles =
				new List<AddedFileObject>();
			// Seeded with existing children by OrcaName; each accepted source is added too, so
			// later paths in the same batch find it in the dictionary passed to NewSoundSource.
			Dictionary<string, FensaRaSoundSource> registeredSources =
				new Dictionary<string, FensaRaSoundSource>();
			foreach (OrcaObject o in this.ChildOrcaObjects) {
				if (o is FensaRaSoundSource) {
					FensaRaSoundSource obj = (FensaRaSoundSource)o;
					registeredSources.Add(obj.OrcaName, obj);
				}
			}

			for(int i = 0; i < sourceFilePaths.Length; i++) {
				string p = sourceFilePaths[i];
				if (leftFileCount > 0)
				{
					EnumAtomEncoderError error = EnumAtomEncoderError.NoError;
					FensaRaSoundSource soundSourceObject = this.NewSoundSource(
						p, soundBankObject, registeredSources, ref error);
					if ( error == EnumAtomEncoderError.NoError ) {
						if (startId < MaxmumSoundSouceFiles) {
							// IDs are handed out in order from startId and registered in idTables
							// before the children are attached.
							soundSourceObject.Id = startId++;
							this.SetSoundSourceId(soundSourceObject.Id, soundSourceObject);
						}
						newSources.Add(soundSourceObject);
						registeredSources.Add(soundSourceObject.OrcaName, soundSourceObject);
						leftFileCount--;
					} else {
						addErrorFiles.Add(new AddedFileObject(p, error));
					}
				}
			}

			if ( newSources.Count > 0) {
				FensaRaSoundSource[] sources = newSources.ToArray();

				// The whole batch is attached in one call and announced in one SoundSourceAdded
				// event; all failures follow in one error event.
				orcaManager.AddRange(this, sources);

				List<UpdateSoundSourceObject> objects =
					new List<UpdateSoundSourceObject>();
				foreach(FensaRaSoundSource ss in sources) {
					objects.Add(new UpdateSoundSourceObject(ss.BankObject, ss));
				}
				this.OnSoundSourceAdded(
					new SoundSourceAddedEventArgs( this, objects.ToArray()));
			}

			if ( addErrorFiles.Count > 0 ) {
				LocalFileAddedErrorEventArgs e = new LocalFileAddedErrorEventArgs( addErrorFiles.ToArray() );
				this.OnLocalFileAddedError( e );
			}

			return rest - leftFileCount;
		}

		/// <summary>
		/// Single-file add: the ID is the current maximum plus one, and a failure raises the error
		/// event and returns false.
		/// </summary>
		public bool AddSoundSource(string soundSourceFilePath,
			FensaRaSoundBank soundBankObject) {
			OrcaManager orcaManager = this.OrcaManager;

			EnumAtomEncoderError err = EnumAtomEncoderError.NoError;
			FensaRaSoundSource soundSource = this.NewSoundSource(
				soundSourceFilePath, soundBankObject, ref err);
			bool r = err == EnumAtomEncoderError.NoError;
			if ( r ) {
				soundSource.Id = this.GetMaxId() + 1;
				this.SetSoundSourceId(soundSource.Id, soundSource);
				orcaManager.Add(this, soundSource);
				this.OnSoundSourceAdded(
					new SoundSourceAddedEventArgs(
						this,
						new UpdateSoundSourceObject[] {
							new UpdateSoundSourceObject(soundBankObject, soundSource)}));
			} else {
				LocalFileAddedErrorEventArgs e = new LocalFileAddedErrorEventArgs(
					new AddedFileObject[] { new AddedFileObject( soundSourceFilePath, err ) } );
				this.OnLocalFileAddedError( e );
			}			
			return r;
		}

		/// <summary>
		/// Attaches an existing source object to a bank, copying the bank's ID, object and codec
		/// before Load. An already-encoded input counts as success. An ID of -1 is replaced with
		/// max+1; an ID already in idTables raises the error event and returns false without
		/// attaching. isUpdate decides whether SoundSourceAdded is raised.
		/// </summary>
		public bool AddSoundSource(FensaRaSoundSource soundSource,
			FensaRaSoundBank soundBankObject, bool isUpdate) {
			OrcaManager orcaManager = this.OrcaManager;

			EnumAtomEncoderError err = EnumAtomEncoderError.NoError;
			string path = soundSource.SourceFilePath;
			if (err == EnumAtomEncoderError.NoError)
			{
				soundSource.BankId = soundBankObject.BankId;
				soundSource.BankObject = soundBankObject;
				soundSource.Codec = soundBankObject.Codec;

				err = soundSource.Load();

				// Checked after Load, so a source whose codec is HCA at that point takes the
				// bank's HCAMX.
				if ((soundSource.Codec == EnumEncodeCodecs.HCA) &&
					(soundBankObject.Codec == EnumEncodeCodecs.HCAMX))
				{
					soundSource.Codec = soundBankObject.Codec;
				}
			}

			bool r = (err == EnumAtomEncoderError.NoError) ||
				     (err == EnumAtomEncoderError.InputFileIsEncodedFile);
			if ( r ) {
				if (soundSource.Id == -1) { soundSource.Id = this.GetMaxId() + 1; }
				err = this.SetSoundSourceId(soundSource.Id, soundSource);
				if (err != EnumAtomEncoderError.NoError) {
					this.OnLocalFileAddedError(new LocalFileAddedErrorEventArgs(
						new AddedFileObject[] { new AddedFileObject( path, err ) } ));
					return false;
				}
				orcaManager.Add(this, soundSource);
				if ( isUpdate ) {
					this.OnSoundSourceAdded(
						new SoundSourceAddedEventArgs(
							this,
							new UpdateSoundSourceObject[] {
							new UpdateSoundSourceObject(soundBankObject, soundSource)}));
				}
			} else {
				LocalFileAddedErrorEventArgs e = new LocalFileAddedErrorEventArgs(
					new AddedFileObject[] { new AddedFileObject( path, err ) } );
				this.OnLocalFileAddedError( e );
			}
			return r;
		}
		
		/// <summary>
		/// Removes the first child matched by file name without extension; false when none matches.
		/// </summary>
		public bool RemoveSoundSource(string sourceFilePath) {
			FensaRaSoundSource soundSource = this.GetSoundSource(sourceFilePath);
			return this.RemoveSoundSource(soundSource);
		}

		public bool RemoveSoundSource(FensaRaSoundSource soundSource) {
			bool r = false;
			if ( soundSource != null ) {
				// The ID is released from idTables before the delete; the result is what
				// OrcaManager.Delete returns.
				this.RemoveSoundSourceId(soundSource.Id);
				r = this.OrcaManager.Delete(soundSource);
			}
			return r;
		}

		public void ChangeCodec(FensaRaSoundSource source,
			FensaRaProject project,
			FensaRaSoundBank soundBankObject,
			bool isKeepId)
		{
			OrcaManager orcaManager = this.OrcaManager;

			// All property changes sit between BeginUpdateProperty and EndUpdateProperty.
			orcaManager.BeginUpdateProperty(source);
			if (isKeepId == false)
			{
				source.Id = this.GetMaxId() + 1;
			}
			source.BankId = soundBankObject.BankId;
			source.BankObject = soundBankObject;
			source.Codec = soundBankObject.Codec;

			source.ReSamplingRate = soundBankObject.GetIncludeReSamplingRate(source);
			// True when the rate derived for this source equals the bank's selected rate.
			source.AutoEditMode = (soundBankObject.SelectedResamplingRate == source.ReSamplingRate);
			source.LoopInterpretation = soundBankObject.LoopInterpretation;
			source.EncodeFilePath = FensaRaObjectUtility.GetEncodeFilePath(
				source, project.AddExtensionToFileName);

			this.UpdateHcaParam(source);

			source.LastEditDateTime = DateTime.Now;
			orcaManager.EndUpdateProperty(source);
		}

		public void MoveSoundSources(
			FensaRaSoundSource insertSource,
			FensaRaSoundSource[] sources)
		{
			// With a target, each source is inserted relative to it in array order; without one,
			// each is moved into this folder. Either way the calls are grouped between
			// BeginUndoGroup and EndUndoGroup.
			if (insertSource != null) {
				this.OrcaManager.BeginUndoGroup();
				for(int i = 0; i < sources.Length; i++)
				{
					this.OrcaManager.Insert(insertSource, sources[i]);
				}
				this.OrcaManager.EndUndoGroup();
			} else {
				this.OrcaManager.BeginUndoGroup();
				for(int i = 0; i < sources.Length; i++)
				{
					this.OrcaManager.Move(this, sources[i]);
				}
				this.OrcaManager.EndUndoGroup();
			}
		}
				
		public void LineupId()
		{
			// Renumbers children 0..n-1 in enumeration order and rebuilds idTables: IDs 3, 7, 9
			// become 0, 1, 2. An exception shows a message box and the loop goes on.
			int currentId = 0;
			this.idTables.Clear();
			foreach (FensaRaSoundSource ss in this.ChildOrcaObjects)
			{
				try
				{
					ss.Id = currentId++;
					if (!this.idTables.Contains(ss.Id))
					{
						this.idTables.Add(ss.Id, ss);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.ToString());
				}
			}
		}
		
		public EnumAtomEncoderError SetSoundSourceId(int id,
			FensaRaSoundSource ss)
		{
			EnumAtomEncoderError err = EnumAtomEncoderError.NoError;
			// The ID is set on the source even when registration then fails; a taken ID gives
			// UsedContantId and a message box with the exception.
			ss.Id = id;
			try
			{
				this.IdTables.Add(ss.Id, ss);
			}
			catch (Exception ex)
			{
				err = EnumAtomEncoderError.UsedContantId;
				MessageBox.Show(ex.ToString());
			}
			return err;
		}

		public void RemoveSoundSourceId(int id)
		{
			try
			{
				// Hashtable.Remove does nothing for a missing key; any exception is swallowed.
				this.IdTables.Remove(id);
			}
			catch (Exception)
			{
			}
		}
							
		internal FensaRaSoundSource NewSoundSource(
			string soundSourceFilePath,
			FensaRaSoundBank soundBankObject,
			ref EnumAtomEncoderError error)
		{
			// Overload without a batch dictionary, passing null.
			return this.NewSoundSource(soundSourceFilePath, soundBankObject, null, ref error);
		}

		internal FensaRaSoundSource NewSoundSource(
			string soundSourceFilePath,
			FensaRaSoundBank soundBankObject,
			Dictionary<string, FensaRaSoundSource> registeredSources,
			ref EnumAtomEncoderError error)
		{
			FensaRaSoundSource r = null;
			string name = System.IO.Path.GetFileNameWithoutExtension(soundSourceFilePath);
			// Checks run in order: a taken name gives AlreadyAddedAudioFile, a missing file gives
			// NotFoundFilePath, and either leaves the result null. After that an object is always
			// returned, even when Load or the codec check sets an error, so callers must test the
			// error.
			error = 
 				FensaRaObjectUtility.HasSameSourceNameObject(this, name, registeredSources)
				? EnumAtomEncoderError.AlreadyAddedAudioFile
				: EnumAtomEncoderError.NoError;

			if ((error == EnumAtomEncoderError.NoError) &&
				(File.Exists(soundSourceFilePath) == false))
			{
				error = EnumAtomEncoderError.NotFoundFilePath;
			}
			if ( error == EnumAtomEncoderError.NoError ) {
				r = new FensaRaSoundSource(soundSourceFilePath);
				r.BankId = soundBankObject.BankId;
				r.BankObject = soundBankObject;
				r.Codec = soundBankObject.Codec;
				r.StreamType = FensaRaObject.EnumStreamType.Stream;
				r.LoopInterpretation = soundBankObject.LoopInterpretation;
                r.ReSamplingRate = soundBankObject.ReSamplingRate;
				error = r.Load();
				// For an already-encoded input, HCA and HCAMX banks accept either HCA-family
				// codec, while other banks need an exact codec match; a mismatch returns
				// CodecTabIsDefference, a match clears the error. This path skips the resampling
				// and HCA quality steps.
				if (error == EnumAtomEncoderError.InputFileIsEncodedFile) {
					// エンコード済みファイル読み込み時はコーデックをチェック
					switch(soundBankObject.Codec)
					{
						case EnumEncodeCodecs.HCA:
						case EnumEncodeCodecs.HCAMX:
						{
							if ((r.Codec != EnumEncodeCodecs.HCA) &&
								(r.Codec != EnumEncodeCodecs.HCAMX))
							{
								error = EnumAtomEncoderError.CodecTabIsDefference;
								return r;
							}
							break;
						}
						default:
						{
							if (soundBankObject.Codec != r.Codec)
							{
								error = EnumAtomEncoderError.CodecTabIsDefference;
								return r;
							}
							break;
						}
					}
					error = EnumAtomEncoderError.NoError;

				} else if ( error == EnumAtomEncoderError.NoError ) {
					// Runs only for plain audio that loaded without error.
					r.ReSamplingRate = soundBankObject.GetIncludeReSamplingRate(r);
					this.UpdateHcaParam(r);
				}
			}

			return r;
		}

		public void UpdateSoundSourceParams(FensaRaSoundBank updateBank)
		{
			// Only ADPCM banks are handled: their selected rate is copied to every child with the
			// same BankId; other bank types change nothing.
			if (updateBank is FensaRaAdpcmBank)
			{
				int id = updateBank.BankId;
				int sr = ((FensaRaAdpcmBank)updateBank).SelectedResamplingRate;

				foreach (FensaRaSoundSource ss in this.ChildOrcaObjects)
				{
					if (ss.BankId == id)
					{
						ss.ReSamplingRate = sr;
					}
				}
			}
		}
		
		private void UpdateHcaParam(FensaRaSoundSource soundSource) {
			// Sources in an HCA bank get HIGH quality; others are left as they are.
			if (soundSource.BankObject is FensaRaHcaBank) {
				soundSource.HcaQuality = HcaQuality.HIGH;
			}
		}
		
		public void RefreshSoundSourceAll() {
			foreach(FensaRaSoundSource ss in this.ChildOrcaObjects) {
				// Each refresh failure is ignored so the remaining sources are still refreshed.
				try {
					ss.Refresh();
				} catch(Exception) {
				}
			}
		}
		#endregion
	}
}
#endregion
