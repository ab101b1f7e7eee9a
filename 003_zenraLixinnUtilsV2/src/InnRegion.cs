/*
 * Builds currency display data for a client's region. fillCurrency copies the third table of a
 * country/state lookup DataSet and turns each row's comma-separated character codes into a symbol
 * through getCurrencySymbol. The getClientDetails overloads read a client's default currency code
 * from the first table of a client lookup. Every lookup here reads ConnInnUtils, which only the
 * connection constructor sets; the country constructor fills innRegInfo instead.
 */
using System;
using System.Data;
using System.Globalization;
using System.Data.SqlClient;

namespace zenraLix.innUtilsV2
{
	public class InnRegion : innUtilBase
	{
        private RegionInfo regInfo;
        private string currencySymbol;
		private Utils utils;
		public RegionInfo innRegInfo
		{
            get
            {
                return regInfo;
            }
            set
            {
                regInfo = value;
            }
		}
        public string CurrencySymbol
        {
            get
            {
                return currencySymbol;
            }
            set
            {
                currencySymbol = value;
            }
        }
		/// <summary>
		/// RegionInfo throws ArgumentException for a region name it does not know.
		/// </summary>
		public InnRegion(string countryAbbr)
		{
			regInfo = new RegionInfo(countryAbbr);
		}
        /// <summary>
        /// regInfo stays null, so innRegInfo returns null until it is assigned.
        /// </summary>
        public InnRegion(SqlConnection connInnUtils)
		{
            this.ConnInnUtils = connInnUtils;
        }
		public DataTable fillCurrency()
		{
			DataTable tblCurrency;
			DataRow drowCurrency;
			utils = new Utils(this.ConnInnUtils);
			DataSet dsCurrencyResults = utils.getcountryStatesList();
			// Clone copies only the columns, not the rows. The loop refills the rows in source
			// order, and any column besides the three copied stays empty.
			tblCurrency=dsCurrencyResults.Tables[2].Clone();

			foreach(DataRow drowCurrencyDetail in dsCurrencyResults.Tables[2].Rows)
			{	
				
				drowCurrency = tblCurrency.NewRow();
				drowCurrency["currencyID"] = drowCurrencyDetail["currencyID"];
				drowCurrency["currencyAbbr"] = drowCurrencyDetail["currencyAbbr"];
				drowCurrency["CurrencyCode"] = drowCurrencyDetail["CurrencyCode"];
				// Example: abbreviation "ABC" with code "65,66" becomes "ABC ( AB ) ". A code that
				// fails to parse is shown unchanged inside the brackets.
				string csName=drowCurrency["currencyAbbr"].ToString() + " ( " + getCurrencySymbol(drowCurrency["CurrencyCode"].ToString()) + " ) ";
				drowCurrency["currencyAbbr"] = csName;
				tblCurrency.Rows.Add(drowCurrency);
			}
			// Marks the added rows Unchanged, so GetChanges or an adapter update finds nothing
			// pending.
			tblCurrency.AcceptChanges();
			return tblCurrency;
		}
		public string getCurrencySymbol(string CurrencyCode)
		{
			string csymbol=string.Empty;
            try
            { 
                if (CurrencyCode != string.Empty)
                {
                    // Each piece is a decimal character code, so "65,66" gives "AB". An empty
                    // piece, as in "65,,66", or a non-number makes Convert.ToInt32 throw. The
                    // catch then returns the whole input and drops the partial result. A null
                    // input throws at Split and comes back as null.
                    String[] currcode = CurrencyCode.Split(',');
                    for (int i = 0; i < currcode.Length; i++)
                    {
                        csymbol += ((char)Convert.ToInt32(currcode[i].ToString())).ToString();
                    }
                }
            }
            catch
            {
                csymbol = CurrencyCode;
            }
           
			return csymbol;
		}
        public string getClientDetails(int clientID)
        {
            DataSet clientDetails = new DataSet();
            clientDetails = Utils.get_ClientDetails(clientID, this.ConnInnUtils);
            if (clientDetails.Tables[0].Rows.Count > 0)
            {
                // A database NULL arrives as DBNull.Value, which passes this check and becomes an
                // empty string through ToString.
                if (clientDetails.Tables[0].Rows[0]["defaultCurrencyCode"] != null)
                {
                    return clientDetails.Tables[0].Rows[0]["defaultCurrencyCode"].ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// A call with one argument binds to the overload above, so this one runs only when flag is
        /// passed. With false it appends "#" and the currencyID: code "65" with ID 3 gives "65#3",
        /// and a NULL currencyID gives "65#".
        /// </summary>
        public string getClientDetails(int clientID, bool flag = false)
        {
            DataSet clientDetails = new DataSet();
            clientDetails = Utils.get_ClientDetails(clientID, this.ConnInnUtils);
            if (clientDetails.Tables[0].Rows.Count > 0)
            {
                if (flag)
                {
                    if (clientDetails.Tables[0].Rows[0]["defaultCurrencyCode"] != null)
                    {
                        return clientDetails.Tables[0].Rows[0]["defaultCurrencyCode"].ToString();
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    if (clientDetails.Tables[0].Rows[0]["defaultCurrencyCode"] != null)
                    {
                        return clientDetails.Tables[0].Rows[0]["defaultCurrencyCode"].ToString() + "#" + Convert.ToString(clientDetails.Tables[0].Rows[0]["currencyID"]);
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }
            else
            {
                return string.Empty;
            }
        }
	}
}
