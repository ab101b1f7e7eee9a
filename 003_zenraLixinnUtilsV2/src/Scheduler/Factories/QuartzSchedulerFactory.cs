using System.Configuration;
using Quartz.Impl;
using ZenraLix.Scheduler.Interfaces;

namespace ZenraLix.Scheduler.Factories
{
    /// <summary>
    /// Gives the rule operations on the database named by the dbstring app setting, and the
    /// process's default Quartz scheduler, whose job store comes from the quartz configuration
    /// (in memory when none is set).
    /// </summary>
    public class QuartzSchedulerFactory
    {
        public IRuleWrapper GetRuleOperation()
        {
            return new RuleWrapper(ConfigurationManager.AppSettings["dbstring"]);
        }

        public ISchedulerWrapper GetScheduler()
        {
            return new SchedulerWrapper(StdSchedulerFactory.GetDefaultScheduler().GetAwaiter().GetResult(), GetRuleOperation());
        }
    }
}
