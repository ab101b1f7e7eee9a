/*
 * Gathers the application's shared values in one class. Display strings, formats and messages are
 * public static fields, a few are const, and the numeric codes are nested enums. Many later enums
 * are defined from earlier ones, so several names share one number, and the static wrappers near
 * the end hand out those numbers as ints or strings. GetEnumDescription reads the Description
 * attribute that several enums carry and falls back to the member name. Const values are compiled
 * into calling code, so changing one means rebuilding callers; the static fields are read at run
 * time and, not being readonly, can be reassigned.
 */
using System;
using System.Web;
using System.ComponentModel;

namespace zenraLix.innUtilsV2
{
    public class innConstants
    {
        public const string CPTOGGLE = "centralpark.2018.v1";
        public const string ReservationV2Toggle = "inncenter.reservations.v2";
        public static string FromPage = "fromPage";
        /// <summary>
        /// A two-digit day, the formatting culture's abbreviated month name and a two-digit year,
        /// joined by hyphens.
        /// </summary>
        public static string Account_Detail_DateFormat = "dd-MMM-yy";
        /// <summary>
        /// The same -1 as an int and as text. DefaultRatePlanID further down returns this int
        /// through a property, so it sees any reassignment.
        /// </summary>
        public static int DefaultIDMinusOne = -1;
        public static string DefaultIDMinusOneString = "-1";
        public static string SELECT = "--Select--";
        public static string ALL = "ALL";
        public static string ALLROOMS = "--All Rooms--";
        public static string ALLWITHHYPEN = "--ALL--";
        public static int DEFAULT_USERID = 0;
        public static string RESERVATION_CONCURRENCY = "The reservation has been modified by another user. Please click on cancel to reload";
        /// <summary>
        /// Spaces surround the hyphens. hh is the 12-hour clock, so tt, the AM/PM designator, is
        /// what tells morning from afternoon.
        /// </summary>
        public static string FullDateFormat = "dd - MMM - yy hh:mm:ss tt";
        public static int ZERO = 0;
        public static string GroupName = "TBD";
        public static string SPACECHAR = " ";
        public static string FolioImagesPath = "Folio_Images/";
        public static int DefaultFolioID = -1;
        public static string TransferDescription = "Account - ";
        public static string ReservationPayment = "Reservation";
        public static int MasterFolio = 1;
        public static int NonMasterFolio = 0;
        public static string defaultReservationFolioName = "Guest Folio";
        public static string defaultReservationFolioDescription = "Guest Folio";
        public static string defaultAccountFolioName = "Account-Master";
        public static string defaultAccountFolioDescription = "Account-Master Description";
        public static string defaultCustomFolioName = "Custom Folio";
        public static string defaultAccountFolioDisplay = "Account Folio";
        public static string FOLIO_ALREADY_EXIST = "The folio is already associated with the reservation.";
        public static string VOID_RES_TRANSFER_FITEM = "Voided transferred Reservation folio item";
        public static string VOID_ACC_TRANSFER_FITEM = "Voided transferred Account folio item";
        public static string PackageLedgerAccountName = "Add On";
        public static string PackageLedgerAccountID = "-1";
        public static int defaultReservationID = 0; 
        public static int defaultResPropertyID = 0; 
        public static string NO_ROOMS_ERROR_MESSAGE = "The Room(s) selected are no longer available. Please make another selection";
        public static string NO_ROOMS_ERROR_MESSAGE_WITH_SAVE = "The Room(s) selected are no longer available but the changes have been saved";
        public static string DefaultGroupFolioName = "Group Folio";
        public static string DefaultGroupFolioDesc = "Group Folio";
        public static string CANCELLATION_FEE = "Cancellation Fee";
        public static string NOSHOW_FEE = "No Show Fee";
        public static string NightAuditDateSession = "nightauditsession";
        public static string NightAuditPropertySession = "nightauditproperty";
        public static string ReservationStatusMessage = "Reservation Status  :  On Hold";
        public static string SessionExpired = "SESSION_EXPIRED"; 
        public static string RateComponantString = " - Per Stay Component(s)";
        public static string PerNightComponentString = "- Per Night Component(s)";
        public static string ALREADY_PICKEDUP_ROOM_MESSAGE = "You cannot delete this room block because some rooms are already picked up.";
        public static int DefaultRoomBlockID = -1;
        public static string DefaultRoomBlockName = "Main Block";
        public static string UnAssigned = "--Unassigned--";
        public static string AutoSelect = "--Auto Select--";
        public static int DEFAULTIDZERO = 0;
        public static int DEFAULTIDONE = 1;
        /// <summary>
        /// A shared array holding the single separator '-'. Because it is an array, any caller that
        /// changes an element changes it for every other caller.
        /// </summary>
        public static char[] SPLITTER = new char[] { '-' };
        public static string COUNTRYNAME = "United States";
        public static string COUNTRYCODE = "US";
        public static int USERID = 270;  
        /// <summary>
        /// KeyFile points one folder above the folder the relative path is resolved from;
        /// InnKeyFile names the same file in that folder itself.
        /// </summary>
        public static string KeyFile = "../appKeyFile.config";
        public static string InnKeyFile = "appKeyFile.config";
        public static string NoCRSTypeMessage = "Please select the innCenter GDS Type"; 
        public static string NoCountry = "Others";
        public static string NotesType = "Internal";
        public static string NotesStatus = "Completed";
        /// <summary>
        /// Fourteen digits on a 24-hour clock with the largest unit first, so stamps in this form
        /// sort as text in time order.
        /// </summary>
        public static string FileDateFormat = "yyyyMMddHHmmss";
        /// <summary>
        /// The same number as NoteTypeID.Email. Being const, it can also serve as a case label.
        /// </summary>
        public const int confirmationEmailNotesType = 9;
        public static string CommaSeparator = ",";
        public static string TabSeparator = "\t";
        public static string NewLineCharactor = "\n";
        public static string MissingPhoneExt = "0000";
        /// <summary>
        /// Matches digits with an optional point and more digits, or a point followed by digits.
        /// "Rate 12.50" yields "12.50", ".5" matches whole, "12." matches with its point, and "-3"
        /// yields only "3" because no sign is matched.
        /// </summary>
        public static string ExtractNumberPattern = @"(\d+\.?\d*|\.\d+)";
        public static string CcNumberPrefixFormat = "XXXX";  
        public static string CrsHotelCancellationNo = "N";
        /// <summary>
        /// The same letter as RESERVATIONDEPARTURE further down.
        /// </summary>
        public static string CrsReservationStatus = "D";
        public static string crsArrivalDate = "Arrival Date";
        public static string crsDepartureDate = "Departure Date";
        public static string CrsRatePlan = "Rack Rate";
        public static string CrsBookedDate = "2008-01-01";
        public static string CrsLastUpdated = "2008-01-01";
        public static string CheckFiles = "No Excel files";
        public static string CheckStatus = "Success"; 
        public static string TildSeparator = "~";
        public static string AddDoubleQuote = "";
        public static string AssignEmpty = string.Empty;
        public static string PipeSeparator = "|";
        public static string ColonSeparator = ":";
        /// <summary>
        /// PROPERTY_LOGO, PROPERTY_PIC and PACKAGE_PIC are const, so they can be switch case labels
        /// or attribute arguments, which the static strings cannot.
        /// </summary>
        public const string PROPERTY_LOGO = "property_logo";
        public const string PROPERTY_PIC = "property_pic";
        public const string PACKAGE_PIC = "package_pic";  
        public static string pbxReferenceName = "PBX_Interface";
        public static string pbxLedgerAccName = "Telephone";
        public static string VideoOnDemandAccName = "VOD";
        public static string pbxNoteTypeName = "Room Move";
        public static int PbxPort = 80;
        public static string pbxQueueName = "inncentererrorqueue";
        public static string POSLedgerAccName = "POS";
        public static string Accepted = "ACCEPTED";
        public static string TipAmount = "Tip";
        public static string Discount = "Discount";
        public static string SalesTax = "Sales Tax";
        public static string ServiceCharge = "Service Charge";
        public static string Cash = "Cash";
        public static string POSEndingSequenceNo = "9999";
         



