using System.Collections.Generic;
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// Selects the tax template items for charges on the given ledger accounts; -1 leaves a
    /// filter out.
    /// </summary>
    public class TaxItemCriteria
    {
        public int PropertyId { get; set; }
        public int RoomClassId { get; set; }
        public int RatePlanId { get; set; }
        public int AccountId { get; set; }
        public List<int> LedgerAccountId { get; set; }
        public int SourceId { get; set; }
        public FolioEntityType FolioEntityType { get; set; }
    }
}
