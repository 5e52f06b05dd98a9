/*
 * Encoding parameter types. Silence insertion keeps a fixed sample count, and the intro and outro
 * subclasses add nothing, so only their type says whether the silence goes at the start or the
 * end.
 */
namespace VellaNia.BrireRen.Converters.ZalroLia
{
	/// <summary>
	/// エンコード情報保持クラス
	/// </summary>
	public class IEncodeParam
	{
		/// <summary>IEncodeParamクラスのコンストラクタ</summary>
		public IEncodeParam()
		{
		}
	}

	/// <summary>
	/// エンコードで無音挿入するパラメータ
	/// </summary>
	public class EncodeParamInsertSilence : IEncodeParam
	{
		/// <summary>無音時間</summary>
		private readonly uint silenceSamples;

		/// <summary>エンコード設定情報のコンストラクタ</summary>
		/// <param name="silenceSamples">無音時間</param>
		public EncodeParamInsertSilence(uint silenceSamples):base()
		{
			// The count is fixed at construction and has no setter.
			this.silenceSamples = silenceSamples;
		}

		/// <summary>無音時間を取得します。</summary>
		public uint SilenceSamples
		{
			get
			{
				return this.silenceSamples;
			}
		}
	}

	/// <summary>
	/// エンコードの開始部分に無音挿入するパラメータ
	/// </summary>
	public class EncodeParamInsertSilenceIntro : EncodeParamInsertSilence
	{
		/// <summary>EncodeParamInsertSilenceIntroクラスのコンストラクタ</summary>
		public EncodeParamInsertSilenceIntro(uint silenceSamples):base(silenceSamples)
		{
		}
	}

	/// <summary>
	/// エンコードの終了部分に無音挿入するパラメータ
	/// </summary>
	public class EncodeParamInsertSilenceOutro : EncodeParamInsertSilence
	{
		/// <summary>EncodeParamInsertSilenceOutroクラスのコンストラクタ</summary>
		public EncodeParamInsertSilenceOutro(uint silenceSamples):base(silenceSamples)
		{
		}
	}
}
