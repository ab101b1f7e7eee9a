/*
 * Names six room assignment kinds numbered one to six; the default zero matches none.
 */
namespace zenraLix.Rates.ViewModels.Enums
{
    public enum RoomAssignmentNumber
    {
        Inventory = 1,
        ParkingLot = 2,
        NotInUse = 3,
        GroupBlock = 4,
        ExtendBlockReservation = 5,
        PhysicalRoom = 6
    }
}
