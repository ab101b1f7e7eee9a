using System;
using System.Data;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using System.Xml;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Shared helpers: value and text checks, rounding, list filling, and the small look-ups that
	/// many classes make through stored procedures on the caller's connection.
	/// </summary>
	public partial class Utils
	{
		/// <summary>
		/// Days ahead of today that availability is sent for.
		/// </summary>
		public static int SendAvailabilityDays = 365;

		private SqlConnection connInnUtils;

		/// <summary>
		/// Look-ups on the innCenter database of the application's settings.
		/// </summary>
		public Utils() : this(new SqlConnection(Global.strDBinnCenter))
		{
		}

		public Utils(SqlConnection pConnInnUtils)
		{
			connInnUtils = pConnInnUtils;
		}

		#region values and text

		/// <summary>
		/// A DBNull cell reads as null, which Convert turns into 0, false, MinValue or "".
		/// </summary>
		public static object getValueForDataColumn(object value)
		{
			return value == DBNull.Value ? null : value;
		}

		/// <summary>
		/// Rounds an amount to cents, halves away from zero.
		/// </summary>
		public static double getRoundValue(double value)
		{
			return Math.Round(value, 2, MidpointRounding.AwayFromZero);
		}

		public static bool IsStringEmptyOrNull(string value)
		{
			return value == null || value.Trim() == string.Empty;
		}

		/// <summary>
		/// True when the text holds digits only; an empty text holds no other character.
		/// </summary>
		public static bool onlyNumbers(string value)
		{
			return value != null && Regex.IsMatch(value, @"^\d*$");
		}

		/// <summary>
		/// A card number: 13 to 19 digits passing the Luhn check. A token or a masked number is not.
		/// </summary>
		public static bool isValidCreditCard(string cardNo)
		{
			if (cardNo == null || !Regex.IsMatch(cardNo, @"^\d{13,19}$"))
				return false;
			int sum = 0;
			for (int i = 0; i < cardNo.Length; i++)
			{
				int digit = cardNo[cardNo.Length - 1 - i] - '0';
				if (i % 2 == 1)
				{
					digit *= 2;
					if (digit > 9)
						digit -= 9;
				}
				sum += digit;
			}
			return sum % 10 == 0;
		}

		/// <summary>
		/// Collapses a run of the same separator into one, e.g. "555--1234" gives "555-1234".
		/// </summary>
		public static string ReplaceRepeatedSpecialCharacter(string value)
		{
			return value == null ? null : Regex.Replace(value, @"([^\w\s])\1+", "$1");
		}

		/// <summary>
		/// Keeps letters and digits only.
		/// </summary>
		public static string ReplaceAllSpecialChar(string value)
		{
			return value == null ? null : Regex.Replace(value, @"[^A-Za-z0-9]", string.Empty);
		}

		public static bool IsEmptyDataTable(DataTable dt)
		{
			return dt == null || dt.Rows.Count == 0;
		}

		public static bool IsEmptyDataSet(DataSet ds)
		{
			return ds == null || ds.Tables.Count == 0 || IsEmptyDataTable(ds.Tables[0]);
		}

		/// <summary>
		/// A message that does not parse is logged against the connection and refused.
		/// </summary>
		public static bool IsValidXML(string xml, SqlConnection conn)
		{
			try
			{
				new XmlDocument { XmlResolver = null }.LoadXml(xml);
				return true;
			}
			catch (Exception ex)
			{
				Log.error(ex, conn);
				return false;
			}
		}

		public static void InsertItemIntoDropDown(DropDownList drp, string text, string value, int index)
		{
			drp.Items.Insert(index, new ListItem(text, value ?? string.Empty));
		}

		#endregion

		#region look-ups

		public static DataSet get_ClientDetails(int clientID, SqlConnection conn)
		{
			return new ClientQuries(conn).getClientDetails(clientID);
		}

		public static DataSet GetPropertyDetails(int propertyID, SqlConnection conn)
		{
			SqlParameter[] arParms = new SqlParameter[1];
			arParms[0] = new SqlParameter("@PropertyID", SqlDbType.Int);
			arParms[0].Value = propertyID;
			return SqlHelper.ExecuteDataset(conn, CommandType.StoredProcedure, "get_property_detail", arParms);
		}

		/// <summary>
		/// Fills the list with the properties of the client and town the user may see, and puts
		/// insertItem first when one is given.
		/// </summary>
		public static void FillPropertyListWithInsertItem(DropDownList drp, int clientID, int townID, int userID, SqlConnection conn, string insertItem)
		{
			SqlParameter[] arParms = new SqlParameter[3];
			arParms[0] = new SqlParameter("@clientID", SqlDbType.Int);
			arParms[0].Value = clientID;
			arParms[1] = new SqlParameter("@townID", SqlDbType.Int);
			arParms[1].Value = townID;
			arParms[2] = new SqlParameter("@userID", SqlDbType.Int);
			arParms[2].Value = userID;
			drp.DataSource = SqlHelper.ExecuteDataset(conn, CommandType.StoredProcedure, "get_property_list_byUser", arParms).Tables[0];
			drp.DataTextField = "propertyName";
			drp.DataValueField = "propertyID";
			drp.DataBind();
			if (!IsStringEmptyOrNull(insertItem))
				InsertItemIntoDropDown(drp, insertItem, innConstants.DefaultIDMinusOneString, 0);
		}

		/// <summary>
		/// The ledger account's row, or null when the property has no such account.
		/// </summary>
		public static DataRow GetLedgerAccountDetailByID(int ledgerAccountID, int propertyID, SqlConnection conn)
		{
			SqlParameter[] arParms = new SqlParameter[2];
			arParms[0] = new SqlParameter("@ledgerAccountID", SqlDbType.Int);
			arParms[0].Value = ledgerAccountID;
			arParms[1] = new SqlParameter("@propertyID", SqlDbType.Int);
			arParms[1].Value = propertyID;
			DataSet ds = SqlHelper.ExecuteDataset(conn, CommandType.StoredProcedure, "get_ledgerAccount_detailByID", arParms);
			return IsEmptyDataSet(ds) ? null : ds.Tables[0].Rows[0];
		}

		/// <summary>
		/// The account of a property with the given account number, or -1.
		/// </summary>
		public static int GetAccountIDBasedonAccountNO(string accountNo, int propertyID, SqlConnection conn)
		{
			SqlParameter[] arParms = new SqlParameter[2];
			arParms[0] = new SqlParameter("@accountNo", SqlDbType.NVarChar);
			arParms[0].Value = accountNo;
			arParms[1] = new SqlParameter("@propertyID", SqlDbType.Int);
			arParms[1].Value = propertyID;
			return ToID(SqlHelper.ExecuteScalar(conn, CommandType.StoredProcedure, "get_accountID_byAccountNo", arParms));
		}

		/// <summary>
		/// The room an interface's room number maps to at the property; the number itself when
		/// it has no mapping.
		/// </summary>
		public static object GetInterfaceMappingRoomID(int propertyID, string roomNo, SqlConnection conn)
		{
			SqlParameter[] arParms = new SqlParameter[2];
			arParms[0] = new SqlParameter("@propertyID", SqlDbType.Int);
			arParms[0].Value = propertyID;
			arParms[1] = new SqlParameter("@roomNo", SqlDbType.NVarChar);
			arParms[1].Value = roomNo;
			object roomID = SqlHelper.ExecuteScalar(conn, CommandType.StoredProcedure, "get_interfaceMapping_roomID", arParms);
			return roomID == null || roomID == DBNull.Value ? roomNo : roomID;
		}

		/// <summary>
		/// The caption a device interface's code (terminal, meal period, revenue code) maps to at
		/// the property, or an empty string.
		/// </summary>
		public static string GetInterfaceEventMappingValue(int propertyID, int referenceValue, int sysReferenceTypeID, int deviceInterfaceID, SqlConnection conn)
		{
			SqlParameter[] arParms = new SqlParameter[4];
			arParms[0] = new SqlParameter("@propertyID", SqlDbType.Int);
			arParms[0].Value = propertyID;
			arParms[1] = new SqlParameter("@referenceValue", SqlDbType.Int);
			arParms[1].Value = referenceValue;
			arParms[2] = new SqlParameter("@sysReferenceTypeID", SqlDbType.Int);
			arParms[2].Value = sysReferenceTypeID;
			arParms[3] = new SqlParameter("@deviceInterfaceID", SqlDbType.Int);
			arParms[3].Value = deviceInterfaceID;
			return Convert.ToString(getValueForDataColumn(SqlHelper.ExecuteScalar(conn, CommandType.StoredProcedure, "get_interfaceEventMapping_value", arParms)));
		}

		/// <summary>
		/// The master folio of an account, or -1.
		/// </summary>
		public static int GetfolioIDForAssociatedAccount(int accountID, SqlConnection conn)
		{
			SqlParameter[] arParms = new SqlParameter[1];
			arParms[0] = new SqlParameter("@accountID", SqlDbType.Int);
			arParms[0].Value = accountID;
			return ToID(SqlHelper.ExecuteScalar(conn, CommandType.StoredProcedure, "get_folioID_byAccountID", arParms));
		}

		/// <summary>
		/// The master folio of a reservation, or -1.
		/// </summary>
		public static int GetfolioIDForAssociatedReservation(int reservationID, SqlConnection conn)
		{
			SqlParameter[] arParms = new SqlParameter[1];
			arParms[0] = new SqlParameter("@reservationID", SqlDbType.Int);
			arParms[0].Value = reservationID;
			return ToID(SqlHelper.ExecuteScalar(conn, CommandType.StoredProcedure, "get_folioID_byReservationID", arParms));
		}

		/// <summary>
		/// Table 0, row 0, column 1: the first date of the property that is not locked yet.
		/// </summary>
		public static DataSet getInitialLockDate(int propertyID, SqlConnection conn)
		{
			SqlParameter[] arParms = new SqlParameter[1];
			arParms[0] = new SqlParameter("@propertyID", SqlDbType.Int);
			arParms[0].Value = propertyID;
			return SqlHelper.ExecuteDataset(conn, CommandType.StoredProcedure, "get_initialLockDate", arParms);
		}

		/// <summary>
		/// Countries (table 0), states (table 1) and currencies (table 2, with currencyID,
		/// currencyAbbr and CurrencyCode, the symbol's character codes).
		/// </summary>
		public DataSet getcountryStatesList()
		{
			return SqlHelper.ExecuteDataset(connInnUtils, CommandType.StoredProcedure, "get_country_states_list");
		}

		/// <summary>
		/// Whether a feature toggle is on for the client (and property, or every property with -1).
		/// </summary>
		public bool IsToggleEnabled(int clientID, int propertyID, string toggleName)
		{
			SqlParameter[] arParms = new SqlParameter[3];
			arParms[0] = new SqlParameter("@clientID", SqlDbType.Int);
			arParms[0].Value = clientID;
			arParms[1] = new SqlParameter("@propertyID", SqlDbType.Int);
			arParms[1].Value = propertyID;
			arParms[2] = new SqlParameter("@toggleName", SqlDbType.NVarChar);
			arParms[2].Value = toggleName;
			return Convert.ToBoolean(getValueForDataColumn(SqlHelper.ExecuteScalar(connInnUtils, CommandType.StoredProcedure, "get_featureToggle_status", arParms)));
		}

		/// <summary>
		/// Empty when the property's business date is open for postings on that date, else the
		/// reason it is not.
		/// </summary>
		public string checkLockStatus(string date, int propertyID)
		{
			if (new FolioQueries(connInnUtils).chkDateLocked(Convert.ToDateTime(date), propertyID) == 0)
				return string.Empty;
			return "The date " + date + " is locked.";
		}

		private static int ToID(object value)
		{
			return value == null || value == DBNull.Value ? innConstants.DefaultIDMinusOne : Convert.ToInt32(value);
		}

		#endregion

		#region devices and mail

		/// <summary>
		/// Puts a device message that could not be delivered on the local error queue that the
		/// device interfaces read again (innConstants.pbxQueueName), and logs how that went.
		/// </summary>
		public static void SendMessageToQueue(string body, string label, SqlConnection conn)
		{
			Log.error("SendMessageToQueue " + label + ": " + PBXReservation.Add2ErrorQueue(body, label, innConstants.pbxQueueName), conn);
		}

		/// <summary>
		/// Closes the empty HTML elements of a document's content (br, hr, img, input, meta, link)
		/// and names the non-breaking space by number, so the content reads as XHTML.
		/// </summary>
		public static string ToXHTML(string html)
		{
			if (IsStringEmptyOrNull(html))
				return html;
			string xhtml = Regex.Replace(html, @"<(br|hr|img|input|meta|link)\b([^>]*?)\s*/?>", "<$1$2 />", RegexOptions.IgnoreCase);
			return xhtml.Replace("&nbsp;", "&#160;");
		}

		/// <summary>
		/// Sends an HTML mail with the given files attached through the mail server; 1 when it was
		/// sent, 0 when it was not (the failure is logged).
		/// </summary>
		public int SendMailwithAttachment(string to, string body, string subject, System.Collections.Generic.List<string> attachments, string cc, string from, string mailServer, string sender)
		{
			try
			{
				using (MailMessage message = new MailMessage(new MailAddress(sender), new MailAddress(to)))
				{
					message.ReplyToList.Add(new MailAddress(from));
					if (!IsStringEmptyOrNull(cc))
						message.CC.Add(cc);
					message.Subject = subject;
					message.Body = body;
					message.IsBodyHtml = true;
					foreach (string file in attachments)
						message.Attachments.Add(new Attachment(file));
					using (SmtpClient client = new SmtpClient(mailServer))
						client.Send(message);
				}
				return 1;
			}
			catch (Exception ex)
			{
				Log.error("SendMailwithAttachment", ex, connInnUtils);
				return 0;
			}
		}

		#endregion
	}
}
