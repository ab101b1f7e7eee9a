/*
 * Names two rate versions; values start at one, so the default zero matches neither.
 */
namespace zenraLix.Rates.ViewModels.Enums
{
    public enum RatesVersion
    {
        V1 = 1,
        V2 = 2
    }
}
