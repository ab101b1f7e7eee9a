/*
 * Loads one hotel property's configuration from the database into a settings object whose values
 * the rest of the application reads through plain properties. The constructor stores the
 * connection and property ID, then immediately calls fillPropertyPreferences. That method fetches
 * a DataSet through ReservationQueries, reads the first row of its first table as the property
 * record and its second table as addresses, and copies each column into a field with a NULL
 * default chosen per column. Device posting targets come from separate stored procedure calls made
 * by GetPropertyDevicePostTo and GetPropertyDevicePostTo_ng, and the key-generator and internet
 * settings are fetched only when the property has an IP address. Field initializers supply the
 * values an instance keeps when the fetched DataSet is judged empty.
 */
using Microsoft.ApplicationBlocks.Data;
using System.Data;
using System.Data.SqlClient;
using System;
using System.Linq;
namespace zenraLix.innUtilsV2
{
//--------------------------------------------------------------------------------------------
// Class:           Property
//
// Description:     Represents a Property Object
// 
//--------------------------------------------------------------------------------------------
    public class property : innUtilBase
    {
        /// <summary>
        /// Identifies the property whose row is loaded; set only by the constructor and passed to
        /// every query this class makes.
        /// </summary>
        private int propertyID;

        /// <summary>
        /// Holds the housekeeping default time text as read from the row; an empty value leaves
        /// isDefaultTimeRequiredforHouseKeeping as it was during a load.
        /// </summary>
        private String defaultTimeforHouseKeeping = string.Empty;

        private bool assignRoomsAutomatic;

        private bool void_cancellation;

        private bool postCancellationFee;

        private int postcancellationDurationType;

        private bool createFolio;

        private int quoteValidDays;

        private bool isMarketSegmentRequired;

        private bool isReferralInputRequired;

        private bool void_noShow;

        private bool postNoShowFee;

        private int postNoShowChargeType;

        private int postNoshowFeeType;

        private double postNoShowFeeValue;

        private int voidNoShowChargeTypeID;

        private double percentAuthorize;

        private int authorize;

        private bool confirmRoomatCheckIn;

        /// <summary>
        /// Read with Convert.ToInt16, so the stored value must fit the short range -32768 to 32767.
        /// </summary>
        private short confirmRoomatCheckInOption;


        private double postcancellationDurationValue;

        private int voidCancellationChargeTypeID;

        private int postCancellationFeeType;

        private int postCancellationChargeType;

        private double postCancellationFeeValue;

        private bool isDefaultTimeRequiredforHouseKeeping;

        /// <summary>
        /// Keeps the whole DataSet from the last load, including the address table, so callers can
        /// read columns this class does not map.
        /// </summary>
        private DataSet propertyDetail;

        /// <summary>
        /// Exposed through TravelAgentCommmissionOnCheckOut, whose name does not match this field.
        /// </summary>
        private int computeTAComOnCheckOut;

        private int requiredCreditCardForGuarantee;

        private string emailUser = string.Empty;

        /// <summary>
        /// Starts at the SELECTED option, and a load also falls back to it when emailFrmPropSel is
        /// NULL.
        /// </summary>
        private int emailFromOptions = (int)innConstants.EMAIL_FROM_PROPERTY_OPTIONS.SELECTED;

        /// <summary>
        /// Starts at DefaultIDMinusOne, but a load with a NULL AccessLevel stores 0 instead, so the
        /// unset value differs depending on whether a row was found.
        /// </summary>
        private int defaultAccessLevel = innConstants.DefaultIDMinusOne;

        private string pIpAddress = string.Empty;

        private bool trackGCSalesOrRedemption;

        private double pbxCreditLimit;

        /// <summary>
        /// The call accounting, point of sale and other-device posting targets start at
        /// DefaultIDMinusOne, and a load maps NULL columns back to that same value.
        /// </summary>
        private int callAccountingPostsTo = innConstants.DefaultIDMinusOne;

        private int pointOfSalePostsTo = innConstants.DefaultIDMinusOne;

        private int otherDevicesPostsTo = innConstants.DefaultIDMinusOne;

        private bool isBookByRoomClass;

        private bool isAllowNonZeroBalance;

        /// <summary>
        /// Starts as the UnitedStates entry of innConstants.countries; the CountryID getter also
        /// substitutes that value for placeholder codes.
        /// </summary>
        private string countryID = ((int)innConstants.countries.UnitedStates).ToString();
        /// <summary>
        /// String form of the minus-one default, kept when unAssignedPostingTo is NULL.
        /// </summary>
        private string unassignedPostingsTo = innConstants.DefaultIDMinusOneString;
        
