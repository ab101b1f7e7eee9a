namespace zenraLix.Folio.Core.Misc
{
    /// <summary>
    /// Which charges count against a reservation credit limit; the numbers are those of
    /// innConstants.creditLimitType.
    /// </summary>
    public enum CreditLimitType
    {
        RegularAccount = 1,
        AgentAccount = 2,
        BalanceOverall = 3
    }

    /// <summary>
    /// Ledger account types of the standard folio items, numbered as innConstants.ledgerAccountType.
    /// </summary>
    public enum StandardItemTypes
    {
        RoomCharge = 2,
        Payment = 3,
        Account = 5,
        PackageCharge = 10,
        FailedNoShow = 16
    }

    /// <summary>
    /// Folio item transaction statuses, numbered as innConstants.TransactionStatusValues.
    /// </summary>
    public enum FolioItemStatusIDs
    {
        posted = 2,
        Voided = 3,
        void_ = 3
    }

    /// <summary>
    /// Folio item dirty flags: 0 unchanged, 1 update, 2 insert, 3 delete.
    /// </summary>
    public enum DirtyStatus
    {
        ToBeUpdated = 1,
        Create = 2,
        Delete = 3
    }

    /// <summary>
    /// Account payment types, numbered as innConstants.PayByAccount; Auto is direct billing.
    /// </summary>
    public enum AccountPaymentType
    {
        DirectBill = 3
    }

    /// <summary>
    /// Folio entity types: 1 reservation folio, 2 account folio.
    /// </summary>
    public enum FolioEntityTypes
    {
        QuickRes = 1,
        AccountFolio = 2
    }

    /// <summary>
    /// Account types, numbered as innConstants.AccountTypes.
    /// </summary>
    public enum AccountType
    {
        Member = 1,
        UnitOwner = 2,
        TravelAgent = 5,
        Group = 7
    }

    /// <summary>
    /// Folio types, numbered as innConstants.FolioType.
    /// </summary>
    public enum FolioType
    {
        Regular = 1,
        Account = 4,
        Group = 6
    }
}
