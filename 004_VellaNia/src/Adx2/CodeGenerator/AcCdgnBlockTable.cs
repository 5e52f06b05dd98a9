/*
 * Holds one record of the table named "Block" as nineteen properties tagged CbnIndex 0 to 18, each
 * backed by one private field. Counts sit beside arrays of matching names, such as NumTracks with
 * TrackIndex and NumDestinationBlocks with DestinationBlocks. ActionTrackStartIndex also sits
 * beside NumActionTracks. Every setter stores its value alone, and nothing here checks these
 * values against each other. All properties are virtual, so a subclass can replace the storage and
 * add values after index 18.
 */
using System;
using System.Xml.Serialization;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
    [AcCdgnTable("Block")]
    public class AcCdgnBlockTable
    {
        private UInt16 numTracks;
        private byte[] trackIndex;
        /// <summary>
        /// Dummy_16 still has its own index, 2, so it holds a place in the order between TrackIndex
        /// and PlaybackType; it starts at 65535.
        /// </summary>
        private UInt16 dummy_16 = 65535;
        /// <summary>
        /// This byte and TransitionTiming, JumpPreviousBehavior and JumpDestination are plain
        /// bytes, not enums, so any value from 0 to 255 is kept as given.
        /// </summary>
        private byte playbackType;
        private UInt16 numLoops;
        private byte transitionTiming;
        private UInt16 transitionTimingValue = 65535;
        private byte jumpPreviousBehavior;
        private byte jumpDestination;
        /// <summary>
        /// Name is a UInt16 here, not a string, and starts at 65535 like the other index fields.
        /// </summary>
        private UInt16 name = 65535;
        /// <summary>
        /// Length and StartPosition are the only UInt32 values in this record, and both start at
        /// zero.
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

        [CbnIndex(0)]
        public virtual UInt16 NumTracks { get { return numTracks; } set { numTracks = value; } }

        [CbnIndex(1)]
        public virtual byte[] TrackIndex { get { return trackIndex; } set { trackIndex = value; } }
        
        [CbnIndex(2)]
        public virtual UInt16 Dummy_16 { get { return dummy_16; } set { dummy_16 = value; } }

        [CbnIndex(3)]
        public virtual byte PlaybackType { get { return playbackType; } set { playbackType = value; } }

        [CbnIndex(4)]
        public virtual UInt16 NumLoops { get { return numLoops; } set { numLoops = value; } }

        [CbnIndex(5)]
        public virtual byte TransitionTiming { get { return transitionTiming; } set { transitionTiming = value; } }

        [CbnIndex(6)]
        public virtual UInt16 TransitionTimingValue { get { return transitionTimingValue; } set { transitionTimingValue = value; } }

        [CbnIndex(7)]
        public virtual byte JumpPreviousBehavior { get { return jumpPreviousBehavior; } set { jumpPreviousBehavior = value; } }

        [CbnIndex(8)]
        public virtual byte JumpDestination { get { return jumpDestination; } set { jumpDestination = value; } }

        [CbnIndex(9)]
        public virtual UInt16 Name { get { return name; } set { name = value; } }

        [CbnIndex(10)]
        public virtual UInt32 Length { get { return length; } set { length = value; } }

        [CbnIndex(11)]
        public virtual UInt32 StartPosition { get { return startPosition; } set { startPosition = value; } }

        [CbnIndex(12)]
        public virtual byte[] Aisacs { get { return aisacs; } set { aisacs = value; } }

        [CbnIndex(13)]
        public virtual UInt16 ActionTrackStartIndex { get { return actionTrackStartIndex; } set { actionTrackStartIndex = value; } }

        [CbnIndex(14)]
        public virtual UInt16 NumActionTracks { get { return numActionTracks; } set { numActionTracks = value; } }

        [CbnIndex(15)]
        public virtual UInt16 NumDestinationBlocks { get { return numDestinationBlocks; } set { numDestinationBlocks = value; } }

        [CbnIndex(16)]
        public virtual byte[] DestinationBlocks { get { return destinationBlocks; } set { destinationBlocks = value; } }

        [CbnIndex(17)]
        public virtual byte[] DestinationBlockValues { get { return destinationBlockValues; } set { destinationBlockValues = value; } }

        [CbnIndex(18)]
        public virtual UInt16 LastTransitionBlockNo { get { return lastTransitionBlockNo; } set { lastTransitionBlockNo = value; } }
    }
}
