/*
 * Request for add-ons of one rate plan, room class and room over a stay, with guest counts, source
 * and promo code.
 */
using System;

namespace zenraLix.Rates.ViewModels.Models.Pricing
{
    public class AddOnsRequestViewModel
    {
        public AddOnsRequestViewModel()
        {
            // Stay starts as a range whose Start and End are DateTime.MinValue until set.
            Stay = new Range<DateTime>();
        }

        public int PropertyId { get; set; }
        public int RatePlanId { get; set; }
        public int RoomClassId { get; set; }
        public int RoomId { get; set; }
        public int SourceId { get; set; }
        public int Adult { get; set; }
        public int Children { get; set; }
        public Range<DateTime> Stay { get; set; }
        public string PromoCode { get; set; }
    }
}
