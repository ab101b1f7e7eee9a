/*
 * Negative codes for Suite and GroupBlock; neither overlaps any value at or above zero.
 */
namespace zenraLix.Rates.ViewModels.Enums
{
    public enum SystemReservation
    {
        Suite = -10,
        GroupBlock = -100
    }
}
