/*
 * Answers incoming POS folio events by reading folio data through SQL Server stored procedures,
 * wrapping each result row in a ReservationDetails XML message and pushing it to a PBX IP address.
 * HandlePosFolioEvent parses the incoming key/value text and replaces empty values with defaults.
 * When the property asks for it, it also maps the room number through its room id. It then
 * dispatches on the event name to getFolioInformation or getFolioItems. Those handlers build each
 * message with responseMessageBody and pass it to processMessage, which either sends it or puts it
 * on the error queue. Every query shares the one SqlConnection created in the string constructor.
 */
using zenraLix.innUtilsV2;
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security;
using System.Text;


namespace zenraLix.innUtilsV2
{
    public class POSFolioAdapter
    {

        /// <summary>
        /// The same connection string feeds both objSqlConnection and pbxBaseObj in the string
        /// constructor.
        /// </summary>
        private string connDBString = String.Empty;
        public innCrsBase pbxBaseObj;
        public SqlConnection objSqlConnection;

        /// <summary>
        /// Leaves objSqlConnection and pbxBaseObj unset, while every query path in this class
        /// passes objSqlConnection, so event handling needs the string constructor.
        /// </summary>
        public POSFolioAdapter()
        {

        }

        public POSFolioAdapter(string pConnString)
        {
            connDBString = pConnString;
            objSqlConnection = new SqlConnection(connDBString);
            pbxBaseObj = new innCrsBase(connDBString);
        }


