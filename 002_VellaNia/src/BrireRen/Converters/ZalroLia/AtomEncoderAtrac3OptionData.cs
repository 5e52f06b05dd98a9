/*
 * Holds one integer, the bits-per-sample value given to the constructor, in a struct that
 * implements IAtomEncoderOprionDataParam.
 */
namespace VellaNia.BrireRen.Converters.ZalroLia {
	/// <summary>
	/// ATOMエンコードパラメータ
	/// </summary>
	public struct AtomEncoderAtrac3OptionData : IAtomEncoderOprionDataParam {
		//---------------------------------------------
		// 変数
		//---------------------------------------------
		/// <summary>ビット</summary>
		public int BitPerSample;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AtomEncoderAtrac3OptionData( int bps ) {
			BitPerSample = bps;
		}
	}
}
