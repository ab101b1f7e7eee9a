/*
 * Request for prices and availability of a property over a stay, narrowed by optional rate plan,
 * room classes, guest counts, promo code and search mode, with reservation, ad hoc rate and block
 * id.
 */
using zenraLix.Rates.ViewModels.Enums;
using System.Collections.Generic;

namespace zenraLix.Rates.ViewModels.Models.Pricing
{
    public class PriceAvailabilityRequestViewModel
    {
        public PriceAvailabilityRequestViewModel()
        {
            // RoomClassIds and Stay start non-null, so readers see no room classes, no price
            // segments and a default availability range.
            RoomClassIds = new List<int>();
            Stay = new Stay();
        }
        public int PropertyId { get; set; }
        public Stay Stay { get; set; }
        public int? RatePlanId { get; set; }
        public int SourceId { get; set; }
        public IEnumerable<int> RoomClassIds { get; set; }
        public int Adult { get; set; }
        public int Children { get; set; }
        public string PromoCode { get; set; }
        /// <summary>
        /// Left unset, this is Default, the enum's zero value.
        /// </summary>
        public SearchOption SearchOption { get; set; }
        public int ReservationId { get; set; }
        public decimal? AdhocRate { get; set; }
        public int? BlockId { get; set; }
    }
}
