/*
 * Declares the shared contracts of the payment layer. It defines enums for Avs and Cvv2 result
 * codes, gateway statuses and bank account types, plus IGatewayResponse and IPaymentGateway. These
 * set the shape of gateway operations without implementing any of them. Enum members have no
 * explicit numbers, so their values follow declaration order.
 */
using System;

// ReSharper disable CheckNamespace
namespace zenraLix.PaymentProcessing
// ReSharper restore CheckNamespace
{
    [Serializable]
    public enum AvsResultCode
    {
        /// <summary>
        /// Empty comes first, so it has value 0, and an uninitialized AvsResultCode reads as Empty.
        /// </summary>
        Empty,
        X,
        Y,
        A,
        W,
        Z,
        N,
        U,
        R,
        E,
        S,
        D,
        M,
        B,
        P,
        C,
        G,
        I
    }

    public enum BankAccountType
    {
        PersonalChecking,
        PersonalSavings,
        BusinessChecking,
        BusinessSavings
    }

    [Serializable]
    public enum Cvv2ResultCode
    {
        /// <summary>
        /// Empty has value 0, so a default Cvv2ResultCode is Empty.
        /// </summary>
        Empty,
        M,
        N,
        P,
        S,
        U,
        E,
        X
    }

    [Serializable]
    public enum GatewayStatusCode
    {
        /// <summary>
        /// Settled is value 0, so a GatewayStatusCode that is never assigned reads as Settled.
        /// </summary>
        Settled,
        Authorized,
        Declined,
        Voided,
        Canceled,
        Queued,
        Unknown,
        NotAuthorized,
        TimedOut
    }

    public interface IGatewayResponse
    {
        GatewayStatusCode Status { get; }
        /// <summary>
        /// These codes are exposed as strings, not as the enums above.
        /// </summary>
        string AvsResultCode { get; }
        string TransactionId { get; }
        string AuthorizationCode { get; }
        string Cvv2ResultCode { get; }
        DateTime TransactionDate { get; }
        object RawGatewayResponse { get; }
    }

    public interface IPaymentGateway
    {
        string GatewayID { get; }

        string GatewayAPILoginID { get; }

        string GatewayAPIPassword { get; }

        string GatewayTransactionKey { get; }

        CardAuthResponse AuthorizeCard(CardAuthRequestInfo reqInfo);

        CardAuthResponse AuthorizeCardWithVoiceAuth(CardAuthRequestInfo reqInfo);

        CardRefundResponse RefundCard(string transactionId, decimal amount, string referenceNumber,
            string creditCardNumber, string expMonth, string expYear, decimal originalAmount);

        CardSettleResponse SettleCardTransaction(string transactionId, decimal amount, string authorizationNumber,
            string creditCardNumber, string expMonth, string expYear);

        CardVoidResponse VoidTransaction(string transactionId);

        BankAccountResponse DebitBankAccount(BankAccountRequestInfo reqInfo);

        BankAccountResponse RefundBankAccount(BankAccountRequestInfo reqInfo);

        GatewayStatusResponse GetTransactionStatus(string transactionId);

        CardAuthResponse GetTokenNumber(CardAuthRequestInfo reqInfo);

        CardAuthResponse GetCreditCardNumber(CardAuthRequestInfo reqInfo);

        CardAuthResponse UpdateCCInfo(CardAuthRequestInfo reqInfo);

        CardAuthResponse RetriveCCInfo(CardAuthRequestInfo reqInfo);

    }
}
