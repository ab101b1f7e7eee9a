namespace zenraLix.Folio.ViewModels.Enums
{
    /// <summary>
    /// Folio types, with the ids of innConstants.FolioType.
    /// </summary>
    public enum FolioType
    {
        AccountMaster = 2
    }
}
