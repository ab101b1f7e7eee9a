/*
 * Holds the outcome of an address verification check as a single AvsResultCode and turns that code
 * into fixed descriptive text on demand. The code is set either by the constructor or by the Code
 * setter. The description is recomputed on each read from the current value, so changing Code
 * later changes the text too. The class is marked Serializable, so instances can be carried
 * through .NET binary serialization along with the code field.
 */
using System;

namespace zenraLix.PaymentProcessing {
    /// <summary>
    /// Structure where the results of an AVS check are stored
    /// </summary>
    [Serializable]
    public class AvsResult {
        /// <summary>
        /// The only state of the object. The parameterless constructor leaves it at the enum's
        /// default value, and the description reflects whichever member that turns out to be.
        /// </summary>
        private AvsResultCode _code;

        /// <summary>
        /// Constructs an empty AvsResult structure
        /// </summary>
        public AvsResult() {
        }

        /// <summary>
        /// Constructs an AvsResult structure and initializes the object and results using passed-in values
        /// </summary>
        /// <param name="code"></param>
        public AvsResult(AvsResultCode code) {
            // The constructor stores the code as given, with no check; any enum value, including
            // one outside the cases below, is accepted.
            _code = code;
        }

        /// <summary>
        /// The numeric AVS result code returned by the external gateway.
        /// </summary>
        public AvsResultCode Code { get { return _code; } set { _code = value; } }

        /// <summary>
        /// Gets a canned description of the AVS result
        /// </summary>
        public string AvsStatusDescription
        {
            // Nothing is cached: each read switches on the current Code, so the text always
            // matches the latest value assigned.
            get
            {
                // The switch maps each listed code to one fixed string. For example, a response
                // mapped to AvsResultCode.Y yields the 5-digit ZIP text below.
                switch (Code)
                {
                    case AvsResultCode.X:
                        return "Match - Street address and 9-digit ZIP code both match";
                    case AvsResultCode.Y:
                        return "Match - Street address and 5-digit ZIP code both match";
                    case AvsResultCode.A:
                        return "Partial Match - Street address matches, but both 5-digit and 9-digit ZIP Code do not match";
                    case AvsResultCode.W:
                        return "Partial Match - Street address does not match, but 9-digit ZIP code matches";
                    case AvsResultCode.Z:
                        return "Partial Match - Street address does not match, but 5-digit ZIP code matches";
                    case AvsResultCode.N:
                        return "No Match - Street address, 5-digit ZIP code, and 9-digit ZIP code all do not match";
                    case AvsResultCode.U:
                        return "System Unavailable - Address information unavailable. Returned if non-US. AVS is not available or if the AVS in a U.S. bank is not functioning properly.";
                    case AvsResultCode.R:
                        return "System Unavailable Retry - Issuer's System Unavailable or Timed Out.";
                    case AvsResultCode.E:
                        return "Invalid - AVS data is invalid";
                    case AvsResultCode.S:
                        return "Not Supported - U.S. issuing bank does not support AVS";
                    // D and M both return exactly the same text, so callers cannot tell these two
                    // codes apart from the description alone.
                    case AvsResultCode.D:
                        return "Street address and postal code match";
                    case AvsResultCode.M:
                        return "Street address and postal code match";
                    case AvsResultCode.B:
                        return "Street address match. Postal code not verified because of incompatible formats";
                    case AvsResultCode.P:
                        return "Postal code match. Street address not verified because of incompatible formats";
                    case AvsResultCode.C:
                        return "Street address and postal code could not be verified due to incompatible formats";
                    case AvsResultCode.G:
                        return "Issuer unavailable or AVS not supported (non-US Issuer)";
                    case AvsResultCode.I:
                        return "Address information not verified for international transaction";
                    // The Empty code gives an empty string rather than a message, so an empty
                    // description means either no code or an unlisted one.
                    case AvsResultCode.Empty:
                        return "";
                    // Any value not named above, including a numeric value cast into the enum,
                    // also falls back to an empty string instead of throwing.
                    default:
                        return "";
                }
            }
        }
    }
}
