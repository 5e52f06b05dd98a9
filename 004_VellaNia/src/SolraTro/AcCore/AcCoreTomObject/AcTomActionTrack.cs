using System;

namespace VellaNia.SolraTro.AcCore.AcCoreTomObject
{
	/// <summary>
	/// <see cref = "AcTomBlock" />で使用するアクショントラック
	/// (<see cref="AcTomTrackBase"/>を継承)
	/// </summary>
	public class AcTomActionTrack : AcTomTrackBase
	{
        /// <summary>
        /// 再生時のパラメータ
        /// </summary>
		public enum EnumParameterType
		{
			/// <summary>
			/// 未選択
			/// </summary>
			non = 0,

			/// <summary>
			/// AISAC
			/// </summary>
			aisac = 1,

			/// <summary>
			/// ボリューム(dB)
			/// </summary>
			volume = 2,

			/// <summary>
			/// ピッチ(Tone)
			/// </summary>
			pitch = 3,

			/// <summary>
			/// プライオリティ
			/// </summary>
			priority = 4,

			/// <summary>
			/// プレディレイ
			/// </summary>
			pre_delay_time = 5,

			/// <summary>
			/// 再生レート(%)
			/// </summary>
			playback_ratio = 6,

			/// <summary>
			/// ローパスフィルタ(Hz)
			/// </summary>
			bandpass_hi = 7,

			/// <summary>
			/// ハイパスフィルタ(Hz)
			/// </summary>
			bandpass_low = 8,

			/// <summary>
			/// ビークウェットフィルター周波数(Hz)
			/// </summary>
			biquad_freq = 9,

			/// <summary>
			/// ビークウェットフィルタ-Q値
			/// </summary>
			biquad_q = 10,

			/// <summary>
			/// ビークウェットフィルタ-ゲイン(dB)
			/// </summary>
			biquad_gain = 11,

			/// <summary>
			/// 3Dパンニング音源角度(°)
			/// </summary>
			pan3d_angle = 12,

			/// <summary>
			/// 3Dパンニング音源音量(dB)
			/// </summary>
			pan3d_volume = 13,

			/// <summary>
			/// 3Dパンニング音源距離
			/// </summary>
			pan3d_interior_distance = 14,

			/// <summary>
			/// 3Dパンニング音量ミックスボリューム
			/// </summary>
			pan3d_mixdown_center = 15,

			/// <summary>
			/// 3Dパンニング音源LFE
			/// </summary>
			pan3d_mixdown_lfe = 16,

			/// <summary>
			/// EGアタック
			/// </summary>
			eg_attack = 17,

			/// <summary>
			/// EGリリース
			/// </summary>
			eg_release = 18,

			/// <summary>
			/// バス-0センド
			/// </summary>
			bus_0_send = 19,

			/// <summary>
			/// バス-1センド
			/// </summary>
			bus_1_send = 20,

			/// <summary>
			/// バス-2センド
			/// </summary>
			bus_2_send = 21,

			/// <summary>
			/// バス-3センド
			/// </summary>
			bus_3_send = 22,

			/// <summary>
			/// バス-4センド
			/// </summary>
			bus_4_send = 23,

			/// <summary>
			/// バス-5センド
			/// </summary>
			bus_5_send = 24,

			/// <summary>
			/// バス-6センド
			/// </summary>
			bus_6_send = 25,

			/// <summary>
			/// バス-7センド
			/// </summary>
			bus_7_send = 26,

			/// <summary>
			/// AISAC-0
			/// </summary>
			aisac_0 = 27,

			/// <summary>
			/// AISAC-1
			/// </summary>
			aisac_1 = 28,

			/// <summary>
			/// AISAC-2
			/// </summary>
			aisac_2 = 29,

			/// <summary>
			/// AISAC-3
			/// </summary>
			aisac_3 = 30,

			/// <summary>
			/// AISAC-4
			/// </summary>
			aisac_4 = 31,

			/// <summary>
			/// AISAC-5
			/// </summary>
			aisac_5 = 32,

			/// <summary>
			/// AISAC-6
			/// </summary>
			aisac_6 = 33,

			/// <summary>
			/// AISAC-7
			/// </summary>
			aisac_7 = 34,

			/// <summary>
			/// AISAC-8
			/// </summary>
			aisac_8 = 35,

			/// <summary>
			/// AISAC-9
			/// </summary>
			aisac_9 = 36,

			/// <summary>
			/// AISAC-10
			/// </summary>
			aisac_10 = 37,

			/// <summary>
			/// AISAC-11
			/// </summary>
			aisac_11 = 38,

			/// <summary>
			/// AISAC-12
			/// </summary>
			aisac_12 = 39,

			/// <summary>
			/// AISAC-13
			/// </summary>
			aisac_13 = 40,

			/// <summary>
			/// AISAC-14
			/// </summary>
			aisac_14 = 41,

			/// <summary>
			/// AISAC-15
			/// </summary>
			aisac_15 = 42,

			/// <summary>
			/// ドライ信号L-5.1
			/// </summary>
			dry_send_l = 43,

