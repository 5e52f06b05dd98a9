/*
 * Immutable event data that pairs an error status with a message. Both are set once in the
 * constructor without checks, so either may be null or empty, and are read back through two
 * properties.
 */
using System;
using VellaNia.DradaVan.Core;

namespace VellaNia.DradaVan
{
	/// <summary>
	/// AtomEncoderコンポーネントコントロールで発生したエラーのイベントデータが格納されています。
	/// </summary>
	public class AtomEncoderCompornetErrorEventArgs : EventArgs
	{
		#region Fields
		private readonly EnumAtomEncoderError	err;
		private readonly string					message;

		#endregion

		public AtomEncoderCompornetErrorEventArgs(EnumAtomEncoderError err, string message)
		{
			this.err = err;
			this.message = message;
		}

		/// <summary>
		/// エラーのステータスを取得する。
		/// </summary>
		public EnumAtomEncoderError ErrorStatus
		{
			get { return err; }
		}

		/// <summary>
		/// エラーメッセージを取得する。
		/// </summary>
		public string Message
		{
			get { return message; }
		}
	}
}
