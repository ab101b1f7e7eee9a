/*
 * Thin wrappers that run lookup stored procedures for rules, properties, seasons, room classes and
 * sources on a SqlConnection supplied by the caller. Each returns the DataSet that
 * SqlHelper.ExecuteDataset fills. Each method builds its own SqlParameter array, so calls share no
 * state, and the connection's lifetime stays with the caller. Most take an int rule, property or
 * season ID. The combined room-class, season and source lookup instead takes its rule ID as a
 * string and maps its status through StatusFlag.Value before sending it.
 */
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
    {
    /// <summary>
    /// Every method takes its connection as an argument instead of using one held by an instance.
    /// GetCrsSourceIDDetail is static and needs no instance.
    /// </summary>
    public class RuleQueries : innUtilBase
        {
        /// <summary>
        /// The procedure takes no parameters, and its result sets are returned as they come.
        /// </summary>
        public DataSet getRuleTypeList(SqlConnection connInncenter)
            {
            return (SqlHelper.ExecuteDataset(connInncenter, CommandType.StoredProcedure, "get_ruletype_list"));
            }

        public DataSet getPropertyInfo(int propertyID, SqlConnection connInncenter)
            {
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@PropertyID", SqlDbType.Int);
            param[0].Value = propertyID;
            return (SqlHelper.ExecuteDataset(connInncenter, CommandType.StoredProcedure, "get_property_Info", param));
            }

        public DataSet getRuleDetail(int ruleID, SqlConnection connInncenter)
            {
            SqlParameter[] param = new SqlParameter[1];

            param[0] = new SqlParameter("@ruleID", SqlDbType.Int);
            param[0].Value = ruleID;
            return (SqlHelper.ExecuteDataset(connInncenter, CommandType.StoredProcedure, "get_rule_detail", param));
            }

        /// <summary>
        /// status is sent unchanged as an int, unlike getRoomClassSeasonSourcebyRuleID, which
        /// converts it first.
        /// </summary>
        public DataSet getSeasonInfoByRuleID(int ruleID, int status, SqlConnection connInncenter)
            {
            SqlParameter[] param = new SqlParameter[2];

            param[0] = new SqlParameter("@ruleID", SqlDbType.Int);
            param[0].Value = ruleID;

            param[1] = new SqlParameter("@status", SqlDbType.Int);
            param[1].Value = status;

            return (SqlHelper.ExecuteDataset(connInncenter, CommandType.StoredProcedure, "get_season_info_byruleid", param));
            }

        /// <summary>
        /// Same parameter shape as getSeasonInfoByRuleID: an int rule ID and an int status, both
        /// passed through as given.
        /// </summary>
        public DataSet getRoomClassByRuleID(int ruleID, int status, SqlConnection connInncenter)
            {
            SqlParameter[] param = new SqlParameter[2];

            param[0] = new SqlParameter("@ruleID", SqlDbType.Int);
            param[0].Value = ruleID;

            param[1] = new SqlParameter("@status", SqlDbType.Int);
            param[1].Value = status;

            return (SqlHelper.ExecuteDataset(connInncenter, CommandType.StoredProcedure, "get_roomClass_byruleid", param));
            }

        /// <summary>
        /// The rule ID is sent as NVarChar(255), so the caller's string reaches the procedure as
        /// text and is not parsed or checked here. Status goes through StatusFlag.Value instead of
        /// being sent raw, so the value the procedure sees can differ from ruleStatus.
        /// </summary>
        public DataSet getRoomClassSeasonSourcebyRuleID(string pRuleID, int ruleStatus, SqlConnection connInncenter)
            {
            SqlParameter[] param = new SqlParameter[2];

            param[0] = new SqlParameter("@ruleID", SqlDbType.NVarChar, 255);
            param[0].Value = pRuleID;

            param[1] = new SqlParameter("@status", SqlDbType.Int);
            param[1].Value = StatusFlag.Value(ruleStatus);

            return (SqlHelper.ExecuteDataset(connInncenter, CommandType.StoredProcedure, "get_RoomClassSeasonSource_info_byruleid", param));
            }

        public DataSet getSeasonDetails(int SeasonID, SqlConnection connInncenter)
            {
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@SeasonID", SqlDbType.Int);
            param[0].Value = SeasonID;

            return (SqlHelper.ExecuteDataset(connInncenter, CommandType.StoredProcedure, "get_season_detail", param));
            }

        /// <summary>
        /// Also takes an int rule ID and an int status, both sent unchanged, matching the season
        /// and room-class lookups above.
        /// </summary>
        public DataSet getSourcesByRuleID(int ruleID, int status, SqlConnection connInncenter)
            {
            SqlParameter[] param = new SqlParameter[2];

            param[0] = new SqlParameter("@ruleID", SqlDbType.Int);
            param[0].Value = ruleID;

            param[1] = new SqlParameter("@status", SqlDbType.Int);
            param[1].Value = status;

            return (SqlHelper.ExecuteDataset(connInncenter, CommandType.StoredProcedure, "get_source_byruleid", param));
            }

        /// <summary>
        /// Static and without parameters, unlike the other lookups. It can be called without
        /// creating a RuleQueries.
        /// </summary>
        public static DataSet GetCrsSourceIDDetail(SqlConnection connInncenter)
            {
            return (SqlHelper.ExecuteDataset(connInncenter, CommandType.StoredProcedure, "get_CrsSources"));
            }

        }
    }
