/*
 * Builds the DataTable layouts for the line-item and payment grids, keeps track of the selected
 * folio item, and finds which folio (this master folio or one of its sub-folios) holds an item. It
 * also summarises amounts, loads category, rate and status tables through a new FolioQueries
 * object on each call, and fills web controls from them. Finally it generates room-charge folio
 * items from a reservation's room assignments. State is shared through fields: folioItems and
 * selectedFolioItem hold the selection, currentCategorySource and mainCategorySource hold the
 * category lists, and propertyID, MaxGiftCertificateNo and the package-tracking fields carry
 * values from one call to later calls. CreateAutoGenerationItems sets FolioMode and FolioStatusID
 * before creating any item and clears the package state when it finishes.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;

namespace zenraLix.innUtilsV2
{
    public partial class FolioClass : innUtilsV2.innUtilBase
    { 

        /// <summary>
        /// Copies one FolioItem into a row made from CreatePayGridTable; every column name used
        /// here must exist in that layout, or the DataRow indexer throws ArgumentException.
        /// </summary>
        private void FillPayRowWithItem(DataRow dRow, FolioItem fItem)
        {
            dRow["transactionID"] = fItem.transactionID;
            dRow["Date"] = fItem.dateEffective;
            dRow["Category"] = fItem.Category;
            dRow["CategoryID"] = fItem.CategoryID;
            dRow["PaymentDetails"] = fItem.itemDetail;
            dRow["referenceTypeId"] = fItem.referenceTypeId;
            dRow["referenceId"] = fItem.referenceId;
            dRow["note"] = fItem.note;

            // The item computes its own amount from the negated includeTaxesInGrid setting,
            // FolioEntityType and IsQuote, so the same item can show different amounts in folios
            // with different settings.
            dRow["amount"] = fItem.GetAmount(!includeTaxesInGrid, false, FolioEntityType, IsQuote);
            // Builds an image path from the status id, e.g. status 3 gives FolioImagesPath
            // followed by "3.gif".
            dRow["transactionStatus"] = innUtilsV2.innConstants.FolioImagesPath + fItem.transactionStatusID + ".gif";
            dRow["transactionStatusID"] = fItem.transactionStatusID;
            dRow["master"] = fItem.masterItem;
            dRow["taxAmount"] = fItem.amount_taxes_aggregate;
            
            // Filling a row also changes the item itself, since this marks it as already placed in
            // a grid.
            fItem.isIncludedInGrid = true;
        }

        /// <summary>
        /// Typed layout for the line-item grid; values stored later must convert to these types,
        /// and isTaxable is an Int32 column rather than a Boolean.
        /// </summary>
        private DataTable CreateLineGridTable()
        {
            DataTable goTable = new DataTable();
            goTable.Columns.Add("transactionID", Type.GetType("System.Int32"));
            goTable.Columns.Add("itemID", Type.GetType("System.Guid"));
            goTable.Columns.Add("Date", Type.GetType("System.DateTime"));
            goTable.Columns.Add("Category", Type.GetType("System.String"));
            goTable.Columns.Add("CategoryID", Type.GetType("System.Int32"));
            goTable.Columns.Add("displayCaption", Type.GetType("System.String"));
            goTable.Columns.Add("itemDetail", Type.GetType("System.String"));
            goTable.Columns.Add("note", Type.GetType("System.String"));
            goTable.Columns.Add("roomNumber", Type.GetType("System.String"));
            goTable.Columns.Add("propertyID", Type.GetType("System.Int32"));
            goTable.Columns.Add("propertyName", Type.GetType("System.String"));
            goTable.Columns.Add("reservationID", Type.GetType("System.String"));
            goTable.Columns.Add("amount", Type.GetType("System.Double"));
            goTable.Columns.Add("transactionStatus", Type.GetType("System.String"));
            goTable.Columns.Add("referenceTypeId", Type.GetType("System.Int32"));
            goTable.Columns.Add("referenceId", Type.GetType("System.Int32"));
            goTable.Columns.Add("parentItemId", Type.GetType("System.Guid"));
            goTable.Columns.Add("isMaster",Type.GetType("System.Boolean"));
            goTable.Columns.Add("ledgerAccountId", Type.GetType("System.Int32"));
            goTable.Columns.Add("isTaxable", Type.GetType("System.Int32"));
            goTable.Columns.Add("ledgerAccountTypeId", Type.GetType("System.Int32"));
            goTable.Columns.Add("dateStatement", Type.GetType("System.String"));
            goTable.Columns.Add("quantity", Type.GetType("System.Int32"));
            goTable.Columns.Add("giftCertificateNo", Type.GetType("System.Int32"));
            goTable.Columns.Add("issuedBy", Type.GetType("System.Int32"));
            goTable.Columns.Add("issuedTo", Type.GetType("System.String"));
            goTable.Columns.Add("dateInsert", Type.GetType("System.DateTime"));
            goTable.Columns.Add("dateAudited", Type.GetType("System.String"));
            goTable.Columns.Add("UserAudited", Type.GetType("System.Int32"));
            goTable.Columns.Add("taxAmount", Type.GetType("System.Double"));
            goTable.Columns.Add("derivedRateID", Type.GetType("System.Int32"));
            goTable.Columns.Add("itemStatus",Type.GetType("System.String"));
            goTable.Columns.Add("dueDate", Type.GetType("System.DateTime"));
            return goTable;
        }

        /// <summary>
        /// Returns a new empty line-item table on every call, so callers never share rows through
        /// it.
        /// </summary>
        public DataTable dtFItemsTable()
        {
            return CreateLineGridTable();
        }

        /// <summary>
        /// Payment grid layout; it must keep the same column names that FillPayRowWithItem writes.
        /// </summary>
        private DataTable CreatePayGridTable()
        {
            DataTable goTable = new DataTable();
            goTable.Columns.Add("transactionID", Type.GetType("System.Int32"));
            goTable.Columns.Add("Date", Type.GetType("System.DateTime"));
            goTable.Columns.Add("Category", Type.GetType("System.String"));
            goTable.Columns.Add("CategoryID", Type.GetType("System.Int32"));
            goTable.Columns.Add("PaymentDetails", Type.GetType("System.String"));
            goTable.Columns.Add("referenceTypeId", Type.GetType("System.Int32"));
            goTable.Columns.Add("referenceId", Type.GetType("System.Int32"));
            goTable.Columns.Add("note", Type.GetType("System.String"));
            goTable.Columns.Add("amount", Type.GetType("System.Double"));
            goTable.Columns.Add("transactionStatus", Type.GetType("System.String"));
            goTable.Columns.Add("transactionStatusID", Type.GetType("System.Int32"));
            goTable.Columns.Add("master", Type.GetType("System.Int32"));
            goTable.Columns.Add("taxAmount", Type.GetType("System.Double"));

            return goTable;
        }

        /// <summary>
        /// Returns the currentTable field itself, so changes made by a caller show up in this
        /// folio's table.
        /// </summary>
        public DataTable CurrentTable
        {
            get
            {
                return currentTable;
            }
        }

        /// <summary>
        /// Sets the selection by id: DefaultGuid clears it, and otherwise the first matching item
        /// wins. When no item matches, the previous selection stays in place.
        /// </summary>
        public void SelectedItem(Guid itemID)
        {
            if (itemID == innConstants.DefaultGuid)
            {
                selectedFolioItem = null;
                return;
            }
            for (int c=0; c<folioItems.Count; c++)
            {
                if (itemID == folioItems[c].itemID)
                {
                    selectedFolioItem = folioItems[c];
                    break;
                }
            }
        }

        /// <summary>
        /// Scans the items of the folio that is passed in, not this one, and goes through the whole
        /// list even after a match; it returns true if any item has the id.
        /// </summary>
        public bool chkItemExists(Guid itemID, FolioClass fClass)
        {
            bool flag=false;
            foreach(FolioItem fItem in fClass.folioItems)
            {
                if (itemID == fItem.itemID)
                { 
                    flag=true;
                }
            }
                    
            return flag;
        }

        /// <summary>
        /// This folio's own items are searched only when it is a master folio; otherwise only the
        /// sub-folios are searched. Returns the first folio that holds the item, or null when none
        /// does.
        /// </summary>
        public FolioClass getFolioForTheItem(Guid itemID)
        { 
            FolioClass fNew=null;
            bool flag=false;
            if (IsMasterFolio)
            {
                if(chkItemExists(itemID,this))
                {
                    flag=true;
                    fNew=this;
                }
            }
            if(!flag && subFolios.HtFolioObjects.Count > 0)
            {
                foreach(DictionaryEntry entry in SubFolios.HtFolioObjects)
                {
                    if(chkItemExists(itemID,SubFolios.getFolioObject((int)entry.Key)))
                    {
                        // The sub-folio is looked up a second time by the same key to return it.
                        fNew=SubFolios.getFolioObject((int)entry.Key);
                        break;
                    }
                }
            }
            return fNew;
        }

        /// <summary>
        /// Unlike SelectedItem, this accepts any item without checking that it belongs to
        /// folioItems.
        /// </summary>
        public void setSeletedPaymentItem(FolioItem fPayItem)
        {
            selectedFolioItem = fPayItem;
        }

        public FolioItem GetSelectedItem()
        {
            return selectedFolioItem;
        }

        /// <summary>
        /// Modes 3 and 4 return the selected item's summary and need a selection, because a null
        /// selectedFolioItem throws NullReferenceException; any other mode returns null.
        /// </summary>
        public SummaryBase GetAmountSummary(int mode)
        {
          if( mode==4 || mode==3)
          {
              return selectedFolioItem.TheAmountSummary;         
          }
          return null;
        }
      
        /// <summary>
        /// Adds up the amounts of child items whose parent is GCItemId and whose DirtyFlag is 2,
        /// then hands the running total to each sub-folio. Example: starting at 0 with children of
        /// 10 and 15 here and 5 in a sub-folio gives 30.
        /// </summary>
        public double GetAmount(Guid GCItemId, double amount)
        {
            foreach (FolioItem fitem in folioItems)
            {
                if (fitem.parentItemID == GCItemId && fitem.DirtyFlag == 2) //select all the child items of the GC line item
                {
                    amount = amount + fitem.amount;
                }
            }

            // Each sub-folio's GetAmount also walks that folio's own sub-folios, so the total
            // covers the whole tree.
            if (SubFolios != null)
            {
                foreach (DictionaryEntry entry in SubFolios.HtFolioObjects)
                {
                    amount = SubFolios.getFolioObject((int)entry.Key).GetAmount(GCItemId, amount);
                }
            }
            return amount;
        }

        /// <summary>
        /// Re-summarises bSummary over all items for entity type 1 or folio type 6, or over the
        /// statement date range for entity type 2. For any other case, bSummary is returned
        /// unchanged and still holds its last result.
        /// </summary>
        public SummaryBase GetAmountSummary()
        {         
            if (FolioEntityType == 1 || FolioType == 6)
            {
                bSummary.Summarize(folioItems,includePendingInTotal);
            }
            else if (FolioEntityType == 2)
            {
                string fromDate = string.Empty, toDate = string.Empty;
                // Null statement dates are passed on as empty strings.
                if (StatementFromDate == null)
                {
                    fromDate = string.Empty;
                }
                else
                {
                    fromDate = StatementFromDate;
                }
                if (StatementToDate == null)
                {
                    toDate = string.Empty;
                }
                else
                {
                    toDate = StatementToDate;
                }
                // The end date is passed before the start date here.
                bSummary.Summarize(folioItems,includePendingInTotal, toDate, fromDate);
            }
            return bSummary;
        }

        public int FolioID
        {
            set { folioID = value; }
            get { return folioID; }
        }

        /// <summary>
        /// Adds an itemStatus image path column only when the query result lacks one, e.g.
        /// itemStatusID 2 gives FolioImagesPath followed by "2.gif".
        /// </summary>
        public DataTable GetItemStatusDataTable()
        {
            folioQueries = new FolioQueries(ConnInnUtils);
            DataTable dt = folioQueries.getItemStatusTypesDS().Tables[0];
            if (!(dt.Columns.Contains("itemStatus")))
            {
                dt.Columns.Add("itemStatus", Type.GetType("System.String"));
                foreach (DataRow dr in dt.Rows)
                {

                    dr["itemStatus"] = innConstants.FolioImagesPath + dr["itemStatusID"]+".gif";
                }
            }
            return dt;
          
        }

        /// <summary>
        /// The dropdown is filled for this folio's clientID and townID together with the given user
        /// id.
        /// </summary>
        public void FillFolioPropertyList(DropDownList drpFolioProperty,int iUserID)
        {
            folioQueries = new FolioQueries(ConnInnUtils);
            folioQueries.FillFolioProperties(drpFolioProperty, clientID, townID, iUserID);
              
        }
        /// <summary>
        /// Loads categories, then drops ledger account types 6 and 7 unless isIncludeUnitExpRev is
        /// set, and type 8 unless isIncludeTravelAgentCommission is set. Types are compared as
        /// strings. The filtered result becomes currentCategorySource and is merged into
        /// mainCategorySource.
        /// </summary>
        public DataTable GetFolioCategories(int ledgerAccountID, int FolioProperyID, string systemLedgerAccount, bool isIncludeUnitExpRev,bool isIncludeTravelAgentCommission)
        {
            currentCategorySource = GetFolioCategories(ledgerAccountID,FolioProperyID,systemLedgerAccount);

            // Clone copies only the columns, and ImportRow copies the kept rows, so the filtered
            // table is separate from the queried one.
            DataTable tempTable = currentCategorySource.Clone();
            if (isIncludeUnitExpRev == false)
            {
                foreach (DataRow dr in currentCategorySource.Rows)
                {
                    if (dr["ledgerAccountTypeID"].ToString() != "6" && dr["ledgerAccountTypeID"].ToString() != "7")
                        tempTable.ImportRow(dr);
                }
                currentCategorySource = tempTable;
            }

            if (isIncludeTravelAgentCommission == false)
            {
                DataTable tempTable2 = currentCategorySource.Clone();               
                foreach (DataRow dr in currentCategorySource.Rows)
                {
                    if (dr["ledgerAccountTypeID"].ToString() != "8")
                        tempTable2.ImportRow(dr);
                }
                currentCategorySource = tempTable2;
            }            

            // The first call makes mainCategorySource the same object as the filtered table. Later
            // calls only add rows whose ledgerAccountID is not yet present, so the main list grows
            // into the union of every category set loaded so far.
            if (mainCategorySource == null)
            {
                mainCategorySource = currentCategorySource;
            }
            else
            {
                // The GroupJoin keeps current rows that have no match in the main table, comparing
                // ledgerAccountID as strings. Example: current ids 10 and 11 against main id 10
                // imports only 11.
                var missingrows = currentCategorySource.AsEnumerable().GroupJoin(mainCategorySource.AsEnumerable(), currenttbl => currenttbl["ledgerAccountID"].ToString(), maintbl => maintbl["ledgerAccountID"].ToString(),
                    (currenttbl, g) => new { currenttbl, g }).Where(c => c.g.Count() == 0).Select(c => c.currenttbl).ToList();

                foreach (var row in missingrows)
                {
                    mainCategorySource.ImportRow(row);
                }
            }
            return currentCategorySource;

        }

        /// <summary>
        /// For entity type 2 this overwrites the propertyID field with the given id, which changes
        /// later calls that read propertyID, such as GetFolioCategoriesTax and FillDisplayDropDown.
        /// Only the first table of the result is kept.
        /// </summary>
        public DataTable GetFolioCategories(int ledgerAccountID, int FolioProperyID, string systemLedgerAccount)
        {
            folioQueries = new FolioQueries(ConnInnUtils);
            if (FolioEntityType == 2)
            {
                propertyID = FolioProperyID;
            }
           currentCategorySource =folioQueries.GetFolioCategories(clientID,propertyID,ledgerAccountID, systemLedgerAccount, -1).Tables[0];
           return currentCategorySource;
        }

        /// <summary>
        /// Uses the propertyID field, so its result depends on whether an earlier
        /// GetFolioCategories call replaced that value.
        /// </summary>
        public DataTable GetFolioCategoriesTax(int ledgerAccountID, string systemLedgerAccount)
        {
            TaxCalculation tCalculation = new TaxCalculation(ConnInnUtils);
            return tCalculation.GetTaxDetails(clientID, propertyID, ledgerAccountID, systemLedgerAccount, -1).Tables[0];

        }

        public DataTable CurrentCategorySource
        {
            get
            {

                return currentCategorySource;
            }
        }

        /// <summary>
        /// The placeholder is inserted at index 0 after DataBind, so it stays first above the bound
        /// rates.
        /// </summary>
        public void FillRatesDropDown(DropDownList drpDisplay, int adults, int persons, DateTime arriveDate, DateTime departDate, int pSourceID, int pTownID, int pClientId, int pPropertyID, int pRoomClassID, int pRoomID, string folioItemDate, int ratePlanID, string ratePromoCode)
        {
            DataTable dttbl = FillRatesTable(adults, persons, arriveDate, departDate, pSourceID, pTownID, pClientId, pPropertyID, pRoomClassID, pRoomID, folioItemDate, ratePlanID, ratePromoCode);
            drpDisplay.Items.Clear();
            drpDisplay.DataSource = dttbl;
            drpDisplay.DataBind();
            Utils.InsertItemIntoDropDown(drpDisplay, "--Select--", null, 0);
        }

        /// <summary>
        /// Builds a two-column table of distinct rateID and rateDisplayName pairs from the rate
        /// query.
        /// </summary>
        public DataTable FillRatesTable(int adults, int persons, DateTime arriveDate, DateTime departDate, int sourceID, int pTownID, int clientId, int pPropertyID, int roomClassID, int roomID, string folioItemDate, int ratePlanID, string ratePromoCode)
        {
            DataTable dttbl = new DataTable();
            dttbl.Columns.Add("RateTaxID", Type.GetType("System.Int32"));

            dttbl.Columns.Add("RateTaxName", Type.GetType("System.String"));

            folioQueries = new FolioQueries(ConnInnUtils);
            DataTable dt = folioQueries.getRates(adults, persons, arriveDate, departDate, sourceID, pTownID, clientId, pPropertyID, roomClassID, roomID, folioItemDate, ratePlanID, ratePromoCode);
            // Starting from an empty clone means an empty query result leaves the loop with no
            // rows and returns an empty table.
            DataTable dtBlocked = dttbl.Clone();
            ReservationUtils coreUtil = new ReservationUtils();
            if (dt.Rows.Count > 0)
            {
                string[] f = new string[2] { "rateID", "rateDisplayName" };
                dtBlocked = coreUtil.SelectDistinct(dt, f);
            }

            for (int iCount = 0; iCount < dtBlocked.Rows.Count; iCount++)
            {
                DataRow dr = dttbl.NewRow();
                // The rate id is parsed from its string form, so a non-numeric value throws
                // FormatException.
                dr["RateTaxID"] = Convert.ToInt32(dtBlocked.Rows[iCount]["rateID"].ToString());
                dr["RateTaxName"] = dtBlocked.Rows[iCount]["rateDisplayName"].ToString();
                dttbl.Rows.Add(dr);

            }
            return dttbl;
        }

        /// <summary>
        /// Sets up the caption controls by ledger account type. Types 1, 5, 6 and 7 show the
        /// description, falling back to the name. Type 12 does the same and adds a gift certificate
        /// number. Types 2 and 4 bind rates or taxes to the dropdown. Any other type leaves both
        /// controls as they were.
        /// </summary>
        public void FillDisplayDropDown(int ledgerID, TextBox txtDisplay, DropDownList drpDisplay)
        {
            DataRow dr;
            dr = GetLedgerType(ledgerID);
            // The unboxing cast needs the column to hold an Int32, and the string casts below
            // throw on DBNull.
            int IntType = (int)dr["ledgerAccountTypeID"];

            if (IntType == 1 || IntType == 5 || IntType == 6 || IntType == 7)
            {
                txtDisplay.Text = (string)dr["ledgerAccountDescription"];

                if (txtDisplay.Text.Equals(""))
                {
                    txtDisplay.Text = (string)dr["ledgerAccountName"];
                }

                txtDisplay.Visible = true;
                drpDisplay.Visible = false;

            }
            else if (IntType == 12)
            {
                txtDisplay.Text = (string)dr["ledgerAccountDescription"];

                if (txtDisplay.Text.Equals(""))
                {
                    txtDisplay.Text = (string)dr["ledgerAccountName"];
                }

                GiftCertificate gCert = new GiftCertificate(ConnInnUtils);
                // When the number from GiftCertificate is not above MaxGiftCertificateNo,
                // MaxGiftCertificateNo plus DEFAULTIDONE is used instead, so numbers handed out
                // within this folio keep rising.
                int gCertNo = gCert.getNewGiftCertificateNumber(clientID);

                if (gCertNo <= MaxGiftCertificateNo)
                {
                    gCertNo = MaxGiftCertificateNo + innConstants.DEFAULTIDONE;

                }

                // A zero result never replaces the stored maximum.
                if (gCertNo != 0)
                {
                    MaxGiftCertificateNo = gCertNo;
                }

                // The caption becomes the account text, then "#", then the certificate number.
                txtDisplay.Text = txtDisplay.Text + "#" + Convert.ToString(gCertNo);

                txtDisplay.Visible = true;
                drpDisplay.Visible = false;


            }
            else if (IntType == 2 || IntType == 4)
            {
                // Rates or taxes for the current propertyID are bound to the dropdown, but the
                // text box holding the account name is the control left visible.
                folioQueries = new FolioQueries(ConnInnUtils);
                drpDisplay.DataSource = folioQueries.GetFolioRatesTaxes(propertyID, IntType);
                drpDisplay.DataBind();
                Utils.InsertItemIntoDropDown(drpDisplay, "--Select--", null, 0);

                txtDisplay.Visible = true;

                drpDisplay.Visible = false;
                txtDisplay.Text = (string)dr["ledgerAccountName"];

            }
        }

        /// <summary>
        /// Generates room-charge items from the room assignments. Short stays walk the list from
        /// roomAssignmentStart and group consecutive nights that share a rate by that rate's
        /// interval; long stays take rows from LongStayRates. Any ErrorMsg is passed on to the
        /// reservation at the end.
        /// </summary>
        public void CreateAutoGenerationItems(ArrayList roomsAssignmentList, int ledgerAccountID, int sourceID, DataSet dSetRateDetails, bool isTaxable, int roomAssignmentStart, Reservation currentReservation)
        {
            FolioMode = 3;
            FolioStatusID = 1;

            // Index 0 is read whatever roomAssignmentStart is, so an empty list throws
            // ArgumentOutOfRangeException, and PropertyID always comes from the first assignment.
            RoomAssignment roomAssign = (RoomAssignment)roomsAssignmentList[0];
            PropertyID = Convert.ToInt32(roomAssign.propertyID);
            RoomAssignment nextRoomAssign; int dateCount = 0; bool flag; int itCount,it;
            DataRow[] drow; int packageID = 0;
            int rooms = getRoomCount(roomsAssignmentList);
            int ii = roomsAssignmentList.Count;
            if (!currentReservation.IsLongRes)
            {
                int i = roomAssignmentStart;
                while (i < roomsAssignmentList.Count)
                {
                     roomAssign = (RoomAssignment)roomsAssignmentList[i];
                    // The assignment is too complex,we first fetch the rate intervals
                    drow = dSetRateDetails.Tables[0].Select("rateid = " + roomAssign.rateID);
                    if (drow != null && drow.Length > 0)
                    {
                        dateCount = Convert.ToInt32(drow[0]["rateInterval"].ToString());
                        int.TryParse(drow[0]["packageID"].ToString(), out packageID);
                    }
                    // A zero inventory rate, or an override without a package, produces one plain
                    // Room Charge item per assignment using the rate value rounded.
                    if (roomAssign.InvRate == innConstants.DEFAULTIDZERO || (roomAssign.RateOverrideIdV1 > 0 && packageID == 0))
                    {
                        string ratePlanName = string.Empty;
                        roomAssign.rateName = currentReservation.RatePlanName;
                        // A RatePlanID of "-1" leaves the plan name empty.
                        if (currentReservation.RatePlanID != "-1")
                        {
                            int clientid = Convert.ToInt32(currentReservation.propertyOptions.PropertyDetail.Tables[0].Rows[0]["clientID"].ToString());
                            ratePlanName = Convert.ToString(ReservationQueries.getRatePlanList(Convert.ToInt32(currentReservation.RatePlanID), clientid, ConnInnUtils).Tables[0].Rows[0]["ratePlanDesc"]);
                        }

                        CreateNewFolioItem(-1, Convert.ToDateTime(roomAssign.dateEffective), "Room Charge", ledgerAccountID, ratePlanName, Convert.ToInt32(roomAssign.roomID), roomAssign.roomNumber, -1, 2, Utils.getRoundValue(Convert.ToDouble(roomAssign.rateValue)), "1.gif", 1, isTaxable, 2, 1);
                        i = i + 1;
                    }
                    else // Else generate item for rate inteval ie items >= 1 for single rate interval
                    {
                        if (roomAssign.RateOverrideIdV1 > 0 && packageID > 0)
                        {
                            roomAssign.rateName = Convert.ToString(ReservationQueries.getRatePlanList(Convert.ToInt32(currentReservation.RatePlanID), Convert.ToInt32(currentReservation.propertyOptions.PropertyDetail.Tables[0].Rows[0]["clientID"].ToString()), ConnInnUtils).Tables[0].Rows[0]["ratePlanDesc"]);
                        }
                        if (roomAssign.RateOverrideIdV1 == 0 && roomAssign.DerivedRateID != innConstants.DEFAULTIDZERO)
                        {
                            DataSet dsDerivedRate = new DataSet() ;
                            folioQueries = new FolioQueries(ConnInnUtils);
                            dsDerivedRate = folioQueries.getRateDetails(roomAssign.DerivedRateID.ToString());
                            roomAssign.rateName = dsDerivedRate.Tables[0].Rows[0]["rateDisplayName"].ToString();
                        }

                        // Interval 1 bills each night alone; the component tax amount is rateValue
                        // minus componentAmount, e.g. 120 minus 100 gives 20.
                        if (dateCount == 1)
                        {
                            double componentTaxAmount = Convert.ToDouble(roomAssign.rateValue) - Convert.ToDouble(Utils.getValueForDataColumn(drow[0]["componentAmount"]));
                            CreateNewRoomChargeItem(drow[0], roomAssign, ledgerAccountID, isTaxable, dateCount, rooms, componentTaxAmount, ii);
                            i = i + 1;
                        }
                        else
                        {
                            // This will check if there is another assignment with same rateID
                            flag = true;
                            // itCount counts how many consecutive assignments share the current
                            // rate, capped at the rate interval. Example: a weekly rate on seven
                            // consecutive entries reaches 7.
                            itCount = 1;
                            it = i;
                            while (flag == true && it + 1 < roomsAssignmentList.Count)
                            {
                                nextRoomAssign = (RoomAssignment)roomsAssignmentList[it + 1];
                                if (roomAssign.rateID == nextRoomAssign.rateID && itCount < dateCount)
                                {
                                    itCount = itCount + 1;
                                    it = it + 1;
                                    // This means first two rooms have the same rateID so just generate one item for both rooms
                                    roomAssign = (RoomAssignment)roomsAssignmentList[it];
                                    drow = dSetRateDetails.Tables[0].Select("rateid = " + roomAssign.rateID);
                                    dateCount = Convert.ToInt32(drow[0]["rateInterval"].ToString());

                                }
                                else
                                {
                                    flag = false;
                                }
                            }
                            // itCount is counter for monitoring continous rateID and dateCount is the intervals to bill for.
                            if (itCount == dateCount)
                            {
                                roomAssign = (RoomAssignment)roomsAssignmentList[i];

                                drow = dSetRateDetails.Tables[0].Select("rateid = " + roomAssign.rateID);
                                dateCount = Convert.ToInt32(drow[0]["rateInterval"].ToString());
                                double componentTaxAmount = Convert.ToDouble(Utils.getValueForDataColumn(drow[0]["effectiveAmount"])) - Convert.ToDouble(Utils.getValueForDataColumn(drow[0]["componentAmount"]));
                               

                                CreateNewRoomChargeItem(drow[0], roomAssign, ledgerAccountID, isTaxable, dateCount, rooms, componentTaxAmount, ii);//Creating Line Item
                                i = i +dateCount;//Updating so that next rateID will be processed by the loop
                            }
                            else if (itCount < dateCount && roomsAssignmentList.Count > dateCount)
                            {
                                roomAssign = (RoomAssignment)roomsAssignmentList[i];

                                drow = dSetRateDetails.Tables[0].Select("rateid = " + roomAssign.rateID);
                                dateCount = Convert.ToInt32(drow[0]["rateInterval"].ToString());
                                //need to bill prorated amount for all days
                                if (System.Convert.ToBoolean(drow[0]["isProrated"].ToString()) == true)
                                {
                                    // Prorated rates bill each of the itCount nights as its own
                                    // item from the prorated amounts, moving i and roomAssign
                                    // forward night by night while reusing the first night's rate
                                    // row.
                                    bool proRateDayFlag = true;

                                    for (int billDayCount = 0; billDayCount < itCount; billDayCount++)
                                    {
                                        var componentTaxAmount = Convert.ToDouble(Utils.getValueForDataColumn(drow[0]["effectiveProrateAmount"])) - Convert.ToDouble(Utils.getValueForDataColumn(drow[0]["proRatedComponentAmount"]));
                                        CreateNewRoomChargeItem(drow[0], roomAssign, ledgerAccountID, isTaxable, dateCount, rooms, componentTaxAmount,proRateDayFlag, ii);
                                        i++;
                                        if (i < roomsAssignmentList.Count)
                                        {
                                            roomAssign = (RoomAssignment)roomsAssignmentList[i];
                                        }
                                    }
                                    
                                }
                                else // IsProrated is false, bill day wise amount
                                {
                                    // A rate without proration bills one item at the full amounts
                                    // for the partial block and skips its itCount nights.
                                    roomAssign = (RoomAssignment)roomsAssignmentList[i];

                                    drow = dSetRateDetails.Tables[0].Select("rateid = " + roomAssign.rateID);
                                    dateCount = Convert.ToInt32(drow[0]["rateInterval"].ToString());
                                    var componentTaxAmount = Convert.ToDouble(Utils.getValueForDataColumn(drow[0]["effectiveAmount"])) - Convert.ToDouble(Utils.getValueForDataColumn(drow[0]["componentAmount"]));                                  

                                    CreateNewRoomChargeItem(drow[0], roomAssign, ledgerAccountID, isTaxable, dateCount, rooms, componentTaxAmount, ii);                                    
                                    i = i + itCount;
                                }
                            }

                            else
                            {
                                // Covers the remaining cases, such as a stay list no longer than
                                // the interval, with one item at the full amounts, moving on by
                                // itCount. Because itCount is at least 1, every pass of the loop
                                // moves i forward.
                                roomAssign = (RoomAssignment)roomsAssignmentList[i];

                                drow = dSetRateDetails.Tables[0].Select("rateid = " + roomAssign.rateID);
                                dateCount = Convert.ToInt32(drow[0]["rateInterval"].ToString());

                                var componentTaxAmount = Convert.ToDouble(Utils.getValueForDataColumn(drow[0]["effectiveAmount"])) - Convert.ToDouble(Utils.getValueForDataColumn(drow[0]["componentAmount"]));
                                CreateNewRoomChargeItem(drow[0], roomAssign, ledgerAccountID, isTaxable, dateCount, rooms, componentTaxAmount, ii);
                                i = i + itCount;
                            }
                        }
                    }
                }
            }

            else //Long reservation
            {
                DataTable dTable = null;
                // The long-stay table is built from the reservation's dates, rate details and
                // assignments in the user's long reservation format, and each row becomes one item
                // billed over its own Interval.
                dTable = LongStayRates(currentReservation.StartDate, currentReservation.EndDate, dSetRateDetails.Tables[0], currentReservation.RoomsAssignmentList, innUserContainer.LongReservationFormat);
                if (dTable.Rows.Count > 0)
                {
                    foreach (DataRow row in dTable.Rows)
                    {
                        CreateNewFolioItem(-1, Convert.ToDateTime(row["DateEffective"]), "Room Charge", ledgerAccountID, row["rateDisplayName"].ToString(), Convert.ToInt32(row["roomID"].ToString()), row["roomNumber"].ToString(), Convert.ToInt32(row["rateID"]), 2, Utils.getRoundValue(Convert.ToDouble(row["Amount"])), "1.gif", 1, isTaxable, 2, Convert.ToInt32(row["Interval"]));

                        // For a package row, its components are created using the adult and child
                        // limits of the first assignment, since roomAssign is not advanced in this
                        // branch.
                        int packageid = Convert.ToInt32(Utils.getValueForDataColumn(row["packageID"]));
                        if (packageid != innConstants.ZERO)
                        {
                            isPackageAutoGenerated = true;
                            getComponentsForPackage(packageid, Convert.ToInt32(roomAssign.maxAdults), Convert.ToInt32(roomAssign.maxChildren), rooms, Convert.ToInt32(row["roomID"].ToString()), row["roomNumber"].ToString(), isTaxable, ii);
                            createFItemsForMonthlyComponents(Convert.ToDateTime(row["DateEffective"]), isTaxable, Convert.ToInt32(row["Interval"]));
                            // Each package id is recorded once, and PackageComponents is cleared
                            // before the next row is handled.
                            if (!arrPackageContainer.Contains(packageid))
                            {
                                arrPackageContainer.Add(packageid);
                            }
                            PackageComponents = null;
                        }

                    }
                }
            }
            // An error message gathered during generation is copied to the reservation.
            if (ErrorMsg != string.Empty)
            {
                currentReservation.ErrorMsg = ErrorMsg;
                
            }
            
            // Package tracking is reset so that the next generation run starts empty.
            isPackageAutoGenerated = false;
            arrPackageContainer = new ArrayList();
            
        }
    }
}
