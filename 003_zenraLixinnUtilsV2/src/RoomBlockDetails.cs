using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Summary description for RoomRoomBlockDetails.
	/// </summary>
	public class RoomBlockDetails
	{
		#region Data Members

		private string roomBlockName;
		private string roomBlockDescription;
		private int roomBlockStatus;

		#endregion

		#region Properties

		/// <summary>
		/// It will be used to store Block Name.
		/// </summary>
		public string RoomBlockName
		{
			get{return roomBlockName;}
			set{roomBlockName = value;}
		}

		/// <summary>
		/// It will be used to store Block  Description
		/// </summary>
		public string RoomBlockDescription
		{
			get{return roomBlockDescription;}
			set{roomBlockDescription = value;}
		}

		/// <summary>
		/// It will be used to store Block Staus
		/// </summary>
		public int RoomBlockStatus
		{
			get{return roomBlockStatus;}
			set{roomBlockStatus = value;}
		}

		#endregion

		#region Constructors and Methods
		public RoomBlockDetails(){}

		#endregion

	}
}
