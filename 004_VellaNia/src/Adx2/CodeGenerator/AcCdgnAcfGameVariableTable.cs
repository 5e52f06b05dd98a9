/*
 * Holds one game variable row tagged AcCdgnTable("GameVariable"): a UInt16 Id and a float
 * DefaultValue, both starting at 0 and both stored as assigned.
 */
using System;

namespace VellaNia.Adx2.CodeGenerator
{
    [AcCdgnTable("GameVariable")]
    public class AcCdgnAcfGameVariableTable
    {
        #region CBN_INDEX(0)
        /// <summary>
        /// Unlike the index fields in the other rows, this Id starts at 0, so an unset Id cannot be
        /// told apart from an Id of 0.
        /// </summary>
        private System.UInt16 id = 0;
        /// <summary>
        /// Id
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(0)]
        public System.UInt16 Id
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
        private float defaultValue = 0;
        /// <summary>
        /// DefaultValue
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(1)]
        public float DefaultValue
        {
            get
            {
                return this.defaultValue;
            }
            set
            {
                this.defaultValue = value;
            }
        }
        #endregion

        public AcCdgnAcfGameVariableTable() : base()
        {
        }
    }
}