        private string templateID = innConstants.DefaultIDMinusOneString;

        private string taxID = string.Empty;

        private int statementUOBy = innConstants.DEFAULTIDONE;

        /// <summary>
        /// Starts at DefaultIDMinusOne, whereas a load with a NULL movieRestrictions column stores
        /// DEFAULTIDZERO.
        /// </summary>
        private int movieRestrictions = innConstants.DefaultIDMinusOne;
        /// <summary>
        /// Starts at DEFAULTIDZERO, whereas a load with a NULL videoOnDemandPostsTo column stores
        /// DefaultIDMinusOne, the opposite pairing to movieRestrictions.
        /// </summary>
        private int videoOnDemandPostsTo = innConstants.DEFAULTIDZERO;

        private double percentAuthorizeOnExtRes;

        /// <summary>
        /// Exposed through the property spelled FixedAmoutOnExtRes.
        /// </summary>
        private double fixedAmountOnExtRes;

        private int numberOfNightChargesOnExtRes;

        private int percentAuthorizeOnExtResChargeType;

        private int authorizeOnExtRes;

        /// <summary>
        /// Filled from the email of the first address whose addressTypeID is 1; stays empty on a
        /// new instance when no such address exists.
        /// </summary>
        private string mailingEmail = string.Empty;
        private int noOfKeys;
        private string checkOutTime = string.Empty;

        private bool cancelReason;

        private string keyEncoder = string.Empty;

        private string toStationNumber = string.Empty;

        private string terminalNumber = string.Empty;

        private bool requireEmailAddress;

        private bool requiredDepositForGuaranteedReservation;

        /// <summary>
        /// Exposed through the property spelled SetReservationToGuranteed.
        /// </summary>
        private bool setReservationToGuaranteed;

        private int useRoomNumbers;

        /// <summary>
        /// Ledger account for minibar postings. A stored 0 becomes -1, and when there is no device
        /// row the field keeps its prior value, which is 0 on a new instance.
        /// </summary>
        private int miniBarPostTo;

        /// <summary>
        /// Loaded from the LongStay column of the property row.
        /// </summary>
        private int propertyLevelTaxExempt;//Long Stay
        public int PropertyLevelTaxExempt
        {
            get { return propertyLevelTaxExempt; }
            set { propertyLevelTaxExempt = value; }
        }
        /// <summary>
        /// Reads and writes computeTAComOnCheckOut; maintainers searching by field name will not
        /// find this property.
        /// </summary>
        public int TravelAgentCommmissionOnCheckOut
        {
            get { return computeTAComOnCheckOut; }
            set { computeTAComOnCheckOut = value; }
        }

        public double PostCancellationFeeValue
        {
            get { return postCancellationFeeValue; }
            set { postCancellationFeeValue = value; }
        }

        public int PostCancellationChargeType
        {
            get { return postCancellationChargeType; }
            set { postCancellationChargeType = value; }
        }
        public int PostcancellationDurationType
        {
            get { return postcancellationDurationType; }
            set { postcancellationDurationType = value; }
        }

        public bool AssignRoomsAutomatic
        {
            get { return assignRoomsAutomatic; }
            set { assignRoomsAutomatic = value; }
        }

        public bool Void_cancellation
        {
            get { return void_cancellation; }
            set { void_cancellation = value; }
        }
        public bool PostCancellationFee
        {
            get { return postCancellationFee; }
            set { postCancellationFee = value; }
        }

        public bool CreateFolio
        {
            get { return createFolio; }
            set { createFolio = value; }
        }

        public int QuoteValidDays
        {
            get { return quoteValidDays; }
            set { quoteValidDays = value; }
        }

        public bool IsMarketSegmentRequired
        {
            get { return isMarketSegmentRequired; }
            set { isMarketSegmentRequired = value; }
        }

        public bool IsReferralInputRequired
        {
            get { return isReferralInputRequired; }
            set { isReferralInputRequired = value; }
        }

        public bool Void_noShow
        {
            get { return void_noShow; }
            set { void_noShow = value; }
        }

        public bool PostNoShowFee
        {
            get { return postNoShowFee; }
            set { postNoShowFee = value; }
        }

        public double PercentAuthorize
        {
            get { return percentAuthorize; }
            set { percentAuthorize = value; }
        }

        public int Authorize
        {
            get { return authorize; }
            set { authorize = value; }
        }

        public bool ConfirmRoomatCheckIn
        {
            get { return confirmRoomatCheckIn; }
            set { confirmRoomatCheckIn = value; }

        }

