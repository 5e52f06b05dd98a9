/*
 * Holds one game variable name row tagged AcCdgnTable("GameVariableName"), pairing a string Name
 * at CbnIndex 0 with a UInt16 Index at CbnIndex 1.
 */
using System;

namespace VellaNia.Adx2.CodeGenerator
{
    [AcCdgnTable("GameVariableName")]
    public class AcCdgnAcfGameVariableNameTable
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
        /// Starts at 65535, not 0. Any link between this Index and another table's row is not
        /// checked here.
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

        public AcCdgnAcfGameVariableNameTable() : base()
        {
        }
    }
}
