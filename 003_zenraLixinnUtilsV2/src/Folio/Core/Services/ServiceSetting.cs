/*
 * Wraps a caller-supplied SqlConnection as the IServiceSetting, storing it without opening or
 * checking it.
 */
using System.Data.SqlClient;
using zenraLix.Folio.Core.Services.Interface;

namespace zenraLix.Folio.Core.Services
{
    public class ServiceSetting : IServiceSetting
    {
        public ServiceSetting(SqlConnection connection)
        {
            Connection = connection;
        }

        public SqlConnection Connection { get; }
    }
}
