/*
 * Exposes account-statement operations to callers that hold a SQL connection, and passes each call
 * straight to AccountStatementQuries, which builds the stored-procedure parameters and runs them.
 * Every method creates a fresh AccountStatementQuries bound to the inherited ConnInnUtils, stores
 * it in acntStmntQuries, and returns or discards its result, so no query state carries from one
 * call to the next. The properties hold values such as the selected account types, property,
 * period and a run/view DataSet. None of the shown methods read those properties, so callers pass
 * the same values again as arguments. ConnInnUtils has to be set before any query method runs.
 */
using innReporting;
using Microsoft.ApplicationBlocks.Data;
using System.Data;
using System.Data.SqlClient;

namespace zenraLix.innUtilsV2
{
    public class AccountStatement : innUtilBase
    {

        /// <summary>
        /// Each query method overwrites this with a new instance, so it only holds the most recent
        /// helper and is never reused across calls.
        /// </summary>
        AccountStatementQuries acntStmntQuries;
        string selectedAccountTypes;
        string statementperiodDate;
        string selectedProperty;
        int statementStatus;
        bool getOrSetStatementPeriod;
        bool isPreviewReportChecked;
        DataSet dsRunViewPeriod;

        public bool IsPreviewReportChecked
        {
            get { return isPreviewReportChecked; }
            set { isPreviewReportChecked = value; }
        }

        public string SelectedAccountTypes
        {
            get { return selectedAccountTypes; }
            set { selectedAccountTypes = value; }
        }

        public string StatementperiodDate
        {
            get { return statementperiodDate; }
            set { statementperiodDate = value; }
        }

        public string SelectedProperty
        {
            get { return selectedProperty; }
            set { selectedProperty = value; }
        }

        public int StatementStatus
        {
            get { return statementStatus; }
            set { statementStatus = value; }
        }

        public bool GetOrSetStatementPeriod
        {
            get { return getOrSetStatementPeriod; }
            set { getOrSetStatementPeriod = value; }
        }

        public DataSet DSRunViewPeriod
        {
            get { return dsRunViewPeriod; }
            set { dsRunViewPeriod = value; }
        }

        /// <summary>
        /// This constructor does not assign ConnInnUtils, so an instance made this way needs its
        /// connection supplied through the inherited member before any query method is called.
        /// </summary>
        public AccountStatement() { }

        public AccountStatement(SqlConnection connInnUtils) 
        {
            this.ConnInnUtils = connInnUtils;
        }
        /// <summary>
        /// pAccountStatus stays a string here and is only converted to an integer when the stored
        /// procedure runs. An empty or null pStatementPeriod is sent as a database null rather than
        /// parsed.
        /// </summary>
        public DataSet getStatementStatusList(string pAccountName, string pAccountType, string pAccountStatus, string pStatementPeriod, string pStatementStatus, int pClientID)
        {
            acntStmntQuries = new AccountStatementQuries(this.ConnInnUtils);
            return acntStmntQuries.getStatementStatusList(pAccountName, pAccountType, (pAccountStatus), pStatementPeriod, pStatementStatus, pClientID);
        }
         

        public DataTable getStatementDates(string pAccountID, int pClientID, int pAccountType)
        {
            acntStmntQuries = new AccountStatementQuries(this.ConnInnUtils);
            return acntStmntQuries.getStatementDates(pAccountID,pClientID, pAccountType);
        }

        /// <summary>
        /// The corporate and house-account variants take no property or account type, because the
        /// query layer fixes the account type and both use the same stored procedure.
        /// pStatementPeriod must parse as a date, otherwise a FormatException is thrown before
        /// anything reaches the database.
        /// </summary>
        public DataSet runPeriodOrViewPeriodStatementForCorporate(string pStatementPeriod, int pRunViewPeriodValue, int pStatus,int pClientID, int pUserID, int pAccountID, bool isSuppressZero)
        {
            acntStmntQuries = new AccountStatementQuries(this.ConnInnUtils);
            return acntStmntQuries.runPeriodOrViewPeriodStatementForCorporate(pStatementPeriod, pRunViewPeriodValue, pStatus, pClientID, pUserID,  pAccountID, isSuppressZero);  
        }

