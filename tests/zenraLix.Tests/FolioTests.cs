using System;
using System.Collections;
using Xunit;
using zenraLix.innUtilsV2;

namespace zenraLix.Tests
{
    /// <summary>
    /// Folio jobs that run on items in memory: a folio built as for a new reservation (no stored
    /// folios, so nothing is read from the database) with items posted through CreateNewFolioItem.
    /// </summary>
    public class FolioTests
    {
        private static readonly DateTime Arrival = new DateTime(2026, 3, 2);

        static FolioTests()
        {
            // Folios are pages, and a page reads the pages section of the application's
            // configuration, which under a test's hand-made request needs the application's paths.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
        }

        private static FolioClass NewReservationFolio()
        {
            // Property -1: no tax sub transactions are looked up for the posted items.
            return new FolioClass(101, 1, (int)innConstants.FolioStatus.NewFolio, null, "Guest", "Guest folio", 1, -1, -1);
        }

        private static FolioItem Post(FolioClass folio, int night, int ledgerType, double amount, int quantity = 1)
        {
            folio.CreateNewFolioItem(-1, Arrival.AddDays(night), ledgerType == 2 ? "Room Charge" : "Item", 10 + ledgerType, "caption", 7, "107", -1, 2, amount, "1.gif", 1, false, ledgerType, quantity);
            return folio.FolioItems.Find(fi => fi.dateEffective == Arrival.AddDays(night) && fi.ledgeraccounttypeid == ledgerType && fi.amount == amount);
        }

        private static FolioClass StayWithPayment()
        {
            FolioClass folio = NewReservationFolio();
            Post(folio, 0, 2, 100);
            Post(folio, 1, 2, 110);
            Post(folio, 2, 2, 120);
            Post(folio, 1, 1, 30);
            Post(folio, 0, 3, -200);
            return folio;
        }

        [Fact]
        public void FolioBalance_CountsChargesLessPayments_AndSkipsVoidedItemsAndOtherProperties()
        {
            using (new WebRequestContext())
            {
                FolioClass folio = StayWithPayment();
                Post(folio, 2, 2, 999).transactionStatusID = 3;
                Post(folio, 2, 1, 40).propertyID = 5;

                Assert.Equal(200, folio.CalculateFolioTotalBalance(-1));
                Assert.Equal(40, folio.CalculateFolioTotalBalance(5));
                SummaryBase summary = folio.GetAmountSummary();
                Assert.Equal(400, summary.TotalAmount);
                Assert.Equal(-200, summary.Payments);
                Assert.Equal(200, summary.Balance);
            }
        }

        [Fact]
        public void PercentCancelNoShowBase_IsRoomChargesOrAllCharges_IncludingSubFolios()
        {
            using (new WebRequestContext())
            {
                FolioClass folio = StayWithPayment();
                Post(folio, 0, 2, 500).transactionStatusID = 3;
                FolioClass roomFolio = NewReservationFolio();
                Post(roomFolio, 0, 2, 50);
                folio.SubFolios.setFolioObject(7, roomFolio);

                Assert.Equal(380, folio.calPercentCancelNoShowCharge((int)innConstants.postCancellationChargeType.RoomCharges, false));
                Assert.Equal(410, folio.calPercentCancelNoShowCharge((int)innConstants.postCancellationChargeType.TotalCharges, false));
            }
        }

        [Fact]
        public void NightsCancelNoShowCharge_TakesTheChargedNights_AndANightlyShareOfIntervalCharges()
        {
            using (new WebRequestContext())
            {
                FolioClass folio = StayWithPayment();
                Assert.Equal(210, folio.calNightsCancelNoShowCharge(new ArrayList { Arrival, Arrival.AddDays(1) }, false, 3));

                FolioClass weekly = NewReservationFolio();
                Post(weekly, 0, 2, 700, 7);
                Assert.Equal(200, weekly.calNightsCancelNoShowCharge(new ArrayList { Arrival, Arrival.AddDays(1) }, false, 7));
                // A charge cannot cover more nights than the stay has.
                Assert.Equal(700, weekly.calNightsCancelNoShowCharge(new ArrayList { Arrival, Arrival.AddDays(1) }, false, 2));
            }
        }

        [Fact]
        public void VoidingRoomCharges_OffsetsUnpostedRoomChargesOnEveryFolio_AndKeepsPostedOnes()
        {
            using (new WebRequestContext())
            {
                FolioClass folio = StayWithPayment();
                FolioItem audited = Post(folio, 2, 2, 130);
                audited.dateAudited = Arrival.ToString();
                FolioClass roomFolio = NewReservationFolio();
                FolioItem subFolioCharge = Post(roomFolio, 0, 2, 50);
                folio.SubFolios.setFolioObject(7, roomFolio);
                folio.FolioStatus = (int)innConstants.FolioStatus.NoChange;

                folio.voidAllFolioItems("RoomCharge", "Cancellation of Reservation", true);

                Assert.Equal(3, subFolioCharge.transactionStatusID);
                Assert.Equal(-50, subFolioCharge.subTransactions[0].amount);
                Assert.Equal("Cancellation of Reservation", subFolioCharge.subTransactions[0].note);
                Assert.NotEqual(3, audited.transactionStatusID);
                // Left: the audited room charge and the incidental, less the payment.
                Assert.Equal(-40, folio.CalculateFolioTotalBalance(-1));
                Assert.Equal((int)innConstants.FolioStatus.Changed, folio.getFolioStatus());
            }
        }
    }
}
