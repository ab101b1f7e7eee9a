/*
 * Holds one user's working state as a property bag: identity and client settings, currency and
 * rate defaults, and keyed caches of reservations, accounts, owner, travel agent, management and
 * rooming list billing objects. Most caches are Hashtables keyed by a caller-chosen int. A set
 * method replaces any entry under the same key, a get method returns null when the key is absent,
 * and a clear method empties the table in place. Some getters substitute defaults on read, such as
 * a rate plan of "-1" or a country of "1", and a few create their collection on first access. Bulk
 * reservation results live in the BulkProcessing object under string reservation IDs and are
 * queried by result code.
 */
using System;
using System.Data;
using System.Collections;

namespace zenraLix.innUtilsV2 {
	/// <summary>
	/// Every field is per instance and none is static, so separate UserContainer objects never
	/// share caches or settings.
	/// </summary>
	public class UserContainer : innUtilBase {

		#region variables
		private string userName;
		private int userID;
		private string clientName;
		private string timeZone;
		private string timeZoneText=string.Empty;
		private int currencyID;
		private string currencyCode        = string.Empty;
		private string currencySymbol      = string.Empty   ;
		/// <summary>
		/// Starts as "-1", the same text the RatePlanID getter returns when the field has been set
		/// to an empty string.
		/// </summary>
		private string ratePlanID          = "-1";
		private string sortField=string.Empty;

		private DocumentClass docClass;
		private AccountStatement accntStatement;
		private Reservations reservations;
		private NotesClass notesClassObj;
		private Accounts accounts;
		private Hashtable htReservationObjects;
		private string emailUser;
		private DataTable dtExtendedReservations;
		private Hashtable htAccountObjects;
		
		private Hashtable htUnitOwnerItemObjects;
		private DataSet propertyDetails;
		ReservationSearchParams resParams;
		private string lastName;
		private string firstName;
		ArrayList newFolioInfo;
		FolioDetails fDetails;
		RoomBlockDetails rDetails;
		Rate rateDetails;

		/// <summary>
		/// Created up front, unlike the reservation and account tables, but its property has no
		/// lazy creation, so it stays non-null only until a caller assigns null.
		/// </summary>
		Hashtable htExtendedReservationForGroup = new Hashtable();
		ArrayList packageCollection;
		string currencyAbbr = string.Empty;
		DataTable userAllowedFunctions;
		private bool isCustomConfirmMessage;


		/// <summary>
		/// Both rooming list tables start created, and their getters recreate them if they were set
		/// to null.
		/// </summary>
		Hashtable htBillingInfoForRoomingList=new Hashtable();
		Hashtable htPayInfoForRoomingList=new Hashtable();
		string blockReservationError = string.Empty;
		BulkProcessing bulkReservationProcessing = new BulkProcessing();

		/// <summary>
		/// Stored as text; the ClientCountryID getter resets to this same "1" when the value is a
		/// placeholder or empty.
		/// </summary>
		string clientCountryID = 1.ToString();
		bool clientAutoMaskingEnable = true;

		string fileToBeDeleted = string.Empty;


		private string clientTaxID = string.Empty;
		private string customTaxLabel = string.Empty;
		private int currentResID = innConstants.DEFAULTIDZERO;

	
        private bool isLongReservation;
        private int longReservationFormat;
        private int longReservationValue;

		private string requireAddressFields = string.Empty;
        private bool includeArrivalDepartureDatesAndNights;
        private bool enableAdvanceDeposit;
        private int useRatesFrom=1;
        private SectionDescription m_ObjSectionDescription;
        private System.Collections.Hashtable m_HsTimeZone = new System.Collections.Hashtable();
        private bool enableActivePolicy = false;
        private string guestReporttype = string.Empty;

        private Hashtable htTravelAgentItemObjects;
        private Hashtable htManagementItemObjects;

        private int foliotypeMode;
		#endregion

		#region Constructor
		/// <summary>
		/// Does nothing, so fields keep their initializers; htReservationObjects, htAccountObjects
		/// and the item tables stay null until a set method or lazy getter creates them.
		/// </summary>
		public UserContainer()
		{

		}

		public string FileToBeDeleted
		{
			get {return fileToBeDeleted;}
			set {fileToBeDeleted = value;}
		}
		#endregion

		#region Variable
		public string CurrencyAbbr
		{
			get { return currencyAbbr; }
			set { currencyAbbr = value; }
		}

