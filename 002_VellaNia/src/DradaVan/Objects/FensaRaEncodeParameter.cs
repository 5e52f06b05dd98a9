/*
 * Declares an encode-parameter type that has no fields or behavior.
 */
namespace VellaNia.DradaVan.Objects
{
	/// <summary>
	/// 音声エンコード設定のパラメータ
	/// </summary>
	public class FensaRaEncodeParameter
	{
		public FensaRaEncodeParameter()
		{
		}
	}
}
