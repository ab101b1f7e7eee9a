using System;
using Quartz;

namespace ZenraLix.Scheduler.Resolvers
{
    /// <summary>
    /// Fires once at the ThresholdDate of the job data, read as server time in the current
    /// culture. A threshold already past fires as soon as the scheduler runs.
    /// </summary>
    public class NonRecurringRuleResolver : RuleResolver
    {
        public override ITrigger GetTrigger()
        {
            DateTime thresholdDate = DateTime.Parse(DataMap["ThresholdDate"].ToString());
            return CreateTriggerBuilder().StartAt(new DateTimeOffset(thresholdDate))
                .WithSimpleSchedule(x => x.WithMisfireHandlingInstructionFireNow()).Build();
        }
    }
}
