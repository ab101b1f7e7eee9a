/*
 * Holds only constructors; the SqlConnection overload stores the connection in the inherited
 * ConnInnUtils member.
 */
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Summary description for RoomBlockQueries.
	/// </summary>
	public class RoomBlockQueries : innUtilBase
	{
		public RoomBlockQueries()
		{
		}

		public RoomBlockQueries(SqlConnection connInnUtils)
		{
			ConnInnUtils = connInnUtils;
		}
	}
}
