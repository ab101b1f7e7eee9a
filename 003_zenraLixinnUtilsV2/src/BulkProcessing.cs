using System;
using System.Collections;
using System.Data.SqlClient;
using System.Web;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	///  Provides the Bulk Processing actions.
	/// </summary>
	public class BulkProcessing:innUtilBase
	{
		/// <summary>
		/// Stores the Action Result.
		/// </summary>
		private Hashtable htActionPerformedResult = new Hashtable();
		/// <summary>
		/// Stores the Action Type.
		/// </summary>
		private int actionType = innConstants.DefaultIDMinusOne;
		/// <summary>
		/// Stores the Action Name.
		/// </summary>
		private string actionName = string.Empty;
		/// <summary>
		/// Stores the Action Query.
		/// </summary>
		private string actionQuery = string.Empty;
		/// <summary>
		/// Stores the Action Arrive Date
		/// </summary>
		private string actionArriveDate = string.Empty;
		/// <summary>
		/// Stores the Action Property Name
		/// </summary>
		private string actionPropertyName = string.Empty;
		/// <summary>
		/// Stores the Action Property Id.
		/// </summary>
		private string actionPropertyID = string.Empty;
		/// <summary>
		/// Stores the Cancel Auth.
		/// </summary>
		private string cancelPendingAuthorization = string.Empty;

		/// <summary>
		/// Stores the Res Status
		/// </summary>
		private string resStatus = 1.ToString();

		/// <summary>
		/// Stores the Batch start time.
		/// </summary>
		private DateTime batchProcessStartTime = DateTime.MinValue;

		/// <summary>
		/// Default Constructor
		/// </summary>
		public BulkProcessing()
		{
		}
		#region Public Properties

		/// <summary>
		/// Action Result.
		/// </summary>
		public Hashtable HtActionPerformedResult
		{
			get
			{
				// The getter replaces a null table with a new empty one, so reading the property
				// never returns null.
				if(htActionPerformedResult == null)
				{
					htActionPerformedResult	= new Hashtable();
				}
				return this.htActionPerformedResult;
			}
			set
			{
				this.htActionPerformedResult = value;
			}				
		}
		
		/// <summary>
		/// Action Type
		/// </summary>
		public int ActionType
		{
			get
			{
				return this.actionType;
			}
			set
			{
				this.actionType = value;
			}				
		}

		/// <summary>
		/// Action Name
		/// </summary>
		public string ActionName
		{
			get
			{
				return this.actionName;
			}
			set
			{
				this.actionName = value;
			}				
		}

		/// <summary>
		/// Action Query
		/// </summary>
		public string ActionQuery
		{
			get
			{
				return this.actionQuery;
			}
			set
			{
				this.actionQuery = value;
			}				
		}

		/// <summary>
		/// Action Arrive Date
		/// </summary>
		public string ActionArriveDate
		{
			get
			{
				return this.actionArriveDate;
			}
			set
			{
				this.actionArriveDate = value;
			}				
		}

		/// <summary>
		/// Action Property Name
		/// </summary>
		public string ActionPropertyName
		{
			get
			{
				return this.actionPropertyName;
			}
			set
			{
				this.actionPropertyName = value;
			}				
		}

		/// <summary>
		/// Action Property ID
		/// </summary>
		public string ActionPropertyID
		{
			get
			{
				return this.actionPropertyID;
			}
			set
			{
				this.actionPropertyID = value;
			}				
		}

		/// <summary>
		/// Cancel Pending Authorization
		/// </summary>
		public string CancelPendingAuthorization
		{
			get
			{
				return this.cancelPendingAuthorization;
			}
			set
			{
				this.cancelPendingAuthorization = value;
			}
		}

		/// <summary>
		/// Res Status
		/// </summary>
		public string ResStatus
		{
			get
			{
				return this.resStatus;
			}
			set
			{
				this.resStatus = value;
			}
		}

		/// <summary>
		/// Batch Process Start Time
		/// </summary>
		public DateTime BatchProcessStartTime
		{
			get
			{
				return this.batchProcessStartTime;
			}
			set
			{
				this.batchProcessStartTime = value;
			}
		}
		#endregion Public Properties
		
	}
}
