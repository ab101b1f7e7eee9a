/*
 * Fills placeholders in an HTML document template with reservation data, and can also save such
 * content as a PDF. getDocumentContent first looks up the client's currency symbol and stores it
 * in the shared strCurrency field. setDocumentContent then loads the reservation DataSet and walks
 * the child nodes of an XML template entry, calling replaceContent once per node. replaceContent
 * either copies one value from the first reservation row or builds HTML fragments (addresses, room
 * and rate histories, payment lists, tables) from the DataSet's numbered tables. The finished
 * string goes through Utils.ToXHTML, and generateCustomReport can turn such content into a PDF
 * file on the server.
 */
using System;
using System.Web;
using System.Xml;
using System.Data;
using System.Configuration;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.IO;

using XmlBindings;
using Microsoft.ApplicationBlocks.Data;
using ASPPDFLib;
using zenraLix.innUtilsV2;

namespace zenraLix.innUtilsV2
{
    public class EmailContent : innUtilBase
    {
        /// <summary>
        /// Currency symbol placed before every money value. It starts as "$" and is replaced
        /// whenever a non-blank symbol is found for the client, and the new value stays on this
        /// instance for later calls.
        /// </summary>
        private string strCurrency = "$";

        /// <summary>  
        /// Get the content from the DB and Replace the Content
        /// </summary>
        /// <param name="objDocument">Document DB Info Object</param>
        /// <param name="objReservation">Reservation Object</param>
        /// <param name="objConnection">Inn Utils connection</param>
        /// <returns>Replaced Content</returns>
        public string getDocumentContent(object objDocument, Reservation objReservation, SqlConnection objConnection, DataSet dsReservationInfo)
        {
            string strReturn = string.Empty;
            InnRegion objInnRegion = new InnRegion(objConnection);

            // objDocument must be a DocumentClass; for any other type the cast throws
            // InvalidCastException.
            int innClientID = ((DocumentClass)objDocument).InnClientID;
            // The client ID gives a currency code, and the code gives the symbol; a blank symbol
            // leaves strCurrency unchanged.
            string strCurrencyCode = objInnRegion.getClientDetails(innClientID);
            string strCurrencySymbol = objInnRegion.getCurrencySymbol(strCurrencyCode);

            if (!string.IsNullOrWhiteSpace(strCurrencySymbol))
            {
                strCurrency = strCurrencySymbol;
            }

            // An empty template skips the reservation read and yields an empty string, though the
            // currency lookup above has already run.
            if (!((DocumentClass)objDocument).DocumentContent.Equals(string.Empty))
            {
                //Set Content
                strReturn = setDocumentContent(((DocumentClass)objDocument).DocumentContent, objReservation, objConnection);
            }
            else
            {
                strReturn = string.Empty;
            }

            return strReturn;
        }
        public string getDocumentContent(object objDocument, Reservation objReservation, SqlConnection objConnection)
        {
            return getDocumentContent(objDocument, objReservation, objConnection, null);
        }

