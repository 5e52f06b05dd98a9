/*
 * Extends the track record with Guid at CbnIndex 12, following the twelve values it shares with
 * the base. It hides the base storage by redeclaring every field and overriding every property to
 * use the copies here. The base fields therefore keep their defaults, unseen. The constructor
 * calls the base constructor and then gives Guid a fresh 16-byte array.
 */
using System;
using System.Xml.Serialization;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
    public class AcCdgnTrackTable4Preview : AcCdgnTrackTable
    {
        /// <summary>
        /// These defaults repeat those of the base class, and only these are seen through the
        /// properties, so a changed base default does not carry over here.
        /// </summary>
        private UInt16 eventIndex = 65535;
        private UInt16 commandIndex = 65535;
        private byte[] localAisacs;
        private UInt16 globalAisacStartIndex = 65535;
        private UInt16 globalAisacNumRefs;
        private UInt16 parameterPallet = 65535;
        private enumActionTargetType targetType;
        private string targetName = string.Empty;
        private UInt32 targetId = 0xFFFFFFFF;
        private string targetAcbName = string.Empty;
        private enumActionScopeType scope;
        private UInt16 targetTrackNo = 65535;
        private byte[] guid;

        [CbnIndex(0)]
        public override UInt16 EventIndex { get { return eventIndex; } set { eventIndex = value; } }

        [CbnIndex(1)]
        public override UInt16 CommandIndex { get { return commandIndex; } set { commandIndex = value; } }

        [CbnIndex(2)]
        public override byte[] LocalAisacs { get { return localAisacs; } set { localAisacs = value; } }

        [CbnIndex(3)]
        public override UInt16 GlobalAisacStartIndex { get { return globalAisacStartIndex; } set { globalAisacStartIndex = value; } }

        [CbnIndex(4)]
        public override UInt16 GlobalAisacNumRefs { get { return globalAisacNumRefs; } set { globalAisacNumRefs = value; } }

        [CbnIndex(5)]
        public override UInt16 ParameterPallet { get { return parameterPallet; } set { parameterPallet = value; } }

        [CbnIndex(6)]
        public override byte TargetType { get { return (byte)targetType; } set { targetType = (enumActionTargetType)value; } }

        [CbnIndex(7)]
        public override string TargetName { get { return targetName; } set { targetName = value; } }

        [CbnIndex(8)]
        public override UInt32 TargetId { get { return targetId; } set { targetId = value; } }

        [CbnIndex(9)]
        public override string TargetAcbName { get { return targetAcbName; } set { targetAcbName = value; } }

        [CbnIndex(10)]
        public override byte Scope { get { return (byte)scope; } set { scope = (enumActionScopeType)value; } }

        [CbnIndex(11)]
        public override UInt16 TargetTrackNo { get { return targetTrackNo; } set { targetTrackNo = value; } }

        /// <summary>
        /// Not virtual; inside this class the simple name Guid refers to this property, not to the
        /// System.Guid type.
        /// </summary>
        [CbnIndex(12)]
        public byte[] Guid { get { return guid; } set { guid = value; } }

        public AcCdgnTrackTable4Preview()
            : base()
        {
            // Each instance gets its own array with every byte zero; nothing later checks the
            // length of a replacement.
            Guid = new byte[16];
        }

    }
}
