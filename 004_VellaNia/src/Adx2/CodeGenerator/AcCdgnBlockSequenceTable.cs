/*
 * Holds one record of the table named "BlockSequence" as fourteen properties tagged CbnIndex 0 to
 * 13. Each property reads or writes one private field with no checks, so counts such as NumTracks
 * and NumBlocks are never compared with the lengths of the arrays beside them. The properties are
 * virtual, so a subclass can replace the storage and append values after index 13.
 */
using System;
using System.Xml.Serialization;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
    [AcCdgnTable("BlockSequence")]
    public class AcCdgnBlockSequenceTable
    {
        /// <summary>
        /// Starts at 100, while the other counters start at zero.
        /// </summary>
        private UInt16 playbackRatio = 100;
        private UInt16 numTracks;
        /// <summary>
        /// The byte arrays in this record start null until assigned.
        /// </summary>
        private byte[] trackIndex;
        /// <summary>
        /// Reference fields of this kind start at 65535, the largest UInt16.
        /// </summary>
        private UInt16 commandIndex = 65535;
        private UInt16 numBlocks;
        private byte[] blockIndex;
        private byte[] localAisacs;
        private UInt16 globalAisacStartIndex = 65535;
        private UInt16 globalAisacNumRefs;
        private UInt16 parameterPallet = 65535;
        private byte[] trackValues;
        /// <summary>
        /// Held as the enum but exposed as a byte through Type; the setter's cast accepts any byte
        /// value.
        /// </summary>
        private enumCueType type;
        /// <summary>
        /// Both work-area values start at zero.
        /// </summary>
        private UInt16 controlWorkArea1;
        private UInt16 controlWorkArea2;

        [CbnIndex(0)]
        public virtual UInt16 PlaybackRatio { get { return playbackRatio; } set { playbackRatio = value; } }

        [CbnIndex(1)]
        public virtual UInt16 NumTracks { get { return numTracks; } set { numTracks = value; } }

        [CbnIndex(2)]
        public virtual byte[] TrackIndex { get { return trackIndex; } set { trackIndex = value; } }

        [CbnIndex(3)]
        public virtual UInt16 CommandIndex { get { return commandIndex; } set { commandIndex = value; } }

        [CbnIndex(4)]
        public virtual UInt16 NumBlocks { get { return numBlocks; } set { numBlocks = value; } }

        [CbnIndex(5)]
        public virtual byte[] BlockIndex { get { return blockIndex; } set { blockIndex = value; } }

        [CbnIndex(6)]
        public virtual byte[] LocalAisacs { get { return localAisacs; } set { localAisacs = value; } }

        [CbnIndex(7)]
        public virtual UInt16 GlobalAisacStartIndex { get { return globalAisacStartIndex; } set { globalAisacStartIndex = value; } }

        [CbnIndex(8)]
        public virtual UInt16 GlobalAisacNumRefs { get { return globalAisacNumRefs; } set { globalAisacNumRefs = value; } }

        [CbnIndex(9)]
        public virtual UInt16 ParameterPallet { get { return parameterPallet; } set { parameterPallet = value; } }

        [CbnIndex(10)]
        public virtual byte[] TrackValues { get { return trackValues; } set { trackValues = value; } }

        [CbnIndex(11)]
        public virtual byte Type { get { return (byte)type; } set { type = (enumCueType)value; } }

        [CbnIndex(12)]
        public virtual UInt16 ControlWorkArea1 { get { return controlWorkArea1; } set { controlWorkArea1 = value; } }

        [CbnIndex(13)]
        public virtual UInt16 ControlWorkArea2 { get { return controlWorkArea2; } set { controlWorkArea2 = value; } }
    }
}
