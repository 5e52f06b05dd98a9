/*
 * Holds one name-to-index row tagged AcCdgnTable("CategoryName"): a string Name at CbnIndex 0 and
 * a UInt16 Index at CbnIndex 1. Both are plain pass-through properties.
 */
using System;

namespace VellaNia.Adx2.CodeGenerator
{
    [AcCdgnTable("CategoryName")]
    public class AcCdgnAcfCategoryNameTable
    {
        #region CBN_INDEX(0)
        private string name = string.Empty;
        /// <summary>
        /// Name
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(0)]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        #endregion
        #region CBN_INDEX(1)
        /// <summary>
        /// Starts at 65535 rather than 0, so a row whose Index is never set keeps 65535, and a test
        /// for 0 will not find it.
        /// </summary>
        private System.UInt16 index = ushort.MaxValue;
        /// <summary>
        /// Index
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(1)]
        public System.UInt16 Index
        {
            get
            {
                return this.index;
            }
            set
            {
                this.index = value;
            }
        }
        #endregion

        public AcCdgnAcfCategoryNameTable() : base()
        {
        }
    }
}
