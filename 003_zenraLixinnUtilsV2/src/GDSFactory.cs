/*
 * Chooses the IGDS implementation for a CRS type name. For "Pegasus" the passed object must be a
 * PegasusEntity. The existing reservation id is looked up by confirmation number and property id,
 * and the message status is checked against it before a PegasusReservation is built on one shared
 * innCrsBase. "Travelport" and any other name get objects from parameterless constructors, with no
 * lookup.
 */
using System;

namespace zenraLix.innUtilsV2
{        
    public class GDSFactory
    {
        public static IGDS GetinnCenterGDS(string pGDSType, GDSBase gDSBaseObj, string pConnString)
        {
            // Only an empty or whitespace type gets the NoCRSTypeMessage exception; a null type
            // fails earlier, with NullReferenceException from ToString.
            if (pGDSType.ToString().Trim() == string.Empty)
                throw new Exception(innConstants.NoCRSTypeMessage.ToString());
            innCrsBase objinnCrsBase = new innCrsBase(pConnString);
            switch (pGDSType)
            {
                case "Pegasus":
                    // The cast throws InvalidCastException when the object is not a PegasusEntity.
                    PegasusEntity pegasusEntityobj = (PegasusEntity)gDSBaseObj;
                    ReservationQueries objReservationQueries = new ReservationQueries(objinnCrsBase.ConnInncenter);
                    {
                        int reservationId = pegasusEntityobj.ReservationId;

                        // The checks below treat a result equal to DEFAULTIDZERO as no matching
                        // reservation.
                        reservationId = objReservationQueries.getReservationIdBasedOnCRSPropertyIdAndExtConfirmationNo(pegasusEntityobj.HFConfirmationNo, pegasusEntityobj.HFPropertyID);
                        if (pegasusEntityobj.ReservationStatus.Equals("N"))
                        {
                            if (reservationId != innConstants.DEFAULTIDZERO)
                                throw new Exception("Conformation number is already exist");
                        }
                        else if (pegasusEntityobj.ReservationStatus.Equals("M"))
                        {
                            if (reservationId == innConstants.DEFAULTIDZERO)// if the message has status "M" and there is no reservation exist in innCenter, we have to create a new resrvation
                                pegasusEntityobj.ReservationStatus = "N";
                        }
                        else if (pegasusEntityobj.ReservationStatus.Equals("X") && reservationId == innConstants.DEFAULTIDZERO)
                            throw new Exception("There is no reservation for cancellation");
                        // The reservation id passed on is the looked-up one, and the same
                        // innCrsBase supplies both its connection and itself.
                        return new PegasusReservation(pegasusEntityobj.EntityId, reservationId, pegasusEntityobj.SourceId, pegasusEntityobj.TownId, pegasusEntityobj.AutoGenerateFolio, objinnCrsBase.ConnInncenter, pConnString, objinnCrsBase);
                    }
                case "Travelport":
                    return new TravelportReservation();
                default:
                    return new PegasusReservation();
            }
        }

    }

}
