namespace zenraLix.Folio.ViewModels.Enums
{
    /// <summary>
    /// Ledger account types, with the ids of innConstants.ledgerAccountType that
    /// FolioItem.ledgeraccounttypeid holds.
    /// </summary>
    public enum LedgerAccountType
    {
        Roombooking = 2,
        Tax = 4,
        Fees = 16
    }
}
