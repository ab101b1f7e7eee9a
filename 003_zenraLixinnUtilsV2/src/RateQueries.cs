/*
 * Wraps the rate, package and quote stored procedures behind methods that turn C# arguments into
 * typed SqlParameter arrays. Read methods run SqlHelper.ExecuteDataset against the connection
 * given to the constructor and return either the whole DataSet or only its first table. Write
 * methods instead reuse a SqlCommand the caller supplies: they overwrite its CommandText and
 * CommandType, pass the array to setParametersToSqlCommand and call ExecuteScalar. The caller
 * therefore decides the connection, any transaction and the call order, such as saving a rate
 * before inserting its season, room class and source links. Empty optional text and zero offsets
 * are mostly sent as DBNull rather than as themselves.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2 {
    /// <summary>
    /// This class will handle all the queries for rates.
    /// </summary>
    public class RateQueries : innUtilBase {
        /// <summary>
        /// Initializes a new instance of the <see cref="RateQueries"/> class.
        /// </summary>
        /// <param name="connInnUtils">The conn inn utils.</param>
        public RateQueries(SqlConnection connInnUtils) {
            // The connection is only stored here. No method in this class opens, closes or
            // disposes it, and only the SqlHelper-based calls use it; the write methods run on
            // whatever connection the caller's SqlCommand carries.
            ConnInnUtils = connInnUtils;
        }

        /// <summary>
        /// Gets the rate details.
        /// </summary>
        /// <param name="rateID">The rate ID.</param>
        /// <returns></returns>
        public System.Data.DataSet getRateDetails(int rateID) {

            // first set the parameters.
            SqlParameter[] parameters = new SqlParameter[1];

            // A single Int parameter named @rateID is the whole argument list of get_rates_detail,
            // and the DataSet is returned whole, so callers see every result table the procedure
            // produces.
            parameters[0] = new SqlParameter("@rateID", System.Data.SqlDbType.Int);
            parameters[0].Value = rateID;

            // now run the dataset.
            return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_rates_detail", parameters);

        }

        public System.Data.DataSet getrptRateDetails(int pRateID, int pPropertyID, int pRoomClassID, int pSeasonID, int pStatusID
                                                   , int pRateType, int pYear, int pRatePlanID, int pClientID, string promoCode) {

            // First, set the parameters.
            SqlParameter[] parameters = new SqlParameter[10];
            // Slot order here differs from getRatesListRPT, which puts @clientID first. SqlClient
            // sends stored procedure arguments by parameter name, so only the names must match the
            // procedure, not the array positions.
            parameters[0] = new SqlParameter("@rateID", System.Data.SqlDbType.Int);
            parameters[0].Value = pRateID;

            parameters[1] = new SqlParameter("@clientID", System.Data.SqlDbType.Int);
            parameters[1].Value = pClientID;

            parameters[2] = new SqlParameter("@propertyID", System.Data.SqlDbType.Int);
            parameters[2].Value = pPropertyID;

            parameters[3] = new SqlParameter("@roomClassID", System.Data.SqlDbType.Int);
            parameters[3].Value = pRoomClassID;

            parameters[4] = new SqlParameter("@SeasonID", System.Data.SqlDbType.Int);
            parameters[4].Value = pSeasonID;

            parameters[5] = new SqlParameter("@status", System.Data.SqlDbType.Int);
            // The raw status ID is not sent. StatusFlag.Value maps it first, as the list, season,
            // room class and source queries also do, while the three insert xref methods and
            // savePackage send their status unmapped.
            parameters[5].Value = StatusFlag.Value(pStatusID);

            parameters[6] = new SqlParameter("@rateTypeID", System.Data.SqlDbType.Int);
            parameters[6].Value = pRateType;

            parameters[7] = new SqlParameter("@year", System.Data.SqlDbType.Int);
            parameters[7].Value = pYear;

            parameters[8] = new SqlParameter("@ratePlanID", System.Data.SqlDbType.Int);
            parameters[8].Value = pRatePlanID;

            parameters[9] = new SqlParameter("@promoCode", SqlDbType.NVarChar);
            // Trim is used only for the test. A null promoCode throws NullReferenceException
            // before any query runs, a value of only spaces such as "   " becomes DBNull, and " AB
            // " is sent with its spaces because the untrimmed value is assigned below.
            if (promoCode.Trim().Equals(string.Empty)) {
                parameters[9].Value = System.DBNull.Value;
            } else {
                parameters[9].Value = promoCode;

            }

            // now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_rpt_rates_detail", parameters);
        }

        public System.Data.DataSet getPackageDetailReport(int pPackageID, int pPropertyID, int pRoomClassID, int pSeasonID, int pStatusID
                                                   , int pRateType, int pYear, int pRatePlanID, int pClientID, string promoCode) {

            // First, set the parameters.
            SqlParameter[] parameters = new SqlParameter[10];
            // Same ten-parameter shape as getrptRateDetails, except that the first slot carries
            // the package ID under @packageID and the result comes from get_rpt_package_detail.
            parameters[0] = new SqlParameter("@packageID", System.Data.SqlDbType.Int);
            parameters[0].Value = pPackageID;

            parameters[1] = new SqlParameter("@clientID", System.Data.SqlDbType.Int);
            parameters[1].Value = pClientID;

            parameters[2] = new SqlParameter("@propertyID", System.Data.SqlDbType.Int);
            parameters[2].Value = pPropertyID;

            parameters[3] = new SqlParameter("@roomClassID", System.Data.SqlDbType.Int);
            parameters[3].Value = pRoomClassID;

            parameters[4] = new SqlParameter("@SeasonID", System.Data.SqlDbType.Int);
            parameters[4].Value = pSeasonID;

            parameters[5] = new SqlParameter("@status", System.Data.SqlDbType.Int);
            // Status goes through the same StatusFlag.Value mapping as the rate report, so both
            // report methods accept the same status IDs from their callers.
            parameters[5].Value = StatusFlag.Value(pStatusID);

            parameters[6] = new SqlParameter("@rateTypeID", System.Data.SqlDbType.Int);
            parameters[6].Value = pRateType;

            parameters[7] = new SqlParameter("@year", System.Data.SqlDbType.Int);
            parameters[7].Value = pYear;

            parameters[8] = new SqlParameter("@ratePlanID", System.Data.SqlDbType.Int);
            parameters[8].Value = pRatePlanID;

            parameters[9] = new SqlParameter("@promoCode", SqlDbType.NVarChar);
            // Same blank test as the rate report: an empty or whitespace-only promo code becomes
            // DBNull, any other text is sent untrimmed, and null throws at the Trim call.
            if (promoCode.Trim().Equals(string.Empty)) {
                parameters[9].Value = System.DBNull.Value;
            } else {
                parameters[9].Value = promoCode;
            }

            // now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_rpt_package_detail", parameters);
        }

        /// <summary>
        /// gets the Seasons by a given rateid
        /// </summary>
        /// <param name="pRateId">The rate ID.</param>
        /// <returns></returns>
        public System.Data.DataSet getSeasonsByRateID(int pRateId, int rateStatus) {

            // first set the parameters.
            SqlParameter[] parameters = new SqlParameter[2];

            // Two parameters only: the rate ID and a mapped status. The DataSet from
            // get_season_info_byrateid is passed back whole with no table selection.
            parameters[0] = new SqlParameter("@rateID", System.Data.SqlDbType.Int);
            parameters[0].Value = pRateId;

            parameters[1] = new SqlParameter("@status", System.Data.SqlDbType.Int);
            // rateStatus is required although the summary above lists only the rate ID; it is
            // mapped by StatusFlag.Value before being sent as @status.
            parameters[1].Value = StatusFlag.Value(rateStatus);

            // now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_season_info_byrateid", parameters);
        }

        /// <summary>
        /// Gets the Room Class by a given rateid
        /// </summary>
        /// <param name="pRateId">The rate ID.</param>
        /// <returns></returns>
        public System.Data.DataSet getRoomClassbyRateID(int pRateId, int rateStatus) {    

            // first set the parameters.
            SqlParameter[] parameters = new SqlParameter[2];

            // Same two-parameter pattern as getSeasonsByRateID; only the procedure name differs,
            // and the whole DataSet is returned.
            parameters[0] = new SqlParameter("@rateID", System.Data.SqlDbType.Int);
            parameters[0].Value = pRateId;

            parameters[1] = new SqlParameter("@status", System.Data.SqlDbType.Int);
            // The status mapping matches the season lookup, so a caller switching between the
            // season, room class and source lookups passes the same status argument to each.
            parameters[1].Value = StatusFlag.Value(rateStatus);

            // now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_roomClass_byrateid", parameters);
        }

        /// <summary>
        /// Gets the Sources by a given rateid.
        /// </summary>
        /// <param name="pRateId">The rate ID.</param>
        /// <returns></returns>
        public System.Data.DataSet getSourcesbyRateID(int pRateId, int rateStatus) {  

            // first set the parameters.
            SqlParameter[] parameters = new SqlParameter[2];

            // Third lookup of the same shape: Int rate ID plus mapped status, whole DataSet
            // returned from get_source_byrateid.
            parameters[0] = new SqlParameter("@rateID", System.Data.SqlDbType.Int);
            parameters[0].Value = pRateId;

            parameters[1] = new SqlParameter("@status", System.Data.SqlDbType.Int);
            parameters[1].Value = StatusFlag.Value(rateStatus);

            // now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_source_byrateid", parameters);
        }

        /// <summary>
        /// Gets the room class season source by rate ID.
        /// </summary>
        /// <param name="pRateId">The rate ID.</param>
        /// <returns></returns>
        public System.Data.DataSet getRoomClassSeasonSourcebyRateID(string pRateId, int rateStatus) {

            // first set the parameters.
            SqlParameter[] parameters = new SqlParameter[2];

            // Unlike the three sibling lookups, the rate ID travels as a string in an NVarChar
            // parameter declared with size 255, so callers pass text and the procedure receives it
            // without any parsing on this side.
            parameters[0] = new SqlParameter("@rateID", System.Data.SqlDbType.NVarChar, 255);
            parameters[0].Value = pRateId;

            parameters[1] = new SqlParameter("@status", System.Data.SqlDbType.Int);
            // Status is mapped by StatusFlag.Value here as in the Int-keyed lookups, so only the
            // type of @rateID differs between them.
            parameters[1].Value = StatusFlag.Value(rateStatus);

            // now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_RoomClassSeasonSource_info_byrateid", parameters);
        }

        /// <summary>
        /// Saves the rate.
        /// </summary>
        /// <param name="rateDetail">The rate detail.</param>
        /// <param name="commandObj">The command obj.</param>
        /// <returns></returns>
        public int saveRate(Rate rateDetail, SqlCommand commandObj) {

            // Set the parameters
            SqlParameter[] parameters = new SqlParameter[57];
            // The array length of 57 matches the highest index 56 used below; adding a parameter
            // means raising the length too, or the new assignment throws IndexOutOfRangeException.
            parameters[0] = new SqlParameter("@rateId", System.Data.SqlDbType.Int);
            // RateID is sent as @rateId, and the scalar that save_rate returns becomes this
            // method's result at the end.
            parameters[0].Value = rateDetail.RateID;

            parameters[1] = new SqlParameter("@propertyid", System.Data.SqlDbType.Int);
            parameters[1].Value = rateDetail.PropertyID;

            parameters[2] = new SqlParameter("@rateName", System.Data.SqlDbType.NVarChar);
            parameters[2].Value = rateDetail.RateName;

            parameters[3] = new SqlParameter("@rateDisplayName", System.Data.SqlDbType.NVarChar);
            parameters[3].Value = rateDetail.RateDisplayName;

            parameters[4] = new SqlParameter("@amount", SqlDbType.Money);
            // Amount is sent as Money with no null substitution, unlike the optional money fields
            // that follow it.
            parameters[4].Value = rateDetail.Amount;

            parameters[5] = new SqlParameter("@isProrated", System.Data.SqlDbType.Bit);
            parameters[5].Value = rateDetail.IsProRated;

            parameters[6] = new SqlParameter("@proRateAmount", System.Data.SqlDbType.Money);
            // Sent as DBNull only when the value's string form is empty; whenever ToString yields
            // text the value itself is sent. The same test guards the four money fields below it.
            if (rateDetail.ProRateAmount.ToString() == string.Empty) {
                parameters[6].Value = DBNull.Value;
            } else {
                parameters[6].Value = rateDetail.ProRateAmount;
            }

            parameters[7] = new SqlParameter("@perAddAdult", SqlDbType.Money);
            // Same string-form test as the prorate amount: an empty ToString result sends DBNull,
            // otherwise PerAdditionalAdult goes as Money.
            if (rateDetail.PerAdditionalAdult.ToString() == string.Empty) {
                parameters[7].Value = DBNull.Value;
            } else {
                parameters[7].Value = rateDetail.PerAdditionalAdult;
            }

            parameters[8] = new SqlParameter("@perAddChild", SqlDbType.Money);
            if (rateDetail.PerAdditionalChild.ToString() == string.Empty) {
                parameters[8].Value = DBNull.Value;
            } else {
                parameters[8].Value = rateDetail.PerAdditionalChild;
            }

            parameters[9] = new SqlParameter("@proRatePerAddAdult", SqlDbType.Money);
            if (rateDetail.ProRatePerAdditionalAdult.ToString() == string.Empty) {
                parameters[9].Value = DBNull.Value;
            } else {
                parameters[9].Value = rateDetail.ProRatePerAdditionalAdult;
            }

            parameters[10] = new SqlParameter("@proRatePerAddChild", SqlDbType.Money);
            // Last of the five money fields guarded by the ToString test; the offset fields
            // further down use a comparison with zero instead.
            if (rateDetail.ProRatePerAdditionalChild.ToString() == string.Empty) {
                parameters[10].Value = DBNull.Value;
            } else {
                parameters[10].Value = rateDetail.ProRatePerAdditionalChild;
            }

            parameters[11] = new SqlParameter("@allowStayThrough", System.Data.SqlDbType.Bit);
            parameters[11].Value = rateDetail.AllowStayThrough;

            // Minimum stay and rate interval are sent as plain Int values, with no range check or
            // DBNull substitution in this method.
            parameters[12] = new SqlParameter("@minStay", System.Data.SqlDbType.Int);
            parameters[12].Value = rateDetail.MinimumStay;

            parameters[13] = new SqlParameter("@rateInterval ", System.Data.SqlDbType.Int);
            parameters[13].Value = rateDetail.RateInterval;

            // Seven check-in day flags follow in Monday-to-Sunday order, each a Bit taken straight
            // from the Rate object without conversion.
            parameters[14] = new SqlParameter("@checkInMonday", System.Data.SqlDbType.Bit);
            parameters[14].Value = rateDetail.ChkdInMonday;

            parameters[15] = new SqlParameter("@checkInTuesday", System.Data.SqlDbType.Bit);
            parameters[15].Value = rateDetail.ChkdInTuesday;

            parameters[16] = new SqlParameter("@checkInWednesday", System.Data.SqlDbType.Bit);
            parameters[16].Value = rateDetail.ChkdInWednesday;

            parameters[17] = new SqlParameter("@checkInThursday", System.Data.SqlDbType.Bit);
            parameters[17].Value = rateDetail.ChkdInThrusday;

            parameters[18] = new SqlParameter("@checkInFriday", System.Data.SqlDbType.Bit);
            parameters[18].Value = rateDetail.ChkdInFriday;

            parameters[19] = new SqlParameter("@checkInSaturday", System.Data.SqlDbType.Bit);
            parameters[19].Value = rateDetail.ChkdInSaturday;

            parameters[20] = new SqlParameter("@checkInSunday", System.Data.SqlDbType.Bit);
            parameters[20].Value = rateDetail.ChkdInSunday;

            parameters[21] = new SqlParameter("@maxAdults", System.Data.SqlDbType.Int);
            // Maximum adults and maximum persons go as independent Int values; nothing here checks
            // that one is not larger than the other.
            parameters[21].Value = rateDetail.MaximumAdults;

            parameters[22] = new SqlParameter("@maxPersons", System.Data.SqlDbType.Int);
            parameters[22].Value = rateDetail.Maximumpersons;

            parameters[23] = new SqlParameter("@lowestRate", System.Data.SqlDbType.Bit);
            parameters[23].Value = rateDetail.LowestRate;

            parameters[24] = new SqlParameter("@rackRate", System.Data.SqlDbType.Bit);
            parameters[24].Value = rateDetail.IsRackRate;

            parameters[25] = new SqlParameter("@ratePromoCode", System.Data.SqlDbType.NVarChar);
            // Compared with string.Empty without Trim, so only an exactly empty promo code becomes
            // DBNull; "  " is sent as two spaces, and null passes through as a null Value rather
            // than DBNull.
            if (rateDetail.RatePromoCode == string.Empty) {
                parameters[25].Value = DBNull.Value;
            } else {
                parameters[25].Value = rateDetail.RatePromoCode;
            }

            parameters[26] = new SqlParameter("@active", System.Data.SqlDbType.Int);
            // @active here carries the StatusFlag.Value mapping of RateStatusID, whereas
            // savePackage sends RateStatusID unmapped to its own @active.
            parameters[26].Value = StatusFlag.Value(rateDetail.RateStatusID);

            parameters[27] = new SqlParameter("@ratePlanID", System.Data.SqlDbType.Int);
            parameters[27].Value = rateDetail.RatePlanID;

            // This constructor overload takes a value instead of a type, so SqlClient infers the
            // SQL type from RateDescription's runtime type, and no DBNull substitution happens for
            // an empty description, unlike RatePolicy below.
            parameters[28] = new SqlParameter("@rateDescription", rateDetail.RateDescription);

            parameters[29] = new SqlParameter("@ratePolicy", System.Data.SqlDbType.NVarChar);
            // Only an exactly empty policy becomes DBNull; any other text, including spaces, is
            // sent as NVarChar.
            if (rateDetail.RatePolicy == string.Empty) {
                parameters[29].Value = DBNull.Value;
            } else {
                parameters[29].Value = rateDetail.RatePolicy;
            }

            parameters[30] = new SqlParameter("@userUpdate", System.Data.SqlDbType.Int);
            parameters[30].Value = rateDetail.UserUpdate;

            parameters[31] = new SqlParameter("@dateUpdate", SqlDbType.DateTime);
            // The update stamp is the local clock of this process at call time, not a value
            // carried in rateDetail or read from the database server.
            parameters[31].Value = DateTime.Now;

            parameters[32] = new SqlParameter("@rateTypeID", System.Data.SqlDbType.Int);
            parameters[32].Value = rateDetail.RateType;

            parameters[33] = new SqlParameter("@basedOnRateID", System.Data.SqlDbType.Int);
            // BasedOnRate is dereferenced without a null check, so it must be set. A RateID equal
            // to innConstants.ZERO sends DBNull; any other ID is sent as the base rate.
            if (rateDetail.BasedOnRate.RateID == innConstants.ZERO) {
                parameters[33].Value = DBNull.Value;
            } else {
                parameters[33].Value = rateDetail.BasedOnRate.RateID;
            }
            parameters[34] = new SqlParameter("@baseAmount_offset_percent ", SqlDbType.Bit);
            // Each _offset_percent flag is sent as true or as DBNull, never as false:
            // ChkBaseAmountPercent true gives 1, false gives a database NULL. The five later
            // percent flags follow the same rule.
            if (rateDetail.ChkBaseAmountPercent) {
                parameters[34].Value = rateDetail.ChkBaseAmountPercent;
            } else {
                parameters[34].Value = DBNull.Value;
            }

            parameters[35] = new SqlParameter("@baseAmount_offset_absolute", SqlDbType.Decimal);

            // Each _offset_absolute amount is compared with innConstants.ZERO cast to double, so
            // exactly 0.0 becomes DBNull while 0.01 or -5 are sent; none of the six absolute
            // offset slots can carry a literal zero.
            if (rateDetail.BaseAmount == (double) innConstants.ZERO) {
                parameters[35].Value = DBNull.Value;
            } else {
                parameters[35].Value = rateDetail.BaseAmount;
            }
            parameters[36] = new SqlParameter("@proRateAmount_offset_percent", SqlDbType.Bit);
            // Prorated amount percent flag follows the true-or-DBNull rule, so unchecked and never
            // set look the same to save_rate.
            if (rateDetail.ChkProRatedAmountPercent) {
                parameters[36].Value = rateDetail.ChkProRatedAmountPercent;
            } else {
                parameters[36].Value = DBNull.Value;
            }

            parameters[37] = new SqlParameter("@proRateAmount_offset_absolute", SqlDbType.Decimal);

            // ProRatedAmount of 0.0 goes as NULL and 15.5 as 15.5. This slot and the base offset
            // are declared Decimal, while the four per-person absolute offsets below are declared
            // Money.
            if (rateDetail.ProRatedAmount == (double) innConstants.ZERO) {
                parameters[37].Value = DBNull.Value;
            } else {
                parameters[37].Value = rateDetail.ProRatedAmount;
            }

            parameters[38] = new SqlParameter("@perAddAdult_offset_percent", SqlDbType.Bit);
            // Adult offset values come from ChkAddedAdultsAmtPercent and AddedAdultsAmt, property
            // names that do not mirror the perAddAdult parameter names, so a renamed property must
            // be matched by hand.
            if (rateDetail.ChkAddedAdultsAmtPercent) {
                parameters[38].Value = rateDetail.ChkAddedAdultsAmtPercent;
            } else {
                parameters[38].Value = DBNull.Value;
            }

            parameters[39] = new SqlParameter("@perAddAdult_offset_absolute", SqlDbType.Money);
            // AddedAdultsAmt equal to zero sends NULL; for example 10.0 is sent as 10 and 0.0 as
            // DBNull.
            if (rateDetail.AddedAdultsAmt == (double) innConstants.ZERO) {
                parameters[39].Value = DBNull.Value;
            } else {
                parameters[39].Value = rateDetail.AddedAdultsAmt;
            }

            parameters[40] = new SqlParameter("@proRatePerAddAdult_offset_percent", SqlDbType.Bit);
            // Prorated per-adult percent flag: true is sent, false becomes DBNull, following the
            // same rule as the other five percent flags.
            if (rateDetail.ChkProRatePerAddAdultpercent) {
                parameters[40].Value = rateDetail.ChkProRatePerAddAdultpercent;
            } else {
                parameters[40].Value = DBNull.Value;
            }

            parameters[41] = new SqlParameter("@proRatePerAddAdult_offset_absolute", SqlDbType.Money);
            // ProRatePerAddAdult of zero becomes NULL; any non-zero double is sent as Money.
            if (rateDetail.ProRatePerAddAdult == (double) innConstants.ZERO) {
                parameters[41].Value = DBNull.Value;
            } else {
                parameters[41].Value = rateDetail.ProRatePerAddAdult;
            }

            // Child offsets are read from ChkAddedPersonAmtPercent and AddedPersonAmt, and the
            // prorated child ones from ChkProRatePerAddPerson and ProRatePerAddPerson, so these
            // property names say person while the parameter names say child.
            parameters[42] = new SqlParameter("@perAddChild_offset_percent", SqlDbType.Bit);
            if (rateDetail.ChkAddedPersonAmtPercent) {
                parameters[42].Value = rateDetail.ChkAddedPersonAmtPercent;
            } else {
                parameters[42].Value = DBNull.Value;
            }

            parameters[43] = new SqlParameter("@perAddChild_offset_absolute", SqlDbType.Money);
            // AddedPersonAmt of zero sends NULL, matching the other absolute offsets.
            if (rateDetail.AddedPersonAmt == (double) innConstants.ZERO) {
                parameters[43].Value = DBNull.Value;
            } else {
                parameters[43].Value = rateDetail.AddedPersonAmt;
            }

            parameters[44] = new SqlParameter("@proRatePerAddChild_offset_percent", SqlDbType.Bit);
            if (rateDetail.ChkProRatePerAddPerson) {
                parameters[44].Value = rateDetail.ChkProRatePerAddPerson;
            } else {
                parameters[44].Value = DBNull.Value;
            }

            parameters[45] = new SqlParameter("@proRatePerAddChild_offset_absolute", SqlDbType.Money);
            // Last absolute offset; as with the other five, only a value exactly equal to zero is
            // replaced by DBNull.
            if (rateDetail.ProRatePerAddPerson == (double) innConstants.ZERO) {
                parameters[45].Value = DBNull.Value;
            } else {
                parameters[45].Value = rateDetail.ProRatePerAddPerson;
            }
            // Maximum stay and the advance booking limits are sent as plain Int values with no
            // substitution for zero.
            parameters[46] = new SqlParameter("@maxStay", System.Data.SqlDbType.Int);
            parameters[46].Value = rateDetail.MaximumStay;

            parameters[47] = new SqlParameter("@minAdvanceBooking", System.Data.SqlDbType.Int);
            parameters[47].Value = rateDetail.MinimumAdvanceBooking;

            parameters[48] = new SqlParameter("@maxAdvanceBooking", System.Data.SqlDbType.Int);
            parameters[48].Value = rateDetail.MaximumAdvanceBooking;

            // @alwaysAvailable is declared Int here but NVarChar in savePackage, though both read
            // the same AlwaysAvailable property of Rate.
            parameters[49] = new SqlParameter("@alwaysAvailable", System.Data.SqlDbType.Int);
            parameters[49].Value = rateDetail.AlwaysAvailable;

            parameters[50] = new SqlParameter("@monthlyRate", System.Data.SqlDbType.Bit);
            parameters[50].Value = rateDetail.MonthlyRate;

            // The derived rate fields are sent as given, with no DBNull substitution, unlike the
            // base-rate offsets above.
            parameters[51] = new SqlParameter("@derivedOffsetAmount", SqlDbType.Money);
            parameters[51].Value = rateDetail.DerivedOffsetAmount;

            parameters[52] = new SqlParameter("@derivedFromRateplanID", System.Data.SqlDbType.Int);
            parameters[52].Value = rateDetail.DerivedFromRateplanID;

            parameters[53] = new SqlParameter("@derivedIsPercent", System.Data.SqlDbType.Bit);
            parameters[53].Value = rateDetail.DerivedIsPercent;

            // The three always-available flags for seasons, room classes and sources are sent as
            // plain Bits.
            parameters[54] = new SqlParameter("@isSeasonsAlwaysAvailable", System.Data.SqlDbType.Bit);
            parameters[54].Value = rateDetail.IsSeasonsAlwaysAvailable;

            parameters[55] = new SqlParameter("@isRoomclassAlwaysAvailable", System.Data.SqlDbType.Bit);
            parameters[55].Value = rateDetail.IsRoomclassAlwaysAvailable;

            parameters[56] = new SqlParameter("@isSourceAlwaysAvailable", System.Data.SqlDbType.Bit);
            parameters[56].Value = rateDetail.IsSourceAlwaysAvailable;

            // set the string for the query
            commandObj.CommandText = "save_rate";
            // commandObj belongs to the caller: its text and type are overwritten here, so any
            // earlier use of the same command is replaced, and its connection and any transaction
            // are whatever the caller attached.
            commandObj.CommandType = System.Data.CommandType.StoredProcedure;

            // used to store the newly created primary key

            // set the parameters
            setParametersToSqlCommand(parameters, commandObj);

            // Execute the non query
            int? rID = Convert.ToInt32(commandObj.ExecuteScalar());
            // ExecuteScalar returns the first column of the first row from save_rate.
            // Convert.ToInt32 turns a null result into 0 and throws InvalidCastException on
            // DBNull, so rID always holds a value and this cast cannot fail.
            return (int) rID;
        }

        /// <summary>
        /// Deletes the rate ID seasons.
        /// </summary>
        /// <param name="pRateId">The rate ID.</param>
        /// <param name="commandObj">The command obj.</param>
        public void deleteRateIDSeasons(int pRateId, SqlCommand commandObj) {

            // first set the parameters.
            SqlParameter[] parameters = new SqlParameter[1];

            // Only @rateID is sent, so Delete_rate_season_xref receives no season ID and acts on
            // the rate as a whole.
            parameters[0] = new SqlParameter("@rateID", System.Data.SqlDbType.Int);
            parameters[0].Value = pRateId;

            // set the string for the query
            commandObj.CommandText = "Delete_rate_season_xref";
            // Overwrites CommandText and CommandType on the shared command; the value returned by
            // ExecuteScalar below is discarded.
            commandObj.CommandType = System.Data.CommandType.StoredProcedure;

            // set the parameters
            setParametersToSqlCommand(parameters, commandObj);

            // Execute the non query
            commandObj.ExecuteScalar();
        }

        /// <summary>
        /// Inserts the rate ID seasons.
        /// </summary>
        /// <param name="pRateId">The rate ID.</param>
        /// <param name="pSeasonId">The season ID.</param>
        /// <param name="pRateStatus">The rate status.</param>
        /// <param name="commandObj">The command obj.</param>
        public void insertRateIDSeasons(int pRateId, int pSeasonId, int pRateStatus, SqlCommand commandObj) {

            // first set the parameters.
            SqlParameter[] parameters = new SqlParameter[3];

            // Each call sends one rate-season pair, so linking three seasons to a rate takes three
            // calls on the same command.
            parameters[0] = new SqlParameter("@rateID", System.Data.SqlDbType.Int);
            parameters[0].Value = pRateId;

            parameters[1] = new SqlParameter("@SeasonID", System.Data.SqlDbType.Int);
            parameters[1].Value = pSeasonId;

            parameters[2] = new SqlParameter("@active", System.Data.SqlDbType.Int);
            // @active receives pRateStatus unmapped, unlike saveRate, which passes its status
            // through StatusFlag.Value first.
            parameters[2].Value = pRateStatus;

            // set the string for the query
            commandObj.CommandText = "insert_rate_season_xref";
            commandObj.CommandType = System.Data.CommandType.StoredProcedure;

            // set the parameters
            setParametersToSqlCommand(parameters, commandObj);

            // Execute the non query
            commandObj.ExecuteScalar();
        }

        /// <summary>
        /// Deletes the rate ID roomclasses.
        /// </summary>
        /// <param name="pRateId">The rate ID.</param>
        /// <param name="commandObj">The command obj.</param>
        public void deleteRateIDRoomclasses(int pRateId, SqlCommand commandObj) {

            // first set the parameters.
            SqlParameter[] parameters = new SqlParameter[1];

            // Same delete pattern as the season links, keyed only by rate ID, for the room class
            // links.
            parameters[0] = new SqlParameter("@rateID", System.Data.SqlDbType.Int);
            parameters[0].Value = pRateId;

            // set the string for the query
            commandObj.CommandText = "Delete_rate_roomClass_xref";
            // The shared command is retargeted to Delete_rate_roomClass_xref; a following insert
            // call retargets it again.
            commandObj.CommandType = System.Data.CommandType.StoredProcedure;

            // set the parameters
            setParametersToSqlCommand(parameters, commandObj);

            // Execute the non query
            commandObj.ExecuteScalar();
        }

        /// <summary>
        /// Deletes the rate ID sources.
        /// </summary>
        /// <param name="pRateId">The rate ID.</param>
        /// <param name="commandObj">The command obj.</param>
        public void deleteRateIDSources(int pRateId, SqlCommand commandObj) {

            // first set the parameters.
            SqlParameter[] parameters = new SqlParameter[1];

            // Source links are cleared by rate ID alone through Delete_rate_source_xref, mirroring
            // the season and room class deletes.
            parameters[0] = new SqlParameter("@rateID", System.Data.SqlDbType.Int);
            parameters[0].Value = pRateId;

            // set the string for the query
            commandObj.CommandText = "Delete_rate_source_xref";
            commandObj.CommandType = System.Data.CommandType.StoredProcedure;

            // set the parameters
            setParametersToSqlCommand(parameters, commandObj);

            // Execute the non query
            commandObj.ExecuteScalar();
        }

        /// <summary>
        /// Inserts the rate ID roomclasses.
        /// </summary>
        /// <param name="pRateId">The rate ID.</param>
        /// <param name="pRoomClassId">The room class ID.</param>
        /// <param name="pRateStatus">The rate status.</param>
        /// <param name="commandObj">The command obj.</param>
        public void insertRateIDRoomclasses(int pRateId, int pRoomClassId, int pRateStatus, SqlCommand commandObj) {

            // first set the parameters.
            SqlParameter[] parameters = new SqlParameter[3];

            // One rate and room class pair per call, with the status sent raw as @active.
            parameters[0] = new SqlParameter("@rateID", System.Data.SqlDbType.Int);
            parameters[0].Value = pRateId;

            parameters[1] = new SqlParameter("@roomClassID", System.Data.SqlDbType.Int);
            parameters[1].Value = pRoomClassId;

            parameters[2] = new SqlParameter("@active", System.Data.SqlDbType.Int);
            parameters[2].Value = pRateStatus;

            // set the string for the query
            commandObj.CommandText = "insert_rate_roomClass_xref";
            // Retargets the shared command to insert_rate_roomClass_xref before the parameters are
            // attached.
            commandObj.CommandType = System.Data.CommandType.StoredProcedure;

            // set the parameters
            setParametersToSqlCommand(parameters, commandObj);

            // Execute the non query
            commandObj.ExecuteScalar();
        }

        /// <summary>
        /// Inserts the rate ID sources.
        /// </summary>
        /// <param name="pRateId">The rate ID.</param>
        /// <param name="pSourceId">The source ID.</param>
        /// <param name="pRateStatus">The rate status.</param>
        /// <param name="commandObj">The command obj.</param>
        public void insertRateIDSources(int pRateId, int pSourceId, int pRateStatus, SqlCommand commandObj) {

            // first set the parameters.
            SqlParameter[] parameters = new SqlParameter[3];

            // One rate and source pair per call, with the same raw @active status as the other two
            // insert methods.
            parameters[0] = new SqlParameter("@rateID", System.Data.SqlDbType.Int);
            parameters[0].Value = pRateId;

            parameters[1] = new SqlParameter("@sourceID", System.Data.SqlDbType.Int);
            parameters[1].Value = pSourceId;

            parameters[2] = new SqlParameter("@active", System.Data.SqlDbType.Int);
            parameters[2].Value = pRateStatus;

            // set the string for the query
            commandObj.CommandText = "insert_rate_source_xref";
            // Retargets the shared command to insert_rate_source_xref; the scalar result is not
            // used.
            commandObj.CommandType = System.Data.CommandType.StoredProcedure;

            // set the parameters
            setParametersToSqlCommand(parameters, commandObj);

            // Execute the non query
            commandObj.ExecuteScalar();
        }

        /// <summary>
        /// Gets the rate types.
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable getRateTypes() {

            // now run the dataset.
            return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_rateType_list").Tables[0];
        }

        /// <summary>
        /// Gets the package availability types.
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable getPackageAvailabilityTypes() {

            // now run the dataset.
            return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_packageAvailabilityType_list").Tables[0];
        }

        /// <summary>
        /// Gets the year list.
        /// </summary>
        /// <param name="propertyID">The property ID.</param>
        /// <returns></returns>
        public System.Data.DataTable getYearList(int propertyID) {

            //first set the parameters.
            SqlParameter[] parameters = new SqlParameter[1];
            // Only Tables[0] is returned; if the procedure yields no result set, indexing the
            // empty table collection throws IndexOutOfRangeException.
            parameters[0] = new SqlParameter("@PropertyID", System.Data.SqlDbType.Int);
            parameters[0].Value = propertyID;

            // now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_year_list_property", parameters).Tables[0];
        }

        /// <summary>
        /// Gets the seasons by property.
        /// </summary>
        /// <param name="propertyID">The property ID.</param>
        /// <returns></returns>
        public System.Data.DataTable getSeasonsByProperty(int propertyID) {

            //first set the parameters.
            SqlParameter[] parameters = new SqlParameter[1];
            // Keyed by @PropertyID and returns only the first table, like getYearList.
            parameters[0] = new SqlParameter("@PropertyID", System.Data.SqlDbType.Int);
            parameters[0].Value = propertyID;

            // now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_seasons_byPropertyid", parameters).Tables[0];
        }

        /// <summary>
        /// Gets the room class by property.
        /// </summary>
        /// <param name="propertyID">The property ID.</param>
        /// <returns></returns>
        public System.Data.DataTable getRoomClassByProperty(int propertyID) {

            //first set the parameters.
            SqlParameter[] parameters = new SqlParameter[1];
            // Same single-parameter, first-table pattern, calling get_roomclass_list_prov with the
            // property ID.
            parameters[0] = new SqlParameter("@PropertyID", System.Data.SqlDbType.Int);
            parameters[0].Value = propertyID;

            // now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_roomclass_list_prov", parameters).Tables[0];
        }

        /// <summary>
        /// Gets the rate plan list.
        /// </summary>
        /// <param name="clientID">The client ID.</param>
        /// <returns></returns>

        public System.Data.DataTable getRatePlanList(int clientID) {
            //first set the parameters.
            SqlParameter[] parameters = new SqlParameter[2];
            // The rate plan slot is always -1 here, so clientID is the only argument the caller
            // controls.
            parameters[0] = new SqlParameter("@ratePlanID", System.Data.SqlDbType.Int);
            parameters[0].Value = -1;

            parameters[1] = new SqlParameter("@clientID", System.Data.SqlDbType.Int);
            parameters[1].Value = clientID;

            // now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_ratePlan_list", parameters).Tables[0];
        }

        /// <summary>
        /// Gets the rates list.
        /// </summary>
        /// <param name="PropertyID">The property ID.</param>
        /// <param name="RoomClassID">The room class ID.</param>
        /// <param name="SeasonID">The season ID.</param>
        /// <param name="statusID">The status ID.</param>
        /// <param name="rateType">Type of the rate.</param>
        /// <param name="Year">The year.</param>
        /// <param name="ratePlanID">The rate plan ID.</param>
        /// <returns></returns>
        public System.Data.DataTable getRatesList(int PropertyID, int RoomClassID, int SeasonID, int statusID, int rateType, int Year, int ratePlanID, string promoCode) {    

            //first set the parameters.
            SqlParameter[] parameters = new SqlParameter[9];

            // Nine parameters in a fixed list, returning only the first table from
            // get_rates_by_RC_Season.
            parameters[0] = new SqlParameter("@propertyID", System.Data.SqlDbType.Int);
            parameters[0].Value = PropertyID;

            parameters[1] = new SqlParameter("@roomClassID", System.Data.SqlDbType.Int);
            parameters[1].Value = RoomClassID;

            parameters[2] = new SqlParameter("@SeasonID", System.Data.SqlDbType.Int);
            parameters[2].Value = SeasonID;

            parameters[3] = new SqlParameter("@status", System.Data.SqlDbType.Int);
            // Status is mapped through StatusFlag.Value, as in the report methods.
            parameters[3].Value = StatusFlag.Value(statusID);

            parameters[4] = new SqlParameter("@ovrd_status", System.Data.SqlDbType.Int);
            // @ovrd_status is always -1, so only @status follows the caller's choice.
            parameters[4].Value = -1;

            parameters[5] = new SqlParameter("@rateTypeID", System.Data.SqlDbType.Int);
            parameters[5].Value = rateType;

            parameters[6] = new SqlParameter("@year", System.Data.SqlDbType.Int);
            parameters[6].Value = Year;

            parameters[7] = new SqlParameter("@ratePlanID", System.Data.SqlDbType.Int);
            parameters[7].Value = ratePlanID;

            parameters[8] = new SqlParameter("@promoCode", SqlDbType.NVarChar);
            // Same blank promo test as the reports: whitespace-only becomes DBNull, null throws at
            // Trim.
            if (promoCode.Trim().Equals(string.Empty)) {
                parameters[8].Value = System.DBNull.Value;
            } else {
                parameters[8].Value = promoCode;
            }     

            // now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_rates_by_RC_Season", parameters).Tables[0];
        }

        /// <summary>
        /// Gets the calculation methods.
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable getCalculationMethods() {

            // now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_packageCalculationMethods").Tables[0];
        }

        /// <summary>
        /// Gets the rates list RPT.
        /// </summary>
        /// <param name="PropertyID">The property ID.</param>
        /// <param name="RoomClassID">The room class ID.</param>
        /// <param name="SeasonID">The season ID.</param>
        /// <param name="statusID">The status ID.</param>
        /// <param name="rateType">Type of the rate.</param>
        /// <param name="Year">The year.</param>
        /// <param name="ratePlanID">The rate plan ID.</param>
        /// <param name="clientID">The client ID.</param>
        /// <returns></returns>
        public System.Data.DataSet getRatesListRPT(int PropertyID, int RoomClassID, int SeasonID, int statusID, int rateType, int Year, int ratePlanID, int clientID, string promoCode) {

            //first set the parameters.
            SqlParameter[] parameters = new SqlParameter[10];
            
            // clientID occupies the first slot here, but because arguments are sent by name the
            // order does not have to match getrptRateDetails.
            parameters[0] = new SqlParameter("@clientID", System.Data.SqlDbType.Int);
            parameters[0].Value = clientID;

            parameters[1] = new SqlParameter("@propertyID", System.Data.SqlDbType.Int);
            parameters[1].Value = PropertyID;

            parameters[2] = new SqlParameter("@roomClassID", System.Data.SqlDbType.Int);
            parameters[2].Value = RoomClassID;

            parameters[3] = new SqlParameter("@SeasonID", System.Data.SqlDbType.Int);
            parameters[3].Value = SeasonID;

            parameters[4] = new SqlParameter("@status", System.Data.SqlDbType.Int);
            // Status is mapped through StatusFlag.Value as in the other report methods.
            parameters[4].Value = StatusFlag.Value(statusID);

            parameters[5] = new SqlParameter("@rateTypeID", System.Data.SqlDbType.Int);
            parameters[5].Value = rateType;

            parameters[6] = new SqlParameter("@year", System.Data.SqlDbType.Int);
            parameters[6].Value = Year;

            parameters[7] = new SqlParameter("@ratePlanID", System.Data.SqlDbType.Int);
            parameters[7].Value = ratePlanID;

            parameters[8] = new SqlParameter("@sortingColumn", System.Data.SqlDbType.VarChar);
            // The sort column comes from innUserContainer.SortField, member state rather than an
            // argument, so ordering depends on what was last stored there; an exactly empty field
            // sends innConstants.DefaultIDMinusOneString. Unlike RateQuoteDataSet,
            // innUserContainer is not null-checked here.
            if (innUserContainer.SortField == string.Empty) {
                parameters[8].Value = innConstants.DefaultIDMinusOneString;
            } else {
                parameters[8].Value = innUserContainer.SortField;
            }

            // @promoCode is declared VarChar here but NVarChar in the other rate report and list
            // methods; blank or whitespace-only still becomes DBNull.
            parameters[9] = new SqlParameter("@promoCode", SqlDbType.VarChar);
            if (promoCode.Trim().Equals(string.Empty)) {
                parameters[9].Value = System.DBNull.Value;
            } else {
                parameters[9].Value = promoCode;
            }

            // now run the dataset.
            if (rateType != 3) {
				// rateType 3 selects get_rpt_packageList; every other value, including -1, runs
				// get_rpt_ratelist, and both receive the same ten parameters.
				return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_rpt_ratelist", parameters);
            } else {
				return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_rpt_packageList", parameters);
            }

        }

        /// <summary>
        /// Saves the package.
        /// </summary>
        /// <param name="rateDetail">The rate detail.</param>
        /// <param name="commandObj">The command obj.</param>
        /// <returns></returns>
        public int savePackage(Rate rateDetail, SqlCommand commandObj) {

            // Set the parameters
            SqlParameter[] parameters = new SqlParameter[15];

            // Rate fields are reused under package parameter names: RateID goes as @packageID,
            // RateName as @packageName and RateDisplayName as @packageDisplayName. The array has
            // 15 slots, indices 0 to 14.
            parameters[0] = new SqlParameter("@packageID", System.Data.SqlDbType.Int);
            parameters[0].Value = rateDetail.RateID;

            parameters[1] = new SqlParameter("@propertyid", System.Data.SqlDbType.Int);
            parameters[1].Value = rateDetail.PropertyID;

            parameters[2] = new SqlParameter("@packageName", System.Data.SqlDbType.NVarChar);
            parameters[2].Value = rateDetail.RateName;

            parameters[3] = new SqlParameter("@packageDisplayName", System.Data.SqlDbType.NVarChar);
            parameters[3].Value = rateDetail.RateDisplayName;

            parameters[4] = new SqlParameter("@active", System.Data.SqlDbType.Int);
            // RateStatusID is sent unmapped here, while saveRate maps the same property through
            // StatusFlag.Value.
            parameters[4].Value = rateDetail.RateStatusID;

            parameters[5] = new SqlParameter("@ratePlanID", System.Data.SqlDbType.Int);
            parameters[5].Value = rateDetail.RatePlanID;

            // Type is inferred from the description value, as in saveRate, and an empty
            // description is sent as is.
            parameters[6] = new SqlParameter("@packageDescription", rateDetail.RateDescription);

            parameters[7] = new SqlParameter("@packagePolicy", System.Data.SqlDbType.NVarChar);
            // Only an exactly empty policy becomes DBNull; other text is sent as NVarChar.
            if (rateDetail.RatePolicy == string.Empty) {
                parameters[7].Value = DBNull.Value;
            } else {
                parameters[7].Value = rateDetail.RatePolicy;
            }

            parameters[8] = new SqlParameter("@userUpdate", System.Data.SqlDbType.Int);
            parameters[8].Value = rateDetail.UserUpdate;

            parameters[9] = new SqlParameter("@dateUpdate", SqlDbType.DateTime);
            // Stamped with this process's local clock at call time, as in saveRate.
            parameters[9].Value = DateTime.Now;

            parameters[10] = new SqlParameter("@rateTypeID", System.Data.SqlDbType.Int);
            parameters[10].Value = rateDetail.RateType;

            parameters[11] = new SqlParameter("@associatedRates", System.Data.SqlDbType.NVarChar);
            // AssociatedPacakgeRates is sent as a single NVarChar value; nothing here splits or
            // checks its contents.
            parameters[11].Value = rateDetail.AssociatedPacakgeRates;

            parameters[12] = new SqlParameter("@packageAvailability", System.Data.SqlDbType.NVarChar);
            parameters[12].Value = rateDetail.PackageAvailability;

            parameters[13] = new SqlParameter("@packageLogo", System.Data.SqlDbType.NVarChar);
            // An exactly empty logo sends DBNull; any other string, including spaces, is stored.
            if (rateDetail.PackageLogo == string.Empty) {
                parameters[13].Value = DBNull.Value;
            } else {
                parameters[13].Value = rateDetail.PackageLogo;
            }

            parameters[14] = new SqlParameter("@alwaysAvailable", System.Data.SqlDbType.NVarChar);
            // Declared NVarChar even though saveRate declares @alwaysAvailable as Int for the same
            // property.
            parameters[14].Value = rateDetail.AlwaysAvailable;

            // set the string for the query
            commandObj.CommandText = "save_package";
            // Same command reuse as saveRate; the scalar from save_package goes through
            // Convert.ToInt32 on return, so a missing row yields 0 and DBNull throws
            // InvalidCastException.
            commandObj.CommandType = System.Data.CommandType.StoredProcedure;

            // set the parameters
            setParametersToSqlCommand(parameters, commandObj);

            // Execute the non query
            return Convert.ToInt32(commandObj.ExecuteScalar());
        }

        /// <summary>
        /// Inserts the rate component.
        /// </summary>
        /// <param name="packageId">The package ID.</param>
        /// <param name="dRow">The d row.</param>
        /// <param name="commandObj">The command obj.</param>
        public void insertRateComponent(int packageId, System.Data.DataRow dRow, SqlCommand commandObj) {

            // Set the parameters
            SqlParameter[] parameters = new SqlParameter[5];

            // dRow must contain the columns categoryID, description, calculationMethodID and
            // amount; a missing column makes the DataRow indexer throw ArgumentException before
            // the command is touched.
            parameters[0] = new SqlParameter("@packageID", System.Data.SqlDbType.Int);
            parameters[0].Value = packageId;

            parameters[1] = new SqlParameter("@ledegrAccountID", System.Data.SqlDbType.Int);
            // Convert.ToInt32 on a DBNull cell throws InvalidCastException, so each row needs a
            // categoryID; the value is sent under @ledegrAccountID.
            parameters[1].Value = Convert.ToInt32(dRow["categoryID"]);

            parameters[2] = new SqlParameter("@ledgerAccountDescription", System.Data.SqlDbType.NVarChar);
            // Convert.ToString turns DBNull into an empty string, so a missing description is sent
            // as "" rather than NULL.
            parameters[2].Value = Convert.ToString(dRow["description"]);

            parameters[3] = new SqlParameter("@calculationMethodID", System.Data.SqlDbType.NVarChar);
            // calculationMethodID is converted to Int32 first, so a non-numeric or DBNull cell
            // throws before the query runs.
            parameters[3].Value = Convert.ToInt32(dRow["calculationMethodID"]);

            parameters[4] = new SqlParameter("@amount", SqlDbType.Money);
            // The amount cell is converted to double and sent as Money; a cell holding "12.50"
            // goes as 12.5, and DBNull throws InvalidCastException.
            parameters[4].Value = Convert.ToDouble(dRow["amount"]);

            //set the string for the query
            commandObj.CommandText = "insert_rateComponents";
            // Retargets the caller's command; one component row is inserted per call, so a package
            // with four components takes four calls.
            commandObj.CommandType = System.Data.CommandType.StoredProcedure;

            //set the parameters
            setParametersToSqlCommand(parameters, commandObj);

            // Execute the non query
            commandObj.ExecuteScalar();
        }

        /// <summary>
        /// Gets the package details.
        /// </summary>
        /// <param name="packageID">The package ID.</param>
        /// <returns></returns>
        public System.Data.DataSet getPackageDetails(int packageID) {

            // first set the parameters.
            SqlParameter[] parameters = new SqlParameter[1];

            // Single-parameter lookup returning the whole DataSet from get_package_details.
            parameters[0] = new SqlParameter("@packageID", System.Data.SqlDbType.Int);
            parameters[0].Value = packageID;

            // now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_package_details", parameters);
        }

        /// <summary>
        /// Gets the inventory packages.
        /// </summary>
        /// <param name="pAdults">The adults.</param>
        /// <param name="pPersons">The persons.</param>
        /// <param name="pStartDate">The start date.</param>
        /// <param name="pEndDate">The end date.</param>
        /// <param name="pSourceID">The source ID.</param>
        /// <param name="pTownID">The town ID.</param>
        /// <param name="pClientID">The client ID.</param>
        /// <param name="pPropertyID">The property ID.</param>
        /// <param name="pRoomClassID">The room class ID.</param>
        /// <param name="pRoomID">The room ID.</param>
        /// <param name="pFolioItemDate">The folio item date.</param>
        /// <param name="pRatePlanID">The rate plan ID.</param>
        /// <param name="pRatePromoCode">The rate promo code.</param>
        /// <returns></returns>
        public System.Data.DataTable getInventoryPackages(int pAdults, int pPersons, DateTime pStartDate, DateTime pEndDate, int pSourceID
                                          , int pTownID, int pClientID, int pPropertyID, int pRoomClassID, int pRoomID
                                          , DateTime pFolioItemDate, int pRatePlanID, string pRatePromoCode) {

            // Builds the same 13 parameters as getPackagesListParameters but returns only the
            // first table, whereas getPackagesListDetails returns every table from the same
            // procedure.
            System.Data.SqlClient.SqlParameter[] parameters = new System.Data.SqlClient.SqlParameter[13];
            parameters[0] = new System.Data.SqlClient.SqlParameter("@adults", System.Data.SqlDbType.Int);
            parameters[0].Value = pAdults;

            parameters[1] = new System.Data.SqlClient.SqlParameter("@persons", System.Data.SqlDbType.Int);
            parameters[1].Value = pPersons;

            // Arrival and departure dates are sent exactly as given; no order check between them
            // is made here.
            parameters[2] = new System.Data.SqlClient.SqlParameter("@dateArrived", System.Data.SqlDbType.DateTime);
            parameters[2].Value = pStartDate;

            parameters[3] = new System.Data.SqlClient.SqlParameter("@dateDeparted", System.Data.SqlDbType.DateTime);
            parameters[3].Value = pEndDate;

            parameters[4] = new System.Data.SqlClient.SqlParameter("@sourceid", System.Data.SqlDbType.Int);
            parameters[4].Value = pSourceID;

            parameters[5] = new System.Data.SqlClient.SqlParameter("@townID", System.Data.SqlDbType.Int);
            parameters[5].Value = pTownID;

            parameters[6] = new System.Data.SqlClient.SqlParameter("@clientID", System.Data.SqlDbType.Int);
            parameters[6].Value = pClientID;

            parameters[7] = new System.Data.SqlClient.SqlParameter("@propertyID", System.Data.SqlDbType.Int);
            parameters[7].Value = pPropertyID;
            
            parameters[8] = new System.Data.SqlClient.SqlParameter("@roomClassID", System.Data.SqlDbType.Int);
            parameters[8].Value = pRoomClassID;

            parameters[9] = new System.Data.SqlClient.SqlParameter("@roomID", System.Data.SqlDbType.Int);
            parameters[9].Value = pRoomID;

            parameters[10] = new System.Data.SqlClient.SqlParameter("@FolioItemDate", System.Data.SqlDbType.DateTime);
            // The folio item date is passed independently of the stay dates.
            parameters[10].Value = pFolioItemDate;

            parameters[11] = new System.Data.SqlClient.SqlParameter("@ratePlanID", System.Data.SqlDbType.Int);
            parameters[11].Value = pRatePlanID;

            parameters[12] = new System.Data.SqlClient.SqlParameter("@ratePromoCode", System.Data.SqlDbType.NVarChar, 50);
            // No Trim here: only an exactly empty code becomes DBNull, "  " is sent as spaces, and
            // null throws NullReferenceException at the Equals call.
            if (pRatePromoCode.Equals(string.Empty)) {
                parameters[12].Value = System.DBNull.Value;
            } else {
                parameters[12].Value = pRatePromoCode;
            }

            // now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_inventory_packages", parameters).Tables[0];
        }

        /// <summary>
        /// Gets the packages list parameters.
        /// </summary>
        /// <param name="pAdults">The adults.</param>
        /// <param name="pPersons">The persons.</param>
        /// <param name="pStartDate">The start date.</param>
        /// <param name="pEndDate">The end date.</param>
        /// <param name="pSourceID">The source ID.</param>
        /// <param name="pTownID">The town ID.</param>
        /// <param name="pClientID">The client ID.</param>
        /// <param name="pPropertyID">The property ID.</param>
        /// <param name="pRoomClassID">The room class ID.</param>
        /// <param name="pRoomID">The room ID.</param>
        /// <param name="pFolioItemDate">The folio item date.</param>
        /// <param name="pRatePlanID">The rate plan ID.</param>
        /// <param name="pRatePromoCode">The rate promo code.</param>
        /// <returns></returns>
        public System.Data.SqlClient.SqlParameter[] getPackagesListParameters(int pAdults, int pPersons, DateTime pStartDate, DateTime pEndDate, int pSourceID
                                          , int pTownID, int pClientID, int pPropertyID, int pRoomClassID, int pRoomID
                                          , DateTime pFolioItemDate, int pRatePlanID, string pRatePromoCode) {

            // Builds the parameters without running anything, and each call creates new
            // SqlParameter objects; that matters because a SqlParameter already held by one
            // command's collection cannot be added to another.
            System.Data.SqlClient.SqlParameter[] parameters = new System.Data.SqlClient.SqlParameter[13];
            parameters[0] = new System.Data.SqlClient.SqlParameter("@adults", System.Data.SqlDbType.Int);
            parameters[0].Value = pAdults;

            parameters[1] = new System.Data.SqlClient.SqlParameter("@persons", System.Data.SqlDbType.Int);
            parameters[1].Value = pPersons;

            parameters[2] = new System.Data.SqlClient.SqlParameter("@dateArrived", System.Data.SqlDbType.DateTime);
            parameters[2].Value = pStartDate;

            parameters[3] = new System.Data.SqlClient.SqlParameter("@dateDeparted", System.Data.SqlDbType.DateTime);
            parameters[3].Value = pEndDate;

            parameters[4] = new System.Data.SqlClient.SqlParameter("@sourceid", System.Data.SqlDbType.Int);
            parameters[4].Value = pSourceID;

            parameters[5] = new System.Data.SqlClient.SqlParameter("@townID", System.Data.SqlDbType.Int);
            parameters[5].Value = pTownID;

            parameters[6] = new System.Data.SqlClient.SqlParameter("@clientID", System.Data.SqlDbType.Int);
            parameters[6].Value = pClientID;

            parameters[7] = new System.Data.SqlClient.SqlParameter("@propertyID", System.Data.SqlDbType.Int);
            parameters[7].Value = pPropertyID;
            
            parameters[8] = new System.Data.SqlClient.SqlParameter("@roomClassID", System.Data.SqlDbType.Int);
            parameters[8].Value = pRoomClassID;

            parameters[9] = new System.Data.SqlClient.SqlParameter("@roomID", System.Data.SqlDbType.Int);
            parameters[9].Value = pRoomID;

            parameters[10] = new System.Data.SqlClient.SqlParameter("@FolioItemDate", System.Data.SqlDbType.DateTime);
            // The folio item date is sent as given.
            parameters[10].Value = pFolioItemDate;

            parameters[11] = new System.Data.SqlClient.SqlParameter("@ratePlanID", System.Data.SqlDbType.Int);
            parameters[11].Value = pRatePlanID;

            parameters[12] = new System.Data.SqlClient.SqlParameter("@ratePromoCode", System.Data.SqlDbType.NVarChar, 50);
            // Same exact-empty promo test as getInventoryPackages; a null code throws at Equals.
            if (pRatePromoCode.Equals(string.Empty)) {
                parameters[12].Value = System.DBNull.Value;
            } else {
                parameters[12].Value = pRatePromoCode;
            }

            // The array keeps the slot order and types of getInventoryPackages, so the two methods
            // send identical arguments for the same inputs.
            return parameters;
        }

        /// <summary>
        /// Gets the packages list details.
        /// </summary>
        /// <param name="pAdults">The adults.</param>
        /// <param name="pPersons">The persons.</param>
        /// <param name="pStartDate">The start date.</param>
        /// <param name="pEndDate">The end date.</param>
        /// <param name="pSourceID">The source ID.</param>
        /// <param name="pTownID">The town ID.</param>
        /// <param name="pClientID">The client ID.</param>
        /// <param name="pPropertyID">The property ID.</param>
        /// <param name="pRoomClassID">The room class ID.</param>
        /// <param name="pRoomID">The room ID.</param>
        /// <param name="pFolioItemDate">The folio item date.</param>
        /// <param name="pRatePlanID">The rate plan ID.</param>
        /// <param name="pRatePromoCode">The rate promo code.</param>
        /// <returns></returns>
        public System.Data.DataSet getPackagesListDetails(int pAdults, int pPersons, DateTime pStartDate, DateTime pEndDate, int pSourceID
                                          , int pTownID, int pClientID, int pPropertyID, int pRoomClassID, int pRoomID
                                          , DateTime pFolioItemDate, int pRatePlanID, string pRatePromoCode) {

            // These parameters send the given folio item date, as getInventoryPackages does.
            // This method also returns every table in the result, not only the first.
            System.Data.SqlClient.SqlParameter[] parameters = getPackagesListParameters(pAdults, pPersons, pStartDate, pEndDate
                                                                                       , pSourceID, pTownID, pClientID, pPropertyID, pRoomClassID
                                                                                       , pRoomID, pFolioItemDate, pRatePlanID, pRatePromoCode);
            
            // now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_inventory_packages", parameters);
        }

        /// <summary>
        /// Deletes the package.
        /// </summary>
        /// <param name="packageID">The package ID.</param>
        public void deletePackage(int packageID) {

            //first set the parameters.
            SqlParameter[] parameters = new SqlParameter[1];
            // Runs through SqlHelper.ExecuteNonQuery on ConnInnUtils rather than on a
            // caller-supplied command, so it is not tied to whatever command the save methods were
            // given.
            parameters[0] = new SqlParameter("@packageID", System.Data.SqlDbType.Int);
            parameters[0].Value = packageID;

            // now run the dataset.
			SqlHelper.ExecuteNonQuery(ConnInnUtils, System.Data.CommandType.StoredProcedure, "delete_package", parameters);
        }

        /// <summary>
        /// Rates the quote data set.
        /// </summary>
        /// <param name="dateStart">The date start.</param>
        /// <param name="dateEnd">The date end.</param>
        /// <param name="adults">The adults.</param>
        /// <param name="children">The children.</param>
        /// <param name="blnEnforceRules">if set to <c>true</c> [BLN enforce rules].</param>
        /// <param name="propertyID">The property ID.</param>
        /// <param name="ratePlanID">The rate plan ID.</param>
        /// <param name="promoCode">The promo code.</param>
        /// <param name="roomBlockID">The room block ID.</param>
        /// <param name="iClientID">The i client ID.</param>
        /// <param name="iSourceID">The i source ID.</param>
        /// <returns></returns>
        public System.Data.DataSet RateQuoteDataSet(DateTime dateStart, DateTime dateEnd, string adults, string children
	                                                   , bool blnEnforceRules, string propertyID, string ratePlanID, string promoCode
                                                       , int roomBlockID, int pGroupPickup, int iClientID, int iSourceID) {
            // Set the parameters
            SqlParameter[] parameters = new SqlParameter[15];
            parameters[0] = new SqlParameter("@adults", SqlDbType.Int);
            // Adults fall back to 1 unless Utils.onlyNumbers accepts the string and it is not
            // empty; "2" gives 2 and "x" gives 1. A digit string too large for Int32 throws
            // OverflowException.
            parameters[0].Value = (Utils.onlyNumbers(adults) && adults != string.Empty ? Convert.ToInt32(adults) : 1);

            parameters[1] = new SqlParameter("@persons", SqlDbType.Int);
            // Persons equals adults plus children, for example "2" and "1" give 3; an empty
            // children string counts as 0, null converts to 0, and non-numeric children throws
            // FormatException because only adults is checked.
            parameters[1].Value = (Utils.onlyNumbers(adults) && adults != string.Empty ? Convert.ToInt32(adults) + Convert.ToInt32(children == "" ? 0 : Convert.ToInt32(children)) : 1);

            parameters[2] = new SqlParameter("@dateStart", SqlDbType.DateTime);
            parameters[2].Value = dateStart;

            parameters[3] = new SqlParameter("@dateEnd", SqlDbType.DateTime);
            parameters[3].Value = dateEnd;

            parameters[4] = new SqlParameter("@sourceid", SqlDbType.Int);
            // Source and client come from the integer arguments, unlike GetGroupRateQuote, which
            // reads them from SessionData.
            parameters[4].Value = iSourceID;

            parameters[5] = new SqlParameter("@townID", SqlDbType.Int);
            // The town slot is always -1 in both quote overloads and in the group quote.
            parameters[5].Value = -1;

            parameters[6] = new SqlParameter("@clientID", SqlDbType.Int);
            parameters[6].Value = iClientID;

            parameters[7] = new SqlParameter("@enforce", SqlDbType.Bit);
            parameters[7].Value = blnEnforceRules;

            parameters[8] = new SqlParameter("@validRate", SqlDbType.Bit);
            // @validRate is 1 only when innUserContainer exists and its UseRatesFrom equals
            // innConstants.DEFAULTIDONE; a null container or any other value sends 0.
            if (innUserContainer != null && innUserContainer.UseRatesFrom == innConstants.DEFAULTIDONE) {
                parameters[8].Value = 1;
            } else {
                parameters[8].Value = 0;
            }

            parameters[9] = new SqlParameter("@assignRoom", SqlDbType.Int);
            // Room assignment is fixed at 1 in this overload; the other overload takes it as
            // pAssignRoom.
            parameters[9].Value = 1;

            parameters[10] = new SqlParameter("@propertyid", SqlDbType.Int);
            // propertyID is parsed with Convert.ToInt32: "" throws FormatException and null
            // converts to 0.
            parameters[10].Value = Convert.ToInt32(propertyID);

            parameters[11] = new SqlParameter("@ratePlanID", SqlDbType.Int);
            // A rate plan of exactly 574 is sent as -1; any other parsed value passes through, so
            // "10" goes as 10 and "574" as -1. The other overload has no such substitution.
            if (Convert.ToInt32(ratePlanID) != 574) {
                parameters[11].Value = Convert.ToInt32(ratePlanID);
            } else {
                parameters[11].Value = -1;
            }

            parameters[12] = new SqlParameter("@ratePromoCode", SqlDbType.NVarChar, 50);
            // Exactly empty promo code becomes DBNull; null throws NullReferenceException at
            // Equals.
            if (!promoCode.Equals(string.Empty)) {
                parameters[12].Value = promoCode;
            } else {
                parameters[12].Value = DBNull.Value;
            }

            parameters[13] = new SqlParameter("@blockID", SqlDbType.Int);
            // roomBlockID and pGroupPickup are already int, so these Convert calls return them
            // unchanged.
            parameters[13].Value = Convert.ToInt32(roomBlockID);

            parameters[14] = new SqlParameter("@isFromGroupPickup", SqlDbType.Int);
            parameters[14].Value = Convert.ToInt32(pGroupPickup);

            // now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_availability_rateQuote", parameters);
        }

        /// <summary>
        /// Rates the quote data set.
        /// </summary>
        /// <param name="dateStart">The date start.</param>
        /// <param name="dateEnd">The date end.</param>
        /// <param name="adults">The adults.</param>
        /// <param name="children">The children.</param>
        /// <param name="blnEnforceRules">if set to <c>true</c> [BLN enforce rules].</param>
        /// <param name="propertyID">The property ID.</param>
        /// <param name="ratePlanID">The rate plan ID.</param>
        /// <param name="promoCode">The promo code.</param>
        /// <param name="roomBlockID">The room block ID.</param>
        /// <param name="iClientID">The i client ID.</param>
        /// <param name="iSourceID">The i source ID.</param>
        /// <param name="pAssignRoom">The p assign room.</param>
        /// <returns></returns>
        public System.Data.DataSet RateQuoteDataSet(DateTime dateStart, DateTime dateEnd, string adults, string children
            , bool blnEnforceRules, string propertyID, string ratePlanID, string promoCode
            , int roomBlockID, int pGroupPickup, int iClientID, int iSourceID, int pAssignRoom) {
            // Set the parameters
            SqlParameter[] parameters = new SqlParameter[15];
            // Differs from the overload above only in three slots: @validRate is always 1,
            // @assignRoom comes from pAssignRoom, and ratePlanID is sent without the 574
            // substitution.
            parameters[0] = new SqlParameter("@adults", SqlDbType.Int);
            parameters[0].Value = (Utils.onlyNumbers(adults) && adults != string.Empty ? Convert.ToInt32(adults) : 1);

            parameters[1] = new SqlParameter("@persons", SqlDbType.Int);
            // Same persons arithmetic as the other overload: "3" adults and "" children give 3
            // persons.
            parameters[1].Value = (Utils.onlyNumbers(adults) && adults != string.Empty ? Convert.ToInt32(adults) + Convert.ToInt32(children == "" ? 0 : Convert.ToInt32(children)) : 1);

            parameters[2] = new SqlParameter("@dateStart", SqlDbType.DateTime);
            parameters[2].Value = dateStart;

            parameters[3] = new SqlParameter("@dateEnd", SqlDbType.DateTime);
            parameters[3].Value = dateEnd;

            parameters[4] = new SqlParameter("@sourceid", SqlDbType.Int);
            parameters[4].Value = iSourceID;

            parameters[5] = new SqlParameter("@townID", SqlDbType.Int);
            parameters[5].Value = -1;

            parameters[6] = new SqlParameter("@clientID", SqlDbType.Int);
            parameters[6].Value = iClientID;

            parameters[7] = new SqlParameter("@enforce", SqlDbType.Bit);
            parameters[7].Value = blnEnforceRules;

            parameters[8] = new SqlParameter("@validRate", SqlDbType.Bit);
            // Always 1 here, with no innUserContainer check, so this overload behaves the same
            // whatever the container holds.
            parameters[8].Value = 1;

            parameters[9] = new SqlParameter("@assignRoom", SqlDbType.Int);
            // Caller-supplied room assignment value replaces the fixed 1 of the other overload.
            parameters[9].Value = pAssignRoom;

            parameters[10] = new SqlParameter("@propertyid", SqlDbType.Int);
            parameters[10].Value = Convert.ToInt32(propertyID);

            parameters[11] = new SqlParameter("@ratePlanID", SqlDbType.Int);
            // Any parsed rate plan, including 574, is sent as given.
            parameters[11].Value = Convert.ToInt32(ratePlanID);

            parameters[12] = new SqlParameter("@ratePromoCode", SqlDbType.NVarChar, 50);
            if (!promoCode.Equals(string.Empty)) {
                parameters[12].Value = promoCode;
            } else {
                parameters[12].Value = DBNull.Value;
            }

            parameters[13] = new SqlParameter("@blockID", SqlDbType.Int);
            parameters[13].Value = Convert.ToInt32(roomBlockID);

            parameters[14] = new SqlParameter("@isFromGroupPickup", SqlDbType.Int);
            parameters[14].Value = Convert.ToInt32(pGroupPickup);

            // now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_availability_rateQuote", parameters);
        }

        /// <summary>
        /// Gets the derived rates.
        /// </summary>
        /// <param name="rateID">The rate ID.</param>
        /// <returns></returns>
        public DataSet getDerivedRates(int rateID) {

            // first set the parameters.
            SqlParameter[] parameters = new SqlParameter[1];

            // Single-parameter lookup on get_derivatedRates returning the whole DataSet.
            parameters[0] = new SqlParameter("@rateID", System.Data.SqlDbType.Int);
            parameters[0].Value = rateID;

            // now run the dataset.
            return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_derivatedRates", parameters);

        }

        /// <summary>
        /// Sends both the rate and the candidate base rate and returns the DataSet unchanged; any
        /// decision based on its rows is left to the caller.
        /// </summary>
        public DataSet CheckBasedRateInDerivedRates(int rateID, int basedRateID) {

            // first set the parameters.
            SqlParameter[] parameters = new SqlParameter[2];

            parameters[0] = new SqlParameter("@rateID", System.Data.SqlDbType.Int);
            parameters[0].Value = rateID;

            parameters[1] = new SqlParameter("@basedRateID", System.Data.SqlDbType.Int);
            parameters[1].Value = basedRateID;

            // now run the dataset.
            return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "check_basedrate_inderivedrates", parameters);

        }

		/// <summary>
		/// Gets the CRS source detail.
		/// </summary>
		public DataSet GetCrsSourceDetail() {
			// No parameters: the procedure's full DataSet is returned as is.
			return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_CrsSources");
		}

		/// <summary>
		/// Single client parameter; the result is returned whole without selecting a table.
		/// </summary>
		public DataSet GetIntervalRates(int clientID) {

			// Set the parameters
			var parameters = new SqlParameter[1];

            parameters[0] = new SqlParameter("@clientID", System.Data.SqlDbType.Int);
            parameters[0].Value = clientID;


            // The procedure name is schema-qualified with dbo, unlike the other calls in this
            // class.
            System.Data.DataSet dsUtils = SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "dbo.get_interval_rate", parameters);

            return dsUtils;
        }


		/// <summary>
		/// Gets the Group Rate Quote DataSet.
		/// </summary>
		/// <param name="blockId">The block ID.</param>
		/// <param name="dtArriveDate">The Arrive date.</param>
		/// <param name="dtDepartDate">The Depart date.</param>
		public DataSet GetGroupRateQuote(int blockId, DateTime dtArriveDate, DateTime dtDepartDate) {
			// Set the parameters
			SqlParameter[] parameters = new SqlParameter[15];
			// A null Value, unlike DBNull.Value, leaves @adults and @persons without a supplied
			// value, so get_availability_rateQuote_GQ falls back on its own defaults for them.
			parameters[0] = new SqlParameter("@adults", SqlDbType.Int);
			parameters[0].Value = null;

			parameters[1] = new SqlParameter("@persons", SqlDbType.Int);
			parameters[1].Value = null;

			parameters[2] = new SqlParameter("@dateStart", SqlDbType.DateTime);
			parameters[2].Value = dtArriveDate;

			parameters[3] = new SqlParameter("@dateEnd", SqlDbType.DateTime);
			parameters[3].Value = dtDepartDate;

			parameters[4] = new SqlParameter("@sourceid", SqlDbType.Int);
			// Source and client come from SessionData state rather than from arguments, so the
			// result depends on what that state holds when this is called.
			parameters[4].Value = SessionData.SourceID;

			parameters[5] = new SqlParameter("@townID", SqlDbType.Int);
			parameters[5].Value = -1;

			parameters[6] = new SqlParameter("@clientID", SqlDbType.Int);
			parameters[6].Value = SessionData.ClientID;

			parameters[7] = new SqlParameter("@enforce", SqlDbType.Bit);
			// Enforcement, rate validation and room assignment are all fixed at 0 for the group
			// quote.
			parameters[7].Value = 0;

			parameters[8] = new SqlParameter("@validRate", SqlDbType.Bit);
			parameters[8].Value = 0;

			parameters[9] = new SqlParameter("@assignRoom", SqlDbType.Int);
			parameters[9].Value = 0;

			parameters[10] = new SqlParameter("@propertyid", SqlDbType.Int);
			// Property -1 and rate plan 1 are fixed, so only the block and the two dates vary
			// between calls.
			parameters[10].Value = -1;

			parameters[11] = new SqlParameter("@ratePlanID", SqlDbType.Int);
			parameters[11].Value = 1;

			parameters[12] = new SqlParameter("@ratePromoCode", SqlDbType.NVarChar, 50);
			parameters[12].Value = DBNull.Value;

			parameters[13] = new SqlParameter("@blockID", SqlDbType.Int);
			// blockId is the only caller-supplied key besides the arrival and departure dates.
			parameters[13].Value = blockId;

			parameters[14] = new SqlParameter("@isFromGroupPickup", SqlDbType.Int);
			// The group pickup flag is fixed at 1, whereas RateQuoteDataSet takes it from
			// pGroupPickup.
			parameters[14].Value = 1;

			// now run the dataset.
			return SqlHelper.ExecuteDataset(ConnInnUtils, System.Data.CommandType.StoredProcedure, "get_availability_rateQuote_GQ", parameters);
		}

	}
}
