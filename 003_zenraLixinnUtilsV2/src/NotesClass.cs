/*
 * Loads, edits and saves notes attached to a reference (an ID plus a reference type) through
 * stored procedures, and drives a DataGrid and DropDownList that show them. NoteQueries builds the
 * SqlParameter arrays and calls SqlHelper or a caller-supplied SqlCommand. NotesClass keeps the
 * loaded notes as NotesItem objects in notesItems, mirrors them into currentTable for binding, and
 * marks edits with DirtyFlag. saveNotes later writes only items flagged NewItem or Changed. The
 * static helpers turn picked date and time parts into the strings stored and shown for due times,
 * and map status numbers 0 to 3 to labels and button styles.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using Microsoft.ApplicationBlocks.Data;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using zenraLix.innUtilsV2;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Thin wrapper over the notes stored procedures; every query runs on ConnInnUtils except
	/// saveNotesItem and updateNoteStatus, which use the command or connection the caller passes.
	/// </summary>
	public class NoteQueries : innUtilBase
	{
		public NoteQueries(SqlConnection connInnUtil)
		{
			ConnInnUtils = connInnUtil;
		}

		/// <summary>
		/// The client ID comes from SessionData and falls back to -1 when no session data is set.
		/// Only the first result table is returned.
		/// </summary>
		public DataTable getNotesItems(int referenceID, int referenceTypeID, bool isCancelled)
		{
			SqlParameter[] arParms = new SqlParameter[4];

			arParms[0] = new SqlParameter("@referenceID", SqlDbType.Int);
			arParms[0].Value = referenceID;
			arParms[1] = new SqlParameter("@referenceTypeID", SqlDbType.Int);
			arParms[1].Value = referenceTypeID;
			arParms[2] = new SqlParameter("@isCancelled ", SqlDbType.Bit);
			arParms[2].Value = isCancelled;
			arParms[3] = new SqlParameter("@clientID ", SqlDbType.Int);
			arParms[3].Value = SessionData == null ? -1 : SessionData.ClientID;
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_notes", arParms).Tables[0];
		}

		/// <summary>
		/// activeStatus is sent as a VarChar and defaults to "1" when the caller omits it.
		/// </summary>
		public DataTable getNotesTypes(int accountType, int clientID, string activeStatus = "1")
		{
			SqlParameter[] arParms = new SqlParameter[3];

			arParms[0] = new SqlParameter("@accountType", SqlDbType.Int);
			arParms[0].Value = accountType;
			arParms[1] = new SqlParameter("@clientID", SqlDbType.Int);
			arParms[1].Value = clientID;
			arParms[2] = new SqlParameter("@ActiveStatus", SqlDbType.VarChar);
			arParms[2].Value = activeStatus;
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_notesType", arParms).Tables[0];
		}

		public DataTable getNoteStatus()
		{
			// This uses the SqlHelper overload that takes only a procedure name, so get_noteStatus
			// runs as a stored procedure with no parameters.
			return SqlHelper.ExecuteDataset(ConnInnUtils, "get_noteStatus").Tables[0];
		}

		/// <summary>
		/// Returns the whole DataSet, not just the first table, so callers can read every result
		/// set the procedure produces.
		/// </summary>
		public DataSet getHousekeepingTaskList(int clientID, int propertyID, int roomclassID, string dateEffective, string noteType, int noteStatus, bool includePastDueItems)
		{
			SqlParameter[] arParms = new SqlParameter[7];

			arParms[0] = new SqlParameter("@clientID", SqlDbType.Int);
			arParms[0].Value = clientID;
			arParms[1] = new SqlParameter("@propertyID", SqlDbType.Int);
			arParms[1].Value = propertyID;
			arParms[2] = new SqlParameter("@roomclassID", SqlDbType.Int);
			arParms[2].Value = roomclassID;
			arParms[3] = new SqlParameter("@dateEffective", SqlDbType.DateTime);
			// Only an empty string becomes SQL NULL. Any other text is given to a DateTime
			// parameter, and ADO.NET converts it when the command runs, so the text must parse as
			// a date.
			if (dateEffective == string.Empty)
			{
				arParms[3].Value = DBNull.Value;
			}
			else
			{
				arParms[3].Value = dateEffective;
			}
			arParms[4] = new SqlParameter("@noteType", SqlDbType.NVarChar);
			arParms[4].Value = noteType;
			arParms[5] = new SqlParameter("@noteStatus", SqlDbType.Int);
			arParms[5].Value = noteStatus;
			arParms[6] = new SqlParameter("@IncludePastDueItems", SqlDbType.Bit);
			arParms[6].Value = includePastDueItems;

			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_housekeepingTaskList", arParms);
		}

		/// <summary>
		/// Same query with past-due items left out.
		/// </summary>
		public DataSet getHousekeepingTaskList(int clientID, int propertyID, int roomclassID, string dateEffective, string noteType, int noteStatus)
		{
			return getHousekeepingTaskList(clientID, propertyID, roomclassID, dateEffective, noteType, noteStatus, false);
		}

		/// <summary>
		/// Differs from getHousekeepingTaskList in the procedure name and in sending the past-due
		/// switch as an Int rather than a Bit.
		/// </summary>
		public DataSet getRptHousekeepingTaskList(int clientID, int propertyID, int roomclassID, string dateEffective, string noteType, int noteStatus, int includePastDueItems)
		{
			SqlParameter[] arParms = new SqlParameter[7];

			arParms[0] = new SqlParameter("@clientID", SqlDbType.Int);
			arParms[0].Value = clientID;
			arParms[1] = new SqlParameter("@propertyID", SqlDbType.Int);
			arParms[1].Value = propertyID;
			arParms[2] = new SqlParameter("@roomclassID", SqlDbType.Int);
			arParms[2].Value = roomclassID;
			arParms[3] = new SqlParameter("@dateEffective", SqlDbType.DateTime);
			if (dateEffective == string.Empty)
			{
				arParms[3].Value = DBNull.Value;
			}
			else
			{
				arParms[3].Value = dateEffective;
			}
			arParms[4] = new SqlParameter("@noteType", SqlDbType.NVarChar);
			arParms[4].Value = noteType;
			arParms[5] = new SqlParameter("@noteStatus", SqlDbType.Int);
			arParms[5].Value = noteStatus;
			arParms[6] = new SqlParameter("@includePastDueItems", SqlDbType.Int);
			arParms[6].Value = includePastDueItems;

			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_rpt_housekeepingTaskList", arParms);
		}

		/// <summary>
		/// The command must already carry an open connection (and a transaction if one is used),
		/// because only its text, type and parameters are set here. The scalar result becomes the
		/// saved note's ID. Convert.ToInt32 turns a null result into 0.
		/// </summary>
		public int saveNotesItem(SqlParameter[] arParameters, SqlCommand innCenterCommand1)
		{
			innCenterCommand1.CommandText = "save_notes";
			innCenterCommand1.CommandType = System.Data.CommandType.StoredProcedure;

			setParametersToSqlCommand(arParameters, innCenterCommand1);
			return Convert.ToInt32(innCenterCommand1.ExecuteScalar());
		}
		public void updateNoteStatus(int referenceID, SqlConnection innCenterConn, int statusId)
		{

			SqlCommand innCenterCommand1 = new SqlCommand();
			innCenterCommand1.CommandText = "update_note_status";
			innCenterCommand1.CommandType = System.Data.CommandType.StoredProcedure;
			// The connection is opened only if needed and is left open afterwards; closing it is
			// up to the caller.
			if (innCenterConn.State != System.Data.ConnectionState.Open)
				innCenterConn.Open();
			innCenterCommand1.Connection = innCenterConn;
			SqlParameter[] arParameters = new SqlParameter[2];

			arParameters[0] = new SqlParameter("@referenceID", SqlDbType.Int);
			arParameters[0].Value = referenceID;
			arParameters[1] = new SqlParameter("@noteStatus", SqlDbType.Int);
			arParameters[1].Value = statusId;


			setParametersToSqlCommand(arParameters, innCenterCommand1);
			innCenterCommand1.ExecuteNonQuery();
		}

		public DataTable getTaskListReservations(DateTime QueueDate, int QueValue, int clientID, int propertyID, string roomNo, string guestName, int fromTaskList)
		{
			SqlParameter[] arParms = new SqlParameter[8];

			arParms[0] = new SqlParameter("@QueueDate", SqlDbType.DateTime);
			arParms[0].Value = QueueDate;
			arParms[1] = new SqlParameter("@QueValue", SqlDbType.Int);
			arParms[1].Value = QueValue;
			arParms[2] = new SqlParameter("@clientID", SqlDbType.Int);
			arParms[2].Value = clientID;
			arParms[3] = new SqlParameter("@propertyID", SqlDbType.Int);
			arParms[3].Value = propertyID;
			arParms[4] = new SqlParameter("@roomNo", SqlDbType.VarChar);
			arParms[4].Value = roomNo;
			arParms[5] = new SqlParameter("@guestName", SqlDbType.VarChar);
			arParms[5].Value = guestName;
			arParms[6] = new SqlParameter("@fromTaskList", SqlDbType.Int);
			arParms[6].Value = fromTaskList;
			arParms[7] = new SqlParameter("@isFromCheckIn", SqlDbType.Int);
			arParms[7].Value = 0;
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_resqueues_guestDetails", arParms).Tables[0];
		}
	}

	/// <summary>
	/// Holds the notes of one reference (entityID, entityType) and their edit state between page
	/// requests. ICloneable lets a caller take an independent working copy.
	/// </summary>
	public class NotesClass : innUtilBase, ICloneable
	{
		NoteQueries noteQuries;
		NotesItem notesItem;
		/// <summary>
		/// Source of temporary IDs for notes created in memory. They start at 1 and are replaced by
		/// the database ID once the note is saved.
		/// </summary>
		int NoteIDNext = 1;
		int notesStatus;
		ArrayList notesItems;
		DataTable dtNotesItems;
		int entityID;
		int entityType;
		DataTable currentTable;
		/// <summary>
		/// -1 until a caller sets a confirmation number.
		/// </summary>
		int confirmationNumber = -1;
		ArrayList arrDataToGetReservations;
		ArrayList arrSelectedResDetails;
		ArrayList arrItemNotes;
		ArrayList arrSelectedAccDetails;
		ArrayList arrDataToGetAccounts;
		NotesItem selectedNotesItem;
		int addedItemCount;

		public int AddedItemCount
		{
			get { return addedItemCount; }
			set { addedItemCount = value; }
		}
		
		public ArrayList ArrItemNotes
		{
			get { return arrItemNotes; }
			set { arrItemNotes = value; }
		}

		public ArrayList ArrSelectedAccDetails
		{
			get { return arrSelectedAccDetails; }
			set { arrSelectedAccDetails = value; }
		}
		/// <summary>
		/// Specifies the data needed to be queried from the database to get the Reservation that is currently selected.
		///  0 - IsSelected
		///  1 - GuestReservationId
		///  2 - ReservationId
		///  3 - ReservationNumber
		/// </summary>
		public ArrayList ArrDataToGetReservations
		{
			get { return arrDataToGetReservations; }
			set { arrDataToGetReservations = value; }
		}

		/// <summary>
		/// Specifies the data needed to be queried from the database to get the FullDetailsDevice.
		///  0 - IsSelected
		///  1 - AccountId
		///  2 - AccountNumber
		/// </summary>
		public ArrayList ArrDataToGetAccounts
		{
			get { return arrDataToGetAccounts; }
			set { arrDataToGetAccounts = value; }
		}

		/// <summary>
		/// Specifies the data needed to be resubmitted to the Details Device after it was queried.
		/// </summary>
		public ArrayList ArrSelectedResDetails
		{
			get { return arrSelectedResDetails; }
			set { arrSelectedResDetails = value; }
		}
		
		public int ConfirmationNumber
		{
			get { return confirmationNumber; }
			set { confirmationNumber = value; }
		}

		public int EntityRefID
		{
			get{return entityID;}
			set { entityID = value; }
		}

		public int EntityType
		{
			get{return entityType;}
			set {entityType = value; }
		}
		public System.Data.DataTable CurrentTable
		{
			get { return currentTable; }
			set { currentTable = value; }
		}
		public System.Data.DataTable DtNotesItems
		{
			get{return dtNotesItems;}
			set{dtNotesItems = value;}
		}

		public ArrayList NotesItems
		{
			get { return notesItems; }
			set { notesItems = value; }
		}

		public int NotesStatus
		{
			get { return notesStatus; }
			set { notesStatus = value; }
		}
		
		public NotesItem GetSelectedItem()
		{
			return selectedNotesItem;
		}

		/// <summary>
		/// Selecting -1 clears the selection. Any other ID is matched by a linear search of
		/// notesItems, which must already be filled. An ID that matches no item keeps the previous
		/// selection.
		/// </summary>
		public void SelectedItem(int pNoteID)
		{
			if (pNoteID == -1)
			{
				selectedNotesItem = null;
				return;
			}
			for (int i=0;i<notesItems.Count;i++)
			{
				if (pNoteID == ((NotesItem) notesItems[i]).NoteID)
				{
					selectedNotesItem = (NotesItem)notesItems[i];
					break;
				}
				
			}

		}

		

		public NotesClass()
		{
		}

		public NotesClass(SqlConnection sqlConnection)
		{
			ConnInnUtils = sqlConnection;
		}

		/// <summary>
		/// Loads notes with completed items excluded.
		/// </summary>
		public NotesClass(int pEntityID, int pEntityType, SqlConnection sqlConnection) : this(pEntityID, pEntityType, sqlConnection, false)
		{ }
		/// <summary>
		/// Loads the notes from the database straight away, so the connection must be usable when
		/// the object is constructed.
		/// </summary>
		public NotesClass(int pEntityID, int pEntityType, SqlConnection sqlConnection, bool isShowCompletedItemsChecked)
		{
			entityID = pEntityID;
			entityType = pEntityType;
			ConnInnUtils = sqlConnection;
			fillNotesItems(isShowCompletedItemsChecked);
		}

		public DataTable getNotesTypes(int pAccountType, int pClientID)
		{
			noteQuries = new NoteQueries(ConnInnUtils);
			return noteQuries.getNotesTypes(pAccountType, pClientID);
		}

		private void fillNotesItems(bool isCompleted)
		{
			noteQuries = new NoteQueries(ConnInnUtils);
			dtNotesItems = noteQuries.getNotesItems( entityID, entityType, isCompleted);
			fillNoteItems(dtNotesItems, false);
		}

		/// <summary>
		/// Rebuilds notesItems from scratch, one NotesItem per row, every item starting as
		/// NoChange. These columns must exist: noteID, noteTypeID, noteTypeName, subject,
		/// noteDetails, roomNumber, isActionReqd, due, noteStatusID, dateUpdate, userUpdate,
		/// loginID, FromRoomID and ToRoomID. sourceID and copyNotesInfo are optional. referenceID,
		/// referenceTypeID and accountOrResNumber are also needed when isFromTaskList is true.
		/// </summary>
		public void fillNoteItems(DataTable pDtNotesItems, bool isFromTaskList)
		{
			notesItems = new ArrayList();
			foreach (DataRow dr in pDtNotesItems.Rows)
			{
				notesItem = new NotesItem();
				if (pDtNotesItems.Columns.Contains("sourceID") && !string.IsNullOrEmpty(dr["sourceID"].ToString()))
				{
					notesItem.NoteSourceId = Convert.ToInt32(dr["sourceID"].ToString());
				}
				// A NULL noteID or noteTypeID reaches Convert.ToInt32 as an empty string and
				// throws a FormatException.
				notesItem.NoteID = Convert.ToInt32(dr["noteID"].ToString());
				notesItem.NoteTypeID = Convert.ToInt32(dr["noteTypeID"].ToString());
				notesItem.NoteTypeName = dr["noteTypeName"].ToString();
				notesItem.NoteSubject = dr["subject"].ToString();
				notesItem.NoteDetails = Convert.IsDBNull(dr["noteDetails"]) ? string.Empty : dr["noteDetails"].ToString();
				if (isFromTaskList)
				{
					notesItem.ReferenceID = Convert.ToInt32(dr["referenceID"].ToString());
					notesItem.ReferenceTypeID = Convert.ToInt32(dr["referenceTypeID"].ToString());
					notesItem.ConfirmationNumber = (Convert.IsDBNull(dr["accountOrResNumber"])? string.Empty: dr["accountOrResNumber"].ToString());
				}
				notesItem.RoomNumber = Convert.IsDBNull(dr["roomNumber"]) ? string.Empty : dr["roomNumber"].ToString();
				// NULL counts as false. Otherwise the bit's text ("True"/"False") is parsed.
				notesItem.IsActionRequired = (!Convert.IsDBNull(dr["isActionReqd"])  && Convert.ToBoolean(dr["isActionReqd"].ToString()));
				if (dr["due"] == DBNull.Value || dr["due"].ToString() == string.Empty)
				{
					// DateTime.MinValue stands for "no due date". bindItemsToDataTable and
					// GetSQLParameters turn it back into NULL.
					notesItem.DateOrTimeDue = DateTime.MinValue;
				}
				else
				{
					notesItem.DateOrTimeDue = Convert.ToDateTime(dr["due"].ToString());
				}
				notesItem.NoteStatusID = Convert.IsDBNull(dr["noteStatusID"]) ? 0 : Convert.ToInt32(dr["noteStatusID"].ToString());
				notesItem.DirtyFlag = (int)innConstants.NoteItemStatus.NoChange; // Not Dirty
				if (dr["dateUpdate"] == DBNull.Value || dr["dateUpdate"].ToString() == string.Empty)
				{
					notesItem.DateUpdate = DateTime.MinValue;
				}
				else
				{
					notesItem.DateUpdate = Convert.ToDateTime(dr["dateUpdate"].ToString());
				}
				if (dr["userUpdate"] != DBNull.Value && dr["userUpdate"].ToString() != string.Empty)
				{
					notesItem.UserID = Convert.ToInt32(dr["userUpdate"].ToString());
				}
				// A NULL userUpdate leaves UserID at whatever NotesItem sets by default.
				notesItem.UserName = dr["loginID"].ToString();
				if (dr["FromRoomID"] != DBNull.Value)
				{
					notesItem.FromRoomID = Convert.ToInt32(dr["FromRoomID"].ToString());
				}
				if (dr["ToRoomID"] != DBNull.Value)
				{
					notesItem.ToRoomID = Convert.ToInt32(dr["ToRoomID"].ToString());
				}
                if (pDtNotesItems.Columns.Contains("copyNotesInfo"))
                {
                    notesItem.IsCopyNotesInfo = (!Convert.IsDBNull(dr["copyNotesInfo"]) && Convert.ToBoolean(dr["copyNotesInfo"].ToString()));
                }
				notesItems.Add(notesItem);
			}
			// The source table is kept as the binding table, so its column layout is reused when
			// bindItemsToDataTable refills it.
			currentTable = pDtNotesItems;
		}

		/// <summary>
		/// Creates a note and saves it at once through the caller's command. The temporary ID from
		/// GetNextNoteID is replaced by the ID the save returns. The item is returned but is not
		/// added to notesItems.
		/// </summary>
		public NotesItem insertNewNoteItem(int notesTypeID, string noteTypeName, string noteSubject, string noteDetails, bool isActionRequired, int noteStatusID, System.DateTime dateOrTimeDue, int pEntityType, int pEntityID, string pConfirmationNumber, string roomNumber, int userID, string userName, SqlCommand innCenterCommand)
		{
			notesItem = new NotesItem();
			notesItem.NoteID = GetNextNoteID();
			notesItem.NoteTypeID = notesTypeID;
			notesItem.NoteTypeName = noteTypeName;
			notesItem.NoteSubject = noteSubject;
			notesItem.NoteDetails = noteDetails;
			notesItem.IsActionRequired = isActionRequired;
			notesItem.NoteStatusID = noteStatusID;
			// The due time is kept only for action-required notes. Otherwise it is reset to the
			// MinValue "no due date" marker and stored as NULL.
			if (notesItem.IsActionRequired)
			{
				notesItem.DateOrTimeDue = dateOrTimeDue;
			}
			else
			{
				notesItem.DateOrTimeDue = DateTime.MinValue;
			}
			notesItem.ReferenceTypeID = pEntityType;
			notesItem.ReferenceID = pEntityID;
			// The confirmation number is stored only for reservation references and stays unset
			// for other reference types.
			if (pEntityType == (int)innConstants.NoteReferenceTypeEnum.Reservation)
			{
				notesItem.ConfirmationNumber = pConfirmationNumber;
			}
			notesItem.RoomNumber = roomNumber;
			notesItem.UserID = userID;
			notesItem.UserName = userName;
			notesItem.DateUpdate = DateTime.Now;
			// NewItem makes GetSQLParameters send @noteID = -1, so the procedure inserts rather
			// than updates.
			notesItem.DirtyFlag = (int)innConstants.NoteItemStatus.NewItem; //new Item - Auto Save
			saveNotesItem(notesItem, innCenterCommand);
			notesItem.DirtyFlag = (int)innConstants.NoteItemStatus.NoChange; //New Item is saved to the database
			return notesItem;
		}

		/// <summary>
		/// Reads a row's status back from the button CSS classes set by setStylesToAction. Bold
		/// Complete gives 1, bold Cancel 2 and bold Delete 3, checked in that order. Any other
		/// combination gives 0.
		/// </summary>
		private int getNoteStatusValue(DataGridItem dgi)
		{
			int retValue = 0;
			if (((Button) dgi.FindControl("btnComplete")).CssClass == "ButtonCompleteBold")
				retValue = 1;
			else if (((Button) dgi.FindControl("btnCancelled")).CssClass == "ButtonCancelBold")
				retValue = 2;
			else if (((Button) dgi.FindControl("btnDelete")).CssClass == "ButtonDeleteBold")
				retValue = 3;

			return retValue;
		}


		/// <summary>
		/// currentTable must already exist with the note columns, for example from fillNoteItems,
		/// because its schema is reused.
		/// </summary>
		public void dataGridBind(DataGrid dgrid, ArrayList pNoteItems)
		{
			currentTable = bindItemsToDataTable(pNoteItems);
			dgrid.DataSource = currentTable;
			dgrid.DataBind();
		}

		/// <summary>
		/// Clear empties the shared table in place, so DtNotesItems is emptied too when it
		/// references the same table. Only the display columns are written. AcceptChanges leaves
		/// every row Unchanged, so the table carries no pending edits of its own.
		/// </summary>
		private DataTable bindItemsToDataTable(ArrayList pNotesItems)
		{
			currentTable.Clear();
			//make sure deleted Items are not included in Notes List
			foreach (NotesItem item in pNotesItems)
			{
				// Status 3 is Deleted (see getActionValue), so deleted notes stay in notesItems
				// for saving but are not shown.
				if (item.NoteStatusID == 3 ) continue;
				DataRow row = currentTable.NewRow();
				row["noteID"] = item.NoteID;
				row["noteTypeID"] = item.NoteTypeID;
				row["noteTypeName"] = item.NoteTypeName;
				row["subject"] = item.NoteSubject;
				row["noteDetails"] = item.NoteDetails;
				row["isActionReqd"] = item.IsActionRequired;
				if (item.DateOrTimeDue.Equals(DateTime.MinValue))
					row["due"] = DBNull.Value;
				else
					row["due"] = item.DateOrTimeDue;
				row["noteStatusID"] = item.NoteStatusID;
				row["roomNumber"] = item.RoomNumber;
				row["dateUpdate"] = item.DateUpdate;
				row["userUpdate"] = item.UserID;
				row["loginID"] = item.UserName;
				currentTable.Rows.Add(row);
			}
			currentTable.AcceptChanges();
			return currentTable;
		}

		private int GetNextNoteID()
		{
			// Post-increment: the first call returns 1, then 2, and so on, for each NotesClass
			// instance.
			return NoteIDNext++;
		}

		/// <summary>
		/// Only NewItem and Changed items are written. Their DirtyFlag is not reset here;
		/// resetNotesStatus does that.
		/// </summary>
		public void saveNotes( System.Data.SqlClient.SqlCommand innCenterCommand )
		{
			foreach (NotesItem item in notesItems)
			{
				if (item.DirtyFlag == (int)innConstants.NoteItemStatus.NewItem || item.DirtyFlag == (int)innConstants.NoteItemStatus.Changed)
				{
					// When EntityRefID is set, the item is re-pointed to it, so notes made before
					// the reference had an ID are saved against it. With EntityRefID 0 the item
					// keeps its own ReferenceID.
					item.ReferenceID = (EntityRefID != 0) ? EntityRefID : item.ReferenceID;
					saveNotesItem(item, innCenterCommand);
				}
			}
		}

		/// <summary>
		/// Same as the other overload but walks the list passed in rather than the notesItems
		/// field. EntityRefID still comes from this object.
		/// </summary>
		public void saveNotes(SqlCommand innCenterCommand, ArrayList notesItems)
		{
			foreach (NotesItem item in notesItems)
			{
				if (item.DirtyFlag == (int)innConstants.NoteItemStatus.NewItem || item.DirtyFlag == (int)innConstants.NoteItemStatus.Changed)
				{
					item.ReferenceID = (EntityRefID != 0) ? EntityRefID : item.ReferenceID;
					saveNotesItem(item, innCenterCommand);
				}
			}
		}

		/// <summary>
		/// The SQL runs on the command passed in, so several saves can share its connection and
		/// transaction. The returned ID overwrites the item's NoteID: for a new item, temporary ID
		/// 3 becomes the database ID.
		/// </summary>
		public void saveNotesItem(NotesItem pNotesItem, SqlCommand innCenterCommand)
		{
			noteQuries = new NoteQueries(ConnInnUtils);
			SqlParameter[] arParms = GetSQLParameters(pNotesItem);
			pNotesItem.NoteID = noteQuries.saveNotesItem(arParms, innCenterCommand);

		}

		/// <summary>
		/// Fourteen parameters in the order save_notes receives them. A ReferenceID or
		/// ReferenceTypeID of -1 is replaced by this object's EntityRefID or EntityType.
		/// </summary>
		public SqlParameter[] GetSQLParameters(NotesItem pNotesItem)
		{
			SqlParameter[] arParms = new SqlParameter[14];

			arParms[0] = new SqlParameter("@noteID", SqlDbType.Int);
			// For example, a NewItem whose temporary NoteID is 3 is sent as -1, while a Changed
			// item with NoteID 57 is sent as 57.
			arParms[0].Value = (pNotesItem.DirtyFlag == (int)innConstants.NoteItemStatus.NewItem) ? -1 : pNotesItem.NoteID;//-1 means new item
			arParms[1] = new SqlParameter("@noteTypeID", SqlDbType.Int);
			arParms[1].Value = pNotesItem.NoteTypeID;
			arParms[2] = new SqlParameter("@referenceID", SqlDbType.Int);
			arParms[2].Value = (pNotesItem.ReferenceID == -1) ? EntityRefID : pNotesItem.ReferenceID;
			arParms[3] = new SqlParameter("@referenceTypeID", SqlDbType.Int);
			arParms[3].Value = (pNotesItem.ReferenceTypeID == -1) ? EntityType : pNotesItem.ReferenceTypeID;
			arParms[4] = new SqlParameter("@subject", SqlDbType.NVarChar);
			arParms[4].Value = pNotesItem.NoteSubject;
			arParms[5] = new SqlParameter("@noteDetails", SqlDbType.NVarChar);
			arParms[5].Value = pNotesItem.NoteDetails;
			arParms[6] = new SqlParameter("@isActionReqd", SqlDbType.Bit);
			arParms[6].Value = pNotesItem.IsActionRequired;
			arParms[7] = new SqlParameter("@dateOrTimeDue", SqlDbType.DateTime);
			if (pNotesItem.DateOrTimeDue != DateTime.MinValue)
			{
				arParms[7].Value = pNotesItem.DateOrTimeDue;
			}
			else
			{
				arParms[7].Value = DBNull.Value;
			}
			arParms[8] = new SqlParameter("@noteStatusID", SqlDbType.Int);
			arParms[8].Value = pNotesItem.NoteStatusID;
			//logic for this updateDate - commonly required for all the objects -- BEGIN Date Update
			arParms[9] = new SqlParameter("@dateUpdate", SqlDbType.DateTime);
			// Always the current time; the item's own DateUpdate is not sent.
			arParms[9].Value = DateTime.Now;
			//logic for this updateDate -- END Date Update
			//logic for this userUpdate - commonly required for all the objects -- BEGIN UserUpdate 
			arParms[10] = new SqlParameter("@userUpdate", SqlDbType.NVarChar);
			// Both 0 and -1 mean no known user and are stored as NULL.
			if( pNotesItem.UserID == -1 || pNotesItem.UserID == 0)
			{
				arParms[10].Value =  DBNull.Value;
			}
			else
			{
				arParms[10].Value = pNotesItem.UserID;
			}
			//logic for this userUpdate -- END UserUpdate
			arParms[11] = new SqlParameter("@fromRoomID", SqlDbType.Int);
			arParms[11].Value = pNotesItem.FromRoomID;
			arParms[12] = new SqlParameter("@toRoomID", SqlDbType.Int);
			arParms[12].Value = pNotesItem.ToRoomID;
            arParms[13] = new SqlParameter("@copyNotesInfo", SqlDbType.Bit);
            arParms[13].Value = pNotesItem.IsCopyNotesInfo;

			return arParms;
		}

		public static string getNotesDateToSave(System.DateTime selectedDate,string hrs, string min, string meridian)
		{
			double timeConvert=12;
			// Example: a date of 5 March 2024 with hrs "3", min "15" and "PM" gives "03/05/24
			// 15:15:00"; 12 PM is hour 12 and 12 AM hour 0.
			string tempSelectedDate=  selectedDate.Date.ToString(("MM/dd/yy"));
			if(meridian.Equals("PM"))
			{
				tempSelectedDate= tempSelectedDate +" "+ ((Convert.ToInt32(hrs)%12+Convert.ToInt32(timeConvert))).ToString()+":"+min+":00";
			}
			else
			{
				tempSelectedDate= tempSelectedDate +" "+(Convert.ToInt32(hrs)%12).ToString()+":"+min+":"+ "00"; 

			}
			return tempSelectedDate;
		}

		/// <summary>
		/// The time text is appended unchanged, so it must already be in a form the database
		/// accepts.
		/// </summary>
		public static string getNotesDateToSave(System.DateTime selectedDate, string Time)
		{
			string tempSelectedDate = selectedDate.Date.ToString(("MM/dd/yy")) + " " + Time;
			return tempSelectedDate;
		}
		/// <summary>
		/// The string is parsed with the current culture and turned into a 12-hour clock with
		/// two-digit fields: hour 15, minute 5 gives "03:05 PM", and hour 0 gives "12:.. AM". A
		/// date other than today is prefixed with a three-letter weekday, a comma, the "MMM dd"
		/// month and day, and a dash.
		/// </summary>
		public static string getNotesDateToDisplay(string notesDate)
		{
			string disp = "";
			DateTime conDate=Convert.ToDateTime(notesDate);
			if (conDate.Hour >=12)
			{
				conDate=Convert.ToDateTime(notesDate);
				disp = (conDate.Hour == 12 ? 12 : conDate.Hour -12).ToString("0#") + ":" +Convert.ToDateTime(notesDate).Minute.ToString("0#") + " PM";
			}
			else
			{
				conDate=Convert.ToDateTime(notesDate);
				disp = (conDate.Hour == 0 ? 12 : conDate.Hour).ToString("0#") + ":" + Convert.ToDateTime(notesDate).Minute.ToString("0#") + " AM";
			}
			conDate=Convert.ToDateTime(notesDate);
			string tempDate=conDate.Date.ToString(("MM/dd/yy"));
			if(!tempDate.Equals(DateTime.Now.ToString(("MM/dd/yy"))))
			{
				disp=Convert.ToDateTime(notesDate).DayOfWeek.ToString().Substring(0,3)+", "+Convert.ToDateTime(notesDate).ToString(("MMM dd"))+" - "+disp;
			}

			return disp;
		}

		/// <summary>
		/// Binds the status list with noteStatusName as the shown text and noteStatusID as the
		/// value.
		/// </summary>
		public void getNoteStatus(DropDownList drpAction)
		{
			noteQuries = new NoteQueries(ConnInnUtils);
			drpAction.DataSource = noteQuries.getNoteStatus();
			drpAction.DataTextField = "noteStatusName";
			drpAction.DataValueField = "noteStatusID";
			drpAction.DataBind();

		}
		/* methods related to showing Action Type (Completed, Cancelled and Deleted) styles */
		public static void setStylesToAction(DataGridItem dgi, int selectedAction)
		{
			// Only one status button stays visible and bold for a final status. Values outside 0
			// to 3 change no style.
			switch (selectedAction)
			{
				case 0 : //Please Select
					((Button) dgi.FindControl("btnComplete")).CssClass = "ButtonCompleteNormal";
					((Button) dgi.FindControl("btnCancelled")).CssClass = "ButtonCancelNormal";
					((Button) dgi.FindControl("btnDelete")).CssClass = "ButtonDeleteNormal";
					break;
				case 1 :  //Completed
					((Button) dgi.FindControl("btnComplete")).CssClass = "ButtonCompleteBold";
					((Button) dgi.FindControl("btnComplete")).Attributes.Add("disabled", "disabled"); //disable if already there... 
					((Button) dgi.FindControl("btnCancelled")).CssClass = "ButtonCancelHide";
					((Button) dgi.FindControl("btnDelete")).CssClass = "ButtonDeleteHide";
					break;

				case 2 : //Cancelled
					((Button) dgi.FindControl("btnComplete")).CssClass = "ButtonCompleteHide";
					((Button) dgi.FindControl("btnCancelled")).CssClass = "ButtonCancelBold";
					((Button) dgi.FindControl("btnDelete")).CssClass = "ButtonDeleteHide";
					break;

				case 3 : //Delete
					((Button) dgi.FindControl("btnComplete")).CssClass = "ButtonCompleteHide";
					((Button) dgi.FindControl("btnCancelled")).CssClass = "ButtonCancelHide";
					((Button) dgi.FindControl("btnDelete")).CssClass = "ButtonDeleteBold";
					break;
			}
		}

		/// <summary>
		/// Any status outside 0 to 3 gives an empty string.
		/// </summary>
		public static string getActionValue(int statusID)
		{

			string retValue = string.Empty;
			switch (statusID)
			{
				case 0 : //Pending
					retValue = "Pending";
					break;
				case 1 : //Completed
					retValue = "Completed";
					break;
				case 2 : //Cancelled
					retValue = "Cancelled";
					break;
				case 3 : //Deleted
					retValue = "Deleted";
					break;
			}
			return retValue;
		}


		/// <summary>
		/// Styles are always applied. The status is stored only when isSetValue is true, and the
		/// grid row's ItemIndex is used as the index into notesItems. An index at or beyond
		/// notesItems.Count changes nothing.
		/// </summary>
		public void setActionStatus(DataGridItem dgi, int selectedAction, bool isSetValue, int userID)
		{

			setStylesToAction(dgi, selectedAction);

			if(isSetValue)
			{
				if(notesItems.Count > dgi.ItemIndex)
				{
					NotesItem tempNoteItem = (NotesItem) notesItems[dgi.ItemIndex];
					tempNoteItem.NoteStatusID = selectedAction;

					tempNoteItem.UserID = userID; // Added to Save Logged InUser ID
					// A NewItem keeps its flag, so it is still inserted with @noteID = -1 rather
					// than updated.
					if (tempNoteItem.DirtyFlag == (int)innConstants.NoteItemStatus.NoChange)
					{
						tempNoteItem.DirtyFlag = (int)innConstants.NoteItemStatus.Changed; //Dirty Item...
					}
				}
			}
		}

		/*
		 * Returns the Special Request Notes for the Guest Check in Process...
		 */
		public string getSpecialRequestNotes()
		{
			// If several notes match, the last one in list order wins. If none match, the result
			// is empty. The subject must match exactly, case included.
			string specialRequestDetails = string.Empty;
			foreach (NotesItem item in NotesItems)
			{
				if (item.NoteSubject == "Special Request")
				{
					specialRequestDetails = item.NoteDetails;
				}
			}
			return specialRequestDetails;
		}

		#region Additional Methods added for the Manage Office Forms Screen.

		/// <summary>
		/// Marks every item as saved, so a later saveNotes writes nothing until something is edited
		/// again.
		/// </summary>
		public void resetNotesStatus()
		{
			foreach (NotesItem item in NotesItems)
			{
				item.DirtyFlag = (int)innConstants.NoteItemStatus.NoChange;
			}
		}

		/// <summary>
		/// The item is not added to notesItems. It is saved only once placed in a list given to
		/// saveNotes, where its NewItem flag makes it an insert.
		/// </summary>
		public NotesItem CreateNewNotesItem()
		{
			return new NotesItem
					   {
						   UserID = innUserContainer.UserID,
						   NoteTypeID = 1, //Always Standard in OfficeService Screen
						   NoteTypeName = string.Empty,
						   NoteSubject = "No Show", //For Special Request(No Show)
						   NoteDetails = string.Empty,
						   NoteStatusID = 1,
						   IsActionRequired = false,	// for No Show  hide action		
						   UserName = innUserContainer.UserName,
						   DateUpdate = DateTime.Now,
						   DirtyFlag = (int)innConstants.NoteItemStatus.NewItem//This is used to set it for inserting to the notes table
					   };
		}
		#endregion

		/// <summary>
		/// The copy holds copies of the notes, so editing its notes or its selection leaves this
		/// object as it is.
		/// </summary>
		public object Clone()
		{
			// MemberwiseClone shares the DataTables, the other ArrayLists and noteQuries with the
			// original; only notesItems is rebuilt below.
			NotesClass objCloned = (NotesClass)this.MemberwiseClone();
			if (notesItems != null)
			{
				objCloned.notesItems = new ArrayList();
				foreach (NotesItem item in notesItems)
				{
					NotesItem itemCloned = (NotesItem)item.Clone();
					objCloned.notesItems.Add(itemCloned);
					// The selection is matched by reference, so the copy selects the clone of the
					// same note. A selected item that is not in notesItems stays shared with the
					// original.
					if (item == selectedNotesItem)
					{
						objCloned.selectedNotesItem = itemCloned;
					}
				}
			}
			return objCloned;
		}
	}
}
