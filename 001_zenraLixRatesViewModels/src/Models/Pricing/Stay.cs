/*
 * Splits a stay into an availability range and a list of price segment ranges; both start
 * non-null, with no segments and MinValue bounds.
 */
using System;
using System.Collections.Generic;

namespace zenraLix.Rates.ViewModels.Models.Pricing
{
    public class Stay
    {
        public Stay()
        {
            Availability = new Range<DateTime>();
            PriceSegments = new List<Range<DateTime>>();
        }

        public IEnumerable<Range<DateTime>> PriceSegments { get; set; }

        public Range<DateTime> Availability { get; set; }
    }
}
