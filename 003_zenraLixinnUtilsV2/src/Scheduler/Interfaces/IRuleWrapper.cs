/*
 * Declares the database side of scheduling: reading schedule templates for a client and property,
 * creating and updating them, and recording, listing and deleting the triggers made from them.
 * RuleWrapper implements it with stored procedures, and QuartzSchedulerFactory hands one to each
 * SchedulerWrapper it builds.
 */
using System.Collections.Generic;
using ZenraLix.Scheduler.Entities;

namespace ZenraLix.Scheduler.Interfaces
{
    /// <summary>
    /// Schedule templates and the trigger map, kept in the database.
    /// </summary>
    public interface IRuleWrapper
    {
        /// <summary>
        /// Omitting reservationId passes -1 to the lookup, since RuleWrapper forwards it unchanged.
        /// </summary>
        IList<ClientJobTriggerMap> GetClientJobTriggerMap(int clientId, int propertyId, int scheduleId, int reservationId = -1);

        int SaveClientJobTriggerMap(int clientId, int propertyId, int scheduleId, int reservationId, string triggerName, string triggerGroup, int userId);

        void DeleteClientJobTriggerMap(int triggerId, int userId);

        IList<ScheduleTemplate> GetSchedule(int clientId, int propertyId, string referenceTypeId);

        int CreateScheduleTemplate(bool isCron, int ruleId, int clientId, int propertyId, int documentId, IntervalType intervalType,
            IntervalOperator intervalOperator, bool isRecurring, int userId, int interval, int? hour, int? minute, int? second,
            string dayOfWeek, string dayOfMonth, int active, string cronExpression);

        /// <summary>
        /// Unlike creation, an update takes start and end dates but no document id or cron flag.
        /// </summary>
        void UpdateScheduleTemplate(int ruleId, int clientId, int propertyId, int scheduleId, IntervalType intervalType,
            IntervalOperator intervalOperator, bool isRecurring, int userId, int interval, int? hour, int? minute, int? second,
            System.DateTime? startDate, System.DateTime? endDate, string dayOfWeek, string dayOfMonth, int active, string cronExpression);
    }
}
