namespace zenraLix.Folio.ViewModels.Enums
{
    /// <summary>
    /// Who owns the folio; the values are those of innConstants.FolioEntityTypes, which
    /// FolioClass.folioEntityType holds. A reservation's folio is the same entity as the
    /// reservation.
    /// </summary>
    public enum FolioEntityType
    {
        Folio = 1,
        Reservation = Folio,
        AccountFolios = 2
    }
}
