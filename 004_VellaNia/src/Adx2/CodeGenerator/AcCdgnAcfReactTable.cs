/*
 * Holds one react row tagged AcCdgnTable("React"), with thirteen properties at CbnIndex 0 to 12.
 * Src, Dest and ParameterId are UInt16 values starting at 65535. DecrementTime, IncrementTime and
 * HoldTime are UInt16 values starting at 0, Level is a float, and the rest are bytes starting at
 * 0. Every setter stores its value with no range check, and no field depends on another, so any
 * combination is kept as given.
 */
using System;

namespace VellaNia.Adx2.CodeGenerator
{
    [AcCdgnTable("React")]
    public class AcCdgnAcfReactTable
    {
        #region CBN_INDEX(0)
        /// <summary>
        /// Src and Dest both start at 65535. Setting only one leaves the other at 65535, and
        /// nothing here rejects Src equal to Dest.
        /// </summary>
        private System.UInt16 src = ushort.MaxValue;
        /// <summary>
        /// Src
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(0)]
        public System.UInt16 Src
        {
            get
            {
                return this.src;
            }
            set
            {
                this.src = value;
            }
        }
        #endregion
        #region CBN_INDEX(1)
        private System.UInt16 dest = ushort.MaxValue;
        /// <summary>
        /// Dest
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(1)]
        public System.UInt16 Dest
        {
            get
            {
                return this.dest;
            }
            set
            {
                this.dest = value;
            }
        }
        #endregion
        #region CBN_INDEX(2)
        /// <summary>
        /// DecrementTime and IncrementTime are UInt16, so each ranges from 0 to 65535. A larger int
        /// must be cast and wraps: 70000 becomes 4464 in an unchecked context.
        /// </summary>
        private System.UInt16 decrementTime = 0;
        /// <summary>
        /// DecrementTime
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(2)]
        public System.UInt16 DecrementTime
        {
            get
            {
                return this.decrementTime;
            }
            set
            {
                this.decrementTime = value;
            }
        }
        #endregion
        #region CBN_INDEX(3)
        private System.UInt16 incrementTime = 0;
        /// <summary>
        /// IncrementTime
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(3)]
        public System.UInt16 IncrementTime
        {
            get
            {
                return this.incrementTime;
            }
            set
            {
                this.incrementTime = value;
            }
        }
        #endregion
        #region CBN_INDEX(4)
        /// <summary>
        /// A float starting at 0. Negative values, values above 1 and NaN are all stored unchanged.
        /// </summary>
        private float level = 0;
        /// <summary>
        /// Level
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(4)]
        public float Level
        {
            get
            {
                return this.level;
            }
            set
            {
                this.level = value;
            }
        }
        #endregion
        #region CBN_INDEX(5)
        /// <summary>
        /// HoldType is a byte and HoldTime a UInt16. They are independent, so HoldTime keeps its
        /// value whatever HoldType holds.
        /// </summary>
        private byte holdType = 0;
        /// <summary>
        /// HoldType
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(5)]
        public byte HoldType
        {
            get
            {
                return this.holdType;
            }
            set
            {
                this.holdType = value;
            }
        }
        #endregion
        #region CBN_INDEX(6)
        private System.UInt16 holdTime = 0;
        /// <summary>
        /// HoldTime
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(6)]
        public System.UInt16 HoldTime
        {
            get
            {
                return this.holdTime;
            }
            set
            {
                this.holdTime = value;
            }
        }
        #endregion
        #region CBN_INDEX(7)
        /// <summary>
        /// A byte, not a bool, so any value from 0 to 255 is stored.
        /// </summary>
        private byte countPausingCue = 0;
        /// <summary>
        /// CountPausingCue
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(7)]
        public byte CountPausingCue
        {
            get
            {
                return this.countPausingCue;
            }
            set
            {
                this.countPausingCue = value;
            }
        }
        #endregion
        #region CBN_INDEX(8)
        /// <summary>
        /// Starts at 65535, like Src and Dest, rather than 0.
        /// </summary>
        private System.UInt16 parameterId = ushort.MaxValue;
        /// <summary>
        /// ParameterId
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(8)]
        public System.UInt16 ParameterId
        {
            get
            {
                return this.parameterId;
            }
            set
            {
                this.parameterId = value;
            }
        }
        #endregion
        #region CBN_INDEX(9)
        /// <summary>
        /// The start and end curve settings are four separate bytes, each 0 to 255. None is clamped
        /// or checked against the others.
        /// </summary>
        private byte startCurveType = 0;
        /// <summary>
        /// StartCurveType
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(9)]
        public byte StartCurveType
        {
            get
            {
                return this.startCurveType;
            }
            set
            {
                this.startCurveType = value;
            }
        }
        #endregion
        #region CBN_INDEX(10)
        private byte startCurveStrength = 0;
        /// <summary>
        /// StartCurveStrength
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(10)]
        public byte StartCurveStrength
        {
            get
            {
                return this.startCurveStrength;
            }
            set
            {
                this.startCurveStrength = value;
            }
        }
        #endregion
        #region CBN_INDEX(11)
        private byte endCurveType = 0;
        /// <summary>
        /// EndCurveType
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(11)]
        public byte EndCurveType
        {
            get
            {
                return this.endCurveType;
            }
            set
            {
                this.endCurveType = value;
            }
        }
        #endregion
        #region CBN_INDEX(12)
        private byte endCurveStrength = 0;
        /// <summary>
        /// EndCurveStrength
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(12)]
        public byte EndCurveStrength
        {
            get
            {
                return this.endCurveStrength;
            }
            set
            {
                this.endCurveStrength = value;
            }
        }
        #endregion

        /// <summary>
        /// Adds nothing beyond the field initializers; chaining to base() runs the object
        /// constructor.
        /// </summary>
        public AcCdgnAcfReactTable() : base()
        {
        }
    }
}
