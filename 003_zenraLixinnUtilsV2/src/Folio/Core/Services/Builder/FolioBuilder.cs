/*
 * Turns folio line items into their tax or fee rows using the property's tax templates.
 * BuildFolioAsync walks the items in order and asks GetTaxItemsAsync for each ledger account's
 * template items, which are fetched once per account per call and cached in a dictionary. In fee
 * mode, template items of type Fees become new rows priced on each charge. Otherwise BuildTaxRows
 * nets each item's Amount for percentage VAT and returns its tax rows, and the sub items are taxed
 * the same way. The input items are changed in place, and one TaxCalculation on the setting's
 * connection serves the whole call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.Core.Services.Metadata;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;
using zenraLix.innUtilsV2;

namespace zenraLix.Folio.Core.Services.Builder
{
    /// <summary>
    /// Builds the taxes or the fees of folio line items from the property's tax templates, with
    /// the arithmetic of TaxCalculation.
    /// </summary>
    public class FolioBuilder
    {
        private readonly IServiceSetting setting;
        private readonly FolioMetadata folioMetadata;

        /// <summary>
        /// Builds its own FolioMetadata on the same setting, so templates are read over the same
        /// connection.
        /// </summary>
        public FolioBuilder(IServiceSetting setting) : this(setting, new FolioMetadata(setting))
        {
        }

        /// <summary>
        /// Lets a caller supply the metadata reader, whose lookup method is virtual and can be
        /// overridden.
        /// </summary>
        public FolioBuilder(IServiceSetting setting, FolioMetadata folioMetadata)
        {
            this.setting = setting;
            this.folioMetadata = folioMetadata;
        }

        /// <summary>
        /// For LedgerAccountType.Fees, returns the fee items of the charges, dated as the charge
        /// they follow. Otherwise returns the line items, each with its tax rows in
        /// SubTransactions: the item's own taxes first, then each sub item followed by its taxes.
        /// A percentage VAT is inside the charge, so an item with VAT comes back with its net
        /// amount.
        /// </summary>
        public async Task<IEnumerable<FolioLineItem>> BuildFolioAsync(FolioContext folioContext, List<FolioLineItem> folioLineItems)
        {
            var taxCalculation = new TaxCalculation(setting.Connection);
            // This cache lives for one call only. It stays valid because every criterion except
            // the ledger account comes from the same folioContext.
            var taxItemsByLedgerAccount = new Dictionary<int, List<TaxItem>>();
            var fees = new List<FolioLineItem>();

            foreach (var folioLineItem in folioLineItems)
            {
                var taxItems = await GetTaxItemsAsync(folioContext, folioLineItem.LedgeraccountId, taxItemsByLedgerAccount).ConfigureAwait(false);
                // In fee mode the charge itself is left unchanged, and no tax rows are built for
                // it or its sub items.
                if (folioContext.LedgerAccountType == LedgerAccountType.Fees)
                {
                    // Each fee is priced on the charge's gross Amount, since nothing nets it in
                    // this mode.
                    fees.AddRange(taxItems
                        .Where(x => x.LedgerAccountType == LedgerAccountType.Fees && TaxCalculation.IsEffective(x, folioLineItem.EffectiveDate))
                        .Select(x => NewLineItem(x, folioLineItem, LedgerAccountType.Fees, taxCalculation.CalculateTaxAmount(x.IsPercent, Convert.ToDouble(x.TaxItemValue), folioLineItem.Amount))));
                    continue;
                }

                var subTransactions = BuildTaxRows(folioContext, taxCalculation, folioLineItem, taxItems);
                // A null SubTransactions counts as empty. Existing sub items keep their order,
                // each followed by its own tax rows. A sub item that is already a tax row is
                // copied over but not taxed again.
                foreach (var subItem in folioLineItem.SubTransactions ?? new List<FolioLineItem>())
                {
                    subTransactions.Add(subItem);
                    if (subItem.LedgerAccountType != LedgerAccountType.Tax)
                    {
                        var subItemTaxItems = await GetTaxItemsAsync(folioContext, subItem.LedgeraccountId, taxItemsByLedgerAccount).ConfigureAwait(false);
                        subTransactions.AddRange(BuildTaxRows(folioContext, taxCalculation, subItem, subItemTaxItems));
                    }
                }
                // Replaces the list, so the item's own taxes come first and the old list object is
                // no longer attached.
                folioLineItem.SubTransactions = subTransactions;
            }

            // Fee mode returns a new list of fee rows; otherwise it returns the same input list,
            // whose items were changed in place.
            return folioContext.LedgerAccountType == LedgerAccountType.Fees ? fees : folioLineItems;
        }

        private async Task<List<TaxItem>> GetTaxItemsAsync(FolioContext folioContext, int ledgerAccountId, Dictionary<int, List<TaxItem>> taxItemsByLedgerAccount)
        {
            if (!taxItemsByLedgerAccount.ContainsKey(ledgerAccountId))
            {
                var accountTaxExemption = folioContext.Reservation?.TaxExemptionOptions?.AccountTaxExemption;
                int ratePlanId;
                // Missing reservation values become -1, which leaves that filter out. A RatePlanId
                // that is not an integer, null included, also gives -1. The account filter is set
                // only while the account tax exemption is applicable.
                var taxItems = await folioMetadata.GetTaxTemplateItemsAsync(new TaxItemCriteria()
                {
                    PropertyId = folioContext.PropertyId,
                    RoomClassId = folioContext.Reservation?.RoomClassId ?? -1,
                    RatePlanId = int.TryParse(folioContext.Reservation?.RatePlanId, out ratePlanId) ? ratePlanId : -1,
                    AccountId = accountTaxExemption != null && accountTaxExemption.IsApplicable ? accountTaxExemption.AccountId : -1,
                    LedgerAccountId = new List<int>() { ledgerAccountId },
                    SourceId = folioContext.Reservation?.SourceId ?? -1,
                    FolioEntityType = folioContext.FolioEntityType
                }).ConfigureAwait(false);
                taxItemsByLedgerAccount[ledgerAccountId] = taxItems.ToList();
            }
            return taxItemsByLedgerAccount[ledgerAccountId];
        }

        private List<FolioLineItem> BuildTaxRows(FolioContext folioContext, TaxCalculation taxCalculation, FolioLineItem folioLineItem, List<TaxItem> taxItems)
        {
            var taxRows = new List<FolioLineItem>();
            // An exempt item returns before netting, so its Amount stays the gross charge and it
            // gets no tax rows.
            if (IsTaxExempt(folioContext, folioLineItem.EffectiveDate))
            {
                return taxRows;
            }

            // Fee templates never become tax rows here; BuildFolioAsync prices them only in fee
            // mode.
            var applicableTaxItems = taxItems
                .Where(x => x.LedgerAccountType != LedgerAccountType.Fees && TaxCalculation.IsEffective(x, folioLineItem.EffectiveDate))
                .ToList();
            // The percentage VAT is worked out on the charge and then scaled to the net amount,
            // so that the net amount and its VAT add up to the charge.
            var charge = folioLineItem.Amount;
            // A zero charge skips the division and keeps Amount at 0. Example: if the VAT on a
            // charge of 110 comes to 10, vatShare is 10/110 and Amount becomes 110 × 110/120 ≈
            // 100.83. The VAT row then gets 10/(1 + vatShare) ≈ 9.17, and the two add back to 110.
            var vatShare = charge == 0 ? 0 : taxCalculation.CalculateTotalVATAmount(applicableTaxItems, charge, folioLineItem.EffectiveDate) / charge;
            folioLineItem.Amount = charge / (1 + vatShare);

            foreach (var taxItem in applicableTaxItems)
            {
                // Other taxes are computed on the current Amount. That amount is already net of
                // percentage VAT and of any flat VAT earlier in the list, so the order of
                // applicableTaxItems changes their results.
                var taxAmount = taxItem.IsVat && taxItem.IsPercent
                    ? taxCalculation.CalculateTotalVATAmount(new[] { taxItem }, charge, folioLineItem.EffectiveDate) / (1 + vatShare)
                    : taxCalculation.CalculateTaxAmount(taxItem.IsPercent, Convert.ToDouble(taxItem.TaxItemValue), folioLineItem.Amount);
                // A flat VAT is taken out of the item's amount; a VAT tier that holds no charge
                // adds nothing.
                if (taxItem.IsVat && !taxItem.IsPercent)
                {
                    folioLineItem.Amount -= taxAmount;
                }
                if (taxAmount != 0)
                {
                    var taxRow = NewLineItem(taxItem, folioLineItem, LedgerAccountType.Tax, taxAmount);
                    // Links the tax row to its charge. NewLineItem made it a master row, which a
                    // tax row is not.
                    taxRow.ParentLedgerAccountId = folioLineItem.LedgeraccountId;
                    taxRow.IsMaster = false;
                    taxRow.ReferenceTypeId = (int)referenceType.taxItem;
                    taxRows.Add(taxRow);
                }
            }
            return taxRows;
        }

        /// <summary>
        /// The reservation, or a long stay from its effective date, pays no taxes.
        /// </summary>
        private static bool IsTaxExempt(FolioContext folioContext, DateTime effectiveDate)
        {
            var taxExemptionOptions = folioContext.Reservation?.TaxExemptionOptions;
            if (taxExemptionOptions == null)
            {
                return false;
            }
            var longStayTaxExemption = taxExemptionOptions.LongStayTaxExemption;
            // The long-stay test compares dates only, so a charge on the start day is exempt
            // whatever the times.
            return (taxExemptionOptions.ReservationTaxExemption != null && taxExemptionOptions.ReservationTaxExemption.IsApplicable)
                || (longStayTaxExemption != null && longStayTaxExemption.IsApplicable && effectiveDate.Date >= longStayTaxExemption.FromDateEffective.Date);
        }

        /// <summary>
        /// Each new row gets a fresh ItemId and the tax item's own ledger account and name. It
        /// takes its date from the charge and starts with an empty SubTransactions list.
        /// </summary>
        private static FolioLineItem NewLineItem(TaxItem taxItem, FolioLineItem folioLineItem, LedgerAccountType ledgerAccountType, double amount)
        {
            return new FolioLineItem()
            {
                ItemId = Guid.NewGuid(),
                LedgerAccountType = ledgerAccountType,
                LedgeraccountId = taxItem.LedgerAccountId,
                LedgerAccountName = taxItem.TaxItemName,
                ReferenceId = taxItem.TaxItemId,
                ItemName = taxItem.TaxItemName,
                EffectiveDate = folioLineItem.EffectiveDate,
                Amount = amount,
                ItemValue = Convert.ToDouble(taxItem.TaxItemValue),
                IsPercent = taxItem.IsPercent,
                IsVat = taxItem.IsVat,
                IsMaster = true,
                SubTransactions = new List<FolioLineItem>()
            };
        }
    }
}
