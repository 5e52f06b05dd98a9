/*
 * Extends the action-track record with a thirteenth value, Guid at CbnIndex 12, placed after the
 * same twelve indexed values as the base. It redeclares every base field and overrides every
 * property to use the new copies. On an instance of this class the base fields keep their defaults
 * and are never reached through the properties. The constructor fills Guid with a new 16-byte
 * array, so that value is not null right after construction.
 */
using System;
using System.Xml.Serialization;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
    public class AcCdgnActionTrackTable4Preview : AcCdgnActionTrackTable
    {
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
        /// Not virtual, and inside this class the simple name Guid means this property, so the
        /// System.Guid type would need its full name here.
        /// </summary>
        [CbnIndex(12)]
        public byte[] Guid { get { return guid; } set { guid = value; } }

        public AcCdgnActionTrackTable4Preview()
            : base()
        {
            // Every byte of the new array is zero until a caller replaces it; the setter checks
            // neither length nor null.
            Guid = new byte[16];
        }

    }
}
