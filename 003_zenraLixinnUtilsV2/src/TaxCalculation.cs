/*
 * Tax and rate helpers for pricing a reservation. Stored-procedure lookups for ledger accounts,
 * tax details, rate details and folio tax items run on the ConnInnUtils connection set in the
 * constructor, while VAT tax items come from FolioMetaDataClient. CalculateTotalVATAmount adds up
 * the percentage of each effective VAT item, picking a tier by charge amount when the item has
 * tiers, and applies the total percentage to the charge. CalculateTaxAmount handles a single
 * percent or flat item with rounding. The two getTotalAddAmt methods price extra adults and
 * children above a rate's defaults, using the first row of get_rates_detail.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
    {
    public class TaxCalculation : innUtilBase
        {
        /// <summary>
        /// One client per TaxCalculation instance, created at construction and used only by
        /// GetPropertyTaxItems.
        /// </summary>
        private readonly FolioMetaDataClient folioMetaDataClient = new FolioMetaDataClient();

        /// <summary>
        /// Stored in ConnInnUtils and used by every stored-procedure method. This class never
        /// disposes it.
        /// </summary>
        public TaxCalculation(SqlConnection connInnUtils)
            {
            this.ConnInnUtils = connInnUtils;
            }

        // to acquire the detail information of tax or ledgerAccount filtered by cientID, propertyID, account_id and system_ledger_account(optional)        
        public DataSet GetTaxDetails(int clientID, int propertyID, int ledgerAccountID, string systemLedgerAccount, int accountID = -1)
            {
            // configuring array of parameter
            SqlParameter[] param = new SqlParameter[5];

            param[0] = new SqlParameter("@clientID", SqlDbType.Int);
            param[0].Value = clientID;

            param[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            param[1].Value = propertyID;

            param[2] = new SqlParameter("@ledgerAccountID", SqlDbType.Int);
            param[2].Value = ledgerAccountID;

            param[3] = new SqlParameter("@systemLedgerAccount", SqlDbType.NVarChar);
            // A null is sent as DBNull so the procedure receives SQL NULL. A parameter whose Value
            // is a C# null is treated by ADO.NET as not supplied.
            if (systemLedgerAccount == null)
                param[3].Value = DBNull.Value;
            else
                param[3].Value = systemLedgerAccount;

            param[4] = new SqlParameter("@accountID", SqlDbType.Int);
            // When the caller omits accountID it defaults to -1, and that -1 is sent as is.
            param[4].Value = accountID;

            return (SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_ledgerAccount_Categories", param));
            }

        /// <summary>
        /// Returns the task without awaiting it. The single ledgerAccountId is wrapped in a
        /// one-element list because the criteria takes a list, and the entity type is always
        /// Reservation.
        /// </summary>
        private System.Threading.Tasks.Task<IEnumerable<TaxItem>> GetPropertyTaxItems(int propertyId, int ledgerAccountId, int ratePlanId, int roomClassId, int sourceId, int accountId = -1)
            {
            return folioMetaDataClient.GetTaxItemsAsync(new TaxItemCriteria()
                {
                PropertyId = propertyId,
                RoomClassId = roomClassId,
                RatePlanId = ratePlanId,
                AccountId = accountId,
                LedgerAccountId = new List<int>() { ledgerAccountId },
                SourceId = sourceId,
                FolioEntityType = FolioEntityType.Reservation
                });
            }

        public DataSet getLedgerAccountByProperty(int propertyId, string systemLedgerAccount)
            {
            // configuring array of parameter
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@propertyID", SqlDbType.Int);
            param[0].Value = propertyId;
            param[1] = new SqlParameter("@systemLedgerAccount", SqlDbType.NVarChar);
            // Assigned directly, without the DBNull conversion that GetTaxDetails applies.
            param[1].Value = systemLedgerAccount;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_ledgerAccount_byProperty", param);
            }

        public DataSet getLedgerAccountIdByName(int propertyId, string systemLedgerAccount)
            {
            // configuring array of parameter
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@propertyID", SqlDbType.Int);
            param[0].Value = propertyId;
            param[1] = new SqlParameter("@systemLedgerAccount", SqlDbType.NVarChar);
            param[1].Value = systemLedgerAccount;
            return (SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_ledgerAccount_by_ledgerName", param));
            }



        public DataSet getRateDetails(int rateID)
            {
            // configuring array of parameter
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@rateID", SqlDbType.Int);
            param[0].Value = Convert.ToInt32(rateID);
            return (SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_rates_detail", param));
            }

        /// <summary>
        /// Example: with isPercent, a taxItemValue of 8 and an amount of 150 give 8/100*150 = 12
        /// before rounding. A flat item returns taxItemValue whatever the amount is. Both paths
        /// pass through Utils.getRoundValue.
        /// </summary>
        public double CalculateTaxAmount(bool isPercent, double taxItemValue, double amount)
            {
            double taxAmount = 0;
            if (isPercent)
                {
                taxAmount = (taxItemValue / 100) * amount;
                }
            else
                {
                taxAmount = taxItemValue;
                }
            taxAmount = Utils.getRoundValue(taxAmount);
            return taxAmount;
            }

        public double CalculateTotalVATAmount(int propertyId, int ledgerAccountId, int ratePlanId, int roomClassId, int sourceId, double amount, DateTime effectiveDate)
            {
            // .Result blocks until the metadata client returns and wraps any failure in an
            // AggregateException. accountId is left at its default of -1.
            return CalculateTotalVATAmount(GetPropertyTaxItems(propertyId, ledgerAccountId, ratePlanId, roomClassId, sourceId).Result, amount, effectiveDate);
            }

        /// <summary>
        /// The VAT on a charge of amount from the given tax items.
        /// </summary>
        public double CalculateTotalVATAmount(IEnumerable<TaxItem> taxItems, double amount, DateTime effectiveDate)
            {
            // Holds a running total of percentages, not money, until the return line converts it.
            double taxAmount = 0;
            // Tier bounds are decimals, so the charge is converted once for the comparisons.
            decimal chargeAmount = Convert.ToDecimal(amount);
            foreach (var taxItem in taxItems)
                {
                var ti = Convert.ToDouble(taxItem.TaxItemValue);
                var isPercent = taxItem.IsPercent;
                // Only items that are both VAT and percentage count. Flat VAT items and non-VAT
                // items add nothing.
                if (taxItem.IsVat && isPercent)
                    {
                    if (!IsEffective(taxItem, effectiveDate))
                        continue;
                    // With no tiers, the item's own TaxItemValue is the percentage.
                    if (taxItem.TaxTiers == null || !taxItem.TaxTiers.Any())
                        {
                        taxAmount += ti;
                        continue;
                        }

                    // Picks the first tier, in list order, whose MinimumCharge is at or below the
                    // charge and whose MaximumCharge is null or at or above it. A null
                    // MaximumCharge means no upper bound. Both bounds are inclusive, so
                    // overlapping tiers resolve to whichever comes first.
                    var pTierItem = taxItem.TaxTiers.Where(x =>
                       chargeAmount >= x.MinimumCharge &&
                       ((x.MaximumCharge != null) ? chargeAmount <= x.MaximumCharge.GetValueOrDefault() : true)
                        ).ToList().FirstOrDefault()?.Percentage;
                    // If no tier matches, the item adds nothing, even when its TaxItemValue is
                    // non-zero.
                    if (pTierItem != null)
                        taxAmount += Convert.ToDouble(pTierItem);
                    }
                }
            // Example: two effective VAT items at 5 and 7 percent on an amount of 200 give
            // (200/100)*12 = 24. No rounding is applied here, unlike CalculateTaxAmount.
            return (amount / 100) * taxAmount;
            }

        /// <summary>
        /// Whether a tax item applies to a charge dated effectiveDate.
        /// </summary>
        public static bool IsEffective(TaxItem taxItem, DateTime effectiveDate)
            {
            // An item with no start date is always effective and its end date is ignored. The end
            // date is checked only when a start date is present.
            if (taxItem.EffectiveStartDate != null)
                {
                // Only the stored dates are cut to midnight, while effectiveDate keeps its time. A
                // start date on the same day as effectiveDate passes. An end date on that same day
                // passes only when effectiveDate is exactly midnight.
                if (taxItem.EffectiveStartDate.Value.Date > effectiveDate)
                    return false;
                if (taxItem.EffectiveEndDate != null)
                    {
                    if (!(taxItem.EffectiveEndDate.Value.Date >= effectiveDate))
                        return false;
                    }
                }
            return true;
            }


        /// <summary>
        /// Reads the first row of get_rates_detail, so the rate must return at least one row. The
        /// default child count is maxPersons minus maxAdults. An empty perAddAdult or perAddChild
        /// means no charge for that kind of guest.
        /// </summary>
        public double getTotalAddAmt(int rateId, int maxAdults, int maxChildren)
            {
            var data = getRateDetails(rateId);
            var maxDefaultAdults = Convert.ToInt32(data.Tables[0].Rows[0]["maxAdults"].ToString());
            var maxDefaultChildren = Convert.ToInt32(data.Tables[0].Rows[0]["maxPersons"].ToString()) - Convert.ToInt32(data.Tables[0].Rows[0]["maxAdults"].ToString());
            double adultAmt = 0, childAmt = 0;
            if (maxAdults > maxDefaultAdults && data.Tables[0].Rows[0]["perAddAdult"].ToString() != "")
                adultAmt = Convert.ToDouble((maxAdults - maxDefaultAdults) * Convert.ToDouble(data.Tables[0].Rows[0]["perAddAdult"].ToString()));
            // Children are charged only for the part of the total above default occupancy that
            // extra adults have not already covered. Example: defaults of 2 adults and 4 persons
            // (so 2 children), a request for 3 adults and 3 children, perAddAdult 10 and
            // perAddChild 5. Adults cost 1*10 = 10. The total of 6 is 2 over 4; minus 1 extra
            // adult leaves 1 child at 5. Result: 15.
            if ((maxAdults + maxChildren) > (maxDefaultAdults + maxDefaultChildren) && data.Tables[0].Rows[0]["perAddChild"].ToString() != "" && maxChildren > maxDefaultChildren)
                childAmt = Convert.ToDouble(((maxAdults + maxChildren) - (maxDefaultAdults + maxDefaultChildren) - ((maxAdults > maxDefaultAdults) ? maxAdults - maxDefaultAdults : 0)) * Convert.ToDouble(data.Tables[0].Rows[0]["perAddChild"].ToString()));
            return adultAmt + childAmt;
            }


        /// <summary>
        /// Uses the same extra-guest rules as getTotalAddAmt. The unit price is proRatePerAddAdult
        /// or proRatePerAddChild as stored when isProrated is set; otherwise it is perAddAdult or
        /// perAddChild divided by rateInterval.
        /// </summary>
        public double getTotalAddAmtForLowestRate(int rateId, int maxAdults, int maxChildren)
            {
            var data = getRateDetails(rateId);
            var maxDefaultAdults = Convert.ToInt32(data.Tables[0].Rows[0]["maxAdults"].ToString());
            var maxDefaultChildren = Convert.ToInt32(data.Tables[0].Rows[0]["maxPersons"].ToString()) - Convert.ToInt32(data.Tables[0].Rows[0]["maxAdults"].ToString());
            double adultAmt = 0, childAmt = 0;
            // An empty isProrated counts as false. Any other value must parse as a boolean, or
            // Convert.ToBoolean throws.
            bool proRating = (!Convert.ToString(data.Tables[0].Rows[0]["isProrated"].ToString()).Equals(string.Empty)) && Convert.ToBoolean(data.Tables[0].Rows[0]["isProrated"].ToString()) == true;
            // Must parse as an int even when prorating, where it is not used. Example: perAddAdult
            // 100 with rateInterval 4 and no prorating gives 25 for each extra adult.
            int rateInterval = Convert.ToInt32(data.Tables[0].Rows[0]["rateInterval"].ToString());
            if (maxAdults > maxDefaultAdults && data.Tables[0].Rows[0]["perAddAdult"].ToString() != "")
                adultAmt = Convert.ToDouble((maxAdults - maxDefaultAdults) * (proRating ? Convert.ToDouble(data.Tables[0].Rows[0]["proRatePerAddAdult"].ToString()) : Convert.ToDouble(data.Tables[0].Rows[0]["perAddAdult"].ToString()) / rateInterval));
            if ((maxAdults + maxChildren) > (maxDefaultAdults + maxDefaultChildren) && data.Tables[0].Rows[0]["perAddChild"].ToString() != "" && maxChildren > maxDefaultChildren)
                childAmt = Convert.ToDouble(((maxAdults + maxChildren) - (maxDefaultAdults + maxDefaultChildren) - ((maxAdults > maxDefaultAdults) ? maxAdults - maxDefaultAdults : 0)) * (proRating ? Convert.ToDouble(data.Tables[0].Rows[0]["proRatePerAddChild"].ToString()) : Convert.ToDouble(data.Tables[0].Rows[0]["perAddChild"].ToString()) / rateInterval));

            return adultAmt + childAmt;
            }

        /// <summary>
        /// Returns only the first table of dbo.get_SelectedFolio_TaxItems.
        /// GetSelectedFolioTaxItemsForPackage calls the same procedure with the same parameters but
        /// returns the whole DataSet.
        /// </summary>
        public DataTable GetSelectedFolioTaxItems(int selectedTransactionID, Guid selectedItemID)
            {
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@transactionID", SqlDbType.Int);
            param[0].Value = selectedTransactionID;
            param[1] = new SqlParameter("@itemID", SqlDbType.UniqueIdentifier);
            param[1].Value = selectedItemID;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_SelectedFolio_TaxItems", param).Tables[0];
            }

        /// <summary>
        /// Returns every result set, so callers can read tables beyond the first.
        /// </summary>
        public DataSet GetSelectedFolioTaxItemsForPackage(int selectedTransactionID, Guid selectedItemID)
            {
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@transactionID", SqlDbType.Int);
            param[0].Value = selectedTransactionID;
            param[1] = new SqlParameter("@itemID", SqlDbType.UniqueIdentifier);
            param[1].Value = selectedItemID;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_SelectedFolio_TaxItems", param);
            }

        public DataSet getLedgerAccountsTaxItem(int pClientID, int pPropertyID, int pTaxItem)
            {
            SqlParameter[] param = new SqlParameter[3];
            param[0] = new SqlParameter("@clientID", SqlDbType.Int);
            param[0].Value = pClientID;
            param[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            param[1].Value = pPropertyID;
            param[2] = new SqlParameter("@isTaxItem", SqlDbType.Int);
            param[2].Value = pTaxItem;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_ledgerAccounts_TaxItem", param);
            }

        public DataSet GetTaxDetailsCollection(DataTable dt)
            {
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@paramList", SqlDbType.Structured);
            param[0].Value = dt;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_tax_details_Collection", param);
            }    
        }
    }
