/*
 * Posts telephone call charges and point-of-sale items onto folios, and supplies the database
 * lookups, XML message builders, message-queue and web-service helpers that the lodging-link
 * interface uses. The two posting methods resolve reservation, room and folio status through
 * stored procedures. They then pick either a reservation master folio or the property's
 * house-account folio, add one folio item with a built caption, and save it between StartInnTran
 * and EndInnTran on pbxBaseObj. Both posting methods need objSqlConnection and pbxBaseObj set by a
 * parameterised constructor. The lodging-link event methods return 0 without reading their
 * arguments or touching any state.
 */
using System;
using System.Data;              
using System.Xml;                                                   // required for XMl handling
using System.Data.SqlClient;                                        // required for Sql Operations
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using System.Messaging;
using System.Net;
using System.Security;

namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// Instance members work through objSqlConnection and pbxBaseObj, which a constructor fills in.
    /// The static helpers take their connection, or no connection at all, as arguments, so they can
    /// be called without an instance.
    /// </summary>
    public class PBXReservation : innUtilBase
    {
        #region Initialization

        #region member variables
        /// <summary>
        /// Holds the transaction for the posting methods. StartInnTran, EndInnTran and
        /// rollBackInnTrans are called on it, and its InnCenterCommand is handed to
        /// SaveFolioDetails between the start and end calls. It stays null after the parameterless
        /// constructor.
        /// </summary>
        public innCrsBase pbxBaseObj = null;
        /// <summary>
        /// Connection for the instance lookups and for the Reservation, Account and property
        /// objects that the posting methods build. The parameterless constructor leaves it null,
        /// and the static helpers never read it.
        /// </summary>
        public SqlConnection objSqlConnection = null;

        /// <summary>
        /// Filled through ConnDBString. Of the four constructors, only the ten-argument one assigns
        /// it.
        /// </summary>
        private string connDBString = string.Empty;
        public string ConnDBString
        {
            set { connDBString = value; }
            get { return connDBString; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// This Class used for Establishing PMS-PBX Connection
        /// </summary>	
        public PBXReservation()
        {            
        }

        /// <summary>
        ///   Constructor will be called where Get/Update operations need to be performed
        /// </summary>
        public PBXReservation(string pSqlConnection)
        {
            // Resets the session's entityCount entry to innConstants.DEFAULTIDZERO before the
            // connection and the innCrsBase are created from the same connection string.
            Session["entityCount"] = innConstants.DEFAULTIDZERO;
            // This constructor creates its own connection and innCrsBase from the string. The
            // other constructors reuse objects the caller already holds.
            this.objSqlConnection = new SqlConnection(pSqlConnection);
            pbxBaseObj = new innCrsBase(pSqlConnection);
        }

        /// <summary>
        /// Constructor will be called where Get/Update operations need to be performed
        /// </summary>
        /// <param name="pSqlConnection"></param>
        /// <param name="pCrsBaseObj"></param>
        public PBXReservation(SqlConnection pSqlConnection, innCrsBase pCrsBaseObj)
        {
            // Reuses the caller's open objects instead of creating new ones, so the caller keeps
            // ownership of the connection and of the transaction holder.
            objSqlConnection = pSqlConnection;
            pbxBaseObj = pCrsBaseObj;
        }

        // Constructor will be called where we want to revert all the operation i.e. State will back to its inital state        
        public PBXReservation(string pStationId, DateTime pDateEffective, string pConString, int pEntityID,
            int pReservationID, int pSourceID, int pTownID, bool pAutoGenerateFolio, SqlConnection objConnection,
            innCrsBase pCrsBaseObj)
        {
            // Of the ten arguments, only the connection string, the caller's connection and the
            // innCrsBase are stored on the instance.
            ConnDBString = pConString;          //  Protel User defined string    
            pbxBaseObj = pCrsBaseObj;
            objSqlConnection = objConnection;
        }
        #endregion

        #endregion

        #region PBX Functionality

        #region int PostCallChargeFolioItem(string pStationID, string pPhoneNo, double pChargeAmount, DateTime pDateofCall, string pTimeofCall, string pDuration, string pCallType, string pDMMNo, string pPropertyID)
        /// <summary> Post Charge to FolioItem</summary>
        /// <param name="pStationID"></param>
        /// <param name="pPhoneNo"></param>
        /// <param name="pChargeAmount"></param>
        /// <param name="pDateofCall"></param>
        /// <param name="pTimeofCall"></param>
        /// <param name="pDuration"></param>
        /// <param name="pCallType"></param>
        /// <param name="pDMMNo"></param>
        /// <param name="pPropertyID"></param>
        /// <returns></returns>
        public int PostCallChargeEventFolioItem(string pStationID, string pPhoneNo, double pChargeAmount, DateTime pDateofCall
                                    , string pTimeofCall, string pDuration, string pCallType, string pDMMNo, string pPropertyID)
        {
            // A normal return always yields 0, because every failure in the try block is rethrown
            // from the catch. DefaultIDMinusOne therefore never reaches the caller.
            int lErrCode = innConstants.DefaultIDMinusOne;

            // The lookups, the folio item creation and the save all sit in this try block, so an
            // exception at any step reaches the rollback below.
            try
            {
                // Get the details(reservationId,roomId,Roomnumber,propertyId,EntityId) 
                DataSet ldsDetails =
                    this.getDetailsBasedonStationID(pStationID, pDateofCall, pPropertyID, objSqlConnection) as DataSet;

                // get calldesc
                string pCallTypeDesc = this.getRCallTypeDescbyCallTypeID(pCallType, objSqlConnection);

                // These defaults apply when the station lookup returns null: no reservation or
                // room, an empty room number, the property parsed from the argument, and Active
                // folio status. Active sends the charge to the house account.
                int pReservationID = innConstants.DefaultIDMinusOne;
                int pRoomID = innConstants.DefaultIDMinusOne;
                string pRoomNumber=string.Empty;
                // int.Parse throws FormatException for a non-numeric property string. That
                // exception is caught below, followed by a rollback and a rethrow.
                int pPropertyiD = int.Parse(pPropertyID);
                // This is parsed back with int.Parse at save time, so it must remain a numeric
                // string.
                string pCurrencyExchangeID = innConstants.DefaultIDMinusOneString;
                // Starting at Active means that, without lookup details, the Active branch below
                // is taken.
                int _folioStatus = (int)innConstants.FolioStatus.Active;


                Reservation objRes = null;
                Account objAccnt = null;
                FolioClass folObj;

                // The stored procedure's tables are read by position. Table 0 gives the
                // reservation ID, table 1 the room ID and number, table 3 the property and table 6
                // the folio status. Only row 0 of each is read, so an empty table throws
                // IndexOutOfRangeException.
                if (ldsDetails != null)
                {
                    // Get Reservation Id
                    pReservationID = Convert.ToInt32(ldsDetails.Tables[0].Rows[0]["reservationID"].ToString());

                    // Get RoomID
                    pRoomID = Convert.ToInt32(ldsDetails.Tables[1].Rows[0]["roomID"].ToString());

                    // Get RoomNumber
                    pRoomNumber = ldsDetails.Tables[1].Rows[0]["roomNumber"].ToString();

                    // Get PropertyID
                    pPropertyiD = Convert.ToInt32(ldsDetails.Tables[3].Rows[0]["propertyID"].ToString());

                    // Get Folio Status
                    _folioStatus = Convert.ToInt32(ldsDetails.Tables[6].Rows[0]["foliostatusID"].ToString());
                } // if(ldsDetails!=null)

                // Any status other than Active routes the charge to the reservation's master
                // folio. Active, which is also the default when no details came back, routes it to
                // the property's house-account master folio.
                if (_folioStatus != (int)innConstants.FolioStatus.Active)
                {
                    // Loads the reservation identified by the lookup and takes its master folio.
                    // objRes is kept because its AccntFolios collection is passed to the save
                    // below.
                    objRes = new Reservation(1, pReservationID, innConstants.DefaultIDMinusOne
                                                            , innConstants.DefaultIDMinusOne, false, false, false, false, this.objSqlConnection);
                    folObj = objRes.ResMasterFolio;
                }
                else
                {
                    // Passes DefaultIDMinusOne as the client ID, with the property that the lookup
                    // may have replaced, to find the house account.
                    int pAccntID = getHouseAccountIDBasedonPropertyID(innConstants.DefaultIDMinusOne, pPropertyiD
                                                                            , this.objSqlConnection);

                    // objAccnt is kept because its AccountID, FolioTypeMode, ResFolios and
                    // AccFolios are all passed to the save below.
                    objAccnt = new Account(1, pAccntID, "Accounts", this.objSqlConnection
                                                                        , System.Convert.ToString(innConstants.AccountTypes.HouseAccount));
                    folObj = objAccnt.accMasterFolio;
                }
                // Sets the property from the lookup, which may differ from the argument. The
                // ledger account then comes from the "Room Charge" folio categories filtered to
                // innConstants.pbxLedgerAccName, and only the first match is used; if none match,
                // reading row 0 throws. The caption joins call type description, phone number,
                // duration and room number.
                folObj.PropertyID = pPropertyiD;

                // Get Room Details from CRS
                DataRow[] _foundRows = folObj.GetFolioCategories(innConstants.DefaultIDMinusOne, pPropertyiD
                                                                            , "Room Charge", false, false).Select("ledgerAccountName='" +
                                                                            innConstants.pbxLedgerAccName + "'");

                // build caption
                string _captionStr = this.postCallChargeFolioItemCaption(pCallTypeDesc, pPhoneNo, pDuration, pRoomNumber);

                //Create new folio Item
                folObj.CreateNewFolioItem(innConstants.DefaultIDMinusOne, pDateofCall
                                                , System.Convert.ToString(_foundRows[0]["ledgerAccountName"]), int.Parse(_foundRows[0]["ledgerAccountID"].ToString()), _captionStr, pRoomID
                                                , pRoomNumber, -1/*travelAgentID*/, -1/*taPolicyID*/, pChargeAmount, "1.gif", innConstants.DEFAULTIDONE, true
                                                , innConstants.DefaultIDMinusOne, innConstants.DEFAULTIDONE);

                // Only the save is wrapped by StartInnTran and EndInnTran. The lookups and
                // CreateNewFolioItem above run before the transaction starts.
                this.pbxBaseObj.StartInnTran();

                // Checks the same status again so the save matches the object chosen above. objRes
                // is non-null only on the non-Active branch, and objAccnt only on the Active one.
                if (_folioStatus != (int)innConstants.FolioStatus.Active)
                {
                    // Saves under the reservation ID with folio type 1, using the reservation's
                    // account folios, and converts the exchange ID to an integer.
                    folObj.SaveFolioDetails(pReservationID, 1
                                                            , objRes.AccntFolios, this.pbxBaseObj.InnCenterCommand
                                                            , int.Parse(pCurrencyExchangeID), null, null);
                }

                else
                {
                    // Saves under the house account's own ID and folio type mode, passing both its
                    // reservation folios and its account folios.
                    folObj.SaveFolioDetails(objAccnt.AccountID, objAccnt.FolioTypeMode, objAccnt.ResFolios
                                                            , this.pbxBaseObj.InnCenterCommand, int.Parse(pCurrencyExchangeID), null, objAccnt.AccFolios);
                }

                this.pbxBaseObj.EndInnTran();

                // This is reached only after EndInnTran returns without an exception.
                lErrCode = 0;

            } // try
            catch (Exception excp)
            {
                // Rolls back whatever pbxBaseObj has open, then rethrows the same exception to the
                // caller.
                this.pbxBaseObj.rollBackInnTrans();
                throw excp;
            }

            return lErrCode;
        } // PostCallChargeEventFolioItem(string pStationID, string pPhoneNo)

        #endregion


        #region DataSet getDetailsBasedonStationID(string pStationID,DateTime pDateEffective)

        /// <summary>
        /// This method use to get the Details(ReservationID,RoomNumber,RoomRate,EntityID)
        /// based on StationNumber and DateEffective
        /// </summary>
        /// <param name="pStationID"></param>
        /// <param name="pDateEffective"></param>
        /// <param name="pPropertyID"></param>
        /// <param name="pConnInnUtils"></param>
        /// <returns></returns>

        public DataSet getDetailsBasedonStationID(string pStationID, DateTime pDateEffective
                                    , string pPropertyID, SqlConnection pConnInnUtils)
        {

            // Builds the four parameters for get_pbxDetailsBasedonStationID. The last one is an
            // output flag that the procedure sets.
            SqlParameter[] pParams = new SqlParameter[4];
            pParams[0] = new SqlParameter("@StationID", SqlDbType.NVarChar);
            pParams[0].Value = pStationID;

            pParams[1] = new SqlParameter("@DateEffective", SqlDbType.DateTime);
            // The date selects which stay at that station applies. PostCallChargeEventFolioItem
            // passes the date of the call here.
            pParams[1].Value = pDateEffective;

            pParams[2] = new SqlParameter("@pbxPropertyID", SqlDbType.NVarChar);
            pParams[2].Value = pPropertyID;

            pParams[3] = new SqlParameter("@errFlag", SqlDbType.Int);
            pParams[3].Direction = ParameterDirection.Output;

            // Runs on the connection passed in rather than on objSqlConnection.
            // PostCallChargeEventFolioItem supplies objSqlConnection.
            DataSet lds = SqlHelper.ExecuteDataset(pConnInnUtils, CommandType.StoredProcedure, "get_pbxDetailsBasedonStationID", pParams);

            // The output flag is read after execution. When it equals innConstants.DEFAULTIDONE
            // the result is discarded and null is returned, and the posting method then falls back
            // to its defaults.
            if (pParams[3].Value.ToString() == innConstants.DEFAULTIDONE.ToString())
            {
                lds = null;
            }

            return lds;
        } // getDetailsBasedonStationID(string pStationID,DateTime pDateEffective)

        #endregion

        #region DataTable getRoomIDAndRoomNobasedOnStationID(string StationID)

        /// <summary>
        ///  Method used to get the Roomdetails based on Station Id
        /// </summary>
        /// <param name="StationID"></param>
        /// <returns></returns>
        public DataTable getRoomIDAndRoomNobasedOnStationID(string StationID, string propertyID)
        {
            // Runs on objSqlConnection. The property is sent as NVarChar, the same way as in the
            // station lookups.
            SqlParameter[] pParams = new SqlParameter[2];
            pParams[0] = new SqlParameter("@StationID", SqlDbType.NVarChar);
            pParams[0].Value = StationID;

            pParams[1] = new SqlParameter("@propertyID", SqlDbType.NVarChar);
            pParams[1].Value = propertyID;

            DataSet lds = SqlHelper.ExecuteDataset(this.objSqlConnection, CommandType.StoredProcedure, "get_RoomIDandRoomNoBasedonStationID", pParams);
            // Returns only the first result table. Any further tables from the procedure are
            // dropped.
            return lds.Tables[0];
        } // getRoomIDAndRoomNobasedOnStationID(string pStationID)

        #endregion

        #region static string getStationIDBasedonRoomClassAndRoomID(int pRoomID,SqlConnection pConnInnUtils)
        /// <summary>
        /// This method used to get the StationId based on roomclass and RoomID
        /// </summary>
        /// <param name="pRoomID"></param>
        /// <param name="pConnInnUtils"></param>
        /// <returns></returns>
        public static string getStationIDBasedonRoomClassAndRoomID(int pRoomID
                                                    , SqlConnection pConnInnUtils)
        {
            // Sends a single integer room parameter. ExecuteScalar returns the first column of the
            // first row, or null when no row comes back.
            SqlParameter[] pParams = new SqlParameter[1];
            pParams[0] = new SqlParameter("@roomID", SqlDbType.Int);
            pParams[0].Value = pRoomID;

            // Convert.ToString turns a null or DBNull result into an empty string, so when no
            // station matches an empty string comes back.
            return Convert.ToString(SqlHelper.ExecuteScalar(pConnInnUtils, CommandType.StoredProcedure
                                                    , "get_stationIDBasedonRoomclassIDAndRoomID", pParams));
        } // getStationIDBasedonRoomClassAndRoomID(int pRoomID,SqlConnection pConnInnUtils)

        #endregion

        #region static string getStationIDBasedonRoomNumberAndClientCode(string pRoomNumber,string pClientCode,SqlConnection pConnInnUtils)

        /// <summary>
        /// This method used to get the StationId based on RoomNumber and client code
        /// </summary>
        /// <param name="pRoomNumber"></param>
        /// <param name="pClientCode"></param>
        /// <param name="pConnInnUtils"></param>
        /// <returns></returns>
        public static string getStationIDBasedonRoomNumberAndClientCode(string pRoomNumber, string pClientCode
                                                    , SqlConnection pConnInnUtils)
        {
            // Room number and client code are both sent as NVarChar strings.
            SqlParameter[] pParams = new SqlParameter[2];
            pParams[0] = new SqlParameter("@roomNumber", SqlDbType.NVarChar);
            pParams[0].Value = pRoomNumber;

            pParams[1] = new SqlParameter("@clientCode", SqlDbType.NVarChar);
            pParams[1].Value = pClientCode;

            // ToString is called on the scalar directly. A query returning no row yields null and
            // raises NullReferenceException, while a DBNull value yields an empty string.
            return SqlHelper.ExecuteScalar(pConnInnUtils, CommandType.StoredProcedure
                                                    , "get_stationIDBasedonRoomNumberAndClientCode", pParams).ToString();
        } // getStationIDBasedonRoomNumberAndClientCode(int pRoomID,SqlConnection pConnInnUtils)

        #endregion

        #region GetRoomsOfSuite
        /// <summary>
        /// Gets the rooms of suites or rooms with subrooms
        /// </summary>
        /// <param name="suiteID">ID of the suite</param>
        /// <param name="pConnInnUtils">world</param>
        /// <returns>rooms IDs in a data teble column rmID</returns>
        public static DataSet GetRoomsOfSuite(int suiteID, SqlConnection pConnInnUtils)
        {
            // Sends the suite ID as the single parameter.
            SqlParameter[] pParams = new SqlParameter[1];
            pParams[0] = new SqlParameter("@suiteID", SqlDbType.Int);
            pParams[0].Value = suiteID;

            // The procedure is called with its dbo schema prefix. Every result table comes back,
            // and the caller picks the one it needs.
            return SqlHelper.ExecuteDataset(pConnInnUtils, CommandType.StoredProcedure
                                                    , "dbo.Get_RoomsOfSuite", pParams);
        }
        #endregion GetRoomsOfSuite

        #region static int getNoteTypeIDBasedonNoteTypeName(string noteTypeName,int clientID,SqlConnection pConnInnUtils)
        /// <summary>
        /// This method used to get the Notetypeid based on NoteTypeName
        /// </summary>
        /// <param name="noteTypeName"></param>
        /// <param name="clientID"></param>
        /// <param name="pConnInnUtils"></param>
        /// <returns></returns>
        public static int getNoteTypeIDBasedonNoteTypeName(string noteTypeName, int clientID
                                                            , SqlConnection pConnInnUtils)
        {
            // The name is sent as NVarChar and the client as an integer, so one note-type name can
            // resolve differently for each client.
            SqlParameter[] pParams = new SqlParameter[2];
            pParams[0] = new SqlParameter("@noteTypeName", SqlDbType.NVarChar);
            pParams[0].Value = noteTypeName;

            pParams[1] = new SqlParameter("@clientID", SqlDbType.Int);
            pParams[1].Value = clientID;

            // Convert.ToInt32 turns a null scalar, meaning no row, into 0. A DBNull value instead
            // raises InvalidCastException.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(pConnInnUtils, CommandType.StoredProcedure
                                        , "get_noteTypeIDBasedonNoteTypeName", pParams));
        }

        #endregion

        #region PBX/PMS Events

        #region Xml PropertyNode

        /// <summary>
        /// This method returns specitied property Node from xml File.
        /// </summary>
        /// <param name="pPropertyID"></param>
        /// <returns></returns>
        public static XmlNode XmlPropertyNode(int pPropertyID)
        {
            // The file is loaded and parsed again on every call, with no caching.
            XmlDocument lXmldoc = new XmlDocument();
            // MapPath resolves the file name relative to the current request. HttpContext.Current
            // must therefore exist, so this works only inside a web request.
            lXmldoc.Load(System.Web.HttpContext.Current.Server.MapPath("PropertyFunctionType.xml"));
            // returns specified property node
            return lXmldoc.SelectSingleNode("Properties/Property[@ID='" + pPropertyID.ToString() + "']");
        }

        #endregion Xml PropertyNode

        #region bool IsMethodExist

        /// <summary>
        /// This method returns true if specified Method Exist in the Node.
        /// </summary>
        /// <param name="pMethodName"></param>
        /// <returns></returns>
        public static bool IsPropertyMethodExist(string pMethodName, XmlNode pXmlNode)
        {
            bool _IsExist = false;
            // Only the first child node's text is read, as a list separated by the characters of
            // innConstants.CommaSeparator. A null node or a node without children throws.
            string[] _lMethodName = pXmlNode.ChildNodes[0].InnerText.ToString().Split(innConstants.CommaSeparator.ToCharArray());

            // The match is exact and case-sensitive, and pieces are not trimmed. If the separator
            // is a comma, the text "Post, KeyLink" yields " KeyLink", which does not match
            // "KeyLink".
            foreach (string LMethod in _lMethodName)
            {
                if (LMethod.Equals(pMethodName))
                {
                    // Stops at the first match, since one occurrence is enough to report the
                    // method as configured.
                    _IsExist = true;
                    break;
                }
            }

            return _IsExist;
        }

        #endregion bool IsMethodExist

        #region insert_Ext_Interface_Transactions

        /// <summary>
        /// This method inserts the message into the external interface transtables
        /// when it is not delivered to the lodging link.
        /// </summary>
        /// <param name="ReservationID"></param>
        /// <param name="Message"></param>
        /// <param name="Method"></param>
        /// <param name="Delivered"></param>
        /// <param name="pConnInnUtils"></param>
        public static void insert_Ext_Interface_Transactions(int ReservationID, string Message, string Method
                                                , bool Delivered, int PropertyID, SqlConnection pConnInnUtils)
        {
            // Builds five parameters. Only methodName has an explicit size (50); the other strings
            // use the default size.
            SqlParameter[] pParams = new SqlParameter[5];

            pParams[0] = new SqlParameter("@reservationID", SqlDbType.Int);
            pParams[0].Value = ReservationID;

            pParams[1] = new SqlParameter("@message", SqlDbType.NVarChar);
            pParams[1].Value = Message;

            pParams[2] = new SqlParameter("@methodName", SqlDbType.NVarChar, 50);
            pParams[2].Value = Method;

            pParams[3] = new SqlParameter("@Delivered", SqlDbType.Bit);
            // The Delivered bit lets the same procedure record both delivered and undelivered
            // messages.
            pParams[3].Value = Delivered;

            pParams[4] = new SqlParameter("@PropertyID", SqlDbType.Int);
            pParams[4].Value = PropertyID;

            // Executes without reading any result, so the caller gets no confirmation beyond the
            // absence of an exception.
            SqlHelper.ExecuteNonQuery(pConnInnUtils, CommandType.StoredProcedure, "insert_ExternalInterfaceTransactions", pParams);
        }
        #endregion

        #endregion PBX/PMS Events

        #region DataTable get_InterfaceTransactions

        /// <summary>
        /// This method is used to get the pending transaction items If the LodgingLink is Down
        /// i.e they are not delivered earlier.
        /// </summary>
        /// <param name="Delivered"></param>
        /// <returns></returns>
        public DataTable get_InterfaceTransactions(int PropertyID, bool Delivered
                    , SqlConnection pSqlConnection)
        {
            // PropertyID and Delivered together select which logged messages to return. Passing
            // false asks for the ones not yet delivered.
            SqlParameter[] pParams = new SqlParameter[2];

            pParams[0] = new SqlParameter("@PropertyID", SqlDbType.Int);
            pParams[0].Value = PropertyID;

            pParams[1] = new SqlParameter("@Delivered", SqlDbType.Bit);
            pParams[1].Value = Delivered;

            // Runs on the connection passed in, not on objSqlConnection.
            DataSet lds = SqlHelper.ExecuteDataset(pSqlConnection
                                                            , CommandType.StoredProcedure
                                                            , "get_InterfaceTransactions"
                                                            , pParams);
            DataTable dt = null;

            // A null DataSet returns null. Otherwise only the first table is returned, and a
            // DataSet with no tables would throw.
            if (lds != null)
            {
                dt = lds.Tables[0];
            }
            return dt;
        }

        #endregion DataTable get_InterfaceTransactions

        #region update_TransactionItems

        /// <summary>
        /// This method is used to mark transactions that lodging link is delivered into external interface message trans table.
        /// </summary>
        /// <param name="MessageId"></param>
        /// <returns></returns>
        public int UpdateTransactionItems(int MessageId, SqlConnection pSqlConnection)
        {
            // A single message ID identifies which logged transaction to mark.
            SqlParameter[] pParams = new SqlParameter[1];

            pParams[0] = new SqlParameter("@MessageId", SqlDbType.Int);
            pParams[0].Value = MessageId;

            // The procedure's first column of the first row is returned as an integer. A null
            // result converts to 0.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(pSqlConnection
                                            , CommandType.StoredProcedure
                                            , "Update_TransactionStatus"
                                            , pParams));
        }
        #endregion update_TransactionItems

        #region Check guest is within stay

        /// <summary>
        /// This method is used to check the reservation is in allowed Range
        /// </summary>
        /// <param name="ReservationID"></param>
        /// <param name="pSqlConnection"></param>
        /// <returns>boolean</returns>
        public static bool checkReservationWithinArrivalDateAndDepartureDate(int ReservationID
                                                    , SqlConnection pSqlConnection, string currDate = "")
        {
            // The answer stays false when the reservation has no row or the date falls outside the
            // stay.
            bool _IsValid = false;
            ReservationQueries objResqueries = new ReservationQueries(pSqlConnection);

            // Reads the reservation through ReservationQueries on the connection passed in. Only
            // table 0, row 0 is used.
            DataSet lds = objResqueries.getReservationInformation(ReservationID);
            if (lds.Tables[0].Rows.Count > 0)
            {
                DateTime _arrDate = Convert.ToDateTime(lds.Tables[0].Rows[0]["arrivalDate"]);
                DateTime _dptDate = Convert.ToDateTime(lds.Tables[0].Rows[0]["departureDate"]);

                // Defaults to the current local time. A non-empty currDate argument replaces it,
                // and is parsed with Convert.ToDateTime under the current culture.
                DateTime _currDate = DateTime.Now;

                // A null currDate is not equal to the empty string, so it is converted.
                // Convert.ToDateTime of a null string gives DateTime.MinValue, which makes the
                // check false.
                if (currDate != string.Empty)
                    _currDate = Convert.ToDateTime(currDate);

                // Times are dropped and both ends are inclusive. With an arrival on the 10th and a
                // departure on the 12th, the 10th, 11th and 12th are valid and the 13th is not.
                if (_currDate.Date >= _arrDate.Date && _currDate.Date <= _dptDate.Date)
                {
                    _IsValid = true;
                }
            } // if(lds.Tables[0].Rows.Count>0)

            return _IsValid;
        }

        #endregion Check guest is within stay

        #region getCallTypeIDbyValue

        /// <summary>
        /// returns calltypeID based on CallTypeValue in CallTypes Table.
        /// </summary>
        /// <param name="pCallTypeValue"></param>
        /// <param name="pSqlConnection"></param>
        /// <returns></returns>
        public int getRCallTypeIDbyValue(string pCallTypeValue, SqlConnection pSqlConnection)
        {
            // The call type value is sent as a string, as it arrives from the telephone system.
            SqlParameter[] pParams = new SqlParameter[1];

            pParams[0] = new SqlParameter("@callTypeValue", SqlDbType.NVarChar);
            pParams[0].Value = pCallTypeValue;

            // A missing row gives null, which converts to 0. DBNull raises InvalidCastException.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(pSqlConnection, CommandType.StoredProcedure
                                        , "get_callTypeIDBasedonCallTypeValue", pParams));
        } // getCallTypeIDbyValue(string pCallTypeValue)

        #endregion getCallTypeIDbyValue

        #region getRCallTypeDescbyCallTypeID
        /// <summary>
        /// returns calltypeDescription based on CallTypeValue in CallTypes Table.
        /// </summary>
        /// <param name="pCallTypeValue"></param>
        /// <param name="pSqlConnection"></param>
        /// <returns></returns>
        public string getRCallTypeDescbyCallTypeID(string pCallTypeValue, SqlConnection pSqlConnection)
        {
            // Sends the value under @callTypeValue to get_CallTypeDescBasedonCallTypeID.
            // PostCallChargeEventFolioItem passes its raw call type here.
            SqlParameter[] pParams = new SqlParameter[1];
            pParams[0] = new SqlParameter("@callTypeValue", SqlDbType.NVarChar);
            pParams[0].Value = pCallTypeValue;

            // ToString on a null scalar, meaning no row, throws NullReferenceException. That
            // aborts the charge posting before any transaction starts.
            return SqlHelper.ExecuteScalar(pSqlConnection, CommandType.StoredProcedure
                        , "get_CallTypeDescBasedonCallTypeID", pParams).ToString();
        }
        #endregion

        #region static string LodgingLinkMessageBody
        /// <summary>
        /// Builds the reservation XML message by string concatenation under a ReservationDetails
        /// root. pAccountNumber goes into ReservationID and pGuestID into AccountID, so callers
        /// must pass values in that mapping.
        /// </summary>
        public static string LodgingLinkMessageBody(string pFullName, string pAccountNumber
                                        , string pStationNumber, string pBusinessName, string pZIPCode
                                        , string pGuestID, string pRoomNumber, string pAccessLevel
                                        , string pNewStationNumber, string pNewRoomNumber
                                        , string pRestrictionLimit, string pIpAddress
                                        , string pMessageLabel, string pInHibit)
        {
            StringBuilder sbMessageBody = new StringBuilder();

            try
            {
                sbMessageBody.Append("<ReservationDetails>");

                // SecurityElement.Escape replaces <, >, &, quotes and apostrophes with entities,
                // so names such as "A & B" stay well-formed XML. A null argument escapes to null
                // and produces an empty element.
                sbMessageBody.Append("<GuestName>" + SecurityElement.Escape(pFullName) + "</GuestName>");
                sbMessageBody.Append("<ReservationID>" + SecurityElement.Escape(pAccountNumber) + "</ReservationID>");
                sbMessageBody.Append("<StationID>" + SecurityElement.Escape(pStationNumber) + "</StationID>");
                sbMessageBody.Append("<CompanyName>" + SecurityElement.Escape(pBusinessName) + "</CompanyName>");
                sbMessageBody.Append("<ZipCode>" + SecurityElement.Escape(pZIPCode) + "</ZipCode>");
                sbMessageBody.Append("<AccountID>" + SecurityElement.Escape(pGuestID) + "</AccountID>");
                sbMessageBody.Append("<RoomNumber>" + SecurityElement.Escape(pRoomNumber) + "</RoomNumber>");
                sbMessageBody.Append("<AccessLevel>" + SecurityElement.Escape(pAccessLevel) + "</AccessLevel>");
                sbMessageBody.Append("<NewStationID>" + SecurityElement.Escape(pNewStationNumber) + "</NewStationID>");
                sbMessageBody.Append("<NewRoomNumber>" + SecurityElement.Escape(pNewRoomNumber) + "</NewRoomNumber>");
                sbMessageBody.Append("<RestrictionLimit>" + SecurityElement.Escape(pRestrictionLimit) + "</RestrictionLimit>");
                sbMessageBody.Append("<IpAddress>" + SecurityElement.Escape(pIpAddress) + "</IpAddress>");
                sbMessageBody.Append("<MessageLabel>" + SecurityElement.Escape(pMessageLabel) + "</MessageLabel>");
                // pInHibit is lowercased, so "True" is sent as "true". A null value throws
                // NullReferenceException at ToLower.
                sbMessageBody.Append("<InHibit>" + SecurityElement.Escape(pInHibit.ToLower()) + "</InHibit>");
                // The attempt counter always starts at 0 in a newly built message.
                sbMessageBody.Append("<AttemptCount>0</AttemptCount>");

                sbMessageBody.Append("</ReservationDetails>");
            }
            catch (Exception exp)
            {
                throw exp;
            }

            return sbMessageBody.ToString();
        }
        #endregion static string LodgingLinkMessageBody

        #region static string RestrictMovieMessageBody

        /// <summary>
        /// Produces the same elements in the same order as LodgingLinkMessageBody, including the
        /// lowercased InHibit and the zero AttemptCount. It then adds MovieAccess, BillingAccess
        /// and GameAccess before the closing tag.
        /// </summary>
        public static string RestrictMovieMessageBody(string pFullName, string pAccountNumber
                                    , string pStationNumber, string pBusinessName, string pZIPCode
                                    , string pGuestID, string pRoomNumber, string pAccessLevel
                                    , string pNewStationNumber, string pNewRoomNumber
                                    , string pRestrictionLimit, string pIpAddress
                                    , string pMessageLabel, string pInHibit, string pMovieAccess
                                    , string pBillingAccess, string pGameAccess)
        {
            StringBuilder sbMessageBody = new StringBuilder();

            try
            {
                sbMessageBody.Append("<ReservationDetails>");

                sbMessageBody.Append("<GuestName>" + SecurityElement.Escape(pFullName) + "</GuestName>");
                sbMessageBody.Append("<ReservationID>" + SecurityElement.Escape(pAccountNumber) + "</ReservationID>");
                sbMessageBody.Append("<StationID>" + SecurityElement.Escape(pStationNumber) + "</StationID>");
                sbMessageBody.Append("<CompanyName>" + SecurityElement.Escape(pBusinessName) + "</CompanyName>");
                sbMessageBody.Append("<ZipCode>" + SecurityElement.Escape(pZIPCode) + "</ZipCode>");
                sbMessageBody.Append("<AccountID>" + SecurityElement.Escape(pGuestID) + "</AccountID>");
                sbMessageBody.Append("<RoomNumber>" + SecurityElement.Escape(pRoomNumber) + "</RoomNumber>");
                sbMessageBody.Append("<AccessLevel>" + SecurityElement.Escape(pAccessLevel) + "</AccessLevel>");
                sbMessageBody.Append("<NewStationID>" + SecurityElement.Escape(pNewStationNumber) + "</NewStationID>");
                sbMessageBody.Append("<NewRoomNumber>" + SecurityElement.Escape(pNewRoomNumber) + "</NewRoomNumber>");
                sbMessageBody.Append("<RestrictionLimit>" + SecurityElement.Escape(pRestrictionLimit) + "</RestrictionLimit>");
                sbMessageBody.Append("<IpAddress>" + SecurityElement.Escape(pIpAddress) + "</IpAddress>");
                sbMessageBody.Append("<MessageLabel>" + SecurityElement.Escape(pMessageLabel) + "</MessageLabel>");
                // As in LodgingLinkMessageBody, a null pInHibit throws here before the access
                // elements are appended.
                sbMessageBody.Append("<InHibit>" + SecurityElement.Escape(pInHibit.ToLower()) + "</InHibit>");
                sbMessageBody.Append("<AttemptCount>0</AttemptCount>");


                // Added for EE
                sbMessageBody.Append("<MovieAccess>" + SecurityElement.Escape(pMovieAccess) + "</MovieAccess>");
                // Billing and game access are escaped like every other field, so any string value
                // keeps the message well-formed.
                sbMessageBody.Append("<BillingAccess>" + SecurityElement.Escape(pBillingAccess) + "</BillingAccess>");
                sbMessageBody.Append("<GameAccess>" + SecurityElement.Escape(pGameAccess) + "</GameAccess>");

                sbMessageBody.Append("</ReservationDetails>");
            }
            catch (Exception exp)
            {
                throw exp;
            }

            return sbMessageBody.ToString();
        }

        #endregion static string RestrictMovieMessageBody

        #region static string KeyLinkRequestMessageBody

        /// <summary>
        /// Builds a smaller message that reuses the ReservationDetails root but holds only
        /// password, access level, expiration time and IP address.
        /// </summary>
        public static string KeyLinkRequestMessageBody(string pPassword, string pAccessLevel
                                , string pExpirationTime, string pIpAddress)
        {
            StringBuilder sbMessageBody = new StringBuilder();

            try
            {
                // Add this message to key server queue and let it process the request.
                sbMessageBody.Append("<ReservationDetails>");
                // Every value is escaped before it is placed between its tags, as in the other two
                // builders.
                sbMessageBody.Append("<Password>" + SecurityElement.Escape(pPassword) + "</Password>");
                sbMessageBody.Append("<AccessLevel>" + SecurityElement.Escape(pAccessLevel) + "</AccessLevel>");
                sbMessageBody.Append("<ExpirationTime>" + SecurityElement.Escape(pExpirationTime) + "</ExpirationTime>");
                sbMessageBody.Append("<IpAddress>" + SecurityElement.Escape(pIpAddress) + "</IpAddress>");
                sbMessageBody.Append("</ReservationDetails>");
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return sbMessageBody.ToString();
        }

        #endregion static string KeyLinkRequestMessageBody

        #region getHouseAccountIDBasedonClientID

        /// <summary>
        /// This method return the houseAccountID based on ClientId and PropertyID
        /// </summary>
        /// <param name="pClientID"></param>
        /// <param name="pSqlConnection"></param>
        /// <returns></returns>
        public int getHouseAccountIDBasedonPropertyID(int pClientID, int pPropertyID, SqlConnection pSqlConnection)
        {
            // The client and property are both sent as integers. PostCallChargeEventFolioItem
            // passes DefaultIDMinusOne as the client.
            SqlParameter[] pParams = new SqlParameter[2];
            pParams[0] = new SqlParameter("@ClientID", SqlDbType.Int);
            pParams[0].Value = pClientID;

            pParams[1] = new SqlParameter("@PropertyID", SqlDbType.Int);
            pParams[1].Value = pPropertyID;

            // A null result converts to 0, which would then be used as the account ID when loading
            // the Account.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(pSqlConnection, CommandType.StoredProcedure
                                    , "get_HouseAccountIDBasedonPropertyID", pParams));
        }

        #endregion

        #region MSMQ

        /// <summary>
        /// Sends a string to a local private MSMQ queue and reports the outcome as text. The result
        /// is "Success" or, on any exception, that exception's message.
        /// </summary>
        public static string Add2ErrorQueue(string body, string label, string pQueueName)
        {
            string strStatus = string.Empty;
            try
            {
                // "Fail" is only the starting value. Every path either ends in "Success" or
                // replaces it with the exception message.
                strStatus = "Fail";
                // With pQueueName "pbxErrors" the path becomes ".\private$\pbxErrors", a private
                // queue on the local machine.
                string queueName = ".\\private$\\" + pQueueName;
                MessageQueue lMsgQueue;

                // Creates the queue the first time it is used, so callers do not need to set it up
                // beforehand.
                if (!MessageQueue.Exists(queueName))
                {
                    lMsgQueue = MessageQueue.Create(queueName);
                }
                else
                {
                    lMsgQueue = new MessageQueue(queueName);
                }

                // Sends with the queue's default formatter, which serialises the string body,
                // under the given label.
                lMsgQueue.Send(body.ToString(), label);
                strStatus = "Success";
            }
            catch (Exception exc)
            {
                // The caller receives the exception text instead of an exception, so a failed send
                // must be detected by comparing the result with "Success".
                strStatus = exc.Message.ToString();
            }

            return strStatus;
        }

        #endregion

        #region IsValidIP
        /// <summary>
        /// This method is used to validate the IPAddress
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <returns>Boolean</returns>
        public static bool IsValidIP(string strHost)
        {
            // Despite the parameter's documented name, the argument is resolved through DNS. A
            // host name that resolves also counts as valid.
            try
            {
                // This is a blocking lookup. Any exception, including for an empty or unresolvable
                // name, is swallowed and turned into false.
                Dns.Resolve(strHost);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion IsValidIP

        #region AsyncWebserviceCall
        /// <summary>
        /// This method places the message in the lodging link queue through the web service
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <returns>Boolean</returns>
        public static bool AsyncWebserviceCall(string ipAddress, int pPort, string msgBody, string label)
        {
            // Builds the web-service proxy with ipAddress. Requests are routed through an HTTP
            // proxy at the same address and the given port, using the process's default
            // credentials.
            global::LodgingLinkConnector proxy = new global::LodgingLinkConnector(ipAddress);
            WebProxy myProxy = new WebProxy(ipAddress, pPort);
            myProxy.Credentials = CredentialCache.DefaultCredentials;
            proxy.Proxy = myProxy;
            // Starts the queue placement with no callback and no state object.
            IAsyncResult result = proxy.BeginPlaceXmlinQueue(msgBody, label, null, null); // start async operation
            // Waits up to 5000 ms. The return value of WaitOne is not checked.
            result.AsyncWaitHandle.WaitOne(5000, false);
            // EndPlaceXmlinQueue waits for the call to finish and returns its result. Exceptions
            // from the web service surface here to the caller.
            return proxy.EndPlaceXmlinQueue(result);// get result
        }
        #endregion AsyncWebserviceCall

        #region LodgingLinkMethods


        #region MessageCount
        /// <summary>
        /// Like every lodging-link event method from here through POSPaymentNotification, this
        /// ignores its arguments, changes no state and returns 0.
        /// </summary>
        public int MessageCount(string pRoomNo, string pStationNo, string pStatus
                                , string pAccountNo, int pUnReadCount, int pReadCount
                                , int pUrgentMessageCount, int pTranID, int pSequenceNo
                                , string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxMessageCount(NSLodgingLink.ServerToModule.MessageCountEvent objMsgCount)
        #endregion MessageCount

        #region GuestMessageRequest
        public int GuestMessageRequest(string pRoomNo, string pAccountNo, string pGuestMessageNo
                                        , int pTranID, int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxGuestMsgRequest(NSLodgingLink.ServerToModule.GuestMessageRetrieve objGuestMsgRequest)
        #endregion GuestMessageRequest

        #region RoomStatus
        public int RoomStatus(string pRoomNo, string pStationNo, string pStatus, int pTranID
                                , int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxRoomStatus(NSLodgingLink.ServerToModule.RoomStatus objRoomStatus)
        #endregion RoomStatus

        #region RequestFolioInformation
        public int RequestFolioInformation(string pRoomNo, string pStationNo, string pAccountNo
                                        , int pTranID, int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.

            return 0;
        } // pbxRequestFolioInformation(NSLodgingLink.ServerToModule.RequestFolioInformation objReqFolioInfo)
        #endregion RequestFolioInformation

        #region ExpressCheckOutRequest
        public int ExpressCheckoutRequest(string pRoomNo, string pStationNo, string pAccountNo
                                            , double pBalanceAmount, int pTranID, int pSequenceNo
                                            , string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxExpCheckOutReq(NSLodgingLink.ServerToModule.ExpressCheckOutRequest objExpressCheckOut)
        #endregion ExpressCheckOutRequest

        #region RequestFolioItems
        public int RequestFolioItems(string pRoomNo, string pStationNo, string pAccountNo
                                        , int pTranID, int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxRequestFolioItems(RequestFolioItems objReqFolioInfo)
        #endregion RequestFolioItems

        #region LodgingLinkDescribe
        public int LodgingLinkDescribe(string pDeviceName, int pPortNo, string pSystemTime, string pDMM
                                        , int pTranID, int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxLodgingLinkDescribe(NSLodgingLink.ServerToModule.LodgingLinkDescribe objLLDescribe)
        #endregion LodgingLinkDescribe

        #region KeyLink
        /// <summary>
        /// Returns 0 whatever status or DMM value is passed, so callers cannot tell a handled
        /// key-link event from an ignored one.
        /// </summary>
        public int KeyLink(string pStatus, string pDMM, int pTranID, int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxKeyLink(NSLodgingLink.ServerToModule.KeyLink objKeyLink)
        #endregion KeyLink

        #region KeyCreate
        public int KeyCreate(string pStatus, string pToEncoderStation, string pFromEncoderStation
                                , int pNumberOfKeysCreated, string pGeneralResponseCode
                                , string pDetailedResponseCode, string pString, int pTranID
                                , int pSequenceNo, string pCardSerialNumber
                                , string pRFIDIdentifier, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxKeyCreate(NSLodgingLink.ServerToModule.KeyCreate objKeyCreate)
        #endregion KeyCreate

        #region PosPostRequestDataEvents
        /// <summary>
        /// Not the same as PosPostRequestDataEvents further down. That method posts rows from a
        /// DataSet, while this one takes single-item fields and returns 0.
        /// </summary>
        public int PosPostRequestDataEvent(double pChargeAmount, double pTipAmount,
                                                    string pTerminalNumber, string pCategory, double pServiceCharge, double pTaxAmount,
                                                    double pDiscount, string pSelectedItemDescription, string pSelectedItemNumber,
                                                    string pTenderKeyNumber, int pTranID, int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxPosPostRequestDataEvent(NSLodgingLink.ServerToModule.DataEvents objDataEvents)
        #endregion PosPostRequestDataEvents

        #region LodgingLinkStart
        public int LodgingLinkStart(string pStatus, int pTranID, int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxLodgingLinkStart(NSLodgingLink.ServerToModule.LinkStart objLinkStart)
        #endregion LodgingLinkStart

        #region LodgingLinkStop
        public int LodgingLinkStop(string pStatus, int pTranID, int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxLodgingLinkStop(NSLodgingLink.ServerToModule.LinkStop objLinkStop)
        #endregion LodgingLinkStop

        #region MaidCode
        public int MaidCode(string pStationNumber, string pStatus, int pTransID, int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxMaidCode(NSLodgingLink.ServerToModule.MaidCode objMaidCode)
        #endregion MaidCode

        #region DoNotDistrub
        public int DoNotDistrub(string pRoomNo, string pStationNo, string pStatus, string pGuestPin
                                , int pTranID, int pSequenceNo, string pAccountNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxDndRemoteReq(DndRemoteReq objDndRemoteReq)
        #endregion DoNotDistrub

        #region Error
        public int Error(int pErrorTransID, int pErrorSequenceNumber, string pErrorCode
                                        , string pDMM, string pString, int pTranID, int pSequenceNo
                                        , string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxError(NSLodgingLink.ServerToModule.Error objError)
        #endregion Error

        #region GuestMessageDelivered
        public int GuestMessageDelivered(string pGuestMessageStatus, string pAccountNo
                                        , string pMessageNumber, string pMessageDate, string pMessageTime
                                        , int pTranID, int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // void pbxGuestMsgDeliverd(NSLodgingLink.ServerToModule.GuestMessageDelivered objGuestMessageDelived)
        #endregion GuestMessageDelivered

        #region RequestRoomStatus
        public int RequestRoomStatus(string pRoomNo, string pStationNo, int pTranID, int pSequenceNo
                                            , string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxRequestRoomStatus(NSLodgingLink.ServerToModule.RequestRoomStatus objRequestRoomStatus)
        #endregion RequestRoomStatus

        #region NewMessageNotification
        public int NewMessageNotification(string pRoomNo, string pStationNo, string pStatus, int pUnreadMessageCount
                                    , int pReadMessageCount, int pUrgentMessageCount, int pTranID, int pSequenceNo
                                    , string pAccountNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // void NewMessageNotification(string pRoomNo, string pStationNo, string pStatus)
        #endregion NewMessageNotification

        #region Post
        public int Post(string pRoomNo, string pStationNo, string pAccountNo, double pChargeAmount
                                , string pDescription, string pRevenueCode, string pFolioTransCode
                                , string pTime, string pDuration, string pAgentID, int pTranID
                                , int pSequenceNo, string pTransactionID, string pRevenueCenter
                                , string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxPost(NSLodgingLink.ServerToModule.PostPlus objPostPlus)
        #endregion


        #region UnKnown
        public int UnKnown(string pString, int pTranID, int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxUnKnown(NSLodgingLink.ServerToModule.UnKnown objUnknown)
        #endregion UnKnown

        #region PosPostRequest
        /// <summary>
        /// Accepts the full POS posting with guest, check, tender and cover details, but returns 0
        /// and posts nothing.
        /// </summary>
        public int PosPostRequest(string pRoomNo, string pStatus, string pAccountNo, string pGuestID
                                            , string pTime, string pDuration, string pExpirationDate
                                            , string pChargeDescription, double pTotalChargeAmount
                                            , double pPrepaymentAmount, double pTipAmount, string pRevenueCode
                                            , string pFolioPostingTransCode, string pTerminalNumber
                                            , string pPOSTransactionIDNumber, string pAgentID, string pTableID
                                            , int pNumberOfCovers, string pMealTimePeriod, string pServerID
                                            , string pCheckNumber, string pChargeNumber, string pTenderKeyNumber
                                            , bool pSplitIndicator, string pFullName, string pTrack2
                                            , string pPOSIdentifier, string pAccountType, string pPMSIdentifier
                                            , int pNumberOfChildCovers, int pTranID, int pSequenceNo
                                            , string pPropertyID
                                            )
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxPosPostRequest(NSLodgingLink.ServerToModule.PosPostRequest objPosPostReq)
        #endregion PosPostRequest

        #region WakeUpStatus
        public int WakeUpStatus(string pStatus, string pStationNo, string pRoomNo
                                    , string pGuestPin, string pDate, string pTime, string pDuration
                                    , string pGeneralResponseCode, string pDetailedResponseCode
                                    , int pTranID, int pSequenceNo, string pAccountNo, string pGroupNo
                                    , string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxWakeStatus(NSLodgingLink.ServerToModule.WakeupStatus objWakeStatus)
        #endregion WakeUpStatus

        #region DirectedMessage
        public int DirectedMessage(string pDMM, string pString, int pTranID, int pSequenceNo
                                    , string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxDirectedMessage(NSLodgingLink.ServerToModule.DirectedMessage objDirectedMsg)
        #endregion DirectedMessage

        #region RestrictMovie
        public int RestrictMovie(string pRoomNo, string pAccountNo, string pMovieAccess, string pBillingAccess
                                , string pGameAccess, int pTranID, int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxRestrictMovie(NSLodgingLink.ServerToModule.RestrictMovieAccess objRestrictMovie)
        #endregion RestrictMovie

        #region ResyncData
        /// <summary>
        /// Takes the whole resynchronisation record for a room or guest and returns 0 without
        /// storing any of it.
        /// </summary>
        public int ResyncData(string pArrivalDate, string pFullName, string pBusinessName, string pVIPStatus
                                , double pRestrictionLimit, string pAccountNo, string pGenericStatus
                                , double pBalanceAmount, string pMessageWaiting, string pGuestID
                                , string pLanguage, string pVoiceDID, string pDataDID, string pStationNo
                                , string pRoomNo, bool pInhibit, string pDMM, string pPassword
                                , string pAccessLevel, string pRate, string pArrivalTime, string pGuestPin
                                , string pMovieAccess, string pBillingAccess, string pGameAccess
                                , string pMaidStatus, string pDNDStatus, int pTranID
                                , int pSequenceNo, string pGroupNumber, string pGroupName
                                , string pGroupStatus, string pMusicPreference, string pWakeUpCount
                                , string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxReSyncData(NSLodgingLink.ServerToModule.ReSyncData objReSync)
        #endregion ResyncData

        #region ResyncDataResponse
        public int ResyncDataResponse(string pText, string pGenericStatus, string pDMM, int pTranID
                                , int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxReSyncDataResponse(ReSyncDataResponse objResponse)
        #endregion ResyncDataResponse

        #region ResyncEnd
        public int ResyncEnd(string pDMM, int pTranID, int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxReSyncEnd(NSLodgingLink.ServerToModule.ReSyncEnd objReSyncEnd)
        #endregion ResyncEnd

        #region ResyncEndResponse
        public int ResyncEndResponse(string pText, string pGenericStatus, string pDMM, int pTranID
                                    , int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxReSyncEndResponse(ReSyncEndResponse objReSyncEndResponse)
        #endregion ResyncEndResponse

        #region ResyncStart
        public int ResyncStart(string pAccountNo, string pGenericStatus, string pStationNo
                                    , string pRoomNo, string pDMM, string pGuestPin, int pTranID
                                    , int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxReSyncStart(NSLodgingLink.ServerToModule.ReSyncStart objReSyncStart)
        #endregion ResyncStart

        #region ResyncStartResponse
        public int ResyncStartResponse(string pText, string pGenericStatus, string pDMM, int pTranID
                                , int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxReSyncStartResponse(ReSyncStartResponse objResponse)
        #endregion ResyncStartResponse

        #region RFIDReadResponse
        public int RFIDReadResponse(string pArrivalDate, string pDepartureDate, string pVIPStatus
                                        , string pFirstName, string pLastName, string pAccountNo
                                        , string pRoomNo, string pPMSTerminalNo, string pEncoderStation
                                        , string pAccessLevel, string pExpirationDate, string pExpirationTime
                                        , string pGeneralResponseCode, string pDetailedResponseCode
                                        , string pDuration, string pAdditionalRoom1, string pAdditionalRoom2
                                        , string pAdditionalRoom3, string pOperatorID, string pReservationID
                                        , string pRFIDIdentifier, int pTranID, int pSequenceNo
                                        , string pArrivalTime, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxRFIDReadRes(NSLodgingLink.ServerToModule.RFIDReadResult objRFIDResult)
        #endregion RFIDReadResponse

        #region RFIDWriteResponse
        public int RFIDWriteResponse(string pPMSTerminalNo, string pEncoderStation,
                                            string pGeneralResponseCode, string pDetailedResponseCode,
                                            string pRFIDIdentifier, int pTranID, int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxRFIDWriteRes(NSLodgingLink.ServerToModule.RFIDWriteResult objRFIDWriteRes)
        #endregion RFIDWriteResponse

        #region POSPaymentNotification
        /// <summary>
        /// The last of the event methods; it also returns 0 and reads none of its payment details.
        /// </summary>
        public int POSPaymentNotification(string pCategory, double pChargeAmount, string pRevenueCode
                        , string pTerminalNo, string pTableID, string pMealTimePeriod, string pServerID
                        , string pPOSIdentifier, string pPaymentType, string pCheckNumber, double pCheckTotal
                        , int pTranID, int pSequenceNo, string pPropertyID)
        {
            // Inheritance classes should impliment this method.
            return 0;
        } // pbxPOSPaymentNotification(NSLodgingLink.ServerToModule.POSPaymentNotification objPOSPayNotify)
        #endregion POSPaymentNotification

        /// <summary>
        /// Posts each row of pPOSPostData's first table as a separate folio item. Unlike the
        /// call-charge method, the room is given by ID and the ledger account comes first from the
        /// property's point-of-sale preference.
        /// </summary>
        public int PosPostRequestDataEvents(DataSet pPOSPostData, string pRoomID, string pPropertyID)
        {
            // Stays DefaultIDMinusOne when the input table has no rows. It becomes 0 after the
            // first row is saved, and failures are rethrown.
            int lErrCode = innConstants.DefaultIDMinusOne;

            try
            {
                // Get the details(reservationId,roomNumber) 
                DataSet ldsDetails = this.getReservationDetailsBasedonRoomID(pRoomID, pPropertyID);                

                // Same fallback values as in PostCallChargeEventFolioItem. With no lookup details,
                // the room ID stays DefaultIDMinusOne even though pRoomID was given.
                int pReservationID = innConstants.DefaultIDMinusOne;
                int pRoomID1 = innConstants.DefaultIDMinusOne;
                string pRoomNumber = string.Empty;
                int pPropertyiD = int.Parse(pPropertyID);
                string pCurrencyExchangeID = innConstants.DefaultIDMinusOneString;
                int _folioStatus = (int)innConstants.FolioStatus.Active;

                Reservation objRes = null;
                Account objAccnt = null;
                FolioClass folObj;

                int lLedgerAccID = innConstants.DefaultIDMinusOne;
                string lLedgerAccName = string.Empty;
                // Loads the property's preferences to read PointOfSalePostsTo. DefaultIDMinusOne
                // there means no preferred ledger account.
                property objProperty=new property(this.objSqlConnection,pPropertyiD);
                objProperty.fillPropertyPreferences();
                DataRow _FoundRow = null;
                if (objProperty.PointOfSalePostsTo != innConstants.DefaultIDMinusOne)
                {
                    _FoundRow = Utils.GetLedgerAccountDetailByID(objProperty.PointOfSalePostsTo,pPropertyiD,this.objSqlConnection);
                    // The ID comes from the preference even if the lookup returns no row. In that
                    // case _FoundRow stays null and the category fallback below overwrites the ID.
                    lLedgerAccID = objProperty.PointOfSalePostsTo;

                    if (_FoundRow != null)
                    {
                        lLedgerAccName = _FoundRow["ledgerAccountName"].ToString();
                    }
                }

                // This procedure's tables differ from the station lookup. Table 0 gives the
                // reservation ID, table 1 the room number and table 2 the folio status, each from
                // row 0.
                if (ldsDetails != null)
                {
                    // Get Reservation Id
                    pReservationID = Convert.ToInt32(ldsDetails.Tables[0].Rows[0]["reservationID"].ToString());

                    // Get RoomID
                    pRoomID1 = Convert.ToInt32(pRoomID);

                    // Get RoomNumber
                    pRoomNumber = ldsDetails.Tables[1].Rows[0]["roomNumber"].ToString();

                    // Get Folio Status
                    _folioStatus = Convert.ToInt32(ldsDetails.Tables[2].Rows[0]["foliostatusID"].ToString());
                } // if(ldsDetails!=null)

                // Each row gets its own Reservation or Account object, its own folio item and its
                // own StartInnTran/EndInnTran pair. With an empty table nothing is posted and
                // DefaultIDMinusOne is returned.
                foreach (DataRow Row in pPOSPostData.Tables[0].Rows)
                {
                    // The same routing rule as for call charges: a non-Active status goes to the
                    // reservation's master folio, and Active goes to the property's house account.
                    if (_folioStatus != (int)innConstants.FolioStatus.Active)
                    {
                        objRes = new Reservation(1, pReservationID, innConstants.DefaultIDMinusOne
                                                            , innConstants.DefaultIDMinusOne, false, false, false, false, this.objSqlConnection);
                        folObj = objRes.ResMasterFolio;
                    }
                    else
                    {
                        int pAccntID = getHouseAccountIDBasedonPropertyID(innConstants.DefaultIDMinusOne, pPropertyiD
                                                                                , this.objSqlConnection);

                        objAccnt = new Account(1, pAccntID, "Accounts", this.objSqlConnection
                                                                , System.Convert.ToString(innConstants.AccountTypes.HouseAccount));
                        folObj = objAccnt.accMasterFolio;
                    }
                    folObj.PropertyID = pPropertyiD;

                    // With no preference row, the ledger account comes from the "Room Charge"
                    // categories matching innConstants.POSLedgerAccName. Because _FoundRow stays
                    // null, this lookup repeats for every row, and a missing match throws.
                    if (_FoundRow == null)
                    {
                        // Get Room Details from CRS
                        DataRow[] _foundRows = folObj.GetFolioCategories(innConstants.DefaultIDMinusOne, pPropertyiD
                                                                                    , "Room Charge", false, false).Select("ledgerAccountName='" +
                                                                                    innConstants.POSLedgerAccName + "'");

                        lLedgerAccID = int.Parse(_foundRows[0]["ledgerAccountID"].ToString());
                        lLedgerAccName = _foundRows[0]["ledgerAccountName"].ToString();
                    }

                    // build caption
                    string _captionStr = this.POSCaption(Row["Category"].ToString(), Row["SelectedItemDescription"].ToString());

                    //Create new folio Item
                    folObj.CreateNewFolioItem(innConstants.DefaultIDMinusOne, DateTime.Now.Date
                                                    , lLedgerAccName, lLedgerAccID, _captionStr, pRoomID1
                                                    , pRoomNumber, -1/*travelAgentID*/, -1/*taPolicyID*/, Convert.ToDouble(Row["ChargeAmount"].ToString()), "1.gif", innConstants.DEFAULTIDONE, true
                                                    , innConstants.DefaultIDMinusOne, innConstants.DEFAULTIDONE);

                    // Only the save of the current row runs between StartInnTran and EndInnTran.
                    this.pbxBaseObj.StartInnTran();

                    if (_folioStatus != (int)innConstants.FolioStatus.Active)
                    {
                        folObj.SaveFolioDetails(pReservationID, 1
                                                                , objRes.AccntFolios, this.pbxBaseObj.InnCenterCommand
                                                                , int.Parse(pCurrencyExchangeID), null, null);
                    }
                    else
                    {
                        folObj.SaveFolioDetails(objAccnt.AccountID, objAccnt.FolioTypeMode, objAccnt.ResFolios
                                                                , this.pbxBaseObj.InnCenterCommand, int.Parse(pCurrencyExchangeID), null, objAccnt.AccFolios);
                    }
                    this.pbxBaseObj.EndInnTran();

                    // Set after every saved row, so a single successful row is enough for the
                    // method to return 0.
                    lErrCode = 0;
                } // for each(DataRow Row in pPOSPostData.Tables[0].Rows)
            } // try
            catch (Exception excp)
            {
                // A failure in any row rolls back what pbxBaseObj has open at that moment and
                // rethrows. The remaining rows are not posted.
                this.pbxBaseObj.rollBackInnTrans();
                throw excp;
            }

            return lErrCode;
        } // PosPostRequestDataEvents(DataSet pPOSPostData, string pRoomID)

        #region string postCallChargeFolioItem(string pCallType...)
        /// <summary>
        /// builds caption item based on all parameters passed.
        /// </summary>
        /// <param name="pCallType"></param>
        /// <param name="pphoneNo"></param>
        /// <param name="pDuration"></param>
        /// <param name="pRoomNo"></param>
        /// <returns></returns>
        private string postCallChargeFolioItemCaption(string pCallType, string pphoneNo
                                                                        , string pDuration, string pRoomNo)
        {
            // Builds the call caption. Each non-empty part is followed by " - ", and a trailing
            // separator is cut off at the end. A null argument is not equal to the empty string,
            // so it adds a bare " - ".
            string _captionStr = string.Empty;

            if (pCallType != string.Empty)
                _captionStr = pCallType + " - ";

            if (pphoneNo != string.Empty)
                _captionStr += pphoneNo + " - ";

            if (pDuration != string.Empty)
                _captionStr += pDuration + " - ";



            // The room number is appended without a separator because it is always the last part.
            if (pRoomNo != string.Empty)
                _captionStr += pRoomNo;

            // Example: "LOCAL", "1234", "3" and an empty room give "LOCAL - 1234 - 3 - ". That
            // ends in "- ", so the text is cut at the last "-" and trimmed to "LOCAL - 1234 - 3".
            // With all four parts empty the result is "".
            if (_captionStr.EndsWith("- "))
                _captionStr = _captionStr.Substring(0, _captionStr.LastIndexOf("-")).Trim();

            return _captionStr;
        }

        #endregion private string postCallChargeFolioItem(string pCallType...)

        #region private string POSCaption(string pCategory, string pItemDescription)
        /// <summary>
        /// builds caption item based on all parameters passed.
        /// </summary>
        /// <param name="pCategory"></param>
        /// <param name="pItemDescription"></param>
        /// <returns></returns>
        private string POSCaption(string pCategory, string pItemDescription)
        {
            // Every POS caption starts with "POS : ", even when both parts are empty.
            string _captionStr = "POS : ";

            if (pCategory != string.Empty)
                _captionStr = _captionStr + pCategory + " - ";

            if (pItemDescription != string.Empty)
                _captionStr += pItemDescription + " - ";

            // Example: "Bar" and "Soda" give "POS : Bar - Soda - ", which is trimmed to "POS : Bar
            // - Soda". With both parts empty, "POS : " is returned unchanged with its trailing
            // space.
            if (_captionStr.EndsWith("- "))
                _captionStr = _captionStr.Substring(0, _captionStr.LastIndexOf("-")).Trim();

            return _captionStr;
        }

        #endregion private string postCallChargeFolioItem(string pCallType...)

        #region private DataSet pbxFolioInformation(int pReservationID...)
        private DataSet pbxFolioInformation(int pReservationID, int pRoomID, int pStationID
                                , int pPropertyID)
        {
            SqlParameter[] pParams = new SqlParameter[4];
            pParams[0] = new SqlParameter("@accountID", SqlDbType.Int);
            pParams[0].Value = pReservationID;

            pParams[1] = new SqlParameter("@roomID", SqlDbType.Int);
            pParams[1].Value = pRoomID;

            pParams[2] = new SqlParameter("@stationID", SqlDbType.Int);
            pParams[2].Value = pStationID;

            pParams[3] = new SqlParameter("@propertyID", SqlDbType.Int);
            pParams[3].Value = pPropertyID;

            // Returns every result table from the procedure, read on objSqlConnection.
            var lds = SqlHelper.ExecuteDataset(objSqlConnection, CommandType.StoredProcedure
                                     , "get_FolioDetailsBasedonRoomIDandAccountID", pParams);

            return lds;
        }
        #endregion

        #region static IsValidXML(string strXml)
        /// <summary>
        /// This method is used to verify whether xml is valid or not.
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns>if true xml is valid</returns>
        public static bool IsValidXML(string strXml)
        {
            // Any exception from LoadXml, including the one for an empty string, leaves this
            // false.
            bool bXML = false;

            try
            {
                XmlDocument xDoc = new XmlDocument();
                // Only well-formedness is checked. No schema or expected element names are
                // validated.
                xDoc.LoadXml(strXml);
                bXML = true;
            }
            catch
            {
            }
            return bXML;
        }
        #endregion static IsValidXML(string strXml)

        #region DataSet getReservationDetailsBasedonRoomID(string pRoomID, string pPropertyID)

        private DataSet getReservationDetailsBasedonRoomID(string pRoomID, string pPropertyID)
        {
            // Room and property are sent as NVarChar strings, like the station lookups, with an
            // output error flag.
            SqlParameter[] pParams = new SqlParameter[3];
            pParams[0] = new SqlParameter("@roomID", SqlDbType.NVarChar);
            pParams[0].Value = pRoomID;

            pParams[1] = new SqlParameter("@pbxPropertyID", SqlDbType.NVarChar);
            pParams[1].Value = pPropertyID;

            pParams[2] = new SqlParameter("@errFlag", SqlDbType.Int);
            pParams[2].Direction = ParameterDirection.Output;

            DataSet lds = SqlHelper.ExecuteDataset(this.objSqlConnection, CommandType.StoredProcedure
                   , "get_pbxDetailsBasedonRoomID", pParams);

            // A flag equal to innConstants.DEFAULTIDONE discards the result, and
            // PosPostRequestDataEvents then falls back to its defaults.
            if (pParams[2].Value.ToString() == innConstants.DEFAULTIDONE.ToString())
            {
                lds = null;
            }

            return lds;
        } // getReservationDetailsBasedonRoomID(string pRoomID)
        #endregion DataSet getReservationDetailsBasedonRoomID(string pRoomID,string pPropertyID)

        #region DataSet getReservationDetailsBasedonStationID(string pStationID, DateTime pDateEffective, string pPropertyID)

        /// <summary>
        /// Calls the same procedure as getDetailsBasedonStationID with the same parameters, but
        /// always on objSqlConnection instead of a connection argument.
        /// </summary>
        public DataSet getReservationDetailsBasedonStationID(string pStationID, DateTime pDateEffective
                                    , string pPropertyID)
        {
            SqlParameter[] pParams = new SqlParameter[4];
            pParams[0] = new SqlParameter("@StationID", SqlDbType.NVarChar);
            pParams[0].Value = pStationID;

            pParams[1] = new SqlParameter("@DateEffective", SqlDbType.DateTime);
            pParams[1].Value = pDateEffective;

            pParams[2] = new SqlParameter("@pbxPropertyID", SqlDbType.NVarChar);
            pParams[2].Value = pPropertyID;

            pParams[3] = new SqlParameter("@errFlag", SqlDbType.Int);
            pParams[3].Direction = ParameterDirection.Output;

            DataSet lds = SqlHelper.ExecuteDataset(objSqlConnection, CommandType.StoredProcedure, "get_pbxDetailsBasedonStationID", pParams);

            // As in getDetailsBasedonStationID, a flag equal to innConstants.DEFAULTIDONE makes
            // the method return null instead of the DataSet.
            if (pParams[3].Value.ToString() == innConstants.DEFAULTIDONE.ToString())
            {
                lds = null;
            }

            return lds;
        } // getReservationDetailsBasedonStationID(string pStationID,DateTime pDateEffective)

        #endregion

        #endregion

        #endregion
    }
}
