using System.Threading.Tasks;
using Quartz;

namespace ZenraLix.Scheduler
{
    /// <summary>
    /// Stand-in for the job of a scheduling rule. The rule's action (such as
    /// ZenraLix.SchedulerActions.MailAction, stored with the rule by DocumentClass) is run by the
    /// scheduler host, which is not part of this library; this job only names the rule's job in
    /// the store, and does nothing when it fires here.
    /// </summary>
    public class RuleJob : IJob
    {
        public Task Execute(IJobExecutionContext context)
        {
            return Task.CompletedTask;
        }
    }
}
