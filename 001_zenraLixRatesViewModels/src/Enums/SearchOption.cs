/*
 * Search modes with implicit values from zero, so Default is the default value.
 */
namespace zenraLix.Rates.ViewModels.Enums
{
    public enum SearchOption
    {
        Default,

        All,

        BestAvailable,

        PromoCode
    }
}
