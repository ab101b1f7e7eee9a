namespace zenraLix.Events.Folio
{
	/// <summary>
	/// The store that the reservation and its folios are kept in.
	/// </summary>
	public enum ReservationVersion
	{
		Sql
	}
}
