/*
 * Exercises the scheduler against an in-memory Quartz instance. A RuleResolver is initialized with
 * a rule (job) name and a string job data map. SchedulerWrapper.AddTrigger takes it, and after
 * Commit a trigger map row is saved through IRuleWrapper and the trigger can be found in Quartz.
 * The row's trigger name and group then let GetTriggerJobData and RemoveTrigger find the trigger
 * again. TriggerMapRules keeps those rows in a list instead of the database. Other tests cover the
 * error an empty rule type gives, a rule save against an unreachable database, and how
 * SchedulingClient.GetThresholdDate places threshold dates in the property's time zone.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using Quartz;
using Quartz.Impl;
using Xunit;
using zenraLix.innUtilsV2;
using ZenraLix.Scheduler;
using ZenraLix.Scheduler.Entities;
using ZenraLix.Scheduler.Helpers;
using ZenraLix.Scheduler.Interfaces;
using ZenraLix.Scheduler.Resolvers;

namespace zenraLix.Tests
{
    public class SchedulerTests
    {
        /// <summary>Keeps the trigger map in memory in place of its stored procedures.</summary>
        private class TriggerMapRules : IRuleWrapper
        {
            /// <summary>
            /// Each row is keyed by client, property, schedule and reservation, in that order, as
            /// an int array. Arrays compare by reference, so the lookup compares their elements one
            /// by one.
            /// </summary>
            public readonly List<KeyValuePair<int[], ClientJobTriggerMap>> Rows = new List<KeyValuePair<int[], ClientJobTriggerMap>>();

            /// <summary>
            /// With reservationId left at its default of -1, only rows saved with reservation -1
            /// match.
            /// </summary>
            public IList<ClientJobTriggerMap> GetClientJobTriggerMap(int clientId, int propertyId, int scheduleId, int reservationId = -1)
            {
                return Rows.Where(r => r.Key[0] == clientId && r.Key[1] == propertyId && r.Key[2] == scheduleId && r.Key[3] == reservationId)
                    .Select(r => r.Value).ToList();
            }

            public int SaveClientJobTriggerMap(int clientId, int propertyId, int scheduleId, int reservationId, string triggerName, string triggerGroup, int userId)
            {
                // Trigger ids start at 1 and follow the current row count.
                ClientJobTriggerMap map = new ClientJobTriggerMap { TriggerId = Rows.Count + 1, TriggerName = triggerName, TriggerGroup = triggerGroup };
                Rows.Add(new KeyValuePair<int[], ClientJobTriggerMap>(new[] { clientId, propertyId, scheduleId, reservationId }, map));
                return map.TriggerId;
            }

            public void DeleteClientJobTriggerMap(int triggerId, int userId)
            {
                // The userId is not used by this in-memory version.
                Rows.RemoveAll(r => r.Value.TriggerId == triggerId);
            }

            /// <summary>
            /// These template members throw NotImplementedException, so any test that reached them
            /// would fail.
            /// </summary>
            public IList<ScheduleTemplate> GetSchedule(int clientId, int propertyId, string referenceTypeId) { throw new NotImplementedException(); }

            public int CreateScheduleTemplate(bool isCron, int ruleId, int clientId, int propertyId, int documentId, IntervalType intervalType,
                IntervalOperator intervalOperator, bool isRecurring, int userId, int interval, int? hour, int? minute, int? second,
                string dayOfWeek, string dayOfMonth, int active, string cronExpression) { throw new NotImplementedException(); }

            public void UpdateScheduleTemplate(int ruleId, int clientId, int propertyId, int scheduleId, IntervalType intervalType,
                IntervalOperator intervalOperator, bool isRecurring, int userId, int interval, int? hour, int? minute, int? second,
                DateTime? startDate, DateTime? endDate, string dayOfWeek, string dayOfMonth, int active, string cronExpression) { throw new NotImplementedException(); }
        }

        /// <summary>
        /// StdSchedulerFactory keeps schedulers by instance name across the process. Giving each
        /// test its own name keeps tests from sharing triggers. The scheduler is never started, so
        /// stored triggers do not fire during a test.
        /// </summary>
        private static IScheduler InMemoryScheduler(string name)
        {
            NameValueCollection properties = new NameValueCollection
            {
                { "quartz.scheduler.instanceName", name },
                { "quartz.jobStore.type", "Quartz.Simpl.RAMJobStore, Quartz" }
            };
            // GetScheduler is asynchronous, so the test blocks on its result.
            return new StdSchedulerFactory(properties).GetScheduler().GetAwaiter().GetResult();
        }

        // The job data SchedulingClient.CreateTriggerInScheduler builds for reservation 501 of
        // schedule 9 at property 7 of client 3.
        private static StringKeyValueCollection ReservationDataMap(string thresholdDate)
        {
            // Ten entries, all strings, which is the count read back after the round trip through
            // Quartz.
            StringKeyValueCollection dataMap = new StringKeyValueCollection();
            dataMap.Add("ThresholdDate", thresholdDate); dataMap.Add("ClientId", "3");
            dataMap.Add("PropertyId", "7"); dataMap.Add("ReservationId", "501");
            dataMap.Add("UserId", "270"); dataMap.Add("ReservationStatus", "3");
            dataMap.Add("SourceId", "1"); dataMap.Add("DocumentId", "44");
            dataMap.Add("ScheduleId", "9"); dataMap.Add("ReferenceTypeId", "3");
            return dataMap;
        }

        [Fact]
        public void NonRecurringTrigger_IsAddedWithItsJobData_ReadBackAndRemoved()
        {
            IScheduler quartz = InMemoryScheduler("SchedulerTests.AddReadRemove");
            TriggerMapRules rules = new TriggerMapRules();
            ISchedulerWrapper scheduler = new SchedulerWrapper(quartz, rules);

            // Init takes the job name and the data map. An empty name throws ApplicationException,
            // as a later test shows.
            RuleResolver ruleResolver = new NonRecurringRuleResolver();
            ruleResolver.Init("ArrivalDateRule", ReservationDataMap("2031-05-10 00:00:00"));
            scheduler.AddTrigger(ruleResolver, 270);
            // Before Commit, no trigger map row has been saved.
            Assert.Empty(rules.GetClientJobTriggerMap(3, 7, 9, 501));
            scheduler.Commit();

            // Exactly one row must exist for client 3, property 7, schedule 9 and reservation 501,
            // the ids carried in the data map.
            ClientJobTriggerMap clientJob = rules.GetClientJobTriggerMap(3, 7, 9, 501).Single();
            StringKeyValueCollection jobData = scheduler.GetTriggerJobData(clientJob.TriggerName, clientJob.TriggerGroup);
            // All ten entries come back. GetInt reads the reservation id back as a number.
            Assert.Equal(10, jobData.Count);
            Assert.Equal(501, jobData.GetInt("ReservationId"));
            Assert.Equal("44", jobData["DocumentId"]);
            ITrigger trigger = quartz.GetTrigger(new TriggerKey(clientJob.TriggerName, clientJob.TriggerGroup)).Result;
            // The trigger points at the job keyed by the rule name, in the default group.
            Assert.Equal(new JobKey("ArrivalDateRule"), trigger.JobKey);
            // "2031-05-10 00:00:00" is read as local time, and DateTimeOffset built from a local
            // DateTime uses the machine's offset, so the first fire time is local midnight on that
            // date.
            Assert.Equal(new DateTimeOffset(new DateTime(2031, 5, 10)), trigger.GetNextFireTimeUtc());
            // There is no fire time after the first, so the non-recurring trigger fires once.
            Assert.Null(trigger.GetFireTimeAfter(trigger.GetNextFireTimeUtc()));

            // After removal, the job data read for that name and group is empty rather than an
            // error, and the map row is gone. The job keyed by the rule name still exists.
            scheduler.RemoveTrigger(clientJob.TriggerId, clientJob.TriggerName, clientJob.TriggerGroup, 270);
            Assert.Equal(0, scheduler.GetTriggerJobData(clientJob.TriggerName, clientJob.TriggerGroup).Count);
            Assert.Empty(rules.GetClientJobTriggerMap(3, 7, 9, 501));
            Assert.True(quartz.CheckExists(new JobKey("ArrivalDateRule")).Result);
        }

        [Fact]
        public void ThresholdSetAsDateTime_FiresAtThatTime()
        {
            // SchedulingClient.ReCreateTriggers sets the threshold through the indexer as a DateTime.
            IScheduler quartz = InMemoryScheduler("SchedulerTests.DateTimeThreshold");
            TriggerMapRules rules = new TriggerMapRules();
            ISchedulerWrapper scheduler = new SchedulerWrapper(quartz, rules);
            StringKeyValueCollection dataMap = ReservationDataMap(null);
            // The indexer accepts a DateTime and overwrites the null threshold set above. The time
            // keeps its seconds, 18:30:15.
            dataMap["ThresholdDate"] = new DateTime(2031, 12, 24, 18, 30, 15);

            RuleResolver ruleResolver = new NonRecurringRuleResolver();
            ruleResolver.Init("DepartureDateRule", dataMap);
            scheduler.AddTrigger(ruleResolver, 270);
            scheduler.Commit();

            ClientJobTriggerMap clientJob = rules.GetClientJobTriggerMap(3, 7, 9, 501).Single();
            ITrigger trigger = quartz.GetTrigger(new TriggerKey(clientJob.TriggerName, clientJob.TriggerGroup)).Result;
            Assert.Equal(new DateTimeOffset(new DateTime(2031, 12, 24, 18, 30, 15)), trigger.GetNextFireTimeUtc());
        }

        [Fact]
        public void EmptyRuleType_GivesApplicationException_AndNoTrigger()
        {
            // SchedulingClient logs "NO TRIGGER IS CREATED" on an ApplicationException, which an
            // unknown trigger event (empty rule type) gives.
            RuleResolver ruleResolver = new NonRecurringRuleResolver();
            // The exception comes from Init itself, before any scheduler is involved.
            Assert.Throws<ApplicationException>(() => ruleResolver.Init("", ReservationDataMap("2031-05-10 00:00:00")));
        }

        [Fact]
        public void SchedulingRule_ThatTheDatabaseDoesNotStore_IsAnError_NotRuleMinusOne()
        {
            // A document is a page, so it is built before the request is set up. Its connection
            // has no database to reach.
            DocumentClass document = new DocumentClass(new SqlConnection());
            using (new WebRequestContext())
            {
                HttpContext.Current.Session["userContainer"] = new UserContainer();
                // ruleId starts at -1 and is passed by ref. The call must throw rather than
                // return, so a failed save cannot pass silently with ruleId still -1.
                int ruleId = -1;
                Assert.Throws<InvalidOperationException>(() => document.saveSchedulingRules(ref ruleId, document, "ReservationRulefor ", "This rule executes a trigger based on Arrival Date",
                    "ZenraLix.SchedulerActions.MailAction", null, DateTime.Now, DateTime.Now, 270, 1, 2, true, "ReservationRule"));
            }
        }

        [Fact]
        public void ThresholdDate_IsMidnightOfTheArrivalOrDepartureDateInPropertyTime_OtherEventsInThirtySeconds()
        {
            // The property's time zone id is what the caller passes on from the property's settings;
            // under Mono it is an IANA id. New York is UTC-4 on 30 October 2024 and UTC-5 on 5 November.
            const string propertyTimeZone = "America/New_York";
            // The times of day, 15:00 and 11:00, play no part in the arrival and departure
            // thresholds.
            var stay = new SchedulingClient.TempReservation { StartDate = new DateTime(2024, 10, 30, 15, 0, 0), EndDate = new DateTime(2024, 11, 5, 11, 0, 0) };

            // Arrival gives midnight of 30 October in New York, which is 04:00 UTC at UTC-4.
            // Departure gives midnight of 5 November, 05:00 UTC at UTC-5. Both are returned in the
            // machine's local zone.
            DateTime arrival = SchedulingClient.GetThresholdDate(stay, "Arrival Date", propertyTimeZone);
            DateTime departure = SchedulingClient.GetThresholdDate(stay, "Departure Date", propertyTimeZone);
            // Taking the time before the call and again after it brackets the result. Other event
            // names give the current time plus 30 seconds.
            DateTime before = DateTime.Now;
            DateTime confirmed = SchedulingClient.GetThresholdDate(stay, "Confirmed", propertyTimeZone);

            Assert.Equal(TimeZoneInfo.ConvertTimeFromUtc(new DateTime(2024, 10, 30, 4, 0, 0), TimeZoneInfo.Local), arrival);
            Assert.Equal(TimeZoneInfo.ConvertTimeFromUtc(new DateTime(2024, 11, 5, 5, 0, 0), TimeZoneInfo.Local), departure);
            Assert.InRange(confirmed, before.AddSeconds(30), DateTime.Now.AddSeconds(30));
        }
    }
}
