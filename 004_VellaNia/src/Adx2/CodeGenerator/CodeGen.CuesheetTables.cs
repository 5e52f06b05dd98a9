/*
 * Turns the objects of one cue sheet into the rows of its output tables. Each Make method builds
 * one row from one source object and appends it to a list the caller passes in. The methods that
 * return a ushort return the row's position in that list, and the parent stores it as a two-byte
 * index with the high byte first. Sequences and block sequences build their tracks and blocks
 * through MakeTrackTable and MakeBlockTable, which call MakeCommandTable and MakeValueTable; AISAC
 * rows build their graphs and auto modulation through MakeGraphTable and MakeAutoModulationTable.
 * The `type` field chooses between plain rows for object_code and preview rows, which carry a Guid
 * in the preview modes. Children are appended to the shared lists, including the global AISAC
 * reference list, before their parent's own entries, so the call order fixes every stored index.
 */
namespace VellaNia.Adx2.CodeGenerator {

    using System;
    using System.IO;
    using System.Collections;
    using VellaNia.SolraTro.AcCore.AcCoreTomObject;
    using System.Collections.Specialized;
    using System.Collections.Generic;

    public partial class CodeGen {

        /// <summary>
        /// Copies the control's name and Id into a new row and appends it. Nothing is returned, so
        /// the row's position is just the order in which callers invoke this.
        /// </summary>
        private void MakeAisacControlTable(AcTomAisacControl tomAisacControl, ArrayList aisacControlList){
            AcCdgnAisacControlTable aisacControl = new AcCdgnAisacControlTable();

            aisacControl.AisacControlName = tomAisacControl.Name;
            aisacControl.AisacControlId = tomAisacControl.Id;

            aisacControlList.Add(aisacControl);
        }
        /// <summary>
        /// Reads the whole file at tomCueSheet.AwbFilePath into one byte array and appends it as a
        /// single row. If the file cannot be opened, the FileStream constructor throws and nothing
        /// is added.
        /// </summary>
        private void MakeAwbTable(ArrayList awbList) {
            AcCdgnAwbTable awb = new AcCdgnAwbTable();
            FileStream fs = new FileStream(tomCueSheet.AwbFilePath, FileMode.Open, FileAccess.Read);
            byte[] data = new byte[fs.Length];
            // The read count is the file length cast to int, so the buffer and the requested size
            // both match the length seen when the file was opened.
            fs.Read(data, 0, (int)fs.Length);
            fs.Close();

            awb.Data = data;

            awbList.Add(awb);
            
        }
        /// <summary>
        /// Builds one AISAC row. object_code gets the plain table, and every other type gets the
        /// preview variant. That variant always records its own list position, but it records the
        /// AISAC's Guid only in preview and in_game_preview. Graphs and auto modulation are
        /// appended to their own lists before this row is added.
        /// </summary>
        private void MakeAisacTable(AcTomAisac tomAisac, ArrayList aisacList, ArrayList graphList, ArrayList autoModulationList) {
            AcCdgnAisacTable aisac = null;
            AcCdgnAisacTable4Preview preview_aisac = null;

            if (type == enumCodeGenType.object_code) {
            aisac = new AcCdgnAisacTable();
            } else {
                preview_aisac = new AcCdgnAisacTable4Preview();
                if(type == enumCodeGenType.in_game_preview || type == enumCodeGenType.preview){
                    preview_aisac.Guid = tomAisac.UniqId.ToByteArray();
                }
                // aisacList.Count is the position this row takes when it is appended at the end of
                // the method. The byte cast keeps only the low 8 bits, so a row appended when
                // Count is 256 stores 0.
                preview_aisac.PreviewWork = (byte)aisacList.Count;
                aisac = preview_aisac;
            }

            aisac.ControlId = tomAisac.ControlId;
            aisac.Type = tomAisac.Type;
            aisac.RandomRange = tomAisac.RandomRange;

            // Each graph is built first, and its index in graphList is written as two bytes, high
            // byte first. For example, index 300 (0x012C) becomes 0x01, 0x2C.
            byte[] graphIndexes = new byte[tomAisac.GraphList.Count * 2];
            int gi_srcIndex = 0;
            int gi_destIndex = 0;
            ushort graphIndex;
            for (; gi_srcIndex < tomAisac.GraphList.Count; gi_srcIndex++) {
                graphIndex = MakeGraphTable(tomAisac.GraphList[gi_srcIndex], graphList);
                graphIndexes[gi_destIndex++] = (byte)(graphIndex >> 8);
                graphIndexes[gi_destIndex++] = (byte)(graphIndex & 0xFF);
            }
            aisac.GraphIndexes = graphIndexes;

            // Auto modulation takes precedence. When it is present, only its table index is stored
            // and the default control fields stay unset, even if DefaultControlFlag is nonzero.
            // The default control is copied only when there is no auto modulation and the flag is
            // nonzero.
            if(tomAisac.AutoModulation != null){
                aisac.AutoModulationIndex = this.MakeAutoModulationTable(tomAisac.AutoModulation, autoModulationList);
            }else if(tomAisac.DefaultControlFlag != 0){
                aisac.DefaultControlFlag = tomAisac.DefaultControlFlag;
                aisac.DefaultControl = tomAisac.DefaultControl;
            }

            aisacList.Add(aisac);
        }
        /// <summary>
        /// Maps the modulation type to its stored code (OneShot 1, Loop 2) and the trigger type to
        /// its code (Start 0, Key 1), copies Time and Key, then appends the row. Any other enum
        /// value throws NotImplementedException before the append, so the list is left unchanged.
        /// </summary>
        private ushort MakeAutoModulationTable(AcTomAutoModulation tomAutoModulation, ArrayList autoModulationList){
            AcCdgnAutoModulationTable autoModulationTable = new AcCdgnAutoModulationTable();

            switch(tomAutoModulation.Type){
                case AcTomAutoModulation.EnumType.OneShot:
                    autoModulationTable.Type = 1;
                    break;
                case AcTomAutoModulation.EnumType.Loop:
                    autoModulationTable.Type = 2;
                    break;
                default:
                    throw new System.NotImplementedException("このAutoModulation Typeは未実装ですよ！！");
            }

            switch(tomAutoModulation.TriggerType){
                case AcTomAutoModulation.EnumTriggerType.Start:
                    autoModulationTable.TriggerType = 0;
                    break;
                case AcTomAutoModulation.EnumTriggerType.Key:
                    autoModulationTable.TriggerType = 1;
                    break;
                default:
                    throw new System.NotImplementedException("このAutoModulation TriggerTypeは未実装ですよ！！");
            }

            autoModulationTable.Time = tomAutoModulation.Time;
            autoModulationTable.Key = tomAutoModulation.Key;

            autoModulationList.Add(autoModulationTable);

            // IndexOf finds the row that was just appended, so the result is the list's last
            // position, narrowed to ushort for the caller's two-byte index.
            return (ushort)autoModulationList.IndexOf(autoModulationTable);
        }
        
