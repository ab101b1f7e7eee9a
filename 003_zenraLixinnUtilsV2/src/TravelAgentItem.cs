namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Travel-agent accounting item, kept per key in the user's session container beside the
	/// unit-owner and management items.
	/// </summary>
	public class TravelAgentItem : innUtilBase
	{
	}
}
