/*
 * Holds one row tagged AcCdgnTable("BusIdListForAisacControl") with a single UInt16 Id. Id starts
 * at ushort.MaxValue, 65535, and the setter stores any value without a check.
 */
using System;

namespace VellaNia.Adx2.CodeGenerator
{
    [AcCdgnTable("BusIdListForAisacControl")]
    public class AcCdgnAcfBusIdTable
    {
        #region CBN_INDEX(0)
        private System.UInt16 id = ushort.MaxValue;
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

        public AcCdgnAcfBusIdTable() : base()
        {
        }
    }
}
