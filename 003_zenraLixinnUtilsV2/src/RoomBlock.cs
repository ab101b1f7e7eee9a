/*
 * Represents a room block in memory and reads and writes it through SQL Server stored procedures.
 * SaveRoomBlocks walks a RoomBlocks table. For each block it either deletes it or saves it on a
 * SqlCommand the caller supplies, then writes the returned ID back to both the block and its
 * sub-folio. Every other database call runs through SqlHelper on the inherited ConnInnUtils
 * connection, which the connection-taking constructors set. Reservations attached to a block live
 * in a lazily created Hashtable keyed by int. The trigger methods read the block's schedule rows
 * and create or delete scheduler triggers through SchedulingClient.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Collections;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// Summary description for RoomBlock.
    /// </summary>
    public class RoomBlock : innUtilBase
    {
        /// <summary>
        /// Starts at innConstants.DefaultIDMinusOne until an ID is assigned. SaveRoomBlocks
        /// overwrites it with the value returned by save_roomBlock, or with 0 when the save is
        /// skipped.
        /// </summary>
        private int roomBlockID = innConstants.DefaultIDMinusOne;
        private StayInformation roomBlockStayInformation;
        private int roomBlockIdentity;
        private int roomBlockType;
        private int roomBlockStatus;
        private int roomBlockActive = 1;
        private string roomBlockName = string.Empty;
        private string roomBlockDescription = string.Empty;
        private System.Data.DataSet dsRateGridData;
        private bool isRoomPickedUp;
        private bool isRoomBlocked;
        private bool isReservationCancelled;
        private Account accParent;
        /// <summary>
        /// Stays null until setReservationObject first creates it.
        /// </summary>
        private Hashtable htRoomBlockReservations;
        /// <summary>
        /// Kept as text, "1" by default. The 9-argument constructor stores its int argument through
        /// ToString, and the save passes this string to an Int parameter, so it must hold digits.
        /// </summary>
        private string reservationStatus = 1.ToString();
        private bool reservationStatusChanged = false;
        private bool autoAssignRoom = true;
        private int blockedReservations;
        private int pickedUpReservations;
        /// <summary>
        /// Sent as DBNull when it equals innConstants.DEFAULTIDZERO, otherwise as a Money value.
        /// </summary>
        private double adhocRateAmount;

        #region Constructors
        public RoomBlock()
		{
		}

        /// <summary>
        /// Only sets the inherited ConnInnUtils, which every SqlHelper-based query in this class
        /// reads. The parameterless constructor leaves it for the caller to set.
        /// </summary>
        public RoomBlock(SqlConnection connInnUtils)
		{
			ConnInnUtils = connInnUtils;
		}

		//For getting Room Block Details	
        public RoomBlock(int pRoomBlockID, int pRoomBlockStatus, int identity, int pRoomBlockType, SqlConnection conInnUtilsConnection, string pRoomBlockName, string pRoomBlockDescription, int pRoomBlockActive, int pRoomBlockReservationStatus)
		{	
			// Copies each argument to its field. The reservation status argument is stored as its
			// string form.
			roomBlockID = pRoomBlockID;	
			roomBlockName = pRoomBlockName;
			ConnInnUtils = conInnUtilsConnection;
            roomBlockStatus = pRoomBlockStatus;
            roomBlockDescription = pRoomBlockDescription;
            roomBlockIdentity = identity;
            roomBlockType = pRoomBlockType;
            roomBlockActive = pRoomBlockActive;
            reservationStatus = pRoomBlockReservationStatus.ToString();
		}
		
        public RoomBlock(int pRoomBlockID, int pRoomBlockStatus, int identity, int pRoomBlockType, SqlConnection conInnUtilsConnection, string pRoomBlockName, string pRoomBlockDescription, int pRoomBlockActive, int pRoomBlockReservationStatus, bool pAutoAssignRoom, double adhocRateAmt) :
            this(pRoomBlockID, pRoomBlockStatus, identity, pRoomBlockType, conInnUtilsConnection, pRoomBlockName, pRoomBlockDescription, pRoomBlockActive, pRoomBlockReservationStatus)
		{			
            // Runs after the chained constructor, so these two values are added on top of the nine
            // already stored.
            autoAssignRoom = pAutoAssignRoom;
            AdhocRateAmount = adhocRateAmt;
		}
		#endregion

		#region Properties

		/// <summary>
		/// It will be used to store room Block ID.
		/// </summary>
		public int RoomBlockID
		{
			get{return roomBlockID;}
			set{roomBlockID = value;}
		}

		/// <summary>
		/// It will be used to store room status.
		/// </summary>
		public int RoomBlockStatus
		{
			get{return roomBlockStatus;}
			set{roomBlockStatus = value;}
		}

		/// <summary>
		/// It will be used to store Room Block Stay Information.
		/// </summary>
		public StayInformation RoomBlockStayInformation
		{
			get
			{
				// Creates an empty StayInformation on first read, and again after the setter
				// stores null. SaveRoomBlockDetails can therefore read its members without a null
				// check.
				if(roomBlockStayInformation == null)
				{
					roomBlockStayInformation = new StayInformation();
				}
				return roomBlockStayInformation;
			}
			set{roomBlockStayInformation = value;}
		}

		/// <summary>
		/// It will be used to store Room Block Name.
		/// </summary>
		public string RoomBlockName
		{
			get{return roomBlockName;}
			set{roomBlockName = value;}
		}

		/// <summary>
		/// It will be used to store Room Block Description.
		/// </summary>
		public string RoomBlockDescription
		{
			get{return roomBlockDescription;}
			set{roomBlockDescription = value;}
		}

		/// <summary>
		/// It will be used to store Room Block Identity.
		/// </summary>
		public int RoomBlockIdentity
		{
			get{return roomBlockIdentity;}
			set{roomBlockIdentity = value;}
		}
       /// <summary>
       /// it is used to store blcok type.
       /// </summary>
		public int RoomBlockType
		{
			get{return roomBlockType;}
			set{roomBlockType = value;}
		}

		/// <summary>
		/// It will be used to store Room Block Active flag.
		/// </summary>
		public int RoomBlockActive
		{
			get{return roomBlockActive;}
			set{roomBlockActive = value;}
		}

		/// <summary>
		/// It will be used to store DataSet.
		/// </summary>
		public System.Data.DataSet DsRateGridData
		{
			get{return dsRateGridData;}
			set{dsRateGridData = value;}
		}

		/// <summary>
		/// It will be used to store Reservation status.
		/// </summary>
		public string ReservationStatus
		{
			get{return reservationStatus;}
			set{reservationStatus=value;}
		}

		/// <summary>
		/// use to Check whether Room is Picked Up or not.
		/// </summary>
		public bool IsRoomPickedUp
		{
			get{return isRoomPickedUp;}
			set{isRoomPickedUp = value;}
		}

		/// <summary>
		/// use to Check whether Reservation status is Cancelled or not.
		/// </summary>
		public bool IsReservationCancelled
		{
			get{return isReservationCancelled;}
			set{isReservationCancelled = value;}
		}

		/// <summary>
		/// use to Check whether Room is Blocked(On Hold) or not.
		/// </summary>
		public bool IsRoomBlocked
		{
			get{return isRoomBlocked;}
			set{isRoomBlocked = value;}
		}

        /// <summary>
        /// Use to store Account Parent.
        /// </summary>
        public Account AccParent
        {
            get { return accParent; }
            set { accParent = value; }
        }

        /// <summary>
        /// This is used to keep the reservation structure in the Room block.
        /// </summary>
        public Hashtable HtRoomBlockReservations
        {
            get { return htRoomBlockReservations; }
            set { htRoomBlockReservations = value; }
        }

        /// <summary>
        /// Indicates whether the reservation status has changed.
        /// </summary>
        public bool ReservationStatusChanged
        {
            get { return reservationStatusChanged; }
            set { reservationStatusChanged = value; }
        }

		/// <summary>
		/// To Enable/Disable AutoAssigning Room for Room Block
		/// </summary>
		public bool AutoAssignRoom
		{
			get { return autoAssignRoom; }
			set { autoAssignRoom = value; }
		}
		
		/// <summary>
		/// Number of blocked reservations of a Block.
		/// </summary>
		public int BlockedReservations
		{
			get{return blockedReservations;}
			set{blockedReservations=value;}
		}
		
		/// <summary>
		/// Number of picked up reservations of a Block.
		/// </summary>
		public int PickedUpReservations
		{
			get{return pickedUpReservations;}
			set{pickedUpReservations=value;}
		}

        /// <summary>
        /// Store the adhoc rate amount
        /// </summary>
        public double AdhocRateAmount
        {
            get { return adhocRateAmount; }
            set { adhocRateAmount = value; }
        }

		#endregion

        #region Methods
		/// <summary>
		/// this method saves RoomBlock in the Database
		/// </summary>
		/// <param name="roomBlocksObj"></param>
		/// <param name="pAccountID"></param>
		/// <param name="innCenterCommand"></param>
		/// <returns></returns>
		public RoomBlocks SaveRoomBlocks(RoomBlocks roomBlocksObj, int pAccountID, System.Data.SqlClient.SqlCommand innCenterCommand)
		{
            // Each key must be a boxed int, because it is cast to int before the lookup. Blocks
            // whose active flag is not -2 and whose status is neither 1 nor 3 are left untouched.
            // The same RoomBlocks object is returned, with IDs updated in place.
            foreach (System.Collections.DictionaryEntry de in roomBlocksObj.HtRoomBlockObjects)
            {
                RoomBlock roomBlockObj = roomBlocksObj.getRoomBlockObject((int)de.Key);

                // The -2 check comes first, so a block marked this way is deleted even when its
                // status is 1 or 3.
                if (roomBlockObj.RoomBlockActive == -2)
                {
                    // Runs delete_roomBlock on the caller's command with this block's current
                    // RoomBlockID.
                    roomBlockObj.DeleteRoomBlock(innCenterCommand);
                }
                else if (roomBlockObj.RoomBlockStatus == 3 || roomBlockObj.RoomBlockStatus == 1)
                {
                    // The sub-folio is looked up by the block's current ID before that ID is
                    // replaced below. A block reaching this branch needs AccParent, its master
                    // folio and a sub-folio under that ID, since each is dereferenced.
                    FolioClass subFolioClassObj = roomBlockObj.AccParent.AccMasterFolio.SubFolios.getFolioObject(roomBlockObj.RoomBlockID);

                    int roomBlockID = 0;

                    // With advanced groups enabled, a block named
                    // innConstants.DefaultRoomBlockName is not saved, and roomBlockID stays 0 for
                    // both the block and its sub-folio.
                    if (innUserContainer.EnabledAdvanceGroups && (roomBlockObj.RoomBlockName == innConstants.DefaultRoomBlockName))
                    {
                        // if block name is equals to DEFAULT then we should not add it as group account. available value as 0 in the save method
                    }
                    else
                    {
                        roomBlockID = roomBlockObj.SaveRoomBlockDetails(pAccountID, roomBlockObj, innCenterCommand);
                    }

                    // Writing the same value to both keeps the block and its sub-folio keyed
                    // alike, so a later lookup by RoomBlockID finds this sub-folio again.
                    roomBlockObj.RoomBlockID = roomBlockID;
                    subFolioClassObj.BlockID = roomBlockID;
                }
            }

			return roomBlocksObj;
		}

		/// <summary>
		/// It will be used to Save Room Block Details
		/// </summary>
		/// <param name="pAccountID"></param>
		/// <param name="pRoomBlock"></param>
		/// <param name="innCenterCommand"></param>
		/// <returns></returns>
        private int SaveRoomBlockDetails(int pAccountID, RoomBlock pRoomBlock, System.Data.SqlClient.SqlCommand innCenterCommand)
		{
			// Stays 0 when ExecuteScalar yields no value, since Convert.ToInt32 of a null object
			// is 0.
			int roomBlockID = 0;
			try
            {
                // Sixteen slots, each filled below before the array is handed to
                // setParametersToSqlCommand.
                System.Data.SqlClient.SqlParameter[] arParams = new System.Data.SqlClient.SqlParameter[16];

				arParams[0] = new System.Data.SqlClient.SqlParameter("@blockID", System.Data.SqlDbType.Int);
				// Status 3 sends innConstants.DefaultIDMinusOneString as @blockID instead of the
				// current ID. Any other status, including 1, sends RoomBlockID.
				if(pRoomBlock.RoomBlockStatus == 3)
				{
					arParams[0].Value = innConstants.DefaultIDMinusOneString; //-1
				}
				else
				{
					arParams[0].Value = pRoomBlock.RoomBlockID;
				}
				arParams[1] = new System.Data.SqlClient.SqlParameter("@accountID", System.Data.SqlDbType.Int);
				arParams[1].Value = pAccountID;
				arParams[2] = new System.Data.SqlClient.SqlParameter("@blockName", System.Data.SqlDbType.NVarChar,50);
				arParams[2].Value = pRoomBlock.RoomBlockName;

				arParams[3] = new System.Data.SqlClient.SqlParameter("@blockDesc", System.Data.SqlDbType.NVarChar,255);
				arParams[3].Value = pRoomBlock.RoomBlockDescription;
				
				arParams[4] = new System.Data.SqlClient.SqlParameter("@active", System.Data.SqlDbType.Int);
				// Always 1 here; removal goes through the delete path instead.
				arParams[4].Value = 1;
			
				arParams[5] = new System.Data.SqlClient.SqlParameter("@dateArrival", System.Data.SqlDbType.DateTime);
				// An empty date string becomes DBNull. Any other text is parsed with
				// Convert.ToDateTime under the current culture and throws FormatException if it
				// cannot be read.
				if (pRoomBlock.RoomBlockStayInformation.ArriveDate != string.Empty)
				{
					arParams[5].Value = Convert.ToDateTime(pRoomBlock.RoomBlockStayInformation.ArriveDate);
				}
				else
				{
					arParams[5].Value = System.DBNull.Value;
				}

				arParams[6] = new System.Data.SqlClient.SqlParameter("@dateDeparture", System.Data.SqlDbType.DateTime);
				if (pRoomBlock.RoomBlockStayInformation.DepartDate != string.Empty)
				{
					arParams[6].Value = Convert.ToDateTime(pRoomBlock.RoomBlockStayInformation.DepartDate);
				}
				else
				{
					arParams[6].Value = System.DBNull.Value;
				}

				arParams[7] = new System.Data.SqlClient.SqlParameter("@propertyID", System.Data.SqlDbType.Int);
				// There are three cases. A positive PropertyID is sent as is, and one equal to
				// innConstants.DefaultIDMinusOneString is sent as DBNull. Anything else, such as
				// "0", is sent as the negated SessionData.UserID, so a user ID of 42 becomes -42.
				// PropertyID must be numeric or null, because Convert.ToInt32 is applied before
				// the checks.
				if (Convert.ToInt32(pRoomBlock.RoomBlockStayInformation.PropertyID) > 0)
				{
					arParams[7].Value = Convert.ToInt32(pRoomBlock.RoomBlockStayInformation.PropertyID);
				}
				else if (pRoomBlock.RoomBlockStayInformation.PropertyID == innConstants.DefaultIDMinusOneString)
				{
				arParams[7].Value = DBNull.Value;
				}
                else
                {
                    arParams[7].Value = -SessionData.UserID;
                }

				arParams[8] = new System.Data.SqlClient.SqlParameter("@adults", System.Data.SqlDbType.Int);
				// Adults is converted directly and must hold a number (null gives 0), whereas an
				// empty Children is sent as DBNull.
				arParams[8].Value = Convert.ToInt32(pRoomBlock.RoomBlockStayInformation.Adults);

				arParams[9] = new System.Data.SqlClient.SqlParameter("@children", System.Data.SqlDbType.Int);
				if(pRoomBlock.RoomBlockStayInformation.Children != string.Empty)
				{
					arParams[9].Value = Convert.ToInt32(pRoomBlock.RoomBlockStayInformation.Children);
				}
				else
				{
					arParams[9].Value = System.DBNull.Value;
				}
			
				arParams[10] = new System.Data.SqlClient.SqlParameter("@ratePlanID", System.Data.SqlDbType.Int);
				// RatePlanID is converted directly, so it must be numeric or null, which gives 0.
				arParams[10].Value = Convert.ToInt32(pRoomBlock.RoomBlockStayInformation.RatePlanID);

				arParams[11] = new System.Data.SqlClient.SqlParameter("@promoCode", System.Data.SqlDbType.NVarChar,50);
				arParams[11].Value = pRoomBlock.RoomBlockStayInformation.PromoCode;

				arParams[12] = new System.Data.SqlClient.SqlParameter("@res_status", System.Data.SqlDbType.Int);
				// ReservationStatus is a string and is converted to the Int type of @res_status
				// when the command runs.
				arParams[12].Value = pRoomBlock.ReservationStatus;
			
			
				arParams[13] = new System.Data.SqlClient.SqlParameter("@enforceRules", System.Data.SqlDbType.Int);
				// Booleans become 1 or 0: EnforceRules for the Int @enforceRules and
				// AutoAssignRoom for the Bit @assignRoom.
				arParams[13].Value=pRoomBlock.RoomBlockStayInformation.EnforceRules?1:0;

				arParams[14] = new System.Data.SqlClient.SqlParameter("@assignRoom", System.Data.SqlDbType.Bit);
				arParams[14].Value = pRoomBlock.AutoAssignRoom == true ? 1 : 0;

                arParams[15] = new System.Data.SqlClient.SqlParameter("@adhocRateAmount", System.Data.SqlDbType.Money);
                // The cast to object lets both branches of the conditional share one type, so a
                // matching amount is stored as NULL and any other as the double value.
                arParams[15].Value = pRoomBlock.AdhocRateAmount == innConstants.DEFAULTIDZERO ? (object)DBNull.Value : pRoomBlock.AdhocRateAmount;

				// Reuses the caller's command, so the save runs on that command's connection and
				// any transaction it carries. Its previous CommandText and type are overwritten.
				innCenterCommand.CommandText = "save_roomBlock";
				innCenterCommand.CommandType = System.Data.CommandType.StoredProcedure;
				setParametersToSqlCommand(arParams, innCenterCommand);
				// The first column of the first row returned by save_roomBlock is read as the
				// block ID.
				roomBlockID = Convert.ToInt32(innCenterCommand.ExecuteScalar());
			}
			catch(Exception err)
			{
				// Any failure while building parameters or executing reaches the caller as the
				// same exception object.
				throw err;
			}
			return roomBlockID;
		}

		/// <summary>
		/// It will be used to delete Room Block
		/// </summary>
		/// <param name="innCenterCommand"></param>
        private void DeleteRoomBlock(System.Data.SqlClient.SqlCommand innCenterCommand)
		{
            // Deletes the block identified by this instance's RoomBlockID on the caller's command.
            // The public overload below runs on ConnInnUtils and also passes a user ID.
            System.Data.SqlClient.SqlParameter[] arParams = new System.Data.SqlClient.SqlParameter[1];

			arParams[0]= new System.Data.SqlClient.SqlParameter("@blockID",System.Data.SqlDbType.NVarChar,50);	
			arParams[0].Value = RoomBlockID;

            innCenterCommand.CommandText = "delete_roomBlock";
            innCenterCommand.CommandType = System.Data.CommandType.StoredProcedure;
            setParametersToSqlCommand(arParams, innCenterCommand);
			innCenterCommand.ExecuteNonQuery();
		}

		/// <summary>
		/// It will be used to get reservation IDs of all Blocked reservations
		/// </summary>
		/// <param name="pRoomBlockID"></param>
		/// <returns></returns>
		public System.Data.DataSet GetReservationIDsForBlock(string pRoomBlockID)
		{
            System.Data.SqlClient.SqlParameter[] arParams = new System.Data.SqlClient.SqlParameter[1];

			arParams[0]= new System.Data.SqlClient.SqlParameter("@blockID",System.Data.SqlDbType.NVarChar,50);	
            // The string ID must parse as an integer, or Convert.ToInt32 throws FormatException
            // before any query runs.
            arParams[0].Value = Convert.ToInt32(pRoomBlockID);

			// Returns the whole DataSet; GetBlockedReservationsForBlock counts the rows of its
			// first table.
			System.Data.DataSet dataReservationIDs = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_unpickedReservations_of_roomBlock" , arParams);

			return dataReservationIDs;
		}

		/// <summary>
		/// It will be used to get reservation IDs of all Picked Up reservations
		/// </summary>
		/// <param name="pRoomBlockID"></param>
		/// <returns></returns>
        public System.Data.DataTable GetPickedReservationIDsForBlock(string pRoomBlockID)
		{
            System.Data.SqlClient.SqlParameter[] arParams = new System.Data.SqlClient.SqlParameter[1];

			arParams[0]= new System.Data.SqlClient.SqlParameter("@blockID",System.Data.SqlDbType.NVarChar,50);	
            arParams[0].Value = Convert.ToInt32(pRoomBlockID);

			System.Data.DataSet dataReservationIDs = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_pickedReservations_of_roomBlock" , arParams);

			// Only the first result table is returned.
			return dataReservationIDs.Tables[0];
		}

		/// <summary>
		/// It will be used to get reservation IDs of all reservations
		/// </summary>
		/// <param name="pRoomBlockID"></param>
		/// <returns></returns>
        public System.Data.DataTable GetAllReservationIDsForBlock(string pRoomBlockID)
		{
            System.Data.SqlClient.SqlParameter[] arParams = new System.Data.SqlClient.SqlParameter[1];

			arParams[0]= new System.Data.SqlClient.SqlParameter("@blockID",System.Data.SqlDbType.NVarChar,50);	
            arParams[0].Value = Convert.ToInt32(pRoomBlockID);

			System.Data.DataSet dataReservationIDs = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_AllReservations_of_roomBlock" , arParams);

			return dataReservationIDs.Tables[0];
		}

		/// <summary>
		/// It will be used to get reservation IDs of all Blocked or Picked up reservations
		/// </summary>
		/// <param name="pRoomBlockID"></param>
		/// <param name="pIsBlocked"></param>
		/// <returns></returns>
        public System.Data.DataTable GetAllReservationIDsForBlock(string pRoomBlockID, bool pIsBlocked)
		{
            System.Data.SqlClient.SqlParameter[] arParams = new System.Data.SqlClient.SqlParameter[2];

			arParams[0]= new System.Data.SqlClient.SqlParameter("@blockID",System.Data.SqlDbType.NVarChar,50);	
			// Calls the same procedure as the one-argument overload, with @isBlocked sent as 1 for
			// true and 0 for false.
			arParams[0].Value = Convert.ToInt32(pRoomBlockID);

			arParams[1]= new System.Data.SqlClient.SqlParameter("@isBlocked",System.Data.SqlDbType.Bit);	
			arParams[1].Value = pIsBlocked == true ? 1 : 0;

			System.Data.DataSet dataReservationIDs = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_AllReservations_of_roomBlock" , arParams);

			return dataReservationIDs.Tables[0];
		}

		/// <summary>
		/// Get Number of blocked reservations of the RoomBlock
		/// </summary>
		/// <param name="pRoomBlockID"></param>
		/// <returns></returns>
		public int GetBlockedReservationsForBlock(int pRoomBlockID)
		{
			// Each call runs the query again and counts the rows of the first table. The int ID
			// goes through text and back, so 57 becomes "57" and then 57 again.
			return this.GetReservationIDsForBlock(Convert.ToString(pRoomBlockID)).Tables[0].Rows.Count;
		}

		/// <summary>
		/// Get Number of Picked up reservations of the RoomBlock
		/// </summary>
		/// <param name="pRoomBlockID"></param>
		/// <returns></returns>
		public int GetPickedUpReservationsForBlock(int pRoomBlockID)
		{
			// Same pattern over get_pickedReservations_of_roomBlock, whose first table is returned
			// directly.
			return this.GetPickedReservationIDsForBlock(Convert.ToString(pRoomBlockID)).Rows.Count;
		}

		#region Hashtable Methods for Room Block Reservations 
        /// <summary>
        /// Lazily creates the table. An existing entry under the same key is removed first, because
        /// Hashtable.Add throws ArgumentException on a duplicate key, so the last call for a key
        /// wins.
        /// </summary>
        public void setReservationObject(int keyType, Reservation reservationObject)
		{
			//Remove Reservation Object
			if(HtRoomBlockReservations == null)
			{
				HtRoomBlockReservations = new Hashtable();
			}
			if(HtRoomBlockReservations.ContainsKey(keyType))
			{
				HtRoomBlockReservations.Remove(keyType);
			}
			// Add New Object
			HtRoomBlockReservations.Add(keyType, reservationObject);
		}
		
        public Reservation getReservationObject(int keyType)
		{
			// Returns null both when the table has not been created and when the key is absent.
			if(isReservationExists(keyType) == true)
			{
				return (zenraLix.innUtilsV2.Reservation)HtRoomBlockReservations[keyType];
			}
			else
			{
				return null;
			}
		}

        public bool isReservationExists(int keyType)
        {
            // Null-safe: returns false until setReservationObject has created the table.
            return this.HtRoomBlockReservations != null && this.HtRoomBlockReservations.ContainsKey(keyType);
        }
		#endregion
		#endregion

		#region Used after donation
		/// <summary>
		/// It will be used to get inventory data for Reservations.
		/// </summary>
		/// <param name="pRoomBlockID"></param>
		/// <returns></returns>
        public System.Data.DataTable GetAllInventoryForBlock(string pRoomBlockID)
		{
            System.Data.SqlClient.SqlParameter[] arParams = new System.Data.SqlClient.SqlParameter[1];

			arParams[0]= new System.Data.SqlClient.SqlParameter("@blockID",System.Data.SqlDbType.NVarChar,50);	
            // The ID text is parsed to int before the call, so non-numeric text throws
            // FormatException.
            arParams[0].Value = Convert.ToInt32(pRoomBlockID);

			System.Data.DataSet dataReservationIDs = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_AllInventory_of_roomBlock" , arParams);

			return dataReservationIDs.Tables[0];
		}

		/// <summary>
		/// It will be used to get inventory data for Reservations. for RoomingList page
		/// </summary>
		/// <param name="pRoomBlockID"></param>
		/// <returns></returns>
        public System.Data.DataSet GetAllInventoryForRoomingList(string pRoomBlockID)
        {
            System.Data.SqlClient.SqlParameter[] arParams = new System.Data.SqlClient.SqlParameter[1];

            arParams[0] = new System.Data.SqlClient.SqlParameter("@blockID", System.Data.SqlDbType.NVarChar, 50);
            arParams[0].Value = Convert.ToInt32(pRoomBlockID);

            // Unlike GetAllInventoryForBlock, returns every result table of the procedure.
            return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_inventory_for_roominglist_GQ", arParams);

        }

		/// <summary>
		/// It will be used to get the summary details of a Room Block.
		/// </summary>
		/// <param name="pRoomBlockID"></param>
		/// <returns></returns>
        public System.Data.DataSet GetRoomBlockDetails(int pRoomBlockID)
        {
            System.Data.SqlClient.SqlParameter[] arParams = new System.Data.SqlClient.SqlParameter[1];

            arParams[0] = new System.Data.SqlClient.SqlParameter("@blockID", System.Data.SqlDbType.NVarChar, 50);
            arParams[0].Value = Convert.ToInt32(pRoomBlockID);

            // Returns the full DataSet from get_blockSummary_by_blockID rather than a single
            // table.
            return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_blockSummary_by_blockID", arParams);

        }

		
		#region Element Changes of Banquet

		/// <summary>
		/// To Save RoomBlock options 
		/// </summary>
		/// <param name="blockID"></param>
		/// <param name="chargeRouting"></param>
		/// <param name="releaseDate"></param>
		/// <param name="autoRelease"></param>
		public void UpdateBlockOptions(int blockID, int chargeRouting, string releaseDate, bool autoRelease)
		{
			System.Data.SqlClient.SqlParameter[] arParams = new System.Data.SqlClient.SqlParameter[4];

			arParams[0] = new System.Data.SqlClient.SqlParameter("@blockID", System.Data.SqlDbType.Int);
			arParams[0].Value = blockID;
			
			arParams[1] = new System.Data.SqlClient.SqlParameter("@chargeRouting", SqlDbType.Int);
			arParams[1].Value = chargeRouting;

			arParams[2] = new System.Data.SqlClient.SqlParameter("@releaseDate", SqlDbType.DateTime);
			// A null or empty release date is stored as NULL; other text is parsed with
			// Convert.ToDateTime.
			if(String.IsNullOrEmpty(releaseDate))
			{
				arParams[2].Value = DBNull.Value;
			}
			else
			{
				arParams[2].Value = Convert.ToDateTime(releaseDate);
			}

			arParams[3] = new System.Data.SqlClient.SqlParameter("@autoRelease", SqlDbType.Bit);
			arParams[3].Value = autoRelease;

            // Runs on ConnInnUtils through SqlHelper, separate from any command passed to
            // SaveRoomBlocks.
            Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "update_block_options", arParams);
        }

        #endregion
        #region DeleteRoomBlock
        /// <summary>
        /// Takes the block ID as text together with a user ID, and runs delete_roomBlock on
        /// ConnInnUtils rather than on a caller's command.
        /// </summary>
        public void DeleteRoomBlock(string blockID, int userID)
        {
            System.Data.SqlClient.SqlParameter[] arParams = new System.Data.SqlClient.SqlParameter[2];

            arParams[0] = new System.Data.SqlClient.SqlParameter("@blockID", System.Data.SqlDbType.NVarChar, 50);
            arParams[0].Value = blockID;

            arParams[1] = new System.Data.SqlClient.SqlParameter("@userID", System.Data.SqlDbType.Int);
            arParams[1].Value = userID;


            Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "delete_roomBlock", arParams);
        }
        #endregion

		#region Update Address
		public void UpdateAddress(String accountID)
		{
			System.Data.SqlClient.SqlParameter[] arParams = new System.Data.SqlClient.SqlParameter[1];
            arParams[0] = new System.Data.SqlClient.SqlParameter("@accountID", System.Data.SqlDbType.Int);
            // The string accountID is converted to the Int parameter type when the procedure runs.
            arParams[0].Value = accountID;

            Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "UPDATE_ADDRESS_REF_temp", arParams);
		}

		public DataSet  getAccountIDs()
		{
            // Calls get_accountIDs_temp with no parameters and returns its DataSet.
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_accountIDs_temp");
		}
        #endregion

        public DataSet getPreviewFolio(int blockID)
        {
            System.Data.SqlClient.SqlParameter[] arParams = new System.Data.SqlClient.SqlParameter[1];

            arParams[0] = new System.Data.SqlClient.SqlParameter("@blockID", System.Data.SqlDbType.Int);
            arParams[0].Value = blockID;

            // Returns every table of get_rpt_PreviewFolio for the block.
            return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_rpt_PreviewFolio", arParams);
        }

        public DataSet getBlockFolioDetails(int accountID)
        {
            System.Data.SqlClient.SqlParameter[] arParams = new System.Data.SqlClient.SqlParameter[1];

            arParams[0] = new System.Data.SqlClient.SqlParameter("@accountID", System.Data.SqlDbType.Int);
            arParams[0].Value = accountID;

            // Keyed by account ID rather than block ID.
            return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_rpt_BlockFolioDetails", arParams);
        }

        public void ReleaseGQBlocks(string pRoomBlockID, int pReleaseType, int pUserId, int pClientID)
        {
            System.Data.SqlClient.SqlParameter[] arParams = new System.Data.SqlClient.SqlParameter[4];

            arParams[0] = new System.Data.SqlClient.SqlParameter("@blockID", System.Data.SqlDbType.Int);
            // The text block ID is parsed to int first; the other three values pass through
            // unchanged.
            arParams[0].Value = Convert.ToInt32(pRoomBlockID);

            arParams[1] = new System.Data.SqlClient.SqlParameter("@Type", System.Data.SqlDbType.Int);
            arParams[1].Value = pReleaseType;

            arParams[2] = new System.Data.SqlClient.SqlParameter("@userID", System.Data.SqlDbType.Int);
            arParams[2].Value = pUserId;

            arParams[3] = new System.Data.SqlClient.SqlParameter("@clientID", System.Data.SqlDbType.Int);
            arParams[3].Value = pClientID;

            Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "Release_Blocks_GQ", arParams);
        }

        /// <summary>
        ///  Creates the scheduler triggers for the schedules of a group block.
        /// </summary>
        /// <param name="iClientId">tenant client id</param>
        /// <param name="iPropertyId">property  id</param>
        /// <param name="iBlockId">block id</param>
        /// <param name="iUserId">user id</param>
        /// <param name="referenceTypeId">property or block</param>
        /// <param name="dtStartDate">block start date</param>
        /// <param name="dtEndDate">block end date</param>
        /// <param name="innSourceId">innsource ID</param>
        /// <param name="strPropTimeZone">property time zone</param>
        public void createTriggrForGroupBlock(int iClientId, String iPropertyId, String iBlockId, int iUserId, String referenceTypeId, DateTime dtStartDate, DateTime dtEndDate, int innSourceId, String strPropTimeZone)
        {
            // Keeps the date and replaces the time, so a release date at 10:15 becomes the same
            // day at 23:59:59 once reparsed.
            string strFormat = "yyyy-MM-dd 23:59:59";
            // The table is disposed when the loop ends.
            using (DataTable dt = GetBlockScheduleFunctions(Convert.ToInt32(iBlockId)))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Each row needs non-null documentID, scheduleID, RuleID, propertyId and
                    // releaseDate values, since converting DBNull throws InvalidCastException.
                    int documentId = Convert.ToInt32(dr["documentID"]);
                    int scheduleId = Convert.ToInt32(dr["scheduleID"]);
                    int ruleId = Convert.ToInt32(dr["RuleID"]);
                    // An unrecognised trigger event maps to an empty rule type name, which is
                    // still passed on.
                    string ruleTypeName = GetSchedulingRuleType(dr["triggerEvent"].ToString());
                    int propertyId = Convert.ToInt32(dr["propertyId"]);
                    DateTime ruleReleaseDate = Convert.ToDateTime(dr["releaseDate"]);

                    string scheduleStrTmZm = dr["timeZoneText"].ToString();


                    DateTime greenvstartdate = DateTime.MinValue;
                    // Round-trips through text to drop the original time of day; the reparse uses
                    // the current culture.
                    ruleReleaseDate = Convert.ToDateTime((ruleReleaseDate.ToString(strFormat)));
                    // Treats the end-of-day time as local to the row's timeZoneText and converts
                    // it to the server's zone. The result becomes the trigger's StartDate, while
                    // EndDate comes from dtEndDate.
                    greenvstartdate = ConvertToServerTimeZone(ruleReleaseDate, scheduleStrTmZm);


                    //Convert Greenwish timezone datetime object into server date and time.

                    var triggerCreationEventObject = new TriggerCreationEventDataForAdvGroup
                    {
                        ClientId = iClientId,
                        PropertyId = Convert.ToInt32(iPropertyId),
                        ReferenceTypeId = referenceTypeId,
                        StartDate = greenvstartdate,
                        EndDate = dtEndDate,
                        SourceId = innSourceId.ToString(),
                        BlockID = Convert.ToInt32(iBlockId),
                        ScheduleId = scheduleId,
                        UserId = iUserId,
                        DocumentId = documentId,
                        RuleTypeName = ruleTypeName
                    };

                    // Only rows whose propertyId equals iPropertyId produce a trigger. Both sides
                    // are compared as ints, so "7" matches 7.
                    if (Convert.ToInt32(iPropertyId) == propertyId)
                    {
                        SchedulingClient.CreateTriggersOnBlockSave(triggerCreationEventObject, strPropTimeZone);
                    }

                }

            }
        }

        public void deleteTeriggrForGroupBlock(int iClientId, String iPropertyId, String iBlockId, int iUserId)
        {
            // Every schedule row of the block gets a delete call, with no property filter as in
            // createTriggrForGroupBlock.
            using (DataTable dt = GetBlockScheduleFunctions(Convert.ToInt32(iBlockId)))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    int scheduleId = Convert.ToInt32(dr["scheduleID"]);
                    // The array holds client, property, schedule and block, in that order and all
                    // as strings.
                    string[] value = { iClientId.ToString(), iPropertyId.ToString(), scheduleId.ToString(), iBlockId };
                    SchedulingClient.DeleteQuartzTigger(value,iUserId);
                }
            }
        }

        public DataTable GetBlockScheduleFunctions(int blockId)
        {
            SqlParameter[] arParams =
            {
                new SqlParameter("@blockId", SqlDbType.Int) { Value = blockId }
            };
            // Returns only the first table; both trigger methods wrap it in using.
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_block_schedule", arParams).Tables[0];
        }

        private static string GetSchedulingRuleType(string trigger)
        {
            string type = string.Empty;
            // Matching is exact and case-sensitive. "In-House" gives "ReservationRule", while
            // "in-house" matches no case and returns the empty string.
            switch (trigger)
            {
                // These nine reservation-status events share one rule type.
                case "Reserved":
                case "Confirmed":
                case "Guaranteed":
                case "In-House":
                case "Departed":
                case "Quote":
                case "On Hold":
                case "Cancelled":
                case "No Show":
                    type = "ReservationRule";
                    break;
                case "Arrival Date":
                    type = "ArrivalDateRule";
                    break;
                case "Departure Date":
                    type = "DepartureDateRule";
                    break;
                case "Date Change":
                    type = "DateRule";
                    break;
                case "Rate Change":
                    type = "RateRule";
                    break;
                case "Room Change":
                    type = "RoomRule";
                    break;
                case "No Rule": // Advanced Group Reservation Completion 
                    type = "AutoReleaseGroupBlock";
                    break;
            }

            return type;
        }

        public string GetGroupAccBillingTypeID(int clientID, int pRoomBlockID)
        {
            System.Data.SqlClient.SqlParameter[] arParams = new System.Data.SqlClient.SqlParameter[2];

            arParams[0] = new System.Data.SqlClient.SqlParameter("@clientID", System.Data.SqlDbType.Int);
            arParams[0].Value = clientID;

            arParams[1] = new System.Data.SqlClient.SqlParameter("@blockID", System.Data.SqlDbType.Int);
            arParams[1].Value = pRoomBlockID;

            // The scalar is turned into text with ToString, and a database NULL gives an empty
            // string. The procedure must return a value, because a null result cannot be
            // converted.
            return SqlHelper.ExecuteScalar(ConnInnUtils, CommandType.StoredProcedure, "get_GroupAcc_BillingTypeID", arParams).ToString();
        }

        private static DateTime ConvertToServerTimeZone(DateTime targetDate, String propertyTimeZone)
        {
            // The server's standard zone name is used as the destination ID. Both names must be
            // known system time zone IDs, or TimeZoneNotFoundException is thrown.
            string clientTimeZone = TimeZone.CurrentTimeZone.StandardName;
            // After reparsing, targetDate has Kind Unspecified, so it is read as a time in
            // propertyTimeZone.
            return TimeZoneInfo.ConvertTimeBySystemTimeZoneId(targetDate, propertyTimeZone, clientTimeZone);
        }

        #endregion
    }
}