        /// <summary>
        /// Turns one graph into three per-point byte arrays in PointList order: 4 bytes per control
        /// value, 2 bytes per destination value and 2 bytes per curve entry. It then appends the
        /// row and returns its position in graphList.
        /// </summary>
        private ushort MakeGraphTable(AcTomGraph tomGraph, ArrayList graphList){
            AcCdgnGraphTable graphTable = new AcCdgnGraphTable();

            graphTable.Type = (ushort)tomGraph.ControlDestinationType;
            // The control work area is offset by this graph's coming position times -999; for
            // example, the third graph (Count 2) adds -1998.
            graphTable.ControlWorkArea += graphList.Count * -999f;
            // DestinationWorkArea gets the position this graph takes in graphList once it is
            // appended below.
            graphTable.DestinationWorkArea = graphList.Count;

            byte[] controls = new byte[tomGraph.PointList.Count * 4];
            int ctrl_srcIndex = 0;
            int ctrl_destIndex = 0;
            byte[] ctrl;
            for(;ctrl_srcIndex < tomGraph.PointList.Count; ctrl_srcIndex++){
                // Each control value is rounded to three decimals with halves away from zero
                // (0.4567 becomes 0.457) and converted to a float. Its four bytes are then written
                // in the reverse of BitConverter's order, which on a little-endian host puts the
                // most significant byte first.
                ctrl = BitConverter.GetBytes((float)Math.Round(tomGraph.PointList[ctrl_srcIndex].ControlValue, 3, MidpointRounding.AwayFromZero));
                for(int ctrl_byteIndex = 0; ctrl_byteIndex < 4; ctrl_byteIndex ++){
                    controls[ctrl_destIndex++] = ctrl[3 - ctrl_byteIndex];
                }                
            }
            graphTable.Controls = controls;

            byte[] destinations = new byte[tomGraph.PointList.Count * 2];
            int dest_srcIndex = 0;
            int dest_destIndex = 0;
            ushort dest;
            float destF;
            for (; dest_srcIndex < tomGraph.PointList.Count; dest_srcIndex++) {
                dest = 0;
                destF = 0;
                // Scales each destination value into integer units by graph type: ×10 for
                // pan3d_angle; ×100 for biquad Q, playback ratio and every dry send; ×1000 for
                // biquad gain; ×1 for pitch, priority, pre delay time, eg attack and eg release;
                // ×10000 for every other type.
                switch (tomGraph.ControlDestinationType) {
                    case AcTomGraph.EnumAisacControlGraphType.pan3d_angle:
                        destF = (tomGraph.PointList[dest_srcIndex].DestinationValue * 10f);
                        break;

                    case AcTomGraph.EnumAisacControlGraphType.biquad_q:
                    case AcTomGraph.EnumAisacControlGraphType.playback_ratio:
                    case AcTomGraph.EnumAisacControlGraphType.dry_send_l:
                    case AcTomGraph.EnumAisacControlGraphType.dry_send_r:
                    case AcTomGraph.EnumAisacControlGraphType.dry_send_center:
                    case AcTomGraph.EnumAisacControlGraphType.dry_send_lfe:
                    case AcTomGraph.EnumAisacControlGraphType.dry_send_sl:
                    case AcTomGraph.EnumAisacControlGraphType.dry_send_sr:
                    case AcTomGraph.EnumAisacControlGraphType.dry_send_ex1:
                    case AcTomGraph.EnumAisacControlGraphType.dry_send_ex2:
                        destF = (tomGraph.PointList[dest_srcIndex].DestinationValue * 100f);
                        break;

                    case AcTomGraph.EnumAisacControlGraphType.biquad_gain:
                        destF = (tomGraph.PointList[dest_srcIndex].DestinationValue * 1000f);
                        break;

                    case AcTomGraph.EnumAisacControlGraphType.pitch:
                    case AcTomGraph.EnumAisacControlGraphType.priority:
                    case AcTomGraph.EnumAisacControlGraphType.pre_delay_time:
                    case AcTomGraph.EnumAisacControlGraphType.eg_attack:
                    case AcTomGraph.EnumAisacControlGraphType.eg_release:
                        destF = tomGraph.PointList[dest_srcIndex].DestinationValue;
                        break;

                    default:
                        destF = (tomGraph.PointList[dest_srcIndex].DestinationValue * 10000f);
                        break;
                }

                //小数点補正
                destF += 0.5f * (destF / Math.Abs(destF));

                // The step above adds 0.5 in the direction of the value's sign, so this truncating
                // cast rounds halves away from zero. For example, a default-type value of 0.5
                // scales to 5000, becomes 5000.5, casts to 5000 and is written as 0x13, 0x88.
                dest = (ushort)(destF);
                    
                destinations[dest_destIndex++] = (byte)(dest >> 8);
                destinations[dest_destIndex++] = (byte)(dest & 0xff);
            }
            graphTable.Destinations = destinations;

            byte[] curve = new byte[tomGraph.PointList.Count * 2];
            int curve_srcIndex = 0;
            int curve_destIndex = 0;
            for (; curve_srcIndex < tomGraph.PointList.Count; curve_srcIndex++) {
                // Each curve entry is the curve type as one byte, then the strength in hundredths
                // rounded by adding 0.5 before truncation. For example, a strength of 0.456 gives
                // 45.6, then 46.1, stored as 46.
                curve[curve_destIndex++] = (byte)tomGraph.PointList[curve_srcIndex].CurveType;
                curve[curve_destIndex++] = (byte)((tomGraph.PointList[curve_srcIndex].CurveStrength *100) + 0.5f); //小数点四捨五入
            }
            graphTable.Curve = curve;

            // The graph is appended only after all three arrays are filled, so the index returned
            // below is the last position in graphList.
            graphList.Add(graphTable);

            return (ushort)graphList.IndexOf(graphTable);
        }
        /// <summary>
        /// Builds one sequence row. Its tracks are built first, so each track's commands, events
        /// and global AISAC references are appended to the shared lists before the sequence's own.
        /// After that come the sequence's commands and parameter pallet, its local and global AISAC
        /// references, the value table and its action track run.
        /// </summary>
        private void MakeSequenceTable(AcTomSequence tomSequence, ArrayList sequenceList, ArrayList[] commandLists, ArrayList trackList, ArrayList globalAisacReferenceList) {
            AcCdgnSequenceTable sequence = null;
            AcCdgnSequenceTable4Preview preview_sequence = null;

            if (type == enumCodeGenType.object_code) {
                sequence = new AcCdgnSequenceTable();
            } else {
                preview_sequence = new AcCdgnSequenceTable4Preview();
                if(type == enumCodeGenType.in_game_preview || type == enumCodeGenType.preview){
                    preview_sequence.Guid = tomSequence.UniqId.ToByteArray();
                }
                sequence = preview_sequence;
            }
            // Playback ratio is stored in hundredths, rounded by adding 0.5 before truncation; a
            // ratio of 1.0 becomes 100 and 0.756 becomes 76.
            sequence.PlaybackRatio = (ushort)((tomSequence.PlaybackRatio *100) + 0.5f); //小数点四捨五入
            sequence.NumTracks = (byte)tomSequence.TrackList.Count;
            // Both work areas take sequenceList.Count, which is the position this row takes when
            // it is appended at the end of the method.
            sequence.ControlWorkArea1 = (ushort)sequenceList.Count;
            sequence.ControlWorkArea2 = (ushort)sequenceList.Count;
            sequence.Type = (byte)tomSequence.Type;

            float variableSum = 0f;
            if (tomSequence.TrackList.Count > 0) {
                int trackCount = tomSequence.TrackList.Count;
                // A shuffle sequence gets twice as many index slots. The loop fills only the first
                // NumTracks two-byte entries, so the second half stays zero.
                if(sequence.Type == (byte)enumCueType.shuffle){
                    trackCount *= 2;
                }
                int trackByteSize = trackCount * 2;
                byte[] trackIndex = new byte[trackByteSize];
                int ti_srcIndex = 0, ti_destIndex = 0;
                ushort track;
                // The loop bound is NumTracks, which is the track count after its byte cast.
                for (; ti_srcIndex < sequence.NumTracks; ti_srcIndex++) {
                    track = MakeTrackTable(tomSequence.TrackList[ti_srcIndex], commandLists, trackList, globalAisacReferenceList);
                    trackIndex[ti_destIndex++] = (byte)(track >> 8);
                    trackIndex[ti_destIndex++] = (byte)(track & 0xFF);

                    // variableSum adds up the tracks' Variable values only for random,
                    // randomNoRepeat, switchGameVariable and switchSelector. For every other type
                    // it is still 0 when passed to MakeValueTable.
                    switch((enumCueType)sequence.Type){
                        case enumCueType.random:
                        case enumCueType.randomNoRepeat:
                        case enumCueType.switchGameVariable:
                        case enumCueType.switchSelector:
                            variableSum += tomSequence.TrackList[ti_srcIndex].Variable;
                            break;
                    }
                }
                sequence.TrackIndex = trackIndex;
            }
            // Sequence commands use slot 0 of commandLists and commandHashTable, and sequence
            // parameter pallets use slot 4; tracks use slots 1, 3 and 5. A null or empty list
            // leaves the matching index field unset.
            if (tomSequence.CommandList != null && tomSequence.CommandList.Count != 0) {
                sequence.CommandIndex = MakeCommandTable(
                        tomSequence.CommandList, commandLists[0], commandHashTable[0]);
            }
            if (tomSequence.ParameterPallet != null && tomSequence.ParameterPallet.Count > 0) {
                sequence.ParameterPallet = MakeCommandTable(
                    tomSequence.ParameterPallet, commandLists[4], commandHashTable[4]);
            }

            //AISACインデックス整理
            if(tomSequence.AisacList.Count > 0){
                // The sequence's AISACs are split by reference type. Global ones become name-only
                // entries in the shared global reference list. All others are stored as their
                // position in the cue sheet's AisacList.
                List<AcTomAisac> tomAisacUniversalList = new List<AcTomAisac>(), tomAisacGlobalList = new List<AcTomAisac>();
                foreach (AcTomAisac tomAisac in tomSequence.AisacList) {
                    if (tomAisac.AisacReferenceType == AcTomAisac.EnumAisacReferenceType.Global) {
                        tomAisacGlobalList.Add(tomAisac);
                    } else {
                        tomAisacUniversalList.Add(tomAisac);
                    }
                }
                if (tomAisacUniversalList.Count > 0) {
                    byte[] aisacIndex = new byte[tomAisacUniversalList.Count * 2];
                    int ai_srcIndex = 0, ai_destIndex = 0;
                    ushort aisac;
                    for (; ai_srcIndex < tomAisacUniversalList.Count; ai_srcIndex++) {
                        // IndexOf returns -1 for an AISAC that is not in the cue sheet's list, and
                        // the ushort cast turns that into 0xFFFF.
                        aisac = (ushort)tomCueSheet.AisacList.IndexOf(tomAisacUniversalList[ai_srcIndex]);
                        aisacIndex[ai_destIndex++] = (byte)(aisac >> 8);
                        aisacIndex[ai_destIndex++] = (byte)(aisac & 0xFF);
                    }
                    sequence.LocalAisacs = aisacIndex;
                }
                if (tomAisacGlobalList.Count > 0) {
                    // The start index is read before appending, so this sequence's global
                    // references fill the run from start to start + count - 1. References from its
                    // tracks were appended earlier, in the track loop, and come before that run.
                    sequence.GlobalAisacStartIndex = (ushort)globalAisacReferenceList.Count;
                    sequence.GlobalAisacNumRefs = (ushort)tomAisacGlobalList.Count;
                    for (int i = 0; i < tomAisacGlobalList.Count; i++) {
                        AcCdgnGlobalAisacReferenceTable global = new AcCdgnGlobalAisacReferenceTable();
                        global.Name = tomAisacGlobalList[i].Name;
                        globalAisacReferenceList.Add(global);
                    }
                }
            }

            // ConvertAll widens the track list to the base type MakeValueTable expects. The value
            // table is built even when there are no tracks.
            List<AcTomObjectBase> valueList = tomSequence.TrackList.ConvertAll<AcTomObjectBase>(x => x);
            sequence.TrackValues = MakeValueTable((enumCueType)sequence.Type, variableSum, valueList);

            if (tomSequence.ActionTrackList.Count > 0) {
                // Only the position of the first action track in the cue sheet's ActionTrackList
                // and the count are stored. The sequence's action tracks are therefore addressed
                // as a run starting at the first one.
                sequence.ActionTrackStartIndex = (ushort)tomCueSheet.ActionTrackList.IndexOf(tomSequence.ActionTrackList[0]);
                sequence.NumActionTracks = (ushort)tomSequence.ActionTrackList.Count;
            }

            // In the preview modes, sequence and preview_sequence are the same object, so either
            // branch appends this one row.
            if (type == enumCodeGenType.object_code) {
                sequenceList.Add(sequence);
            } else {
                sequenceList.Add(preview_sequence);
            }
        }

