/*
 * Carries the shared reservation settings that GDSFactory reads before it builds a reservation
 * object: entity, reservation, source and town ids, folio, split and tax flags, a tax-exempt id
 * and a room-assignment value. Each property is a plain get/set over a private field that has a
 * default and no checks, so any value, including negatives or null, is stored as given.
 */
using System;

namespace zenraLix.innUtilsV2
{
    public class GDSBase
    {
        private int entityId = innConstants.DEFAULTIDZERO;
        private int reservationId = innConstants.DEFAULTIDZERO;
        private int sourceId = innConstants.DEFAULTIDONE;
        private int townId = innConstants.DEFAULTIDONE;
        private bool autoGenerateFolio = true;
        private bool isSplitOrNot = true;
        private bool isTaxable = true;
        private string taxExemptID = string.Empty;        
        /// <summary>
        /// Convert.ToInt32 turns the AssignRoomNo.Maximum enum member into its underlying number,
        /// so the property stays a plain int.
        /// </summary>
        private int assignRoom = Convert.ToInt32(innConstants.AssignRoomNo.Maximum);

        public int EntityId
        {
            get{return entityId;}
            set{entityId = value;}
        }

        public int ReservationId
        {
            get { return reservationId;}
            set{reservationId = value;}
        }

        public int SourceId
        {
            get { return sourceId;}
            set{sourceId = value;}
        }

        public int TownId
        {
            get { return townId;}
            set{townId = value;}
        }

        public bool AutoGenerateFolio
        {
            get { return autoGenerateFolio; }
            set { autoGenerateFolio = value; }
        }

        public bool IsSplitOrNot
        {
            get { return isSplitOrNot; }
            set { isSplitOrNot = value; }
        }

        public bool IsTaxable
        {
            get { return isTaxable;}
            set {isTaxable = value;}
        }

        public string TaxExemptID
        {
            get { return taxExemptID;}
            set {taxExemptID = value ;}
        }

        public int AssignRoom
        {
            get { return assignRoom; }
            set { assignRoom = value; }
        }
    }
}
