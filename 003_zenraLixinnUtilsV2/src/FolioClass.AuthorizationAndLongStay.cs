/*
 * Handles several folio jobs that share the folio's items, its sub-folios and a SQL connection or
 * command. It picks a direct-bill payment method for a reservation's account, and finds or cancels
 * card authorisations. It splits a long stay into billing intervals and prices each one. It writes
 * checked folio item payments as XML through the caller's command, sums charges for credit-limit
 * checks, and moves a payment's child items to another folio. Methods taking isUseSubFolio go only
 * one sub-folio level down, while the credit-limit sums recurse through every level.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using zenraLix.PaymentProcessing;
using System.IO;
using zenraLix.Folio.ViewModels;
using zenraLix.Folio.Core.Misc;
using Microsoft.ApplicationBlocks.Data;
using System.Linq;

namespace zenraLix.innUtilsV2
{   
    public partial class FolioClass : innUtilBase
    {
        /// <summary>
        /// Fills PaymentTypeId, BillingTypeID, BillingTypeName and PaymentReferenceID from the
        /// payment methods open to the folio's account. Nothing changes unless TransAccountRefID is
        /// set, the account row exists and the account's payment type is DirectBill.
        /// </summary>
        public void AddBillingInfoForAutoType(Reservation pParent)
        {
            AccountQuries accountQuries = new AccountQuries(ConnInnUtils);

            if (TransAccountRefID != innConstants.DefaultIDMinusOne)
            {
                // Only the first row of the first table is read; an empty result skips all the
                // work below.
                DataSet accountDetails = accountQuries.getAccountDetails(TransAccountRefID);
                if (accountDetails.Tables[0].Rows.Count > 0)
                {
                    string pPaymentTypeId = Convert.ToString(accountDetails.Tables[0].Rows[0]["accountPaymentTypeId"]);
                    // The payment type column is compared as text against the DirectBill enum
                    // value written as a number string.
                    if (pPaymentTypeId.Equals(((int)AccountPaymentType.DirectBill).ToString()))
                    {
                        DataTable Payments = new DataTable();
                        int rAccountId = -1;
                        int uAccountId = -1;
                        string pBillingTypeName = string.Empty;

                        // Travel-agent accounts pass their ID as rAccountId; member, unit-owner
                        // and group accounts pass it as uAccountId; the other stays -1.
                        // pBillingTypeName is the ledger account name later used to pick the
                        // payment row, and stays empty for any other account type.
                        if (AccountType == (int)zenraLix.Folio.Core.Misc.AccountType.TravelAgent)
                        {
                            rAccountId = TransAccountRefID;
                            pBillingTypeName = "Account (Travel Agent)";
                        }
                        else if (AccountType == (int)zenraLix.Folio.Core.Misc.AccountType.Member
                            || AccountType == (int)zenraLix.Folio.Core.Misc.AccountType.UnitOwner
                            || AccountType == (int)zenraLix.Folio.Core.Misc.AccountType.Group)
                        {
                            uAccountId = TransAccountRefID;
                            if (AccountType == (int)zenraLix.Folio.Core.Misc.AccountType.Member)
                            {
                                pBillingTypeName = "Account (Corp/Member)";
                            }
                            else if (AccountType == (int)zenraLix.Folio.Core.Misc.AccountType.UnitOwner)
                            {
                                pBillingTypeName = "Account (Unit Owner)";
                            }
                            else if (AccountType == (int)zenraLix.Folio.Core.Misc.AccountType.Group)
                            {
                                pBillingTypeName = "Account (Group)";
                            }
                        }
                        // QuickRes folios filter payment methods by property as well as account;
                        // account folios pass only the account ID, with -1 for the property. Any
                        // other FolioEntityType leaves Payments as the empty table, so the block
                        // below does nothing.
                        if (FolioEntityType == (int)FolioEntityTypes.QuickRes)
                        {
                            Payments = Utils.setDistinctValueToPayments(FolioPaymentMethods(ClientID, pParent.PropertyID, innConstants.DefaultIDMinusOne, uAccountId, rAccountId, innConstants.DefaultIDMinusOne));
                        }
                        else if (FolioEntityType == (int)FolioEntityTypes.AccountFolio)
                        {
                            Payments = Utils.setDistinctValueToPayments(FolioPaymentMethods(ClientID, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne, TransAccountRefID, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne));
                        }

                        try
                        {
                            if (Payments.Rows.Count > 0)
                            {
                                DataRow drowPayment;
                                // A room-level assignment wins. When TransAccountRoomID is set
                                // (not null and not the -1 string), the payment row is matched by
                                // room; otherwise it is matched by the billing type name chosen
                                // above. If no row matches, indexing the empty Select result
                                // throws, and the catch leaves all four properties unchanged.
                                if (TransAccountRoomID != null && TransAccountRoomID != innConstants.DefaultIDMinusOneString)
                                {
                                    drowPayment = Payments.Select("roomid='" + TransAccountRoomID + "'")[0];
                                }
                                else
                                {
                                    drowPayment = Payments.Select("originalLedgerAccountName='" + pBillingTypeName + "'")[0];
                                }                                   
                                PaymentTypeId = drowPayment["paymentID"].ToString();
                                BillingTypeID = drowPayment["ledgerAccountId"].ToString();
                                BillingTypeName = drowPayment["ledgerAccountDescription"].ToString();
                                // Resolved by the parent reservation from this folio, the same
                                // filtered payment table and the shared connection.
                                PaymentReferenceID = pParent.GetPaymentReferenceIdForFolio(this, Payments, false, ConnInnUtils);
                            }
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether any gateway authorisation of authType exists. This folio is checked
        /// first, then each sub-folio when isUseSubFolio is set. Sub-folios are called with
        /// isUseSubFolio false, so the search goes one level down and stops at the first hit.
        /// </summary>
        public bool CheckAuthorizeList(int authType, SqlConnection ConnInnUtils, bool isUseSubFolio)
        {
            PaymentGateways paymentGateways = new PaymentGateways(ConnInnUtils);
            // The second filter argument is passed as null; one matching row is enough to return
            // true.
            if (paymentGateways.getAuthList(FolioID, null, authType).Rows.Count >= 1)
            {
                return true;
            }

            if (isUseSubFolio && SubFolios != null)
            {
                foreach (DictionaryEntry deFolio in SubFolios.HtFolioObjects)
                {
                    FolioClass currentFolio = SubFolios.getFolioObject((int)deFolio.Key);
                    if (currentFolio.CheckAuthorizeList(authType, ConnInnUtils, false))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This folio's authorisations are voided only when its balance is exactly zero. Every
        /// sub-folio, when isUseSubFolio is set, is cancelled regardless of its own balance. The
        /// boolean results of the per-folio cancellations are not read, so a failure in one folio
        /// does not stop the others.
        /// </summary>
        public void CancelAuthorisedTransactions(int identity, int folioEntityType, int propertyID, SqlConnection ConnInnUtils, bool isUseSubFolio, string dateEffective = "")
        {
            //void authorised folio items        
            if (GetAmountSummary().Balance == 0)
            {
                CancelAuthorisedTransaction(identity, folioEntityType, propertyID, ConnInnUtils, dateEffective);
            }
            if (isUseSubFolio && SubFolios != null)
            {
                foreach (DictionaryEntry deFolio in SubFolios.HtFolioObjects)
                {
                    FolioClass currentFolio = SubFolios.getFolioObject((int)deFolio.Key);
                    currentFolio.CancelAuthorisedTransaction(identity, folioEntityType, propertyID, ConnInnUtils, dateEffective);
                }
            }
        }

        /// <summary>
        /// Cancels each authorisation row listed for FolioID through a new Payment built from
        /// identity and folioEntityType, using the row's ItemId as the transaction GUID. Returns
        /// true once all rows are processed, including when there are none. Any exception, such as
        /// an ItemId that is not a GUID, stops the loop and returns false; rows handled earlier are
        /// not rolled back here.
        /// </summary>
        private bool CancelAuthorisedTransaction(int identity, int folioEntityType, int propertyID, SqlConnection ConnInnUtils, string dateEffective = "")
        {
            try
            {
                PaymentGateways paymentGateways = new PaymentGateways(ConnInnUtils);
                DataTable dtPayGtwy_Auth = paymentGateways.getAuthList(FolioID);
                foreach (DataRow rowPayGtwy in dtPayGtwy_Auth.Rows)
                {
                    Payment zenraLixPayment = new Payment(identity, folioEntityType, ConnInnUtils);
                    zenraLixPayment.CancelAuthorizeTransaction(this, new Guid(rowPayGtwy["ItemId"].ToString()), propertyID, dateEffective);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sums the amounts of this folio's own items whose status is Authorized; sub-folios are
        /// not included. Aggregate runs on each such item before its amount is read, so the total
        /// uses the aggregated amount. Returns 0.0 when no item is authorised.
        /// </summary>
        public double calculateAuthAmount()
        {
            double authAmount = 0.0;
            foreach (FolioItem fI in FolioItems)
            {
                if (fI.transactionStatusID == (int)innConstants.TransactionStatusValues.Authorized)
                {
                    fI.Aggregate();
                    authAmount += fI.amount;
                }
            }
            return authAmount;
        }

        /// <summary>
        /// Splits the stay from startDate to endDate into billing intervals and prices each one. It
        /// returns one row per interval with rate, room, start date, length in nights and charge.
        /// levelOption 1 repeats on the booked date, 2 breaks on the first of each month, and any
        /// other value on the last day. dtRates must hold roomClassId, SeasonStartDate,
        /// SeasonEndDate, proRateAmount, isProrated, effectiveAmount, rateId, rateDisplayName and
        /// packageID. RoomsAssignmentList must hold RoomAssignment objects.
        /// </summary>
        public DataTable LongStayRates(DateTime startDate, DateTime endDate, DataTable dtRates, ArrayList RoomsAssignmentList, int levelOption)
        {
            // DateEffective is kept as text, Interval as a count of nights and Amount as a double
            // rounded to two decimals.
            DataTable dtLongStay = new DataTable("LongStay");
            dtLongStay.Columns.Add("rateID", typeof(int));
            dtLongStay.Columns.Add("roomID", typeof(int));
            dtLongStay.Columns.Add("roomNumber", typeof(string));
            dtLongStay.Columns.Add("rateDisplayName", typeof(string));
            dtLongStay.Columns.Add("DateEffective", typeof(string));
            dtLongStay.Columns.Add("Interval", typeof(int));
            dtLongStay.Columns.Add("Amount", typeof(double));
            dtLongStay.Columns.Add("packageID", typeof(int));

            // days counts whole nights, the Days part of the TimeSpan; a zero or negative span
            // returns an empty table because the loop never runs.
            int days = (endDate - startDate).Days;
            int TDays = 0;
            DateTime DateEffective;

            int totalDays = 0;
            totalDays = days;

            // lastIr stays 0 until the first levelOption 1 interval has been charged in full; the
            // check near the end of the loop then sets it to i.
            int lastIr = 0;

            // i is the number of nights already covered; each pass adds the interval length TDays.
            // For example, a 60-night stay from 10 March with levelOption 2 gives intervals of 22
            // nights (10 to 31 March), then 30 (April), then 8.
            int i = 0;
            while (i < days)
            {

                // The first pass starts at startDate itself, and for levelOption 1 it also resets
                // lastIr to 0.
                if (i == 0)
                {
                    DateEffective = startDate;
                    if (levelOption == 1)
                    {
                        TDays = RepeatDateBooked(DateEffective, totalDays);
                        lastIr = i;
                    }
                    else if (levelOption == 2)
                    {
                        TDays = FirstDayEachMonth(startDate, totalDays, i);
                    }
                    else
                    {
                        TDays = LastDayEachMonth(DateEffective, totalDays, i);
                    }
                }
                else if (levelOption == 1)
                {
                    DateEffective = startDate.AddDays(i);
                    TDays = RepeatDateBooked(DateEffective, totalDays);
                }
                else if (levelOption == 2)
                {
                    DateEffective = startDate.AddDays(i);
                    TDays = FirstDayEachMonth(DateEffective, totalDays, i);
                }
                else
                {
                    DateEffective = startDate.AddDays(i);
                    TDays = LastDayEachMonth(DateEffective, totalDays, i);
                }

                // totalDays is updated before the row is priced, so the pricing below sees the
                // nights left after this interval; totalDays == 0 marks the last interval.
                i += TDays;
                totalDays = days - i;

                DataRow r = dtLongStay.NewRow();


                // Stored in the current culture's DateTime.ToString form; the same string form is
                // parsed back for the room match below.
                r["DateEffective"] = DateEffective.ToString();

                int roomClassID = 0;
                RoomAssignment rAssignment = null;
                // Takes the first room assignment whose date equals the interval's start date. If
                // none matches, roomId and roomNumber stay null and roomClassID stays 0, so only
                // rates filed under room class 0 are considered.
                for (int j = 0; j < RoomsAssignmentList.Count; j++)
                {
                    rAssignment = (RoomAssignment)RoomsAssignmentList[j];

                    // Both sides go through DateTime.Parse, so the assignment's date string is
                    // compared as a DateTime value rather than as text.
                    if (DateTime.Parse(rAssignment.dateEffective) == DateTime.Parse(DateEffective.ToString()))
                    {
                        r["roomId"] = rAssignment.roomID;
                        r["roomNumber"] = rAssignment.roomNumber;
                        roomClassID = Convert.ToInt32(rAssignment.roomClassID);
                        break;
                    }
                }


                double minAmount = 0;
                double amount = 0;
                double amt = 0;
                int rateID = 0;
                int rateID1 = 0;
                int packageID = 0;
                string rateName1 = string.Empty;
                string rateName = string.Empty;
                double proRateAmt1 = 0;
                bool isProRated1 = false;
                double proRateAmt = 0;
                bool isProRated = false;
                // Only rate rows for the assigned room class are read; the filter compares
                // roomClassId as a number.
                foreach (DataRow r1 in dtRates.Select("roomClassId =" + roomClassID.ToString()))
                {

                    // A rate row counts only when its season covers the interval's start date; the
                    // rest of the interval is not checked. packageID keeps the value from the last
                    // covering row that has one.
                    DateTime rateStart = Convert.ToDateTime(r1["SeasonStartDate"].ToString());
                    DateTime rateEnd = Convert.ToDateTime(r1["SeasonEndDate"].ToString());
                    if (((rateStart <= DateEffective) && (rateEnd >= DateEffective)))
                    {
                        proRateAmt1 = Convert.ToDouble(r1["proRateAmount"].ToString());
                        isProRated1 = Convert.ToBoolean(r1["isProrated"].ToString());
                        amount = Convert.ToDouble(r1["effectiveAmount"].ToString());
                        rateID1 = Convert.ToInt32(r1["rateId"].ToString());
                        rateName1 = Convert.ToString(r1["rateDisplayName"].ToString());
                        if (r1["packageID"] != System.DBNull.Value)
                        {
                            packageID = Convert.ToInt32(r1["packageID"].ToString());
                        }
                        if (minAmount == 0)
                        {
                            minAmount = amount;
                            rateID = rateID1;
                            rateName = rateName1;
                            proRateAmt = proRateAmt1;
                            isProRated = isProRated1;
                        }
                        else if (minAmount != 0 && amount > minAmount)
                        {
                            amount = minAmount;
                            rateID1 = rateID;
                            rateName1 = rateName;
                            proRateAmt1 = proRateAmt;
                            isProRated1 = isProRated;
                        }
                    }

                    minAmount = amount;
                    rateID = rateID1;
                    rateName = rateName1;
                    proRateAmt = proRateAmt1;
                    isProRated = isProRated1;
                }

                // amt starts at the rate amount picked for the interval, then is prorated or kept
                // whole depending on where the interval starts in its month and how long it is.
                amt = minAmount;
                r["rateID"] = rateID;
                r["rateDisplayName"] = rateName;
                r["Interval"] = TDays;
                // A packageID of 0, meaning no covering row had a package, is written as DBNull.
                if (packageID != innConstants.DEFAULTIDZERO)
                {
                    r["packageID"] = packageID;
                }
                else
                {
                    r["packageID"] = System.DBNull.Value;
                }

                // daysTillEndOfMonth holds the day of the month, so daysInmonth -
                // daysTillEndOfMonth is the number of days after the start date in that month.
                int daysInmonth = DateTime.DaysInMonth(DateEffective.Year, DateEffective.Month);
                int daysTillEndOfMonth = DateEffective.Day;

                // First case: more than two days left in the month, or the last interval. Prorated
                // rates charge (amount / days in month) × nights, or proRateAmt × nights capped at
                // the full amount; other rates charge the full amount. For example, 3100 over
                // March's 31 days for a 22-night interval gives 100 × 22 = 2200.00. The
                // two-decimal format-and-parse round trip rounds the amount to cents.
                if ((daysInmonth - daysTillEndOfMonth) > 2 || totalDays == 0)
                {
                    if (isProRated)
                    {
                        if (proRateAmt == 0)
                        {
                            amt = (amt / daysInmonth) * TDays;
                        }
                        else
                        {
                            amt = proRateAmt * TDays;
                            if (amt > minAmount)
                                amt = minAmount;
                        }
                        amt = double.Parse(string.Format("{0:0.00}", amt));
                    }
                    else
                    {
                        amt = double.Parse(string.Format("{0:0.00}", amt));
                    }
                }
                else if ((daysInmonth - daysTillEndOfMonth == 2) || (daysInmonth - daysTillEndOfMonth == 1))
                {
                    if (DateEffective.Month == 1)
                    {
                        if (isProRated)
                        {
                            if (proRateAmt == 0)
                            {
                                amt = (amt / daysInmonth) * TDays;
                            }
                            else
                            {
                                amt = proRateAmt * TDays;
                                if (amt > minAmount)
                                    amt = minAmount;
                            }
                            amt = double.Parse(string.Format("{0:0.00}", amt));
                        }
                        else
                        {
                            amt = double.Parse(string.Format("{0:0.00}", amt));
                        }
                    }
                    else
                    {
                        if (TDays == 1 || TDays == 2)
                        {
                            if (isProRated)
                            {
                                if (proRateAmt == 0)
                                {
                                    amt = (amt / daysInmonth) * TDays;
                                }
                                else
                                {
                                    amt = proRateAmt * TDays;
                                    if (amt > minAmount)
                                        amt = minAmount;
                                }
                                amt = double.Parse(string.Format("{0:0.00}", amt));
                            }
                            else
                            {
                                amt = double.Parse(string.Format("{0:0.00}", amt));
                            }
                        }
                    }
                }
                else
                {
                    // Start on the month's last day: only intervals of one or two nights are
                    // prorated; longer ones keep the full amount.
                    if (TDays == 1 || TDays == 2)
                    {
                        if (isProRated)
                        {
                            if (proRateAmt == 0)
                            {
                                amt = (amt / daysInmonth) * TDays;
                            }
                            else
                            {
                                amt = proRateAmt * TDays;
                                if (amt > minAmount)
                                    amt = minAmount;
                            }
                            amt = double.Parse(string.Format("{0:0.00}", amt));
                        }
                        else
                        {
                            amt = double.Parse(string.Format("{0:0.00}", amt));
                        }
                    }
                }

                // For levelOption 1, the first interval is charged the full amount whenever more
                // nights follow, overriding any proration above. Setting lastIr to i, which is now
                // above 0, limits this to once.
                if (lastIr == 0 && levelOption == 1 && totalDays != 0)
                {
                    amt = minAmount;
                    lastIr = i;
                }
                // An interval that starts on the 1st and spans the whole month, such as 30 nights
                // from 1 April, is charged the full amount.
                if (daysTillEndOfMonth == 1)
                {
                    if (daysInmonth == TDays)
                    {
                        amt = minAmount;
                    }
                }
                // Rounded again because the two overrides above assign the rate amount directly.
                amt = double.Parse(string.Format("{0:0.00}", amt));

                r["Amount"] = amt;

                dtLongStay.Rows.Add(r);

            }


            return dtLongStay;
        }

        /// <summary>
        /// Length of a levelOption 1 interval: the number of days in the start date's month, capped
        /// at the nights left. For example, 15 March with 70 nights left gives 31, and 15 April
        /// with 10 nights left gives 10.
        /// </summary>
        private int RepeatDateBooked(DateTime startDate, int totalDays)
        {
            int totDays;
            int TaxDays = 0;
            int DateEffMonth = startDate.Date.Day;
            int TotalDaysInMonth = DateTime.DaysInMonth(startDate.Year, startDate.Month);

            if (totalDays > TotalDaysInMonth)
            {
                totDays = TotalDaysInMonth;
            }
            else
            {
                totDays = totalDays;
            }
            int lastdays = TotalDaysInMonth - DateEffMonth;
            // For a January start within 3 days of month end, the period covers all of February
            // plus the January remainder, capped at the remaining nights. For example, Jan 29 in a
            // 28-day February year gives 28 + 2 = 30, or 5 for a five-night stay.
            if (lastdays < 4 && startDate.Month == 1)
            {
                // Only reached for January, so startDate.Month + 1 is always February.
                TotalDaysInMonth = DateTime.DaysInMonth(startDate.Year, startDate.Month + 1);
                TaxDays = TotalDaysInMonth + lastdays;
                totDays = Math.Min(TaxDays, totalDays);
            }
            return totDays;
        }

        /// <summary>
        /// Length of a levelOption 2 interval, aligned to the 1st of each month; iDays 0 marks the
        /// first interval. The first interval runs to the end of the start month inclusive, so 10
        /// March gives 22. The exception is a stay shorter than the month that starts 25 or more
        /// days before month end, which is kept as one interval (3 March with 20 nights gives 20).
        /// Later intervals start on the 1st: they take the whole month when more nights remain than
        /// it has, otherwise the nights left.
        /// </summary>
        private int FirstDayEachMonth(DateTime startDate, int totalDays, int iDays)
        {
            int totDays;
            int DateEffMonth = startDate.Date.Day;
            int TotalDaysInMonth = DateTime.DaysInMonth(startDate.Year, startDate.Month);
            if (totalDays > TotalDaysInMonth && iDays != 0)
            {
                if (DateEffMonth != 1)
                {
                    totDays = TotalDaysInMonth - DateEffMonth;
                    totDays++;
                }
                else
                {
                    totDays = TotalDaysInMonth;
                }
            }
            else if (totalDays < TotalDaysInMonth && iDays == 0)
            {
                if (TotalDaysInMonth - DateEffMonth < 25)
                {
                    totDays = TotalDaysInMonth - DateEffMonth;
                    totDays++;
                }
                else
                {
                    totDays = totalDays;
                }
            }
            else if (iDays == 0)
            {
                totDays = TotalDaysInMonth - DateEffMonth;
                totDays++;
            }
            else
            {
                totDays = totalDays;
            }
            return totDays;
        }

        /// <summary>
        /// Length of a levelOption 3 interval, aligned to the last day of each month; iDays 0 marks
        /// the first interval. A long first interval ends on the month's last day, so 10 March
        /// gives 21. Later intervals start on a month end. They take the next month's length when
        /// more nights remain than the current month has, otherwise the nights left.
        /// </summary>
        private int LastDayEachMonth(DateTime startDate, int totalDays, int iDays)
        {
            int totDays;
            int DateEffMonth = startDate.Date.Day;
            DateTime DateEffTemp;
            int TotalDaysInMonth = DateTime.DaysInMonth(startDate.Year, startDate.Month);
            int DaysInEffDate;

            if (totalDays > TotalDaysInMonth && iDays != 0)
            {
                DateEffTemp = startDate.AddDays(1.00f);
                totDays = DateTime.DaysInMonth(DateEffTemp.Year, DateEffTemp.Month);
            }
            else if (totalDays < TotalDaysInMonth && iDays == 0)
            {
                DateEffTemp = startDate.AddDays(totalDays);
                DaysInEffDate = DateTime.DaysInMonth(DateEffTemp.Year, DateEffTemp.Month);
                if (TotalDaysInMonth != DaysInEffDate)
                {
                    totDays = TotalDaysInMonth - DateEffMonth;
                }
                else
                {
                    totDays = totalDays;
                }
            }
            else if (iDays == 0)
            {
                totDays = TotalDaysInMonth - DateEffMonth;
            }
            else
            {
                totDays = totalDays;
            }
            // A start on the month's last day can give 0 from the branches above, which would stop
            // i advancing in the caller's loop. The interval then becomes the next month's length,
            // capped at the nights left. For example, starting 31 March with 60 nights gives 30.
            if (DateEffMonth == TotalDaysInMonth && totDays == 0)
            {
                DateTime DateEffTemp1 = startDate.AddDays(1.00);
                totDays = DateTime.DaysInMonth(DateEffTemp1.Year, DateEffTemp1.Month);
                if (totDays > totalDays)
                {
                    totDays = totalDays;
                }
            }
            return totDays;
        }


        /// <summary>
        /// Splits the stay into intervals as LongStayRates does, for a package with one fixed
        /// rateAmount, and returns only start date, interval length and charge. There is no room
        /// lookup and no per-night proRateAmt. In the first case below, every interval is prorated
        /// by rateAmount / days in month.
        /// </summary>
        public DataTable LongStayRatesforPackages(DateTime startDate, DateTime endDate, double rateAmount, int levelOption)
        {
            DataTable dtLongStay = new DataTable("LongStay");
            dtLongStay.Columns.Add("DateEffective", typeof(string));
            dtLongStay.Columns.Add("Interval", typeof(int));
            dtLongStay.Columns.Add("Amount", typeof(double));

            int days = (endDate - startDate).Days;
            int TDays = 0;
            DateTime DateEffective;

            int totalDays = 0;
            totalDays = days;

            int lastIr = 0;

            int i = 0;
            while (i < days)
            {

                if (i == 0)
                {
                    DateEffective = startDate;
                    if (levelOption == 1)
                    {
                        TDays = RepeatDateBooked(DateEffective, totalDays);
                        lastIr = i;
                    }
                    else if (levelOption == 2)
                    {
                        TDays = FirstDayEachMonth(startDate, totalDays, i);
                    }
                    else
                    {
                        TDays = LastDayEachMonth(DateEffective, totalDays, i);
                    }
                }
                else if (levelOption == 1)
                {
                    DateEffective = startDate.AddDays(i);
                    TDays = RepeatDateBooked(DateEffective, totalDays);
                }
                else if (levelOption == 2)
                {
                    DateEffective = startDate.AddDays(i);
                    TDays = FirstDayEachMonth(DateEffective, totalDays, i);
                }
                else
                {
                    DateEffective = startDate.AddDays(i);
                    TDays = LastDayEachMonth(DateEffective, totalDays, i);
                }

                i += TDays;
                totalDays = days - i;

                DataRow r = dtLongStay.NewRow();


                r["DateEffective"] = DateEffective.ToString();


                r["Interval"] = TDays;

                double amt = 0;
                int daysInmonth = DateTime.DaysInMonth(DateEffective.Year, DateEffective.Month);
                int daysTillEndOfMonth = DateEffective.Day;

                // With more than two days left in the month, or on the last interval, the charge
                // is always prorated. For example, 3000 over April's 30 days for a 10-night
                // interval gives 1000.00.
                if ((daysInmonth - daysTillEndOfMonth) > 2 || totalDays == 0)
                {
                    amt = (rateAmount / daysInmonth) * TDays;
                    amt = double.Parse(string.Format("{0:0.00}", amt));
                }
                else if ((daysInmonth - daysTillEndOfMonth == 2) || (daysInmonth - daysTillEndOfMonth == 1))
                {
                    if (DateEffective.Month == 1)
                    {
                        amt = (rateAmount / daysInmonth) * TDays;
                        amt = double.Parse(string.Format("{0:0.00}", amt));
                    }
                    else
                    {
                        if (TDays == 1 || TDays == 2)
                        {
                            amt = (rateAmount / daysInmonth) * TDays;
                            amt = double.Parse(string.Format("{0:0.00}", amt));
                        }
                        else
                        {
                            amt = rateAmount;
                        }
                    }
                }
                else
                {
                    // Start on the month's last day: one- or two-night intervals are prorated,
                    // longer ones are charged rateAmount.
                    if (TDays == 1 || TDays == 2)
                    {
                        amt = (rateAmount / daysInmonth) * TDays;
                        amt = double.Parse(string.Format("{0:0.00}", amt));
                    }
                    else
                    {
                        amt = rateAmount;
                    }
                }

                // As in LongStayRates, two kinds of interval are charged rateAmount in full: the
                // first levelOption 1 interval with nights after it, and an interval covering a
                // whole month from the 1st.
                if (lastIr == 0 && levelOption == 1 && totalDays != 0)
                {
                    amt = rateAmount;
                    lastIr = i;
                }
                if (daysTillEndOfMonth == 1)
                {
                    if (daysInmonth == TDays)
                    {
                        amt = rateAmount;
                    }
                }
                amt = double.Parse(string.Format("{0:0.00}", amt));
                r["Amount"] = amt;
                dtLongStay.Rows.Add(r);

            }

            return dtLongStay;
        }
        /// <summary>
        /// Saves the checked payment allocations held in TempListFolioItemPayments for one folio
        /// item through innCenterCommand. It then voids the checked void entries and drops the list
        /// entry. Nothing happens unless the temporary list exists and holds an entry under the
        /// lookup key.
        /// </summary>
        public void InsertPaymentDetails(Guid fitemID, FolioItem fitem, int userId, SqlCommand innCenterCommand)
        {
            DataSet dsPaymentItems = new DataSet("FolioPaymentItems");
            DataTable dbPaymentItems = new DataTable("FolioPaymentItem");

            if (TempListFolioItemPayments != null)
            {
                // Card payments other than advanced deposits are held under the default GUID key.
                Guid lookUpType = innConstants.DefaultGuid;
                if (IsCardPayment == false || fitem.Category.Equals("Account (Advanced Deposit)"))
                {
                    //Payments are bound to the folio item's itemID.
                    lookUpType = fitem.itemID;
                }
                // A null result skips all saving and voiding, and folioItemPaymentIndex is not
                // advanced.
                List<FolioItemPayment> currentFolioItemPayment = TempListFolioItemPayments.getFolioItemPayObject(lookUpType);
                if (currentFolioItemPayment != null)
                {
                    FolioItemPayment folioItemPay = new FolioItemPayment();
                    // Three disjoint groups of checked entries: non-void ones to save, void ones
                    // not routed from a reservation item, and void routed ones. Unchecked entries
                    // are ignored.
                    List<FolioItemPayment> lstPayments = currentFolioItemPayment.FindAll(fitempay => fitempay.IsChecked == true && fitempay.IsVoid == false);
                    List<FolioItemPayment> lstVoidPayments = currentFolioItemPayment.FindAll(fitempay => fitempay.IsChecked == true && fitempay.IsVoid == true && fitempay.IsReservationItemRoute == false);
                    List<FolioItemPayment> lstVoidPaymentsItemRoute = currentFolioItemPayment.FindAll(fitempay => fitempay.IsChecked == true && fitempay.IsVoid == true && fitempay.IsReservationItemRoute == true);

                    if (lstPayments.Count > 0)
                    {
                        // One timestamp is shared by every row in the batch.
                        DateTime dateInserted = DateTime.Now;
                        // paymentItemId stays the default GUID when the item's advance is
                        // utilised. Otherwise it is fitemID, or, when fitemID is itself the
                        // default GUID, the parent ID looked up from the item's transaction
                        // through the same command.
                        Guid paymentItemId = innConstants.DefaultGuid;
                        if (!fitem.isItemAdvanceUtilised)
                        {
                            if (paymentItemId.Equals(fitemID))
                            {
                                paymentItemId = getParentID(fitem.transactionID, innCenterCommand);
                            }
                            else
                            {
                                paymentItemId = fitemID;
                            }
                        }

                        dbPaymentItems.Columns.Add(new DataColumn("FolioID", typeof(System.Int32)));
                        dbPaymentItems.Columns.Add(new DataColumn("itemID", typeof(System.Guid)));
                        dbPaymentItems.Columns.Add(new DataColumn("paymentItemID", typeof(System.Guid)));
                        dbPaymentItems.Columns.Add(new DataColumn("paidamount", typeof(System.Double)));
                        dbPaymentItems.Columns.Add(new DataColumn("userInsert", typeof(System.Int32)));
                        dbPaymentItems.Columns.Add(new DataColumn("IsAdvanceDeposit", typeof(System.Int32)));
                        dbPaymentItems.Columns.Add(new DataColumn("IsVoid", typeof(System.Int32)));

                        // Each entry's route target is set before its row is built. Advance
                        // deposits are re-pointed to the parent payment item with no target,
                        // utilised deposits get no target, and all others point at paymentItemId.
                        // These assignments change the FolioItemPayment objects held in the list
                        // itself.
                        foreach (FolioItemPayment payment in lstPayments)
                        {
                            if (payment.IsAdvanceDeposit)
                            {
                                //use parent itemid, because this is the payment item on the account folio, to the reservation folio item.
                                payment.ItemID = fitem.ParentPaymentItemID;
                                payment.PaymentItemID = innConstants.DefaultGuid; //account folios payments dont have a route to.
                            }
                            else if (payment.IsAdvanceDepositUtilised || payment.IsVoid)
                            {
                                payment.PaymentItemID = innConstants.DefaultGuid;
                            }
                            else
                            {
                                //res payment item.
                                payment.PaymentItemID = paymentItemId;
                            }

                            payment.UserInserted = userId;
                            payment.DateInserted = dateInserted;
                            // Values must follow the order of the seven columns added above; the
                            // two flags are written as 1 or 0.
                            dbPaymentItems.Rows.Add(new object[] { payment.FolioID, payment.ItemID, payment.PaymentItemID, payment.PaidAmount, payment.UserInserted, payment.IsAdvanceDeposit ? 1 : 0, payment.IsVoid ? 1 : 0 });
                        }

                        // WriteXml uses the DataSet and table names, FolioPaymentItems and
                        // FolioPaymentItem, as element names, so renaming them changes the XML
                        // passed on. Rows always exist here, since lstPayments is non-empty.
                        dsPaymentItems.Tables.Add(dbPaymentItems);
                        if (dbPaymentItems.Rows.Count > 0)
                        {
                            String sWriter;

                            using (StringWriter sw = new StringWriter())
                            {
                                dsPaymentItems.WriteXml(sw);
                                sWriter = sw.ToString();
                            }
                            // The whole batch is sent in one call on the caller's command,
                            // together with the advance-utilised flag.
                            folioItemPay.InsertPaymentDetailsXMl(innCenterCommand, sWriter, fitem.isItemAdvanceUtilised);
                        }
                        if (IsCardPayment) //scheduled advance deposit payments should retain in the hashtable.
                        {
                            TempListFolioItemPayments.setFolioItemPayObject(fitem.itemID, currentFolioItemPayment);
                        }
                    }
                    // A void entry is voided in three cases: its item was void before and is now
                    // posted, and the entry is not a payment; the entry is itself a payment; or a
                    // routed reservation item is now void and the routed entry is not a payment.
                    // Because && binds tighter than ||, the condition groups into those three
                    // cases.
                    if (lstVoidPayments.Count > 0)
                    {
                        foreach (FolioItemPayment x in lstVoidPayments)
                        {
                            if (((fitem.FolioItemStatusObj != null && fitem.FolioItemStatusObj.transactionStatusID == (int)FolioItemStatusIDs.void_) || (fitem.oldtransactionStatusID == (int)FolioItemStatusIDs.void_))
                                && (fitem.transactionStatusID == (int)FolioItemStatusIDs.posted && x.IsPayment == false)
                                || (x.IsPayment == true || (fitem.transactionStatusID == (int)FolioItemStatusIDs.void_ && fitem.IsReservationItemRoute && x.IsReservationItemRoute && x.IsPayment == false)))
                            {
                                folioItemPay.VoidFolioItemAdvanceDepositPayment(innCenterCommand, x.ItemID, SessionData.ClientID, x.PropertyID, x.LedgerAccountName, x.IsPayment);
                            }
                        }
                    }

                    // Routed void entries use the same test but are voided through the routing
                    // call, which also takes the from and to folio IDs, the account type and the
                    // same-reservation flag.
                    if (lstVoidPaymentsItemRoute.Count > 0)
                    {
                        foreach (FolioItemPayment x in lstVoidPaymentsItemRoute)
                        {
                            if (((fitem.FolioItemStatusObj != null && fitem.FolioItemStatusObj.transactionStatusID == (int)FolioItemStatusIDs.void_) || (fitem.oldtransactionStatusID == (int)FolioItemStatusIDs.void_))
                                && (fitem.transactionStatusID == (int)FolioItemStatusIDs.posted && x.IsPayment == false)
                                || (x.IsPayment == true || (fitem.transactionStatusID == (int)FolioItemStatusIDs.void_ && fitem.IsReservationItemRoute && x.IsReservationItemRoute && x.IsPayment == false)))
                            {
                                folioItemPay.VoidFolioRoutingItemAdvanceDepositPayment(innCenterCommand, x.ItemID, SessionData.ClientID, x.PropertyID, x.LedgerAccountName, x.FromFolioID, x.ToFolioID, x.FolioAccountType, x.IsSameReservationFolios, x.IsPayment);
                            }
                        }
                    }
                    // The lookup key is removed even when nothing was saved, so a second call for
                    // the same item finds no payments, except where card payments were just stored
                    // again under that same key. folioItemPaymentIndex counts processed items.
                    if (!IsCardPayment || lstPayments.Count == 0 || lookUpType != fitem.itemID)
                        TempListFolioItemPayments.removeFolioItemPayObjectkeyType(lookUpType);
                    folioItemPaymentIndex++;
                }

            }


        }

        /// <summary>
        /// Delegates to FolioItemPayment on the caller's command for the given item ID.
        /// </summary>
        public void VoidFolioItemPost_Realization(Guid fitemID, SqlCommand innCenterCommand)
        {
            FolioItemPayment fitempay = new FolioItemPayment();
            fitempay.VoidFolioItemPost_Realization(innCenterCommand, fitemID);
        }
        /// <summary>
        /// Empties the temporary payment list; does nothing when the list is null.
        /// </summary>
        public void ClearTempListFolioItemPayments()
        {
            if (TempListFolioItemPayments != null)
            {
                TempListFolioItemPayments.clearHashTable();
            }
        }

        /// <summary>
        /// Sums credit-limit charges for this folio and, recursively, all its sub-folios.
        /// AgentAccount counts non-voided room charges; RegularAccount also counts package, account
        /// and failed no-show charges. Each item's amount comes from GetAmount with the
        /// includeTaxes choice. Any other creditLimitType adds nothing from this folio's items.
        /// </summary>
        public double calPercentReservationCreditLimit(int creditLimitType, bool includeTaxes)
        {
            double dAmount = 0.0;
            foreach (FolioItem fi in FolioItems)
            {
                if (creditLimitType == (int)CreditLimitType.AgentAccount)
                {

                    if (fi.ledgeraccounttypeid == (int)StandardItemTypes.RoomCharge && fi.transactionStatusID != (int)FolioItemStatusIDs.Voided)
                    {
                        dAmount = dAmount + fi.GetAmount(includeTaxes, true, folioEntityType, isQuote);
                    }
                }
                else if (creditLimitType == (int)CreditLimitType.RegularAccount)
                {

                    if (fi.transactionStatusID != (int)FolioItemStatusIDs.Voided && (fi.ledgeraccounttypeid == (int)StandardItemTypes.RoomCharge || fi.ledgeraccounttypeid == (int)StandardItemTypes.PackageCharge || fi.ledgeraccounttypeid == (int)StandardItemTypes.Account || fi.ledgeraccounttypeid == (int)StandardItemTypes.FailedNoShow))
                    {
                        dAmount = dAmount + fi.GetAmount(includeTaxes, true, folioEntityType, isQuote);
                    }
                }
                else if (creditLimitType == (int)CreditLimitType.BalanceOverall)
                {
                    // BalanceOverall replaces the running total with the folio's total balance on
                    // every item. The result is that balance once any item exists, and 0 for a
                    // folio with no items; sub-folio values are added afterwards.
                    dAmount = CalculateFolioTotalBalance(propertyID);
                }
            }


            if (SubFolios != null)
            {
                foreach (DictionaryEntry deSubFolio in SubFolios.HtFolioObjects)
                {
                    FolioClass currentSubFolio = SubFolios.getFolioObject((int)deSubFolio.Key);
                    dAmount = dAmount + currentSubFolio.calPercentReservationCreditLimit(creditLimitType, includeTaxes);
                }
            }
            return dAmount;
        }

        /// <summary>
        /// Overload that leaves taxes out.
        /// </summary>
        public double calNightsChargeReservationCreditLimit(ArrayList arrDates)
        {
            return calNightsChargeReservationCreditLimit(arrDates, false);
        }

        /// <summary>
        /// Sums non-voided room charges whose effective date is listed in arrDates, for this folio
        /// and recursively every sub-folio. ArrayList.Contains compares with Equals, so arrDates
        /// must hold DateTime values at midnight; strings or values with a time of day never match.
        /// </summary>
        public double calNightsChargeReservationCreditLimit(ArrayList arrDates, bool includeTaxes)
        {
            double dAmount = 0.0;
            foreach (FolioItem fi in FolioItems)
            {
                if (fi.ledgeraccounttypeid == (int)StandardItemTypes.RoomCharge && arrDates.Contains(fi.dateEffective.Date) && fi.transactionStatusID != (int)FolioItemStatusIDs.Voided)
                {
                    dAmount = dAmount + fi.GetAmount(includeTaxes, true, folioEntityType, isQuote);
                }
            }

            if (SubFolios != null)
            {
                foreach (DictionaryEntry deSubFolio in SubFolios.HtFolioObjects)
                {
                    FolioClass currentSubFolio = SubFolios.getFolioObject((int)deSubFolio.Key);
                    dAmount = dAmount + currentSubFolio.calNightsChargeReservationCreditLimit(arrDates, includeTaxes);
                }
            }
            return dAmount;
        }

        /// <summary>
        /// Moves a payment's child items, those whose ParentPaymentItemID is its itemID, onto
        /// targetFolio. Each child and its sub-transactions take the target's property, and for
        /// another reservation the payment's room. Advance deposits that qualify for the target
        /// folio type go into one list and all other children into another. Both lists go to
        /// SaveResAccountFolioChanges. Nothing happens unless selectedfitem is a payment.
        /// </summary>
        public void MovePaymentSubTransaction(FolioItem selectedfitem, FolioClass targetFolio, bool moveItems, Reservation currentReservation, Account reservationMainAccount, bool isSameReservation = false)
        {
            if (selectedfitem != null && selectedfitem.ledgeraccounttypeid == (int)StandardItemTypes.Payment)
            {
                // The selected payment is flagged as posted before its children are moved.
                selectedfitem.IsFolioItemPosted = true;
                int roomID = -1;
                if (!isSameReservation)
                {
                    roomID = selectedfitem.roomID;
                }
                List<FolioItem> fiAdvDeposits = new List<FolioItem>();
                List<FolioItem> fiUnadjusted = new List<FolioItem>();


                // Two passes with the same shape. This one runs when innUserContainer exists with
                // IsIncrementalRelization below 1 and RunningAgedReceivables not 2; the other runs
                // in all remaining cases, including a null container. They differ only in the
                // advance-deposit test for account target folios.
                if ((innUserContainer != null && innUserContainer.IsIncrementalRelization < 1 && innUserContainer.RunningAgedReceivables != 2))
                {
                    foreach (FolioItem fi in folioItems)
                    {
                        if (fi.ParentPaymentItemID == selectedfitem.itemID)
                        {
                            //Advance deposit moved to folio window, then it should be included as regular folio item.
                            //And Also regular payment, without route to should also be included as a regular item.
                            if (fi.DirtyFlag != (int)DirtyStatus.Create && fi.DirtyFlag != (int)DirtyStatus.Delete)
                            {
                                fi.DirtyFlag = (int)DirtyStatus.ToBeUpdated;
                            }
                            // For a regular or group target, any child on the advanced-deposit
                            // ledger account moves with its sub-transactions as a deposit and
                            // skips the general handling below.
                            if (targetFolio.FolioType == (int)zenraLix.Folio.Core.Misc.FolioType.Regular || targetFolio.FolioType == (int)zenraLix.Folio.Core.Misc.FolioType.Group)
                                //Advance Deposit Validation
                            {
                                if ("Account (Advanced Deposit)".Equals(fi.ledgerAccountName))
                                {
                                    foreach (FolioItem fidep in fi.subTransactions)
                                    {
                                        if (fidep.DirtyFlag != (int)DirtyStatus.Create && fidep.DirtyFlag != (int)DirtyStatus.Delete)
                                        {
                                            fidep.DirtyFlag = (int)DirtyStatus.ToBeUpdated;
                                        }
                                        fidep.propertyID = targetFolio.PropertyID;
                                        if (!isSameReservation)
                                        {
                                            fidep.roomID = roomID;
                                        }
                                    }
                                    fi.propertyID = targetFolio.PropertyID;
                                    if (!isSameReservation)
                                    {
                                        fi.roomID = roomID;
                                    }
                                    targetFolio.FolioItems.Add(fi);
                                    fiAdvDeposits.Add(fi);
                                    continue;
                                }
                            }
                            // For an account target, a child moves as a deposit when the
                            // reservation's main account is a group with advance deposits enabled
                            // and the ledger account matches. It also moves when the account is a
                            // member or group with RunningAgedReceivables 2 and the display
                            // caption matches.
                            if (targetFolio.FolioType == (int)zenraLix.Folio.Core.Misc.FolioType.Account)
                            {
                                if (reservationMainAccount != null && ((reservationMainAccount.AccountType == ((int)zenraLix.Folio.Core.Misc.AccountType.Group).ToString() && "Account (Advanced Deposit)".Equals(fi.ledgerAccountName) && innUserContainer != null && innUserContainer.EnableAdvanceDeposit) ||
                                    ((reservationMainAccount.AccountType == ((int)zenraLix.Folio.Core.Misc.AccountType.Member).ToString() || reservationMainAccount.AccountType == ((int)zenraLix.Folio.Core.Misc.AccountType.Group).ToString()) && "Account (Advanced Deposit)".Equals(fi.displayCaption) && innUserContainer != null && innUserContainer.RunningAgedReceivables == 2)))
                                {
                                    foreach (FolioItem fidep in fi.subTransactions)
                                    {
                                        if (fidep.DirtyFlag != (int)DirtyStatus.Create && fidep.DirtyFlag != (int)DirtyStatus.Delete)
                                        {
                                            fidep.DirtyFlag = (int)DirtyStatus.ToBeUpdated;
                                        }
                                        fidep.propertyID = targetFolio.PropertyID;
                                        if (!isSameReservation)
                                        {
                                            fidep.roomID = roomID;
                                        }
                                    }
                                    fi.propertyID = targetFolio.PropertyID;
                                    if (!isSameReservation)
                                    {
                                        fi.roomID = roomID;
                                    }
                                    targetFolio.FolioItems.Add(fi);
                                    fiAdvDeposits.Add(fi);
                                    continue;
                                }
                            }

                            // All other children, including deposits that fail the target's test,
                            // move as unadjusted items, with their sub-transactions updated the
                            // same way.
                            if (fi.DirtyFlag != (int)DirtyStatus.Create && fi.DirtyFlag != (int)DirtyStatus.Delete)
                            {
                                fi.DirtyFlag = (int)DirtyStatus.ToBeUpdated;
                            }
                            foreach (FolioItem fisub in fi.subTransactions)
                            {
                                if (fisub.DirtyFlag != (int)DirtyStatus.Create && fisub.DirtyFlag != (int)DirtyStatus.Delete)
                                {
                                    fisub.DirtyFlag = (int)DirtyStatus.ToBeUpdated;
                                }
                                fisub.propertyID = targetFolio.PropertyID;
                                if (!isSameReservation)
                                {
                                    fisub.roomID = roomID;
                                }
                            }
                            fi.propertyID = targetFolio.PropertyID;
                            if (!isSameReservation)
                            {
                                fi.roomID = roomID;
                            }
                            targetFolio.FolioItems.Add(fi);
                            fiUnadjusted.Add(fi);
                        }
                    }
                }
                else
                {
                    foreach (FolioItem fi in folioItems)
                    {
                        if (fi.ParentPaymentItemID == selectedfitem.itemID)
                        {
                            //Advance deposit moved to folio window, then it should be included as regular folio item.
                            //And Also regular payment, without route to should also be included as a regular item.
                            if (fi.DirtyFlag != (int)DirtyStatus.Create && fi.DirtyFlag != (int)DirtyStatus.Delete)
                            {
                                fi.DirtyFlag = (int)DirtyStatus.ToBeUpdated;
                            }
                            if (targetFolio.FolioType == (int)zenraLix.Folio.Core.Misc.FolioType.Regular || targetFolio.FolioType == (int)zenraLix.Folio.Core.Misc.FolioType.Group)
                                //Advance Deposit Validation
                            {
                                if ("Account (Advanced Deposit)".Equals(fi.ledgerAccountName))
                                {
                                    foreach (FolioItem fidep in fi.subTransactions)
                                    {
                                        if (fidep.DirtyFlag != (int)DirtyStatus.Create && fidep.DirtyFlag != (int)DirtyStatus.Delete)
                                        {
                                            fidep.DirtyFlag = (int)DirtyStatus.ToBeUpdated;
                                        }
                                        fidep.propertyID = targetFolio.PropertyID;
                                        if (!isSameReservation)
                                        {
                                            fidep.roomID = roomID;
                                        }
                                    }
                                    fi.propertyID = targetFolio.PropertyID;
                                    if (!isSameReservation)
                                    {
                                        fi.roomID = roomID;
                                    }
                                    targetFolio.FolioItems.Add(fi);
                                    fiAdvDeposits.Add(fi);
                                    continue;
                                }
                            }
                            if (targetFolio.FolioType == (int)zenraLix.Folio.Core.Misc.FolioType.Account)
                            {
                                // In this pass both clauses compare ledgerAccountName, and the
                                // group clause requires RunningAgedReceivables not 2 while the
                                // other requires 2, so the two clauses never overlap.
                                if (reservationMainAccount != null && ((reservationMainAccount.AccountType == ((int)zenraLix.Folio.Core.Misc.AccountType.Group).ToString() && "Account (Advanced Deposit)".Equals(fi.ledgerAccountName) && innUserContainer != null && innUserContainer.EnableAdvanceDeposit && innUserContainer.RunningAgedReceivables != 2) ||
                                    ((reservationMainAccount.AccountType == ((int)zenraLix.Folio.Core.Misc.AccountType.Member).ToString() || reservationMainAccount.AccountType == ((int)zenraLix.Folio.Core.Misc.AccountType.Group).ToString()) && "Account (Advanced Deposit)".Equals(fi.ledgerAccountName) && innUserContainer != null && innUserContainer.RunningAgedReceivables == 2)))
                                {
                                    foreach (FolioItem fidep in fi.subTransactions)
                                    {
                                        if (fidep.DirtyFlag != (int)DirtyStatus.Create && fidep.DirtyFlag != (int)DirtyStatus.Delete)
                                        {
                                            fidep.DirtyFlag = (int)DirtyStatus.ToBeUpdated;
                                        }
                                        fidep.propertyID = targetFolio.PropertyID;
                                        if (!isSameReservation)
                                        {
                                            fidep.roomID = roomID;
                                        }
                                    }
                                    fi.propertyID = targetFolio.PropertyID;
                                    if (!isSameReservation)
                                    {
                                        fi.roomID = roomID;
                                    }
                                    targetFolio.FolioItems.Add(fi);
                                    fiAdvDeposits.Add(fi);
                                    continue;
                                }
                            }

                            if (fi.DirtyFlag != (int)DirtyStatus.Create && fi.DirtyFlag != (int)DirtyStatus.Delete)
                            {
                                fi.DirtyFlag = (int)DirtyStatus.ToBeUpdated;
                            }
                            foreach (FolioItem fisub in fi.subTransactions)
                            {
                                if (fisub.DirtyFlag != (int)DirtyStatus.Create && fisub.DirtyFlag != (int)DirtyStatus.Delete)
                                {
                                    fisub.DirtyFlag = (int)DirtyStatus.ToBeUpdated;
                                }
                                fisub.propertyID = targetFolio.PropertyID;
                                if (!isSameReservation)
                                {
                                    fisub.roomID = roomID;
                                }
                            }
                            fi.propertyID = targetFolio.PropertyID;
                            if (!isSameReservation)
                            {
                                fi.roomID = roomID;
                            }
                            targetFolio.FolioItems.Add(fi);
                            fiUnadjusted.Add(fi);
                        }
                    }


                }

                // Both lists and the target folio are passed on after the loop, even when both
                // lists are empty.
                SaveResAccountFolioChanges(currentReservation, fiAdvDeposits, targetFolio, fiUnadjusted);
            }
        }
    }
}
