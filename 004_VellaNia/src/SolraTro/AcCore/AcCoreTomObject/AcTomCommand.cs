using System;

namespace VellaNia.SolraTro.AcCore.AcCoreTomObject
{
	/// <summary>
	/// AcTomNote AcTomEnvelope などの各コマンドに格納される
	/// 尤も下位のクラス
	/// <see cref="AcTomTrackBase"/>
	/// <see cref="AcTomBlock"/>
	/// <see cref="AcTomActionTrack"/>などから参照される
	/// </summary>
	public class AcTomCommand
	{
		/// <summary>
		/// 発音開始時刻を格納する
		/// 初期値は0x7fffffff
		/// </summary>
		uint startTime = 0x7fffffff;
		/// <summary>
		/// 発音開始時刻を取得/設定する
		/// </summary>
		public uint StartTime
		{
			// StartTime defaults to 0x7fffffff, not 0. CalculateLenght measures it relative to the
			// sequence time base.
			get { return startTime; }
			set { startTime = value; }
		}
		
		/// <summary>
		/// コマンドの種類を格納する
		/// </summary>
		enumTomCommand type;
		/// <summary>
		/// コマンドの種類を取得/設定する
		/// </summary>
		public enumTomCommand Type
		{
			set{ type = value; }
			get{ return type; }
		}
		
		/// <summary>
		/// デフォルト値かどうかを格納する
		/// </summary>
		bool defaultValue = false;
		/// <summary>
		/// デフォルト値を取得/設定する
		/// </summary>
		public bool DefaultValue
		{
			set{ defaultValue = value; }
			get{ return defaultValue; }
		}

		/// <summary>
		/// 値(uint32)の格納先を格納する
		/// </summary>
		uint[] valueUint32;
		/// <summary>
		/// 値(uint32)の格納先を取得/設定する
		/// </summary>
		public uint[] ValueUint32
		{
			// ValueUint32 is null by default. CalculateLenght reads index 0, 1 or 2 depending on
			// Type, so the array must be large enough for those command types.
			set{ valueUint32 = value; }
			get{ return valueUint32; }
		}
		
		/// <summary>
		/// 値(float32)の格納先を格納する
		/// </summary>
		float[] valueFloat32;
		/// <summary>
		/// 値(float32)の格納先を取得/設定する
		/// </summary>
		public float[] ValueFloat32
		{
			set{ valueFloat32 = value; }
			get{ return valueFloat32; }
		}
		
		/// <summary>
		/// ランダム範囲を格納する
		/// </summary>
		float randomRange;
		/// <summary>
		/// ランダム範囲を取得/設定する
		/// </summary>
		public float RandomRange
		{
			set{ randomRange = value; }
			get{ return randomRange; }
		}

		/// <summary>
		/// ランダム範囲2を格納する
		/// </summary>
		float randomRange_2;
		/// <summary>
		/// ランダム範囲2を取得/設定する
		/// </summary>
		public float RandomRange_2
		{
			set{ randomRange_2 = value; }
			get{ return randomRange_2; }
		}
		
		/// <summary>
		/// 参照先のオブジェクトを格納する
		/// </summary>
		AcTomObjectBase referenceItem;
		/// <summary>
		/// 参照先のオブジェクトを取得/設定する
		/// </summary>
		public AcTomObjectBase ReferenceItem
		{
			// ReferenceItem is null by default. CalculateLenght reads its Length for note
			// commands.
			set{ referenceItem = value; }
			get{ return referenceItem; }
		}
		
		/// <summary>
		/// コマンドの有効フラグを格納する
		/// 初期値は有効
		/// </summary>
		bool enableFlag = true;
		/// <summary>
		/// コマンドの有効フラグを取得/設定する
		/// </summary>
		public bool EnableFlag
		{
			// CalculateLenght does not read EnableFlag, so disabled commands still count toward a
			// track's length.
			set{ enableFlag = value; }
			get{ return enableFlag; }
		}
	}
}
