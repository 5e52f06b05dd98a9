/*
 * Error data for one file in an encode run: the source and output paths, a status and the
 * exception, all fixed at construction. Deriving from CancelEventArgs adds a Cancel flag, false at
 * the start, that handlers can set.
 */
using System.ComponentModel;

namespace VellaNia.DradaVan
{
	using System;

	public class EncodeErrorEventArgs : CancelEventArgs
	{
		private readonly EnumEncodeStatus	status;
		private readonly string				sourceFilePath;
		private readonly string				destFilePath;
		private readonly Exception			exception;

		/// <summary>
		/// EncodeErrorEventArgs クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="sourceFilePath">エラーが発生したソースファイルパス。</param>
		/// <param name="destFilePath">出力先ファイルパス。</param>
		/// <param name="status">ステータス。</param>
		/// <param name="exception">エラーが発生したときの例外クラス。</param>
		public EncodeErrorEventArgs(string sourceFilePath, string destFilePath, EnumEncodeStatus status, Exception exception)
		{
			this.sourceFilePath	= sourceFilePath;

			this.destFilePath = destFilePath;

			this.status			= status;

			// The exception is stored as given and may be null; nothing here checks it.
			this.exception = exception;
		}


		/// <summary>
		/// ステータスを取得する。
		/// </summary>
		public EnumEncodeStatus Status
		{
			get { return status; }
		}

		/// <summary>
		/// エラーが発生したソースファイルパスを取得する。
		/// </summary>
		public string SourceFilePath
		{
			get { return sourceFilePath; }
		}

		/// <summary>
		/// 出力先ファイルパスを取得する。
		/// </summary>
		public string DestFilePath
		{
			get { return destFilePath; }
		}

		/// <summary>
		/// エラーが発生したときの例外クラスを取得する。
		/// </summary>
		public Exception Exception
		{
			get { return exception; }
		}

		/// <summary>
		/// EncodeErrorEventArgs クラスを文字列形式にして返します。
		/// </summary>
		/// <returns>EncodeErrorEventArgsクラスを文字列形式にしたもの。</returns>
		public override string ToString()
		{
			// Returns the base text unchanged, so it shows none of the paths, the status or the
			// exception; read those from the properties.
			string baseStr = base.ToString();

			return baseStr;
		}
	}
}
