/*
 * Builds an in-memory object tree that describes a cue sheet, then passes it to CodeGen to write
 * the binary output. A caller first makes an optional stream AWB port with MakeTomStreamAwb and
 * stores it in TomStreamAwb, because MakeTomWaveform reads that property at the moment each
 * waveform is created. Bus send levels become a command list through MakeTomCommandList.
 * MakeTomCue builds a waveform and wraps it in a synth only when a command list is given.
 * MakeTomCueSheet collects the cues and the objects they reference. MakeAcb then attaches the
 * sheet to a fresh root with target and encoding settings and runs GenerateBinary, using the
 * Afs2Mode flag.
 */
using System;
using System.Collections.Generic;

using VellaNia.Adx2.CodeGenerator;
using VellaNia.SolraTro.AcCore.AcCoreTomObject;

namespace VellaNia.SolraTro.AcCore
{
   /// <summary>
   /// The methods share instance state: Afs2Mode and TomStreamAwb are set by the caller, and
   /// MakeAcb replaces tomRoot and codeGen on every call, so one instance should not run two builds
   /// at the same time.
   /// </summary>
   public class TomGeneratorMakeSimpleTomStructure
    {
        /// <summary>
        /// Replaced by a new root in each MakeAcb call and kept after it returns, so it always
        /// holds the tree from the most recent call.
        /// </summary>
        private AcCoreTomObject.AcTomRoot tomRoot;
        /// <summary>
        /// A new instance is created for each MakeAcb call. The reference stays here after
        /// generation finishes.
        /// </summary>
        private CodeGen codeGen;
        /// <summary>
        /// Passed unchanged as the mode argument of GenerateBinary in MakeAcb.
        /// </summary>
        private bool afs2Mode;
        /// <summary>
        /// Read only by MakeTomWaveform, which stores it as each waveform's StreamAwbPort. MakeAcb
        /// has a parameter with the same name that hides this field inside that method.
        /// </summary>
        private AcTomStreamAwb tomStreamAwb;


        public bool Afs2Mode
        {
            get { return afs2Mode; }
            set { afs2Mode = value; }
        }

        public AcTomStreamAwb TomStreamAwb
        {
            get { return tomStreamAwb; }
            set { tomStreamAwb = value; }
        }

        /// <summary>
        /// Maps each supported code generator target to the matching config target one to one. Any
        /// other enum value reaches the default branch and throws NotImplementedException. Both
        /// MakeAcb and the private MakeTomCommandList call this method, so an unmapped target fails
        /// both of them with that exception.
        /// </summary>
        public AcTomConfig.EnumTargetType GetEnumTomConfigTarget(enumCodeGenTarget TargetType)
        {
            switch (TargetType)
            {
                case enumCodeGenTarget.pc:
                    return AcTomConfig.EnumTargetType.PC;
                case enumCodeGenTarget.psp:
                    return AcTomConfig.EnumTargetType.PSP;
                case enumCodeGenTarget.wii:
                    return AcTomConfig.EnumTargetType.Wii;
                case enumCodeGenTarget.xbox360:
                    return AcTomConfig.EnumTargetType.Xbox360;
                case enumCodeGenTarget._3ds:
                    return AcTomConfig.EnumTargetType._3DS;
                case enumCodeGenTarget.psp2:
                    return AcTomConfig.EnumTargetType.PSP2;
                case enumCodeGenTarget._public:
                    return AcTomConfig.EnumTargetType.Public;
                case enumCodeGenTarget.wiiu:
                    return AcTomConfig.EnumTargetType.WiiU;
                default:
                    throw new NotImplementedException("このターゲットは未実装ですよ。");
            }
        }

