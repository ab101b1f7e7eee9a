using System;
using System.Collections.Generic;
using Quartz;
using ZenraLix.Scheduler.Helpers;
using ZenraLix.Scheduler.Interfaces;
using ZenraLix.Scheduler.Resolvers;

namespace ZenraLix.Scheduler
{
    /// <summary>
    /// Triggers on a Quartz scheduler, each recorded in the trigger map with its client, property,
    /// schedule and reservation. RemoveTrigger acts at once; AddTrigger builds the trigger and
    /// Commit schedules it.
    /// </summary>
    public class SchedulerWrapper : ISchedulerWrapper
    {
        private readonly IScheduler scheduler;
        private readonly IRuleWrapper ruleOperation;
        private readonly List<Tuple<RuleResolver, ITrigger, int>> pendingTriggers = new List<Tuple<RuleResolver, ITrigger, int>>();

        public SchedulerWrapper(IScheduler scheduler, IRuleWrapper ruleOperation)
        {
            this.scheduler = scheduler;
            this.ruleOperation = ruleOperation;
        }

        /// <summary>
        /// A trigger that is not in the scheduler gives an empty collection.
        /// </summary>
        public StringKeyValueCollection GetTriggerJobData(string triggerName, string triggerGroup)
        {
            StringKeyValueCollection jobData = new StringKeyValueCollection();
            ITrigger trigger = scheduler.GetTrigger(new TriggerKey(triggerName, triggerGroup)).GetAwaiter().GetResult();
            if (trigger != null)
            {
                foreach (KeyValuePair<string, object> item in trigger.JobDataMap)
                {
                    jobData.Add(item.Key, item.Value == null ? null : item.Value.ToString());
                }
            }
            return jobData;
        }

        public void RemoveTrigger(int triggerId, string triggerName, string triggerGroup, int userId)
        {
            scheduler.UnscheduleJob(new TriggerKey(triggerName, triggerGroup)).GetAwaiter().GetResult();
            ruleOperation.DeleteClientJobTriggerMap(triggerId, userId);
        }

        public void AddTrigger(RuleResolver ruleResolver, int userId)
        {
            pendingTriggers.Add(Tuple.Create(ruleResolver, ruleResolver.GetTrigger(), userId));
        }

        /// <summary>
        /// The rule's job is stored durably the first time one of its triggers is scheduled.
        /// </summary>
        public void Commit()
        {
            foreach (Tuple<RuleResolver, ITrigger, int> pending in pendingTriggers)
            {
                RuleResolver ruleResolver = pending.Item1;
                ITrigger trigger = pending.Item2;
                if (!scheduler.CheckExists(ruleResolver.JobKey).GetAwaiter().GetResult())
                {
                    IJobDetail job = JobBuilder.Create<RuleJob>().WithIdentity(ruleResolver.JobKey).StoreDurably().Build();
                    scheduler.AddJob(job, false).GetAwaiter().GetResult();
                }
                scheduler.ScheduleJob(trigger).GetAwaiter().GetResult();
                StringKeyValueCollection dataMap = ruleResolver.DataMap;
                ruleOperation.SaveClientJobTriggerMap(dataMap.GetInt("ClientId"), dataMap.GetInt("PropertyId"), dataMap.GetInt("ScheduleId"),
                    dataMap.GetInt("ReservationId"), trigger.Key.Name, trigger.Key.Group, pending.Item3);
            }
            pendingTriggers.Clear();
        }
    }
}
