/*
 * Holds the limits applied at registration: maximum counts of virtual voices, parameter blocks,
 * sequences, tracks, track items and faders, and a maximum pitch. It also holds a group of Hcamx
 * settings and the name of a default DSP bus setting. Every property is a direct get and set with
 * no checks, so a negative or zero count is stored as given. Of the numeric and flag fields, only
 * the Hcamx ones have non-zero defaults.
 */
using System;using System.Collections.Generic;using System.Text;
namespace VellaNia.SolraTro.AcCore.AcCoreTomObject {
public class AcTomRegistrationOptions{
private int maxVirtualVoices;
private int maxParameterBlocks;
private int maxSequences;
private int maxTracks;
private int maxTrackItems;
private float maxPitch;
private int maxFaders;
/// <summary>
/// Hcamx defaults are the omit flag on, one mixer, 16 voices, and 2 input and 2 output channels.
/// </summary>
private bool hcamxOmitFlag = true;
private int hcamxNumMixers = 1;
private int hcamxMaxVoices = 16;
private int hcamxMaxInputChannels = 2;
/// <summary>
/// Both Hcamx sampling rates start at 0, as do all the Max limits above.
/// </summary>
private int hcamxMaxSamplingRate;
private int hcamxOutputChannels = 2;
private int hcamxOutputSamplingRate;
/// <summary>
/// The default DSP bus setting name starts as an empty string, not null.
/// </summary>
private string defaultDspBusSettingName = string.Empty;
public int MaxVirtualVoices {get { return maxVirtualVoices; } set { maxVirtualVoices = value; } }
public int MaxParameterBlocks {get { return maxParameterBlocks; } set { maxParameterBlocks = value; } }
public int MaxSequences {get { return maxSequences; } set { maxSequences = value; } }
public int MaxTracks {get { return maxTracks; } set { maxTracks = value; } }
public int MaxTrackItems {get { return maxTrackItems; } set { maxTrackItems = value; } }
public float MaxPitch {get { return maxPitch; } set { maxPitch = value; } }
public int MaxFaders {get { return maxFaders; } set { maxFaders = value; } }
public bool HcamxOmitFlag {get { return hcamxOmitFlag; } set { hcamxOmitFlag = value; } }
public int HcamxNumMixers {get { return hcamxNumMixers; } set { hcamxNumMixers = value; } }
public int HcamxMaxVoices {get { return hcamxMaxVoices; } set { hcamxMaxVoices = value; } }
public int HcamxMaxInputChannels {get { return hcamxMaxInputChannels; } set { hcamxMaxInputChannels = value; } }
public int HcamxMaxSamplingRate {get { return hcamxMaxSamplingRate; } set { hcamxMaxSamplingRate = value; } }
public int HcamxOutputChannels {get { return hcamxOutputChannels; } set { hcamxOutputChannels = value; } }
public int HcamxOutputSamplingRate {get { return hcamxOutputSamplingRate; } set { hcamxOutputSamplingRate = value; } }
public string DefaultDspBusSettingName {get { return defaultDspBusSettingName; } set { defaultDspBusSettingName = value; } }
}  }
