/*
 * Response pairing a stay range and rates version with prices per rate plan and availability per
 * room class; it also defines the generic Range used across these models.
 */
using zenraLix.Rates.ViewModels.Enums;
using System;
using System.Collections.Generic;

namespace zenraLix.Rates.ViewModels.Models.Pricing
{
    public class PriceAvailabilityResponseViewModel
    {
        public PriceAvailabilityResponseViewModel()
        {
            Prices = new List<RatePlanViewModel>();
            AvailableRooms = new List<AvailabilityViewModel>();
            Stay = new Range<DateTime>();
        }

        public Range<DateTime> Stay { get; set; }

        /// <summary>
        /// Left unset, this is zero, which matches neither V1 nor V2.
        /// </summary>
        public RatesVersion RatesVersion { get; set; }

        public IEnumerable<RatePlanViewModel> Prices { get; set; }

        /// <summary>
        /// Fully qualified to mark the Pricing type, not the Models class of the same name.
        /// </summary>
        public IEnumerable<zenraLix.Rates.ViewModels.Models.Pricing.AvailabilityViewModel> AvailableRooms { get; set; }
    }

    /// <summary>
    /// Plain holder with no check that Start precedes End; for DateTime both default to MinValue.
    /// </summary>
    public class Range<T>
    {
        public T Start { get; set; }
        public T End { get; set; }
    }
}
