/*
 * Inventory payload for a property, source and user, carrying room stays and a reservation status;
 * RoomStay starts as an empty list.
 */
using zenraLix.Rates.ViewModels.Enums;
using System.Collections.Generic;

namespace zenraLix.Rates.ViewModels.Models
{
    public class RoomInventoryViewModel
    {
        public RoomInventoryViewModel()
        {
            RoomStay = new List<RoomStayViewModel>();
        }
        public int PropertyId { get; set; }

        public int SourceId { get; set; }

        /// <summary>
        /// Left unset, this is None, the zero value.
        /// </summary>
        public ReservationStatus Status { get; set; }

        public int UserId { get; set; }

        public IEnumerable<RoomStayViewModel> RoomStay { get; set; }
    }
}
