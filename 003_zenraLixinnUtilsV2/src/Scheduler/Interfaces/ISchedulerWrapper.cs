using ZenraLix.Scheduler.Helpers;
using ZenraLix.Scheduler.Resolvers;

namespace ZenraLix.Scheduler.Interfaces
{
    /// <summary>
    /// Triggers on the Quartz scheduler. A removal takes effect at once; an added trigger is
    /// scheduled on Commit.
    /// </summary>
    public interface ISchedulerWrapper
    {
        StringKeyValueCollection GetTriggerJobData(string triggerName, string triggerGroup);

        void RemoveTrigger(int triggerId, string triggerName, string triggerGroup, int userId);

        void AddTrigger(RuleResolver ruleResolver, int userId);

        void Commit();
    }
}