        /// <summary>
        /// Builds a block sequence row in the same way as MakeSequenceTable, and also builds its
        /// blocks. The track index array is allocated even when there are no tracks, and no action
        /// track run is recorded at this level.
        /// </summary>
        private void MakeBlockSequenceTable(AcTomBlockSequence tomBlockSequence, ArrayList blockSequenceList, ArrayList[] commandLists, ArrayList trackList, ArrayList globalAisacReferenceList, ArrayList blockList) {
            AcCdgnBlockSequenceTable blockSequence = null;
            AcCdgnBlockSequenceTable4Preview preview_blockSequence = null;
            if (type == enumCodeGenType.object_code) {
                blockSequence = new AcCdgnBlockSequenceTable();
            } else {
                preview_blockSequence = new AcCdgnBlockSequenceTable4Preview();
                if(type == enumCodeGenType.in_game_preview || type == enumCodeGenType.preview){
                    preview_blockSequence.Guid = tomBlockSequence.UniqId.ToByteArray();
                }
                blockSequence = preview_blockSequence;
            }
            blockSequence.PlaybackRatio = (ushort)((tomBlockSequence.PlaybackRatio *100) + 0.5f); //小数点四捨五入
            blockSequence.NumTracks = (byte)tomBlockSequence.TrackList.Count;
            blockSequence.ControlWorkArea1 = (ushort)blockSequenceList.Count;
            blockSequence.ControlWorkArea2 = (ushort)blockSequenceList.Count;
            blockSequence.Type = (byte)tomBlockSequence.Type;

            // As with sequences, a shuffle type doubles the index slots, and only the first
            // NumTracks entries are written.
            int trackCount = blockSequence.NumTracks;
            if (blockSequence.Type == (byte)enumCueType.shuffle) {
                trackCount *= 2;
            }
            int trackByteSize = trackCount * 2;
            byte[] trackIndex = new byte[trackByteSize];
            float variableSum = 0f;
            int ti_srcIndex = 0, ti_destIndex = 0;
            ushort track;
            for (; ti_srcIndex < blockSequence.NumTracks; ti_srcIndex++) {
                track = MakeTrackTable(tomBlockSequence.TrackList[ti_srcIndex], commandLists, trackList, globalAisacReferenceList);
                trackIndex[ti_destIndex++] = (byte)(track >> 8);
                trackIndex[ti_destIndex++] = (byte)(track & 0xFF);

                switch ((enumCueType)blockSequence.Type) {
                    case enumCueType.random:
                    case enumCueType.randomNoRepeat:
                    case enumCueType.switchGameVariable:
                    case enumCueType.switchSelector:
                        variableSum += tomBlockSequence.TrackList[ti_srcIndex].Variable;
                        break;
                }
            }
            blockSequence.TrackIndex = trackIndex;

            // blockBaseIndex is blockList's size before any block of this block sequence is added.
            // MakeBlockTable adds it to each block's local destination numbers to turn them into
            // positions in blockList.
            int blockBaseIndex = blockList.Count;
            // NumBlocks is the block count cast to byte, and it sizes both the index array and the
            // loop.
            blockSequence.NumBlocks = (byte)tomBlockSequence.BlockList.Count;
            byte[] blockIndex = new byte[blockSequence.NumBlocks * 2];
            int bi_srcIndex = 0, bi_destIndex = 0;
            ushort blockNum;
            for (; bi_srcIndex < blockSequence.NumBlocks; bi_srcIndex++) {
                // Each block is built in BlockList order, and its returned position is stored as
                // two bytes, high byte first.
                blockNum = MakeBlockTable(tomBlockSequence.BlockList[bi_srcIndex], blockList, commandLists, trackList, globalAisacReferenceList, blockBaseIndex);
                blockIndex[bi_destIndex++] = (byte)(blockNum >> 8);
                blockIndex[bi_destIndex++] = (byte)(blockNum & 0xFF);
            }
            blockSequence.BlockIndex = blockIndex;

            if (tomBlockSequence.CommandList != null && tomBlockSequence.CommandList.Count != 0) {
                blockSequence.CommandIndex = MakeCommandTable(
                        tomBlockSequence.CommandList, commandLists[0], commandHashTable[0]);
            }
            if (tomBlockSequence.ParameterPallet != null && tomBlockSequence.ParameterPallet.Count > 0) {
                blockSequence.ParameterPallet = MakeCommandTable(
                    tomBlockSequence.ParameterPallet, commandLists[4], commandHashTable[4]);
            }

            //AISACインデックス整理
            if (tomBlockSequence.AisacList.Count > 0) {
                // The AISAC split matches MakeSequenceTable. Its global references follow those of
                // all tracks and blocks built above.
                List<AcTomAisac> tomAisacUniversalList = new List<AcTomAisac>(), tomAisacGlobalList = new List<AcTomAisac>();
                foreach (AcTomAisac tomAisac in tomBlockSequence.AisacList) {
                    if (tomAisac.AisacReferenceType == AcTomAisac.EnumAisacReferenceType.Global) {
                        tomAisacGlobalList.Add(tomAisac);
                    } else {
                        tomAisacUniversalList.Add(tomAisac);
                    }
                }
                if (tomAisacUniversalList.Count > 0) {
                    byte[] aisacIndex = new byte[tomAisacUniversalList.Count * 2];
                    int ai_srcIndex = 0, ai_destIndex = 0;
                    ushort aisac;
                    for (; ai_srcIndex < tomAisacUniversalList.Count; ai_srcIndex++) {
                        aisac = (ushort)tomCueSheet.AisacList.IndexOf(tomAisacUniversalList[ai_srcIndex]);
                        aisacIndex[ai_destIndex++] = (byte)(aisac >> 8);
                        aisacIndex[ai_destIndex++] = (byte)(aisac & 0xFF);
                    }
                    blockSequence.LocalAisacs = aisacIndex;
                }
                if (tomAisacGlobalList.Count > 0) {
                    blockSequence.GlobalAisacStartIndex = (ushort)globalAisacReferenceList.Count;
                    blockSequence.GlobalAisacNumRefs = (ushort)tomAisacGlobalList.Count;
                    int i;
                    for (i = 0; i < tomAisacGlobalList.Count; i++) {
                        AcCdgnGlobalAisacReferenceTable global = new AcCdgnGlobalAisacReferenceTable();
                        global.Name = tomAisacGlobalList[i].Name;
                        globalAisacReferenceList.Add(global);
                    }
                }
            }

            List<AcTomObjectBase> valueList = tomBlockSequence.TrackList.ConvertAll<AcTomObjectBase>(x => x);
            blockSequence.TrackValues = MakeValueTable((enumCueType)blockSequence.Type, variableSum, valueList);

            if (type == enumCodeGenType.object_code) {
                blockSequenceList.Add(blockSequence);
            } else {
                blockSequenceList.Add(preview_blockSequence);
            }

        }

