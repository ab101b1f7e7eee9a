/*
 * Runs a caller-named reservation-grid stored procedure for a date range and keeps the resulting
 * DataSet in static storage. GetReservationGridReservedRoomDetails later hands that DataSet back.
 * The two calls must run in order on the same thread.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// Static state is shared by every caller in the process; the reserved room results are kept
    /// per thread.
    /// </summary>
    public static class InventaryGridQueries
    {
        /// <summary>
        /// The field: target puts the attribute on the auto-property's backing field. A result
        /// stored on one thread is therefore not visible from another.
        /// </summary>
        [field: ThreadStatic]
        private static DataSet UnAssignedResultsForDateRange { get; set; }


        private static DataSet UnAssignedResultsForDateRange_incl0 { get; set; }


        private static DataSet OutRoomResultsForDateRange { get; set; }

        /// <summary>
        /// spName comes from the caller, so any procedure taking these seven parameters can be run.
        /// Each call overwrites the previous result held for the current thread.
        /// </summary>
        public static void ReservationGridReservedRoomDetails(string spName, SqlConnection connInncenter,
            DateTime dateStart, DateTime dateEnd, object sourceId,
            object clientId, string propertyId)
        {
            var sqlArray = new SqlParameter[7];
            sqlArray[0] = new SqlParameter("@sourceid", sourceId);
            sqlArray[1] = new SqlParameter("@clientid", clientId);
            // Only the date part is sent. A start of 14:30 on a given day goes out as midnight of
            // that day, so both bounds are whole days.
            sqlArray[2] = new SqlParameter("@dateStart", Convert.ToDateTime(dateStart.Date));
            sqlArray[3] = new SqlParameter("@dateEnd", Convert.ToDateTime(dateEnd.Date));
            sqlArray[4] = new SqlParameter("@propertyid", SqlDbType.Int);
            // propertyId arrives as a string and must parse as an int. Non-numeric text makes
            // Convert.ToInt32 throw FormatException, and a null string becomes 0.
            sqlArray[4].Value = Convert.ToInt32(propertyId);
            sqlArray[5] = new SqlParameter("@parkinglotID", SqlDbType.Int);
            // The parking lot filter is always sent as database NULL and the moved-rooms flag as
            // 0, so callers cannot vary either one.
            sqlArray[5].Value = DBNull.Value;
            sqlArray[6] = new SqlParameter("@isFromMovRooms", SqlDbType.Int);
            sqlArray[6].Value = 0;
            UnAssignedResultsForDateRange = SqlHelper.ExecuteDataset(connInncenter, CommandType.StoredProcedure, spName, sqlArray);
        }

        /// <summary>
        /// Returns null until ReservationGridReservedRoomDetails has run once on this thread.
        /// </summary>
        public static DataSet GetReservationGridReservedRoomDetails()
        {
            return UnAssignedResultsForDateRange;
        }
    }
}
