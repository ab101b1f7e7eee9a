/*
 * Carries one schedule template row from RuleWrapper.GetSchedule; nullable fields are null where
 * the column held a database null.
 */
namespace ZenraLix.Scheduler.Entities
{
    /// <summary>
    /// A schedule template row as get_ScheduleTemplate returns it.
    /// </summary>
    public class ScheduleTemplate
    {
        public int ScheduleId { get; set; }
        public int RuleId { get; set; }
        /// <summary>
        /// Cast from the stored integer; IntervalType names no members, so any number passes
        /// through unchanged.
        /// </summary>
        public IntervalType IntervalType { get; set; }
        public IntervalOperator IntervalOperator { get; set; }
        public bool IsRecurring { get; set; }
        public int Interval { get; set; }
        public int? Hour { get; set; }
        public int? Minute { get; set; }
        public int? Second { get; set; }
        public int? DayOfWeek { get; set; }
        public int? DayOfMonth { get; set; }
    }
}
