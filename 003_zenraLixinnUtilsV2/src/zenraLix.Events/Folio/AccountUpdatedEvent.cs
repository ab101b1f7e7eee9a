using System;
using System.Collections.Generic;

namespace zenraLix.Events.Folio
{
	/// <summary>
	/// Raised when the folio items of an account change.
	/// </summary>
	public class AccountUpdatedEvent : IEvent
	{
		public string PublisherId { get; set; }
		public int AccountId { get; set; }
		public int SqlFolioId { get; set; }
		public List<Guid> SqlFolioItemIds { get; set; }
		public int ClientId { get; set; }
		public int PropertyId { get; set; }
		public ReservationVersion ReservationVersion { get; set; }
	}
}
