/*
 * Availability of one room class as its room ids and a count; RoomIds is not initialized, so it is
 * null until assigned.
 */
using System.Collections.Generic;

namespace zenraLix.Rates.ViewModels.Models.Pricing
{
    public class AvailabilityViewModel
    {
        public AvailabilityViewModel()
        {
        }

        public int RoomClassId { get; set; }

        public IEnumerable<int> RoomIds { get; set; }

        public int RoomAvailabilityCount { get; set; }
    }
}
