using System;

namespace zenraLix.PaymentProcessing {
	/// <summary>
	/// Structure where the results of a CVV2 check are stored
	/// </summary>
	[Serializable()]
	public class Cvv2Result {
		/// <summary>
		/// Left at the enum's zero value when the parameterless constructor is used.
		/// </summary>
		private Cvv2ResultCode _code;

		/// <summary>
		/// Constructs an empty Cvv2Result structure
		/// </summary>
	public Cvv2Result() {
		}

		/// <summary>
		/// Constructs a Cvv2Result structure and initializes the object and results using passed-in values
		/// </summary>
		/// <param name="code"></param>
		public Cvv2Result( Cvv2ResultCode code ) {
			_code = code;
		}

		/// <summary>
		/// The numeric CVV2 result code returned by the external gateway.
		/// </summary>
		public Cvv2ResultCode Code { get { return _code; } set { _code = value; } }

		/// <summary>
		/// Returns a canned description of the CVV2 result
		/// </summary>
		public string Cvv2ResultDescription
		{
			get
			{
                // The cast is redundant because Code is already Cvv2ResultCode; any value outside
                // the listed cases falls to the empty default.
                switch ((Cvv2ResultCode)Code)
                {
                    case Cvv2ResultCode.M:
                        return "CVV2 Match";
                    case Cvv2ResultCode.N:
                        return "CVV2 No Match";
                    case Cvv2ResultCode.P:
                        return "Not Processed";
                    case Cvv2ResultCode.S:
                        return "Issuer indicates that CVV2 data should be present on the card, but the merchant has indicated data present on the card";
                    case Cvv2ResultCode.U:
                        return "Issuer has not certified for CVV2 or Issuer has not provided Visa with the CVV2 encryption keys";
                    case Cvv2ResultCode.E:
                        return "Wrong or No CVV2 number was entered";
                    case Cvv2ResultCode.X:
                        return "Service Provider did not respond";
                    case Cvv2ResultCode.Empty:
                        return "";
                    default:
                        return "";
                }
			}
		}
	}
}
