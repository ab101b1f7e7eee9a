 /*
  * Holds reservation search and report criteria, and turns room-assignment and DataTable data into
  * new tables. Reservations acts as a parameter object: set its properties first, then call a fill
  * or get method, which builds a ReservationQueries on a connection and passes either the whole
  * instance or an explicit argument. ReservationUtils is stateless. It numbers RoomAssignment rows
  * into sets by date, and it projects DataTable columns into distinct rows by sorting them and
  * comparing each row with the last row kept. RoomAssignment carries one room assignment mostly as
  * strings and can be copied with a shallow clone.
  */
 using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// Every query method here hands either this instance or a plain argument to
    /// ReservationQueries, so the query reads whatever property values are set at call time. Most
    /// fields start at -1, "-1" or an empty string, and those are the values the query receives for
    /// any property the caller never set.
    /// </summary>
    public class Reservations : innUtilBase
    {
        /// <summary>
        /// Replaced by a new ReservationQueries on each call, so nothing from one query call is
        /// reused by the next.
        /// </summary>
        private ReservationQueries resQuries;
        private int reservationID = -1;
        private string confirmationNumber = "-1";
        private int statusID = -1;
        private int townID = -1;
        /// <summary>
        /// Has no initializer, so it starts at 0, unlike the -1 defaults of the other ID fields.
        /// </summary>
        private int resClientID;
        private int propertyID = -1;
        private int roomClassID = -1;
        private string dateStart = string.Empty;
        private string dateEnd = string.Empty;
        private int accountID = -1;
        private string queueDate = string.Empty;
        private int queueValue = -1;
        private string guestName = string.Empty;
        private string accountName = string.Empty;
        private string accountNumber = string.Empty;
        /// <summary>
        /// A string with default "-1", kept separate from the int roomNumber field below; setting
        /// one does not change the other.
        /// </summary>
        private string roomNo = "-1";
        private string ccNo = string.Empty;
        private int searchType = -1;
        private int sourceID = -1;
        private string resRptOption = string.Empty;
        /// <summary>
        /// The report switches are ints, not bools: tax starts off (0), pending display and pending
        /// total start on (1), and void and authorization display start off (0).
        /// </summary>
        private int inclTax = 0;
        private int dispPending = 1;
        private int inclPendIngTotal = 1;
        private int dispVoid = 0;
        private int dispAuthorizations = 0;
        private string dateStartBooked = string.Empty;
        private string dateEndBooked = string.Empty;
        private int reportFolioID = -1;
        private int marketingSegment = -1;
        private int referrals = -1;
        private int taxExempt = -1;
        /// <summary>
        /// Stored and returned unchanged; this class does no parsing or splitting of the value.
        /// </summary>
        private string reservationIDs = string.Empty;
        private string documentContent = string.Empty;
        private int clientTypeID = -1;
        private string promoCode = string.Empty;
        private bool isCancelled = false;
        private int roomNumber = -1;
        private bool isFromCheckIn = false;
        private bool isBlockedReservation = false;
        private int countryID = -1;
        private int stateID = -1;
        private int ratePlanID = -1;
        private bool combine = false;
        private string guestFirstName = string.Empty;
        private string guestLastName = string.Empty;
        private string phoneNo = string.Empty;
        private string emailID = string.Empty;
        private bool includeRoomMoves = false;

        public bool BlockedReservation
        {
            get { return isBlockedReservation; }
            set { isBlockedReservation = value; }
        }

        public int MarketingSegment
        {
            get { return marketingSegment; }
            set { marketingSegment = value; }
        }

        public int Referrals
        {
            get { return referrals; }
            set { referrals = value; }
        }

        public int TaxExempt
        {
            get { return taxExempt; }
            set { taxExempt = value; }
        }

        public bool IsFromCheckIn
        {
            get { return isFromCheckIn; }
            set { isFromCheckIn = value; }
        }

        public bool IsCancelled
        {
            get { return isCancelled; }
            set { isCancelled = value; }
        }

        /// <summary>
        /// getGuestReport(int) may overwrite this with 1, and nothing in this class sets it back to
        /// 0, so a reused instance keeps 1 for later calls.
        /// </summary>
        public int IncludeTax
        {
            get { return inclTax; }
            set { inclTax = value; }
        }

        public int DisplayPending
        {
            get { return dispPending; }
            set { dispPending = value; }
        }

        public int IncludePendIngTotal
        {
            get { return inclPendIngTotal; }
            set { inclPendIngTotal = value; }
        }

        public int DisplayVoid
        {
            get { return dispVoid; }
            set { dispVoid = value; }
        }

        public int DisplayAuthorizations
        {
            get { return dispAuthorizations; }
            set { dispAuthorizations = value; }
        }

        public string ResRptOption
        {
            get { return resRptOption; }
            set { resRptOption = value; }
        }

        public int SourceID
        {
            get { return sourceID; }
            set { sourceID = value; }
        }

        public int ReservationID
        {
            get { return reservationID; }
            set { reservationID = value; }
        }

        public string ConfirmationNumber
        {
            get { return confirmationNumber; }
            set { confirmationNumber = value; }
        }

        public int StatusID
        {
            get { return statusID; }
            set { statusID = value; }
        }

        public int TownID
        {
            get { return townID; }
            set { townID = value; }
        }

        public int ResClientID
        {
            get { return resClientID; }
            set { resClientID = value; }
        }

        public int PropertyID
        {
            get { return propertyID; }
            set { propertyID = value; }
        }

        public int RoomClassID
        {
            get { return roomClassID; }
            set { roomClassID = value; }
        }

        public string DateStart
        {
            get { return dateStart; }
            set { dateStart = value; }
        }

        public string DateEnd
        {
            get { return dateEnd; }
            set { dateEnd = value; }
        }

        public string DateStartBooked
        {
            get { return dateStartBooked; }
            set { dateStartBooked = value; }
        }

        public string DateEndBooked
        {
            get { return dateEndBooked; }
            set { dateEndBooked = value; }
        }

        public int AccountID
        {
            get { return accountID; }
            set { accountID = value; }
        }

        public string QueueDate
        {
            get { return queueDate; }
            set { queueDate = value; }
        }

        public int QueueValue
        {
            get { return queueValue; }
            set { queueValue = value; }
        }

        public string GuestName
        {
            get { return guestName; }
            set { guestName = value; }
        }

        public string AccountName
        {
            get { return accountName; }
            set { accountName = value; }
        }

        public string AccountNumber
        {
            get { return accountNumber; }
            set { accountNumber = value; }
        }
        public string RoomNo
        {
            get { return roomNo; }
            set { roomNo = value; }
        }
        public string CreditCardNo
        {
            get { return ccNo; }
            set { ccNo = value; }
        }
        public int SearchType
        {
            get { return searchType; }
            set { searchType = value; }
        }

        public int ReportFolioID
        {
            get { return reportFolioID; }
            set { reportFolioID = value; }
        }

        public string ReservationIDs
        {
            get { return reservationIDs; }
            set { reservationIDs = value; }
        }

        public string DocumentContent
        {
            get { return documentContent; }
            set { documentContent = value; }
        }

        public int ClientTypeID
        {
            get { return clientTypeID; }
            set { clientTypeID = value; }
        }

        public string PromoCode
        {
            get { return promoCode; }
            set { promoCode = value; }
        }

        public int RoomNumber
        {
            get { return roomNumber; }
            set { roomNumber = value; }
        }

        public int CountryID
        {
            get { return countryID; }
            set { countryID = value; }
        }

        public int StateID
        {
            get { return stateID; }
            set { stateID = value; }
        }

        public int RatePlanID
        {
            get { return ratePlanID; }
            set { ratePlanID = value; }
        }

        public string GuestFirstName
        {
            get { return guestFirstName; }
            set { guestFirstName = value; }
        }

        public string GuestLastName
        {
            get { return guestLastName; }
            set { guestLastName = value; }
        }

        public bool Combine
        {
            get { return combine; }
            set { combine = value; }
        }

        public bool IncludeRoomMoves
        {
            get { return includeRoomMoves; }
            set { includeRoomMoves = value; }
        }

        public string PhoneNo
        {
            get { return phoneNo; }
            set { phoneNo = value; }
        }

        public string EmailID
        {
            get { return emailID; }
            set { emailID = value; }
        }

        public Reservations()
        {
        }

        /// <summary>
        /// Opens a fresh ReservationQueries on the inherited ConnInnUtils connection and passes
        /// this instance, so all filter values come from the properties set beforehand.
        /// </summary>
        public DataSet fillReservationList()
        {
            resQuries = new ReservationQueries(ConnInnUtils);

            return resQuries.fillReservationList(this);
        }

        /// <summary>
        /// Works like fillReservationList, but calls the revenue variant of the query with the same
        /// property values.
        /// </summary>
        public DataSet fillReservationListWithRevenue()
        {
            resQuries = new ReservationQueries(ConnInnUtils);

            return resQuries.fillReservationListWithRevenue(this);
        }

        /// <summary>
        /// Takes the client ID from SessionData.ClientID, then hands off to getGuestReport(int).
        /// </summary>
        public DataSet getGuestReport()
        {
            return getGuestReport(SessionData.ClientID);
        }

        /// <summary>
        /// Same as getGuestReport() except that the caller supplies the client ID instead of the
        /// session supplying it.
        /// </summary>
        public DataSet getSchedulerGuestReport(int iClientId)
        {
            return getGuestReport(iClientId);
        }

        /// <summary>
        /// Loads the Client for pClientID on the same connection before running the query. If that
        /// client has IsTaxDefaultInFolio set, IncludeTax is forced to 1; otherwise the caller's
        /// value is kept. Example: with IncludeTax 0 and such a client, the query sees 1, and the
        /// property stays 1 after the call.
        /// </summary>
        public DataSet getGuestReport(int pClientID)
        {
            resQuries = new ReservationQueries(ConnInnUtils);

            Client c = new Client(pClientID, ConnInnUtils);

            if (c.IsTaxDefaultInFolio)
            {
                IncludeTax = 1;
            }

            return resQuries.getGuestReport(this);
        }

        /// <summary>
        /// Unlike getGuestReport, this does not consult the Client's tax default, so IncludeTax is
        /// used exactly as set.
        /// </summary>
        public DataSet getDefaultTemplateGuestReport()
        {
            resQuries = new ReservationQueries(ConnInnUtils);

            return resQuries.getDefaultTemplateGuestReport(this);
        }

        /// <summary>
        /// Same pattern as fillReservationList, using the detailed list query.
        /// </summary>
        public DataSet fillDetailedReservationList()
        {
            resQuries = new ReservationQueries(ConnInnUtils);

            return resQuries.fillDetailedReservationList(this);
        }

        /// <summary>
        /// Uses the connection passed in rather than ConnInnUtils, and passes no criteria, so none
        /// of this instance's properties affect the result.
        /// </summary>
        public DataSet GetRoomClassesForAllProperty(SqlConnection conInncenter)
        {
            resQuries = new ReservationQueries(conInncenter);

            return resQuries.GetRoomClassForAllProperty();
        }

        /// <summary>
        /// The property filter comes from iPropertyId, not from the PropertyID property, which is
        /// ignored here.
        /// </summary>
        public DataSet GetRoomClassesForAllProperty(SqlConnection conInncenter, int iPropertyId)
        {
            resQuries = new ReservationQueries(conInncenter);

            return resQuries.GetRoomClassForAllProperty(iPropertyId);
        }
    }

    /// <summary>
    /// A property holder with no initializers: the ints start at 0, the strings at null, and the
    /// dates at DateTime.MinValue until they are set.
    /// </summary>
    public class ReservationSearchParams
    {

        private bool isSearchProvided;
        private int townID;
        private string promoCode;
        private int propertyID;
        private int roomClassID;
        private DateTime dateStart;
        private DateTime dateEnd;
        private int adults;
        private int children;
        private string referralSource;

        public ReservationSearchParams()
        {
        }

        public bool IsSearchProvided
        {
            get { return isSearchProvided; }
            set { isSearchProvided = value; }
        }

        public int TownID
        {
            get { return townID; }
            set { townID = value; }
        }

        public string PromoCode
        {
            get { return promoCode; }
            set { promoCode = value; }
        }

        public int PropertyID
        {
            get { return propertyID; }
            set { propertyID = value; }
        }

        public int RoomClassID
        {
            get { return roomClassID; }
            set { roomClassID = value; }
        }

        public DateTime DateStart
        {
            get { return dateStart; }
            set { dateStart = value; }
        }

        public DateTime DateEnd
        {
            get { return dateEnd; }
            set { dateEnd = value; }
        }

        public int Adults
        {
            get { return adults; }
            set { adults = value; }
        }

        public int Children
        {
            get { return children; }
            set { children = value; }
        }

        public string ReferralSource
        {
            get { return referralSource; }
            set { referralSource = value; }
        }
    }

    /// <summary>
    /// Holds no fields, so one instance can be shared across calls.
    /// </summary>
    public class ReservationUtils
    {

        public ReservationUtils()
        {
        }

        /// <summary>
        /// Each list element must be a RoomAssignment, or the cast throws. dateEffective must be
        /// text that Convert.ToDateTime accepts (null gives DateTime.MinValue), and roomClassID
        /// must be numeric text for Convert.ToInt32 (null gives 0). Rows are added in list order.
        /// </summary>
        public DataTable CreateAssignedRoomsList(ArrayList roomsAssignmentList)
        {
            DataTable dtblAssignedRoom = new DataTable();

            // Add Columns
            dtblAssignedRoom.Columns.Add("roomDate", System.Type.GetType("System.String"));
            dtblAssignedRoom.Columns.Add("roomClassName", System.Type.GetType("System.String"));
            dtblAssignedRoom.Columns.Add("roomClassID", System.Type.GetType("System.Int32"));
            dtblAssignedRoom.Columns.Add("roomNumber", System.Type.GetType("System.String"));
            dtblAssignedRoom.Columns.Add("roomID", System.Type.GetType("System.Int32"));
            dtblAssignedRoom.Columns.Add("SetNumber", System.Type.GetType("System.Int32"));
            dtblAssignedRoom.Columns.Add("roomDisplayName", System.Type.GetType("System.String"));
            dtblAssignedRoom.Columns.Add("roomsetId", System.Type.GetType("System.String"));

            // The set number starts at 1 and goes up each time a row's date fails to move forward,
            // which marks the start of another room's run of nights.
            int numberOfSet = 1;
            DateTime lastDate = default(DateTime);
            DateTime currentRoomDate = default(DateTime);

            for (int index = 0; index < roomsAssignmentList.Count; index++)
            {
                RoomAssignment currentRoomAssignment = (RoomAssignment)roomsAssignmentList[index];
                DataRow newRow;

                newRow = dtblAssignedRoom.NewRow();
                // The column stores the original string; the parsed value is used only for the set
                // comparison.
                newRow["roomDate"] = currentRoomAssignment.dateEffective;
                currentRoomDate = Convert.ToDateTime(currentRoomAssignment.dateEffective);

                //check if same date occurs twice
                if (index > 0)
                {
                    // A date equal to or earlier than the previous one starts a new set. Example:
                    // dates 1, 2, 3, 1, 2 get sets 1, 1, 1, 2, 2, and dates 5, 5 get sets 1, 2.
                    // The list is expected to be grouped by room and in date order, because
                    // out-of-order input splits into extra sets.
                    if (lastDate >= currentRoomDate)
                    {
                        numberOfSet++;
                    }
                }
                // Updated on every row, including the first, so each comparison is against the row
                // just before it and not against the start of the set.
                lastDate = currentRoomDate;

                // The string IDs are put into Int32 columns: roomClassID is converted explicitly,
                // and roomID is converted by the DataRow to the column type, which fails on
                // non-numeric text.
                newRow["roomClassID"] = Convert.ToInt32(currentRoomAssignment.roomClassID);
                newRow["roomClassName"] = currentRoomAssignment.roomClassName;
                newRow["roomNumber"] = currentRoomAssignment.roomNumber;
                newRow["roomID"] = currentRoomAssignment.roomID;
                newRow["SetNumber"] = numberOfSet;
                newRow["roomDisplayName"] = currentRoomAssignment.roomDisplayName;
                newRow["roomsetId"] = currentRoomAssignment.RoomSetID;
                dtblAssignedRoom.Rows.Add(newRow);
            }
            return dtblAssignedRoom;
        }

        /// <summary>
        /// Keeps only source rows whose "iday" column equals splitDayValue, so SourceTable must
        /// have an iday column. The result holds one row for each distinct combination of the named
        /// fields. Example: filtered rows (A,1),(B,2),(A,1) with fields X,Y give (A,1),(B,2).
        /// </summary>
        public DataTable SelectDistinct(DataTable SourceTable, int splitDayValue, params string[] FieldNames)
        {
            // A null or empty field list is rejected before any column lookup; a field name not
            // present in SourceTable fails at the column lookup below.
            if (FieldNames == null || FieldNames.Length == 0) throw new ArgumentNullException("FieldNames");

            // Starts as all nulls, so the first row never counts as equal and is always kept.
            object[] lastValues = new object[FieldNames.Length];
            DataTable newTable = new DataTable();

            foreach (string fieldName in FieldNames)
                newTable.Columns.Add(fieldName, SourceTable.Columns[fieldName].DataType);

            // The filter is built from the integer's text. Sorting on all named fields puts
            // identical tuples next to each other, which is what lets a single comparison with the
            // previously kept row remove every duplicate.
            foreach (DataRow row in SourceTable.Select("iday=" + splitDayValue.ToString(), string.Join(", ", FieldNames)))
            {
                if (!fieldValuesAreEqual(lastValues, row, FieldNames))
                {
                    newTable.Rows.Add(createRowClone(row, newTable.NewRow(), FieldNames));

                    // Recorded only when a row is kept; since duplicates are adjacent, a skipped
                    // row already equals the recorded values.
                    setLastValues(lastValues, row, FieldNames);
                }
            }

            return newTable;
        }

        /// <summary>
        /// Same sort-then-compare method as the overload above, with an empty filter so every row
        /// of SourceTable is considered.
        /// </summary>
        public DataTable SelectDistinct(DataTable SourceTable, params string[] FieldNames)
        {
            if (FieldNames == null || FieldNames.Length == 0) throw new ArgumentNullException("FieldNames");

            object[] lastValues = new object[FieldNames.Length];
            DataTable newTable = new DataTable();

            foreach (string fieldName in FieldNames)
                newTable.Columns.Add(fieldName, SourceTable.Columns[fieldName].DataType);

            foreach (DataRow row in SourceTable.Select(string.Empty, string.Join(", ", FieldNames)))
            {
                if (!fieldValuesAreEqual(lastValues, row, FieldNames))
                {
                    newTable.Rows.Add(createRowClone(row, newTable.NewRow(), FieldNames));

                    setLastValues(lastValues, row, FieldNames);
                }
            }

            return newTable;
        }

        /// <summary>
        /// A null slot means no row has been kept yet. DBNull is an object rather than null, so two
        /// DBNull values compare equal. Comparison uses Equals on boxed values, and both sides come
        /// from the same column, so they have the same type.
        /// </summary>
        private bool fieldValuesAreEqual(object[] lastValues, DataRow currentRow, string[] fieldNames)
        {
            bool areEqual = true;

            for (int i = 0; i < fieldNames.Length; i++)
            {
                // Stops at the first field that differs; the remaining fields need no checking.
                if (lastValues[i] == null || !lastValues[i].Equals(currentRow[fieldNames[i]]))
                {
                    areEqual = false;
                    break;
                }
            }

            return areEqual;
        }

        /// <summary>
        /// Copies the named fields from sourceRow into newRow and returns newRow. A DBNull value is
        /// replaced by the first substitute the column accepts: "" for a string column, then 0 for
        /// a numeric column; any other column, such as DateTime, keeps DBNull. Because distinctness
        /// is decided on source values, a string column with both DBNull and "" groups yields two
        /// rows that each read "".
        /// </summary>
        public DataRow createRowClone(DataRow sourceRow, DataRow newRow, string[] fieldNames)
        {
            foreach (string field in fieldNames)
            {
                if (sourceRow[field] != DBNull.Value)
                {
                    newRow[field] = sourceRow[field];
                }
                else
                {
                    // Assigning "" to a non-string column throws, and the catch moves on to the
                    // next substitute.
                    try
                    {
                        newRow[field] = "";
                    }
                    catch
                    {
                        try
                        {
                            newRow[field] = 0;
                        }
                        catch
                        {
                            // Reached only when the column accepts neither "" nor 0, so the DBNull
                            // value is copied as it is.
                            newRow[field] = sourceRow[field];
                        }
                    }
                }
            }
            return newRow;
        }

        /// <summary>
        /// Overwrites every slot with the kept row's values; the array length must match
        /// fieldNames, as set up by the SelectDistinct methods.
        /// </summary>
        private void setLastValues(object[] lastValues, DataRow sourceRow, string[] fieldNames)
        {
            for (int i = 0; i < fieldNames.Length; i++)

                lastValues[i] = sourceRow[fieldNames[i]];
        }
    }

    /// <summary>
    /// Nearly all data is held as strings, including IDs, dates and counts, so callers parse them
    /// where numbers are needed, as CreateAssignedRoomsList does.
    /// </summary>
    public class RoomAssignment : ICloneable
    {
        private string m_ArriveDate;
        private string m_DepartDate;
        private string m_roomClassID;
        private string m_roomID;
        private string m_maxAdults;
        private string m_maxChildren;
        private string m_roomNumber;
        private string m_ReservationID;
        private string m_propertyID;
        private string m_propertyName;
        private string m_rateID;
        private string m_rateName;
        private string m_rateValue;
        private string m_roomClassName;
        private string m_roomDisplayName;
        private string m_dateEffective;
        private string m_coverage;
        private string m_reservationName;
        private string m_nights;
        private string m_reservationStatus;
        private string m_group;
        private string m_doNotMove;
        private string m_ConfirmationNo;
        private string m_ReservationStartDate;
        private string m_TotalNights;
        private string m_NonSplit;
        private int m_derivedRateID;
        /// <summary>
        /// Unlike the other string fields, which start null, ratePlanID starts at "1", promoCode at
        /// empty, blockID at innConstants.DefaultIDMinusOneString, and RoomSetID at empty; InvRate
        /// starts at 1.
        /// </summary>
        private string m_ratePlanID = "1";
        private string m_promocode = string.Empty;
        private string m_blockID = innConstants.DefaultIDMinusOneString;
        private string m_RoomSetID = string.Empty;
        private int m_invRate = 1;

        public RoomAssignment()
        {
        }

        public string ArriveDate
        {
            get { return m_ArriveDate; }
            set { m_ArriveDate = value; }
        }

        public string DepartDate
        {
            get { return m_DepartDate; }
            set { m_DepartDate = value; }
        }

        public string roomClassID
        {
            get { return m_roomClassID; }
            set { m_roomClassID = value; }
        }

        public string roomID
        {
            get { return m_roomID; }
            set { m_roomID = value; }
        }

        public string maxAdults
        {
            get { return m_maxAdults; }
            set { m_maxAdults = value; }
        }

        public string maxChildren
        {
            get { return m_maxChildren; }
            set { m_maxChildren = value; }
        }

        /// <summary>
        /// An auto-property with no initializer, so it reads 0 until set.
        /// </summary>
        public int RateOverrideIdV1
        {
            get;
            set;
        }

        public string ReservationID
        {
            get { return m_ReservationID; }
            set { m_ReservationID = value; }
        }

        public string propertyID
        {
            get { return m_propertyID; }
            set { m_propertyID = value; }
        }

        public string propertyName
        {
            get { return m_propertyName; }
            set { m_propertyName = value; }
        }

        public string rateID
        {
            get { return m_rateID; }
            set { m_rateID = value; }
        }

        public string rateName
        {
            get { return m_rateName; }
            set { m_rateName = value; }
        }

        public string rateValue
        {
            get { return m_rateValue; }
            set { m_rateValue = value; }
        }

        public string roomClassName
        {
            get { return m_roomClassName; }
            set { m_roomClassName = value; }
        }

        public string roomDisplayName
        {
            get { return m_roomDisplayName; }
            set { m_roomDisplayName = value; }
        }

        public string dateEffective
        {
            get { return m_dateEffective; }
            set { m_dateEffective = value; }
        }

        public string roomNumber
        {
            get { return m_roomNumber; }
            set { m_roomNumber = value; }
        }

        public string coverage
        {
            get { return m_coverage; }
            set { m_coverage = value; }
        }

        public string reservationName
        {
            get { return m_reservationName; }
            set { m_reservationName = value; }
        }

        public string nights
        {
            get { return m_nights; }
            set { m_nights = value; }
        }

        public string reservationStatus
        {
            get { return m_reservationStatus; }
            set { m_reservationStatus = value; }
        }

        public string group
        {
            get { return m_group; }
            set { m_group = value; }
        }

        public string doNotMOve
        {
            get { return m_doNotMove; }
            set { m_doNotMove = value; }
        }

        public string ConfirmationNo
        {
            get { return m_ConfirmationNo; }
            set { m_ConfirmationNo = value; }
        }

        public string ReservationStartDate
        {
            get { return m_ReservationStartDate; }
            set { m_ReservationStartDate = value; }
        }

        public string TotalNights
        {
            get { return m_TotalNights; }
            set { m_TotalNights = value; }
        }

        public string NonSplit
        {
            get { return m_NonSplit; }
            set { m_NonSplit = value; }
        }

        public string ratePlanID
        {
            get { return m_ratePlanID; }
            set { m_ratePlanID = value; }
        }

        public string promoCode
        {
            get { return m_promocode; }
            set { m_promocode = value; }
        }

        /// <summary>
        /// An empty string is turned into DefaultIDMinusOneString on read and written back to the
        /// field; null is not replaced and is returned as null.
        /// </summary>
        public string BlockID
        {
            get
            {
                if (m_blockID == string.Empty)
                    m_blockID = innConstants.DefaultIDMinusOneString;

                return m_blockID;
            }
            set { m_blockID = value; }
        }

        public string RoomSetID
        {
            get { return m_RoomSetID; }
            set { m_RoomSetID = value; }
        }

        public int DerivedRateID
        {
            get { return m_derivedRateID; }
            set { m_derivedRateID = value; }
        }

        public int InvRate
        {
            get { return m_invRate; }
            set { m_invRate = value; }
        }
        /// <summary>
        /// MemberwiseClone makes a shallow copy of every field. All fields are strings or ints, so
        /// changing a property on the clone does not affect the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
