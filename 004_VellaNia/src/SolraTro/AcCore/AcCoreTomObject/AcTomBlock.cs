using System;
using System.Collections.Generic;

namespace VellaNia.SolraTro.AcCore.AcCoreTomObject 
{
	/// <summary>
	/// ブロック
	/// ブロックにはトラックリストが格納される
	/// (<see cref="AcTomObjectBase"/>を継承)
	/// </summary>
	public class AcTomBlock : AcTomObjectBase
	{
        /// <summary>
        /// 演奏方法
        /// </summary>
		public enum enum_PlaybackType
		{
			/// <summary>
			/// 次のブロック
			/// </summary>
			next_block,

			/// <summary>
			/// なし
			/// </summary>
			none,

			/// <summary>
			/// 順次
			/// </summary>
			sequential,

			/// <summary>
			/// シャッフル
			/// </summary>
			shuffle,

			/// <summary>
			/// ランダム
			/// </summary>
			random,

			/// <summary>
			/// 重複なしランダム
			/// </summary>
			random_no_repeat,
		}


		/// <summary>
		/// 移行時タイミング
		/// </summary>
		public enum enum_TransitionTiming
		{
			/// <summary>
			/// 演奏終了
			/// </summary>
			end,

			/// <summary>
			/// 分
			/// </summary>
			division,
		}


		/// <summary>
		/// 移行時のブロックの挙動
		/// </summary>
		public enum enum_TransitionBehavior
		{
			/// <summary>
			/// 再生停止
			/// </summary>
			stop,

			/// <summary>
			/// 無し
			/// </summary>
			none,
		}


		/// <summary>
		/// 移動先
		/// </summary>
		public enum enum_TransitionDestination
		{
			/// <summary>
			/// スタート
			/// </summary>
			start,
		}
        
		/// <summary>
		/// ブロック名を格納する
		/// </summary>
		uint name = uint.MaxValue;
		
		/// <summary>
		/// <see cref = "AcTomEnvelope" />や<see cref = "AcTomNote" />の各値を保持する
		/// </summary>
		List<AcTomCommand> eventList = new List<AcTomCommand>();
		
		/// <summary>
		/// トラックのリストを保持する
		/// </summary>
		List<AcTomTrack> trackList = new List<AcTomTrack>();
		
		/// <summary>
		/// ブロックのアクショントラックリストを保持する
		/// </summary>
		List<AcTomActionTrack> actionTrackList = new List<AcTomActionTrack>();
		
		/// <summary>
		/// ブロックのAISACリストを保持する
		/// </summary>
		List<AcTomAisac> aisacList = new List<AcTomAisac>();
		
		/// <summary>
		/// 再生方法を格納する
		/// 初期値はnext_block
		/// </summary>
		enum_PlaybackType playbackType = enum_PlaybackType.next_block;

		/// <summary>
		/// ループ数を格納する
		/// </summary>
		ushort numLoops = 0;
		
		/// <summary>
		/// 移行時間のタイミングを格納する
		/// </summary>
		enum_TransitionTiming transitionTiming = enum_TransitionTiming.end;
		
		/// <summary>
		/// 移行時間を格納する
		/// 初期値は0xFFFF
		/// </summary>
		ushort transitionTimingValue = 0xFFFF;
        /// <summary>
        /// 移行時間の挙動を格納する
        /// </summary>
        enum_TransitionBehavior transitionBehavior = enum_TransitionBehavior.stop;
		
		/// <summary>
		/// 移行先を格納する
		/// </summary>
		enum_TransitionDestination transitionDestination = enum_TransitionDestination.start;
		
		/// <summary>
		/// ブロックの番号を格納する
		/// </summary>
		List<ushort> destinationBlockList = new List<ushort>();
		
		/// <summary>
		/// ブロックの値を格納する
		/// </summary>
		List<AcTomObjectBase> destinationBlockValueList = new List<AcTomObjectBase>();

        /// <summary>
        /// UniqのIDを格納する
        /// </summary>
        Guid uniqId;

        /// <summary>
        /// 元ブロックUniqのIDを格納する
        /// </summary>
        Guid originalUniqId;
		
		/// <summary>
		/// 演奏の終端ではなく、途中からスタートさせる場合に使用する
		/// </summary>
		uint startPosition = 0;
	    #region プロパティ
		/// <summary>
		/// ブロック名を取得/設定する
		/// </summary>
		public uint Name
		{
			// The block name is a uint, not a string, and it defaults to uint.MaxValue.
			get { return this.name; }
			set { this.name = value; }
		}
	
