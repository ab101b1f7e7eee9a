/*
 * Reads the lock period for a property through get_lockperiod and sets it through lock_period,
 * both run as stored procedures on the connection given to the constructor.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
    public class NightAuditQueries : innUtilBase
    {

        /// <summary>
        /// New Connection passed from application to get the recordset via the stored procedures
        /// </summary>
        public NightAuditQueries(SqlConnection connInnUtil)
        {
            ConnInnUtils = connInnUtil;
        }

        #region Night Audit



        /// <summary>
        /// periodDate is trimmed and sent as a DateTime parameter, so it must be text that
        /// SqlClient can convert to a date. A null periodDate throws NullReferenceException at
        /// Trim, before the try, and any exception from the call reaches the caller.
        /// </summary>
        public DataSet GetLockDates(string periodDate, int propertyID)
        {
            SqlParameter[] paramList = new SqlParameter[2];
            paramList[0] = new SqlParameter("@period", SqlDbType.DateTime);
            paramList[0].Value = periodDate.Trim();
            paramList[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            paramList[1].Value = propertyID;
            try
            {

                return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_lockperiod", paramList);
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }
        /// <summary>
        /// Takes the same two parameters as GetLockDates but calls lock_period, returning whatever
        /// that procedure selects.
        /// </summary>
        public DataSet ManageLockPeriod(string periodDate, int propertyID)
        {
            SqlParameter[] paramList = new SqlParameter[2];
            paramList[0] = new SqlParameter("@period", SqlDbType.DateTime);
            paramList[0].Value = periodDate.Trim();
            paramList[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            paramList[1].Value = propertyID;
            try
            {

                return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "lock_period", paramList);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        #endregion




    }
}
