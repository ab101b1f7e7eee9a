/*
 * Turns statement requests into typed SqlParameter arrays and runs them as stored procedures on
 * ConnInnUtils through SqlHelper.ExecuteDataset. Each method fills a fixed-size array slot by
 * slot, so adding a parameter also means enlarging the array. The read methods return the DataSet
 * or its first table, while the update and run-period methods call the same helper and drop the
 * result. The run-or-view methods parse the period in C# with Convert.ToDateTime. The other
 * methods pass date text unchanged, so its conversion happens only when the command executes.
 */
using innReporting;
using Microsoft.ApplicationBlocks.Data;
using System;
using System.Data;
using System.Data.SqlClient;

namespace zenraLix.innUtilsV2
{
    public class AccountStatementQuries : innUtilBase
    {

        public AccountStatementQuries(System.Data.SqlClient.SqlConnection connInnUtils)
        {
            ConnInnUtils = connInnUtils;
        }


        public DataSet getStatementStatusList(string pAccountName, string pAccountType, string pAccountStatus, string pStatementPeriod, string pStatementStatus, int pClientID)
        {
            // There are six slots, one per procedure parameter. They are bound by name for a
            // stored-procedure command, so their order here need not match the procedure's
            // declaration.
            SqlParameter[] sqlPrmtr = new SqlParameter[6];

            sqlPrmtr[0] = new SqlParameter("@accountName", SqlDbType.NVarChar, 50);
            sqlPrmtr[0].Value = pAccountName;
            sqlPrmtr[1] = new SqlParameter("@accountType", SqlDbType.VarChar, 50);
            sqlPrmtr[1].Value = pAccountType;
            sqlPrmtr[2] = new SqlParameter("@accountStatus", SqlDbType.Int);
            // A string goes into an Int parameter, so it must hold a whole number, and a bad value
            // fails only at execution.
            sqlPrmtr[2].Value = pAccountStatus;
            sqlPrmtr[3] = new SqlParameter("@statementPeriod", SqlDbType.DateTime);
            // An empty and a null period both become DBNull, so the procedure receives a database
            // null instead of text that cannot convert to a date.
            if (pStatementPeriod == "" || pStatementPeriod == null)
            {
                sqlPrmtr[3].Value = DBNull.Value;
            }
            else
            {
                sqlPrmtr[3].Value = pStatementPeriod;
            }
            sqlPrmtr[4] = new SqlParameter("@inProgress", SqlDbType.VarChar, 50);
            // The statement-status argument is sent as @inProgress, a text parameter, not as an
            // integer.
            sqlPrmtr[4].Value = pStatementStatus;

            sqlPrmtr[5] = new SqlParameter("@clientID", SqlDbType.Int);
            sqlPrmtr[5].Value = pClientID;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_account_statementStatus", sqlPrmtr);
        }

        public DataTable getStatementDates(string pAccountID, int pClientID, int pAccountType)
        {
            SqlParameter[] sqlPrmtr = new SqlParameter[4];

            // pAccountID is a string placed in an Int parameter and is converted only when the
            // command executes.
            sqlPrmtr[0] = new SqlParameter("@accountID", SqlDbType.Int);
            sqlPrmtr[0].Value = pAccountID;
            sqlPrmtr[1] = new SqlParameter("@clientID", SqlDbType.Int);
            sqlPrmtr[1].Value = pClientID;
            sqlPrmtr[2] = new SqlParameter("@accountType", SqlDbType.Int);
            sqlPrmtr[2].Value = pAccountType;
            sqlPrmtr[3] = new SqlParameter("@roomID", SqlDbType.Int);
            // This method always sends @roomID as a database null.
            sqlPrmtr[3].Value = DBNull.Value;
           
            // Only the first result set is returned. If the procedure returns no result set,
            // indexing Tables[0] throws.
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_statementDates", sqlPrmtr).Tables[0];
        }

