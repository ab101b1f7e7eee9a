/*
 * Exercises three reservation helpers. The first copies a sorted or filtered DataView into a
 * table. The second builds the typed SQL parameters of the availability search from strings, and
 * the third tells reserve results apart in a UserContainer.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Xunit;
using zenraLix.innUtilsV2;

namespace zenraLix.Tests
{
    public class ReservationTests
    {
        [Fact]
        public void CreateTable_GivesTheFolioGridItsLinesInTransactionOrder()
        {
            DataTable lines = new DataTable();
            lines.Columns.Add("transactionID", typeof(int));
            lines.Columns.Add("description", typeof(string));
            lines.Rows.Add(3, "City tax");
            lines.Rows.Add(1, "Room charge");
            lines.Rows.Add(2, "Payment");

            // The copy follows the view's sort, keeps the int column type, and leaves the source
            // rows in their original order.
            DataTable grid = ReservationQueries.CreateTable(new DataView(lines) { Sort = "transactionID" });

            Assert.Equal(new[] { "Room charge", "Payment", "City tax" }, grid.Rows.Cast<DataRow>().Select(r => (string)r["description"]));
            Assert.Equal(typeof(int), grid.Columns["transactionID"].DataType);
            Assert.Equal("City tax", lines.Rows[0]["description"]);

            // RowFilter drops transaction 1, and the descending sort gives 3 then 2.
            DataTable filtered = ReservationQueries.CreateTable(new DataView(lines) { RowFilter = "transactionID > 1", Sort = "transactionID DESC" });
            Assert.Equal(new[] { 3, 2 }, filtered.Rows.Cast<DataRow>().Select(r => (int)r["transactionID"]));
        }

        [Fact]
        public void ConcurrencyParameters_TypeTheAvailabilitySearch()
        {
            DateTime arrive = new DateTime(2026, 6, 1), depart = new DateTime(2026, 6, 4);
            // As Reservation.getAvalibleRoomsForTheReservation passes them: empty children, no room,
            // no rate plan and no promo code.
            SqlParameter[] parms = ReservationQueries.getConcurrencyParameters("2", "", arrive.ToString(), depart.ToString(), "3", "-1", "7", "12",
                "4", "-1", false.ToString(), true.ToString(), "1", "-1", "-1", "-1", string.Empty);

            // Seventeen string arguments yield eighteen parameters; the block ID is an optional
            // last argument and is -1 when it is left out.
            Assert.Equal(18, parms.Length);
            // Strings become typed values: empty children gives 0, the departure string reads back
            // as the same DateTime, "True" becomes true and an empty promo code becomes DBNull.
            Assert.Equal(0, parms.Single(p => p.ParameterName == "@children").Value);
            Assert.Equal(depart, parms.Single(p => p.ParameterName == "@dateEnd").Value);
            Assert.Equal(true, parms.Single(p => p.ParameterName == "@isOverbookIgnored").Value);
            Assert.Equal(DBNull.Value, parms.Single(p => p.ParameterName == "@ratePromoCode").Value);
            Assert.Equal(-1, parms.Single(p => p.ParameterName == "@blockID").Value);

            SqlParameter[] block = ReservationQueries.getConcurrencyParameters("2", "1", arrive.ToString(), depart.ToString(), "3", "-1", "7", "12",
                "4", "-1", false.ToString(), false.ToString(), "1", "-1", "-1", "5", "SUMMER", "88");
            // A promo code passes through as given, and "88" becomes the int 88.
            Assert.Equal("SUMMER", block.Single(p => p.ParameterName == "@ratePromoCode").Value);
            Assert.Equal(88, block.Single(p => p.ParameterName == "@blockID").Value);
        }

        [Fact]
        public void BulkProcessing_TellsReservedFromStopSellResults()
        {
            UserContainer container = new UserContainer();
            // Results are stored as ints under the reservation number.
            container.AddResultInActionHashTable("101", (int)Reservation.ActionPerformedResult.Reserve);
            container.AddResultInActionHashTable("102", (int)Reservation.ActionPerformedResult.ReserveWithStopSell);

            // A plain Reserve counts only for isReservationExistsForActionPerformed and
            // ReserveWithStopSell only for isReservationExistsForAction; an unrecorded number
            // gives false.
            Assert.True(container.isReservationExistsForActionPerformed("101"));
            Assert.False(container.isReservationExistsForAction("101"));
            Assert.True(container.isReservationExistsForAction("102"));
            Assert.False(container.isReservationExistsForActionPerformed("102"));
            Assert.False(container.isReservationExistsForActionPerformed("103"));
        }
    }
}
