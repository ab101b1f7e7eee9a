using System.Data.SqlClient;

namespace zenraLix.Folio.Core.Services.Interface
{
    /// <summary>
    /// What the folio services run against: an open connection that the caller owns.
    /// </summary>
    public interface IServiceSetting
    {
        SqlConnection Connection { get; }
    }
}