        public DataSet runPeriodOrViewPeriodStatementForCorporate(string pPeriod, int pRunViewPeriodValue,int pStatus, int pClientID, int pUserID, int pAccountID, bool isSuppressZero)
        {
            SqlParameter[] sqlPrmtr = new SqlParameter[8];

            sqlPrmtr[0] = new SqlParameter("@period", SqlDbType.DateTime);
            // Convert.ToDateTime parses with the current culture, and text that is not a date
            // throws FormatException here, before the database is contacted. A null string gives
            // DateTime.MinValue, which SQL datetime cannot hold, so the call then fails at
            // execution.
            sqlPrmtr[0].Value = Convert.ToDateTime(pPeriod);
            sqlPrmtr[1] = new SqlParameter("@clientID", SqlDbType.Int);
            sqlPrmtr[1].Value = pClientID;
            sqlPrmtr[2] = new SqlParameter("@user", SqlDbType.Int);
            sqlPrmtr[2].Value = pUserID;
            sqlPrmtr[3] = new SqlParameter("@runPeriod", SqlDbType.Int);
            sqlPrmtr[3].Value = pRunViewPeriodValue;
            sqlPrmtr[4] = new SqlParameter("@status", SqlDbType.Int);
            sqlPrmtr[4].Value = pStatus;
            sqlPrmtr[5] = new SqlParameter("@accountID", SqlDbType.Int);
            sqlPrmtr[5].Value = pAccountID;
            sqlPrmtr[6] = new SqlParameter("@accountType", SqlDbType.Int);
            // The account type is fixed to the corporate enum value. The house-account method
            // sends the same eight parameters to the same runPeriodOrViewPeriod procedure and
            // differs only in this value.
            sqlPrmtr[6].Value = (int)enumAccountType.Corporate;
            sqlPrmtr[7] = new SqlParameter("@isSuppressZero", SqlDbType.Bit);
            sqlPrmtr[7].Value = isSuppressZero;



            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "runPeriodOrViewPeriod", sqlPrmtr);
        }

