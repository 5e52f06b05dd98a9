/*
 * Lets a user pick a resampling rate for one sound bank from a combo box, and keeps that choice
 * plus a loop-interpretation setting in step with bank objects. Setting ResamplingRateTable fills
 * the combo box sorted by DisplayIndex. The constructor's binding then pushes the selected value
 * into SelectedResamplingIndex, whose setter raises its event only on a real change. Notifications
 * flow the other way through OnItemPropertyChanged, which copies both settings from the
 * FensaRaSoundBank whose BankId equals BankIndex, so BankIndex must be set before such
 * notifications arrive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace VellaNia.DradaVan.Controls
{
    using BrireRen.Converters.ZalroLia;
    using Objects;
    using Properties;

    [ToolboxItem(false)]
    public partial class AhxEncodeEditor : DradaVanControlBase, IEncodeEditor
    {
        [Description("SelectedResamplingIndex プロパティが変更されたときに発生します。"), Category("プロパティ変更")]
        public event EventHandler SelectedResamplingIndexChanged;

        /// <summary>
        /// SelectedResamplingIndexChangedイベントを発生させます。
        /// </summary>
        /// <param name="e">イベントデータを格納しているEventArgs</param>
        protected void OnSelectedResamplingIndexChanged(EventArgs e)
        {
            // With no subscribers, raising the event does nothing.
            if (this.SelectedResamplingIndexChanged != null)
            {
                this.SelectedResamplingIndexChanged(this, e);
            }
        }

        [Description("SelectedLoopInterpretation プロパティが変更されたときに発生します。"), Category("プロパティ変更")]
        public event EventHandler SelectedLoopInterpretationChanged;

        /// <summary>
        /// SelectedLoopInterpretationChangedイベントを発生させます。
        /// </summary>
        /// <param name="e">イベントデータを格納しているEventArgs</param>
        protected void OnSelectedLoopInterpretationChanged(EventArgs e)
        {
            if (this.SelectedLoopInterpretationChanged != null)
            {
                this.SelectedLoopInterpretationChanged(this, e);
            }
        }

        private static readonly Comparison<FensaRaResamplingRateObject>
            KeyValuePairComparer = delegate(FensaRaResamplingRateObject x, FensaRaResamplingRateObject y)
            {
                // Subtraction orders by ascending DisplayIndex; for example, DisplayIndex 2
                // against 5 gives -3, so the first sorts earlier.
                return x.DisplayIndex - y.DisplayIndex;
            };

        private FensaRaResamplingRateObject[] resamplingRateTable;

        /// <summary>
        /// Held only for callers through ComplessType, and starts as EnumEncodeCodecs.Non.
        /// </summary>
        private EnumEncodeCodecs complessType = EnumEncodeCodecs.Non;

        [DefaultValue(null)]
        public FensaRaResamplingRateObject[] ResamplingRateTable
        {
            get { return this.resamplingRateTable; }
            set
            {
                this.resamplingRateTable = value;
                
                // Each combo box item is a KeyValuePair whose Key is the display text and whose
                // Value is the object's Index, so SelectedValue yields that Index.
                BindingSource bSource = new BindingSource();
                bSource.DataSource = typeof(KeyValuePair<string, int>);
                // Sorting a copy leaves the caller's array order unchanged; a null value makes
                // this List constructor throw ArgumentNullException.
                List<FensaRaResamplingRateObject> tempList = new List<FensaRaResamplingRateObject>(ResamplingRateTable);
                tempList.Sort(KeyValuePairComparer);
                for (int i = 0; i < tempList.Count; i++)
                {
                    bSource.Add(new KeyValuePair<string, int>(tempList[i].Display, tempList[i].Index));
                }

                this.comboBox_srate.DisplayMember = "Key";
                this.comboBox_srate.ValueMember = "Value";
                // DataSource is assigned after DisplayMember and ValueMember, so the list binds
                // with both names already in place.
                this.comboBox_srate.DataSource = bSource;
            }
        }

        public int SelectedResamplingRate
        {
            get
            {
                // With no table set, the result is 0; otherwise SelectedResamplingIndex must be a
                // valid position in the array, and the default -1 is not.
                if (this.resamplingRateTable == null)
                {
                    return 0;
                }
                else
                {
                    return this.resamplingRateTable[this.selectedResamplingIndex].Value;
                }
            }
        }

        /// <summary>
        /// Starts at -1 until the combo box binding or a bank notification supplies a value.
        /// </summary>
        private int selectedResamplingIndex = -1;
        [DefaultValue(-1)]
        public int SelectedResamplingIndex
        {
            get
            {
                return this.selectedResamplingIndex;
            }
            set
            {
                // Assigning the current value does nothing, so the binding and
                // OnItemPropertyChanged can write it repeatedly without raising duplicate events.
                if (value != this.selectedResamplingIndex)
                {
                    this.selectedResamplingIndex = value;
                    
                    // The event follows the PropertyNameChanged naming that Windows Forms binding
                    // listens for, so the combo box also follows changes made from code.
                    this.OnSelectedResamplingIndexChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// No control is bound to this; it changes only through callers or OnItemPropertyChanged.
        /// </summary>
        private LoopInterpretation selectedLoopInterpretation = LoopInterpretation.UseAllMarkers;
        [DefaultValue(typeof(LoopInterpretation), "UseAllMarkers")]
        public LoopInterpretation SelectedLoopInterpretation
        {
            get
            {
                return this.selectedLoopInterpretation;
            }
            set
            {
                if (value != this.selectedLoopInterpretation)
                {
                    this.selectedLoopInterpretation = value;
                    
                    this.OnSelectedLoopInterpretationChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Compared with FensaRaSoundBank.BankId; at the default -1, only a bank whose id is -1
        /// matches.
        /// </summary>
        private int bankIndex = -1;

        [DefaultValue(-1)]
        public int BankIndex
        {
            get { return this.bankIndex; }
            set { this.bankIndex = value; }
        }

        public EnumEncodeCodecs ComplessType
        {
            get { return this.complessType; }
            set { this.complessType = value; }
        }

        protected override void OnItemPropertyChanged(ItemPropertyChangedEventArgs e)
        {
            base.OnItemPropertyChanged(e);

            // Items whose target is not a FensaRaSoundBank, or whose bank id differs, are ignored;
            // if several items match, the last one applied wins.
            foreach (UpdatePropertyStruct item in e.Items)
            {
                if (item.Target is FensaRaSoundBank)
                {
                    FensaRaSoundBank bank = (FensaRaSoundBank)item.Target;
                    if (bank.BankId == this.BankIndex)
                    {
                        if (bank.SelectedResamplingRateIndex != this.SelectedResamplingIndex)
                        {
                            this.SelectedResamplingIndex = bank.SelectedResamplingRateIndex;
                        }
                        if (bank.LoopInterpretation != this.SelectedLoopInterpretation)
                        {
                            this.SelectedLoopInterpretation = bank.LoopInterpretation;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Explicit interface implementation that maps IEncodeEditor.Tag onto the control's own
        /// Tag.
        /// </summary>
        object IEncodeEditor.Tag
        {
            get { return this.Tag; }
            set { this.Tag = value; }
        }

        public AhxEncodeEditor()
            : base()
        {
            this.InitializeComponent();

            // Writes the combo box's SelectedValue into SelectedResamplingIndex without formatting
            // as soon as the selection changes, and picks up changes made from code through
            // SelectedResamplingIndexChanged.
            this.comboBox_srate.DataBindings.Add("SelectedValue", this, "SelectedResamplingIndex", false, DataSourceUpdateMode.OnPropertyChanged);
        }
    }
}
