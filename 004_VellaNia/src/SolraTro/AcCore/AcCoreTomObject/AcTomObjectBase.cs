using System.Collections.Generic;

namespace VellaNia.SolraTro.AcCore.AcCoreTomObject 
{
	/// <summary>
	/// 構成要素の基底クラス
	/// AcTomCue/AcTomSynthesize(ブロックシーケンス)/AcTomSequence/AcTomTrack/AcTomBlock/AcTomWaveformInfo/AcTomSynth にて使用
	/// </summary>
	public class AcTomObjectBase
	{
        #region メンバ変数
        /// <summary>
        /// オブジェクト(<see cref="AcTomCue"></see>/<see cref="AcTomSynthesize"></see>(ブロックシーケンス)/<see cref="AcTomSequence"></see>/<see cref="AcTomTrack"></see>/<see cref="AcTomBlock"></see>/<see cref="AcTomWaveformInfo"></see>/<see cref="AcTomSynth"></see>)の長さを格納する
        /// </summary>
		ulong length = 0;
		
		/// <summary>
		/// オブジェクト(<see cref="AcTomCue"></see>/<see cref="AcTomSynthesize"></see>(ブロックシーケンス)/<see cref="AcTomSequence"></see>/<see cref="AcTomTrack"></see>/<see cref="AcTomBlock"></see>/<see cref="AcTomWaveformInfo"></see>/<see cref="AcTomSynth"></see>)
		/// がCueかどうかを判断するフラグ
		/// </summary>
		bool isCue = false;
		
		/// <summary>
		/// <see cref="AcTomSynth"></see>で使用するパラメータを格納する
		/// </summary>
		float variable = 0.0f;
		
		/// <summary>
		/// <see cref="AcTomSynth"></see>で使用するパラメータ(ActionTrackで使用)を格納する
		/// </summary>
		AcTomStringValue trackStringValue;
        #endregion

		/// <summary>
		/// オブジェクト(<see cref="AcTomCue"></see>/<see cref="AcTomSynthesize"></see>(ブロックシーケンス)/<see cref="AcTomSequence"></see>/<see cref="AcTomTrack"></see>/<see cref="AcTomBlock"></see>/<see cref="AcTomWaveformInfo"></see>/<see cref="AcTomSynth"></see>)
		/// に紐づく子要素の格納先
		/// </summary>
		List< AcTomObjectBase > tmpChildList = new List< AcTomObjectBase >();

        #region プロパティ
        /// <summary>
        /// オブジェクト(<see cref="AcTomCue"></see>/<see cref="AcTomSynthesize"></see>(ブロックシーケンス)/<see cref="AcTomSequence"></see>/<see cref="AcTomTrack"></see>/<see cref="AcTomBlock"></see>/<see cref="AcTomWaveformInfo"></see>/<see cref="AcTomSynth"></see>)
        /// の長さを取得/設定する
        /// </summary>
        public ulong Length
        {
            // CalculateLenght reads a referenced item's Length of ulong.MaxValue as a waveform
            // with no set length and as endless playback. That value is therefore reserved, and
            // the default here is 0.
            get { return this.length; }
            set { this.length = value; }
        }
		
		/// <summary>
		/// <see cref="isCue"></see>を取得/設定する
		/// </summary>
		public bool IsCue
		{
			// IsCue is only a flag kept on the object. Nothing in this class changes behaviour
			// based on it.
			get { return this.isCue; }
			set { this.isCue = value; }
		}

		/// <summary>
		/// オブジェクト(<see cref="AcTomCue"></see>/<see cref="AcTomSynthesize"></see>(ブロックシーケンス)/<see cref="AcTomSequence"></see>/<see cref="AcTomTrack"></see>/<see cref="AcTomBlock"></see>/<see cref="AcTomWaveformInfo"></see>/<see cref="AcTomSynth"></see>)
		/// に紐づく子要素の格納先を取得/設定する
		/// </summary>
		public List< AcTomObjectBase > TmpChildList
		{
			// The default is an empty list, so CheckCircuitStructure can enumerate it without a
			// null check. The setter swaps the whole list, so holders of the old reference keep
			// seeing the old contents.
			get { return this.tmpChildList; }
			set { this.tmpChildList = value; }
		}
		
		/// <summary>
		/// <see cref="AcTomSynth"></see>で使用するパラメータを取得/設定する
		/// </summary>
		public float Variable
		{
			// Variable defaults to 0.0f.
			set{ variable = value; }
			get{ return variable; }
		}
		
		/// <summary>
		/// <see cref="AcTomSynth"></see>で使用するパラメータ(ActionTrackで使用)を取得/設定する
		/// </summary>
		public AcTomStringValue TrackStringValue
		{
			// TrackStringValue stays null until assigned.
			set{ trackStringValue = value; }
			get{ return trackStringValue; }
		}

		/// <summary>
		/// OrcaのIndexを格納する
		/// デフォルトは0x7FFFFFFF
		/// </summary>
		int orcaIndex = 0x7FFFFFFF;
		/// <summary>
		/// OrcaのIndexを取得/設定する
		/// </summary>
		public int OrcaIndex
		{
			// OrcaIndex defaults to int.MaxValue (0x7FFFFFFF), so an unassigned index is distinct
			// from index 0 and must be tested against int.MaxValue.
			get{ return orcaIndex; }
			set{ orcaIndex = value; }
		}
        #endregion
    }
}
