/*
 * Gives ASP.NET pages one SQL Server connection and an optional local transaction. StartInnTran
 * opens the connection, begins the transaction and prepares a command bound to both. EndInnTran or
 * rollBackInnTrans finish the transaction and close the connection through clearCommand.
 * getPropertyDetails and setCurrencySymbol run their stored procedures on that transaction while
 * it is live and on the bare connection otherwise. The remaining methods load parameters into a
 * command and read the document template XML whose path is kept in app settings.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Configuration;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using System.Data;
using System.Xml;
using XmlBindings;

namespace zenraLix.innUtilsV2
{
    public class innCrsBase : Page
    {
        private SqlConnection connInncenter;
        private SqlTransaction tranInnCenter;
        private SqlCommand innCenterCommand; 

        public SqlConnection ConnInncenter
        {
            get
            {
                return connInncenter;
            }
            set
            {
                connInncenter = value;
            }
        }
        public SqlTransaction TranInnCenter
        {
            get
            {
                return tranInnCenter;
            }
            set
            {
                tranInnCenter = value;
            }
        }
        public SqlCommand InnCenterCommand
        {
            get
            {
                return innCenterCommand;
            }
            set
            {
                innCenterCommand = value;
            }
        }
        public innCrsBase(string pConnString)
        {
            // The connection is only created here; StartInnTran opens it.
            connInncenter = new SqlConnection(pConnString);
        } 
        public void StartInnTran()
        {
            connInncenter.Open();
            tranInnCenter = connInncenter.BeginTransaction();
            innCenterCommand = new SqlCommand();
            innCenterCommand.Transaction = tranInnCenter;
            innCenterCommand.Connection = connInncenter;
            // 0 means no command timeout, so a command on this transaction waits as long as the
            // server takes.
            innCenterCommand.CommandTimeout = 0;
        }
        public void rollBackInnTrans()
        {
            // After EndInnTran the connection is closed, so a later call skips Rollback and only
            // closes again, which SqlConnection allows.
            if (tranInnCenter != null && connInncenter.State == System.Data.ConnectionState.Open)
            {
                tranInnCenter.Rollback();
            }
            clearCommand();
        }
        public void EndInnTran()
        {
            // Needs StartInnTran first; otherwise tranInnCenter is null and Commit throws.
            tranInnCenter.Commit();
            clearCommand();
        }
        public void clearCommand()
        {
            // tranInnCenter still holds the finished transaction, whose Connection now reads null.
            // The checks in getPropertyDetails and setCurrencySymbol rely on this to tell a live
            // transaction from a finished one.
            innCenterCommand = null;
            connInncenter.Close();
        }

        public void setParametersToSqlCommand(SqlParameter[] arParameters, SqlCommand pInnCenterCommand)
        {
            // Works on the command passed in; a null command throws NullReferenceException.
            pInnCenterCommand.Parameters.Clear();
            // A SqlParameter can belong to only one command's collection at a time. Adding the
            // same array to a second command while the first still holds it throws
            // ArgumentException.
            for (int i = 0; i < arParameters.Length; i++)
            {
                pInnCenterCommand.Parameters.Add(arParameters[i]);
            }
        }

        public string setCurrencySymbol(string propertyID)
        {
            string currencySymbol = string.Empty;
            // "-1" means no property and gives an empty symbol. Any other text must parse as an
            // int and have a row in get_property_detail, or Convert or Rows[0] throws.
            if (propertyID != "-1")
            {
                Int32 clientID = Convert.ToInt32(getPropertyDetails(Convert.ToInt32(propertyID)).Tables[0].Rows[0]["ClientID"].ToString());
                InnRegion innRegion = new InnRegion(ConnInncenter);
                // Resolves to the one-argument overload, so this returns the bare currency code
                // without the "#currencyID" suffix. Inside a transaction the same procedure is run
                // on that transaction.
                string ccCode;
                // While a local transaction is pending, SqlClient rejects commands on its
                // connection that don't carry it, so this path runs the procedure on the
                // transaction rather than through innRegion.
                if (tranInnCenter != null && tranInnCenter.Connection != null)
                {
                    SqlParameter[] clientParameters = new SqlParameter[1];
                    clientParameters[0] = new SqlParameter("@ClientID", SqlDbType.Int);
                    clientParameters[0].Value = clientID;
                    DataTable dtClient = SqlHelper.ExecuteDataset(tranInnCenter, CommandType.StoredProcedure, "get_client_detail", clientParameters).Tables[0];
                    ccCode = dtClient.Rows.Count > 0 ? dtClient.Rows[0]["defaultCurrencyCode"].ToString() : string.Empty;
                }
                else
                {
                    ccCode = innRegion.getClientDetails(clientID);
                }
                if (ccCode != string.Empty)
                {
                    currencySymbol = innRegion.getCurrencySymbol(ccCode);
                }
            }
            return currencySymbol;
        }
        public DataSet getPropertyDetails(int propertyID)
        {
            SqlParameter[] arParameters = new SqlParameter[1];
            arParameters[0] = new SqlParameter("@PropertyID", SqlDbType.Int);
            arParameters[0].Value = propertyID;
            // Same reason as in setCurrencySymbol: during a live transaction a command must be run
            // on the transaction.
            if (tranInnCenter != null && tranInnCenter.Connection != null)
            {
                return SqlHelper.ExecuteDataset(tranInnCenter, CommandType.StoredProcedure, "get_property_detail", arParameters);
            }
            return SqlHelper.ExecuteDataset(connInncenter, CommandType.StoredProcedure, "get_property_detail", arParameters);
        }
        protected XmlDocument getDocumentTemplateXML()
        {
            // Server.MapPath turns the configured virtual path into a file path and needs a
            // current HTTP request. A missing documentXMLPath key fails at ToString.
            return XmlReaderBinder.getXMLDocFromFile(Server.MapPath(ConfigurationSettings.AppSettings["documentXMLPath"].ToString()));
        }

        protected XmlNode getDocumentTemplateXMLNode(string nodePath, string nodeName, string nodeValue)
        {
            // Each call goes through getDocumentTemplateXML again, so no document is kept between
            // calls.
            return XmlReaderBinder.getXMLNodeByName(nodePath, nodeName, nodeValue, getDocumentTemplateXML());
        }
    }
}
