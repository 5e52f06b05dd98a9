namespace VellaNia.BrireRen.Core
{
using System;
using System.Collections.Generic;
using EnumUpdateType = VellaNia.BrireRen.Core.OrcaEventArgs.EnumUpdateType;

/// <summary>
/// Defines OrcaHistoryManager class.
/// </summary>
internal class OrcaHistoryManager
{
    #region OrcaHistoryObject - Internal key class of history management.
	/// <summary>
	/// Defines OrcaHistoryObject class.
	/// </summary>
	internal class OrcaHistoryObject
	{
		#region Fields (7) 

		/// <summary>
		/// Orca object for comparison.
		/// </summary>
		public OrcaObject targetObject;
		/// <summary>
		/// Back up of Orca object for undo.
		/// </summary>
		public OrcaObject backupObject;
        /// <summary>
        /// Event object.
        /// </summary>
		public OrcaObject eventObject;
		/// <summary>
		/// History.
		/// </summary>
		public OrcaHistoryObject nextHistory;
		/// <summary>
		/// History type.
		/// </summary>
		public EnumHistoryType hitoryType;
		/// <summary>
		/// Chained event count.
		/// </summary>
		public int eventChainedCount;
        /// <summary>
        /// Flag that indicates whether the child is backup target.
        /// </summary>
		public bool childBkFlag;

		#endregion Fields 

		#region Properties (3) 

		/// <summary>
		/// 次のアイテム
		/// </summary>
		/// <value>The next orca object.</value>
		public OrcaHistoryObject Next
		{
			get { return this.nextHistory; }
			set { this.nextHistory = value; }
		}

		/// <summary>
		/// Gets the last history.
		/// </summary>
		/// <value>The last history.</value>
		public OrcaHistoryObject LastHistory
		{
			get
			{
				// Walks the Next links to the tail, where further chained entries are appended.
				OrcaHistoryObject last = this;
				while (true)
				{
					if (last.Next == null)
					{
						break;
					}
					last = last.Next;
				}
				return last;
			}
		}

		/// <summary>
		/// History type.
		/// </summary>
		/// <value>The type of the history.</value>
		public EnumHistoryType HistoryType
		{
			get { return this.hitoryType; }
		}

		#endregion Properties 

		#region Constructors (1) 

		/// <summary>
		/// Initializes a new instance of the <see cref="OrcaHistoryObject"/> class.
		/// </summary>
		/// <param name="targ">The targ.</param>
		/// <param name="backup">The backup.</param>
		/// <param name="eventObj">The event obj.</param>
		/// <param name="histType">Type of the hist.</param>
		public OrcaHistoryObject(OrcaObject targ, OrcaObject backup, OrcaObject eventObj, EnumHistoryType histType)
		{
			this.targetObject = targ;
			this.backupObject = backup;
			this.eventObject = eventObj;
			this.hitoryType = histType;
		}

		#endregion Constructors 

		#region Methods (1) 

		/// <summary>
		/// ObjectTyper文字列。
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return "- " + this.hitoryType.ToString() + " ----------------\r\n  + Target :" +
							this.targetObject + "\r\n  + Event  :" +
							this.eventObject + "\r\n  + Backup :" +
							this.backupObject;
		}

		#endregion Methods 
	}
    #endregion

    #region EnumHistoryType - Enum for history data type.
    /// <summary>
    /// Enum for history data type.
    /// </summary>
    public enum EnumHistoryType : byte
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,
        /// <summary>
        /// Value changed.
        /// </summary>
        ValueChange,
        /// <summary>
        /// Create.
        /// </summary>
        ObjectCreate,
        /// <summary>
        /// Delete.
        /// </summary>
        ObjectDelete,
        /// <summary>
        /// Move.
        /// </summary>
        ObjectMove,
        /// <summary>
        /// Insert.
        /// </summary>
        ObjectInsert,
        /// <summary>
        /// History tag.
        /// </summary>
        HistoryTag = 0x20
    }
    #endregion

    #region Fields (17) 

    private readonly OrcaManager orcaManager;
    private List<OrcaHistoryObject> historyObjects = new List<OrcaHistoryObject>();		// Current OrcaHistoryObject node series.
    /// <summary>
    /// Null means no limit. The limit is compared with GetHistoryCount, where a closed group counts
    /// as one.
    /// </summary>
    private int? maxHistory = null;									// Maximum number of OrcaHistoryObject.
    private bool inTag = false;										// The parameter in tag.
    private EnumUpdateType currentType = EnumUpdateType.None;
    private OrcaObject currentEventObject = null;
    private OrcaHistoryManager paredHistoryManager = null;
    private bool enableUpdateEvent = true;
    private bool enableParentUpdateEvent = false;
    private bool isSuspendedUpdateEvent = false;
    private bool enableHistoryManager = true;
    /// <summary>
    /// Stays 0 or 1 between calls, because BeginUndoGroup throws when a group is already open.
    /// </summary>
    private int historyGroupCount = 0;								// UndoGroup count.
    private bool enableRedo = false;								// Redo available.
    /// <summary>
    /// Nesting depth of BeginAddHistoryOfTag calls; tags are written only on the way into and out
    /// of depth 0.
    /// </summary>
    private int historyTagEntryCount = 0;							// History tag input depth count.
	private string name = "";
	private readonly Queue<OrcaEventArgs> eventQueue = new Queue<OrcaEventArgs>();
	private readonly Queue<OrcaEventArgs> suspendedEventQueue = new Queue<OrcaEventArgs>();
    #endregion Fields 

    #region Constructors (1) 

    /// <summary>
    /// Initializes a new instance of the <see cref="OrcaHistoryManager"/> class.
    /// </summary>
    /// <param name="orcaManager">The orca manager.</param>
    public OrcaHistoryManager(OrcaManager orcaManager)
    {
        this.orcaManager = orcaManager;
    }
    #endregion Constructors 

    #region Properties (10) 

    /// <summary>
    /// Gets or sets the paredHistoryManager.
    /// </summary>
    /// <value>The paredHistoryManager.</value>
    internal OrcaHistoryManager ParedHistoryManager
    {
        get { return this.paredHistoryManager; }
        set { this.paredHistoryManager = value; }
    }

	/// <summary>
	/// Gets or sets the name.
	/// </summary>
	/// <value>The name.</value>
	public string Name
	{
		get { return this.name; }
		set { this.name = value; }
	}

    /// <summary>
    /// Max (personal) history count.
    /// </summary>
    /// <value>The max history count.</value>
    public int? MaxHistoryCount
    {
        get { return this.maxHistory; }
        set { this.maxHistory = value; }
    }

    #region ConnectEvent - 接続されたイベント
    /// <summary>
    /// 接続先オブジェクトに更新イベントを継がせるか
    /// </summary>
    public bool EnableParentUpdateEvent
    {
        get { return this.enableParentUpdateEvent; }
        set { this.enableParentUpdateEvent = value; }
    }
    #endregion

    #region UpdateEvent - イベント
    /// <summary>
    /// 更新イベントを発生させるかどうか。
    /// 通常利用状態。
    /// </summary>
    public bool EnableUpdateEvent
    {
        get { return this.enableUpdateEvent; }
        set { this.enableUpdateEvent = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is suspended update event.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is suspended update event; otherwise, <c>false</c>.
    /// </value>
    public bool IsSuspendedUpdateEvent
    {
        get { return this.isSuspendedUpdateEvent; }
        set { this.isSuspendedUpdateEvent = value; }
    }
    #endregion EventOperation

    /// <summary>
    /// Gets or sets a value indicating whether [enable history manager].
    /// </summary>
    /// <value>
    /// <c>true</c> if [enable history manager]; otherwise, <c>false</c>.
    /// </value>
    public bool EnableHistoryManager
    {
        get { return this.enableHistoryManager; }
        set { this.enableHistoryManager = value; }
    }

    #region History - 履歴情報
    /// <summary>
    /// ヒストリの個数取る。
    /// </summary>
    /// <value>The histories.</value>
    public int Histories
    {
        get { return this.historyObjects.Count; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [enable redo] [are others].
    /// </summary>
    /// <value>
    /// <c>true</c> if [enable redo] [are others]; otherwise, <c>false</c>.
    /// </value>
    public bool EnableRedo
    {
        get { return this.enableRedo; }
        set { this.enableRedo = value; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance can undo.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can undo; otherwise, <c>false</c>.
    /// </value>
    public bool CanUndo
    {
        get
        {
            // No undo while a group is open; Undo throws in that case. Histories includes tags, so
            // a list holding only tags still reports true.
            if (this.historyGroupCount != 0)
            {
                return false;
            }
            if (this.Histories <= 0)
            {
                return false;
            }
            return true;
        }
    }
    #endregion History
    #endregion Properties 

    #region ヒストリ操作

    #region ヒストリ管理 - Histroy management
    /// <summary>
    /// Clears histories.
    /// </summary>
    public void ClearHistories()
    {
        // Resets the group count, so Undo works again even if a group was left open. The tag depth
        // count and the paired manager are not touched.
        this.historyObjects.Clear();
        this.currentType = EnumUpdateType.None;
        this.currentEventObject = null;
        this.historyGroupCount = 0;
        this.inTag = false;
    }
    #endregion

    #region HistoryObjectの生成 - Generation of HistoryObject
    /// <summary>
    /// Creates the history object.
    /// </summary>
    /// <param name="targObj">The target obj.</param>
    /// <param name="eventObj">The event obj.</param>
    /// <param name="histType">Type of the hist.</param>
    /// <returns>The created history object.</returns>
    private static OrcaHistoryObject CreateHistoryObject(OrcaObject targObj, OrcaObject eventObj, EnumHistoryType histType)
    {
        return CreateHistoryObject(targObj, eventObj, histType, false);
    }

    /// <summary>
    /// Creates the history object.
    /// </summary>
    /// <param name="targObj">ヒストリチェック対象</param>
    /// <param name="eventObj">The event obj.</param>
    /// <param name="histType">Type of the hist.</param>
    /// <param name="subChild">The sub child.</param>
    /// <returns>The completed history data.</returns>
    private static OrcaHistoryObject CreateHistoryObject(OrcaObject targObj, OrcaObject eventObj, EnumHistoryType histType, bool subChild)
    {
        OrcaObject bkObj;
        OrcaHistoryObject result;

        if (!subChild)
        {
            bkObj = OrcaInternalUtilities.DuplicateObject(targObj, true);
            result = new OrcaHistoryObject(targObj, bkObj, eventObj, histType);
        }
        else
        {
            bkObj = OrcaInternalUtilities.DuplicateObjectWithSubObject(targObj);
            bkObj.Parent = targObj.Parent;
            result = new OrcaHistoryObject(targObj, bkObj, eventObj, histType);
        }
        return result;
    }
    #endregion

    #region Adds the history object.
    /// <summary>
    /// Adds the history object.
    /// </summary>
    /// <param name="histObj">The hist obj.</param>
    private void AddHistoryObject(OrcaHistoryObject histObj)
    {
        if (!this.enableHistoryManager)
        {
            return;
        }
        if (histObj == null)
        {
            return;
        }
        if (histObj.hitoryType == EnumHistoryType.HistoryTag)
        {
            // inTag flips on each tag, tracking whether the list ends inside an open group.
            this.inTag = !this.inTag;
        }
        this.historyObjects.Add(histObj);
        // Trimming is skipped while a tag is open. An unclosed group at the front would have no
        // closing tag for DeleteOldHistoryObject to stop at.
        if (this.maxHistory.HasValue && !inTag)
        {
            // GetHistoryCount counts a closed tag group as one entry. Only one entry or group is
            // dropped per add, so lowering MaxHistoryCount trims gradually rather than at once.
            if (this.GetHistoryCount() > maxHistory.Value)
            {
                this.DeleteOldHistoryObject();
            }
        }
    }
    #endregion

    #region Getting the latest HistoryObject
    /// <summary>
    /// Gets the latest history object.
    /// </summary>
    /// <returns></returns>
    private OrcaHistoryObject GetLatestHistoryObject()
    {
        if (this.historyObjects.Count <= 0)
        {
            return null;
        }
        return this.historyObjects[this.historyObjects.Count - 1];
    }
    #endregion

    #region Deleting the latest HistoryObject
    /// <summary>
    /// Deletes the latest history object.
    /// </summary>
    private void DeleteLatestHistoryObject()
    {
        OrcaHistoryObject latestHistData = this.GetLatestHistoryObject();
        if (latestHistData != null)
        {
            this.historyObjects.Remove(latestHistData);
        }
    }
    #endregion

    #region Deleting the old HistoryObject (when exceeding MaxHistory)
    /// <summary>
    /// Deletes the old history object.
    /// </summary>
    private void DeleteOldHistoryObject()
    {
        if (this.historyObjects.Count == (int)0)
        {
            return;
        }
        if (this.historyObjects[(int)0].hitoryType != EnumHistoryType.HistoryTag)
        {
            this.historyObjects.Remove(historyObjects[0]);
            return;
        }
        // The oldest entry opens a group, so it is removed along with everything up to and
        // including the closing tag. This needs that closing tag to be in the list.
        historyObjects.Remove(this.historyObjects[0]);
        // Delete until the tag end.
        OrcaHistoryObject histData;
        do
        {
            histData = this.historyObjects[0];
            this.historyObjects.Remove(this.historyObjects[0]);
        }
        while (histData.hitoryType != EnumHistoryType.HistoryTag);
    }
    #endregion

    #region History tag operation - ヒストリ タグの操作
    /// <summary>
    /// History tag whether the match.
    /// </summary>
    /// <returns></returns>
    public bool IsTagComplete()
    {
        // Starts at true and flips on every tag, so an even number of tags gives true. Two tags
        // give true; one gives false.
        bool inTag = true;
        for (int i = 0; i < this.historyObjects.Count; i++)
        {
            if (this.historyObjects[i].hitoryType == EnumHistoryType.HistoryTag)
            {
                inTag = !inTag;
            }
        }
        return inTag;
    }

    /// <summary>
    /// Gets the history count.
    /// </summary>
    /// <returns></returns>
    public int GetHistoryCount()
    {
        if (this.historyObjects.Count == 0)
        {
            return 0;
        }
        // Worked example: [V, Tag, V, V, Tag, V] gives 3. Entries inside a group are not counted,
        // and the closing tag stands for the whole group.
        bool inTag = false;
        int histCount = 0;
        for (int i = 0; i < this.historyObjects.Count; i++)
        {
            if (this.historyObjects[i].hitoryType == EnumHistoryType.HistoryTag)
            {
                inTag = !inTag;
            }
            if (!inTag)
            {
                histCount++;
            }
        }
        return histCount;
    }

    /// <summary>
    /// Gets the history event count.
    /// </summary>
    /// <returns></returns>
    public int GetHistoryEventCount()
    {
        if (this.historyObjects.Count == 0)
        {
            return 0;
        }
        int eventCount = 0;
        for (int i = 0; i < this.historyObjects.Count; i++)
        {
            // Counts recorded changes, not tags. A chained entry such as a move still counts once.
            if (this.historyObjects[i].hitoryType != EnumHistoryType.HistoryTag)
            {
                eventCount++;
            }
        }
        return eventCount;
    }
    #endregion

    #region Add history - 履歴
    /// <summary>
    /// Adds the history of value change.
    /// </summary>
    /// <param name="chgObj">The chg obj.</param>
    /// <param name="histType">Type of the hist.</param>
    /// <param name="subChild">The sub child.</param>
    /// <returns></returns>
    public OrcaHistoryObject AddHistoryOfValueChange(OrcaObject chgObj, EnumHistoryType histType, bool subChild)
    {
        // The backup is taken here, so this must be called before the change is applied; undo
        // copies the backup back onto chgObj. The snapshot is made even when history is disabled.
        OrcaHistoryObject histObj = OrcaHistoryManager.CreateHistoryObject(chgObj, chgObj, histType, subChild);
        histObj.childBkFlag = subChild;
        this.currentType = EnumUpdateType.ValueChange;
        this.currentEventObject = chgObj;
		this.AddHistoryObject(histObj);
		return histObj;
	}

	/// <summary>
	/// Adds the history of create.
	/// </summary>
	/// <param name="parentObj">The parent obj.</param>
	/// <param name="newObj">The new obj.</param>
	/// <param name="parentLastChild">The parent last child.</param>
	/// <param name="histType">Type of the hist.</param>
	/// <returns></returns>
	public OrcaHistoryObject AddHistoryOfCreate(OrcaObject parentObj, OrcaObject newObj, OrcaObject parentLastChild, EnumHistoryType histType)
	{
		OrcaHistoryObject histObj = null;
		if (this.enableHistoryManager)
		{
			histObj = OrcaHistoryManager.CreateHistoryOfTypeCreate(parentObj, newObj, parentLastChild, histType);
			this.AddHistoryObject(histObj);
		}
		this.currentType = EnumUpdateType.Create;
		this.currentEventObject = newObj;
        return histObj; 
    }

    /// <summary>
    /// Adds the history of create insert.
    /// </summary>
    /// <param name="newObj">The new obj.</param>
    /// <param name="histType">Type of the hist.</param>
    /// <returns></returns>
    public OrcaHistoryObject AddHistoryOfCreateInsert(OrcaObject newObj, EnumHistoryType histType)
    {
        OrcaHistoryObject histObj = this.CreateHistoryOfTypeCreateInsert(newObj, histType);
        this.currentType = EnumUpdateType.Create;
        this.currentEventObject = newObj;
        this.AddHistoryObject(histObj);
        return histObj;
    }

    /// <summary>
    /// Adds the history of delete.
    /// </summary>
    /// <param name="deleteObj">The delete obj.</param>
    /// <param name="histType">Type of the hist.</param>
    /// <returns></returns>
    public OrcaHistoryObject AddHistoryOfDelete(OrcaObject deleteObj, EnumHistoryType histType)
    {
        OrcaHistoryObject histObj = this.CreateHistoryByTypeDelete(deleteObj, deleteObj.Prev, histType);
        this.currentType = EnumUpdateType.Delete;
        this.currentEventObject = deleteObj;
        this.AddHistoryObject(histObj);
        return histObj;
    }

    /// <summary>
    /// Adds the history of type move.
    /// </summary>
    /// <param name="targObj">The targ obj.</param>
    /// <param name="destObj">The dest obj.</param>
    /// <returns></returns>
    public OrcaHistoryObject AddHistoryOfTypeMove(OrcaObject targObj, OrcaObject destObj)
    {
        OrcaHistoryObject histObj = this.CreateHistoryByTypeDelete(targObj, targObj.Prev, EnumHistoryType.ObjectMove);
        if (histObj == null)
        {
            return null;
        }
        // A move is the delete chain at the source followed by a create entry at destObj, which
        // treats targObj as a new last child there. Undo walks the whole chain in this order.
        histObj.LastHistory.Next = OrcaHistoryManager.CreateHistoryOfTypeCreate(destObj, targObj, (OrcaObject)null, EnumHistoryType.ObjectMove);
        this.currentType = EnumUpdateType.Move;
        this.currentEventObject = targObj;
        this.AddHistoryObject(histObj);
        return histObj;
    }

    /// <summary>
    /// Adds the history dulicate clone.
    /// </summary>
    /// <param name="histObj">The hist obj.</param>
    /// <returns></returns>
    public OrcaHistoryObject AddHistoryDulicateClone(OrcaHistoryObject histObj)
    {
        // Rebuilds the chain with fresh snapshots of the same nodes. For redo this runs before the
        // undo, so the copies hold the moved state. Only the first node gets a subtree copy from
        // childBkFlag; later nodes just copy the flag.
        OrcaHistoryObject frontRet = OrcaHistoryManager.CreateHistoryObject(histObj.targetObject, histObj.eventObject, histObj.hitoryType, histObj.childBkFlag);
        OrcaHistoryObject ret = frontRet;
        OrcaHistoryObject cur = frontRet;
        while (true)
        {
            histObj = histObj.Next;
            if (histObj == null)
            {
                break;
            }
            ret = OrcaHistoryManager.CreateHistoryObject(histObj.targetObject, histObj.eventObject, histObj.hitoryType);
            ret.childBkFlag = histObj.childBkFlag;
            cur.Next = ret;
            cur = ret;
        }
        this.AddHistoryObject(frontRet);
        return frontRet;
    }

    /// <summary>
    /// Adds the history of type insert.
    /// </summary>
    /// <param name="targObj">The targ obj.</param>
    /// <param name="destObj">The dest obj.</param>
    /// <returns></returns>
    public OrcaHistoryObject AddHistoryOfTypeInsert(OrcaObject targObj, OrcaObject destObj)
    {
        // Recorded as ObjectMove, not ObjectInsert, so undo and redo handle it like a move;
        // PreAddRevHistory rejects ObjectInsert. currentType is set even when nothing is recorded.
        OrcaHistoryObject histObj = this.CreateHistoryByTypeDelete(targObj, targObj.Prev, EnumHistoryType.ObjectMove);
        if (histObj != null)
        {
            histObj.LastHistory.Next = this.CreateHistoryOfTypeInsert(destObj, targObj, EnumHistoryType.ObjectMove);
            this.AddHistoryObject(histObj);
        }
        this.currentType = EnumUpdateType.Insert;
        this.currentEventObject = targObj;
        return histObj;
    }
    #endregion

    #region 履歴タグ
    /// <summary>
    /// Begin operate history tag.
    /// </summary>
    public void BeginAddHistoryOfTag()
    {
        // Only the outermost Begin/End pair writes tags, so Begin, Begin, End, End adds exactly
        // two.
        if (this.historyTagEntryCount == 0)
        {
            this.AddHistoryOfTag();
        }
        this.historyTagEntryCount++;
    }

    /// <summary>
    /// End operate data management tag.
    /// </summary>
    public void EndAddHistoryOfTag()
    {
        this.historyTagEntryCount--;
        if (this.historyTagEntryCount == 0)
        {
            this.AddHistoryOfTag();
        }
    }

    /// <summary>
    /// Add data management tag.
    /// </summary>
    private void AddHistoryOfTag()
    {
        OrcaHistoryObject histObj = new OrcaHistoryObject(null, null, null, EnumHistoryType.HistoryTag);
        this.AddHistoryObject(histObj);
    }

    #endregion

    #endregion

    #region History information - Create information subordinate function
    /// <summary>
    /// Creates the type of the history of.
    /// </summary>
    /// <param name="parentObj">The parent obj.</param>
    /// <param name="newObj">The new obj.</param>
    /// <param name="parentLastChild">The parent last child.</param>
    /// <param name="histType">Type of the hist.</param>
    /// <returns></returns>
    private static OrcaHistoryObject CreateHistoryOfTypeCreate(OrcaObject parentObj, OrcaObject newObj, OrcaObject parentLastChild, EnumHistoryType histType)
    {
        // An empty parent is snapshotted itself; otherwise its last child is. That is the node
        // whose link leads to where the new object sits, and undo restores it. A given
        // parentLastChild saves the walk to the last child.
        if (parentObj.Child == null)
        {
            return CreateHistoryObject(parentObj, newObj, histType);
        }
        OrcaObject lastObj = parentLastChild ?? OrcaInternalUtilities.GetLastChild(parentObj);
        return OrcaHistoryManager.CreateHistoryObject(lastObj, newObj, histType);
    }

    /// <summary>
    /// Creates the type of the history of create insert.
    /// </summary>
    /// <param name="newObj">The new obj.</param>
    /// <param name="histType">Type of the hist.</param>
    /// <returns></returns>
    private OrcaHistoryObject CreateHistoryOfTypeCreateInsert(OrcaObject newObj, EnumHistoryType histType)
    {
        OrcaObject prevObj = newObj.Prev;
        if (prevObj == null)
        {
            return null;
        }
        OrcaHistoryObject histObj = OrcaHistoryManager.CreateHistoryObject(prevObj, newObj, histType);
        // Prev is the parent for a first child. The backup is edited to skip newObj, so undoing
        // this entry points the parent's Child, or the previous sibling's Next, past newObj.
        if (object.ReferenceEquals(prevObj, newObj.Parent))
        {
            histObj.backupObject.Child = newObj.Next;
        }
        else
        {
            histObj.backupObject.Next = newObj.Next;
        }
        return histObj;
    }

    /// <summary>
    /// Creates the type of the history by.
    /// </summary>
    /// <param name="deleteObj">The delete obj.</param>
    /// <param name="prevObj">The prev obj.</param>
    /// <param name="histType">Type of the hist.</param>
    /// <returns></returns>
    private OrcaHistoryObject CreateHistoryByTypeDelete(OrcaObject deleteObj, OrcaObject prevObj, EnumHistoryType histType)
    {
        // With no previous node nothing is recorded. Callers pass the null on, and
        // AddHistoryObject ignores it.
        if (prevObj == null)
        {
            return null;
        }
        // The chain holds the removed object, its predecessor and, if present, its successor. All
        // are snapshotted before the removal so undo can restore each of them.
        OrcaHistoryObject delHistObj = OrcaHistoryManager.CreateHistoryObject(deleteObj, deleteObj, histType);
        OrcaHistoryObject prevHistObj = OrcaHistoryManager.CreateHistoryObject(prevObj, deleteObj, histType);
        delHistObj.Next = prevHistObj;
        if (deleteObj.Next != null)
        {
            OrcaHistoryObject nextHistObj = OrcaHistoryManager.CreateHistoryObject(deleteObj.Next, deleteObj, histType);
            prevHistObj.Next = nextHistObj;
        }
        return delHistObj;
    }

    /// <summary>
    /// Creates the type of the history of insert.
    /// </summary>
    /// <param name="targetObj">The target obj.</param>
    /// <param name="newObj">The new obj.</param>
    /// <param name="histType">Type of the hist.</param>
    /// <returns></returns>
    private OrcaHistoryObject CreateHistoryOfTypeInsert(OrcaObject targetObj, OrcaObject newObj, EnumHistoryType histType)
    {
        OrcaHistoryObject baseHistObj;
        if (object.ReferenceEquals(targetObj.Parent, targetObj.Parent.Child))
        {
            baseHistObj = OrcaHistoryManager.CreateHistoryObject(targetObj.Parent, newObj, histType);
        }
        else
        {
            baseHistObj = OrcaHistoryManager.CreateHistoryObject(targetObj.Prev, newObj, histType);
        }
        OrcaHistoryObject newHitObj = OrcaHistoryManager.CreateHistoryObject(targetObj, newObj, histType);
        baseHistObj.Next = newHitObj;
        return baseHistObj;
    }

    #endregion Generation of HistoryObject

    #region Undo group
    /// <summary>
    /// Begins the undo group.
    /// </summary>
    public void BeginUndoGroup()
    {
        // Groups do not nest: calling BeginUndoGroup while one is open throws.
        if (this.historyGroupCount == 0)
        {
            this.BeginAddHistoryOfTag();
            this.currentType = EnumUpdateType.BeginGroup;
            this.PerformUpdateEvent(this.orcaManager.RootObject, (OrcaObject)null, (OrcaObject)null);
        }
        else
        {
            throw new InvalidOperationException("UndoGroupが閉じられていません");
        }
        this.historyGroupCount++;
    }

    /// <summary>
    /// Ends the undo group.
    /// </summary>
    public void EndUndoGroup()
    {
        this.historyGroupCount--;
        if (this.historyGroupCount == 0)
        {
            OrcaHistoryObject latest = this.GetLatestHistoryObject();
            // An opening tag still on top means the group recorded nothing. It is removed instead
            // of closed, and the tag depth is lowered by hand, so no empty group stays in the
            // history.
            if (latest != null && latest.HistoryType == EnumHistoryType.HistoryTag && this.EnableHistoryManager)
            {
                this.DeleteLatestHistoryObject();
                this.inTag = !this.inTag;
                this.historyTagEntryCount--;
            }
            else
            {
                this.EndAddHistoryOfTag();
            }
            this.currentType = EnumUpdateType.EndGroup;
            this.PerformUpdateEvent(this.orcaManager.RootObject, (OrcaObject)null, (OrcaObject)null);
        }
        else
        {
            // Reached when no group was open. The count, now negative, is set back to zero before
            // throwing.
            this.historyGroupCount = 0;
            throw new InvalidOperationException("UndoGroupは既に閉じられています");
        }
    }
    #endregion

    #region Undo operation
    /// <summary>
    /// Undoes this instance.
    /// </summary>
    /// <returns></returns>
    public bool Undo()
    {
        if (this.historyGroupCount != 0)
        {
            throw new InvalidOperationException("UndoGroupが閉じられていません");
        }

        EnumHistoryType historyType = this.UndoOnce(false);
        if (historyType == EnumHistoryType.None)
        {
            return false;
        }

        // A tag on top is the closing tag of a group, so entries are undone until the opening tag
        // or an empty list. Their events are queued and sent together afterwards, so handlers see
        // the whole group undone before any notification arrives.
        if (historyType == EnumHistoryType.HistoryTag)
        {
            do
            {
                historyType = this.UndoOnce(true);
            } while (historyType != EnumHistoryType.HistoryTag && historyType != EnumHistoryType.None);
            this.PerformUpdateEventFromQueuingObject();
        }
        return true;
    }

    /// <summary>
    /// Undoes the connection and property.
    /// </summary>
    /// <param name="histObj">The hist obj.</param>
    private void UndoConnectionAndProperty(OrcaHistoryObject histObj)
    {
        if (histObj.HistoryType == EnumHistoryType.HistoryTag)
        {
            return;
        }

        while (true)
        {
            OrcaObject targetObj = histObj.targetObject;
            OrcaObject backupObj = histObj.backupObject;
            // Every node of the chain is copied back from its backup, starting at the head. Value
            // changes with a child backup also restore the subtree.
            OrcaInternalUtilities.CopyAllProperty(backupObj.OrcaType, targetObj, backupObj, histObj.HistoryType != EnumHistoryType.ValueChange, true);
            if (backupObj.Child != null && histObj.HistoryType == EnumHistoryType.ValueChange)
            {
                OrcaInternalUtilities.CopyAllPropertySubChilds(targetObj, backupObj, true);
            }

            if (histObj.Next == null)
            {
                break;
            }
            histObj = histObj.Next;
        }
    }
    #endregion

    #region Reverse operation
    /// <summary>
    /// Pres the add rev history.
    /// </summary>
    /// <param name="histObj">The hist obj.</param>
    private void PreAddRevHistory(OrcaHistoryObject histObj)
    {
        // The paired manager records the reverse. A value change is re-snapshotted, a create
        // becomes a delete of the created object, a tag stays a tag, and a move gets a fresh clone
        // of its chain.
        switch (histObj.HistoryType)
        {
            case EnumHistoryType.ValueChange:
                this.paredHistoryManager.AddHistoryOfValueChange(histObj.targetObject, EnumHistoryType.ValueChange, histObj.childBkFlag);
                break;
            case EnumHistoryType.ObjectCreate:
                this.paredHistoryManager.AddHistoryOfDelete(histObj.eventObject, EnumHistoryType.ObjectDelete);
                break;
            case EnumHistoryType.HistoryTag:
                this.paredHistoryManager.AddHistoryOfTag();
                break;
            case EnumHistoryType.ObjectMove:
                this.paredHistoryManager.AddHistoryDulicateClone(histObj);
                break;
            case EnumHistoryType.ObjectInsert:
                throw new InvalidOperationException("あり得ないイベントが来た。PreAddRevHistory");
            case EnumHistoryType.ObjectDelete:
            case EnumHistoryType.None:
            default:
                break;
        }
    }

    /// <summary>
    /// Afters the add rev history.
    /// </summary>
    /// <param name="histObj">The hist obj.</param>
    private void AfterAddRevHistory(OrcaHistoryObject histObj)
    {
        if (histObj.HistoryType == EnumHistoryType.ObjectDelete)
        {
            this.paredHistoryManager.AddHistoryOfCreateInsert(histObj.eventObject, EnumHistoryType.ObjectCreate);
        }
    }

    /// <summary>
    /// Updates the current hist stat.
    /// </summary>
    /// <param name="histObj">The hist obj.</param>
    private void UpdateCurrentHistStat(OrcaHistoryObject histObj)
    {
        switch (histObj.HistoryType)
        {
            case EnumHistoryType.ValueChange:
                this.currentType = EnumUpdateType.ValueChange;
                this.currentEventObject = histObj.eventObject;
                break;
            case EnumHistoryType.ObjectCreate:
                this.currentType = EnumUpdateType.Delete;
                this.currentEventObject = histObj.eventObject;
                break;
            case EnumHistoryType.ObjectDelete:
                this.currentType = EnumUpdateType.Create;
                this.currentEventObject = histObj.eventObject;
                break;
            case EnumHistoryType.ObjectMove:
                this.currentType = EnumUpdateType.Move;
                this.currentEventObject = histObj.eventObject;
                break;
            case EnumHistoryType.ObjectInsert:
                this.currentType = EnumUpdateType.Insert;
                this.currentEventObject = histObj.eventObject;
                break;
            case EnumHistoryType.HistoryTag:
            case EnumHistoryType.None:
            default:
                this.currentType = EnumUpdateType.None;
                this.currentEventObject = null;
                break;
        }
    }

    /// <summary>
    /// Undoes the once.
    /// </summary>
    /// <param name="stackEvent">if set to <c>true</c> [stack event].</param>
    /// <returns></returns>
    private EnumHistoryType UndoOnce(bool stackEvent)
    {
        OrcaHistoryObject latestHistData = this.GetLatestHistoryObject();
        OrcaObject oldOrcaObject = null;
        if (latestHistData == null)
        {
            return EnumHistoryType.None;
        }

        // The event object is copied before the undo overwrites it, so the event can report the
        // value it had. With childBkFlag the copy includes the subtree.
        switch (latestHistData.HistoryType)
        {
            case EnumHistoryType.ValueChange:
                if (!latestHistData.childBkFlag)
                {
                    oldOrcaObject = OrcaInternalUtilities.DuplicateObject(latestHistData.eventObject, true);
                }
                else
                {
                    oldOrcaObject = OrcaInternalUtilities.DuplicateObjectWithSubObject(latestHistData.eventObject);
                }
                break;
            case EnumHistoryType.ObjectMove:
                oldOrcaObject = OrcaInternalUtilities.DuplicateObject(latestHistData.eventObject, true);
                break;
            default:
                break;
        }
        // The reverse entry for the paired manager is recorded before the undo is applied, so its
        // snapshots hold the current state that a redo must bring back. ParedHistoryManager must
        // be set whenever EnableRedo is true.
        if (this.enableRedo)
        {
            this.PreAddRevHistory(latestHistData);
        }
        this.UpdateCurrentHistStat(latestHistData);
        this.UndoConnectionAndProperty(latestHistData);
        // A delete is reversed only after the undo has relinked the object, because the reverse
        // entry reads the object's restored Prev and Next.
        if (this.enableRedo)
        {
            this.AfterAddRevHistory(latestHistData);
        }
        this.DeleteLatestHistoryObject();
        this.UpdateCurrentEventObject(latestHistData);
        this.InvokeUndoEvent(latestHistData, oldOrcaObject, latestHistData.targetObject, stackEvent);
        return latestHistData.HistoryType;
    }

    /// <summary>
    /// Updates the current event object.
    /// </summary>
    /// <param name="histObj">The hist obj.</param>
    private void UpdateCurrentEventObject(OrcaHistoryObject histObj)
    {
        // Reports what the undo did: undoing a create is a Delete, and undoing a delete is a
        // Create. A tag is reported as BeginGroup on the root object, and ObjectInsert falls to
        // None.
        switch (histObj.HistoryType)
        {
            case EnumHistoryType.ValueChange:
                this.currentType = EnumUpdateType.ValueChange;
                this.currentEventObject = histObj.eventObject;
                break;
            case EnumHistoryType.ObjectCreate:
                this.currentType = EnumUpdateType.Delete;
                this.currentEventObject = histObj.eventObject;
                break;
            case EnumHistoryType.ObjectDelete:
                this.currentType = EnumUpdateType.Create;
                this.currentEventObject = histObj.eventObject;
                break;
            case EnumHistoryType.ObjectMove:
                this.currentType = EnumUpdateType.Move;
                this.currentEventObject = histObj.eventObject;
                break;
            case EnumHistoryType.HistoryTag:
                this.currentType = EnumUpdateType.BeginGroup;
                this.currentEventObject = this.orcaManager.RootObject;
                break;
            case EnumHistoryType.None:
            default:
                this.currentType = EnumUpdateType.None;
                this.currentEventObject = null;
                break;
        }
    }

    /// <summary>
    /// Invokes the undo event.
    /// </summary>
    /// <param name="histObj">The hist obj.</param>
    /// <param name="oldOrcaObject">The old orca object.</param>
    /// <param name="moveOrcaObject">The move orca object.</param>
    /// <param name="stackEvent">if set to <c>true</c> [stack event].</param>
    private void InvokeUndoEvent(OrcaHistoryObject histObj, OrcaObject oldOrcaObject, OrcaObject moveOrcaObject, bool stackEvent)
    {
        OrcaObject eventObj = null;
        OrcaObject[] updateObjects = null;
        if (histObj.eventObject != null)
        {
            // The event object comes first, then its descendants depth first. Value changes
            // include descendants only when the entry backed up the subtree.
            updateObjects = (histObj.HistoryType == EnumHistoryType.ValueChange) ?
                EnumerateSubObjects(histObj.eventObject, histObj.childBkFlag) :
                EnumerateSubObjects(histObj.eventObject, true);
            eventObj = updateObjects[0];
        }

        switch (histObj.HistoryType)
        {
            case EnumHistoryType.ValueChange:
                this.PerformUpdateEvent(updateObjects, oldOrcaObject, (OrcaObject)null, stackEvent);
                break;
            case EnumHistoryType.ObjectCreate:
            case EnumHistoryType.ObjectDelete:
                this.PerformUpdateEvent(updateObjects, eventObj, (OrcaObject)null, stackEvent);
                break;
            case EnumHistoryType.ObjectMove:
                // The null array makes PerformUpdateEvent use currentEventObject, set by
                // UpdateCurrentEventObject. The target is the moved object's parent, or its next
                // sibling after the move-to-insert rewrite.
                this.PerformUpdateEvent((OrcaObject[])null, oldOrcaObject, moveOrcaObject.Parent, stackEvent);
                break;
            case EnumHistoryType.ObjectInsert:
                this.PerformUpdateEvent((OrcaObject[])null, oldOrcaObject, moveOrcaObject, stackEvent);
                break;
            // Tag events are always queued. The closing tag, undone first with stackEvent false,
            // keeps the BeginGroup set by UpdateCurrentEventObject. The opening tag is reported as
            // EndGroup. So the queued events start with BeginGroup and end with EndGroup.
            case EnumHistoryType.HistoryTag:
                if (stackEvent)
                {
                    this.currentType = EnumUpdateType.EndGroup;
                }
                this.PerformUpdateEvent((OrcaObject[])null, this.currentEventObject, (OrcaObject)null, true);
                break;
            case EnumHistoryType.None:
            default:
                this.PerformUpdateEvent((OrcaObject[])null, (OrcaObject)null, (OrcaObject)null, stackEvent);
                break;
        }
    }

    /// <summary>
    /// Enumerates the sub objects.
    /// </summary>
    /// <param name="obj">The obj.</param>
    /// <param name="containChildlen">The contain childlen.</param>
    /// <returns></returns>
    private static OrcaObject[] EnumerateSubObjects(OrcaObject obj, bool containChildlen = true)
    {
        // Pre-order: A with children B (which has child C) and D gives [A, B, C, D]. The result is
        // never empty, and index 0 is obj.
        List<OrcaObject> ret = new List<OrcaObject>();
        ret.Add(obj);
        if (containChildlen)
        {
            OrcaObjectCollection objChilds = obj.ChildOrcaObjects;
            foreach (OrcaObject childObj in objChilds)
            {
                OrcaObject[] childs = OrcaHistoryManager.EnumerateSubObjects(childObj, true);
                ret.AddRange(childs);
            }
        }
        return ret.ToArray();
    }
    #endregion

    #region Event operation
    /// <summary>
    /// Performs the update event.
    /// </summary>
    /// <param name="orcaObject">The orca object.</param>
    /// <param name="oldOrcaObject">The old orca object.</param>
    /// <param name="moveTargetOrcaObject">The move target orca object.</param>
    internal void PerformUpdateEvent(OrcaObject orcaObject, OrcaObject oldOrcaObject, OrcaObject moveTargetOrcaObject)
    {
        this.PerformUpdateEvent(new OrcaObject[]{orcaObject}, oldOrcaObject, moveTargetOrcaObject, false);
    }

    /// <summary>
    /// Performs the update event.
    /// </summary>
    /// <param name="orcaObjects">The orca objects.</param>
    /// <param name="oldOrcaObject">The old orca object.</param>
    /// <param name="moveTargetOrcaObject">The move target orca object.</param>
    /// <param name="queueEvent">if set to <c>true</c> [queue event].</param>
    internal void PerformUpdateEvent(OrcaObject[] orcaObjects, OrcaObject oldOrcaObject, OrcaObject moveTargetOrcaObject, bool queueEvent)
    {
        OrcaObject orcaObject;

        // A null array means the current event object; otherwise the first element becomes the
        // current event object.
        if (orcaObjects == null)
        {
            orcaObject = this.currentEventObject;
            orcaObjects = new[] { orcaObject };
        }
        else
        {
            orcaObject = orcaObjects[0];
            this.currentEventObject = orcaObjects[0];
        }
        // A move whose object now has a next sibling is reported as an insert before that sibling.
        // This rewrite of currentType happens even when update events are off.
        if (currentType == EnumUpdateType.Move && this.currentEventObject.Next != null)
        {
            this.currentType = EnumUpdateType.Insert;
            moveTargetOrcaObject = this.currentEventObject.Next;
        }
        if (!this.enableUpdateEvent)
        {
            return;
        }
        // No event is raised without an object, but the state above has already been updated.
        if (orcaObject == null)
        {
            return;
        }
        OrcaEventArgs e = new OrcaEventArgs(orcaObject, orcaObjects, oldOrcaObject, moveTargetOrcaObject, this.currentType);
        // Dispatch depends on the two flags. Not queued and not suspended fires now. Queued and
        // not suspended goes to eventQueue. Suspended and not queued goes only to
        // suspendedEventQueue. Queued and suspended goes to both queues.
        if (!queueEvent && !this.isSuspendedUpdateEvent)
        {
            PerformUpdateEvent(orcaObject, e);
        }
        else if (queueEvent || !this.isSuspendedUpdateEvent)
        {
            this.eventQueue.Enqueue(e);
        }
        if (this.isSuspendedUpdateEvent)
        {
            this.suspendedEventQueue.Enqueue(e);
        }
    }

    /// <summary>
    /// Performs the update event.
    /// </summary>
    /// <param name="obj">The obj.</param>
    /// <param name="e">The <see cref="OrcaEventArgs"/> instance containing the event data.</param>
    private void PerformUpdateEvent(OrcaObject obj, OrcaEventArgs e)
    {
        // The object's own event comes first. Otherwise, with EnableParentUpdateEvent, the event
        // goes to the object from GetParentObjectFromEnabledEvent, and for the root also to the
        // one from GetChildObjectFromEnabledEvent.
        if (obj.EnableUpdateEvent)
        {
            obj.PerformUpdatePropertyEvent(e);
        }
        else
        {
            if (this.enableParentUpdateEvent)
            {
                OrcaObject parentObj = OrcaInternalUtilities.GetParentObjectFromEnabledEvent(obj);
                if (parentObj != null)
                {
                    parentObj.PerformUpdatePropertyEvent(e);
                }
                if (object.ReferenceEquals(this.orcaManager.RootObject, obj))
                {
                    OrcaObject childObj = OrcaInternalUtilities.GetChildObjectFromEnabledEvent(obj);
                    if (childObj != null)
                    {
                        childObj.PerformUpdatePropertyEvent(e);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Performs the update event from queuing object.
    /// </summary>
    private void PerformUpdateEventFromQueuingObject()
    {
        while (this.eventQueue.Count != 0)
        {
            OrcaEventArgs e = this.eventQueue.Dequeue();
            OrcaObject orcaObject = e.UpdatedOrcaObject;
            var cnc = this.VerifyConnection(orcaObject);
            // Events whose object is no longer linked under its parent are dropped. Deletes, whose
            // object is detached, and group begin/end markers are exempt.
            if (cnc || e.UpdateType == EnumUpdateType.Delete || this.IsBeginEndGroup(e.UpdateType))
            {
                this.PerformUpdateEvent(orcaObject, e);
            }
        }
    }

    /// <summary>
    /// Determines whether [is begin end group] [the specified type].
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns></returns>
    private bool IsBeginEndGroup(EnumUpdateType type)
    {
        if (type == EnumUpdateType.BeginGroup || type == EnumUpdateType.EndGroup)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Performs the suspended update events.
    /// </summary>
    internal void PerformSuspendedUpdateEvents()
    {
        while (this.suspendedEventQueue.Count != 0)
        {
            OrcaEventArgs e = this.suspendedEventQueue.Dequeue();
            OrcaObject orcaObject = e.UpdatedOrcaObject;
            var cnc = this.VerifyConnection(orcaObject);
            // Unlike the queue flush, group begin/end events here are sent only if their object is
            // linked.
            if (cnc || e.UpdateType == EnumUpdateType.Delete)
            {
                this.PerformUpdateEvent(orcaObject, e);
            }
        }
    }

    /// <summary>
    /// Verifies the connection.
    /// </summary>
    /// <param name="obj">The obj.</param>
    /// <returns></returns>
    private bool VerifyConnection(OrcaObject obj)
    {
        // True only when obj is found by reference among its parent's children. No parent, or a
        // parent with no child, gives false. obj must not be null.
        if (obj.Parent == null)
        {
            return false;
        }
        if (obj.Parent.Child == null)
        {
            return false;
        }
        OrcaObjectCollection colect = obj.Parent.ChildOrcaObjects;
        foreach (OrcaObject item in colect)
        {
            if (object.ReferenceEquals(obj, item))
            {
                return true;
            }
        }
        return false;
    }
    #endregion
}
}
