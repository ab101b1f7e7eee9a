namespace zenraLix.Folio.ViewModels.Enums
{
    /// <summary>
    /// Account types beside those of innConstants.AccountTypes, which has no member with
    /// value 3.
    /// </summary>
    public enum AccountType
    {
        Template = 3
    }
}
