/*
 * Loads, holds and saves one account of the inn system: its mailing and billing contacts, master
 * folio, notes, owned rooms and, for group accounts, room blocks with their reservations. The full
 * constructor works in a fixed order. It stores the connection and query helper, reads the account
 * result set through setAccountDetails, and builds the master folio with createDefaultFolio. It
 * then attaches notes, and either seeds one default room block for a new group account or counts
 * reservations and lists folios for an existing one. Saving runs back through saveAccount, which
 * writes the account first and then its notes, rooms or room blocks on the one SqlCommand kept in
 * AccCommandObj. The many plain properties hold the state that pages and the copy helpers read and
 * write between these calls.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// This class is used for Account behavior in inn Website
    /// </summary>
    public class Account : innUtilBase
    {
        #region Private Variable Declaration

        /// <summary>
        /// Query helper for every account read and write. Only the six-argument constructor creates
        /// it, so on an instance from the parameterless constructor it is null and any method that
        /// calls it throws NullReferenceException. getAccountStatement, getStatementDates and
        /// getGiftcertificateDocumentDetail copy ConnInnUtils into it before each call, so it
        /// follows the current connection.
        /// </summary>
        private AccountQuries accQuries;
        /// <summary>
        /// Command shared by one save sequence. saveAccount and UpdateAllLineItemsDuedatesofAccount
        /// store the command they receive here, and saveRooms and the parameterless saveRoomBlocks
        /// reuse it. Those two must therefore run after one of the storing calls on the same
        /// instance.
        /// </summary>
        public System.Data.SqlClient.SqlCommand AccCommandObj;
        private string accountsRedirect = string.Empty;

        /// <summary>
        /// Both the parameterless and the full constructor set this to 2. The methods here only
        /// expose it through FolioTypeMode.
        /// </summary>
        private int folioTypeMode;
        private int accountID;
        /// <summary>
        /// Master folio of the account; every createDefaultFolio call replaces it. FillFolios, the
        /// new-group branch of the constructor and SaveAccountFolio all expect it to be set. It is
        /// public as well as exposed through AccMasterFolio, so both routes reach the same object.
        /// </summary>
        public FolioClass accMasterFolio;
        private FolioClass currentFolio;
        /// <summary>
        /// resFolios and accFolios are reset to empty collections with fresh hashtables by every
        /// createDefaultFolio call, so folios added before a second call are dropped.
        /// SaveAccountFolio passes accFolios on to the folio save.
        /// </summary>
        private FolioClasses resFolios;
        private FolioClasses accFolios;
        private PaymentInfo paymentInformation;
        private string swipeInfo;
        private string billingName;
        private string billingAddress1;
        private string billingAddress2;
        private string billingCity;
        private string billingTerritoryId;
        private string billingTerritoryName;
        private string billingPostalCode;

        private string accountType;
        private string accountClass;

        private string accountFirstName;
        private string accountLastName;
        //Mailing Contact
        private string mailing_contactFirstName;
        private string mailing_contactLastName;
        private string mailing_phoneNumber;
        private string mailing_phoneExtention;
        private string mailing_altPhoneNumber;
        private string mailing_altPhoneExtention;
        private string mailing_faxNumber;
        private string mailing_faxExtention;
        private string mailingEmail;
        private string mailingAddress1;
        private string mailingAddress2;
        private string mailingAddress3;
        private string mailingCity;
        private string mailingCountryID;
        private string mailingTerritoryId;
        private string mailingPostalCode;
        private string mailing_altPhonecountryCode;
        private string mailing_phoneCountryCode;
        private string mailing_faxCountryCode;
        /// <summary>
        /// Starts empty. fillAccountDetailsProperties fills it, together with
        /// oldBillingAccountNumber, from the token lookup, and only for credit-card billing types
        /// that have a stored token. Both fields stay empty when that lookup is skipped or throws.
        /// </summary>
        private string billingAccountNumber = string.Empty;
        private string billingCreditCardExpDate = string.Empty;

        //Billing Contact
        private string billing_contactFirstName;
        private string billing_contactLastName;
        private string billing_phoneNumber;
        private string billing_phoneExtention;
        private string billing_altPhoneNumber;
        private string billing_altPhoneExtention;
        private string billing_faxNumber;
        private string billing_faxExtention;
        private string billingEmail;
        private string billingAddress3;
        private string billingCountryID;
        private string billing_altPhonecountryCode;
        private string billing_phoneCountryCode;
        private string billing_faxCountryCode;

        private bool isTaxExempt;
        private string taxExemptID;

        private string accountNo;
        private string accountNoAlpha = string.Empty;
        private int accountPaymentTypeID;
        private string accountName;
        private int clientID;

        private string accountSince;
        private string clientName;
        private bool isUsemailInfoChecked;

        private string billingTypeID;
        private string paymentTypeID;

        private string socialSecucrityNo;
        private string specialInstructions;
        private string active;
        private string billTypeName;

        /// <summary>
        /// These statement flags and dates are plain state. getAccountStatement and
        /// getStatementDates hand the whole Account to the query helper, so whatever is set here
        /// travels with that call.
        /// </summary>
        private bool isFromStatementDate;
        private bool isTaxesChecked;
        private bool isPendingItemsChecked;
        private bool isVoidItemsChecked;
        private bool isDispAuthorizationChecked;
        private bool isAccIncPendItemsTotal;
        private bool isAccdispAuth;
        private string statementToDate = string.Empty;
        private string statementFromDate = string.Empty;
        private int pickedRoomFolio;
        private NotesClass currentNotes;
        private int userUpdate;
        private string userOption = string.Empty;
        private string userUpdateName = string.Empty;
        private string salutation;
        private string billingSalutation;
        private string mailingSalutation;
        private string oldAccountName;
        private int marketSegmentValue;
        private string billingCvvCode = string.Empty;
        private DateTime userUpdateDate;
        private DateTime dateUpdate;
        private DataTable dtAssociatedReservation;
        private DataTable dtAssociatedAccount;
        /// <summary>
        /// gcAccountID, gcID and houseAccountID start at DefaultIDMinusOne.
        /// fillAccountDetailsProperties stores that same value when their columns are DBNull, so a
        /// new account and a loaded account without these links hold identical values.
        /// </summary>
        private int gcAccountID = innConstants.DefaultIDMinusOne;
        private int gcID = innConstants.DefaultIDMinusOne;
        private string accountToPick = string.Empty;
        private StayInformation accountStayInformation;
        private int houseAccountID = innConstants.DefaultIDMinusOne;

        private RoomBlocks roomBlocks;
        private RoomBlock currentRoomBlock;
        private DataTable dtRoomBlockCollection;

        private string reportDocContent = string.Empty;
        /// <summary>
        /// referralValue and companyID likewise start at DefaultIDMinusOne, which matches their
        /// DBNull fallback in fillAccountDetailsProperties.
        /// </summary>
        private int referralValue = innConstants.DefaultIDMinusOne;
        private string referralName = string.Empty;
        private string marketsegmentName = string.Empty;
        /// <summary>
        /// Starts as an empty table with no columns. setAccountDetails replaces it with a table
        /// shaped by CreateAssignRoomsTable, but only when an existing account row is found. For a
        /// new account a caller must add the columns before adding rows; saveRooms over the
        /// column-less table finds no rows and saves nothing.
        /// </summary>
        private DataTable dtPickedRoom = new DataTable();

        private property propertyOptions;
        private int companyID = innConstants.DefaultIDMinusOne;
        private string companyName;
        /// <summary>
        /// Source account for copyAccountToAccount and copyAccountNotesToAccountNotes. Nothing in
        /// this class fills it, so a caller sets GuestProfile before using either copy method.
        /// </summary>
        private Account guestProfile;
        private bool isCopyMailingToReservation;
        private bool isCopyBillingToReservation;
        private string ccLast4digits = string.Empty;
        private string ccTokenNumber = string.Empty;
        private string oldBillingAccountNumber = string.Empty;
        /// <summary>
        /// Defaults to true, which the parameterless constructor keeps. The full constructor sets
        /// it before setAccountDetails runs, because FillRoomBlocks reads it during that load to
        /// decide whether each block's reservations are built as Reservation objects.
        /// </summary>
        private bool loadAllRes = true;
        /// <summary>
        /// Stays true unless the loaded account row has a suppressPrinting column holding a
        /// non-null value.
        /// </summary>
        private bool suppressPrinting = true;
        #endregion

        /// <summary>
        /// This is Account class's constructor
        /// </summary>
        public Account()
        {
            // Only the folio mode is set here. No connection, query helper, master folio or notes
            // exist yet, so createDefaultFolio(SqlConnection) or the property setters must supply
            // them before the loading and saving methods are used.
            this.FolioTypeMode = 2; 
        }


        #region Public properties

        #region Grids Appearance public properties
        public Account GuestProfile
        {
            get { return guestProfile; }
            set { guestProfile = value; }
        }

        public string OldBillingAccountNumber
        {
            get { return oldBillingAccountNumber; }
            set { oldBillingAccountNumber = value; }
        }
        public string CCTokenNumber
        {
            get { return ccTokenNumber; }
            set { ccTokenNumber = value; }
        }
        public string AccountToPick
        {
            get
            {
                return accountToPick;
            }
            set
            {
                accountToPick = value;
            }
        }

        public int HouseAccountID
        {
            get { return houseAccountID; }
            set { houseAccountID = value; }
        }

        public int GCAccountID
        {
            get { return gcAccountID; }
            set { gcAccountID = value; }
        }

        public int GCID
        {
            get { return gcID; }
            set { gcID = value; }
        }

        public int CompanyID
        {
            get { return companyID; }
            set { companyID = value; }
        }

        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; }
        }

        public DataTable DtAssociatedReservation
        {
            get { return dtAssociatedReservation; }
            set { dtAssociatedReservation = value; }
        }

        public DataTable DtAssociatedAccount
        {
            get { return dtAssociatedAccount; }
            set { dtAssociatedAccount = value; }
        }
        
        public int MarketSegmentValue
        {
            get { return marketSegmentValue; }
            set { marketSegmentValue = value; }
        }

        public int UserUpdate
        {
            get { return userUpdate; }
            set { userUpdate = value; }
        }
        public int PickedRoomFolio
        {
            get
            {
                return pickedRoomFolio;
            }
            set
            {
                pickedRoomFolio = value;
            }
        }

        public bool IsAccdispAuth
        {
            get
            {
                return isAccdispAuth;
            }
            set
            {
                isAccdispAuth = value;
            }
        }

        public bool IsAccIncPendItemsTotal
        {
            get
            {
                return isAccIncPendItemsTotal;
            }
            set
            {
                isAccIncPendItemsTotal = value;
            }
        }

        public bool IsTaxesChecked
        {
            get
            {
                return isTaxesChecked;
            }
            set
            {
                isTaxesChecked = value;
            }
        }

        public bool IsPendingItemsChecked
        {
            get
            {
                return isPendingItemsChecked;
            }
            set
            {
                isPendingItemsChecked = value;
            }
        }

        public bool IsVoidItemsChecked
        {
            get
            {
                return isVoidItemsChecked;
            }
            set
            {
                isVoidItemsChecked = value;
            }
        }

        public bool IsDispAuthorizationChecked
        {
            get
            {
                return isDispAuthorizationChecked;
            }
            set
            {
                isDispAuthorizationChecked = value;
            }
        }

        public bool IsFromStatementDate
        {
            get
            {
                return isFromStatementDate;
            }
            set
            {
                isFromStatementDate = value;
            }
        }

        public string StatementToDate
        {
            get
            {
                return statementToDate;
            }
            set
            {
                statementToDate = value;
            }
        }

        public string StatementFromDate
        {
            get
            {
                return statementFromDate;
            }
            set
            {
                statementFromDate = value;
            }
        }

        public string BillTypeName
        {
            get
            {
                return billTypeName;
            }
            set
            {
                billTypeName = value;
            }
        }

        public string Active
        {
            get
            {
                return active;
            }
            set
            {
                active = value;
            }
        }

        public int FolioTypeMode
        {
            get
            {
                return folioTypeMode;
            }
            set
            {
                folioTypeMode = value;
            }
        }

        //Billing Contact
        public string BillingName
        {
            get
            {
                return billingName;
            }
            set
            {
                billingName = value;
            }
        }

        public string BillingAccountNumber
        {
            get { return billingAccountNumber; }
            set { billingAccountNumber = value; }
        }

        public string BillingCreditCardExpDate
        {
            get { return billingCreditCardExpDate; }
            set { billingCreditCardExpDate = value; }
        }

        public string BillingNotes
        {
            get { return billingCvvCode; }
            set { billingCvvCode = value; }
        }

        public string BillingAddress1
        {
            get
            {
                return billingAddress1;
            }
            set
            {
                billingAddress1 = value;
            }
        }

        public string BillingAddress2
        {
            get
            {
                return billingAddress2;
            }
            set
            {
                billingAddress2 = value;
            }
        }

        public string BillingTerritoryId
        {
            get { return billingTerritoryId; }
            set { billingTerritoryId = value; }
        }

        public string BillingTerritoryName
        {
            get { return billingTerritoryName; }
            set { billingTerritoryName = value; }
        }

        public string BillingPostalCode
        {
            get
            {
                return billingPostalCode;
            }
            set
            {
                billingPostalCode = value;
            }
        }

        /// <summary>
        /// Code throughout treats DefaultIDZero as a new, unsaved account. saveAccount replaces
        /// this value with the ID returned by the save.
        /// </summary>
        public int AccountID
        {
            get
            {
                return this.accountID;
            }
            set
            {
                accountID = value;
            }
        }

        public FolioClass AccMasterFolio
        {
            get
            {
                return accMasterFolio;
            }
            set
            {
                accMasterFolio = value;
            }
        }

        public FolioClass CurrentFolio
        {
            get
            {
                return currentFolio;
            }
            set
            {
                currentFolio = value;
            }
        }
        public FolioClasses ResFolios
        {
            get
            {
                return resFolios;
            }
            set
            {
                resFolios = value;
            }
        }

        public FolioClasses AccFolios
        {
            get
            {
                return accFolios;
            }
            set
            {
                accFolios = value;
            }
        }

        public string AccountsRedirect
        {
            get
            {
                return this.accountsRedirect;
            }
            set
            {
                accountsRedirect = value;
            }
        }

        /// <summary>
        /// Exposes the same table that saveRooms iterates, so replacing the table here changes
        /// which rooms are saved.
        /// </summary>
        public DataTable PickedRoom
        {
            get { return dtPickedRoom; }
            set { dtPickedRoom = value; }
        }

        public string CCLast4digits
        {
            get { return ccLast4digits; }
            set { ccLast4digits = value; }
        }

        public string SpecialInstructions
        {
            get
            {
                return specialInstructions;
            }
            set
            {
                specialInstructions = value;
            }
        }
        public string SocialSecurityNo
        {
            get
            {
                return socialSecucrityNo;
            }
            set
            {
                socialSecucrityNo = value;
            }
        }
        public string BillingTypeID
        {
            get
            {
                return billingTypeID;
            }
            set
            {
                billingTypeID = value;
            }
        }

        public string PaymentTypeID
        {
            get
            {
                return paymentTypeID;
            }
            set
            {
                paymentTypeID = value;
            }
        }

        public bool IsUseMailInfoChecked
        {
            get
            {
                return isUsemailInfoChecked;
            }
            set
            {
                isUsemailInfoChecked = value;
            }
        }

        public string ClientName
        {
            get
            {
                return clientName;
            }
            set
            {
                clientName = value;
            }
        }

        public string AccountSince
        {
            get
            {
                return accountSince;
            }
            set
            {
                accountSince = value;
            }
        }
        public int AccClientID
        {
            get
            {
                return clientID;
            }
            set
            {
                clientID = value;
            }
        }
        public string AccountName
        {
            get
            {
                return accountName;
            }
            set
            {
                accountName = value;
            }
        }
        public int AccountPaymentTypeID
        {
            get
            {
                return accountPaymentTypeID;
            }
            set
            {
                accountPaymentTypeID = value;
            }
        }
        public string AccountNoAlpha
        {
            get
            {
                return accountNoAlpha;
            }
            set
            {
                accountNoAlpha = value;
            }
        }
        public string AccountNo
        {
            get
            {
                return accountNo;
            }
            set
            {
                accountNo = value;
            }
        }
        public string TaxExemptID
        {
            get
            {
                return taxExemptID;
            }
            set
            {
                taxExemptID = value;
            }
        }
        public bool IsTaxExempt
        {
            get
            {
                return isTaxExempt;
            }
            set
            {
                isTaxExempt = value;
            }
        }
        public string AccountFirstName
        {
            get
            {
                return accountFirstName;
            }
            set
            {
                accountFirstName = value;
            }
        }
        public string AccountLastName
        {
            get
            {
                return accountLastName;
            }
            set
            {
                accountLastName = value;
            }
        }
        //Mailing Contact
        public string ContactFirstName
        {
            get
            {
                return mailing_contactFirstName;
            }
            set
            {
                mailing_contactFirstName = value;
            }
        }
        public string ContactLastName
        {
            get
            {
                return mailing_contactLastName;
            }
            set
            {
                mailing_contactLastName = value;
            }
        }

        public string Billing_faxCountryCode
        {
            get { return billing_faxCountryCode; }
            set { billing_faxCountryCode = value; }
        }

        public string Billing_phoneCountryCode
        {
            get { return billing_phoneCountryCode; }
            set { billing_phoneCountryCode = value; }
        }

        public string Billing_altPhonecountryCode
        {
            get { return billing_altPhonecountryCode; }
            set { billing_altPhonecountryCode = value; }
        }


        public string Mailing_phoneNumber
        {
            get { return mailing_phoneNumber; }
            set { mailing_phoneNumber = value; }
        }
        public string Mailing_phoneExtention
        {
            get { return mailing_phoneExtention; }
            set { mailing_phoneExtention = value; }
        }
        public string Mailing_altPhoneNumber
        {
            get { return mailing_altPhoneNumber; }
            set { mailing_altPhoneNumber = value; }
        }
        public string Mailing_altPhoneExtention
        {
            get { return mailing_altPhoneExtention; }
            set { mailing_altPhoneExtention = value; }
        }
        public string Mailing_faxNumber
        {
            get { return mailing_faxNumber; }
            set { mailing_faxNumber = value; }
        }
        public string Mailing_faxExtention
        {
            get { return mailing_faxExtention; }
            set { mailing_faxExtention = value; }
        }
        public string MailingEmail
        {
            get { return mailingEmail; }
            set { mailingEmail = value; }
        }
        public string MailingAddress1
        {
            get { return mailingAddress1; }
            set { mailingAddress1 = value; }
        }
        public string MailingAddress2
        {
            get { return mailingAddress2; }
            set { mailingAddress2 = value; }
        }
        public string MailingAddress3
        {
            get { return mailingAddress3; }
            set { mailingAddress3 = value; }
        }
        public string MailingCity
        {
            get { return mailingCity; }
            set { mailingCity = value; }
        }
        public string MailingCountryID
        {
            get { return mailingCountryID; }
            set { mailingCountryID = value; }
        }

        public string MailingTerritoryId
        {
            get { return mailingTerritoryId; }
            set { mailingTerritoryId = value; }
        }

        public string MailingPostalCode
        {
            get { return mailingPostalCode; }
            set { mailingPostalCode = value; }
        }
        public string Mailing_altPhonecountryCode
        {
            get { return mailing_altPhonecountryCode; }
            set { mailing_altPhonecountryCode = value; }
        }

        public string Mailing_phoneCountryCode
        {
            get { return mailing_phoneCountryCode; }
            set { mailing_phoneCountryCode = value; }
        }

        public string Mailing_faxCountryCode
        {
            get { return mailing_faxCountryCode; }
            set { mailing_faxCountryCode = value; }
        }

        //Billing Contact
        public string Billing_ContactFirstName
        {
            get { return billing_contactFirstName; }
            set { billing_contactFirstName = value; }
        }

        public string Billing_ContactLastName
        {
            get { return billing_contactLastName; }
            set { billing_contactLastName = value; }
        }

        public string Billing_phoneNumber
        {
            get { return billing_phoneNumber; }
            set { billing_phoneNumber = value; }
        }
        public string Billing_phoneExtention
        {
            get { return billing_phoneExtention; }
            set { billing_phoneExtention = value; }
        }
        public string Billing_altPhoneNumber
        {
            get { return billing_altPhoneNumber; }
            set { billing_altPhoneNumber = value; }
        }
        public string Billing_altPhoneExtention
        {
            get { return billing_altPhoneExtention; }
            set { billing_altPhoneExtention = value; }
        }
        public string Billing_faxNumber
        {
            get { return billing_faxNumber; }
            set { billing_faxNumber = value; }
        }
        public string Billing_faxExtention
        {
            get { return billing_faxExtention; }
            set { billing_faxExtention = value; }
        }
        public string BillingEmail
        {
            get { return billingEmail; }
            set { billingEmail = value; }
        }
        public string BillingAddress3
        {
            get { return billingAddress3; }
            set { billingAddress3 = value; }
        }

        public string BillingCity
        {
            get { return billingCity; }
            set { billingCity = value; }
        }

        public string BillingCountryID
        {
            get { return billingCountryID; }
            set { billingCountryID = value; }
        }

        public PaymentInfo PaymentInformation
        {
            get
            {
                return paymentInformation;
            }
            set
            {
                paymentInformation = value;
            }
        }

        public string SwipeInfo
        {
            get
            {
                return swipeInfo;
            }
            set
            {
                swipeInfo = value;
            }
        }

        public string AccountType
        {
            get
            {
                return accountType;
            }
            set
            {
                accountType = value;
            }
        }
        public string AccountClass
        {
            get
            {
                return accountClass;
            }
            set
            {
                accountClass = value;
            }
        }

        public string Salutation
        {
            get { return salutation; }
            set { salutation = value; }
        }

        public string BillingSalutation
        {
            get { return billingSalutation; }
            set { billingSalutation = value; }
        }

        public string MailingSalutation
        {
            get { return mailingSalutation; }
            set { mailingSalutation = value; }
        }

        public string OldAccountName
        {
            get { return oldAccountName; }
            set { oldAccountName = value; }
        }

        public string UserOption
        {
            get { return userOption; }
            set { userOption = value; }
        }

        public string UserUpdateName
        {
            get { return userUpdateName; }
            set { userUpdateName = value; }
        }

        public DateTime UserUpdateDate
        {
            get
            {
                return userUpdateDate;
            }
            set
            {
                userUpdateDate = value;
            }
        }

        public NotesClass CurrentNotes
        {
            get
            {
                return currentNotes;
            }
            set
            {
                currentNotes = value;
            }
        }

        public DateTime DateUpdate
        {
            get
            {
                return dateUpdate;
            }
            set
            {
                dateUpdate = value;
            }
        }

        public StayInformation AccountStayInformation
        {
            get { return accountStayInformation; }
            set { accountStayInformation = value; }
        }

        public RoomBlocks AllRoomBlocks
        {
            get
            {
                // The collection is created on first read, so the constructor and the counting
                // methods can enumerate it without a null check. Setting the property to null only
                // means a new empty collection appears on the next read.
                if (roomBlocks == null)
                {
                    this.roomBlocks = new RoomBlocks();
                }
                return this.roomBlocks;
            }
            set
            {
                roomBlocks = value;
            }
        }

        public RoomBlock CurrentRoomBlock
        {
            get
            {
                return currentRoomBlock;
            }
            set
            {
                currentRoomBlock = value;
            }
        }

        public string ReportDocContent
        {
            get
            {
                return reportDocContent;
            }
            set
            {
                reportDocContent = value;
            }
        }

        public int ReferralValue
        {
            get { return referralValue; }
            set { referralValue = value; }
        }

        public string ReferralName
        {
            get { return referralName; }
            set { referralName = value; }
        }

        public string MarketSegmentName
        {
            get { return marketsegmentName; }
            set { marketsegmentName = value; }
        }

        public property PropertyOptions
        {
            get { return propertyOptions; }
            set { propertyOptions = value; }
        }

        public bool IsCopyMailingToReservation
        {
            get { return isCopyMailingToReservation; }
            set { isCopyMailingToReservation = value; }
        }

        public bool IsCopyBillingToReservation
        {
            get { return isCopyBillingToReservation; }
            set { isCopyBillingToReservation = value; }
        }
        public bool LoadAllRes
        {
            get
            {
                return loadAllRes;
            }
            set
            {
                loadAllRes = value;
            }
        }
        public bool SuppressPrinting
        {
            get { return suppressPrinting; }
            set { suppressPrinting = value; }
        }
        #endregion

        #region Tables withOut Grid In UI Public Property
        public DataTable DtRoomBlockCollection
        {
            get
            {
                // The table is created on first read with the blockID and blockName columns. A
                // table assigned through the setter is used as it is, so it must have those two
                // columns for addDataRowToRoomBlockCollection to work.
                if (dtRoomBlockCollection == null)
                {
                    this.createDataTableForRoomBlockCollection();
                }
                return dtRoomBlockCollection;
            }
            set
            {
                dtRoomBlockCollection = value;
            }
        }
        /// <summary>
        /// These payment-term values are loaded by fillAccountDetailsProperties, and each falls
        /// back to DefaultIDMinusOne when its column is DBNull. On a new account they stay 0,
        /// because nothing else in this class sets them.
        /// </summary>
        public int Aging_paymentterms_TypeID { get; set;}
        public int PaymentTerms{ get; set; }
        public int CRPeriod{ get; set;}
        #endregion

        #endregion

        #region Public Methods

        /// <summary>
        /// Keeps one row per block ID in DtRoomBlockCollection. The ID goes into a DataTable.Select
        /// filter, for example blockID=12. With no match a new row is added in the Added state;
        /// with a match only the first row's name changes. FillRoomBlocks calls this once per
        /// loaded block, so the same block listed twice is renamed rather than duplicated.
        /// </summary>
        public void addDataRowToRoomBlockCollection(int pRoomBlockIdentity, string pRoomBlockName)
        {
            DataRow[] foundRows = DtRoomBlockCollection.Select("blockID=" + pRoomBlockIdentity.ToString());
            if (foundRows.Length == 0)
            {
                DataRow dr = DtRoomBlockCollection.NewRow();
                dr["blockID"] = Convert.ToInt32(pRoomBlockIdentity);
                dr["blockName"] = pRoomBlockName;
                DtRoomBlockCollection.Rows.Add(dr);
            }
            else
            {
                foundRows[0]["blockName"] = pRoomBlockName;
                // AcceptChanges marks every row of the table Unchanged, including rows added
                // earlier and not yet accepted. After a rename, row states no longer tell new
                // blocks from renamed ones.
                DtRoomBlockCollection.AcceptChanges();
            }
        }

        /// <summary>
        /// This methods is used for Account class's constructor
        /// </summary>
        public Account(int pEntityID, int pAccountID, string pAccRedirect, SqlConnection pConInnUtilsConnection)
            : this(pEntityID,pAccountID, pAccRedirect, pConInnUtilsConnection, innConstants.DefaultIDMinusOneString, true)
        {
        }

        /// <summary>
        /// The four-argument form passes DefaultIDMinusOneString and true. This form instead keeps
        /// the given account type and passes false, which turns off building every block
        /// reservation.
        /// </summary>
        public Account(int pEntityID, int pAccountID, string pAccRedirect, SqlConnection pConInnUtilsConnection, string pAccountType)
            : this(pEntityID, pAccountID, pAccRedirect, pConInnUtilsConnection, pAccountType, false)
        {
        }
        /// <summary>
        /// Builds a fully loaded account, and the order of steps matters. The connection and query
        /// helper must exist before setAccountDetails reads the account. The details must be loaded
        /// before createDefaultFolio converts AccountType to a number and reads folios by
        /// AccountID. The master folio must exist before the group branch attaches sub-folios or
        /// FillFolios lists them. An ID of DefaultIDZero means a new account, which skips the
        /// database read.
        /// </summary>
        public Account(int pEntityID, int pAccountID, string pAccRedirect, SqlConnection pConInnUtilsConnection, string pAccountType, bool LoadAllReservation)
        {
            Log.debug("InnUtils : Account constructor call started " + DateTime.Now.TimeOfDay.ToString(), pConInnUtilsConnection);
            this.loadAllRes = LoadAllReservation;
            this.accountID = pAccountID;

            this.EntityID = pEntityID;
            // The sentinel DefaultIDMinusOneString means no type was given. accountType then stays
            // null until setAccountDetails loads it, and for a new account it stays null, which
            // Convert.ToInt32 in createDefaultFolio turns into 0.
            if (pAccountType != innConstants.DefaultIDMinusOneString)
            {
                this.accountType = pAccountType;
            }
            this.AccountsRedirect = pAccRedirect;
            this.FolioTypeMode = 2;
            this.ConnInnUtils = pConInnUtilsConnection;
            this.accQuries = new AccountQuries(pConInnUtilsConnection);
            // The stay information must exist before setAccountDetails, because
            // fillAccountDetailsProperties writes the arrival and departure dates into it.
            this.accountStayInformation = new StayInformation();
            this.setAccountDetails(pAccountID);
            this.createDefaultFolio();
            // Notes are bound to the current AccountID under entity type 4, the same type
            // saveAccount stamps on them. For a new account that ID is still 0 until saveAccount
            // sets EntityRefID.
            this.currentNotes = new NotesClass(AccountID, 4, ConnInnUtils);
            // For an existing account this is the type loaded from the database, since
            // fillAccountDetailsProperties overwrites whatever the constructor argument set.
            if (accountType == "7")
            {
                
                if (accountID == innConstants.DefaultIDZero)
                {
                    // new group account
                    //add one room block
                    int nentityIndex = 0;
                    // The index from getNextEntityCount serves several roles: the block's key in
                    // AllRoomBlocks, its RoomBlockID, and the BlockID and SubFolios key of its
                    // folio. This ties the block to its folio before any database ID exists.
                    nentityIndex = getNextEntityCount();
                    RoomBlock newRoomBlock = new RoomBlock(innConstants.DefaultRoomBlockID, 3, this.accountID, 1, pConInnUtilsConnection, innConstants.DefaultRoomBlockName, innConstants.DefaultRoomBlockName
                        , 1, 1);
                    newRoomBlock.RoomBlockID = nentityIndex;
                    newRoomBlock.AccParent = this;
                    this.AllRoomBlocks.setRoomBlockObject(nentityIndex, newRoomBlock);
                    this.CurrentRoomBlock = newRoomBlock;
                    this.CurrentRoomBlock.RoomBlockStayInformation = new StayInformation();
                    //add folios
                    FolioClass newFolioClasses = new FolioClass(innConstants.DefaultRoomBlockID, innConstants.DefaultIDOneValue, this.AccMasterFolio.FolioIdentity, 6, 3, pConInnUtilsConnection, false, innConstants.DefaultRoomBlockName, innConstants.DefaultRoomBlockName, 2);
                    newFolioClasses.Parent = this;
                    // The sub-folio takes a second getNextEntityCount value as its own FolioID, so
                    // its FolioID differs from the block index it is filed under.
                    newFolioClasses.FolioID = getNextEntityCount();

                    newFolioClasses.BlockID = nentityIndex;
                    newFolioClasses.TransAccountRoomID = null;
                    newFolioClasses.ChargeRoutingOption = Convert.ToString(innConstants.DefaultOptionZeroValue);

                    // SubFolios can be null on a freshly built master folio, so the collection is
                    // created before the first sub-folio is stored.
                    if (this.AccMasterFolio.SubFolios == null)
                    {
                        this.AccMasterFolio.SubFolios = new FolioClasses();
                    }
                    this.AccMasterFolio.SubFolios.setFolioObject(nentityIndex, newFolioClasses);

                }
                else
                {
                    // An existing group account already has its blocks from FillRoomBlocks. The
                    // counts are looked up per block, and then the master folio and its sub-folios
                    // are listed in DtFolioCollection.
                    this.setReservationCountForGroup();
                    this.FillFolios();
                }
            }
            Log.debug("InnUtils : Account constructor call ended " + DateTime.Now.TimeOfDay.ToString(), pConInnUtilsConnection);
        }

        /// <summary>
        /// This method is used for create default folio.
        /// </summary>
        public void createDefaultFolio()
        {
            // Rebuilds the master folio and resets the reservation and account folio collections.
            // A new account gets entity type 3, the default folio name and description, and
            // routing option "0". An existing account gets type 0, and its stored default folio,
            // if one exists, supplies the name, description and routing option. Example: a stored
            // folio named Main with a null chargeRoutingOption gives a master folio named Main
            // with option "0".
            int entityType;
            string accountFolioName = innConstants.defaultAccountFolioName;
            string accountFolioDesc = innConstants.defaultAccountFolioDescription;
            bool isDefaultFolio = true;
            string chargeRoutingOption = "0";
            DataSet foliosds = null;

            if (AccountID == innConstants.DefaultIDZero)
            {
                entityType = 3;
            }
            else
            {
                entityType = 0;
                FolioQueries foliosql = new FolioQueries(ConnInnUtils);
                // The folios are read with -1 and the account ID. The same DataSet feeds both the
                // default-folio search here and the payment and billing details further down.
                foliosds = foliosql.getFolios(-1, AccountID);
                // Only the first matching row is used. With no match, the innConstants defaults
                // set above stay in place.
                DataRow[] found = foliosds.Tables[0].Select("isDefault=" + innConstants.MasterFolio);
                if (found.Length != 0)
                {
                    accountFolioName =found[0]["folioName"].ToString();
                    accountFolioDesc = found[0]["folioDescription"].ToString();
                    chargeRoutingOption = found[0]["chargeRoutingOption"] == DBNull.Value ? "0" : found[0]["chargeRoutingOption"].ToString();
                }
            }
            // AccountType is converted with Convert.ToInt32, which turns a null string into 0 and
            // throws FormatException on any non-numeric text.
            this.AccMasterFolio = new FolioClass(System.Convert.ToInt32(this.AccountType), this.AccountID, 2, entityType, this.ConnInnUtils, accountFolioName, accountFolioDesc, 2, isDefaultFolio,chargeRoutingOption);
            this.AccMasterFolio.Parent = this;
            // foliosds is only set for an existing account, so a new account's master folio gets
            // no payment, billing or billing-type data here.
            if (foliosds != null)
            {
                this.AccMasterFolio.getPaymentAndBillingInfo(AccMasterFolio.FolioID, foliosds.Tables[innConstants.DefaultIDOneValue]);
                //we need to assign default payment type for create new room block for corporate.
                DataRow[] accountFolio = foliosds.Tables[1].Select("folioid = " + AccMasterFolio.FolioID);
                // The billing type ID and name come from the second table's row whose folioid
                // equals the master folio's FolioID. If no row matches, the folio keeps what its
                // constructor and getPaymentAndBillingInfo gave it.
                if (accountFolio.Length != 0)
                {
                    AccMasterFolio.BillingTypeID = accountFolio[0]["paymentTypeID"].ToString();
                    AccMasterFolio.BillingTypeName = accountFolio[0]["paymentTypeName"].ToString();
                }
            }
            // Both collections get new, empty hashtables, so a repeated call drops any folios
            // gathered before it.
            this.ResFolios = new FolioClasses();
            this.ResFolios.HtFolioObjects = new System.Collections.Hashtable();
            this.AccFolios = new FolioClasses();
            this.AccFolios.HtFolioObjects = new System.Collections.Hashtable();
            this.CurrentFolio = AccMasterFolio;
        }

        /// <summary>
        /// This method is used for create default folio
        /// </summary>
        /// <param name="pConInnUtilsConnection"></param>
        public void createDefaultFolio(SqlConnection pConInnUtilsConnection)
        {
            // Lets an instance built without a connection, such as one from the parameterless
            // constructor, take a connection and then build its master folio by the same rules as
            // createDefaultFolio().
            this.ConnInnUtils = pConInnUtilsConnection;
            this.createDefaultFolio();
        }

        /// <summary>
        /// This method is used for set Account details in Property.
        /// </summary>
        /// <param name="pAccountID">Account ID is unique value for identification of different account.</param>
        public void setAccountDetails(int pAccountID)
        {
            // Does nothing for DefaultIDZero, which marks a new account. Otherwise the result set
            // is expected to hold the account row in table 0, and the mailing and billing rows at
            // positions 0 and 1 of table 1. Picked rooms are in table 2 and, for group accounts,
            // room blocks in table 3. The guard here checks only table 0, so the later tables must
            // exist whenever an account row does.
            if (pAccountID != innConstants.DefaultIDZero)
            {
                DataSet dsetAccountDetail = this.accQuries.getAccountDetails(pAccountID);
                if (dsetAccountDetail != null && dsetAccountDetail.Tables.Count > innConstants.DefaultIDZero)
                {
                    if (dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows.Count > innConstants.DefaultIDZero)
                    {
                        this.fillAccountDetailsProperties(dsetAccountDetail);
                        // The picked-room table is rebuilt from scratch on each load, so rows
                        // added before a reload are lost.
                        dtPickedRoom = new DataTable();
                        this.CreateAssignRoomsTable(dtPickedRoom);
                        this.fillPickedRoomsTable(dsetAccountDetail);
                        // This check sees the type just read from the database, not the
                        // constructor argument.
                        if (accountType == "7")
                        {
                            this.FillRoomBlocks(dsetAccountDetail);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// This method is used for Set number of Reservations against room block in property
        /// so later it will use for confirmation and show in UI in Room block section.
        /// </summary>
        public void setReservationCountForGroup()
        {
            // A RoomBlock built from the connection alone serves as the query helper for all
            // blocks. Each block in AllRoomBlocks then gets its picked-up and blocked reservation
            // counts, looked up by RoomBlockID. Blocks are updated in place, and with no blocks
            // nothing happens.
            RoomBlock roomblk = new RoomBlock(this.ConnInnUtils);
            RoomBlock roomBlkObject;
            foreach (DictionaryEntry htEntry in AllRoomBlocks.HtRoomBlockObjects)
            {
                roomBlkObject = AllRoomBlocks.getRoomBlockObject((int)htEntry.Key);
                roomBlkObject.PickedUpReservations = roomblk.GetPickedUpReservationsForBlock(System.Convert.ToInt32(roomBlkObject.RoomBlockID));
                roomBlkObject.BlockedReservations = roomblk.GetBlockedReservationsForBlock(System.Convert.ToInt32(roomBlkObject.RoomBlockID));
            }
        }

        /// <summary>
        /// Adds up BlockedReservations over every block in AllRoomBlocks, so it reflects the counts
        /// last set by setReservationCountForGroup. For example, blocks holding 3 and 5 give 8, and
        /// no blocks give 0.
        /// </summary>
        public int getBlockedReservations()
        {
            int blockedReservations = innConstants.DefaultIDZero;
            RoomBlock roomBlkObject;
            foreach (DictionaryEntry htEntry in AllRoomBlocks.HtRoomBlockObjects)
            {
                roomBlkObject = AllRoomBlocks.getRoomBlockObject((int)htEntry.Key);
                blockedReservations = blockedReservations + roomBlkObject.BlockedReservations;
            }
            return blockedReservations;
        }

        /// <summary>
        /// Same summation over PickedUpReservations: blocks with 2 and 4 picked up give 6, and an
        /// account with no blocks gives 0.
        /// </summary>
        public int getPickedUpReservations()
        {
            int PickedUpReservations = innConstants.DefaultIDZero;
            RoomBlock roomBlkObject;
            foreach (DictionaryEntry htEntry in AllRoomBlocks.HtRoomBlockObjects)
            {
                roomBlkObject = AllRoomBlocks.getRoomBlockObject((int)htEntry.Key);
                PickedUpReservations = PickedUpReservations + roomBlkObject.PickedUpReservations;
            }
            return PickedUpReservations;
        }


        /// <summary>
        /// This method is used for Fill folio of account in FolioCollection Property which
        /// at end is used for show in UI to select from payment section and at end will call
        /// save folio details method.
        /// </summary>

        private void FillFolios()
        {
            // Creates the folio list table if needed and adds the master folio first, under the
            // MasterFolio marker. Each sub-folio is then listed under NonMasterFolio with an ID
            // chosen by its type. A type 6 folio is listed by its BlockID and a type 7 folio by
            // its FolioID. An ID of DefaultIDZero is not listed.
            if (this.DtFolioCollection == null)
            {
                createDataTableForFolioCollection();
            }

            addDataRowToFolioCollection(this.AccMasterFolio.FolioID.ToString(), this.AccMasterFolio.FolioName, innConstants.MasterFolio);

            if (this.AccMasterFolio.SubFolios != null)
            {
                int entityID = innConstants.DefaultIDZero;
                foreach (DictionaryEntry htFolioEntry in this.AccMasterFolio.SubFolios.HtFolioObjects)
                {
                    FolioClass subFolioObject = this.AccMasterFolio.SubFolios.getFolioObject((int)htFolioEntry.Key);
                    if (subFolioObject.FolioType == 6)
                    {
                        entityID = subFolioObject.BlockID;
                    }
                    else if(subFolioObject.FolioType == 7)
                    {
                        entityID = subFolioObject.FolioID;
                    }
                    if (entityID != innConstants.DefaultIDZero)
                    {
                        addDataRowToFolioCollection(System.Convert.ToString(entityID), System.Convert.ToString(subFolioObject.FolioName), innConstants.NonMasterFolio);
                    }
                }
            }
        }

        /// <summary>
        /// This method is used for Fill account details in property 
        /// </summary>
        /// <param name="dsetAccountDetail"></param>
        public void fillAccountDetailsProperties(DataSet dsetAccountDetail)
        {
            // Copies one loaded account into the fields. Table 0 row 0 holds the account itself,
            // table 1 row 0 the mailing contact and table 1 row 1 the billing contact, so table 1
            // needs at least two rows or the indexers throw. Columns read with a plain ToString
            // turn DBNull into an empty string. The typed conversions and casts need either a
            // DBNull check or a non-null value.
            this.accountNo = dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["accountNo"].ToString();
            this.clientID = Convert.ToInt32(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["clientid"]);
            this.accountNoAlpha = dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["accountNoAlpha"].ToString();
            this.active = dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["Active"].ToString();
            this.accountType = dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["accountType"].ToString();
            this.accountClass = dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["accountClassID"].ToString();
            this.socialSecucrityNo = dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["socialSecurityNo"].ToString();
            // The direct bool cast throws InvalidCastException when taxExempt is DBNull, so the
            // column must always hold a value. usemailingInfo further down follows the same rule.
            this.isTaxExempt = (bool)dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["taxExempt"];
            this.taxExemptID = dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["taxExemptID"].ToString();
            // A non-null AccountSince is parsed and reformatted with Global.strDateFormat, so the
            // field holds display text rather than the stored value. DBNull gives an empty string.
            this.accountSince = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["AccountSince"]) ? string.Empty : DateTime.Parse(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["AccountSince"].ToString()).ToString(Global.strDateFormat);
            // A null payment type falls back to DefaultIDOneValue.
            this.accountPaymentTypeID = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["accountPaymentTypeId"]) ? innConstants.DefaultIDOneValue : Convert.ToInt32(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["accountPaymentTypeId"].ToString());
            this.accountName = dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["accountName"].ToString();
            this.accountFirstName = dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["accountFirstName"].ToString();
            this.accountLastName = dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["accountLastName"].ToString();

            // Phone, fax and alternate numbers pass through Utils.ReplaceRepeatedSpecialCharacter,
            // while extensions are only trimmed.
            this.mailing_phoneNumber = Utils.ReplaceRepeatedSpecialCharacter(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["phoneNumber"].ToString());
            this.mailing_phoneExtention = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["phoneExtension"].ToString().Trim();

            this.mailing_faxNumber = Utils.ReplaceRepeatedSpecialCharacter(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["faxNumber"].ToString());
            this.mailing_faxExtention = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["faxExtension"].ToString().Trim();

            this.mailingEmail = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["email"].ToString();
            this.mailingAddress1 = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["address1"].ToString();
            this.mailingAddress2 = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["address2"].ToString();
            this.mailingAddress3 = dsetAccountDetail.Tables[1].Rows[innConstants.DefaultIDZero]["address3"].ToString();

            this.mailingCity = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["city"].ToString();

            this.mailingPostalCode = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["postalCode"].ToString().Trim();
            // A null mailing country falls back to "1", but a null billing country further down
            // becomes an empty string, so the two contacts default differently.
            this.mailingCountryID = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["countryID"]) ? "1" : dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["countryID"].ToString();
            this.mailingTerritoryId = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["territoryID"]) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["territoryID"].ToString();
            this.isUsemailInfoChecked = (bool)dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["usemailingInfo"];

            // Each copy flag is set only when the row at that position carries the expected
            // address type: 1 for the mailing row, 2 for the billing row. Otherwise the flag keeps
            // its earlier value, which is false on a fresh instance. A DBNull
            // copyBillingMailingInfo counts as true.
            if (Convert.ToInt32(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["addressTypeID"]) == 1)
            {
                this.isCopyMailingToReservation = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["copyBillingMailingInfo"]) ? true : (bool)dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["copyBillingMailingInfo"];
            }
            if (Convert.ToInt32(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["addressTypeID"]) == 2)
            {
                this.isCopyBillingToReservation = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["copyBillingMailingInfo"]) ? true : (bool)dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["copyBillingMailingInfo"];
            }

            this.billing_phoneNumber = Utils.ReplaceRepeatedSpecialCharacter(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["phoneNumber"].ToString());
            this.billing_phoneExtention = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["phoneExtension"].ToString().Trim();

            this.billing_faxNumber = Utils.ReplaceRepeatedSpecialCharacter(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["faxNumber"].ToString());
            this.billing_faxExtention = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["faxExtension"].ToString().Trim();

            this.billingEmail = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["email"].ToString();
            this.billingAddress1 = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["address1"].ToString();
            this.billingAddress2 = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["address2"].ToString();
            this.billingAddress3 = dsetAccountDetail.Tables[1].Rows[innConstants.DefaultIDOneValue]["address3"].ToString();
            this.billingCity = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["city"].ToString();
            this.billingCountryID = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["countryID"]) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["countryID"].ToString();
            this.billingTerritoryId = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["territoryID"]) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["territoryID"].ToString();
            this.billingPostalCode = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["postalcode"].ToString().Trim();

            this.mailing_contactLastName = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["contactLastName"].ToString();
            this.mailing_contactFirstName = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["contactFirstName"].ToString();
            this.billing_contactLastName = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["contactLastName"].ToString();
            this.billing_contactFirstName = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["contactFirstName"].ToString();

            this.mailing_altPhoneNumber = Utils.ReplaceRepeatedSpecialCharacter(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["altPhoneNumber"].ToString().Trim());
            this.mailing_altPhoneExtention = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["altPhoneExtension"].ToString().Trim();

            this.billing_altPhoneNumber = Utils.ReplaceRepeatedSpecialCharacter(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["altPhoneNumber"].ToString().Trim());
            this.billing_altPhoneExtention = dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["altPhoneExtension"].ToString().Trim();

            this.mailing_altPhonecountryCode = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["altPhoneCountryCode"]) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["altPhoneCountryCode"].ToString().Trim();
            this.mailing_phoneCountryCode = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["phoneCountryCode"]) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["phoneCountryCode"].ToString().Trim();
            this.mailing_faxCountryCode = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["faxCountryCode"]) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["faxCountryCode"].ToString().Trim();

            this.billing_altPhonecountryCode = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["altPhoneCountryCode"]) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["altPhoneCountryCode"].ToString().Trim();
            this.billing_phoneCountryCode = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["phoneCountryCode"]) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["phoneCountryCode"].ToString().Trim();
            this.billing_faxCountryCode = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["faxCountryCode"]) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["faxCountryCode"].ToString().Trim();

            this.billingTypeID = dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["billingTypeId"].ToString();

            // The value read from the billingAccountNumber column is kept in ccTokenNumber. The
            // billing account number itself is produced from it by the token lookup below.
            this.ccTokenNumber = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["billingAccountNumber"]) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["billingAccountNumber"].ToString();
            this.ccLast4digits = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["ccLast4digits"]) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["ccLast4digits"].ToString();
            FolioQueries foliosql = new FolioQueries(ConnInnUtils);
            // The lookup runs only when a billing type is set, the folio queries report it as a
            // credit card, and a stored token exists. The conditions are checked left to right, so
            // IsCreditCard is never called for a blank type.
            if (this.billingTypeID != null && this.billingTypeID.Trim() != string.Empty && foliosql.IsCreditCard(this.billingTypeID) && this.ccTokenNumber != null && this.ccTokenNumber != string.Empty)
            {
                try
                {
                    // ClientID is set on TokenProvider itself before the lookup, so the lookup
                    // runs with this account's client.
                    TokenProvider.ClientID = this.clientID;
                    // The result goes into both billingAccountNumber and oldBillingAccountNumber,
                    // so the two start equal after a load. The lookup gets a new command from the
                    // connection through SqlConnection.CreateCommand.
                    this.oldBillingAccountNumber = this.billingAccountNumber = TokenProvider.GetCCToken(this.ccTokenNumber, this.ccLast4digits, innConstants.DefaultIDMinusOne, this.accountID, 4, 2, ConnInnUtils.CreateCommand());
                }
                catch (Exception ex)
                {
                    // A failed lookup is logged and swallowed, which leaves both numbers at their
                    // previous values and lets the rest of the account load.
                    Log.error(ex, this.ConnInnUtils);
                }
            }
            this.billingCreditCardExpDate = dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["dateExpiration"].ToString();

            this.specialInstructions = dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["specialInstructions"].ToString();
            this.billingCvvCode = dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["cvvCode"].ToString();
            this.billTypeName = dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["billingTypeName"].ToString();
            this.salutation = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["salutation"].ToString()) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["salutation"].ToString().Trim();
            this.billingSalutation = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["salutation"].ToString()) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDOneValue]["salutation"].ToString().Trim();
            this.mailingSalutation = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["salutation"].ToString()) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDOneValue].Rows[innConstants.DefaultIDZero]["salutation"].ToString().Trim();
            this.marketSegmentValue = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["marketSegmentValue"]) ? innConstants.DefaultIDZero : Convert.ToInt32(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["marketSegmentValue"]);
            this.userUpdate = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["UserUpdate"]) ? innConstants.DefaultIDZero : Convert.ToInt32(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["UserUpdate"]);
            // dateupdate fills both dateUpdate and userUpdateDate. When it is DBNull, both take
            // the current local time instead.
            this.dateUpdate = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["dateupdate"]) ? DateTime.Now : Convert.ToDateTime(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["dateupdate"]);

            this.userUpdateName = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["loginid"]) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["loginid"].ToString();
            this.userUpdateDate = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["dateupdate"]) ? DateTime.Now : Convert.ToDateTime(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["dateupdate"]);
            // Each arrival or departure date and its Orignal counterpart are read from the same
            // column, so each pair starts equal after a load. DBNull gives empty strings.
            this.accountStayInformation.ArriveDate = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["dateArrival"]) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["dateArrival"].ToString();
            this.accountStayInformation.DepartDate = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["dateDeparture"]) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["dateDeparture"].ToString();

            this.accountStayInformation.OrignalArriveDate = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["dateArrival"]) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["dateArrival"].ToString();
            this.accountStayInformation.OrignalDepartDate = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["dateDeparture"]) ? string.Empty : dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["dateDeparture"].ToString();

            // These link IDs fall back to DefaultIDMinusOne, which matches their field
            // initializers.
            this.houseAccountID = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["houseAccountID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["houseAccountID"].ToString());
            this.gcAccountID = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["gcAccountID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["gcAccountID"].ToString());
            this.gcID = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["gcID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["gcID"].ToString());

            this.referralValue = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["referralValue"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["referralValue"]);
            this.companyID = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["Associated_AccountID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["Associated_AccountID"]);
            this.companyName = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["Associated_AccountName"]) ? string.Empty : Convert.ToString(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["Associated_AccountName"]);
            this.referralName = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["referral"]) ? string.Empty : Convert.ToString(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["referral"]);
            this.marketsegmentName = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["marketSegment"]) ? string.Empty : Convert.ToString(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["marketSegment"]);
            // suppressPrinting is read only when table 0 has that column, so result sets without
            // it leave the default true.
            if (dsetAccountDetail.Tables[innConstants.DefaultIDZero].Columns.Contains("suppressPrinting")) { suppressPrinting = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["suppressPrinting"]) ? true : Convert.ToBoolean(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["suppressPrinting"]); }
            this.Aging_paymentterms_TypeID = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["Aging_paymentterms_TypeID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dsetAccountDetail.Tables[0].Rows[0]["Aging_paymentterms_TypeID"]);
            this.PaymentTerms = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["PaymentTerms"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dsetAccountDetail.Tables[0].Rows[0]["PaymentTerms"]);
            this.CRPeriod = Convert.IsDBNull(dsetAccountDetail.Tables[innConstants.DefaultIDZero].Rows[innConstants.DefaultIDZero]["CRPeriod"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dsetAccountDetail.Tables[0].Rows[0]["CRPeriod"]);
        }

        /// <summary>
        /// Adds the twelve string columns used for picked rooms to the given table and returns that
        /// same table. Five of them are marked MappingType.Hidden, but values in those columns are
        /// still stored and read normally. Calling this twice on one table throws
        /// DuplicateNameException, because the column names already exist.
        /// </summary>
        public DataTable CreateAssignRoomsTable(DataTable tb)
        {
            tb.Columns.Add("roomID", System.Type.GetType("System.String"));	//0
            tb.Columns.Add("propertyName", System.Type.GetType("System.String"));    //1
            tb.Columns.Add("roomClassName", System.Type.GetType("System.String"));   //2
            tb.Columns.Add("roomNumber", System.Type.GetType("System.String"));    //3
            tb.Columns.Add("roomClassID", System.Type.GetType("System.String")); //4
            tb.Columns.Add("propertyID", System.Type.GetType("System.String"));  //5	
            tb.Columns.Add("PurchaseDate", System.Type.GetType("System.String"));  //6
            tb.Columns.Add("SaleDate", System.Type.GetType("System.String"));      //7
            tb.Columns.Add("mode", System.Type.GetType("System.String"));    //8
            tb.Columns.Add("maxAdults", System.Type.GetType("System.String"));
            tb.Columns.Add("maxPersons", System.Type.GetType("System.String"));
            tb.Columns.Add("roomDisplayName", System.Type.GetType("System.String"));
            tb.Columns["propertyID"].ColumnMapping = MappingType.Hidden;
            tb.Columns["roomClassID"].ColumnMapping = MappingType.Hidden;
            tb.Columns["mode"].ColumnMapping = MappingType.Hidden;
            tb.Columns["maxAdults"].ColumnMapping = MappingType.Hidden;
            tb.Columns["maxPersons"].ColumnMapping = MappingType.Hidden;
            return tb;
        }

        private void fillPickedRoomsTable(DataSet dsetAccountDetail)
        {
            DataRow tr;

            // Copies each row of table 2 into dtPickedRoom, which must already have the
            // CreateAssignRoomsTable columns. Each row gets mode "E" and a display name built from
            // the room number; for example, room number 104 gives "Room: 104".
            for (int i = 0; i < dsetAccountDetail.Tables[2].Rows.Count; i++)
            {
                tr = dtPickedRoom.NewRow();
                tr["roomID"] = dsetAccountDetail.Tables[2].Rows[i]["roomID"].ToString();
                tr["propertyName"] = dsetAccountDetail.Tables[2].Rows[i]["propertyName"].ToString();
                tr["roomClassName"] = dsetAccountDetail.Tables[2].Rows[i]["roomClassName"].ToString();
                tr["roomNumber"] = dsetAccountDetail.Tables[2].Rows[i]["roomNumber"].ToString();
                // PurchaseDate must parse as a date, or DateTime.Parse throws and the whole
                // account load stops. The parsed date is stored reformatted with
                // Global.strDateFormat.
                tr["PurchaseDate"] = DateTime.Parse(dsetAccountDetail.Tables[2].Rows[i]["PurchaseDate"].ToString()).ToString(Global.strDateFormat);
                tr["propertyID"] = dsetAccountDetail.Tables[2].Rows[i]["propertyID"].ToString();
                tr["roomClassID"] = dsetAccountDetail.Tables[2].Rows[i]["roomClassID"].ToString();
                tr["mode"] = "E";
                tr["maxAdults"] = dsetAccountDetail.Tables[2].Rows[i]["maxAdults"].ToString();
                tr["maxPersons"] = dsetAccountDetail.Tables[2].Rows[i]["maxPersons"].ToString();
                tr["roomDisplayName"] = "Room: " + dsetAccountDetail.Tables[2].Rows[i]["roomNumber"].ToString();
                // SaleDate is optional. An empty value leaves the column DBNull, which saveRooms
                // later sends as an empty string.
                if (dsetAccountDetail.Tables[2].Rows[i]["SaleDate"].ToString() != string.Empty)
                {
                    tr["SaleDate"] = DateTime.Parse(dsetAccountDetail.Tables[2].Rows[i]["SaleDate"].ToString()).ToString(Global.strDateFormat);
                }
                dtPickedRoom.Rows.Add(tr);
                tr = null;
            }

        }

        /// <summary>
        /// This method is used for Save Account details.
        /// </summary>
        /// <param name="pCommandObj"></param>
        public void saveAccount(System.Data.SqlClient.SqlCommand pCommandObj)
        {
            try
            {
                // Saves the account and its dependants on one command. The command is stored first
                // because saveRooms and saveRoomBlocks read it from AccCommandObj.
                // saveAccountDetails returns the account ID, which replaces the old one, so a new
                // account gets its ID here. If the returned ID is DefaultIDZero nothing else is
                // saved. Any exception reaches the caller.
                this.AccCommandObj = pCommandObj;
                this.accountID = this.accQuries.saveAccountDetails(this, this.AccCommandObj);
                if (this.accountID != innConstants.DefaultIDZero)
                {
                    if (currentNotes != null)
                    {
                        // The notes are pointed at the saved ID before they are saved, so notes
                        // created while the account was new carry the real account ID.
                        currentNotes.EntityRefID = this.AccountID;
                        currentNotes.EntityType = 4;
                        this.CurrentNotes.saveNotes(this.AccCommandObj);
                    }

                    // Owned rooms are saved only for type "2" accounts and room blocks only for
                    // type "7" accounts. Every other type saves just the account and its notes.
                    if (accountType == "2")
                    {
                        this.saveRooms();
                    }
                    if (accountType == "7")
                    {
                        this.saveRoomBlocks();
                    }
                }
            }
            catch (Exception objAccountException)
            {
                throw objAccountException;
            }
        }

        /// <summary>
        /// This method is used for save rooms.
        /// </summary>
        public void saveRooms()
        {
            try
            {
                // Saves each row of dtPickedRoom with the account ID on AccCommandObj, so it
                // relies on a command already stored by saveAccount. roomID must be numeric text
                // or Convert.ToInt32 throws. An unset SaleDate is sent as an empty string.
                foreach (DataRow drow in dtPickedRoom.Rows)
                {
                    this.accQuries.saveRooms(accountID, Convert.ToInt32(drow["roomID"].ToString()), drow["PurchaseDate"].ToString(), drow["SaleDate"].ToString(), AccCommandObj);
                }
            }
            catch (Exception objRoomException)
            {
                throw objRoomException;
            }
        }

        /// <summary>
        /// This method is used for get account statement.
        /// </summary>
        /// <returns></returns>
        public DataSet getAccountStatement()
        {
            // The query helper gets the current connection first, because ConnInnUtils can change
            // after construction, for example through createDefaultFolio(SqlConnection). The whole
            // account is passed, so the query sees the statement flags and dates.
            this.accQuries.ConnInnUtils = ConnInnUtils;
            return this.accQuries.getAccountStatment(this);
        }

        /// <summary>
        /// This method is used for get the Stayment dates.
        /// </summary>
        /// <returns></returns>
        public DataSet getStatementDates()
        {
            // Same connection hand-off as getAccountStatement before the statement dates are read
            // for this account.
            this.accQuries.ConnInnUtils = ConnInnUtils;
            return this.accQuries.getStatementDates(this);
        }

        /// <summary>
        /// This method is used for check that the account name is same or changed.
        /// </summary>
        /// <returns></returns>
        public bool isAccountNameSame()
        {
            // Reports whether the name is unchanged. A null OldAccountName also counts as
            // unchanged. String equality is ordinal and case-sensitive, so "Acme" against "Acme"
            // gives true and "Acme" against "ACME" gives false.
            if (this.AccountName == this.OldAccountName)
            {
                return true;
            }
            else if (this.OldAccountName == null)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// This method is used for create Datatable for RoomBlockCollection.
        /// </summary>
        public void createDataTableForRoomBlockCollection()
        {
            // Replaces any existing table with an empty one that has an Int32 blockID and a string
            // blockName, so calling it directly discards every listed block. The
            // DtRoomBlockCollection getter calls it only when the table is null.
            dtRoomBlockCollection = new DataTable();
            dtRoomBlockCollection.Columns.Add("blockID", System.Type.GetType("System.Int32"));
            dtRoomBlockCollection.Columns.Add("blockName", System.Type.GetType("System.String"));
        }

        /// <summary>
        /// This method is used for fill RoomBlock.
        /// </summary>
        /// <param name="dsRoomBlock"></param>
        private void FillRoomBlocks(DataSet dsRoomBlock)
        {
            // Builds a group account's room blocks from table 3, replacing AllRoomBlocks first so
            // a reload starts empty. Each row becomes a RoomBlock, keyed by its blockID in
            // AllRoomBlocks and listed in DtRoomBlockCollection. DBNull values fall back to fixed
            // defaults: res_status 1, assignRoom true, adhocRateAmount 0.0 and enforceRules true.
            this.AllRoomBlocks = new RoomBlocks();
            if (dsRoomBlock.Tables[3].Rows.Count > 0)
            {
                RoomBlock roomBlockTmp;
                StayInformation sInfo;
                foreach (DataRow drow in dsRoomBlock.Tables[3].Rows)
                {
                    roomBlockTmp = new RoomBlock(System.Convert.ToInt32(Utils.getValueForDataColumn(drow["blockID"])), innConstants.DefaultIDZero, this.AccountID, 1, this.ConnInnUtils, System.Convert.ToString(Utils.getValueForDataColumn(drow["blockName"])), System.Convert.ToString(Utils.getValueForDataColumn(drow["blockDesc"])), 1, Convert.IsDBNull(drow["res_status"]) ? 1 : Convert.ToInt32(drow["res_status"]), Convert.IsDBNull(drow["assignRoom"]) ? true : Convert.ToBoolean(drow["assignRoom"]), Convert.IsDBNull(drow["adhocRateAmount"]) ? 0.0 : Convert.ToDouble(drow["adhocRateAmount"]));
                    sInfo = new StayInformation(System.Convert.ToString(Utils.getValueForDataColumn(drow["dateArrival"])), System.Convert.ToString(Utils.getValueForDataColumn(drow["dateDeparture"])),
                        System.Convert.ToString(Utils.getValueForDataColumn(drow["propertyID"])), Convert.ToString(Utils.getValueForDataColumn(drow["adults"])), Convert.ToString(Utils.getValueForDataColumn(drow["children"])), Convert.ToString(Utils.getValueForDataColumn(drow["ratePlanID"])), Convert.ToString(Utils.getValueForDataColumn(drow["promoCode"])), Convert.IsDBNull(drow["enforceRules"]) ? true : Convert.ToBoolean(drow["enforceRules"]),Convert.ToString(Utils.getValueForDataColumn(drow["ratePlanName"])) );
                    roomBlockTmp.RoomBlockStayInformation = sInfo;
                    // Each flag is true only when its column is non-null and converts to true, so
                    // DBNull gives false.
                    roomBlockTmp.IsRoomBlocked = !Convert.IsDBNull(drow["isBlocked"]) && Convert.ToBoolean(drow["isBlocked"]);
                    roomBlockTmp.IsRoomPickedUp = !Convert.IsDBNull(drow["isPicked"]) && Convert.ToBoolean(drow["isPicked"]);
                    roomBlockTmp.IsReservationCancelled = !Convert.IsDBNull(drow["isCancelled"]) && Convert.ToBoolean(drow["isCancelled"]);

                    // AccParent points back to this account, as it does for the default block the
                    // constructor creates.
                    roomBlockTmp.AccParent = this;
                    this.AllRoomBlocks.setRoomBlockObject(Convert.ToInt32(Utils.getValueForDataColumn(drow["blockID"])), roomBlockTmp);

                    this.addDataRowToRoomBlockCollection(Convert.ToInt32(Utils.getValueForDataColumn(drow["blockID"])), Convert.ToString(Utils.getValueForDataColumn(drow["blockName"])));

                   
                    // The reservation IDs are queried for every block, even when loadAllRes is
                    // false. Only the building of Reservation objects depends on that flag.
                    DataTable dtBlockReservations = roomBlockTmp.GetAllReservationIDsForBlock(roomBlockTmp.RoomBlockID.ToString());
                    if (loadAllRes)
                    {
                        foreach (DataRow drow1 in dtBlockReservations.Rows)
                        {
                            // Each reservation gets a fresh getNextEntityCount value and is stored
                            // in the block under its database reservationID. The source and town
                            // IDs come from SessionData.
                            Reservation resv = new Reservation(getNextEntityCount(), Convert.ToInt32(Utils.getValueForDataColumn(drow1["reservationID"])), SessionData.SourceID, SessionData.TownID, false, false, false, false, ConnInnUtils);
                            roomBlockTmp.setReservationObject(Convert.ToInt32(Utils.getValueForDataColumn(drow1["reservationID"])), resv);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is used for Save RoomBlocks.
        /// </summary>
        public void saveRoomBlocks()
        {
            // Uses the command stored by saveAccount, which is the path saveAccount takes to reach
            // this method.
            this.saveRoomBlocks(this.AccCommandObj);
        }

        /// <summary>
        /// This method is used for Save RoomBlocks with SqlCommand.
        /// </summary>
        /// <param name="pCommandObj"></param>
        public void saveRoomBlocks(System.Data.SqlClient.SqlCommand pCommandObj)
        {
            // Runs only for type "7" accounts that have a CurrentRoomBlock. The constructor sets
            // CurrentRoomBlock only for a new group account, so for an account loaded by ID a
            // caller must set it before anything is saved. The collection returned by
            // SaveRoomBlocks replaces AllRoomBlocks.
            if (this.AccountType == "7" && this.CurrentRoomBlock != null)
            {
                this.AllRoomBlocks = this.CurrentRoomBlock.SaveRoomBlocks(this.AllRoomBlocks, this.AccountID, pCommandObj);
            }
        }

        /// <summary>
        /// This method is used for get gift certificate details
        /// </summary>
        /// <param name="pItemID"></param>
        /// <returns></returns>
        public DataSet getGiftcertificateDocumentDetail(Guid pItemID)
        {
            // Queries by this account's ID and the given item Guid on the current connection.
            this.accQuries.ConnInnUtils = ConnInnUtils;
            return this.accQuries.getGiftcertificateDocumentDetail(this.AccountID, pItemID);
        }
        #endregion



        /// <summary>
        /// AD-HOC
        /// It is used in dialog window to clone the source account's information
        /// to account properties. which is later retrieved to DialogManager's dialog parameters
        /// and used to pass to popup
        /// </summary>

        public void copyAccountToAccount()
        {
               // Overwrites this account's contact, billing, tax, market segment and referral
               // fields with those of guestProfile, which must be set or the first line throws.
               // The account's own name, ID, type, notes, CCTokenNumber and
               // OldBillingAccountNumber are not copied; notes have their own copy method.
               this.Mailing_altPhonecountryCode=guestProfile.Mailing_altPhonecountryCode;
                this.Mailing_altPhoneExtention=guestProfile.Mailing_altPhoneExtention;
                this.Mailing_altPhoneNumber=guestProfile.Mailing_altPhoneNumber;
                this.Mailing_faxCountryCode=guestProfile.Mailing_faxCountryCode;
                this.Mailing_faxNumber=guestProfile.Mailing_faxNumber;
                this.Mailing_faxExtention=guestProfile.Mailing_faxExtention;
                this.Mailing_phoneCountryCode=guestProfile.Mailing_phoneCountryCode;
                this.Mailing_phoneExtention=guestProfile.Mailing_phoneExtention;
                this.Mailing_phoneNumber=guestProfile.Mailing_phoneNumber;
                this.MailingAddress1=guestProfile.MailingAddress1;
                this.MailingAddress2=guestProfile.MailingAddress2;
                this.MailingAddress3=guestProfile.MailingAddress3;
                this.MailingCity=guestProfile.MailingCity;
                this.MailingPostalCode=guestProfile.MailingPostalCode;
                this.MailingCountryID=guestProfile.MailingCountryID;
                this.MailingTerritoryId=guestProfile.MailingTerritoryId;
                this.Billing_altPhonecountryCode=guestProfile.Billing_altPhonecountryCode;
                this.Billing_altPhoneExtention=guestProfile.Billing_altPhoneExtention;
                this.Billing_altPhoneNumber=guestProfile.Billing_altPhoneNumber;
                this.Billing_faxCountryCode=guestProfile.Billing_faxCountryCode;
                this.Billing_faxExtention=guestProfile.Billing_faxExtention;
                this.Billing_faxNumber=guestProfile.Billing_faxNumber;
                this.BillingSalutation = GuestProfile.BillingSalutation;
                this.Billing_ContactFirstName=guestProfile.Billing_ContactFirstName;
                this.Billing_ContactLastName=guestProfile.Billing_ContactLastName;
                this.Billing_phoneCountryCode=guestProfile.Billing_phoneCountryCode;
                this.Billing_phoneExtention=guestProfile.Billing_phoneExtention;
                this.Billing_phoneNumber=guestProfile.Billing_phoneNumber;
                this.BillingAddress1=guestProfile.BillingAddress1;
                this.BillingAddress2=guestProfile.BillingAddress2;
                this.BillingAddress3=guestProfile.BillingAddress3;
                this.BillingCity=guestProfile.BillingCity;
                this.BillingPostalCode=guestProfile.BillingPostalCode;
                this.BillingCountryID=guestProfile.BillingCountryID;
                this.BillingTerritoryId=guestProfile.BillingTerritoryId;
                this.BillingEmail=guestProfile.BillingEmail;
                this.MailingSalutation = GuestProfile.MailingSalutation;
                this.ContactFirstName=guestProfile.ContactFirstName;
                this.ContactLastName=guestProfile.ContactLastName;
                this.MailingEmail=guestProfile.MailingEmail;
                //copy special intructions
                this.SpecialInstructions = guestProfile.SpecialInstructions;

                this.IsUseMailInfoChecked = guestProfile.IsUseMailInfoChecked;
                // BillingTypeID and BillTypeName are copied through ToString, so a null value on
                // the profile throws NullReferenceException here, after the earlier fields have
                // already been copied.
                this.BillingTypeID = guestProfile.BillingTypeID.ToString();
                this.BillTypeName = guestProfile.BillTypeName.ToString();
                this.BillingAccountNumber = guestProfile.BillingAccountNumber;
                this.BillingCreditCardExpDate = guestProfile.BillingCreditCardExpDate;
                this.IsCopyMailingToReservation = guestProfile.IsCopyMailingToReservation;
                this.IsCopyBillingToReservation = guestProfile.IsCopyBillingToReservation;
                // The profile becomes the associated company only when its AccountType is "1".
                // Otherwise CompanyID and CompanyName keep their current values.
                if (guestProfile.AccountType=="1")
                {
                    this.CompanyID = guestProfile.AccountID;
                    this.CompanyName = guestProfile.AccountName; 
                }
                this.IsTaxExempt=guestProfile.IsTaxExempt;
                this.TaxExemptID=guestProfile.TaxExemptID;
                this.BillingNotes = guestProfile.BillingNotes;
                this.CCLast4digits = guestProfile.CCLast4digits;
                this.MarketSegmentValue = guestProfile.MarketSegmentValue;
                this.ReferralValue = Convert.ToInt32(guestProfile.ReferralValue);
                this.MarketSegmentName = guestProfile.MarketSegmentName;
                this.ReferralName = Convert.ToString(guestProfile.ReferralName);
        }

        /// <summary>
        /// This method is used for copy account notes to account notes also for blacklist.
        /// </summary>
        public void copyAccountNotesToAccountNotes()
        {
            // Adds copies of the profile's notes to this account's notes. Without a guestProfile
            // nothing happens. This account's CurrentNotes must exist, and the profile's
            // NotesItems must not be null or the loop throws. Only notes with NoteStatusID 0 and
            // NoteTypeID 1 or 5 are copied; for example, a profile with one such note and one note
            // of type 2 adds one item.
            if (guestProfile != null)
            {
                if (this.CurrentNotes.NotesItems == null)
                {
                    // A missing item list is created so the copies have somewhere to go.
                    this.CurrentNotes.NotesItems = new ArrayList();
                }
                // This local holds one cloned note and hides the currentNotes field inside the
                // method. this.CurrentNotes still refers to the account's collection.
                NotesItem currentNotes = null;
                foreach (NotesItem eachNote in guestProfile.CurrentNotes.NotesItems)
                {
                    if (eachNote.NoteStatusID == 0)
                    {
                        if (eachNote.NoteTypeID == 1 || eachNote.NoteTypeID == 5)
                        {
                            // Each clone is pointed at this account with reference type 4 and
                            // DirtyFlag 2, and the profile's own notes stay untouched. For a new
                            // account AccountID is still 0 here; saveAccount later sets
                            // EntityRefID on the notes collection.
                            currentNotes = (NotesItem)eachNote.Clone();
                            currentNotes.ReferenceID = this.AccountID;
                            currentNotes.ReferenceTypeID = 4;
                            currentNotes.DirtyFlag = 2;
                            this.CurrentNotes.NotesItems.Add(currentNotes);
                        }
                    }
                }
            }
        }

        public void SaveAccountFolio(int pAccountID, FolioClass accntFolio, SqlCommand objCommand)
        {
            // Saves the given folio for pAccountID with folio mode 2, the current SessionData user
            // and AccFolios as the related collection, on the caller's command. Afterwards the
            // master folio's status is set to 1, whichever folio was passed in.
            accntFolio.SaveFolioDetails(pAccountID, 2, null, objCommand, SessionData.UserID, null, AccFolios);
            accMasterFolio.FolioStatusID = 1;
        }

        public void updatePickupRoomInformation(int accountId)
        {
            // Hands the account ID straight to the query helper. No command is passed, unlike the
            // save methods.
            accQuries.updatePickupRoomInformation(accountId);
        }

        /// <summary>
        /// This method is used to save the due dates of all line items of the account bill window
        /// In this method, modify the dueDateColumn of all line items
        /// only under billing instructions folio and call 
        /// UpdateAllLineItemsDuedatesFromAccount() which calls sp_saveDueDateofAccount to persist
        /// the dueDates.
        /// after assigning resid to all line items this is called by the pdf print method
        /// so that all line items gets due dates as selected
        /// </summary>
        /// <param name="pCommandObj"></param>
        public void UpdateAllLineItemsDuedatesofAccount(System.Data.SqlClient.SqlCommand pCommandObj)
        {
            try
            {
                // Stores the command before the query runs, replacing any command kept from
                // saveAccount, so later saveRooms or saveRoomBlocks calls on this instance use
                // this one. The whole account is passed to the query helper, and exceptions reach
                // the caller.
                this.AccCommandObj = pCommandObj;
                //modify the dueDateColumn of all line items
                //only under billing instructions folio
                this.accQuries.UpdateAllLineItemsDuedatesFromAccount(this, this.AccCommandObj);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void updatePickupNotesInformation(int accountId, string noteIDs)
        {
            // Passes the account ID and the note ID text straight to the query helper. No command
            // is passed.
            accQuries.updatePickupNotesInformation(accountId, noteIDs);
        }


    }
}