		public ArrayList PackageCollection
		{
			get 
			{
				// Creates the list on first read, so callers can add packages without a null
				// check; assigning null through the setter makes the next read start a fresh empty
				// list.
				if(packageCollection == null)
				{
					packageCollection = new ArrayList();
				}
				return packageCollection;
			}
			set { packageCollection = value; }
		}

		public Rate RateDetail
		{
			get{return rateDetails;}
			set{rateDetails = value;}
		}
		
		public FolioDetails FolioDetail
		{
			get{return fDetails;}
			set{fDetails = value;}
		}

		public RoomBlockDetails RoomBlockDetail
		{
			get{return rDetails;}
			set{rDetails = value;}
		}
		
		public ArrayList NewFolioInformation
		{
			get{return newFolioInfo;}
			set{newFolioInfo = value;}
		}

		public string UserName
		{
			get{return userName;}
			set{userName = value;}
		}

		public int UserID
		{
			get{return userID;}
			set{userID = value;}
		}

		public string ClientName
		{
			get{return clientName;}
			set{clientName = value;}
		}

		public string TimeZone
		{
			get{return timeZone;}
			set{timeZone = value;}
		}

		public string TimeZoneText
		{
			get{return timeZoneText;}
			set{timeZoneText = value;}
		}

		public int CurrencyID
		{
			get{return currencyID;}
			set{currencyID = value;}
		}

		public string CurrencyCode
		{
			get 
			{
				// For the two currency modes, every read overwrites the stored code with a fixed
				// string, so a value assigned through the setter is discarded for those
				// currencies. Any other currency ID returns whatever was last assigned, initially
				// empty.
				if(CurrencyID==(int)innConstants.CurrencyMode.SaudiArabia)
				{
					currencyCode = "ريال";
				}
				else if(CurrencyID == (int)innConstants.CurrencyMode.UnitedArabEmirates)
				{
					currencyCode = "د.إ.\u200F";
				}

                return currencyCode;
			}
			set{currencyCode = value;}
		}

		public string CurrencySymbol
		{
			get{return currencySymbol;}
			set{currencySymbol = value;}
		}

		public DocumentClass Documentclass { get{return docClass;}  set{docClass = value;  } }

		
		public AccountStatement AccntStatement { get{return accntStatement;}  set{accntStatement = value;  } }

		public Reservations Reservations { get{return reservations;}  set{reservations = value;  } }
		public Accounts Accounts { get{return accounts;}  set{accounts = value;  } }
		
		public NotesClass NotesClassObj { get{return notesClassObj;}  set{notesClassObj = value;  } }

		public Hashtable ReservationObjects 
		{ 
			get
			{
				// Creates the table on first read, so ReservationObjects never returns null, even
				// after the setter was given null.
				if(htReservationObjects == null)
				{
					htReservationObjects = new Hashtable();
				}


				return htReservationObjects;
			}
			
			set{htReservationObjects = value;  } }

		public string EmailUser { get{return emailUser;}  set{emailUser = value;  } }
		
		public DataTable DTExtendedReservations { get{return dtExtendedReservations;}  set{dtExtendedReservations = value;  } }
		/// <summary>
		/// Keys are boxed ints and compare by value. A key already present is replaced by removing
		/// and adding, leaving one object per key.
		/// </summary>
		public void setReservationObject(int keyType,Reservation reservationObject)
		{
			if(htReservationObjects==null)
			{
				htReservationObjects = new Hashtable();
			}

			// A null reservation is ignored and any existing entry under the key is left
			// untouched, unlike the account and item setters, which store null.
			if(reservationObject!=null)
			{
				if (htReservationObjects.ContainsKey(keyType))
				{
					htReservationObjects.Remove(keyType);
				}	 	
				htReservationObjects.Add(keyType,reservationObject);
			}
		}

		/// <summary>
		/// Returns null both when the key is missing and when the table was never created, because
		/// isReservationExists checks both.
		/// </summary>
		public Reservation getReservationObject(int keyType)
		{
			if(this.isReservationExists(keyType))
			{
				return (Reservation) htReservationObjects[keyType];
			}
			else
				return null;
		}

		public bool isReservationExists(int keyType)
		{
			if(htReservationObjects!=null && htReservationObjects.ContainsKey(keyType))
				return true;

			return false;
		}

