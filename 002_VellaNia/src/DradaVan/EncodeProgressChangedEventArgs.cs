/*
 * Progress data for one file of an encode run. The base ProgressPercentage holds that file's own
 * percentage, while TotalProgressPersentage holds progress across all queued source files. Paths,
 * status and an extra message are fixed at construction.
 */
using System.ComponentModel;

namespace VellaNia.DradaVan
{
	using System;
	using System.Text;
	
	public class EncodeProgressChangedEventArgs : ProgressChangedEventArgs
	{
		private readonly EnumEncodeStatus	status;
		private readonly string				sourceFilePath;
		private readonly string				destFilePath;
		private int							totalProgressPersentage;
		private readonly string				message;

		/// <summary>
		/// EncodeProgressChangedEventArgsクラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="sourceFilePath">ソースファイルパス。</param>
		/// <param name="destFilePath">出力先ファイルパス。</param>
		/// <param name="status">ステータス。</param>
		/// <param name="progressPersentage">進捗度</param>
		/// <param name="totalProgressPersentage">キューに登録されているソースファイルに対する進捗度</param>
		/// <param name="message">付加情報</param>
		public EncodeProgressChangedEventArgs(string sourceFilePath, string destFilePath, EnumEncodeStatus status, int progressPersentage, int totalProgressPersentage, string message) : base(progressPersentage, null)
		{
			// The base is given a null user state, so UserState is always null for these
			// arguments.
			this.sourceFilePath		= sourceFilePath;
			this.destFilePath		= destFilePath;
			this.status				= status;
			this.totalProgressPersentage = totalProgressPersentage;
			this.message = message;
		}

		/// <summary>
		/// ステータスを返します。
		/// </summary>
		public EnumEncodeStatus Status
		{
			get { return status; }
		}

		/// <summary>
		/// ソースファイルパスを返します。
		/// </summary>
		public string SourceFilePath
		{
			get { return sourceFilePath; }
		}

		/// <summary>
		/// 出力先ファイルパスを返します。
		/// </summary>
		public string DestFilePath
		{
			get { return destFilePath; }
		}

		/// <summary>
		/// 全進捗度を返します。
		/// </summary>
		public int TotalProgressPersentage
		{
			get { return totalProgressPersentage; }
		}

		/// <summary>
		/// Browsable(false) and EditorBrowsable(Never) hide Message from the designer's property
		/// grid and from IntelliSense, but it stays public and readable from code.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public string Message
		{
			get { return message; }
		}

		/// <summary>
		/// EncodeProgressChangedEventArgsクラスを文字列形式にして返します。
		/// </summary>
		/// <returns>EncodeProgressChangedEventArgsクラスを文字列形式にしたもの。</returns>
		public override string ToString()
		{
			// Builds a one-line summary. With file progress 40 and total 75 it gives the status, a
			// colon, the source path, then " File Progress:40% Total Progress:75%". Message and
			// the destination path are left out.
			StringBuilder sb = new StringBuilder();
			sb.Append(status);
			sb.Append(":");
			sb.Append(sourceFilePath);
			sb.Append(" File Progress:" + this.ProgressPercentage + "%");
			sb.Append(" Total Progress:" + this.TotalProgressPersentage + "%");
			return sb.ToString();
		}
	}
}