		/// <summary>
		/// <see cref = "AcTomEnvelope" />や<see cref = "AcTomNote" />の各値を保持する
		/// </summary>
		public List< AcTomCommand > EventList
		{
			// EventList holds this block's own commands and is kept apart from the commands inside
			// its tracks.
			get { return this.eventList; }
			set { this.eventList = value; }
		}
	
		/// <summary>
		/// トラックのリストを保持する
		/// </summary>
		public List< AcTomTrack > TrackList
		{
			// TrackList and the other list setters replace the whole list rather than copying into
			// it.
			get { return this.trackList; }
			set { this.trackList = value; }
		}
		
		/// <summary>
		/// ブロックのアクショントラックリストを保持する
		/// </summary>
		public List< AcTomActionTrack > ActionTrackList
		{
			set { this.actionTrackList = value; }
			get { return this.actionTrackList; }
		}
		
		/// <summary>
		/// ブロックのAISACリストを保持する
		/// </summary>
		public List< AcTomAisac > AisacList
		{
			set { this.aisacList = value; }
			get { return this.aisacList; }
		}
		#endregion prop
		#region Playback
		/// <summary>
		/// 演奏方法を取得/設定する
		/// </summary>
		public enum_PlaybackType PlaybackType
		{
			// PlaybackType defaults to next_block, the enum's first member.
			get { return this.playbackType; }
			set { this.playbackType = value; }
		}

		/// <summary>
		/// ループ数を取得/設定する
		/// </summary>
		public ushort NumLoops
		{
			// NumLoops defaults to 0.
			get { return this.numLoops; }
			set { this.numLoops = value; }
		}
		
		/// <summary>
		/// 移行時間のタイミングを取得/設定する
		/// </summary>
		public enum_TransitionTiming TransitionTiming
		{
			set { this.transitionTiming = value; }
			get { return this.transitionTiming; }
		}
		
		/// <summary>
		/// 移行時間を取得/設定する
		/// </summary>
		public ushort TransitionTimingValue
		{
			// TransitionTimingValue defaults to 0xFFFF, which is also the largest value a ushort
			// can hold.
			set { this.transitionTimingValue = value; }
			get { return this.transitionTimingValue; }
		}

        /// <summary>
        /// 移行時間の挙動を取得/設定する
        /// </summary>
        public enum_TransitionBehavior TransitionBehavior
        {
            // TransitionBehavior defaults to stop.
            set { this.transitionBehavior = value; }
            get { return this.transitionBehavior; }
        }
		
        /// <summary>
        /// 移動先を取得/設定する
        /// </summary>
        public enum_TransitionDestination TransitionDestination
        {
            set { this.transitionDestination = value; }
            get { return this.transitionDestination; }
        }
        #endregion

		/// <summary>
		/// ブロックのリストを取得/設定する
		/// </summary>
		public List< ushort > DestinationBlockList
		{
			// DestinationBlockList and DestinationBlockValueList are separate lists, and this
			// class does not keep them in step.
			set { this.destinationBlockList = value; }
			get { return this.destinationBlockList; }
		}
		
		/// <summary>
		/// ブロックの値を取得/設定する
		/// </summary>
		public List< AcTomObjectBase > DestinationBlockValueList
		{
			set { this.destinationBlockValueList = value; }
			get { return this.destinationBlockValueList; }
		}

        /// <summary>
        /// UniqのIDを取得/設定する
        /// </summary>
        public Guid UniqId
        {
            set{ this.uniqId = value; }
            get{ return this.uniqId; }
        }

        /// <summary>
        /// 元ブロックUniqのIDを取得/設定する
        /// </summary>
        public Guid OriginalUniqId
        {
            // OriginalUniqId is kept apart from UniqId. CheckCircuitStructure compares sequences
            // by their original id.
            set { this.originalUniqId = value; }
            get { return this.originalUniqId; }
        }
		
		/// <summary>
		/// 演奏の終端ではなく、途中からスタートさせる場合に使用する
		/// </summary>
		public uint StartPosition
		{
			// StartPosition defaults to 0.
			set { this.startPosition = value; }
			get { return this.startPosition; }
		}
    }
}
