namespace VellaNia.SolraTro.AcCore.AcCoreTomObject 
{
	/// <summary>
	/// カテゴリ名とカテゴリを関連づける
	/// </summary>
	class AcTomCategoryName 
	{
		/// <summary>
		/// カテゴリ名を格納する
		/// </summary>
		string name = string.Empty;
		/// <summary>
		/// カテゴリ名を取得/設定する
		/// </summary>
		public string Name 
		{
			set{ name = value; }
			get{ return name; }
		}
		
		/// <summary>
		/// カテゴリの格納先を格納する
		/// </summary>
		AcTomCategory category;
		/// <summary>
		/// カテゴリの格納先を取得/設定する
		/// </summary>
		public AcTomCategory Category
		{
			// Category is null until assigned.
			set{ category = value; }
			get{ return category; }
		}
	}
}