        #region Constants for Property Aware - User Defaults
        public static string CONST_USR_DEF_PROP = "UserDefaultPropertId";
        /// <summary>
        /// Holds -1, the same number as DefaultIDMinusOne, as a separate field.
        /// </summary>
        public static int CONST_USR_DEF_PROP_ID = -1;
        public static string CONST_NEW_FUNC_COUNT = "NewFunctionsAddedCount";
        #endregion

        public static Guid DefaultGuid = new Guid();
        public static string LongStay = "Long Stay";

        public static string GROUP_PICKUP_LOAD_FAIL = "Unable to load current reservation.";

        public static string GROUP_PICKUP_SAVE_FAIL = "Unable to save current reservation.";

        public static string GROUP_PICKUP_EXTEND_FAIL = "Unable to extend current reservation.";

        public static string GROUP_RATE = "Group Rate";

        public static string Unassigned_GQ = "Unassigned";
        public static string GROUP_BLOCK_RC_DEC_VOID_NOTES = "Group block-roomclass modified.";
        public static string GROUP_BLOCK_RES_DEC_VOID_NOTES = "Group block-reservation modified.";

        public const string ReservationV2Route = "/Reservations/src/reservationsV2";
        public const string entityTypesXMLFilePath = "entityType.xml";

        /// <summary>
        /// TEXTFileFormat, XMLFileFormat and CSVFileFormat are extensions including their dot,
        /// while XLSFileFormat and ALLFILES are wildcard patterns built with '*'.
        /// </summary>
        public const string TEXTFileFormat = ".txt";
        public const string XMLFileFormat = ".xml";
        public const string CSVFileFormat = ".csv";
        public const string XLSFileFormat = "*.xls";
        public const string ALLFILES = "*";
        /// <summary>
        /// One-letter reservation action codes: N new, M update, X cancel, L latest and D
        /// departure. All five are const, so a switch over a code can use them as case labels.
        /// </summary>
        public const string RESERVATIONNEW = "N";
        public const string RESERVATIONUPDATE = "M";
        public const string RESRVATIONCANCEL = "X";
        public const string RESRVATIONLATEST = "L";
        public const string RESERVATIONDEPARTURE = "D";


        public const string HISTORY_LOG_TYPE_RESERVATION = "Reservation";
        public const string HISTORY_LOG_MESSAGE_FOR_CANCELLATION = "Cancelled this reservation";
        /// <summary>
        /// A composite format for String.Format: {0} goes before "created" and {1} after the colon.
        /// Passing fewer than two arguments makes String.Format throw FormatException.
        /// </summary>
        public const string HISTORY_LOG_MESSAGE_FOR_CREATION = "{0} created reservation with Confirmation Number: {1}"; 

        /// <summary>
        /// value.ToString() gives the member name and GetField finds the public static field of
        /// that name. The attribute array comes back empty when the member has no Description, and
        /// then the name itself is returned, so ActionType.CheckIn gives "Check In" but
        /// RoomBlockStatus.Changed gives "Changed".
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            // An undefined value such as (ActionType)42 turns into "42", GetField then returns
            // null and the call throws NullReferenceException; a null value throws at GetType.
            // Where several names share a number, as in FolioType, ToString may return any one of
            // them, and only that name's attribute is read.
            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes != null && attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            return value.ToString();
        }

        public static string getDayPostfix(string day)
        {
            string postfix;
            // Matches the exact text of the day. "21" gives "st" and "12" gives "th" as English
            // needs, but "01", " 1" or null all fall to the default and give "th".
            switch (day)
            {
                case "1":
                case "21":
                case "31":
                    postfix = "st";
                    break;
                case "2":
                case "22":
                    postfix = "nd";
                    break;
                case "3":
                case "23":
                    postfix = "rd";
                    break;
                default:
                    postfix = "th";
                    break;
            }
            return postfix;
        }


        #region "Enumeration"

        /// <summary>
        /// FolioView.ReservationView further down reuses ReservationMode, 1.
        /// </summary>
        public enum FolioModes
        {
            ReservationMode = 1,
            AccountMode = 2,
            ReservationItemMode = 3,
            AccountItemMode = 4,
            PaymentMode = 5
        }

        public enum SubFolioTypes
        {
            Room = 1,
            LedgerAccount = 2
        }

