/*
 * Holds the full in-memory state of one hotel reservation: guest and contact data, mailing and
 * billing addresses, stay dates, per-night room assignments, folios, payment, notes and property
 * options, plus helpers that derive room facts from that state. The loading constructors set the
 * connection, build the query helper, create the default folio and then call
 * setReservationDetails, which fills the properties from a multi-table DataSet through
 * fillReservationProperties. After loading, OldRoomsAssignmentList is pointed at the loaded room
 * list so that changeRoomsToDirty can later compare old and new rooms. Most members are plain
 * backing fields; a few getters derive or lazily load their value on first read.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using zenraLix.MassTransit;

namespace zenraLix.innUtilsV2 {
    public partial class Reservation : innUtilBase {
        public System.DateTime dtPrevStartDate { get; set; }
        public System.DateTime dtPrevEndDate { get; set; }
        public int prevRoomId { get; set; }
        public string prevRatePlanId { get; set; }
        /// <summary>
        /// resCommandObj is the command handed to setRoomStatusDirty for each room in
        /// changeRoomsToDirty, so it must be set before that call.
        /// </summary>
        public string[] resDetails;
        public System.Data.SqlClient.SqlCommand resCommandObj;
        /// <summary>
        /// Used by getUniqueRoomsTable for the distinct-row query; checkForSplitRooms replaces it
        /// with a fresh instance each time it runs.
        /// </summary>
        public ReservationUtils resUtils = new ReservationUtils();
        public DataTable dtResRoomsAvailable; //To save all details about other rooms if reservation is changed to group
        public DataTable dtResRoomsAvailableBeforeSave; //To save all details about other rooms if reservation is changed to group
        public ArrayList resRoomsAssignmentList; //To save the room assignment info, sent by the reservation detial
        public ArrayList oldRoomsAssignmentList; //To save the room assignment info, sent by the reservation detial, to indentify multiple rooms selected to move.
        public FolioClass resMasterFolio; //To save saved as well as unsaved new folios

        /// <summary>
        /// Starts at the DefaultIDMinusOne sentinel until a caller assigns a user.
        /// </summary>
        public int userId = innConstants.DefaultIDMinusOne;

        private string m_CancellationNumber;
        private int m_ConfirmationNo;
        private string guestLastName = string.Empty;
        private bool splitRoomOrNot;
        private int sourceID;
        private PaymentInfo paymentInformation;
        private FolioQueries fQueries;
        private ReservationQueries resQuries;
        private bool isFromAvailSearch;
        private int folioTypeMode;
        private NotesClass currentNotes; //2060
        public bool IsEnabledscheduling { get; set; }

        private string mailing_faxExtention = string.Empty;
        private string mailingAddress3 = string.Empty;
        private string mailing_faxCountryCode = string.Empty;
        private string billing_faxExtention = string.Empty;
        private string billingAddress3 = string.Empty;
        private string billing_faxCountryCode = string.Empty;
        public ArrayList checkBoxValues;
        public property propertyOptions;
        public bool IsRoomChangeViaParkingLot { get; set; }
        /// <summary>
        /// The setter maps the string "0" to an empty string, so setting "0" reads back as "",
        /// while "1234" is stored unchanged; null is stored as null.
        /// </summary>
        public string CancellationNumber {
            get {
                return m_CancellationNumber;
            }
            set {
                if (value == "0") {
                    m_CancellationNumber = string.Empty;
                } else {
                    m_CancellationNumber = value;
                }
            }
        }

        /// <summary>
        /// Derived lazily: while the backing field still holds the DefaultIDMinusOneString sentinel
        /// and RoomsAssignmentList is not null, it reads the RoomSetID of the first assignment and
        /// stores "1" if that is "1", otherwise "0". The result is cached, so later changes to the
        /// list are ignored unless the setter resets the sentinel. A non-null but empty list makes
        /// the index read throw.
        /// </summary>
        public string IsBookByRoom {
            get {
                if (isBookByRoom == innConstants.DefaultIDMinusOneString && RoomsAssignmentList != null) {
                    isBookByRoom = ((RoomAssignment)RoomsAssignmentList[0]).RoomSetID == "1" ? "1" : "0";
                }
                return isBookByRoom;
            }
            set {
                isBookByRoom = value;
            }
        }

        private string confirmationNumber;
        private string specialInstructions;
        private bool isGroup;
        private System.Collections.ArrayList reservDetails;
        private int childern;
        private string billingAccountNo = string.Empty;
        private string billingTypeId = string.Empty;
        private string billingTypeName = string.Empty;
        private System.DateTime endDate;
        private string paymentReferenceID = string.Empty;
        private string guestSalutation = string.Empty;
        private string refPromoCode = string.Empty;
        private Guid resCheckOutTransferFItemID = innConstants.DefaultGuid;
        /// <summary>
        /// The sentinel value is what tells the IsBookByRoom getter that no value has been derived
        /// or set yet.
        /// </summary>
        private string isBookByRoom = innConstants.DefaultIDMinusOneString;
        private string userUpdateName = string.Empty;
        private int gcID = innConstants.DefaultIDMinusOne;

        private string reservationDateRange;
        private bool isEnforceRules;
        private string ccLast4digits;
        private string billingCountryName;
        private bool isAssignRoomsAutomatic;
        private bool isRoomsChanged;
        private string reportOption;
        private int referralsValue;
        private int isBlockedRes;
        /// <summary>
        /// Starts at the sentinel; the RoomBlockStatus getter also turns an empty string back into
        /// this sentinel.
        /// </summary>
        private string roomBlockStatus = innConstants.DefaultIDMinusOneString;
        private string marketsegmentName = string.Empty;
        /// <summary>
        /// Backs InitReservationID; the loading constructors set it to the reservation ID they were
        /// given.
        /// </summary>
        private int reservationID_initial = innConstants.DEFAULTIDZERO;
        public System.Collections.ArrayList roomsNeedDirtyStatus = new ArrayList(); // 2726
        /// <summary>
        /// Defaults to DefaultIDMinusOne until a move assigns a target reservation.
        /// </summary>
        private int transferReservationID = innConstants.DefaultIDMinusOne; //for room move
        private double adhocRateAmount;

        private string reservationStatus = string.Empty;
        private string prevReservationStatus;

        private string userBookedName = string.Empty;

        public string OldCreditCardNumber { get; set; } = string.Empty;

        public string TokenNumber { get; set; } = string.Empty;

        public string ExternalCancellationNumber { get; set; } = string.Empty;

        public System.DateTime DateLastUpdated { get; set; } = System.DateTime.MinValue;

        #region for testing
        /// <summary>
        /// To confirm if to save if or not, in case the rooms were not saved in Reservation Details
        /// </summary>
        public bool CheckToSaveFolioWhenRoomsNotSaved { get; private set; } = true;
        #endregion
        #region Exduing Room from Rooms Changes

        public string AccountToPick { get; set; } = string.Empty;
        #endregion

        /// <summary>
        /// Selected Exclude Room Date holds the date(string) that passed from edit rooms page
        /// to rooms grid and display the rooms availability details based on the date.
        /// </summary>
        public string SelectedExcludeRoomDate { get; set; } = string.Empty;

        public string AddOrAssign { get; set; } = "Assign";
        public int RoomID { get; set; } = innConstants.DefaultIDMinusOne;
        public int CompanyID { get; set; } = innConstants.DefaultIDMinusOne;
        private string createRoomChargesForNewDates = string.Empty;

        public string TaxExemptID { get; set; } = string.Empty;
        public string AccountID { get; set; } = string.Empty;
        public int FrequentGuestID { get; set; } = innConstants.DefaultIDMinusOne;
        public string GuestFirstName { get; set; } = string.Empty;
        public string ContactFirstName { get; set; } = string.Empty;
        public string ContactLastName { get; set; } = string.Empty;
        public string Billing_phoneCountryCode { get; set; } = string.Empty;
        public string Billing_altPhonecountryCode { get; set; } = string.Empty;
        public string BillingPostalCode { get; set; } = string.Empty;
        public string Mailing_phoneNumber { get; set; } = string.Empty;
        public string Mailing_phoneExtention { get; set; } = string.Empty;
        public string Mailing_altPhoneNumber { get; set; } = string.Empty;
        public string Mailing_altPhoneExtention { get; set; } = string.Empty;
        public string Mailing_faxNumber { get; set; } = string.Empty;

        public string MailingEmail { get; set; } = string.Empty;
        public string MailingAddress1 { get; set; } = string.Empty;
        public string MailingAddress2 { get; set; } = string.Empty;
        public string MailingCity { get; set; } = string.Empty;
        public string MailingCountryID { get; set; } = 1.ToString(); // USA is default here
        public string MailingTerritoryId { get; set; } = string.Empty;
        public string MailingPostalCode { get; set; } = string.Empty;
        public string Mailing_altPhonecountryCode { get; set; } = string.Empty;
        public string Mailing_phoneCountryCode { get; set; } = string.Empty;
        public string Billing_FirstName { get; set; } = string.Empty;
        public string Billing_LastName { get; set; } = string.Empty;
        public string Billing_phoneNumber { get; set; } = string.Empty;
        public string Billing_phoneExtention { get; set; } = string.Empty;
        public string Billing_altPhoneNumber { get; set; } = string.Empty;
        public string Billing_altPhoneExtention { get; set; } = string.Empty;
        public string Billing_faxNumber { get; set; } = string.Empty;
        public string BillingEmail { get; set; } = string.Empty;
        public string BillingAddress1 { get; set; } = string.Empty;
        public string BillingAddress2 { get; set; } = string.Empty;
        public string BillingCity { get; set; } = string.Empty;
        public string BillingTerritoryId { get; set; } = string.Empty;
        public string BillingCountryID { get; set; } = 1.ToString();  // USA is default here
        public string ReservationStatusValue { get; set; } = string.Empty;
        public string ReportDocContent { get; set; } = string.Empty;

        public string MailingTerritoryName { get; set; }
        public string MailingCountryName { get; set; }
        public string PromoCode { get; set; } = string.Empty;
        public string RatePlanName { get; set; } = string.Empty;
        public int TravelAgentID { get; set; } = innConstants.DefaultIDMinusOne;
        public string TravelAgentName { get; set; } = string.Empty;
        public string BillingTerritoryName { get; set; }

        public string BillingCountryName {
            get {
                return billingCountryName;
            }
            set {
                billingCountryName = value;
            }
        }

        public int ReportFolioID { get; set; } = innConstants.DefaultIDMinusOne;
        public bool ExcludeRoom { get; set; }
        public int UserUpdate { get; set; }
        public System.DateTime DateUpdate { get; set; }
        public System.DateTime CancelledDate { get; set; }
        public int CancelledBy { get; set; }

        public string CCLast4digits {
            get {
                return ccLast4digits;
            }
            set {
                ccLast4digits = value;
            }
        }
        public string BookedOn { get; set; }
        public DataTable DtListRoomClasses { get; set; }

        public int HouseAccountID { get; set; } = innConstants.DefaultIDMinusOne;
        public int GCAccountID { get; set; } = innConstants.DefaultIDMinusOne;
        public string BlockID { get; set; } = innConstants.DefaultIDMinusOneString;
        public string ReferralName { get; set; } = string.Empty;
        public string IsFromGuestStatement { get; set; } = string.Empty;
        public int SubSourceID { get; set; } = innConstants.DEFAULTIDZERO;



        public string BillingTypeName {
            get {
                return billingTypeName;
            }
            set {
                billingTypeName = value;
            }
        }

        public int MoveReservationID { get; set; } = innConstants.DefaultIDMinusOne;
        public string BillingName { get; set; }
        public int Adults { get; set; }

        public int Childern {
            get {
                return childern;
            }
            set {
                childern = value;
            }
        }
        public string NoRateCombinationmsg { get; set; } = string.Empty;
        public DataTable AsRoomsList { get; set; } //for the room pickup
        public bool IsEnforceRules {
            get {
                return isEnforceRules;
            }
            set {
                isEnforceRules = value;
            }
        }
        public bool IsRoomsSplit { get; set; }
        public bool IsRequiredRate { get; set; }
        public string ParkinglotName { get; set; }
        public string ReservationDateRange {
            get {
                return reservationDateRange;
            }
            set {
                reservationDateRange = value;
            }
        }

        public string PropertyName { get; set; }
        public System.DateTime StartDate { get; set; }
        public DateTime EndDate {
            get {
                return endDate;
            }
            set {
                endDate = value;
            }
        }
        public System.Data.DataTable SavedRoomsList { get; set; }
        public System.Collections.ArrayList RoomsAssignmentList { get; set; }  //this value is set or ref. in code behind
        public ArrayList OldRoomsAssignmentList {
            get {
                return oldRoomsAssignmentList;
            }
            set {
                oldRoomsAssignmentList = value;
            }
        }
        public System.Collections.ArrayList ResDetails {
            get {
                return reservDetails;
            }
            set {
                reservDetails = value;
            }
        }

        public int ParkingLotID { get; set; }

        public int PropertyID { get; set; }
        public int RoomClassID { get; set; } //this could end up holding multicount values.
        public string BillingTypeID {
            get {
                return billingTypeId;
            }
            set {
                billingTypeId = value;
            }
        }

        public string PaymentTypeID { get; set; }

        public string EarlyCheckout { get; set; }
        public string BillingNotes { get; set; }
        public string BillingCreditCardExpDate { get; set; }
        public string BillingAccountNumber {
            get {
                return billingAccountNo;
            }
            set {
                billingAccountNo = value;
            }
        }
        public bool IsPickedRoom { get; set; }
        public bool IsTaxExempt { get; set; }
        public bool IsGroup {
            get {
                return isGroup;
            }
            set {
                isGroup = value;
            }
        }
        public bool IsUseMailInfoChecked { get; set; }
        public string SpecialInstructions {
            get {
                return specialInstructions;
            }
            set {
                specialInstructions = value;
            }
        }
        public string CompanyName { get; set; }
        public string ConfirmationNumber {
            get {
                return confirmationNumber;
            }
            set {
                confirmationNumber = value;
            }
        }
        public string GuestLastName {
            get {
                return guestLastName;
            }
            set {
                guestLastName = value;
            }
        }

        public string Billing_faxCountryCode {
            get {
                return billing_faxCountryCode;
            }
            set {
                billing_faxCountryCode = value;
            }
        }
        public string Mailing_faxExtention {
            get {
                return mailing_faxExtention;
            }
            set {
                mailing_faxExtention = value;
            }
        }
        public string MailingAddress3 {
            get {
                return mailingAddress3;
            }
            set {
                mailingAddress3 = value;
            }
        }
        public string Mailing_faxCountryCode {
            get {
                return mailing_faxCountryCode;
            }
            set {
                mailing_faxCountryCode = value;
            }
        }
        public string Billing_faxExtention {
            get {
                return billing_faxExtention;
            }
            set {
                billing_faxExtention = value;
            }
        }
        public string BillingAddress3 {
            get {
                return billingAddress3;
            }
            set {
                billingAddress3 = value;
            }
        }
        public string DoNotMove { get; set; }
        public string ReservationStatus {
            get {
                return reservationStatus;
            }
            set {
                reservationStatus = value;
            }
        }
        public int FolioTypeMode {
            get {
                return folioTypeMode;
            }
            set {
                folioTypeMode = value;
            }
        }
        public int SourceID {
            get {
                return sourceID;
            }
            set {
                sourceID = value;
            }
        }
        public int TownID { get; set; }
        public FolioQueries FQueries {
            get {
                return fQueries;
            }
            set {
                fQueries = value;
            }
        }
        public bool CreateResFromAccounts { get; set; }
        public bool IsFromAvailSearch {
            get {
                return isFromAvailSearch;
            }
            set {
                isFromAvailSearch = value;
            }
        }
        public bool IsReservationRedirect { get; set; }
        public bool AutoGenerateFolio { get; set; }
        public FolioClasses AccntFolios { get; set; }
        public int ReservationID { get; set; }
        public int ConfirmationNo {
            get {
                return m_ConfirmationNo;
            }
            set {
                m_ConfirmationNo = value;
            }
        }

        public string Errmsg { get; set; }
        public FolioClass ResMasterFolio {
            get {
                return resMasterFolio;
            }
            set {
                resMasterFolio = value;
            }
        }
        public FolioClass CurrentFolio { get; set; }
        public PaymentInfo PaymentInformation {
            get {
                return paymentInformation;
            }
            set {
                paymentInformation = value;
            }
        }
        public string SwipeInfo { get; set; } //2445
        public ArrayList CopyReservation { get; set; } //Reservation copy
        public NotesClass CurrentNotes {
            get {
                return currentNotes;
            }
            set {
                currentNotes = value;
            }
        }
        public ArrayList CheckBoxFilterValues {
            get {
                return checkBoxValues;
            }
            set {
                checkBoxValues = value;
            }
        }
        /// <summary>
        /// Loads the property options lazily: a new property object is built from ConnInnUtils and
        /// PropertyID only when PropertyID is neither DefaultIDMinusOne nor 0 and nothing is cached
        /// yet. ConnInnUtils must therefore be set before the first read. Assigning null through
        /// the setter forces a reload on the next read, and the cached object is not refreshed if
        /// PropertyID changes later.
        /// </summary>
        public property PropertyOptions {
            get {
                if (PropertyID != innConstants.DefaultIDMinusOne && PropertyID != 0 && propertyOptions == null) {
                    propertyOptions = new property(ConnInnUtils, PropertyID);
                }

                return propertyOptions;
            }
            set {
                propertyOptions = value;
            }
        }
        public string GuestSalutation {
            get {
                return guestSalutation;
            }
            set {
                guestSalutation = value;
            }
        }
        public string BillingSalutation { get; set; }
        public string MailingSalutation { get; set; }

        public string RatePlanID { get; set; }
        public string RefPromoCode {
            get {
                return refPromoCode;
            }
            set {
                refPromoCode = value;
            }
        }

        public string UserUpdateName {
            get {
                return userUpdateName;
            }
            set {
                userUpdateName = value;
            }
        }
        public System.DateTime UserUpdateDate { get; set; }
        public bool IsFromCheckIn { get; set; }

        public int GCID {
            get {
                return gcID;
            }
            set {
                gcID = value;
            }
        }

        public System.Guid ResCheckOutTransferFItemID {
            get {
                return resCheckOutTransferFItemID;
            }
            set {
                resCheckOutTransferFItemID = value;
            }
        }

        public int IsBlockedRes {
            get {
                return isBlockedRes;
            }
            set {
                isBlockedRes = value;
            }
        }

        /// <summary>
        /// An empty string is normalised to DefaultIDMinusOneString and written back to the field,
        /// so callers never see ""; null is returned as null.
        /// </summary>
        public string RoomBlockStatus {
            get {
                if (roomBlockStatus == string.Empty) {
                    roomBlockStatus = innConstants.DefaultIDMinusOneString;
                }
                return roomBlockStatus;
            }
            set {
                roomBlockStatus = value;
            }
        }

        public int IsPickedRes { get; set; }
        public string MarketSegmentName {
            get {
                return marketsegmentName;
            }
            set {
                marketsegmentName = value;
            }
        }

        public int MarketSegmentValue { get; set; }

        public int ReferralsValue {
            get {
                return referralsValue;
            }
            set {
                referralsValue = value;
            }
        }

        public string ReportOption {
            get {
                return reportOption;
            }
            set {
                reportOption = value;
            }
        }

        public bool IsRoomsChanged {
            get {
                return isRoomsChanged;
            }
            set {
                isRoomsChanged = value;
            }
        }

        public bool IsCheckInRoomCondition { get; set; }

        public string PaymentReferenceID {
            get {
                return paymentReferenceID;
            }
            set {
                paymentReferenceID = value;
            }
        }

        public Account GuestProfile { get; set; }
        public int InnClientID { get; set; }

        public bool IsAssignRoomsAutomatic {
            get {
                return isAssignRoomsAutomatic;
            }
            set {
                isAssignRoomsAutomatic = value;
            }
        }

        public bool ChangeStatusInCheckInAndCheckOut { get; set; }
        public bool SendCallRestrictionMessage { get; set; }
        public bool SendPOSFolioInformation { get; set; }

        public int InitReservationID {
            get {
                return reservationID_initial;
            }
            set {
                reservationID_initial = value;
            }
        }
        public bool SendRestrictMovieMessgae { get; set; }

        public double AdhocRateAmount {
            get {
                return adhocRateAmount;
            }
            set {
                adhocRateAmount = value;
            }
        }

        //move reservation
        public int TransferReservationID {
            get {
                return transferReservationID;
            }
            set {
                transferReservationID = value;
            }
        }
        public bool IsLongRes { get; set; }
        public bool SendKeyMessage { get; set; }
        public bool IsPaymentDone { get; set; }
        public string PrevReservationStatus {
            get {
                return prevReservationStatus;
            }
            set {
                prevReservationStatus = value;
            }
        }
        public string UserBooked { get; set; } = string.Empty; //Reservation copy
        public string KeyCode { get; set; } = string.Empty;
        public bool IsQuote { get; set; }
        public bool IsBook { get; set; }
        public bool IsNewReservation { get; set; }
        public bool IsAdvancedGroupReservation { get; set; } //FB:8282
        public string ExtConfirmationNumber { get; set; } = string.Empty;
        public int GDSModificationGDSCRSID { get; set; } = -10;
        private const int _defaultBlackoutCrsID = -10;
        public int GDSModificationRoomclassID { get; set; } = 0;
        #region constructors
        /// <summary>
        /// Parameterless form: nothing is loaded, ReservationID is left at defaultReservationID,
        /// and the query helper and notes are built from whatever ConnInnUtils holds at this
        /// moment.
        /// </summary>
        public Reservation() {
            FolioTypeMode = 1;
            ReservationID = innConstants.defaultReservationID;
            InitReservationID = innConstants.DefaultIDMinusOne;
            resQuries = new ReservationQueries(ConnInnUtils);
            currentNotes = new NotesClass(ReservationID, 3, ConnInnUtils);
        }

        /// <summary>
        /// The connection is assigned first because the query helper and the notes object both take
        /// ConnInnUtils when they are created; reversing these steps would give them the previous
        /// value.
        /// </summary>
        public Reservation(SqlConnection connection) {
            ConnInnUtils = connection;
            FolioTypeMode = 1;
            ReservationID = innConstants.defaultReservationID;
            InitReservationID = innConstants.DefaultIDMinusOne;
            resQuries = new ReservationQueries(ConnInnUtils);
            currentNotes = new NotesClass(ReservationID, 3, ConnInnUtils);
        }

        /// <summary>
        /// Sets only the entity and default IDs; no connection is assigned here, so resQuries and
        /// the notes use the ConnInnUtils value present at construction.
        /// </summary>
        public Reservation(int entityID) {
            EntityID = entityID;
            ReservationID = innConstants.defaultReservationID;
            InitReservationID = innConstants.DefaultIDMinusOne;
            FolioTypeMode = 1;
            resQuries = new ReservationQueries(ConnInnUtils);
            currentNotes = new NotesClass(ReservationID, 3, ConnInnUtils);
        }

        /// <summary>
        /// Same as the full loading constructor with bAllResDetails false, so only the reservation
        /// detail query is used, not the one that also returns cancelled reservations.
        /// </summary>
        public Reservation(int pEntityID, int pReservationID, int pSourceID, int pTownID, bool pIsFromAccounts, bool pAutoGenerateFolio, bool pIsFromAvailSearch, bool pIsResRedirect, SqlConnection pConInnUtilsConnection) :
                           this(pEntityID, pReservationID, pSourceID, pTownID, pIsFromAccounts, pAutoGenerateFolio, pIsFromAvailSearch, pIsResRedirect, pConInnUtilsConnection, false) { }

        /// <summary>
        /// Main loading path. The order matters: the connection is set before resQuries is created,
        /// createDefaultFolio runs before setReservationDetails because fillReservationProperties
        /// passes ResMasterFolio to loadRoomDetails, and PropertyID is only known after
        /// setReservationDetails, so property options are built afterwards. For a new reservation
        /// (defaultReservationID) setReservationDetails does nothing, IsNewReservation is set and
        /// notes are created here. For an existing one the notes come from setReservationDetails.
        /// </summary>
        public Reservation(int pEntityID, int pReservationID, int pSourceID, int pTownID, bool pIsFromAccounts, bool pAutoGenerateFolio, bool pIsFromAvailSearch, bool pIsResRedirect, SqlConnection pConInnUtilsConnection, bool bAllResDetails) {
            ReservationID = pReservationID;
            // The initial ID keeps the ID this object was loaded with, even if ReservationID is
            // reassigned later.
            InitReservationID = pReservationID; //2ndary res
            EntityID = pEntityID;
            FolioTypeMode = 1;
            SourceID = pSourceID;
            TownID = pTownID;
            CreateResFromAccounts = pIsFromAccounts;
            IsFromAvailSearch = pIsFromAvailSearch;
            IsReservationRedirect = pIsResRedirect;
            AutoGenerateFolio = pAutoGenerateFolio;
            ConnInnUtils = pConInnUtilsConnection;
            resQuries = new ReservationQueries(ConnInnUtils);
            createDefaultFolio();
            setReservationDetails(pReservationID, bAllResDetails);
            // This copies the reference, not the items, so both properties share one ArrayList
            // until RoomsAssignmentList is replaced, for example by generateRoomAssignments. Until
            // then, changeRoomsToDirty sees the same first room on both sides and marks nothing.
            OldRoomsAssignmentList = this.RoomsAssignmentList; //for Dirty/Vacant status
            //get property options object
            if (this.PropertyID != innConstants.defaultResPropertyID) {
                property propOptions = new property(ConnInnUtils, this.PropertyID);
                propertyOptions = propOptions;
            }
            if (pReservationID == innConstants.defaultReservationID) {
                this.IsNewReservation = true;
                currentNotes = new NotesClass(pReservationID, 3, ConnInnUtils); //2060
            }
        }

        // include the property Id in the reservation constructor.
        public Reservation(int pEntityID, int pReservationID, int pSourceID, int pTownID, bool pIsFromAccounts, bool pAutoGenerateFolio, bool pIsFromAvailSearch, bool pIsResRedirect, SqlConnection pConInnUtilsConnection, bool bAllResDetails, int propertyID) {
            ReservationID = pReservationID;
            InitReservationID = pReservationID; //2ndary res
            EntityID = pEntityID;
            FolioTypeMode = 1;
            SourceID = pSourceID;
            TownID = pTownID;
            CreateResFromAccounts = pIsFromAccounts;
            IsFromAvailSearch = pIsFromAvailSearch;
            IsReservationRedirect = pIsResRedirect;
            AutoGenerateFolio = pAutoGenerateFolio;
            ConnInnUtils = pConInnUtilsConnection;
            resQuries = new ReservationQueries(ConnInnUtils);
            createDefaultFolio();
            setReservationDetails(pReservationID, bAllResDetails);
            OldRoomsAssignmentList = this.RoomsAssignmentList; //for Dirty/Vacant status
            //get property options object
            if (propertyID != innConstants.defaultResPropertyID) {
                property propOptions = new property(ConnInnUtils, propertyID);
                propertyOptions = propOptions;
            }
            if (pReservationID == innConstants.defaultReservationID) {
                IsNewReservation = true;
                currentNotes = new NotesClass(pReservationID, 3, ConnInnUtils); //2060
            }
        }
        #endregion

        /// <summary>
        /// Forwards all arguments with passignroom fixed at 1.
        /// </summary>
        public Reservation(int pEntityID, int pReservationID, int pSourceID, int pTownID, bool pIsFromAccounts, bool pAutoGenerateFolio, bool pIsFromAvailSearch, bool pIsResRedirect, SqlConnection pConInnUtilsConnection, int pAdults, int pChildern, DateTime pStartDate, DateTime pEndDate, string pEarlycheckout, int pRoomID, int pRoomclassID, int pPropertyID, int pClientID) :
                   this(pEntityID, pReservationID, pSourceID, pTownID, pIsFromAccounts, pAutoGenerateFolio, pIsFromAvailSearch, pIsResRedirect, pConInnUtilsConnection, pAdults, pChildern, pStartDate, pEndDate, pEarlycheckout, pRoomID, pRoomclassID, pPropertyID, pClientID, 1) {
        }
        /// <summary>
        /// Forwards all arguments and adds an empty string as the final argument.
        /// </summary>
        public Reservation(int pEntityID, int pReservationID, int pSourceID, int pTownID, bool pIsFromAccounts, bool pAutoGenerateFolio, bool pIsFromAvailSearch, bool pIsResRedirect, SqlConnection pConInnUtilsConnection, int pAdults, int pChildern, DateTime pStartDate, DateTime pEndDate, string pEarlycheckout, int pRoomID, int pRoomclassID, int pPropertyID, int pClientID, int passignroom) :
                   this(pEntityID, pReservationID, pSourceID, pTownID, pIsFromAccounts, pAutoGenerateFolio, pIsFromAvailSearch, pIsResRedirect, pConInnUtilsConnection, pAdults, pChildern, pStartDate, pEndDate, pEarlycheckout, pRoomID, pRoomclassID, pPropertyID, pClientID, passignroom, string.Empty) {
        }

        /// <summary>
        /// Passes pReservationID as both the entity ID and the reservation ID, turns off every
        /// flag, and loads without cancelled details through the nine-argument constructor.
        /// </summary>
        public static Reservation GetReservation(int pReservationID, int pSourceID, int pTownID, SqlConnection pConInnUtilsConnection) {
            return new Reservation(pReservationID, pReservationID, pSourceID, pTownID, false, false, false, false, pConInnUtilsConnection);
        }
        #region methods
        /// <summary>
        /// Counts the distinct roomId values in dtRooms and reports a split when there are more
        /// than one. For example, rows 101, 101, 102 give two distinct rooms and return true; 101,
        /// 101 or an empty table return false.
        /// </summary>
        public bool checkForSplitRooms(DataTable dtRooms) {
            resUtils = new ReservationUtils();
            bool isRoomsSplit = false;
            string[] sColNames = { "roomId" };
            if (resUtils.SelectDistinct(dtRooms, sColNames).Rows.Count > 1) {
                isRoomsSplit = true;
            }
            return isRoomsSplit;
        }

        /// <summary>
        /// Builds a one-column table with one row per assignment, so a room used on several nights
        /// appears several times, and then returns the distinct rows. For example, nights in rooms
        /// 12, 12 and 15 produce rows 12, 12, 15, reduced to 12 and 15. A null list throws in the
        /// foreach; an empty list yields an empty table.
        /// </summary>
        public DataTable getUniqueRoomsTable(ArrayList roomAssignmentsList) {
            DataTable dtRooms = new DataTable("Rooms");
            dtRooms.Columns.Add("roomID", System.Type.GetType("System.Int32"));

            foreach (RoomAssignment cRoomAssignment in roomAssignmentsList) {
                DataRow drAvailRooms = dtRooms.NewRow();
                drAvailRooms[0] = cRoomAssignment.roomID;
                dtRooms.Rows.Add(drAvailRooms);
            }
            dtRooms.AcceptChanges();

            string[] sColNames = { "roomId" };
            return resUtils.SelectDistinct(dtRooms, sColNames);
        }

        /// <summary>
        /// Returns an arraylist of distinct rooms.
        /// </summary>
        /// <param name="roomAssignmentsList"></param>
        /// <returns></returns>
        public ArrayList getUniqueRooms(ArrayList roomAssignmentsList) {
            // Copies the first column of each distinct row, in the order the distinct table
            // returns them, so the list holds the room ID values themselves, not the assignment
            // objects.
            ArrayList uniqueRoomsList = new ArrayList();
            DataTable dtNoDupRooms = getUniqueRoomsTable(roomAssignmentsList);

            // An empty table leaves the list empty rather than null, so callers can always iterate
            // the result.
            if (dtNoDupRooms.Rows.Count > 0) {

                foreach (DataRow dr in dtNoDupRooms.Rows) {
                    uniqueRoomsList.Add(dr[0]);
                }

            }
            return uniqueRoomsList;
        }


        /// <summary>
        /// assuming only room has been moved. not for room class change.
        /// </summary>
        public void changeRoomsToDirty() {
            // Compares only the first entry of the old and current assignment lists, so both lists
            // must be non-null with at least one entry. If the IDs differ, both rooms are marked
            // dirty; for example, old 12 and new 15 dirties 12 and 15, while equal IDs produce an
            // empty list and nothing changes.
            ArrayList roomsToDirty = new ArrayList();

            string oldRoomID = string.Empty; string newRoomID = string.Empty;
            oldRoomID = ((RoomAssignment)this.OldRoomsAssignmentList[0]).roomID.ToString();
            newRoomID = ((RoomAssignment)this.RoomsAssignmentList[0]).roomID.ToString();

            if (oldRoomID != string.Empty && newRoomID != string.Empty && oldRoomID != newRoomID) {
                roomsToDirty.Add(oldRoomID);
                roomsToDirty.Add(newRoomID);
            }

            this.changeRoomsToDirty(roomsToDirty);
        }



        /// <summary>
        /// the calling method have to take care of begin and commit transaction.
        /// </summary>
        /// <param name="roomsToDirty"></param>
        public void changeRoomsToDirty(ArrayList roomsToDirty) {
            // A null or empty list is a no-op. Each entry is converted through its string form to
            // an int, so both int and numeric-string entries work, and each room uses UserUpdate
            // and resCommandObj for the update.
            if (roomsToDirty != null && roomsToDirty.Count > 0) {
                for (int i = 0; i < roomsToDirty.Count; i++) {
                    this.setRoomStatusDirty(Convert.ToInt32(roomsToDirty[i].ToString()), this.UserUpdate, this.resCommandObj);
                }
            }
        }

        /// <summary>
        /// Replaces RoomsAssignmentList with one entry per night from StartDate up to, but not
        /// including, EndDate. For example, a start on the 1st and an end on the 4th gives
        /// TimeSpan.Days = 3 and entries for the 1st, 2nd and 3rd. Days truncates partial days, so
        /// 2 days 20 hours gives 2 entries, and an end on or before the start gives an empty list.
        /// Every entry takes its room class, number, property and room set from the first row of
        /// dsetRoomDetails and the room ID from RoomID. That row must exist whenever at least one
        /// night is generated.
        /// </summary>
        public void generateRoomAssignments(DataTable dsetRoomDetails) {
            TimeSpan ts = this.endDate - this.StartDate;

            RoomsAssignmentList = new ArrayList();

            // The loop index doubles as the day offset, so entry i carries StartDate plus i days
            // as its stay date, while every entry repeats the full start and end dates.
            for (int i = 0; i < ts.Days; i++) {
                RoomsAssignmentList.Add(
                    fillRoomAssignmentObjectList
                        (
                        this.StartDate.ToString(Global.strDateFormat),
                        this.endDate.ToString(Global.strDateFormat),
                        Adults.ToString(),
                        this.childern.ToString(),
                        this.ReservationID.ToString(),
                        dsetRoomDetails.Rows[0]["roomClassID"].ToString(),
                        this.RoomID.ToString(),
                        dsetRoomDetails.Rows[0]["roomNumber"].ToString(),
                        dsetRoomDetails.Rows[0]["propertyID"].ToString(),
                        dsetRoomDetails.Rows[0]["propertyName"].ToString(),
                        this.StartDate.AddDays(i).ToString(Global.strDateFormat),
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        dsetRoomDetails.Rows[0]["roomClassName"].ToString(),
                        (dsetRoomDetails.Rows[0]["roomClassName"].ToString() + " : " + dsetRoomDetails.Rows[0]["roomNumber"].ToString()),
                        innConstants.DefaultIDMinusOneString,
                        dsetRoomDetails.Rows[0]["roomSetId"].ToString()
                        )
                        );
            }
        }

        /// <summary>
        /// Loads without cancelled-reservation details.
        /// </summary>
        public void setReservationDetails(int reservationID) {
            setReservationDetails(reservationID, false);
        }

        public void setReservationDetails(int reservationID, bool bAllResDetails) {
            // The default reservation ID means a new reservation, so nothing is queried and no
            // properties change.
            if (reservationID != innConstants.defaultReservationID) {
                DataSet dsetReservationDetail = null;

                if (bAllResDetails) {
                    //load the cancelled reservation details also.
                    dsetReservationDetail = ReservationQueries.LoadAnyResDetail(reservationID, -1, ConnInnUtils);
                } else {
                    dsetReservationDetail = ReservationQueries.LoadResDetail(reservationID, ConnInnUtils);
                }

                // When the query returns nothing, only ReservationStatusValue is set, to the
                // numeric string of the NoShow status; the other properties and the notes keep
                // their previous values.
                if (!Utils.IsEmptyDataSet(dsetReservationDetail)) {
                    fillReservationProperties(dsetReservationDetail, bAllResDetails);

                    // This must run after fillReservationProperties, because PropertyID is only
                    // filled there. The property details query must return at least one row, and a
                    // DBNull assignRoomsAutomatic value is read as false.
                    DataSet dsResult = resQuries.getPropertyDetails(PropertyID);
                    isAssignRoomsAutomatic = (!Convert.IsDBNull(dsResult.Tables[0].Rows[0]["assignRoomsAutomatic"]) ? Convert.ToBoolean(dsResult.Tables[0].Rows[0]["assignRoomsAutomatic"]) : false);

                    // A guest profile is loaded only when the reservation carries a frequent guest
                    // ID other than the sentinel.
                    if (this.FrequentGuestID != innConstants.DefaultIDMinusOne) {
                        GuestProfile = new Account(EntityID, FrequentGuestID, string.Empty, ConnInnUtils);
                    }
                    currentNotes = new NotesClass(reservationID, 3, ConnInnUtils); //2060
                    // Convert.ToInt32 returns 0 for a null confirmation number and throws
                    // FormatException for non-numeric text.
                    currentNotes.ConfirmationNumber = Convert.ToInt32(confirmationNumber);
                } else {
                    ReservationStatusValue = ((int)innConstants.ReservationStatus.NoShow).ToString();
                }
            }
        }

        /// <summary>
        /// Uses the detail layout without cancelled-reservation handling.
        /// </summary>
        public void fillReservationProperties(DataSet dsetReservationDetail) {
            fillReservationProperties(dsetReservationDetail, false);
        }

        /// <summary>
        /// Expects at least four tables in the DataSet: 0 holds reservation details, 1 room
        /// details, 2 mailing and billing details, and 3 parking lot data with at least one row.
        /// Rooms are loaded last and receive ResMasterFolio, so the default folio must already
        /// exist when this runs from a constructor.
        /// </summary>
        public void fillReservationProperties(DataSet dsetReservationDetail, bool bAllResDetails) {
            loadReservationDetails(dsetReservationDetail.Tables[0], bAllResDetails);
            loadMailingAndBillingDetails(dsetReservationDetail.Tables[2]);
            // A DBNull parking lot ID becomes 0. Otherwise the value is converted through its
            // string form to an int.
            ParkingLotID = dsetReservationDetail.Tables[3].Rows[0]["parkingLotID"].Equals(DBNull.Value) ? 0 : Convert.ToInt32(dsetReservationDetail.Tables[3].Rows[0]["parkingLotID"].ToString());

            // The lot name is read only for a real lot; 0 means no lot and leaves the name empty.
            if (ParkingLotID != 0) {
                ParkinglotName = dsetReservationDetail.Tables[3].Rows[0]["parkinglotName"].ToString();
            } else {
                ParkinglotName = string.Empty;
            }
            loadRoomDetails(dsetReservationDetail.Tables[1], ResMasterFolio);

            // The rooms table for room pickup is rebuilt only when loading produced an assignment
            // list; otherwise AsRoomsList keeps its previous value.
            if (RoomsAssignmentList != null) {
                AsRoomsList = fillAssRoomListTable(RoomsAssignmentList);
            }
        }
        #endregion
    }
}
