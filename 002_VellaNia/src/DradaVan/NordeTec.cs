/*
 * Component control that adds events for encode progress, completion and errors on top of
 * FensaRaControl, along with per-source settings addressed by file path. Each event keeps its
 * handlers in a delegate field that add and remove update without a lock, and the matching On
 * method raises it. The setting methods look up a sound source through ComponentManager by path
 * and change a value only when it differs. They then update LastEditDateTime and pass the source
 * to UpdateSource. NewProject and LoadProject close the current project through ComponentManager
 * before the base class runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using VellaNia.DradaVan.Controls;
using VellaNia.BrireRen.Core;
using VellaNia.BrireRen.Utilities;

namespace VellaNia.DradaVan
{
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using VellaNia.DradaVan.Encode;
	using VellaNia.DradaVan.Objects;

	/// <summary>
	/// AtomEncoderコンポーネントクラス
	/// </summary>
	[
	DesignTimeVisible(true),
	Description("NordeTec クラスの新しいインスタンスを初期化します。"),
	EditorBrowsable(EditorBrowsableState.Always),
	]
	public class NordeTec : FensaRaControl
	{
		#region Fields

		AtmEnc curEncoder;

		/// <summary>
		/// Static, so a single value is shared by every instance in the process; it starts as
		/// false.
		/// </summary>
		public static bool PriraviaSpecialEncSetting = false;

		#endregion

		#region Events

		#region AsyncEncodeProgressChanaged

		/// <summary>
		/// Combined handler list for the event; null while nobody is subscribed.
		/// </summary>
		private EncodeProgressChangedEventHandler asyncEncodeProgressChanged;

		/// <summary>
		/// エンコードの進捗が変更されたときに発生します。
		/// </summary>
		[
		Category("非同期"),
		Description("非同期エンコード中の進捗が変化したときに発生します。"),
		]
		public event EncodeProgressChangedEventHandler AsyncEncodeProgressChanged
		{
			// Reads the current list, builds a new one including value, and swaps it in only if
			// the field still holds what was read. If another thread changed it in between, the
			// loop retries, so no subscription is lost.
			add
			{
				EncodeProgressChangedEventHandler newEventHandler;
				EncodeProgressChangedEventHandler oldEventHandler;
				do
				{
					oldEventHandler = this.asyncEncodeProgressChanged;
					newEventHandler = (EncodeProgressChangedEventHandler)Delegate.Combine(oldEventHandler, value);
				}
				while (Interlocked.CompareExchange(ref this.asyncEncodeProgressChanged, newEventHandler, oldEventHandler) != oldEventHandler);
			}
			// Same retry loop with Delegate.Remove; removing a handler that was never added leaves
			// the list as it was.
			remove
			{
				EncodeProgressChangedEventHandler newEventHandler;
				EncodeProgressChangedEventHandler oldEventHandler;

				do
				{
					oldEventHandler = this.asyncEncodeProgressChanged;
					newEventHandler = (EncodeProgressChangedEventHandler)Delegate.Remove(oldEventHandler, value);
				}
				while (Interlocked.CompareExchange(ref this.asyncEncodeProgressChanged, newEventHandler, oldEventHandler) != oldEventHandler);
			}
		}

		/// <summary>
		/// AsyncEncodeProgressChanaged イベントを発生させます。
		/// </summary>
		/// <param name="e">イベントデータを格納しているEncodeProgressChangedEventArgsクラスのインスタンス。</param>
		public virtual void OnAsyncEncodeFileProgressChanged(EncodeProgressChangedEventArgs e)
		{
			// Calls every subscriber synchronously on the calling thread; with no subscribers
			// nothing happens.
			if (this.asyncEncodeProgressChanged != null)
			{
				this.asyncEncodeProgressChanged(this, e);
			}
		}
		#endregion

		#region AsyncEncodeCompleted

		private EncodeCompletedEventHandler asyncEncodeCompleted;

		/// <summary>
		/// エンコードが完了したときに発生します。
		/// </summary>
		[
		Category("非同期"),
		Description("非同期エンコードで、すべてのエンコードが完了したときに発生します。"),
		]
		public event EncodeCompletedEventHandler AsyncEncodeCompleted
		{
			// Same lock-free retry pattern as AsyncEncodeProgressChanged.
			add
			{
				EncodeCompletedEventHandler newEventHandler;
				EncodeCompletedEventHandler oldEventHandler;
				do
				{
					oldEventHandler = this.asyncEncodeCompleted;
					newEventHandler = (EncodeCompletedEventHandler)Delegate.Combine(oldEventHandler, value);
				}
				while (Interlocked.CompareExchange(ref this.asyncEncodeCompleted, newEventHandler, oldEventHandler) != oldEventHandler);
			}
			remove
			{
				EncodeCompletedEventHandler newEventHandler;
				EncodeCompletedEventHandler oldEventHandler;

				do
				{
					oldEventHandler = this.asyncEncodeCompleted;
					newEventHandler = (EncodeCompletedEventHandler)Delegate.Remove(oldEventHandler, value);
				}
				while (Interlocked.CompareExchange(ref this.asyncEncodeCompleted, newEventHandler, oldEventHandler) != oldEventHandler);
			}
		}

		/// <summary>
		/// AsyncEncodeCompleted イベントを発生させます。
		/// </summary>
		/// <param name="e">イベントデータを格納しているEncodeCompletedEventArgsクラスのインスタンス。</param>
		public virtual void OnAsyncEncodeCompleted(EncodeCompletedEventArgs e)
		{
			if (this.asyncEncodeCompleted != null)
			{
				this.asyncEncodeCompleted(this, e);
			}
		}
		#endregion

		#region AsyncEncodeError

		private EncodeErrorEventHandler asyncEncodeError;

		/// <summary>
		/// エンコード中にエラーが発生したときに発生します。
		/// </summary>
		[
		Category("非同期"),
		Description("非同期エンコード処理中にエラーが起こったときに発生します。"),
		]
		public event EncodeErrorEventHandler AsyncEncodeError
		{
			// Same lock-free retry pattern as AsyncEncodeProgressChanged.
			add
			{
				EncodeErrorEventHandler newEventHandler;
				EncodeErrorEventHandler oldEventHandler;
				do
				{
					oldEventHandler = this.asyncEncodeError;
					newEventHandler = (EncodeErrorEventHandler)Delegate.Combine(oldEventHandler, value);
				}
				while (Interlocked.CompareExchange(ref this.asyncEncodeError, newEventHandler, oldEventHandler) != oldEventHandler);
			}
			remove
			{
				EncodeErrorEventHandler newEventHandler;
				EncodeErrorEventHandler oldEventHandler;

				do
				{
					oldEventHandler = this.asyncEncodeError;
					newEventHandler = (EncodeErrorEventHandler)Delegate.Remove(oldEventHandler, value);
				}
				while (Interlocked.CompareExchange(ref this.asyncEncodeError, newEventHandler, oldEventHandler) != oldEventHandler);
			}
		}

		/// <summary>
		/// AsyncEncodeError イベントを発生させます。
		/// </summary>
		/// <param name="e">イベントデータを格納しているEncodeErrorEventArgsクラスのインスタンス。</param>
		public virtual void OnAsyncEncodeError(EncodeErrorEventArgs e)
		{
			if (this.asyncEncodeError != null)
			{
				this.asyncEncodeError(this, e);
			}
		}
		#endregion

		#endregion

		#region Methods

		/// <summary>
		/// The current project is closed first, then the base class creates the new one under
		/// rootObject.
		/// </summary>
		public override bool NewProject(OrcaObject rootObject)
		{
			ComponentManager.CloseProject();

			return base.NewProject(rootObject);
		}

		public override bool LoadProject(OrcaObject rootObject, string projectFilePath)
		{
			ComponentManager.CloseProject();
			return base.LoadProject(rootObject, projectFilePath);
		}

		/// <summary>
		/// Returns true only when a source with this path was found; after removing it, the
		/// remaining sources are lined up again.
		/// </summary>
		public bool RemoveSoundSource(string sourceFilePath)
		{
			var result = false;
			var src = ComponentManager.GetSoundSource(sourceFilePath);
			if(src != null)
			{
				ComponentManager.RemoveSoundSources(new FensaRaSoundSource[]{src});
				ComponentManager.LineupSoundSource();
				result = true;
			}
			return result;
		}

		public FensaRaSoundSource GetSoundSource(string sourceFilePath)
		{
			return ComponentManager.GetSoundSource(sourceFilePath);
		}

		/// <summary>
		/// An unknown path gives a null source, which the overload below ignores.
		/// </summary>
		public void SetAhxBitAllocationPattern(string sourceFilePath, int[] bps)
		{
			var src = this.GetSoundSource(sourceFilePath);
			this.SetAhxBitAllocationPattern(src, bps);
		}

		/// <summary>
		/// A null source returns without any change.
		/// </summary>
		public void SetAhxBitAllocationPattern(FensaRaSoundSource source, int[] bps)
		{
			if(source == null)
			{
				return;
			}

			// Nothing is stored or updated when the pattern already matches the source's
			// EncodeOption.
			if(!FensaRaObjectUtility.EqualsBitAllocationPattern(source.EncodeOption, bps))
			{
				object prev = source.EncodeOption;
				source.EncodeOption = bps;
				// The edit time is stamped only when an option was already set, so filling an
				// empty option does not count as an edit.
				if(prev != null)
				{
					source.LastEditDateTime = DateTime.Now;
				}
				base.UpdateSource(source);
			}
		}

		/// <summary>
		/// Returns null when the path is unknown or the option is not an int array. Otherwise it
		/// returns the stored array itself, so changing its elements changes the source without
		/// going through UpdateSource.
		/// </summary>
		public int[] GetAhxBitAllocationPattern(string sourceFilePath)
		{
			var src = this.GetSoundSource(sourceFilePath);
			if(src == null || !(src.EncodeOption is int[]))
			{
				return null;
			}
			return (int[])src.EncodeOption;
		}

		public void SetResamplingRate(string sourceFilePath, int srate)
		{
			var src = this.GetSoundSource(sourceFilePath);
			this.SetResamplingRate(src, srate);
		}

		public void SetResamplingRate(FensaRaSoundSource soundSource, int srate)
		{
			if(soundSource != null)
			{
				// Only a different rate is stored. Unlike the bit allocation pattern, every change
				// stamps the edit time.
				if(srate != soundSource.ReSamplingRate)
				{
					soundSource.ReSamplingRate = srate;
					soundSource.LastEditDateTime = DateTime.Now;
					this.UpdateSource(soundSource);
				}
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// AtomEncoderコンポーネントコンストラクタ
		/// </summary>
		public NordeTec()
		{
		}
		#endregion
	}
}
