using System.Xml.Serialization;
using System;
using VellaNia;

namespace VellaNia.SolraTro.AcCore.AcCoreTomObject
{
	#region classes

	//--- AcOoCueSynth ------------------------------
	/// <summary>
	/// オブジェクトインスタンス：Cue合成ブロック
	/// </summary>
	[Serializable]
	public class AcOoCueSynth
	{
		//--- Property ----

		#region ブロック有効状態
		/// <summary>
		/// ブロック有効フラグ
		/// </summary>
		public bool VolumeEnableFlag
		{
			// Every block enable flag defaults to true. Levels such as Volume, BiquadGain,
			// Pan3dVolume and BusSend0 default to 1.0. Offsets, random ranges and times default to
			// 0.
			get { return volumeEnableFlag; }
			set { volumeEnableFlag = value; }
		}

		/// <summary>
		/// ボリューム調整
		/// </summary>
		public float Volume
		{
			get { return volume; }
			set { volume = value; }
		}

		/// <summary>
		/// ランダムボリューム
		/// </summary>
		public float VolumeRnd
		{
			get { return volumeRnd; }
			set { volumeRnd = value; }
		}

		/// <summary>
		/// ブロック有効フラグ
		/// </summary>
		public bool VoicePriorityEnableFlag
		{
			get { return voicePriorityEnableFlag; }
			set { voicePriorityEnableFlag = value; }
		}

		/// <summary>
		/// 発音優先度
		/// </summary>
		public float VoicePriority
		{
			get { return voicePriority; }
			set { voicePriority = value; }
		}

		/// <summary>
		/// 発音優先度タイプ
		/// </summary>
		public EnumVoicePriorityType VoicePriorityType
		{
			// Defaults to LastPriority, the member with value 0.
			get { return voicePriorityType; }
			set { voicePriorityType = value; }
		}

		/// <summary>
		/// 確率（1/nx100）
		/// </summary>
		public bool ProbabilityEnableFlag
		{
			get { return probabilityEnableFlag; }
			set { probabilityEnableFlag = value; }
		}

		/// <summary>
		/// ブロック有効フラグ
		/// </summary>
		public bool PitchEnableFlag
		{
			get { return pitchEnableFlag; }
			set { pitchEnableFlag = value; }
		}

		/// <summary>
		/// ピッチベンド（Cent値）
		/// </summary>
		public float Pitch
		{
			get { return pitch; }
			set { pitch = value; }
		}

		/// <summary>
		/// ピッチベンド（Cent値）ランダム
		/// </summary>
		public float PitchRnd
		{
			get { return pitchRnd; }
			set { pitchRnd = value; }
		}

		/// <summary>
		/// ブロック有効フラグ
		/// </summary>
		public bool BiquadEnableFlag
		{
			get { return biquadEnableFlag; }
			set { biquadEnableFlag = value; }
		}

		/// <summary>
		/// Biquadタイプ
		/// </summary>
		public EnumBiquadType BiquadType
		{
			// Defaults to Off, value 0, even though BiquadEnableFlag defaults to true.
			get { return biquadType; }
			set { biquadType = value; }
		}

		/// <summary>
		/// Biquadカットオフ
		/// </summary>
		public float BiquadCof
		{
			get { return biquadCof; }
			set { biquadCof = value; }
		}

		/// <summary>
		/// Biquadカットオフランダム
		/// </summary>
		public float BiquadCofRnd
		{
			get { return biquadCofRnd; }
			set { biquadCofRnd = value; }
		}

		/// <summary>
		/// BiquadQ
		/// </summary>
		public float BiquadQ
		{
			get { return biquadQ; }
			set { biquadQ = value; }
		}

		/// <summary>
		/// Biquad QRnd
		/// </summary>
		public float BiquadQRnd
		{
			get { return biquadQRnd; }
			set { biquadQRnd = value; }
		}

		/// <summary>
		/// Master to BiquadFilter In
		/// </summary>
		public float BiquadGain
		{
			get { return biquadGain; }
			set { biquadGain = value; }
		}

		/// <summary>
		/// ブロック有効フラグ
		/// </summary>
		public bool BandPassEnableFlag
		{
			get { return bandPassEnableFlag; }
			set { bandPassEnableFlag = value; }
		}

		/// <summary>
		/// BandPass Hiカットオフ周波数
		/// </summary>
		public float BandPassHi
		{
			// BandPassHi defaults to 1.0 and BandPassLow to 0.
			get { return bandPassHi; }
			set { bandPassHi = value; }
		}

