namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Card payment details of a folio, folio item, account or reservation: the card, its holder
	/// and billing address, and the gateway token that stands for the card number once it is
	/// stored.
	/// </summary>
	public class PaymentInfo
	{
		public string NameOnCard = string.Empty;
		public string CreditCardNo = string.Empty;
		public string ExpDate = string.Empty;
		public string CVV = string.Empty;
		public string Address1 = string.Empty;
		public string Address2 = string.Empty;
		public string City = string.Empty;
		public string State = string.Empty;
		public string PostalCode = string.Empty;
		public bool IsKeyedIn;
		public string TrackData = string.Empty;
		public string PaymentTypeID = string.Empty;
		public int TransactionType = innConstants.DefaultIDMinusOne;
		public string CCTokenNo = string.Empty;
		public string CCLast4Digits = string.Empty;
		/// <summary>
		/// The card number as it was loaded; a different CreditCardNo means a new card, whose token
		/// must be fetched again.
		/// </summary>
		public string OldCreditCard = string.Empty;

		public PaymentInfo()
		{
		}

		public PaymentInfo(string nameOnCard, string creditCardNo, string expDate, string cvv, string address1, string address2,
			string city, string state, string postalCode, bool isKeyedIn, string trackData, string paymentTypeID, int transactionType,
			string ccTokenNo, string ccLast4Digits)
		{
			NameOnCard = nameOnCard;
			CreditCardNo = OldCreditCard = creditCardNo;
			ExpDate = expDate;
			CVV = cvv;
			Address1 = address1;
			Address2 = address2;
			City = city;
			State = state;
			PostalCode = postalCode;
			IsKeyedIn = isKeyedIn;
			TrackData = trackData;
			PaymentTypeID = paymentTypeID;
			TransactionType = transactionType;
			CCTokenNo = ccTokenNo;
			CCLast4Digits = ccLast4Digits;
		}
	}
}
