/*
 * Holds one record of the table named "ActionTrack" as twelve properties tagged CbnIndex 0 to 11
 * in declaration order. Each property only reads or writes its own private field, so the tag
 * numbers fix the order of the values, not any logic here. All properties are virtual, so a
 * subclass can swap in its own storage and add more indexed values after index 11.
 */
using System;
using System.Xml.Serialization;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
    [AcCdgnTable("ActionTrack")]
    public class AcCdgnActionTrackTable
    {
        /// <summary>
        /// The index fields here start at 65535, the largest UInt16, instead of zero, and keep that
        /// value until set.
        /// </summary>
        private UInt16 eventIndex = 65535;
        private UInt16 commandIndex = 65535;
        /// <summary>
        /// Starts null; no empty array is made for it, though the strings do start empty.
        /// </summary>
        private byte[] localAisacs;
        private UInt16 globalAisacStartIndex = 65535;
        private UInt16 globalAisacNumRefs;
        private UInt16 parameterPallet = 65535;
        /// <summary>
        /// Stored as the enum but exposed as a byte through TargetType.
        /// </summary>
        private enumActionTargetType targetType;
        private string targetName = string.Empty;
        /// <summary>
        /// Starts at 0xFFFFFFFF, the largest UInt32.
        /// </summary>
        private UInt32 targetId = 0xFFFFFFFF;
        private string targetAcbName = string.Empty;
        private enumActionScopeType scope;
        private UInt16 targetTrackNo = 65535;

        [CbnIndex(0)]
        public virtual UInt16 EventIndex { get { return eventIndex; } set { eventIndex = value; } }

        [CbnIndex(1)]
        public virtual UInt16 CommandIndex { get { return commandIndex; } set { commandIndex = value; } }

        [CbnIndex(2)]
        public virtual byte[] LocalAisacs { get { return localAisacs; } set { localAisacs = value; } }

        [CbnIndex(3)]
        public virtual UInt16 GlobalAisacStartIndex { get { return globalAisacStartIndex; } set { globalAisacStartIndex = value; } }

        [CbnIndex(4)]
        public virtual UInt16 GlobalAisacNumRefs { get { return globalAisacNumRefs; } set { globalAisacNumRefs = value; } }

        [CbnIndex(5)]
        public virtual UInt16 ParameterPallet { get { return parameterPallet; } set { parameterPallet = value; } }

        /// <summary>
        /// The setter casts any byte to the enum with no range check, since a C# enum cast does not
        /// verify that the value is a named member.
        /// </summary>
        [CbnIndex(6)]
        public virtual byte TargetType { get { return (byte)targetType; } set { targetType = (enumActionTargetType)value; } }

        [CbnIndex(7)]
        public virtual string TargetName { get { return targetName; } set { targetName = value; } }

        [CbnIndex(8)]
        public virtual UInt32 TargetId { get { return targetId; } set { targetId = value; } }

        [CbnIndex(9)]
        public virtual string TargetAcbName { get { return targetAcbName; } set { targetAcbName = value; } }

        [CbnIndex(10)]
        public virtual byte Scope { get { return (byte)scope; } set { scope = (enumActionScopeType)value; } }

        [CbnIndex(11)]
        public virtual UInt16 TargetTrackNo { get { return targetTrackNo; } set { targetTrackNo = value; } }
    }
}
