namespace ZenraLix.Scheduler.Entities
{
    /// <summary>
    /// A Quartz trigger recorded against the client, property, schedule and reservation it was
    /// created for.
    /// </summary>
    public class ClientJobTriggerMap
    {
        public int TriggerId { get; set; }
        public string TriggerName { get; set; }
        public string TriggerGroup { get; set; }
    }
}
