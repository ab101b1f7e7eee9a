/*
 * Holds the data for one note as plain fields behind get/set properties with no validation, so
 * each value is kept exactly as the caller assigns it. Callers create an instance with the
 * parameterless constructor, fill it through the setters and read it back the same way, and Clone
 * gives them a separate copy made field by field.
 */
using System;

namespace zenraLix.innUtilsV2
{
  public class NotesItem : ICloneable
  {
    #region HTN Note Properties

        int noteID;
        int noteTypeID;
        string noteTypeName;
        string noteSubject;
        bool isActionRequired = false;
        /// <summary>
        /// DateOrTimeDue and DateUpdate have no initializer, so they read DateTime.MinValue until a
        /// caller sets them.
        /// </summary>
        DateTime dateOrTimeDue;
        /// <summary>
        /// NoteDetails and ConfirmationNumber start as empty strings, while NoteTypeName,
        /// NoteSubject, RoomNumber and UserName start as null, so readers must allow for both.
        /// </summary>
        string noteDetails = string.Empty;
        /// <summary>
        /// ReferenceID, ReferenceTypeID, RoomID, FromRoomID and ToRoomID start at -1 rather than 0,
        /// so a new instance reads -1 for each until it is set.
        /// </summary>
        int referenceID = -1;
        int referenceTypeID = -1;
        int noteStatusID;
        /// <summary>
        /// DirtyFlag is an int, not a bool, and any value given to it is stored unchanged.
        /// </summary>
        int dirtyFlag;
        string confirmationNumber = string.Empty;
        int roomID = -1;
        string roomNumber;
        string userName;
        int userID;
        DateTime dateUpdate;
        int fromRoomID = -1;
        int toRoomID = -1;
		    int noteSourceId;
        /// <summary>
        /// Both copy flags start false, and nothing in this class acts on them.
        /// </summary>
        bool copyNoteOnlyForFutureRes = false;
        bool isCopyNotesInfo = false;

		public int NoteSourceId
		{
			get { return noteSourceId; }
			set { noteSourceId = value; }
		}

    public bool IsCopyNotesInfo
    {
      get { return isCopyNotesInfo; }
      set { isCopyNotesInfo = value; }
    }

    public string RoomNumber
    {
      get { return roomNumber; }
      set { roomNumber = value; }
    }

    public DateTime DateOrTimeDue
        {
            get { return dateOrTimeDue; }
            set { dateOrTimeDue = value; }
        }

    public bool IsActionRequired
    {
      get { return isActionRequired; }
      set { isActionRequired = value; }
    }

    public int NoteID
    {
      get { return noteID; }
      set { noteID = value; }
    }

    public int NoteTypeID
    {
      get { return noteTypeID; }
      set { noteTypeID = value; }
    }

    public string NoteTypeName
    {
      get { return noteTypeName; }
      set { noteTypeName = value; }
    }

    public string NoteSubject
    {
      get { return noteSubject; }
      set { noteSubject = value; }
    }

    public int ReferenceID
        {
            get { return referenceID; }
            set { referenceID = value; }
        }

    public int ReferenceTypeID
        {
            get { return referenceTypeID; }
            set { referenceTypeID = value; }
        }

    public string ConfirmationNumber
        {
            get { return confirmationNumber; }
            set { confirmationNumber = value; }
        }

    public int RoomID
        {
            get { return roomID; }
            set { roomID = value; }
        }

    public string NoteDetails
    {
      get { return noteDetails; }
      set { noteDetails = value; }
    }

    public int NoteStatusID
    {
      get { return noteStatusID; }
      set { noteStatusID = value; }
    }

    public int DirtyFlag
    {
      get { return dirtyFlag; }
      set { dirtyFlag = value; }
    }

    #endregion

    /// <summary>
    /// Sets nothing itself, so a new instance carries only the field defaults above.
    /// </summary>
    public NotesItem()
		{
		}

    public int UserID
    {
      get { return userID; }
      set { userID = value; }
    }

    public string UserName
    {
      get { return userName; }
      set { userName = value; }
    }

    public DateTime DateUpdate
    {
      get { return dateUpdate; }
      set { dateUpdate = value; }
    }

    public int FromRoomID
    {
      get { return fromRoomID; }
      set { fromRoomID = value; }
    }

    public int ToRoomID
    {
      get { return toRoomID; }
      set { toRoomID = value; }
    }

    /// <summary>
    /// MemberwiseClone copies every field, and the only reference fields are immutable strings, so
    /// setting a property on the copy leaves the original unchanged. The result is typed object and
    /// must be cast back to NotesItem.
    /// </summary>
    public object Clone()
    {
      return this.MemberwiseClone();
    }

    public bool CopyNoteOnlyForFutureRes
    {
      get { return copyNoteOnlyForFutureRes; }
      set { copyNoteOnlyForFutureRes = value; }
    }
  }
}