        public short ConfirmRoomatCheckInOption
        {
            get { return confirmRoomatCheckInOption; }
            set { confirmRoomatCheckInOption = value; }
        }

        public double PostcancellationDurationValue
        {
            get { return postcancellationDurationValue; }
            set { postcancellationDurationValue = value; }
        }

        public int VoidCancellationChargeTypeID
        {
            get { return voidCancellationChargeTypeID; }
            set { voidCancellationChargeTypeID = value; }
        }

        public int PostCancellationFeeType
        {
            get { return postCancellationFeeType; }
            set { postCancellationFeeType = value; }
        }

        public bool IsDefaultTimeRequiredforHouseKeeping
        {
            get { return isDefaultTimeRequiredforHouseKeeping; }
            set { isDefaultTimeRequiredforHouseKeeping = value; }
        }

        public string DefaultTimeforHouseKeeping
        {
            get { return defaultTimeforHouseKeeping; }
            set { defaultTimeforHouseKeeping = value; }
        }

        public DataSet PropertyDetail
        {
            get { return propertyDetail; }
            set { propertyDetail = value; }
        }

        public int PostNoShowChargeType
        {
            get { return postNoShowChargeType; }
            set { postNoShowChargeType = value; }
        }

        public int PostNoShowFeeType
        {
            get { return postNoshowFeeType; }
            set { postNoshowFeeType = value; }
        }

        public double PostNoShowFeeValue
        {
            get { return postNoShowFeeValue; }
            set { postNoShowFeeValue = value; }
        }

        public int VoidNoShowChargeTypeID
        {
            get { return voidNoShowChargeTypeID; }
            set { voidNoShowChargeTypeID = value; }
        }

        public int RequiredCreditCardForGuarantee
        {
            get { return requiredCreditCardForGuarantee; }
            set { requiredCreditCardForGuarantee = value; }
        }

        public string EmailUser
        {
            get { return emailUser; }
            set { emailUser = value; }
        }

        public int EmailFromOptions
        {
            get { return emailFromOptions; }
            set { emailFromOptions = value; }
        }

        public int DefaultAccessLevel
        {
            get { return defaultAccessLevel; }
            set { defaultAccessLevel = value; }
        }


        public int CallAccountingPostsTo
        {
            get { return callAccountingPostsTo; }
            set { callAccountingPostsTo = value; }
        }

        public int PointOfSalePostsTo
        {
            get { return pointOfSalePostsTo; }
            set { pointOfSalePostsTo = value; }
        }

        public int OtherDevicesPostsTo
        {
            get { return otherDevicesPostsTo; }
            set { otherDevicesPostsTo = value; }
        }

        public string PIpAddress
        {
            get { return pIpAddress; }
            set { pIpAddress = value; }
        }

        public bool TrackGCSalesOrRedemption
        {
            get { return trackGCSalesOrRedemption; }
            set { trackGCSalesOrRedemption = value; }
        }

        public double PbxCreditLimit
        {
            get { return pbxCreditLimit; }
            set { pbxCreditLimit = value; }
        }

        public bool IsBookByRoomClass
        {
            get { return isBookByRoomClass; }
            set { isBookByRoomClass = value; }
        }

        public bool IsAllowNonZeroBalance
        {
            get { return isAllowNonZeroBalance; }
            set { isAllowNonZeroBalance = value; }
        }


        public string CountryID
        {
            get {
                // Treats empty, "0", "-1" and innConstants.SELECT as meaning no country and writes
                // the UnitedStates ID back into the field, so the replacement persists. For
                // example, after a load stores "0", the first read returns the UnitedStates code
                // and later reads return it unchanged.
                if (countryID == string.Empty || countryID == "0" || countryID == innConstants.SELECT || countryID == "-1")
                {
                    countryID = ((int)innConstants.countries.UnitedStates).ToString();
                }
                return countryID; }
            // The setter stores any value, including placeholders; they are replaced only when
            // next read.
            set { countryID = value; }
        }

        public string UnassignedPostingsTo
        {
            get {
                return unassignedPostingsTo; }
            set { unassignedPostingsTo = value; }
        }

        public string TemplateID
        {
            get { return templateID; }
            set { templateID = value; }
        }

        public string TaxID
        {
            get { return taxID; }
            set { taxID = value; }
        }

        public int StatementUOBy
        {
            get { return statementUOBy; }
            set { statementUOBy = value; }
        }

        public int MovieRestrictions
        {
            get { return movieRestrictions; }
            set { movieRestrictions = value; }
        }
        public int VideoOnDemandPostsTo
        {
            get { return videoOnDemandPostsTo; }
            set { videoOnDemandPostsTo = value; }
        }

