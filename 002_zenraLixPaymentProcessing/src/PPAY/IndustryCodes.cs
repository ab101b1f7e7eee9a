/*
 * Serializable list of industry categories; inserting or reordering members shifts their implicit
 * integer values.
 */
using System;

namespace zenraLix.PaymentProcessing.PPAY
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
