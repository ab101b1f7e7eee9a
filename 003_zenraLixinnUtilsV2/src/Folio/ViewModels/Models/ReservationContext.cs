/*
 * Reservation data for folio work. The folio builder reads the tax exemptions, room class, rate
 * plan and source for its tax template lookup. A missing reservation or a rate plan that is not an
 * integer becomes -1 there.
 */
using System;
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.ViewModels.Models
{
    public class ReservationContext
    {
        public ReservationTaxExemptionOptions TaxExemptionOptions { get; set; }
        public DateTime ArrivalDate { get; set; }
        public DateTime DepartureDate { get; set; }
        /// <summary>
        /// "-1" when the reservation has no rate plan.
        /// </summary>
        public string RatePlanId { get; set; }
        public int RoomClassId { get; set; }
        public int SourceId { get; set; }
        public int NumberOfAdults { get; set; }
        public int NumberOfChildren { get; set; }
        public RecalculateOption RecalculateOption { get; set; }
    }
}
