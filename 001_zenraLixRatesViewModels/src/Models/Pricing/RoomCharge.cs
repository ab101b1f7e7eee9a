/*
 * A Price adding an optional rate id and an interval length.
 */
namespace zenraLix.Rates.ViewModels.Models.Pricing
{
    public class RoomCharge : Price
    {
        public int? RateId { get; set; }
        public int IntervalLength { get; set; }
    }
}
