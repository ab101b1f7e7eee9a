/*
 * Records outcomes reported by a key-lock system and builds the XML request used to create room
 * keys. The two event handlers parse an XML event payload into a Hashtable through
 * DeviceFactory.LoadHashData. They map its numeric status onto a result-enum name and write a row
 * through insertKeyCreateResponse, which runs the insert_Keylock procedure on the connection made
 * by the string constructor. The static KeyCreateRequestMessageBody needs no instance state; it
 * escapes every field into a fixed ReservationDetails element. The two database lookups take their
 * connection as an argument instead of using the stored one.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Text;
using System.Security;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
    public class KeyLockAdapter
    {
        /// <summary>
        /// Built from the same connection string as objSqlConnection; only the string constructor
        /// sets it, so it stays null after the parameterless one.
        /// </summary>
        public innCrsBase keyLockBaseObj;
        /// <summary>
        /// Connection that insertKeyCreateResponse runs on, so both event handlers need an instance
        /// made with the string constructor.
        /// </summary>
        public SqlConnection objSqlConnection;
        private string connDBString = string.Empty;

        /// <summary>
        /// Leaves the connection string empty and both public objects null; from such an instance
        /// only the lookups that take their own connection are usable.
        /// </summary>
        public KeyLockAdapter()
        {

        }

        /// <summary>
        /// Stores the string and creates, but does not open, the connection and the innCrsBase
        /// object from it.
        /// </summary>
        public KeyLockAdapter(string pConnString)
        {
            connDBString = pConnString;
            objSqlConnection = new SqlConnection(connDBString);
            keyLockBaseObj = new innCrsBase(connDBString);
        }

        /// <summary>
        /// Runs get_pbxDetailsBasedonStationID and returns its result sets, or null when the
        /// procedure signals failure through its output flag, so callers must test for null before
        /// reading tables.
        /// </summary>
        private DataSet getPBXDetailsBasedonStationID(string pStationID, DateTime pDateEffective, string pPropertyID, SqlConnection pConnInnUtils)
        {
            SqlParameter[] arParameters = new SqlParameter[4];

            arParameters[0] = new SqlParameter("@StationID", System.Data.SqlDbType.NVarChar);
            arParameters[0].Value = pStationID;

            arParameters[1] = new SqlParameter("@DateEffective", System.Data.SqlDbType.DateTime);
            arParameters[1].Value = pDateEffective;

            arParameters[2] = new SqlParameter("@pbxPropertyID", System.Data.SqlDbType.NVarChar);
            arParameters[2].Value = pPropertyID;

            // Output-only parameter set by the procedure; it is read only after ExecuteDataset has
            // returned, when its value is available.
            arParameters[3] = new SqlParameter("@errFlag", System.Data.SqlDbType.Int);
            arParameters[3].Direction = System.Data.ParameterDirection.Output;

            DataSet dsPBXDetails = SqlHelper.ExecuteDataset(pConnInnUtils, CommandType.StoredProcedure, "get_pbxDetailsBasedonStationID", arParameters);

            // Both sides are compared as strings, so the int output and the int constant match
            // whenever they print the same digits, and the data set is then discarded.
            if (arParameters[3].Value.ToString() == innConstants.DEFAULTIDONE.ToString())
            {
                dsPBXDetails = null;
            }

            return dsPBXDetails;
        }

        /// <summary>
        /// Returns the scalar from get_HouseAccountIDBasedonPropertyID as an int; when the
        /// procedure yields no row the scalar is null and Convert.ToInt32 turns it into 0.
        /// </summary>
        public int getDefaultHouseAccountIDBasedonPropertyID(int pClientID, int pPropertyID, SqlConnection pSqlConnection)
        {
            SqlParameter[] arParameters = new SqlParameter[2];
            arParameters[0] = new SqlParameter("@ClientID", System.Data.SqlDbType.Int);
            arParameters[0].Value = pClientID;

            arParameters[1] = new SqlParameter("@PropertyID", System.Data.SqlDbType.Int);
            arParameters[1].Value = pPropertyID;

            int houseAccountID = Convert.ToInt32(SqlHelper.ExecuteScalar(pSqlConnection, CommandType.StoredProcedure, "get_HouseAccountIDBasedonPropertyID", arParameters));
            return houseAccountID;
        }

        /// <summary>
        /// Handles a link-status event: it parses the payload, logs the raw inputs and stores a row
        /// with empty station, terminal and serial fields, zero keys, the literal "KeyLink" as
        /// general response and the status as the failure flag. Any exception, such as a missing
        /// pszStatus key or a non-numeric property id, is caught and returned as message plus stack
        /// trace instead of being thrown, so callers must tell that text apart from the Success
        /// name.
        /// </summary>
        public string KeyLinkRelatedEvent(string pEventInfoInXml, string pEvent, string pPropertyID)
        {
            string result = string.Empty;
            try
            {
                Hashtable ht;
                ht = DeviceFactory.LoadHashData(pEventInfoInXml);
                // Logging comes after parsing, so a payload LoadHashData cannot read is never
                // logged; Log gets a new connection built from the stored string.
                Log.info("pEventInfoInXml=" + pEventInfoInXml + ", pEvent=" + pEvent + ", pPropertyID=" + pPropertyID, new SqlConnection(connDBString));
                // A missing pszStatus key makes the indexer return null and ToString throw; a
                // non-numeric value makes int.Parse throw; both end in the catch below.
                int status = int.Parse(ht["pszStatus"].ToString());
                string errorCode = string.Empty;
                // Maps the status onto a KeyLinkResults name, e.g. 2 gives "Bad_Link_Request";
                // values outside 0 to 4 leave errorCode empty.
                switch (status)
                {
                    case 0:
                        errorCode = KeyLinkResults.Success.ToString();
                        break;
                    case 1:
                        errorCode = KeyLinkResults.No_Key_Interface_Found.ToString();
                        break;
                    case 2:
                        errorCode = KeyLinkResults.Bad_Link_Request.ToString();
                        break;
                    case 3:
                        errorCode = KeyLinkResults.Unknown_Error.ToString();
                        break;
                    case 4:
                        errorCode = KeyLinkResults.System_Found_But_Unavailable.ToString();
                        break;
                    default:
                        break;
                }

                // The row is written whatever the status, with the raw status rather than the
                // mapped name; Success is returned once the insert runs without throwing, whatever
                // row count it reports.
                this.insertKeyCreateResponse(string.Empty, string.Empty, 0, string.Empty, int.Parse(pPropertyID), "KeyLink", status);
                result = innConstants.checkEventItemProcessed.Success.ToString();
            }
            catch (Exception ex)
            {
                return ex.Message.ToString() + " : " + ex.StackTrace.ToString();
            }
            return result;
        }

        /// <summary>
        /// Handles a key-creation result: reads the general response code plus the encoder, key
        /// count and card serial fields from the payload and stores them through
        /// insertKeyCreateResponse. It returns the Success name only when the insert reports
        /// exactly one affected row, otherwise the Fail name; parse and database errors propagate
        /// to the caller.
        /// </summary>
        public string KeyCreateRelatedEvent(string pEventInfoInXml, string pEvent, string pPropertyID)
        {
            int errFlag = innConstants.DEFAULTIDZERO;
            string intReturn = innConstants.checkEventItemProcessed.Fail.ToString();

            try
            {
                Hashtable ht;
                ht = DeviceFactory.LoadHashData(pEventInfoInXml);

                // A missing key or non-numeric code throws before anything is written.
                int generalResponseCode = int.Parse(ht["pszGeneralResponseCode"].ToString());
                string errorCode = string.Empty;
                // Maps the code onto a KeyCreationResults name, e.g. 13 gives
                // "Communication_Failure"; codes outside 0 to 15 leave errorCode empty.
                switch (generalResponseCode)
                {
                    case 9:
                        errorCode = KeyCreationResults.Bad_Invalid_Media.ToString();
                        break;
                    case 13:
                        errorCode = KeyCreationResults.Communication_Failure.ToString();
                        break;
                    case 7:
                        errorCode = KeyCreationResults.Encoder_Busy.ToString();
                        break;
                    case 1:
                        errorCode = KeyCreationResults.Encoder_Hardware_Error.ToString();
                        break;
                    case 4:
                        errorCode = KeyCreationResults.Encoder_Timeout.ToString();
                        break;
                    case 6:
                        errorCode = KeyCreationResults.Illegal_Command.ToString();
                        break;
                    case 5:
                        errorCode = KeyCreationResults.Invalid_Encoder_Number.ToString();
                        break;
                    case 2:
                        errorCode = KeyCreationResults.Invalid_Field_Data.ToString();
                        break;
                    case 10:
                        errorCode = KeyCreationResults.Invalid_Password.ToString();
                        break;
                    case 15:
                        errorCode = KeyCreationResults.Key_System_Software_Error.ToString();
                        break;
                    case 8:
                        errorCode = KeyCreationResults.Not_Linked.ToString();
                        break;
                    case 3:
                        errorCode = KeyCreationResults.Required_Field_Data_Missing.ToString();
                        break;
                    case 14:
                        errorCode = KeyCreationResults.Room_Status_Error.ToString();
                        break;
                    case 0:
                        errorCode = KeyCreationResults.Success.ToString();
                        break;
                    case 12:
                        errorCode = KeyCreationResults.Transaction_Aborted.ToString();
                        break;
                    case 11:
                        errorCode = KeyCreationResults.User_not_authorized.ToString();
                        break;
                    default:
                        break;
                }

                // Values go in by position: pszFromEncoderStation fills @ToStationNumber,
                // pszToEncoderStation fills @TerminalNumber, pszDetailedResponseCode fills
                // @GeneralResponse and the general response code fills @isFailure; a non-numeric
                // key count throws here.
                errFlag = this.insertKeyCreateResponse(ht["pszFromEncoderStation"].ToString(), ht["pszToEncoderStation"].ToString(), int.Parse(ht["nNumberOfKeysCreated"].ToString()), ht["pszCardSerialNumber"].ToString(), int.Parse(pPropertyID), ht["pszDetailedResponseCode"].ToString(), int.Parse(ht["pszGeneralResponseCode"].ToString()));
                // ExecuteNonQuery returns the affected row count, so 1 means one row was written;
                // 0, several rows, or -1 when the procedure suppresses row counts all leave the
                // Fail result.
                if (errFlag == 1)
                {
                    intReturn = innConstants.checkEventItemProcessed.Success.ToString();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return intReturn;
        }

        /// <summary>
        /// Runs insert_Keylock on objSqlConnection with seven parameters and returns the
        /// affected-row count from ExecuteNonQuery; its argument names follow the procedure's
        /// parameter names, not the payload fields callers pass in.
        /// </summary>
        private int insertKeyCreateResponse(string sToStationNumber, string sTerminalNumber, int nNumberOfKeysCreated, string sCardSerialNumber, int nPropertyId, string sGeneralResponse, int nIsFailure)
        {
            int errFlag = innConstants.DEFAULTIDZERO;
            try
            {
                SqlParameter[] arParameters = new SqlParameter[7];
                arParameters[0] = new SqlParameter("@ToStationNumber", System.Data.SqlDbType.NVarChar);
                arParameters[0].Value = sToStationNumber;

                arParameters[1] = new SqlParameter("@TerminalNumber", System.Data.SqlDbType.NVarChar);
                arParameters[1].Value = sTerminalNumber;

                arParameters[2] = new SqlParameter("@NumberOfKeysCreated", System.Data.SqlDbType.Int);
                arParameters[2].Value = nNumberOfKeysCreated;

                arParameters[3] = new SqlParameter("@CardSerialNumber", System.Data.SqlDbType.NVarChar);
                arParameters[3].Value = sCardSerialNumber;

                arParameters[4] = new SqlParameter("@PropertyID", System.Data.SqlDbType.Int);
                arParameters[4].Value = nPropertyId;

                arParameters[5] = new SqlParameter("@GeneralResponse", System.Data.SqlDbType.NVarChar);
                arParameters[5].Value = sGeneralResponse;

                arParameters[6] = new SqlParameter("@isFailure", System.Data.SqlDbType.Int);
                arParameters[6].Value = nIsFailure;

                errFlag = Convert.ToInt32(SqlHelper.ExecuteNonQuery(objSqlConnection, CommandType.StoredProcedure, "insert_Keylock", arParameters));
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return errFlag;
        }

        //New method to send the request message body for KeyCreate
        public static string KeyCreateRequestMessageBody(string pTextString, string pArrivalDate, string pCategory, string pDepartureDate, string pRoomType, string pVIPStatus, string pFirstName, string pLastName, string pAccountNumber, string pRoomNumber, string pToStationNumber, string pTerminalNumber, string pPassword, string pAccessLevel, string pNumberOfKeys, string pCheckoutTime, string pExpirationDate, string pExpirationTime, string pPassNumberOption, string pDuration, string pAdditionalRoom1, string pAdditionalRoom2, string pAdditionalRoom3, string pTrack1, string pTrack2, string pOperatorID, string pIpAddress)
        {
            // Builds the request as one string of elements in a fixed order; each value passes
            // through SecurityElement.Escape, so &, <, >, quotes and apostrophes become entities,
            // e.g. "Smith & Co" is written as "Smith &amp; Co".
            StringBuilder requestText = new StringBuilder();

            try
            {
                // Some element names differ from their arguments: pToStationNumber becomes
                // ToEncoderStation, pTerminalNumber PMSTerminalNumber, pNumberOfKeys NoOfKeys and
                // pCheckoutTime DepartureTime. A null argument makes Escape return null, which
                // concatenates as nothing and leaves an empty element.
                requestText.Append("<ReservationDetails>");
                requestText.Append("<Text>" + SecurityElement.Escape(pTextString) + "</Text>");
                requestText.Append("<ArrivalDate>" + SecurityElement.Escape(pArrivalDate) + "</ArrivalDate>");
                requestText.Append("<Category>" + SecurityElement.Escape(pCategory) + "</Category>");
                requestText.Append("<DepartureDate>" + SecurityElement.Escape(pDepartureDate) + "</DepartureDate>");
                requestText.Append("<RoomType>" + SecurityElement.Escape(pRoomType) + "</RoomType>");
                requestText.Append("<VipStatus>" + SecurityElement.Escape(pVIPStatus) + "</VipStatus>");
                requestText.Append("<FirstName>" + SecurityElement.Escape(pFirstName) + "</FirstName>");
                requestText.Append("<LastName>" + SecurityElement.Escape(pLastName) + "</LastName>");
                requestText.Append("<AccountNumber>" + SecurityElement.Escape(pAccountNumber) + "</AccountNumber>");
                requestText.Append("<RoomNumber>" + SecurityElement.Escape(pRoomNumber) + "</RoomNumber>");
                requestText.Append("<ToEncoderStation>" + SecurityElement.Escape(pToStationNumber) + "</ToEncoderStation>");
                requestText.Append("<PMSTerminalNumber>" + SecurityElement.Escape(pTerminalNumber) + "</PMSTerminalNumber>");
                requestText.Append("<Password>" + SecurityElement.Escape(pPassword) + "</Password>");
                requestText.Append("<AccessLevel>" + SecurityElement.Escape(pAccessLevel) + "</AccessLevel>");
                requestText.Append("<NoOfKeys>" + SecurityElement.Escape(pNumberOfKeys) + "</NoOfKeys>");
                requestText.Append("<DepartureTime>" + SecurityElement.Escape(pCheckoutTime) + "</DepartureTime>");
                requestText.Append("<ExpirationDate>" + SecurityElement.Escape(pExpirationDate) + "</ExpirationDate>");
                requestText.Append("<ExpirationTime>" + SecurityElement.Escape(pExpirationTime) + "</ExpirationTime>");
                requestText.Append("<PassNumberOptions>" + SecurityElement.Escape(pPassNumberOption) + "</PassNumberOptions>");
                requestText.Append("<Duration>" + SecurityElement.Escape(pDuration) + "</Duration>");
                requestText.Append("<AdditionalRoom1>" + SecurityElement.Escape(pAdditionalRoom1) + "</AdditionalRoom1>");
                requestText.Append("<AdditionalRoom2>" + SecurityElement.Escape(pAdditionalRoom2) + "</AdditionalRoom2>");
                requestText.Append("<AdditionalRoom3>" + SecurityElement.Escape(pAdditionalRoom3) + "</AdditionalRoom3>");
                requestText.Append("<Track1>" + SecurityElement.Escape(pTrack1) + "</Track1>");
                requestText.Append("<Track2>" + SecurityElement.Escape(pTrack2) + "</Track2>");
                requestText.Append("<IpAddress>" + SecurityElement.Escape(pIpAddress) + "</IpAddress>");
                requestText.Append("</ReservationDetails>");
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return requestText.ToString();

        }
    }
}
