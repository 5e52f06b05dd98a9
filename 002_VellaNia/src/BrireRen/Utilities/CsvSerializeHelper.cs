using System.Windows.Forms;

namespace VellaNia.BrireRen.Utilities
{
	/// <summary>
	/// CSVシリアライズエラーのイベントハンドラ
	/// </summary>
	/// <param name="sender">送信元オブジェクト</param>
	/// <param name="e">エラーイベントの引数</param>
	public delegate void CsvSerializeErrorEventHandler(object sender, CsvSerializeErrorEventArgs e);
}
