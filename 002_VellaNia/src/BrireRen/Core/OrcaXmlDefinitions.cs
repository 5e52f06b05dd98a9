using System.Security;

namespace VellaNia.BrireRen.Core
{
	/// <summary>
	/// Orcaファイルの概要を外部に提供する情報
	/// </summary>
	internal class OrcaXmlDefinitions : OrcaObject
	{
		/// <summary>
		/// Orcaファイル仕様バージョン
		/// </summary>
		public const short ConstOrcaFileFormatVerion = 3;
		/// <summary>
		/// Orcaファイル仕様Revision(現在未使用)
		/// </summary>
		public const short ConstOrcaFileFormatRevision = 0;
		/// <summary>
		/// Orcaルート名
		/// </summary>
		protected const string ConstXmlOrca = "Orca";
		/// <summary>
		/// Orcaファイル名
		/// </summary>
		protected const string ConstXmlOrcaName = "OrcaName";
		/// <summary>
		/// Orcaツリー一覧
		/// </summary>
		protected const string ConstXmlOrcaTrees = "OrcaTrees";
		/// <summary>
		/// Orcaツリー
		/// </summary>
		protected const string ConstXmlOrcaTree = "OrcaTree";
		/// <summary>
		/// Orcaオブジェクト
		/// </summary>
		protected const string ConstXmlOrcaObject = "OrcaObject";
		/// <summary>
		/// Orcaファイルバージョン
		/// </summary>
		protected const string ConstXmlFileVersion = "FileVersion";
		/// <summary>
		/// Orcaファイルリビジョン
		/// </summary>
		protected const string ConstXmlFileRevision = "FileRevision";
		/// <summary>
		/// Orca獲得時のプロパティ名
		/// </summary>
		protected const string ConstXmlOrcaType = "OrcaType";
		/// <summary>
		/// 元ファイルパス
		/// </summary>
		protected const string ConstXmlOriginalFilePath = "OriginalFilePath";

		/// <summary>
		/// ファイルバージョン
		/// </summary>
		protected string fileVersion;
		/// <summary>
		/// ファイルリビジョン
		/// </summary>
		protected string fileRevision;
	}
}
