/*
 * Turns POS device events into folio postings for a property. PosRelatedEvents parses the event
 * payload into a Hashtable and resolves a room ID and a charge caption from interface mappings. It
 * then stores header or detail rows through stored procedures. When the ending sequence number
 * arrives, createFolioItemForPos reads the stored rows back and finds a reservation folio, an
 * account folio or the unassigned-postings house account. It adds a charge item, with
 * sub-transactions for POS code "8", recalculates taxes and saves inside the posBaseObj
 * transaction, then marks the rows and publishes a folio event. An Accepted or Denied XML response
 * then goes to the property's IP address, or to a queue if that call fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security;
using System.Text;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// The instance is stateful: the string constructor sets up the shared connection and
    /// transaction helper, and each PosRelatedEvents call replaces objProp before any other method
    /// reads it.
    /// </summary>
    public class POSAdapter
    {
        #region Instance Variables

        /// <summary>
        /// Transaction wrapper for the folio save: createFolioItemForPos calls StartInnTran, passes
        /// its InnCenterCommand to SaveFolioDetails, then calls EndInnTran, or rollBackInnTrans on
        /// failure.
        /// </summary>
        public innCrsBase posBaseObj;
        string connDBString = string.Empty;
        /// <summary>
        /// Single connection shared by logging, mapping lookups, folio and account objects, and
        /// every stored procedure call in this class.
        /// </summary>
        public SqlConnection objSqlConnection;
        /// <summary>
        /// Property settings for the current event; the posting-target ledger IDs,
        /// UnassignedPostingsTo, ClientId and the response IP address PIpAddress are all read from
        /// it.
        /// </summary>
        public property objProp;

        #endregion Instance Variables

        /// <summary>
        /// Leaves the connection, posBaseObj and objProp null, so PosRelatedEvents and the stored
        /// procedure helpers need an instance built with the connection string constructor.
        /// </summary>
        public POSAdapter()
        {
        }

        public POSAdapter(String pConnString)
        {
            connDBString = pConnString;
            // The connection object is only created here; opening it is left to the helpers and
            // objects that use it.
            objSqlConnection = new SqlConnection(connDBString);
            // posBaseObj gets its own copy of the connection string, so its transaction runs on a
            // connection separate from objSqlConnection.
            posBaseObj = new innCrsBase(connDBString);
        }

        /// <summary>
        /// Returns a checkEventItemProcessed name as a string: Success, NoData or Fail. The value
        /// depends on the event type, and on the ending sequence number it is replaced by the
        /// folio-posting outcome. Any exception is logged and rethrown rather than turned into
        /// Fail.
        /// </summary>
        public string PosRelatedEvents(string posEventInfo, string pEvent, string propertyId, string clientCode, string folioPostingTransactionCode, DateTime dateEffective)
        {
            // Stays Fail for events that are neither a request nor a data event and that do not
            // carry the ending sequence number.
            string retValue = innConstants.checkEventItemProcessed.Fail.ToString();

            Log.error("PosRelatedEvents() - Started - pPropertyID = " + propertyId, objSqlConnection);

            // Runs before the try block, so a non-numeric propertyId throws here without the
            // catch-block log entry.
            objProp = new property(objSqlConnection, Convert.ToInt32(propertyId));
            try
            {
                // Every later hs["..."].ToString() assumes the key exists in the parsed payload; a
                // missing key throws a NullReferenceException, which the catch logs and rethrows.
                Hashtable hs = DeviceFactory.LoadHashData(posEventInfo);

                string roomID = string.Empty, chargeCaption = string.Empty;

                if (hs["pszRoomNumber"] != null && hs["pszRoomNumber"].ToString() != string.Empty)
                {
                    // The raw POS room number is replaced by the mapped room ID; without a room
                    // number, roomID stays empty and is stored that way.
                    roomID = hs["pszRoomNumber"]?.ToString();

                    if (!string.IsNullOrEmpty(roomID))
                    {
                        roomID = Utils.GetInterfaceMappingRoomID(Convert.ToInt32(propertyId), roomID, objSqlConnection).ToString();
                    }
                }
                if (hs["pszTerminalNumber"] == null || hs["pszTerminalNumber"].ToString() == string.Empty)
                {
                    // Defaulting to "0" lets Convert.ToInt32 below parse the terminal number even
                    // when the device sent none.
                    hs["pszTerminalNumber"] = "0";
                }

                // The first caption source is the terminal-number mapping for the comtrol
                // interface; an empty result lets the meal period or revenue code supply the
                // caption.
                chargeCaption = Utils.GetInterfaceEventMappingValue(Convert.ToInt32(propertyId), Convert.ToInt32(hs["pszTerminalNumber"]), Convert.ToInt32(innConstants.SysReferenceType.TerminalNumber), Convert.ToInt32(innConstants.deviceInterfaces.comtrolDevice), objSqlConnection);

                // Meal period mapping is appended to the terminal caption: terminal "Bar" and meal
                // "Lunch" give "Bar-Lunch", while an empty terminal caption takes "Lunch" alone,
                // and an empty meal caption leaves "Bar" unchanged.
                if (hs["pszMealTimePeriod"] != null && hs["pszMealTimePeriod"].ToString() != string.Empty)
                {
                    // Convert.ToInt32 on the meal period throws for a non-numeric value, which
                    // aborts the whole event through the catch.
                    string sMealChargeCaption = Utils.GetInterfaceEventMappingValue(Convert.ToInt32(propertyId), Convert.ToInt32(hs["pszMealTimePeriod"]), Convert.ToInt32(innConstants.SysReferenceType.MealPeriod), Convert.ToInt32(innConstants.deviceInterfaces.comtrolDevice), objSqlConnection);

                    if (chargeCaption == string.Empty)
                    {
                        chargeCaption = sMealChargeCaption;
                    }
                    else if (sMealChargeCaption != string.Empty)
                    {
                        chargeCaption = chargeCaption + "-" + sMealChargeCaption;
                    }
                }

                Log.debug(string.Format("Retrieved mappingValue as {0}, for the combination of pszTerminalNumber = {1}, and pszMealTimePeriod = {2}", chargeCaption, hs["pszTerminalNumber"], hs["pszMealTimePeriod"]), objSqlConnection);

                if (string.IsNullOrEmpty(chargeCaption))
                {
                    // The revenue-code lookup is only the last fallback, used when neither
                    // terminal nor meal period produced a caption.
                    string revenueCode = hs["pszRevenueCode"]?.ToString();

                    chargeCaption = GetTerminalNameByRevenueCode(revenueCode, propertyId);
                    
                    Log.debug("Retrieved mappingValue as " + chargeCaption + ", for pszRevenueCode = " + revenueCode, objSqlConnection);
                }

                if (!string.IsNullOrEmpty(chargeCaption))
                {
                    // Overwrites the device's own charge description only when a mapped caption
                    // exists; otherwise the payload's description is stored as sent.
                    hs["pszChargeDescription"] = chargeCaption;
                }

                // Events are told apart by comparing pEvent with the enum member names, so the
                // caller must pass exactly those names.
                if (pEvent == innConstants.posRelatedEvent.POSPOSTREQUESTEVENT.ToString())
                {
                    Log.error("It is a POSPOSTREQUESTEVENT....so insert started - Pos_RequestInfo table ", objSqlConnection);

                    // Writes one header row per posting; the argument order must match
                    // insertPOSPostRequest's parameter list, and int.Parse or Convert.ToBoolean
                    // throw on malformed numeric or flag fields.
                    insertPOSPostRequest(
                        roomID
                        , hs["pszStatus"].ToString()
                        , hs["pszAccountNumber"].ToString()
                        , hs["pszGuestID"].ToString()
                        , hs["pszTime"].ToString()
                        , hs["pszDuration"].ToString()
                        , hs["pszExpirationDate"].ToString()
                        , hs["pszChargeDescription"].ToString()
                        , Convert.ToDouble(hs["nTotalChargeAmount"])
                        , Convert.ToDouble(hs["nPrepaymentAmount"])
                        , Convert.ToDouble(hs["nTipAmount"])
                        , hs["pszRevenueCode"].ToString()
                        , hs["pszFolioPostingTransCode"].ToString()
                        , hs["pszTerminalNumber"].ToString()
                        , hs["pszPOSTransactionIDNumber"].ToString()
                        , hs["pszAgentID"].ToString()
                        , hs["pszTableID"].ToString()
                        , int.Parse(hs["nNumberOfCovers"].ToString())
                        , hs["pszMealTimePeriod"].ToString()
                        , hs["pszServerID"].ToString()
                        , hs["pszCheckNumber"].ToString()
                        , hs["pszChargeNumber"].ToString()
                        , hs["pszTenderKeyNumber"].ToString()
                        , Convert.ToBoolean(hs["bSplitIndicator"].ToString())
                        , hs["pszFullName"].ToString()
                        , hs["pszTrack2"].ToString()
                        , hs["pszPOSIdentifier"].ToString()
                        , hs["pszAccountType"].ToString()
                        , hs["pszPMSIdentifier"].ToString()
                        , int.Parse(hs["nNumberOfChildCovers"].ToString())
                        , int.Parse(hs["nTransID"].ToString())
                        , int.Parse(hs["nSequenceNumber"].ToString())
                        , propertyId
                        , clientCode
                        );

                    // Success here only means the header row was inserted; no folio posting has
                    // happened yet.
                    retValue = innConstants.checkEventItemProcessed.Success.ToString();

                    Log.error("It is a POSPOSTREQUESTEVENT....so insert ended - Pos_RequestInfo table ", objSqlConnection);
                }
                else if (pEvent == innConstants.posRelatedEvent.POSPOSTREQUESTDATAEVENT.ToString())
                {
                    Log.error("It is a POSPOSTREQUESTDATAEVENT....so processing started - Pos_RequestDataInfo table ", objSqlConnection);

                    // A data line whose charge, tip, service charge, tax and discount all equal
                    // innConstants.DEFAULTIDZERO is not stored at all. It is reported as NoData,
                    // and an ending sequence on the same event still triggers the posting below.
                    if (double.Parse(hs["nChargeAmount"].ToString()) == innConstants.DEFAULTIDZERO
                        && Convert.ToDouble(hs["nTipAmount"]) == innConstants.DEFAULTIDZERO
                        && double.Parse(hs["nServiceCharge"].ToString()) == innConstants.DEFAULTIDZERO
                        && double.Parse(hs["nTaxAmount"].ToString()) == innConstants.DEFAULTIDZERO
                        && double.Parse(hs["nDiscount"].ToString()) == innConstants.DEFAULTIDZERO
                        )
                    {
                        retValue = innConstants.checkEventItemProcessed.NoData.ToString();
                    }
                    else
                    {
                        // Each non-empty data event becomes one detail row, later turned into one
                        // sub-transaction when the posting code is "8".
                        insertPOSPostRequestData(Convert.ToDouble(hs["nChargeAmount"])
                            , Convert.ToDouble(hs["nTipAmount"])
                            , hs["pszTerminalNumber"].ToString()
                            , hs["pszCategory"].ToString()
                            , Convert.ToDouble(hs["nServiceCharge"])
                            , Convert.ToDouble(hs["nTaxAmount"])
                            , Convert.ToDouble(hs["nDiscount"])
                            , hs["pszSelectedItemDescription"].ToString()
                            , hs["pszSelectedItemNumber"].ToString()
                            , hs["pszTenderKeyNumber"].ToString()
                            , int.Parse(hs["nTransID"].ToString())
                            , int.Parse(hs["nSequenceNumber"].ToString())
                            , propertyId
                            , clientCode
                            );

                        retValue = innConstants.checkEventItemProcessed.Success.ToString();
                    }

                    Log.error("It is a POSPOSTREQUESTDATAEVENT .... so processing ended - Pos_RequestDataInfo table ", objSqlConnection);
                }

                //if last item of data for this posting is received
                if (hs["nSequenceNumber"].ToString() == innConstants.POSEndingSequenceNo.ToString())
                {
                    // This block runs for any event type that carries the ending sequence number,
                    // so the last request or data event of a transaction triggers the posting.
                    Log.error("It is a POSEndingSequenceNo....so processing started ", objSqlConnection);

                    // Resetting to Fail discards the Success of the insert above, so the caller
                    // sees only the result of the folio posting and response.
                    retValue = innConstants.checkEventItemProcessed.Fail.ToString();

                    string body = string.Empty;

                    DataTable dtPostrequest = null;
                    DataTable dtPostrequestData = null;

                    // Reads back everything stored under this transaction ID; a zero request ID is
                    // passed because the lookup here is by transaction.
                    DataSet dsTransInfo = RetrivePOSInfo(int.Parse(hs["nTransID"].ToString()), int.Parse(propertyId), 0);
                    // The header is read from Tables[0] and the detail lines from Tables[1], so
                    // fewer tables than that is treated as NoData and answered with Denied.
                    if (dsTransInfo.Tables.Count > innConstants.DEFAULTIDONE)
                    {
                        dtPostrequest = dsTransInfo.Tables[0];
                        if (dtPostrequest.Rows.Count > innConstants.DEFAULTIDZERO)
                        {
                            Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - CreateFolioItemsForPos - Started ", objSqlConnection);

                            dtPostrequestData = dsTransInfo.Tables[1];

                            // Only the first header row is used for the request ID, check number,
                            // guest name, account number and PMS identifier.
                            DataRow dr = dtPostrequest.Rows[0];
                            // createFolioItemForPos either returns Success or Fail, or throws; a
                            // throw skips the response below and leaves this method through the
                            // catch.
                            retValue = createFolioItemForPos(dtPostrequest, dtPostrequestData, int.Parse(propertyId), objProp, dr["posRequestID"].ToString(), dr["checkNumber"].ToString(), folioPostingTransactionCode, dateEffective);

                            // An accepted reply carries GenericStatus "1" and echoes the header's
                            // name, account number and PMS identifier together with this event's
                            // transaction and sequence IDs.
                            body = PosPostResponseMessageBody(dr["fullname"].ToString(),
                                dr["accountNumber"].ToString(),
                                "1",
                                "0",
                                string.Empty,
                                "Accepted",
                                dr["pmsIdentifier"].ToString(),
                                hs["nTransID"].ToString(),
                                hs["nSequenceNumber"].ToString());

                            Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - CreateFolioItemsForPos and pospostresponse - Ended ", objSqlConnection);
                        }
                        else
                        {
                            retValue = innConstants.checkEventItemProcessed.NoData.ToString();
                        }
                    }
                    else
                    {
                        retValue = innConstants.checkEventItemProcessed.NoData.ToString();
                    }

                    if (retValue != innConstants.checkEventItemProcessed.Success.ToString())
                    {
                        Log.error("POSPOSTREQUESTDATAEVENT - It is not a success - Send message as Denied...", objSqlConnection);

                        // Any non-Success result, including NoData and Fail, replaces the body
                        // with a Denied reply: GenericStatus "0" and empty name, account and PMS
                        // fields.
                        body = PosPostResponseMessageBody(string.Empty,
                            string.Empty,
                            "0",
                            "0",
                            string.Empty,
                            "Denied",
                            string.Empty,
                            hs["nTransID"].ToString(),
                            hs["nSequenceNumber"].ToString());
                    }

                    // Sent to the property's PIpAddress; ProcessResponse sends nothing when that
                    // address is empty or the body fails XML validation.
                    ProcessResponse(body, objProp.PIpAddress);
                    
                    Log.error("It is a POSEndingSequenceNo .... so processing started ", objSqlConnection);
                }
            }
            catch (Exception ex)
            {
                // The message and stack trace are logged here before rethrowing, so callers
                // receive the exception as well as the log entry.
                Log.error("Error occured in PosRelatedEvents function : Message = " + ex.Message + ", Stack Trace = " + ex.StackTrace, objSqlConnection);
                throw ex;
            }

            Log.error("PosRelatedEvents() - Ended - retValue = " + retValue, objSqlConnection);

            return retValue;
        }

        /// <summary>
        /// Maps a revenue code to a caption through the RevenueCode mapping. An empty code returns
        /// empty without a lookup, and so does any code whose parsed value is not above
        /// innConstants.ZERO.
        /// </summary>
        private string GetTerminalNameByRevenueCode(string revenueCode, string propertyId)
        {
            if (string.IsNullOrEmpty(revenueCode))
            {
                return string.Empty;
            }

            // A non-numeric code such as "abc" fails TryParse and leaves revenueCodeValue at 0,
            // which is then compared with innConstants.ZERO.
            int.TryParse(revenueCode, out var revenueCodeValue);

            if (revenueCodeValue <= innConstants.ZERO)
            {
                return string.Empty;
            }

            return Utils.GetInterfaceEventMappingValue(Convert.ToInt32(propertyId), revenueCodeValue, Convert.ToInt32(innConstants.SysReferenceType.RevenueCode), Convert.ToInt32(innConstants.deviceInterfaces.comtrolDevice), objSqlConnection);
        }

        #region Response 4

        /// <summary>
        /// Posts one POS transaction to a folio. It resolves the target folio and ledger account,
        /// voids an earlier payment item with the same check number, and adds a charge item, with
        /// per-line sub-transactions for code "8". It then recalculates taxes and saves in a
        /// transaction, publishes an update event and marks the request rows. It returns Fail
        /// without saving when an unmatched posting has no unassigned house account, and throws
        /// after rolling back on any error.
        /// </summary>
        private string createFolioItemForPos(DataTable dtPostRequest, DataTable dtPostRequestData, int pPropertyID, property objProp, string posRequestID, string checkNumber, string sFolioPostingTransactionCode, DateTime dateEffective)
        {
            string retValue;
            
            retValue = innConstants.checkEventItemProcessed.Fail.ToString();

            try
            {
                Log.error("POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - Start", objSqlConnection);

                //QueryVariable
                string ReservationRoomId = innConstants.DefaultIDMinusOneString;
                // The room number comes from the stored header row and, with the account number,
                // drives the reservation lookup.
                string reservationRoomNumber = dtPostRequest.Rows[0]["roomNumber"].ToString();
                string AccountNumber = dtPostRequest.Rows[0]["accountnumber"].ToString();
                // Special characters are stripped, and an empty result becomes
                // innConstants.DefaultIDMinusOneString, meaning no folio number was given.
                AccountNumber = Utils.ReplaceAllSpecialChar(AccountNumber);
                AccountNumber = Utils.IsStringEmptyOrNull(AccountNumber) ?  innConstants.DefaultIDMinusOneString : AccountNumber;

                // An account number equal to innConstants.Accepted, compared without case, is
                // treated like no account number and becomes the same marker value.
                if (!string.IsNullOrWhiteSpace(AccountNumber)&& AccountNumber.Equals(innConstants.Accepted , StringComparison.OrdinalIgnoreCase))//precheck
                {
                    AccountNumber = innConstants.DefaultIDMinusOneString;
                }

                // Returns null when the procedure sets its error flag, which sends the posting
                // down the account path below.
                DataSet dsDetails = getReservationDetailsBasedonRoomNumber(reservationRoomNumber, AccountNumber, pPropertyID.ToString());

                int iReservationID = innConstants.DefaultIDMinusOne;
                string szReservID = innConstants.DefaultIDMinusOneString;

                // Starting at Closed makes the account path the default; only a found reservation
                // row replaces this with its real folio status.
                int folioStatus = (int)innConstants.FolioStatusID.Closed;
                
                FolioClass folio = null;
                Reservation Res = null;
                Account ACC = null;

                // Charge Responsibility ID 
                int iChargeLedgerAccID = innConstants.DefaultIDMinusOne;
                // Charge Responsibility Caption
                string sChargeLedgerAccName = string.Empty;

                DataRow drPropertyRow = null;

                // The posting transaction code picks which property setting holds the target
                // ledger account; codes other than "8", "3", "9" and "5" use the other-devices
                // setting.
                switch (sFolioPostingTransactionCode)
                {
                    case "8": //POS Charges
                        iChargeLedgerAccID = objProp.PointOfSalePostsTo;
                        break;

                    case "3": //VIDEO Charges
                        iChargeLedgerAccID = objProp.VideoOnDemandPostsTo;
                        break;

                    case "9": //MiniBar Charges
                        iChargeLedgerAccID = objProp.MiniBarPostTo;
                        break;

                    case "5": //Internet Charges
                        iChargeLedgerAccID = objProp.InternetChargesPostsTo;
                        break;

                    default:
                        iChargeLedgerAccID = objProp.OtherDevicesPostsTo;
                        break;
                }

                // The ledger lookup is skipped when the property setting equals
                // innConstants.DefaultIDMinusOne, leaving drPropertyRow null so the fallback below
                // runs.
                if (iChargeLedgerAccID != innConstants.DefaultIDMinusOne)
                {
                    Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - objProp.PointOfSalePostsTo != innConstants.DefaultIDMinusOne ", objSqlConnection);

                    // A configured ID with no ledger record also returns null and falls through to
                    // the same fallback.
                    drPropertyRow = Utils.GetLedgerAccountDetailByID(iChargeLedgerAccID, pPropertyID, objSqlConnection);

                    if (drPropertyRow != null)
                    {
                        sChargeLedgerAccName = drPropertyRow["ledgerAccountName"].ToString();
                    }

                    Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - m_LedgerAccountId =" + iChargeLedgerAccID.ToString() + ", m_LedgerAccountName = " + sChargeLedgerAccName.ToString(), objSqlConnection);
                }

                if (drPropertyRow == null)
                {
                    Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - dPropRow == null ", objSqlConnection);

                    FolioQueries fQuery = new FolioQueries(objSqlConnection);

                    // Fallback: takes the ledger account named innConstants.POSLedgerAccName from
                    // the property's folio categories. If none matches, LedgerRows[0] throws,
                    // which the catch turns into a rollback call and rethrow.
                    DataRow[] LedgerRows = fQuery.GetFolioCategories(innConstants.DefaultIDMinusOne, pPropertyID, innConstants.DefaultIDMinusOne, "Room Charge", -1).Tables[0].Select("ledgerAccountName='" + innConstants.POSLedgerAccName + "'");

                    iChargeLedgerAccID = int.Parse(LedgerRows[0]["ledgerAccountID"].ToString());
                    sChargeLedgerAccName = LedgerRows[0]["ledgerAccountName"].ToString();

                    Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - m_LedgerAccountId =" + iChargeLedgerAccID.ToString() + ", m_LedgerAccountName = " + sChargeLedgerAccName.ToString(), objSqlConnection);
                }
                
                // A reservation row found for the room and folio number switches the posting to
                // the reservation path unless its folio status is Closed.
                if (dsDetails != null && dsDetails.Tables[0].Rows.Count > 0) //reservation based call
                {
                    Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - dsDetails != null && dsDetails.Tables[0].Rows.Count > 0 ", objSqlConnection);

                    iReservationID = Convert.ToInt32(dsDetails.Tables[0].Rows[0]["reservationID"].ToString());
                    ReservationRoomId = dsDetails.Tables[0].Rows[0]["roomID"].ToString();
                    folioStatus = Convert.ToInt32(dsDetails.Tables[0].Rows[0]["foliostatusID"].ToString());

                    Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - pbxReservationID=" + iReservationID.ToString() + ", iRoomID=" + ReservationRoomId.ToString() + ", folioStatus=" + folioStatus.ToString(), objSqlConnection);
                }

                RoomAssignment roomAssignment = null;
                FolioItem newItem = null;

                // Reservation path: runs only when a reservation row was found and its folio is
                // not Closed; Res is loaded here and later supplies room class and folio
                // collections for saving.
                if (folioStatus != (int)innConstants.FolioStatusID.Closed)
                {
                    Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - folioStatus != (int)innConstants.FolioStatusID.Closed ", objSqlConnection);

                    // Perform Reservation Related Operation

                    Res = new Reservation(1, iReservationID, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne, false, false, false, false, objSqlConnection);

                    // The master folio takes the posting when no folio number was given or when it
                    // matches the master folio ID; any other number is looked up among the master
                    // folio's sub-folios.
                    if (AccountNumber == innConstants.DefaultIDMinusOneString || AccountNumber != innConstants.DefaultIDMinusOneString && Res.ResMasterFolio.FolioID.ToString() == AccountNumber)
                    {
                        folio = Res.ResMasterFolio;
                    }
                    else
                    {
                        // Convert.ToInt32 throws if the stripped account number is not numeric.
                        folio = Res.ResMasterFolio.SubFolios.getFolioObject(Convert.ToInt32(AccountNumber));
                    }

                    Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - iaccountnumber=" + AccountNumber.ToString(), objSqlConnection);
                }
                else
                {
                    // Perform Account Related Operation

                    string szTmpAccID = string.Empty;
                    DeviceFactory deviceFactory = null;
                                        
                    // The account path re-reads the raw account number instead of the normalized
                    // one, so an "Accepted" or empty value reaches the account-number lookup as it
                    // was sent.
                    szTmpAccID = dtPostRequest.Rows[0]["accountnumber"].ToString();

                    if (szTmpAccID != string.Empty)
                    {
                        szTmpAccID = Utils.ReplaceAllSpecialChar(szTmpAccID);
                        // The external account number is converted to an internal account ID; the
                        // result is string-converted so the positive-ID test below can parse it.
                        szTmpAccID = Convert.ToString(Utils.GetAccountIDBasedonAccountNO(szTmpAccID, pPropertyID, objSqlConnection));
                    }

                    // A positive account ID posts to that account's master folio; zero, negative
                    // or empty falls through to the unassigned-postings house account.
                    if (szTmpAccID != string.Empty && Convert.ToInt64(szTmpAccID) > 0)
                    {
                        deviceFactory = new DeviceFactory(objSqlConnection);
                        ACC = new Account(1, Convert.ToInt32(szTmpAccID), "Accounts", objSqlConnection);
                        folio = ACC.accMasterFolio;
                        Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() account posting for accountNO=" + szTmpAccID + ", AccountName=" + ACC.AccountName, objSqlConnection);
                    }
                    else
                    {
                        deviceFactory = new DeviceFactory(objSqlConnection);
 
                        // With no unassigned-postings account configured, the posting is refused
                        // with Fail before any transaction starts and nothing is saved.
                        if (objProp.UnassignedPostingsTo == innConstants.DefaultIDMinusOneString)
                        {
                            Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - objProp.UnassignedPostingsTo == innConstants.DefaultIDMinusOneString ", objSqlConnection);
                            
                            retValue = innConstants.checkEventItemProcessed.Fail.ToString();
                            return retValue;
                        }
                        else
                        {
                            Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - Else part (objProp.UnassignedPostingsTo == innConstants.DefaultIDMinusOneString )", objSqlConnection);

                            //Reseting m_HouseAccID for posting into unassigned house account details
                            int m_HouseAccID = Convert.ToInt32(objProp.UnassignedPostingsTo);

                            // The unassigned house account is loaded with the HouseAccount type so
                            // its master folio can take postings that matched no reservation or
                            // account.
                            ACC = new Account(  1
                                                , m_HouseAccID
                                                , "Accounts"
                                                , objSqlConnection
                                                , Convert.ToString(innConstants.AccountTypes.HouseAccount)
                                                );

                            folio = ACC.accMasterFolio;

                            Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - Else part (objProp.UnassignedPostingsTo == innConstants.DefaultIDMinusOneString ) - m_HouseAccID=" + m_HouseAccID.ToString() + ", houseAccount.AccountName=" + ACC.AccountName, objSqlConnection);
                        }
                    }
                }

                // The folio's property is set before tax calculation and saving.
                folio.PropertyID = pPropertyID;

                //check for duplicate payment void
                foreach (FolioItem fitem in folio.FolioItems.Cast<FolioItem>().Where(ft => ft.referenceId > 0 && ft.referenceTypeId < 0  && ft.transactionStatusID != (int)innConstants.fiStatus.Void && ft.dateAudited == null && ft.transactionStatusID != (int)innConstants.fiStatus.Account_Deposit_Settled))
                {
                    // Looks up the POS request that created each candidate item through its
                    // referenceId, the field where this method stores posRequestID on new items.
                    DataSet dPosInst = RetrivePOSInfo(0, Convert.ToInt32(pPropertyID), fitem.referenceId);

                    // Only a stored request whose check number equals the current check number
                    // counts as a duplicate.
                    if (dPosInst.Tables[0].Rows.Count > 0 && dPosInst.Tables[0].Rows[0]["checkNumber"].ToString() == checkNumber)
                    {
                        // The matched item must be selected on the folio before GetSelectedItem
                        // returns it for voiding.
                        folio.SelectedItem(new Guid(fitem.itemID.ToString()));

                        FolioItem selItem = folio.GetSelectedItem();

                        foreach (FolioItem fptranitem in selItem.subTransactions)
                        {
                            // Marking every sub-transaction as included makes the void cover the
                            // item's sub-lines as well.
                            fptranitem.isIncludedInGrid = true;
                        }
                        // Res or ACC is null depending on the path taken, and the void is recorded
                        // with the reason "Duplicate Check Number".
                        selItem.voidPaymentItem(Res, ACC, "Duplicate Check Number", objSqlConnection, "comtrol", true);

                        // At most one earlier item is voided per posting: the loop stops at the
                        // first check-number match.
                        break;
                    }
                }
                
                if (dtPostRequest != null && dtPostRequest.Rows.Count > 0)
                {
                    Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - dtPostRequest.Rows.Count > 0", objSqlConnection);

                    // The header's charge description is used as the caption, or "POS" when empty;
                    // POSCaption then drops a trailing separator, so "Pool Bar" stays "Pool Bar".
                    string chargeCaption = POSCaption("0", dtPostRequest.Rows[0]["ChargeDescription"].ToString() == string.Empty ? "POS" : dtPostRequest.Rows[0]["ChargeDescription"].ToString());

                    //"8" = POS charges
                    double dblChargeAmount = 0;
                    // For code "8" the parent item is created with amount 0, because the amounts
                    // arrive as sub-transactions built from the detail rows below; other codes
                    // post the header's total charge amount.
                    if (sFolioPostingTransactionCode != "8")
                    {
                        dblChargeAmount = double.Parse(dtPostRequest.Rows[0]["totalChargeAmount"].ToString());
                    }

                    // The item ID and reference fields start at innConstants.DefaultIDMinusOne;
                    // RoomId parses ReservationRoomId, which is still DefaultIDMinusOneString on
                    // the account path.
                    zenraLix.innUtilsV2.DTO.FolioItemDTO model = new zenraLix.innUtilsV2.DTO.FolioItemDTO()
                    {
                        ItemID = innConstants.DefaultIDMinusOne,
                        DateEffective = dateEffective,
                        LedgerAccountChoosen = sChargeLedgerAccName,
                        LedgerAccountID = iChargeLedgerAccID,
                        DisplayCaption = chargeCaption,
                        RoomId = int.Parse(ReservationRoomId),
                        RoomNumber = reservationRoomNumber,
                        ReferenceID = innConstants.DefaultIDMinusOne,
                        ReferenceTypeId = innConstants.DefaultIDMinusOne,
                        Amount = dblChargeAmount,
                        TransactionStatus = "1.gif",
                        FolioEntityType = innConstants.DEFAULTIDONE,
                        IsTaxable = true,
                        LedgerType = 1,
                        RtComponentQuantity = innConstants.DEFAULTIDONE,
                        GiftCertificateNo = 0,
                        IssuedBy = 0,
                        IssuedTo = string.Empty
                    };

                    newItem = folio.CreateFolioLineItem(model);

                    // Storing the POS request ID in referenceId links the new item to its stored
                    // request, which the duplicate-check loop reads on a later posting.
                    newItem.referenceId = Convert.ToInt32(posRequestID);
                    retValue = innConstants.checkEventItemProcessed.Success.ToString();

                    Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - dtPostRequest.Rows.Count > 0 - m_DisplayCaption=" + chargeCaption.ToString(), objSqlConnection);
                }

                //"8" = POS charges
                //if transactionCode = POS -then sub-transaction
                if (sFolioPostingTransactionCode == "8")
                {
                    if (dtPostRequestData != null && dtPostRequestData.Rows.Count > 0)
                    {
                        // Each detail row becomes one sub-transaction under newItem, charged to
                        // the same ledger account as the parent.
                        foreach (DataRow drPosItem in dtPostRequestData.Rows)
                        {
                            Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - Iterating ( foreach(DataRow drPosItem in dtPostRequestData.Rows) )", objSqlConnection);

                            // These conversions run for every detail row, so a non-numeric tip,
                            // service charge, tax or discount throws and rolls the posting back.
                            double tipAmount = Convert.ToDouble(drPosItem["TipAmount"].ToString());
                            double serviceCharge = Convert.ToDouble(drPosItem["servicecharge"].ToString());
                            double taxAmount = Convert.ToDouble(drPosItem["taxamount"].ToString());
                            double discount = Convert.ToDouble(drPosItem["discount"].ToString());
                            double chargeAmount = Convert.ToDouble(drPosItem["ChargeAmount"].ToString());

                            int cat = Convert.ToInt32(drPosItem["Category"]);
                            string eventCategoryCaption = string.Empty;

                            // The category caption first comes from the Category mapping for the
                            // row's own PropertyID column.
                            eventCategoryCaption = Utils.GetInterfaceEventMappingValue(Convert.ToInt32(drPosItem["PropertyID"]), cat, Convert.ToInt32(innConstants.SysReferenceType.Category), Convert.ToInt32(innConstants.deviceInterfaces.comtrolDevice), objSqlConnection);

                            // Built-in captions apply when no mapping exists. For example,
                            // category 25 falls in 20 to 29 and gets "Service Charge", while 39
                            // and above, or a negative category, keeps an empty caption.
                            if (eventCategoryCaption == string.Empty)
                            {
                                if (cat == 0)
                                {
                                    eventCategoryCaption = "General Items";
                                }
                                else if (cat == 1)
                                {
                                    eventCategoryCaption = "Food";
                                }
                                else if (cat == 2)
                                {
                                    eventCategoryCaption = "Beverage";
                                }
                                else if (cat >= 3 && cat < 11)
                                {
                                    eventCategoryCaption = "Sales";
                                }
                                else if (cat == 11)
                                {
                                    eventCategoryCaption = "Non Taxable";
                                }
                                else if (cat > 11 && cat < 20)
                                {
                                    eventCategoryCaption = "Tax";
                                }
                                else if (cat > 19 && cat < 30)
                                {
                                    eventCategoryCaption = "Service Charge";
                                }
                                else if (cat > 29 && cat < 39)
                                {
                                    eventCategoryCaption = "Discount";
                                }
                            }

                            // Only the row's ChargeAmount is passed as the sub-transaction amount.
                            newItem.CreateSubTransactionForPOS(eventCategoryCaption, drPosItem["ChargeAmount"].ToString(), innConstants.DEFAULTIDONE, true, sChargeLedgerAccName, iChargeLedgerAccID.ToString(), objSqlConnection, dateEffective);

                            Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - Iterating ( foreach(DataRow drPosItem in dtPostRequestData.Rows) ) - created fItem.CreateSubTransactionForPOS()", objSqlConnection);
                        }
                    }
                }

                if (folioStatus != (int)innConstants.FolioStatusID.Closed && Res != null)
                {
                    // Picks the room assignment whose effective date equals the posting date, so
                    // the room class matches that night; without one it uses the first assignment,
                    // and First throws if the list is empty.
                    roomAssignment = Res.RoomsAssignmentList.Cast<RoomAssignment>().Where(x => Convert.ToDateTime(x.dateEffective).Date == dateEffective.Date).FirstOrDefault();
                    if (roomAssignment != null)
                    {
                        Res.RoomClassID = Convert.ToInt32(roomAssignment.roomClassID);
                    }
                    else
                    {
                        Res.RoomClassID = Convert.ToInt32(Res.RoomsAssignmentList.Cast<RoomAssignment>().First().roomClassID);
                    }
                }

                // Taxes are recalculated over all items on the folio, including the new charge,
                // its sub-transactions and any voided duplicate.
                folio.CalculateTaxes(folio.FolioItems, Res, ACC);

                // The transaction covers only the save; items were built in memory before this
                // point, so an earlier failure leaves nothing written.
                posBaseObj.StartInnTran();
                //Saving the Folio
                if (folioStatus != (int)innConstants.FolioStatusID.Closed)
                {
                    Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - folioStatus != (int)innConstants.FolioStatusID.Closed - Start", objSqlConnection);

                    folio.SaveFolioDetails(iReservationID, (int)innConstants.FolioType.Reservation, Res.AccntFolios, posBaseObj.InnCenterCommand, Int32.Parse(szReservID), null, null);

                    Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - folioStatus != (int)innConstants.FolioStatusID.Closed - End", objSqlConnection);
                }
                else
                {
                    Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - Else part of (folioStatus != (int)innConstants.FolioStatusID.Closed) - Start", objSqlConnection);

                    // Account save uses the account's ID, folio type mode and folio collections;
                    // on this path ACC was set by one of the two account branches.
                    folio.SaveFolioDetails(ACC.AccountID, ACC.FolioTypeMode, ACC.ResFolios, posBaseObj.InnCenterCommand, Int32.Parse(szReservID), null, ACC.AccFolios);

                    Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - Else part of (folioStatus != (int)innConstants.FolioStatusID.Closed) - End", objSqlConnection);
                }

                #region "publish FolioUpdatedEvent Events"

                // Collects the IDs of items flagged as inserts after the save and before newItem's
                // flag is reset, so the published event lists the newly added items.
                var itemIds = folio.FolioItems
                    .Where(x => x.DirtyFlag == innConstants.DirtyFlagInsert)
                    .Select(x => x.itemID)
                    .Distinct()
                    .ToList();

                // Only the new parent item's flag is reset here.
                newItem.DirtyFlag = ((int)innConstants.DirtyFlagStatus.Default);

                // The transaction is committed before the event is published and before the
                // request rows are updated, so those later steps do not run inside it.
                posBaseObj.EndInnTran();

                // Convert.ToInt32 on a null-conditional result gives 0, so the account path sends
                // confirmation number 0 and the reservation path sends account ID 0.
                PublishFolioEvent(Convert.ToInt32(objProp.ClientId),
                    pPropertyID, 
                    Convert.ToInt32(Res?.ConfirmationNumber), 
                    iReservationID, 
                    folio.FolioID, 
                    Convert.ToInt32(ACC?.AccountID),
                    itemIds, 
                    folioStatus);

                #endregion

                int numOfRows = 0;

                // Request rows are marked as processed only after the folio is saved and the event
                // is published. If an earlier step up to the commit throws, the rows stay
                // unprocessed.
                numOfRows = updatePOSStatusForEachRequestData(int.Parse(dtPostRequest.Rows[0]["transID"].ToString()), pPropertyID);

                // The affected-row count is only logged; a zero count does not change the result.
                Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - updatePOSStatusForEachRequestData() - effRows=" + numOfRows.ToString(), objSqlConnection);

                // Success is set only after save, commit and row update all completed without an
                // exception.
                retValue = innConstants.checkEventItemProcessed.Success.ToString();

                Log.error("POSPOSTREQUESTEVENT and POSPOSTREQUESTDATAEVENT - inside function - createFolioItemForPos() - End", objSqlConnection);
            }
            catch (Exception ex)
            {
                // Any failure rolls back through posBaseObj and rethrows, so PosRelatedEvents does
                // not send a response for it.
                posBaseObj.rollBackInnTrans();
                throw ex;
            }

            return retValue;
        }

        //This Method will be used to Create ChargeCaption
        private string POSCaption(string pCategory, string pItemDescription)
        {
            // Builds a caption from the item description. For example, "Pool Bar" becomes "Pool
            // Bar - ", then is cut at its last hyphen and trimmed back to "Pool Bar". A
            // description such as "A-B" keeps its own hyphen, because only the appended separator
            // is the last one, and an empty description returns an empty string.
            string ChargeCaption = string.Empty;

            if (pItemDescription != string.Empty)
            {
                ChargeCaption = ChargeCaption + pItemDescription + " - ";
            }
            if (ChargeCaption.EndsWith("- "))
            {
                ChargeCaption = ChargeCaption.Substring(0, ChargeCaption.LastIndexOf("-")).Trim();
            }
            return (ChargeCaption);
        }

        #endregion Response 4

        #region Stored Procedures

        #region Insert

        // for posrequesttable
        private int insertPOSPostRequest(string pszRoomNumber,string pszStatus,string pszAccountNumber,string pszGuestID,string pszTime,string pszDuration,string pszExpirationDate,string pszChargeDescription,double nTotalChargeAmount,double nPrepaymentAmount, double nTipAmount,string pszRevenueCode, string pszFolioPostingTransCode,string pszTerminalNumber,string pszPOSTransactionIDNumber,string pszAgentID,string pszTableID,int nNumberOfCovers,string pszMealTimePeriod,string pszServerID,string pszCheckNumber, string pszChargeNumber,string pszTenderKeyNumber, bool bSplitIndicator,string pszFullName,string pszTrack2,string pszPOSIdentifier, string pszAccountType,string pszPMSIdentifier, int nNumberOfChildCovers,int nTransID,int nSequenceNumber,string pPropertyID,string pClientCode )
        {
            // Returns the row count from ExecuteNonQuery; exceptions are logged with the stack
            // trace and rethrown.
            int numOfRows = innConstants.DEFAULTIDZERO;

            try
            {
                #region "Param declaration"
                        // The array size must match the 35 parameters filled below; adding a field
                        // means resizing it and keeping the indexes contiguous.
                        SqlParameter[] param = new SqlParameter[35];
                        param[0] = new SqlParameter("@roomNumber", SqlDbType.NVarChar);
                        param[0].Value = pszRoomNumber;
                        param[1] = new SqlParameter("@status", SqlDbType.NVarChar);
                        param[1].Value = pszStatus;
                        param[2] = new SqlParameter("@accountNo", SqlDbType.NVarChar);
                        param[2].Value = pszAccountNumber;
                        param[3] = new SqlParameter("@guestID", SqlDbType.NVarChar);
                        param[3].Value = pszGuestID;
                        param[4] = new SqlParameter("@time", SqlDbType.NVarChar);
                        param[4].Value = pszTime;
                        param[5] = new SqlParameter("@duration", SqlDbType.NVarChar);
                        param[5].Value = pszDuration;
                        param[6] = new SqlParameter("@expirationDate", SqlDbType.NVarChar);
                        param[6].Value = pszExpirationDate;
                        param[7] = new SqlParameter("@chargeDescription", SqlDbType.NVarChar);
                        param[7].Value = pszChargeDescription;
                        // The double amounts are sent as Decimal parameters and converted by
                        // ADO.NET when the command runs.
                        param[8] = new SqlParameter("@totalChargeAmount", SqlDbType.Decimal);
                        param[8].Value = nTotalChargeAmount;
                        param[9] = new SqlParameter("@prePaymentAmount", SqlDbType.Decimal);
                        param[9].Value = nPrepaymentAmount;
                        param[10] = new SqlParameter("@tipAmount", SqlDbType.Decimal);
                        param[10].Value = nTipAmount;
                        param[11] = new SqlParameter("@revenueCode", SqlDbType.NVarChar);
                        param[11].Value = pszRevenueCode;
                        param[12] = new SqlParameter("@folioPostingTransCode", SqlDbType.NVarChar);
                        param[12].Value = pszFolioPostingTransCode;
                        param[13] = new SqlParameter("@terminalNumber", SqlDbType.NVarChar);
                        param[13].Value = pszTerminalNumber;
                        param[14] = new SqlParameter("@posTransactionIDNumber", SqlDbType.NVarChar);
                        param[14].Value = pszPOSTransactionIDNumber;
                        param[15] = new SqlParameter("@agentID", SqlDbType.NVarChar);
                        param[15].Value = pszAgentID;
                        param[16] = new SqlParameter("@tableID", SqlDbType.NVarChar);
                        param[16].Value = pszTableID;
                        param[17] = new SqlParameter("@numberOfCovers", SqlDbType.Int);
                        param[17].Value = nNumberOfCovers;
                        param[18] = new SqlParameter("@mealTimePeriod", SqlDbType.NVarChar);
                        param[18].Value = pszMealTimePeriod;
                        param[19] = new SqlParameter("@serverID", SqlDbType.NVarChar);
                        param[19].Value = pszServerID;
                        param[20] = new SqlParameter("@checkNumber", SqlDbType.NVarChar);
                        param[20].Value = pszCheckNumber;
                        param[21] = new SqlParameter("@chargeNumber", SqlDbType.NVarChar);
                        param[21].Value = pszChargeNumber;
                        param[22] = new SqlParameter("@tenderKeyNumber", SqlDbType.NVarChar);
                        param[22].Value = pszTenderKeyNumber;
                        param[23] = new SqlParameter("@splitIndicator", SqlDbType.Bit);
                        param[23].Value = bSplitIndicator;
                        param[24] = new SqlParameter("@fullName", SqlDbType.NVarChar);
                        param[24].Value = pszFullName;
                        param[25] = new SqlParameter("@track", SqlDbType.NVarChar);
                        param[25].Value = pszTrack2;
                        param[26] = new SqlParameter("@posIdentifier", SqlDbType.NVarChar);
                        param[26].Value = pszPOSIdentifier;
                        param[27] = new SqlParameter("@accountType", SqlDbType.NVarChar);
                        param[27].Value = pszAccountType;
                        param[28] = new SqlParameter("@pmsIdentifier", SqlDbType.NVarChar);
                        param[28].Value = pszPMSIdentifier;
                        param[29] = new SqlParameter("@numberOfChileCovers", SqlDbType.Int);
                        param[29].Value = nNumberOfChildCovers;
                        param[30] = new SqlParameter("@transID", SqlDbType.Int);
                        param[30].Value = nTransID;
                        param[31] = new SqlParameter("@sequenceNumber", SqlDbType.Int);
                        param[31].Value = nSequenceNumber;
                        param[32] = new SqlParameter("@propertyID", SqlDbType.Int);
                        // int.Parse throws here for a non-numeric property ID, inside the try, so
                        // it is logged and rethrown.
                        param[32].Value = int.Parse(pPropertyID);
                        param[33] = new SqlParameter("@itemStatus", SqlDbType.Bit);
                        // Every new header row is inserted with itemStatus false.
                        param[33].Value = false;
                        param[34] = new SqlParameter("@clientCode", SqlDbType.NVarChar);
                        param[34].Value = pClientCode;
                #endregion

                // The insert uses objSqlConnection, not posBaseObj's transaction, so it is
                // committed on its own as soon as the event arrives.
                numOfRows = SqlHelper.ExecuteNonQuery(objSqlConnection, CommandType.StoredProcedure, "insert_POSPostRequest", param);
            }
            catch (Exception ex)
            {
                Log.error("Error occured in insertPOSPostRequest function : Message=" + ex.Message.ToString() + ", Stack Trace=" + ex.StackTrace.ToString(), objSqlConnection);
                throw ex;
            }
            return numOfRows;
        }

        //for posrequestdatatable
        private int insertPOSPostRequestData(double nChargeAmount, double nTipAmount, string pszTerminalNumber, string pszCategory, double nServiceCharge, double nTaxAmount, double nDiscount, string pszSelectedItemDescription, string pszSelectedItemNumber,string pszTenderKeyNumber, int nTransID, int nSequenceNumber, string pPropertyID, string pClientCode)
        {
            // Same pattern as the header insert: 15 parameters, row count returned, errors logged
            // and rethrown.
            int numOfRows = innConstants.DEFAULTIDZERO;
            try
            {
                #region "Param declaration"
                    SqlParameter[] param = new SqlParameter[15];
                    param[0] = new SqlParameter("@chargeAmount", SqlDbType.Decimal);
                    param[0].Value = nChargeAmount;
                    param[1] = new SqlParameter("@tipAmount", SqlDbType.Decimal);
                    param[1].Value = nTipAmount;
                    param[2] = new SqlParameter("@terminalNumber", SqlDbType.NVarChar);
                    param[2].Value = pszTerminalNumber;
                    param[3] = new SqlParameter("@category", SqlDbType.NVarChar);
                    param[3].Value = pszCategory;
                    param[4] = new SqlParameter("@serviceCharge", SqlDbType.Decimal);
                    param[4].Value = nServiceCharge;
                    param[5] = new SqlParameter("@taxAmount", SqlDbType.Decimal);
                    param[5].Value = nTaxAmount;
                    param[6] = new SqlParameter("@discount", SqlDbType.Decimal);
                    param[6].Value = nDiscount;
                    param[7] = new SqlParameter("@selectedItemDescription", SqlDbType.NVarChar);
                    param[7].Value = pszSelectedItemDescription;
                    param[8] = new SqlParameter("@selectedItemNumber", SqlDbType.NVarChar);
                    param[8].Value = pszSelectedItemNumber;
                    param[9] = new SqlParameter("@tenderKeyNumber", SqlDbType.NVarChar);
                    param[9].Value = pszTenderKeyNumber;
                    param[10] = new SqlParameter("@transID", SqlDbType.Int);
                    param[10].Value = nTransID;
                    param[11] = new SqlParameter("@sequenceNumber", SqlDbType.Int);
                    param[11].Value = nSequenceNumber;
                    param[12] = new SqlParameter("@propertyID", SqlDbType.Int);
                    param[12].Value = int.Parse(pPropertyID);
                    param[13] = new SqlParameter("@itemStatus", SqlDbType.Bit);
                    // Detail rows are also inserted with itemStatus false.
                    param[13].Value = false;
                    param[14] = new SqlParameter("@clientCode", SqlDbType.NVarChar);
                    param[14].Value = pClientCode;
                #endregion

                    // Like the header insert, this runs outside the posting transaction.
                    numOfRows = SqlHelper.ExecuteNonQuery(objSqlConnection, CommandType.StoredProcedure, "insert_POSPostRequestData", param);
            }
            catch (Exception ex)
            {
                Log.error("Error occured in insertPOSPostRequestData function : Message=" + ex.Message.ToString() + ", Stack Trace=" + ex.StackTrace.ToString(), objSqlConnection);
                throw ex;
            }
            return numOfRows;
        }

        #endregion Insert

        // For Posting Into Reservation
        private DataSet RetrivePOSInfo(int pTrnsID, int pPropertyID, int posRequestID)
        {
            // Returns the stored header and detail rows. Callers pass either a transaction ID with
            // request ID 0 for the final posting, or transaction ID 0 with a folio item's
            // referenceId for the duplicate check.
            DataSet ds = null;
            try
            {
                #region "Param declaration"
                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@transID", SqlDbType.Int);
                param[0].Value = pTrnsID;
                param[1] = new SqlParameter("@propertyID", SqlDbType.Int);
                param[1].Value = pPropertyID;
                param[2] = new SqlParameter("@posRequestID", SqlDbType.Int);
                param[2].Value = posRequestID;
                #endregion

                // Callers read the header from Tables[0] and, for the final posting, the detail
                // lines from Tables[1].
                ds = SqlHelper.ExecuteDataset(objSqlConnection, CommandType.StoredProcedure, "dbo.get_PosRequestData", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        //bring reservation details
        public DataSet getReservationDetailsBasedonRoomNumber(string pRoomNumber, string pFolioId, string pPropertyID)
        {
            #region "Param declaration"
            // Looks up the reservation behind a room number and folio number. It returns null when
            // the @errFlag output equals innConstants.DEFAULTIDONE, and otherwise returns the
            // dataset, which may still have no rows.
            SqlParameter[] param = new SqlParameter[4];
            param[0] = new SqlParameter("@roomNo", SqlDbType.NVarChar);
            param[0].Value = pRoomNumber;
            param[1] = new SqlParameter("@folioId", SqlDbType.Int);
            // The folio ID arrives as a string, often DefaultIDMinusOneString, and is converted to
            // the Int parameter type when the command executes.
            param[1].Value = pFolioId;
            param[2] = new SqlParameter("@pbxPropertyID", SqlDbType.NVarChar);
            param[2].Value = pPropertyID;
            param[3] = new SqlParameter("@errFlag", SqlDbType.Int);
            param[3].Direction = ParameterDirection.Output;
            #endregion

            DataSet ds = SqlHelper.ExecuteDataset(objSqlConnection, CommandType.StoredProcedure, "get_pbxDetailsBasedonRoomNumber", param);

            // The output parameter is only readable after execution, so the error check must
            // follow the call.
            if (Convert.ToString(param[3].Value) == innConstants.DEFAULTIDONE.ToString())
            {
                ds = null;
            }

            return ds;
        }

        //"update" status for requestdatatable
        private int updatePOSStatusForEachRequestData(int pTransID, int pPropertyID)
        {
            // Called only after the folio is saved and committed, with the transaction ID from the
            // header row; returns the number of rows updated.
            int numOfRows = innConstants.DEFAULTIDZERO;

            try
            {
                #region "Param declaration"
                    SqlParameter[] param = new SqlParameter[2];
                    param[0] = new SqlParameter("@transID", SqlDbType.Int);
                    param[0].Value = pTransID;
                    param[1] = new SqlParameter("@propertyID", SqlDbType.Int);
                    param[1].Value = pPropertyID;
                #endregion

                    // Runs on objSqlConnection outside the posting transaction, after EndInnTran.
                    numOfRows = SqlHelper.ExecuteNonQuery(objSqlConnection, CommandType.StoredProcedure, "update_POSRequestData", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return numOfRows;
        }

        #endregion Stored Procedures

        #region Generate POS Post Response

        /// <summary>
        /// The guest name is escaped. Other values are concatenated into the XML as they are.
        /// </summary>
        public static string PosPostResponseMessageBody(string pFullName, string pAccountNumber, string pGenericStatus, string pFolioPostingTransCode,
            string pGeneralResponseCode, string pGeneralRemark, string pPmsIdentifier, string pTransID, string pSeqID)
        {
            // Output is a single ReservationDetails element; PosRelatedEvents passes GenericStatus
            // "1" with "Accepted" or "0" with "Denied".
            StringBuilder Message = new StringBuilder();
            try
            {
                Message.Append("<ReservationDetails>");
                // SecurityElement.Escape turns characters such as "&" into entities, so "A & B"
                // becomes "A &amp; B".
                Message.Append("<GuestName>" + SecurityElement.Escape(pFullName) + "</GuestName>");
                Message.Append("<ReservationID>" + pAccountNumber + "</ReservationID>");
                Message.Append("<GenericStatus>" + pGenericStatus + "</GenericStatus>");
                Message.Append("<FolioPostingTransCode>" + pFolioPostingTransCode + "</FolioPostingTransCode>");
                Message.Append("<GeneralResponseCode>" + pGeneralResponseCode + "</GeneralResponseCode>");
                Message.Append("<GeneralRemark>" + pGeneralRemark + "</GeneralRemark>");
                Message.Append("<PmsIdentifier>" + pPmsIdentifier + "</PmsIdentifier>");
                Message.Append("<TransID>" + pTransID + "</TransID>");
                Message.Append("<SeqID>" + pSeqID + "</SeqID>");
                // AttemptCount is always written as 0.
                Message.Append("<AttemptCount>0</AttemptCount>");
                Message.Append("</ReservationDetails>");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Message.ToString();
        }       

        /// <summary>
        /// Sends nothing when the IP address is empty or the body fails validation. Otherwise it
        /// calls the asynchronous web service on the configured PbxPort and queues the message when
        /// that call returns false.
        /// </summary>
        public void ProcessResponse(string body, string ipAddress)
        {
            // int.Parse on the PbxPort setting throws when the key is missing or non-numeric, and
            // the exception propagates out of this method.
            if (!Utils.IsStringEmptyOrNull(ipAddress) && Utils.IsValidXML(body, objSqlConnection))
            {
                //Posting data into pms
                if (PBXReservation.AsyncWebserviceCall(ipAddress, int.Parse(ConfigurationSettings.AppSettings["PbxPort"].ToString()), body, innConstants.posRelatedEvent.POSPOSTRESPONSE.ToString()))
                {
                    // A successful web service call returns immediately, so the queue fallback
                    // runs only on a false result.
                    Log.error("Pos Response information successfully sent to 'PlaceXmlinQueue' WebMethod", objSqlConnection);

                    return;
                }
               
                Log.error("Exception occured in 'PlaceXmlinQueue' Webmethod", objSqlConnection);
                // The same XML body is queued under the POSPOSTRESPONSE event name.
                Utils.SendMessageToQueue(body, innConstants.posRelatedEvent.POSPOSTRESPONSE.ToString(), objSqlConnection);
            }
        }

        #endregion Generate POS Post Response

        #region Folio Event Publisher

        /// <summary>
        /// Publish Folio Updated event.
        /// </summary>
        private void PublishFolioEvent(int clientId, int propertyId, int confirmationNumber, int reservationId, int folioId, int houseAccountId,
            IEnumerable<Guid> itemIds, int folioStatus)
        {
            // A publishing failure is logged and does not undo the committed posting.
            try
            {
                // Publishing is gated per client by the "inncenter.reservations.v2" toggle; with
                // the toggle off, no event is raised.
                if (!new Utils().IsToggleEnabled(clientId, -1, "inncenter.reservations.v2"))
                {
                    return;
                }

                // The scope supplies the event publisher and is disposed when the block ends.
                using (var eventPublisherScope = innUtilsV2.Events.EventPublisherScope.BeginScope())
                {
                    var folioEventPublisher = SetupFolioEventPublisher(objSqlConnection, eventPublisherScope.GetEventPublisher());

                    // folioStatus tells the two posting paths apart, choosing a reservation-folio
                    // or an account-folio event.
                    if (folioStatus != (int)innConstants.FolioStatusID.Closed)
                    {
                        folioEventPublisher.RaiseReservationFolioUpdatedEvent(clientId, propertyId, confirmationNumber, reservationId,
                            folioId, itemIds);
                    }
                    else
                    {
                        // The houseAccountId argument holds ACC's AccountID, which on this path
                        // can be either a matched account or the unassigned house account.
                        folioEventPublisher.RaiseAccountFolioUpdatedEvent(clientId, propertyId, houseAccountId, folioId, itemIds);
                    }
                }
            }
            catch (Exception publishEx)
            {
                // Errors are only logged here, so the caller goes on to update the request rows.
                Log.error(publishEx, objSqlConnection);
            }
        }

        /// <summary>
        /// Builds the folio publisher from the scope's publisher, the PublisherId app setting and
        /// the shared connection.
        /// </summary>
        private static Events.FolioEventPublisher SetupFolioEventPublisher(SqlConnection sqlConnection, zenraLix.Events.IZenraLixEventPublisher eventPublisher)
        {
            return new innUtilsV2.Events.FolioEventPublisher(eventPublisher, ConfigurationManager.AppSettings["PublisherId"], sqlConnection);
        }

        #endregion
    }
}
