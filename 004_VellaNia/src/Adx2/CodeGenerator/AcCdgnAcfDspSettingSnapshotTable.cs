/*
 * Holds one DSP setting snapshot row tagged AcCdgnTable("DspSettingSnapshot"): a Name, then two
 * start-index and count pairs, one for buses and one for extend buses. The start indices are
 * UInt16 values starting at 65535, and the counts are bytes starting at 0. Every setter stores its
 * value unchecked.
 */
using System;

namespace VellaNia.Adx2.CodeGenerator
{
    [AcCdgnTable("DspSettingSnapshot")]
    public class AcCdgnAcfDspSettingSnapshotTable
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
        /// StartIndex and NumBuses are set independently. Nothing checks that StartIndex plus
        /// NumBuses stays below 65536, so a start of 65500 with 100 buses is stored as given.
        /// </summary>
        private System.UInt16 startIndex = ushort.MaxValue;
        /// <summary>
        /// StartIndex
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(1)]
        public System.UInt16 StartIndex
        {
            get
            {
                return this.startIndex;
            }
            set
            {
                this.startIndex = value;
            }
        }
        #endregion
        #region CBN_INDEX(2)
        private byte numBuses = 0;
        /// <summary>
        /// NumBuses
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(2)]
        public byte NumBuses
        {
            get
            {
                return this.numBuses;
            }
            set
            {
                this.numBuses = value;
            }
        }
        #endregion
        #region CBN_INDEX(3)
        /// <summary>
        /// Same 65535 default as StartIndex. The extend-bus pair is kept apart from the bus pair,
        /// and neither shifts the other.
        /// </summary>
        private System.UInt16 startExtendBusIndex = ushort.MaxValue;
        /// <summary>
        /// StartExtendBusIndex
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(3)]
        public System.UInt16 StartExtendBusIndex
        {
            get
            {
                return this.startExtendBusIndex;
            }
            set
            {
                this.startExtendBusIndex = value;
            }
        }
        #endregion
        #region CBN_INDEX(4)
        /// <summary>
        /// A byte, so at most 255 extend buses per row. A count of 256 cast from an int wraps to 0
        /// in an unchecked context.
        /// </summary>
        private byte numExtendBuses = 0;
        /// <summary>
        /// NumExtendBuses
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(4)]
        public byte NumExtendBuses
        {
            get
            {
                return this.numExtendBuses;
            }
            set
            {
                this.numExtendBuses = value;
            }
        }
        #endregion

        public AcCdgnAcfDspSettingSnapshotTable() : base()
        {
        }
    }
}
