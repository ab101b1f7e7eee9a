namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// The web application's settings that the library reads: the innCenter connection string and
	/// the date format.
	/// </summary>
	public class Global
	{
		public static string strDBinnCenter;
		public static string strDateFormat;
	}
}
