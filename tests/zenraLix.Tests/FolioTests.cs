/*
 * Drives FolioClass with in-memory items and no database connection: each test builds empty
 * reservation folios, posts items through the Post helper inside a WebRequestContext, then checks
 * balances, summaries, cancellation bases or voiding results. Expected numbers are sums of the
 * posted amounts, so changing an amount in a helper changes several tests' expectations.
 * Sub-folios are attached with setFolioObject under key 7, the room id every helper posts to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Xunit;
using zenraLix.innUtilsV2;

namespace zenraLix.Tests
{
    /// <summary>
    /// Folio jobs that run on items in memory: reservation folios whose items are posted through
    /// CreateNewFolioItem. A folio is a page, so it is built before the request is set up (under
    /// Mono a page reads its configuration, which a hand-made request breaks); posting needs the
    /// request's session.
    /// </summary>
    public class FolioTests
    {
        private static readonly DateTime Arrival = new DateTime(2026, 3, 2);

        private static FolioClass NewReservationFolio()
        {
            // The cast picks the connection overload; no query is run by any test here.
            FolioClass folio = new FolioClass((SqlConnection)null);
            // Posting and sub-folio lookups read these collections, so they are created empty
            // rather than left null.
            folio.FolioItems = new List<FolioItem>();
            // Entity type 1 makes it a reservation folio, not an account folio.
            folio.FolioEntityType = 1;
            folio.SubFolios = new FolioClasses();
            folio.SubFolios.HtFolioObjects = new Hashtable();
            return folio;
        }

        // The folio's property is -1, so no tax sub transactions are looked up for the items.
        private static FolioItem Post(FolioClass folio, int night, int ledgerType, double amount, int quantity = 1)
        {
            // Ledger type 2 gets the room-charge name; ledger account id is 10 plus the type, room
            // 7 numbered "107", status 2, so each item is a posted item on room 7.
            folio.CreateNewFolioItem(-1, Arrival.AddDays(night), ledgerType == 2 ? "Room Charge" : "Item", 10 + ledgerType, "caption", 7, "107", -1, 2, amount, "1.gif", 1, false, ledgerType, quantity);
            // Items are found again by date, ledger type and amount, so two posts in one test must
            // differ in at least one of these or Find returns the earlier item.
            return folio.FolioItems.Find(fi => fi.dateEffective == Arrival.AddDays(night) && fi.ledgeraccounttypeid == ledgerType && fi.amount == amount);
        }

        // Three nights of room charges, an incidental and a payment (stored negative).
        private static void PostStayWithPayment(FolioClass folio)
        {
            // Room charges 100, 110, 120 make 330; with the incidental of 30, charges total 360
            // before the payment of -200.
            Post(folio, 0, 2, 100);
            Post(folio, 1, 2, 110);
            Post(folio, 2, 2, 120);
            Post(folio, 1, 1, 30);
            Post(folio, 0, 3, -200);
        }

        [Fact]
        public void FolioBalance_CountsChargesLessPayments_AndSkipsVoidedItemsAndOtherProperties()
        {
            FolioClass folio = NewReservationFolio();
            // Posting needs the request's session, so every Post runs inside this context; the
            // balance checks after it do not.
            using (new WebRequestContext())
            {
                PostStayWithPayment(folio);
                Post(folio, 2, 2, 999).transactionStatusID = 3;
                Post(folio, 2, 1, 40).propertyID = 5;
            }

            // Property -1 counts all properties: 360 less 200 is 160, plus the 40 posted under
            // property 5 gives 200; the voided 999 is left out.
            Assert.Equal(200, folio.CalculateFolioTotalBalance(-1));
            // Property 5 counts only its own item, the 40.
            Assert.Equal(40, folio.CalculateFolioTotalBalance(5));
            ReservationBalance summary = new ReservationBalance();
            summary.Summarize(folio.FolioItems, true);
            // 330 + 30 + 40 = 400; the payment appears only under Payments.
            Assert.Equal(400, summary.TotalAmount);
            Assert.Equal(-200, summary.Payments);
            Assert.Equal(folio.CalculateFolioTotalBalance(-1), summary.Balance);
        }

        [Fact]
        public void ReservationSummary_CountsPackageComponentsAndExtendedNights_AsTheFolioBalanceDoes()
        {
            FolioClass folio = NewReservationFolio();
            folio.PackageComponents.Add(new Hashtable { { "packageID", 4 }, { "isPerNight", true }, { "isPerStay", false }, { "description", "Breakfast" },
                { "ledgerAccountID", 15 }, { "roomID", 7 }, { "roomNumber", "107" }, { "amount", 15.0 }, { "isTaxable", false } });
            using (new WebRequestContext())
            {
                Post(folio, 0, 2, 110);
                Post(folio, 1, 2, 110);
                // An extended night is posted with its derived rate.
                folio.CreateNewFolioItem(-1, Arrival.AddDays(2), "Room Charge", 12, "Rack", 7, "107", 9, 2, 110, "1.gif", 1, false, 2, 1, 3);
                // Breakfast at 15 a night over three nights adds 45, booked as incidentals.
                folio.createFItemsForComponents(Arrival, false, 3);
            }

            // Three room nights of 110 (330) plus 45 of breakfast give 375.
            Assert.Equal(375, folio.CalculateFolioTotalBalance(-1));
            ReservationBalance summary = new ReservationBalance();
            summary.Summarize(folio.FolioItems, true);
            Assert.Equal(375, summary.TotalAmount);
            Assert.Equal(45, summary.Incidentals);
        }

        [Fact]
        public void AdvanceDepositPayments_StayIgnored_WhenTheFolioIsTakenIntoAccountAgain()
        {
            FolioClass folio = NewReservationFolio();
            using (new WebRequestContext())
            {
                // Ledger type 3 with the advance-deposit name is the item that is ignored; the
                // plain payment posted after it is not.
                folio.CreateNewFolioItem(-1, Arrival, "Account (Advanced Deposit)", 13, "Deposit", 7, "107", -1, 2, -50, "1.gif", 1, false, 3, 1);
                Post(folio, 0, 3, -200);
            }

            folio.updateIsIgnoreStatus(false);
            Assert.Equal(new[] { true, false }, folio.FolioItems.ConvertAll(fi => fi.isIgnore));
        }

        [Fact]
        public void PercentCancelNoShowBase_IsRoomChargesOrAllCharges_IncludingSubFolios()
        {
            FolioClass folio = NewReservationFolio();
            FolioClass roomFolio = NewReservationFolio();
            using (new WebRequestContext())
            {
                PostStayWithPayment(folio);
                Post(folio, 0, 2, 500).transactionStatusID = 3;
                Post(roomFolio, 0, 2, 50);
            }
            // Key 7 matches the room the sub-folio's charge was posted to.
            folio.SubFolios.setFolioObject(7, roomFolio);

            // Room charges only: 330 on the folio plus 50 on the sub-folio is 380; the voided 500
            // is not counted.
            Assert.Equal(380, folio.calPercentCancelNoShowCharge((int)innConstants.postCancellationChargeType.RoomCharges, false));
            // All charges: 360 plus 50 is 410; the payment is excluded.
            Assert.Equal(410, folio.calPercentCancelNoShowCharge((int)innConstants.postCancellationChargeType.TotalCharges, false));
        }

        [Fact]
        public void NightsCancelNoShowCharge_TakesTheChargedNights_AndANightlyShareOfIntervalCharges()
        {
            FolioClass folio = NewReservationFolio();
            FolioClass weekly = NewReservationFolio();
            using (new WebRequestContext())
            {
                PostStayWithPayment(folio);
                Post(weekly, 0, 2, 700, 7);
            }

            // The first two nights' room charges, 100 + 110, give 210.
            Assert.Equal(210, folio.calNightsCancelNoShowCharge(new ArrayList { Arrival, Arrival.AddDays(1) }, false, 3));
            // A 700 charge covering seven nights is 100 a night, so two nights give 200.
            Assert.Equal(200, weekly.calNightsCancelNoShowCharge(new ArrayList { Arrival, Arrival.AddDays(1) }, false, 7));
            // A charge cannot cover more nights than the stay has.
            Assert.Equal(700, weekly.calNightsCancelNoShowCharge(new ArrayList { Arrival, Arrival.AddDays(1) }, false, 2));
        }

        [Fact]
        public void VoidingRoomCharges_OffsetsUnpostedRoomChargesOnEveryFolio_AndKeepsPostedOnes()
        {
            FolioClass folio = NewReservationFolio();
            FolioClass roomFolio = NewReservationFolio();
            using (new WebRequestContext())
            {
                PostStayWithPayment(folio);
                FolioItem audited = Post(folio, 2, 2, 130);
                audited.dateAudited = Arrival.ToString();
                FolioItem subFolioCharge = Post(roomFolio, 0, 2, 50);
                folio.SubFolios.setFolioObject(7, roomFolio);

                // Called inside the context because voiding writes sub transactions and needs the
                // session.
                folio.voidAllFolioItems("RoomCharge", "Cancellation of Reservation", true);

                Assert.Equal(3, subFolioCharge.transactionStatusID);
                // The void is a -50 offset sub transaction carrying the note passed in.
                Assert.Equal(-50, subFolioCharge.subTransactions[0].amount);
                Assert.Equal("Cancellation of Reservation", subFolioCharge.subTransactions[0].note);
                // The audited charge has a dateAudited, which keeps it from being voided.
                Assert.NotEqual(3, audited.transactionStatusID);
            }
            // Left: the audited room charge and the incidental, less the payment.
            Assert.Equal(-40, folio.CalculateFolioTotalBalance(-1));
            Assert.Equal((int)innConstants.FolioStatus.Changed, folio.getFolioStatus());
        }

        [Fact]
        public void LongStayPeriods_OnTheBookedDay_FromTheEndOfJanuary_RunIntoFebruaryButNotPastTheStay()
        {
            // A monthly rate of 3100 from 29 January 2027; that February has 28 days.
            DataTable fiveNights = NewReservationFolio().LongStayRatesforPackages(new DateTime(2027, 1, 29), new DateTime(2027, 2, 3), 3100, 1);
            // 29 January to 3 February is five nights, all in the first period, so one row.
            Assert.Equal(1, fiveNights.Rows.Count);
            Assert.Equal(5, (int)fiveNights.Rows[0]["Interval"]);
            // 500 is five nights at 100, a thirty-first of 3100.
            Assert.Equal(500.0, (double)fiveNights.Rows[0]["Amount"]);

            DataTable fortyNights = NewReservationFolio().LongStayRatesforPackages(new DateTime(2027, 1, 29), new DateTime(2027, 3, 10), 3100, 1);
            // 29 January plus 30 nights is 28 February, so the first period is 30 nights at the
            // full monthly 3100.
            Assert.Equal(30, (int)fortyNights.Rows[0]["Interval"]);
            Assert.Equal(3100.0, (double)fortyNights.Rows[0]["Amount"]);
        }

        [Fact]
        public void Recreation_GoesPastAnAlreadyChargedNightOfAShortBlock()
        {
            // Two nights of a three-night rate, then two single nights, all after the old stay and
            // all already charged, so nothing is posted.
            FolioClass folio = NewReservationFolio();
            // Nights 10 and 11 use rate 1 (three-night interval, 300); nights 12 and 13 use rate 2
            // (single night, 100).
            ArrayList nights = new ArrayList();
            // Reservation's constructors load its notes from the database; this one is not long-stay.
            var reservation = (Reservation)FormatterServices.GetUninitializedObject(typeof(Reservation));
            using (new WebRequestContext())
            {
                for (int n = 10; n < 14; n++)
                {
                    Post(folio, n, 2, 100);
                    // Dates are formatted with Global.strDateFormat so they compare equal to the
                    // posted items' dates.
                    nights.Add(new RoomAssignment { propertyID = "-1", roomID = "7", rateID = n < 12 ? "1" : "2", dateEffective = Arrival.AddDays(n).ToString(Global.strDateFormat) });
                }
            }
            DataSet rates = new DataSet();
            DataTable rateRows = rates.Tables.Add();
            rateRows.Columns.Add("rateid", typeof(int));
            rateRows.Columns.Add("rateInterval", typeof(int));
            rateRows.Columns.Add("packageID", typeof(int));
            rateRows.Columns.Add("isProrated", typeof(bool));
            rateRows.Columns.Add("effectiveAmount", typeof(double));
            rateRows.Columns.Add("componentAmount", typeof(double));
            rateRows.Rows.Add(1, 3, 0, false, 300, 0);
            rateRows.Rows.Add(2, 1, 0, false, 100, 0);

            // Run on a task with a timeout so that a loop that never ends fails the test instead
            // of hanging it.
            Task recreation = Task.Run(() => folio.CreateAutoGenerationItemsForRecreation(nights, 12, 1, rates, false, 0, reservation,
                Arrival.ToString(), Arrival.AddDays(2).ToString()));
            Assert.True(recreation.Wait(TimeSpan.FromSeconds(20)), "recreation did not finish");
            // Only the four items posted above remain: recreation added none.
            Assert.Equal(4, folio.FolioItems.Count);
        }
    }
}
