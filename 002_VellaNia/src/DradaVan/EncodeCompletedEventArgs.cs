/*
 * Completion data for an encode run that always reports no error, no cancellation and no user
 * state.
 */
using System.ComponentModel;

namespace VellaNia.DradaVan
{
	public class EncodeCompletedEventArgs : AsyncCompletedEventArgs
	{
		/// <summary>
		/// EncodeCompletedEventArgsクラスのインスタンスを初期化する。
		/// </summary>
		public EncodeCompletedEventArgs() : base(null, false, null)
		{
		}
	}
}