		/// <summary>
		/// BandPass Loカットオフ周波数
		/// </summary>
		public float BandPassLow
		{
			get { return bandPassLow; }
			set { bandPassLow = value; }
		}

		/// <summary>
		/// ブロック有効フラグ
		/// </summary>
		public bool EgEnableFlag
		{
			get { return egEnableFlag; }
			set { egEnableFlag = value; }
		}

		/// <summary>
		/// エンベロープアタック時間（ミリ秒）
		/// </summary>
		public float EgAttackTimeMs
		{
			get { return egAttackTimeMs; }
			set { egAttackTimeMs = value; }
		}

		/// <summary>
		/// エンベロープホールド時間（ミリ秒）
		/// </summary>
		public float EgHoldTimeMs
		{
			get { return egHoldTimeMs; }
			set { egHoldTimeMs = value; }
		}

		/// <summary>
		/// エンベロープデケイ時間（ミリ秒）
		/// </summary>
		public float EgDecayTimeMs
		{
			get { return egDecayTimeMs; }
			set { egDecayTimeMs = value; }
		}

		/// <summary>
		/// エンベロープサスティンレベル
		/// </summary>
		public float EgSustainLevel
		{
			// EgSustainLevel defaults to 1.0, while all envelope times default to 0 ms.
			get { return egSustainLevel; }
			set { egSustainLevel = value; }
		}

		/// <summary>
		/// エンベロープリリース時間（ミリ秒）
		/// </summary>
		public float EgReleaseTimeMs
		{
			get { return egReleaseTimeMs; }
			set { egReleaseTimeMs = value; }
		}

		/// <summary>
		/// ブロック有効フラグ
		/// </summary>
		public bool PanEnableFlag
		{
			get { return panEnableFlag; }
			set { panEnableFlag = value; }
		}

		/// <summary>
		/// パンタイプ
		/// </summary>
		public virtual EnumPanType PanType
		{
			// Virtual, so a derived synth can change how the pan type is read or stored. Defaults
			// to Pan3D, value 0.
			get { return panType; }
			set { panType = value; }
		}

		/// <summary>
		/// パン３Ｄボリューム
		/// </summary>
		public float Pan3dVolume
		{
			get { return pan3dVolume; }
			set { pan3dVolume = value; }
		}

		/// <summary>
		/// パン３Ｄ角度（仰角）
		/// </summary>
		public float Pan3dAngle
		{
			get { return pan3dAngle; }
			set { pan3dAngle = value; }
		}

		/// <summary>
		/// パン３Ｄ角度ランダム（仰角）
		/// </summary>
		public float Pan3dAngleRnd
		{
			get { return pan3dAngleRnd; }
			set { pan3dAngleRnd = value; }
		}

		/// <summary>
		/// パン３Ｄ距離
		/// </summary>
		public float Pan3dDistance
		{
			get { return pan3dDistance; }
			set { pan3dDistance = value; }
		}

		/// <summary>
		/// パン３Ｄ距離ランダム
		/// </summary>
		public float Pan3dDistanceRnd
		{
			get { return pan3dDistanceRnd; }
			set { pan3dDistanceRnd = value; }
		}

		/// <summary>
		/// パン３ＤセンターSEND
		/// </summary>
		public float Pan3dSendCenter
		{
			get { return pan3dSendCenter; }
			set { pan3dSendCenter = value; }
		}

		/// <summary>
		/// パン３ＤＬＦＥSEND
		/// </summary>
		public float Pan3dSendLFE
		{
			get { return pan3dSendLFE; }
			set { pan3dSendLFE = value; }
		}

		/// <summary>
		/// ポス３Ｄボリューム
		/// </summary>
		public float Pos3dVolume
		{
			get { return pos3dVolume; }
			set { pos3dVolume = value; }
		}

		/// <summary>
		/// ポス３Ｄ内部透過角度（度数法）
		/// </summary>
		public float Pos3dInsideAngle
		{
			get { return pos3dInsideAngle; }
			set { pos3dInsideAngle = value; }
		}

		/// <summary>
		/// ポス３Ｄ外部透過角度（度数法）
		/// </summary>
		public float Pos3dOutsideAngle
		{
			get { return pos3dOutsideAngle; }
			set { pos3dOutsideAngle = value; }
		}

