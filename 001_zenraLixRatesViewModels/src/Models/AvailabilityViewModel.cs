/*
 * Availability payload for one property and source carrying room stays; the constructor gives
 * RoomStay an empty list, so it is non-null until a caller assigns otherwise.
 */
using System.Collections.Generic;

namespace zenraLix.Rates.ViewModels.Models
{
    public class AvailabilityViewModel
    {
        public AvailabilityViewModel()
        {
            RoomStay = new List<RoomStayViewModel>();
        }

        public int PropertyId { get; set; }

        public int SourceId { get; set; }

        public IEnumerable<RoomStayViewModel> RoomStay { get; set; }
    }
}
