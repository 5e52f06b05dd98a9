/*
 * Declares the enumerations and the one delegate type shared by the code generator. They cover
 * update and reference kinds, action and event scopes and targets, callbacks, cue types, build
 * targets and modes, and localized messages. Apart from the attributes on some members, none of
 * these types carries behaviour.
 */
using System.ComponentModel;
using VellaNia.BrireRen.Utilities;

namespace VellaNia.Adx2.CodeGenerator
{
	public enum enumUpdateType
	{
		non,
		synthCommand,
		sequenceCommand,
		trackCommand,
		aisacTable,
		categoryCommand,
		dspSettingName,
		dspBus,
		dspFx,
		dspBusLink,
		blockSequenceCommand,
		blockParameter,
		dspSettingSnapshotName,
		parameterPallet,
		globalAisacTable,
		trackEvent
	}
	
	public enum enumRunTimeErrType
	{
		non,
		setFxParam
	}
	
	public enum enumActionScopeType
	{
		/// <summary>
		/// The @ prefix lets the contextual keyword global serve as a member name, and the member's
		/// name is global.
		/// </summary>
		@global,
		soundObj,
		localSoundObj
	}
	
	public enum enumActionTargetType
	{
		non,
		cue,
		category,
		dspSnapshot,
		dspBus,
		gameVariable
	}
	
	public enum enumEventActionType
	{
		non,
		start,
		stopGlobal,
		stopObj
	}
	
	public enum enumEventTargetType
	{
		non,
		cue,
		category,
		dspSnapshot,
		dspBus,
		gameVariable
	}
	
	public enum enumCallback
	{
		overwriteAcb,
		releaseAcb,
		closeConnection,
		overwriteAcf,
		runtimeErr,
		sendAcb,
		notOverwriteAcb
	}
	
	public enum enumCueType
	{
		polyphonic,
		sequential,
		shuffle,
		random,
		randomNoRepeat,
		switchGameVariable,
		comboSequential,
		switchSelector,
		trackTransition
	}
	
	/// <summary>
	/// Each member carries a System.ComponentModel Category attribute with a platform label. pc is
	/// fixed at 0, so the rest run from 1 (psp) to 10 (xbox_one). The names _3ds and _public carry
	/// a leading underscore because an identifier cannot start with a digit and public is a
	/// keyword.
	/// </summary>
	public enum enumCodeGenTarget
	{
		[Category("PC")]
		pc = 0, 
		[Category("PSP")]
		psp, 
		[Category("WII")]
		wii, 
		[Category("3DS")]
		_3ds, 
		[Category("PSP2")]
		psp2, 
		[Category("XBOX360")]
		xbox360, 
		[Category("PUBLIC")]
		_public, 
		[Category("ANDROID_FREEMIUM")]
		android_freemium, 
		[Category("WIIU")]
		wiiu, 
		[Category("PS4")]
		ps4, 
		[Category("XboxOne")]
		xbox_one
	}
	
	public enum enumCodeGenType
	{
		final,
		preview,
		in_game_final,
		in_game_preview,
		// Final builds use the plain tables (no preview Guid); both names select them.
		evaluation = final,
		object_code = final
	}
	
	public enum enumReferenceType
	{
		non,
		waveform,
		synth,
		sequence,
		track,
		outsideLink,
		insideLinkSynth,
		insideLinkSequence,
		blockSequence,
		insideLinkBlockSequence,
		eventCue_UnUse
	}
	
	public delegate void SendLogMessageFn(object sender, string message);
	
	/// <summary>
	/// Each member carries English text plus a ja-JP translation through LocalizeTextAttribute. The
	/// text starts with a WARN# or ERR# tag, and CancelUpdateFile takes one format argument at {0}.
	/// </summary>
	public enum Messages
	{
		[LocalizeTextAttribute("WARN#There is no difference between the output destination file. I canceled the update file.\"{0}\"", "ja-JP", "WARN#出力先ファイルとの差異がありません。ファイル更新をキャンセルしました。\"{0}\"")]
		CancelUpdateFile,
		[LocalizeTextAttribute("ERR#The number of cue limits of categories is too big, so cancel output acf file for in-game-preview.", "ja-JP", "ERR#カテゴリキューリミットの総数が大きすぎるため、インゲーム用ACFの出力をキャンセルしました。")]
		NumCueLimitsOverflow
	}
	
	public enum enumAutoModulationType
	{
		non,
		oneShot,
		loop,
		alternate
	}
	
	public enum EnumAutoModulationTriggerType
	{
		Start,
		Key
	}
	
	public enum enumCommandListType
	{
		sequence,
		track,
		synth,
		trackEvent,
		seqParameterPallet,
		trackParameterPallet,
		synthParameterPallet,
		/// <summary>
		/// max is 7, one past the last list kind.
		/// </summary>
		max
	}
	
	public enum enumCurveType
	{
		non,
		linear
	}
	
}