        /// <summary>
        /// Builds one block row. It covers the block's tracks, its playback and transition
        /// settings, its AISAC indexes and its action track run. If the block has destination
        /// blocks, it also records them with their value table. The row is appended last, and its
        /// position is returned.
        /// </summary>
        private ushort MakeBlockTable(AcTomBlock tomBlock, ArrayList blockList, ArrayList[] commandLists, ArrayList trackList, ArrayList globalAisacReferenceList, int blockBaseIndex) {
            AcCdgnBlockTable blockTable = null;
            AcCdgnBlockTable4Preview preview_blockTable = null;
            if (type == enumCodeGenType.object_code) {
                blockTable = new AcCdgnBlockTable();
            } else {
                preview_blockTable = new AcCdgnBlockTable4Preview();
                if(type == enumCodeGenType.in_game_preview || type == enumCodeGenType.preview){
                    preview_blockTable.Guid = tomBlock.UniqId.ToByteArray();
                }
                blockTable = preview_blockTable;
            }
            blockTable.StartPosition = tomBlock.StartPosition;
            blockTable.NumTracks = (byte)tomBlock.TrackList.Count;

            //トラックインデックス
            byte[] trackIndex = new byte[blockTable.NumTracks * 2];
            // Each track is built through MakeTrackTable, and its position in trackList is written
            // as two bytes, high byte first.
            int ti_srcIndex = 0, ti_destIndex = 0;
            ushort track;
            for (; ti_srcIndex < blockTable.NumTracks; ti_srcIndex++) {
                track = MakeTrackTable(tomBlock.TrackList[ti_srcIndex], commandLists, trackList, globalAisacReferenceList);
                trackIndex[ti_destIndex++] = (byte)(track >> 8);
                trackIndex[ti_destIndex++] = (byte)(track & 0xFF);
            }
            blockTable.TrackIndex = trackIndex;

            //再生方法
            blockTable.PlaybackType = (byte)tomBlock.PlaybackType;
            // Playback and transition settings are copied as they are, with the enum values
            // narrowed to single bytes.
            blockTable.NumLoops = tomBlock.NumLoops;
            blockTable.TransitionTiming = (byte)tomBlock.TransitionTiming;
            blockTable.TransitionTimingValue = tomBlock.TransitionTimingValue;
            blockTable.JumpPreviousBehavior = (byte)tomBlock.TransitionBehavior;
            blockTable.JumpDestination = (byte)tomBlock.TransitionDestination;

            // Name is narrowed to ushort and Length to uint.
            blockTable.Name = (ushort)tomBlock.Name;
            blockTable.Length = (uint)tomBlock.Length;

            if (tomBlock.AisacList.Count > 0) {
                // Block AISACs are not split by reference type the way sequence and track AISACs
                // are. Every entry, global or not, is stored as its position in the cue sheet's
                // AisacList.
                byte[] aisacIndex = new byte[tomBlock.AisacList.Count * 2];
                int ai_srcIndex = 0, ai_destIndex = 0;
                ushort aisac;
                for (; ai_srcIndex < tomBlock.AisacList.Count; ai_srcIndex++) {
                    aisac = (ushort)tomCueSheet.AisacList.IndexOf(tomBlock.AisacList[ai_srcIndex]);
                    aisacIndex[ai_destIndex++] = (byte)(aisac >> 8);
                    aisacIndex[ai_destIndex++] = (byte)(aisac & 0xFF);
                }
                blockTable.Aisacs = aisacIndex;
            }

            if (tomBlock.ActionTrackList.Count > 0) {
                // As in MakeSequenceTable, only the first action track's position and the count
                // are stored.
                blockTable.ActionTrackStartIndex = (ushort)tomCueSheet.ActionTrackList.IndexOf(tomBlock.ActionTrackList[0]);
                blockTable.NumActionTracks = (ushort)tomBlock.ActionTrackList.Count;
            }

            if (tomBlock.DestinationBlockList.Count > 0) {
                // Destination block numbers are local to the block sequence, and adding
                // blockBaseIndex makes them positions in blockList. For example, base 5 and local
                // 2 give 7, written as 0x00, 0x07. A shuffle block gets doubled slots, and the
                // second half stays zero.
                blockTable.NumDestinationBlocks = (ushort)tomBlock.DestinationBlockList.Count;
                //ブロック参照間接参照インデックス
                int destinatonBlockCount = tomBlock.DestinationBlockList.Count;
                if(tomBlock.PlaybackType == AcTomBlock.enum_PlaybackType.shuffle){
                    
                    destinatonBlockCount *= 2;
                }
                int destinationBlockByteSize = destinatonBlockCount * 2;
                byte[] destinationBlocks = new byte[destinationBlockByteSize];
                float variableSum = 0f;
                int di_srcIndex = 0, di_destIndex = 0;
                for (; di_srcIndex < tomBlock.DestinationBlockList.Count; di_srcIndex++) {
                    destinationBlocks[di_destIndex++] = (byte)((ushort)(tomBlock.DestinationBlockList[di_srcIndex] + blockBaseIndex) >> 8);
                    destinationBlocks[di_destIndex++] = (byte)((ushort)(tomBlock.DestinationBlockList[di_srcIndex] + blockBaseIndex) & 0xFF);

                    switch(tomBlock.PlaybackType){
                        case AcTomBlock.enum_PlaybackType.random:
                        case AcTomBlock.enum_PlaybackType.random_no_repeat:
                            // DestinationBlockValueList is read at the same position as
                            // DestinationBlockList, so it must have at least as many entries. Its
                            // Variable values are added up only for random and random_no_repeat.
                            variableSum += tomBlock.DestinationBlockValueList[di_srcIndex].Variable;
                            break;
                    }
                }
                blockTable.DestinationBlocks = destinationBlocks;

                // The block's playback type is mapped to a cue type for MakeValueTable. shuffle,
                // random and random_no_repeat map to their namesakes, and any other type is
                // treated as sequential.
                enumCueType sqType = enumCueType.sequential;
                switch(tomBlock.PlaybackType){
                    case AcTomBlock.enum_PlaybackType.shuffle:
                        sqType = enumCueType.shuffle;
                        break;
                    case AcTomBlock.enum_PlaybackType.random:
                        sqType = enumCueType.random;
                        break;
                    case AcTomBlock.enum_PlaybackType.random_no_repeat:
                        sqType = enumCueType.randomNoRepeat;
                        break;
                }
                blockTable.DestinationBlockValues = MakeValueTable(sqType, variableSum, tomBlock.DestinationBlockValueList);

                // blockList.Count here is the position this block takes when it is appended just
                // below. Building the tracks above does not append to blockList.
                blockTable.LastTransitionBlockNo = (ushort)blockList.Count;
            }



            if (type == enumCodeGenType.object_code) {
                blockList.Add(blockTable);
            } else {
                blockList.Add(preview_blockTable);
            }

            // In the preview modes, blockTable refers to the preview object that was appended, so
            // IndexOf finds it.
            return (ushort)(blockList.IndexOf(blockTable));
        }

