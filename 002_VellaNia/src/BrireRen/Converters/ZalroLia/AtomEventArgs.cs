/*
 * Defines the data objects and delegate types through which an encoding run reports file progress,
 * packing progress, errors and completion. AtomEncodeProgressChangedEventArgs carries the current
 * file's percentage in the base ProgressChangedEventArgs. Its TotalProgressPersentage is not set
 * by any constructor, so whoever raises the event must fill it in before handlers read it.
 * AtomEncodeErrorEventArgs bundles the failing state, the paths, a message, an optional tag and an
 * optional exception. The delegates take these argument types, and the empty interface only marks
 * codec-specific option objects.
 */
using System;
using System.ComponentModel;

namespace VellaNia.BrireRen.Converters.ZalroLia
{

	internal class AtomEncodeEventArgs
	{
		public AtomEncodeEventArgs()
		{
		}
	}

	/// <summary>
	/// エンコードの進捗状況を処理するデータを提供します。
	/// </summary>
	public class AtomEncodeProgressChangedEventArgs : ProgressChangedEventArgs
	{
		//エンコードのステータス
		private readonly EncodeState	state;

		//ソースファイルのパス
		private readonly string			sourceFilePath;

		//ソース出力時のファイルのパス
		private readonly string			destFilePath;
		
		//全体の進捗状況
		private int						totalProgressPersentage;

		//ユーザが定義したプロパティを持たせます。
		private object					tag;

		//メッセージ
		private readonly string			message;

		/// <summary>
		/// 新しいインスタンスを構築します。
		/// </summary>
		/// <param name="sourceFilePath"></param>
		/// <param name="destFilePath"></param>
		/// <param name="state"></param>
		/// <param name="progressPersentage"></param>
		/// <param name="message"></param>
		public AtomEncodeProgressChangedEventArgs( 
			 string sourceFilePath 
			,string destFilePath
			,EncodeState state 
			,int progressPersentage
			,string message)
			: base( progressPersentage , null )
		{
			// The base class receives the percentage with a null user state, so a caller's own
			// object can only travel in Tag. This overload leaves Tag null and
			// TotalProgressPersentage at 0.
			this.sourceFilePath = sourceFilePath ;
			this.destFilePath = destFilePath ;
			this.state = state ;
			this.message = message ;
		}

		/// <summary>
		/// 新しいインスタンスを構築します。
		/// </summary>
		/// <param name="sourceFilePath"></param>
		/// <param name="destFilePath"></param>
		/// <param name="tag"></param>
		/// <param name="state"></param>
		/// <param name="progressPersentage"></param>
		/// <param name="message"></param>
		public AtomEncodeProgressChangedEventArgs( 
			string sourceFilePath 
			,string destFilePath
			,object tag 
			,EncodeState state 
			,int progressPersentage
			,string message)
			: base( progressPersentage , null )
		{
			// This overload is the same as the one above except that it also stores a tag.
			// AwbMakerManager uses it to pass the ZalroLiaEncodeSource being encoded.
			this.sourceFilePath = sourceFilePath ;
			this.destFilePath = destFilePath ;
			this.tag = tag ;
			this.state = state ;
			this.message = message ;
		}

		/// <summary>このエンコーダの状態</summary>
		public EncodeState State
		{
			get
			{
				return state;
			}
		}

		/// <summary>ソースファイルのパスを取得します。</summary>
		public string SourceFilePath
		{
			get
			{
				return sourceFilePath;
			}
		}

		/// <summary>出力ファイルのパスを取得します。</summary>
		public string DestFilePath
		{
			get
			{
				return destFilePath;
			}
		}

		/// <summary>全体の進捗状況を取得、または設定します。</summary>
		public int TotalProgressPersentage
		{
			// No constructor sets this, so it reads 0 until the raiser assigns it.
			// AwbMakerManager.OnEncodeProgressChanged assigns it just before invoking handlers.
			get { return totalProgressPersentage	; }
			set { totalProgressPersentage			= value; }
		}

		/// <summary>ユーザが定義したプロパティを取得、または設定します。</summary>
		public object Tag
		{
			get { return tag	; }
			set { tag			= value; }
		}

		/// <summary>エンコードのメッセージを取得します。</summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public string Message
		{
			// The attributes only hide Message from designers and IntelliSense. It stays public
			// and readable from code.
			get { return message; }
		}

		/// <summary>進捗状況を表す文字列を取得する</summary>
		/// <returns></returns>
		public override string ToString()
		{
			System.Text.StringBuilder  buff = new System.Text.StringBuilder();
			// Appending the enum writes its name. For example, state Ready, path a.wav, 40% for
			// the file and 15% overall gives "Ready:a.wav File Progress:40% Total Progress:15%".
			buff.Append( state );
			buff.Append( ":" );
			buff.Append( this.sourceFilePath );
			buff.Append( " File Progress:" + this.ProgressPercentage + "%" );
			buff.Append( " Total Progress:" + this.TotalProgressPersentage + "%" );
			return buff.ToString();
		}
	}