		#region 編集バグ #1544 対応
		/// <summary>
		/// Pos3D 音の最小距離
		/// </summary>
		public virtual float Pos3dDistanceMin
		{
			// Virtual, like Pos3dDistanceMax. Both default to 0 until they are set.
			get { return pos3dDistanceMin; }
			set { pos3dDistanceMin = value; }
		}

		/// <summary>
		/// Pos3D 音の最大距離
		/// </summary>
		public virtual float Pos3dDistanceMax
		{
			get { return pos3dDistanceMax; }
			set { pos3dDistanceMax = value; }
		}
		#endregion

		/// <summary>
		/// ポス３Ｄドップラ係数
		/// </summary>
		public float Pos3dDopplerCoefficient
		{
			get { return pos3dDopplerCoefficient; }
			set { pos3dDopplerCoefficient = value; }
		}

		/// <summary>
		/// AISAC制御オブジェクトインスタンス
		/// </summary>
		public AcOoAisacControl Pos3dAisacControl
		{
			// Null until assigned; Pos3dAisacControlAngle starts null as well.
			get { return pos3dAisacControl; }
			set { pos3dAisacControl = value; }
		}

		/// <summary>
		/// AISAC制御オブジェクトインスタンス
		/// </summary>
		public AcOoAisacControl Pos3dAisacControlAngle
		{
			get { return pos3dAisacControlAngle; }
			set { pos3dAisacControlAngle = value; }
		}

		/// <summary>
		/// ブロック有効フラグ
		/// </summary>
		public bool BusSendEnableFlag
		{
			get { return busSendEnableFlag; }
			set { busSendEnableFlag = value; }
		}

		/// <summary>
		/// Bus#0出力センド
		/// </summary>
		public float BusSend0
		{
			// Bus #0 defaults to 1.0 and buses #1 to #7 default to 0, so a new instance sends only
			// to bus #0.
			get { return busSend0; }
			set { busSend0 = value; }
		}

		/// <summary>
		/// Bus#1出力センド
		/// </summary>
		public float BusSend1
		{
			get { return busSend1; }
			set { busSend1 = value; }
		}

		/// <summary>
		/// Bus#2出力センド
		/// </summary>
		public float BusSend2
		{
			get { return busSend2; }
			set { busSend2 = value; }
		}

		/// <summary>
		/// Bus#3出力センド
		/// </summary>
		public float BusSend3
		{
			get { return busSend3; }
			set { busSend3 = value; }
		}

		/// <summary>
		/// Bus#4出力センド
		/// </summary>
		public float BusSend4
		{
			get { return busSend4; }
			set { busSend4 = value; }
		}

		/// <summary>
		/// Bus#5出力センド
		/// </summary>
		public float BusSend5
		{
			get { return busSend5; }
			set { busSend5 = value; }
		}

		/// <summary>
		/// Bus#6出力センド
		/// </summary>
		public float BusSend6
		{
			get { return busSend6; }
			set { busSend6 = value; }
		}

		/// <summary>
		/// Bus#7出力センド
		/// </summary>
		public float BusSend7
		{
			get { return busSend7; }
			set { busSend7 = value; }
		}

		/// <summary>
		/// ミュートフラグ
		/// </summary>
		public bool MuteFlag
		{
			get { return muteFlag; }
			set { muteFlag = value; }
		}

		/// <summary>
		/// 発音遅延時間（ミリ秒）
		/// </summary>
		public float PreDelayTime
		{
			get { return preDelayTime; }
			set { preDelayTime = value; }
		}

		/// <summary>
		/// 発音遅延時間（ミリ秒）
		/// </summary>
		public float PreDelayTimeRnd
		{
			get { return preDelayTimeRnd; }
			set { preDelayTimeRnd = value; }
		}

		#endregion
		//--- Variable ----

		#region ブロック有効状態
		private bool volumeEnableFlag = true;
		/// <summary>
		/// [Serializable] lets runtime serializers store these private fields by name, so renaming
		/// a field changes the stored form.
		/// </summary>
		private float volume = 1.000f;
		private float volumeRnd;

		private bool voicePriorityEnableFlag = true;
		private float voicePriority;
		private EnumVoicePriorityType voicePriorityType;

		/// <summary>
		/// Only the enable flag is kept for probability; this class stores no probability value.
		/// </summary>
		private bool probabilityEnableFlag = true;

