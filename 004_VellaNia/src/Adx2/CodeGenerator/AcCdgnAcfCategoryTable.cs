/*
 * Holds one category row tagged AcCdgnTable("Category"), with seven properties at CbnIndex 0 to 6.
 * Each stores and returns its field unchanged, with no range or length checks. Three of them,
 * CommandIndex, Aisacs and ParameterPallet, are virtual, so a derived class can replace their get
 * and set behaviour while the other four stay fixed.
 */
using System;

namespace VellaNia.Adx2.CodeGenerator
{
    [AcCdgnTable("Category")]
    public class AcCdgnAcfCategoryTable
    {
        #region CBN_INDEX(0)
        /// <summary>
        /// A uint starting at 0, unlike the UInt16 index fields below, which start at 65535.
        /// </summary>
        private uint id = 0;
        /// <summary>
        /// ID
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(0)]
        public uint Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }
        #endregion
        #region CBN_INDEX(1)
        private System.UInt16 groupIndex = ushort.MaxValue;
        /// <summary>
        /// GroupIndex
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(1)]
        public System.UInt16 GroupIndex
        {
            get
            {
                return this.groupIndex;
            }
            set
            {
                this.groupIndex = value;
            }
        }
        #endregion
        #region CBN_INDEX(2)
        /// <summary>
        /// Virtual: an override in a derived class decides what CommandIndex returns and need not
        /// use this backing field.
        /// </summary>
        private System.UInt16 commandIndex = ushort.MaxValue;
        /// <summary>
        /// CommandIndex
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(2)]
        public virtual System.UInt16 CommandIndex
        {
            get
            {
                return this.commandIndex;
            }
            set
            {
                this.commandIndex = value;
            }
        }
        #endregion
        #region CBN_INDEX(3)
        private byte[] aisacControlMap = null;
        /// <summary>
        /// AisacControlMap
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(3)]
        public byte[] AisacControlMap
        {
            get
            {
                return this.aisacControlMap;
            }
            set
            {
                this.aisacControlMap = value;
            }
        }
        #endregion
        #region CBN_INDEX(4)
        /// <summary>
        /// A byte, so at most 255. It is not computed from AisacControlMap's length, so when that
        /// array is replaced, keeping this count consistent falls to the caller.
        /// </summary>
        private byte numAisacControlMaps = 0;
        /// <summary>
        /// NumAisacControlMaps
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(4)]
        public System.Byte NumAisacControlMaps
        {
            get
            {
                return this.numAisacControlMaps;
            }
            set
            {
                this.numAisacControlMaps = value;
            }
        }
        #endregion
        #region CBN_INDEX(5)
        /// <summary>
        /// Virtual and starting null. The base setter stores any array, of any length, unchanged.
        /// </summary>
        private byte[] aisacs = null;
        /// <summary>
        /// Aisacs
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(5)]
        public virtual byte[] Aisacs
        {
            get
            {
                return this.aisacs;
            }
            set
            {
                this.aisacs = value;
            }
        }
        #endregion
        #region CBN_INDEX(6)
        /// <summary>
        /// Starts at 65535 like GroupIndex and CommandIndex. Assigning 65536 from an int needs a
        /// cast, which wraps to 0 in an unchecked context.
        /// </summary>
        private System.UInt16 parameterPallet = ushort.MaxValue;
        /// <summary>
        /// ParameterPallet
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(6)]
        public virtual System.UInt16 ParameterPallet
        {
            get
            {
                return this.parameterPallet;
            }
            set
            {
                this.parameterPallet = value;
            }
        }
        #endregion

        /// <summary>
        /// Chains to the object constructor and adds nothing; every default comes from the field
        /// initializers above.
        /// </summary>
        public AcCdgnAcfCategoryTable() : base()
        {
        }
    }
}
