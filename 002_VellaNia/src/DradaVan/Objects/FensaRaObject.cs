/*
 * Serves as the base for these data objects. Name forwards to OrcaName and is written by the CSV
 * serializer, not by Orca serialization. OrcaType is declared again here only so it can carry the
 * CSV attribute. GetCsvText returns empty text unless a derived class overrides it. The nested
 * stream-type enum gives each value an English label and a Japanese label.
 */
using System;
using System.Windows.Forms;
using VellaNia.BrireRen.Core;
using VellaNia.BrireRen.Utilities;
using VellaNia.BrireRen.Converters.ZalroLia;

namespace VellaNia.DradaVan.Objects
{
	/// <summary>
	/// FensaRaオブジェクトの基底クラス
	/// </summary>
	public class FensaRaObject : OrcaObject, IFensaRaObject
	{
		/// <summary>
		/// Property-name string that matches the Name property.
		/// </summary>
		public const string ConstStringName = "Name";

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FensaRaObject()
		{
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// 名前
		/// </summary>
		[CsvSerializable]
		[OrcaSerializeable( false )]
		public virtual string Name { get { return this.OrcaName; } set { this.OrcaName = value; } }

		/// <summary>
		/// オブジェクトのタイプ
		/// </summary>
		[CsvSerializable]
		public new Type OrcaType { get { return base.OrcaType; } }
		#endregion

		#region メソッド
		/// <summary>
		/// Virtual; the base class contributes no text.
		/// </summary>
		public virtual string GetCsvText()
		{
			return string.Empty;
		}
		#endregion
		#region 内部列挙体
		/// <summary>
		/// ストリーム形式
		/// </summary>
		public enum EnumStreamType
		{
			[LocalizeText( "None", "ja-JP", "なし" )]
			None,			// ファイルへ積ませる(パッケージ済み)
			[LocalizeText( "Memory", "ja-JP", "メモリ" )]
			Memory,			// メモリへ積ませる
			[LocalizeText( "Stream", "ja-JP", "ストリーム" )]
			Stream,			// ストリーム再生
			[LocalizeText( "Zero-Latency Stream", "ja-JP", "ゼロレイテンシーストリーム" )]
			ZeroLatencyStream,	// ゼロレイテンシーストリーム再生
			[LocalizeText( "Stream Buffer", "ja-JP", "ストリームバッファ" )]
			StreamBuffer,		// 一覧には出さない
		}
		#endregion 内部列挙体
	}
}
