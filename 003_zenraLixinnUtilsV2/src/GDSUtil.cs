/*
 * Helpers that move CRS reservation data between formats: XML serialization, reading a key from an
 * XML file in the web app, naming processed files, turning .xls reservation workbooks into quoted
 * comma-separated text, formatting phone numbers and dates, and appending lines to files.
 * ExcelToTextProcess drives the conversion. For each workbook it opens an OLE DB connection from
 * ConnectionofExcel, reads the first listed sheet with QueryofExcel and drops rows that
 * CheckValidRowOrNot flags. It builds each line from fixed column positions through
 * EachColumnData, DefaultValues, NullColumnData, intColumnDataisOne and BindLastColumnData, all
 * quoting via AddQuotesToString, then moves the workbook to an Archive folder.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
namespace zenraLix.innUtilsV2
{
    public class GDSUtil
    {
        public GDSUtil()
        {
        }

        /// <summary>
        /// Serializes obj with an XmlSerializer for its runtime type into memory, loads that into
        /// an XmlDocument and returns its InnerXml as one string. The catch only rethrows, so
        /// errors reach the caller unchanged while finally still closes the stream; a null obj
        /// throws before the try, at GetType.
        /// </summary>
        public static string SerializeAnObject(object obj)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlSerializer xmlSerializer = new XmlSerializer(obj.GetType());
            MemoryStream memoryStream = new MemoryStream();

            try
            {
                xmlSerializer.Serialize(memoryStream, obj);
                // Serialize leaves the stream at its end; without rewinding, Load would find no
                // content and throw.
                memoryStream.Position = 0;
                xmlDoc.Load(memoryStream);
                return xmlDoc.InnerXml;
            }
            catch
            {
                throw;
            }
            finally
            {
                memoryStream.Close();
            }
        }

        /// <summary>
        /// Reads a PegasusEntity from XML text, but the result is typed as object, so callers cast
        /// it back. A document with another root throws InvalidOperationException from Deserialize,
        /// and finally closes both readers either way.
        /// </summary>
        public static object DeSerializePegasusEntity(string xmlOfPegasusEntity)
        {

            // This instance only supplies the type for the serializer; the object returned is the
            // one Deserialize creates.
            PegasusEntity pegasusEntity = new PegasusEntity();
            StringReader stringReader = new StringReader(xmlOfPegasusEntity);
            XmlSerializer xmlSerilaizer = new XmlSerializer(pegasusEntity.GetType());
            // Setting XmlResolver to null stops the reader from fetching external DTDs or entities
            // named in the document.
            XmlReader xmlReader = new XmlTextReader(stringReader) { XmlResolver = null };

            try
            {
                return (PegasusEntity)xmlSerilaizer.Deserialize(xmlReader);
            }
            catch
            {
                throw;
            }
            finally
            {
                xmlReader.Close();
                stringReader.Close();
            }
        }

        /// <summary>
        /// String.Split keeps empty parts, so adjacent splitter characters give empty strings in
        /// the array; a null pNumber throws NullReferenceException.
        /// </summary>
        public static String[] GetNumberSplit(string pNumber, char[] pSplitter)
        {
            //pNumber = CONFIRM NUMBER, pSplitter = SplitCRSConfirmationNoKey
            return pNumber.Split(pSplitter);
        }

        /// <summary>
        /// Resolves pFileName against the web application through HttpContext.Current, so it only
        /// works during a request. It reads the file to the end; each time a read gives text while
        /// the reader's current name is newKey, that text replaces the earlier one, so the last
        /// match wins and an empty string comes back when there is none.
        /// </summary>
        public string GetCrsKeyFromXmlFile(string pFileName)//This method retrives Crs Key value from XmlFile
        {
            string newCrsKey = string.Empty;
            XmlTextReader xmlReader;
            xmlReader = new XmlTextReader(HttpContext.Current.Server.MapPath(pFileName));
            xmlReader.XmlResolver = null;

            if (xmlReader != null)
            {
                while (xmlReader.Read())
                {
                    // ReadString advances the reader, so the value is read once and kept.
                    string keyText = xmlReader.ReadString();
                    if (keyText.Length > 0 && xmlReader.Name == "newKey")
                    {
                        newCrsKey = keyText;
                    }
                }
            }
            return newCrsKey;
        }

        /// <summary>
        /// Example: "C:\in\res.xml" with status "_OK" gives "res", then the current time in
        /// FileDateFormat, then "_OK.xml". The folder part is dropped, so the result is a bare file
        /// name.
        /// </summary>
        public static string RenameFile(string pFileName, string pStatus)//This method builds the processed file name from the file name, the current date and the status, keeping the extension
        {
            string extension = Path.GetExtension(pFileName).ToString();            
            return Path.GetFileNameWithoutExtension(pFileName) + System.DateTime.Now.ToString(innConstants.FileDateFormat.ToString())+ pStatus + extension;
        }

        //This method converts excel file contents into comma delimited file
        public string ExcelToTextProcess(string ExcelFilePath, string TextFielPath, string PropertyId, string ReservationSource, string ReservationSubsource, string SkipData, string intColumnsInfo)
        {
            // Stays DEFAULTIDZERO unless at least one workbook starts processing; the check after
            // the loops uses this to report CheckFiles when no workbook was found.
            int returnValue = innConstants.DEFAULTIDZERO;

            string operationStatus;

            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(ExcelFilePath);//Gets the Directory information
                FileInfo[] excelfiles = dirInfo.GetFiles("*.xls");//Gets the files from information
                DirectoryInfo dInfo = Directory.CreateDirectory(TextFielPath);//Creates the directory if it does not exist

                // The status keeps CheckStatus unless a file or the whole run fails, and then the
                // exception message replaces it.
                operationStatus = innConstants.CheckStatus;
                foreach (FileInfo file in excelfiles)
                {
                    OleDbConnection oConn = null;
                    StreamWriter myWriter = null;
                    try
                    {
                        returnValue = innConstants.DEFAULTIDONE;

                        string ExcelFileName = file.FullName;
                        oConn = new OleDbConnection(ConnectionofExcel(ExcelFileName));//Makes Connection of Excel File

                        oConn.Open();
                        // Takes TABLE_NAME, the third column, from the first row of the OLE DB
                        // tables schema, so only one sheet per workbook is read. A workbook with
                        // no tables throws here and is reported through the per-file catch.
                        string ExcelSheetName = oConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null).Rows[0].ItemArray[2].ToString();
                        OleDbDataAdapter ds = new OleDbDataAdapter(QueryofExcel(ExcelSheetName), oConn);//Collects the data from excel file
                        DataSet dsExInfo = new DataSet();//Sets Empty DataSet
                        ds.Fill(dsExInfo, "ExcelInfo");//Stores Excel data into Dataset
                        string TextFileFolderName = dInfo.FullName;
                        string TextFileName = Path.GetFileNameWithoutExtension(file.Name) + ".txt";
                        // The writer appends, so reprocessing a workbook of the same name adds
                        // lines to the existing text file instead of replacing it.
                        myWriter = new StreamWriter(Path.Combine(TextFileFolderName, TextFileName), true);

                        // CheckValidRowOrNot returns true for rows to skip, so the negation keeps
                        // the rest. The sheet needs columns named First Name and Last Name, or the
                        // indexer throws and the workbook is abandoned. Kept rows read columns by
                        // position up to index 32, so the sheet needs at least 33 columns laid out
                        // in the order used below.
                        foreach (DataRow dr in dsExInfo.Tables["ExcelInfo"].Rows)
                        {
                            //Loop for each Row in the excel file                        
                            if (!CheckValidRowOrNot(SkipData, Convert.ToString(dr["First Name"]), Convert.ToString(dr["Last Name"]))) //Checks whether any row failing the conditions for CHECK VALID ROW                            
                            {                               
                                //if row is valid Begins Every Row is constructed to separate one field contents to another with comma
                                string InsertData = innConstants.AssignEmpty;

                                //Each Column Data is Formed as a String
                                InsertData += DefaultValues(PropertyId);
                                // Sheet values go through EachColumnData with their column name,
                                // so names listed in intColumnsInfo are written as unquoted
                                // integers and the others as quoted text.
                                InsertData += EachColumnData(dr.Table.Columns[24].ColumnName.ToString(), dr[24].ToString(), intColumnsInfo);//ReservationTypeId
                                InsertData += DefaultValues(innConstants.CrsHotelCancellationNo);
                                InsertData += EachColumnData(dr.Table.Columns[1].ColumnName.ToString(), dr[1].ToString(), intColumnsInfo);//HotelConfimrationNo
                                InsertData += EachColumnData(dr.Table.Columns[0].ColumnName.ToString(), dr[0].ToString(), intColumnsInfo);//FirstName
                                InsertData += EachColumnData(dr.Table.Columns[5].ColumnName.ToString(), dr[5].ToString(), intColumnsInfo);//Address1
                                InsertData += EachColumnData(dr.Table.Columns[6].ColumnName.ToString(), dr[6].ToString(), intColumnsInfo);//Address2
                                // Passing the DEFAULTIDZERO text selects the form with a trailing
                                // separator, which gives a quoted AssignEmpty placeholder field.
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += EachColumnData(dr.Table.Columns[7].ColumnName.ToString(), dr[7].ToString(), intColumnsInfo);//City
                                InsertData += EachColumnData(dr.Table.Columns[8].ColumnName.ToString(), dr[8].ToString(), intColumnsInfo);//State
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += EachColumnData(dr.Table.Columns[10].ColumnName.ToString(), dr[10].ToString(), intColumnsInfo);//CountryId
                                InsertData += EachColumnData(dr.Table.Columns[11].ColumnName.ToString(), dr[11].ToString(), intColumnsInfo);//Zip
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += EachColumnData(dr.Table.Columns[12].ColumnName.ToString(), dr[12].ToString(), intColumnsInfo);//Email
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += EachColumnData(dr.Table.Columns[22].ColumnName.ToString(), dr[22].ToString(), intColumnsInfo);//ArrivalDate
                                InsertData += EachColumnData(dr.Table.Columns[23].ColumnName.ToString(), dr[23].ToString(), intColumnsInfo);//DepartureDate
                                InsertData += EachColumnData(dr.Table.Columns[2].ColumnName.ToString(), dr[2].ToString(), intColumnsInfo);//Adults
                                InsertData += EachColumnData(dr.Table.Columns[3].ColumnName.ToString(), dr[3].ToString(), intColumnsInfo);//Childrens
                                // Writes the DEFAULTIDONE number unquoted with a separator, for
                                // fields that default to that integer.
                                InsertData += intColumnDataisOne();
                                InsertData += DefaultValues(innConstants.CrsRatePlan);
                                InsertData += EachColumnData(dr.Table.Columns[21].ColumnName.ToString(), dr[21].ToString(), intColumnsInfo);//RoomTypeId
                                InsertData += intColumnDataisOne();
                                InsertData += DefaultValues(innConstants.CrsReservationStatus);                                
                                InsertData += DefaultValues(ReservationSource);
                                InsertData += DefaultValues(ReservationSubsource);
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                // Commas become ~ and line feeds become | before EachColumnData
                                // runs, so this free text gains no comma entities and does not
                                // split the record across lines.
                                InsertData += EachColumnData(dr.Table.Columns[25].ColumnName.ToString(), dr[25].ToString().Replace(",", "~").Replace("\n", "|"), intColumnsInfo);//SpecialRequest
                                InsertData += DefaultValues(innConstants.CrsBookedDate);
                                InsertData += DefaultValues(innConstants.CrsLastUpdated);
                                InsertData += EachColumnData(dr.Table.Columns[14].ColumnName.ToString(), dr[14].ToString(), intColumnsInfo);//IATA
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += EachColumnData(dr.Table.Columns[16].ColumnName.ToString(), dr[16].ToString(), intColumnsInfo);//AgentID
                                InsertData += intColumnDataisOne();
                                InsertData += intColumnDataisOne();
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());                                
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += NullColumnData(innConstants.DEFAULTIDZERO.ToString());
                                InsertData += EachColumnData(dr.Table.Columns[26].ColumnName.ToString(), dr[26].ToString(), intColumnsInfo);//BillingInstructions
                                InsertData += EachColumnData(dr.Table.Columns[27].ColumnName.ToString(), dr[27].ToString(), intColumnsInfo);//HotelComment
                                InsertData += EachColumnData(dr.Table.Columns[28].ColumnName.ToString(), dr[28].ToString(), intColumnsInfo);//RoutingSUB
                                InsertData += EachColumnData(dr.Table.Columns[29].ColumnName.ToString(), dr[29].ToString(), intColumnsInfo);//NightsRemaining
                                InsertData += EachColumnData(dr.Table.Columns[30].ColumnName.ToString(), dr[30].ToString(), intColumnsInfo);//GroupBlockCode
                                InsertData += EachColumnData(dr.Table.Columns[31].ColumnName.ToString(), dr[31].ToString(), intColumnsInfo);//PromotionCode
                                InsertData += EachColumnData(dr.Table.Columns[19].ColumnName.ToString(), dr[19].ToString(), intColumnsInfo);//RoomCount
                                InsertData += EachColumnData(dr.Table.Columns[20].ColumnName.ToString(), dr[20].ToString(), intColumnsInfo);//Rate
                                // The final field goes through BindLastColumnData, which adds no
                                // separator and no comma escaping, so the line does not end with a
                                // separator.
                                InsertData += BindLastColumnData(dr[32].ToString());
                                

                                myWriter.WriteLine(InsertData);
                                // Writes AssignEmpty as a line of its own after each record,
                                // separating the records in the output.
                                myWriter.WriteLine(innConstants.AssignEmpty);
                                
                                //ends each Row is constructed
                            }
                        }
                        myWriter.Close();
                        oConn.Close();

                        // The Archive folder under ExcelFilePath must already exist, and a file of
                        // the same name there makes Move throw. Either way the catch records the
                        // error after the text file has been written.
                        File.Move(file.FullName, Path.Combine(ExcelFilePath + "\\Archive", Path.GetFileName(file.ToString()).ToString()));
                        File.Delete(file.FullName);
                    }
                    catch (Exception ex)
                    {
                        // A failure on one file is recorded and the loop moves on. The last such
                        // error is returned as the status.
                        operationStatus = ex.Message;
                        // On failure the writer and connection are closed before the loop moves
                        // on; the failing workbook is not moved and stays in the input folder.
                        if (myWriter != null)
                            myWriter.Close();
                        if (oConn != null)
                            oConn.Close();
                    }

                }
            }
            catch (Exception e)
            {
                // Catches failures outside the per-file loop, such as a missing ExcelFilePath
                // directory when the files are listed.
                operationStatus = e.Message;
            }
            // When no workbook entered processing, CheckFiles is returned; this also replaces an
            // outer error message raised before the first file.
            if (returnValue == innConstants.DEFAULTIDZERO)
                operationStatus = innConstants.CheckFiles;
            return operationStatus;//returns operation status or error message
        }

        //Constructs each and every field contents
        public string EachColumnData(string ColumnName, string ColumnValue, string intColumnsInfo)
        {
            // Escapes commas as &#44; first, then writes the value as an integer when ColumnName
            // is one of the names in intColumnsInfo. Example: intColumnsInfo "Adults,Childrens",
            // column Adults and value "2" give 2 plus CommaSeparator. Convert.ToInt32 throws on
            // blank or non-numeric text, which abandons the whole workbook in ExcelToTextProcess.
            string ColumnDataValue = string.Empty;
            ColumnValue = ColumnValue.Replace(",", "&#44;");
            foreach (string ArrIntValue in strArrIntergerColumns(intColumnsInfo))
            {
                if (ArrIntValue == ColumnName)
                {
                    ColumnDataValue = Convert.ToInt32(ColumnValue).ToString() + innConstants.CommaSeparator;
                }
            }
            if (ColumnDataValue == string.Empty)
            {
                // Arrival and departure values, matched by column name, are parsed with
                // Convert.ToDateTime under the current culture and rewritten as quoted yyyy-MM-dd;
                // text that does not parse throws.
                if (ColumnName == innConstants.crsArrivalDate || ColumnName == innConstants.crsDepartureDate)
                {
                    ColumnDataValue = AddQuotesToString(Convert.ToDateTime(ColumnValue.ToString()).ToString("yyyy-MM-dd")) + innConstants.CommaSeparator;
                }
                else
                {
                    ColumnDataValue = AddQuotesToString(ColumnValue) + innConstants.CommaSeparator;
                }
            }
            return ColumnDataValue;
        }

        /// <summary>
        /// Quotes the value with no trailing separator and no comma escaping; it is used for the
        /// last field of a record.
        /// </summary>
        public string BindLastColumnData(string columnValue)
        {
            return AddQuotesToString(columnValue);
        }
        //construcst default values " "
        public string DefaultValues(string ColumnData)
                    {
            // Constants and caller-supplied values are quoted as given, without the comma escaping
            // that EachColumnData applies.
            return AddQuotesToString(ColumnData) + innConstants.CommaSeparator;

        }
        //If there is no data inside any field of the excel file, for that field " " is considered
        public string NullColumnData(string CheckLastcolumn)
        {
            // Only the DEFAULTIDZERO text gives the separator; any other argument gives a bare
            // quoted AssignEmpty, the form for a record's last field.
            if (CheckLastcolumn == innConstants.DEFAULTIDZERO.ToString())
                return AddQuotesToString(innConstants.AssignEmpty) + innConstants.CommaSeparator;
            else
                return AddQuotesToString(innConstants.AssignEmpty);
        }
        //Constructs data " 1 " for default integer fields
        public string intColumnDataisOne()
        { 
             return innConstants.DEFAULTIDONE.ToString() + innConstants.CommaSeparator;
         }
        //returns Integer columns information based on which int columns depends on
        public string[] strArrIntergerColumns(string ColumnsInfo)
        {
            // Split treats each character of CommaSeparator as a delimiter, and names are compared
            // exactly, so spaces around names in intColumnsInfo stop them matching.
            return ColumnsInfo.Split(innConstants.CommaSeparator.ToCharArray());
        }
        //Checks Whether Rows contain data or not
        public bool CheckValidRowOrNot(string SkipData, string Firstname, string Lastname)
        {
            // Returns true for rows to skip: the trimmed first name is blank, or the first name
            // equals one of the SkipData entries exactly, case and spaces included. Split returns
            // at least one entry, so the blank check runs even when SkipData is empty. Example:
            // SkipData "Total,Name" skips a row whose first name is Total.
            bool CheckValidrow = false;
            string[] SkipDataArray = SkipData.Split(innConstants.CommaSeparator.ToCharArray());
            foreach (string TheValue in SkipDataArray)
            {
                if (Firstname.Trim() == string.Empty || Firstname.Trim() == "" || Firstname.Trim() == " ")
                {
                    CheckValidrow = true;
                }
                else if (Firstname == TheValue)
                {
                    CheckValidrow = true;
                }
            }
            return CheckValidrow;

        }
        //Constructs Data with Quotes
        public string AddQuotesToString(string ColumnData)
        {
            return "\"" + ColumnData + "\"";
        }
        //Builds Connection to Excel file
        public string ConnectionofExcel(string DataSource)
        {
            // Uses the Jet 4.0 OLE DB provider with Excel 8.0 properties, matching the .xls files
            // that ExcelToTextProcess lists; the provider must be installed on the host.
            return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataSource + ";Extended Properties=Excel 8.0";
        }

        public string QueryofExcel(string Sheetname)
        {
            // Brackets let a sheet name that holds spaces or symbols serve as the table name.
            return "select * from [" + Sheetname + "]";
        }
        /// <summary>
        /// Extracts the digits. Fewer than 12 are padded to at least 10 with leading zeros and get
        /// pAppend added; longer ones are only reparsed. The country id is prefixed, and a
        /// 1-3-3-4-4 digit pattern inserts dashes. Example: country "1", "(123) 456-7890" and
        /// append "0000" give 1234567890, then "112345678900000", then "1-123-4567890-0000". Text
        /// without a 15-digit run comes back unchanged, and more than 19 digits overflow
        /// long.Parse.
        /// </summary>
        public static string FormatPhoneNumber(string pCoutnryId, string pNumberString, string pAppend)
        {
            string formattedPhoneNo = ExtractNumbers(pNumberString);

            if (formattedPhoneNo.Length < 12)
            {
                formattedPhoneNo = String.Format("{0:D10}", long.Parse(formattedPhoneNo)) + pAppend;
            }
            else
            {
                formattedPhoneNo = String.Format("{0:D10}", long.Parse(formattedPhoneNo));
            }


            string txt = pCoutnryId + formattedPhoneNo;

            Regex r = new Regex(@"(?<CountryCode>\d{1})(?<AreaCode>\d{3})(?<Number>\d{3})(?<phone>\d{4})(?<extension>\d{4})");
            formattedPhoneNo = r.Replace(txt, "${CountryCode}-${AreaCode}-${Number}${phone}-${extension}");

            return formattedPhoneNo;
        }

        /// <summary>
        /// Formats by digit count. Up to 7 gives country--digits-, and up to 10 pads to 10 and
        /// gives country-3-7-. From 11 to 14 gives country-3-7-rest, exactly 15 becomes 1-3-7-4
        /// without the country id, and more than 15 returns an empty string. Example: country "1"
        /// and "123.456.7890" give "1-123-4567890-".
        /// </summary>
        public static string FormatPhoneNo(string pCountryId, string pNumberString)
        {
            string formattedPhoneNo = string.Empty;

            // Input with no digits gives "0" from ExtractNumbers and takes the first branch.
            string formattedPhoneNumbers = ExtractNumbers(pNumberString);

            if (formattedPhoneNumbers.Length <= 7)//up to 7 digit numbers
            {
                formattedPhoneNo = pCountryId + "--" + formattedPhoneNumbers.Trim() + "-";
                return formattedPhoneNo;
            }

            if (formattedPhoneNumbers.Length <= 10) //up to 10 digits
            {
                //3-3-4
                formattedPhoneNumbers = String.Format("{0:D10}", long.Parse(formattedPhoneNumbers));
                Regex r = new Regex(@"(?<AreaCode>\d{3})(?<Number>\d{3})(?<phone>\d{4})");
                formattedPhoneNo = r.Replace(formattedPhoneNumbers, "${AreaCode}-${Number}${phone}");
                formattedPhoneNo = pCountryId + "-" + formattedPhoneNo + "-";
                return formattedPhoneNo;
            }
            if (formattedPhoneNumbers.Length > 10 && formattedPhoneNumbers.Length < 15)  //11 to 14 digits
            {
                // For 11 to 14 digits, Length % 10 equals the number of digits after the tenth.
                // Example: 123456789012 gives country-123-4567890-12.
                formattedPhoneNo = pCountryId + "-" + formattedPhoneNumbers.Substring(0, 3) + "-" + formattedPhoneNumbers.Substring(3, 7) + "-" + formattedPhoneNumbers.Substring(10, formattedPhoneNumbers.Length % 10);
            }
            else if (formattedPhoneNumbers.Length == 15)
            {

                Regex r = new Regex(@"(?<CountryCode>\d{1})(?<AreaCode>\d{3})(?<Number>\d{3})(?<phone>\d{4})(?<extension>\d{4})");
                formattedPhoneNo = r.Replace(formattedPhoneNumbers, "${CountryCode}-${AreaCode}-${Number}${phone}-${extension}");

                return formattedPhoneNo;
            }


            return formattedPhoneNo;
        }

        //escapes everything apart from numbers
        public static string ExtractNumbers(string pString)
        {
            // Joins the matches of ExtractNumberPattern in order, and gives "0" when nothing
            // matches, so the phone formatters parse "0" rather than empty text.
            string ExtractedString = string.Empty;
            MatchCollection objMatchCollection = Regex.Matches(pString, innConstants.ExtractNumberPattern);

            //returns zero if the string has no numbers
            if (objMatchCollection.Count != innConstants.DEFAULTIDZERO)
            {
                foreach (Match m in objMatchCollection)
                {
                    ExtractedString += m.ToString();
                }
            }
            else
            {
                ExtractedString = innConstants.DEFAULTIDZERO.ToString();
            }
            return ExtractedString;
        }
        /// <summary>
        /// Creates the file on first use and appends after that, writing one line per call. Each
        /// call opens and closes the file, and a missing directory throws.
        /// </summary>
        public static void WriteToFile(string pFileName, string pRecordData)
        {
            if (!File.Exists(pFileName))
            {
                using (StreamWriter sw = File.CreateText(pFileName))
                {
                    sw.WriteLine(pRecordData);
                }
            }
            else
            {
                using (StreamWriter sw = File.AppendText(pFileName))
                {
                    sw.WriteLine(pRecordData);
                }
            }
        }
        /// <summary>
        /// Reads the first eight characters as an integer and lays its digits into ####-##-##, so
        /// an eight-digit year-month-day prefix becomes a dashed date for DateTime.Parse. Shorter
        /// input throws ArgumentOutOfRangeException and non-digits throw FormatException. A leading
        /// zero is lost in the int, which shifts the digits.
        /// </summary>
        public static DateTime FormatDateString(string pDate)
        {
            string dtStr = pDate.Substring(0, 8);
            dtStr = String.Format("{0:####-##-##}", int.Parse(dtStr));
            return DateTime.Parse(dtStr);
        }

       

    }

}
