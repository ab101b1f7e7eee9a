// Replacement for the Data Access Application Block's SqlHelper, which no package registry serves.
// It holds only the overloads zenraLix.innUtilsV2 calls and does the real work over
// System.Data.SqlClient: a command of the given type and text, on a connection string (opened and
// closed here), an open or closed SqlConnection, or a SqlTransaction. Null slots of the parameter
// array are skipped; the parameters stay attached to nothing after the call, so output and
// return-value parameters are read from the caller's own SqlParameter objects.
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
    public sealed class SqlHelper
    {
        private SqlHelper() { }

        public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
                return ExecuteDataset(connection, commandType, commandText, commandParameters);
        }

        public static DataSet ExecuteDataset(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Run(connection, null, commandType, commandText, commandParameters, Fill);
        }

        public static DataSet ExecuteDataset(SqlConnection connection, string spName)
        {
            return ExecuteDataset(connection, CommandType.StoredProcedure, spName);
        }

        public static DataSet ExecuteDataset(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Run(transaction.Connection, transaction, commandType, commandText, commandParameters, Fill);
        }

        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
                return ExecuteNonQuery(connection, commandType, commandText, commandParameters);
        }

        public static int ExecuteNonQuery(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Run(connection, null, commandType, commandText, commandParameters, command => command.ExecuteNonQuery());
        }

        public static int ExecuteNonQuery(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Run(transaction.Connection, transaction, commandType, commandText, commandParameters, command => command.ExecuteNonQuery());
        }

        public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
                return ExecuteScalar(connection, commandType, commandText, commandParameters);
        }

        public static object ExecuteScalar(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Run(connection, null, commandType, commandText, commandParameters, command => command.ExecuteScalar());
        }

        public static object ExecuteScalar(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Run(transaction.Connection, transaction, commandType, commandText, commandParameters, command => command.ExecuteScalar());
        }

        private static DataSet Fill(SqlCommand command)
        {
            DataSet ds = new DataSet();
            using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                adapter.Fill(ds);
            return ds;
        }

        // Opens the connection when it is closed (and closes it again), runs the command, and
        // detaches the parameters so that the caller may use them again.
        private static T Run<T>(SqlConnection connection, SqlTransaction transaction, CommandType commandType, string commandText,
            SqlParameter[] commandParameters, System.Func<SqlCommand, T> execute)
        {
            bool mustClose = connection.State != ConnectionState.Open;
            if (mustClose)
                connection.Open();
            try
            {
                using (SqlCommand command = new SqlCommand(commandText, connection, transaction))
                {
                    command.CommandType = commandType;
                    if (commandParameters != null)
                        foreach (SqlParameter p in commandParameters)
                        {
                            if (p == null)
                                continue;
                            if ((p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput) && p.Value == null)
                                p.Value = System.DBNull.Value;
                            command.Parameters.Add(p);
                        }
                    T result = execute(command);
                    command.Parameters.Clear();
                    return result;
                }
            }
            finally
            {
                if (mustClose)
                    connection.Close();
            }
        }
    }
}
