/*
 * Reads list data through three stored procedures on the ConnInnUtils connection inherited from
 * innUtilBase. The connection must be supplied through the constructor or the property before any
 * call, and each call hands it to SqlHelper with its own parameters.
 */
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
    public class ListManage : innUtilBase
    {
        /// <summary>
        /// Leaves ConnInnUtils null, so it must be assigned before any query runs.
        /// </summary>
        public ListManage()
        {
        }

        public ListManage(SqlConnection sqlConnection)
        {
            this.ConnInnUtils = sqlConnection;
        }

        /// <summary>
        /// Returns only the first result set; if the procedure returns none, Tables[0] throws.
        /// </summary>
        public DataTable getListTypes()
        {
            DataSet dsListTypes;
            dsListTypes = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_listTypes");
            return dsListTypes.Tables[0];
        }

        public DataSet getList(int pClientID, int pListType, int pStatus)
        {
            SqlParameter[] arParams = new SqlParameter[3];
            arParams[0] = new SqlParameter("@clientID", SqlDbType.Int);
            arParams[0].Value = pClientID;
            arParams[1] = new SqlParameter("@listType", SqlDbType.Int);
            arParams[1].Value = pListType;
            arParams[2] = new SqlParameter("@active", SqlDbType.Int);
            arParams[2].Value = pStatus;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_Lists", arParams);
        }


        public DataSet getPropertyList(int pClientID, int pListType, int propertyID, int iUserID)
        {
            // These constructors infer each SQL type from the boxed int value, while getList sets
            // Int explicitly.
            SqlParameter[] arParams = new SqlParameter[] { 
				new SqlParameter("@clientID",pClientID),		//0
                new SqlParameter("@propertyID", propertyID),	//1
				new SqlParameter("@listType",pListType),		//2
                new SqlParameter("@userID", iUserID)		    //3
				};
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_property_lists", arParams);
        }
    }
}