		/// <summary>
		/// Reads the table directly, so it expects ReservationObjects or setReservationObject to
		/// have created it first.
		/// </summary>
		public void removeReservationObject(int keyType)
		{
			if (htReservationObjects.ContainsKey(keyType))
			{
				htReservationObjects.Remove(keyType);
			}

		}

		
		/// <summary>
		/// Empties the table but keeps the same instance, so references obtained earlier from
		/// ReservationObjects see the change.
		/// </summary>
		public void clearReservations()
		{
			if(htReservationObjects!=null)
			{
				htReservationObjects.Clear();
			}
		}


		/// <summary>
		/// Unlike ReservationObjects, this getter does not create the table, so it returns null
		/// until setAccountObject has run or a table is assigned.
		/// </summary>
		public Hashtable AccountObjects { get{return htAccountObjects;}  set{htAccountObjects = value;  } }
		
		public void setAccountObject(int keyType,Account accountObject)
		{
			if(htAccountObjects==null)
			{
				htAccountObjects = new Hashtable();
			}

			if (htAccountObjects.ContainsKey(keyType))
				htAccountObjects.Remove(keyType);
	 	
			// A null account is stored as is. getAccountObject then returns null just as for a
			// missing key, so only isAccountExists can tell the two cases apart.
			htAccountObjects.Add(keyType,accountObject);
		}

		public Account getAccountObject(int keyType)
		{
			if(this.isAccountExists(keyType))
			{
				return (Account) htAccountObjects[keyType];
			}
			else
				return null;
		}

		public bool isAccountExists(int keyType)
		{
			if(htAccountObjects!=null && htAccountObjects.ContainsKey(keyType))
				return true;

			return false;
		}

		/// <summary>
		/// Same precondition as removeReservationObject: the table must already exist, created by
		/// setAccountObject or assigned through AccountObjects.
		/// </summary>
		public void removeAccountObject(int keyType)
		{
			if (htAccountObjects.ContainsKey(keyType))
			{
				htAccountObjects.Remove(keyType);
			}

		}

		public void clearAccounts()
		{
			if(htAccountObjects!=null)
			{
				htAccountObjects.Clear();
			}
		}

        /// <summary>
        /// These three getters return the raw field without creating it, so each yields null until
        /// its matching set method has run once.
        /// </summary>
        public Hashtable UnitOwnerItemObjects { get { return htUnitOwnerItemObjects; } set { htUnitOwnerItemObjects = value; } }

        public Hashtable TravelAgentItemObjects { get { return htTravelAgentItemObjects; } set { htTravelAgentItemObjects = value; } }
        public Hashtable ManagementItemObjects { get { return htManagementItemObjects; } set { htManagementItemObjects = value; } }

        /// <summary>
        /// Same replace-by-key pattern as setAccountObject, including storing null; the travel
        /// agent and management setters below repeat it for their own tables.
        /// </summary>
        public void setUnitOwnerItemObject(int keyType, UnitOwnerItem unitOwnerItemObject)
        {
            if (htUnitOwnerItemObjects == null)
            {
                htUnitOwnerItemObjects = new Hashtable();
            }

            if (htUnitOwnerItemObjects.ContainsKey(keyType))
                htUnitOwnerItemObjects.Remove(keyType);

            htUnitOwnerItemObjects.Add(keyType, unitOwnerItemObject);
        }


        public void setTravelAgentItemObject(int keyType, TravelAgentItem itemObj)
        {
            if (htTravelAgentItemObjects == null)
            {
                htTravelAgentItemObjects = new Hashtable();
            }

            if (htTravelAgentItemObjects.ContainsKey(keyType))
                htTravelAgentItemObjects.Remove(keyType);

            htTravelAgentItemObjects.Add(keyType, itemObj);
        }
        public void setManagementItemObject(int keyType, ManagementItem itemObj)
        {
            if (htManagementItemObjects == null)
            {
                htManagementItemObjects = new Hashtable();
            }

            if (htManagementItemObjects.ContainsKey(keyType))
                htManagementItemObjects.Remove(keyType);

            htManagementItemObjects.Add(keyType, itemObj);
        }


        /// <summary>
        /// Returns null for a missing key or for a table that was never created, through
        /// isUnitOwnerItemExists.
        /// </summary>
        public UnitOwnerItem getUnitOwnerItemObject(int keyType)
        {
            if (this.isUnitOwnerItemExists(keyType))
            {
                return (UnitOwnerItem)htUnitOwnerItemObjects[keyType];
            }
            else
                return null;
        }

