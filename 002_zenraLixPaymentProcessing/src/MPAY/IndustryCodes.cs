/*
 * Serializable enum of industry categories, numbered implicitly from zero in declaration order.
 */
using System;

namespace zenraLix.PaymentProcessing.MPAY
{
    [Serializable]
    public enum IndustryCodes
    {
        Hotel_Lodging,
        Ecommerce,
        Retail,
        Direct_Marketing,
        Food,
        Autorental
    }
}