        /// <summary>
        /// Mutates the given cueSheet: it sets the AWB paths, the output path and possibly the
        /// stream AWB list, and then generates. It returns true only when GenerateBinary returns
        /// true and nothing throws inside the try block.
        /// </summary>
        public bool MakeAcb(AcTomCueSheet cueSheet, string outputFilePath, AcTomStreamAwb tomStreamAwb, string memoryAwbFilePath, enumCodeGenTarget target,AcTomConfig.CharacterCodeTypes characterCodeType)
        {
            // StreamAwb設定
            if (tomStreamAwb != null)
            {

                // Here tomStreamAwb is the parameter, not the field. Each call with a non-null
                // port appends it again, so calling twice with the same sheet lists the same port
                // twice.
                cueSheet.StreamAwbList.Add(tomStreamAwb);
            }
            // The memory AWB path is stored as given; it is not checked for null or empty here.
            cueSheet.AwbFilePath = memoryAwbFilePath;

            // AcbOutputFilePath設定
            cueSheet.CueSheetBinaryOutputFilePath = outputFilePath;

            // Root設定
            tomRoot = new AcCoreTomObject.AcTomRoot();
            // The config is created fresh on every call, so no setting from an earlier build
            // carries over.
            tomRoot.Config = new AcTomConfig();
            // This runs before the try block, so an unmapped target throws NotImplementedException
            // to the caller instead of producing a false result.
            tomRoot.Config.TargetType = GetEnumTomConfigTarget(target);
            // Only Utf8 selects the first branch; every other character code type falls through to
            // Shift_Jis.
            if (characterCodeType == AcTomConfig.CharacterCodeTypes.Utf8)
            {
                // The encoding name string and the numeric type are set as a pair: 0 goes with
                // utf-8 here and 1 goes with Shift_Jis below.
                tomRoot.Config.StringEncode = "utf-8";
                tomRoot.Config.CharacterEncodingType = 0;
            }
            else
            {
                tomRoot.Config.StringEncode = "Shift_Jis";
                tomRoot.Config.CharacterEncodingType = 1;
            }
            // The root always holds exactly this one cue sheet.
            tomRoot.CuesheetList.Add(cueSheet);
            
            try
            {
                // The field is cleared first, so if the constructor throws, the field no longer
                // refers to the previous generator.
                codeGen = null;
                codeGen = new CodeGen();

                // Passed by reference to GenerateBinary; this method never reads the value it
                // holds after the call.
                string errorLevel = string.Empty;

                // A false result from GenerateBinary, or an exception while generating, returns false.
                if (!codeGen.GenerateBinary(tomRoot, enumCodeGenType.final, Afs2Mode, null, ref errorLevel))
                {
                    return false;
                }
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory gets its own catch but the same outcome as any other exception. In
                // both cases the exception object is discarded, and the caller sees only false.
                return false;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }



        /// <summary>
        /// tom構造体用CueSheetを作る
        /// </summary>
        public AcTomCueSheet MakeTomCueSheet(Dictionary<string, AcTomCue> cueList, uint streamFileLength, string acbName)
        {
            // Builds a cue sheet from a name-to-cue map. It records each cue's name and the cue
            // itself, plus the waveforms and synths each cue references, and then sorts the name
            // and cue lists.
            AcTomCueSheet cueSheet = new AcTomCueSheet();
            cueSheet.Name = acbName;
            // A 16-byte array, the size of an MD5 digest, left at its default contents.
            cueSheet.AcfMd5Hash = new byte[16];
            cueSheet.StreamFileNum = streamFileLength;

            // The key and value enumerators are walked in lockstep. Dictionary enumerates Keys and
            // Values in the same order, so each step pairs a name with its own cue. The loop ends
            // as soon as either enumerator runs out.
            System.Collections.IEnumerator keyEnum = cueList.Keys.GetEnumerator();
            System.Collections.IEnumerator valueEnum = cueList.Values.GetEnumerator();

            while (keyEnum.MoveNext() && valueEnum.MoveNext())
            {
                // The dictionary key becomes the cue name. The cue's Id is separate and is set
                // when the cue is made.
                string cueName = (string)keyEnum.Current;
                AcTomCue cue = (AcTomCue)valueEnum.Current;

                AcTomCueName tomCueName = new AcTomCueName();
                tomCueName.Name = cueName;
                tomCueName.Cue = cue;

                cueSheet.CueNameList.Add(tomCueName);
                cueSheet.CueList.Add(cue);

                // A waveform referenced directly is added once per cue. If two cues reference the
                // same waveform object, it appears twice in WaveformList.
                if (cue.ReferenceItem is AcTomWaveform)
                {
                    cueSheet.WaveformList.Add((AcTomWaveform)cue.ReferenceItem);
                }
                else if (cue.ReferenceItem is AcTomSynth)
                {
                    // A synth is added, and so are those of its direct children that are
                    // waveforms. Children of any other type are skipped, and nothing deeper than
                    // one level is visited.
                    AcTomSynth synth = (AcTomSynth)cue.ReferenceItem;
                    cueSheet.SynthList.Add(synth);

                    for (int childCount = 0; childCount < synth.ReferenceList.Count; childCount++)
                    {
                        object chiild = synth.ReferenceList[childCount];

                        if (chiild is AcTomWaveform)
                        {
                            cueSheet.WaveformList.Add((AcTomWaveform)chiild);
                        }
                    }
                }

            }

            // cuesheetに追加したCueListをソートする
            cueSheet.CueNameList.Sort(delegate(AcTomCueName x, AcTomCueName y) { return string.CompareOrdinal(x.Name, y.Name); });
            // Names were ordered ordinally just above, but cues are ordered by Id, so positions in
            // the two lists need not match. The comparer subtracts the Ids as uint and casts the
            // result to int in the default unchecked context. For example, Ids 3 and 5 give 3 - 5
            // = 4294967294, which becomes -2 as an int, so 3 sorts first.
            cueSheet.CueList.Sort(delegate(AcTomCue x, AcTomCue y) { return (int)((uint)x.Id - (uint)y.Id); });
            

            return cueSheet;
        }


        /// <summary>
        /// acTom用　CueSheet中のCueを所定の方法で生成する
        /// </summary>
        /// <param name="cueId"> cueID </param>
        /// <param name="userData"> UserData </param>
        /// <param name="commandList"> ボリューム･ピッチ情報 </param>
        public AcTomCue MakeTomCue(uint cueId, string userData, ushort awbId, AcTomWaveform.enumEncodeType encodeType,
            AcTomWaveform.enumStreamFlag streamFlag, uint channels, uint srate, uint sampleFrames, bool loopFlag, List<AcTomCommand> commandList)
        {


            // The waveform is always built first. A non-null command list, even an empty one,
            // wraps the waveform in a synth. A null list makes the cue reference the waveform
            // directly. The public MakeTomCommandList returns null when there are no bus send
            // levels, which gives the direct form.
            AcTomCue cue;
            AcTomWaveform waveForm = MakeTomWaveform(awbId, encodeType, streamFlag, channels, srate, sampleFrames, loopFlag);


            if (commandList != null)
            {
                AcTomObjectBase synthObj = MakeTomSynth(waveForm, commandList);
                // The synth carries the commands, and the cue points at the synth rather than at
                // the waveform.
                cue = MakeTomCue(cueId, userData, synthObj);
            }
            else
            {
                cue = MakeTomCue(cueId, userData, (AcTomObjectBase)waveForm);
            }


            return cue;
        }


        /// <summary>
        /// Creates a cue with the given Id, user data and referenced object. Both unique
        /// identifiers are Guid.Empty.
        /// </summary>
        public AcTomCue MakeTomCue(uint cueId, string userData, AcTomObjectBase referenceObj)
        {
            AcTomCue tomCue = new AcTomCue();
            tomCue.Id = cueId;
            tomCue.UniqId = Guid.Empty;
            tomCue.OriginalUniqId = Guid.Empty;
            tomCue.UserData = userData;
            tomCue.ReferenceItem = referenceObj;

            return tomCue;
        }


        /// <summary>
        /// The list reference is stored directly, so later changes to commandList also show up in
        /// the synth.
        /// </summary>
        public AcTomObjectBase MakeTomSynth(AcTomWaveform tomWaveform, List<AcTomCommand> commandList)
        {
            AcTomSynth tomSynth = new AcTomSynth();
            tomSynth.CommandList = commandList;

            // The synth has a single child. Its Length is copied from that waveform, so a looping
            // waveform gives the synth the same all-bits-set length.
            tomSynth.ReferenceList.Add(tomWaveform);
            tomSynth.Length = tomWaveform.Length;
            // The synth is marked as a cue-level object.
            tomSynth.IsCue = true;

            return tomSynth;
        }


        /// <summary>
        /// AcTom用Waveform情報を生成します
        /// </summary>
        /// <param name="awbId"> awbファイル内の波形ID </param>
        /// <param name="encodeType"> 符号化タイプ </param>
        /// <param name="streamFlag"> ストリーム再生するか否か </param>
        /// <param name="channels"> チャンネル数 </param>
        /// <param name="srate"> サンプリング･レート </param>
        /// <param name="sampleFrames"> サンプル数 </param>
        /// <param name="loopFlag"> ループの有無 </param>
        /// <returns> 指定した通りの波形情報 </returns>
        private AcTomWaveform MakeTomWaveform(ushort awbId, AcTomWaveform.enumEncodeType encodeType,
            AcTomWaveform.enumStreamFlag streamFlag, uint channels, uint srate, uint sampleFrames, bool loopFlag)
        {
            // Builds a waveform record from the given audio parameters and attaches the current
            // TomStreamAwb port to it.
            AcTomWaveform waveform = new AcTomWaveform();

            // 情報の指定
            switch (streamFlag)
            {
                // The AWB Id goes only to the stream slot for stream and only to the memory slot
                // for memory. Zero latency stream fills both slots with the same Id. Any other
                // flag value sets neither slot.
                case AcTomWaveform.enumStreamFlag.stream:
                    waveform.AwbId_Stream = awbId;
                    break;
                case AcTomWaveform.enumStreamFlag.memory:
                    waveform.AwbId_Memory = awbId;
                    break;
                case AcTomWaveform.enumStreamFlag.zeroLatencyStream:
                    waveform.AwbId_Stream = awbId;
                    waveform.AwbId_Memory = awbId;
                    break;
            }

            waveform.EncodeType = encodeType;
            waveform.StreamFlag = streamFlag;
            waveform.NumChannels = channels;
            waveform.SamplingRate = srate;
            waveform.NumSamples = sampleFrames;
            // Length is the duration in milliseconds, rounded by adding 0.5 before the truncating
            // cast. For example, 48000 frames at 44100 Hz gives 48000 * 1000 / 44100 = 1088.43,
            // plus 0.5 is 1088.93, which truncates to 1088. A looping waveform instead gets ulong
            // with every bit set. An srate of 0 makes the double division produce infinity or NaN,
            // and C# leaves the result of casting that to ulong unspecified.
            waveform.Length = loopFlag ? unchecked((ulong)-1) : (ulong)((double)sampleFrames * 1000 / srate + 0.5);
            // A looping waveform stores 2 and a non-looping one stores 1.
            waveform.LoopFlag = loopFlag ? (byte)2 : (byte)1;
            waveform.ExtensionData = null;
            waveform.UniqId = Guid.Empty;
            waveform.OriginalUniqId = Guid.Empty;

            // The property is read now, so it must already be set when MakeTomCue runs. Every
            // waveform built while it holds the same object shares that one port.
            waveform.StreamAwbPort = TomStreamAwb;
            return waveform;
        }

        /// <summary>
        /// stream用AWBファイルポート作成
        /// </summary>
        public AcTomStreamAwb MakeTomStreamAwb(string streamAwbFilePath)
        {
            // A null or empty path returns null, which MakeAcb treats as having no stream AWB.
            AcTomStreamAwb ret = null;
            if (!string.IsNullOrEmpty(streamAwbFilePath))
            {
                ret = new AcTomStreamAwb();
                ret.Path = streamAwbFilePath;
                // The name is the file name without its directory or extension; for example, a
                // path ending in bgm.awb gives bgm.
                ret.Name = System.IO.Path.GetFileNameWithoutExtension(streamAwbFilePath);
                // The hash is computed from the file at that path when this runs, so the file is
                // read at this point.
                ret.Hash = BrireRen.Utilities.FileUtility.GetMd5HashBytes(streamAwbFilePath);
            }
            return ret;
        }

        /// <summary>
        /// 原音再生のコマンドリストを作成
        /// </summary>
        public List<AcTomCommand> MakeTomCommandList(
           Dictionary<int, float> busSendLevels,
            enumCodeGenTarget target)
        {
            // No levels means no command list. MakeTomCue then links the cue straight to its
            // waveform with no synth.
            if (busSendLevels == null || busSendLevels.Count == 0)
            {
                return null;
            }

            // Only the bus send levels are assigned below. Every other setting, including every
            // enable flag, keeps whatever a new object starts with. Whether these levels reach the
            // command list therefore depends on the initial BusSendEnableFlag value.
            var cueSynth = new AcOoCueSynth();

            foreach (KeyValuePair<int, float> busSendLevel in busSendLevels)
            {
                // Keys 0 through 7 select a bus. Any other key is ignored without an error, and a
                // dictionary cannot hold the same key twice.
                switch (busSendLevel.Key)
                {
                    case 0:
                        cueSynth.BusSend0 = busSendLevel.Value;
                        break;
                    case 1:
                        cueSynth.BusSend1 = busSendLevel.Value;
                        break;
                    case 2:
                        cueSynth.BusSend2 = busSendLevel.Value;
                        break;
                    case 3:
                        cueSynth.BusSend3 = busSendLevel.Value;
                        break;
                    case 4:
                        cueSynth.BusSend4 = busSendLevel.Value;
                        break;
                    case 5:
                        cueSynth.BusSend5 = busSendLevel.Value;
                        break;
                    case 6:
                        cueSynth.BusSend6 = busSendLevel.Value;
                        break;
                    case 7:
                        cueSynth.BusSend7 = busSendLevel.Value;
                        break;
                }
            }

            // Hands the filled object to the private overload, which builds the command sequence.
            return MakeTomCommandList(cueSynth, target);
        }

        /// <summary>
        /// 原音再生のコマンドリストを作成
        /// </summary>
        private List<AcTomCommand> MakeTomCommandList(
            AcOoCueSynth cue,
            enumCodeGenTarget target)
        {
            // One command object is reused across the blocks that follow. addFlag records whether
            // the current object has already been appended. A new object is allocated only after
            // an append; otherwise the next block overwrites the unused one. This keeps the fixed
            // order of command types and avoids adding disabled settings.
            List<AcTomCommand> commandList = new List<AcTomCommand>();
            AcTomCommand command = null;
            bool addFlag = false;

            // ボリューム設定
            command = new AcTomCommand();
            // The volume value is 1 multiplied by Volume. The random range is half of VolumeRnd;
            // for example, a VolumeRnd of 0.2 stores 0.1.
            command.Type = enumTomCommand.volumeGain_Resolution100;
            command.RandomRange = 0;
            if (cue.VolumeEnableFlag == true)
            {
                command.ValueFloat32 = new float[1];
                command.ValueFloat32[0] = 1;
                command.ValueFloat32[0] *= (float)cue.Volume;

                command.RandomRange += (float)cue.VolumeRnd / 2;

                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }

            // 優先度
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            // Packs the priority type into bits 8 and above and the priority into the low byte.
            // For example, type 1 with priority 100 gives 0x100 | 0x64 = 356. The byte cast keeps
            // only the low 8 bits of the priority.
            if (cue.VoicePriorityEnableFlag == true)
            {
                command.Type = enumTomCommand.priorityModeAndValue;
                command.ValueUint32 = new uint[1];
                command.ValueUint32[0] = (uint)cue.VoicePriorityType << 8;
                command.ValueUint32[0] |= (byte)cue.VoicePriority;
                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }


            // ピッチ設定
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            // The pitch value is 0 plus Pitch, and its random range is half of PitchRnd.
            command.Type = enumTomCommand.pitchOffset;
            command.RandomRange = 0;
            if (cue.PitchEnableFlag == true)
            {
                command.ValueFloat32 = new float[1];
                command.ValueFloat32[0] = 0;
                command.ValueFloat32[0] += (float)cue.Pitch;

                command.RandomRange += (float)cue.PitchRnd / 2;

                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }

            // バイクアッドフィルタ
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            // Stores one unsigned filter type and three floats in this order: coefficient, Q and
            // gain. The two random ranges take half of the coefficient and Q random values.
            command.Type = enumTomCommand.biquad;
            command.RandomRange = 0;
            command.RandomRange_2 = 0;
            if (cue.BiquadEnableFlag == true)
            {
                command.ValueUint32 = new uint[1];
                command.ValueFloat32 = new float[3];

                command.ValueUint32[0] = (uint)cue.BiquadType;
                command.ValueFloat32[0] = (float)cue.BiquadCof;
                command.ValueFloat32[1] = (float)cue.BiquadQ;
                command.ValueFloat32[2] = (float)cue.BiquadGain;

                command.RandomRange += (float)cue.BiquadCofRnd / 2;
                command.RandomRange_2 += (float)cue.BiquadQRnd / 2;

                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }


            // バンドパス設定
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            // Stores the low edge and then the high edge as two floats.
            command.Type = enumTomCommand.bandpass;
            if (cue.BandPassEnableFlag == true)
            {
                command.ValueFloat32 = new float[2];
                command.ValueFloat32[0] = (float)cue.BandPassLow;
                command.ValueFloat32[1] = (float)cue.BandPassHi;
                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }

            // EG設定
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            // The EG flag controls five commands in a row: attack, delay and hold, decay, sustain
            // and release. Enabling it always adds all five. The attack command pairs the attack
            // time in ms with 0, plus a float of 1.
            command.Type = enumTomCommand.volumeEnvelopeAttackRateAndCurve;
            if (cue.EgEnableFlag == true)
            {
                command.ValueUint32 = new uint[2];
                command.ValueUint32[0] = (uint)cue.EgAttackTimeMs;
                command.ValueUint32[1] = 0;

                command.ValueFloat32 = new float[1];
                command.ValueFloat32[0] = 1;

                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }

            // ホールド
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            // The delay is fixed at 0, and the second value is the hold time in ms.
            command.Type = enumTomCommand.volumeEnvelopeDelayAndHold;
            if (cue.EgEnableFlag == true)
            {
                command.ValueUint32 = new uint[2];
                command.ValueUint32[0] = 0;
                command.ValueUint32[1] = (uint)cue.EgHoldTimeMs;
                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }

            // 減衰
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            // Same layout as attack: the decay time in ms and 0, plus a float of 1.
            command.Type = enumTomCommand.volumeEnvelopeDecayRateAndCurve;
            if (cue.EgEnableFlag == true)
            {
                command.ValueUint32 = new uint[2];
                command.ValueUint32[0] = (uint)cue.EgDecayTimeMs;
                command.ValueUint32[1] = 0;

                command.ValueFloat32 = new float[1];
                command.ValueFloat32[0] = 1;

                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }

            // 維持
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            // Stores only the sustain level, as one float.
            command.Type = enumTomCommand.volumeEnvelopeSustainLevel;
            if (cue.EgEnableFlag == true)
            {
                command.ValueFloat32 = new float[1];
                command.ValueFloat32[0] = (float)cue.EgSustainLevel;
                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }

            // リリース
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            // Same layout as attack: the release time in ms and 0, plus a float of 1.
            command.Type = enumTomCommand.volumeEnvelopeReleaseRateAndCurve;
            if (cue.EgEnableFlag == true)
            {
                command.ValueUint32 = new uint[2];
                command.ValueUint32[0] = (uint)cue.EgReleaseTimeMs;
                command.ValueUint32[1] = 0;

                command.ValueFloat32 = new float[1];
                command.ValueFloat32[0] = 1;

                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }



            // パンタイプ
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            // The pan flag controls the pan type and the 3D volume, angle, distance, center send,
            // LFE send and position volume commands below.
            command.Type = enumTomCommand.panType;
            if (cue.PanEnableFlag == true)
            {
                command.ValueUint32 = new uint[1];
                command.ValueUint32[0] = (uint)cue.PanType;
                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }


            // pan3D音量
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            command.Type = enumTomCommand.pan3dVolume;
            if (cue.PanEnableFlag == true)
            {
                command.ValueFloat32 = new float[1];
                command.ValueFloat32[0] = 1;
                // The pan 3D volume value is 1 multiplied by Pan3dVolume.
                command.ValueFloat32[0] *= (float)cue.Pan3dVolume;
                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }

            // pan3D角度
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            command.Type = enumTomCommand.pan3dAngle;
            command.RandomRange = 0;
            if (cue.PanEnableFlag == true)
            {
                command.ValueFloat32 = new float[1];
                command.ValueFloat32[0] = 0;
                // The angle value is 0 plus Pan3dAngle, and its random range is half of
                // Pan3dAngleRnd.
                command.ValueFloat32[0] += (float)cue.Pan3dAngle;

                command.RandomRange += (float)cue.Pan3dAngleRnd / 2;

                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }


            // pan3D距離
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            command.Type = enumTomCommand.pan3dInteriorDistanceGain;
            command.RandomRange = 0;
            if (cue.PanEnableFlag == true)
            {
                command.ValueFloat32 = new float[1];
                command.ValueFloat32[0] = 1;
                // The distance gain value is 1 multiplied by Pan3dDistance, and its random range
                // is half of Pan3dDistanceRnd.
                command.ValueFloat32[0] *= (float)cue.Pan3dDistance;

                command.RandomRange += (float)cue.Pan3dDistanceRnd / 2;
                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }


            // 中央チャンネルセンドレベル
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            // Type is set inside the branch here. When pan is disabled, the reused object keeps
            // its earlier Type, but it is not appended.
            if (cue.PanEnableFlag == true)
            {
                command.ValueFloat32 = new float[1];
                command.Type = enumTomCommand.mixdownCenterSendGain_Synth;
                command.ValueFloat32[0] = 1;
                command.ValueFloat32[0] *= (float)cue.Pan3dSendCenter;
                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }

            // LFEチャンネルセンドレベル
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            if (cue.PanEnableFlag == true)
            {
                command.ValueFloat32 = new float[1];
                command.Type = enumTomCommand.mixdownLfeSendGain_Synth;
                command.ValueFloat32[0] = 1;
                command.ValueFloat32[0] *= (float)cue.Pan3dSendLFE;
                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }
    

            // POS3D音量
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            command.Type = enumTomCommand.pos3dVolume;
            if (cue.PanEnableFlag == true)
            {
                command.ValueFloat32 = new float[1];
                command.ValueFloat32[0] = 1;
                // The position 3D volume value is 1 multiplied by Pos3dVolume.
                command.ValueFloat32[0] *= (float)cue.Pos3dVolume;
                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }

            // These position commands are emitted only when IsCue is true and pan is also enabled.
            // With either flag false, the whole group is skipped.
            if (cue.IsCue == true)
            {

                // 3D  内側角度・外側角度
                if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
                command.Type = enumTomCommand.pos3dInsideAndOutsideAngle;
                if (cue.PanEnableFlag == true)
                {
                    // Stores the inside angle and then the outside angle, each multiplied by 1.
                    command.ValueFloat32 = new float[2];
                    command.ValueFloat32[0] = 1;
                    command.ValueFloat32[1] = 1;
                    command.ValueFloat32[0] *= (float)cue.Pos3dInsideAngle;
                    command.ValueFloat32[1] *= (float)cue.Pos3dOutsideAngle;
                    addFlag = true;
                }
                if (addFlag == true) { commandList.Add(command); }

                // 3D  距離最小
                if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
                command.Type = enumTomCommand.pos3dDistanceMin;
                if (cue.PanEnableFlag == true)
                {
                    command.ValueFloat32 = new float[1];
                    command.ValueFloat32[0] = 0;
                    // The minimum distance value is 0 plus Pos3dDistanceMin.
                    command.ValueFloat32[0] += (float)cue.Pos3dDistanceMin;
                    addFlag = true;
                }
                if (addFlag == true) { commandList.Add(command); }

                // 3D  距離最大
                if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
                command.Type = enumTomCommand.pos3dDistanceMax;
                if (cue.PanEnableFlag == true)
                {
                    command.ValueFloat32 = new float[1];
                    command.ValueFloat32[0] = 0;
                    // The maximum distance value is 0 plus Pos3dDistanceMax.
                    command.ValueFloat32[0] += (float)cue.Pos3dDistanceMax;
                    addFlag = true;
                }
                if (addFlag == true) { commandList.Add(command); }

                // 3D  ドップラー
                if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
                command.Type = enumTomCommand.pos3dDopplerCoefficient;
                if (cue.PanEnableFlag == true)
                {
                    command.ValueFloat32 = new float[1];
                    // Stores the Doppler coefficient as one float.
                    command.ValueFloat32[0] = (float)cue.Pos3dDopplerCoefficient;
                    addFlag = true;
                }
                if (addFlag == true) { commandList.Add(command); }

                // 3D  AisacControlで使用するaisac番号
                if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
                command.Type = enumTomCommand.pos3dAisacControl;
                if (cue.PanEnableFlag == true)
                {
                    command.ValueUint32 = new uint[1];

                    // Uses the control's ControlId when a control object is set, and 0xFFFFFFFF
                    // when it is null.
                    if (cue.Pos3dAisacControl != null)
                    {
                        command.ValueUint32[0] = cue.Pos3dAisacControl.ControlId;
                    }
                    else
                    {
                        command.ValueUint32[0] = 0xFFFFFFFF;
                    }

                    addFlag = true;
                }
                if (addFlag == true) { commandList.Add(command); }


                // 3D  プレイヤーリスナ角度
                if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
                command.Type = enumTomCommand.pos3dListnerBaseAisacControlAngle;
                if (cue.PanEnableFlag == true)
                {
                    command.ValueUint32 = new uint[1];

                    // Same rule as the previous block: ControlId when a control is set, otherwise
                    // 0xFFFFFFFF.
                    if (cue.Pos3dAisacControlAngle != null)
                    {
                        command.ValueUint32[0] = cue.Pos3dAisacControlAngle.ControlId;
                    }
                    else
                    {
                        command.ValueUint32[0] = 0xFFFFFFFF;
                    }

                    addFlag = true;
                }
                if (addFlag == true) { commandList.Add(command); }


                // 3D  プレイヤーソース角度
                if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
                command.Type = enumTomCommand.pos3dSourceBaseAisacControlAngle;
                if (cue.PanEnableFlag == true)
                {
                    command.ValueUint32 = new uint[1];
                    // This value is always 0xFFFFFFFF; no cue property feeds it.
                    command.ValueUint32[0] = 0xFFFFFFFF;
                    addFlag = true;
                }
                if (addFlag == true) { commandList.Add(command); }
            }


            // Bus0センドレベル
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            // Bus 0 uses the bus0Send type, while buses 1 through 7 use the types ending in _Cue.
            command.Type = enumTomCommand.bus0Send;
            if (cue.BusSendEnableFlag == true)
            {
                command.ValueFloat32 = new float[1];
                command.ValueFloat32[0] = 1;
                command.ValueFloat32[0] *= (float)cue.BusSend0;
                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }

            // Bus1センドレベル
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            if (cue.BusSendEnableFlag == true)
            {
                command.ValueFloat32 = new float[1];
                command.Type = enumTomCommand.bus1Send_Cue;
                command.ValueFloat32[0] = (float)cue.BusSend1;
                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }

            // Bus2センドレベル
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            if (cue.BusSendEnableFlag == true)
            {
                command.ValueFloat32 = new float[1];
                command.Type = enumTomCommand.bus2Send_Cue;
                command.ValueFloat32[0] = (float)cue.BusSend2;
                addFlag = true;
            }
            if (addFlag == true) { commandList.Add(command); }


            // Buses 3 through 7 are left out when the target maps to _3DS. An unmapped target
            // makes GetEnumTomConfigTarget throw here, so this method fails with
            // NotImplementedException.
            if (GetEnumTomConfigTarget(target) != AcTomConfig.EnumTargetType._3DS)
            {
                // Bus3センドレベル               
                if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
                if (cue.BusSendEnableFlag == true)
                {
                    command.ValueFloat32 = new float[1];
                    command.Type = enumTomCommand.bus3Send_Cue;
                    command.ValueFloat32[0] = (float)cue.BusSend3;
                    addFlag = true;
                }
                if (addFlag == true) { commandList.Add(command); }

                // Bus4センドレベル
                if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
                if (cue.BusSendEnableFlag == true)
                {
                    command.ValueFloat32 = new float[1];
                    command.Type = enumTomCommand.bus4Send_Cue;
                    command.ValueFloat32[0] = (float)cue.BusSend4;
                    addFlag = true;
                }
                if (addFlag == true) { commandList.Add(command); }

                // Bus5センドレベル
                if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
                if (cue.BusSendEnableFlag == true)
                {
                    command.ValueFloat32 = new float[1];
                    command.Type = enumTomCommand.bus5Send_Cue;
                    command.ValueFloat32[0] = (float)cue.BusSend5;
                    addFlag = true;
                }
                if (addFlag == true) { commandList.Add(command); }

                // Bus6センドレベル
                if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
                if (cue.BusSendEnableFlag == true)
                {
                    command.ValueFloat32 = new float[1];
                    command.Type = enumTomCommand.bus6Send_Cue;
                    command.ValueFloat32[0] = (float)cue.BusSend6;
                    addFlag = true;
                }
                if (addFlag == true) { commandList.Add(command); }

                // Bus7センドレベル
                if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
                if (cue.BusSendEnableFlag == true)
                {
                    command.ValueFloat32 = new float[1];
                    command.Type = enumTomCommand.bus7Send_Cue;
                    command.ValueFloat32[0] = (float)cue.BusSend7;
                    addFlag = true;
                }
                if (addFlag == true) { commandList.Add(command); }
            }
            // ミュート
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            // Mute is always appended, with 1 when MuteFlag is set and 0 otherwise.
            command.Type = enumTomCommand.mute;
            command.ValueUint32 = new uint[1];
            if (cue.MuteFlag)
            {
                command.ValueUint32[0] = 1;
            }
            else
            {
                command.ValueUint32[0] = 0;
            }

            // Setting the flag here makes the next block allocate a new object, so the mute
            // command already appended is not overwritten.
            addFlag = true;
            commandList.Add(command);

            // 発音開始時間のディレイ
            if (addFlag == true) { command = new AcTomCommand(); addFlag = false; }
            // The pre-delay is always appended. Its value is PreDelayTime, and its random range is
            // half of PreDelayTimeRnd.
            command.Type = enumTomCommand.preDelay;
            command.RandomRange = 0;

            command.ValueFloat32 = new float[1];
            command.ValueFloat32[0] = (float)cue.PreDelayTime;
            command.RandomRange += (float)cue.PreDelayTimeRnd / 2;
            addFlag = true;

            if (addFlag == true)
            {
                commandList.Add(command);
            }

            // The list is never empty: it always ends with the mute and pre-delay commands, after
            // whichever enabled settings came before them.
            return commandList;
        }
    }
}
