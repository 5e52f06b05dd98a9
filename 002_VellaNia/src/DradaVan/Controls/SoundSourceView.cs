/*
 * Shows the project's sound sources as rows of an editable outline grid, with one column per
 * SourceListItem value, filtered by the selected sound bank and a display filter. CreateNewRow
 * builds rows and UpdateSource refreshes them. Base-class notifications find each row through its
 * Name, which is the source's Guid string. Cell edits pass through CellChanging and then
 * CellChanged or CellImageClick, which send UpdatePropertyStruct lists to AeComponentManager.
 * Column positions, cell positions and enum values must line up, and
 * RefreshSoundSourceListColumnHeader has to build the columns before any other code indexes them.
 */
using HcaQuality = VellaNia.BrireRen.Audio.Media.IO.HCA.Quality;
namespace VellaNia.DradaVan.Controls {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using VellaNia.BrireRen.Audio.Media.IO;
    using VellaNia.BrireRen.Controls;
    using VellaNia.BrireRen.Converters.ZalroLia;
    using VellaNia.BrireRen.Utilities;
    using VellaNia.DradaVan.Core;
    using VellaNia.DradaVan.Objects;
    using System.Collections.Generic;
    using System.Drawing;
    using VellaNia.DradaVan.Properties;

    /// <summary>
    /// サウンドリストのコントロールです。
    /// </summary>
    [Browsable(false)]
    [DesignTimeVisible(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SoundSourceView : DradaVanControlBase {
        /// <summary>
        /// リストアイテムの編集できないマークイメージインデックス値を表します。
        /// </summary>
        private const int ImageListIcon_UnCheck = 4;
        /// <summary>
        /// リストアイテムの編集可能マークイメージインデックス値を表します。
        /// </summary>
        private const int ImageListIcon_Check = 5;

        /// <summary>
        /// ループサンプル数の表示値を表す定数文字列です。
        /// </summary>
        private const string NoLoop = "-";
        /// <summary>
        /// ループサンプル数の表示値を表す書式文字列です。
        /// </summary>
        private const string LoopRange = "{0} - {1}";

        /// <summary>
        /// サンプリング周波数の表示値を表す書式文字列です。
        /// </summary>
        private const string UserReampling = "* {0}";

        /// <summary>
        /// ID表示の書式文字列です。
        /// </summary>
        private const string IdFormat = "{0:00000}";

        /// <summary>
        /// ファイルサイズなどの書式文字列です。
        /// </summary>
        private const string SizeFormat = "{0:#,##0}";

        #region リストビュー フィールド
        /// <summary>
        /// Key under which SelectedSoundBankChanged handlers are kept in the control's Events list.
        /// Because it is one static object, the add, remove and raise paths all find the same
        /// entry.
        /// </summary>
        private static readonly object EVENT_SELECTEDSOUNDBANK_CAHNGED = new object();
        /// <summary>
        /// Red used for problems that need attention: a missing source file path, a zero volume, or
        /// an encode size larger than an ADPCM bank's sound buffer.
        /// </summary>
        Color errorColor = Color.Crimson;
        /// <summary>
        /// Row background used for sources whose file does not exist.
        /// </summary>
        Color errorBackColor = Color.DarkGray;
        /// <summary>
        /// Green text used as a warning, for example a multi-channel source under some codecs, or a
        /// resampling rate that differs from the bank's selected rate or was set by hand.
        /// </summary>
        Color worningColor = Color.FromArgb(39, 114, 60);
        /// <summary>
        /// Set after a column-header sort succeeds and cleared when ItemDrag restores the project
        /// order. While it is set and no bank is selected, dragging rows first asks whether to undo
        /// the sort.
        /// </summary>
        bool isSort;
        /// <summary>
        /// One sort direction per created column, built alongside the columns so ColumnClick can
        /// index it by column number. Each entry starts Ascending and flips after every sort on
        /// that column.
        /// </summary>
        SortOrder[] sortOrder;
        #endregion
        #region プロパティ
        /// <summary>
        /// Filter that GetRowVisibleState applies after the bank check.
        /// </summary>
        private FileListDisplayFilterTypes fileListDisplayFilterType;
        /// <summary>
        /// ファイルリスト表示フィルター
        /// </summary>
        [DefaultValue(typeof(FileListDisplayFilterTypes), "All")]
        public FileListDisplayFilterTypes FileListDisplayFilterType {
            get {
                return this.fileListDisplayFilterType;
            }
            set {
                // Setting the same value again does nothing. A change reapplies visibility to
                // every row before the event is raised, so handlers already see the filtered list.
                if (value != this.fileListDisplayFilterType) {
                    this.fileListDisplayFilterType = value;
                    UpdateDisplayRowVisibeChanged();
                    this.OnFileListDisplayFilterTypeChanged(EventArgs.Empty);
                }
            }
        }

        FensaRaSoundBank selectedSoundBank;
        /// <summary>
        /// 選択しているサウンドバンクを取得/設定します。
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public FensaRaSoundBank SelectedSoundBank {
            get {
                return this.selectedSoundBank;
            }
            set {
                // On a change, the column editors are rebuilt first, then row visibility is
                // recomputed against the new bank, and only then is SelectedSoundBankChanged
                // raised. Setting null shows the sources of every bank and makes most columns
                // read-only.
                if (value != this.selectedSoundBank) {
                    this.selectedSoundBank = value;
                    UpdateListEditerColumns();
                    UpdateDisplayRowVisibeChanged();
                    this.OnSelectedSoundBankChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 選択しているサウンドソースを取得します。
        /// </summary>
        public FensaRaSoundSource[] SelectedSoundSources {
            get {
                List<FensaRaSoundSource> list = new List<FensaRaSoundSource>();
                // Hidden rows are skipped even when they are still selected, so sources filtered
                // out by bank or display filter are never returned here. Rows whose Tag is not a
                // sound source are skipped too.
                foreach (OutlineViewRow node in this.outlineView1.SelectedRows) {
                    if (!node.Visible) {
                        continue;
                    }
                    FensaRaSoundSource item = node.Tag as FensaRaSoundSource;
                    if (item != null) {
                        list.Add(item);
                    }
                }
                return list.ToArray();
            }
        }
        #endregion
        #region Events
        /// <summary>
        /// ソースファイルが追加されたときに発生するイベントです。
        /// </summary>
        [Category("動作")]
        [Description("リストにファイルをドロップされたときに発生します。")]
        public event LocalFileAddedEventHandler LocalFileAdded;

        /// <summary>
        /// ソースファイルが追加されたときのイベントを呼び出します。
        /// </summary>
        /// <param name="e">イベントのデータ。</param>
        protected void OnLocalFileAdded(LocalFileAddedEventArgs e) {
            if (LocalFileAdded != null)
                LocalFileAdded(this, e);
        }

        [Category("プロパティ変更")]
        [Description("SelectedSoundBank プロパティが変更されたときに発生します。")]
        public event EventHandler SelectedSoundBankChanged {
            // Handlers go to the shared Events list under the static key rather than to a delegate
            // field.
            add {
                this.Events.AddHandler(EVENT_SELECTEDSOUNDBANK_CAHNGED, value);
            }
            remove {
                this.Events.RemoveHandler(EVENT_SELECTEDSOUNDBANK_CAHNGED, value);
            }
        }

        /// <summary>
        /// Looks up the handler list stored by the add accessor and invokes it. Nothing happens
        /// when no handler was ever added.
        /// </summary>
        protected override void OnSelectedSoundBankChanged(EventArgs e) {
            EventHandler h = (EventHandler)this.Events[EVENT_SELECTEDSOUNDBANK_CAHNGED];
            if (h != null)
                h(this, e);
        }

        /// <summary>
        /// ファイル表示フィルター変更時に発生するイベントです。
        /// </summary>
        public event EventHandler FileListDisplayFilterTypeChanged;

        /// <summary>
        /// ファイル表示フィルター変更時に発生するイベントです。
        /// </summary>
        /// <param name="e">イベントのデータ。</param>
        protected void OnFileListDisplayFilterTypeChanged(EventArgs e) {
            if (this.FileListDisplayFilterTypeChanged != null) {
                this.FileListDisplayFilterTypeChanged(this, e);
            }
        }

        /// <summary>
        /// 選択しているソースファイルが変化したときに発生するイベントです。
        /// </summary>
        public event EventHandler SelectedSoundSourceChanged;

        /// <summary>
        /// 選択しているソースファイルが変化したときに発生するイベントです。
        /// </summary>
        /// <param name="e">イベントのデータ。</param>
        protected void OnSelectedSoundSourceChanged(EventArgs e) {
            if (this.SelectedSoundSourceChanged != null) {
                SelectedSoundSourceChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// The columns are built once here. At this point AeComponentManager may still be null, in
        /// which case the bit-rate choices are filtered for TargetType.UnspecifiedPlatform until
        /// OnLoad rebuilds them.
        /// </summary>
        public SoundSourceView() {
            InitializeComponent();
            RefreshSoundSourceListColumnHeader();
        }

        /// <summary>
        /// スクロールバーを OutlineView に接続します。
        /// </summary>
        /// <param name="vscroll">垂直スクロールバー。</param>
        internal void AttachVScrollBar(ScrollBar vscroll) {
            this.outlineView1.AttachVScrollBar(vscroll);
        }
        /// <summary>
        /// スクロールバーを OutlineView に接続します。
        /// </summary>
        /// <param name="vscroll">水平スクロールバー。</param>
        internal void AttachHScrollBar(ScrollBar vscroll) {
            this.outlineView1.AttachHScrollBar(vscroll);
        }

        /// <summary>
        /// Load イベントを生成します。
        /// </summary>
        /// <param name="e">イベントのデータ。</param>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            // Rebuilding here picks up the target platform from AeComponentManager.
            // UpdateListEditerColumns must follow, because it fills the resampling list of the
            // freshly created ResamplingRate column.
            this.RefreshSoundSourceListColumnHeader();
            UpdateListEditerColumns();
        }

        /// <summary>
        /// リストビューのカラムヘッダーを再構築します。
        /// </summary>
        private void RefreshSoundSourceListColumnHeader() {
            // One header is made per SourceListItem value, in enum order, so a column's position
            // equals the int value of its item; every (int)SourceListItem index in this class
            // relies on that. A value with no case below adds no column and would shift all later
            // positions.
            List<TableColumnHeader> columns = new List<TableColumnHeader>();
            List<SortOrder> orders = new List<SortOrder>();
            Array items = Enum.GetValues(typeof(SourceListItem));
            foreach (SourceListItem item in items) {
                TableColumnHeader column = null;
                string text = LocalizeTextHelper.GetText(item);
                switch (item) {
                case SourceListItem.Id:
                    column = new TableTextBoxColumnHeader(text, -1, 60);
                    break;
                case SourceListItem.ContentsFileName:
                    column = new TableTextBoxColumnHeader(text, -1, 140);
                    break;
                case SourceListItem.Progress:
                    column = new TableProgressColumnHeader(text, -1, 48);
                    ((TableProgressColumnHeader)column).TextAlign = HorizontalAlignment.Right;
                    ((TableProgressColumnHeader)column).FlatStyle = FlatStyle.Flat;
                    ((TableProgressColumnHeader)column).FlatProgressAppearance.BackColor = Color.LightYellow;
                    ((TableProgressColumnHeader)column).FlatProgressAppearance.BorderSize = 0;
                    column.Visible = false;
                    break;
                case SourceListItem.Active:
                    column = new TableCheckBoxColumnHeader(text, -1, 60);
                    column.Visible = false;
                    break;
                case SourceListItem.Codec:
                    column = new TableColumnHeader(text, -1, 60);
                    break;
                case SourceListItem.StreamType:
                    // The stream type column is an editable drop-down whose items are key/value
                    // pairs: the localized text is displayed and the EnumStreamType value is
                    // stored in the cell.
                    column = new TableMenuSelectColumnHeader(text, 110);
                    ((TableMenuSelectColumnHeader)column).EditorAppearance.ShowEditor = true;
                    column.ReadOnly = false;
                    column.TextAlign = HorizontalAlignment.Right;
                    TableMenuSelectColumnHeader streamColumn = (TableMenuSelectColumnHeader)column;
                    BindingSource streamTypeSource = new BindingSource();
                    streamTypeSource.DataSource = typeof(KeyValuePair<String, FensaRaObject.EnumStreamType>);
                    Array streamTypeItems = Enum.GetValues(typeof(FensaRaObject.EnumStreamType));
                    TargetType target = TargetType.UnspecifiedPlatform;
                    if (AeComponentManager != null && AeComponentManager.SoundSettings != null) {
                        target = AeComponentManager.SoundSettings.TargetType;
                    }
                    foreach (FensaRaObject.EnumStreamType streamItem in streamTypeItems) {
                        //wave414xではStreamBufferを使用しない
                        if (streamItem == FensaRaObject.EnumStreamType.StreamBuffer) {
                            continue;
                        }
                        streamTypeSource.Add(new KeyValuePair<String, FensaRaObject.EnumStreamType>(LocalizeTextHelper.GetText(streamItem), streamItem));
                    }
                    streamColumn.DisplayMember = "Key";
                    streamColumn.ValueMember = "Value";
                    streamColumn.DataSource = streamTypeSource;
                    break;
                case SourceListItem.SamplingRate:
                    column = new TableColumnHeader(text, -1, 130);
                    column.TextAlign = HorizontalAlignment.Right;
                    break;
                case SourceListItem.ResamplingRate:
                    // The resampling drop-down gets no data source here; UpdateListEditerColumns
                    // fills it from the selected bank's rate table or from the settings.
                    column = new TableMenuSelectColumnHeader(text, 140);
                    ((TableMenuSelectColumnHeader)column).EditorAppearance.ShowEditor = true;
                    column.TextAlign = HorizontalAlignment.Right;
                    break;
                case SourceListItem.Compless:
                    column = new TableMenuSelectColumnHeader(text, 80);
                    ((TableMenuSelectColumnHeader)column).EditorAppearance.ShowEditor = true;
                    column.ReadOnly = false;
                    column.Visible = false;
                    break;
                // The bit-rate column lists HcaQuality values by localized text and stores the
                // enum value, in the same way as the stream type column.
                case SourceListItem.BisPerSecond:
                    column = new TableMenuSelectColumnHeader(text, 88);
                    column.TextAlign = HorizontalAlignment.Right;
                    column.ReadOnly = false;
                    TableMenuSelectColumnHeader compCoumn = (TableMenuSelectColumnHeader)column;
                    compCoumn.EditorAppearance.ShowEditor = true;
                    BindingSource compSource = new BindingSource();
                    compSource.DataSource = typeof(KeyValuePair<String, HcaQuality>);
                    Array compItems = Enum.GetValues(typeof(HcaQuality));
                    TargetType targetType = (AeComponentManager != null && AeComponentManager.SoundSettings != null) ? AeComponentManager.SoundSettings.TargetType : TargetType.UnspecifiedPlatform;
                    foreach (HcaQuality compItem in compItems) {
                        // Each quality's enum field is read for an InvalidTargetAttribute. A
                        // quality is offered unless that attribute exists and names the current
                        // target, so qualities without the attribute are always listed.
                        InvalidTargetAttribute tg = System.Attribute.GetCustomAttribute(compItem.GetType().GetField(compItem.ToString()), typeof(InvalidTargetAttribute)) as InvalidTargetAttribute;
                        if (tg == null || !tg.HasTarget(targetType)) {
                            compSource.Add(new KeyValuePair<String, HcaQuality>(LocalizeTextHelper.GetText(compItem), compItem));
                        }
                    }
                    compCoumn.DisplayMember = "Key";
                    compCoumn.ValueMember = "Value";
                    compCoumn.DataSource = compSource;
                    break;
                case SourceListItem.HcaCutoffFreq:
                    column = new TableTextBoxColumnHeader(text, -1, 80);
                    column.TextAlign = HorizontalAlignment.Right;
                    column.Visible = false;
                    break;
                case SourceListItem.EncodeSize:
                    column = new TableColumnHeader(text, -1, 90);
                    column.TextAlign = HorizontalAlignment.Right;
                    break;
                case SourceListItem.FileSize:
                    column = new TableColumnHeader(text, -1, 90);
                    column.TextAlign = HorizontalAlignment.Right;
                    break;
                case SourceListItem.Volume:
                    column = new TableTextBoxColumnHeader(text, -1, 64);
                    column.TextAlign = HorizontalAlignment.Right;
                    break;
                case SourceListItem.PrefetchTime:
                    column = new TableTextBoxColumnHeader(text, -1, 130);
                    column.TextAlign = HorizontalAlignment.Right;
                    break;
                case SourceListItem.Loop:
                    column = new TableColumnHeader(text, -1, 90);
                    column.Visible = false;
                    break;
                case SourceListItem.Channels:
                    column = new TableColumnHeader(text, -1, 58);
                    column.TextAlign = HorizontalAlignment.Right;
                    break;
                case SourceListItem.Frames:
                    column = new TableColumnHeader(text, -1, 68);
                    column.TextAlign = HorizontalAlignment.Right;
                    break;
                case SourceListItem.Duration:
                    column = new TableColumnHeader(text, -1, 74);
                    column.TextAlign = HorizontalAlignment.Right;
                    break;
                case SourceListItem.LocalFilePath:
                    column = new TableColumnHeader(text, -1, 180);
                    break;
                }
                // Every created column gets light text and an Ascending start order. orders grows
                // in step with columns, so sortOrder[i] always belongs to column i.
                if (column != null) {
                    column.ForeColor = Color.WhiteSmoke;
                    columns.Add(column);
                    orders.Add(SortOrder.Ascending);
                }
            }
            // The whole column set is replaced, which lets this method run from both the
            // constructor and OnLoad without duplicating columns.
            this.outlineView1.Columns.Clear();
            this.outlineView1.Columns.AddRange(columns);
            this.sortOrder = orders.ToArray();
            this.outlineView1.RowClickSelectedRelease = false;
        }

        #region イベント
        /// <summary>
        /// Answers the encoder manager with the sources of all selected rows, hidden rows included,
        /// unlike SelectedSoundSources, which drops hidden ones.
        /// </summary>
        private void encoderManager_SelectedSourcesRequested(object sender, SelectedSourcesRequestEventArgs e) {
            OutlineViewRowCollection rows = outlineView1.SelectedRows;
            var items = new FensaRaSoundSource[rows.Count];
            int index = 0;
            foreach (OutlineViewRow row in rows) {
                if (row.Tag is FensaRaSoundSource) {
                    items[index++] = (FensaRaSoundSource)row.Tag;
                }
            }
            e.Sources = items;
        }

        /// <summary>
        /// サウンドソースが追加されたときに発生します。
        /// </summary>
        /// <param name="e">SourceAddedEventArgsイベントデータ。</param>
        protected override void OnSourceAdded(SoundSourceAddedEventArgs e) {
            base.OnSourceAdded(e);
            // Each row is inserted at its source's Index when that index lies inside the current
            // row count, and appended otherwise. count grows with each added row, so later sources
            // can land among earlier ones. With 5 rows, Index 2 goes to position 2 and Index 9 is
            // appended.
            if (e.Sources.Length > 0) {
                outlineView1.BeginUpdate();
                int count = outlineView1.Rows.Count;
                foreach (UpdateSoundSourceObject item in e.Sources) {
                    // A source without a bank gets no row from CreateNewRow and is not counted.
                    OutlineViewRow row = CreateNewRow(item.Source, item.SoundBank);
                    if (row != null) {
                        // New rows take their visibility from the selected bank and the filter, so
                        // sources added to another bank stay hidden.
                        row.Visible = GetRowVisibleState(row, this.SelectedSoundBank);
                        int insertIndex = item.Source.Index;
                        if (insertIndex >= 0 && insertIndex < count) {
                            outlineView1.Rows.Insert(insertIndex, row);
                        } else {
                            outlineView1.Rows.Add(row);
                        }
                        count++;
                    }
                }
                outlineView1.EndUpdate();
            }
        }
        /// <summary>
        /// サウンドソースが削除されたときに発生します。
        /// </summary>
        /// <param name="e">SourceRemovedEventArgsイベントデータ。</param>
        protected override void OnSourceRemoved(SoundSourceRemovedEventArgs e) {
            base.OnSourceRemoved(e);
            outlineView1.BeginUpdate();
            int count = 0;
            int removeCount = e.Sources.Length;
            foreach (UpdateSoundSourceObject item in e.Sources) {
                // Rows are named after the source Guid string in CreateNewRow, which is how every
                // notification finds its row; only the first match is used.
                OutlineViewRow[] rows = this.outlineView1.Rows.Find(item.Source.Guid.ToString(), false);
                if (rows.Length > 0) {
                    // The Tag is cleared before removal, so the removed row no longer resolves to
                    // the deleted source.
                    rows[0].Tag = null;
                    // Only the last source of the batch moves focus. If its row has focus, the
                    // next visible row takes focus and selection, or the previous visible row when
                    // it was at the end, so the list keeps a focused row.
                    if (count == removeCount - 1 && rows[0].Focused) {
                        OutlineViewRow row = rows[0].NextVisibleRow;
                        if (row == null) {
                            row = rows[0].PrevVisibleRow;
                        }
                        if (row != null) {
                            row.Focused = true;
                            row.Selected = true;
                        }
                    }
                    rows[0].Remove();
                }
                count++;
            }
            this.outlineView1.EndUpdate();
        }
        /// <summary>
        /// サウンドソースの並びが変更されたときに発生します。
        /// </summary>
        /// <param name="e">MovedEventArgsイベントデータ。</param>
        protected override void OnSourceMoved(SoundSourceMovedEventArgs e) {
            base.OnSourceMoved(e);
            // The current cursor is saved and restored around the move, even when there is nothing
            // to move.
            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            if (e.Sources != null && e.Sources.Length > 0) {
                this.outlineView1.BeginUpdate();
                foreach (FensaRaSoundSource soundSource in e.Sources) {
                    OutlineViewRow[] rows = this.outlineView1.Rows.Find(soundSource.Guid.ToString(), false);
                    if (rows.Length > 0) {
                        // Each row is removed and reinserted at the source's new Index; an index
                        // at or past the remaining row count appends it. Sources are handled in
                        // array order, so later moves see the positions left by earlier ones.
                        rows[0].Remove();
                        int index = soundSource.Index;
                        if (index < this.outlineView1.Rows.Count) {
                            this.outlineView1.Rows.Insert(index, rows[0]);
                        } else {
                            this.outlineView1.Rows.Add(rows[0]);
                        }
                    }
                }
                // Refreshes every row after the move, which also rewrites the Id cells and
                // visibility.
                this.UpdateSourceAll();
                this.outlineView1.EndUpdate();
            }
            this.Cursor = cursor;
        }

        /// <summary>
        /// 属性値が変更されたときに発生します。
        /// </summary>
        /// <param name="e">ChangedEventArgsイベントデータ。</param>
        protected override void OnSoundSourceParamterChanged(SoundSourceParamterChangedEventArgs e) {
            base.OnSoundSourceParamterChanged(e);
            // Only rows found by Guid are refreshed; sources without a row here are ignored.
            // Unlike UpdateSource(source), this path does not recompute visibility.
            if (e.Sources.Length > 0) {
                outlineView1.BeginUpdate();
                foreach (FensaRaSoundSource soundSource in e.Sources) {
                    OutlineViewRow[] rows = this.outlineView1.Rows.Find(soundSource.Guid.ToString(), false);
                    if (rows.Length > 0) {
                        UpdateSource(soundSource.BankObject, rows[0]);
                    }
                }
                outlineView1.EndUpdate();
            }
        }
        /// <summary>
        /// サウンドソースのID並びが変更されたときに発生します。
        /// </summary>
        /// <param name="e">イベントのデータ。</param>
        protected override void OnSourceLineup(EventArgs e) {
            base.OnSourceLineup(e);
            LineupId();
        }
        /// <summary>
        /// アイテムの値が編集されたときに発行されます。
        /// </summary>
        /// <param name="e">ItemPropertyChangedイベントデータ。</param>
        protected override void OnItemPropertyChanged(ItemPropertyChangedEventArgs e) {
            base.OnItemPropertyChanged(e);
            if (e.Items.Length > 0) {
                this.outlineView1.BeginUpdate();
                // Fewer than 100 changed items are refreshed one by one, each with its own Guid
                // search; 100 or more refresh every row in one pass. On the small path, items
                // whose Target is not a sound source are ignored.
                if (e.Items.Length < 100) {
                    foreach (UpdatePropertyStruct item in e.Items) {
                        if (item.Target is FensaRaSoundSource) {
                            FensaRaSoundSource source = (FensaRaSoundSource)item.Target;
                            this.UpdateSource(source);
                        }
                    }
                }
                else {
                    this.UpdateSourceAll();
                }
                this.outlineView1.EndUpdate();
            }
        }

        /// <summary>
        /// プロジェクトを開いたときに発生します。
        /// </summary>
        /// <param name="e">イベントのデータ。</param>
        protected override void OnProjectChanged(EventArgs e) {
            base.OnProjectChanged(e);
            // A new project discards all rows and rebuilds them from its sound source folder.
            this.RefreshSourceAll();
        }

        /// <summary>
        /// コーデックなどが変更されたときに発生します。
        /// </summary>
        /// <param name="e">イベントのデータ。</param>
        protected override void OnUpdatePropertyAll(EventArgs e) {
            base.OnUpdatePropertyAll(e);
            // A codec change can alter formats, colors and state images on any row, so every row
            // is redrawn.
            this.UpdateSourceAll();
        }

        /// <summary>
        /// ターゲットプラットフォームが変更されたときに発生します。
        /// </summary>
        /// <param name="e">イベントのデータ。</param>
        protected override void OnTargetChanged(EventArgs e) {
            base.OnTargetChanged(e);
            // The target platform affects every row's display, so all rows are refreshed.
            this.UpdateSourceAll();
        }

        /// <summary>
        /// ファイルをエンコードしている最中に進捗を通知してきたときに発生します。
        /// </summary>
        /// <param name="e">AtomEncodeProgressChangedEventArgsイベントデータ。</param>
        protected override void OnEncodeFileProgressChanged(AtomEncodeProgressChangedEventArgs e) {
            // Progress reports go straight to ChangeEncodeProgressBar on the calling thread.
            this.InternalEncodeProgressChanged(this, e);
        }

        private void InternalEncodeProgressChanged(object sender, AtomEncodeProgressChangedEventArgs e) {
            this.ChangeEncodeProgressBar(e);
        }

        private delegate void SetProgressBerValueDelegate(AtomEncodeProgressChangedEventArgs e);

        /// <summary>
        /// プログレスバー率を変更します。
        /// </summary>
        /// <param name="e">進捗のイベントデータ。</param>
        private void ChangeEncodeProgressBar(AtomEncodeProgressChangedEventArgs e) {
            // Index 2 is used as the progress column. Values are written only while that column is
            // visible, and RefreshSoundSourceListColumnHeader creates the progress column hidden.
            if (this.outlineView1.Columns[2].Visible) {
                // The encoder reports either the source itself or a ZalroLiaEncodeSource
                // whose Tag holds it; any other Tag is ignored.
                FensaRaSoundSource source = e.Tag is ZalroLiaEncodeSource ? ((ZalroLiaEncodeSource)e.Tag).Tag as FensaRaSoundSource : e.Tag as FensaRaSoundSource;
                if (source != null) {
                    OutlineViewRow[] rows = this.outlineView1.Rows.Find(source.Guid.ToString(), false);
                    // The cell is rewritten only when it already holds a float and the percentage
                    // has changed. The row is then repainted and scrolled into view, so the list
                    // follows the file being encoded.
                    if (rows.Length > 0 && rows[0].Cells[2].Value is float && e.ProgressPercentage != (float)rows[0].Cells[2].Value) {
                        rows[0].Cells[2].Value = (float)e.ProgressPercentage;
                        this.outlineView1.Invalidate(rows[0]);
                        this.outlineView1.EnsureVisible(rows[0]);
                    }
                }
            }
        }

        /// <summary>
        /// 再生しているソースを報告するイベントです。
        /// </summary>
        protected override void OnPlaySoundLocation(PlaySoundLocationEventArgs e) {
            base.OnPlaySoundLocation(e);
            // Refreshes only the row of the source being played.
            this.UpdateSource(e.Location);
        }
        /// <summary>
        /// 再生ソースの再生終了を報告するイベントです。
        /// </summary>
        protected override void OnStopSoundLocation(EventArgs e) {
            base.OnStopSoundLocation(e);
        }

        #endregion
        
        /// <summary>
        /// サウンドソースのIDを並び順に再割り振りします。
        /// </summary>
        public void LineupId() {
            // Walks the project's root source folder and copies each source's Id into cell 0 of
            // its row; sources without a row are skipped. AeComponentManager.Project must be set.
            this.outlineView1.BeginUpdate();
            FensaRaSoundSourceFolder rootFolder = this.AeComponentManager.Project.SoundSourceFolder ;
            foreach (FensaRaSoundSource encoderSource in rootFolder.ChildOrcaObjects) {
                OutlineViewRow[] rows = outlineView1.Rows.Find(encoderSource.Guid.ToString(), false);
                if(rows.Length > 0) {
                    rows[0].Cells[0].Value = encoderSource.Id;
                }
            }
            this.outlineView1.EndUpdate();
        }

        /// <summary>
        /// The cutoff cell stores its on/off flag as its image: when on, it gets image 5 and an
        /// editable value; when off, image 4 and read-only. IsChecked reads the flag back from the
        /// image index.
        /// </summary>
        private void UpdateCheckedCellImageIndex(TableViewRow.TableViewCell cell, bool checkState) {
            cell.ImageIndex = checkState ? SoundSourceView.ImageListIcon_Check : SoundSourceView.ImageListIcon_UnCheck;
            cell.ReadOnly = !checkState;
        }

        private static bool IsChecked(TableViewRow.TableViewCell cell) {
            return (cell.ImageIndex == SoundSourceView.ImageListIcon_Check);
        }

        /// <summary>
        /// 新しいサウンドソースの行オブジェクトを生成します。
        /// </summary>
        private OutlineViewRow CreateNewRow(FensaRaSoundSource source, FensaRaSoundBank soundBank) {
            // Sources without a bank get no row, and callers treat the null result as "skip".
            if (soundBank == null) {
                return null;
            }
            // The Id cell is the row's first cell and is built separately; every other cell is
            // appended by the loop below.
            TableViewRow.NumericTableViewCell idCell = new TableViewRow.NumericTableViewCell();
            idCell.Value = source.Id;

            // Rows are made as TreeNode so that ItemDrag can later store a sort index on each one.
            TreeNode item = new TreeNode(new TableViewRow.TableViewCell[] { idCell }, -1, -1);
            // Encoded-file rows get dark blue text and, further down, are made read-only.
            if (source.IsEncodedFile) {
                item.ForeColor = Color.DarkBlue;
            }

            // Ids are limited to the UInt16 range, 0 to 65535, and shown with five digits, so Id
            // 42 appears as 00042.
            idCell.Maximum = (int)UInt16.MaxValue;
            idCell.Minimum = (int)UInt16.MinValue;
            idCell.Format = SoundSourceView.IdFormat;
            idCell.Name = "Id";
            idCell.DragEditable = false;
            // Cells are appended in enum order, and each case names the cell at
            // (int)soruceListItem, which is the new cell only because cell positions equal enum
            // values. Each Name must match a FensaRaSoundSource property, because the edit
            // handlers find the property to set by reflection on that name.
            Array items = Enum.GetValues(typeof(SourceListItem));
            foreach (SourceListItem soruceListItem in items) {
                switch (soruceListItem) {
                case SourceListItem.ContentsFileName:
                    item.Cells.Add(source.FileName);
                    item.Cells[(int)soruceListItem].Name = "OrcaName";
                    break;
                case SourceListItem.Progress:
                    item.Cells.Add(source.EncodingProgress);
                    item.Cells[(int)soruceListItem].Name = "Progress";
                    // Progress shows one decimal, for example 12.5.
                    item.Cells[(int)soruceListItem].Format = "{0:F1}";
                    break;
                case SourceListItem.Active:
                    item.Cells.Add(source.Active);
                    item.Cells[(int)soruceListItem].Name = "Active";
                    break;
                case SourceListItem.Codec:
                    item.Cells.Add(source.BankObject.SoundBankName);
                    item.Cells[(int)soruceListItem].Name = "SoundBankName";
                    break;
                case SourceListItem.StreamType:
                    item.Cells.Add(source.StreamType);
                    item.Cells[(int)soruceListItem].Name = "StreamType";
                    break;
                case SourceListItem.SamplingRate:
                    item.Cells.Add(source.SamplingRate);
                    item.Cells[(int)soruceListItem].Name = "SamplingRate";
                    // The sampling rate uses thousands separators, so 48000 shows as 48,000.
                    item.Cells[item.Cells.Count - 1].Format = SizeFormat;
                    break;
                case SourceListItem.ResamplingRate:
                    item.Cells.Add(source.FrequencyLabel);
                    item.Cells[(int)soruceListItem].Name = "FrequencyLabel";
                    break;
                case SourceListItem.Compless:
                    item.Cells.Add(source.BankObject.Codec);
                    item.Cells[(int)soruceListItem].Name = "Codec";
                    break;
                case SourceListItem.BisPerSecond:
                    item.Cells.Add(source.HcaQuality);
                    item.Cells[(int)soruceListItem].Name = "HcaQuality";
                    break;
                case SourceListItem.HcaCutoffFreq:
                    TableViewRow.NumericTableViewCell cutOffFreqCell = new TableViewRow.NumericTableViewCell();
                    cutOffFreqCell.Name = "HcaCutOffFrequency";
                    // The cutoff frequency is edited from 0 to 96000 in steps of 100.
                    cutOffFreqCell.Maximum = 96000;
                    cutOffFreqCell.Minimum = 0;
                    cutOffFreqCell.Increment = 100F;
                    cutOffFreqCell.Value = source.HcaCutOffFrequency;
                    
                    // Sets the cell's image and read-only state from the source's cutoff flag
                    // before the cell joins the row.
                    UpdateCheckedCellImageIndex(cutOffFreqCell, source.HcaCutOffFrequencyFlag);
                    item.Cells.Add(cutOffFreqCell);
                    break;
                case SourceListItem.EncodeSize:
                    // The encode size starts at 0; the UpdateSource call at the end of this method
                    // writes the real size and its format.
                    item.Cells.Add(0u);
                    item.Cells[(int)soruceListItem].Name = "EncodeFileSize";
                    item.Cells[item.Cells.Count - 1].Format = SoundSourceView.SizeFormat;
                    break;
                case SourceListItem.FileSize:
                    item.Cells.Add(source.SourceFileSize);
                    item.Cells[(int)soruceListItem].Name = "SourceFileSize";
                    item.Cells[item.Cells.Count - 1].Format = SizeFormat;
                    break;
                case SourceListItem.Volume:
                    TableViewRow.NumericTableViewCell volumeCell = new TableViewRow.NumericTableViewCell();
                    volumeCell.Name = "Volume";
                    volumeCell.Format = "{0:F2}";
                    // Volume is edited from 0 to 5 in steps of 0.01 and displayed with two
                    // decimals, for example 1.25.
                    volumeCell.Maximum = 5F;
                    volumeCell.Minimum = 0F;
                    volumeCell.Increment = 0.01F;
                    volumeCell.Value = source.Volume;
                    volumeCell.Round = true;
                    item.Cells.Add(volumeCell);
                    break;
                case SourceListItem.PrefetchTime:
                    TableViewRow.NumericTableViewCell prefetchTimeCell = new TableViewRow.NumericTableViewCell();
                    prefetchTimeCell.Name = "PrefetchTime";
                    prefetchTimeCell.Format = "{0}";
                    // Prefetch time is an unsigned value from 0 to 999999999, edited in steps of
                    // 100.
                    prefetchTimeCell.Maximum = 999999999u;
                    prefetchTimeCell.Minimum = 0u;
                    prefetchTimeCell.Increment = 100u;
                    prefetchTimeCell.Value = source.PrefetchTime;
                    item.Cells.Add(prefetchTimeCell);
					break;
                case SourceListItem.Loop:
                    // Loop starts as "-"; UpdateSource replaces it with the result of GetLoopText.
                    item.Cells.Add(SoundSourceView.NoLoop);
                    item.Cells[(int)soruceListItem].Name = "Loop";
                    break;
                case SourceListItem.Channels:
                    item.Cells.Add(source.Channels);
                    item.Cells[(int)soruceListItem].Name = "Channels";
                    break;
                case SourceListItem.Frames:
                    // A source with no sample frames shows "-" in both Frames and Duration instead
                    // of 0.
                    if (source.SampleFrames > 0) {
                        item.Cells.Add(source.SampleFrames);
                    } else {
                        item.Cells.Add("-");
                    }
                    item.Cells[(int)soruceListItem].Name = "SampleFrames";
                    item.Cells[item.Cells.Count - 1].Format = SoundSourceView.SizeFormat;
                    break;
                case SourceListItem.Duration:
                    if (source.SampleFrames > 0) {
                        item.Cells.Add(source.DurationText);
                    }
                    else {
                        item.Cells.Add("-");
                    }
                    item.Cells[(int)soruceListItem].Name = "DurationText";
                    break;
                case SourceListItem.LocalFilePath:
					item.Cells.Add(source.SourceFilePath);
					item.Cells[(int)soruceListItem].Name = "SourceFilePath";
					// A source whose file is missing shows its path in red and bold from the
					// start.
					if (source.Exists == false) {
						item.Cells[(int)soruceListItem].ForeColor = this.errorColor;
						item.Cells[(int)soruceListItem].Font = new Font(item.Cells[11].Font, FontStyle.Bold);
					}
                    break;
                }
            }
            // The Tag links the row to its source, and the Name (the Guid string) is the key used
            // by every Rows.Find in this class.
            item.Tag = source;
            item.Name = source.Guid.ToString();
            item.ReadOnly = source.IsEncodedFile;
            // For encoded files, every cell from index 2 on is made read-only, and the row itself
            // is read-only as well.
            if (item.ReadOnly) {
                for (int i = 2; i < item.Cells.Count; i++) {
                    item.Cells[i].ReadOnly = true;
                }
            }
            // Applies the codec-dependent formats, colors and state image, so a new row looks the
            // same as one refreshed later.
            UpdateSource(soundBank, item);
            return item;
        }

        /// <summary>
        /// リストビューの行の詳細を更新します。
        /// </summary>
        private void UpdateSource(FensaRaSoundBank soundBank, OutlineViewRow row) {
            // Rows whose Tag is not a sound source are left untouched.
            FensaRaSoundSource source = row.Tag as FensaRaSoundSource;
            if (source != null) {
                row.Cells[(int)SourceListItem.ContentsFileName].Value = source.OrcaName;
                row.Cells[(int)SourceListItem.Id].Value = source.Id;
                row.Cells[(int)SourceListItem.Channels].Value = source.Channels;
                row.Cells[(int)SourceListItem.ResamplingRate].Value = source.FrequencyLabel;
                row.Cells[(int)SourceListItem.EncodeSize].Value = source.EncodeFileSize;
                // The format depends on encode state. When encoding is Complete, the ratio is
                // baked into the format: 250,000 bytes encoded from 1,000,000 gives "250,000
                // (25%)". Encoded input files show only the number. Any other source gets a
                // trailing asterisk, such as "250,000*".
                row.Cells[(int)SourceListItem.EncodeSize].Format = source.EncodeStatus == EnumEncodeStatus.Complete ? SizeFormat + string.Format(" ({0:F0}%)", ((double)source.EncodeFileSize / (double)source.SourceFileSize) * 100) : source.IsEncodedFile ? SizeFormat : "{0:#,##0}*";
                row.Cells[(int)SourceListItem.FileSize].Value = source.SourceFileSize;
                row.Cells[(int)SourceListItem.BisPerSecond].Value = source.HcaQuality;
                row.Cells[(int)SourceListItem.Active].Value = source.Active;
                row.Cells[(int)SourceListItem.Progress].Value = source.EncodingProgress;

                // The codec decides which warnings show. In every branch, a missing file gives the
                // errorBackColor background and state image 3 (icon_no_pack.png), while an
                // existing file gives image 2 (icon_pack.png) and the view's background. A
                // hand-set resampling rate is prefixed with "* "; automatic mode clears the
                // format.
                switch (soundBank.Codec) {
                case EnumEncodeCodecs.ADX:
                case EnumEncodeCodecs.PSPATRAC3:
                case EnumEncodeCodecs.PSPATRAC3PLUS:
                case EnumEncodeCodecs.VITAATRAC9:
                case EnumEncodeCodecs.PS4ATRAC9:
                case EnumEncodeCodecs.XMA:
                case EnumEncodeCodecs.PSP2ATRAC9:
				case EnumEncodeCodecs.ATRAC3:
                    row.Cells[(int)SourceListItem.ResamplingRate].Format = source.AutoEditMode ? String.Empty : SoundSourceView.UserReampling;
                    row.Cells[(int)SourceListItem.EncodeSize].Font = null;
                    if (!source.IsEncodedFile) {
                        row.Cells[(int)SourceListItem.Channels].ForeColor = outlineView1.ForeColor;
                        row.Cells[(int)SourceListItem.EncodeSize].ForeColor = outlineView1.ForeColor;
                    }
					if (source.Exists == false) {
						row.BackColor = this.errorBackColor;
						row.StateImageIndex = 3;
					} else {
						row.StateImageIndex = 2;
						row.BackColor = outlineView1.BackColor;
                        row.Cells[(int)SourceListItem.EncodeSize].Font = null;
                    }
                    break;
                case EnumEncodeCodecs.AHX:
                    // For AHX, a source with more than one channel shows its channel count in the
                    // warning color, whether or not it is an encoded file.
                    row.Cells[(int)SourceListItem.Channels].ForeColor = source.Channels > 1 ? worningColor : outlineView1.ForeColor;
                    row.Cells[(int)SourceListItem.ResamplingRate].Format = source.AutoEditMode ? String.Empty : SoundSourceView.UserReampling;
                    if (!source.IsEncodedFile) {
                        row.Cells[(int)SourceListItem.EncodeSize].ForeColor = outlineView1.ForeColor;
                    }
					if (source.Exists == false) {
						row.BackColor = this.errorBackColor;
						row.StateImageIndex = 3;
					} else {
						row.StateImageIndex = 2;
						row.BackColor = outlineView1.BackColor;
						row.Cells[(int)SourceListItem.EncodeSize].Font = null;
					}
                    break;
                case EnumEncodeCodecs.HCA:
                case EnumEncodeCodecs.HCAMX:
                    row.Cells[(int)SourceListItem.ResamplingRate].Format = source.AutoEditMode ? String.Empty : SoundSourceView.UserReampling;
                    if (!source.IsEncodedFile) {
                        row.Cells[(int)SourceListItem.Channels].ForeColor = outlineView1.ForeColor;
                        row.Cells[(int)SourceListItem.EncodeSize].ForeColor = outlineView1.ForeColor;
                    }
					if (source.Exists == false) {
						row.BackColor = this.errorBackColor;
						row.StateImageIndex = 3;
					} else {
						row.StateImageIndex = 2;
						row.BackColor = outlineView1.BackColor;
						row.Cells[(int)SourceListItem.EncodeSize].Font = null;
					}
                    break;
                case EnumEncodeCodecs.VAG:
                case EnumEncodeCodecs.WIIADPCM:
                case EnumEncodeCodecs.WIIUADPCM:
                case EnumEncodeCodecs._3DSADPCM:
                case EnumEncodeCodecs.VITAVAG:
                case EnumEncodeCodecs.PSP2VAG:
                    row.Cells[(int)SourceListItem.ResamplingRate].Format = source.AutoEditMode ? String.Empty : SoundSourceView.UserReampling;
                    row.Cells[(int)SourceListItem.EncodeSize].Font = null;
                    if (!source.IsEncodedFile) {
                        // In this group, a multi-channel source that is not an encoded file is
                        // also flagged in the warning color.
                        row.Cells[(int)SourceListItem.Channels].ForeColor = source.Channels > 1 ? worningColor : outlineView1.ForeColor;
                        row.Cells[(int)SourceListItem.EncodeSize].ForeColor = outlineView1.ForeColor;
                    }
					if (source.Exists == false) {
						row.BackColor = this.errorBackColor;
						row.StateImageIndex = 3;
					} else {
						row.StateImageIndex = 2;
						row.BackColor = outlineView1.BackColor;
						row.Cells[(int)SourceListItem.EncodeSize].Font = null;
					}

                    break;
                default:
                // Every codec not named in the cases above lands here, and the bank is then cast
                // to FensaRaAdpcmBank. A codec backed by another bank type needs its own
                // case, or the cast throws InvalidCastException.
                case EnumEncodeCodecs.DSADPCM:
                    // The bank's selected resampling rate and sound buffer size drive the warnings
                    // in this branch.
                    FensaRaAdpcmBank bank = (FensaRaAdpcmBank)soundBank;
                    row.Cells[(int)SourceListItem.ResamplingRate].Format = source.AutoEditMode ? String.Empty : SoundSourceView.UserReampling;
                    // The rate turns green when the source's rate differs from the bank's selected
                    // rate, or when the format is not empty, which after the line above means the
                    // rate was set by hand.
                    row.Cells[(int)SourceListItem.ResamplingRate].ForeColor = bank.SelectedResamplingRate != source.ReSamplingRate || !String.Equals(row.Cells[(int)SourceListItem.ResamplingRate].Format, String.Empty) ? worningColor : outlineView1.ForeColor;
                    if (!source.IsEncodedFile) {
                        row.Cells[(int)SourceListItem.Channels].ForeColor = source.Channels > 1 ? worningColor : outlineView1.ForeColor;
                        // An encoded size larger than the bank's sound buffer turns red. The check
                        // below reads that color to give the row state image 3 and a bold size,
                        // even when the file exists.
                        row.Cells[(int)SourceListItem.EncodeSize].ForeColor = (source.EncodeFileSize > bank.SoundBufferSize) ? errorColor : outlineView1.ForeColor;
                    }
                    if (!source.IsEncodedFile && Object.Equals(row.Cells[(int)SourceListItem.EncodeSize].ForeColor, errorColor)) {
						row.StateImageIndex = 3;
						row.BackColor = source.Exists ? outlineView1.BackColor : this.errorBackColor;
						row.Cells[(int)SourceListItem.EncodeSize].Font = new Font(row.Cells[(int)SourceListItem.EncodeSize].Font, FontStyle.Bold);
					}
					else if (source.Exists == false) {
						row.BackColor = this.errorBackColor;
						row.StateImageIndex = 3;
					}
					else {
						row.StateImageIndex = 2;
						row.BackColor = outlineView1.BackColor;
						row.Cells[(int)SourceListItem.EncodeSize].Font = null;
					}
					break;
                }
            
                // These values are written for every codec, after the codec-specific styling.
                row.Cells[(int)SourceListItem.StreamType].Value = source.StreamType;
                row.Cells[(int)SourceListItem.PrefetchTime].Value = source.PrefetchTime;
                row.Cells[(int)SourceListItem.Volume].Value = source.Volume;
                // A zero volume is shown red and bold. The cast unboxes the cell value, so Volume
                // must be stored as a float.
                if ((float)row.Cells[(int)SourceListItem.Volume].Value == 0) {
                    row.Cells[(int)SourceListItem.Volume].ForeColor = errorColor;
                    row.Cells[(int)SourceListItem.Volume].Font = new Font(row.Cells[(int)SourceListItem.Volume].Font, FontStyle.Bold);
                }
                else {
                    if (!source.IsEncodedFile) {
                        row.Cells[(int)SourceListItem.Volume].ForeColor = outlineView1.ForeColor;
                    }
                    row.Cells[(int)SourceListItem.Volume].Font = null;
                }
                row.Cells[(int)SourceListItem.HcaCutoffFreq].Value = source.HcaCutOffFrequency;
                UpdateCheckedCellImageIndex(row.Cells[(int)SourceListItem.HcaCutoffFreq], source.HcaCutOffFrequencyFlag);
                // The loop text and its emphasis are computed separately; the font is always
                // applied, the color only to sources that are not encoded files.
                row.Cells[(int)SourceListItem.Loop].Text = GetLoopText(source);
                Color foreColor1 = outlineView1.ForeColor;
                Font loopFont = outlineView1.Font;
                GetLoopTextFont(source, ref loopFont, ref foreColor1);
                row.Cells[(int)SourceListItem.Loop].Font = loopFont;
                // Color is skipped for encoded files here, as in most cells, so those rows keep
                // the dark blue set in CreateNewRow.
                if (!source.IsEncodedFile) {
                    row.Cells[(int)SourceListItem.Loop].ForeColor = foreColor1;
                }
                if (!source.IsEncodedFile) {
                    // Duration copies the encode size's color and font, so an oversize encode
                    // marks both cells.
                    row.Cells[(int)SourceListItem.Duration].ForeColor = row.Cells[(int)SourceListItem.EncodeSize].ForeColor;
                }
                row.Cells[(int)SourceListItem.Duration].Font = (Font)row.Cells[(int)SourceListItem.EncodeSize].Font.Clone();
                // Same missing-file emphasis as in CreateNewRow, undone when the file exists
                // again.
                if (!source.Exists) {
                    row.Cells[(int)SourceListItem.LocalFilePath].ForeColor = errorColor;
                    row.Cells[(int)SourceListItem.LocalFilePath].Font = new Font(row.Cells[(int)SourceListItem.EncodeSize].Font, FontStyle.Bold);
                }
                else {
                    if (!source.IsEncodedFile) {
                        row.Cells[(int)SourceListItem.LocalFilePath].ForeColor = outlineView1.ForeColor;
                    }
                    row.Cells[(int)SourceListItem.LocalFilePath].Font = null;
                }
                // The Codec column holds the bank name, and UpdateListEditerColumns shows it only
                // when no bank is selected.
                row.Cells[(int)SourceListItem.Codec].Value = soundBank.SoundBankName;
            }
        }

        /// <summary>
        /// Sets the path cell's emphasis from whether the file exists, then runs the full
        /// UpdateSource. The Tag must be a sound source, since it is dereferenced without a check.
        /// </summary>
        private void UpdateSourceAllParameter(FensaRaSoundBank soundBank, OutlineViewRow row) {
            FensaRaSoundSource source = row.Tag as FensaRaSoundSource;
            if (!source.Exists) {
                row.Cells[(int)SourceListItem.LocalFilePath].ForeColor = errorColor;
                row.Cells[(int)SourceListItem.LocalFilePath].Font = new Font(row.Cells[(int)SourceListItem.EncodeSize].Font, FontStyle.Bold);
            }
            else {
                row.Cells[(int)SourceListItem.LocalFilePath].ForeColor = outlineView1.ForeColor;
                row.Cells[(int)SourceListItem.LocalFilePath].Font = null;
            }
            this.UpdateSource(soundBank, row);
        }

        /// <summary>
		/// ソースリストの ループポイント の表示値を取得します。
		/// </summary>
		/// <param name="source">サウンドソース。</param>
		/// <returns>ループポイントの表示値。</returns>
		string GetLoopText(FensaRaSoundSource source) {
            // A source that is not an encoded file shows a range only when LoopFlag is 1;
            // LoopStart 1000 and LoopEnd 48000 give "1000 - 48000". Anything else gives "-".
            string text = SoundSourceView.NoLoop;
            if (!source.IsEncodedFile) {
                if (source.LoopFlag == 1) {
                    text = String.Format(SoundSourceView.LoopRange, source.LoopStart, source.LoopEnd);
                }
            }
            else {
#pragma warning disable 612, 618
                text = (source.LoopType == EnumLoopType.Normal) ?
                    source.LoopStart == source.LoopEnd ?
                        "On" :
                        String.Format(SoundSourceView.LoopRange, source.LoopStart, source.LoopEnd) :
                    SoundSourceView.NoLoop;
#pragma warning restore 612, 618
            }
            return text;
        }
        /// <summary>
		/// ループポイントのフォントにつかう色をしゅうとくします。
		/// </summary>
		/// <param name="source">サウンドソース。</param>
        void GetLoopTextFont(FensaRaSoundSource source, ref Font font, ref Color foreColor) {
            // Two cases make the loop text bold OrangeRed: old-type markers under UseLoopMarkers,
            // and a Normal loop under IgnoreAllMarkers. In every other case the font and color
            // passed in come back unchanged.
            switch (source.LoopInterpretation) {
            case LoopInterpretation.UseLoopMarkers:
                if (source.LoopMarkerType == LoopMarkerTypes.Old) {
                    font = new Font(font, FontStyle.Bold);
                    foreColor = Color.OrangeRed;
                }
                break;
            case LoopInterpretation.IgnoreAllMarkers:
                if (source.LoopType == EnumLoopType.Normal) {
                    font = new Font(font, FontStyle.Bold);
                    foreColor = Color.OrangeRed;
                }
                break;
            default:
                break;
            }
        }

        private bool GetRowVisibleState(OutlineViewRow row, FensaRaSoundBank soundBank) {
            // Rows without a sound source are always hidden. A null bank passes sources of every
            // bank; otherwise only a matching BankId passes. The display filter then narrows
            // further, so NoTarget keeps only sources that cannot be encoded, and a filter value
            // with no case leaves the row visible.
            bool visible = false;
            FensaRaSoundSource source = row.Tag as FensaRaSoundSource;
            if (source != null) {
                if (soundBank == null) {
                    visible = true;
                }
                else {
                    visible = (source.BankId == soundBank.BankId); 
                } 
                if (visible) {
                    switch (fileListDisplayFilterType) {
                    case FileListDisplayFilterTypes.All:
                        break;
                    case FileListDisplayFilterTypes.Target:
                        visible = source.CanEncode;
                        break;
                    case FileListDisplayFilterTypes.NoTarget:
                        visible = !source.CanEncode;
                        break;
                    case FileListDisplayFilterTypes.AutoResampling:
                        visible = source.AutoEditMode;
                        break;
                    case FileListDisplayFilterTypes.ManualResampling:
                        visible = !source.AutoEditMode;
                        break;
                    }
                }
            }
            return visible;
        }
        #region Event Henlder
        /// <summary>
        /// ファイル表示フィルター変更時に発生する内部イベントです。
        /// </summary>
        void OnFileListDisplayFilterTypeChangedInternal() {
            this.UpdateDisplayRowVisibeChanged();
        }

        private void encodeManager_ResourceFilesUpdated(object sender, EventArgs e) {
        }
        /// <summary>
        /// 指定したサウンドソースの情報を更新します。
        /// </summary>
        public void UpdateSource(FensaRaSoundSource source) {
            // Refreshes one row and then its visibility, since a changed property such as
            // AutoEditMode can move the source into or out of the current filter. A null source,
            // or one without a row, does nothing.
            if (source != null) {
                OutlineViewRow[] rows = this.outlineView1.Rows.Find(source.Guid.ToString(), false);
                if (rows.Length > 0) {
                    this.outlineView1.BeginUpdate();
                    this.UpdateSource(source.BankObject, rows[0]);
                    rows[0].Visible = this.GetRowVisibleState(rows[0], this.SelectedSoundBank);
                    this.outlineView1.EndUpdate();
                }
            }
        }
        /// <summary>
        /// リストビューのすべての行の詳細を更新します。
        /// </summary>
        public void UpdateSourceAll() {
            // Needs AeComponentManager and, for each row, a sound source Tag with a bank. With no
            // project, only an empty Begin/EndUpdate pair runs.
            FensaRaProject project = this.AeComponentManager.Project;
            this.outlineView1.BeginUpdate();
            if (project != null) {
                FensaRaSoundBank soundBank = null;
                foreach (OutlineViewRow row in this.outlineView1.Rows) {
                    FensaRaSoundSource sound = row.Tag as FensaRaSoundSource;
                    soundBank = sound.BankObject;
                    this.UpdateSource(soundBank, row);
                    row.Visible = this.GetRowVisibleState(row, this.SelectedSoundBank);
                }
            }

            this.outlineView1.EndUpdate();
        }
        /// <summary>
        /// リストビューのすべての行を更新します。
        /// </summary>
        internal void RefreshSourceAll() {
            // Rows are cleared even when there is no project, which leaves an empty list. Column
            // editors are refreshed before rows are built, and the rows are collected first and
            // added in a single AddRange.
            FensaRaProject project = this.AeComponentManager.Project;
            this.outlineView1.BeginUpdate();
            outlineView1.Rows.Clear();
            if (project != null) {
                UpdateListEditerColumns();
                FensaRaSoundSourceFolder folder = project.SoundSourceFolder;

                List<OutlineViewRow> rowCollection = new List<OutlineViewRow>();
                FensaRaSoundBank soundBank = null;
                foreach (FensaRaSoundSource sound in folder.ChildOrcaObjects) {
                    soundBank = sound.BankObject;
                    OutlineViewRow row = this.CreateNewRow(sound, soundBank);
                    if (row != null) {
                        this.UpdateSource(soundBank, row);
                        row.Visible = this.GetRowVisibleState(row, this.SelectedSoundBank);
                        rowCollection.Add(row);
                    }
                }
                if (rowCollection.Count > 0) {
                    outlineView1.Rows.AddRange(rowCollection.ToArray());
                }
            }

            this.outlineView1.EndUpdate();
        }
        /// <summary>
        /// Only visibility changes here; cell values and styling stay as they were.
        /// </summary>
        private void UpdateDisplayRowVisibeChanged() {
            this.outlineView1.BeginUpdate();
            FensaRaSoundBank soundBank = SelectedSoundBank;
            foreach (OutlineViewRow row in this.outlineView1.Rows) {
                row.Visible = this.GetRowVisibleState(row, soundBank);
            }
            this.outlineView1.EndUpdate();
        }
        /// <summary>
        /// EditムーバーのColumnを更新します。
        /// </summary>
        private void UpdateListEditerColumns() {
            // Both casts need the columns made by RefreshSoundSourceListColumnHeader, so this
            // method must run after it.
            TableMenuSelectColumnHeader rateComboBoxColumn = (TableMenuSelectColumnHeader)outlineView1.Columns[(int)SourceListItem.ResamplingRate];
            TableMenuSelectColumnHeader hcaRateComboBoxColumn = (TableMenuSelectColumnHeader)outlineView1.Columns[(int)SourceListItem.BisPerSecond];
            // With a bank selected, the resampling list holds that bank's rates sorted by
            // DisplayIndex plus a final Resources.SoundSetting entry, and every column becomes
            // editable. The bit-rate column shows only when the bank uses bits per second.
            if (selectedSoundBank != null) {
                if (selectedSoundBank.ResamplingRateTable != null && selectedSoundBank.ResamplingRateTable.Length > 0) {
                    BindingSource rateSource = new BindingSource();
                    rateSource.DataSource = typeof(KeyValuePair<String, String>);
                    List<FensaRaResamplingRateObject> rateTable = new List<FensaRaResamplingRateObject>(this.selectedSoundBank.ResamplingRateTable);
                    rateTable.Sort((x, y) => x.DisplayIndex - y.DisplayIndex);
                    foreach (FensaRaResamplingRateObject r in rateTable) {
                        rateSource.Add(new KeyValuePair<String, String>(r.ShortDisplay, r.ShortDisplay));
                    }
                    rateSource.Add(new KeyValuePair<String, String>(Resources.SoundSetting, Resources.SoundSetting));
                    rateComboBoxColumn.DisplayMember = "Key";
                    rateComboBoxColumn.ValueMember = "Value";
                    rateComboBoxColumn.DataSource = rateSource;
                    rateComboBoxColumn.ReadOnly = false;

                    //BPS設定HCAのみ
                    hcaRateComboBoxColumn.Visible = selectedSoundBank.UseBitsPerSecond;
                    for (int i = 0; i < outlineView1.Columns.Count; i++) {
                        outlineView1.Columns[i].ReadOnly = false;
                    }
                    outlineView1.Enabled = true;
                } else {
                    // A selected bank with no rate table disables the whole list, and
                    // label_noUseList is shown in its place.
                    outlineView1.Enabled = false;
                }
            } else {
                // With no bank selected, the list holds the rate tables of every codec from the
                // sound settings, or the built-in ADPCM, ADX and AHX defaults when there are no
                // settings. The rate column is display-only, and every column except Id,
                // ContentsFileName and Volume becomes read-only.
                BindingSource rateSource = new BindingSource();
                rateSource.DataSource = typeof(KeyValuePair<String, String>);
                List<FensaRaResamplingRateObject> rateTable = new List<FensaRaResamplingRateObject>();
                if (AeComponentManager.SoundSettings != null) {
                    if (AeComponentManager.SoundSettings.AdpcmResamplingRateTables != null) {
                        rateTable.AddRange(AeComponentManager.SoundSettings.AdpcmResamplingRateTables);
                    }
                    if (AeComponentManager.SoundSettings.AdxResamplingRateTables != null) {
                        rateTable.AddRange(AeComponentManager.SoundSettings.AdxResamplingRateTables);
                    }
                    if (AeComponentManager.SoundSettings.AhxResamplingRateTables != null) {
                        rateTable.AddRange(AeComponentManager.SoundSettings.AhxResamplingRateTables);
                    }
                    if (AeComponentManager.SoundSettings.HcaResamplingRateTables != null) {
                        rateTable.AddRange(AeComponentManager.SoundSettings.HcaResamplingRateTables);
                    }
                    if (AeComponentManager.SoundSettings.HcaMxResamplingRateTables != null) {
                        rateTable.AddRange(AeComponentManager.SoundSettings.HcaMxResamplingRateTables);
                    }
                    if (AeComponentManager.SoundSettings.Atrac3ResamplingRateTables != null) {
                        rateTable.AddRange(AeComponentManager.SoundSettings.Atrac3ResamplingRateTables);
                    }
                    if (AeComponentManager.SoundSettings.Nintendo3dsResamplingRateTables != null) {
                        rateTable.AddRange(AeComponentManager.SoundSettings.Nintendo3dsResamplingRateTables);
                    }
                    if (AeComponentManager.SoundSettings.VagResamplingRateTables != null) {
                        rateTable.AddRange(AeComponentManager.SoundSettings.VagResamplingRateTables);
                    }
                    if (AeComponentManager.SoundSettings.WiiResamplingRateTables != null) {
                        rateTable.AddRange(AeComponentManager.SoundSettings.WiiResamplingRateTables);
                    } 
                } else {
                    rateTable.AddRange(FensaRaObjectUtility.DefaultAdpcmResamplingRateObjects());
                    rateTable.AddRange(FensaRaObjectUtility.DefaultAdxResamplingRateObjects());
                    rateTable.AddRange(FensaRaObjectUtility.DefaultAhxResamplingRateObjects());
                }
                foreach (FensaRaResamplingRateObject r in rateTable) {
                    rateSource.Add(new KeyValuePair<String, String>(r.ShortDisplay, r.ShortDisplay));
                }
                rateComboBoxColumn.DisplayMember = "Key";
                rateComboBoxColumn.ValueMember = "Value";
                rateComboBoxColumn.DataSource = rateSource;
                rateComboBoxColumn.ReadOnly = true;

                //BPS設定HCAのみ
                hcaRateComboBoxColumn.Visible = false;
                for (int i = 0; i < outlineView1.Columns.Count; i++) {
                    switch (i) {
                        case (int)SourceListItem.Id:
                        case (int)SourceListItem.ContentsFileName:
                        case (int)SourceListItem.Volume:
                            break;
                        default:
                            outlineView1.Columns[i].ReadOnly = true;
                            break;
                    }
                }
                outlineView1.Enabled = true;
            }
            //ループポイント
            outlineView1.Columns[(int)SourceListItem.Loop].Visible = selectedSoundBank != null ? selectedSoundBank.CanLoop : false;
            //コンテナ名
            outlineView1.Columns[(int)SourceListItem.Codec].Visible = selectedSoundBank == null;
            //カットオフ周波数
            outlineView1.Columns[(int)SourceListItem.HcaCutoffFreq].Visible = selectedSoundBank != null && (selectedSoundBank is FensaRaHcaBank);
            //ADX・HCA
            bool adx = selectedSoundBank != null && (selectedSoundBank is FensaRaAdxBank || selectedSoundBank is FensaRaHcaBank);
            // Stream type and prefetch columns show only for ADX or HCA banks. Above, the loop
            // column follows the bank's CanLoop, the codec column shows only when no bank is
            // selected, and cutoff shows only for HCA banks.
            outlineView1.Columns[(int)SourceListItem.StreamType].Visible = adx;
            outlineView1.Columns[(int)SourceListItem.PrefetchTime].Visible = adx;
            // label_noUseList is visible exactly when the list is disabled.
            label_noUseList.Visible = !outlineView1.Enabled;
        }

        private void outlineView1_DataError(object sender, TableViewDataErrorEventArgs e) {
        }

        private void outlineView1_ItemDrag(object sender, ItemDragEventArgs e) {
            OutlineView o = (OutlineView)sender;
            // With a bank selected, rows drag as SequenceSound; without one, they drag as
            // ListColumn.
            outlineView1.DragDropStyle = SelectedSoundBank != null ? EnumDragDropStyles.SequenceSound : EnumDragDropStyles.ListColumn;
            // Dragging in a sorted list with no bank selected asks whether to clear the sort. Yes
            // restores the project order and ends without a drag; No goes on to drag the rows in
            // their sorted order.
            if (selectedSoundBank == null && isSort) {
                if (MessageBox.Show("ソート状態で並べ替えをすることはできません。ソートを解除しますか？", string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes) {
                    // Each row's NodeIndex is refreshed from its source's Index, then rows sort by
                    // it. A row with index -1 compares equal to any other row.
                    TreeNode.UpdateSortIndex(o.Rows);
                    o.Rows.Sort(delegate(OutlineViewRow x, OutlineViewRow y) {
                        int xIndex = ((TreeNode)x).NodeIndex;
                        int yIndex = ((TreeNode)y).NodeIndex;
                        if (xIndex < 0 || yIndex < 0) {
                            return 0;
                        }
                        return xIndex - yIndex;
                    });
                    // An empty update pair forces a repaint of the re-sorted rows.
                    o.BeginUpdate();
                    o.EndUpdate();
                    isSort = false;
                    return;
                }
            }
            o.DoDragDrop(e.Item, DragDropEffects.Move);
        }

        private void outlineView1_DragEnter(object sender, DragEventArgs e) {
            // The drop is refused unless one of the checks below accepts it, and a disabled list
            // accepts nothing.
            e.Effect = DragDropEffects.None;
            OutlineView o = (OutlineView)sender;
            if (!o.Enabled) {
                return;
            }
            Point p = PointToClient(new Point(e.X, e.Y));
            OutlineViewRow row = o.GetRowAt(p);

            // Dropped files are accepted anywhere. Dragged rows are accepted only when a bank is
            // selected or the pointer is over a row, so in the all-bank view the blank area below
            // the list refuses them.
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                e.Effect = DragDropEffects.All;
            } else if (e.Data.GetDataPresent(typeof(OutlineViewRow[]))) {
                if (selectedSoundBank != null || row != null) { //リスト下の空白はスルー
                    e.Effect = DragDropEffects.Move;
                }
            }
        }
        private void outlineView1_DragDrop(object sender, DragEventArgs e) {
            OutlineView o = (OutlineView)sender;
            if (!o.Enabled) {
                e.Effect = DragDropEffects.None;
                return;
            }
            Point p = PointToClient(new Point(e.X, e.Y));
            OutlineViewRow row = o.GetRowAt(p);

            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                // Dropped paths are expanded by SerchFiles and reported through LocalFileAdded;
                // this control does not add any sources itself. The cursor is then set to Default
                // rather than restored.
                this.Cursor = Cursors.WaitCursor;
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                List<string> allFiles = FensaRaObjectUtility.SerchFiles(files);
                OnLocalFileAdded(new LocalFileAddedEventArgs(allFiles.ToArray()));
                this.Cursor = Cursors.Default;
            } else if (e.Data.GetDataPresent(typeof(OutlineViewRow[]))) {
                OutlineViewRow[] rows = (OutlineViewRow[])e.Data.GetData(typeof(OutlineViewRow[]));
                // row is null when the drop lands below the last row, and MoveSources then passes
                // no target source.
                this.MoveSources(row, rows);
            }
        }
        private void outlineView1_SelectedIndexChanged(object sender, EventArgs e) {
            OutlineView v = (OutlineView)sender;
            // Every selection change in the grid is reported as SelectedSoundSourceChanged.
            this.OnSelectedSoundSourceChanged(EventArgs.Empty);
        }
        /// <summary>
        /// 指定したサウンドソースを選択状態にします。
        /// </summary>
        public void SelectSource(FensaRaSoundSource soundSource) {
            // Adds the source's row to the selection and focuses it; rows already selected stay
            // selected. Null, or a source without a row, does nothing.
            outlineView1.BeginUpdate();
            if (soundSource != null) {
                OutlineViewRow[] rows = this.outlineView1.Rows.Find(soundSource.Guid.ToString(), false);
                if (rows.Length > 0) {
                    rows[0].Selected = true;
                    rows[0].Focused = true;
                }
            }
            outlineView1.EndUpdate();
        }
        /// <summary>
        /// 全ソースを選択状態にします。
        /// </summary>
        public void SelectAllSources() {
            outlineView1.BeginUpdate();
            OutlineViewRowCollection rows = outlineView1.Rows;
            // Hidden rows are left unselected.
            foreach (OutlineViewRow row in rows) {
                if (row.Visible) {
                    row.Selected = true;
                }
            }
            outlineView1.EndUpdate();
        }
        /// <summary>
        /// 選択ソースを解除します。
        /// </summary>
        public void ReleaseAll() {
            outlineView1.BeginUpdate();
            // Deselects every currently selected row, hidden ones included.
            OutlineViewRowCollection rows = outlineView1.SelectedRows;
            foreach (OutlineViewRow row in rows) {
                row.Selected = false;
            }
            outlineView1.EndUpdate();
        }
        /// <summary>
        /// 指定したサウンドソースの並びを変更します。
        /// </summary>
        /// <param name="insertRow">挿入ポジション（この位置に挿入する）。</param>
        /// <param name="rows">移動するソース。</param>
        /// <param name="soundBank">The bank the sources are sent to; null means the selected bank.</param>
        public void MoveSources(OutlineViewRow insertRow, OutlineViewRow[] rows, FensaRaSoundBank soundBank = null) {
            List<FensaRaSoundSource> soundSoruces = new List<FensaRaSoundSource>();
            // The target is null when insertRow is null or has no sound source Tag.
            FensaRaSoundSource targetSource = insertRow != null ? insertRow.Tag as FensaRaSoundSource : null;

            foreach (OutlineViewRow row in rows) {
                if (row.Tag is FensaRaSoundSource) {
                    soundSoruces.Add((FensaRaSoundSource)row.Tag);
                }
            }
            // The manager performs the move, called with -1 and either the given bank or the
            // selected one.
            this.AeComponentManager.MoveSoundSource(soundSoruces.ToArray(), targetSource, -1, soundBank ?? this.SelectedSoundBank);
        }

        private void outlineView1_ColumnClick(object sender, ColumnClickEventArgs e) {
            OutlineView o = (OutlineView)sender;
            // Columns not named below, such as Progress, Active or Volume, also sort as integers.
            ComparerMode mode = ComparerMode.Integer;
            switch (e.Column) {
            case (int)SourceListItem.Id:
            case (int)SourceListItem.EncodeSize:
            case (int)SourceListItem.Channels:
            case (int)SourceListItem.Frames:
            case (int)SourceListItem.SamplingRate:
                mode = ComparerMode.Integer;
                break;
            case (int)SourceListItem.ContentsFileName:
            case (int)SourceListItem.Codec:
            case (int)SourceListItem.ResamplingRate:
            case (int)SourceListItem.Loop:
            case (int)SourceListItem.Duration:
            case (int)SourceListItem.LocalFilePath:
                mode = ComparerMode.String;
                break;
            }
            try {
                // Sorts using the column's current direction, then flips it, so the next click
                // reverses: the first click on Id sorts ascending and stores Descending. If the
                // sorter throws, the direction and isSort stay as they were.
                o.Rows.Sort(new OutlineViewRowSorter(e.Column, sortOrder[e.Column], mode));
                sortOrder[e.Column] = sortOrder[e.Column] == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
                isSort = true;
            } catch (Exception) {
            }

        }

        private void outlineView1_BeginCellEdit(object sender, OutlineViewCellChangeEventArgs e) {
            OutlineView o = (OutlineView)sender;
            SourceListItem item = (SourceListItem)e.ColumnIndex;
            switch (item) {
            case SourceListItem.Id:
            case SourceListItem.ContentsFileName:
                // Id and name editing is cancelled when more than one row is selected.
                if (o.SelectedRows.Count > 1) {
                    e.CancelEdit = true;
                }
                break;
            }
        }

        private void outlineView1_EditorMove(object sender, OutlineViewEditorMoveEventArgs e) {
            // When the editor tries to change column, it is kept in the same column and moved to
            // the next or previous row instead. Moving next from the last visible row wraps to the
            // first row; moving back from the first wraps to the last visible row.
            if (e.NewColumnIndex != e.ColumnIndex) {
                e.NewColumnIndex = e.ColumnIndex;
                if (e.State == EditorMoveStates.Next) {
                    if (Object.Equals(e.Row, e.NewRow)) {
                        OutlineViewRow next = e.Row.NextVisibleRow;
                        if (next == null) {
                            next = ((OutlineView)sender).Rows[0];
                        }
                        e.NewRow = next;
                    }
                    // For array values, the editor starts on the first item when moving forward
                    // and on the last item when moving back; otherwise -1.
                    e.NewValueIndex = e.NewRow.Cells[e.NewColumnIndex].Value is System.Array ? 0 : -1;
                }
                else {
                    if (Object.Equals(e.Row, e.NewRow)) {
                        OutlineViewRow next = e.Row.PrevVisibleRow;
                        if (next == null) {
                            next = ((OutlineView)sender).GetLastVisibleRow();
                        }
                        e.NewRow = next;
                    }
                    e.NewValueIndex = e.NewRow.Cells[e.NewColumnIndex].Value is System.Array ? ((System.Array)e.NewRow.Cells[e.NewColumnIndex].Value).Length - 1 : -1;
                }
                // Selection follows the editor to the new row, and the old row is deselected.
                if (!Object.Equals(e.NewRow, e.Row)) {
                    e.NewRow.Focused = true;
                    e.NewRow.Selected = true;
                    e.Row.Selected = false;
                }
            }
        }

        private void outlineView1_CellChanging(object sender, OutlineViewCellChangeEventArgs e) {
            OutlineView o = (OutlineView)sender;
            SourceListItem item = (SourceListItem)e.ColumnIndex;
            switch (item) {
            case SourceListItem.Id:
            case SourceListItem.ContentsFileName:
                // Id and name edits are cancelled unless exactly one source is selected. The
                // proposed change still goes to AeValidate, which can also cancel it.
                FensaRaSoundSource[] soundSources = this.SelectedSoundSources;
                if (soundSources.Length != 1) {
                    e.CancelEdit = true;
                }
                TableViewRow.TableViewCell cell = e.Row.Cells[e.ColumnIndex];
                List<UpdatePropertyStruct> list = new List<UpdatePropertyStruct>();
                foreach (FensaRaSoundSource soundSource in soundSources) {
                    UpdatePropertyStruct item2 = new UpdatePropertyStruct();
                    Type type = soundSource.GetType();
                    // The cell's Name selects the source property by reflection; sources without
                    // such a property are left out.
                    System.Reflection.PropertyInfo info = type.GetProperty(cell.Name);
                    if (info != null) {
                        item2.PropertyName = cell.Name;
                        item2.Target = (FensaRaSoundSource)soundSource;
                        item2.NewValue = e.NewValue;
                        item2.OldValue = info.GetValue(soundSource, null);
                        list.Add(item2);
                    }
                }
                if (!AeComponentManager.AeValidate(new ItemPropertyChangedEventArgs(this, list.ToArray()))) {
                    e.CancelEdit = true;
                }
                break;
            case SourceListItem.ResamplingRate:
                FensaRaSoundSource source = e.Row.Tag as FensaRaSoundSource;
                // Choosing the SoundSetting entry for a source already in automatic mode is
                // cancelled.
                if (source.AutoEditMode && Object.Equals(Resources.SoundSetting, e.NewValue as String)) {
                    e.CancelEdit = true;
                }
                break;
            }

        }

        private void outlineView1_CellChanged(object sender, OutlineViewCellChangedEventArgs e) {
            OutlineView o = (OutlineView)sender;
            o.BeginUpdate();
            SourceListItem item = (SourceListItem)e.ColumnIndex;
            TableViewRow.TableViewCell cell = e.Row.Cells[e.ColumnIndex];
            // Id, name, Active and PrefetchTime changes apply to all selected visible sources
            // without re-encoding. Stream type, bit rate, cutoff and volume skip encoded files and
            // set ReEncode. Nothing is sent when no source matches.
            switch (item) {
            case SourceListItem.Id:
            case SourceListItem.ContentsFileName:
            case SourceListItem.Active:
            case SourceListItem.PrefetchTime:
                List<UpdatePropertyStruct> list = new List<UpdatePropertyStruct>();
                FensaRaSoundSource[] soundSources = this.SelectedSoundSources;
                foreach (FensaRaSoundSource soundSource in soundSources) {
                    UpdatePropertyStruct item2 = new UpdatePropertyStruct();
                    Type type = soundSource.GetType();
                    System.Reflection.PropertyInfo info = type.GetProperty(cell.Name);
                    if (info != null) {
                        item2.PropertyName = cell.Name;
                        item2.Target = (FensaRaSoundSource)soundSource;
                        item2.NewValue = e.NewValue;
                        item2.OldValue = info.GetValue(soundSource, null);
                        item2.ReEncode = false;
                        list.Add(item2);
                    }
                }
                if (list.Count > 0) {
                    AeComponentManager.AeItemPropertyChanged(new ItemPropertyChangedEventArgs(this, list.ToArray()));
                }
                break;
            case SourceListItem.StreamType:
            case SourceListItem.BisPerSecond:
            case SourceListItem.HcaCutoffFreq:
            case SourceListItem.Volume:
                List<UpdatePropertyStruct> eList = new List<UpdatePropertyStruct>();
                FensaRaSoundSource[] eSoundSources = this.SelectedSoundSources;
                foreach (FensaRaSoundSource soundSource in eSoundSources) {
                    if (!soundSource.IsEncodedFile) {
                        UpdatePropertyStruct item2 = new UpdatePropertyStruct();
                        Type type = soundSource.GetType();
                        System.Reflection.PropertyInfo info = type.GetProperty(cell.Name);
                        if (info != null) {
                            item2.PropertyName = cell.Name;
                            item2.Target = (FensaRaSoundSource)soundSource;
                            item2.NewValue = e.NewValue;
                            item2.OldValue = info.GetValue(soundSource, null);
                            item2.ReEncode = true;
                            eList.Add(item2);
                        }
                    }
                }
                if (eList.Count > 0) {
                    AeComponentManager.AeItemPropertyChanged(new ItemPropertyChangedEventArgs(this, eList.ToArray()));
                }
                break;
            case SourceListItem.ResamplingRate:
                FensaRaSoundSource[] rSoundSources = this.SelectedSoundSources;
                TableMenuSelectColumnHeader rateComboBoxColumn = (TableMenuSelectColumnHeader)o.Columns[e.ColumnIndex];
                
                // The chosen text is matched against the rates sorted as in the drop-down. A match
                // takes that rate's Index; no match leaves index equal to the table length. With 4
                // rates, choosing SoundSetting gives index 4, which exceeds Length - 1 = 3, so the
                // bank's ReSamplingRate is applied as auto resampling.
                int index = 0;
                List<FensaRaResamplingRateObject> rateTable = new List<FensaRaResamplingRateObject>(this.selectedSoundBank.ResamplingRateTable);
                rateTable.Sort((x, y) => x.DisplayIndex - y.DisplayIndex);
                foreach (FensaRaResamplingRateObject r in rateTable) {
                    if (Object.Equals(e.NewValue, r.ShortDisplay)) {
                        index = r.Index;
                        break;
                    } else {
                        index++;
                    }
                }
                // The table length and the sampling rate come from the manager's
                // SelectedSoundBank.
                FensaRaSoundBank soundBank = this.AeComponentManager.SelectedSoundBank;
                bool isAutoResampling = index > soundBank.ResamplingRateTable.Length - 1;
                int samplingRate = isAutoResampling ? soundBank.ReSamplingRate : soundBank.GetSamplingRate(index);
                AeComponentManager.ChangeResamplingRate(this, rSoundSources, isAutoResampling, samplingRate);
                break;
            case SourceListItem.Loop:
            case SourceListItem.Channels:
            case SourceListItem.Frames:
            case SourceListItem.Duration:
            case SourceListItem.LocalFilePath:
                break;
            }
            o.EndUpdate();
        }

        private void outlineView1_CellImageClick(object sender, OutlineViewImageClickEventArgs e) {
            OutlineView o = (OutlineView)sender;
            o.BeginUpdate();
            SourceListItem item = (SourceListItem)e.ColumnIndex;
            TableViewRow.TableViewCell cell = e.Row.Cells[e.ColumnIndex];
            switch (item) {
            case SourceListItem.HcaCutoffFreq:
                List<UpdatePropertyStruct> eList = new List<UpdatePropertyStruct>();
                FensaRaSoundSource[] eSoundSources = this.SelectedSoundSources;
                // The new flag is the opposite of the clicked cell's image state and applies to
                // every selected source that is not an encoded file, so a mixed selection all
                // takes the same value. Clicking a checked cell turns the flag off for all of
                // them.
                bool isChecked = IsChecked(cell);
                foreach (FensaRaSoundSource soundSource in eSoundSources) {
                    if (!soundSource.IsEncodedFile) {
                        UpdatePropertyStruct item2 = new UpdatePropertyStruct();
                        Type type = soundSource.GetType();
                        System.Reflection.PropertyInfo info = type.GetProperty(cell.Name);
                        if (info != null) {
                            item2.PropertyName = "HcaCutOffFrequencyFlag";
                            item2.Target = (FensaRaSoundSource)soundSource;
                            item2.NewValue = !isChecked;
                            item2.OldValue = soundSource.HcaCutOffFrequencyFlag;
                            item2.ReEncode = true;
                            eList.Add(item2);
                        }
                    }
                }
                if (eList.Count > 0) {
                    AeComponentManager.AeItemPropertyChanged(new ItemPropertyChangedEventArgs(this, eList.ToArray()));
                }
                break;
            default:
                break;
            }
            o.EndUpdate();
        }

        private void outlineView1_DrawColumnHeader(object sender, DrawTableColumnHeaderEventArgs e) {
            // Fills the header dark gray, then draws a dim gray inner rectangle. For bounds
            // 0,0,60,20, Inflate gives 1,1,58,18, and the shift and widening give 0,1,59,18,
            // leaving a 1-pixel border on the top, bottom and right only.
            System.Drawing.Rectangle bounds = e.Bounds;
            using (Brush brush = new SolidBrush(Color.DarkGray)) {
                e.Graphics.FillRectangle(brush, bounds);
            }
            bounds.Inflate(-1, -1);
            bounds.X -= 1;
            bounds.Width += 1;
            using (Brush backBrush = new SolidBrush(System.Drawing.Color.DimGray)) {
                e.Graphics.FillRectangle(backBrush, bounds);
            }
            e.DrawDefaultText();
        }
        #endregion
        #region ContextMenu
        private void encoderManager_SourceParameterChanged(object sender, SoundSourceEventArgs e) {
            // Only forces the view to repaint.
            this.outlineView1.BeginUpdate();
            this.outlineView1.EndUpdate();
        }
        #endregion

        private void toolStripMenuItem_send_DropDownOpening(object sender, EventArgs e) {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            // With a selection, every send entry shows, and the entry matching the selected bank's
            // type is disabled. With nothing selected, every entry is hidden.
            if (outlineView1.SelectedRows.Count > 0) {
                foreach (ToolStripMenuItem menu in item.DropDown.Items) {
                    menu.Visible = true;
                    if (menu == toolStripMenuItem_adpcm && selectedSoundBank is FensaRaAdpcmBank) {
                        menu.Enabled = false;
                    } else if (menu == toolStripMenuItem_adx && selectedSoundBank is FensaRaAdxBank) {
                        menu.Enabled = false;
                    } else if (menu == toolStripMenuItem_ahx && selectedSoundBank is FensaRaAhxBank) {
                        menu.Enabled = false;
                    } else if (menu == toolStripMenuItem_hca && selectedSoundBank is FensaRaHcaBank) {
                        menu.Enabled = false;
                    } else {
                        menu.Enabled = true;
                    }
                }
            } else {
                foreach (ToolStripMenuItem menu in item.DropDown.Items) {
                    menu.Visible = false;
                }
            }
        }

        private void toolStripMenuItem_Click(object sender, EventArgs e) {
            // Every send entry shares this handler; it sends the selected sources to the first bank
            // of the clicked entry's type.
            foreach (FensaRaSoundBank bank in this.AeComponentManager.Project.SoundBankFolder.SoundBanks) {
                // When the project has no bank of the clicked type, nothing is sent.
                if ((sender == toolStripMenuItem_adpcm && bank is FensaRaAdpcmBank) || (sender == toolStripMenuItem_adx && bank is FensaRaAdxBank)
                    || (sender == toolStripMenuItem_ahx && bank is FensaRaAhxBank) || (sender == toolStripMenuItem_hca && bank is FensaRaHcaBank)) {
                    this.MoveSources(null, outlineView1.SelectedRows.ToArray(), bank);
                    return;
                }
            }
        }

        #region コンポーネント デザイナーで生成されたコード
        /// <summary>
        /// Container owning the image list and context menu; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The grid that every method here drives; its row Names are source Guid strings and its
        /// Tags are the sources.
        /// </summary>
        private OutlineView outlineView1;
        private ImageList imageList1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem toolStripMenuItem_send;
        private ToolStripMenuItem toolStripMenuItem_adpcm;
        private ToolStripMenuItem toolStripMenuItem_adx;
        private ToolStripMenuItem toolStripMenuItem_ahx;
        private ToolStripMenuItem toolStripMenuItem_hca;
        private Label label_noUseList;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true。</param>
        protected override void Dispose(bool disposing) {
            // Disposes the components held by the container before the base class cleans up.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls and wires all grid handlers. The image list order matters:
        /// UpdateSource uses indices 2 and 3 as row state images, and the cutoff cell uses 4 and 5
        /// as its check images, matching the constants. Editing starts on Enter, F2 or a second
        /// click.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoundSourceView));
            this.outlineView1 = new OutlineView();
            this.imageList1 = new ImageList(this.components);
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.toolStripMenuItem_send = new ToolStripMenuItem();
            this.toolStripMenuItem_adpcm = new ToolStripMenuItem();
            this.toolStripMenuItem_adx = new ToolStripMenuItem();
            this.toolStripMenuItem_ahx = new ToolStripMenuItem();
            this.toolStripMenuItem_hca = new ToolStripMenuItem();
            this.label_noUseList = new Label();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // outlineView1
            // 
            this.outlineView1.AllowDrop = true;
            this.outlineView1.BackColor = Color.Gainsboro;
            this.outlineView1.BorderStyle = BorderStyle.None;
            this.outlineView1.CellEdit = true;
            resources.ApplyResources(this.outlineView1, "outlineView1");
            this.outlineView1.EditMode = EnumTableViewEditMove.EditOnEnter | EnumTableViewEditMove.EditOnF2 | EnumTableViewEditMove.EditOnTwiceClick;
            this.outlineView1.ForeColor = Color.Black;
            this.outlineView1.GridLines = true;
            this.outlineView1.HideSelection = false;
            this.outlineView1.Name = "outlineView1";
            this.outlineView1.SelectedRowBackColor = Color.LightSteelBlue;
            this.outlineView1.ShowFocusedCell = true;
            this.outlineView1.ShowLines = false;
            this.outlineView1.ShowPlusMinus = false;
            this.outlineView1.SmallImageList = this.imageList1;
            this.outlineView1.StanderdTab = false;
            this.outlineView1.StateImageList = this.imageList1;
            this.outlineView1.VisualStyles = false;
            this.outlineView1.CellChanging += new EventHandler<OutlineViewCellChangeEventArgs>(this.outlineView1_CellChanging);
            this.outlineView1.BeginCellEdit += new EventHandler<OutlineViewCellChangeEventArgs>(this.outlineView1_BeginCellEdit);
            this.outlineView1.DragDrop += new DragEventHandler(this.outlineView1_DragDrop);
            this.outlineView1.EditorMove += new EventHandler<OutlineViewEditorMoveEventArgs>(this.outlineView1_EditorMove);
            this.outlineView1.DataError += new EventHandler<TableViewDataErrorEventArgs>(this.outlineView1_DataError);
            this.outlineView1.DrawColumnHeader += new DrawTableColumnHeaderEventHandler(this.outlineView1_DrawColumnHeader);
            this.outlineView1.ColumnClick += new ColumnClickEventHandler(this.outlineView1_ColumnClick);
            this.outlineView1.SelectedIndexChanged += new EventHandler(this.outlineView1_SelectedIndexChanged);
            this.outlineView1.ItemDrag += new ItemDragEventHandler(this.outlineView1_ItemDrag);
            this.outlineView1.DragEnter += new DragEventHandler(this.outlineView1_DragEnter);
            this.outlineView1.CellImageClick += new OutlineViewImageClickEventHandler(this.outlineView1_CellImageClick);
            this.outlineView1.CellChanged += new EventHandler<OutlineViewCellChangedEventArgs>(this.outlineView1_CellChanged);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "icon_no_cache.png");
            this.imageList1.Images.SetKeyName(1, "icon_cached.png");
            this.imageList1.Images.SetKeyName(2, "icon_pack.png");
            this.imageList1.Images.SetKeyName(3, "icon_no_pack.png");
            this.imageList1.Images.SetKeyName(4, "row_image_uncheck.png");
            this.imageList1.Images.SetKeyName(5, "row_image_check.png");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripMenuItem_send});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.RenderMode = ToolStripRenderMode.System;
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // toolStripMenuItem_send
            // 
            this.toolStripMenuItem_send.DropDownItems.AddRange(new ToolStripItem[] {
            this.toolStripMenuItem_adpcm,
            this.toolStripMenuItem_adx,
            this.toolStripMenuItem_ahx,
            this.toolStripMenuItem_hca});
            this.toolStripMenuItem_send.Name = "toolStripMenuItem_send";
            resources.ApplyResources(this.toolStripMenuItem_send, "toolStripMenuItem_send");
            this.toolStripMenuItem_send.DropDownOpening += new EventHandler(this.toolStripMenuItem_send_DropDownOpening);
            // 
            // toolStripMenuItem_adpcm
            // 
            this.toolStripMenuItem_adpcm.Name = "toolStripMenuItem_adpcm";
            resources.ApplyResources(this.toolStripMenuItem_adpcm, "toolStripMenuItem_adpcm");
            this.toolStripMenuItem_adpcm.Click += new EventHandler(this.toolStripMenuItem_Click);
            // 
            // toolStripMenuItem_adx
            // 
            this.toolStripMenuItem_adx.Name = "toolStripMenuItem_adx";
            resources.ApplyResources(this.toolStripMenuItem_adx, "toolStripMenuItem_adx");
            this.toolStripMenuItem_adx.Click += new EventHandler(this.toolStripMenuItem_Click);
            // 
            // toolStripMenuItem_ahx
            // 
            this.toolStripMenuItem_ahx.Name = "toolStripMenuItem_ahx";
            resources.ApplyResources(this.toolStripMenuItem_ahx, "toolStripMenuItem_ahx");
            this.toolStripMenuItem_ahx.Click += new EventHandler(this.toolStripMenuItem_Click);
            // 
            // toolStripMenuItem_hca
            // 
            this.toolStripMenuItem_hca.Name = "toolStripMenuItem_hca";
            resources.ApplyResources(this.toolStripMenuItem_hca, "toolStripMenuItem_hca");
            this.toolStripMenuItem_hca.Click += new EventHandler(this.toolStripMenuItem_Click);
            // 
            // label_noUseList
            // 
            this.label_noUseList.BackColor = SystemColors.ControlLight;
            resources.ApplyResources(this.label_noUseList, "label_noUseList");
            this.label_noUseList.Name = "label_noUseList";
            // 
            // SoundSourceView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label_noUseList);
            this.Controls.Add(this.outlineView1);
            this.Name = "SoundSourceView";
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// サウンドソース情報の保持したツリーノードの情報を格納したクラスです。
        /// </summary>
        public class TreeNode : OutlineViewRow {
            /// <summary>
            /// -1 means no sort index; UpdateSortIndex fills it before ItemDrag restores the
            /// project order.
            /// </summary>
            private int nodeIndex = -1;
            public TreeNode() {
            }
            public TreeNode(TableViewRow.TableViewCell[] item, int imageIndex, int expandedImageIndex)
                : base(item, imageIndex, expandedImageIndex) {
            }
            public int NodeIndex {
                get {
                    return this.nodeIndex;
                }
                set {
                    this.nodeIndex = value;
                }
            }
            /// <summary>
            /// 指定した行の並び替え用インデックスを更新します。
            /// </summary>
            /// <param name="rows">更新する行のコレクション。</param>
            public static void UpdateSortIndex(OutlineViewRowCollection rows) {
                // Every row must be a TreeNode, because foreach casts each one. Rows without a
                // sound source get -1.
                foreach (TreeNode row in rows) {
                    FensaRaSoundSource source = row.Tag as FensaRaSoundSource;
                    row.NodeIndex = source != null ? source.Index : -1;
                }
            }
        }
    }
}