        public double PercentAuthorizeOnExtRes
        {
            get { return percentAuthorizeOnExtRes; }
            set { percentAuthorizeOnExtRes = value; }
        }

        public double FixedAmoutOnExtRes
        {
            get { return fixedAmountOnExtRes; }
            set { fixedAmountOnExtRes = value; }
        }

        public int NumberOfNightChargesOnExtRes
        {
            get { return numberOfNightChargesOnExtRes; }
            set { numberOfNightChargesOnExtRes = value; }
        }

        public int PercentAuthorizeOnExtResChargeType
        {
            get { return percentAuthorizeOnExtResChargeType; }
            set { percentAuthorizeOnExtResChargeType = value; }
        }

        public int AuthorizeOnExtRes
        {
            get { return authorizeOnExtRes; }
            set { authorizeOnExtRes = value; }
        }

        public string MailingEmail
        {
            get { return mailingEmail; }
            set { mailingEmail = value; }
        }
        public int NoOfKeys
        {
            get { return noOfKeys; }
            set { noOfKeys = value; }
        }
        public string CheckOutTime
        {
            get { return checkOutTime; }
            set { checkOutTime = value; }
        }
        public bool CancelReason
        {
            get { return cancelReason; }
            set { cancelReason = value; }
        }

        public string KeyEncoder
        {
            get { return keyEncoder; }
            set { keyEncoder = value; }
        }

        public string ToStationNumber
        {
            get { return toStationNumber; }
            set { toStationNumber = value; }
        }

        public string TerminalNumber
        {
            get { return terminalNumber; }
            set { terminalNumber = value; }
        }

        public bool RequireEmailAddress
        {
            get
            {
                return requireEmailAddress;
            }
            set
            {
                requireEmailAddress = value;
            }
        }

        public bool RequiredDepositForGuaranteedReservation
        {
            get
            {
                return requiredDepositForGuaranteedReservation;
            }
            set
            {
                requiredDepositForGuaranteedReservation = value;
            }
        }

        public bool SetReservationToGuranteed
        {
            get
            {
                return setReservationToGuaranteed;
            }
            set
            {
                setReservationToGuaranteed = value;
            }
        }

        public int UseRoomNumbers
        {
            get
            {
                return useRoomNumbers;
            }
            set
            {
                useRoomNumbers = value;
            }
        }
        public int MiniBarPostTo
        {
            get { return miniBarPostTo; }
            set { miniBarPostTo = value; }
        }


        /// <summary>
        /// These auto-properties are filled near the end of fillPropertyPreferences from the
        /// property row or from interface lookups.
        /// </summary>
        public bool EmailDisplayNameSelected { set; get; }
        public string EmailDisplayName { set; get; }
        public bool SendEmailUsingZenralixEmail { set; get; }
        public bool SendEmailUsingPropertyEmail { set; get; }

        /// <summary>
        /// Stays null on a new instance when the property has no IP address, because the lookup
        /// that sets it is skipped.
        /// </summary>
        public string KeyGenerationPassword { set; get; }

        public int InternetChargesPostsTo { set; get; }

        /// <summary>
        /// Set from the clientID column of the property row.
        /// </summary>
        public int ClientId { get; set; }

        //--------------------------------------------------------------------------------------------
        // Procedure:       Constructor
        //
        // Description:     initialize all the variables
        //
        //
        // Parameters:      SqlConnection ConnInnUtils,
        //                  int HotelID
        //
        // Returns:         void
        //--------------------------------------------------------------------------------------------
        public property(SqlConnection connInnUtils, int pPropertyID)
        {
            // ConnInnUtils is inherited from innUtilBase and must be assigned before
            // fillPropertyPreferences runs, since every query in this class uses it.
            ConnInnUtils = connInnUtils;
            propertyID = pPropertyID;
            // Loading happens inside the constructor, so creating an instance queries the
            // database, and any conversion failure during the load surfaces as a constructor
            // exception.
            fillPropertyPreferences();
        }
        //--------------------------------------------------------------------------------------------
        // Procedure:       fillPropertyPreferences
        //
        // Description:     Procedure used to fetch Property preferences
        //
        //
        // Returns:         void
        //--------------------------------------------------------------------------------------------

        private DataSet getPropertyDetail()
        {
            // Builds a new ReservationQueries on the shared connection for each call. The load
            // expects the result to hold the property row in table 0 and address rows in table 1.
            ReservationQueries reservationQueries = new ReservationQueries(ConnInnUtils);
            return reservationQueries.getPropertyDetails(propertyID);
        }