        /// <summary>
        /// Several names in this enum share a number. Comparisons go by number, so
        /// FolioType.Account == FolioType.AccountMaster is true.
        /// </summary>
        public enum FolioType
        {
            ReservationMaster = 1,
            AccountMaster = 2,
            ReservationCustom = 3,
            ReservationAccount = 4,
            AccountRoom=5,
            AccountRoomBlock=6,
            AccountAccount=7,
            /// <summary>
            /// Declared after the numbered members but worth 0, which is the value of any FolioType
            /// field left unassigned.
            /// </summary>
            None = 0,
            /// <summary>
            /// Reservation and RESERVATION are both 1, Account and ACCOUNT both 2, InnAccount is 7
            /// and Deposit is 6. Because of these aliases, ToString or GetEnumDescription may
            /// report any of the names that share a number.
            /// </summary>
            Reservation = ReservationMaster,
            RESERVATION = ReservationMaster,
            Account = AccountMaster,
            ACCOUNT = AccountMaster,
            InnAccount = AccountAccount,
            COMP = 10,
            Deposit = AccountRoomBlock
        }

        /// <summary> 
        /// postcancellationDurationType
        /// </summary> 
        public enum postcancellationDurationType
        {
            BeyoundNoOfDays = 1,
            WithinTheNoOfDays = 2
        }

        /// <summary> 
        ///postCancellationChargeType
        /// </summary> 
        public enum postCancellationChargeType
        {
            RoomCharges = 1,
            TotalCharges = 2
        }

        /// <summary> 
        ///roomAssignmentNumber
        /// </summary> 
        public enum roomAssignmentNumber
        {
            Inventory = 1,
            ParkingLot = 2,
            NotInUse = 3,
            GroupBlock = 4,
            ExtendBlockReservation=5
        }
        /// <summary> 
        /// JAVASCRIPT_RESPONSE
        /// </summary> 
        public enum JAVASCRIPT_RESPONSE
        {
            /// <summary>
            /// Each Description equals its name. The Ok field near the end reads OK's description
            /// once, when the class is first used.
            /// </summary>
            [Description("OK")]
            OK = 0,
            [Description("NO")]
            NO = 1,
            [Description("YES")]
            YES = 2
        }

        public enum AccountListOption
        {
            lstReport = 0,
            lstReportWithblock = 1,
            groupAccountDetail = 2,
            mailingList = 3

        }

        public enum ReservationListOption
        {
            lstReport = 0,
            GuestStatement = 1,
            GuestRegistration = 2,
            ReservationMailingList = 3,
            DetailedReservationList = 4,
            RoomingListReservationList = 5,
            lstReportTotalRevne = 6,
            lstReportPeriodRevne = 7,
            GuestRegistrationwithTax = 8,
            GuestStatementwithTax = 9,
        }

        public enum deviceInterfaces
        {
            comtrol = 0,
            comtrolDevice = 5

        }

        /// <summary>
        /// C# names are case-sensitive, so this enum and FolioPostingTransactionCode further down
        /// are separate types. The latter reuses 3, 5 and 9 from here.
        /// </summary>
        public enum folioPostingTransactionCode
        {
            PMS = 0,
            PBX = 1,
            CallAccounting = 2,
            InRoomMovies = 3,
            KeylessEntry = 4,
            InternetAccess = 5,
            InteractiveGaming = 6,
            InRoomSafe = 7,
            PointofSale = 8,
            Minibar = 9,
            VoiceMail = 10
        }

        /// <summary> 
        /// ledgerAccountType
        /// </summary> 
        public enum ledgerAccountType
        {
            Incidental = 1,
            RoomCharge = 2,
            /// <summary>
            /// PaymentMethod, 3, is reused as LedgerAcctTypes.Cash and as
            /// MiscChargesTypesGroups.OTHER_TYPE_2.
            /// </summary>
            PaymentMethod = 3,
            Tax = 4,
            Transfer = 5,
            UnitExpenses = 6,
            UnitRevenues = 7,
            TravelAgentCommission = 8,
            DistributionMethod = 9,
            PackageType = 10,
            RetailType = 11,
            GiftCertificate = 12,
            GiftCertificateRedeemed = 13,
            POS1 = 14,
            ServiceFee = 15,
            Fee = 16
        }

        /// <summary> 
        /// ReferenceType
        /// </summary> 
        public enum ReferenceTypes
        {
            /// <summary>
            /// Account 4, PaymentProcess 5 and Folio 7 come back in FolioItemReferenceType,
            /// Reservation 3 in NoteReferenceTypeEnum, and Folio in PaymentProcessingSystemLink.
            /// EntityType repeats 1 to 6 with the same names but is a separate type, so moving a
            /// value between them needs a cast.
            /// </summary>
            Tax = 1,
            Rate = 2,
            Reservation = 3,
            Account = 4,
            PaymentProcess = 5,
            Maintenance = 6,
            Folio = 7,
            Package = 8,
            PBX_Interface = 9,
            GiftCertificate = 10,
            Property = 11,
            RoomClass = 12
        }
        /// <summary> 
        /// AccountTypes
        /// </summary> 
        public enum AccountTypes
        {
            Corporate = 1,
            UnitOwner = 2,
            GuestProfile = 4,
            TravelAgent = 5,
            HouseAccount = 6,
            GroupAccount = 7,
            GiftCertificate = 8,
            AdvanceLedgerAccount = 9,
            /// <summary>
            /// IS_CORPORATE is another name for 1 and Group another name for 7. AccountType and
            /// AccountsType further down build on these numbers.
            /// </summary>
            IS_CORPORATE = Corporate,
            Group = GroupAccount
        }

        /// <summary> 
        /// listTypes
        /// </summary> 
        public enum listTypes
        {
            Referral = 1,
            MarketSegment = 2,
            MaintenanceReason = 4,
            NotesType = 5,
            RatePlan = 6,
            AccessLevel = 7,
            POSAccess = 8,
            MovieRestrictions = 10
        }
        /// <summary> 
        /// AccountClass
        /// </summary> 
        public enum AccountClass
        {
            LiabilityAccount = 1,
            AssetAccount = 2
        }

        /// <summary> 
        /// ListManagement
        /// </summary> 
        public enum ListManagement
        {
            referrals = 1,
            MarketSegment = 2,
            ResStatus = 3,
            MaintenanceReason = 4
        }

