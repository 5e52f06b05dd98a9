/*
 * Extends the block record with Guid at CbnIndex 19, after the same nineteen values as the base.
 * Every base field is redeclared and every property is overridden to read and write these copies
 * instead. An instance therefore carries two sets of fields, and only this set is visible through
 * the properties. The constructor runs the base constructor first and then sets Guid, so that
 * value is a 16-byte array from the start.
 */
using System;
using System.Xml.Serialization;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
    public class AcCdgnBlockTable4Preview : AcCdgnBlockTable
    {
        private UInt16 numTracks;
        private byte[] trackIndex;
        /// <summary>
        /// Keeps the same index 2 and default 65535 as the base, so the preview layout matches the
        /// base up to Guid.
        /// </summary>
        private UInt16 dummy_16 = 65535;
        private byte playbackType;
        private UInt16 numLoops;
        private byte transitionTiming;
        private UInt16 transitionTimingValue = 65535;
        private byte jumpPreviousBehavior;
        private byte jumpDestination;
        private UInt16 name = 65535;
        /// <summary>
        /// Length and StartPosition start at zero, while the UInt16 reference fields start at
        /// 65535.
        /// </summary>
        private UInt32 length;
        private UInt32 startPosition;
        private byte[] aisacs;
        private UInt16 actionTrackStartIndex = 65535;
        private UInt16 numActionTracks;
        private UInt16 numDestinationBlocks;
        private byte[] destinationBlocks;
        private byte[] destinationBlockValues;
        private UInt16 lastTransitionBlockNo;
        /// <summary>
        /// The only field with no counterpart in the base class.
        /// </summary>
        private byte[] guid;

        [CbnIndex(0)]
        public override UInt16 NumTracks { get { return numTracks; } set { numTracks = value; } }

        [CbnIndex(1)]
        public override byte[] TrackIndex { get { return trackIndex; } set { trackIndex = value; } }

        [CbnIndex(2)]
        public override UInt16 Dummy_16 { get { return dummy_16; } set { dummy_16 = value; } }

        [CbnIndex(3)]
        public override byte PlaybackType { get { return playbackType; } set { playbackType = value; } }

        [CbnIndex(4)]
        public override UInt16 NumLoops { get { return numLoops; } set { numLoops = value; } }

        [CbnIndex(5)]
        public override byte TransitionTiming { get { return transitionTiming; } set { transitionTiming = value; } }

        [CbnIndex(6)]
        public override UInt16 TransitionTimingValue { get { return transitionTimingValue; } set { transitionTimingValue = value; } }

        [CbnIndex(7)]
        public override byte JumpPreviousBehavior { get { return jumpPreviousBehavior; } set { jumpPreviousBehavior = value; } }

        [CbnIndex(8)]
        public override byte JumpDestination { get { return jumpDestination; } set { jumpDestination = value; } }

        [CbnIndex(9)]
        public override UInt16 Name { get { return name; } set { name = value; } }

        [CbnIndex(10)]
        public override UInt32 Length { get { return length; } set { length = value; } }

        [CbnIndex(11)]
        public override UInt32 StartPosition { get { return startPosition; } set { startPosition = value; } }

        [CbnIndex(12)]
        public override byte[] Aisacs { get { return aisacs; } set { aisacs = value; } }

        [CbnIndex(13)]
        public override UInt16 ActionTrackStartIndex { get { return actionTrackStartIndex; } set { actionTrackStartIndex = value; } }

        [CbnIndex(14)]
        public override UInt16 NumActionTracks { get { return numActionTracks; } set { numActionTracks = value; } }

        [CbnIndex(15)]
        public override UInt16 NumDestinationBlocks { get { return numDestinationBlocks; } set { numDestinationBlocks = value; } }

        [CbnIndex(16)]
        public override byte[] DestinationBlocks { get { return destinationBlocks; } set { destinationBlocks = value; } }

        [CbnIndex(17)]
        public override byte[] DestinationBlockValues { get { return destinationBlockValues; } set { destinationBlockValues = value; } }

        [CbnIndex(18)]
        public override UInt16 LastTransitionBlockNo { get { return lastTransitionBlockNo; } set { lastTransitionBlockNo = value; } }

        /// <summary>
        /// Not virtual; within this class the simple name Guid means this property, so the
        /// System.Guid type needs its full name here.
        /// </summary>
        [CbnIndex(19)]
        public byte[] Guid { get { return guid; } set { guid = value; } }

        public AcCdgnBlockTable4Preview()
            : base()
        {
            // Each byte starts at zero, and the setter checks neither length nor null, so a later
            // assignment can change either.
            Guid = new byte[16];
        }
    }
}
