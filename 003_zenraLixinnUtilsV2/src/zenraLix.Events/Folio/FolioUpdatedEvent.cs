namespace zenraLix.Events.Folio
{
	/// <summary>
	/// Raised when the folio items of a reservation change.
	/// </summary>
	public class FolioUpdatedEvent : IEvent
	{
		public string PublisherId { get; set; }
		public int ClientId { get; set; }
		public int PropertyId { get; set; }
		public ReservationVersion ReservationVersion { get; set; }
		public FolioOperation FolioOperation { get; set; }
	}
}