        public enum CSSCLASSES
        {
            /// <summary>
            /// Descriptions equal the names. GetEnumDescription returns them as text, e.g.
            /// ContentLabelsRequired for the value 0.
            /// </summary>
            [Description("ContentLabelsRequired")]
            ContentLabelsRequired = 0,
            [Description("ContentLabelsRecommended")]
            ContentLabelsRecommended = 1
        }

        /// <summary> 
        /// DECIDENOW
        /// </summary> 
        public enum DECIDENOW
        {
            /// <summary>
            /// Here NO is 0 and YES 1, while in JAVASCRIPT_RESPONSE NO is 1 and YES 2. A number
            /// means different things in each, so always read it with the right enum.
            /// </summary>
            [Description("NO")]
            NO = 0,
            [Description("YES")]
            YES = 1,
            [Description("CANTSAY")]
            CANTSAY = 2
        }

        public enum BookingEngineMarketSegmentDefault
        {
            Internet = 7
        }

        /// <summary> 
        /// ResponseType
        /// </summary> 
        public enum ResponseType
        {
            CANCEL = 0,
            OK = 1
        }
        /// <summary> 
        /// AssignRoomNo
        /// </summary> 
        public enum AssignRoomNo
        {
            All = 0,
            Minimum = 1,
            Maximum = 2
        }

        /// <summary>
        /// countries.UnitedStates further down reuses 1 from here.
        /// </summary>
        public enum States
        {
            UnitedStates = 1,
            Canada = 21,
            UnitedKingdom = 123
        }

        /// <summary> 
        /// SysReferenceType
        /// </summary> 
        public enum SysReferenceType
        {
            /// <summary>
            /// The trailing comma after RevenueCode is legal C# and adds no member.
            /// </summary>
            TerminalNumber = 6,
            Category = 7,
            RoomCondition = 8,
            MealPeriod = 9,
            RevenueCode = 10,
        }

        /// <summary>
        /// RESERVATION_NO_AUTO_CHARGE_PAYMENT_TYPE_ID near the end holds No as an int, 1.
        /// </summary>
        public enum PayByAccount
        {
            No = 1,
            Optional = 2,
            Auto = 3
        }

        /// <summary> 
        /// Type
        /// </summary> 
        public enum Type
        {
            /// <summary>
            /// Inside innConstants the simple name Type means this enum, so code in this class that
            /// needs System.Type must spell it out.
            /// </summary>
            Pegasus = 0,
            TravelPort = 1
        }

        /// <summary> 
        /// FolioStatus
        /// </summary> 
        public enum FolioStatus
        {
            NoChange = 0,
            Changed = 1,
            Deleted = 2,
            NewFolio = 3,
            Closed = 4,
            /// <summary>
            /// The folio status ID of an open folio (FolioStatusID.Open), not a change state.
            /// </summary>
            Active = FolioStatusID.Open
        }

        /// <summary>
        /// Deleted, -2, matches RoomBlockStatusID.Deleted, RATESTATUSID.DELETED and the
        /// DefaultIDMinusTwo field. Open, 2, is what FolioOpenStatusID holds.
        /// </summary>
        public enum FolioStatusID
        {
            Provisional = 1,
            Open = 2,
            Closed = 3,
            Deleted = -2
        }

        /// <summary>
        /// The numbers jump from 9 to 19 for RoomMove. NoteTypeEnum further down maps General to
        /// Internal, 1, and Reminder to Message, 7.
        /// </summary>
        public enum NoteTypeID
        {
            Internal = 1,
            Housekeeping = 2,
            Request = 3,
            WakeUpCall = 4,
            GuestNote = 5,
            Complaint = 6,
            Message = 7,
            DepositRequired = 8,
            Email = 9,
            RoomMove = 19
        }


        /// <summary> 
        /// NoteStatus
        /// </summary> 
        public enum NoteStatus
        {
            /// <summary>
            /// NoteStatus and NoteItemStatus agree on 0 to 2 but differ at 3: here it is Deleted,
            /// there TemporaryState. A stored 3 must be read with the right enum.
            /// </summary>
            NoChange = 0,
            Changed = 1,
            NewItem = 2,
            Deleted = 3
        }

        /// <summary>
        /// RecordType, DirtyFlagStatus and DirtyFlagEnum further down all take their numbers from
        /// these four.
        /// </summary>
        public enum NoteItemStatus
        {
            NoChange = 0,
            Changed = 1,
            NewItem = 2,
            TemporaryState = 3
        }

        /// <summary> 
        /// ReservationStatus
        /// </summary> 
        public enum ReservationStatus
        {
            /// <summary>
            /// No member has 2. Reservationstatuses.CheckedOut further down reuses Departed, 7.
            /// </summary>
            Reserved = 1,
            Confirmed = 3,
            Cancelled = 4,
            Guaranteed = 5,
            InHouse = 6,
            Departed = 7,
            OnHold = 8, 
            Deleted = 9,
            Quote = 10,
            NoShow = 11,
            Maintenance = 12,
            GroupBlocked = 13,
            Released = 14
        }

        public enum RateComponentStatus
        {
            /// <summary>
            /// The same 0 to 3 pattern as RoomBlockStatus below: no change, changed, deleted, then
            /// new.
            /// </summary>
            NoChange = 0,
            Changed = 1,
            Deleted = 2,
            NewComponent = 3
        }

        public enum RoomBlockStatus
        {
            NoChange = 0,
            Changed = 1,
            Deleted = 2,
            NewRoomBlock = 3
        }

        public enum RoomBlockStatusID
        {
            /// <summary>
            /// Deleted is -2 here as in FolioStatusID and RATESTATUSID, while active is 1.
            /// </summary>
            Active = 1,
            Deleted = -2
        }

        /// <summary> 
        /// Partials
        /// </summary> 
        public enum Partials
        {
            RoomCharges = 1,
            Incidentals = 2,
            Both = 3
        }
        public enum Policy
        {
            /// <summary>
            /// All is 0, so a Policy left at its default value means All.
            /// </summary>
            All = 0,
            Deposit = 1,
            Cancel = 2,
            NoShow = 3,
            Checkin = 4
        }

