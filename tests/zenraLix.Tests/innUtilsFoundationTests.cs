/*
 * Tests parts of innUtilsV2: a key-based encrypt and decrypt round trip, folio balance summaries,
 * rate component pricing, currency symbols, note date formats, and clones of notes and sections.
 * In the folio tests, items are posted with CreateNewFolioItem. The folio is then bound to a grid,
 * sometimes for a statement period, and GetAmountSummary returns a summary class chosen by entity
 * and account type. Each folio test runs inside WebRequestContext, so HttpContext.Current and a
 * session are set.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using Xunit;
using zenraLix.innUtilsV2;

namespace zenraLix.Tests
{
    public class innUtilsFoundationTests
    {
        [Fact]
        public void Encrypt_ThenDecryptWithTheSameKey_GivesTheText()
        {
            // The cipher text must differ from the plain text.
            string cipher = cryptography.Encrypt("4111111111111111", "property-key");

            Assert.NotEqual("4111111111111111", cipher);
            Assert.Equal("4111111111111111", cryptography.Decrypt(cipher, "property-key"));
            // ThrowsAny wraps both the decryption and the comparison. It passes whether the wrong
            // key makes Decrypt throw or gives text that fails Assert.Equal.
            Assert.ThrowsAny<Exception>(() => Assert.Equal("4111111111111111", cryptography.Decrypt(cipher, "other-key")));
        }

        #region Balances

        /// <summary>
        /// Posting days are offsets from 1 April 2026, and the statement covers days 0 to 29.
        /// </summary>
        private static readonly DateTime PeriodStart = new DateTime(2026, 4, 1);

        /// <summary>
        /// A folio as its loader builds one, the summary chosen by entity and account type. Its
        /// folio id and property are -1, so nothing is read from the database and no taxes looked up.
        /// </summary>
        private static FolioClass NewFolio(int entityType, int accountType = (int)innConstants.AccountTypes.HouseAccount)
        {
            // Reservation folios and account folios use different constructors. accountType is
            // used only for the account one.
            if (entityType == (int)innConstants.FolioEntity.Reservation)
            {
                return new FolioClass(-1, -1, 7, (int)innConstants.FolioType.ReservationMaster, 0, (SqlConnection)null, false, "Folio", string.Empty, entityType);
            }
            return new FolioClass(accountType, -1, -1, 42, (int)innConstants.FolioType.AccountAccount, 0, (SqlConnection)null, "Folio", string.Empty, entityType);
        }

        private static FolioItem Post(FolioClass folio, int day, int ledgerType, double amount, bool pending = false)
        {
            // The pending flag reaches the item only as its status image name: 1.gif when pending,
            // 2.gif otherwise.
            folio.CreateNewFolioItem(-1, PeriodStart.AddDays(day), "Item", 10 + ledgerType, "caption", -1, null, -1, -1, amount, pending ? "1.gif" : "2.gif", folio.FolioEntityType, true, ledgerType, 1);
            // The item is found by date, ledger type and amount. Two posts alike on all three give
            // the first, and no match gives null.
            return folio.FolioItems.Find(fi => fi.dateEffective == PeriodStart.AddDays(day) && fi.ledgeraccounttypeid == ledgerType && fi.amount == amount);
        }

        // The items are posted, the grid shows April's statement, then its summary is taken.
        private static SummaryBase StatementSummary(FolioClass folio, params (int day, int ledgerType, double amount)[] items)
        {
            foreach (var item in items)
            {
                Post(folio, item.day, item.ledgerType, item.amount);
            }
            // The statement runs from 2026-04-01 to 2026-04-30, with dates passed as yyyy-MM-dd
            // strings.
            folio.StatementFromDate = PeriodStart.ToString("yyyy-MM-dd");
            folio.StatementToDate = PeriodStart.AddDays(29).ToString("yyyy-MM-dd");
            // The grid is bound after the statement dates are set, and the summary is taken from
            // that binding.
            folio.DataGridBind(1, new DataGrid());
            return folio.GetAmountSummary();
        }

        [Fact]
        public void AccountStatement_StartsFromTheItemsBeforeThePeriod_AndLeavesPendingAndLaterItemsOut()
        {
            using (new WebRequestContext())
            {
                FolioClass folio = NewFolio((int)innConstants.FolioEntity.Account);
                folio.includePendingInTotal = false;
                // The day -10 item gets transaction status 3, which the begin balance below leaves
                // out.
                Post(folio, -10, 1, 80).transactionStatusID = 3;
                Post(folio, 6, 1, 25, true);

                var summary = Assert.IsType<AccountBalance>(StatementSummary(folio, (-12, 1, 100), (4, 1, 60), (9, 3, -40), (32, 1, 70)));

                // The begin balance is 100, from the day -12 item only, since the status 3 item is
                // excluded. New charges are 60, from day 4. The pending 25 is dropped because
                // includePendingInTotal is false, and day 32 falls after the period. Payments are
                // the ledger type 3 item, -40. Balance is 100 + 60 - 40 = 120.
                Assert.Equal(100, summary.BeginBalance);
                Assert.Equal(60, summary.NewCharges);
                Assert.Equal(-40, summary.Payments);
                Assert.Equal(120, summary.Balance);
            }
        }

        [Fact]
        public void UnitOwnerStatement_NetsRevenuesTaxesAndExpenses_AndBalancesTheDistributions()
        {
            using (new WebRequestContext())
            {
                FolioClass folio = NewFolio((int)innConstants.FolioEntity.Account, (int)innConstants.AccountTypes.UnitOwner);
                var summary = Assert.IsType<UnitOwnerAccountBalance>(StatementSummary(folio, (-7, 7, 200), (-6, 6, 50), (2, 2, 500), (3, 1, 120), (3, 4, 40), (20, 9, -100)));

                // Revenues before the period add to the begin balance, expenses take from it.
                Assert.Equal(150, summary.BeginBalance);
                // In the period, ledger types 2 and 4 add and type 1 subtracts: 500 - 120 + 40 =
                // 420. Balance is 150 + 420 - 100 = 470.
                Assert.Equal(420, summary.NetForPeriod);
                Assert.Equal(-100, summary.Distribution);
                Assert.Equal(470, summary.Balance);
            }
        }

        [Fact]
        public void ReservationSummary_LeavesOutPendingItemsRefundsOfAPaymentAndFees()
        {
            using (new WebRequestContext())
            {
                FolioClass folio = NewFolio((int)innConstants.FolioEntity.Reservation);
                folio.includePendingInTotal = false;
                Post(folio, 0, 2, 300);
                Post(folio, 0, 1, 40, true);
                FolioItem payment = Post(folio, 0, 3, -200);
                // This -50 item is tied to the -200 payment through ParentPaymentItemID, and it is
                // counted in neither payments nor balance.
                Post(folio, 1, 3, -50).ParentPaymentItemID = payment.itemID;
                Post(folio, 1, 16, 5);
                folio.DataGridBind(1, new DataGrid());

                // No statement dates are set here; the binding alone is used.
                var summary = Assert.IsType<ReservationBalance>(folio.GetAmountSummary());

                Assert.Equal(300, summary.TotalAmount);
                Assert.Equal(0, summary.Incidentals);
                Assert.Equal(-200, summary.Payments);
                Assert.Equal(5, summary.Fees);
                // Balance is 300 total minus the 200 payment. The 5 fee is reported apart and left
                // out, and the pending 40 on ledger type 1 leaves incidentals at 0.
                Assert.Equal(100, summary.Balance);
            }
        }

        /// <summary>
        /// Only the fourth entry, the amount written as a string, differs between the tax lines
        /// built below.
        /// </summary>
        private static ArrayList TaxLine(double amount) =>
            new ArrayList { PeriodStart, "21", "City Tax", amount.ToString(), "City Tax", string.Empty, "False", "10", "True", "21", "False" };

        [Fact]
        public void ItemSummary_AddsTheItemsTaxes_ButNotATaxTheAccountIsExemptFrom()
        {
            using (new WebRequestContext())
            {
                FolioClass folio = NewFolio((int)innConstants.FolioEntity.Account);
                folio.AccountID = 42;
                FolioItem charge = Post(folio, 0, 2, 100);
                charge.CreateNewSubTransaction(TaxLine(12), "-1", charge.itemID.ToString(), folio.FolioEntityType, true, false, null, charge.ledgeraccountID);
                DataTable keyAccounts = new DataTable();
                keyAccounts.Columns.Add("keyaccountid");
                keyAccounts.Columns.Add("taxExempt");
                // The key account row matches the folio's AccountID 42 and marks the tax exempt.
                // This sub-transaction is therefore not taxable, and its 5 stays out of the
                // summary.
                FolioItem exempt = charge.CreateNewSubTransaction(TaxLine(5), "-1", charge.itemID.ToString(), folio.FolioEntityType, true, false, null, charge.ledgeraccountID, keyAccounts.Rows.Add("42", "True"));
                // The charge is selected, and the summary asked for below is the ItemBalance of
                // that item.
                folio.SelectedItem(charge.itemID);

                var summary = Assert.IsType<ItemBalance>(folio.GetAmountSummary(3));

                Assert.False(exempt.isTaxable);
                Assert.Equal(100, summary.RoomCharges);
                Assert.Equal(12, summary.TaxesSurcharges);
                // 100 charge plus the 12 tax; the exempt 5 is left out.
                Assert.Equal(112, summary.Balance);
                Assert.Equal("Room Charges", summary.BalanceText);
            }
        }

        [Fact]
        public void GiftCertificateSummary_SumsTheCertificatesLessWhatWasRedeemed()
        {
            using (new WebRequestContext())
            {
                FolioClass folio = NewFolio((int)innConstants.FolioEntity.Account, (int)innConstants.AccountTypes.GiftCertificate);
                Post(folio, 0, 12, 100);
                Post(folio, 1, 12, 50);
                Post(folio, 2, 12, 70).transactionStatusID = 3;
                Post(folio, 5, 13, 30);

                var summary = Assert.IsType<GiftCertificateBalance>(folio.GetAmountSummary());

                // Ledger type 12 certificates give 100 + 50. The 70 with status 3 is left out. The
                // type 13 item is the 30 redeemed, so the balance is 150 - 30 = 120.
                Assert.Equal(150, summary.GiftCertificateAmount);
                Assert.Equal(30, summary.RedeemedAmount);
                Assert.Equal(120, summary.Balance);
            }
        }

        #endregion

        #region Rates and regions

        [Fact]
        public void RateComponent_PricesByItsCalculationMethod()
        {
            RateComponent component = new RateComponent { Amount = 20, Adults = 2, Childern = 1, LengthOfStay = 3, CalculationMethodID = 11 };
            component.calculateAmount();
            // Method 11 gives 20 × (2 adults + 1 child) × 3 nights = 180.
            Assert.Equal(180, component.CalculatedAmount);

            // Per room, with the room count left at one.
            component.CalculationMethodID = 7;
            component.calculateAmount();
            Assert.Equal(20, component.CalculatedAmount);
        }

        [Fact]
        public void CurrencySymbol_IsBuiltFromTheStoredCharacterCodes()
        {
            // The connection is null. These lookups need no database, since the asserts pass
            // without one.
            InnRegion region = new InnRegion((SqlConnection)null);

            // A stored decimal code becomes that character: 8364 is 0x20AC, the euro sign. A comma
            // list gives one character per code, 82 then 36, which is R$.
            Assert.Equal("\u20AC", region.getCurrencySymbol("8364"));
            Assert.Equal("R$", region.getCurrencySymbol("82,36"));
            // A code that is no list of numbers is shown as it is.
            Assert.Equal("USD", region.getCurrencySymbol("USD"));
        }

        #endregion

        #region Notes

        [Fact]
        public void NoteTimes_AreSavedOnTheTwentyFourHourClock_AndShownOnTheTwelveHourOne()
        {
            string saved = NotesClass.getNotesDateToSave(new DateTime(2024, 3, 5), "3", "15", "PM");
            // The PM hour 3 becomes 15, and the date is written as MM/dd/yy. The AM hour 9 is
            // written as given, without a leading zero.
            Assert.Equal("03/05/24 15:15:00", saved);
            Assert.Equal("03/05/24 9:05:00", NotesClass.getNotesDateToSave(new DateTime(2024, 3, 5), "9", "05", "AM"));

            // A date other than today is shown as weekday, month and day, then the time on the
            // twelve-hour clock.
            Assert.Equal("Tue, Mar 05 - 03:15 PM", NotesClass.getNotesDateToDisplay(saved));
            // A note due today is shown by its time alone.
            Assert.Equal("09:30 AM", NotesClass.getNotesDateToDisplay(NotesClass.getNotesDateToSave(DateTime.Today, "09:30")));

            // The 12 o'clock hours: 12:30 PM is half past noon, 12:30 AM half past midnight.
            Assert.Equal("Tue, Mar 05 - 12:30 PM", NotesClass.getNotesDateToDisplay(NotesClass.getNotesDateToSave(new DateTime(2024, 3, 5), "12", "30", "PM")));
            // Midnight's hour round-trips to 12:30 AM on display rather than 00:30.
            Assert.Equal("Tue, Mar 05 - 12:30 AM", NotesClass.getNotesDateToDisplay(NotesClass.getNotesDateToSave(new DateTime(2024, 3, 5), "12", "30", "AM")));
        }

        [Fact]
        public void Clones_OfNotesAndSections_AreEditedWithoutTheOriginal()
        {
            NotesClass notes = new NotesClass { NotesItems = new ArrayList { new NotesItem { NoteID = 1, NoteSubject = "Special Request", NoteDetails = "Late arrival" } } };
            // Note 1 is selected before cloning, so the copy starts with the same selection.
            notes.SelectedItem(1);
            // Editing the copy's selected item, adding to its list and changing its selection must
            // leave the original's items, count and selection as they were.
            NotesClass copy = (NotesClass)notes.Clone();
            copy.GetSelectedItem().NoteDetails = "Early arrival";
            copy.NotesItems.Add(new NotesItem());
            copy.SelectedItem(-1);

            Assert.Equal("Late arrival", notes.getSpecialRequestNotes());
            Assert.Single(notes.NotesItems);
            Assert.Same(notes.NotesItems[0], notes.GetSelectedItem());
            Assert.Equal("Early arrival", ((NotesItem)copy.NotesItems[0]).NoteDetails);

            SectionDescription sections = new SectionDescription { arrSectionItems = new ArrayList { new SectionItems { sectionID = 1, active = 1 } } };
            ((SectionDescription)sections.Clone()).DeleteSectionItem(1);
            // Deleting a section on the clone leaves the original's item still active.
            Assert.Equal(1, ((SectionItems)sections.arrSectionItems[0]).active);
        }

        #endregion
    }
}