        /// <summary>
        /// Public so callers can reload after the database changes. Most mapped fields are
        /// overwritten from the row. The exceptions are isDefaultTimeRequiredforHouseKeeping, which
        /// is only ever set to true here, and MiniBarPostTo, mailingEmail, KeyGenerationPassword
        /// and InternetChargesPostsTo, which change only when their lookups find data.
        /// </summary>
        public void fillPropertyPreferences()
        {
            // propertyDetail is replaced before the empty check, so even an empty result becomes
            // the exposed PropertyDetail.
            propertyDetail = getPropertyDetail();

            // When Utils.IsEmptyDataSet judges the result empty, nothing else is assigned and
            // every other field keeps its current value.
            if (!Utils.IsEmptyDataSet(propertyDetail))
            {
                // Only the first row of table 0 is used. Table 1 must also be present, because it
                // is filtered here and its first row is read for the country below.
                DataRow row = propertyDetail.Tables[0].Rows[0];
                DataRow[] addrRow = propertyDetail.Tables[1].Select("addressTypeID=1");

                // Columns read through getValueForColumn pass through Utils.getValueForDataColumn
                // before conversion. Columns read directly from row use explicit DBNull checks
                // with defaults chosen column by column.
                ClientId = Convert.ToInt32(this.getValueForColumn(row["clientID"]));
                isMarketSegmentRequired = Convert.ToBoolean(this.getValueForColumn(row["requireMarketSegment"]));
                isReferralInputRequired = Convert.ToBoolean(this.getValueForColumn(row["requireReferrals"]));

                assignRoomsAutomatic = Convert.ToBoolean(this.getValueForColumn(row["assignRoomsAutomatic"]));

                void_cancellation = Convert.ToBoolean(this.getValueForColumn(row["void_cancellation"]));


                postCancellationFee = Convert.ToBoolean(this.getValueForColumn(row["postCancellationFee"]));

                postcancellationDurationType = Convert.ToInt32(this.getValueForColumn(row["postCancellationDurationType"]));
                createFolio = Convert.ToBoolean(this.getValueForColumn(row["CreateFolio"]));
                quoteValidDays = Convert.ToInt32(this.getValueForColumn(row["QuoteValidDays"]));

                percentAuthorize = Convert.ToDouble(this.getValueForColumn(row["PercentAuthorize"]));
                authorize = Convert.ToInt32(this.getValueForColumn(row["Authorize"]));

                confirmRoomatCheckIn = Convert.ToBoolean(this.getValueForColumn(row["confirmRoomatCheckIn"]));

                // Assigned through the property setter rather than the field, with the same
                // effect.
                ConfirmRoomatCheckInOption = Convert.ToInt16(this.getValueForColumn(row["confirmRoomatCheckInOption"]));

                postcancellationDurationValue = Convert.ToDouble(this.getValueForColumn(row["postcancellationDurationValue"]));

                voidCancellationChargeTypeID = Convert.ToInt32(this.getValueForColumn(row["voidCancellationChargeTypeID"]));

                postCancellationFeeType = Convert.ToInt32(this.getValueForColumn(row["postCancellationFeeType"]));

                postCancellationChargeType = Convert.ToInt32(this.getValueForColumn(row["postCancellationChargeType"]));
                postCancellationFeeValue = Convert.ToDouble(this.getValueForColumn(row["postCancellationFeeValue"]));

                void_noShow = Convert.ToBoolean(this.getValueForColumn(row["void_noShow"]));

                postNoShowFee = Convert.ToBoolean(this.getValueForColumn(row["postNoShowFee"]));

                voidNoShowChargeTypeID = Convert.ToInt32(this.getValueForColumn(row["voidNoShowChargeTypeID"]));

                postNoshowFeeType = Convert.ToInt32(this.getValueForColumn(row["postNoshowFeeType"]));

                postNoShowChargeType = Convert.ToInt32(this.getValueForColumn(row["postNoShowChargeType"]));
                postNoShowFeeValue = Convert.ToDouble(this.getValueForColumn(row["postNoShowFeeValue"]));

                defaultTimeforHouseKeeping = Convert.ToString(this.getValueForColumn(row["defaultTimeForHseKeepingTask"]));

                computeTAComOnCheckOut = Convert.ToInt32(this.getValueForColumn(row["computeTAComOnCheckOut"]));
                // The flag is derived rather than stored: a non-empty housekeeping time turns it
                // on, and nothing in the load turns it off.
                if (!defaultTimeforHouseKeeping.Equals(String.Empty))
                {
                    isDefaultTimeRequiredforHouseKeeping = true;
                }

                requiredCreditCardForGuarantee = Convert.ToInt32(this.getValueForColumn(row["requireCreditCard"]));

                emailUser = Convert.ToString(this.getValueForColumn(row["emailFrmPropSelVal"]));
                // The IsDBNull guard keeps Convert.ToInt32 from seeing DBNull and falls back to
                // the SELECTED option.
                emailFromOptions = Convert.IsDBNull(row["emailFrmPropSel"]) ? (int)innConstants.EMAIL_FROM_PROPERTY_OPTIONS.SELECTED : Convert.ToInt32(row["emailFrmPropSel"]);

                // A NULL AccessLevel gives 0 here, not the field's minus-one initializer. A
                // non-null value goes through int.Parse of its text, so it must be an integer
                // string.
                defaultAccessLevel = row["AccessLevel"] == DBNull.Value ? 0 : int.Parse(row["AccessLevel"].ToString());

                pIpAddress = row["IpAddress"] == DBNull.Value ? string.Empty : row["IpAddress"].ToString();

                trackGCSalesOrRedemption = Convert.ToBoolean(this.getValueForColumn(row["trackGCSalesOrRedemption"]));
                pbxCreditLimit = Convert.ToDouble(this.getValueForColumn(row["pbxLimit"]));
                // A NULL target is stored as DefaultIDMinusOne, matching the field initializer;
                // otherwise the text must parse as an int.
                callAccountingPostsTo = row["callAccountingPostsTo"] == DBNull.Value ? innConstants.DefaultIDMinusOne : int.Parse(row["callAccountingPostsTo"].ToString());
                pointOfSalePostsTo = row["pointOfSalePostsTo"] == DBNull.Value ? innConstants.DefaultIDMinusOne : int.Parse(row["pointOfSalePostsTo"].ToString());
                otherDevicesPostsTo = row["otherDevicesPostsTo"] == DBNull.Value ? innConstants.DefaultIDMinusOne : int.Parse(row["otherDevicesPostsTo"].ToString());

                IsBookByRoomClass = Convert.ToBoolean(this.getValueForColumn(row["isBookByRoomClass"]));
                // NULL counts as false, and only a non-null value is converted.
                IsAllowNonZeroBalance = (!Convert.IsDBNull(row["allowNonZeroBalance"]) && Convert.ToBoolean(row["allowNonZeroBalance"]));

                // The country comes from the first address row whatever its type, not from the
                // mailing address filtered above; the CountryID getter later replaces placeholder
                // values.
                countryID = propertyDetail.Tables[1].Rows[0]["countryID"].ToString();
                // NULL gives the minus-one string; otherwise the value is kept as text, not
                // parsed.
                UnassignedPostingsTo = Convert.IsDBNull(row["unAssignedPostingTo"]) ? innConstants.DefaultIDMinusOneString : Convert.ToString(row["unAssignedPostingTo"]);
                templateID = Convert.IsDBNull(row["templateID"]) ? innConstants.DefaultIDMinusOneString : Convert.ToString(row["templateID"]);

                // Convert.ToString turns DBNull into an empty string, so taxID is a string after a
                // load. statementUOBy on the next line has no NULL guard and must hold a number.
                TaxID = Convert.ToString(row["taxID"]);
                StatementUOBy = Convert.ToInt32(row["statementUOBy"]);
                // NULL becomes DEFAULTIDZERO here, while the field initializer is
                // DefaultIDMinusOne.
                if (row["movieRestrictions"] != DBNull.Value)
                    MovieRestrictions = Convert.ToInt32(row["movieRestrictions"]);
                else
                    MovieRestrictions = innConstants.DEFAULTIDZERO;

                // NULL becomes DefaultIDMinusOne here, while the field initializer is
                // DEFAULTIDZERO.
                VideoOnDemandPostsTo = row["videoOnDemandPostsTo"] == DBNull.Value ? innConstants.DefaultIDMinusOne : int.Parse(row["videoOnDemandPostsTo"].ToString());

                PercentAuthorizeOnExtRes = Convert.ToDouble(this.getValueForColumn(row["percentAuthorizeOnExtRes"]));
                FixedAmoutOnExtRes = Convert.ToDouble(this.getValueForColumn(row["FixedAmountOnExtRes"]));
                NumberOfNightChargesOnExtRes = Convert.ToInt32(this.getValueForColumn(row["NumberOfNightChargesOnExtRes"]));
                PercentAuthorizeOnExtResChargeType = Convert.ToInt32(this.getValueForColumn(row["percentAuthorizeOnExtResChargeType"]));
                AuthorizeOnExtRes = Convert.ToInt32(this.getValueForColumn(row["authorizeOnExtRes"]));

                // Select returns an empty array when no address has type 1, and mailingEmail then
                // keeps its previous value.
                if (addrRow != null && addrRow.Length != 0)
                {
                    mailingEmail = addrRow[0]["email"] == DBNull.Value ? string.Empty : addrRow[0]["email"].ToString();
                }

                if (row["noOfKeys"] != DBNull.Value)
                    NoOfKeys = Convert.ToInt32(row["noOfKeys"]);
                else
                    NoOfKeys = innConstants.DEFAULTIDZERO;

                if (row["checkOutTime"] != DBNull.Value)
                    CheckOutTime = row["checkOutTime"].ToString();
                else
                    CheckOutTime = string.Empty;

                // NULL and false both leave CancelReason false; only a stored true sets it.
                if (row["cancelReason"] != DBNull.Value)
                    if (Convert.ToBoolean(row["cancelReason"]))
                        CancelReason = true;
                    else
                        CancelReason = false;
                else
                    CancelReason = false;

                if (row["keyEncoder"] != DBNull.Value)
                    KeyEncoder = row["keyEncoder"].ToString();
                else
                    KeyEncoder = string.Empty;

                if (row["toStationNumber"] != DBNull.Value)
                    ToStationNumber = row["toStationNumber"].ToString();
                else
                    ToStationNumber = string.Empty;

                if (row["terminalNumber"] != DBNull.Value)
                    TerminalNumber = row["terminalNumber"].ToString();
                else
                    TerminalNumber = string.Empty;


                // Same rule as cancelReason: only a non-null true sets the flag.
                if (row["RequireEmailAddress"] != DBNull.Value)
                    if (Convert.ToBoolean(row["RequireEmailAddress"]))
                        RequireEmailAddress = true;
                    else
                        RequireEmailAddress = false;
                else
                    RequireEmailAddress = false;

                // DBNull.ToString() is an empty string, so a NULL column short-circuits to false
                // before Convert.ToBoolean runs. For example, NULL gives false and a stored true
                // gives true.
                requiredDepositForGuaranteedReservation = row["RequiredDepositForGuaranteedReservation"].ToString() != string.Empty && Convert.ToBoolean(row["RequiredDepositForGuaranteedReservation"]);

                setReservationToGuaranteed = row["SetReservationToGuaranteed"].ToString() != string.Empty && Convert.ToBoolean(row["SetReservationToGuaranteed"]);

                // NULL maps to 0. The conditional yields either the int 0 or the column value, and
                // Convert.ToInt32 converts both.
                useRoomNumbers = Convert.ToInt32((row["useRoomNumbers"] == DBNull.Value) ? 0 : row["useRoomNumbers"]);
                // The minibar posting target comes from a separate stored procedure call, not from
                // the property row.
                DataSet ds = GetPropertyDevicePostTo((int)innConstants.Innterfaces.MiniBar, propertyID);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // A ledgerAccountID of "0" is rewritten to "-1" before conversion, so no
                    // account and unset share the value -1. For example, "0" gives -1 and "15"
                    // gives 15; with no rows MiniBarPostTo is left unchanged.
                    MiniBarPostTo = Convert.ToInt32(ds.Tables[0].Rows[0]["ledgerAccountID"].ToString() == "0" ? "-1" : ds.Tables[0].Rows[0]["ledgerAccountID"].ToString());
                }


                propertyLevelTaxExempt = Convert.ToInt32(this.getValueForColumn(row["LongStay"]));

                // These e-mail flags are parsed from the column's text with
                // Convert.ToBoolean(string), which accepts True or False in any letter case.
                if (row["EmailDisplayNameSelected"] == DBNull.Value)
                    EmailDisplayNameSelected = false;
                else
                    EmailDisplayNameSelected = Convert.ToBoolean(row["EmailDisplayNameSelected"].ToString());

                EmailDisplayName = row["EmailDisplayName"] != DBNull.Value ? row["EmailDisplayName"].ToString() : string.Empty;


                if (row["SendEmailUsingZenralixEmail"] == DBNull.Value)
                    SendEmailUsingZenralixEmail = false;
                else
                    SendEmailUsingZenralixEmail = Convert.ToBoolean(row["SendEmailUsingZenralixEmail"].ToString());


                if (row["SendEmailUsingPropertyEmail"] == DBNull.Value)
                    SendEmailUsingPropertyEmail = false;
                else
                    SendEmailUsingPropertyEmail = Convert.ToBoolean(row["SendEmailUsingPropertyEmail"].ToString());

                // Key and internet interface settings are looked up only when the property has an
                // IP address; otherwise KeyGenerationPassword and InternetChargesPostsTo keep
                // their current values.
                if (!string.IsNullOrEmpty(PIpAddress))
                    KeyGenerationPassword = GetPasswordForKeyinterface((int)innConstants.Innterfaces.Keygenerator, propertyID);


                if (!string.IsNullOrEmpty(PIpAddress))
                {
                    // For the internet interface the helper returns the ledgerAccountID text,
                    // which is converted to an int only when it is non-empty.
                    string internetPostsTo = GetPasswordForKeyinterface((int)innConstants.Innterfaces.InternetInterface, propertyID);
                    if (!string.IsNullOrEmpty(internetPostsTo))
                        InternetChargesPostsTo = Convert.ToInt32(internetPostsTo);
                }


            }
        }

