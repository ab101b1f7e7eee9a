/*
 * Turns folio rows from DataTables into a tree of FolioItem objects and binds those items to
 * ASP.NET DataGrids. FillTheFolioArrayList builds master items. It attaches sub-transactions by
 * recursing on rows copied from a transaction table, and takes card details from a payment table.
 * The grid methods then walk folioItems, selectedFolioItem and each item's subTransactions.
 * Inclusion rides on each item's isIncludedInGrid flag: DataGridBind clears it on every item, the
 * date and gift filters set it back, and EnterRowsIntoTheLineGridTable reads it, so those calls
 * must run in that order. Display switches such as displayPendingItems, displayVoidItems and
 * showPaidItems decide which rows reach the grid, along with the account type.
 */
using Microsoft.ApplicationBlocks.Data;
using zenraLix.Events;
using zenraLix.PaymentProcessing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace zenraLix.innUtilsV2
{
    public partial class FolioClass : innUtilBase
    {
        /// <summary>
        /// Converts each row of dTable into a FolioItem and appends it to folioArray. Null columns
        /// fall back to -1 for numeric IDs, DefaultGuid for Guids, empty strings for text, and the
        /// current time for dateEffective and dateInsert. For master rows, matching rows of
        /// dTransTable become the item's subTransactions through a recursive call with master
        /// false, and dPayTable supplies card details for payment items. Neither table is read when
        /// master is false, so both may be null then. A null dTable adds nothing.
        /// </summary>
        public void FillTheFolioArrayList(DataTable dTable,
                                                List<FolioItem> folioArray,
                                                bool master,
                                                DataTable dTransTable,
                                                DataTable dPayTable)
        {
            if (dTable == null) return;
            // emptytable shares dTable's columns, so the sub-transaction rows copied into it carry
            // the same schema the recursive call reads back.
            DataTable emptytable = new DataTable();
            emptytable = dTable.Clone();
            
            foreach (DataRow dRow in dTable.Rows)
            {
                // Each item is built with the master flag and a reference back to this folio
                // object.
                FolioItem fItem = new FolioItem(master, this);
                // itemID keys the later lookups: the sub-transaction Select, the payment Select
                // and the aged-receivable payment match all compare against it.
                fItem.itemID = Convert.IsDBNull(dRow["itemID"]) ? innConstants.DefaultGuid : new Guid(dRow["itemID"].ToString());
                fItem.transactionID = Convert.IsDBNull(dRow["transactionID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dRow["transactionID"]);
                // Dates go through getClientDate as strings and are parsed back. A null date
                // becomes the current time after the same conversion, not a null.
                fItem.dateEffective = (Convert.IsDBNull(dRow["dateEffective"])) ? Convert.ToDateTime(getClientDate((DateTime.Now).ToString())) : Convert.ToDateTime(getClientDate((dRow["dateEffective"]).ToString()));
                fItem.ledgerAccountName = Convert.IsDBNull(dRow["ledgeraccountname"]) ? "" : Convert.ToString(dRow["ledgeraccountname"]);
                fItem.ledgeraccountID = Convert.IsDBNull(dRow["ledgeraccountid"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dRow["ledgeraccountid"]);
                fItem.ledgeraccounttypeid = Convert.IsDBNull(dRow["ledgeraccounttypeid"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dRow["ledgeraccounttypeid"]);
                // Category and CategoryID start as copies of the ledger account name and ID;
                // non-master items set them again from the same columns further down.
                fItem.Category = Convert.IsDBNull(dRow["ledgeraccountname"]) ? "" : Convert.ToString(dRow["ledgeraccountname"]);
                fItem.CategoryID = Convert.IsDBNull(dRow["ledgeraccountid"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dRow["ledgeraccountid"]);
                fItem.displayCaption = Convert.IsDBNull(dRow["displayCaption"]) ? "" : Convert.ToString(dRow["displayCaption"]);
                fItem.roomID = Convert.IsDBNull(dRow["roomID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dRow["roomID"]);
                fItem.roomNumber = Convert.IsDBNull(dRow["roomNumber"]) ? "" : Convert.ToString(dRow["roomNumber"]);
                fItem.propertyID = Convert.IsDBNull(dRow["propertyID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dRow["propertyID"]);
                fItem.propertyName = Convert.IsDBNull(dRow["propertyName"]) ? "" : Convert.ToString(dRow["propertyName"]);
                fItem.reservationID = Convert.IsDBNull(dRow["reservationID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dRow["reservationID"]);
                fItem.itemDetail = Convert.IsDBNull(dRow["itemDetail"]) ? "" : Convert.ToString(dRow["itemDetail"]);
                fItem.note = Convert.IsDBNull(dRow["note"]) ? "" : Convert.ToString(dRow["note"]);
                fItem.referenceId = Convert.IsDBNull(dRow["referenceId"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dRow["referenceId"]);
                fItem.referenceTypeId = Convert.IsDBNull(dRow["referenceTypeId"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dRow["referenceTypeId"]);
                // The amount is parsed from its string form and then rounded with
                // Utils.getRoundValue; a null amount becomes 0 without rounding.
                double amount = Convert.IsDBNull(dRow["amount"]) ? 0 : Convert.ToDouble(dRow["amount"].ToString());
                fItem.amount = Convert.IsDBNull(dRow["amount"]) ? 0 : Utils.getRoundValue(amount);
                fItem.transactionStatusID = Convert.IsDBNull(dRow["transactionStatusID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dRow["transactionStatusID"]);
                fItem.parentItemID = Convert.IsDBNull(dRow["parentItemID"]) ? innConstants.DefaultGuid : new Guid(dRow["parentItemID"].ToString());
                // isTaxable and isIgnore have no DBNull check, so these two columns must hold
                // values, since Convert.ToBoolean throws on DBNull.
                fItem.isTaxable = Convert.ToBoolean(dRow["isTaxable"]);
                fItem.isIgnore = Convert.ToBoolean(dRow["isIgnore"]);
                fItem.isPercent = (Convert.IsDBNull(dRow["isPercent"])) ? false : Convert.ToBoolean(dRow["isPercent"]);
                fItem.taxItemValue = Convert.IsDBNull(dRow["taxItemValue"]) ? 0 : Convert.ToDouble(dRow["taxItemValue"]);
                // GiftCertificateNo, IssuedBy and UserAudited are parsed from text, so a
                // non-numeric value throws a FormatException instead of falling back to -1.
                fItem.GiftCertificateNo = Convert.IsDBNull(dRow["giftCertificateNo"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dRow["giftCertificateNo"].ToString());
                fItem.IssuedBy = Convert.IsDBNull(dRow["issuedBy"]) ? innConstants.DefaultIDMinusOne : Int32.Parse(dRow["issuedBy"].ToString());
                fItem.IssuedTo = Convert.IsDBNull(dRow["issuedTo"]) ? string.Empty : dRow["issuedTo"].ToString();
                fItem.DateInsert = (Convert.IsDBNull(dRow["dateInsert"])) ? Convert.ToDateTime(getClientDate((DateTime.Now).ToString())) : Convert.ToDateTime(getClientDate((dRow["dateInsert"]).ToString()));
                // This string is replaced a few lines down by the dateAudited block, which either
                // formats it with Global.strDateFormat or sets it to null.
                fItem.dateAudited = Convert.IsDBNull(dRow["dateAudited"]) ? string.Empty : getClientDate(dRow["dateAudited"].ToString());
                fItem.UserAudited = Convert.IsDBNull(dRow["userAudited"]) ? innConstants.DefaultIDMinusOne : int.Parse(dRow["userAudited"].ToString());
                fItem.masterItem = master;
                // dateStatement, dateAudited and dateCommission are kept as strings in
                // Global.strDateFormat, with null meaning no date. getFolioItemsForSelectedDates
                // parses them back with Convert.ToDateTime when filtering by statement.
                if (Convert.IsDBNull(dRow["dateStatement"]))
                {
                    fItem.dateStatement = null;

                }
                else
                {
                    fItem.dateStatement = Convert.ToDateTime(getClientDate(dRow["dateStatement"].ToString()))
                                    .ToString(Global.strDateFormat);
                }
                if (Convert.IsDBNull(dRow["dateAudited"]))
                {
                    fItem.dateAudited = null;

                }
                else
                {
                    fItem.dateAudited = Convert.ToDateTime(getClientDate(dRow["dateAudited"].ToString()))
                                    .ToString(Global.strDateFormat);
                }
                if (Convert.IsDBNull(dRow["dateCommission"]))
                {
                    fItem.dateCommission = null;

                }
                else
                {
                    fItem.dateCommission = Convert.ToDateTime(getClientDate(dRow["dateCommission"].ToString()))
                                    .ToString(Global.strDateFormat);
                }
                fItem.DoNotRoute = ((Convert.IsDBNull(dRow["DoNotRoute"])) ? false : Convert.ToBoolean(dRow["DoNotRoute"]));
                // ParentPaymentItemID ties an item to a payment it sits under. Items with a
                // non-default value are dropped from the main line grid and appear only beneath
                // their parent in the detail, payment and advance deposit views.
                fItem.ParentPaymentItemID = Convert.IsDBNull(dRow["ParentPaymentItemID"]) ? innConstants.DefaultGuid : new Guid(dRow["ParentPaymentItemID"].ToString());
                // Payment status icons are worked out here only when the user container's
                // RunningAgedReceivables is 2, folioEntityType is 2 and AccountType is 1 or 7.
                // Otherwise ItemStatus keeps whatever value FolioItem gives it.
                if (innUserContainer != null && innUserContainer.RunningAgedReceivables == 2 && folioEntityType == 2)
                {
                    if (AccountType.Equals(1) || AccountType.Equals(7))
                    {
                        // A null dueDate leaves DueDate at its default. The overdue checks below
                        // compare against DueDate, so an item without a due date counts as not due.
                        if (!Convert.IsDBNull(dRow["dueDate"]))
                        {
                            // DueDate is parsed directly, without the getClientDate conversion
                            // used for the other dates.
                            fItem.DueDate = Convert.ToDateTime(dRow["dueDate"].ToString());
                        }

                        if (innUserContainer != null && innUserContainer.RunningAgedReceivables == 2 && ListFolioItemPayments != null)
                        {
                            // Only the first payment record with this itemID is used; its
                            // OpeningBalance, PaidAmount and TotalAmount feed the status checks
                            // below. With no record, the three amounts keep their defaults.
                            List<FolioItemPayment> fpaylist = ListFolioItemPayments.FindAll(delegate (FolioItemPayment fitempay)
                            {
                                return fitempay.ItemID == fItem.itemID;
                            });
                            if (fpaylist.Count > 0)
                            {
                                fItem.ItemBalAmount = fpaylist[0].OpeningBalance;
                                fItem.ItemPaidAmount = fpaylist[0].PaidAmount;
                                fItem.ItemTotalAmount = fpaylist[0].TotalAmount;
                            }
                        }
                        // The rules are checked in order. Ledger account type 3 gets no icon. The
                        // item is fully paid when paid covers the total, partially paid when the
                        // balance differs from the total, and unpaid when they are equal. Example:
                        // total 100 and paid 100 gives fully paid; total 100, balance 40 and paid
                        // 60 gives partially paid; total 100 and balance 100 gives unpaid. Both
                        // paid states need a positive amount and a master item, and fully paid
                        // also needs status other than 3. Unpaid needs only a master item.
                        if (fItem.ledgeraccounttypeid == 3)
                        {
                            fItem.ItemStatus = string.Empty;
                        }
                        else if (fItem.transactionStatusID != 3 && fItem.ItemPaidAmount >= 0 && fItem.ItemPaidAmount >= fItem.ItemTotalAmount && fItem.amount > 0 && fItem.masterItem)
                        {
                            //Fully Paid
                            fItem.ItemStatus = "Folio_Images/fully-paid.png";
                        }
                        else if (fItem.ItemTotalAmount != fItem.ItemBalAmount && fItem.amount > 0 && fItem.masterItem)
                        {
                            //partially Paid
                            if ((!DateTime.MinValue.Equals(fItem.DueDate.Date)) && (fItem.DueDate.Date < DateTime.Now.Date))
                            {
                                fItem.ItemStatus = "Folio_Images/partially-paid-due-envelope.png";
                            }
                            else
                            {
                                fItem.ItemStatus = "Folio_Images/partially-paid.png";
                            }
                        }
                        else if (fItem.ItemTotalAmount == fItem.ItemBalAmount && fItem.masterItem)
                        {
                            if ((!DateTime.MinValue.Equals(fItem.DueDate.Date)) && (fItem.DueDate.Date < DateTime.Now.Date))
                            {
                                fItem.ItemStatus = "Folio_Images/unpaid-due-envelope.png";
                            }
                            else
                            {
                                fItem.ItemStatus = string.Empty;
                            }
                        }
                    }
                }
                // emptytable is reused for every row of dTable; clearing it keeps the previous
                // item's sub-transactions out of this one.
                emptytable.Rows.Clear();

                if (master)
                {
                    // The filter quotes the item's Guid text, so only transaction rows carrying
                    // this exact itemID are copied.
                    DataRow[] ldRows =
                        dTransTable.Select("itemID = '" + fItem.itemID.ToString() + "'");
                    emptytable.Clear();
                    if (ldRows != null && ldRows.Length > 0)
                    {
                        foreach (DataRow dTransRow in ldRows)
                        {
                            DataRow emptyRow = emptytable.NewRow();
                            // Each column is copied by name into the clone of dTable's schema.
                            // dTransTable may have other columns but must have every one named
                            // here.
                            emptyRow["itemID"] = dTransRow["itemID"];
                            emptyRow["transactionID"] = dTransRow["transactionID"];
                            emptyRow["dateEffective"] = dTransRow["dateEffective"];
                            emptyRow["ledgerAccountName"] = dTransRow["ledgerAccountName"];
                            emptyRow["ledgeraccountID"] = dTransRow["ledgeraccountID"];
                            emptyRow["ledgeraccounttypeid"] = dTransRow["ledgeraccounttypeid"];
                            emptyRow["displayCaption"] = dTransRow["displayCaption"];
                            emptyRow["roomID"] = dTransRow["roomID"];
                            emptyRow["roomNumber"] = dTransRow["roomNumber"];
                            emptyRow["propertyID"] = dTransRow["propertyID"];
                            emptyRow["propertyName"] = dTransRow["propertyName"];
                            emptyRow["reservationID"] = dTransRow["reservationID"];
                            emptyRow["itemDetail"] = dTransRow["itemDetail"];
                            emptyRow["note"] = dTransRow["note"];
                            emptyRow["referenceId"] = dTransRow["referenceId"];
                            emptyRow["referenceTypeId"] = dTransRow["referenceTypeId"];
                            emptyRow["amount"] = dTransRow["amount"];
                            emptyRow["transactionStatusID"] = dTransRow["transactionStatusID"];
                            emptyRow["parentItemID"] = dTransRow["parentItemID"];
                            emptyRow["isTaxable"] = dTransRow["isTaxable"];
                            emptyRow["isIgnore"] = dTransRow["isIgnore"];
                            emptyRow["isPercent"] = dTransRow["isPercent"];
                            emptyRow["taxItemValue"] = dTransRow["taxItemValue"];
                            emptyRow["GiftCertificateNo"] = dTransRow["GiftCertificateNo"];
                            emptyRow["IssuedBy"] = dTransRow["IssuedBy"];
                            emptyRow["IssuedTo"] = dTransRow["IssuedTo"];
                            emptyRow["DateInsert"] = dTransRow["DateInsert"];
                            emptyRow["dateAudited"] = dTransRow["dateAudited"];
                            emptyRow["UserAudited"] = dTransRow["UserAudited"];
                            emptyRow["loginID"] = dTransRow["loginID"];
                            emptyRow["packageQuantity"] = dTransRow["packageQuantity"];
                            emptyRow["templateItemID"] = dTransRow["templateItemID"];
                            emptyRow["isVAT"] = dTransRow["isVAT"];
                            emptytable.Rows.Add(emptyRow);
                        }
                        // AcceptChanges marks the copied rows unchanged before the recursive call
                        // reads them.
                        emptytable.AcceptChanges();
                        // The recursive call runs with master false and null tables.
                        // Sub-transactions therefore get no nesting of their own and no payment
                        // details, and their status is forced to Posted unless it is a route
                        // status.
                        FillTheFolioArrayList(emptytable, fItem.subTransactions, false, null, null);
                    }


                    ((ItemBalance)fItem.bSummary).BalanceText = "Room Charges";
                    // Card details are looked up only for payment items, matching the payment
                    // table on both itemID and referenceId, which holds the payment ID. For
                    // referenceId 42 the filter ends with paymentID = '42'.
                    if (fItem.referenceTypeId == (int)zenraLix.Data.Types.ReferenceType.Payment)
                    {
                        DataRow[] foundRows;
                        foundRows = dPayTable.Select("itemID = '" +
                                                         fItem.itemID.ToString() + "' and paymentID = '" + fItem.referenceId.ToString() + "'");
                        // Only the first matching payment row is used, and PaymentInformation is
                        // set only when that row carries a card number; otherwise it stays as
                        // FolioItem leaves it.
                        if (foundRows.Length > 0)
                        {
                            DataRow dPayRow = foundRows[0];
                            if (dPayRow["creditCardNumber"] != null && dPayRow["creditCardNumber"].ToString() != String.Empty)
                            {
                                // isKeyedIn is parsed from its string form, so it must read True
                                // or False; transactionType must convert to an int.
                                fItem.PaymentInformation = new PaymentInfo(dPayRow["nameOnCard"].ToString(),
                                                                             dPayRow["creditCardNumber"].ToString(),
                                                                             dPayRow["expdate"].ToString(), string.Empty,
                                                                             dPayRow["address1"].ToString(),
                                                                             dPayRow["address2"].ToString(), dPayRow["city"].ToString(),
                                                                             dPayRow["stateName"].ToString(),
                                                                             dPayRow["postalCode"].ToString(),
                                                                             Convert.ToBoolean(dPayRow["isKeyedIn"].ToString()), 
                                                                             string.Empty, "1",Convert.ToInt32((dPayRow["transactionType"])),
                                                                             dPayRow["creditCardNumber"].ToString(), dPayRow["ccLast4digits"].ToString());
                            }
                        }
                    }
                }
                else
                {
                    // Non-master rows are sub-transactions. Any status other than the three
                    // post-charge route states becomes Posted, and the line grid then filters them
                    // as posted items.
                    fItem.Category = Convert.IsDBNull(dRow["ledgeraccountName"]) ? "" : Convert.ToString(dRow["ledgeraccountName"]);
                    fItem.CategoryID = Convert.IsDBNull(dRow["ledgeraccountID"]) ? innConstants.DefaultIDMinusOne : Convert.ToInt32(dRow["ledgeraccountID"]);
                    if (fItem.transactionStatusID != (int)zenraLix.Data.Types.Status.PostChargeRoute
                            && fItem.transactionStatusID != (int)zenraLix.Data.Types.Status.ApprovedPostCharge
                            && fItem.transactionStatusID != (int)zenraLix.Data.Types.Status.CancelPostChargeRoute)
                        fItem.transactionStatusID = (int)zenraLix.Data.Types.Status.Posted;
                }
                // UserUpdateDate repeats the dateInsert conversion, and loginid supplies the user
                // name shown with it.
                fItem.UserUpdateDate = (Convert.IsDBNull(dRow["dateinsert"])) ? Convert.ToDateTime(getClientDate((DateTime.Now).ToString())) : Convert.ToDateTime(getClientDate((dRow["dateinsert"]).ToString()));
                fItem.UserUpdateName = Convert.IsDBNull(dRow["loginid"]) ? string.Empty : Convert.ToString(dRow["loginid"]);
                fItem.ItemQuantity = Convert.ToInt32(Utils.getValueForDataColumn(dRow["packageQuantity"]));
                fItem.TemplateItemID = Convert.IsDBNull(dRow["templateItemID"]) ? innConstants.DefaultGuid : new Guid(dRow["templateItemID"].ToString());
                fItem.isVAT = Convert.IsDBNull(dRow["isVAT"]) ? false : Convert.ToBoolean(dRow["isVAT"]);
                // A null derivedRateID becomes 0, not the -1 used for the other IDs.
                fItem.DerivedRateID = Convert.IsDBNull(dRow["derivedRateID"]) ? 0 : Convert.ToInt32(dRow["derivedRateID"]);
                // itemIDNext is replaced with a new Guid whenever this item's ID differs from it,
                // and the new value is stored in Session under itemEntityCount.
                if (fItem.itemID != itemIDNext)
                {
                    itemIDNext = Guid.NewGuid();
                    Session["itemEntityCount"] = itemIDNext;
                }
                folioArray.Add(fItem);
            }
        }

        /// <summary>
        /// Finds Room Charge items in folioItems for roomID whose dateEffective equals the given
        /// date exactly, time included. Returns a three-item ArrayList: the rate template ID, the
        /// rate name, and the summed amount as text with two decimals. When nothing matches it
        /// returns three empty strings instead. With several matches the amounts add up, but the ID
        /// and name come from the last one. For two matches aggregating to 80 and 20, the third
        /// item is 100.00, formatted in the current culture.
        /// </summary>
        public ArrayList GetRateNameAndAmount(int roomID, string dateEffective)
        {
            bool found = false;
            ArrayList returnArray = new ArrayList();
            double total = 0;
            int rateTemplateID = 0;
            DateTime itemDate = new DateTime();
            DateTime wantedDate = new DateTime();
            string rateName = string.Empty;
            for (int i = 0; i <= folioItems.Count - 1; i++)
            {
                FolioItem fi = folioItems[i];
                itemDate = Convert.ToDateTime(folioItems[i].dateEffective.ToString());
                // The wanted date is parsed on each pass, so unparsable text throws a
                // FormatException, but only when folioItems is not empty.
                wantedDate = Convert.ToDateTime(dateEffective.ToString());
                if (fi.roomID == roomID)
                {
                    if (itemDate == wantedDate)
                    {
                        // The ledger account name must equal Room Charge exactly, case included.
                        if (fi.ledgerAccountName.Equals("Room Charge"))
                        {
                            // Aggregate runs on the item before its amount_aggregate is read,
                            // rounded and added to the total.
                            fi.Aggregate();
                            rateTemplateID = fi.referenceId;
                            rateName = fi.displayCaption.ToString();
                            total = total + Utils.getRoundValue(fi.amount_aggregate);
                            found = true;
                        }
                    }
                }
            }
            if (!found)
            {
                returnArray.Add(string.Empty);
                returnArray.Add(string.Empty);
                returnArray.Add(string.Empty);
            }
            else
            {
                returnArray.Add(rateTemplateID);
                returnArray.Add(rateName);
                returnArray.Add(String.Format("{0:F2}", total));
            }
            return returnArray;
        }

        /// <summary>
        /// Routes a display mode to a binding. Modes 1 and 2 bind the whole folio, 3 and 4 the
        /// selected item with its detail, and 5 the selected payment. Any other mode leaves the
        /// grid untouched.
        /// </summary>
        public void DataGridBind(int mode, System.Web.UI.WebControls.DataGrid dGrid)
        {
            if (mode == 1 || mode == 2)
                DataGridBind(dGrid, folioItems, true);
            else if (mode == 3 || mode == 4)
                DataGridBindItemDetails(dGrid);
            else if (mode == 5)
                DataGridBindPayment(dGrid);
        }

        /// <summary>
        /// Binds fItems through the inclusion flags. The flags are first cleared on every item. For
        /// account folios, the date filter and then the gift filter set them; when GiftDetails is
        /// set, the gift filter writes each top-level item's flag itself, so its choice replaces
        /// the date filter's. Rows are added with aggregate true, and the bound table is also kept
        /// in currentTable.
        /// </summary>
        public void DataGridBind(System.Web.UI.WebControls.DataGrid dGrid, List<FolioItem> fItems, bool includeAll)
        {
            DataTable lineTable = CreateLineGridTable();		resetFolioItemsToInclude(fItems, false);
            if (folioEntityType == (int)zenraLix.Data.Types.EntityType.Account)
            {
                getFolioItemsForSelectedDates(fItems);
                getFolioItemsForGiftFilter(fItems);
            }
            else
            {
                // Folios that are not accounts skip both filters and include every item, subject
                // only to the row filters applied next.
                resetFolioItemsToInclude(fItems, true);
            }
            EnterRowsIntoTheLineGridTable(lineTable, fItems, includeAll, true);
            dGrid.DataSource = lineTable;
            currentTable = lineTable;
            dGrid.DataBind();
        }

        //In case of Advance Deposit Ledger then the bind is different as a Advance deposit folio has to be 
        //shown on the selected item
        public void ShowAdavanceDepositLedger(System.Web.UI.WebControls.DataGrid dGrid, FolioClass advDepositFolioobj)
        {
            // Lists, under the selected item, the advance deposit folio's items that belong to
            // payments linked to it. The line table layout is used only for Company and
            // TravelAgent account folios when the selected item is not a payment; every other case
            // uses the pay table. With no selected item, an empty table is bound.
            DataTable lineTable = null;
            if (FolioEntityType == (int)zenraLix.Data.Types.EntityType.Account)
            {
                if (AccountType == (int)zenraLix.Data.Types.AccountType.Company
                    || AccountType == (int)zenraLix.Data.Types.AccountType.TravelAgent)
                {
                    if (selectedFolioItem != null && selectedFolioItem.ledgeraccounttypeid != (int)zenraLix.Data.Types.LedgerAccountType.payment)
                    {
                        lineTable = CreateLineGridTable();
                    }
                    else { lineTable = CreatePayGridTable(); }
                }
                else { lineTable = CreatePayGridTable(); }
            }
            else { lineTable = CreatePayGridTable(); }
            // Linked payments are folio items whose ParentPaymentItemID equals the selected item's
            // itemID.
            List<FolioItem> listPayments = new List<FolioItem>();
            if (this.selectedFolioItem != null)
            {
                foreach (FolioItem item in folioItems)
                {
                    if (item.ParentPaymentItemID == this.selectedFolioItem.itemID)
                    {
                        listPayments.Add(item);
                    }
                }
                if (listPayments.Count > 0)
                {
                    foreach (FolioItem fitem in listPayments)
                    {
                        foreach (FolioItem advitem in advDepositFolioobj.FolioItems)
                        {
                            // An advance deposit item is shown when its parentItemID matches a
                            // linked payment, and its own sub-transactions follow it directly as
                            // separate rows.
                            if (advitem.parentItemID == fitem.itemID)
                            {
                                DataRow dRow = lineTable.NewRow();
                                // The same three-way test that chose the table picks the fill
                                // method here, so each row matches the table's columns.
                                if (FolioEntityType == (int)zenraLix.Data.Types.EntityType.Account)
                                {
                                    if (AccountType == (int)zenraLix.Data.Types.AccountType.Company
                                        || AccountType == (int)zenraLix.Data.Types.AccountType.TravelAgent)
                                    {
                                        if (selectedFolioItem != null && selectedFolioItem.ledgeraccounttypeid != (int)zenraLix.Data.Types.LedgerAccountType.payment)
                                        {
                                            FillRowWithItem(dRow, advitem, false);
                                        }
                                        else { FillPayRowWithItem(dRow, advitem); }
                                    }
                                    else { FillPayRowWithItem(dRow, advitem); }
                                }
                                else { FillPayRowWithItem(dRow, advitem); }

                                lineTable.Rows.Add(dRow);
                                foreach (FolioItem tranfitem in advitem.subTransactions)
                                {
                                    DataRow trandRow = lineTable.NewRow();
                                    if (FolioEntityType == (int)zenraLix.Data.Types.EntityType.Account)
                                    {
                                        if (AccountType == (int)zenraLix.Data.Types.AccountType.Company
                                       || AccountType == (int)zenraLix.Data.Types.AccountType.TravelAgent)
                                        {
                                            if (selectedFolioItem != null && selectedFolioItem.ledgeraccounttypeid != (int)zenraLix.Data.Types.LedgerAccountType.payment)
                                            {
                                                FillRowWithItem(trandRow, tranfitem, false);
                                            }
                                            else { FillPayRowWithItem(trandRow, tranfitem); }
                                        }
                                        else { FillPayRowWithItem(trandRow, tranfitem); }
                                    }
                                    else { FillPayRowWithItem(trandRow, tranfitem); }

                                    lineTable.Rows.Add(trandRow);
                                }
                            }

                        }
                    }
                }
            }

            dGrid.DataSource = lineTable;
            dGrid.DataBind();
        }

        /// <summary>
        /// Runs only when GiftDetails is set. For each top-level item, GiftCertificate decides
        /// inclusion, and the same flag is pushed down to all of its sub-transactions. GiftDetails
        /// is set to null afterwards, so the filter applies to a single bind.
        /// </summary>
        public void getFolioItemsForGiftFilter(List<FolioItem> fItems)
        {
            if (giftDetails != null)
            {
                GiftCertificate gf = new GiftCertificate(ConnInnUtils);
                foreach (FolioItem f in fItems)
                {
                    bool include = gf.CheckFolioItemAddedToGridorNot(f, giftDetails);
                    f.isIncludedInGrid = include;
                    resetFolioItemsToInclude(f.subTransactions, include);
                }
                GiftDetails = null;
            }
        }

        /// <summary>
        /// Binds the selected item, then all of its sub-transactions, which are forced to included
        /// first; rows are not aggregated. selectedFolioItem must be set, or the first fill throws.
        /// </summary>
        public void DataGridBindItemDetails(System.Web.UI.WebControls.DataGrid dGrid)
        {
            DataTable lineTable = CreateLineGridTable();
            DataRow dRow = lineTable.NewRow();
            FillRowWithItem(dRow, selectedFolioItem, false);
            lineTable.Rows.Add(dRow);
            resetFolioItemsToInclude(selectedFolioItem.subTransactions, true);
            EnterRowsIntoTheLineGridTable(lineTable, selectedFolioItem.subTransactions, true, false);

            // For a negative amount, the payments linked to this item and their sub-transactions
            // are added too, and the whole table is re-sorted by transactionID. The selected
            // item's row therefore need not stay first. Rows added here bypass the status and paid
            // filters of the line grid.
            if (selectedFolioItem.amount < 0)
            {
                List<FolioItem> listPayments = new List<FolioItem>();
                DataTable dt;
                foreach (FolioItem item in folioItems)
                {
                    if (item.ParentPaymentItemID == this.selectedFolioItem.itemID)
                    {
                        listPayments.Add(item);
                    }
                }
                if (listPayments.Count > 0)
                {
                    foreach (FolioItem fitem in listPayments)
                    {
                        DataRow dRow1 = lineTable.NewRow();
                        FillRowWithItem(dRow1, fitem, false);
                        lineTable.Rows.Add(dRow1);
                        foreach (FolioItem tranfitem in fitem.subTransactions)
                        {
                            DataRow dRow2 = lineTable.NewRow();
                            FillRowWithItem(dRow2, tranfitem, false);
                            lineTable.Rows.Add(dRow2);
                        }
                    }
                }
                ReservationQueries rq = new ReservationQueries();
                // The DataView sorted on transactionID is handed to
                // ReservationQueries.CreateTable, and its result is bound in place of lineTable.
                dt = ReservationQueries.CreateTable(new DataView(lineTable) { Sort = "transactionID" });
                dGrid.DataSource = dt;
                dGrid.DataBind();
            }
            else
            {
                dGrid.DataSource = lineTable;
                dGrid.DataBind();
            }
        }

        /// <summary>
        /// Binds the selected payment, its sub-transactions, every payment linked to it and their
        /// sub-transactions into the pay table, with no status filtering. The result is always
        /// sorted by transactionID. selectedFolioItem must be set.
        /// </summary>
        public void DataGridBindPayment(System.Web.UI.WebControls.DataGrid dGrid)
        {
            DataTable payTable = CreatePayGridTable();
            DataRow dRow = payTable.NewRow();
            FillPayRowWithItem(dRow, selectedFolioItem);
            payTable.Rows.Add(dRow);
            EnterRowsIntoThePayGridTable(payTable, selectedFolioItem.subTransactions);
            List<FolioItem> listPayments = new List<FolioItem>();
            DataTable dt;
            foreach (FolioItem item in folioItems)
            {
                if (item.ParentPaymentItemID == this.selectedFolioItem.itemID)
                {
                    listPayments.Add(item);
                }
            }
            if (listPayments.Count > 0)
            {
                foreach (FolioItem fitem in listPayments)
                {
                    DataRow dRow1 = payTable.NewRow();
                    FillPayRowWithItem(dRow1, fitem);
                    payTable.Rows.Add(dRow1);
                    foreach (FolioItem tranfitem in fitem.subTransactions)
                    {
                        DataRow dRow2 = payTable.NewRow();
                        FillPayRowWithItem(dRow2, tranfitem);
                        payTable.Rows.Add(dRow2);
                    }
                }
            }
            ReservationQueries rq = new ReservationQueries();
            dt = ReservationQueries.CreateTable(new DataView(payTable) { Sort = "transactionID" });
            dGrid.DataSource = dt;
            dGrid.DataBind();
        }

        /// <summary>
        /// Only ever sets items to included, never back, so it depends on DataGridBind clearing the
        /// flags first. With both dates set, dateEffective must fall in the inclusive range. With
        /// only the from date, the item's statement date must equal it, or its commission date for
        /// a Guest parent account. With neither date, items lacking that date are included. A to
        /// date alone, or a missing AccountParent in the last two cases, includes nothing.
        /// </summary>
        private void getFolioItemsForSelectedDates(List<FolioItem> fItems)
        {
            foreach (FolioItem f in fItems)
            {                   
                if (StatementFromDate != null & StatementToDate != null)
                {
                    // The bounds are compared with time included, so if StatementToDate parses to
                    // midnight, an item stamped later that day falls outside.
                    if (f.dateEffective >= Convert.ToDateTime(StatementFromDate) && f.dateEffective <= Convert.ToDateTime(StatementToDate))
                    {
                        f.isIncludedInGrid = true;
                        resetFolioItemsToInclude(f.subTransactions, true);
                    }
                }
                else
                {
                    if (StatementFromDate != null & StatementToDate == null)
                    {
                        if (AccountParent != null)                    
                        {
                            if 
                            (
                                !(AccountParent.AccountType == ((Int32)zenraLix.Data.Types.AccountType.Guest).ToString()) 
                                    ? ((f.dateStatement != null) && (Convert.ToDateTime(f.dateStatement) == Convert.ToDateTime(StatementFromDate)))
                                    : ((f.dateCommission != null) && (Convert.ToDateTime(f.dateCommission) == Convert.ToDateTime(StatementFromDate)))
                            )
                            {
                                {
                                f.isIncludedInGrid = true;
                                resetFolioItemsToInclude(f.subTransactions, true);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (StatementFromDate == null & StatementToDate == null)
                        {
                            if (AccountParent != null)                            
                            {
                                if 
                                (
                                    !(AccountParent.AccountType == ((Int32)zenraLix.Data.Types.AccountType.Guest).ToString()) 
                                        ? (f.dateStatement == null)
                                        : (f.dateCommission == null)
                                )
                                {
                                    {
                                    f.isIncludedInGrid = true;
                                    resetFolioItemsToInclude(f.subTransactions, true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets isIncludedInGrid on every item and, recursively, on sub-transactions at any depth.
        /// A null list, including an item's empty subTransactions reference, is skipped.
        /// </summary>
        public void resetFolioItemsToInclude(List<FolioItem> fItems, bool isInclude)
        {
            if (fItems == null) return;

            foreach (FolioItem fi in fItems)
            {
                fi.isIncludedInGrid = isInclude;
                resetFolioItemsToInclude(fi.subTransactions, isInclude);
            }
        }

        /// <summary>
        /// Builds the same table as the item detail view but returns it without binding. The
        /// sub-transaction flags are not reset here, so only those already marked included can
        /// appear.
        /// </summary>
        public DataTable selectedItemDetails()
        {
            DataTable lineTable = CreateLineGridTable();
            DataRow dRow = lineTable.NewRow();
            FillRowWithItem(dRow, selectedFolioItem, false);
            lineTable.Rows.Add(dRow);
            EnterRowsIntoTheLineGridTable(lineTable, selectedFolioItem.subTransactions, true, false);
            return lineTable;
        }

        /// <summary>
        /// Adds at most one row per top-level item of fItems that passes the filters;
        /// sub-transactions get no rows of their own. Pending items need displayPendingItems, void
        /// items need displayVoidItems, and items with isItemAdvanceUtilised set are skipped.
        /// </summary>
        private void EnterRowsIntoTheLineGridTable(DataTable dTable, List<FolioItem> fItems, bool includeAll, bool aggregate)
        {
            bool include;
            foreach (FolioItem fItem in fItems)
            {
                // The flag is cleared on the item itself, so a payment-linked item stays excluded
                // after this call until some later reset sets it again.
                if (fItem.ParentPaymentItemID != innConstants.DefaultGuid)
                {
                    fItem.isIncludedInGrid = false;
                }
                if (fItem.isIncludedInGrid)
                {
                    if (fItem.transactionStatusID != (int)zenraLix.Data.Types.Status.Pending || displayPendingItems)
                    {
                        if (fItem.transactionStatusID != (int)zenraLix.Data.Types.Status.Void || displayVoidItems)
                        {
                            if (!fItem.isItemAdvanceUtilised)
                            {
                                DataRow dRow = dTable.NewRow();
                                include = false;
                                // A payment item fills the row itself when it is a master not in
                                // cancelled-route status, when it is posted, or when it is a void
                                // or cancelled master and displayVoidItems is on. Otherwise the
                                // row is filled from qualifying sub-transactions.
                                if (fItem.ledgeraccounttypeid == (int)zenraLix.Data.Types.LedgerAccountType.payment)
                                {
                                    if (folioEntityType == (int)zenraLix.Data.Types.EntityType.Account)
                                    {
                                        if (AccountType == (int)zenraLix.Data.Types.AccountType.Company
                                            || AccountType == (int)zenraLix.Data.Types.AccountType.TravelAgent)
                                        {
                                            fItem.ItemStatus = string.Empty;
                                        }
                                    }
                                    if ((fItem.masterItem && fItem.transactionStatusID != (int)zenraLix.Data.Types.Status.CancelPostChargeRoute)
                                        || ((fItem.transactionStatusID == (int)zenraLix.Data.Types.Status.Void || fItem.transactionStatusID == (int)zenraLix.Data.Types.Status.CancelPostChargeRoute) && (displayVoidItems && fItem.masterItem))
                                        || (fItem.transactionStatusID == (int)zenraLix.Data.Types.Status.Posted))
                                    {
                                        FillRowWithItem(dRow, fItem, aggregate);
                                        include = true;
                                    }
                                    else
                                    {
                                        // Each qualifying sub-transaction refills the same row, so
                                        // the row keeps the last one's values and at most one row
                                        // is added for this payment.
                                        foreach (FolioItem fIt in fItem.subTransactions)
                                        {
                                            if ((fIt.masterItem && fIt.transactionStatusID != (int)zenraLix.Data.Types.Status.Void && fIt.transactionStatusID != (int)zenraLix.Data.Types.Status.CancelPostChargeRoute) || displayVoidItems)
                                            {
                                                FillRowWithItem(dRow, fIt, aggregate);
                                                include = true;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // For Company and TravelAgent account folios the paid-status
                                    // icon is recomputed here, with the Void status blocking the
                                    // fully paid icon.
                                    if (folioEntityType == (int)zenraLix.Data.Types.EntityType.Account)
                                    {
                                        if (AccountType == (int)zenraLix.Data.Types.AccountType.Company
                                            || AccountType == (int)zenraLix.Data.Types.AccountType.TravelAgent)
                                        {
                                            // Unsaved items, with transactionID still -1, get no
                                            // icon and are always kept.
                                            if (fItem.transactionID == innConstants.DefaultIDMinusOne)
                                            {
                                                fItem.ItemStatus = string.Empty;
                                            }
                                            else
                                            {
                                                if (fItem.transactionStatusID != (int)zenraLix.Data.Types.Status.Void && fItem.ItemPaidAmount >= 0 && fItem.ItemPaidAmount >= fItem.ItemTotalAmount && fItem.amount > 0 && fItem.masterItem)
                                                {
                                                    //Fully Paid
                                                    fItem.ItemStatus = "Folio_Images/fully-paid.png";
                                                }
                                                else if (fItem.ItemTotalAmount != fItem.ItemBalAmount && fItem.amount > 0 && fItem.masterItem)
                                                {
                                                    //partially Paid
                                                    if ((!DateTime.MinValue.Equals(fItem.DueDate.Date)) && (fItem.DueDate.Date < DateTime.Now.Date))
                                                    {
                                                        fItem.ItemStatus = "Folio_Images/partially-paid-due-envelope.png";
                                                    }
                                                    else
                                                    {
                                                        fItem.ItemStatus = "Folio_Images/partially-paid.png";
                                                    }

                                                }
                                                else if (fItem.ItemTotalAmount == fItem.ItemBalAmount && fItem.masterItem)
                                                {
                                                    if ((!DateTime.MinValue.Equals(fItem.DueDate.Date)) && (fItem.DueDate.Date < DateTime.Now.Date))
                                                    {
                                                        fItem.ItemStatus = "Folio_Images/unpaid-due-envelope.png";
                                                    }
                                                    else
                                                    {
                                                        fItem.ItemStatus = string.Empty;
                                                    }
                                                }
                                            }

                                            FillRowWithItem(dRow, fItem, aggregate);
                                            // The row is built first and kept only if the item is
                                            // unsaved, showPaidItems is on, or it is not fully
                                            // paid; a non-master item whose total and paid are
                                            // both zero also stays. Example: on a master item,
                                            // total 100 and paid 100 is hidden when showPaidItems
                                            // is off, while paid 60 keeps it.
                                            if (fItem.transactionID == innConstants.DefaultIDMinusOne || showPaidItems
                                                || (!showPaidItems &&
                                                    (fItem.ItemTotalAmount != fItem.ItemPaidAmount
                                                        || (!fItem.masterItem && fItem.ItemTotalAmount == fItem.ItemPaidAmount && fItem.ItemTotalAmount == 0)
                                                    )
                                                   )
                                                )
                                            {
                                                include = true;
                                            }
                                            else { include = false; }
                                        }
                                        else
                                        {
                                            FillRowWithItem(dRow, fItem, aggregate);
                                            include = true;
                                        }
                                    }
                                    else
                                    {
                                        FillRowWithItem(dRow, fItem, aggregate);
                                        include = true;
                                    }
                                }
                                // A row left out is discarded, even though FillRowWithItem already
                                // marked the item included.
                                if (include) dTable.Rows.Add(dRow);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one pay row per item, with no filtering and no recursion into deeper
        /// sub-transactions.
        /// </summary>
        private void EnterRowsIntoThePayGridTable(DataTable dTable, List<FolioItem> fItems)
        {
            DataRow dRow = null;
            foreach (FolioItem fItem in fItems)
            {
                dRow = dTable.NewRow();
                FillPayRowWithItem(dRow, fItem);
                dTable.Rows.Add(dRow);
                dRow = null;
            }
        }
        /// <summary>
        /// Copies the grid columns from fItem into dRow, which must come from CreateLineGridTable
        /// so these column names exist. As a side effect it marks the item included in the grid.
        /// </summary>
        private void FillRowWithItem(DataRow dRow, FolioItem fItem, bool aggregate)
        {
            dRow["transactionID"] = fItem.transactionID;
            dRow["itemID"] = fItem.itemID;
            dRow["Date"] = fItem.dateEffective;
            dRow["Category"] = fItem.Category;
            dRow["CategoryID"] = fItem.CategoryID;
            dRow["displayCaption"] = fItem.displayCaption;
            dRow["itemDetail"] = fItem.itemDetail;
            dRow["note"] = fItem.note;
            dRow["roomNumber"] = fItem.roomNumber;
            dRow["propertyID"] = fItem.propertyID;
            dRow["propertyName"] = fItem.propertyName;
            // reservationID is written as text, and the -1 default shows as an empty cell.
            if (fItem.reservationID != innConstants.DefaultIDMinusOne)
            {
                dRow["reservationID"] = fItem.reservationID.ToString();
            }
            else
            {
                dRow["reservationID"] = string.Empty;
            }
            // GetAmount picks the displayed amount from the tax setting, the aggregate flag, the
            // entity type and the quote flag. taxAmount below always comes from
            // amount_taxes_aggregate, whatever aggregate is.
            dRow["amount"] = fItem.GetAmount(includeTaxesInGrid, aggregate, folioEntityType, IsQuote);
            // The status icon path is built from the status ID: status 5, for example, gives
            // FolioImagesPath followed by 5.gif.
            dRow["transactionStatus"] = innConstants.FolioImagesPath + fItem.transactionStatusID.ToString() + ".gif";
            dRow["referenceTypeId"] = fItem.referenceTypeId;
            dRow["referenceId"] = fItem.referenceId;
            dRow["parentItemId"] = fItem.parentItemID;
            dRow["isMaster"] = fItem.masterItem;
            dRow["ledgerAccountId"] = fItem.ledgeraccountID;
            dRow["isTaxable"] = fItem.isTaxable;
            dRow["ledgerAccountTypeId"] = fItem.ledgeraccounttypeid;
            dRow["dateStatement"] = fItem.dateStatement;
            dRow["quantity"] = fItem.ItemQuantity;

            dRow["giftCertificateNo"] = fItem.GiftCertificateNo;
            dRow["issuedBy"] = fItem.IssuedBy;
            dRow["issuedTo"] = fItem.IssuedTo;
            dRow["DateInsert"] = fItem.DateInsert;
            dRow["DateAudited"] = fItem.dateAudited;
            dRow["UserAudited"] = fItem.UserAudited;
            dRow["taxAmount"] = fItem.amount_taxes_aggregate;
            fItem.isIncludedInGrid = true;
            dRow["derivedRateID"] = fItem.DerivedRateID;
            dRow["itemStatus"] = fItem.ItemStatus;
            // An item without a due date writes DateTime.MinValue here.
            dRow["dueDate"] = fItem.DueDate.Date;

        }


    }
}
