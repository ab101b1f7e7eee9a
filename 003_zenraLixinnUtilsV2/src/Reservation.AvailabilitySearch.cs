using System;
using System.Data;
using System.Data.SqlClient;

namespace zenraLix.innUtilsV2
{
    public partial class Reservation : innUtilBase
    {
        /// <summary>
        /// Result of a bulk action on a reservation, kept per reservation ID in
        /// UserContainer.BulkReservationProcessing. 0 means no result.
        /// </summary>
        public enum ActionPerformedResult
        {
            Reserve = 1,
            ReserveWithStopSell = 2
        }

        /// <summary>
        /// A reservation for a stay picked in the availability search: the stay, room and property
        /// come from the arguments, and one assignment per night is built from the first room that
        /// the availability query returns for them. passignroom and pBlockID are handed to that
        /// query; an empty pBlockID keeps the reservation's block.
        /// </summary>
        public Reservation(int pEntityID, int pReservationID, int pSourceID, int pTownID, bool pIsFromAccounts, bool pAutoGenerateFolio, bool pIsFromAvailSearch, bool pIsResRedirect, SqlConnection pConInnUtilsConnection, int pAdults, int pChildern, DateTime pStartDate, DateTime pEndDate, string pEarlycheckout, int pRoomID, int pRoomclassID, int pPropertyID, int pClientID, int passignroom, string pBlockID) :
                   this(pEntityID, pReservationID, pSourceID, pTownID, pIsFromAccounts, pAutoGenerateFolio, pIsFromAvailSearch, pIsResRedirect, pConInnUtilsConnection) {
            Adults = pAdults;
            Childern = pChildern;
            StartDate = pStartDate;
            EndDate = pEndDate;
            EarlyCheckout = pEarlycheckout;
            RoomID = pRoomID;
            RoomClassID = pRoomclassID;
            PropertyID = pPropertyID;
            InnClientID = pClientID;
            if (pBlockID != string.Empty) {
                BlockID = pBlockID;
            }

            DataTable dtRooms = GetAvilableRoomNoDataTable(Adults.ToString(), Childern.ToString(), StartDate.ToString(), EndDate.ToString(), SourceID.ToString(),
                TownID.ToString(), InnClientID.ToString(), PropertyID.ToString(), RoomClassID.ToString(), RatePlanID, passignroom.ToString(), ReservationID.ToString(), BlockID);
            if (dtRooms.Rows.Count > 0) {
                generateRoomAssignments(dtRooms);
            }
        }
    }
}