		private bool pitchEnableFlag = true;
		private float pitch;
		private float pitchRnd;

		private bool biquadEnableFlag = true;
		public EnumBiquadType biquadType;
		private float biquadCof = 1.000f;
		private float biquadCofRnd;
		private float biquadQ = 1.000f;
		private float biquadQRnd;
		private float biquadGain = 1.000f;

		private bool bandPassEnableFlag = true;
		private float bandPassHi = 1.000f;
		private float bandPassLow;

		private bool egEnableFlag = true;
		private float egAttackTimeMs;
		private float egHoldTimeMs;
		private float egDecayTimeMs;
		private float egSustainLevel = 1.000f;
		private float egReleaseTimeMs;

		private bool panEnableFlag = true;
		private EnumPanType panType;
		private float pan3dVolume = 1.000f;
		private float pan3dAngle;
		private float pan3dAngleRnd;
		private float pan3dDistance = 1.000f;
		private float pan3dDistanceRnd;
		private float pan3dSendCenter = 1.000f;
		private float pan3dSendLFE = 1.000f;
		private float pos3dVolume = 1.000f;
		private float pos3dInsideAngle = 1.000f;
		private float pos3dOutsideAngle = 1.000f;
		private float pos3dDistanceMin;
		private float pos3dDistanceMax;
		private float pos3dDopplerCoefficient;
		private AcOoAisacControl pos3dAisacControl;
		private AcOoAisacControl pos3dAisacControlAngle;

		private bool busSendEnableFlag = true;
		private float busSend0 = 1.000f;
		private float busSend1, busSend2, busSend3, busSend4, busSend5, busSend6, busSend7;

		/// <summary>
		/// muteFlag defaults to false, so a new instance is not muted.
		/// </summary>
		private bool muteFlag;
		private float preDelayTime;
		private float preDelayTimeRnd;

		#endregion
		#region public Type

		/// <summary>
		/// Biquadタイプ
		/// </summary>
		public enum EnumBiquadType : int
		{
			/// <summary>
			/// OFF
			/// </summary>
			Off = 0,

			/// <summary>
			/// LowPass
			/// </summary>
			LowPass = 1,

			/// <summary>
			/// HighPass
			/// </summary>
			HiPass = 2,

			/// <summary>
			/// Notch
			/// </summary>
			Notch = 3,

			/// <summary>
			/// LowShelf
			/// </summary>
			LowShelf = 4,

			/// <summary>
			/// HighShelf
			/// </summary>
			HiSelf = 5,

			/// <summary>
			/// PeaqingEQ
			/// </summary>
			PeaqingEQ = 6
		}

		/// <summary>
		/// パンタイプ
		/// </summary>
		public enum EnumPanType : int
		{
			/// <summary>
			/// ３Ｄパン
			/// </summary>
			Pan3D = 0,

			/// <summary>
			/// ３Ｄポジショニング
			/// </summary>
			Position3d = 1
		}

		/// <summary>
		/// 発音優先度タイプ
		/// </summary>
		public enum EnumVoicePriorityType : int
		{
			/// <summary>
			/// 後発音優先
			/// </summary>
			LastPriority = 0,

			/// <summary>
			/// 先発音優先
			/// </summary>
			FirstPriority = 1
		}

		#endregion
		#region public CueSynth

		/// <summary>
		/// 継承先でそれが Cue か Track かを返すプロパティ。
		/// </summary>
		[XmlIgnore]
		public virtual bool IsCue
		{
			// Returns true for this base class; a derived type can override it. XmlIgnore keeps
			// XmlSerializer from writing or reading it.
			get { return true; }
		}

		#endregion
	}

	//--- AcOoAisacControl ----------------------
	/// <summary>
	/// オブジェクトインスタンス：AISAC制御設定
	/// </summary>
	[Serializable]
	public class AcOoAisacControl
	{
		//--- Property ----

		/// <summary>
		/// AISACコントロールID
		/// </summary>
		public uint ControlId
		{
			// ControlId is 0 until it is set.
			get { return aisacControlId; }
			set { aisacControlId = value; }
		}

		//--- Variable ----

		private uint aisacControlId;
	}

	//--- AcOoDspFxBase -------------------------
	/// <summary>
	/// オブジェクトインスタンス：ＤＳＰエフェクトインスタンスベース
	/// </summary>
	[Serializable]
	public class AcOoDspFxBase
	{
	}

	#endregion
}
