/*
 * Holds one selector row tagged AcCdgnTable("Selector"): a Name, a label count and two label
 * indices. The count starts at 0 and both indices start at 65535, and no property checks its value
 * against another.
 */
using System;

namespace VellaNia.Adx2.CodeGenerator
{
    [AcCdgnTable("Selector")]
    public class AcCdgnAcfSelectorTable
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
        /// A UInt16 count, 0 to 65535. It does not move LabelStartIndex, so a row with NumLabels
        /// set and LabelStartIndex left alone still carries 65535 as its start.
        /// </summary>
        private System.UInt16 numLabels = 0;
        /// <summary>
        /// NumLabels
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(1)]
        public System.UInt16 NumLabels
        {
            get
            {
                return this.numLabels;
            }
            set
            {
                this.numLabels = value;
            }
        }
        #endregion
        #region CBN_INDEX(2)
        private System.UInt16 labelStartIndex = ushort.MaxValue;
        /// <summary>
        /// LabelStartIndex
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(2)]
        public System.UInt16 LabelStartIndex
        {
            get
            {
                return this.labelStartIndex;
            }
            set
            {
                this.labelStartIndex = value;
            }
        }
        #endregion
        #region CBN_INDEX(3)
        /// <summary>
        /// Stored separately from LabelStartIndex, with the same 65535 default, so setting one
        /// never fills in the other.
        /// </summary>
        private System.UInt16 globalLabelIndex = ushort.MaxValue;
        /// <summary>
        /// GlobalLabelIndex
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(3)]
        public System.UInt16 GlobalLabelIndex
        {
            get
            {
                return this.globalLabelIndex;
            }
            set
            {
                this.globalLabelIndex = value;
            }
        }
        #endregion

        public AcCdgnAcfSelectorTable() : base()
        {
        }
    }
}