        public TravelAgentItem getTravelAgentItemObject(int keyType)
        {
            if (this.isTravelAgentItemExists(keyType))
            {
                return (TravelAgentItem)htTravelAgentItemObjects[keyType];
            }
            else
                return null;
        }
        public ManagementItem getManagementItemObject(int keyType)
        {
            if (this.isManagementItemExists(keyType))
            {
                return (ManagementItem)htManagementItemObjects[keyType];
            }
            else
                return null;
        }

        /// <summary>
        /// The remover has no null check: calling it before any travel agent item was
        /// set throws.
        /// </summary>
        public bool isTravelAgentItemExists(int keyType)
        {
            if (htTravelAgentItemObjects != null && htTravelAgentItemObjects.ContainsKey(keyType))
                return true;

            return false;
        }
        /// <summary>
        /// The remover has no null check: calling it before any management item was
        /// set throws.
        /// </summary>
        public bool isManagementItemExists(int keyType)
        {
            if (htManagementItemObjects != null && htManagementItemObjects.ContainsKey(keyType))
                return true;

            return false;
        }


        /// <summary>
        /// The remover has no null check: calling it before any owner item was set
        /// throws.
        /// </summary>
        public bool isUnitOwnerItemExists(int keyType)
        {
            if (htUnitOwnerItemObjects != null && htUnitOwnerItemObjects.ContainsKey(keyType))
                return true;

            return false;
        }

        public void removeUnitOwnerItemObject(int keyType)
        {
            if (htUnitOwnerItemObjects.ContainsKey(keyType))
            {
                htUnitOwnerItemObjects.Remove(keyType);
            }

        }

        public void removeTravelAgentItemObject(int keyType)
        {
            if (htTravelAgentItemObjects.ContainsKey(keyType))
            {
                htTravelAgentItemObjects.Remove(keyType);
            }

        }
        public void removeManagementItemObject(int keyType)
        {
            if (htManagementItemObjects.ContainsKey(keyType))
            {
                htManagementItemObjects.Remove(keyType);
            }

        }


        /// <summary>
        /// Each of these clear methods empties its table in place and does nothing when the table
        /// was never created.
        /// </summary>
        public void clearUnitOwnerItems()
        {
            if (htUnitOwnerItemObjects != null)
            {
                htUnitOwnerItemObjects.Clear();
            }
        }

        public void clearTravelAgentItems()
        {
            if (htTravelAgentItemObjects != null)
            {
                htTravelAgentItemObjects.Clear();
            }
        }
        public void clearManagementItems()
        {
            if (htManagementItemObjects != null)
            {
                htManagementItemObjects.Clear();
            }
        }

		/// <summary>
		/// Joins the names with one space, and a null part becomes empty text; for example, "Ann"
		/// and "Lee" give "Ann Lee", "Ann" and null give "Ann ", and two nulls give a single space.
		/// </summary>
		public string GetClientFullName
		{
			get{return firstName+" "+lastName;}
		}

		public string FirstName
		{
			get{return firstName;}
			set{firstName = value;}
		}
		public string LastName
		{
			get{return lastName;}
			set{lastName = value;}
		}

		public string RatePlanID
		{
			get
			{
                // Only the empty string maps to "-1", and any other assigned value is returned as
                // is; for example, after RatePlanID = "" the getter yields "-1", and after
                // RatePlanID = "7" it yields "7".
                if (ratePlanID == string.Empty)
                {
                    return "-1";
                }
                else
                {
		    return ratePlanID;
                }
			}
			set
			{
				ratePlanID = value;
			}
		}

		public ReservationSearchParams ResParams
		{
			get{return resParams;}
			set{resParams = value;}
		}

		public DataSet PropertyDetails
		{
			get{return propertyDetails;}
			set{propertyDetails = value;}
		}

		public string SortField
		{
			get{return sortField;}

			set{sortField = value;}
		}

		public DataTable UserAllowedFunctions
		{
			get{return userAllowedFunctions;}
			set{userAllowedFunctions = value;}
		}

		public Hashtable HtExtendedReservationForGroup
		{
			get{return htExtendedReservationForGroup;}
			set{htExtendedReservationForGroup = value;}

		}

		public string BlockReservationError
		{
			get{return blockReservationError;}
			set{blockReservationError = value;}
		}

		public bool ClientAutoMaskingEnable
		{
			get{return clientAutoMaskingEnable;}
			set{clientAutoMaskingEnable = value;}

		}

