/*
 * Declares a compile-time schema version constant; consumers keep the old value until they
 * recompile.
 */
using zenraLix.PaymentProcessing.PPAY;

namespace zenraLix.PaymentProcessing.PPAYGateWay
{
    public struct Declarations 
    {
        public const string SchemaVersion = "";
     }
}
