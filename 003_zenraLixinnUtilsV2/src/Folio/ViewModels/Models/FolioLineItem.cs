using System;
using System.Collections.Generic;
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// One folio line for the folio builder. Members not mapped explicitly match the FolioItem
    /// fields of the same name (case aside), so a charge comes back with its tax rows in
    /// SubTransactions.
    /// </summary>
    public class FolioLineItem
    {
        public Guid ItemId { get; set; }
        public LedgerAccountType LedgerAccountType { get; set; }
        public int LedgeraccountId { get; set; }
        public string LedgerAccountName { get; set; }
        /// <summary>
        /// On a tax row, the ledger account of the charge it belongs to.
        /// </summary>
        public int ParentLedgerAccountId { get; set; }
        /// <summary>
        /// On a tax row, the tax item id.
        /// </summary>
        public int ReferenceId { get; set; }
        /// <summary>
        /// The FolioItem reference type: tax rows are tax references; -1 when none.
        /// </summary>
        public int ReferenceTypeId { get; set; } = -1;
        public string ItemName { get; set; }
        public DateTime EffectiveDate { get; set; }
        public double Amount { get; set; }
        /// <summary>
        /// On a tax row, the tax item's value: a percentage or a flat amount.
        /// </summary>
        public double ItemValue { get; set; }
        public bool IsPercent { get; set; }
        public bool IsVat { get; set; }
        public bool IsMaster { get; set; }
        public List<FolioLineItem> SubTransactions { get; set; }
    }
}
