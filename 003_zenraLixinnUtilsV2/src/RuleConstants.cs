/// <summary>
/// Rule identifiers kept as string constants. Because they are const, each value is copied into
/// calling assemblies at compile time, so changing one means rebuilding those callers.
/// </summary>
public static class RuleConstants {
    public const string NoRule = "AutoReleaseGroupBlock";
    public const string DateChangeRule = "DateRule";
    public const string ReservationArrivalDateRule = "ArrivalDateRule";
    public const string ReservationDepartureDateRule = "DepartureDateRule";
    public const string ReservationStatusChangeRule = "ReservationRule";
    public const string RateChangeRule = "RateRule"; 
    public const string RoomChangeRule = "RoomRule";
}
