using System;
using System.Collections.Generic;

namespace VellaNia.SolraTro.AcCore.AcCoreTomObject
{
	/// <summary>
	/// AISACで使用する定数
	/// </summary>
	public class AcTomAisacDefines
	{
		/// <summary>
		/// AISACコントロールの定数
		/// </summary>
		public const int AisacControlBaseId = 1000;

		/// <summary>
		/// オートメーションの定数
		/// </summary>
		public const int AisacAutomationBaseId = 2000;

		/// <summary>
		/// オートモジュレーションの定数
		/// </summary>
		public const int AisacAutoModulationBaseId = 3000;
	}
	
	/// <summary>
	/// AISACコントロールの登録を行う
	/// </summary>
	public class AcTomAisacControl
	{
		/// <summary>
		/// AISACコントロール名を格納する
		/// 初期値は"-"
		/// </summary>
		string name = "-";
		/// <summary>
		/// AISACコントロール名を取得/設定する
		/// </summary>
		public string Name
		{
			// Name defaults to "-", not an empty string, so a check for an unnamed control must
			// compare against "-".
			set { name = value; }
			get { return name; }
		}
		
		/// <summary>
		/// AISACコントロールIDを格納する
		/// </summary>
		ushort id;
		/// <summary>
		/// AISACコントロールIDを取得/設定する
		/// </summary>
		public ushort Id
		{
			// Id defaults to 0. The unset marker for AcTomAisac.ControlId is 0xFFFF instead.
			set{ id = value; }
			get{ return id; }
		}
	}	
	
	/// <summary>
	/// AISACの実体が格納される
	/// <see cref="AcTomBlock"/>に格納される
	/// </summary>
	public class AcTomAisac
	{
		/// <summary>
		/// AISACの参照設定
		/// </summary>
		public enum EnumAisacReferenceType
		{
			/// <summary>
			/// ローカル(Synth)
			/// </summary>
			CueLocal,
			
			/// <summary>
			/// グローバル(Acfのコントロールリストから選択)
			/// </summary>
			Global,
			
			/// <summary>
			/// 参照(Cue名を記載する事で、他Cueを参照する)
			/// </summary>
			Reference,
		}
		
		/// <summary>
		/// AISACタイプ
		/// </summary>
		public enum EnumAisacType
		{
			/// <summary>
			/// AISAC
			/// </summary>
			Aisac = 0,
			
			/// <summary>
			/// オートメーション
			/// </summary>
			Automation = 1,
		}
		
		/// <summary>
		/// 検索キーを格納する
		/// </summary>
		Guid uniqId;
		/// <summary>
		/// 検索キーを取得/設定する
		/// </summary>
		public Guid UniqId
		{
			set{ uniqId = value; }
			get{ return uniqId; }
		}
		
		/// <summary>
		/// AISACタイプを格納する
		/// </summary>
		byte type;
		/// <summary>
		/// AISACタイプを取得/設定する
		/// </summary>
		public byte Type
		{
			// Type is stored as a byte rather than EnumAisacType, so callers must convert it. Its
			// default of 0 matches EnumAisacType.Aisac.
			get { return this.type; }
			set { this.type = value; }
		}
		
		/// <summary>
		/// AISACで使用するカーブの格納先
		/// </summary>
		List<AcTomGraph> graphList = new List<AcTomGraph>();
		/// <summary>
		/// AISACで使用するカーブ情報を取得/設定する
		/// </summary>
		internal List<AcTomGraph> GraphList
		{
			// GraphList is internal, and it starts as an empty list rather than null.
			set{ graphList = value; }
			get{ return graphList; }
		}
		
		/// <summary>
		/// AISAC名を格納する
		/// </summary>
		string name = string.Empty;
		/// <summary>
		/// AISAC名を取得/設定する
		/// </summary>
		public string Name
		{
			// Name starts empty, not null.
			set{ name = value; }
			get{ return name; }
		}
		
