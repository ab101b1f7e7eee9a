/*
 * Wraps the reservation stored procedures. Most public methods build typed SqlParameters with the
 * helpers at the end of the class, run one procedure, and return a DataSet, DataTable, scalar or
 * nothing. Calls take one of three paths: SqlHelper on ConnInnUtils (set by the one-argument
 * constructor), SqlHelper on a connection the caller passes, or the caller's SqlCommand, whose
 * text and type each call overwrites. Optional values reach the database as null through intOrNull
 * (empty text) and idOrNull (the -1 sentinel), and scalarInt turns a missing lookup result into 0.
 * The availability queries share the list built by getConcurrencyParameters, and withReservation
 * appends the current reservation to it.
 */
using Microsoft.ApplicationBlocks.Data;
using System;
using System.Data;
using System.Data.SqlClient;

namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// Data access for reservations. Methods taking a SqlCommand run on the caller's command, so
    /// they share its connection and any transaction on it. Methods taking a SqlConnection use
    /// that connection. The rest run through SqlHelper on ConnInnUtils.
    /// </summary>
    public class ReservationQueries : innUtilBase
    {

        #region "Constructors"

        /// <summary>
        /// Leaves ConnInnUtils as innUtilBase sets it. Only the SqlCommand overloads and the
        /// methods taking a connection or DataView work without a connection set there; every
        /// method that calls SqlHelper on ConnInnUtils, or goes through scalar or scalarInt, needs
        /// it first.
        /// </summary>
        public ReservationQueries()
        {
        }

        public ReservationQueries(SqlConnection connInnUtils)
        {
            // This connection serves every method without a connection or command argument,
            // including all of the CRS mapping lookups.
            this.ConnInnUtils = connInnUtils;
        }

        #endregion

        #region "Reservation Details"

        /// <summary>
        /// Returns four tables: the reservation, its rooms, mailing and billing, and the parking lot.
        /// </summary>
        public static DataSet LoadResDetail(int resID, SqlConnection connInncenter)
        {
            // The confirmation number goes as innConstants.DefaultIDMinusOne, so from this
            // overload only resID identifies the reservation.
            return LoadResDetail(resID, innConstants.DefaultIDMinusOne, "get_reservation_detail", connInncenter);
        }

        /// <summary>
        /// Same tables as LoadResDetail, cancelled reservations included.
        /// </summary>
        public static DataSet LoadAnyResDetail(int resID, int confirmationNo, SqlConnection connInncenter)
        {
            // Shares the private overload below, which differs only in the procedure name and in
            // passing the caller's confirmationNo through.
            return LoadResDetail(resID, confirmationNo, "get_any_reservation_detail", connInncenter);
        }

        private static DataSet LoadResDetail(int resID, int confirmationNo, string procName, SqlConnection connInncenter)
        {
            // The source ID is always the -1 sentinel here. intParam passes it unchanged, so the
            // procedure receives -1, not null; idOrNull is not applied on this path.
            return SqlHelper.ExecuteDataset(connInncenter, CommandType.StoredProcedure, procName, intParam("@reservationID", resID),
                intParam("@confirmationNumber", confirmationNo), intParam("@sourceID", innConstants.DefaultIDMinusOne));
        }

        /// <summary>
        /// Columns rateplanid, rateplanname and ratePlanDesc.
        /// </summary>
        public static DataSet getRatePlanList(int ratePlanID, int clientID, SqlConnection connInncenter)
        {
            // Both IDs go as given; no -1 or empty value is turned into null here.
            return SqlHelper.ExecuteDataset(connInncenter, CommandType.StoredProcedure, "get_ratePlan_list", intParam("@ratePlanID", ratePlanID), intParam("@clientID", clientID));
        }

        /// <summary>
        /// Saves the reservation on the caller's command and returns its ID, or -1 when the
        /// reservation was changed by someone else since it was loaded (DateLastUpdated).
        /// </summary>
        public int saveReservationDetails(Reservation res, SqlCommand commandObj)
        {
            // Optional IDs held as text pass through intOrNull, and optional int IDs through
            // idOrNull, so empty text and -1 reach the procedure as null. Plain counts and flags
            // such as Adults or IsGroup go unchanged. intOrNull runs Convert.ToInt32, so text such
            // as "abc" in RatePlanID or BlockID throws FormatException while this array is built,
            // before the command is touched. A DateLastUpdated of DateTime.MinValue goes as null;
            // year 1 is outside the range SqlDbType.DateTime accepts.
            SqlParameter[] objParam = new SqlParameter[]
            {
                intParam("@reservationID", res.ReservationID),
                intParam("@clientID", res.InnClientID),
                intParam("@propertyID", res.PropertyID),
                intParam("@sourceID", res.SourceID),
                intParam("@subSourceID", res.SubSourceID),
                intParam("@statusID", intOrNull(res.ReservationStatusValue)),
                stringParam("@guestSalutation", res.GuestSalutation),
                stringParam("@guestFirstName", res.GuestFirstName),
                stringParam("@guestLastName", res.GuestLastName),
                intParam("@frequentGuestID", idOrNull(res.FrequentGuestID)),
                intParam("@accountID", intOrNull(res.AccountID)),
                intParam("@travelAgentID", idOrNull(res.TravelAgentID)),
                intParam("@houseAccountID", idOrNull(res.HouseAccountID)),
                intParam("@gcAccountID", idOrNull(res.GCAccountID)),
                intParam("@gcID", idOrNull(res.GCID)),
                intParam("@numberOfAdults", res.Adults),
                intParam("@numberOfChildren", res.Childern),
                dateParam("@dateStart", res.StartDate),
                dateParam("@dateEnd", res.EndDate),
                stringParam("@earlyCheckOut", res.EarlyCheckout),
                stringParam("@specialInstructions", res.SpecialInstructions),
                new SqlParameter("@useMailingInfo", SqlDbType.Bit) { Value = res.IsUseMailInfoChecked },
                stringParam("@doNotMove", res.DoNotMove),
                new SqlParameter("@isGroup", SqlDbType.Bit) { Value = res.IsGroup },
                new SqlParameter("@taxExempt", SqlDbType.Bit) { Value = res.IsTaxExempt },
                stringParam("@taxExemptID", res.TaxExemptID),
                intParam("@billingTypeID", intOrNull(res.BillingTypeID)),
                stringParam("@billingAccountNumber", res.BillingAccountNumber),
                stringParam("@cclast4digits", res.CCLast4digits),
                stringParam("@dateExpiration", res.BillingCreditCardExpDate),
                stringParam("@cvvCode", res.BillingNotes),
                stringParam("@paymentReferenceID", res.PaymentReferenceID),
                intParam("@marketSegmentValue", res.MarketSegmentValue),
                intParam("@referralsValue", res.ReferralsValue),
                intParam("@ratePlanID", intOrNull(res.RatePlanID)),
                stringParam("@ratePromoCode", res.PromoCode),
                intParam("@blockID", intOrNull(res.BlockID)),
                intParam("@parkingLotID", res.ParkingLotID),
                new SqlParameter("@adhocRateAmount", SqlDbType.Float) { Value = res.AdhocRateAmount },
                intParam("@transferResID", res.TransferReservationID),
                stringParam("@extConfirmationNumber", res.ExtConfirmationNumber),
                stringParam("@contactFirstName", res.ContactFirstName),
                stringParam("@contactLastName", res.ContactLastName),
                stringParam("@mailingSalutation", res.MailingSalutation),
                stringParam("@phoneCountryCode", res.Mailing_phoneCountryCode),
                stringParam("@phoneNumber", res.Mailing_phoneNumber),
                stringParam("@phoneExtension", res.Mailing_phoneExtention),
                stringParam("@altPhoneCountryCode", res.Mailing_altPhonecountryCode),
                stringParam("@altPhoneNumber", res.Mailing_altPhoneNumber),
                stringParam("@altPhoneExtension", res.Mailing_altPhoneExtention),
                stringParam("@faxCountryCode", res.Mailing_faxCountryCode),
                stringParam("@faxNumber", res.Mailing_faxNumber),
                stringParam("@faxExtension", res.Mailing_faxExtention),
                stringParam("@email", res.MailingEmail),
                stringParam("@address1", res.MailingAddress1),
                stringParam("@address2", res.MailingAddress2),
                stringParam("@address3", res.MailingAddress3),
                stringParam("@city", res.MailingCity),
                intParam("@territoryID", intOrNull(res.MailingTerritoryId)),
                intParam("@countryID", intOrNull(res.MailingCountryID)),
                stringParam("@postalCode", res.MailingPostalCode),
                stringParam("@billingFirstName", res.Billing_FirstName),
                stringParam("@billingLastName", res.Billing_LastName),
                stringParam("@billingSalutation", res.BillingSalutation),
                stringParam("@billingPhoneCountryCode", res.Billing_phoneCountryCode),
                stringParam("@billingPhoneNumber", res.Billing_phoneNumber),
                stringParam("@billingPhoneExtension", res.Billing_phoneExtention),
                stringParam("@billingAltPhoneCountryCode", res.Billing_altPhonecountryCode),
                stringParam("@billingAltPhoneNumber", res.Billing_altPhoneNumber),
                stringParam("@billingAltPhoneExtension", res.Billing_altPhoneExtention),
                stringParam("@billingFaxCountryCode", res.Billing_faxCountryCode),
                stringParam("@billingFaxNumber", res.Billing_faxNumber),
                stringParam("@billingFaxExtension", res.Billing_faxExtention),
                stringParam("@billingEmail", res.BillingEmail),
                stringParam("@billingAddress1", res.BillingAddress1),
                stringParam("@billingAddress2", res.BillingAddress2),
                stringParam("@billingAddress3", res.BillingAddress3),
                stringParam("@billingCity", res.BillingCity),
                intParam("@billingTerritoryID", intOrNull(res.BillingTerritoryId)),
                intParam("@billingCountryID", intOrNull(res.BillingCountryID)),
                stringParam("@billingPostalCode", res.BillingPostalCode),
                intParam("@userUpdate", res.UserUpdate),
                dateParam("@dateLastUpdated", res.DateLastUpdated == DateTime.MinValue ? (object)DBNull.Value : res.DateLastUpdated)
            };

            // The caller's command may have run another procedure just before, so its text and
            // type are set here. It keeps its connection and any transaction, so the save joins
            // the caller's unit of work.
            commandObj.CommandText = "save_reservation_detail";
            commandObj.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(objParam, commandObj);
            // The procedure's first column of the first row is the result. Convert.ToInt32 turns a
            // missing row (null) into 0 and throws InvalidCastException on DBNull, so callers only
            // see -1 when the procedure returns it.
            return Convert.ToInt32(commandObj.ExecuteScalar());
        }

        /// <summary>
        /// Returns the raw scalar, which can be null or DBNull when no confirmation number exists;
        /// the caller converts it. Unlike the next overload, it runs on ConnInnUtils, outside any
        /// transaction of the caller.
        /// </summary>
        public object getConfirmationNo(int reservationID)
        {
            return SqlHelper.ExecuteScalar(ConnInnUtils, CommandType.StoredProcedure, "get_reservation_confirmationNo",
                intParam("@reservationID", reservationID));
        }

        public int getConfirmationNo(int reservationID, SqlCommand commandObj)
        {
            // Runs on the caller's command. A missing row converts to 0, and a DBNull result
            // throws InvalidCastException.
            return Convert.ToInt32(executeScalar("get_reservation_confirmationNo", commandObj, intParam("@reservationID", reservationID)));
        }

        public DataSet getReservationInformation(int reservationID)
        {
            // Returns every table the procedure selects; callers pick tables by position.
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_reservation_information",
                intParam("@reservationID", reservationID));
        }

        /// <summary>
        /// Writes pStatusID for the excluded dates, the same procedure as
        /// Reservation.excludeRoomsForReservation.
        /// </summary>
        public void excludeRoomsForReservation(int pReservationID, string strSelectedExcludedRoom, int pStatusID, int pUserID, SqlCommand commandObj)
        {
            // The selected dates travel as one text value typed VarChar, not NVarChar as
            // stringParam would send it, so the procedure itself splits or parses the text.
            executeNonQuery("update_reservation_status", commandObj, intParam("@reservationID", pReservationID), intParam("@statusID", pStatusID),
                new SqlParameter("@dateEffective", SqlDbType.VarChar) { Value = strSelectedExcludedRoom }, intParam("@userID", pUserID));
        }

        public void deleteRoomsForThisReservation(int reservationID, SqlCommand commandObj)
        {
            // Runs on the caller's command, so the delete rolls back with the caller's transaction
            // when there is one.
            executeNonQuery("delete_room_details", commandObj, intParam("@reservationID", reservationID));
        }

        #endregion

        #region "Status"

        /// <summary>
        /// Runs on ConnInnUtils and commits on its own; the overload below takes the caller's
        /// command for use inside a transaction.
        /// </summary>
        public void changeReservationStatusValue(int pReservationID, int pStatusValue, int userID)
        {
            // Both overloads build their parameters through statusParameters, so the two paths
            // send the same three values.
            SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "change_reservation_status", statusParameters(pReservationID, pStatusValue, userID));
        }

        /// <summary>
        /// Same procedure and parameters as changeReservationStatusValue, but on the caller's
        /// command and transaction.
        /// </summary>
        public void changeReservationStatus(int pReservationID, int pStatusID, int pUserID, SqlCommand commandObj)
        {
            executeNonQuery("change_reservation_status", commandObj, statusParameters(pReservationID, pStatusID, pUserID));
        }

        /// <summary>
        /// Runs on ConnInnUtils and is not part of any transaction the caller holds.
        /// </summary>
        public void changeReservationStatusAndCreditLimitValue(int pReservationID, int pStatusValue, int userID, double creditLimit)
        {
            SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "change_reservation_status_creditLimit", statusParameters(pReservationID, pStatusValue, userID, creditLimit));
        }

        /// <summary>
        /// The command overload of the method above, sending the same four parameters.
        /// </summary>
        public void changeReservationStatusAndCreditLimitValue(int pReservationID, int pStatusValue, int userID, double creditLimit, SqlCommand commandObj)
        {
            executeNonQuery("change_reservation_status_creditLimit", commandObj, statusParameters(pReservationID, pStatusValue, userID, creditLimit));
        }

        private static SqlParameter[] statusParameters(int pReservationID, int pStatusID, int pUserID)
        {
            return new SqlParameter[] { intParam("@reservationID", pReservationID), intParam("@statusID", pStatusID), intParam("@userID", pUserID) };
        }

        private static SqlParameter[] statusParameters(int pReservationID, int pStatusID, int pUserID, double creditLimit)
        {
            return new SqlParameter[] { intParam("@reservationID", pReservationID), intParam("@statusID", pStatusID), intParam("@userID", pUserID),
                new SqlParameter("@creditLimit", SqlDbType.Float) { Value = creditLimit } };
        }

        /// <summary>
        /// Runs on the caller's command, so the room status change commits or rolls back with the
        /// rest of the room change.
        /// </summary>
        public void setRoomStatusDirtyOnRoomChange(int roomID, int userID, SqlCommand commandObj)
        {
            // Both IDs go unchanged; a -1 is not turned into null here.
            executeNonQuery("update_room_status_dirty", commandObj, intParam("@roomID", roomID), intParam("@userID", userID));
        }

        /// <summary>
        /// Runs on the caller's command. A missing row converts to 0; a DBNull result throws
        /// InvalidCastException.
        /// </summary>
        public int getDefaultStatusValue(int pSourceID, int pPropertyID, SqlCommand commandObj)
        {
            // Same procedure as the SqlConnection overload below; only the transport differs.
            return Convert.ToInt32(executeScalar("get_default_reservation_status", commandObj, intParam("@sourceID", pSourceID), intParam("@propertyID", pPropertyID)));
        }

        /// <summary>
        /// Runs on the caller's connection rather than ConnInnUtils, so it can be used before this
        /// object has a connection set.
        /// </summary>
        public int getDefaultStatusValue(int pSourceID, int pPropertyID, SqlConnection pConnection)
        {
            // Null becomes 0 and DBNull throws, as in the command overload.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(pConnection, CommandType.StoredProcedure, "get_default_reservation_status",
                intParam("@sourceID", pSourceID), intParam("@propertyID", pPropertyID)));
        }

        /// <summary>
        /// Posts the reservation's folios at check out; isConfirm 1 confirms the transfer item.
        /// </summary>
        public void postFoliosOnCheckOut(int reservationID, int userID, Guid autotransferFItemID, int isConfirm)
        {
            // Runs on ConnInnUtils outside any caller transaction. isConfirm is sent as an int,
            // not a Bit, and the transfer item Guid goes unchanged even when it is Guid.Empty.
            SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "post_folios_on_checkout",
                intParam("@reservationID", reservationID), intParam("@userID", userID),
                new SqlParameter("@transferItemID", SqlDbType.UniqueIdentifier) { Value = autotransferFItemID },
                intParam("@isConfirm", isConfirm));
        }

        #endregion

        #region "Tax Exemption"

        /// <summary>
        /// Runs on the connection the caller passes. isUpdateFolio is sent as an int flag, not as a
        /// Bit.
        /// </summary>
        public void setExemption(int reservationID, int isUpdateFolio, DateTime exemptFrom, DateTime exemptTo, DateTime currentDate, SqlConnection conInnCenter)
        {
            // The three dates go as SqlDbType.DateTime, so a value outside its range, such as
            // DateTime.MinValue, throws before the procedure runs.
            SqlHelper.ExecuteNonQuery(conInnCenter, CommandType.StoredProcedure, "set_reservation_exemption",
                intParam("@reservationID", reservationID), intParam("@isUpdateFolio", isUpdateFolio),
                dateParam("@exemptFrom", exemptFrom), dateParam("@exemptTo", exemptTo), dateParam("@currentDate", currentDate));
        }

        /// <summary>
        /// Takes the same reservation and date range as setExemption, so callers can read the
        /// affected folio items before or after setting the exemption.
        /// </summary>
        public DataSet getFolioItemsForExemption(int reservationID, DateTime exemptFrom, DateTime exemptTo, SqlConnection conInnCenter)
        {
            return SqlHelper.ExecuteDataset(conInnCenter, CommandType.StoredProcedure, "get_folioItems_for_exemption",
                intParam("@reservationID", reservationID), dateParam("@exemptFrom", exemptFrom), dateParam("@exemptTo", exemptTo));
        }

        #endregion

        #region "Property and Rooms"

        /// <summary>
        /// The property row; callers read assignRoomsAutomatic and UseRoomNumbers from it.
        /// </summary>
        public DataSet getPropertyDetails(int propertyID)
        {
            // Returns the whole DataSet; callers read the flags from its first table.
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_property_detail", intParam("@PropertyID", propertyID));
        }

        /// <summary>
        /// True when the room belongs to a syndicate that has it for some of the dates.
        /// </summary>
        public bool checkSyndicateRooms(DateTime dateStart, DateTime dateEnd, int pRoomID)
        {
            // The scalar is read as a count. A missing row converts to 0, giving false; a DBNull
            // result throws InvalidCastException.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(ConnInnUtils, CommandType.StoredProcedure, "check_syndicate_rooms",
                dateParam("@dateStart", dateStart), dateParam("@dateEnd", dateEnd), intParam("@roomID", pRoomID))) > 0;
        }

        /// <summary>
        /// The overload without an argument sends the -1 sentinel as the property ID, as a number
        /// and not as null.
        /// </summary>
        public DataSet GetRoomClassForAllProperty()
        {
            return GetRoomClassForAllProperty(innConstants.DefaultIDMinusOne);
        }

        public DataSet GetRoomClassForAllProperty(int propertyID)
        {
            // The property ID goes unchanged; idOrNull is not applied here.
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_roomClass_allProperty", intParam("@propertyID", propertyID));
        }

        /// <summary>
        /// The interface value mapped to a room (for example the PBX room number); 0 when none.
        /// </summary>
        public int GetInterfaceMappingValue(int propertyID, int referenceID, int interfaceMapType, int roomMappingType)
        {
            // All four IDs are sent unchanged.
            object value = SqlHelper.ExecuteScalar(ConnInnUtils, CommandType.StoredProcedure, "get_interface_mapping_value",
                intParam("@propertyID", propertyID), intParam("@referenceID", referenceID),
                intParam("@interfaceMapTypeID", interfaceMapType), intParam("@mappingTypeID", roomMappingType));
            // Both a missing row and a DBNull value give 0. A caller cannot tell these apart from
            // a mapping whose stored value is 0.
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }

        /// <summary>
        /// Runs on the connection the caller passes. keyParameters builds the same four parameters
        /// for this read and for the delete below, so both address the same key record.
        /// </summary>
        public DataSet getKeyInformation(string pToStationNumber, string pTerminalNumber, int pPropertyID, SqlConnection pConnection, int keyLink)
        {
            // Returns the full DataSet; callers read it by table position.
            return SqlHelper.ExecuteDataset(pConnection, CommandType.StoredProcedure, "get_key_information", keyParameters(pToStationNumber, pTerminalNumber, pPropertyID, keyLink));
        }

        /// <summary>
        /// Deletes through the caller's connection; there is no command overload, so the delete
        /// cannot join a caller's transaction.
        /// </summary>
        public void removeKeyInformation(string pToStationNumber, string pTerminalNumber, int pPropertyID, SqlConnection pConnection, int keyLink)
        {
            // Uses the same parameter set as getKeyInformation.
            SqlHelper.ExecuteNonQuery(pConnection, CommandType.StoredProcedure, "delete_key_information", keyParameters(pToStationNumber, pTerminalNumber, pPropertyID, keyLink));
        }

        /// <summary>
        /// Both station and terminal numbers go as NVarChar; a null value becomes DBNull through
        /// stringParam.
        /// </summary>
        private static SqlParameter[] keyParameters(string pToStationNumber, string pTerminalNumber, int pPropertyID, int keyLink)
        {
            // The keyLink value goes as a plain int, with no sentinel handling.
            return new SqlParameter[] { stringParam("@toStationNumber", pToStationNumber), stringParam("@terminalNumber", pTerminalNumber),
                intParam("@propertyID", pPropertyID), intParam("@keyLink", keyLink) };
        }

        #endregion

        #region "Availability"

        /// <summary>
        /// Parameters of the availability queries, in the order the callers pass them. The values
        /// come as text; an empty number is sent as null.
        /// </summary>
        public static SqlParameter[] getConcurrencyParameters(string pAdults, string pChildren, string pStartDate, string pEndDate, string pSourceID,
            string pTownID, string pClientID, string pPropertyID, string pRoomClassID, string pRoomID, string pIsHouseIgnored,
            string pIsOverbookIgnored, string pAssignRoom, string pReservationID, string pQueryType, string pRatePlanID, string pPromoCode)
        {
            // Forwards every argument unchanged and adds innConstants.DefaultIDMinusOneString as
            // the block ID, which goes through intOrNull like the other ID texts.
            return getConcurrencyParameters(pAdults, pChildren, pStartDate, pEndDate, pSourceID, pTownID, pClientID, pPropertyID, pRoomClassID, pRoomID,
                pIsHouseIgnored, pIsOverbookIgnored, pAssignRoom, pReservationID, pQueryType, pRatePlanID, pPromoCode, innConstants.DefaultIDMinusOneString);
        }

        public static SqlParameter[] getConcurrencyParameters(string pAdults, string pChildren, string pStartDate, string pEndDate, string pSourceID,
            string pTownID, string pClientID, string pPropertyID, string pRoomClassID, string pRoomID, string pIsHouseIgnored,
            string pIsOverbookIgnored, string pAssignRoom, string pReservationID, string pQueryType, string pRatePlanID, string pPromoCode, string pBlockID)
        {
            // Conversions happen while the array is built, so bad input throws here.
            // Convert.ToDateTime throws FormatException on empty text, and Convert.ToBoolean
            // accepts "True" or "False" in any case but throws on "1". pRoomClassID goes as text
            // through stringParam, so null becomes DBNull but empty text stays empty rather than
            // null.
            return new SqlParameter[]
            {
                intParam("@adults", intOrNull(pAdults)),
                // An empty children value counts as 0.
                intParam("@children", string.IsNullOrEmpty(pChildren) ? 0 : Convert.ToInt32(pChildren)),
                dateParam("@dateStart", Convert.ToDateTime(pStartDate)),
                dateParam("@dateEnd", Convert.ToDateTime(pEndDate)),
                intParam("@sourceID", intOrNull(pSourceID)),
                intParam("@townID", intOrNull(pTownID)),
                intParam("@clientID", intOrNull(pClientID)),
                intParam("@propertyID", intOrNull(pPropertyID)),
                stringParam("@roomClassID", pRoomClassID),
                intParam("@roomID", intOrNull(pRoomID)),
                new SqlParameter("@isHouseIgnored", SqlDbType.Bit) { Value = Convert.ToBoolean(pIsHouseIgnored) },
                new SqlParameter("@isOverbookIgnored", SqlDbType.Bit) { Value = Convert.ToBoolean(pIsOverbookIgnored) },
                intParam("@assignRoom", intOrNull(pAssignRoom)),
                intParam("@reservationID", intOrNull(pReservationID)),
                intParam("@queryType", intOrNull(pQueryType)),
                intParam("@ratePlanID", intOrNull(pRatePlanID)),
                // An empty promo code is sent as null, as in the rate lookups.
                stringParam("@ratePromoCode", string.IsNullOrEmpty(pPromoCode) ? null : pPromoCode),
                intParam("@blockID", intOrNull(pBlockID))
            };
        }

        /// <summary>
        /// Rooms free for the whole date range; the rooms of pReservationID count as free.
        /// </summary>
        public static DataTable GetCommonlyAvailableRoomsForThatDateRange(SqlParameter[] concurrencyParameters, int pReservationID, SqlConnection connInncenter)
        {
            // Static: runs on the caller's connection. withReservation builds a new array, so the
            // caller's concurrencyParameters array keeps its length for the next query.
            return SqlHelper.ExecuteDataset(connInncenter, CommandType.StoredProcedure, "get_commonly_available_rooms",
                withReservation(concurrencyParameters, pReservationID)).Tables[0];
        }

        public DataTable GetCommonlyAvailableRoomsForThatDateRange(SqlParameter[] concurrencyParameters, int pReservationID, SqlCommand commandObj)
        {
            // Same procedure as the static overload, on the caller's command and transaction.
            return executeTable("get_commonly_available_rooms", commandObj, withReservation(concurrencyParameters, pReservationID));
        }

        /// <summary>
        /// Rooms free on each night of the range, one row per room and night (column iday).
        /// </summary>
        public DataTable GetAvaliableRoomsForEachDay(SqlParameter[] concurrencyParameters, int pReservationID)
        {
            // Runs on ConnInnUtils and returns only the first table of the result.
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_available_rooms_for_each_day",
                withReservation(concurrencyParameters, pReservationID)).Tables[0];
        }

        public DataTable GetAvaliableRoomsForEachDay(SqlParameter[] concurrencyParameters, int pReservationID, SqlCommand commandObj)
        {
            // Reads through executeTable, which closes its reader before returning, so the caller
            // can run the next command on the same connection.
            return executeTable("get_available_rooms_for_each_day", commandObj, withReservation(concurrencyParameters, pReservationID));
        }

        private static SqlParameter[] withReservation(SqlParameter[] concurrencyParameters, int pReservationID)
        {
            // A new array one longer than the input; the input array itself is not resized or
            // changed.
            SqlParameter[] parms = new SqlParameter[concurrencyParameters.Length + 1];
            // The copy takes the same SqlParameter objects, not clones of them.
            concurrencyParameters.CopyTo(parms, 0);
            // The reservation ID goes unchanged; a -1 is sent as -1, not as null.
            parms[concurrencyParameters.Length] = intParam("@currentReservationID", pReservationID);
            // Callers pass this array straight to the procedure.
            return parms;
        }

        /// <summary>
        /// The derived rate of one rate period as text; empty when there is none.
        /// </summary>
        public string GetRevisedDerivedRate(string clientID, string propertyID, int roomClassID, int sourceID, DateTime dateStart, DateTime dateEnd,
            int adults, int children, string promoCode, int derivedRateID, SqlConnection connInncenter)
        {
            // Convert.ToString turns both a null result and DBNull into an empty string, which is
            // how "no derived rate" reaches the caller. clientID and propertyID are text and pass
            // through intOrNull, so empty text goes as null.
            return Convert.ToString(SqlHelper.ExecuteScalar(connInncenter, CommandType.StoredProcedure, "get_revised_derived_rate",
                intParam("@clientID", intOrNull(clientID)), intParam("@propertyID", intOrNull(propertyID)),
                intParam("@roomClassID", roomClassID), intParam("@sourceID", sourceID),
                dateParam("@dateStart", dateStart), dateParam("@dateEnd", dateEnd),
                intParam("@adults", adults), intParam("@children", children),
                stringParam("@ratePromoCode", string.IsNullOrEmpty(promoCode) ? null : promoCode),
                intParam("@derivedRateID", derivedRateID)));
        }

        /// <summary>
        /// A table with the view's columns and its rows in the view's order (sort and filter).
        /// </summary>
        public static DataTable CreateTable(DataView dv)
        {
            // Clone copies the columns and constraints but no rows.
            DataTable dt = dv.Table.Clone();
            // Enumerating the view yields only the rows its filter keeps, in its sort order. For
            // example, a view that keeps 2 of 5 rows, sorted descending, gives a table with those
            // 2 rows in that order.
            foreach (DataRowView drv in dv)
            {
                // ImportRow copies the row's values and its row state into the new table, leaving
                // the source table unchanged.
                dt.ImportRow(drv.Row);
            }
            // The result is detached from the view; later changes to the view or its table do not
            // reach it.
            return dt;
        }

        #endregion

        #region "CRS Mapping"

        /// <summary>
        /// Returns 0 through scalarInt when the CRS name has no mapping.
        /// </summary>
        public int getInnCenterCrsId(string pCRSName)
        {
            // The name goes as NVarChar; a null name is sent as DBNull.
            return scalarInt("get_innCenterCrsId", stringParam("@crsName", pCRSName));
        }

        /// <summary>
        /// Returns 0 when the CRS card type has no mapping for the client.
        /// </summary>
        public int getInnCenterCrsCCTypeId(int pCRSId, int pClientID, string pCRSCCTypeName)
        {
            // All three values identify one mapping row; only the name is text.
            return scalarInt("get_innCenterCCTypeId_crsCCType", intParam("@crsID", pCRSId), intParam("@clientID", pClientID), stringParam("@crsCCTypeName", pCRSCCTypeName));
        }

        /// <summary>
        /// Returns text, not a number: a missing mapping gives an empty string through
        /// Convert.ToString.
        /// </summary>
        public string getinnCenterRatePlanListValueByCrsRatePlanCode(int pCRSId, string pRatePlanCode, int pClientID)
        {
            // Uses scalar rather than scalarInt, so the value is not converted to an int.
            return Convert.ToString(scalar("get_innCenterRatePlan_crsRatePlanCode", intParam("@crsID", pCRSId), stringParam("@crsRatePlanCode", pRatePlanCode), intParam("@clientID", pClientID)));
        }

        /// <summary>
        /// The property ID arrives as text and goes through intOrNull, so empty text queries with a
        /// null property.
        /// </summary>
        public int getinnCenterRoomClassIdByCrsRoomTypeCode(int pCRSId, string pRoomTypeCode, string pPropertyID)
        {
            // Returns 0 when the room type code is not mapped.
            return scalarInt("get_innCenterRoomClassId_crsRoomTypeCode", intParam("@crsID", pCRSId), stringParam("@crsRoomTypeCode", pRoomTypeCode), intParam("@propertyID", intOrNull(pPropertyID)));
        }

        /// <summary>
        /// Returns the raw scalar, which may be null or DBNull; callers convert it themselves.
        /// </summary>
        public object getCrsRoomTypeCodeByinnCenterRoomClassId(int pCRSId, string pRoomClassID, string pPropertyID)
        {
            // Both ID texts go through intOrNull, so non-numeric text throws FormatException
            // before the query.
            return scalar("get_crsRoomTypeCode_innCenterRoomClassId", intParam("@crsID", pCRSId), intParam("@roomClassID", intOrNull(pRoomClassID)), intParam("@propertyID", intOrNull(pPropertyID)));
        }

        /// <summary>
        /// Returns 0 when the status code is not mapped.
        /// </summary>
        public int getinnCenterResStatusIdByCrsResStatusId(int pCRSId, string pCRSStatusCode)
        {
            // The status code goes as text, unchanged.
            return scalarInt("get_innCenterResStatusId_crsResStatus", intParam("@crsID", pCRSId), stringParam("@crsStatusCode", pCRSStatusCode));
        }

        /// <summary>
        /// The CRS source ID goes as text even though the result is an int ID.
        /// </summary>
        public int getinnCenterSourceIdByCrsSourceId(int pCRSId, string pCRSSourceID, int pClientID)
        {
            // A missing mapping gives 0.
            return scalarInt("get_innCenterSourceId_crsSourceId", intParam("@crsID", pCRSId), stringParam("@crsSourceID", pCRSSourceID), intParam("@clientID", pClientID));
        }

        /// <summary>
        /// Returns 0 when the CRS property ID is unknown.
        /// </summary>
        public int GetPropertyIdInfo(int pCRSId, string pCRSPropertyId)
        {
            // The CRS property ID goes as NVarChar.
            return scalarInt("get_innCenterPropertyId_crsPropertyId", intParam("@crsID", pCRSId), stringParam("@crsPropertyID", pCRSPropertyId));
        }

        /// <summary>
        /// Returns 0 for an unmapped chain code.
        /// </summary>
        public int GetListIdInfoBasedonCrsChainCode(int pCRSId, string pCRSChainCode)
        {
            // Same lookup shape as GetListIdInfoBasedonOrigionCode, against a different procedure.
            return scalarInt("get_innCenterListId_crsChainCode", intParam("@crsID", pCRSId), stringParam("@crsChainCode", pCRSChainCode));
        }

        /// <summary>
        /// Returns 0 for an unmapped origin code.
        /// </summary>
        public int GetListIdInfoBasedonOrigionCode(int pCRSId, string pOrigionCode)
        {
            // The origin code goes as text.
            return scalarInt("get_innCenterListId_crsOriginCode", intParam("@crsID", pCRSId), stringParam("@crsOriginCode", pOrigionCode));
        }

        /// <summary>
        /// Returns 0 when no reservation carries that external confirmation number for the CRS
        /// property.
        /// </summary>
        public int getReservationIdBasedOnCRSPropertyIdAndExtConfirmationNo(string pExtConfirmationNo, string pCRSPropertyId)
        {
            // Both values go as NVarChar.
            return scalarInt("get_reservationId_crsPropertyId_extConfirmationNo", stringParam("@extConfirmationNumber", pExtConfirmationNo), stringParam("@crsPropertyID", pCRSPropertyId));
        }

        /// <summary>
        /// Returns 0 when no ledger account has that name for the property and client.
        /// </summary>
        public int getLedgerAccountIdBasedOnCRSPropertyIdAndLegerAccountName(int pPropertyID, int pClientID, string pLedgerAccountName)
        {
            // The two IDs go unchanged; only the name is text.
            return scalarInt("get_ledgerAccountId_ledgerAccountName", intParam("@propertyID", pPropertyID), intParam("@clientID", pClientID), stringParam("@ledgerAccountName", pLedgerAccountName));
        }

        /// <summary>
        /// The property row read by position: column 1 is the name and column 11 the client ID.
        /// </summary>
        public DataTable getPropertyInfoByPropertyID(int pPropertyID)
        {
            // Returns only the first table of the result.
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_property_Info", intParam("@propertyID", pPropertyID)).Tables[0];
        }

        public DataTable getStateIdAndCountryIdBasedOnState(string pState)
        {
            // Returns the first table, carrying both IDs for the state text.
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_stateId_countryId_byState", stringParam("@state", pState)).Tables[0];
        }

        public object getStateIdBasedOnState(string pState)
        {
            // Returns the raw scalar; a state with no match gives null or DBNull for the caller to
            // handle.
            return scalar("get_stateId_byState", stringParam("@state", pState));
        }

        public object getCountryIdBasedOnState(string pState)
        {
            // Raw scalar, as in getStateIdBasedOnState.
            return scalar("get_countryId_byState", stringParam("@state", pState));
        }

        public object getCountryIdInfoBasedonCountry(string pCountry)
        {
            // Raw scalar; the country text goes as NVarChar.
            return scalar("get_countryId_byCountry", stringParam("@country", pCountry));
        }

        public string getCountryNameBasedonCountryId(string pCountryId)
        {
            // The ID text goes through intOrNull, so empty text queries with null.
            // Convert.ToString makes a missing name an empty string.
            return Convert.ToString(scalar("get_countryName_byCountryId", intParam("@countryID", intOrNull(pCountryId))));
        }

        #endregion

        #region "Lists and Reports"

        public DataSet fillReservationList(Reservations reservations)
        {
            // All five list and report methods send the same parameters from getListParameters and
            // differ only in the procedure name.
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_reservation_list", getListParameters(reservations));
        }

        public DataSet fillReservationListWithRevenue(Reservations reservations)
        {
            // Same filters as fillReservationList.
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_reservation_list_withRevenue", getListParameters(reservations));
        }

        public DataSet fillDetailedReservationList(Reservations reservations)
        {
            // Same filters as fillReservationList.
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_reservation_list_detailed", getListParameters(reservations));
        }

        public DataSet getGuestReport(Reservations reservations)
        {
            // Same filters as fillReservationList.
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_guest_report", getListParameters(reservations));
        }

        public DataSet getDefaultTemplateGuestReport(Reservations reservations)
        {
            // Same filters as fillReservationList.
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_guest_report_defaultTemplate", getListParameters(reservations));
        }

        /// <summary>
        /// Every filter of the Reservations parameter holder; -1 and empty mean "any".
        /// </summary>
        private static SqlParameter[] getListParameters(Reservations r)
        {
            // Values go as the holder has them: intParam sends a -1 as -1, not null. stringParam
            // sends null as DBNull but empty text unchanged, so the procedure must treat both -1
            // and empty text itself. Dates travel here as text, not as DateTime.
            return new SqlParameter[]
            {
                intParam("@reservationID", r.ReservationID), stringParam("@confirmationNumber", r.ConfirmationNumber),
                intParam("@statusID", r.StatusID), intParam("@townID", r.TownID), intParam("@clientID", r.ResClientID),
                intParam("@propertyID", r.PropertyID), intParam("@roomClassID", r.RoomClassID),
                stringParam("@dateStart", r.DateStart), stringParam("@dateEnd", r.DateEnd),
                stringParam("@dateStartBooked", r.DateStartBooked), stringParam("@dateEndBooked", r.DateEndBooked),
                intParam("@accountID", r.AccountID), stringParam("@queueDate", r.QueueDate), intParam("@queueValue", r.QueueValue),
                stringParam("@guestName", r.GuestName), stringParam("@guestFirstName", r.GuestFirstName), stringParam("@guestLastName", r.GuestLastName),
                stringParam("@accountName", r.AccountName), stringParam("@accountNumber", r.AccountNumber),
                stringParam("@roomNo", r.RoomNo), intParam("@roomNumber", r.RoomNumber), stringParam("@ccNo", r.CreditCardNo),
                intParam("@searchType", r.SearchType), intParam("@sourceID", r.SourceID), stringParam("@resRptOption", r.ResRptOption),
                intParam("@includeTax", r.IncludeTax), intParam("@displayPending", r.DisplayPending),
                intParam("@includePendingTotal", r.IncludePendIngTotal), intParam("@displayVoid", r.DisplayVoid),
                intParam("@displayAuthorizations", r.DisplayAuthorizations), intParam("@reportFolioID", r.ReportFolioID),
                intParam("@marketSegment", r.MarketingSegment), intParam("@referrals", r.Referrals), intParam("@taxExempt", r.TaxExempt),
                stringParam("@reservationIDs", r.ReservationIDs), stringParam("@documentContent", r.DocumentContent),
                intParam("@clientTypeID", r.ClientTypeID), stringParam("@ratePromoCode", r.PromoCode),
                new SqlParameter("@isCancelled", SqlDbType.Bit) { Value = r.IsCancelled },
                new SqlParameter("@isFromCheckIn", SqlDbType.Bit) { Value = r.IsFromCheckIn },
                new SqlParameter("@isBlockedReservation", SqlDbType.Bit) { Value = r.BlockedReservation },
                intParam("@countryID", r.CountryID), intParam("@stateID", r.StateID), intParam("@ratePlanID", r.RatePlanID),
                new SqlParameter("@combine", SqlDbType.Bit) { Value = r.Combine },
                new SqlParameter("@includeRoomMoves", SqlDbType.Bit) { Value = r.IncludeRoomMoves },
                stringParam("@phoneNo", r.PhoneNo), stringParam("@emailID", r.EmailID)
            };
        }

        #endregion

        #region "Helpers"

        /// <summary>
        /// Takes object so callers can pass either a number or DBNull from intOrNull or idOrNull;
        /// the value is not checked or converted.
        /// </summary>
        private static SqlParameter intParam(string name, object value)
        {
            return new SqlParameter(name, SqlDbType.Int) { Value = value };
        }

        /// <summary>
        /// Only null is turned into DBNull; empty text is sent as empty text.
        /// </summary>
        private static SqlParameter stringParam(string name, string value)
        {
            // The cast to object lets ?? choose between the string and DBNull.
            return new SqlParameter(name, SqlDbType.NVarChar) { Value = (object)value ?? DBNull.Value };
        }

        private static SqlParameter dateParam(string name, object value)
        {
            // Takes object so saveReservationDetails can pass DBNull for an unset DateLastUpdated.
            return new SqlParameter(name, SqlDbType.DateTime) { Value = value };
        }

        /// <summary>
        /// An empty or null text is sent as null, otherwise the number it holds.
        /// </summary>
        private static object intOrNull(string value)
        {
            // For example, "12" gives 12 and "" or null gives DBNull, but " " or "abc" throws
            // FormatException from Convert.ToInt32.
            return string.IsNullOrEmpty(value) ? (object)DBNull.Value : Convert.ToInt32(value);
        }

        /// <summary>
        /// The -1 sentinel of optional IDs is sent as null.
        /// </summary>
        private static object idOrNull(int value)
        {
            // For example, -1 gives DBNull, while 0 and any other number go unchanged.
            return value == innConstants.DefaultIDMinusOne ? (object)DBNull.Value : value;
        }

        private object scalar(string procName, params SqlParameter[] parms)
        {
            // Runs on ConnInnUtils, so it needs the connection set by the one-argument
            // constructor.
            return SqlHelper.ExecuteScalar(ConnInnUtils, CommandType.StoredProcedure, procName, parms);
        }

        /// <summary>
        /// No row or a null result gives 0, the "not mapped" value the callers test for.
        /// </summary>
        private int scalarInt(string procName, params SqlParameter[] parms)
        {
            // Goes through scalar, so it also runs on ConnInnUtils.
            object value = scalar(procName, parms);
            // Both a missing row (null) and DBNull give innConstants.DEFAULTIDZERO; any other
            // value is converted and throws if it is not numeric.
            return value == null || value == DBNull.Value ? innConstants.DEFAULTIDZERO : Convert.ToInt32(value);
        }

        private object executeScalar(string procName, SqlCommand commandObj, params SqlParameter[] parms)
        {
            // Overwrites the text and type left by any earlier call on the same command.
            commandObj.CommandText = procName;
            commandObj.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(parms, commandObj);
            // Returns the raw scalar; callers choose how to treat null and DBNull.
            return commandObj.ExecuteScalar();
        }

        private void executeNonQuery(string procName, SqlCommand commandObj, params SqlParameter[] parms)
        {
            // Same setup as executeScalar, for procedures whose result is not read.
            commandObj.CommandText = procName;
            commandObj.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(parms, commandObj);
            // The affected row count is discarded.
            commandObj.ExecuteNonQuery();
        }

        private DataTable executeTable(string procName, SqlCommand commandObj, params SqlParameter[] parms)
        {
            // Same setup as executeScalar.
            commandObj.CommandText = procName;
            commandObj.CommandType = CommandType.StoredProcedure;
            setParametersToSqlCommand(parms, commandObj);
            // The new table takes its columns from the reader's schema.
            DataTable dt = new DataTable();
            // The using block closes the reader before returning. While a reader stays open, the
            // connection cannot run another command unless multiple active result sets are
            // enabled.
            using (SqlDataReader reader = commandObj.ExecuteReader())
            {
                // DataTable.Load reads the first result set into the table and advances the reader
                // past it.
                dt.Load(reader);
            }
            // Any further result sets the procedure returns are not read into this table.
            return dt;
        }

        #endregion
    }
}
