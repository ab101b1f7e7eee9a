namespace zenraLix.Folio.ViewModels.Enums
{
    /// <summary>
    /// Values of FolioItem.DirtyFlag, as in IEditable.DirtyFlagTypes.
    /// </summary>
    public enum DirtyFlag
    {
        Unchanged = 0,
        Updated = 1,
        Inserted = 2
    }
}