        /// <summary>
        /// Builds one track row. Its event, command and parameter pallet indexes come from
        /// MakeCommandTable, then its AISACs are split into local positions and global name
        /// references. The row is appended, and its position is returned.
        /// </summary>
        private ushort MakeTrackTable(AcTomTrack tomTrack, ArrayList[] commandLists, ArrayList trackList, ArrayList globalAisacReferenceList) {
            AcCdgnTrackTable track = new AcCdgnTrackTable();
            AcCdgnTrackTable4Preview preview_track = null;
            if (type == enumCodeGenType.object_code) {
                track = new AcCdgnTrackTable();
            } else {
                preview_track = new AcCdgnTrackTable4Preview();
                if(type == enumCodeGenType.in_game_preview || type == enumCodeGenType.preview){
                    preview_track.Guid = tomTrack.UniqId.ToByteArray();
                }
                track = preview_track;
            }            

            // Events are built for every track, while commands and parameter pallets are skipped
            // when null or empty. Here the slot 3 entry of commandHashTable is passed cast to
            // HybridDictionary.
            track.EventIndex = MakeCommandTable(tomTrack.EventList, commandLists[3], (HybridDictionary)commandHashTable[3]);
            if (tomTrack.CommandList != null && tomTrack.CommandList.Count != 0) {
                track.CommandIndex = MakeCommandTable(
                        tomTrack.CommandList, commandLists[1], commandHashTable[1]);
            }
            if (tomTrack.ParameterPallet != null && tomTrack.ParameterPallet.Count > 0) {
                track.ParameterPallet = MakeCommandTable(
                    tomTrack.ParameterPallet, commandLists[5], commandHashTable[5]);
            }

            //AISACインデックス整理
            if (tomTrack.AisacList.Count > 0) {
                // The split matches the sequence one. Non-global AISACs become positions in the
                // cue sheet's AisacList, and global ones are appended by name to the shared
                // reference list.
                List<AcTomAisac> tomAisacUniversalList = new List<AcTomAisac>(), tomAisacGlobalList = new List<AcTomAisac>();
                foreach (AcTomAisac tomAisac in tomTrack.AisacList) {
                    if (tomAisac.AisacReferenceType == AcTomAisac.EnumAisacReferenceType.Global) {
                        tomAisacGlobalList.Add(tomAisac);
                    } else {
                        tomAisacUniversalList.Add(tomAisac);
                    }
                }
                if (tomAisacUniversalList.Count > 0) {
                    byte[] aisacIndex = new byte[tomAisacUniversalList.Count * 2];
                    int ai_srcIndex = 0, ai_destIndex = 0;
                    ushort aisac;
                    for (; ai_srcIndex < tomAisacUniversalList.Count; ai_srcIndex++) {
                        aisac = (ushort)tomCueSheet.AisacList.IndexOf(tomAisacUniversalList[ai_srcIndex]);
                        aisacIndex[ai_destIndex++] = (byte)(aisac >> 8);
                        aisacIndex[ai_destIndex++] = (byte)(aisac & 0xFF);
                    }
                    track.LocalAisacs = aisacIndex;
                }
                if (tomAisacGlobalList.Count > 0) {
                    // The start index is taken before the loop appends, so this track's global
                    // references form one run beginning there.
                    track.GlobalAisacStartIndex = (ushort)globalAisacReferenceList.Count;
                    track.GlobalAisacNumRefs = (ushort)tomAisacGlobalList.Count;
                    for (int i = 0; i < tomAisacGlobalList.Count; i++) {
                        AcCdgnGlobalAisacReferenceTable global = new AcCdgnGlobalAisacReferenceTable();
                        global.Name = tomAisacGlobalList[i].Name;
                        globalAisacReferenceList.Add(global);
                    }
                }
            }

            if (type == enumCodeGenType.object_code) {
                trackList.Add(track);
            } else {
                trackList.Add(preview_track);
            }

            // track was reassigned to the preview object in the preview modes, so IndexOf finds
            // the row that was appended.
            return (ushort)(trackList.IndexOf(track));
        }

