/*
 * Request for available rooms: a stay date range, property, adult and child counts, source, room
 * class filter, reservation id and an optional block id.
 */
using zenraLix.Rates.ViewModels.Models.Pricing;
using System;
using System.Collections.Generic;

namespace zenraLix.Rates.ViewModels.Models
{
    public class AvailableRoomsRequestViewModel
    {
        public AvailableRoomsRequestViewModel()
        {
            // RoomClassIds starts empty rather than null, but Stay is not initialized and is null
            // until set.
            RoomClassIds = new List<int>();
        }
        public Range<DateTime> Stay { get; set; }
        public int PropertyId { get; set; }
        public int Adult { get; set; }
        public int Children { get; set; }
        public int SourceId { get; set; }
        public IEnumerable<int> RoomClassIds { get; set; }
        public int ReservationId { get; set; }

        public int? BlockId { get; set; }
    }
}
