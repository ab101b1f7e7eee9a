/*
 * Lists reservation states with fixed numeric values; None is zero, and the value 2 is skipped, so
 * 2 names no state.
 */
namespace zenraLix.Rates.ViewModels.Enums
{
    public enum ReservationStatus
    {
        None = 0,
        Reserved = 1,
        Confirmed = 3,
        Cancelled = 4,
        Guaranteed = 5,
        InHouse = 6,
        Departed = 7,
        OnHold = 8,
        Deleted = 9,
        Quote = 10,
        NoShow = 11,
        Maintenance = 12,
        GroupBlocked = 13,
        Released = 14
    }
}