	/// <summary>
	/// CPK作成の進捗状況を処理するデータを提供します。
	/// </summary>
	public class MakeCpkProgressChangedEventArgs : ProgressChangedEventArgs
	{
		/// <summary>メッセージ</summary>
		private readonly string message;

		/// <summary>状態</summary>
		private readonly CriCpkMaker.Status state;

		/// <summary>
		/// 新しいインスタンスを構築します。
		/// </summary>
		/// <param name="state"></param>
		/// <param name="progressPersentage"></param>
		/// <param name="message"></param>
		public MakeCpkProgressChangedEventArgs(
			CriCpkMaker.Status state,
			int progressPersentage,
			string message)
			: base(progressPersentage, null)
		{
			// The percentage goes to the base class with a null user state. Of the stored values,
			// only the message has a property here, and ProgressPercentage comes from the base
			// class.
			this.message = message;
			this.state = state;
		}

		/// <summary>メッセージを取得します。</summary>
		public string Message
		{
			get { return this.message; }
		}

	}

	/// <summary>
	/// エンコードのエラー情報を処理するデータを提供します。
	/// </summary>
	public class AtomEncodeErrorEventArgs : EventArgs
	{
		//エンコードのステータス
		private readonly EncodeState	state;
		
		//ソースファイルのパス
		private readonly string			sourceFilePath;
		
		//出力ファイルのパス
		private readonly string			destFilePath;
		
		//エンコードのメッセージ
		private string					message;

		//ユーザが定義したプロパティ
		private readonly object			tag;
		
		//エンコードの例外
		private readonly Exception		exception;

		/// <summary>
		/// ユーザ定義のプロパティと例外を持たないイベント値を作成します。
		/// </summary>
		public AtomEncodeErrorEventArgs(EncodeState state, string sourceFilePath, string destFilePath, string message)
			: this(state, sourceFilePath, destFilePath, message, null, null)
		{
		}

		/// <summary>
		/// エンコード時の例外のイベント値を格納するクラスを作成します。
		/// </summary>
		/// <param name="state">エンコードのステータス</param>
		/// <param name="sourceFilePath">エンコードするソースファイルのパス</param>
		/// <param name="destFilePath">エンコードするファイルの出力パス</param>
		/// <param name="message">エラーに関するメッセージ</param>
		/// <param name="tag">ユーザ定義のプロパティ</param>
		/// <param name="exception">エンコードで発生した例外（エンコーダから通知された場合はnull）</param>
		public AtomEncodeErrorEventArgs(EncodeState state, string sourceFilePath, string destFilePath, string message, object tag, Exception exception)
			: base()
		{
			// Exception is null when the failure came from the encoder's own status, as in
			// AwbMakerManager.EncodeFiles. It holds the caught exception when the failure was
			// thrown. Message stays settable so handlers can rewrite it.
			this.state			= state;
			this.sourceFilePath = sourceFilePath;
			this.destFilePath	= destFilePath;
			this.message		= message;
			this.exception		= exception;
			this.tag			= tag;
		}

		/// <summary>このエンコーダの状態</summary>
		public EncodeState State
		{
			get
			{
				return state;
			}
		}

		/// <summary>ソースファイルのパスを取得します。</summary>
		public string SourceFilePath
		{
			get
			{
				return sourceFilePath;
			}
		}

		/// <summary>出力ファイルのパスを取得します。</summary>
		public string DestFilePath
		{
			get
			{
				return destFilePath;
			}
		}

		/// <summary>メッセージを取得、または設定します。</summary>
		public string Message
		{
			get { return message	; }
			set { message			= value; }
		}

		/// <summary>ユーザが定義したプロパティを取得します。</summary>
		public object Tag
		{
			get { return tag; }
		}

		/// <summary>エンコードの際の例外が取得できます。</summary>
		public Exception Exception
		{
			get { return exception	; }
		}

		/// <summary>
		/// このインスタンスの文字列表現を返します。
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// This defers to object.ToString, which yields the type's full name rather than any of
			// the fields.
			return base.ToString();
		}
	}

	/// <summary>エンコード完了イベントの引数</summary>
	public class AtomEncodeCompletedEventArgs : EventArgs
	{
	}

	/// <summary>エンコード進捗イベントのデリゲート</summary>
	public delegate void AtomEncodeProgressChangedEventHandler(object sender, AtomEncodeProgressChangedEventArgs e);

	/// <summary>エンコードエラーイベントのデリゲート</summary>
	public delegate void AtomEncodeErrorEventHandler(object sender, AtomEncodeErrorEventArgs e);

	/// <summary>エンコード完了イベントのデリゲート</summary>
	public delegate void AtomEncodeCompletedEventHandler(object sender, AtomEncodeCompletedEventArgs e);

	/// <summary>コーデック別のエンコードオプションを表す目印のインターフェース</summary>
	public interface IAtomEncoderOprionDataParam
	{
	}
}