        /// <summary>
        /// Adds a row that pairs the cue name with its cue's position in the cue sheet's CueList.
        /// Names flagged as sub-cue references are dropped for every type except preview, so
        /// in_game_preview drops them too.
        /// </summary>
        private void MakeCueNameTable(AcTomCueName tomCueName, ArrayList cueNameList) {
            /** SubCue参照は除外 */
            if (tomCueName.SubCueFlag && type != enumCodeGenType.preview) {
                return;
            }

            AcCdgnCueNameTable cueName = new AcCdgnCueNameTable();

            cueName.CueName = tomCueName.Name;
            // A cue missing from CueList gives IndexOf -1, which the ushort cast stores as 0xFFFF.
            cueName.CueIndex = (ushort)tomCueSheet.CueList.IndexOf(tomCueName.Cue);

            cueNameList.Add(cueName);
        }

        /// <summary>
        /// Copies one waveform's attributes, narrowing enums and counts to fixed widths. It turns
        /// its extension data and stream AWB port references into positions in the cue sheet's
        /// lists.
        /// </summary>
        private void MakeWaveformTable(AcTomWaveform tomWaveform, ArrayList waveformList) {
            AcCdgnWaveformTable waveform = new AcCdgnWaveformTable();

            waveform.MemoryAwbId = tomWaveform.AwbId_Memory;
            waveform.EncodeType = (byte)tomWaveform.EncodeType;
            waveform.Streaming = (byte)tomWaveform.StreamFlag;
            waveform.NumChannels = (byte)tomWaveform.NumChannels;
            waveform.LoopFlag = tomWaveform.LoopFlag;
            waveform.SamplingRate = (ushort)tomWaveform.SamplingRate;
            waveform.NumSamples = (uint)tomWaveform.NumSamples;

            if (tomWaveform.ExtensionData != null) {
                waveform.ExtensionData = (ushort)tomCueSheet.WaveformExtensionDataList.IndexOf(tomWaveform.ExtensionData);
            } else {
                // 0xFFFF stands for "no extension data" in place of a list position.
                waveform.ExtensionData = 0xFFFF;
            }

            if (tomWaveform.StreamAwbPort != null) {
                // The stream port position and stream AWB Id are assigned only when a stream port
                // exists. Otherwise both keep whatever the new row holds.
                waveform.StreamAwbPortNo = (ushort)tomCueSheet.StreamAwbList.IndexOf(tomWaveform.StreamAwbPort);
                waveform.StreamAwbId = tomWaveform.AwbId_Stream;
            }
            
            waveformList.Add(waveform);
        }

