/*
 * Extends the block-sequence record with Guid at CbnIndex 14, after the same fourteen values as
 * the base. Every base field is redeclared and every property is overridden to use these copies.
 * As a result, the base fields of an instance keep their defaults and take no part. The defaults
 * match the base class field for field, including 100 for PlaybackRatio.
 */
using System;
using System.Xml.Serialization;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
    public class AcCdgnBlockSequenceTable4Preview : AcCdgnBlockSequenceTable
    {
        /// <summary>
        /// Only these initializers are seen through the properties, so a default changed in the
        /// base class has no effect here unless it is copied.
        /// </summary>
        private UInt16 playbackRatio = 100;
        private UInt16 numTracks;
        private byte[] trackIndex;
        private UInt16 commandIndex = 65535;
        private UInt16 numBlocks;
        private byte[] blockIndex;
        private byte[] localAisacs;
        private UInt16 globalAisacStartIndex = 65535;
        private UInt16 globalAisacNumRefs;
        private UInt16 parameterPallet = 65535;
        private byte[] trackValues;
        private enumCueType type;
        private UInt16 controlWorkArea1;
        private UInt16 controlWorkArea2;
        private byte[] guid;

        [CbnIndex(0)]
        public override UInt16 PlaybackRatio { get { return playbackRatio; } set { playbackRatio = value; } }

        [CbnIndex(1)]
        public override UInt16 NumTracks { get { return numTracks; } set { numTracks = value; } }

        [CbnIndex(2)]
        public override byte[] TrackIndex { get { return trackIndex; } set { trackIndex = value; } }

        [CbnIndex(3)]
        public override UInt16 CommandIndex { get { return commandIndex; } set { commandIndex = value; } }

        [CbnIndex(4)]
        public override UInt16 NumBlocks { get { return numBlocks; } set { numBlocks = value; } }

        [CbnIndex(5)]
        public override byte[] BlockIndex { get { return blockIndex; } set { blockIndex = value; } }

        [CbnIndex(6)]
        public override byte[] LocalAisacs { get { return localAisacs; } set { localAisacs = value; } }

        [CbnIndex(7)]
        public override UInt16 GlobalAisacStartIndex { get { return globalAisacStartIndex; } set { globalAisacStartIndex = value; } }

        [CbnIndex(8)]
        public override UInt16 GlobalAisacNumRefs { get { return globalAisacNumRefs; } set { globalAisacNumRefs = value; } }

        [CbnIndex(9)]
        public override UInt16 ParameterPallet { get { return parameterPallet; } set { parameterPallet = value; } }

        [CbnIndex(10)]
        public override byte[] TrackValues { get { return trackValues; } set { trackValues = value; } }

        [CbnIndex(11)]
        public override byte Type { get { return (byte)type; } set { type = (enumCueType)value; } }

        [CbnIndex(12)]
        public override UInt16 ControlWorkArea1 { get { return controlWorkArea1; } set { controlWorkArea1 = value; } }

        [CbnIndex(13)]
        public override UInt16 ControlWorkArea2 { get { return controlWorkArea2; } set { controlWorkArea2 = value; } }

        /// <summary>
        /// Follows index 13 in the base layout. It is not virtual, and within this class the simple
        /// name Guid resolves to this property rather than to System.Guid.
        /// </summary>
        [CbnIndex(14)]
        public byte[] Guid { get { return guid; } set { guid = value; } }

        public AcCdgnBlockSequenceTable4Preview()
            : base()
        {
            // Gives each new instance its own 16-byte array; a later set may put an array of any
            // length, or null, in its place.
            Guid = new byte[16];
        }
    }
}