			/// <summary>
			/// ドライ信号R-5.1
			/// </summary>
			dry_send_r = 44,

			/// <summary>
			/// ドライ信号SL-5.1
			/// </summary>
			dry_send_sl = 45,

			/// <summary>
			/// ドライ信号SR-5.1
			/// </summary>
			dry_send_sr = 46,

			/// <summary>
			/// ドライ信号CENTER-5.1
			/// </summary>
			dry_send_center = 47,

			/// <summary>
			/// ドライ信号LFE-5.1
			/// </summary>
			dry_send_lfe = 48,

			/// <summary>
			/// ドライ信号Ext1
			/// </summary>
			dry_send_ex1 = 49,

			/// <summary>
			/// ドライ信号Ext2
			/// </summary>
			dry_send_ex2 = 50,

			/// <summary>
			/// スプレッド
			/// </summary>
			pan_spread = 51,
		}

		/// <summary>
		/// アクショントラックのターゲットタイプ
		/// </summary>
		public enum enum_TargetType
		{
			/// <summary>
			/// 未選択
			/// </summary>
			non = 0,

			/// <summary>
			/// キューID
			/// </summary>
			cue = 1,

			/// <summary>
			/// カテゴリ
			/// </summary>
			category = 2,

			/// <summary>
			/// DSPスナップショット
			/// </summary>
			dspSnapshot = 3,

			/// <summary>
			/// DSPバス
			/// </summary>
			dspBus = 4,

			/// <summary>
			/// ゲームパラメータ
			/// </summary>
			gameVariable = 5,

			/// <summary>
			/// プレーヤ
			/// </summary>
			player = 6,

			/// <summary>
			/// ハプティック
			/// </summary>
			haptic = 7,
		}

		/// <summary>
		/// Actionトラックの影響範囲
		/// </summary>
		public enum enum_ScopeType
		{
			/// <summary>
			/// グローバル
			/// </summary>
			global = 0,

			/// <summary>
			/// サウンドオブジェクト
			/// </summary>
			soundObj = 1,

			/// <summary>
			/// ローカルサウンドオブジェクト
			/// </summary>
			localSoundObj = 2,
		}


        /// <summary>
        /// TargetType defaults to non (0), meaning no target has been chosen. TargetId, TargetName
        /// and TargetAcbName describe the target alongside it.
        /// </summary>
        enum_TargetType targetType = enum_TargetType.non;
		/// <summary>
		/// ターゲットタイプを取得/設定する
		/// </summary>
		public enum_TargetType TargetType
		{
			get { return this.targetType; }
			set { this.targetType = value; }
		}

		/// <summary>
		/// ターゲットインデックスを格納する
		/// </summary>
		int targetTrackIndex = 0;
		/// <summary>
		/// ターゲットトラックIDを取得/設定する
		/// </summary>
		public int TargetTrackIndex
		{
			// TargetTrackIndex defaults to 0. Unlike TargetId, an unset index cannot be told apart
			// from an explicit 0 by its value.
			get { return this.targetTrackIndex; }
			set { this.targetTrackIndex = value; }
		}

		/// <summary>
		/// ターゲット名(上記Type内のname)を格納する
		/// </summary>
		string targetName = string.Empty;
		/// <summary>
		/// ターゲット名(上記Type内のname)を取得/設定する
		/// </summary>
		public string TargetName
		{
			// TargetName starts empty, not null.
			get { return this.targetName; }
			set { this.targetName = value; }
		}

		/// <summary>
		/// ターゲットID(上記Type内のid)を格納する
		/// 初期値は0xFFFFFFFF
		/// </summary>
		uint targetId = uint.MaxValue;
		/// <summary>
		/// ターゲットIDを取得/設定する
		/// </summary>
		public uint TargetId
		{
			// TargetId stays at uint.MaxValue until a target is assigned, and that value marks it
			// as unset.
			get { return this.targetId; }
			set { this.targetId = value; }
		}


        /// <summary>
        /// Scope defaults to global (0).
        /// </summary>
        enum_ScopeType scope = enum_ScopeType.global;
		/// <summary>
		/// Actionトラックの影響範囲
		/// </summary>
		public enum_ScopeType Scope
		{
			get { return scope; }
			set { scope = value; }
		}
		
		/// <summary>
		/// ターゲットのACB名を格納する
		/// </summary>
		string targetAcbName = string.Empty;
		/// <summary>
		/// ターゲットのACB名を取得/設定する
		/// </summary>
		public string TargetAcbName
		{
			// TargetAcbName starts empty, not null.
			get { return this.targetAcbName; }
			set { this.targetAcbName = value; }
		}
		
		/// <summary>
		/// 検索キーを格納
		/// </summary>
		Guid uniqId;
		/// <summary>
		/// 検索キーを取得/設定する
		/// </summary>
		public Guid UniqId
		{
			// Guid is a value type, so UniqId is copied on every get and set and is never null.
			set{ this.uniqId = value; }
			get{ return this.uniqId; }
		}
	}
}
