/*
 * Writes log entries to the database through the stored procedure dbo.custom_InsertLog. The error,
 * info, debug and warn helpers pick a level and a thread label, take the user and client names
 * from the shared innUserContainer1 or fall back to "CRSAdapter", and hand off to one of two
 * saveMessage overloads. One overload runs the procedure through SqlHelper on a connection. The
 * other loads the parameters into a SqlCommand and runs it. In both, a non-empty "dbstring" app
 * setting replaces the caller's connection or command with a fresh connection, and saveMessage
 * swallows any exception raised inside it.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using System.Web;
using System.Data;


namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// All logging members are static and read the current user from the static innUserContainer1
    /// that Log inherits, so callers never need an instance.
    /// </summary>
    public class Log : innUtilBase
    {
        /// <summary>
        /// Read on each call from the current HTTP request. Outside a request it is an empty string.
        /// </summary>
        private static string Pagename
        {
            get { return HttpContext.Current != null ? HttpContext.Current.Request.Path : String.Empty; }
        }
        public Log() { }
        /// <summary>
        /// Uses the container's UserName and ClientName when one is set, otherwise logs both as
        /// "CRSAdapter", then passes to the five-argument overload that chooses the level.
        /// </summary>
        public static void error(object logMessage, Exception logException, SqlConnection ConnInnUtils)
        {
            if (innUserContainer1 == null)
            {
                error(logMessage, logException, "CRSAdapter", "CRSAdapter", ConnInnUtils);
            }
            else
            {
                error(logMessage, logException, innUserContainer1.UserName, innUserContainer1.ClientName, ConnInnUtils);
            }

        }

        public static void error(string logError, string sUserName, string sClientName, SqlConnection ConnInnUtils)
        {
            // Wraps the text in a new exception that was never thrown, and such an exception has a
            // null StackTrace. The level therefore follows whatever Utils.IsStringEmptyOrNull
            // returns for null.
            error((object)logError, new Exception(String.Empty), sUserName, sClientName, ConnInnUtils);
        }
        /// <summary>
        /// "Exception is not saved when "logException.StackTrace is empty"" As we are getting error while updating log table with empty string value) 
        /// </summary>
        /// <param name="logMessage"></param>
        /// <param name="logException"></param>
        /// <param name="sUserName"></param>
        /// <param name="sClientName"></param>
        /// <param name="ConnInnUtils"></param>
        public static void error(object logMessage, Exception logException, string sUserName, string sClientName, SqlConnection ConnInnUtils)
        {
            // Anything thrown in this block is caught and dropped, including the
            // NullReferenceException from a null logException, so this overload never throws.
            try
            {
                string exceptionString = String.Empty;
                // The level depends only on the stack trace. An exception whose trace
                // Utils.IsStringEmptyOrNull reports as non-empty is logged as ERROR, and one
                // without a trace is logged as DEBUG, even though both come through error.
                if (!Utils.IsStringEmptyOrNull(logException.StackTrace))
                {
                    exceptionString = logException.Message + ",stacktrace:" + logException.StackTrace;
                    // Caps the combined message and trace at 1997 characters. A 2500-character
                    // result is cut to 1997, while a 1999-character one stays as it is.
                    if (exceptionString.Length >= 2000)
                    {
                        exceptionString = exceptionString.Substring(0, 1997);
                    }
                }
                else
                {
                    exceptionString = "";
                }
                // exceptionString is empty only when the trace branch was skipped, because the
                // other branch always adds ",stacktrace:". This test therefore decides between
                // DEBUG and ERROR.
                if (exceptionString == String.Empty)
                {
                    saveMessage(logMessage, "Custom Debug", "DEBUG", exceptionString, sUserName, sClientName, ConnInnUtils);
                }
                else
                {
                    saveMessage(logMessage, "Custom Error", "ERROR", exceptionString, sUserName, sClientName, ConnInnUtils);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the seven dbo.custom_InsertLog parameters and runs the procedure either on
        /// ConnInnUtils or on a connection built from the "dbstring" app setting. The setting wins
        /// whenever it is non-empty.
        /// </summary>
        public static void saveMessage(object logMessage, string logThread, string logLevel, string logException, string sUserName, string sClientName, SqlConnection ConnInnUtils)
        {
            SqlConnection objconn = null;
            bool isDbString = false;
            try
            {
                // When "dbstring" is set, the caller's connection is ignored. A new connection is
                // created here, owned by this method and disposed in finally.
                if (!String.IsNullOrEmpty(ConfigurationSettings.AppSettings["dbstring"]))
                {
                    isDbString = true;
                    objconn = new SqlConnection(ConfigurationSettings.AppSettings["dbstring"]);
                }
                string empty = string.Empty;

                SqlParameter[] paramList = new SqlParameter[7];
                paramList[0] = new SqlParameter("@logContext", SqlDbType.VarChar);
                // The request path from Pagename is stored as @logContext.
                paramList[0].Value = Pagename;
                paramList[1] = new SqlParameter("@logThread", SqlDbType.VarChar);
                paramList[1].Value = logThread;
                paramList[2] = new SqlParameter("@logLevel", SqlDbType.VarChar);
                paramList[2].Value = logLevel;
                paramList[3] = new SqlParameter("@logMessage", SqlDbType.VarChar, 4000);
                // Messages of 4000 characters or more are cut to their first 3997, so a
                // 5000-character message is stored as 3997 characters, and shorter ones pass
                // unchanged. A null logMessage throws at ToString, the catch below swallows it,
                // and nothing is logged.
                if (!Utils.IsStringEmptyOrNull(logMessage.ToString()))
                {
                    if (logMessage.ToString().Length >= 4000)
                    {
                        logMessage = logMessage.ToString().Substring(0, 3997);
                    }
                }
                paramList[3].Value = logMessage.ToString();
                paramList[4] = new SqlParameter("@logException", SqlDbType.VarChar, 2000);
                paramList[4].Value = empty;
                paramList[5] = new SqlParameter("@logLoginID", SqlDbType.VarChar);
                paramList[5].Value = sUserName;
                paramList[6] = new SqlParameter("@logClientID", SqlDbType.VarChar);
                paramList[6].Value = sClientName;


                if (!isDbString)
                {
                    SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "dbo.custom_InsertLog", paramList);
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(objconn, CommandType.StoredProcedure, "dbo.custom_InsertLog", paramList);
                }
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                // Only the connection created from "dbstring" is disposed here. A connection
                // passed in as ConnInnUtils is left to the caller.
                if (objconn != null)
                {
                    objconn.Dispose();
                }
            }
        }

        /// <summary>
        /// Uses the exception's own message as the log text. A null logException throws
        /// NullReferenceException here, before reaching the catch-all in the five-argument
        /// overload.
        /// </summary>
        public static void error(Exception logException, SqlConnection ConnInnUtils)
        {
            error(logException.Message, logException, ConnInnUtils);
        }

        /// <summary>
        /// Wraps the text in a never-thrown exception, as the four-argument string overload does,
        /// but takes the user from innUserContainer1.
        /// </summary>
        public static void error(string logError, SqlConnection ConnInnUtils)
        {
            error((object)logError, new Exception(String.Empty), ConnInnUtils);
        }

        /// <summary>
        /// info, debug and warn differ only in the label and level they pass (Custom Info/INFO,
        /// Custom Debug/DEBUG, Custom Warn/WARN). Each sends an empty exception string.
        /// </summary>
        public static void info(string logInfo, SqlConnection ConnInnUtils)
        {
            if (innUserContainer1 == null)
            {
                saveMessage(logInfo, "Custom Info", "INFO", String.Empty, "CRSAdapter", "CRSAdapter", ConnInnUtils);
            }
            else
            {
                saveMessage(logInfo, "Custom Info", "INFO", String.Empty, innUserContainer1.UserName, innUserContainer1.ClientName, ConnInnUtils);
            }

        }

        public static void debug(string logDebug, SqlConnection ConnInnUtils)
        {
            if (innUserContainer1 == null)
            {
                saveMessage(logDebug, "Custom Debug", "DEBUG", String.Empty, "CRSAdapter", "CRSAdapter", ConnInnUtils);
            }
            else
            {
                saveMessage(logDebug, "Custom Debug", "DEBUG", String.Empty, innUserContainer1.UserName, innUserContainer1.ClientName, ConnInnUtils);
            }

        }

        public static void warn(string logWarn, SqlConnection ConnInnUtils)
        {
            if (innUserContainer1 == null)
            {
                saveMessage(logWarn, "Custom Warn", "WARN", String.Empty, "CRSAdapter", "CRSAdapter", ConnInnUtils);
            }
            else
            {
                saveMessage(logWarn, "Custom Warn", "WARN", String.Empty, innUserContainer1.UserName, innUserContainer1.ClientName, ConnInnUtils);
            }

        }

        /// <summary>
        /// Automatically passing logged in user and client name 
        /// </summary>
        /// <param name="logInfo"></param>
        /// <param name="commandInnUtils"></param>

        public static void info(string logInfo, SqlCommand commandInnUtils)
        {
            // Like the connection-based overloads, this one falls back to "CRSAdapter" when no
            // user container is set.
            if (innUserContainer1 == null)
            {
                saveMessage(logInfo, "Custom Info", "INFO", String.Empty, "CRSAdapter", "CRSAdapter", commandInnUtils);
            }
            else
            {
                saveMessage(logInfo, "Custom Info", "INFO", String.Empty, innUserContainer1.UserName, innUserContainer1.ClientName, commandInnUtils);
            }
        }

        /// <summary>
        /// This variant does not use SqlHelper. It loads the parameters into a SqlCommand and
        /// executes it, so the insert runs on whatever connection and transaction that command
        /// already carries.
        /// </summary>
        public static void saveMessage(object logMessage, string logThread, string logLevel, string logException, string sUserName, string sClientName, SqlCommand commandInnUtils)
        {
            SqlCommand objCommand = null;
            SqlConnection objconn = null;
            bool isDbString = false;
            try
            {
                // With "dbstring" set, a new connection is opened here and wrapped in a new
                // command, and finally disposes both. The caller's command is then not touched at
                // all.
                if (!String.IsNullOrEmpty(ConfigurationSettings.AppSettings["dbstring"]))
                {
                    isDbString = true;
                    objconn = new SqlConnection(ConfigurationSettings.AppSettings["dbstring"]);
                    objconn.Open();
                    objCommand = new SqlCommand("", objconn);
                }

                string empty = string.Empty; ;

                SqlParameter[] paramList = new SqlParameter[7];
                paramList[0] = new SqlParameter("@logContext", SqlDbType.VarChar);
                paramList[0].Value = Pagename;
                paramList[1] = new SqlParameter("@logThread", SqlDbType.VarChar);
                paramList[1].Value = logThread;
                paramList[2] = new SqlParameter("@logLevel", SqlDbType.VarChar);
                paramList[2].Value = logLevel;
                paramList[3] = new SqlParameter("@logMessage", SqlDbType.VarChar, 4000);
                if (!Utils.IsStringEmptyOrNull(logMessage.ToString()))
                {
                    if (logMessage.ToString().Length >= 4000)
                    {
                        logMessage = logMessage.ToString().Substring(0, 3997);
                    }
                }
                paramList[3].Value = logMessage.ToString();
                paramList[4] = new SqlParameter("@logException", SqlDbType.VarChar, 2000);
                paramList[4].Value = empty;
                paramList[5] = new SqlParameter("@logLoginID", SqlDbType.VarChar);
                paramList[5].Value = sUserName;
                paramList[6] = new SqlParameter("@logClientID", SqlDbType.VarChar);
                paramList[6].Value = sClientName;


                if (!isDbString)
                {

                    // The caller's command is reused, and its CommandText, CommandType and
                    // Parameters stay overwritten after the call. Callers must set them again
                    // before running their own statement on it. Its connection must already be
                    // open, as SqlCommand.ExecuteNonQuery requires.
                    commandInnUtils.CommandText = "dbo.custom_InsertLog";
                    commandInnUtils.CommandType = CommandType.StoredProcedure;
                    commandInnUtils.Parameters.Clear();
                    for (int i = 0; i < paramList.Length; i++)
                    {
                        if (paramList[i] != null)
                        {
                            commandInnUtils.Parameters.Add(paramList[i]);
                        }
                    }
                    commandInnUtils.ExecuteNonQuery();
                }
                else
                {

                    objCommand.CommandText = "dbo.custom_InsertLog";
                    objCommand.CommandType = CommandType.StoredProcedure;
                    objCommand.Parameters.Clear();
                    for (int i = 0; i < paramList.Length; i++)
                    {
                        if (paramList[i] != null)
                        {
                            objCommand.Parameters.Add(paramList[i]);
                        }
                    }
                    objCommand.ExecuteNonQuery();
                }
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                // Disposes only what this method created. commandInnUtils and its connection stay
                // with the caller.
                if (objCommand != null)
                {
                    objCommand.Dispose();
                }
                if (objconn != null)
                {
                    objconn.Dispose();
                }
            }
        }

    }
}