        /// <summary> 
        /// GenerateUOStatementsBy
        /// </summary> 
        public enum GenerateUOStatementsBy
        {
            DepartureDate = 1,
            ConsumptionDate = 2
        }

        /// <summary> 
        /// Exceptions
        /// </summary> 
        public enum Exceptions
        {
            [Description("RetrieveCCFail")]
            RetrieveCCFail = 1,
            [Description("UpdateCCFail")]
            UpdateCCFail = 2
        }
        public enum HotelServiceFeeCategory
        {
            PerNight = 1,
            PerStay = 2
        }

        /// <summary> 
        /// ActionType
        /// </summary> 
        public enum ActionType
        {
            /// <summary>
            /// The descriptions hold display text, so GetEnumDescription(ActionType.NoShow) gives
            /// "No Show" while ToString gives "NoShow".
            /// </summary>
            [Description("Cancel")]
            Cancel = 1,
            [Description("No Show")]
            NoShow = 2,
            [Description("Delete")]
            Delete = 3,
            [Description("Check In")]
            CheckIn = 4,
            [Description("Check Out")]
            CheckOut = 5,
            [Description("Add Night(s)")]
            AddNight = 6
        }
        /// <summary> 
        /// Currency
        /// </summary> 
        public enum Currency
        {
            [Description("Rs")]
            Rs = 0
        }
        /// <summary> 
        /// ActiveStatus
        /// </summary> 
        public enum ActiveStatus
        {
            /// <summary>
            /// ActiveStatus and RATESTATUSID share 1, 0 and -1 for active, inactive and obsolete;
            /// RATESTATUSID adds DELETED, -2.
            /// </summary>
            [Description("Active")]
            Active = 1,
            [Description("Inactive")]
            Inactive = 0,
            [Description("Obsolete")]
            Obsolete = -1
        }
        /// <summary> 
        /// ReservationType
        /// </summary> 
        public enum ReservationType
        {
            [Description("Quote")]
            Quote = 0,
            [Description("Book")]
            Book = 1
        }
        /// <summary> 
        /// RateOptions
        /// </summary> 
        public enum RateOptions
        {
            [Description("AvgNightlyRate")]
            AvgNightlyRate = 0,
            [Description("HideRate")]
            HideRate = 1,
            [Description("FullRate")]
            FullRate = 2
        }
        /// <summary> 
        /// CalculationMethod
        /// </summary> 
        public enum CalculationMethod
        {
            /// <summary>
            /// Example: GetEnumDescription(CalculationMethod.PerRoom_PerNight) gives "Per Room, Per
            /// Night". The per-night forms are 9 to 12, after the per-interval and per-stay ones.
            /// AddonCalculationMethods further down reuses 6 and 7.
            /// </summary>
            [Description("Per Adult, Per Interval")]
            PerAdult_PerInterval = 1,
            [Description("Per Child, Per Interval")]
            PerChild_PerInterval = 2,
            [Description("Per Adult, Per Stay")]
            PerAdult_PerStay = 3,
            [Description("Per Child, Per Stay")]
            PerChild_PerStay = 4,
            [Description("Per Person, Per Interval")]
            PerPerson_PerInterval = 5,
            [Description("Per Person, Per Stay")]
            PerPerson_PerStay = 6,
            [Description("Per Room, Per Stay")]
            PerRoom_PerStay=7,
            [Description("Per Room, Per Interval")]
            PerRoom_PerInterval=8,
            [Description("Per Adult, Per Night")]
            PerAdult_PerNight=9,
            [Description("Per Child, Per Night")]
            PerChild_PerNight=10,
            [Description("Per Person, Per Night")]
            PerPerson_PerNight=11,
            [Description("Per Room, Per Night")]
            PerRoom_PerNight=12
        }

        public enum EmailFromOption
        {
            UserEmail = 1,
            CustomEMail = 2
        }
        /// <summary> 
        /// TESTMODE
        /// </summary> 
        public enum TESTMODE
        {
            /// <summary>
            /// True is 1 and False 0, the same numbers as a bool stored as a bit column.
            /// </summary>
            True = 1,
            False = 0
        }

        public enum AccountTypeName
        {
            /// <summary>
            /// These numbers don't match AccountTypes, where Corporate is 1 and HouseAccount 6, so
            /// casting a value from one enum to the other changes its meaning.
            /// </summary>
            [Description("Guest")]
            Guest = 0,
            [Description("Company")]
            Company = 1,
            [Description("Agent")]
            Agent = 2,
            [Description("HouseAccount")]
            HouseAccount = 3,
            [Description("GiftCertificate")]
            GiftCertificate = 4
        }

        /// <summary> 
        /// PACKAGEAVAILABILITYTYPE
        /// </summary> 
        public enum PACKAGEAVAILABILITYTYPE
        {
            ROOMSONLY = 1,
            ADDONONLY = 2,
            BOTH = 3,
            RETAIL = 4
        }
        /// <summary> 
        /// RATESTATUSID
        /// </summary> 
        public enum RATESTATUSID
        {
            ACTIVE = 1,
            INACTIVE = 0,
            DELETED = -2,
            OBSOLETE = -1
        }
        /// <summary> 
        /// RATEPLAN
        /// </summary> 
        public enum RATEPLAN
        {
            RACKRATE = 1,
            ManualOverride=574
        }
        /// <summary> 
        /// RATETYPE
        /// </summary> 
        public enum RATETYPE
        {
            ROOMSONLY = 1,
            DERIVATIVERATE = 2,
            PACKAGE = 3,
            BASERATE = 4
        }
        /// <summary> 
        /// Currency
        /// </summary> 
        public enum CurrencyCode
        {
            INR = 8360,
            IRR = 65020
        }
        /// <summary> 
        /// deviceID
        /// </summary> 
        public enum deviceID
        {
            /// <summary>
            /// Declared out of numeric order. Innterfaces further down maps onto these three
            /// values.
            /// </summary>
            miniBar = 9,
            InternetAccess = 5,
            KeylessEntry = 4
        }

        /// <summary> 
        /// roomStatus
        /// </summary> 
        public enum roomStatus
        {
            Vacant = 1,
            Occupied = 2,
            OutOfOrder = 3
        }