        public DataSet runPeriodOrViewPeriodStatementForHouseAccount(string pPeriod, int pRunViewPeriodValue, int pStatus, int pClientID, int pUserID, int pAccountID, bool isSuppressZero)
        {
            SqlParameter[] sqlPrmtr = new SqlParameter[8];

            sqlPrmtr[0] = new SqlParameter("@period", SqlDbType.DateTime);
            sqlPrmtr[0].Value = Convert.ToDateTime(pPeriod);
            sqlPrmtr[1] = new SqlParameter("@clientID", SqlDbType.Int);
            sqlPrmtr[1].Value = pClientID;
            sqlPrmtr[2] = new SqlParameter("@user", SqlDbType.Int);
            sqlPrmtr[2].Value = pUserID;
            sqlPrmtr[3] = new SqlParameter("@runPeriod", SqlDbType.Int);
            sqlPrmtr[3].Value = pRunViewPeriodValue;
            sqlPrmtr[4] = new SqlParameter("@status", SqlDbType.Int);
            sqlPrmtr[4].Value = pStatus;
            sqlPrmtr[5] = new SqlParameter("@accountID", SqlDbType.Int);
            sqlPrmtr[5].Value = pAccountID;
            sqlPrmtr[6] = new SqlParameter("@accountType", SqlDbType.Int);
            // This is the only slot that differs from the corporate call: it holds the
            // house-account enum value.
            sqlPrmtr[6].Value = (int)enumAccountType.HouseAccount;
            sqlPrmtr[7] = new SqlParameter("@isSuppressZero", SqlDbType.Bit);
            sqlPrmtr[7].Value = isSuppressZero;


            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "runPeriodOrViewPeriod", sqlPrmtr);

          
        }

        public DataSet runPeriodOrViewPeriodStatementForUnitOwners(string pPeriod, int pPropertyID, int pRunViewPeriodValue, int pStatus,  int pClientID, int pUserID, int pAccountID, int pAccountType, bool isSuppressZero)
        {
            SqlParameter[] sqlPrmtr = new SqlParameter[9];

            sqlPrmtr[0] = new SqlParameter("@period", SqlDbType.DateTime);
            sqlPrmtr[0].Value = Convert.ToDateTime(pPeriod);
            sqlPrmtr[1] = new SqlParameter("@clientID", SqlDbType.Int);
            sqlPrmtr[1].Value = pClientID;
            sqlPrmtr[2] = new SqlParameter("@propertyID", SqlDbType.Int);
            sqlPrmtr[2].Value = pPropertyID;
            sqlPrmtr[3] = new SqlParameter("@user", SqlDbType.Int);
            sqlPrmtr[3].Value = pUserID;
            sqlPrmtr[4] = new SqlParameter("@runPeriod", SqlDbType.Int);
            sqlPrmtr[4].Value = pRunViewPeriodValue;
            sqlPrmtr[5] = new SqlParameter("@status", SqlDbType.Int);
            sqlPrmtr[5].Value = pStatus;
            sqlPrmtr[6] = new SqlParameter("@accountID", SqlDbType.Int);
            sqlPrmtr[6].Value = pAccountID;
            sqlPrmtr[7] = new SqlParameter("@accountType", SqlDbType.Int);
            sqlPrmtr[7].Value = pAccountType;
            sqlPrmtr[8] = new SqlParameter("@isSuppressZero", SqlDbType.Bit);
            sqlPrmtr[8].Value = isSuppressZero;

           return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "unitOwner_statements", sqlPrmtr);
        }

        /// <summary>
        /// Uses the same nine-parameter layout as the unit-owner method; only the stored procedure
        /// name differs.
        /// </summary>
        public DataSet runPeriodOrViewPeriodStatementForTravelAgent(string pPeriod, int pPropertyID, int pRunViewPeriodValue, int pStatus, int pClientID, int pUserID, int pAccountID, int pAccountType, bool isSuppressZero)
        {
            SqlParameter[] sqlPrmtr = new SqlParameter[9];

            sqlPrmtr[0] = new SqlParameter("@period", SqlDbType.DateTime);
            sqlPrmtr[0].Value = Convert.ToDateTime(pPeriod);
            sqlPrmtr[1] = new SqlParameter("@clientID", SqlDbType.Int);
            sqlPrmtr[1].Value = pClientID;
            sqlPrmtr[2] = new SqlParameter("@propertyID", SqlDbType.Int);
            sqlPrmtr[2].Value = pPropertyID;
            sqlPrmtr[3] = new SqlParameter("@user", SqlDbType.Int);
            sqlPrmtr[3].Value = pUserID;
            sqlPrmtr[4] = new SqlParameter("@runPeriod", SqlDbType.Int);
            sqlPrmtr[4].Value = pRunViewPeriodValue;
            sqlPrmtr[5] = new SqlParameter("@status", SqlDbType.Int);
            sqlPrmtr[5].Value = pStatus;
            sqlPrmtr[6] = new SqlParameter("@accountID", SqlDbType.Int);
            sqlPrmtr[6].Value = pAccountID;
            sqlPrmtr[7] = new SqlParameter("@accountType", SqlDbType.Int);
            sqlPrmtr[7].Value = pAccountType;
            sqlPrmtr[8] = new SqlParameter("@isSuppressZero", SqlDbType.Bit);
            sqlPrmtr[8].Value = isSuppressZero;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "travelAgent_statements", sqlPrmtr);
        }

        /// <summary>
        /// Writes a status change and returns nothing; the DataSet built by ExecuteDataset is
        /// discarded.
        /// </summary>
        public void updateStatementStatus(string pAccountTypes, string pPeriod, string pProperty, int pCancelOrContinueOrConfirm, int pStatus, int pClientID, int pAccountID)
        {
            SqlParameter[] sqlPrmtr = new SqlParameter[7];

            sqlPrmtr[0] = new SqlParameter("@accountType", SqlDbType.Int);
            // Convert.ToInt32 throws FormatException for non-numeric text and turns null into 0,
            // so a missing account type is sent as 0.
            sqlPrmtr[0].Value = Convert.ToInt32(pAccountTypes);
            sqlPrmtr[1] = new SqlParameter("@period", SqlDbType.DateTime);
            // pPeriod and pProperty go into DateTime and Int parameters as strings, so their
            // conversion, and any failure, happens at execution rather than here.
            sqlPrmtr[1].Value = pPeriod;
            sqlPrmtr[2] = new SqlParameter("@propertyID", SqlDbType.Int);
            sqlPrmtr[2].Value = pProperty;
            sqlPrmtr[3] = new SqlParameter("@clientID", SqlDbType.Int);
            sqlPrmtr[3].Value = pClientID;
            sqlPrmtr[4] = new SqlParameter("@cancelOrContinueOrConfirm", SqlDbType.Int);
            sqlPrmtr[4].Value = pCancelOrContinueOrConfirm;
            sqlPrmtr[5] = new SqlParameter("@status", SqlDbType.Int);
            sqlPrmtr[5].Value = pStatus;
            sqlPrmtr[6] = new SqlParameter("@accountID", SqlDbType.Int);
            sqlPrmtr[6].Value = pAccountID;

            SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "update_statement_status", sqlPrmtr);
        }

        public void runPeriod_unitOwners(string pPeriod, int pPropertyID, int pClientID, int pUserID, int pAccountID, int pAccountType, bool isSuppressZero)
        {
            SqlParameter[] sqlPrmtr = new SqlParameter[7];

            // Starts at nonblocked, so a negative pPropertyID keeps that default; the assignment
            // in the if branch repeats the same value.
            int stmtBy = (int)enumStatementBy.nonblocked; 
            if (pPropertyID < 0)
                stmtBy = (int)enumStatementBy.nonblocked; 
            else// get the statement by property
            {
                // For a zero or positive ID, a property object is created on the same connection
                // and its StatementUOBy value becomes @statementBy. Example: pPropertyID -1 sends
                // nonblocked, while pPropertyID 5 sends property 5's StatementUOBy.
                property prop = new property(ConnInnUtils, pPropertyID); 
                stmtBy = prop.StatementUOBy; 
            }


            sqlPrmtr[0] = new SqlParameter("@period", SqlDbType.DateTime);
            sqlPrmtr[0].Value = pPeriod;
            sqlPrmtr[1] = new SqlParameter("@clientID", SqlDbType.Int);
            sqlPrmtr[1].Value = pClientID;
            // The integer ID is sent through an NVarChar parameter, so it reaches the procedure as
            // text.
            sqlPrmtr[2] = new SqlParameter("@propertyID", SqlDbType.NVarChar);
            sqlPrmtr[2].Value = pPropertyID;
            sqlPrmtr[3] = new SqlParameter("@user", SqlDbType.Int);
            sqlPrmtr[3].Value = pUserID;
            sqlPrmtr[4] = new SqlParameter("@accountID", SqlDbType.Int);
            sqlPrmtr[4].Value = pAccountID;
            sqlPrmtr[5] = new SqlParameter("@accountType", SqlDbType.Int);
            sqlPrmtr[5].Value = pAccountType;
            sqlPrmtr[6] = new SqlParameter("@statementBy", SqlDbType.Int);
            sqlPrmtr[6].Value = stmtBy;

         
            // Any result set is discarded and nothing is returned to report the outcome; database
            // errors surface as exceptions from SqlHelper.
            SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "runPeriod_unitOwners", sqlPrmtr);
        }

        public void runPeriod_travelAgent(string pPeriod, int pPropertyID, int pClientID, int pUserID, int pAccountID, int pAccountType, bool isSuppressZero)
        {
            SqlParameter[] sqlPrmtr = new SqlParameter[6];

            sqlPrmtr[0] = new SqlParameter("@period", SqlDbType.DateTime);
            sqlPrmtr[0].Value = pPeriod;
            sqlPrmtr[1] = new SqlParameter("@clientID", SqlDbType.Int);
            sqlPrmtr[1].Value = pClientID;
            sqlPrmtr[2] = new SqlParameter("@propertyID", SqlDbType.NVarChar);
            sqlPrmtr[2].Value = pPropertyID;
            sqlPrmtr[3] = new SqlParameter("@user", SqlDbType.Int);
            sqlPrmtr[3].Value = pUserID;
            sqlPrmtr[4] = new SqlParameter("@accountID", SqlDbType.Int);
            sqlPrmtr[4].Value = pAccountID;
            sqlPrmtr[5] = new SqlParameter("@accountType", SqlDbType.Int);
            sqlPrmtr[5].Value = pAccountType;

            SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "runPeriod_travelAgents", sqlPrmtr);
        }

    }
}
