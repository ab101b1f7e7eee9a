using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Summary description for Client.
	/// </summary>
	public class Client:innUtilBase
	{
		/// <summary>
		/// Stores the innClientID.
		/// </summary>
		private int innClientID = 0;
		/// <summary>
		/// Stores the distributionMethod.
		/// </summary>
		private int distributionMethod = -1;
		/// <summary>
		/// TokenProvider
		/// </summary>
		private string tokenProvider = innConstants.DefaultIDMinusOneString;		
		/// <summary>
		/// Stores instance of ClientQuries. 
		/// </summary>
		private ClientQuries clientQuries;
		/// <summary>
		/// Dataset to store Client Details
		/// </summary>
		private DataSet dsClientDetails;
		/// <summary>
		/// To track if the Tax is calculated by default.
		/// </summary>
		private bool isTaxDefaultInFolio = false;
		/// <summary>
		/// To track if the Tax is should be shown in folio.
		/// </summary>
		private bool showTaxInFolio = false;

		#region Public Properties

		/// <summary>
		/// Stores the Client's TokenProvider Id.
		/// </summary>
		
		public string TokenProvider
		{
			get
			{
				return this.tokenProvider;
			}
			set
			{
				this.tokenProvider = value;
			}
		}

		/// <summary>
		/// Stores the Client's Distribution Method
		/// </summary>
		public int DistributionMethod
		{
			get
			{
				return distributionMethod;
			}
			set
			{
				distributionMethod = value;
			}
		}

		/// <summary>
		/// Stores the ClientDetails in a DataSet.
		/// </summary>
		public DataSet ClientDetailsDS
		{
			get
			{
				return this.dsClientDetails;
			}
			set
			{
				this.dsClientDetails = value;
			}
		}

		/// <summary>
		/// Stores the ClientID.
		/// </summary>
		public int InnClientID
		{
			get
			{
				return this.innClientID;
			}
			set
			{
				this.innClientID = value;
			}
		}

		/// <summary>
		/// To detemine if the Tax is default Calculated.
		/// </summary>
		public bool IsTaxDefaultInFolio
		{
			get
			{
				return this.isTaxDefaultInFolio;
			}
			set
			{
				this.isTaxDefaultInFolio = value;
			}
		}
		/// <summary>
		/// To detemine if the Tax must be shown in folio.
		/// </summary>
		public bool ShowTaxInFolio
		{
			get
			{
				return this.showTaxInFolio;
			}
			set
			{
				this.showTaxInFolio = value;
			}
		}		
		#endregion Public Properties


		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Client"/> class with clientID
		/// </summary>
		/// <param name="pClientID">Client ID</param>
		/// <param name="connInnUtils">Database connecion</param>
		public Client(int pClientID, SqlConnection connInnUtils)
		{
				innClientID	= pClientID;
				this.ConnInnUtils	= connInnUtils;
				// A client ID of 0 skips loading from the database. The tax flags then stay false,
				// the distribution method stays -1 and the token provider keeps its default.
				if(innClientID != 0)
					{
					getClientDetails();
					fillClientPreferences();
					}
		}
		#endregion Constructors


		/// <summary>
		/// Gets clients details by client ID
		/// </summary>
		private void getClientDetails()
		{
			clientQuries		= new ClientQuries(ConnInnUtils);
			dsClientDetails	= clientQuries.getClientDetails(InnClientID);
			// The client details must return at least one row in the first table; otherwise
			// Rows[0] throws.
			this.IsTaxDefaultInFolio = Convert.ToBoolean(Utils.getValueForDataColumn(dsClientDetails.Tables[0].Rows[0]["chkTaxDefaultInFolio"]));
			this.ShowTaxInFolio = Convert.ToBoolean(Utils.getValueForDataColumn(dsClientDetails.Tables[0].Rows[0]["chkShowTaxInFolio"]));
		}

		/// <summary>
		/// Fill's client's preferences
		/// </summary>
		private void fillClientPreferences()
		{
			distributionMethod	= Convert.ToInt32(Utils.getValueForDataColumn(dsClientDetails.Tables[0].Rows[0]["defaultDistributionMethod"]));
			this.TokenProvider	= Utils.getValueForDataColumn(dsClientDetails.Tables[0].Rows[0]["defaultTokenProvider"]).ToString();
			// A stored distribution method of 0 is treated as unset and mapped to -1, the same as
			// the field's default.
			if(distributionMethod == 0)
			{
				distributionMethod	= -1;
			}
		}

		/// <summary>
		///		Gets the distribution ledger methods from db. 
		/// </summary>
		/// <returns>
		///		Datatable with the distribution ledger methods data
		/// </returns>
		public DataTable getClientDistributionMethods()
		{
			DataTable dtClientDistributionMethods = null;
			if(innClientID != 0)
			{
				clientQuries						= new ClientQuries(ConnInnUtils);
				dtClientDistributionMethods			= clientQuries.getClientDistributionMethods(innClientID);
				
			}
			else
			{
				// With no client ID, an empty table with the same two columns is returned instead
				// of null.
				createClientDistributionMethods(ref dtClientDistributionMethods);
			}
			return dtClientDistributionMethods;
		}

		/// <summary>
		/// Create's a Datatable with the distribution methods columns. 
		/// </summary>
		/// <param name="dtClientDistributionMethods"></param>
		private void createClientDistributionMethods(ref DataTable dtClientDistributionMethods)
		{
			dtClientDistributionMethods = new DataTable();
			dtClientDistributionMethods.Columns.Add(new DataColumn("ledgerAccountID", Type.GetType("System.Int32")));
			dtClientDistributionMethods.Columns.Add(new DataColumn("ledgerAccountName", Type.GetType("System.String")));
		}

		/// <summary>
		/// Get the Client Id based on the propertyID. 
		/// </summary>
		/// <param name="pPropertyId"></param>
		public int getClientIdByPropertyId(int pPropertyId)
		{

			clientQuries = new ClientQuries(ConnInnUtils);
			return clientQuries.getInnCenterClientIDByCRSPropertyId(pPropertyId);

		}

		/// <summary>
		/// Get the Client Token Provider based on the clientid and townid.
		/// </summary>
		/// <param name="pClientID">Client ID</param>
		/// <param name="pTownID">Town ID</param>
		/// <returns>the client token provider data.</returns>
		public DataTable getClientTokenProvider(int pClientID, int pTownID)
		{
			clientQuries = new ClientQuries(ConnInnUtils);
			return clientQuries.getClientTokenProvider(pClientID,pTownID);
		}
	}
}
