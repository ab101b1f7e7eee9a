using System.Data.SqlClient;
using System.Web;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Summary description for BillingInformation.
	/// </summary>
	public class BillingInformation:innUtilBase
	{
		/// <summary>
		/// FirstName
		/// </summary>
		private string firstName = string.Empty;
		/// <summary>
		/// LastName
		/// </summary>
		private string lastName = string.Empty;
		/// <summary>
		/// PhoneAreaCode
		/// </summary>
		private string phoneAreaCode = string.Empty;
		/// <summary>
		/// PhoneNumber
		/// </summary>
		private string phoneNumber = string.Empty;
		/// <summary>
		/// PhoneExtention
		/// </summary>
		private string phoneExtention = string.Empty;
		/// <summary>
		/// AltPhoneAreaCode
		/// </summary>
		private string altPhoneAreaCode = string.Empty;
		/// <summary>
		/// AltPhoneNumber
		/// </summary>
		private string altPhoneNumber = string.Empty;
		/// <summary>
		/// AltPhoneExtention
		/// </summary>
		private string altPhoneExtention = string.Empty;
		/// <summary>
		/// FaxAreaCode
		/// </summary>
		private string faxAreaCode = string.Empty;
		/// <summary>
		/// FaxNumber
		/// </summary>
		private string faxNumber = string.Empty;
		/// <summary>
		/// FaxExtention
		/// </summary>
		private string faxExtention = string.Empty;
		/// <summary>
		/// Email
		/// </summary>
		private string email = string.Empty;
		/// <summary>
		/// Address1
		/// </summary>
		private string address1 = string.Empty;
		/// <summary>
		/// Address2
		/// </summary>
		private string address2 = string.Empty;
		/// <summary>
		/// Address3
		/// </summary>
		private string address3 = string.Empty;
		/// <summary>
		/// City
		/// </summary>
		private string city = string.Empty;
		/// <summary>
		/// CountryID
		/// </summary>
		private string countryID = 1.ToString();
		/// <summary>
		/// TerritoryId
		/// </summary>
		private string territoryId = string.Empty;
		/// <summary>
		/// PostalCode
		/// </summary>
		private string postalCode = string.Empty;
		/// <summary>
		/// Alt Phone Country code
		/// </summary>
		private string altPhonecountryCode = string.Empty;
		/// <summary>
		/// Phone Country code
		/// </summary>
		private string phoneCountryCode = string.Empty;
		/// <summary>
		/// Fax Country code
		/// </summary>
		private string faxCountryCode = string.Empty;
		/// <summary>
		/// Salutation
		/// </summary>
		private string salutation = string.Empty;

		/// <summary>
		/// Default Constructor
		/// </summary>
		public BillingInformation()
		{
		}
		
		/// <summary>
		/// Constructor for initializing billing information object with the parameter values.
		/// </summary>
		/// <param name="billingFirstName"></param>
		/// <param name="billingLastName"></param>
		/// <param name="billingphoneAreaCode"></param>
		/// <param name="billingphoneNumber"></param>
		/// <param name="billingphoneExtention"></param>
		/// <param name="billingaltPhoneAreaCode"></param>
		/// <param name="billingaltPhoneNumber"></param>
		/// <param name="billingaltPhoneExtention"></param>
		/// <param name="billingfaxAreaCode"></param>
		/// <param name="billingfaxNumber"></param>
		/// <param name="billingfaxExtention"></param>
		/// <param name="billingEmail"></param>
		/// <param name="billingAddress1"></param>
		/// <param name="billingAddress2"></param>
		/// <param name="billingAddress3"></param>
		/// <param name="billingCity"></param>
		/// <param name="billingCountryID"></param>
		/// <param name="billingTerritoryId"></param>
		/// <param name="billingPostalCode"></param>
		/// <param name="billingaltPhonecountryCode"></param>
		/// <param name="billingphoneCountryCode"></param>
		/// <param name="billingfaxCountryCode"></param>
		/// <param name="billingSalutation"></param>
		public BillingInformation(string billingFirstName,
								string billingLastName,
								string billingphoneAreaCode,
								string billingphoneNumber,
								string billingphoneExtention,
								string billingaltPhoneAreaCode,
								string billingaltPhoneNumber,
								string billingaltPhoneExtention,
								string billingfaxAreaCode,
								string billingfaxNumber,
								string billingfaxExtention,
								string billingEmail,
								string billingAddress1,
								string billingAddress2,
								string billingAddress3,
								string billingCity,
								string billingCountryID,
								string billingTerritoryId,
								string billingPostalCode,
								string billingaltPhonecountryCode,
								string billingphoneCountryCode,
								string billingfaxCountryCode,
								string billingSalutation)
		{
			// The first full constructor sets all 23 fields, area codes included.
			firstName			= billingFirstName;
			lastName			= billingLastName;
			phoneAreaCode		= billingphoneAreaCode;
			phoneNumber			= billingphoneNumber;
			phoneExtention		= billingphoneExtention;
			altPhoneAreaCode	= billingaltPhoneAreaCode;
			altPhoneNumber		= billingaltPhoneNumber;
			altPhoneExtention	= billingaltPhoneExtention;
			faxAreaCode			= billingfaxAreaCode;
			faxNumber			= billingfaxNumber;
			faxExtention		= billingfaxExtention;
			email				= billingEmail;
			address1			= billingAddress1;
			address2			= billingAddress2;
			address3			= billingAddress3;
			city				= billingCity;
			countryID			= billingCountryID;
			territoryId			= billingTerritoryId;
			postalCode			= billingPostalCode;
			altPhonecountryCode = billingaltPhonecountryCode;
			phoneCountryCode	= billingphoneCountryCode;
			faxCountryCode		= billingfaxCountryCode;
			salutation			= billingSalutation;
			}

		/// <summary>
		/// Constructor for initializing billing information object with the parameter values.
		/// </summary>
		/// <param name="billingFirstName"></param>
		/// <param name="billingLastName"></param>
		/// <param name="billingphoneNumber"></param>
		/// <param name="billingphoneExtention"></param>
		/// <param name="billingaltPhoneNumber"></param>
		/// <param name="billingaltPhoneExtention"></param>
		/// <param name="billingfaxNumber"></param>
		/// <param name="billingfaxExtention"></param>
		/// <param name="billingEmail"></param>
		/// <param name="billingAddress1"></param>
		/// <param name="billingAddress2"></param>
		/// <param name="billingAddress3"></param>
		/// <param name="billingCity"></param>
		/// <param name="billingCountryID"></param>
		/// <param name="billingTerritoryId"></param>
		/// <param name="billingPostalCode"></param>
		/// <param name="billingaltPhonecountryCode"></param>
		/// <param name="billingphoneCountryCode"></param>
		/// <param name="billingfaxCountryCode"></param>
		/// <param name="billingSalutation"></param>
		public BillingInformation(string billingFirstName,
			string billingLastName,					
			string billingphoneNumber,
			string billingphoneExtention,			
			string billingaltPhoneNumber,
			string billingaltPhoneExtention,			
			string billingfaxNumber,
			string billingfaxExtention,
			string billingEmail,
			string billingAddress1,
			string billingAddress2,
			string billingAddress3,
			string billingCity,
			string billingCountryID,
			string billingTerritoryId,
			string billingPostalCode,
			string billingaltPhonecountryCode,
			string billingphoneCountryCode,
			string billingfaxCountryCode,
			string billingSalutation)
		{
			// This overload leaves the three area codes as empty strings, because it takes no
			// parameters for them.
			firstName			= billingFirstName;
			lastName			= billingLastName;			
			phoneNumber			= billingphoneNumber;
			phoneExtention		= billingphoneExtention;			
			altPhoneNumber		= billingaltPhoneNumber;
			altPhoneExtention	= billingaltPhoneExtention;			
			faxNumber			= billingfaxNumber;
			faxExtention		= billingfaxExtention;
			email				= billingEmail;
			address1			= billingAddress1;
			address2			= billingAddress2;
			address3			= billingAddress3;
			city				= billingCity;
			countryID			= billingCountryID;
			territoryId			= billingTerritoryId;
			postalCode			= billingPostalCode;
			altPhonecountryCode = billingaltPhonecountryCode;
			phoneCountryCode	= billingphoneCountryCode;
			faxCountryCode		= billingfaxCountryCode;
			salutation			= billingSalutation;
		}

		#region Public Properties
		/// <summary>
		/// FirstName
		/// </summary>
		public string FirstName
		{
			get
			{
				return this.firstName;
			}
			set
			{
				this.firstName = value;
			}				
		}

		/// <summary>
		/// LastName
		/// </summary>
		public string LastName
		{
			get
			{
				return this.lastName;
			}
			set
			{
				this.lastName = value;
			}				
		}

		/// <summary>
		/// PhoneAreaCode
		/// </summary>
		public string PhoneAreaCode
		{
			get
			{
				return this.phoneAreaCode;
			}
			set
			{
				this.phoneAreaCode = value;
			}				
		}

		/// <summary>
		/// PhoneNumber
		/// </summary>
		public string PhoneNumber
		{
			get
			{
				return this.phoneNumber;
			}
			set
			{
				this.phoneNumber = value;
			}				
		}
		/// <summary>
		/// PhoneExtention
		/// </summary>
		public string PhoneExtention
		{
			get
			{
				return this.phoneExtention;
			}
			set
			{
				this.phoneExtention = value;
			}				
		}

		/// <summary>
		/// AltPhoneAreaCode
		/// </summary>
		public string AltPhoneAreaCode
		{
			get
			{
				return this.altPhoneAreaCode;
			}
			set
			{
				this.altPhoneAreaCode = value;
			}				
		}		

		/// <summary>
		/// AltPhoneNumber
		/// </summary>
		public string AltPhoneNumber
		{
			get
			{
				return this.altPhoneNumber;
			}
			set
			{
				this.altPhoneNumber = value;
			}				
		}

		/// <summary>
		/// AltPhoneExtention
		/// </summary>
		public string AltPhoneExtention
		{
			get
			{
				return this.altPhoneExtention;
			}
			set
			{
				this.altPhoneExtention = value;
			}				
		}

		/// <summary>
		/// FaxAreaCode
		/// </summary>
		public string FaxAreaCode
		{
			get
			{
				return this.faxAreaCode;
			}
			set
			{
				this.faxAreaCode = value;
			}
		}

		/// <summary>
		/// FaxNumber
		/// </summary>
		public string FaxNumber
		{
			get
			{
				return this.faxNumber;
			}
			set
			{
				this.faxNumber = value;
			}				
		}

		/// <summary>
		/// FaxExtention
		/// </summary>
		public string FaxExtention
		{
			get
			{
				return this.faxExtention;
			}
			set
			{
				this.faxExtention = value;
			}				
		}

		/// <summary>
		/// Email
		/// </summary>
		public string Email
		{
			get
			{
				return this.email;
			}
			set
			{
				this.email = value;
			}				
		}

		/// <summary>
		/// Address1
		/// </summary>
		public string Address1
		{
			get
			{
				return this.address1;
			}
			set
			{
				this.address1 = value;
			}				
		}

		/// <summary>
		/// Address2
		/// </summary>
		public string Address2
		{
			get
			{
				return this.address2;
			}
			set
			{
				this.address2 = value;
			}
		}		

		/// <summary>
		/// Address3
		/// </summary>
		public string Address3
		{
			get
			{
				return this.address3;
			}
			set
			{
				this.address3 = value;
			}
		}

		/// <summary>
		/// City
		/// </summary>
		public string City
		{
			get
			{
				return this.city;
			}
			set
			{
				this.city = value;
			}
		}

		/// <summary>
		/// TerritoryId
		/// </summary>
		public string TerritoryId
		{
			get
			{
				return this.territoryId;
			}
			set
			{
				this.territoryId = value;
			}
		}

		/// <summary>
		/// CountryID
		/// </summary>
		public string CountryID
		{
			get
			{
				return this.countryID;
			}
			set
			{
				this.countryID = value;
			}				
		}

		/// <summary>
		/// FaxCountryCode
		/// </summary>
		public string FaxCountryCode
		{
			get
			{
				return this.faxCountryCode;
			}
			set
			{
				this.faxCountryCode = value;
			}
		}

		/// <summary>
		/// PhoneCountryCode
		/// </summary>
		public string PhoneCountryCode
		{
			get
			{
				return this.phoneCountryCode;
			}
			set
			{
				this.phoneCountryCode = value;
			}
		}

		/// <summary>
		/// AltPhonecountryCode
		/// </summary>
		public string AltPhonecountryCode
		{
			get
			{
				return this.altPhonecountryCode;
			}
			set
			{
				this.altPhonecountryCode = value;
			}
		}		

		/// <summary>
		/// PostalCode
		/// </summary>
		public string PostalCode
		{
			get
			{
				return this.postalCode;
			}
			set
			{
				this.postalCode = value;
			}
		}

		/// <summary>
		/// Salutation
		/// </summary>
		public string Salutation
		{
			get
			{
				return this.salutation;
			}
			set
			{
				this.salutation = value;
			}				
		}		

		#endregion Public Properties

	}
}
