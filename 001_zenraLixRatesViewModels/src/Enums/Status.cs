/*
 * Record states where InActive is zero and thus the default, followed by Active and Delete.
 */
namespace zenraLix.Rates.ViewModels.Enums
{
    public enum Status
    {
        InActive = 0,
        Active = 1,
        Delete = 2
    }
}
