namespace VellaNia.BrireRen.Utilities
{
	/// <summary>
	/// 国際化されたテキストを保持するクラスです。
	/// </summary>
	public class LocalizedText
	{
		/// <summary>
		/// Both values are fixed at construction. LocalizeTextHelper compares CultureInfo with
		/// CurrentUICulture by Equals, so the culture name decides when this text is chosen.
		/// </summary>
		private readonly System.Globalization.CultureInfo cultureInfo;
		private readonly string text;

		/// <summary>
		/// テキストのロケールを取得します。
		/// </summary>
		public System.Globalization.CultureInfo CultureInfo {
			get { return cultureInfo; }
		}

		/// <summary>
		/// テキストを取得します。
		/// </summary>
		public string Text {
			get { return text; }
		}

		/// <summary>
		/// 新しい <see cfer="LocalizedText"/> クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="cultureName">テキストのロケールを表す名前です。</param>
		/// <param name="text">テキストです。</param>
		public LocalizedText(string cultureName, string text)
			: this(new System.Globalization.CultureInfo(cultureName), text) {
		}
		/// <summary>
		/// 新しい <see cfer="LocalizedText"/> クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="cultureInfo">テキストのロケールです。</param>
		/// <param name="text">テキストです。</param>
		public LocalizedText(System.Globalization.CultureInfo cultureInfo, string text) {
			this.cultureInfo = cultureInfo;
			this.text = text;
		}

	}
}
