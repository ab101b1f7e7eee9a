using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Provides the client related database queries.
	/// </summary>
	public class ClientQuries:innUtilBase
	{
		#region Constructor
		/// <summary>
		/// Initializes connection string with connections.
		/// </summary>
		/// <param name="connInnUtils"></param>
		public ClientQuries(SqlConnection connInnUtils)
		{
			this.ConnInnUtils = connInnUtils;		
		}

		#endregion Constructor

		/// <summary>
		///  calls stored proc get_client_detail with parameter to get client country details.
		/// </summary>
		/// <param name="clientID"></param>
		/// <returns></returns>
		public string getClientCountry(int clientID)
		{
			DataSet dsClientCountry = new DataSet();
			dsClientCountry = getClientDetails(clientID);
			
			// The second table's row count is checked before reading the second row of the
			// second table.
			if((dsClientCountry.Tables[0].Rows.Count > 0) && (dsClientCountry.Tables[1].Rows.Count > 1)) // Out SP
			{
				if(!Convert.IsDBNull(dsClientCountry.Tables[1].Rows[1]["countryID"]))
				{
					return dsClientCountry.Tables[1].Rows[1]["countryID"].ToString();
				}
				else
				{
					return String.Empty;
				}
			}
			else
			{
				return String.Empty;
			}
		}

		/// <summary>
		///  calls stored proc get_client_detail with parameter to get client details.
		/// </summary>
		/// <param name="clientID"></param>
		/// <returns></returns>
		public DataSet getClientDetails(int clientID)
		{
			SqlParameter[] objParam = new SqlParameter[1];
			objParam[0] = new System.Data.SqlClient.SqlParameter("@ClientID",System.Data.SqlDbType.Int);
			objParam[0].Value = clientID;

			return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(
				this.ConnInnUtils,
				CommandType.StoredProcedure,
				"get_client_detail",objParam);
		}

		/// <summary>
		/// calls proc get_distibution methods with parameter clientID & active.
		/// </summary>
		/// <param name="clientID"></param>
		/// <returns></returns>
		public DataTable getClientDistributionMethods(int clientID)
		{
			SqlParameter[] objParam = new SqlParameter[2];
			objParam[0] = new System.Data.SqlClient.SqlParameter("@ClientID",System.Data.SqlDbType.Int);
			objParam[0].Value = clientID;
			objParam[1] = new System.Data.SqlClient.SqlParameter("@active",System.Data.SqlDbType.Int);
			// The active filter is passed as DefaultIDMinusOne.
			objParam[1].Value = innConstants.DefaultIDMinusOne;
			return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(
				this.ConnInnUtils,
				CommandType.StoredProcedure,
				"get_distributionMethods",objParam).Tables[0];
		}

		/// <summary>
		/// Gets the client ID for the given CRS property ID.
		/// </summary>
		/// <param name="pCRSPropertyId"></param>
		public int getInnCenterClientIDByCRSPropertyId(int pCRSPropertyId)
		{
			SqlParameter[] objParam;

			objParam						    = new SqlParameter[1];
			objParam[0]							= new SqlParameter("@crsPropertyId",SqlDbType.Int);
			objParam[0].Direction				= ParameterDirection.Input;
			objParam[0].Value					= pCRSPropertyId;
		

			// ExecuteScalar's result goes through Convert.ToInt32, so a DBNull result throws.
			return Convert.ToInt32(Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteScalar(
				this.ConnInnUtils,
				CommandType.StoredProcedure, "get_ccInnCenterClientId_crsPropertyId", objParam));
		}
		
		/// <summary>
		/// Get the Client Token Provider based on the clientid and townid.
		/// </summary>
		/// <param name="pClientID">Client ID</param>
		/// <param name="pTownID">Town ID</param>
		/// <returns>the client token provider data.</returns>
		public DataTable getClientTokenProvider(int pClientID, int pTownID)
		{
			SqlParameter[] objParam;
			objParam = new SqlParameter[2];
			objParam[0] = new System.Data.SqlClient.SqlParameter("@clientID",System.Data.SqlDbType.Int);
			objParam[0].Value = pClientID;
			objParam[1] = new System.Data.SqlClient.SqlParameter("@townID",System.Data.SqlDbType.Int);
			objParam[1].Value = pTownID;
			return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(
				this.ConnInnUtils,
				CommandType.StoredProcedure,"get_ClientTokenProvider",objParam).Tables[0];
		}
	}
}
