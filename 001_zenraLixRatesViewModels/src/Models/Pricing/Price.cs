/*
 * A named amount for a date interval, with an optional amount before VAT.
 */
using System;

namespace zenraLix.Rates.ViewModels.Models.Pricing
{
    public class Price
    {
        /// <summary>
        /// A public field, not a property, initialized to a range with both bounds at
        /// DateTime.MinValue.
        /// </summary>
        public Range<DateTime> IntervalRange = new Range<DateTime>();
        public string Name { get; set; }
        public decimal Amount { get; set; }
        // Be aware! AmountBeforeVat may be null.
        public decimal? AmountBeforeVat { get; set; }
    }
}
