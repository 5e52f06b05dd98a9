/*
 * Defines the enumerations for command codes and their options. enumTomCommand gives every member
 * an explicit number: a contiguous run from 0 to 124, then separate blocks starting at 998, 1200,
 * 1250, 1989, 2000, 3999, 4050, 7100 and 8000. Retired codes stay in the list under the Obsolete
 * attribute, so their numbers remain taken, and any use of them draws a build warning.
 */
using System;

namespace VellaNia.SolraTro.AcCore.AcCoreTomObject
{
	/// <summary>
	/// whilePlaying is 0 and fixedTime is 1.
	/// </summary>
	public enum enumTomReactHoldType
	{
		whilePlaying,
		fixedTime
	}
	
	/// <summary>
	/// Its five curve shapes take the values 0 to 4. It is a separate type from enumCurveType in
	/// the code generator namespace, which has only non and linear.
	/// </summary>
	public enum enum_CurveType
	{
		Linear,
		SlowStartRapidEnd,
		RapidStartSlowEnd,
		SCurve,
		InverseSCurve
	}
	
	/// <summary>
	/// The explicit values keep each code fixed even if members are reordered. Converting a number
	/// that falls in a gap, such as 500, gives a value with no name.
	/// </summary>
	public enum enumTomCommand
	{
		nop = 0,
		[Obsolete("未使用")]
		volumeOffset = 1,
		[Obsolete("Ver.1.01.00廃止")]
		volumeGain_NoUse = 2,
		volumeOffsetGain = 3,
		[Obsolete("Ver.1.01.00廃止：ボリュームのランダムレンジのみ")]
		volumeGainRandomRange_NoUse = 4,
		pitchOffset = 5,
		[Obsolete("未使用")]
		pitchGain = 6,
		pitchOffsetGain = 7,
		pitchOffsetRandomRange = 8,
		preDelay = 9,
		preDelayRandomRange = 10,
		pan3dAngle = 11,
		pan3dAngleRandomRange = 12,
		[Obsolete("未使用")]
		pan3dInteriorDistanceOffset = 13,
		pan3dInteriorDistanceGain = 14,
		[Obsolete("未使用")]
		pan3dInteriorDistanceOffsetGain = 15,
		pan3dVolume = 16,
		pan3dLock = 17,
		[Obsolete("ACF Ver.0.11.00以降は使用禁止")]
		centerLfeSendGain_Synth__________ = 18,
		[Obsolete("ACF Ver.0.11.00以降は使用禁止")]
		centerLfeSendGain_Waveform__________ = 19,
		[Obsolete("未使用")]
		lRSendGain = 20,
		[Obsolete("未使用")]
		lsRsSendGain = 21,
		[Obsolete("未使用")]
		ex1Ex2SendGain = 22,
		drySendL = 23,
		drySendR = 24,
		drySendCenter = 25,
		drySendLFE = 26,
		drySendsL = 27,
		drySendsR = 28,
		drySendsEx1 = 29,
		drySendsEx2 = 30,
		biquad = 31,
		bandpass = 32,
		mute = 33,
		priorityModeAndValue = 34,
		[Obsolete("未使用")]
		priorityHoldtimeAndDelta = 35,
		volumeEnvelopeAttackRateAndCurve = 36,
		volumeEnvelopeDelayAndHold = 37,
		volumeEnvelopeDecayRateAndCurve = 38,
		volumeEnvelopeSustainLevel = 39,
		volumeEnvelopeReleaseRateAndCurve = 40,
		[Obsolete("未使用")]
		voiceLimitGroupAndMode = 41,
		[Obsolete("未使用")]
		gameVariableAndState = 42,
		probability = 43,
		/// <summary>
		/// bus0Send has the single code 44. For buses 1 to 7, the Cue code is 43 + 2n and the Synth
		/// code is 44 + 2n; for example, bus3 gives 49 and 50.
		/// </summary>
		bus0Send = 44,
		bus1Send_Cue = 45,
		bus1Send_Synth = 46,
		bus2Send_Cue = 47,
		bus2Send_Synth = 48,
		bus3Send_Cue = 49,
		bus3Send_Synth = 50,
		bus4Send_Cue = 51,
		bus4Send_Synth = 52,
		bus5Send_Cue = 53,
		bus5Send_Synth = 54,
		bus6Send_Cue = 55,
		bus6Send_Synth = 56,
		bus7Send_Cue = 57,
		bus7Send_Synth = 58,
		[Obsolete("Ver.1.01.00廃止")]
		volumeGainWithRandomRange_NoUse = 59,
		pitchOffsetWithRandomRange = 60,
		pan3dAngleWithRandomRange = 61,
		pan3dInteriorDistanceGainRandomRange = 62,
		pan3dInteriorDistanceGainWithRandomRange = 63,
		biquadWithRandomRange = 64,
		category = 65,
		pos3dVolume = 66,
		pos3dInsideAndOutsideAngle = 67,
		pos3dDistanceMin = 68,
		pos3dDistanceMax = 69,
		panType = 70,
		preDelayWithRandomRange = 71,
		cuePriority = 72,
		cueLimits = 73,
		pos3dDopplerCoefficient = 74,
		pos3dAisacControl = 75,
		[Obsolete("ACB Ver.0.11.00以降は使用禁止")]
		mixdownCenterLfeSendGain_Synth_NoUse = 76,
		[Obsolete("ACB Ver.0.11.00以降は使用禁止")]
		mixdownCenterLfeSendGain_Track_NoUse = 77,
		pos3dListnerBaseAisacControlAngle = 78,
		cueLimitsAndMode = 79,
		cuePriorityModeAndValue = 80,
		cuePriorityMode = 81,
		silentMode = 82,
		mixdownCenterSendGain_Synth = 83,
		mixdownCenterSendGain_Track = 84,
		mixdownLfeSendGain_Synth = 85,
		mixdownLfeSendGain_Track = 86,
		/// <summary>
		/// Codes 87 to 89 sit alongside the obsolete codes 2, 4 and 59, which have matching volume
		/// gain names.
		/// </summary>
		volumeGain_Resolution100 = 87,
		volumeGainRandomRange_Resolution100 = 88,
		volumeGainWithRandomRange_Resolution100 = 89,
		playbackRatio = 90,
		switchVariableId = 91,
		switchVariableName = 92,
		trackMonoFlag = 93,
		comboTimeAndLoopBack = 94,
		deviceSend0 = 95,
		deviceSend1 = 96,
		deviceSend2 = 97,
		BeatInfo = 98,
		selector = 99,
		TrackSelectorLabel = 100,
		fadeTime4MusicTransition = 101,
		fadeTimeOffset4MusicTransition = 102,
		fadeCurveType4MusicTransition = 103,
		dummy_2 = 104,
		usePlayerFader = 105,
		dummy_1 = 106,
		frontBypass = 107,
		pos3dSourceBaseAisacControlAngle = 108,
		outputAsrRackId = 109,
		cuePlaybackMode = 110,
		busSendLevelWithName = 111,
		dummy_4 = 112,
		BeatSyncInfos = 113,
		ignorePlayerParameter = 114,
		trackBpm4TrackTransition = 115,
		transitionType4MusicTransition = 116,
		ignoreLoop = 117,
		multiplDiscreteAudioChannelsRouting = 118,
		trackTransitionType4TrackTransition = 119,
		multiplePlaybackProhibitionTime = 120,
		maximumPitch = 121,
		fixedAngleZeroWithinMinDistance = 122,
		rendererType = 123,
		stopAtLoopEnd = 124,
		/// <summary>
		/// The run from 998 to 1001 starts the first block above 124. Within it, 1001 is obsolete.
		/// </summary>
		sequenceStartRandom = 998,
		sequenceStart = 999,
		noteOff = 1000,
		[Obsolete("未使用")]
		noteOnWithOff = 1001,
		loopEnd = 1200,
		loopStart = 1201,
		sequenceCallback = 1250,
		sequenceCallbackWithId = 1251,
		sequenceCallbackWithString = 1252,
		sequenceCallbackWithIdAndString = 1253,
		/// <summary>
		/// These three codes, 1989 to 1991, sit just below the noteOn block at 2000.
		/// </summary>
		autoRepeatIntervalWithNum = 1989,
		autoRepeatInterval = 1990,
		timingRandom = 1991,
		noteOn = 2000,
		delay = 2001,
		[Obsolete("未使用")]
		setSynthOrWaveform = 2002,
		noteOnWithNo = 2003,
		sequenceEndForReact = 3999,
		sequenceEnd = 4000,
		blockEnd = 4050,
		transitionTrack = 4051,
		firstAfterTransitionTrack = 4052,
		/// <summary>
		/// The codes from 7100 to 7107 form one contiguous block.
		/// </summary>
		startAction = 7100,
		stopAction = 7101,
		muteTrackAction = 7102,
		changePlaybackParameter = 7103,
		setSelectorLabel = 7104,
		changePlaybackParameterFloatRatio = 7105,
		faderSetting = 7106,
		changePlaybackParameterFloatRatioWithCurve = 7107,
		/// <summary>
		/// In the block from 8000 to 8004, codes 8001 and 8002 are obsolete, and 8003 and 8004 take
		/// their place in use.
		/// </summary>
		stopHaptic = 8000,
		[Obsolete("TouchSenseEffect対応によって未使用になった無効コマンドです。")]
		startHapticUhlEffect = 8001,
		[Obsolete("TouchSenseEffect対応によって未使用になった無効コマンドです。")]
		startHapticEffectWithPriority = 8002,
		startTouchSenseEffect = 8003,
		startTouchSenseEffectWithPriority = 8004
	}
	
}
