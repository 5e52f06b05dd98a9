/*
 * Bundles three encoder settings into a struct that implements IAtomEncoderOprionDataParam: an HCA
 * Quality value, an integer cutoff and a quality-limit flag. The constructor copies each argument
 * into the matching public field. Because it is a struct, each assignment yields an independent
 * copy.
 */
using VellaNia.BrireRen.Audio.Media.IO.HCA;

namespace VellaNia.BrireRen.Converters.ZalroLia {
	/// <summary>
	///	ATOMエンコードパラメータ構造体
	/// </summary>
	public struct AtomEncoderHcaOptionData : IAtomEncoderOprionDataParam {
		//---------------------------------------------
		// 変数
		//---------------------------------------------

		/// <summary>品質</summary>
		public VellaNia.BrireRen.Audio.Media.IO.HCA.Quality Quality;

		/// <summary>カットオフ</summary>
		public int Cutoff;

		/// <summary>品質リミット</summary>
		public bool QualityLimit;

		//---------------------------------------------
		// 関数
		//---------------------------------------------
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AtomEncoderHcaOptionData( VellaNia.BrireRen.Audio.Media.IO.HCA.Quality quality , int cutoff , bool qualityLimit ) {
			Quality = quality;
			Cutoff = cutoff;
			QualityLimit = qualityLimit;
		}
	}
}