        /// <summary> 
        /// roomCondition
        /// </summary> 
        public enum roomCondition
        {
            Clean = 1,
            Dirty = 2,
            Inspected = 3
        }

        public enum ChargeRoutingOptions
        {
            /// <summary>
            /// ChargeRoutingOption.ChargeToPrimaryGuest further down is this None, 0, which is also
            /// the default value.
            /// </summary>
            None = 0,
            AllItems = 1,
            RoomChargesOnly = 2
        }

        /// <summary> 
        /// GiftCertificateCaption
        /// </summary> 
        public enum GiftCertificateCaption
        {
            fromGiftCertificateDetails = 1,
            fromFolioItemDetails = 2
        }
        /// <summary> 
        /// RIXStatus
        /// </summary> 
        public enum RIXStatus
        {
            INACTIVE = 0,
            ACTIVE = 1,
            EARLY_CHECKOUT = 2,
            PENDING_MOVE = 3,
            SYNDICATED = 4
        }

        /// <summary> 
        /// RUNNING/AGED RECEIVABLE
        /// </summary> 
        public enum RunningAgedReceivables
        {
            /// <summary>
            /// Posting is another name for 1, and RunningReceivables and RunningAgedReceivable
            /// further down also take 1 from RunningTotals.
            /// </summary>
            RunningTotals = 1,
            AgingReceivables = 2,
            Posting = RunningTotals
        }
        /// <summary> 
        /// GateWayType
        /// </summary> 
        public enum GateWayTransactionType
        {
            /// <summary>
            /// PaymentProcessingSource.IBE_DirectReservation further down is Ecommerce, 3.
            /// </summary>
            CardPresent = 1,
            CardNotPresent = 2,
            Ecommerce = 3
        }
        /// <summary> 
        /// GateWayAuthorizationType
        /// </summary> 
        public enum GateWayAuthorizationType
        {
            AuthorizationOnly = 1,
            Capture = 2,
            Cancel = 3,
            ForceAuthorization = 4,
            ForceCapture = 5,
            Credit = 6
        }

        /// <summary> 
        /// TransactionStatusValues
        /// </summary> 
        public enum TransactionStatusValues
        {
            /// <summary>
            /// TransactionStatus and fiStatus further down take 1 to 4 from here. For example,
            /// AUDITED is Posted, 2.
            /// </summary>
            Pending = 1,
            Posted = 2,
            Void = 3,
            Adjustment = 4,
            Locked = 5,
            StatementError = 6,
            Authorized = 7,
            Captured = 8,
            Failed = 9,
            Credited = 10
        }
        /// <summary> 
        /// TransactionType
        /// </summary> 
        public enum TransactionType
        {
            Gateway = 1,
            Manual = 2
        }

        /// <summary> 
        /// TokenProvider
        /// </summary> 
        public enum TokenProvider
        {
            /// <summary>
            /// GenericToken is -1 with a multi-word description, so GetEnumDescription gives
            /// "Generic Token Account" for it.
            /// </summary>
            [Description("Generic Token Account")]
            GenericToken = -1,
            [Description("zenraLix")]
            zenraLix = 0
        }

        public enum pickReservationSource
        {
            BookIcon = 1,
            RoomingList = 2
        }

        public enum pickReservationBookIcon
        {
            BlockAvail = 1,
            General = 2,
            OverBook = 3
        }

        /// <summary> 
        /// LedgerAccountName
        /// </summary> 
        public enum LedgerAccountName
        {
            /// <summary>
            /// The descriptions carry the spaced names, e.g. "Room Charge" for RoomCharge, 0.
            /// </summary>
            [Description("Room Charge")]
            RoomCharge = 0,
            [Description("Gift Certificate")]
            GiftCertificate = 1,
            [Description("Service Fee")]
            ServiceFee = 2,
            [Description("Fee Adjustment")]
            FeeAdjustment = 3
        }

        /// <summary> 
        /// innLink SendAvailability Message Types
        /// </summary> 
        public enum InnLinkSendAvailabilityMessageType
        {
            InventoryCountMessage = 1,
            RatesMessage = 2,
            BusinessRuleMessage = 3,
            ReservationDataMessage = 4
        }

        /// <summary> 
        /// webServiceAuthentication
        /// </summary> 
        public enum webServiceAuthentication
        {
            Authorized = 0,
            NotAuthorized = 1,
            NotAuthenticated = 2,
            Authenticated = 3
        }

        /// <summary> 
        /// EcommerceIndicator
        /// </summary> 
        public enum EcommerceIndicator
        {
            Single = 1,
            Recurring = 2,
            Instalment = 3,
            Unknown = 4,
            Authenticated = 5,
            NonAuthenticated = 6,
            SSL = 7,
            NonSecure = 8,
            SETNonAuthenticated = 9
        }


        public enum checkEventItemProcessed
        {
            /// <summary>
            /// Success is 0, so an unassigned value of this type reads as Success.
            /// </summary>
            Success = 0,
            Fail = 1,
            NoData = 2,
            NotImplemented = 3,
            AddToQueue = 4,
            XmlSchamaMatched = 5,
            InvalidEvent = 6,
            ErrorOccured = 7
        }

        public enum posRelatedEvent
        {
            POSPOSTREQUESTEVENT = 0,
            POSPOSTREQUESTDATAEVENT = 1,
            POSPOSTRESPONSE = 2
        }

        public enum paymentTransactionStatus
        {
            /// <summary>
            /// These numbers differ from TransactionStatusValues, where Authorized is 7 and
            /// Captured 8, so the two enums can't be cast into each other.
            /// </summary>
            Authorized = 1,
            Captured = 2,
            Failed = 3,
            VoiceAuthorization = 4,
            Cancel = 5,
            Credit = 6
        }

        public enum PosPostingsPreference
        {
            RoomNumber = 0,
            CustomMapping = 1
        }

        public enum creditLimitType
        {
            TotalCharges = 1,
            RoomCharges = 2,
            Balance = 3
        }

        public enum EntityType
        {
            Tax = 1,
            Rate = 2,
            Reservation = 3,
            Account = 4,
            PaymentProcess = 5,
            Maintenance = 6
        }


