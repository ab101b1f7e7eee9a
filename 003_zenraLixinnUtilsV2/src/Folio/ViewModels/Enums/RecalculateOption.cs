/*
 * Recalculation choices carried on a reservation context; only charge recalculation is defined.
 */
namespace zenraLix.Folio.ViewModels.Enums
{
    public enum RecalculateOption
    {
        RecalculateCharges = 1
    }
}