        /// <summary>
        /// Thin wrapper so every call to Utils.getValueForDataColumn in the load reads the same
        /// way.
        /// </summary>
        private object getValueForColumn(object dColumn)
        {
            return Utils.getValueForDataColumn(dColumn);
        }




        /// <summary>
        /// Runs dbo.get_PropertyDevicePostTo for one device and property and returns the result
        /// without filtering; the load reads table 0.
        /// </summary>
        public DataSet GetPropertyDevicePostTo(int deviceID, int propertyID)
        {

            SqlParameter[] para = new SqlParameter[2];

            para[0] = new SqlParameter("@deviceID", SqlDbType.Int);
            para[0].Value = deviceID;

            para[1] = new SqlParameter("@PropertyID", SqlDbType.Int);
            para[1].Value = propertyID;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_PropertyDevicePostTo", para);
        }

        /// <summary>
        /// Same call shape as GetPropertyDevicePostTo, but against dbo.get_PropertyDevicePostTo_ng
        /// and with a nullable device ID.
        /// </summary>
        public DataSet GetPropertyDevicePostTo_ng(Int32? deviceID, int propertyID)
        {

            SqlParameter[] para = new SqlParameter[2];

            para[0] = new SqlParameter("@deviceID", SqlDbType.Int);
            para[0].Value = deviceID;

            para[1] = new SqlParameter("@PropertyID", SqlDbType.Int);
            para[1].Value = propertyID;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_PropertyDevicePostTo_ng ", para);
        }

