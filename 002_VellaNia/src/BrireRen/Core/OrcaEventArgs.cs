namespace VellaNia.BrireRen.Core
{
using System;

using System.Text;

/// <summary>
/// Defines OrcaEventArgs class.
/// </summary>
public class OrcaEventArgs : EventArgs
{
	#region Fields (5) 

	/// <summary>
	/// Equals UpdatedOrcaObjects[0] for args built by OrcaHistoryManager.PerformUpdateEvent; the
	/// array may also list descendants.
	/// </summary>
	private OrcaObject updatedOrcaObject;
	private OrcaObject[] updatedOrcaObjects;
	private OrcaObject oldOrcaObject;
	/// <summary>
	/// Set for moves and inserts: the new parent for a move, or the sibling the object now precedes
	/// for an insert.
	/// </summary>
	private OrcaObject moveInsertTaretOrcaObject;
	private EnumUpdateType updateType;

	#endregion Fields 

	#region Constructors (1) 

	/// <summary>
	/// Initializes a new instance of the <see cref="OrcaEventArgs"/> class.
	/// </summary>
	/// <param name="updateOrcaObject">The update orca object.</param>
	/// <param name="updateOrcaObjects">The update orca objects.</param>
	/// <param name="oldOrcaObject">The old orca object.</param>
	/// <param name="moveInsertTaretOrcaObject">The move insert taret orca object.</param>
	/// <param name="updateType">Type of the update.</param>
	public OrcaEventArgs(OrcaObject updateOrcaObject, OrcaObject[] updateOrcaObjects, OrcaObject oldOrcaObject, OrcaObject moveInsertTaretOrcaObject, EnumUpdateType updateType)
	{
		// References are stored as given, not copied, so handlers see the objects' state when they
		// read them, not when the args were built.
		this.updatedOrcaObject = updateOrcaObject;
		this.updatedOrcaObjects = updateOrcaObjects;
		this.oldOrcaObject = oldOrcaObject;
		this.moveInsertTaretOrcaObject = moveInsertTaretOrcaObject;
		this.updateType = updateType;
	}

	#endregion Constructors 

	#region Properties (5) 

	/// <summary>
	/// Gets the updated orca object.
	/// </summary>
	/// <value>The updated orca object.</value>
	public OrcaObject UpdatedOrcaObject
	{
		get
		{
			return updatedOrcaObject;
		}
	}

	/// <summary>
	/// Gets the updated orca objects.
	/// </summary>
	/// <value>The updated orca objects.</value>
	public OrcaObject[] UpdatedOrcaObjects
	{
		get
		{
			return updatedOrcaObjects;
		}
	}

	/// <summary>
	/// Gets the old orca object.
	/// </summary>
	/// <value>The old orca object.</value>
	public OrcaObject OldOrcaObject
	{
		get
		{
			return oldOrcaObject;
		}
	}

	/// <summary>
	/// Gets the move insert taret orca object.
	/// </summary>
	/// <value>The move insert taret orca object.</value>
	public OrcaObject MoveInsertTaretOrcaObject
	{
		get
		{
			return moveInsertTaretOrcaObject;
		}
	}

	/// <summary>
	/// Gets the type of the update.
	/// </summary>
	/// <value>The type of the update.</value>
	public EnumUpdateType UpdateType
	{
		get
		{
			return updateType;
		}
	}

	#endregion Properties 

	#region Methods (1) 

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents the current <see cref="OrcaEventArgs"/>.
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/> that represents the current <see cref="OrcaEventArgs"/>.
	/// </returns>
	public override string ToString()
	{
		// Summary for logging: only the type, the updated object and the old object are printed.
		// The object array and the move/insert target are left out.
		StringBuilder dest = new StringBuilder();
		dest.Append("OrcaEventArgs {EventType=");
		dest.Append(this.updateType.ToString());
		dest.Append(", UpdatedOrcaObject=");
		dest.Append(this.updatedOrcaObject.ToString());
		dest.Append(" Old/TrgOrcaObject=");
		// Printed as "null" when absent, as for the group begin and end events raised by
		// BeginUndoGroup and EndUndoGroup, which carry no old object.
		dest.Append(this.oldOrcaObject == null ? "null" : this.oldOrcaObject.ToString());
		dest.Append("}");

		return dest.ToString();
	}

    #region EnumUpdateType - Enum for the update type.
    /// <summary>
    /// Enum for the update type.
    /// </summary>
    public enum EnumUpdateType : byte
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
        /// Move.
        /// </summary>
        Move,
        /// <summary>
        /// Insert
        /// </summary>
        Insert,
        /// <summary>
        /// Create.
        /// </summary>
        Create,
        /// <summary>
        /// Delete.
        /// </summary>
        Delete,
        /// <summary>
        /// Deserialized.
        /// </summary>
        DeSerialized,
        /// <summary>
        /// Undo group open.
        /// </summary>
        BeginGroup,
        /// <summary>
        /// Undo group close.
        /// </summary>
        EndGroup,
        /// <summary>
        /// History.
        /// </summary>
        ChangeHistory = 0x20
    }
    #endregion
	#endregion Methods 
}
}