        public enum ExtendedReservations
        {
            SuccessExtendedReservations = 1,
            NoRateReservation = 2,
            NoRoomReservation = 3,
            NoPropertyOptionReservation = 4,
            DepartedReservations = 5,
            SuccessChangedReservation = 6,
            NotExtended = 7,
            ActionNotPerformed = 8,
            ActionPerformed = 9,
            CardNotPresentSetup = 10
        }


        public enum FileProcessStatus
        {
            /// <summary>
            /// SUCCESS is 0, the default value of the type.
            /// </summary>
            SUCCESS = 0,
            FAIL = 1
        }

        public enum FolioEntityTypes
        {
            /// <summary>
            /// FolioEntity, FolioEntityType and AccountOrReservation further down reuse these two
            /// numbers.
            /// </summary>
            Reservation = 1,
            Account = 2
        }

        #region Names used by the callers for the values above
        /// <summary>
        /// These are properties, so each read returns the current value of the wrapped static
        /// field. DefaultIDMinusTwo, by contrast, is its own field.
        /// </summary>
        public static int DefaultIDZero { get { return DEFAULTIDZERO; } }
        public static int DefaultIDOneValue { get { return DEFAULTIDONE; } }
        public static int DefaultOptionZeroValue { get { return ZERO; } }
        public static int DefaultIDMinusTwo = -2;
        /// <summary>
        /// The no-plan rate plan ID, the same value UserContainer.RatePlanID gives for empty.
        /// </summary>
        public static int DefaultRatePlanID { get { return DefaultIDMinusOne; } }
        /// <summary>
        /// Static initializers run once, in text order, when the class is first used, so the
        /// description lookup happens once and gives "OK".
        /// </summary>
        public static string Ok = GetEnumDescription(JAVASCRIPT_RESPONSE.OK);
        public static int FolioOpenStatusID = (int)FolioStatusID.Open;
        /// <summary>
        /// Traced: AUDITED is TransactionStatusValues.Posted, so this holds 2.
        /// </summary>
        public static int AUDITED_ID = (int)TransactionStatus.AUDITED;
        /// <summary>
        /// Traced: Inserted is NoteItemStatus.NewItem, so this holds 2.
        /// </summary>
        public static int DirtyFlagInsert = (int)RecordType.Inserted;
        public static int RESERVATION_NO_AUTO_CHARGE_PAYMENT_TYPE_ID = (int)PayByAccount.No;
        /// <summary>
        /// AccountTypeCor is 1, AccountTypeInd is GuestProfile 4, AccountTypeTA 5,
        /// AccountTypeHouseAccount 6 and AccountTypeGrp 7.
        /// </summary>
        public static int AccountTypeCor = (int)AccountTypes.Corporate;
        public static int AccountTypeInd = (int)AccountTypes.GuestProfile;
        public static int AccountTypeTA = (int)AccountTypes.TravelAgent;
        public static int AccountTypeHouseAccount = (int)AccountTypes.HouseAccount;
        public static int AccountTypeGrp = (int)AccountTypes.GroupAccount;
        /// <summary>
        /// Government accounts have the type number AccountTypes leaves unnamed.
        /// </summary>
        public static int AccountTypeGov = 3;
        /// <summary>
        /// Returns the current value of ReservationPayment, which starts as "Reservation".
        /// </summary>
        public static string STRING_RESERVATION { get { return ReservationPayment; } }
        /// <summary>
        /// The account categories of folio items, as FolioClass and AccountBalance name them.
        /// </summary>
        public static string STRING_ACCOUNT_ADV_DEPOSIT = "Account (Advanced Deposit)";
        public static string STRING_ACCOUNT_UNIT_OWNER = "Account (Unit Owner)";
        public static string STRING_ACCOUNT_CORPORATE_MEMBER = "Account (Corp/Member)";
        public static string STRING_ACCOUNT_HOUSE = "Account (House)";
        public static string STRING_ACCOUNT_TRAVELAGENT = "Account (Travel Agent)";
        public static string STRING_ACCOUNT_GROUP = "Account (Group)";

        /// <summary>
        /// Change state of a folio item (DirtyFlag), as NoteItemStatus numbers it for notes.
        /// </summary>
        public enum RecordType
        {
            /// <summary>
            /// Numbers 0 to 3 come from NoteItemStatus, so Inserted is 2 and Temperory is 3.
            /// </summary>
            NoChange = NoteItemStatus.NoChange,
            IsModifiedDatabase = NoteItemStatus.Changed,
            Inserted = NoteItemStatus.NewItem,
            Temperory = NoteItemStatus.TemporaryState
        }

        public enum DirtyFlagStatus
        {
            /// <summary>
            /// NONE and Default are both 0, so either name can come back from ToString for a zero
            /// value.
            /// </summary>
            NONE = RecordType.NoChange,
            Default = RecordType.NoChange,
            Update = RecordType.IsModifiedDatabase,
            New = RecordType.Inserted,
            TEMPORARY = RecordType.Temperory
        }

        public enum DirtyFlagEnum
        {
            New = NoteItemStatus.NewItem
        }

        /// <summary>
        /// Folio change states (FolioClass.FolioStatus): an open folio is marked changed so that it
        /// is saved, a final one is closed.
        /// </summary>
        public enum FolioStatusType
        {
            /// <summary>
            /// Hold is 0, Open is 1 and Final is 4, taken from FolioStatus.
            /// </summary>
            Hold = FolioStatus.NoChange,
            Open = FolioStatus.Changed,
            Final = FolioStatus.Closed
        }

        public enum FolioStatuses
        {
            /// <summary>
            /// MODIFIED is 1 and CLOSED is 4, the same numbers as FolioStatusType Open and Final.
            /// </summary>
            MODIFIED = FolioStatus.Changed,
            CLOSED = FolioStatus.Closed
        }

        public enum Reservationstatuses
        {
            /// <summary>
            /// Departed, 7.
            /// </summary>
            CheckedOut = ReservationStatus.Departed
        }

        public enum VoidCancellNoShowChargeType
        {
            NoRoutingLogic = 0,
            RoomChargesOnly = 1,
            RoomTaxItems = 2
        }

        public enum Innterfaces
        {
            /// <summary>
            /// Keygenerator is 4, InternetInterface 5 and MiniBar 9, taken from deviceID.
            /// </summary>
            Keygenerator = deviceID.KeylessEntry,
            InternetInterface = deviceID.InternetAccess,
            MiniBar = deviceID.miniBar
        }

