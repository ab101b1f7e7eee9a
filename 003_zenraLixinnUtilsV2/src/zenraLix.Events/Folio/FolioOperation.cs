using System.Collections.Generic;

namespace zenraLix.Events.Folio
{
	/// <summary>
	/// What was done to which folio items of a booking.
	/// </summary>
	public class FolioOperation
	{
		public FolioOperation(OperationType operationType)
		{
			OperationType = operationType;
		}

		public OperationType OperationType { get; set; }
		public int BookingId { get; set; }
		public List<string> ItemIds { get; set; }
		public List<int> ReservationIds { get; set; }
		public List<int> FolioIds { get; set; }
	}
}