        /// <summary>  
        /// Get the content from the DB and Replace the Content
        /// </summary>
        /// <param name="docContent">Document Content</param>
        /// <param name="objReservation">Reservation Object</param>
        /// <param name="objConnection">Inn Utils connection</param>
        /// <returns>Replaced Content</returns>
        public string setDocumentContent(string docContent, Reservation objReservation, SqlConnection objConnection)
        {
            try
            {
                // The reservation reads through the supplied connection, so ConnInnUtils must be
                // set before getReservationInformation runs.
                objReservation.ConnInnUtils = objConnection;
                DataSet dsReservationInfo = objReservation.getReservationInformation(objReservation.ReservationID);

                // Passing null for the reservation and the connection makes the overload below
                // skip its currency lookup. It then uses whatever strCurrency already holds, such
                // as the symbol set by getDocumentContent or the default "$".
                docContent = setDocumentContent(dsReservationInfo, docContent, null, null);
                return docContent;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string setDocumentContent(DataSet dsReservationInfo, string pDocContent, Reservation objReservation = null, SqlConnection objConnection = null)
        {
            // The currency is refreshed only when both objects are given and the client ID is
            // positive.
            if ( objReservation != null && objConnection != null && objReservation.InnClientID > 0)
            {
                InnRegion objInnRegion = new InnRegion(objConnection);

                int innClientID = objReservation.InnClientID;
                string strCurrencyCode = objInnRegion.getClientDetails(innClientID);
                string strCurrencySymbol = objInnRegion.getCurrencySymbol(strCurrencyCode);

                if (!string.IsNullOrWhiteSpace(strCurrencySymbol))
                {
                    strCurrency = strCurrencySymbol;
                }
            }

            // Each child of the selected template node describes one placeholder. Its element name
            // is the key (a column name or a case in replaceContent's switch), its inner text is
            // the search pattern, and its returnType attribute picks scalar or table handling.
            // Every child needs a returnType attribute, because GetNamedItem returns null without
            // one.
            XmlNodeList objResevationInfoList = getDocumentTemplateXMLNode("/Entity/EntityType", "value", "1").ChildNodes;

            foreach (XmlNode xn in objResevationInfoList)
            {
                // Replacements run in the template's child order, each on the output of the one
                // before. The order matters because a PaymentAmount node rewrites card numbers in
                // the DataSet, and later payment nodes read those numbers.
                pDocContent = replaceContent(dsReservationInfo, pDocContent, xn.Name, xn.InnerText, xn.Attributes.GetNamedItem("returnType").Value);
            }

            // The content is normalised by Utils.ToXHTML only after every placeholder has been
            // handled.
            return Utils.ToXHTML(pDocContent);
        }

        /// <summary>
        /// This methos will give the xml node which has reservation info
        /// </summary>
        /// <returns></returns>
        protected XmlNode getDocumentTemplateXMLNode(string nodePath, string nodeName, string nodeValue)
        {
            //Get a list of reservation information
            XmlDocument objDocTemplate = getDocumentTemplateXML();
            // The template file is loaded again on every call, which needs an active HttpContext
            // to map the appSettings path. The node is then selected by the path and by the given
            // attribute name and value.
            return XmlReaderBinder.getXMLNodeByName(nodePath, nodeName, nodeValue, objDocTemplate);
        }

        /// <summary>
        /// This method will give the full xml 
        /// </summary>
        /// <returns></returns>
        protected XmlDocument getDocumentTemplateXML()
        {
            //Load the xml document
            return XmlReaderBinder.getXMLDocFromFile(HttpContext.Current.Server.MapPath(System.Configuration.ConfigurationSettings.AppSettings["documentXMLPath"].ToString()));
        }


        /// <summary>
        /// Replaces one placeholder in docContent and returns the new text. nodeInnerText is used
        /// as a regular expression and matched case-insensitively; if nothing matches, the content
        /// comes back unchanged. Scalar nodes take a single value, while table nodes build HTML
        /// from other tables of the DataSet.
        /// </summary>
        public string replaceContent(DataSet dsReservationDetails, string docContent, string nodeName, string nodeInnerText, string returnType)
        {
            // Angle brackets in the pattern become HTML entities, so the pattern matches the
            // entity-encoded form of the placeholder in the content.
            nodeInnerText = nodeInnerText.Replace("<", "&lt;");
            nodeInnerText = nodeInnerText.Replace(">", "&gt;");
            if (returnType == "scalar")
            {
                // A node named after a column of Tables[0] takes that column's value from the
                // first row. A DBNull value or an empty table leaves the placeholder in place.
                if (dsReservationDetails.Tables[0].Columns.Contains(nodeName))
                {
                    if (dsReservationDetails.Tables[0].Rows.Count > 0)
                    {
                        if (!Convert.IsDBNull(dsReservationDetails.Tables[0].Rows[0][nodeName]))
                        {
                            DataColumn dcColumn = dsReservationDetails.Tables[0].Columns[nodeName];
                            string strValue = string.Empty;
                            // DateTime columns are formatted with Global.strDateFormat; every
                            // other type uses its default ToString.
                            if (dcColumn.DataType == typeof(DateTime))
                            {
                                strValue = Convert.ToDateTime(dsReservationDetails.Tables[0].Rows[0][nodeName]).ToString(Global.strDateFormat);
                            }
                            else
                            {
                                strValue = dsReservationDetails.Tables[0].Rows[0][nodeName].ToString();
                            }
                            docContent = Regex.Replace(docContent, nodeInnerText, strValue, RegexOptions.IgnoreCase);
                        }
                    }
                }
                else
                {
                    // Node names that are not columns are resolved here. A name that matches no
                    // case leaves strReplaceText empty, so its placeholder is erased. The property
                    // cases read the first row of Tables[5] and StationID reads the first row of
                    // Tables[7], so those tables must exist and have a row.
                    string strReplaceText = string.Empty;

                    if (dsReservationDetails.Tables.Count > 0)
                    {
                        if (dsReservationDetails.Tables[0].Rows.Count > 0)
                        {
                            switch (nodeName)
                            {
                                case "AdultsChildren":
                                    strReplaceText = dsReservationDetails.Tables[0].Rows[0]["adult_children"].ToString();
                                    break;
                                case "noOfnights":
                                    strReplaceText = dsReservationDetails.Tables[0].Rows[0]["noOfnights"].ToString();
                                    break;
                                case "NoOfRooms":
                                    strReplaceText = dsReservationDetails.Tables[0].Rows[0]["roomcount"].ToString();
                                    break;
                                case "SystemDate":
                                    // SystemDate is today's date with the time cleared, formatted
                                    // with Global.strDateFormat.
                                    DateTime today = DateTime.Now;
                                    today = today.Date;
                                    strReplaceText = today.ToString(Global.strDateFormat);
                                    break;
                                case "PropertyLegalName":
                                    strReplaceText = dsReservationDetails.Tables[5].Rows[0]["legalName"].ToString();
                                    break;
                                case "PropertyAddr":
                                    // Format 2 ends with the territory abbreviation and postal
                                    // code and leaves out the country.
                                    strReplaceText = generateAddress(dsReservationDetails.Tables[5].Rows[0], 2);
                                    break;
                                case "Currency":
                                    strReplaceText = strCurrency;
                                    break;
                                case "propertyPhone":
                                    strReplaceText = dsReservationDetails.Tables[5].Rows[0]["phoneNumber"].ToString();
                                    break;
                                case "propertyEmail":
                                    strReplaceText = dsReservationDetails.Tables[5].Rows[0]["email"].ToString();
                                    break;
                                case "StationID":
                                    strReplaceText = dsReservationDetails.Tables[7].Rows[0]["stationID"].ToString();
                                    break;
                                case "RoomCharges":
                                    double dblRoomCharges = 0;
                                    // Money values are rounded, then printed with two decimals
                                    // after the currency and a space. For example, a rounded 125.5
                                    // becomes "$ 125.50", and zero or a negative amount prints "$
                                    // 0.00". Incidentals, taxes and total charges follow the same
                                    // pattern.
                                    dblRoomCharges = Utils.getRoundValue(Convert.ToDouble(dsReservationDetails.Tables[0].Rows[0]["resroomCharges"].ToString()));
                                    if (dblRoomCharges > 0)
                                    {
                                        strReplaceText = strCurrency + " " + dblRoomCharges.ToString("#0.00");
                                    }
                                    else
                                    {
                                        strReplaceText = strCurrency + " 0.00";
                                    }
                                    break;
                                case "Incidentals":
                                    double dblIncidentals = 0;
                                    dblIncidentals = Utils.getRoundValue(Convert.ToDouble(dsReservationDetails.Tables[0].Rows[0]["resincidentals"].ToString()));
                                    if (dblIncidentals > 0)
                                    {
                                        strReplaceText = strCurrency + " " + dblIncidentals.ToString("#0.00");
                                    }
                                    else
                                    {
                                        strReplaceText = strCurrency + " 0.00";
                                    }
                                    break;
                                case "TotalTaxes":
                                    double dblTotalTaxes = 0;
                                    dblTotalTaxes = Utils.getRoundValue(Convert.ToDouble(dsReservationDetails.Tables[0].Rows[0]["taxes"].ToString()));
                                    if (dblTotalTaxes > 0)
                                    {
                                        strReplaceText = strCurrency + " " + dblTotalTaxes.ToString("#0.00");
                                    }
                                    else
                                    {
                                        strReplaceText = strCurrency + " 0.00";
                                    }
                                    break;
                                case "TotalCharges":
                                    double dblTotalCharges = 0;
                                    dblTotalCharges = Utils.getRoundValue(Convert.ToDouble(dsReservationDetails.Tables[0].Rows[0]["restotalCharges"].ToString()));
                                    if (dblTotalCharges > 0)
                                    {
                                        strReplaceText = strCurrency + " " + dblTotalCharges.ToString("#0.00");
                                    }
                                    else
                                    {
                                        strReplaceText = strCurrency + " 0.00";
                                    }
                                    break;
                                case "FolioBalance":
                                    double dblpayments = 0, dblBalance = 0;
                                    dblTotalCharges = Utils.getRoundValue(Convert.ToDouble(dsReservationDetails.Tables[0].Rows[0]["restotalCharges"].ToString()));
                                    dblpayments = Utils.getRoundValue(Convert.ToDouble(dsReservationDetails.Tables[0].Rows[0]["payments"].ToString()));
                                    // The balance has no lower limit. Charges of 200 and payments
                                    // of 150 print "$ 50.00", while charges of 100 and payments of
                                    // 125 print "$ -25.00".
                                    dblBalance = Utils.getRoundValue(dblTotalCharges - dblpayments);
                                    strReplaceText = strCurrency + " " + dblBalance.ToString("#0.00");
                                    break;
                            }
                            docContent = Regex.Replace(docContent, nodeInnerText, strReplaceText, RegexOptions.IgnoreCase);
                        }
                    }
                }
            }
            else if (returnType == "table")
            {
                // A new writer is made on each call, and a node name matches only one table case,
                // so Notes and Policies each render into an empty writer.
                StringWriter writer = new StringWriter();
                HtmlTextWriter htmlWriter = new HtmlTextWriter(writer);
                if (nodeName == "RoomClass")
                {
                    // Tables[1] holds the room class history; see roomsInfo.
                    docContent = Regex.Replace(docContent, nodeInnerText, roomsInfo(dsReservationDetails.Tables[1]), RegexOptions.IgnoreCase);
                }

                if (nodeName == "Notes")
                {
                    // Notes come from Tables[2] and Policies from Tables[6]. Each row becomes one
                    // HTML table row, with every column rendered as raw cell HTML.
                    generateTable(dsReservationDetails.Tables[2]).RenderControl(htmlWriter);
                    docContent = Regex.Replace(docContent, nodeInnerText, writer.ToString(), RegexOptions.IgnoreCase);
                }
                if (nodeName == "Rates")
                {
                    docContent = Regex.Replace(docContent, nodeInnerText, ratesFormat(dsReservationDetails.Tables[3]), RegexOptions.IgnoreCase);
                }
                if (nodeName == "PaymentAmount")
                {
                    // Before the total is written, each payment row's creditcardNumber is
                    // overwritten in place. It becomes "XXXX" plus the row's last four digits, or
                    // an empty string when the stored number is DBNull. Because the DataSet itself
                    // changes, later PaymentName, CCLast4digits and CCExpDate nodes read these
                    // masked numbers.
                    string sCCNumber = string.Empty;
                    string eIsPCIComplaint = "0";
                    if ((dsReservationDetails.Tables[4] != null) && (dsReservationDetails.Tables[4].Rows.Count > 0))
                    {
                        foreach (DataRow dr in dsReservationDetails.Tables[4].Rows)
                        {
                            sCCNumber = string.Empty;
                            if (dr["creditcardNumber"] != DBNull.Value)
                            {
                                sCCNumber = dr["creditcardNumber"].ToString();
                                if (eIsPCIComplaint == "0")
                                {
                                    sCCNumber = "XXXX" + dr["ccLast4Digits"].ToString();
                                }
                                else
                                {
                                    sCCNumber = getCCNumberbyToken(sCCNumber, dr["ccLast4Digits"].ToString(), Convert.ToInt32(dsReservationDetails.Tables[0].Rows[0]["PropertyId"].ToString()), Convert.ToInt32(dr["PaymentId"].ToString()), 5, 2, ConnInnUtils.CreateCommand());
                                }

                            }
                            dr.BeginEdit();
                            dr["creditcardNumber"] = sCCNumber;
                            dr.AcceptChanges();
                            dr.EndEdit();
                        }
                    }

                    // The PaymentAmount text is the sum of all payment amounts; see PayAmount.
                    docContent = Regex.Replace(docContent, nodeInnerText, PayAmount(dsReservationDetails.Tables[4]), RegexOptions.IgnoreCase);
                }
                if (nodeName == "PaymentName")
                {
                    docContent = Regex.Replace(docContent, nodeInnerText, payMethods(dsReservationDetails.Tables[4]), RegexOptions.IgnoreCase);
                }
                if (nodeName == "CCLast4digits")
                {
                    docContent = Regex.Replace(docContent, nodeInnerText, payCardNo(dsReservationDetails.Tables[4]), RegexOptions.IgnoreCase);
                }
                if (nodeName == "CCExpDate")
                {
                    docContent = Regex.Replace(docContent, nodeInnerText, payCardExpDate(dsReservationDetails.Tables[4]), RegexOptions.IgnoreCase);
                }
                if (nodeName == "Policies")
                {
                    generateTable(dsReservationDetails.Tables[6]).RenderControl(htmlWriter);
                    docContent = Regex.Replace(docContent, nodeInnerText, writer.ToString(), RegexOptions.IgnoreCase);
                }
                if (nodeName == "Address")
                {
                    // The guest address comes from the first reservation row in format 1, which
                    // ends with territory, postal code and country.
                    docContent = Regex.Replace(docContent, nodeInnerText, generateAddress(dsReservationDetails.Tables[0].Rows[0], 1), RegexOptions.IgnoreCase);
                }
                if (nodeName == "Room")
                {
                    // Tables[7] lists room numbers with their effective dates; see rooms.
                    docContent = Regex.Replace(docContent, nodeInnerText, rooms(dsReservationDetails.Tables[7]), RegexOptions.IgnoreCase);
                }
            }

            return docContent;
        }

        /// <summary>
        /// Joins the non-empty address parts of one row into HTML, with "&lt;br /&gt;" between
        /// lines and a space before territory and postal code. adr 1 gives address1&lt;br
        /// /&gt;address2&lt;br /&gt;address3&lt;br /&gt;City territory PostalCode&lt;br
        /// /&gt;country. adr 2 uses territoryabrv and stops after PostalCode, and any other value
        /// stops after City. A null row gives an empty string, and an empty address1 makes the
        /// result start with a line break.
        /// </summary>
        private string generateAddress(DataRow dr, int adr)
        {
            string address = string.Empty;
            if (dr != null)
            {
                if (!Convert.IsDBNull(dr["address1"]) && !string.IsNullOrEmpty(dr["address1"].ToString()))
                {
                    address = dr["address1"].ToString();
                }
                if (!Convert.IsDBNull(dr["address2"]) && !string.IsNullOrEmpty(dr["address2"].ToString()))
                {
                    address += "<br />" + dr["address2"].ToString();
                }
                if (!Convert.IsDBNull(dr["address3"]) && !string.IsNullOrEmpty(dr["address3"].ToString()))
                {
                    address += "<br />" + dr["address3"].ToString();
                }

                if (!Convert.IsDBNull(dr["City"]) && !string.IsNullOrEmpty(dr["City"].ToString()))
                {
                    address += "<br />" + dr["City"].ToString();
                }
                switch (adr)
                {
                    case 1:
                        if (!Convert.IsDBNull(dr["territory"]) && !string.IsNullOrEmpty(dr["territory"].ToString()))
                        {
                            address += " " + dr["territory"].ToString();
                        }
                        if (!Convert.IsDBNull(dr["PostalCode"]) && !string.IsNullOrEmpty(dr["PostalCode"].ToString()))
                        {
                            address += " " + dr["PostalCode"].ToString();
                        }
                        if (!Convert.IsDBNull(dr["country"]) && !string.IsNullOrEmpty(dr["country"].ToString()))
                        {
                            address += "<br />" + dr["country"].ToString();
                        }
                        break;
                    case 2:
                        if (!Convert.IsDBNull(dr["territoryabrv"]) && !string.IsNullOrEmpty(dr["territoryabrv"].ToString()))
                        {
                            address += " " + dr["territoryabrv"].ToString();
                        }
                        if (!Convert.IsDBNull(dr["PostalCode"]) && !string.IsNullOrEmpty(dr["PostalCode"].ToString()))
                        {
                            address += " " + dr["PostalCode"].ToString();
                        }
                        break;

                }
            }
            return address;
        }



        /// <summary>
        /// Builds the room class history from Tables[1]: the first row's class name, then a "Room
        /// Change to ... on ..." line for each later row that has both a class and a date. Rows A,
        /// then B with date d, give "A&lt;br&gt;             Room Change to B on d&lt;br&gt;".
        /// Later rows missing either value are skipped, and an empty table gives an empty string.
        /// </summary>
        private string roomsInfo(DataTable dt)
        {
            string strCls = string.Empty;
            if (!Utils.IsEmptyDataTable(dt))
            {
                if (dt.Rows[0] != null && dt.Rows[0]["roomClassName"] != DBNull.Value)
                {
                    strCls = dt.Rows[0]["roomClassName"].ToString();
                }
                if (dt.Rows.Count > 1)
                {
                    if (strCls != string.Empty)
                    {
                        strCls += "<br>";
                    }
                    for (int i = 1; i < dt.Rows.Count; i++)
                    {
                        if (dt.Rows[i] != null && dt.Rows[i]["roomClassName"] != DBNull.Value && dt.Rows[i]["dateEffective"] != DBNull.Value)
                        {
                            strCls += "             Room Change to " + dt.Rows[i]["roomClassName"].ToString() + " on " + Convert.ToDateTime(dt.Rows[i]["dateEffective"]).ToString(Global.strDateFormat) + "<br>";
                        }
                    }
                }
            }
            return strCls;
        }

        /// <summary>
        /// Renders every row and column of dt into a table with no border, spacing, padding or
        /// header row. Cell values are set as InnerHtml, so any markup in the data stays markup.
        /// </summary>
        private HtmlTable generateTable(DataTable dt)
        {
            HtmlTable tblRooms = new HtmlTable();
            tblRooms.CellSpacing = 0;
            tblRooms.CellPadding = 0;
            tblRooms.Border = 0;
            HtmlTableCell tblcell;
            HtmlTableRow tblrow;
            foreach (DataRow dr in dt.Rows)
            {
                tblrow = new HtmlTableRow();
                for (int c = 0; c < dr.Table.Columns.Count; c++)
                {
                    tblcell = new HtmlTableCell();
                    tblcell.InnerHtml = dr[c].ToString();
                    tblrow.Cells.Add(tblcell);
                }
                tblRooms.Rows.Add(tblrow);
            }
            return tblRooms;
        }

        /// <summary>
        /// Uses the same layout as roomsInfo for the Tables[3] amounts. The first rate prints as,
        /// for example, "$ 100.00". Each later dated row adds a "Rate Change to $ 120.00 on d"
        /// line, prefixed with four non-breaking spaces.
        /// </summary>
        private string ratesFormat(DataTable dt)
        {
            string strRates = string.Empty;
            if (!Utils.IsEmptyDataTable(dt))
            {
                if (dt.Rows[0] != null && dt.Rows[0]["amount"] != DBNull.Value)
                {
                    strRates = strCurrency + " " + Convert.ToDouble(dt.Rows[0]["amount"]).ToString("#0.00");
                }
                if (dt.Rows.Count > 1)
                {
                    if (strRates != string.Empty)
                    {
                        strRates += "<br>";
                    }
                    for (int i = 1; i < dt.Rows.Count; i++)
                    {
                        if (dt.Rows[i] != null && dt.Rows[i]["amount"] != DBNull.Value && dt.Rows[i]["dateEffective"] != DBNull.Value)
                        {
                            strRates += "&nbsp;&nbsp;&nbsp;&nbsp;                     Rate Change to " + strCurrency + " " + Convert.ToDouble(dt.Rows[i]["amount"]).ToString("#0.00") + " on " + Convert.ToDateTime(dt.Rows[i]["dateEffective"]).ToString(Global.strDateFormat) + "<br>";
                        }
                    }
                }
            }
            return strRates;
        }

        /// <summary>
        /// Returns the token provider's result when the last four digits are non-empty, and an
        /// empty string otherwise. Any exception falls back to innConstants.CcNumberPrefixFormat
        /// followed by the last four digits.
        /// </summary>
        private string getCCNumberbyToken(string pCCToken, string pCCLast4Digits,int pPropertyID,  int pReferenceID,  int pReferenceTypeID,  int pGatewayTransactionType,SqlCommand pTransCommandObj)
        {
            try
            {
            	if(pCCLast4Digits != string.Empty)
                    return TokenProvider.GetCCToken(pCCToken, pCCLast4Digits, pPropertyID, pReferenceID, pReferenceTypeID,  pGatewayTransactionType, pTransCommandObj);
                return string.Empty;
            }
            catch
            {
                return innConstants.CcNumberPrefixFormat + pCCLast4Digits;
            }
                    
        }

        private string PayAmount(DataTable dt)
        {
            double dblAmount = 0;
            foreach (DataRow dr in dt.Rows)
            {
                dblAmount = dblAmount + Convert.ToDouble(dr["Amount"]);
            }
            return (strCurrency + " " + dblAmount.ToString("#0.00"));
        }

        /// <summary>
        /// Lists the payment methods: the first row's method, then each further distinct method
        /// from dataTableDistinct. Index 0 of the distinct table is skipped because it repeats the
        /// first row's value. Methods Visa, Cash, Visa give "Visa&lt;br&gt;
        /// Cash&lt;br&gt;", and a single distinct method gives just that method with no break.
        /// </summary>
        private string payMethods(DataTable dt)
        {
            string paymentMethods = string.Empty;
            if (!Utils.IsEmptyDataTable(dt))
            {
                paymentMethods = Convert.ToString(dt.Rows[0]["paymentMethod"]);
                DataTable dtDistinct = dataTableDistinct(dt, "paymentMethod");
                if (dtDistinct.Rows.Count > 1)
                {
                    if (paymentMethods != string.Empty)
                    {
                        paymentMethods += "<br>";
                    }
                    for (int i = 1; i < dtDistinct.Rows.Count; i++)
                    {
                        paymentMethods += "              " + dtDistinct.Rows[i]["paymentMethod"].ToString() + "<br>";
                    }
                }
            }
            return paymentMethods;
        }

        /// <summary>
        /// Returns a table with dt's columns and one row per distinct value of strFieldName, in
        /// order of first appearance. Copy followed by Clear keeps dt's schema with no rows. A row
        /// whose value appears once is copied as it is; for a repeated value, only the first
        /// matching row is copied, and only once.
        /// </summary>
        private DataTable dataTableDistinct(DataTable dt, string strFieldName)
        {
            DataTable dtDistinct = new DataTable();
            dtDistinct = dt.Copy();
            dtDistinct.Rows.Clear();
            DataRow nr;
            DataRow[] dr;
            foreach (DataRow r in dt.Rows)
            {
                // The value is quoted for DataTable.Select with single quotes doubled, so values
                // that contain an apostrophe still match. Counting matches first lets unique
                // values skip the second Select on the result table.
                dr = dt.Select(strFieldName + "='" + r[strFieldName].ToString().Replace("'", "''") + "'");
                if (dr.Length > 1)
                {
                    if (dtDistinct.Select(strFieldName + "='" + r[strFieldName].ToString().Replace("'", "''") + "'").Length == 0)
                    {
                        nr = createNewRow(dtDistinct);
                        for (int c = 0; c < dr[0].ItemArray.Length; c++)
                        {
                            nr[c] = dr[0][c];
                        }
                        dtDistinct.Rows.Add(nr);
                    }
                }
                else
                {
                    nr = createNewRow(dtDistinct);
                    for (int c = 0; c < r.ItemArray.Length; c++)
                    {
                        nr[c] = r[c];
                    }
                    dtDistinct.Rows.Add(nr);
                }
            }
            return dtDistinct;
        }
        private DataRow createNewRow(DataTable dtDistinct)
        {
            return dtDistinct.NewRow();
        }

        /// <summary>
        /// Follows the payMethods pattern over creditcardNumber, which holds masked numbers if a
        /// PaymentAmount node ran earlier.
        /// </summary>
        private string payCardNo(DataTable dt)
        {
            string payCard = string.Empty;
            if (!Utils.IsEmptyDataTable(dt))
            {
                payCard = Convert.ToString(dt.Rows[0]["creditcardNumber"]);
                DataTable dtDistinct = dataTableDistinct(dt, "creditcardNumber");
                if (dtDistinct.Rows.Count > 1)
                {
                    if (payCard != string.Empty)
                    {
                        payCard += "<br>";
                    }
                    for (int i = 1; i < dtDistinct.Rows.Count; i++)
                    {
                        payCard += "             " + Convert.ToString(dtDistinct.Rows[i]["creditcardNumber"]) + "<br>";
                    }
                }
            }
            return payCard;
        }

        private string payCardExpDate(DataTable dt)
        {
            string payCardexpdate = string.Empty;
            if (!Utils.IsEmptyDataTable(dt))
            {
                payCardexpdate = Convert.ToString(dt.Rows[0]["expDate"]);
                // Distinct rows are chosen by card number, not by date, so each card contributes
                // the expiry date of its first payment row.
                DataTable dtDistinct = dataTableDistinct(dt, "creditcardNumber");
                if (dtDistinct.Rows.Count > 1)
                {
                    if (payCardexpdate != string.Empty)
                    {
                        payCardexpdate += "<br>";
                    }
                    for (int i = 1; i < dtDistinct.Rows.Count; i++)
                    {
                        payCardexpdate += Convert.ToString(dtDistinct.Rows[i]["expDate"]) + "<br>";
                    }
                }
            }
            return payCardexpdate;
        }

        /// <summary>
        /// Builds the room number history from Tables[7] in the roomsInfo layout, with a "Room
        /// Number is ... on ..." line for each later dated row.
        /// </summary>
        private string rooms(DataTable dt)
        {
            string strRooms = string.Empty;
            if (!Utils.IsEmptyDataTable(dt))
            {
                if (dt.Rows[0] != null && dt.Rows[0]["roomNumber"] != DBNull.Value)
                {
                    strRooms = dt.Rows[0]["roomNumber"].ToString();
                }
                if (dt.Rows.Count > 1)
                {
                    if (strRooms != string.Empty)
                    {
                        strRooms += "<br>";
                    }
                    for (int i = 1; i < dt.Rows.Count; i++)
                    {
                        if (dt.Rows[i] != null && dt.Rows[i]["roomNumber"] != DBNull.Value && dt.Rows[i]["dateEffective"] != DBNull.Value)
                        {
                            strRooms += "             Room Number is " + dt.Rows[i]["roomNumber"].ToString() + " on " + Convert.ToDateTime(dt.Rows[i]["dateEffective"]).ToString(Global.strDateFormat) + "<br>";
                        }
                    }
                }
            }
            return strRooms;
        }
        /// <summary>
        /// Creates an ASPPDF document, passes docContent to ImportFromUrl, and saves it as fileName
        /// inside the server-mapped reportPath, with false as Save's second argument. It returns
        /// whatever Save returns, or null on any exception.
        /// </summary>
        public string generateCustomReport(string reportPath, string fileName, string docContent)
        {
            try
            {
                IPdfManager objPdfManager = new PdfManager();
                IPdfDocument PdfDoc = objPdfManager.CreateDocument(string.Empty);
                PdfDoc.ImportFromUrl(docContent, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                return PdfDoc.Save(HttpContext.Current.Server.MapPath(reportPath) + "/" + fileName, false);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
