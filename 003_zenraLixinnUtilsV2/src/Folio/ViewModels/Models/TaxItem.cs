using System;
using System.Collections.Generic;
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// A tax template item of a property: a percentage or flat amount, posted to its own ledger
    /// account, optionally only between its effective dates and by charge tiers.
    /// </summary>
    public class TaxItem
    {
        public int TaxItemId { get; set; }
        public string TaxItemName { get; set; }
        public decimal TaxItemValue { get; set; }
        public bool IsPercent { get; set; }
        public bool IsVat { get; set; }
        public int LedgerAccountId { get; set; }
        /// <summary>
        /// Fees when the item is posted as a fee beside the charge rather than as its tax.
        /// </summary>
        public LedgerAccountType LedgerAccountType { get; set; }
        public DateTime? EffectiveStartDate { get; set; }
        public DateTime? EffectiveEndDate { get; set; }
        public List<TaxTier> TaxTiers { get; set; }
    }

    /// <summary>
    /// The percentage for charges from MinimumCharge up to MaximumCharge; no maximum means no
    /// upper bound.
    /// </summary>
    public class TaxTier
    {
        public decimal MinimumCharge { get; set; }
        public decimal? MaximumCharge { get; set; }
        public decimal? Percentage { get; set; }
    }
}
