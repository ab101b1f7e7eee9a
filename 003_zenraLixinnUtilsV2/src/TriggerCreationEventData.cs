/*
 * Carries the inputs for trigger creation. TriggerCreationEventData holds a saved reservation, its
 * previous values and the change flags that CreateTriggersOnReservationSave sets.
 * TriggerCreationEventDataForAdvGroup holds what CreateTriggersOnBlockSave packs into its trigger.
 */
using System;

namespace zenraLix.innUtilsV2
{
    public class TriggerCreationEventData
    {
        public Reservation CurrentReservation { get; set; }
        public string PrevRatePlanId { get; set; }
        /// <summary>
        /// DateTime.MinValue here, as in PrevStartDate, means no previous value, so no date change
        /// is flagged.
        /// </summary>
        public DateTime PrevEndDate { get; set; }
        public DateTime PrevStartDate { get; set; }
        public string PrevReservationStatus { get; set; }
        public int ClientId { get; set; }
        public int UserId { get; set; }
        public int PropertyId { get; set; }
        public string SourceId { get; set; }
        public bool IsArrivalDateChanged { get; set; }
        public bool IsDepartureDateChanged { get; set; }
        public bool IsDateChange { get; set; }
        public bool IsRateChange { get; set; }
        public bool IsRoomChange { get; set; }
        public bool IsStatusChange { get; set; }
        /// <summary>
        /// When true, the save counts as a room change even if the room lists match.
        /// </summary>
        public bool IsRoomChangeParkingLot { get; set; }
    }
    public class TriggerCreationEventDataForAdvGroup
    {
        /// <summary>
        /// Written into the trigger's ReservationId slot.
        /// </summary>
        public int BlockID { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime StartDate { get; set; }
        public string ReferenceTypeId { get; set; }
        
        public int ClientId { get; set; }
        public int UserId { get; set; }
        public int PropertyId { get; set; }
        public string SourceId { get; set; }
        public int ScheduleId { get; set; }
        public int DocumentId { get; set; }
        public string RuleTypeName { get; set; }
    }
}
