/*
 * Holds one row of registration options tagged AcCdgnTable("RegistrationOptions"): fifteen
 * properties at CbnIndex 0 to 14. Twelve are int limits, and there is one float, one byte and one
 * string. The file uses only C# keyword types, so it needs no using directive. Defaults are 0 or
 * empty except HcamxNumMixers at 1, HcamxMaxVoices at 16, and HcamxMaxInputChannels and
 * HcamxOutputChannels at 2 each. Every setter stores its value as given.
 */
namespace VellaNia.Adx2.CodeGenerator
{
    [AcCdgnTable("RegistrationOptions")]
    public class AcCdgnAcfRegistrationOptionTable
    {
        #region CBN_INDEX(0)
        /// <summary>
        /// The limits are signed ints, so a negative value such as -1 is accepted and kept. Nothing
        /// here clamps them to zero or above, or to any upper bound.
        /// </summary>
        private int maxVirtualVoices = 0;
        /// <summary>
        /// MaxVirtualVoices
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(0)]
        public int MaxVirtualVoices
        {
            get
            {
                return this.maxVirtualVoices;
            }
            set
            {
                this.maxVirtualVoices = value;
            }
        }
        #endregion
        #region CBN_INDEX(1)
        private int maxParameterBlocks = 0;
        /// <summary>
        /// MaxParameterBlocks
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(1)]
        public int MaxParameterBlocks
        {
            get
            {
                return this.maxParameterBlocks;
            }
            set
            {
                this.maxParameterBlocks = value;
            }
        }
        #endregion
        #region CBN_INDEX(2)
        private int maxSequences = 0;
        /// <summary>
        /// MaxSequences
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(2)]
        public int MaxSequences
        {
            get
            {
                return this.maxSequences;
            }
            set
            {
                this.maxSequences = value;
            }
        }
        #endregion
        #region CBN_INDEX(3)
        /// <summary>
        /// MaxTracks and MaxTrackItems are independent ints. Nothing checks one against the other
        /// or against MaxSequences.
        /// </summary>
        private int maxTracks = 0;
        /// <summary>
        /// MaxTracks
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(3)]
        public int MaxTracks
        {
            get
            {
                return this.maxTracks;
            }
            set
            {
                this.maxTracks = value;
            }
        }
        #endregion
        #region CBN_INDEX(4)
        private int maxTrackItems = 0;
        /// <summary>
        /// MaxTrackItems
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(4)]
        public int MaxTrackItems
        {
            get
            {
                return this.maxTrackItems;
            }
            set
            {
                this.maxTrackItems = value;
            }
        }
        #endregion
        #region CBN_INDEX(5)
        /// <summary>
        /// The only float in this row. It starts at 0 and is stored as given, including negative
        /// values.
        /// </summary>
        private float maxPitch = 0;
        /// <summary>
        /// MaxPitch
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(5)]
        public float MaxPitch
        {
            get
            {
                return this.maxPitch;
            }
            set
            {
                this.maxPitch = value;
            }
        }
        #endregion
        #region CBN_INDEX(6)
        private int maxFaders = 0;
        /// <summary>
        /// MaxFaders
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(6)]
        public int MaxFaders
        {
            get
            {
                return this.maxFaders;
            }
            set
            {
                this.maxFaders = value;
            }
        }
        #endregion
        #region CBN_INDEX(7)
        /// <summary>
        /// A byte rather than a bool, so values other than 0 and 1 are kept as assigned.
        /// </summary>
        private byte hcamxOmitFlag = 0;
        /// <summary>
        /// HcamxOmitFlag
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(7)]
        public byte HcamxOmitFlag
        {
            get
            {
                return this.hcamxOmitFlag;
            }
            set
            {
                this.hcamxOmitFlag = value;
            }
        }
        #endregion
        #region CBN_INDEX(8)
        /// <summary>
        /// One of four fields with a non-zero default, so a new row reports 1 here without any
        /// assignment.
        /// </summary>
        private int hcamxNumMixers = 1;
        /// <summary>
        /// HcamxNumMixers
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(8)]
        public int HcamxNumMixers
        {
            get
            {
                return this.hcamxNumMixers;
            }
            set
            {
                this.hcamxNumMixers = value;
            }
        }
        #endregion
        #region CBN_INDEX(9)
        /// <summary>
        /// Starts at 16, so a row built without setting it carries 16 rather than 0.
        /// </summary>
        private int hcamxMaxVoices = 16;
        /// <summary>
        /// HcamxMaxVoices
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(9)]
        public int HcamxMaxVoices
        {
            get
            {
                return this.hcamxMaxVoices;
            }
            set
            {
                this.hcamxMaxVoices = value;
            }
        }
        #endregion
        #region CBN_INDEX(10)
        /// <summary>
        /// Starts at 2, the same default as HcamxOutputChannels. The two are separate fields, and
        /// changing one leaves the other unchanged.
        /// </summary>
        private int hcamxMaxInputChannels = 2;
        /// <summary>
        /// HcamxMaxInputChannels
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(10)]
        public int HcamxMaxInputChannels
        {
            get
            {
                return this.hcamxMaxInputChannels;
            }
            set
            {
                this.hcamxMaxInputChannels = value;
            }
        }
        #endregion
        #region CBN_INDEX(11)
        /// <summary>
        /// Starts at 0, as does HcamxOutputSamplingRate, and neither is derived from the other.
        /// </summary>
        private int hcamxMaxSamplingRate = 0;
        /// <summary>
        /// HcamxMaxSamplingRate
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(11)]
        public int HcamxMaxSamplingRate
        {
            get
            {
                return this.hcamxMaxSamplingRate;
            }
            set
            {
                this.hcamxMaxSamplingRate = value;
            }
        }
        #endregion
        #region CBN_INDEX(12)
        private int hcamxOutputChannels = 2;
        /// <summary>
        /// HcamxOutputChannels
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(12)]
        public int HcamxOutputChannels
        {
            get
            {
                return this.hcamxOutputChannels;
            }
            set
            {
                this.hcamxOutputChannels = value;
            }
        }
        #endregion
        #region CBN_INDEX(13)
        private int hcamxOutputSamplingRate = 0;
        /// <summary>
        /// HcamxOutputSamplingRate
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(13)]
        public int HcamxOutputSamplingRate
        {
            get
            {
                return this.hcamxOutputSamplingRate;
            }
            set
            {
                this.hcamxOutputSamplingRate = value;
            }
        }
        #endregion
        #region CBN_INDEX(14)
        /// <summary>
        /// Starts as an empty string. The setter accepts null, so callers cannot assume a non-null
        /// value after assignment.
        /// </summary>
        private string defaultDspBusSettingName = string.Empty;
        /// <summary>
        /// DefaultDspBusSettingName
        /// </summary>
        [VellaNia.BrireRen.Utilities.Cbn.CbnIndex(14)]
        public string DefaultDspBusSettingName
        {
            get
            {
                return this.defaultDspBusSettingName;
            }
            set
            {
                this.defaultDspBusSettingName = value;
            }
        }
        #endregion

        /// <summary>
        /// Chains to the object constructor; all defaults, including the four non-zero ones, come
        /// from the field initializers.
        /// </summary>
        public AcCdgnAcfRegistrationOptionTable() : base()
        {
        }
    }
}