        public enum FolioPostingTransactionCode
        {
            /// <summary>
            /// VOD is 3, Internet 5 and MiniBar 9, taken from the lowercase
            /// folioPostingTransactionCode.
            /// </summary>
            VOD = folioPostingTransactionCode.InRoomMovies,
            Internet = folioPostingTransactionCode.InternetAccess,
            MiniBar = folioPostingTransactionCode.Minibar
        }

        public enum AccountType
        {
            /// <summary>
            /// UnitOwner and UnitOwners are both 2, GiftCertificate and GC both 8, and CorporateAll
            /// is 1.
            /// </summary>
            CorporateAll = AccountTypes.Corporate,
            UnitOwner = AccountTypes.UnitOwner,
            UnitOwners = AccountTypes.UnitOwner,
            GiftCertificate = AccountTypes.GiftCertificate,
            GC = AccountTypes.GiftCertificate
        }

        public enum AccountsType
        {
            Company = AccountTypes.Corporate,
            /// <summary>
            /// Member is 3, the same number AccountTypeGov holds, and AccountTypes names no 3.
            /// </summary>
            Member = 3,
            Group = AccountTypes.GroupAccount
        }

        public enum TransactionStatus
        {
            /// <summary>
            /// PAYMENT_CREATED is 1, AUDITED 2 and PAYMENT_VOID 3.
            /// </summary>
            PAYMENT_CREATED = TransactionStatusValues.Pending,
            AUDITED = TransactionStatusValues.Posted,
            PAYMENT_VOID = TransactionStatusValues.Void
        }

        public enum fiStatus
        {
            /// <summary>
            /// Void is 3 and Account_Deposit_Settled is Adjustment, 4.
            /// </summary>
            Void = TransactionStatusValues.Void,
            Account_Deposit_Settled = TransactionStatusValues.Adjustment
        }

        public enum FolioItemReferenceType
        {
            /// <summary>
            /// ACCOUNT is 4, PAYMENT_CC 5 and FOLIO 7.
            /// </summary>
            ACCOUNT = ReferenceTypes.Account,
            PAYMENT_CC = ReferenceTypes.PaymentProcess,
            FOLIO = ReferenceTypes.Folio
        }

        public enum LedgerAcctTypes
        {
            /// <summary>
            /// Cash and OTHER_TYPE_2 in the next enum are both PaymentMethod, 3.
            /// </summary>
            Cash = ledgerAccountType.PaymentMethod
        }

        public enum MiscChargesTypesGroups
        {
            OTHER_TYPE_2 = ledgerAccountType.PaymentMethod
        }

        public enum FolioEntity
        {
            /// <summary>
            /// Reservation is 1 and Account 2.
            /// </summary>
            Reservation = FolioEntityTypes.Reservation,
            Account = FolioEntityTypes.Account
        }

        public enum FolioEntityType
        {
            Account = FolioEntityTypes.Account
        }

        public enum AccountOrReservation
        {
            Reservation = FolioEntityTypes.Reservation
        }

        public enum FolioTypes
        {
            ResMaster = FolioType.ReservationMaster
        }

        public enum enumFolioType
        {
            /// <summary>
            /// Account is AccountMaster, 2, and House is AccountAccount, 7.
            /// </summary>
            Account = FolioType.AccountMaster,
            House = FolioType.AccountAccount
        }

        public enum FolioView
        {
            ReservationView = FolioModes.ReservationMode
        }

        public enum DepositFeeConfiguration
        {
            /// <summary>
            /// DepositFeeConfiguration and CancellNoShowFeeType use the same three numbers for a
            /// percentage, a fixed amount and a count of nights.
            /// </summary>
            Percentage = 1,
            FixedAmount = 2,
            NumberOfNights = 3
        }

        public enum CancellNoShowFeeType
        {
            Percentage = 1,
            FlatFee = 2,
            Nights = 3
        }

        public enum countries
        {
            UnitedStates = States.UnitedStates
        }

        public enum RecurrenceType
        {
            NonRecurringDocument = 1
        }

        public enum NoteTypeEnum
        {
            General = NoteTypeID.Internal,
            Reminder = NoteTypeID.Message
        }

        public enum NoteStatusEnum
        {
            /// <summary>
            /// Open is 1 here, while in NoteStatus 1 is Changed; the two are separate types.
            /// </summary>
            Open = 1
        }

        public enum NoteReferenceTypeEnum
        {
            Reservation = ReferenceTypes.Reservation
        }

        public enum EMAIL_FROM_PROPERTY_OPTIONS
        {
            SELECTED = 1
        }

        /// <summary>
        /// ISO 4217 numbers of the currencies whose code UserContainer writes in Arabic script.
        /// </summary>
        public enum CurrencyMode
        {
            SaudiArabia = 682,
            UnitedArabEmirates = 784
        }

        public enum AddonCalculationMethods
        {
            /// <summary>
            /// FlatPerPerson is PerPerson_PerStay, 6, and Flat is PerRoom_PerStay, 7.
            /// </summary>
            FlatPerPerson = CalculationMethod.PerPerson_PerStay,
            Flat = CalculationMethod.PerRoom_PerStay
        }

        public enum RunningReceivables
        {
            IsRunning_True = RunningAgedReceivables.RunningTotals
        }

        public enum RunningAgedReceivable
        {
            IsPostingTransactions = RunningAgedReceivables.RunningTotals
        }

        public enum ChargeRoutingOption
        {
            ChargeToPrimaryGuest = ChargeRoutingOptions.None
        }

        /// <summary>
        /// Where a card came from, as the gateway transaction type of its token request.
        /// </summary>
        public enum PaymentProcessingSource
        {
            /// <summary>
            /// Ecommerce, 3.
            /// </summary>
            IBE_DirectReservation = GateWayTransactionType.Ecommerce
        }

        /// <summary>
        /// What a card token is stored against, as a reference type.
        /// </summary>
        public enum PaymentProcessingSystemLink
        {
            /// <summary>
            /// Folio, 7.
            /// </summary>
            Folio = ReferenceTypes.Folio
        }
        #endregion

        #endregion

    }
}
