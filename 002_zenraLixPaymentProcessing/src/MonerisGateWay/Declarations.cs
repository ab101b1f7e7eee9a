/*
 * Holds a schema version constant that referencing code copies in when it compiles.
 */
using zenraLix.PaymentProcessing.MPAY;

namespace zenraLix.PaymentProcessing.MonerisGateWay
{
    public struct Declarations 
    {
        public const string SchemaVersion = "";
     }
}
