using System;
using Quartz;
using ZenraLix.Scheduler.Helpers;

namespace ZenraLix.Scheduler.Resolvers
{
    /// <summary>
    /// Turns a rule type and its job data into a Quartz trigger for the rule's job. The rule type
    /// names the job, for example "ArrivalDateRule".
    /// </summary>
    public abstract class RuleResolver
    {
        public string RuleType { get; private set; }
        public StringKeyValueCollection DataMap { get; private set; }

        /// <summary>
        /// An empty rule type names no job, and gives an ApplicationException.
        /// </summary>
        public virtual void Init(string ruleType, StringKeyValueCollection dataMap)
        {
            if (string.IsNullOrEmpty(ruleType))
            {
                throw new ApplicationException("No rule type is given for the trigger.");
            }
            RuleType = ruleType;
            DataMap = dataMap;
        }

        public JobKey JobKey
        {
            get { return new JobKey(RuleType); }
        }

        public abstract ITrigger GetTrigger();

        /// <summary>
        /// The trigger is named uniquely in the group of its rule type and carries the job data.
        /// </summary>
        protected TriggerBuilder CreateTriggerBuilder()
        {
            JobDataMap jobData = new JobDataMap();
            foreach (var item in DataMap)
            {
                jobData.Put(item.Key, item.Value);
            }
            return TriggerBuilder.Create().WithIdentity(Guid.NewGuid().ToString(), RuleType).ForJob(JobKey).UsingJobData(jobData);
        }
    }
}
