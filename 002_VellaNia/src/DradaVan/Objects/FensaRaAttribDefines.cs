namespace VellaNia.DradaVan.Objects
{
	/// <summary>
	/// FensaRaオブジェクトの属性定義
	/// </summary>
	public class FensaRaAttribDefines
	{
		/// <summary>
		/// HCAビットレートの段階。Level1～Level5 は 0～4 (GetHcaBitPerSecondValues の配列位置)。
		/// </summary>
		public enum HcaBitrateUIMiddleLevel
		{
			Level1,
			Level2,
			Level3,
			Level4,
			Level5,
			Level5_05,
			Level6,
		}
	}

	public interface IFensaRaObject
	{
	}

	public interface IFensaRaSoundBank
	{
	}
}
