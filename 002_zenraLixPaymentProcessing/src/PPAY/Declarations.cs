/*
 * Exposes a schema version constant; any consumer embeds its value at its own compile time.
 */
namespace zenraLix.PaymentProcessing.PPAY
{
    public struct Declarations
    {
        public const string SchemaVersion = "";
    }
}