		public bool IsCustomConfirmMessage 
		{
			get{return isCustomConfirmMessage;}
			set{isCustomConfirmMessage = value;}

		}

		public string ClientCountryID 
		{
			get
			{
				// A placeholder, the minus-one default or empty text resets the field itself to
				// "1", so the fallback persists after the first read.
				if (clientCountryID == innConstants.SELECT || clientCountryID == innConstants.DefaultIDMinusOneString || clientCountryID == string.Empty)
				{
					clientCountryID = 1.ToString();
				}

				return clientCountryID;
			}

			set{clientCountryID = value;}
		}

		public Hashtable HtBillingInfoForRoomingList
		{
			get
			{
				if(this.htBillingInfoForRoomingList==null)
				{
					this.htBillingInfoForRoomingList = new Hashtable();
				}

				return htBillingInfoForRoomingList;
			}
			set{htBillingInfoForRoomingList = value;}
		}


		/// <summary>
		/// Same replace-by-key pattern as setAccountObject, applied to the rooming list billing
		/// table.
		/// </summary>
		public void setBillInfoRoomingListObject(int keyType,RoomingListBillInfo accountBillInfoRoomingListObject)
		{
			if(htBillingInfoForRoomingList == null)
			{
				htBillingInfoForRoomingList = new Hashtable();
			}

			if (htBillingInfoForRoomingList.ContainsKey(keyType))
				htBillingInfoForRoomingList.Remove(keyType);
	 
			htBillingInfoForRoomingList.Add(keyType,accountBillInfoRoomingListObject);
		}

		public RoomingListBillInfo getBillInfoRoomingListObject(int keyType)
		{
			if(this.isBillingInfoRoomingListExists(keyType))
			{
				return (RoomingListBillInfo) htBillingInfoForRoomingList[keyType];
			}
			else
				return null;
		}

		/// <summary>
		/// Checks only the key and relies on the table existing; it is created at construction and
		/// recreated by HtBillingInfoForRoomingList or setBillInfoRoomingListObject after a null
		/// assignment.
		/// </summary>
		public bool isBillingInfoRoomingListExists(int keyType)
		{
			if(htBillingInfoForRoomingList.ContainsKey(keyType))
				return true;

			return false;
		}

		public void removeBillingInfoRoomingListObject(int keyType)
		{
			if (htBillingInfoForRoomingList.ContainsKey(keyType))
			{
				htBillingInfoForRoomingList.Remove(keyType);
			}
		}

		/// <summary>
		/// Clears only the rooming list billing table, not the account table or
		/// HtPayInfoForRoomingList.
		/// </summary>
		public void clearAccountsRoomingList()
		{
			if(htBillingInfoForRoomingList!=null)
			{
				htBillingInfoForRoomingList.Clear();
			}
		}

		public Hashtable HtPayInfoForRoomingList
		{
			get
			{
			 if(this.htPayInfoForRoomingList==null)
			 {
				htPayInfoForRoomingList = new Hashtable();
			 }
			 return htPayInfoForRoomingList;
			}
			set{htPayInfoForRoomingList = value;}
		}


		/// <summary>
		/// Starts as a new BulkProcessing; the result methods below reach its
		/// HtActionPerformedResult through this property, so they need it to be non-null.
		/// </summary>
		public BulkProcessing BulkReservationProcessing
		{
			get
			{
				return bulkReservationProcessing;
			}
			set{bulkReservationProcessing = value;}
		}

		/// <summary>
		/// Stores the result code under the reservation ID, replacing any earlier one, so the table
		/// holds only the latest result per ID; values go in as boxed ints.
		/// </summary>
		public void AddResultInActionHashTable(string pReservationID,int pActionPerformedResult)
		{
			if(this.BulkReservationProcessing.HtActionPerformedResult.ContainsKey(pReservationID))
			{
				this.BulkReservationProcessing.HtActionPerformedResult.Remove(pReservationID);
			}
			this.BulkReservationProcessing.HtActionPerformedResult.Add(pReservationID,pActionPerformedResult);
		}

		/// <summary>
		/// Returns true only when the stored result equals ReserveWithStopSell. It compares text,
		/// so a stored int matches when its string form equals the enum's number. A missing table,
		/// missing ID or any other result gives false.
		/// </summary>
		public bool isReservationExistsForAction(string keyType)
		{
			if(BulkReservationProcessing.HtActionPerformedResult!=null)
			{
				if(BulkReservationProcessing.HtActionPerformedResult.ContainsKey(keyType))
				{
					if(Convert.ToString(BulkReservationProcessing.HtActionPerformedResult[keyType])==((int)Reservation.ActionPerformedResult.ReserveWithStopSell).ToString())
					{
						return true;
					}
				}
				return false;
			}
			return false;
		}


