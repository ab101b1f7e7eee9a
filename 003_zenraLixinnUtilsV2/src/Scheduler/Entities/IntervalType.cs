namespace ZenraLix.Scheduler.Entities
{
    /// <summary>
    /// Kind of schedule template. Callers pass the value of innConstants.RecurrenceType as it is
    /// stored, so no member is named here.
    /// </summary>
    public enum IntervalType
    {
    }

    /// <summary>
    /// On/Before/After the trigger event, numbered as DocumentClass.saveDocumentScheduleDetails
    /// sets them.
    /// </summary>
    public enum IntervalOperator
    {
        On = 1,
        Before = 2,
        After = 3,
        None = 4
    }
}
