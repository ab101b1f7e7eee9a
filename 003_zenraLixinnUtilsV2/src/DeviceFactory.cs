/*
 * Routes device events that arrive as XML to the matching adapter, but only when the event's date
 * is not locked for the property. PostEventData flattens the XML into a Hashtable with
 * LoadHashData. When the property id is "-1" it looks the property up from the station or room
 * number, then asks Utils.checkLockStatus whether the date is open. It then switches on the event
 * name to the PBX, key-lock, POS folio or POS adapters and returns their result string. The other
 * methods wrap stored procedures through SqlHelper, some over the inherited ConnInnUtils and some
 * over objSqlConnection.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Xml;
using System.IO;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
    public class DeviceFactory : innUtilBase
    {
        public innCrsBase pbxBaseObj;

        /// <summary>
        /// Assigned only by the string constructor, and both getEventXMLSchamaBasedonEventName and
        /// getPropertyBasedOnPBXInfo run over it, so those methods need an instance built that way.
        /// </summary>
        public SqlConnection objSqlConnection;

        /// <summary>
        /// Source for every connection PostEventData and its adapters create; stays empty unless
        /// the string constructor or the ConnDBString setter fills it.
        /// </summary>
        private string connDBString = string.Empty;

        /// <summary>
        /// Leaves every connection field unset, so ConnDBString must be assigned before
        /// PostEventData can reach the database.
        /// </summary>
        public DeviceFactory()
        {
        }

        public string ConnDBString { get { return connDBString; } set { connDBString = value; } }

        /// <summary>
        /// Sets up both the connection string and objSqlConnection from one value, and also resets
        /// the inherited Session's entityCount entry to innConstants.DEFAULTIDZERO.
        /// </summary>
        public DeviceFactory(string pSqlConnection)
        {
            connDBString = pSqlConnection;
            Session["entityCount"] = innConstants.DEFAULTIDZERO;
            objSqlConnection = new SqlConnection(pSqlConnection);
            pbxBaseObj = new innCrsBase(pSqlConnection);
        }

        /// <summary>
        /// Only sets the inherited ConnInnUtils, which fillLedgerAccountsBasedonPropertyID uses;
        /// connDBString stays empty, so PostEventData is not usable from an instance built this
        /// way.
        /// </summary>
        public DeviceFactory(SqlConnection connInnUtils)
        {
            base.ConnInnUtils = connInnUtils;
        }

        /// <summary>
        /// Returns the chosen handler's result string. Names with no case keep the Fail value,
        /// names with an empty case return NotImplemented, and a locked date returns the
        /// lockMessage app setting instead.
        /// </summary>
        public string PostEventData(string pEventInfoInXml, string pEvent, string pPropertyID, string sClientCode, string sUserID)
        {
            String sResult = innConstants.checkEventItemProcessed.Fail.ToString();
            // One connection object, not opened here, is shared by logging, Utils, FolioQueries
            // and the room-to-station lookup below.
            SqlConnection connInnUtils = new SqlConnection(connDBString);
            Log.error("LoadHashData - Started", sUserID, sClientCode, connInnUtils);
            Hashtable sPropertyHashTable = LoadHashData(pEventInfoInXml);
            Log.error("LoadHashData - Ended", sUserID, sClientCode, connInnUtils);

            // Defaults the lock-check date to today's local date in month/day/year form; a pszDate
            // element in the event replaces it as given, without reformatting.
            String sDate = System.DateTime.Now.ToString("MM/dd/yyyy");
            String sStationID = string.Empty;
            string sStatus = string.Empty;

            if (sPropertyHashTable["pszDate"] != null)
            {
                sDate = sPropertyHashTable["pszDate"].ToString();
            }
            Log.error("Date for checkLockStatus - " + sDate, sUserID, sClientCode, connInnUtils);

            // "-1" means the caller does not know the property, so it is derived from the PBX
            // station. If pszStationNumber is absent or empty, pszRoomNumber must be present or
            // ToString throws a NullReferenceException.
            if (pPropertyID == "-1")
            {
                Log.error("Comtrol for Multiple Property - Started", sUserID, sClientCode, connInnUtils);
                string sStationNumber = string.Empty;
                if (sPropertyHashTable["pszStationNumber"] != null)
                {
                    sStationNumber = sPropertyHashTable["pszStationNumber"].ToString();
                }

                if (sStationNumber == string.Empty)
                {
                    string sRoomNumber = sPropertyHashTable["pszRoomNumber"].ToString();
                    Log.error("Room Number = " + sRoomNumber, sUserID, sClientCode, connInnUtils);

                    sStationNumber = PBXReservation.getStationIDBasedonRoomNumberAndClientCode(sRoomNumber, sClientCode, connInnUtils);
                }

                // The returned string must parse as an integer, because it is converted with
                // Convert.ToInt32 for the lock check and the time zone lookup below.
                pPropertyID = getPropertyBasedOnPBXInfo(sClientCode, sStationNumber);
                Log.error("Client Code = " + sClientCode, sUserID, sClientCode, connInnUtils);
                Log.error("Station Number = " + sStationNumber, sUserID, sClientCode, connInnUtils);
                Log.error("Property ID = " + pPropertyID, sUserID, sClientCode, connInnUtils);
                Log.error("Comtrol for Multiple Property - Ended", sUserID, sClientCode, connInnUtils);
            }

            // Read apart from the "-1" branch; only MAIDCODEEVENT uses sStationID and sStatus, and
            // they stay empty when the elements are missing.
            if (sPropertyHashTable["pszStationNumber"] != null)
            {
                sStationID = sPropertyHashTable["pszStationNumber"].ToString();
            }

            if (sPropertyHashTable["pszStatus"] != null)
            {
                sStatus = sPropertyHashTable["pszStatus"].ToString();
            }

            Utils objUtils = new Utils(connInnUtils);
            //Here we Check the lock status of System Date with the lock status of Business Date
            if (objUtils.checkLockStatus(sDate, Convert.ToInt32(pPropertyID)) == string.Empty)
            {
                PBXAdapter pbxAdapterObj = new PBXAdapter(connDBString);
                KeyLockAdapter keyLockAdapterObj = new KeyLockAdapter(connDBString);
                FolioQueries folioQuery = new FolioQueries(connInnUtils);
                // The property's time zone value is looked up once and handed to each posting
                // adapter that takes one.
                DateTime sTimeZone = folioQuery.GetPropertyTimeZone(Convert.ToInt32(pPropertyID));

                // Matching is exact and case-sensitive on upper-case names, and there is no
                // default branch.
                switch (pEvent)
                {
                    case "POSTCALLCHARGEEVENT":
                        sResult = pbxAdapterObj.CreateFolioItemForPBX(pEventInfoInXml, pEvent, pPropertyID, sTimeZone);
                        break;

                    case "EXPRESSCHECKOUTREQUESTEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "GUESTMESSAGEDELIVEREDEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "GUESTMESSAGEREQUESTEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "REQUESTFOLIOINFORMATIONEVENT":
                        POSFolioAdapter posFolioAdapterObj = new POSFolioAdapter(connDBString);
                        sResult = posFolioAdapterObj.HandlePosFolioEvent(pEventInfoInXml, pEvent, pPropertyID);
                        break;

                    case "REQUESTFOLIOITEMSEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "REQUESTROOMSTATUSEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "RESTRICTMOVIEEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "RESYNCDATAEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "RESYNCDATARESPONSEEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "RESYNCENDEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "RESYNCENDRESPONSEEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "RESYNCSTARTEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "RESYNCSTARTRESPONSEEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "RFIDREADRESPONSEEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "RFIDWRITERESPONSEEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "ROOMSTATUSEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "UHLLFAILUREEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "UNKNOWNEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "DONOTDISTURBEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "LODGINGLINKDESCRIBEEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "LODGINGLINKSTARTEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "LODGINGLINKSTOPEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "MESSAGECOUNTEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "NEWMESSAGENOTIFICATIONEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "KEYCREATEEVENT":
                        sResult = keyLockAdapterObj.KeyCreateRelatedEvent(pEventInfoInXml, pEvent, pPropertyID);
                        break;

                    case "KEYLINKEVENT":
                        sResult = keyLockAdapterObj.KeyLinkRelatedEvent(pEventInfoInXml, pEvent, pPropertyID);
                        break;

                    case "POSPAYMENTNOTIFICATIONEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "POSPOSTREQUESTDATAEVENT":
                        POSAdapter posAdapterObj1 = new POSAdapter(ConnDBString);
                        // Passes the fixed string "8" in the slot where POSPOSTREQUESTEVENT passes
                        // the event's pszFolioPostingTransCode value.
                        sResult = posAdapterObj1.PosRelatedEvents(pEventInfoInXml, pEvent, pPropertyID, sClientCode, 8.ToString(), sTimeZone);
                        break;

                    case "POSTEVENT":
                        // Requires a pszFolioTransCode element in the event XML; without it
                        // ToString on the missing entry throws.
                        sResult = pbxAdapterObj.CreateFolioItemForVideoOnDemand(pEventInfoInXml, pEvent, pPropertyID, sPropertyHashTable["pszFolioTransCode"].ToString(), sTimeZone);
                        break;

                    case "WAKEUPSTATUSEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "POSPOSTREQUESTEVENT":
                        POSAdapter posAdapterObj = new POSAdapter(ConnDBString);
                        // Requires a pszFolioPostingTransCode element; a missing one throws a
                        // NullReferenceException here.
                        sResult = posAdapterObj.PosRelatedEvents(pEventInfoInXml, pEvent, pPropertyID, sClientCode, sPropertyHashTable["pszFolioPostingTransCode"].ToString(), sTimeZone);
                        break;

                    case "DIRECTEDMESSAGEEVENT":
                        sResult = innConstants.checkEventItemProcessed.NotImplemented.ToString();
                        break;

                    case "MAIDCODEEVENT":
                        Log.info("MaidCodeEvent PropertyID:" + pPropertyID + "StationID:" + sStationID + "Status:" + sStatus, connInnUtils);
                        sResult = pbxAdapterObj.UpdateMaidCodeStatus(sStationID, sStatus, pPropertyID, sTimeZone);
                        break;
                }
            }
            else
            {
                // A missing lockMessage key makes AppSettings return null, and ToString then
                // throws.
                sResult = ConfigurationSettings.AppSettings["lockMessage"].ToString();
            }

            return sResult;
        }

        /// <summary>
        /// Builds a map from each direct child element of the root to its InnerText. For example,
        /// &lt;ev&gt;&lt;pszRoomNumber&gt;101&lt;/pszRoomNumber&gt;&lt;pszStatus&gt;2&lt;/pszStatus&gt;&lt;/ev&gt;
        /// yields pszRoomNumber→"101" and pszStatus→"2". Nested elements collapse into their
        /// concatenated text, a repeated element name makes Hashtable.Add throw ArgumentException,
        /// and a non-element child fails the XmlElement cast in the loop.
        /// </summary>
        public static Hashtable LoadHashData(string srtXML)
        {
            XmlDocument eventXMLDoc = new XmlDocument();
            Hashtable eventData = new Hashtable();
            XmlTextReader reader = new XmlTextReader(new StringReader(srtXML));
            // With no resolver, external DTDs and entities referenced by the input are not
            // fetched.
            reader.XmlResolver = null;
            eventXMLDoc.Load(reader);
            foreach (XmlElement node in eventXMLDoc.DocumentElement)
            {
                eventData.Add(node.Name, node.InnerText);
            }
            reader.Close();

            return eventData;
        }

        /// <summary>
        /// Runs on the inherited ConnInnUtils, which only the SqlConnection constructor sets in
        /// this class.
        /// </summary>
        public DataSet fillLedgerAccountsBasedonPropertyID(int pClientID, int pPropertyID)
        {
            SqlParameter[] sqlParams = new SqlParameter[2];
            sqlParams[0] = new SqlParameter("@clientId", SqlDbType.Int);
            sqlParams[0].Value = pClientID;
            sqlParams[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            sqlParams[1].Value = pPropertyID;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_Property_LedgerAccounts", sqlParams);
        }

        /// <summary>
        /// Runs on the caller's connection rather than a field. When the procedure returns no
        /// value, Convert.ToInt32(null) gives 0, while a DBNull result throws InvalidCastException.
        /// </summary>
        public int getHouseAccountIDBasedonPropertyID(int pClientID, int pPropertyID, SqlConnection pSqlConnection)
        {
            SqlParameter[] sqlParams = new SqlParameter[2];
            sqlParams[0] = new SqlParameter("@ClientID", SqlDbType.Int);
            sqlParams[0].Value = pClientID;
            sqlParams[1] = new SqlParameter("@PropertyID", SqlDbType.Int);
            sqlParams[1].Value = pPropertyID;

            return Convert.ToInt32(SqlHelper.ExecuteScalar(pSqlConnection, CommandType.StoredProcedure, "get_HouseAccountIDBasedonPropertyID", sqlParams));
        }

        /// <summary>
        /// Lower-cases the event name before the lookup but passes the interface name unchanged; a
        /// null scalar result makes ToString throw.
        /// </summary>
        public string getEventXMLSchamaBasedonEventName(string pDeviceInterfacename, string pEventName)
        {
            SqlParameter[] sqlParams = new SqlParameter[2];
            sqlParams[0] = new SqlParameter("@deviceInterfaceName", SqlDbType.NVarChar);
            sqlParams[0].Value = pDeviceInterfacename;
            sqlParams[1] = new SqlParameter("@eventName", SqlDbType.NVarChar);
            sqlParams[1].Value = pEventName.ToLower();

            return SqlHelper.ExecuteScalar(objSqlConnection, CommandType.StoredProcedure, "get_DeviceXmlSchemaBasedOnEvent", sqlParams).ToString();
        }

        /// <summary>
        /// Returns the property id as text for PostEventData to convert; the station id travels as
        /// nvarchar, so "0101" and "101" are different keys.
        /// </summary>
        public string getPropertyBasedOnPBXInfo(string sClientCode, string nStationID)
        {
            SqlParameter[] sqlParams = new SqlParameter[2];
            sqlParams[0] = new SqlParameter("@clientCode", SqlDbType.NVarChar);
            sqlParams[0].Value = sClientCode;
            sqlParams[1] = new SqlParameter("@stationID", SqlDbType.NVarChar);
            sqlParams[1].Value = nStationID;

            return SqlHelper.ExecuteScalar(objSqlConnection, CommandType.StoredProcedure, "get_property_basedOnPBXInfo", sqlParams).ToString();
        }
    }
}
