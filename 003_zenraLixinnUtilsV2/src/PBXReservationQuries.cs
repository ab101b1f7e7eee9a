using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// This class to create query for PBX Reservations, and sent request to Data base using stored procedures
    /// </summary>
    public class PBXReservationQuries : innUtilBase
    {
        /// <summary>
        /// Calling base class constructor
        /// </summary>
        public PBXReservationQuries()
            :
        base()
        {

        }
        /// <summary>
        /// Calling base class constructor and setting the connection to use
        /// </summary>
        /// <param name="connInnUtils">This parameter indicates that, which connection needs to be used for the queries</param>
        public PBXReservationQuries(SqlConnection connInnUtils)
            :
        base()
        {
            // Every query below runs on this connection, so it must be set before any method other
            // than insertTransactions is called; the parameterless constructor leaves it to the
            // base class.
            ConnInnUtils = connInnUtils;
        }

        /// <summary>
        /// This function action to get DataSet based on Station ID
        /// </summary>
        /// <param name="pStationID">This parameter send Station ID to Data base as input for query</param>
        /// <param name="pDateEffective">This parameter send date time to Data base as input for query</param>
        /// <param name="ReferenceName">This parameter send Reference name to Data base as input for query</param>
        /// <returns>Function returns DataSet which get from Stored procedure</returns>
        public DataSet getDetailsBasedonStationID(string pStationID, DateTime pDateEffective, string ReferenceName)
        {

            // The three parameters are matched to the stored procedure by name, so their names
            // must stay as the procedure declares them.
            SqlParameter[] objParam = new SqlParameter[3];
            objParam[0] = new SqlParameter("@StationID", SqlDbType.NVarChar);
            objParam[0].Value = pStationID;

            objParam[1] = new SqlParameter("@DateEffective", SqlDbType.DateTime);
            objParam[1].Value = pDateEffective;

            // Char is fixed length, so the server pads or cuts the reference name to the declared
            // length of the procedure parameter.
            objParam[2] = new SqlParameter("@ReferenceName", SqlDbType.Char);
            objParam[2].Value = ReferenceName;

            // The whole DataSet is returned, so a caller can read every result set the procedure
            // produces, not only the first.
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_pbxDetailsBasedonStationID", objParam);
        }
        /// <summary>
        /// This function is used to get DataTable for given Station ID
        /// </summary>
        /// <param name="StationID">This parameter send Station ID to Data base as input for query</param>
        /// <returns>Function returns DataTable</returns>
        public DataTable getRoomIDAndRoomNobasedOnStationID(string StationID)
        {
            SqlParameter[] objParam = new SqlParameter[1];
            objParam[0] = new SqlParameter("@StationID", SqlDbType.NVarChar);
            objParam[0].Value = StationID;
            // Only the first result set is kept; if the procedure returns no result set, Tables[0]
            // throws instead of returning null.
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_RoomIDandRoomNoBasedonStationID", objParam).Tables[0];
        }
        /// <summary>
        /// This Function is to get Station ID by  room class and room ID
        /// </summary>
        /// <param name="pRoomClassID">This parameter send room class ID to Data base as input for query</param>
        /// <param name="pRoomID">This parameter send room ID to Data base as input for query</param>
        /// <returns>Function returns the Station ID as string</returns>
        public string getStationIDBasedonRoomClassAndRoomID(int pRoomClassID, int pRoomID)
        {

            SqlParameter[]  objParam = new SqlParameter[2];
            objParam[0] = new SqlParameter("@RoomclassID", SqlDbType.Int);
            objParam[0].Value = pRoomClassID;

            objParam[1] = new SqlParameter("@RoomID", SqlDbType.Int);
            objParam[1].Value = pRoomID;

            // Convert.ToString turns a null or DBNull result into an empty string, so when no
            // station matches an empty string comes back.
            return Convert.ToString(SqlHelper.ExecuteScalar(ConnInnUtils, CommandType.StoredProcedure, "get_stationIDBasedonRoomclassIDAndRoomID", objParam));
        }
        /// <summary>
        /// This function is to insert Transactions Items
        /// </summary>
        /// <param name="pPhoneNo">This parameter represents that Phone number need to insert for given Station ID and date time </param>
        /// <param name="pStationID">This parameter represents that Station ID</param>
        /// <param name="pDuration">This parameter represents that Duration of call</param>
        /// <param name="pCallTypeID">This parameter represents that call type of given call</param>
        /// <param name="pDateOfCall">This parameter representa that date of call for given Station ID</param>
        /// <param name="pTimeOfCall">This parameter represents that time of call for given Station ID</param>
        /// <param name="commadObj">This parameter represents the command used to run the stored procedure</param>
        /// <returns>Function returns an integer based on Stored procedure return</returns>
        public int insertTransactions(string pPhoneNo, string pStationID , string pDuration , int pCallTypeID , DateTime pDateOfCall , string pTimeOfCall, SqlCommand commadObj)
        {
            // This method runs on the caller's command, not on ConnInnUtils, so the call takes
            // part in whatever connection and transaction the caller has set on that command.
            SqlParameter[] objParam = new SqlParameter[6];
            objParam[0] = new SqlParameter("@phonenumber", SqlDbType.NVarChar);
            objParam[0].Value = pPhoneNo;

            objParam[1] = new SqlParameter("@stationID", SqlDbType.NVarChar);
            objParam[1].Value = pStationID;

            objParam[2] = new SqlParameter("@duration", SqlDbType.NVarChar);
            objParam[2].Value = pDuration;

            objParam[3] = new SqlParameter("@callTypeID", SqlDbType.Int);
            objParam[3].Value = pCallTypeID;

            objParam[4] = new SqlParameter("@DateOfCall", SqlDbType.DateTime);
            objParam[4].Value = pDateOfCall;

            objParam[5] = new SqlParameter("@TimeOfCall", SqlDbType.NVarChar);
            objParam[5].Value = pTimeOfCall;

            // The command text and type are overwritten on each call, so the same command can be
            // reused for many calls in a row.
            commadObj.CommandText = "insert_transactionItems";
            commadObj.CommandType = CommandType.StoredProcedure;
            // The parameters go through setParametersToSqlCommand before execution; if a reused
            // command still held parameters from an earlier call, they would be sent along with
            // these.
            setParametersToSqlCommand(objParam, commadObj);

             // Convert.ToInt32 turns a null or DBNull result into 0, so a procedure that selects
             // nothing reads the same as a returned zero.
             return Convert.ToInt32(commadObj.ExecuteScalar());
        }
        /// <summary>
        /// This function is to get  Note Type ID based on Note Type Name
        /// </summary>
        /// <param name="noteTypeName">This parameter represents that note type name</param>
        /// <param name="clientID">This parameter represents that client id</param>
        /// <returns>This function return integer based on input parameters</returns>
        public int getNoteTypeIDBasedonNoteTypeName(string noteTypeName, int clientID)
        {
            SqlParameter[] objParam = new SqlParameter[2];
            objParam[0] = new SqlParameter("@noteTypeName", SqlDbType.NVarChar);
            objParam[0].Value = noteTypeName;

            objParam[1] = new SqlParameter("@clientID", SqlDbType.Int);
            objParam[1].Value = clientID;

            // A note type name that is not found gives 0 here rather than an exception, because
            // Convert.ToInt32 maps null and DBNull to 0.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(ConnInnUtils, CommandType.StoredProcedure, "get_noteTypeIDBasedonNoteTypeName", objParam));
        }

        /// <summary>
        /// This function is to get the XML node for the given property ID
        /// </summary>
        /// <param name="pPropertyID">This parameter get property ID</param>
        /// <returns>Function returns the matching property node</returns>
        public static XmlNode XmlPropertyNode(int pPropertyID)
        {
            XmlDocument doc = new XmlDocument();
            // The file path is resolved against the current web request, so this works only inside
            // an ASP.NET request; outside one HttpContext.Current is null and this line throws.
            doc.Load(System.Web.HttpContext.Current.Server.MapPath("PropertyFunctionType.xml"));
            // The ID is an int, so its text cannot break the XPath quotes; when no property has
            // that ID the result is null.
            return doc.SelectSingleNode("Properties/Property[@ID='" + pPropertyID.ToString() + "']");
        }

        /// <summary>
        /// This function is to insert transactions with Reservation ID and messages
        /// </summary>
        /// <param name="ReservationID">This parameter represents that Reservation ID</param>
        /// <param name="Message">This parameter represents that Message</param>
        /// <param name="Method">This parameter represents that Method</param>
        /// <param name="Delivered">This parameter represents that Delivered status</param>
        /// <param name="PropertyID">This parameter represents that Property ID</param>
        public void insert_Ext_Interface_Transactions(int ReservationID, string Message, string Method, bool Delivered,int PropertyID)
        {
            SqlParameter[] objParam = new SqlParameter[5];
            objParam[0] = new SqlParameter("@reservationID", SqlDbType.Int);
            objParam[0].Value = ReservationID;

            objParam[1] = new SqlParameter("@message", SqlDbType.NVarChar);
            objParam[1].Value = Message;

            // Only the method name has a declared size, 50; a longer value is truncated to that
            // size when it is sent.
            objParam[2] = new SqlParameter("@methodName", SqlDbType.NVarChar, 50);
            objParam[2].Value = Method;

            objParam[3] = new SqlParameter("@Delivered", SqlDbType.Bit);
            objParam[3].Value = Delivered;

            objParam[4] = new SqlParameter("@PropertyID", SqlDbType.Int);
            objParam[4].Value = PropertyID;

            // Nothing comes back from this insert; failures surface only as an exception from
            // SqlHelper.
            SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "insert_ExternalInterfaceTransactions", objParam);

        }

        /// <summary>
        /// This function is to get DataTable for given Property ID and deliverd
        /// </summary>
        /// <param name="PropertyID">This parameter send property ID to Data base as input for query</param>
        /// <param name="Delivered">This parameter send deliverd to Data base as input for query</param>
        /// <returns>Function returns DataTable</returns>
        public DataTable get_InterfaceTransactions(int PropertyID, bool Delivered)
        {
            SqlParameter[] objParam = new SqlParameter[2];
            objParam[0] = new SqlParameter("@PropertyID", SqlDbType.Int);
            objParam[0].Value = PropertyID;

            objParam[1] = new SqlParameter("@Delivered", SqlDbType.Bit);
            objParam[1].Value = Delivered;

            DataSet dataset = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_InterfaceTransactions", objParam);

            // When the DataSet is null, null is returned, so callers must check for null before
            // reading rows.
            DataTable resource = null;

            if (dataset != null)
            {
                // A DataSet with no tables still throws here, since the null check covers only the
                // DataSet itself.
                resource = dataset.Tables[0];
            }

            return resource;
        }

        /// <summary>
        /// This function is to update transactions item with message id
        /// </summary>
        /// <param name="MessageId">This parameter representss that Message id</param>
        /// <returns>Function returns an integer based on Stored procedure return</returns>
        public int UpdateTransactionItems(int MessageId)
        {
            SqlParameter[] objParam = new SqlParameter[1];
            objParam[0] = new SqlParameter("@MessageId", SqlDbType.Int);
            objParam[0].Value = MessageId;

            // The scalar result is converted the same way as the other lookups, so a null result
            // gives 0.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(ConnInnUtils, CommandType.StoredProcedure, "Update_TransactionStatus", objParam));
        }
        /// <summary>
        /// This Function is to get call Type ID by call type value
        /// </summary>
        /// <param name="pCallTypeValue">This parameter represents that call type value</param>
        /// <returns>Function returns an integer based on Stored procedure return</returns>
        public  int getRCallTypeIDbyValue(string pCallTypeValue)
        {
            SqlParameter[]  objParam = new SqlParameter[1];
            objParam[0] = new SqlParameter("@callTypeValue",SqlDbType.NVarChar);
            objParam[0].Value = pCallTypeValue;

            // An unknown call type value gives 0, which callers cannot tell apart from a real ID
            // of 0.
            return Convert.ToInt32( SqlHelper.ExecuteScalar(ConnInnUtils, CommandType.StoredProcedure, "get_callTypeIDBasedonCallTypeValue", objParam) );
            
        }

    }
}