        public DataSet runPeriodOrViewPeriodStatementForHouseAccount(string pStatementPeriod, int pRunViewPeriodValue, int pStatus, int pClientID, int pUserID, int pAccountID, bool isSuppressZero)
        {
           
            acntStmntQuries = new AccountStatementQuries(this.ConnInnUtils);
            return acntStmntQuries.runPeriodOrViewPeriodStatementForHouseAccount(pStatementPeriod, pRunViewPeriodValue, pStatus, pClientID, pUserID, pAccountID, isSuppressZero);
        }  


        /// <summary>
        /// Unlike the corporate and house-account paths, the caller chooses pPropertyID and
        /// pAccountType here. The unit-owner and travel-agent variants each run their own stored
        /// procedure.
        /// </summary>
        public DataSet runPeriodOrViewPeriodStatementForUnitOwners(string pStatementPeriod, int pPropertyID, int pRunViewPeriodValue, int pStatus, int pClientID, int pUserID, int pAccountID, int pAccountType, bool isSuppressZero)
        {
            acntStmntQuries = new AccountStatementQuries(this.ConnInnUtils);
            return acntStmntQuries.runPeriodOrViewPeriodStatementForUnitOwners(pStatementPeriod, pPropertyID, pRunViewPeriodValue, pStatus, pClientID, pUserID, pAccountID, pAccountType, isSuppressZero);
        }

        public DataSet runPeriodOrViewPeriodStatementForTravelAgent(string pStatementPeriod, int pPropertyID, int pRunViewPeriodValue, int pStatus, int pClientID, int pUserID, int pAccountID, int pAccountType, bool isSuppressZero)
        {
            acntStmntQuries = new AccountStatementQuries(this.ConnInnUtils);
            return acntStmntQuries.runPeriodOrViewPeriodStatementForTravelAgent(pStatementPeriod, pPropertyID, pRunViewPeriodValue, pStatus, pClientID, pUserID, pAccountID, pAccountType, isSuppressZero);
        }



        /// <summary>
        /// pAccountTypes is converted to an integer in the query layer, so a non-numeric value
        /// throws there. Pproperty and the period stay strings until the command executes.
        /// </summary>
        public void updateStatementStatus(string pAccountTypes, string pStatementPeriod, string Pproperty, int pCancelOrContinueOrConfirm, int pStatus, int pClientID, int pAccountID)
        {
            acntStmntQuries = new AccountStatementQuries(this.ConnInnUtils);
            acntStmntQuries.updateStatementStatus(pAccountTypes, pStatementPeriod, Pproperty, pCancelOrContinueOrConfirm, pStatus, pClientID, pAccountID);
        }

        /// <summary>
        /// Returns nothing, and any result set from the database is discarded. Unless pPropertyID
        /// is negative, the query layer first looks up a statement-by value from that property.
        /// </summary>
        public void runPeriod_unitOwners(string pPeriod, int pPropertyID, int pClientID, int pUserID, int pAccountID, int pAccountType, bool isSuppressZero)
        {
            acntStmntQuries = new AccountStatementQuries(this.ConnInnUtils);
            acntStmntQuries.runPeriod_unitOwners(pPeriod, pPropertyID, pClientID, pUserID, pAccountID, pAccountType, isSuppressZero);
        }


        public void runPeriod_travelAgent(string pPeriod, int pPropertyID, int pClientID, int pUserID, int pAccountID, int pAccountType, bool isSuppressZero)
        {
            acntStmntQuries = new AccountStatementQuries(this.ConnInnUtils);
            acntStmntQuries.runPeriod_travelAgent(pPeriod, pPropertyID, pClientID, pUserID, pAccountID, pAccountType, isSuppressZero);
        }
        
    } 
    
}
