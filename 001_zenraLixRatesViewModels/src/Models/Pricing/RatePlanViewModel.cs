/*
 * One rate plan's id and name with its rates per room class; RoomClassRates starts as an empty
 * list.
 */
using System.Collections.Generic;

namespace zenraLix.Rates.ViewModels.Models.Pricing
{
    public class RatePlanViewModel
    {
        public RatePlanViewModel()
        {
            RoomClassRates = new List<RoomClassRateViewModel>();
        }

        public int RatePlanId { get; set; }

        public string RatePlanName { get; set; }

        public IEnumerable<RoomClassRateViewModel> RoomClassRates { get; set; }
    }
}
