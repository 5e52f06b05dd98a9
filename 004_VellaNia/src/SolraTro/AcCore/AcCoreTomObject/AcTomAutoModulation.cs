using System;

namespace VellaNia.SolraTro.AcCore.AcCoreTomObject 
{
	/// <summary>
	/// <see cref="AcTomAisac"/>に格納される
    /// AISACの自動モジュレーションの内容を格納する
	/// </summary>
	class AcTomAutoModulation
	{
		/// <summary>
		/// AISACのタイプ
		/// </summary>
		public enum EnumType
		{
			/// <summary>
			/// ワンショット
			/// </summary>
			OneShot = 0,

			/// <summary>
			/// ループ(連続)
			/// </summary>
			Loop = 1,
		}

		/// <summary>
		/// AISACのトリガー
		/// </summary>
		public enum EnumTriggerType
		{
			/// <summary>
			/// スタート同期(再生開始と同時に開始)
			/// </summary>
			Start = 0,

			/// <summary>
			/// キーオン同期(キーオンと同時に開始)
			/// </summary>
			Key = 1,
		}


		/// <summary>
		/// The default type is Loop, not the enum's zero member OneShot.
		/// </summary>
		EnumType type = EnumType.Loop;
		/// <summary>
		/// AISACのタイプを取得/設定する
		/// </summary>
		internal EnumType Type
		{
			get { return this.type; }
			set { this.type = value; }
		}


		/// <summary>
		/// The default trigger is Start (0).
		/// </summary>
		EnumTriggerType triggerType = EnumTriggerType.Start;
		/// <summary>
		/// AISACのトリガーを取得/設定する
		/// </summary>
		internal EnumTriggerType TriggerType
		{
			get { return this.triggerType; }
			set { this.triggerType = value; }
		}


		/// <summary>
		/// AISACの時間を格納する
		/// 初期値は1000
		/// </summary>
		uint time = 1000;
		/// <summary>
		/// AISACの時間を取得/設定する
		/// </summary>
		public uint Time
		{
			// Time defaults to 1000.
			set { time = value; }
			get { return time; }
		}


		/// <summary>
		/// AISACの同期を格納する
		/// 初期値は0xFFFFFFFF(未設定)
		/// </summary>
		uint key = uint.MaxValue;
		/// <summary>
		/// AISACの同期を取得/設定する
		/// </summary>
		public uint Key
		{
			// Key stays at uint.MaxValue until assigned, and that value marks it as unset.
			set { key = value; }
			get { return key; }
		}
	};
}