        /// <summary>
        /// Maps an interface device to one text setting from the _ng procedure: for Keygenerator
        /// the first row's postItemDescription, and for InternetInterface the first row's
        /// ledgerAccountID.
        /// </summary>
        private string GetPasswordForKeyinterface(int interfacedeviceid, int currentpropid)
        {
            string strval = string.Empty;
            // Any other device ID, or a result with no rows, returns the empty string set above.
            switch (interfacedeviceid)
            {
                case (int)innConstants.Innterfaces.Keygenerator:
                    DataSet dsIntSettingFound = GetPropertyDevicePostTo_ng(interfacedeviceid, currentpropid);
                    if (dsIntSettingFound.Tables[innConstants.DEFAULTIDZERO].Rows.Count > 0)
                    {
                        // The conditional keeps the column text or an empty string; a DBNull
                        // column already becomes an empty string through ToString.
                        strval = !string.IsNullOrEmpty(dsIntSettingFound.Tables[innConstants.DEFAULTIDZERO].Rows[0]["postItemDescription"].ToString()) ?
                                      dsIntSettingFound.Tables[innConstants.DEFAULTIDZERO].Rows[0]["postItemDescription"].ToString() : string.Empty;
                    }
                    break;

                case (int)innConstants.Innterfaces.InternetInterface:
                    // Reuses the local declared in the first case, which C# allows because switch
                    // sections share one scope.
                    dsIntSettingFound = GetPropertyDevicePostTo_ng(interfacedeviceid, currentpropid);
                    if (dsIntSettingFound.Tables[innConstants.DEFAULTIDZERO].Rows.Count > 0)
                    {
                        strval = !string.IsNullOrEmpty(dsIntSettingFound.Tables[innConstants.DEFAULTIDZERO].Rows[0]["ledgerAccountID"].ToString()) ?
                                     dsIntSettingFound.Tables[innConstants.DEFAULTIDZERO].Rows[0]["ledgerAccountID"].ToString() : string.Empty;

                    }
                    break;

                default:
                    break;
            }

            return strval;
        }

    }
}