        #region HandlePosFolioEvent
        /// <summary>
        /// This function acts as the entry point for all events 
        /// triggered by POS Folio COM server
        /// </summary>
        /// <param name="posFolioInfo"></param>
        /// <param name="eventName"></param>
        /// <param name="propertyId"></param>
        /// <returns></returns>
        public string HandlePosFolioEvent(string posFolioInfo, string eventName, string propertyId)
        {
            /* Initialize variable to be returned to COM as string */
            string returnString = innConstants.checkEventItemProcessed.Fail.ToString();
            string serviceErrorResponse = string.Empty;

            try
            {
                // A Hashtable indexer returns null for a missing key, so each ToString call below
                // throws if its key is absent; all four keys must be present in posFolioInfo.
                Hashtable posFolioHashTable = DeviceFactory.LoadHashData(posFolioInfo);
                // Empty room, station and account values become
                // innConstants.DefaultIDMinusOneString, so the stored procedures always receive a
                // value.
                string roomNo = (posFolioHashTable["pszRoomNumber"].ToString() == string.Empty) ?
                    innConstants.DefaultIDMinusOneString : posFolioHashTable["pszRoomNumber"].ToString();

                string stationNo = (posFolioHashTable["pszStationNumber"].ToString() == string.Empty) ?
                innConstants.DefaultIDMinusOneString : posFolioHashTable["pszStationNumber"].ToString();

                string accountNo = (posFolioHashTable["pszAccountNumber"].ToString() == string.Empty) ?
                innConstants.DefaultIDMinusOneString : posFolioHashTable["pszAccountNumber"].ToString();

                // A missing transaction id becomes "1", and every message sent for this event
                // carries it as TransID.
                string transId = (posFolioHashTable["nTransID"].ToString() == string.Empty) ? "1" : posFolioHashTable["nTransID"].ToString();

                // The mapping runs only when the property's useRoomNumbers value is exactly 1.
                // GetPropertyDetailsUseRoomNumbers throws ArgumentException for a property with no
                // details row, which ends the event with that exception.
                if (!string.IsNullOrEmpty(roomNo) && this.GetPropertyDetailsUseRoomNumbers(propertyId) == 1)
                {
                    string sRoomID = Utils.GetInterfaceMappingRoomID(Convert.ToInt32(propertyId), roomNo, this.objSqlConnection).ToString();
                    // If no room of the property has the mapped id, GetRoomNumberByRoomId returns
                    // an empty string, and that empty room number is what the handlers query with.
                    roomNo = this.GetRoomNumberByRoomId(Convert.ToInt32(propertyId), Convert.ToInt32(sRoomID));
                }

                // Names match exactly and case-sensitively. Any other event name leaves
                // returnString at the Fail status.
                switch (eventName)
                {
                    case "REQUESTFOLIOINFORMATIONEVENT":
                        {
                            returnString = this.getFolioInformation(accountNo, roomNo, stationNo, propertyId, transId);
                        }
                        break;
                    case "REQUESTFOLIOITEMSEVENT":
                        {
                            returnString = this.getFolioItems(accountNo, roomNo, stationNo, propertyId, transId);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure in parsing, mapping or either handler propagates to the caller
                // instead of producing a status string.
                throw ex;
            }

            // The result is the handler's return value, which is either the last XML message built
            // or a status string.
            return (!String.IsNullOrEmpty(serviceErrorResponse)) ? serviceErrorResponse : returnString;
        }

        /// <summary>
        /// Sends the folio items and the balance of a reservation
        /// </summary>
        /// <param name="pAccountNo"></param>
        /// <param name="pRoomNo"></param>
        /// <returns></returns>
        private string getFolioItems(string pAccountNo, string pRoomNo, string pStationNo, string pPropertyID,
                                            string pTransID)
        {
            string toSendToPBX = string.Empty;
            string strOut = innConstants.checkEventItemProcessed.Fail.ToString();
            try
            {
                // The result holds up to three tables: table 0 is a header row with IpAddress,
                // GuestName and ReservationID; table 1 holds one row per charge; an optional table
                // 2 holds the balance.
                DataSet dstFolioItems = pbxFolioItems(Convert.ToInt32(pAccountNo), pRoomNo, pStationNo, Convert.ToInt32(pPropertyID));
                // When table 1 has no rows, nothing is sent and the caller gets "There is no
                // FolioItems".
                if (dstFolioItems.Tables.Count > 0 && dstFolioItems.Tables[1].Rows.Count > innConstants.DEFAULTIDZERO)
                {
                    DataTable dt = dstFolioItems.Tables[1];
                    // The target IP comes from the header row; a DBNull becomes empty. An empty or
                    // invalid IP skips all sending, so strOut stays Fail and no XML is returned.
                    string m_IpAddress = (Convert.IsDBNull(dstFolioItems.Tables[0].Rows[0]["IpAddress"])) ? String.Empty : dstFolioItems.Tables[0].Rows[0]["IpAddress"].ToString();
                    if (m_IpAddress != String.Empty & PBXReservation.IsValidIP(m_IpAddress))
                    {
                        int counter = 0;
                        foreach (DataRow dr in dt.Rows)
                        {
                            // The sequence numbers count up and the last row gets 9999. With 3
                            // rows, counter goes 0→1 (0≠2), 1→2 (1≠2), then 2→9999 (2==2), so the
                            // rows are numbered 1, 2, 9999. A single row gets 9999 at once.
                            counter = (counter == (dt.Rows.Count - 1)) ? 9999 : counter + 1;
                            // Guest name and reservation id come from the header row and are
                            // repeated in each item message. Status, balance, station, inhibit,
                            // limit and access level stay empty.
                            toSendToPBX = responseMessageBody(dstFolioItems.Tables[0].Rows[0]["GuestName"].ToString(), //pszFullName
                                            dstFolioItems.Tables[0].Rows[0]["ReservationID"].ToString(), //pszAccountNumber
                                            String.Empty, //nGenericStatus
                                            dr["ChargeDescription"].ToString(), //pszChargeDescription
                                            dr["ChargeAmount"].ToString(), //m_strChargeAmount
                                            dr["dateeffective"].ToString(), //m_strPostDate
                                            pRoomNo,
                                            String.Empty, //pszBalanceAmount
                                            String.Empty, //pszStationNumber
                                            String.Empty, //pszInHibit
                                            String.Empty,
                                            String.Empty,
                                            pTransID, //m_strTransID
                                            counter.ToString());//m_strSeqID                                             

                            //**** Send Data To PBX ****/
                            strOut = processMessage(toSendToPBX, m_IpAddress, "FOLIOITEM");
                        }

                        // The balance message follows the items only when the last item send did
                        // not return Fail and a third table exists with at least one row. strOut
                        // holds only the last item's result, not earlier ones.
                        if (strOut != innConstants.checkEventItemProcessed.Fail.ToString() && dstFolioItems.Tables.Count == 3 && dstFolioItems.Tables[2].Rows.Count > 0)
                        {
                            // The balance message has an empty guest name and a fixed SeqID of
                            // 9999. The balance is formatted with two decimals, so 12.5 becomes
                            // "12.50".
                            toSendToPBX = responseMessageBody(String.Empty, dstFolioItems.Tables[0].Rows[0]["ReservationID"].ToString(),
                                            String.Empty,
                                            String.Empty,
                                            String.Empty,
                                            String.Empty,
                                            pRoomNo,
                                            String.Format("{0:F2}", dstFolioItems.Tables[2].Rows[0]["balance"]),
                                            String.Empty,
                                            String.Empty,
                                            String.Empty,
                                            String.Empty,
                                            pTransID,
                                            "9999");

                            //**** Send Data To PBX ****/
                            strOut = processMessage(toSendToPBX, m_IpAddress, "BALANCE");
                        }
                    }
                }
                else
                {
                    // This status is returned only when no message was built, because toSendToPBX
                    // stays empty on this path.
                    strOut = "There is no FolioItems";
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

            // If any message was built, the caller gets the last XML sent, such as the balance
            // message, instead of the send status.
            return (!String.IsNullOrEmpty(toSendToPBX)) ? toSendToPBX : strOut;
        }

        /// <summary>
        /// The account number parsed by the caller is passed as the confirmation number; room and
        /// station are passed as text.
        /// </summary>
        private DataSet pbxFolioItems(int pConfirmationNo, string pRoomNo, string pStationID, int pPropertyID)
        {
            SqlParameter[] parameter = new SqlParameter[4];
            parameter[0] = new SqlParameter("@confirmationNo", SqlDbType.Int);
            parameter[0].Value = pConfirmationNo;

            parameter[1] = new SqlParameter("@roomNo", SqlDbType.NVarChar);
            parameter[1].Value = pRoomNo;

            parameter[2] = new SqlParameter("@stationID", SqlDbType.NVarChar);
            parameter[2].Value = pStationID;

            parameter[3] = new SqlParameter("@propertyID", SqlDbType.Int);
            parameter[3].Value = pPropertyID;

            DataSet ds = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(objSqlConnection, CommandType.StoredProcedure, "get_FolioItemsByRoomNoandConfirmationNo", parameter);
            return ds;
        }


        private string getFolioInformation(string pAccountNo, string pRoomNo, string pStationNo, string pPropertyID,
                                            string pTransID)
        {
            string toSendToPBX = string.Empty;
            string strOut = innConstants.checkEventItemProcessed.Fail.ToString();

            // Unlike getFolioItems, the target IP comes from the property record, not from the
            // query result.
            property pty = new property(objSqlConnection, Convert.ToInt32(pPropertyID));
            string m_IpAddress = pty.PIpAddress;

            try
            {
                DataSet dstFolioInformation = pbxFolioInformation(Convert.ToInt32(pAccountNo), pRoomNo, pStationNo, Convert.ToInt32(pPropertyID));
                // Only table 0 is read; each row describes one folio to report.
                if (dstFolioInformation.Tables[0].Rows.Count > innConstants.DEFAULTIDZERO)
                {
                    int counter = 0;
                    foreach (DataRow dr in dstFolioInformation.Tables[0].Rows)
                    {
                        // This uses the same numbering as getFolioItems: the last row is sent with
                        // SeqID 9999, and earlier rows with 1, 2, and so on.
                        counter = (counter == (dstFolioInformation.Tables[0].Rows.Count - 1)) ? 9999 : counter + 1;
                        // folioid is sent as ReservationID, with GenericStatus "0" and zero
                        // amounts. InHibit is the row's posPosting value lowercased, and the limit
                        // and access level come from the row.
                        toSendToPBX = responseMessageBody(dr["GuestName"].ToString(), //pszFullName
                                        dr["folioid"].ToString(), //pszAccountNumber
                                        "0", //nGenericStatus
                                        String.Empty, //pszChargeDescription
                                        "0", //m_strChargeAmount
                                        String.Empty, //m_strPostDate
                                        dr["RoomNumber"].ToString(),
                                        "0", //pszBalanceAmount
                                        dr["StationNumber"].ToString(), //pszStationNumber
                                        dr["posPosting"].ToString().ToLower(), //pszInHibit
                                        dr["RestrictionLimit"].ToString(),
                                        dr["Accesslevel"].ToString(),
                                        pTransID, //m_strTransID
                                        counter.ToString());//m_strSeqID                    

                        //**** Send Data To PBX ****/
                        strOut = processMessage(toSendToPBX, m_IpAddress, "FolioInformation");
                    }
                }
                else
                {
                    strOut = "There is no FolioData";
                }

                // processMessage returns Fail only when the IP is empty or invalid or the XML is
                // invalid. A failed or throwing send returns AddToQueue instead. So this fallback
                // runs when there were no rows, or when the last row could not be sent at all.
                if (strOut == innConstants.checkEventItemProcessed.Fail.ToString() || strOut == "There is no FolioData")
                {
                    // The fallback reports the request's own account, room and station with
                    // GenericStatus "2", InHibit "1" and SeqID 9999. It goes to the same IP as the
                    // row messages.
                    toSendToPBX = responseMessageBody(String.Empty, pAccountNo, "2", String.Empty, "0", String.Empty, pRoomNo, "0",
                                    pStationNo, "1", String.Empty, String.Empty, pTransID, "9999");
                    //**** Send Data To PBX ****/
                    strOut = processMessage(toSendToPBX, m_IpAddress, "FolioInformation");
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

            // Because the fallback always builds a message, this method returns the last XML built
            // whenever a query result comes back.
            return (!String.IsNullOrEmpty(toSendToPBX)) ? toSendToPBX : strOut;
        }

        /// <summary>
        /// This takes the same four parameters as pbxFolioItems and differs only in the stored
        /// procedure it runs.
        /// </summary>
        private DataSet pbxFolioInformation(int pConfirmationNo, string pRoomNo, string pStationID, int pPropertyID)
        {
            SqlParameter[] parameter = new SqlParameter[4];
            parameter[0] = new SqlParameter("@confirmationNo", SqlDbType.Int);
            parameter[0].Value = pConfirmationNo;

            parameter[1] = new SqlParameter("@roomNo", SqlDbType.NVarChar);
            parameter[1].Value = pRoomNo;

            parameter[2] = new SqlParameter("@stationID", SqlDbType.NVarChar);
            parameter[2].Value = pStationID;

            parameter[3] = new SqlParameter("@propertyID", SqlDbType.Int);
            parameter[3].Value = pPropertyID;

            DataSet ds = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(objSqlConnection, CommandType.StoredProcedure, "get_FolioByRoomNoandConfirmationNo", parameter);
            return ds;
        }

        #endregion

        #region Methods

        /// <summary>
        /// This function returns response message body for PBX 
        /// for specified succes/failed/notfound request
        /// </summary>
        /// <param name="pFullName"></param>
        /// <param name="pAccountNumber"></param>
        /// <param name="pGenericStatus"></param>
        /// <param name="pStationNumber"></param>
        /// <param name="pInHibit"></param>
        /// <returns></returns>
        private string responseMessageBody(string pFullName, string pAccountNumber, string pGenericStatus, string pChargeDescription, string pChargeAmount,
                                            string pPostDate, string pRoomNumber, string pBalanceAmount, string pStationNumber, string pInHibit, string pRestrictionLimit,
                                            string pAccessLevel, string pTransID, string pSeqID)
        {
            // The guest name and charge description are escaped. Other values are joined into
            // the XML as they are.
            StringBuilder sbPbxResponse = new StringBuilder();
            // The elements are always written in this fixed order, with one ReservationDetails
            // element per message.
            try
            {

                sbPbxResponse.Append("<ReservationDetails>");
                // SecurityElement.Escape replaces XML special characters, so a guest name
                // containing "&" or "<" still yields well-formed XML.
                sbPbxResponse.Append("<GuestName>" + SecurityElement.Escape(pFullName) + "</GuestName>");
                sbPbxResponse.Append("<ReservationID>" + pAccountNumber + "</ReservationID>");
                sbPbxResponse.Append("<StationID>" + pStationNumber + "</StationID>");
                sbPbxResponse.Append("<GenericStatus>" + pGenericStatus + "</GenericStatus>");
                sbPbxResponse.Append("<ChargeDescription>" + SecurityElement.Escape(pChargeDescription) + "</ChargeDescription>");
                sbPbxResponse.Append("<ChargeAmount>" + pChargeAmount + "</ChargeAmount>");
                sbPbxResponse.Append("<PostDate>" + pPostDate + "</PostDate>");
                sbPbxResponse.Append("<RoomNumber>" + pRoomNumber + "</RoomNumber>");
                sbPbxResponse.Append("<BalanceAmount>" + pBalanceAmount + "</BalanceAmount>");
                // pInHibit must not be null, because ToLower is called on it. All callers in this
                // class pass a string.
                sbPbxResponse.Append("<InHibit>" + pInHibit.ToLower() + "</InHibit>");
                sbPbxResponse.Append("<RestrictionLimit>" + pRestrictionLimit + "</RestrictionLimit>");
                sbPbxResponse.Append("<AccessLevel>" + pAccessLevel + "</AccessLevel>");
                sbPbxResponse.Append("<TransID>" + pTransID + "</TransID>");
                sbPbxResponse.Append("<SeqID>" + pSeqID + "</SeqID>");
                // AttemptCount always starts at 0 in the message as built here.
                sbPbxResponse.Append("<AttemptCount>0</AttemptCount>");
                sbPbxResponse.Append("</ReservationDetails>");
            }
            catch (Exception exc)
            {
                throw exc;
            }

            return sbPbxResponse.ToString();
        }

        /// <summary>
        /// This function call's webservice and passes XML
        /// if something is wrong logs it into error queue
        /// </summary>
        /// <param name="strFolioInformation"></param>
        public static string processMessage(string strFolioInformation, string m_IpAddress, string label)
        {
            // Results map to three statuses: Fail when a precondition fails and nothing is queued,
            // Success when the send reports true, and AddToQueue when it reports false or throws.
            string replytext = innConstants.checkEventItemProcessed.Fail.ToString();
            // All three checks must pass before any send: an IP that is present and valid, and a
            // body that passes PBXReservation.IsValidXML.
            if (!Utils.IsStringEmptyOrNull(m_IpAddress) && PBXReservation.IsValidIP(m_IpAddress) && PBXReservation.IsValidXML(strFolioInformation))
            {
                try
                {
                    // The message goes to the given IP on innConstants.PbxPort. The label, such as
                    // "FOLIOITEM" or "BALANCE", travels with it.
                    bool replytextflag = PBXReservation.AsyncWebserviceCall(m_IpAddress, innConstants.PbxPort,
                                                        strFolioInformation, label);

                    /* Add it to an error queue if error occurs */
                    if (!replytextflag)
                    {
                        // The same XML and label are stored under innConstants.pbxQueueName.
                        PBXReservation.Add2ErrorQueue(strFolioInformation, label, innConstants.pbxQueueName);
                        replytext = innConstants.checkEventItemProcessed.AddToQueue.ToString();
                    }
                    else
                    {
                        replytext = innConstants.checkEventItemProcessed.Success.ToString();
                    }
                }

                catch
                {
                    // An exception during the send is handled exactly like a false result: the
                    // message is queued and the exception is not rethrown.
                    PBXReservation.Add2ErrorQueue(strFolioInformation, label, innConstants.pbxQueueName);
                    replytext = innConstants.checkEventItemProcessed.AddToQueue.ToString();
                }

            }

            return replytext;
        }

        /// <summary>
        /// Get value of useRoomNumber from Property Details
        /// </summary>
        /// <param name="propertyId"></param>
        /// <returns >between none, yes and use room number instead use rate name</returns>
        private int GetPropertyDetailsUseRoomNumbers(string propertyId)
        {
            // Reads the first row of the property details for the given id.
            ReservationQueries reservationQueries = new ReservationQueries(this.objSqlConnection);
            DataSet dsPropertyDetails = reservationQueries.getPropertyDetails(Convert.ToInt32(propertyId));

            if (dsPropertyDetails?.Tables.Count > 0 && dsPropertyDetails.Tables[0].Rows.Count > 0)
            {
                object useRoomNumberObj = dsPropertyDetails.Tables[0].Rows[0]["useRoomNumbers"];

                // Callers treat only the value 1 as enabling room mapping; a DBNull counts as 0
                // below.
                if (!Convert.IsDBNull(useRoomNumberObj))
                    return Convert.ToInt32(useRoomNumberObj);

                return 0;
            }

            // A missing dataset or an empty first table is treated as an error, not as 0.
            throw new ArgumentException("Unable to retrieve UseRoomNumbers from Property Details");
        }

        /// <summary>
        /// Returns rooms by room id
        /// </summary>
        /// <param name="propertyId"></param>
        /// <param name="roomId"></param>
        /// <returns></returns>
        private string GetRoomNumberByRoomId(int propertyId, int roomId)
        {
            SqlParameter[] parms = new SqlParameter[1];
            parms[0] = new SqlParameter("@propertyID", SqlDbType.Int);
            parms[0].Value = propertyId;

            // Loads every room of the property and finds the id in memory, so the cost grows with
            // the property's room count.
            DataSet dsRooms = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(objSqlConnection, CommandType.StoredProcedure, "get_rooms_byProperty", parms);
            if (dsRooms?.Tables.Count > 0 && dsRooms.Tables[0].Rows.Count > 0)
            {
                // Each row's roomID must convert to an int. If several rows share the id, the
                // first one wins.
                var roomRow = dsRooms.Tables[0].AsEnumerable().Where(r => Convert.ToInt32(r["roomID"]) == roomId).FirstOrDefault();
                // Field<string> requires the roomNumber column to hold a string. No match gives an
                // empty string.
                return roomRow?.Field<string>("roomNumber") ?? string.Empty;
            }

            return string.Empty;
        }

        #endregion
    }
}