		/// <summary>
		/// AISACコントロールIDを格納する
		/// 初期値は0xFFFF
		/// </summary>
		ushort controlId = 0xFFFF;
		/// <summary>
		/// AISACコントロールIDを取得/設定する
		/// </summary>
		public ushort ControlId
		{
			// ControlId stays at 0xFFFF until a control is assigned, and that value marks it as
			// unset.
			set { controlId = value; } 
			get { return controlId; }
		}
		
		/// <summary>
		/// ランダム範囲を格納する
		/// </summary>
		float randomRange = 0;
		/// <summary>
		/// ランダム範囲を取得/設定する
		/// </summary>
		public float RandomRange
		{
			// RandomRange defaults to 0.
			set { randomRange = value; }
			get { return randomRange; }
		}
		
		/// <summary>
		/// AISAC初期値を格納する
		/// </summary>
		float aisacValue = 0.0f;
		/// <summary>
		/// AISAC初期値を取得/設定する
		/// </summary>
		public float AisacValue
		{
			get { return this.aisacValue; }
			set { this.aisacValue = value; }
		}
		
		/// <summary>
		/// グラフコントロールの開始値を格納する
		/// デフォルトは0
		/// </summary>
		float aisacStart = 0.0f;
		/// <summary>
		/// グラフコントロールの開始値を取得/設定する
		/// </summary>
		public float AisacStart
		{
			// AisacStart and AisacEnd default to the range 0 to 1. Neither setter checks that the
			// start stays below the end.
			get { return this.aisacStart; }
			set { this.aisacStart = value; }
		}
		
		/// <summary>
		/// グラフコントロールの終了値を格納する
		/// デフォルトは1
		/// </summary>
		float aisacEnd = 1.0f;
		/// <summary>
		/// グラフコントロールの終了値を取得/設定する
		/// </summary>
		public float AisacEnd
		{
			get{ return aisacEnd; }
			set{ aisacEnd = value; }
		}
		
		/// <summary>
		/// AISACの参照設定を格納する
		/// </summary>
		EnumAisacReferenceType aisacReferenceType = EnumAisacReferenceType.CueLocal;
		/// <summary>
		/// AISACの参照設定を取得/設定する
		/// </summary>
		public EnumAisacReferenceType AisacReferenceType
		{
			// The reference type defaults to CueLocal, the enum's first member.
			get { return this.aisacReferenceType; }
			set { this.aisacReferenceType = value; }
		}
		
		/// <summary>
		/// Aisacの自動モジュレーションを格納する
		/// </summary>
		AcTomAutoModulation autoModulation;
		/// <summary>
		/// Aisacの自動モジュレーションを取得/設定する
		/// </summary>
		internal AcTomAutoModulation AutoModulation
		{
			// AutoModulation is null until assigned. It must be internal because
			// AcTomAutoModulation is an internal class, and C# rejects a public member of a less
			// accessible type.
			get { return this.autoModulation; }
			set { this.autoModulation = value; }
		}
		
		/// <summary>
		/// デフォルトコントロールフラグを格納する
		/// </summary>
		byte defaultControlFlag = 0;
		/// <summary>
		/// デフォルトコントロールフラグを取得/設定する
		/// </summary>
		public virtual byte DefaultControlFlag
		{
			// DefaultControlFlag is virtual, so a derived class may replace how it is stored or
			// read.
			get { return this.defaultControlFlag; }
			set { defaultControlFlag = value; }
		}
		
		/// <summary>
		/// デフォルトコントロール値を格納する
		/// </summary>
		float defaultControl = 0;
		/// <summary>
		/// デフォルトコントロール値を取得/設定する
		/// </summary>
		public virtual float DefaultControl
        {
            // DefaultControl is virtual for the same reason, and its default is 0.
            get { return this.defaultControl; }
            set { defaultControl = value; }
        }
	}
}
