namespace VellaNia.SolraTro.AcCore.AcCoreTomObject
{
	/// <summary>
	/// Aisac名とAisacを関連づける
	/// </summary>
	class AcTomAisacName
	{
		/// <summary>
		/// Aisacの格納先
		/// </summary>
		AcTomAisac aisac;
		
		/// <summary>
		/// AisacとAcfを紐付けるために使用する
		/// </summary>
		string name = string.Empty;
		/// <summary>
		/// AisacとAcfを紐付けるために使用する(名前を格納)
		/// を取得/設定する
		/// </summary>
		public string Name
		{
			set{ name = value; }
			get{ return name; }
		}
		
		/// <summary>
		/// Aisacの格納先を取得/設定する
		/// </summary>
		public AcTomAisac Aisac
		{
			// Aisac is null until assigned. The class is internal, so only this assembly pairs
			// names with AISAC objects.
			set{ aisac = value; }
			get{ return aisac; }
		}
	}
}
