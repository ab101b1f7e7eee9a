
/*
 * Adds a Reservation subclass that also implements IGDS, with a parameterless constructor.
 */
namespace zenraLix.innUtilsV2
{
    public class TravelportReservation : Reservation, IGDS
    {
        public TravelportReservation()
        {
        }

        public int CreateNewReservation(GDSBase gDSEntityObj)
        {

            return 0;
        }
    }
}
