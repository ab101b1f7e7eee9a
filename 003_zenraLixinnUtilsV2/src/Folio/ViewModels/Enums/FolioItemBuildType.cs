namespace zenraLix.Folio.ViewModels.Enums
{
    /// <summary>
    /// What the folio builder makes of the line items: their tax sub items, or the fees posted
    /// beside the charges.
    /// </summary>
    public enum FolioItemBuildType
    {
        UpdateTaxAmount = 1,
        UpdateMasterAmountNotAutoAdlustments = 2
    }
}