		/// <summary>
		/// Returns true only for the Reserve result, comparing numerically after Convert.ToInt32. A
		/// missing table or ID gives false, and a stored value that cannot be converted makes
		/// Convert.ToInt32 throw.
		/// </summary>
		public bool isReservationExistsForActionPerformed(string keyType)
		{
			if(BulkReservationProcessing.HtActionPerformedResult!=null)
			{
				if (BulkReservationProcessing.HtActionPerformedResult.ContainsKey(keyType))
				{
					if (Convert.ToInt32(BulkReservationProcessing.HtActionPerformedResult[keyType]) == (int)Reservation.ActionPerformedResult.Reserve)
					{
						return true;
					}
				}
			}
			return false;
		}

		public string ClientTaxID 
		{
			get
			{
				return clientTaxID;
			}
			set{clientTaxID = value;}
		}

		public string CustomTaxLabel 
		{
			get{return customTaxLabel;}
			set{customTaxLabel = value;}
		}

		public int CurrentResID 
		{
			get
			{
				return currentResID;
			}
			set{currentResID = value;}
		}
		#endregion

		#region Reservation Settings

		/// <summary>
		/// The three long reservation settings are stored separately and never checked against each
		/// other here, so the format and value keep whatever is assigned even when this flag is
		/// false.
		/// </summary>
		public bool IsLongReservation
		{
			get
			{
				return this.isLongReservation;
			}

			set
			{
				this.isLongReservation = value;
			}
		}

		public int LongReservationFormat
		{
			get
			{
				return this.longReservationFormat;
			}
			set
			{
				this.longReservationFormat = value;
			}
		}

		public int LongReservationValue
		{
			get
			{
				return this.longReservationValue;
			}
			set
			{
				this.longReservationValue = value;
			}
		}

		public string RequireAddressFields
		{
			get
			{
				return this.requireAddressFields;
			}

			set
			{
				this.requireAddressFields = value;
			}
		}

		public int FolioTypeMode
		{
			get { return foliotypeMode; }
			set { foliotypeMode = value; }
		}

		public string GuestReportType
		{
			get { return this.guestReporttype; }
			set { this.guestReporttype = value; }
		}
		#endregion

        public bool IncludeArrivalDepartureDatesAndNights
        {
            get
            {
                return includeArrivalDepartureDatesAndNights;
            }

            set
            {
                includeArrivalDepartureDatesAndNights = value;
            }
        }

        public bool EnableAdvanceDeposit
        {
            get
            {
                return enableAdvanceDeposit;
            }

            set
            {
                enableAdvanceDeposit = value;
            }
        }
        public SectionDescription objSectionDescription
        {
            get
            {
                return m_ObjSectionDescription;
            }

            set
            {
                m_ObjSectionDescription = value;
            }
        }
        /// <summary>
        /// Drops the reference rather than emptying the object, so a caller still holding the old
        /// SectionDescription keeps its contents, and the next objSectionDescription read returns
        /// null.
        /// </summary>
        public void ClearSectionItems()
        {
            if (this.m_ObjSectionDescription != null)
            {
                this.m_ObjSectionDescription = null;
            }
        }

        public int UseRatesFrom {
           get { return useRatesFrom;}
            set { useRatesFrom = value;}
        }


        /// <summary>
        /// Auto-properties like this one start at their type default (0, false or null), since the
        /// constructor sets nothing.
        /// </summary>
        public int RunningAgedReceivables
        {
            get; set;
        }

        public int IsIncrementalRelization
        {
            get; set;
        }

        public System.Collections.Hashtable hsTimeZone
        {
            // Returns the table created with the field, so it is non-null until a caller assigns
            // null.
            get { return this.m_HsTimeZone; }
            set { this.m_HsTimeZone = value; }
        }

        public bool IsEnableDailyTrialBalance
        {
            get; set;
        }

        public bool EnableActivePolicy
        {
            get { return enableActivePolicy; }
            set { enableActivePolicy = value; }
        }

public bool EnabledAdvanceGroups { get; set; }

        public bool EnabledEmergencyRpt { get; set; }

        public bool IsEnableScheduling { get; set; }

        public string CrmProperty { get; set; }
    }
}
