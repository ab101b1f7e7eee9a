using System;
using System.Web.SessionState;

namespace zenraLix.innData
{
	/// <summary>
	/// The signed-in user's ids, kept in the Session under their own names. An id the session
	/// does not hold reads as -1 (none).
	/// </summary>
	public class SessionData
	{
		private readonly HttpSessionState session;

		public SessionData(HttpSessionState pSession)
		{
			session = pSession;
		}

		public int UserID { get { return Get("UserID"); } set { session["UserID"] = value; } }
		public int ClientID { get { return Get("ClientID"); } set { session["ClientID"] = value; } }
		public int PropertyID { get { return Get("PropertyID"); } set { session["PropertyID"] = value; } }
		public int SourceID { get { return Get("SourceID"); } set { session["SourceID"] = value; } }
		public int TownID { get { return Get("TownID"); } set { session["TownID"] = value; } }
		public int RoomClassID { get { return Get("RoomClassID"); } set { session["RoomClassID"] = value; } }

		private int Get(string key)
		{
			object value = session[key];
			return value == null ? -1 : Convert.ToInt32(value);
		}
	}
}
