/*
 * Writes log entries to a SQL Server table through the stored procedure dbo.custom_InsertLog. The
 * connection string is the "dbstring" app setting. LogRequestXML and info are thin entry points
 * that both go through saveMessage with fixed thread, level, user and client values. When
 * HttpContext is available, the current request path is recorded as the log context. Database
 * failures are swallowed, so logging never interrupts the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Xml;


namespace zenraLix.PaymentProcessing
{
    /// <summary>
    /// Every member used is static, so the public constructor is not needed to log anything.
    /// </summary>
    public class Log
    {
        /// <summary>
        /// Read on each use from the current request; empty when there is no HttpContext.
        /// </summary>
        private static string Pagename
        {
            get
            {
                HttpContext ctx = System.Web.HttpContext.Current;
                return ctx != null ? ctx.Request.Path : string.Empty;
            }
        }

        public Log()
        { }

        /// <summary>
        /// Parses the request XML and blanks the text of the first ccnum element before logging the
        /// serialized result. If there is no ccnum element, Item(0) returns null and a
        /// NullReferenceException escapes. Malformed XML throws from LoadXml, because neither step
        /// is inside saveMessage's try block.
        /// </summary>
        public static void LogRequestXML(string requestXML)
        {
            XmlDocument requestDoc = new XmlDocument();
            // With a null XmlResolver, LoadXml resolves no external DTDs or entities while parsing
            // the request.
            requestDoc.XmlResolver = null;
            requestDoc.LoadXml(requestXML);
            requestDoc.DocumentElement.GetElementsByTagName("ccnum").Item(0).InnerText = string.Empty;
            requestXML = requestDoc.InnerXml;
            saveMessage(requestXML, "Custom Info", "INFO", string.Empty, "PaymentProcessing", "PaymentProcessing");

        }

        public static void info(string logInfo)
        {
            saveMessage(logInfo, "Custom Info", "INFO", string.Empty, "PaymentProcessing", "PaymentProcessing");
        }


        /// <summary>
        /// Opens a connection only when "dbstring" is set. It builds seven parameters and then runs
        /// the stored procedure only if that connection exists. Any exception, for example a null
        /// logMessage, a bad connection string or a procedure error, is caught and discarded, so
        /// nothing is logged.
        /// </summary>
        public static void saveMessage(object logMessage, string logThread, string logLevel, string logException, string sUserName, string sClientName)
        {

            SqlCommand sqlCommand = null;
            SqlConnection con = null;
            bool Allow = false;
            try
            {

                // An unset or empty setting leaves Allow false. The parameters are still built,
                // but nothing is sent.
                if (!string.IsNullOrEmpty(ConfigurationSettings.AppSettings["dbstring"]))
                {



                    Allow = true;
                    con = new SqlConnection(ConfigurationSettings.AppSettings["dbstring"]);
                    con.Open();
                    sqlCommand = new SqlCommand("", con);
                }

                string sLocation = string.Empty;
                SqlParameter[] arrParam = new SqlParameter[7];
                arrParam[0] = new SqlParameter("@logContext", SqlDbType.VarChar);
                arrParam[0].Value = Pagename;
                arrParam[1] = new SqlParameter("@logThread", SqlDbType.VarChar);
                arrParam[1].Value = logThread;
                arrParam[2] = new SqlParameter("@logLevel", SqlDbType.VarChar);
                arrParam[2].Value = logLevel;
                arrParam[3] = new SqlParameter("@logMessage", SqlDbType.VarChar, 4000);
                // Messages of 4000 characters or more are cut to their first 3997 characters. For
                // example, both a 4000-character and a 5000-character message are stored as 3997
                // characters.
                if (((logMessage.ToString()).Length) >= 4000)
                {
                   logMessage = logMessage.ToString().Substring(0, 3997);
                }
                arrParam[3].Value = logMessage.ToString();
                arrParam[4] = new SqlParameter("@logException", SqlDbType.VarChar, 2000);
                arrParam[4].Value = sLocation;
                arrParam[5] = new SqlParameter("@logLoginID", SqlDbType.VarChar);
                arrParam[5].Value = sUserName;
                arrParam[6] = new SqlParameter("@logClientID", SqlDbType.VarChar);
                arrParam[6].Value = sClientName;

                
                if (Allow)
                {
                    sqlCommand.CommandText = "dbo.custom_InsertLog";
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.Parameters.Clear();
                    for (int i = 0; i < arrParam.Length; i++)
                    {
                        if (arrParam[i] != null)
                        {
                            sqlCommand.Parameters.Add(arrParam[i]);

                        }
                    }
                    sqlCommand.ExecuteNonQuery();
                }
                return;
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                
                // The command and connection are disposed on every path, including after a
                // swallowed exception. Each is null-checked because neither exists when "dbstring"
                // is unset.
                if (sqlCommand != null)
                {
                    sqlCommand.Dispose();
                }
                if (con != null)
                {
                    con.Dispose();
                }
            }

        }
    }
}
