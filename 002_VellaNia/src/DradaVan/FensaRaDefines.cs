/*
 * Defines shared enums for the output platform, how file paths are recorded, a source's encode
 * state and the display language, with attributes giving display names.
 */
using System.ComponentModel;
using VellaNia.BrireRen.Utilities;

namespace VellaNia.DradaVan
{
	/// <summary>
	/// 出力先プラットフォーム。Category はターゲット一覧とコマンドラインの表示名です。
	/// </summary>
	public enum TargetType
	{
		[Category("PC")]
		ADX2,
		[Category("ADX7")]
		ADX7,
		[Category("DS")]
		DS,
		/// <summary>
		/// Default, Wii, PSP and UnspecifiedPlatform carry no Category, so they get no display name
		/// here.
		/// </summary>
		Default,
		Wii,
		PSP,
		[Category("PSVita")]
		PSP2,
		[Category("PS4")]
		PS4,
		[Category("Xbox360")]
		Xbox360,
		[Category("Android")]
		Android,
		[Category("WiiU")]
		WiiU,
		[Category("3DS")]
		Nintendo3DS,
		UnspecifiedPlatform,
	}

	/// <summary>
	/// ファイルパスの記録方法
	/// </summary>
	public enum EnumFilePathType
	{
		Absolute,
		Relative,
	}

	/// <summary>
	/// ソースのエンコード状態
	/// </summary>
	public enum EnumEncodeStatus
	{
		Ready,
		Complete,
	}

	/// <summary>
	/// 表示言語
	/// </summary>
	public enum EnumLanguageType
	{
		/// <summary>
		/// Each LocalizeText gives the English name, then the ja-JP text.
		/// </summary>
		[LocalizeText("Auto", "ja-JP", "自動")]
		Auto,
		[LocalizeText("English", "ja-JP", "英語")]
		English,
		[LocalizeText("Japanese", "ja-JP", "日本語")]
		Japanese,
	}
}
