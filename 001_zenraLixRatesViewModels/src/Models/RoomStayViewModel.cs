/*
 * One room stay: sequence number, reservation, room class and room, optional block, date span,
 * adult and child counts and an unassigned flag.
 */
using zenraLix.Rates.ViewModels.Enums;
using System;

namespace zenraLix.Rates.ViewModels.Models
{
    public class RoomStayViewModel
    {
        public int SequenceNumber { get; set; }

        public int ReservationId { get; set; }

        public int RoomClassId { get; set; }

        public int RoomId { get; set; }

        public int? BlockId { get; set; }

        /// <summary>
        /// Both dates default to DateTime.MinValue when not set.
        /// </summary>
        public DateTime StayStartDate { get; set; }

        public DateTime StayEndDate { get; set; }

        public int Adult { get; set; }

        public int Child { get; set; }

        public bool IsUnassigned { get; set; }
    }
}
