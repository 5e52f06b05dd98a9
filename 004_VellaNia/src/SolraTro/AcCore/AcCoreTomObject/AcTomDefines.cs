namespace VellaNia.SolraTro.AcCore.AcCoreTomObject {
/// <summary>
/// These are const, so their values are compiled into every caller. Changing one needs the
/// referencing assemblies to be rebuilt.
/// </summary>
public class AcTomDefines {
#region [AtomCraft] Definition of constants
public const float default_1f = 1.0f;		/*! default value of 1.0f */	
public const float default_0f = 0f;			/*! default value of 0.0f */	
/// <summary>
/// Mode and value share one uint.
/// </summary>
public const uint defaultPriorityModeAndValue = 0;	/*! default value of the priority mode and value (mode=0, value=0) */	
public const uint defaultPanType = 0;	/*! default value of the Pan3D type (polar coordinate) */	
public const uint defaultVolumeEnvelopeAttackRate = 0;	/*! default value of the attack rate of the volume envelope */	
public const uint defaultVolumeEnvelopeHoldTime = 0;	/*! default value of the hold time of the volume envelope */	
public const uint defaultVolumeEnvelopeDecayRate =0;	/*! default value of the decay rate of the volume envelope */	
public const uint defaultVolumeEnvelopeReleaseRate = 0;	/*! default value of the release rate of the volume envelope */	
public const uint defaultCuePriority = 0;		
public const uint defaultCuePriorityMode = 0;
/// <summary>
/// Unlike the other zero defaults, this is uint.MaxValue.
/// </summary>
public const uint defaultPos3dAisacControl = 0xffffffff;			/*! default value of AISAC control ID */
public const uint defaultCategoryMode = 0;		
public const uint defaultValueUint32_0 = 0;		/*! default value of uint32_t type of 0. */
#endregion

/// <summary>
/// ulong.MaxValue, 18446744073709551615, the same type as AcTomWaveform.SourceLength.
/// </summary>
public const ulong lengthMax = 0xFFFFFFFFFFFFFFFF;
#region [AtomCraft][BrushedSoup][Sotre] Definition of constants

// The max number of AISAC controller 
public const int MaxAisacControls = 32;

// The size of  dsp bus backup work buffer
public const ushort sizeofDspBusBackupWork = 16;
public const ushort sizeofDspBusLinkBackupWork = 8;
public const ushort sizeofDspBusFxEqBandBackupWork = 48;
// For Wii U
public const ushort sizeofDspBusFxChorusWiiBackupWork = 12;
public const ushort sizeofDspBusFxChorusExpWiiBackupWork = 32;
public const ushort sizeofDspBusFxDelayWiiBackupWork = 36;
public const ushort sizeofDspBusFxDelayExpWiiBackupWork = 32;
public const ushort sizeofDspBusFxReverbHiWiiBackupWork = 24;
public const ushort sizeofDspBusFxReverbHiExpWiiBackupWork = 56;
public const ushort sizeofDspBusFxReverbStdWiiBackupWork = 20;
public const ushort sizeofDspBusFxReverbStdExpWiiBackupWork = 52;
public const ushort sizeofDspBusFxMultiChChorusWiiUBackupWork = 28;
public const ushort sizeofDspBusFxMultiChDelayWiiUBackupWork = 24;
public const ushort sizeofDspBusFxMultiChReverbWiiUBackupWork = 40;
// For PSP
public const ushort sizeofDspBusFxDelayPspBackupWork = 8;
public const ushort sizeofDspBusFxEchoPspBackupWork = 8;
// For 3DS
public const ushort sizeofDspBusFxReverb3dsBackupWork = 40;
public const ushort sizeofDspBusFxDelay3dsBackupWork = 16;
// For PS Vita
public const ushort sizeofDspBusFxCompressorVitaBackupWork = 32;
/// <summary>
/// At 120 this is the largest of these sizes; each must stay within ushort.
/// </summary>
public const ushort sizeofDspBusFxDelayVitaBackupWork = 120;
public const ushort sizeofDspBusFxDistortionVitaBackupWork = 24;
public const ushort sizeofDspBusFxI3DL2ReverbVitaBackupWork = 72;
public const ushort sizeofDspBusFxParametricEqualizerVitaBackupWork = 64;
public const ushort sizeofDspBusFxPitchShifterVitaBackupWork = 4;
#endregion
}
}
