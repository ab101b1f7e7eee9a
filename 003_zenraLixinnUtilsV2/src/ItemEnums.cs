namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Transaction status IDs of folio items as FolioItem sets them; numbered as
	/// innConstants.TransactionStatusValues, with the streamlined (reversing) line after those.
	/// </summary>
	public enum folioItemStatus
	{
		void1 = innConstants.TransactionStatusValues.Void,
		streamlined = 11
	}

	/// <summary>
	/// Transaction status IDs a summary leaves out of its totals.
	/// </summary>
	public class enumTransactionStatus
	{
		public const int Pending = (int)innConstants.TransactionStatusValues.Pending;
		public const int Voided = (int)innConstants.TransactionStatusValues.Void;
		public const int Split = 12;
		public const int VoidSplit = 13;
	}

	/// <summary>
	/// Ledger account types a summary totals, numbered as innConstants.ledgerAccountType.
	/// </summary>
	public class enumLedgerAccountType
	{
		public const int Incidental = (int)innConstants.ledgerAccountType.Incidental;
		public const int RoomCharge = (int)innConstants.ledgerAccountType.RoomCharge;
		public const int Payment = (int)innConstants.ledgerAccountType.PaymentMethod;
		public const int Tax = (int)innConstants.ledgerAccountType.Tax;
		public const int ServiceCharge = (int)innConstants.ledgerAccountType.ServiceFee;
		public const int ProcFee = (int)innConstants.ledgerAccountType.Fee;
		public const int Package = (int)innConstants.ledgerAccountType.PackageType;
		public const int NoShowFees = 17;
		public const int RoomCredit = 18;
		public const int Surcharge = 19;
	}

	public enum ledgerAccountType
	{
		incidentalCharges = innConstants.ledgerAccountType.Incidental,
		taxCategory = innConstants.ledgerAccountType.Tax
	}

	/// <summary>
	/// What a folio item's referenceId points at.
	/// </summary>
	public enum referenceType
	{
		taxItem = innConstants.ReferenceTypes.Tax,
		subItem = 13,
		Note = 14
	}

	public enum folioType
	{
		gdsmaster = 8
	}

	public enum ResStatus
	{
		noshow = innConstants.ReservationStatus.NoShow
	}

	/// <summary>
	/// Folio types an account summary treats apart; FolioClass.FolioType is an int.
	/// </summary>
	public class ReservationFolioType
	{
		public const int Buyout = 9;
	}

	public class AccountType
	{
		public enum AccountTypeItem
		{
			Travel_Agent_Commission = innConstants.AccountTypes.TravelAgent
		}
	}
}
