using System;

namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// When applicable, the reservation pays no taxes.
    /// </summary>
    public class TaxExemption
    {
        public bool IsApplicable { get; set; }
    }

    /// <summary>
    /// When applicable, charges dated on or after FromDateEffective pay no taxes.
    /// </summary>
    public class LongStayTaxExemption : TaxExemption
    {
        public DateTime FromDateEffective { get; set; }
    }

    /// <summary>
    /// When applicable, the tax templates of account AccountId apply.
    /// </summary>
    public class AccountTaxExemption : TaxExemption
    {
        public int AccountId { get; set; }
    }

    public class ReservationTaxExemptionOptions
    {
        public AccountTaxExemption AccountTaxExemption { get; set; }
        public TaxExemption ReservationTaxExemption { get; set; }
        public LongStayTaxExemption LongStayTaxExemption { get; set; }
    }

    public class AccountTaxExemptionOptions
    {
    }
}
