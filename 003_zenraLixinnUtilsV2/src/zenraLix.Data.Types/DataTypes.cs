namespace zenraLix.Data.Types
{
    /// <summary>
    /// Folio item reference types, numbered as innConstants.ReferenceTypes.
    /// </summary>
    public enum ReferenceType
    {
        Payment = 5
    }

    /// <summary>
    /// Folio item transaction statuses, numbered as innConstants.TransactionStatusValues; the
    /// charge-routing statuses follow them.
    /// </summary>
    public enum Status
    {
        Pending = 1,
        Posted = 2,
        Void = 3,
        PostChargeRoute = 11,
        ApprovedPostCharge = 12,
        CancelPostChargeRoute = 13
    }

    /// <summary>
    /// Folio entity types: 1 reservation folio, 2 account folio.
    /// </summary>
    public enum EntityType
    {
        Reservation = 1,
        Account = 2
    }

    /// <summary>
    /// Account types, numbered as innConstants.AccountTypes.
    /// </summary>
    public enum AccountType
    {
        Company = 1,
        Guest = 4,
        TravelAgent = 5
    }

    /// <summary>
    /// Ledger account types, numbered as innConstants.ledgerAccountType.
    /// </summary>
    public enum LedgerAccountType
    {
        payment = 3
    }
}
