/*
 * Tests tax amounts and VAT totals, the AutoMapper mappings between a reservation or folio item
 * and the builder's models, and FolioBuilder's taxes, fees and exemptions. TaxTemplates serves tax
 * items by the charge's ledger account and records every criteria object it is asked with. Each
 * test fills it, builds line items with RoomCharge and Tax, and runs FolioBuilder synchronously
 * through Build. Tax gives each item ledger account 20 plus its id, so Tax(3) posts to 23.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Xunit;
using zenraLix.Folio.Core.Services;
using zenraLix.Folio.Core.Services.Builder;
using zenraLix.Folio.Core.Services.Metadata;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;
using zenraLix.innUtilsV2;
using zenraLix.innUtilsV2.DTO;
using zenraLix.innUtilsV2.Mappers;

namespace zenraLix.Tests
{
    public class FolioTaxTests
    {
        private static readonly DateTime Night = new DateTime(2024, 3, 10);

        /// <summary>
        /// Tax templates of a made-up property, keyed by the ledger account of the charge; records
        /// the criteria it is asked with.
        /// </summary>
        private class TaxTemplates : FolioMetadata
        {
            /// <summary>
            /// Keyed by the ledger account id of the charge the taxes apply to.
            /// </summary>
            public readonly Dictionary<int, List<TaxItem>> Items = new Dictionary<int, List<TaxItem>>();
            public readonly List<TaxItemCriteria> Asked = new List<TaxItemCriteria>();

            public TaxTemplates() : base(new ServiceSetting(null))
            {
            }

            public override Task<IEnumerable<TaxItem>> GetTaxTemplateItemsAsync(TaxItemCriteria taxItemCriteria)
            {
                Asked.Add(taxItemCriteria);
                List<TaxItem> items;
                // Single() requires each request to carry exactly one ledger account id and throws
                // otherwise. An account with no entry gets an empty list, so its charge stays
                // untaxed.
                return Task.FromResult<IEnumerable<TaxItem>>(Items.TryGetValue(taxItemCriteria.LedgerAccountId.Single(), out items) ? items : new List<TaxItem>());
            }
        }

        private static TaxItem Tax(int id, decimal value, bool isPercent, bool isVat = false, LedgerAccountType type = LedgerAccountType.Tax)
        {
            // The name "Tax " plus the id is what LedgerAccountName shows in the fee test.
            return new TaxItem { TaxItemId = id, TaxItemName = "Tax " + id, TaxItemValue = value, IsPercent = isPercent, IsVat = isVat, LedgerAccountId = 20 + id, LedgerAccountType = type };
        }

        private static FolioLineItem RoomCharge(double amount, int ledgerAccountId = 11)
        {
            return new FolioLineItem { ItemId = Guid.NewGuid(), LedgerAccountType = LedgerAccountType.Roombooking, LedgeraccountId = ledgerAccountId, EffectiveDate = Night, Amount = amount, IsMaster = true };
        }

        private static FolioContext Context(LedgerAccountType ledgerAccountType = LedgerAccountType.Roombooking, ReservationTaxExemptionOptions exemptions = null)
        {
            // Property 5, rate plan "7", room class 4 and source 2 are the values the criteria
            // checks in FolioBuilder_AddsTheTaxesOfARoomCharge expect.
            return new FolioContext
            {
                PropertyId = 5, FolioEntityType = FolioEntityType.Folio, LedgerAccountType = ledgerAccountType, FolioItemBuildType = FolioItemBuildType.UpdateTaxAmount,
                Reservation = new ReservationContext { RatePlanId = "7", RoomClassId = 4, SourceId = 2, TaxExemptionOptions = exemptions ?? new ReservationTaxExemptionOptions() }
            };
        }

        private static List<FolioLineItem> Build(TaxTemplates templates, FolioContext context, params FolioLineItem[] items)
        {
            return new FolioBuilder(new ServiceSetting(null), templates).BuildFolioAsync(context, items.ToList()).GetAwaiter().GetResult().ToList();
        }

        [Fact]
        public void TaxCalculation_ComputesTheTaxOnACharge()
        {
            var taxCalculation = new TaxCalculation(null);
            // A percent item takes 10% of 250, giving 25. A flat item gives its own value of 5.5
            // whatever the charge.
            Assert.Equal(25.0, taxCalculation.CalculateTaxAmount(true, 10, 250));
            Assert.Equal(5.5, taxCalculation.CalculateTaxAmount(false, 5.5, 250));

            var tiered = Tax(2, 0, true, true);
            tiered.TaxTiers = new List<TaxTier> { new TaxTier { MinimumCharge = 0, MaximumCharge = 100, Percentage = 5 }, new TaxTier { MinimumCharge = 100.01m, Percentage = 8 } };
            var expired = Tax(3, 20, true, true);
            expired.EffectiveStartDate = Night.AddYears(-1);
            expired.EffectiveEndDate = Night.AddDays(-1);
            // The expired item ended the day before Night, Tax 4 is not VAT, and Tax 5 is not a
            // percent, so 5% plus the 8% tier gives 13% of 200, which is 26.
            var items = new List<TaxItem> { Tax(1, 5, true, true), tiered, expired, Tax(4, 10, true), Tax(5, 3, false, true) };
            // Only the percentage VAT items in force count: 5 plus the 8 of the tier that holds 200.
            Assert.Equal(26.0, taxCalculation.CalculateTotalVATAmount(items, 200, Night), 6);
            // A tier that holds no charge adds nothing.
            tiered.TaxTiers.RemoveAt(1);
            // 5% of 200 is 10.
            Assert.Equal(10.0, taxCalculation.CalculateTotalVATAmount(items, 200, Night), 6);
        }

        [Fact]
        public void AutoMapperConfigurations_MapAFolioItemToALineItemAndBack()
        {
            // Reservation's constructors load its notes from the database, so the stay is set on
            // one built without them.
            var reservation = (Reservation)FormatterServices.GetUninitializedObject(typeof(Reservation));
            reservation.PropertyID = 5; reservation.AccountID = "42"; reservation.IsTaxExempt = true; reservation.IsLongRes = true;
            reservation.StartDate = Night; reservation.EndDate = Night.AddDays(3); reservation.RatePlanID = null; reservation.Adults = 2; reservation.Childern = 1;
            reservation.RoomClassID = 4; reservation.SourceID = 2;
            var template = new FolioBuilderRequest { FolioEntityType = FolioEntityType.Folio, LedgerAccountType = LedgerAccountType.Roombooking, FolioItemBuildType = FolioItemBuildType.UpdateTaxAmount };
            // Map fills the template passed in, so its entity type, ledger type and build type are
            // kept alongside the reservation's values.
            var request = new AutoMapperConfiguration().GetConfiguration().CreateMapper().Map(reservation, template);
            var options = request.Reservation.TaxExemptionOptions;
            Assert.Equal(5, request.PropertyId);
            // A null rate plan maps to "-1".
            Assert.Equal("-1", request.Reservation.RatePlanId);
            Assert.Equal(Night, options.LongStayTaxExemption.FromDateEffective);
            Assert.True(options.ReservationTaxExemption.IsApplicable && options.LongStayTaxExemption.IsApplicable && options.AccountTaxExemption.IsApplicable);
            // The account id string "42" becomes the integer 42.
            Assert.Equal(42, options.AccountTaxExemption.AccountId);

            var resolver = new ContextDataResolver();
            var context = resolver.Resolve<FolioContext, FolioBuilderRequest>(request);
            Assert.Equal(FolioItemBuildType.UpdateTaxAmount, context.FolioItemBuildType);
            Assert.Equal(42, context.Reservation.TaxExemptionOptions.AccountTaxExemption.AccountId);
            Assert.True(context.Reservation.RoomClassId == 4 && context.Reservation.SourceId == 2);

            // ledgeraccounttypeid 2 maps to Roombooking, as the assertions below show.
            var charge = new FolioItem { itemID = Guid.NewGuid(), ledgeraccountID = 11, ledgeraccounttypeid = 2, CategoryID = 11, referenceId = 3, displayCaption = "Room", dateEffective = Night, amount = 120, masterItem = true };
            var lineItem = resolver.Resolve<List<FolioLineItem>, List<FolioItem>>(new List<FolioItem> { charge }).Single();
            Assert.Equal(LedgerAccountType.Roombooking, lineItem.LedgerAccountType);
            Assert.Equal(3, lineItem.ReferenceId);
            Assert.Equal("Room", lineItem.ItemName);
            Assert.Equal(11, lineItem.LedgeraccountId);
            Assert.Equal(120.0, lineItem.Amount);

            lineItem.SubTransactions.Add(new FolioLineItem { ItemId = Guid.NewGuid(), LedgerAccountType = LedgerAccountType.Tax, LedgeraccountId = 21, ParentLedgerAccountId = 11, ReferenceId = 1, ItemName = "Tax 1", ItemValue = 10, IsPercent = true, Amount = 12, SubTransactions = new List<FolioLineItem>() });
            var back = resolver.Resolve<List<FolioItem>, IEnumerable<FolioLineItem>>(new[] { lineItem }).Single();
            Assert.Equal(charge.itemID, back.itemID);
            Assert.Equal(Night, back.dateEffective);
            Assert.True(back.masterItem);
            var taxRow = back.subTransactions.Single();
            // The tax rows come back as FolioClass takes them from under their charge.
            Assert.Equal(4, taxRow.ledgeraccounttypeid);
            Assert.Equal(11, taxRow.parentLedgerAccountID);
            Assert.Equal(1, taxRow.referenceId);
            // CategoryID comes back as 1, not the charge's category 11.
            Assert.Equal(1, taxRow.CategoryID);
            Assert.Equal(12.0, taxRow.amount);
            Assert.Equal(10.0, taxRow.taxItemValue);
            Assert.True(taxRow.isPercent);
        }

        [Fact]
        public void FolioBuilder_AddsTheTaxesOfARoomCharge()
        {
            var templates = new TaxTemplates();
            // The fee of 15 is not built here because this context's ledger type is Roombooking;
            // it is built only in FolioBuilder_BuildsTheFeesOfRoomCharges.
            templates.Items[11] = new List<TaxItem> { Tax(1, 10, true), Tax(2, 2.5m, false), Tax(3, 15, false, type: LedgerAccountType.Fees) };
            var charge = RoomCharge(120);

            var built = Build(templates, Context(), charge).Single();

            Assert.Equal(charge.ItemId, built.ItemId);
            Assert.Equal(120.0, built.Amount);
            // 10% of 120 is 12, and the flat item stays 2.5.
            Assert.Equal(new[] { 12.0, 2.5 }, built.SubTransactions.Select(x => x.Amount));
            Assert.All(built.SubTransactions, x => Assert.True(x.LedgerAccountType == LedgerAccountType.Tax && x.ParentLedgerAccountId == 11 && x.EffectiveDate == Night && !x.IsMaster));
            Assert.Equal(new[] { 1, 2 }, built.SubTransactions.Select(x => x.ReferenceId));
            Assert.Equal(new[] { 21, 22 }, built.SubTransactions.Select(x => x.LedgeraccountId));
            var asked = templates.Asked.Single();
            // The rate plan "7" arrives as 7. AccountId is -1 because no account exemption
            // applies, and the entity type asked is Reservation although the context's is Folio.
            Assert.True(asked.PropertyId == 5 && asked.RatePlanId == 7 && asked.AccountId == -1 && asked.FolioEntityType == FolioEntityType.Reservation);
            // The templates asked for are the reservation's room class and source.
            Assert.True(asked.RoomClassId == 4 && asked.SourceId == 2);
        }

        [Fact]
        public void BuiltTaxes_ComeBackToTheFolioItemAsTaxes_NotAsPartOfTheCharge()
        {
            var templates = new TaxTemplates();
            templates.Items[11] = new List<TaxItem> { Tax(1, 10, true), Tax(2, 2.5m, false) };
            // No connection is given; only the in-memory steps below are run.
            var folio = new FolioClass((SqlConnection)null);
            var charge = new FolioItem { itemID = Guid.NewGuid(), ledgeraccountID = 11, ledgeraccounttypeid = 1, CategoryID = 11, displayCaption = "Spa", dateEffective = Night, amount = 120, masterItem = true, isIncludedInGrid = true, Parent = folio };
            var resolver = new ContextDataResolver();
            var lineItems = resolver.Resolve<List<FolioLineItem>, List<FolioItem>>(new List<FolioItem> { charge });
            var calculated = resolver.Resolve<List<FolioItem>, IEnumerable<FolioLineItem>>(Build(templates, Context(), lineItems.ToArray()));

            // FolioClass.CalculateTaxes hands the builder's items on to this step.
            typeof(FolioClass).GetMethod("UpdateFolioItemsWithCalculatedTaxes", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(folio, new object[] { new List<FolioItem> { charge }, calculated });

            var summary = new ReservationBalance();
            summary.Summarize(new List<FolioItem> { charge }, true);
            // 12 plus 2.5 gives 14.5 in taxes, and with the charge of 120 the total is 134.5.
            Assert.Equal(14.5, summary.TaxesSurcharges);
            Assert.Equal(120, summary.Incidentals);
            Assert.Equal(134.5, summary.TotalAmount);
        }

        [Fact]
        public void FolioBuilder_TakesVatOutOfTheCharge_AndTaxesBundleItemsAfterThem()
        {
            var templates = new TaxTemplates();
            templates.Items[11] = new List<TaxItem> { Tax(1, 10, true, true) };
            templates.Items[12] = new List<TaxItem> { Tax(2, 5, true) };
            var charge = RoomCharge(110);
            var bundleItem = RoomCharge(40, 12);
            // A non-master line under the charge, taxed by account 12's templates.
            bundleItem.IsMaster = false;
            charge.SubTransactions = new List<FolioLineItem> { bundleItem };

            var built = Build(templates, Context(), charge).Single();

            // The 10% VAT is taken out of 110: 110 / 1.1 leaves 100, and the VAT line holds 10.
            Assert.Equal(100.0, built.Amount, 6);
            // The charge's VAT comes first, then the bundle item, then the bundle item's tax.
            Assert.Equal(new[] { 1, bundleItem.ReferenceId, 2 }, built.SubTransactions.Select(x => x.ReferenceId));
            Assert.Equal(10.0, built.SubTransactions[0].Amount, 6);
            Assert.True(built.SubTransactions[0].IsVat);
            Assert.Same(bundleItem, built.SubTransactions[1]);
            // 5% of the bundle item's 40 gives 2.
            Assert.Equal(2.0, built.SubTransactions[2].Amount);
            Assert.Equal(12, built.SubTransactions[2].ParentLedgerAccountId);
        }

        [Fact]
        public void FolioBuilder_LeavesExemptChargesUntaxed_AndAsksForTheAccountsTemplates()
        {
            var templates = new TaxTemplates();
            templates.Items[11] = new List<TaxItem> { Tax(1, 10, true) };
            var longStay = new ReservationTaxExemptionOptions
            {
                LongStayTaxExemption = new LongStayTaxExemption { IsApplicable = true, FromDateEffective = Night.AddDays(1) },
                AccountTaxExemption = new AccountTaxExemption { IsApplicable = true, AccountId = 42 }
            };
            var beforeLongStay = RoomCharge(100);
            var inLongStay = RoomCharge(100);
            inLongStay.EffectiveDate = Night.AddDays(1);

            // The long-stay exemption starts the day after Night, so only the first charge is
            // taxed. Asked.Single() shows that both charges share one template request, made with
            // the exempt account's id.
            var built = Build(templates, Context(exemptions: longStay), beforeLongStay, inLongStay);
            Assert.Single(built[0].SubTransactions);
            Assert.Empty(built[1].SubTransactions);
            Assert.Equal(42, templates.Asked.Single().AccountId);

            var exempt = new ReservationTaxExemptionOptions { ReservationTaxExemption = new TaxExemption { IsApplicable = true } };
            // A reservation-wide exemption leaves even a charge dated Night without taxes.
            Assert.Empty(Build(templates, Context(exemptions: exempt), RoomCharge(100)).Single().SubTransactions);
        }

        [Fact]
        public void FolioBuilder_BuildsTheFeesOfRoomCharges()
        {
            var templates = new TaxTemplates();
            var fee = Tax(3, 15, false, type: LedgerAccountType.Fees);
            var expiredFee = Tax(4, 9, false, type: LedgerAccountType.Fees);
            expiredFee.EffectiveStartDate = Night.AddDays(-5);
            expiredFee.EffectiveEndDate = Night.AddDays(-1);
            templates.Items[11] = new List<TaxItem> { Tax(1, 10, true), fee, expiredFee };
            var charge = RoomCharge(120);

            // With the Fees ledger type the builder returns the fees as new master lines instead
            // of taxes under the charge.
            var fees = Build(templates, Context(LedgerAccountType.Fees), charge);

            var built = Assert.Single(fees);
            Assert.NotEqual(charge.ItemId, built.ItemId);
            Assert.True(built.IsMaster && built.LedgerAccountType == LedgerAccountType.Fees && built.EffectiveDate == Night);
            // Only the 15 fee is in force on Night; the expired fee ended the day before, and the
            // percent tax is not a fee.
            Assert.Equal(15.0, built.Amount);
            Assert.Equal(23, built.LedgeraccountId);
            Assert.Equal("Tax 3", built.LedgerAccountName);
            // The charge itself gets no sub-transactions.
            Assert.Empty(charge.SubTransactions ?? new List<FolioLineItem>());
        }
    }
}