        /// <summary>
        /// Copies the loop start and end as uint values and appends the row. Its position is the
        /// order of the calls.
        /// </summary>
        private void MakeWaveformExtensionDataTable(AcTomWaveformExtensionData tomWaveformExtensionData, ArrayList waveformExtensionDataList) {
            AcCdgnWaveformExtensionDataTable waveformExtensionData = new AcCdgnWaveformExtensionDataTable();

            waveformExtensionData.LoopStart = (uint)tomWaveformExtensionData.LoopStart;
            waveformExtensionData.LoopEnd = (uint)tomWaveformExtensionData.LoopEnd;

            waveformExtensionDataList.Add(waveformExtensionData);
        }

        /// <summary>
        /// Copies every beat sync field unchanged, with no scaling or narrowing, and appends the
        /// row.
        /// </summary>
        private void MakeBeatSyncInfoTable(AcTomBeatSyncInfo tomBeatSyncInfo, ArrayList beatSyncInfoList) {
            AcCdgnBeatSyncInfoTable beatSyncInfo = new AcCdgnBeatSyncInfoTable();

            beatSyncInfo.Bpm = tomBeatSyncInfo.Bpm;
            beatSyncInfo.NumBeats = tomBeatSyncInfo.NumBeats;
            beatSyncInfo.BeatDenominator = tomBeatSyncInfo.BeatDenominator;
            beatSyncInfo.SyncBeatFlags = tomBeatSyncInfo.SyncBeatFlags;
            beatSyncInfo.BaseRate = tomBeatSyncInfo.BaseRate;
            beatSyncInfo.StartSample = tomBeatSyncInfo.StartSample;
            beatSyncInfo.EndSample = tomBeatSyncInfo.EndSample;

            beatSyncInfoList.Add(beatSyncInfo);
        }
    }
}
