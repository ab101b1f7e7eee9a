namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Maps a status filter to the value the procedures store: active (1) and inactive (0) go
	/// through, anything else (such as -1, all) is null, so no status is filtered or stored.
	/// </summary>
	public class StatusFlag
	{
		public static object Value(int statusID)
		{
			if (statusID == (int)innConstants.ActiveStatus.Active || statusID == (int)innConstants.ActiveStatus.Inactive)
				return statusID;
			return null;
		}
	}
}
