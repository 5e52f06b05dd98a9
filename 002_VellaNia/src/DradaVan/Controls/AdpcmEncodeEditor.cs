/*
 * Editor panel for the ADPCM encode settings of one sound bank: resampling rate, base playback
 * time, per-voice sound buffer size, polyphony and loop interpretation. Playback time and buffer
 * size are derived from each other through the selected rate. Each edit handler rounds the derived
 * size with FensaRaObjectUtility.GetSoundBufferSize and clamps it to the spin box maximum and to a
 * per-voice share of FensaRaAdpcmBank.MaximumTotalSoundBufferSize. The handler then stores the new
 * values, raises AdpcmEncodeEditorParameterChanged, and puts the previous values back if a
 * subscriber sets Cancel. OnItemPropertyChanged copies the resampling index and loop
 * interpretation back from the bank whose BankId equals BankIndex.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using VellaNia.DradaVan.Objects;
using System.Reflection;
using VellaNia.BrireRen.Converters.ZalroLia;
using VellaNia.BrireRen.Converters.ZalroLia.Utility;
using VellaNia.BrireRen.Utilities;

namespace VellaNia.DradaVan.Controls
{
	[DesignTimeVisible(false)]
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public partial class AdpcmEncodeEditor : DradaVanControlBase, IEncodeEditor
	{
		#region 変数
		private EnumEncodeCodecs complessType = EnumEncodeCodecs.Non;
		/// <summary>
		/// Index into resamplingRateTable, read by SelectedResamplingRate; the rate combo handler
		/// writes this field directly, so it can accept or undo a choice without raising
		/// SelectedResamplingIndexChanged.
		/// </summary>
		private int selectedResamplingIndex = 1;
		private int soundBufferSize = 16896;
		private double playingTime = 2;
		private int polyphony = 8;
		/// <summary>
		/// Default -1; OnItemPropertyChanged and the loop combo handler act only on a bank whose
		/// BankId equals this value.
		/// </summary>
		private int bankIndex = -1;
		private FensaRaResamplingRateObject[] resamplingRateTable;
		private LoopInterpretation selectedLoopInterpretation;
		private int manualEditSourceCount;
		#endregion

		#region 初期化
		public AdpcmEncodeEditor()
		{
			InitializeComponent();
			// Polyphony choices are 1 through 16, so an item's index is its value minus one, which
			// the cancel path of the polyphony handler relies on.
			BindingSource bs_polyphony = new BindingSource();
			bs_polyphony.DataSource = typeof( KeyValuePair<string,int> );
			for ( int i = 1 ; i < 17 ; i++ ) {
				bs_polyphony.Add( new KeyValuePair<string, int>( i.ToString(), i ) );
			}
			comboBox_polyphony.DisplayMember = "Key";
			comboBox_polyphony.ValueMember = "Value";
			comboBox_polyphony.DataSource = bs_polyphony;

			#region comboBox_srate データバインド
            this.comboBox_srate.DataBindings.Add( "SelectedValue", this, "SelectedResamplingIndex", false,
				DataSourceUpdateMode.Never );
			#endregion

			#region numericUpDown_maxmumPlaybackLength データバインド
			this.numericUpDown_maxmumPlaybackLength.DataBindings.Add( "Value", this, "PlayingTime", false,
				DataSourceUpdateMode.OnPropertyChanged );
			#endregion

			#region numericTextBox_soundBufferSize データバインド
			this.numericTextBox_soundBufferSize.DataBindings.Add( "Value", this, "SoundBufferSize", false,
				DataSourceUpdateMode.OnPropertyChanged );
			#endregion

			#region comboBox_polyphony データバインド
			// Also one way: the polyphony handler checks the total limit and writes the polyphony
			// field itself, so this binding never stores an unchecked value.
			this.comboBox_polyphony.DataBindings.Add( "SelectedValue", this, "Polyphony", false,
				DataSourceUpdateMode.Never );
			#endregion

			comboBox_loopInterpretation.DataBindings.Add("SelectedValue", this, "SelectedLoopInterpretation", false,
				DataSourceUpdateMode.OnPropertyChanged);
			BindingSource bs = new BindingSource();
			bs.DataSource = typeof( KeyValuePair<string, LoopInterpretation> );
			// Lists only the enum members whose first custom attribute is a DescriptionAttribute,
			// shown by that description; a member without one cannot be chosen in this combo.
			Array symbols = Enum.GetValues( typeof( LoopInterpretation ) );
			foreach ( LoopInterpretation symbol in symbols ) {
				Type type = symbol.GetType();
				object[] attrs = type.GetField( symbol.ToString() ).GetCustomAttributes( false );
				if ( attrs != null && attrs.Length > 0 )
					if ( attrs[0] is DescriptionAttribute ) {
						var kv = new KeyValuePair<string, LoopInterpretation>(
							( (DescriptionAttribute)attrs[0] ).Description, symbol );
						bs.Add( kv );
					}
			}
			comboBox_loopInterpretation.DisplayMember = "Key";
			comboBox_loopInterpretation.ValueMember = "Value";
			comboBox_loopInterpretation.DataSource = bs;
		}
		#endregion

		#region イベント
		#region SoundBufferSizeChanged 定義
		/// <summary>
		///  エディタのサウンドバッファサイズ プロパティが変更されたときに発生します。
		/// </summary>
		[Description( "SoundBufferSize プロパティが変更されたときに発生します。" )]
		[Category( "プロパティ変更" )]
		public event EventHandler SoundBufferSizeChanged;		// SoundBufferSize プロパティが変更された時に発生するイベント
		/// <summary>
		///  SoundBufferSize プロパティが変更されたときに発生します。
		/// </summary>
		/// <param name="e">空のイベント データが格納された EventArgs。</param>
		protected void OnSoundBufferSizeChanged( EventArgs e )
		{
			// Raises only when at least one handler is attached; each On...Changed method below
			// follows the same pattern.
			if ( SoundBufferSizeChanged != null ) {
				SoundBufferSizeChanged( this, e );		// SoundBufferSize プロパティが変更された時に発生するイベントを投げる
			}
		}
		#endregion

		#region PlayingTimeChanged 定義
		/// <summary>
		///  基本再生時間 プロパティが変更されたときに発生します。
		/// </summary>
		[Description( "PlayingTime プロパティが変更されたときに発生します。" )]
		[Category( "プロパティ変更" )]
		public event EventHandler PlayingTimeChanged;		// PlayingTime プロパティが変更された時に発生するイベント
		/// <summary>
		///  PlayingTime プロパティが変更されたときに発生します。
		/// </summary>
		/// <param name="e">空のイベント データが格納された EventArgs。</param>
		protected void OnPlayingTimeChanged( EventArgs e )
		{
			if ( PlayingTimeChanged != null ) {
				PlayingTimeChanged( this, e );		// PlayingTime プロパティが変更された時に発生するイベントを投げる
			}
		}
		#endregion

		#region PolyphonyChanged 定義
		/// <summary>
		///  最大ポリフォニー数 プロパティが変更されたときに発生します。
		/// </summary>
		[Description( "Polyphony プロパティが変更されたときに発生します。" )]
		[Category( "プロパティ変更" )]
		public event EventHandler PolyphonyChanged;		// Polyphony プロパティが変更された時に発生するイベント
		/// <summary>
		///  Polyphony プロパティが変更されたときに発生します。
		/// </summary>
		/// <param name="e">空のイベント データが格納された EventArgs。</param>
		protected void OnPolyphonyChanged( EventArgs e )
		{
			if ( PolyphonyChanged != null ) {
				PolyphonyChanged( this, e );		// Polyphony プロパティが変更された時に発生するイベントを投げる
			}
		}
		#endregion

		#region SelectedResamplingIndexChanged 定義
		/// <summary>
		///  選択しているリサンプリングレートIndex プロパティが変更されたときに発生します。
		/// </summary>
		[Description( "SelectedResamplingIndex プロパティが変更されたときに発生します。" )]
		[Category( "プロパティ変更" )]
		public event EventHandler SelectedResamplingIndexChanged;		// SelectedResamplingIndex プロパティが変更された時に発生するイベント
		/// <summary>
		///  SelectedResamplingIndex プロパティが変更されたときに発生します。
		/// </summary>
		/// <param name="e">空のイベント データが格納された EventArgs。</param>
		protected void OnSelectedResamplingIndexChanged( EventArgs e )
		{
			if ( SelectedResamplingIndexChanged != null ) {
				SelectedResamplingIndexChanged( this, e );		// SelectedResamplingIndex プロパティが変更された時に発生するイベントを投げる
			}
		}
		#endregion

		#region SelectedLoopInterpretationChanged 定義
		[Category("プロパティ変更")]
		[Description("SelectedLoopInterpretation プロパティが変更されたときに発生します。")]
		public event EventHandler SelectedLoopInterpretationChanged;

		protected void OnSelectedLoopInterpretationChanged(EventArgs e) {
			if (SelectedLoopInterpretationChanged != null) {
				SelectedLoopInterpretationChanged(this, e);
			}
		}
		#endregion

		#region AdpcmEncodeEditorParameterChanged 定義
		/// <summary>
		///  ADPCM変換パラメータ値が変更されたときに発生します。
		/// </summary>
		public event AdpcmEncodeEditorParameterChangedEventHandler AdpcmEncodeEditorParameterChanged;

		/// <summary>
		///  AdpcmEncodeEditorParameterChanged プロパティが変更されたときに発生します。
		/// </summary>
		/// <param name="e">空のイベント データが格納された EventArgs。</param>
		protected void OnAdpcmEncodeEditorParameterChanged( AdpcmEncodeEditorParameterChangedEventArgs e )
		{
			// Handlers may set Cancel on the args; every caller in this class checks it right
			// after this returns and restores its earlier values.
			if ( AdpcmEncodeEditorParameterChanged != null ) {
				AdpcmEncodeEditorParameterChanged( this, e );		// AdpcmEncodeEditorParameter プロパティが変更された時に発生するイベントを投げる
			}
		}
		#endregion
		#endregion

		#region プロパティ
		/// <summary>
		///  エンコードフォーマットを取得します。
		/// </summary>
		public EnumEncodeCodecs ComplessType {
			get {
				return complessType;
			}
			set {
				complessType = value;
			}
		}

		/// <summary>
		/// エンコード可能なリサンプリングレート値のテーブルを取得または設定します。
		/// </summary>
		[DefaultValue(null)]
		public FensaRaResamplingRateObject[] ResamplingRateTable {
			get {
				return resamplingRateTable;
			}
			// Rebuilds the rate combo from a copy of the table ordered by DisplayIndex; each
			// item's value is the entry's Index, while SelectedResamplingRate uses the index on
			// the unsorted array.
			set {
				resamplingRateTable = value;
				var bs = new BindingSource();
				bs.DataSource = typeof( KeyValuePair<string, int> );
				var ordered = new List<FensaRaResamplingRateObject>(this.ResamplingRateTable);
				// Ascending by DisplayIndex: for 3 and 1 the difference is 2, so the entry with 1
				// comes first.
				ordered.Sort((FensaRaResamplingRateObject x, FensaRaResamplingRateObject y) => {
					return x.DisplayIndex - y.DisplayIndex;
				});
				for ( int i = 0; i < ordered.Count; i++ ) {
					bs.Add( new KeyValuePair<string, int>( ordered[i].Display, ordered[i].Index ) );
				}
				comboBox_srate.DisplayMember = "Key";
				comboBox_srate.ValueMember = "Value";
				comboBox_srate.DataSource = bs;
			}
		}

		/// <summary>
		/// 選択しているリサンプリングレート値を取得します。
		/// </summary>
		public int SelectedResamplingRate
		{
			get
			{
				// Returns 0 until a table has been assigned.
				if ( resamplingRateTable == null ){ return 0; }
				return resamplingRateTable[selectedResamplingIndex].Value;
			}
		}

		/// <summary>
		/// 選択しているリサンプリングレートIndexを取得または設定します。
		/// </summary>
		[DefaultValue(1)]
		public int SelectedResamplingIndex {
			get {
				return selectedResamplingIndex;
			}
			set {
				// The equality guard stops a set of an unchanged value from raising the event
				// again. The combo's binding never writes back; its handler sets the field.
				if ( value != selectedResamplingIndex ) {
					selectedResamplingIndex = value;
					OnSelectedResamplingIndexChanged( EventArgs.Empty );
				}
			}
		}

		[DefaultValue(typeof(LoopInterpretation), "UseAllMarkers")]
		public LoopInterpretation SelectedLoopInterpretation {
			get {
				return selectedLoopInterpretation;
			}
			set {
				if (value != selectedLoopInterpretation) {
					selectedLoopInterpretation = value;
					// Raises the base class's PropertyChanged notification rather than
					// SelectedLoopInterpretationChanged.
					OnPropertyChanged("SelectedLoopInterpretation");
				}
			}
		}

		/// <summary>
		///  エディタのサウンドバッファサイズを取得または設定します。
		/// </summary>
		/// <value>バッファサイズ値</value>
		[Description( "エディタのサウンドバッファサイズを取得または設定します。" )]
		[DefaultValue( 16896 )]
		[Category("動作")]
		public int SoundBufferSize {
			get {
				return soundBufferSize;
			}
			set {
				if ( value != soundBufferSize ) {
					soundBufferSize = value;
					// The total box refreshes on every real change, including the rollbacks the
					// edit handlers make through this setter.
					UpdateTotalSoundBufferSize();
					OnSoundBufferSizeChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		///  基本再生時間を取得または設定します。
		/// </summary>
		/// <value>基本再生時間値</value>
		[Description( "基本再生時間を取得または設定します。" )]
		[Category("")]
		[DefaultValue( 2d)]
		public double PlayingTime {
			get {
				return playingTime;
			}
			set {
				if ( value != playingTime ) {
					playingTime = value;
					OnPlayingTimeChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		///  最大ポリフォニー数を取得または設定します。
		/// </summary>
		/// <value>ポリフォニー数</value>
		[DefaultValue( 8 )]
		public int Polyphony {
			get {
				return polyphony;
			}
			set {
				// Values below 1 are stored as 1 when set through this property.
				if ( value < 1 ){ value = 1; }
				if ( value != polyphony ) {
					polyphony = value;
					UpdateTotalSoundBufferSize();
					OnPolyphonyChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		///  BankのIndexを取得または設定します。
		/// </summary>
		/// <value>BankのIndex</value>
		[DefaultValue( -1 )]
		public int BankIndex {
			get {
				return bankIndex;
			}
			set {
				bankIndex = value;
			}
		}	
		#endregion

		#region メソッド
		protected override void OnItemPropertyChanged( ItemPropertyChangedEventArgs e )
		{
			base.OnItemPropertyChanged( e );
			// For each changed item that targets this editor's bank, copies its resampling index
			// and loop interpretation through the properties so their change notifications fire;
			// all other items are ignored.
			foreach(UpdatePropertyStruct ups in e.Items){
				var bank = ups.Target as FensaRaSoundBank;
				if (bank != null) {
					if (bank.BankId == BankIndex) {
						if (bank.SelectedResamplingRateIndex != SelectedResamplingIndex) {
							SelectedResamplingIndex = bank.SelectedResamplingRateIndex;
						}
						if (bank.LoopInterpretation != SelectedLoopInterpretation) {
							SelectedLoopInterpretation = bank.LoopInterpretation;
						}
					}
				}
			}
		}
		#endregion

		#region IEncodeEditor メンバ

		/// <summary>
		/// 手動編集音源数を取得または設定します。
		/// </summary>
		[Browsable(false)]
		[DefaultValue(0)]
		public int ManualEditSourceCount
		{
			get {
				return manualEditSourceCount;
			}
			set {
				if ( value != manualEditSourceCount) {
					manualEditSourceCount = value;
					OnPropertyChanged("ManualEditSourceCount");
				}
			}
		}

		object IEncodeEditor.Tag
		{
			get {
				return this.Tag;
			}
			set {
				this.Tag = value;
			}
		}
		#endregion

		#region イベント処理

		#region カスタムコントロール内
		
		/// <summary>
		///  最大ボイス数の本体から算出した総バッファサイズを格納したTextBoxの表示を更新します。
		/// </summary>
		private void UpdateTotalSoundBufferSize()
		{
			// Reads the fields, so it reflects values written directly as well as through
			// properties; with the defaults, 16896 × 8 shows 135168.
			numericTextBox_totalSoundBufferSize.Text = ( soundBufferSize * polyphony ).ToString();
		}

		/// <summary>
		/// リサンプリングレートの値を編集し、確定した時に発生するイベントの処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void comboBox_srate_SelectionChangeCommitted( object sender, EventArgs e )
		{
			ComboBox cb = (ComboBox)sender;
			// srate and selectedResampling hold the values to restore if a subscriber cancels.
			int srate = SoundBufferSize;
			int selectedResampling = SelectedResamplingIndex;
			// The value is the table entry's Index taken from the list built by
			// ResamplingRateTable.
			int tmpSelectedResampling = (int)cb.SelectedValue;
			if ( SelectedResamplingIndex != tmpSelectedResampling ) {
				//Indexからリサンプリング値を算出
				int resampling = resamplingRateTable[tmpSelectedResampling].Value;
				// Size needed to hold the current PlayingTime at the new rate, then rounded by
				// GetSoundBufferSize to an allowed buffer size.
				int tmpSrate = (int)AtomEncObjectUtility.CalcAdpcmEncodeSize( resampling, PlayingTime );
				tmpSrate = FensaRaObjectUtility.GetSoundBufferSize( tmpSrate );
				// Unlike the playback-time handler, this one does not shorten the time to fit; it
				// rejects the rate and puts the combo back.
				if ( tmpSrate > (decimal)numericTextBox_soundBufferSize.Maximum ) {	//スピンボタンが利用するTextBoxの最大値を超えた
					cb.SelectedValue = selectedResamplingIndex;	//選択できないので前のへ戻す
					return;
				}
				// Per-voice limit: the quotient minus the remainder of the total limit over
				// polyphony; for example a total of 100 with polyphony 8 gives 12 - 4 = 8.
				uint upperSize = (uint)( ( FensaRaAdpcmBank.MaximumTotalSoundBufferSize / polyphony ) -
					( FensaRaAdpcmBank.MaximumTotalSoundBufferSize % polyphony ) );
				if ( tmpSrate > upperSize ) {	//ポリフォニー数の最大サウンドバッファサイズを超えた
					cb.SelectedValue = selectedResamplingIndex;	//選択できないので前のへ戻す
					return;
				}
				// Index written to the field; SoundBufferSize goes through its setter, so the
				// total box refreshes and SoundBufferSizeChanged fires.
				selectedResamplingIndex = tmpSelectedResampling;
				SoundBufferSize = tmpSrate;

				var args = new AdpcmEncodeEditorParameterChangedEventArgs(
					EditTypes.Resampling,
					SelectedResamplingIndex,
					PlayingTime,
					SoundBufferSize,
					Polyphony );
				OnAdpcmEncodeEditorParameterChanged( args );
				// On Cancel, index, combo and buffer size are restored; PlayingTime was not
				// changed on this path, so it needs no rollback.
				if ( args.Cancel ) {
					selectedResamplingIndex = selectedResampling;
					cb.SelectedValue = selectedResampling;
					SoundBufferSize = srate;
				}
			}
			// Runs on every commit, including when the same rate is chosen again.
			numericTextBox_totalSoundBufferSize.Text = ( SoundBufferSize * polyphony ).ToString();
		}

		/// <summary>
		/// 基本再生時間の値を編集し、確定した時に発生するイベントの処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void numericUpDown_maxmumPlaybackLength_ValueChanged( object sender, EventArgs e )
		{
			NumericUpDown nud = (NumericUpDown)sender;
			// Previous time and buffer size, kept for rollback on Cancel.
			double playingTime = PlayingTime;
			int	srate = SoundBufferSize;
			if ( playingTime != (double)nud.Value ) {
				double tmpPlayingTime = (double)nud.Value;	//入力された値
				// Converts the entered time to an encode size at the current rate, then rounds it
				// to an allowed buffer size.
				uint encSize = AtomEncObjectUtility.CalcAdpcmEncodeSize( SelectedResamplingRate, tmpPlayingTime );	//サンプリングレートから求めたエンコードサイズ
				encSize = (uint)FensaRaObjectUtility.GetSoundBufferSize((int)encSize);	//サウンドバッファサイズの規定値
				// When the rounded size exceeds the spin box maximum, it is clamped to that
				// maximum and rounded again, lowered one step if rounding went above it, and the
				// time is recomputed from the final size so the time box shows what actually fits.
				if ( encSize > numericTextBox_soundBufferSize.Maximum ) {	//サウンドバッファサイズの最大値を超えているか
					encSize = (uint)numericTextBox_soundBufferSize.Maximum;
					encSize = (uint)FensaRaObjectUtility.GetSoundBufferSize((int)encSize);	//サウンドバッファサイズの規定値
					if ( encSize > numericTextBox_soundBufferSize.Maximum ) {					//サウンドバッファサイズの最大値を超えているか
						encSize -= 0x200;														//規定値で切り捨てられているので、１段階下げて調整
					}
					tmpPlayingTime = AtomEncObjectUtility.CalcPlaybackTimeLength( SelectedResamplingRate, encSize, nud.DecimalPlaces );	//丸めた値で基本再生時間を計算
				}
				// 最大サウンドバッファサイズ
				uint maximumSize = (uint)( ( FensaRaAdpcmBank.MaximumTotalSoundBufferSize / polyphony ) -
					( FensaRaAdpcmBank.MaximumTotalSoundBufferSize % polyphony ) );
				// Same clamp against the per-voice limit: step down 512 if rounding overshoots,
				// then recompute the time.
				if ( encSize > maximumSize ) {
					encSize = maximumSize;
					encSize = (uint)FensaRaObjectUtility.GetSoundBufferSize((int)encSize);	//サウンドバッファサイズの規定値
					if ( encSize > maximumSize ) {
						encSize -= 512;
					}
					tmpPlayingTime = AtomEncObjectUtility.CalcPlaybackTimeLength( SelectedResamplingRate, encSize, nud.DecimalPlaces );	//丸めた値で基本再生時間を計算
				}
				// When the adjusted time differs from what was typed, assigning it raises
				// ValueChanged again, and the commit happens in that nested call once the spin box
				// value and the computed time agree.
				if ( nud.Value != (decimal)tmpPlayingTime ) {
					nud.Value = (decimal)tmpPlayingTime;
				} else {
					if ( tmpPlayingTime != playingTime ) {
						// Time goes into the field, so PlayingTimeChanged is not raised here,
						// while SoundBufferSize uses its setter and fires SoundBufferSizeChanged.
						this.playingTime = tmpPlayingTime;
						SoundBufferSize = (int)encSize;
						UpdateTotalSoundBufferSize();

						//先にパラメータを書き換えて、パラメータを確認してから書き換えを行う仕組みに変更
						#region ドライバ情報を変更
						var args = new AdpcmEncodeEditorParameterChangedEventArgs(
							EditTypes.PlaybackLength,
							SelectedResamplingIndex,
							PlayingTime,
							SoundBufferSize,
							Polyphony );
						OnAdpcmEncodeEditorParameterChanged( args );
						if ( args.Cancel ) {
							// The field is restored first, so the re-entrant ValueChanged caused
							// by setting nud.Value finds PlayingTime equal to the value and
							// returns at once.
							this.playingTime = playingTime;
							nud.Value = (decimal)playingTime;
							SoundBufferSize = srate;
						}
						#endregion
					}
				}
			}		
		}

		/// <summary>
		/// サウンドバッファサイズの値を編集し、確定した時に発生するイベントの処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void numericTextBox_soundBufferSize_ValueChanged( object sender, EventArgs e )
		{
			NumericUpDown nud = (NumericUpDown)sender;
			// Previous size and time, kept for rollback on Cancel.
			int soundBufferSize = this.soundBufferSize;
			double playingTime = this.playingTime;
			if ( (decimal)soundBufferSize != nud.Value ) {
				uint encSize = (uint)nud.Value;									//入力された値
				// The typed value is first passed through InterPolateEncodeSize and clamped to the
				// spin box maximum, then rounded to an allowed buffer size.
				encSize = AtomEncObjectUtility.InterPolateEncodeSize( encSize );
				if ( encSize > nud.Maximum ) {									//スピンボタンが利用するTextBoxの最大値を超えているか
					encSize = (uint)nud.Maximum;
				}
				encSize = (uint)FensaRaObjectUtility.GetSoundBufferSize((int)encSize);	//サウンドバッファサイズの規定値
				uint maximumSize = (uint)( ( FensaRaAdpcmBank.MaximumTotalSoundBufferSize / polyphony ) -
					( FensaRaAdpcmBank.MaximumTotalSoundBufferSize % polyphony ) );
				// Per-voice limit computed as in the other handlers; the size steps down 512 when
				// rounding lands above it.
				if ( encSize > maximumSize ) {
					encSize = maximumSize;
					encSize = (uint)FensaRaObjectUtility.GetSoundBufferSize((int)encSize);	//サウンドバッファサイズの規定値
					if ( encSize > maximumSize ) {
						encSize -= 512;
					}
				}
				//ここから実際に変更すると値を入力し終わってからOnValueChangedが呼ばれる
				if ( nud.Value != (decimal)encSize ) {
					// Writing the adjusted size raises ValueChanged again; the nested call,
					// finding the spin box value equal to the adjusted size, does the commit.
					nud.Value = (decimal)encSize;
				} else {
					if ( encSize != soundBufferSize ) {
						// Size goes into the field, so SoundBufferSizeChanged is not raised, while
						// the derived time goes through PlayingTime and raises PlayingTimeChanged.
						this.soundBufferSize = (int)encSize;
						// Time derived back from the size at the current rate, rounded to the time
						// box's decimal places.
						double pt = AtomEncObjectUtility.CalcPlaybackTimeLength( SelectedResamplingRate, encSize, numericUpDown_maxmumPlaybackLength.DecimalPlaces );
						PlayingTime = pt;
						UpdateTotalSoundBufferSize();

						#region ドライバ情報を変更
						var args = new AdpcmEncodeEditorParameterChangedEventArgs(
							EditTypes.SoundBufferSize,
							SelectedResamplingIndex,
							PlayingTime,
							SoundBufferSize,
							Polyphony );
						OnAdpcmEncodeEditorParameterChanged( args );
						if ( args.Cancel ) {
							// The field is restored before the spin box, so the re-entrant
							// ValueChanged sees no difference and returns.
							this.soundBufferSize = soundBufferSize;
							nud.Value = (decimal)soundBufferSize;
							this.PlayingTime = playingTime;
							UpdateTotalSoundBufferSize();
						}
						#endregion
					}
				}
			}
		}

		/// <summary>
		/// 最大ボイス数の値を編集し、確定した時に発生するイベントの処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void comboBox_polyphony_SelectionChangeCommitted( object sender, EventArgs e )
		{
			ComboBox combo = (ComboBox)sender;
			// Previous polyphony, kept for rollback on Cancel.
			int polyphony = this.polyphony;
			int tmpPolyphony = (int)combo.SelectedValue;// 編集後のポリフォニー値
			// If the new count times the buffer size exceeds the total limit, the combo moves to
			// the largest count that fits, found by integer division; for example a limit of
			// 100000 with 16896 per voice gives 5.
			if ( ( tmpPolyphony * soundBufferSize ) > FensaRaAdpcmBank.MaximumTotalSoundBufferSize ) {
				combo.SelectedValue = ( FensaRaAdpcmBank.MaximumTotalSoundBufferSize / soundBufferSize );
				tmpPolyphony = (int)combo.SelectedValue;
			}
			if ( tmpPolyphony != polyphony ) {
				// Field written directly, so this handler does not raise PolyphonyChanged.
				this.polyphony = tmpPolyphony;

				var args = new AdpcmEncodeEditorParameterChangedEventArgs(
					EditTypes.Polyphony,
					SelectedResamplingIndex,
					PlayingTime,
					SoundBufferSize,
					Polyphony );
				OnAdpcmEncodeEditorParameterChanged( args );
				if ( args.Cancel ) {
					this.polyphony = polyphony;
					combo.SelectedIndex = this.polyphony - 1;	//IndexはPolyphonyから1引いた値になります。
					UpdateTotalSoundBufferSize();
				}
			}
			UpdateTotalSoundBufferSize();
		}
		
		/// <summary>
		/// それぞれのRadioボタンで値を変更可能にするかの処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void radioButton_CheckedChanged( object sender, EventArgs e )
		{
			RadioButton radio = (RadioButton)sender;
			// Both buttons share this handler; acting only for the button that became checked
			// skips the unchecked half of the switch, and the time and buffer inputs then swap
			// enabled state.
			if ( radio.Checked ) {
				numericUpDown_maxmumPlaybackLength.Enabled = radioButton_playbackLength.Checked;
				numericTextBox_soundBufferSize.Enabled = radioButton_bufferSize.Checked;
			}
		}
		#endregion

		#region 基本再生時間のフォーカス処理
		/// <summary>
		/// 基本再生時間にフォーカスが行ったときの処理です。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void numericUpDown_maxmumPlaybackLength_Enter( object sender, EventArgs e )
		{
		}
		/// <summary>
		/// 基本再生時間からフォーカスが外れたときの処理です。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void numericUpDown_maxmumPlaybackLength_Leave( object sender, EventArgs e )
		{
		}
		#endregion

		/// <summary>
		/// ループ情報の解釈方法を編集し、確定した時に発生するイベントの処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void comboBox_loopInterpretation_SelectedIndexChanged( object sender, EventArgs e ) {
			// Forwards the choice only when the selected bank is this editor's bank and still
			// differs, so the value that OnItemPropertyChanged copies in from the bank is not sent
			// back to it.
			var sb = AeComponentManager.SelectedSoundBank;
			if (sb != null && sb.BankId == BankIndex && sb.LoopInterpretation != SelectedLoopInterpretation) {
				AeComponentManager.ChangeSelectedLoopInterpretation(this, sb, SelectedLoopInterpretation);
			}
		}
		#endregion		
	}
}
