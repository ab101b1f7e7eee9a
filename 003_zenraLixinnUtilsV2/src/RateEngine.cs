using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using LowestRateCalculator;
using zenraLix.innUtilsV2;


namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Holds one stay's search inputs and the intermediate tables built from them; an instance is
	/// tied to one connection and one set of dates, guests and plan, and caches results across
	/// property reads.
	/// </summary>
	public class RateEngine:innUtilBase
	{
        /// <summary>
        /// Object representing Rate Overrideportion of bill
        /// </summary>
        private DataTable DtRateOverrideV1 { get; set; }

        /// <summary>
        /// dateStart is arrival and dateEnd departure; nights run from dateStart.Date up to but not
        /// including dateEnd.Date, so a stay from the 1st to the 4th gives three nights (days = 3).
        /// </summary>
        private DateTime dateStart;
		private DateTime dateEnd;
		private int adults;
		private int children;
		private int roomClassId;
		/// <summary>
		/// tbRateMatrix caches the merged inventory and derived rate rows from getRoomRateMatrix,
		/// so later builds on this instance reuse them without querying again.
		/// </summary>
		private DataTable tbRateMatrix;
		/// <summary>
		/// tbRateSeason holds the last season table loaded by getRateSeasonInfo or
		/// getRateSeasonTable; each load replaces it.
		/// </summary>
		private DataTable tbRateSeason;
		/// <summary>
		/// dSetRatePermu holds the last permutation set, with windows as table 0 and parts as table
		/// 1, and is reused by getPermutationXML and getPermutations.
		/// </summary>
		private DataSet dSetRatePermu = null;
		private int sourceId;
		private int ratePlanID;
		private string promoCode;
		/// <summary>
		/// nextReferenceVal numbers extended windows and their parts; it only grows for the life of
		/// the instance and is not reset between builds.
		/// </summary>
		private int nextReferenceVal;
		/// <summary>
		/// oldDerivedrateID records the first derived rate id whose seasons were cached; once set
		/// it is never reset.
		/// </summary>
		private int oldDerivedrateID;
		/// <summary>
		/// Property and client ids stay at innConstants.DefaultIDMinusOneString unless the longer
		/// constructor is used; every query passes them through Convert.ToInt32, so they must hold
		/// integer text.
		/// </summary>
		private string propertyID = innConstants.DefaultIDMinusOneString;
		private string clientID = innConstants.DefaultIDMinusOneString;
        /// <summary>
        /// HTSeasonObjects maps a rate id, as a string, to that rate's active season rows, so each
        /// rate's seasons are queried once per build.
        /// </summary>
        private Hashtable HTSeasonObjects = new Hashtable();

        /// <summary>
        /// Stores the search inputs only; no database work happens until one of the properties is
        /// read.
        /// </summary>
        public RateEngine(DateTime dateStart, DateTime dateEnd, int adults, int children, int roomClassId, int sourceId, int ratePlanID, string promoCode, SqlConnection connInnUtils)
        {
            this.dateStart = dateStart;
            this.dateEnd = dateEnd;
            this.adults = adults;
            this.children = children;
            this.roomClassId = roomClassId;
            this.sourceId = sourceId;
            this.ratePlanID = ratePlanID;
            this.promoCode = promoCode;
            this.ConnInnUtils = connInnUtils;
        }

		/// <summary>
		/// Adds the property and client ids after the shorter constructor has run.
		/// </summary>
		public RateEngine(DateTime dateStart, DateTime dateEnd, int adults, int children, int roomClassId,int sourceId,
			int ratePlanID,string promoCode, string pPropertyID, string pClientID, SqlConnection connInnUtils):this(dateStart,dateEnd,
			adults,children,roomClassId,sourceId,ratePlanID,promoCode,connInnUtils)
		{
			this.propertyID = pPropertyID;
			this.clientID = pClientID;
		}
        /// <summary>
        /// Rebuilds the permutation tables on every read, unlike PermutationXML and BestRate, which
        /// reuse dSetRatePermu once it exists.
        /// </summary>
        public DataSet RatePermutation
        {
            get
            {
                return this.getPermutationTable();
            }
        }

        public string PermutationXML
        {
            get
            {
                return this.getPermutationXML();
            }
        }

        /// <summary>
        /// Builds the permutation set if needed and returns an empty CombinedRate when no
        /// calculator can be built or it finds no combination.
        /// </summary>
        public CombinedRate BestRate
        {
            get
            {
                return this.getOptimizedRate();
            }

        }

		/// <summary>
		/// Loads candidate rate rows only when innUserContainer is set and UseRatesFrom is 1 or 3;
		/// otherwise returns null, which leaves a build with only legacy override rows.
		/// </summary>
		private DataTable getRoomRateMatrix()
		{
			DataSet ds = null;
			DataSet dsDer = null;

            if (innUserContainer != null)
            {
                if (innUserContainer.UseRatesFrom == 1 || innUserContainer.UseRatesFrom == 3)
                {
                    ds = this.getRoomRateList();
                    dsDer = this.getDerivedRoomRateList();
                    // When both queries return a table, derived rows are merged into the inventory
                    // table; when only the derived query does, its set is used as it stands.
                    if (ds.Tables.Count > 0 && dsDer.Tables.Count > 0)
                    {
                        ds.Tables[0].Merge(dsDer.Tables[0]);
                    }
                    else if (ds.Tables.Count == 0 && dsDer.Tables.Count != 0)
                    {
                        ds = dsDer;
                    }


                }
                else
                {
                    return null;
                }

            }
            else
            {
                return null;
            }
			// Null here means neither query returned a table.
			if(ds.Tables.Count == 0)
				return null;

			DataTable dtPermu = ds.Tables[0];
			this.tbRateMatrix = dtPermu;

            return dtPermu;


		}

		/// <summary>
		/// Adds to tb one candidate row per start day on which this rate's interval fits the stay.
		/// Each row starts at dtStart plus its offset and spans rateInterval days, or the whole
		/// stay when the stay is shorter than the interval; a row is dropped if any day in it lies
		/// outside the rate's active seasons.
		/// </summary>
		private void getParentRows(int days,ref DataTable tb,DataRow row,DateTime dtStart)
		{
			DataColumnCollection columns = null;
			DataRow[] seasonRows = null;
            DataRow[] derivedSeasonRows = null; int   rateId;

			rateId = Convert.ToInt32(row["rateId"].ToString());
			int rateInterval = Convert.ToInt32(row["rateInterval"].ToString());
			decimal amount = Convert.ToDecimal(row["amount"].ToString());
			int derivedrateId = Convert.ToInt32(row["derivedrateId"].ToString());
			decimal effectiveAmount = Convert.ToDecimal(row["effectiveAmount"].ToString());
            decimal intervalAmount = decimal.Divide(effectiveAmount,rateInterval);
            // Season rows come from HTSeasonObjects when cached; otherwise they are queried and
            // cached under the rate id.
            if(this.HTSeasonObjects.ContainsKey(rateId.ToString()))
            {
                seasonRows = (DataRow[])this.HTSeasonObjects[rateId.ToString()];
            }
            else
            {
                seasonRows = this.getRateSeasonInfo(rateId,ref columns);
                this.HTSeasonObjects.Add(rateId.ToString(),seasonRows);
            }
            // A derived rate also needs its own seasons; only the first derived id seen by this
            // instance is put in the cache, so other derived ids are queried again on each call.
            if(derivedrateId > 0)
            {
                if(this.HTSeasonObjects.ContainsKey(derivedrateId.ToString()))
                {
                    derivedSeasonRows = (DataRow[])this.HTSeasonObjects[derivedrateId.ToString()];
                }
                else
                {
                    derivedSeasonRows = this.getRateSeasonInfo(derivedrateId,ref columns);
                    if(this.oldDerivedrateID == 0)
                    {
                        this.oldDerivedrateID = derivedrateId;
                        this.HTSeasonObjects.Add(derivedrateId.ToString(),derivedSeasonRows);
                    }

                }
            }
			

			bool IsLowest = false;
			bool IsProrated = false;
			if(row["lowestRate"] != System.DBNull.Value)
			{
				IsLowest = (bool)row["lowestRate"];
			}
			if(row["isProrated"] != System.DBNull.Value)
			{
				IsProrated = (bool)row["isProrated"];
			}

			
			int count = 0;
			// Window count: with days 5 and rateInterval 3 it is 5 - 3 + 1 = 3 windows starting on
			// days 0, 1 and 2; with days 2 and rateInterval 7, 2 / 7 is 0, so one window is made.
			int iter = days < rateInterval ? (days/rateInterval) + 1 : days - rateInterval + 1;

			for(int i = 0; i < iter;i++)
			{
				DataRow nRow = tb.NewRow();
				// isLowest copies the rate's lowestRate flag; only flagged rows take part in the
				// nightly choice in getPermutationTable.
				nRow["isLowest"] = row["lowestRate"] != DBNull.Value ? (bool)row["lowestRate"] : false;
                // Provisional nightly amount: effectiveAmount 300 over rateInterval 3 gives 100
                // per row.
                nRow["rateAmount"] = Convert.ToDouble(row["effectiveAmount"].ToString())/rateInterval ;
				nRow["delete"] = false;
				nRow["rateId"] = rateId;
				nRow["reference"] = System.DBNull.Value;
				nRow["derivedrateId"] = row["derivedrateId"];
				nRow["invRate"] = "1";

				DateTime dateInRow = dtStart.AddDays(count);
				nRow["startDate"] = dateInRow.Date;
				// Checks each day of the window; the count is days instead of rateInterval when
				// the stay is shorter than the interval.
				for(int j = 0;j < (days < rateInterval ? days : rateInterval); j++)
				{
					DateTime currentDay = dtStart.AddDays(j+count);
					// Derived rates need the day in both the parent's and the derived rate's
					// seasons; other rates need only the parent's.
					if(row["derivedrateId"].ToString() != "0"
						&& row["derivedrateId"] != null
						&& row["derivedrateId"].ToString() != string.Empty
						)
						
					{
                        if (this.fallIntoDerivedSeason(seasonRows, currentDay, derivedSeasonRows))
                        {
                            continue;
                        }
					}
					else if(this.fallIntoSeason(seasonRows,currentDay))
					{
						continue;
					}
					
					// One day outside the seasons voids the whole window; the DBNull marker keeps
					// the row from being added below.
					nRow["rateAmount"] = System.DBNull.Value;
					break;
				}
				if(nRow["rateAmount"] != System.DBNull.Value)
				{
					// A stay shorter than the interval gets one row covering the stay, priced as
					// effectiveAmount over the stay's days: 300 over 2 days gives 150.
					if(days < rateInterval)
					{
						nRow["endDate"] = dateInRow.AddDays(days - 1).Date;
						nRow["rateAmount"] = Convert.ToDouble(row["effectiveAmount"].ToString())/days;
						tb.Rows.Add(nRow);
					}
					else
					{
						nRow["endDate"] = dateInRow.AddDays(rateInterval - 1).Date;
						tb.Rows.Add(nRow);
					}
				}
			
				// count is the window's day offset from dtStart and moves one day per iteration.
				count++;
			}
		}

        /// <summary>
        /// Apply rate override values to rows
        /// </summary>
        /// <param name="row">Row.</param>
        /// <param name="tbRates">Rate Table.</param>
        private void ApplyRateOverrideV1(DataRow row, ref DataTable tbRates)
        {
            // Only single-night rates (rateInterval 1) take V1 overrides; other rates keep their
            // computed amounts.
            if (Convert.ToInt32(row["rateInterval"]) != 1) return;

            var parentRateId = Convert.ToInt32(row["rateId"]);
            var derivedRateId = Convert.ToInt32(row["derivedrateId"]);

            // A plain rate is overridden on every window row with its rateId.
            if (parentRateId > 0 && derivedRateId == 0)
            {
                DataRow[] drRates = tbRates.Select(string.Format("rateId ={0}", parentRateId));
                foreach (DataRow drRate in drRates)
                {
                    CalculateOverRiddenRate(row, drRate, null);
                }
            }

            // A derived rate reads its offset, percent flag and source plan from get_rates_detail,
            // loads the source plan's overrides into DtRateOverrideV1 next to the current plan's,
            // and applies them only to rows with this derived and parent id pair.
            if (derivedRateId > 0)
            {
                DataSet dsDerivedRates = GetRateDetails(derivedRateId);
                // Indexing Rows[0] needs get_rates_detail to return at least one row; only that
                // first row is read.
                var derivedOffset = Convert.ToDecimal(dsDerivedRates.Tables[0].Rows[0]["derivedOffsetAmount"]);
                var isPercent = Convert.ToBoolean(dsDerivedRates.Tables[0].Rows[0]["derivedIsPercent"]);
                var removefromRateId = Convert.ToInt32(dsDerivedRates.Tables[0].Rows[0]["derivedFromRatePlanID"]);

                DerivedRate deriveRate = new DerivedRate()
                { 
                    DeriveRateId = derivedRateId, 
                    DerivedOffsetAmount = derivedOffset, 
                    DerivedIsPercent = isPercent,
                    DerivedFromRatePlanId = removefromRateId
                };
                GetRateOverrideV1(removefromRateId);

                DataRow[] drRates = tbRates.Select(string.Format("derivedrateId='{0}' and rateId ={1}", derivedRateId, parentRateId));
                foreach (DataRow drRate in drRates)
                {
                    CalculateOverRiddenRate(row, drRate, deriveRate);
                }
            }
        }
        /// <summary>
        /// Calculates overridden rates
        /// </summary>
        /// <param name="row">Row</param>
        /// <param name="drRate">Data Row</param>
        private void CalculateOverRiddenRate(DataRow row, DataRow drRate, DerivedRate deriveRate)
        {
            // Returns without change when the loaded override table has no rows.
            if (DtRateOverrideV1?.Rows.Count == 0) return;

            // Looks up an override for the window's start date under the stay's plan first; only
            // when none exists and a derived rate is given does it fall back to the derived rate's
            // source plan, flagging the result for offset adjustment.
            var rowFilter = string.Format("DateEffective='{0}' and RatePlanID={1}", drRate["startDate"], ratePlanID);
            var rows = DtRateOverrideV1.Select(rowFilter);
            bool remove = false;
            if (rows.Length == 0 && deriveRate?.DeriveRateId > 0)
            {  
                rowFilter = string.Format("DateEffective='{0}' and RatePlanID={1}", drRate["startDate"], deriveRate.DerivedFromRatePlanId);
                rows = DtRateOverrideV1.Select(rowFilter);
                remove = true;
            }

            if (rows.Length <= 0) return;
            {
                // maxPersons here is the non-adult capacity beyond maxAdults; adultDiff counts
                // adults above maxAdults and personDiff counts guests above total capacity after
                // those extra adults. With maxAdults 2, maxPersons 4, 2 adults and 3 children:
                // adultDiff 0, personDiff 5 - 4 - 0 = 1.
                int maxAdults = Convert.ToInt32(row["maxAdults"]);
                int maxPersons = Convert.ToInt32(row["maxPersons"]) - maxAdults;
                decimal componentAmount = Convert.ToDecimal(row["componentAmount"]);
                int adultDiff = adults - maxAdults > 0 ? adults - maxAdults : 0;
                int personDiff = (adults + children) - (maxAdults + maxPersons) - adultDiff;
                // Stamping the override id makes getPermutationTable treat the row with a one-row
                // season instead of the rate's own; the source-plan path resets it to 0 below.
                drRate["RateOverrideIdV1"] = Convert.ToInt32(rows[0]["RateOverrideId"]);

                var baseRate = Convert.ToDecimal(rows[0]["BaseRate"]);
                // The additional charges pass through Convert.ToInt32, so they are rounded to
                // whole amounts before use.
                var adultAdditional = (decimal)Convert.ToInt32(rows[0]["AdultAdditional"]);
                var ChildAdditional = (decimal)Convert.ToInt32(rows[0]["ChildAdditional"]);

                // Source-plan overrides are shifted by the derived offset: as a percent, base 100
                // with offset 90 gives 90; as an amount, base 100 with offset -10 gives 90. The
                // adult and child additions follow the same rule.
                if (remove)
                {
                    drRate["RateOverrideIdV1"] = 0;
                    baseRate = deriveRate.DerivedIsPercent ? baseRate * deriveRate.DerivedOffsetAmount / 100 : baseRate + deriveRate.DerivedOffsetAmount;
                    adultAdditional = deriveRate.DerivedIsPercent ? adultAdditional * deriveRate.DerivedOffsetAmount / 100 : adultAdditional + deriveRate.DerivedOffsetAmount;
                    ChildAdditional = deriveRate.DerivedIsPercent ? ChildAdditional * deriveRate.DerivedOffsetAmount / 100 : ChildAdditional + deriveRate.DerivedOffsetAmount;
                }

                // Base plus extra adults times adultAdditional plus any positive personDiff times
                // ChildAdditional, then componentAmount: base 100, one extra adult at 20, one
                // extra child at 10 and component 5 give 135.
                decimal dSum = baseRate
                    + ((decimal)adultDiff * adultAdditional)
                    + ((decimal)(personDiff > 0 ? personDiff : 0) * ChildAdditional);

                drRate["rateAmount"] = dSum + componentAmount;

            }
        }

        /// <summary>
        /// Carries a derived rate's id, offset, percent flag and source plan from
        /// ApplyRateOverrideV1 into CalculateOverRiddenRate.
        /// </summary>
        private class DerivedRate
        {
            public int DeriveRateId { get; set; }
            public decimal DerivedOffsetAmount { get; set; }
            public bool DerivedIsPercent { get; set; }
            public int DerivedFromRatePlanId { get; set; }
        }

        /// <summary>
        /// For stays longer than a multi-night interval, extends each window of this rate already
        /// in tb by 1 to rateInterval - 1 extra days while those days stay in season and inside the
        /// stay. Each extension becomes a new tb row with a fresh reference plus two part rows, one
        /// for the full interval and one for the extra days.
        /// </summary>
        private void getRatePartRows(int days,ref DataTable tb,DataRow row,DateTime dtStart
									,ref DataTable tbRateParts)
		{
			DataColumnCollection columns = null;
			DataRow[] seasonRows = null;

            int rateId = Convert.ToInt32(row["rateId"].ToString());
            int rateInterval = Convert.ToInt32(row["rateInterval"].ToString());
            decimal amount = Convert.ToDecimal(row["amount"].ToString());
			decimal proratedAmount = Convert.ToDecimal(row["effectiveProrateAmount"].ToString());

            if(this.HTSeasonObjects.ContainsKey(rateId.ToString()))
            {
                seasonRows = (DataRow[])this.HTSeasonObjects[rateId.ToString()];
            }
            else
            {
                seasonRows = this.getRateSeasonInfo(rateId,ref columns);
                this.HTSeasonObjects.Add(rateId.ToString(),seasonRows);
            }

			bool IsLowest = false;
			bool IsProrated = false;
			if(row["lowestRate"] != System.DBNull.Value)
			{
				IsLowest = (bool)row["lowestRate"];
			}
			if(row["isProrated"] != System.DBNull.Value)
			{
				IsProrated = (bool)row["isProrated"];
			}

			// The select is taken before any rows are added, so only windows from getParentRows
			// are extended, never this method's own extensions.
			DataRow[] rows = tb.Select("rateId = " + rateId.ToString());
			
			foreach(DataRow nRow in rows)
			{
				// diffToAdd is the window's offset from arrival; the loop allows as many extra
				// days as remain after the window ends. With days 10 and rateInterval 7, the
				// window at offset 0 allows up to 3, giving rows of 8, 9 and 10 nights; the one at
				// offset 3 allows none.
				int diffToAdd = Convert.ToInt32((Convert.ToDateTime(nRow["startDate"].ToString()).Date - dtStart.Date).TotalDays);

				for(int i = 1;(i <= (days - (diffToAdd + rateInterval)));i++)
					{
						// The first out-of-season day ends extension, since any longer extension
						// would include that day too.
						if(!this.fallIntoSeason(seasonRows,Convert.ToDateTime(nRow["endDate"].ToString()).AddDays(i).Date))
						{
							break;
						}
						if(this.fallIntoSeason(seasonRows,Convert.ToDateTime(nRow["endDate"].ToString()).AddDays(i).Date)
							&& i < rateInterval)
						{					
							DataRow newRow = tb.NewRow();
							newRow["isLowest"] = row["lowestRate"] != DBNull.Value ? (bool)row["lowestRate"] : false;
                            // The row keeps the per-night share of one interval although it spans
                            // more days; getPermutations and getPermutationXML use its part rows
                            // instead of this amount.
                            newRow["rateAmount"] = Convert.ToDouble(row["effectiveAmount"].ToString())/rateInterval ;
							newRow["delete"] = false;
							newRow["rateId"] = rateId;
							this.nextReferenceVal ++;
							newRow["startDate"] = nRow["startDate"];
							newRow["endDate"] = Convert.ToDateTime(nRow["endDate"].ToString()).AddDays(i).Date;
							newRow["reference"] = this.nextReferenceVal;
							newRow["derivedrateId"] = row["derivedrateId"];
							newRow["invRate"] = "1";
							tb.Rows.Add(newRow);


							// First part: days 1 to rateInterval at effectiveAmount /
							// rateInterval.
							DataRow newRow1 = tbRateParts.NewRow();
							newRow1["rateId"] = newRow["rateId"];
							newRow1["reference"] = this.nextReferenceVal;
							newRow1["rateAmount"] = Convert.ToDouble(newRow["rateAmount"].ToString());
							newRow1["startingday"] = 1;
							newRow1["noOfDays"] = rateInterval;
							newRow1["delete"] = false;
							newRow1["derivedrateId"] = newRow["derivedrateId"];
							newRow["invRate"] = "1";
							tbRateParts.Rows.Add(newRow1);


							// Second part: the i extra days from day rateInterval + 1, priced at
							// effectiveAmount / i or, for prorated rates, at
							// effectiveProrateAmount; with effectiveAmount 700 and i = 2 that is
							// 350.
							DataRow newRow2 = tbRateParts.NewRow();
							newRow2["rateId"] = newRow["rateId"];
							newRow2["reference"] = this.nextReferenceVal;
							if(!IsProrated)
							{
								newRow2["rateAmount"] = Convert.ToDouble(row["effectiveAmount"].ToString())/ i;
							}
							else
							{
								newRow2["rateAmount"] = Convert.ToDouble(row["effectiveProrateAmount"].ToString());
							}
							newRow2["startingday"] = rateInterval + 1;
							newRow2["noOfDays"] = i;
							newRow2["delete"] = false;
							newRow2["derivedrateId"] = newRow["derivedrateId"];
							newRow["invRate"] = "1";
							tbRateParts.Rows.Add(newRow2);

						}
					}

				
			}
		
		}
		/// <summary>
		/// Builds the candidate windows and their parts, then marks rows covered by each night's
		/// chosen rate as deleted; the returned set holds windows as table 0 and parts as table 1.
		/// </summary>
		private DataSet getPermutationTable()
		{
			DataTable tb = tbRateMatrix == null ? this.getRoomRateMatrix() : tbRateMatrix;

			DateTime dtStart = dateStart;
			DateTime dtEnd = dateEnd;

			TimeSpan up = dateEnd - dateStart;
			// Whole days only; any part of a day in the difference is dropped.
			int days = up.Days;

			// reference links a window to its parts, delete marks removed rows, invRate is 1 on
			// rows built from rate rows and 0 on legacy override rows, and RateOverrideIdV1 marks
			// rows priced by a V1 override.
			DataTable dtPermu = new DataTable();
			dtPermu.Columns.Add("isLowest",typeof(bool));
			dtPermu.Columns.Add("rateAmount",typeof(decimal));
			dtPermu.Columns.Add("reference",typeof(int));
			dtPermu.Columns.Add("delete",typeof(bool));
			dtPermu.Columns.Add("rateId",typeof(int));
			dtPermu.Columns.Add("startDate",typeof(DateTime));
			dtPermu.Columns.Add("endDate",typeof(DateTime));
			dtPermu.Columns.Add("derivedrateId",typeof(int));
			dtPermu.Columns.Add("invRate",typeof(int));
            dtPermu.Columns.Add("RateOverrideIdV1", typeof(int));

			DataTable dtPermuParts = new DataTable();
			dtPermuParts.Columns.Add("rateId",typeof(int));
			dtPermuParts.Columns.Add("rateAmount",typeof(decimal));
			dtPermuParts.Columns.Add("reference",typeof(int));
			dtPermuParts.Columns.Add("startingday",typeof(int));
			dtPermuParts.Columns.Add("noOfDays",typeof(int));
			dtPermuParts.Columns.Add("delete",typeof(bool));
			dtPermuParts.Columns.Add("derivedrateId",typeof(int));
			dtPermuParts.Columns.Add("invRate",typeof(int));




			if(tb != null)
			{
				for(int i = 0;i < tb.Rows.Count;i++)
				{
					DataRow row = tb.Rows[i];
					int rateInterval = Convert.ToInt32(row["rateInterval"].ToString());
					bool isProrated = row["isProrated"] != DBNull.Value ? (bool) row["isProrated"] : false;
					// Windows are generated before overrides are applied, since
					// ApplyRateOverrideV1 updates rows already in dtPermu.
					getParentRows(days,ref dtPermu,tb.Rows[i],dtStart);

                    if (innUserContainer.UseRatesFrom == 3)
                    {
                        // Overrides are fetched per rate row for the stay's plan; the clear below
                        // empties the table before the next row so fetched rows do not pile up
                        // across rates.
                        this.GetRateOverrideV1(ratePlanID);
                        ApplyRateOverrideV1(row, ref dtPermu);
                    }
                    

                    // Extensions are built only when the stay exceeds a multi-night interval; with
                    // rateInterval 1 each night already has its own window.
                    if (days > rateInterval && rateInterval > 1)
					{
						getRatePartRows(days,ref dtPermu,tb.Rows[i],dtStart,ref dtPermuParts);
					}
                    DtRateOverrideV1?.Clear();
					
                    DtRateOverrideV1?.Clear();
                }
			}

			// For UseRatesFrom 2 or 3, each legacy override becomes a one-day row flagged
			// isLowest, with invRate 0, derived id 0 and no reference.
			DataSet dsRateOverride = null;
			bool overrideRateSet = false;

            if (innUserContainer != null)
            {
                if (innUserContainer.UseRatesFrom == 3 || innUserContainer.UseRatesFrom == 2)
                {
                    dsRateOverride = this.getRateOverrideList();
                    if (dsRateOverride.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow orow in dsRateOverride.Tables[0].Rows)
                        {
                            DataRow nRow = dtPermu.NewRow();
                            nRow["isLowest"] = true;
                            nRow["rateAmount"] = orow["amount"];
                            nRow["reference"] = System.DBNull.Value;
                            nRow["delete"] = false;
                            nRow["rateId"] = orow["rateID"];
                            nRow["startDate"] = orow["dateStay"];
                            nRow["endDate"] = orow["dateStay"];
                            nRow["derivedrateId"] = 0;
                            nRow["invRate"] = 0;
                            dtPermu.Rows.Add(nRow);
                        }
                        overrideRateSet = true;
                    }
                }
            }

			DataSet ds = new DataSet();

            string searchCriteria, sAmount;
            DataColumnCollection columns;

            // Walks each night from arrival up to, but not including, departure.
            for (DateTime dtStamp = Convert.ToDateTime(dateStart.ToString()).Date; dtStamp < Convert.ToDateTime(dateEnd.ToString()).Date; dtStamp = dtStamp.AddDays(1))
			{
				int count = 0;
                // Eligible rows are flagged isLowest, not deleted and cover dtStamp, so rows
                // deleted while handling earlier nights drop out of later ones.
                searchCriteria = "isLowest = true and delete=false and startDate <= '" + dtStamp.ToString() + "' and endDate >= '" + dtStamp.ToString() + "'";
                // sAmount starts as the DBNull text, which is also what Compute yields as text
                // when no row matches, so the check below skips nights without a candidate.
                sAmount = System.DBNull.Value.ToString();

				// A legacy override for the night supplies the amount directly; otherwise the
				// highest eligible rateAmount is taken.
				if(overrideRateSet)
				{
					DataRow[] orows = dsRateOverride.Tables[0].Select("dateStay = '" + dtStamp.ToString() + "'");
					if(orows.Length != 0)
					{
                        sAmount = orows[0]["amount"].ToString();
					}
					else
					{
						sAmount = dtPermu.Compute("MAX(rateAmount)",searchCriteria).ToString();
					}
				}
				else
				{
					sAmount = dtPermu.Compute("MAX(rateAmount)",searchCriteria).ToString();
				}


                if (sAmount != DBNull.Value.ToString())
				{
					columns = null;
					DataRow[] seasonRow = null;

					// The first row carrying that amount becomes the night's chosen rate; its
					// amount, ids, invRate and V1 override id drive the deletions below.
					DataRow[] rowsLowest = dtPermu.Select("rateAmount = " + sAmount.ToString() + "and " + searchCriteria);

					decimal lowestRate = (decimal) rowsLowest[0]["rateAmount"];
					int rateId = (int) rowsLowest[0]["rateId"];
					int derivedrateId = (int) rowsLowest[0]["derivedrateId"];
					int invRate = (int) rowsLowest[0]["invRate"];
                    int rateOverrideIdV1 = 0;
                    int.TryParse(rowsLowest[0]["RateOverrideIdV1"].ToString(), out rateOverrideIdV1);

                    // Rows built from rate rows without a V1 override use the rate's real seasons;
                    // other chosen rows get a one-row season created here from the chosen row's
                    // start date with its flags set true, added to the table shape from
                    // getRateSeasonTable(-1, ...).
                    if (invRate == innConstants.DEFAULTIDONE && rateOverrideIdV1 == 0)
					{
						if(this.HTSeasonObjects.ContainsKey(rateId.ToString()))
						{
							seasonRow = (DataRow[])this.HTSeasonObjects[rateId.ToString()];
						}
						else
						{
							seasonRow = this.getRateSeasonInfo(rateId,ref columns);
							this.HTSeasonObjects.Add(rateId.ToString(),seasonRow);
						}
					}
					else
					{
						DataTable tbSeason = this.getRateSeasonTable(-1,ref columns);
                        DataRow newSeasonRow = tbSeason.NewRow();
                        newSeasonRow[0] = 1; newSeasonRow[1] = propertyID; newSeasonRow[2] = "Rate Override Season";
                        newSeasonRow[3] = rowsLowest[0]["startDate"]; newSeasonRow[4] = rowsLowest[0]["startDate"]; 
                        newSeasonRow[5] = true; newSeasonRow[6] = true; 
                        newSeasonRow[7] = true; newSeasonRow[8] = true; 
                        newSeasonRow[9] = true; newSeasonRow[10] = true; 
                        newSeasonRow[11] = true; newSeasonRow[12] = 1;
                        newSeasonRow[13] = 127; newSeasonRow[14] = "Active";
                        newSeasonRow[15] = "1"; newSeasonRow[16] = "Rate Override";
                        tbSeason.Rows.Add(newSeasonRow);
						seasonRow = tbSeason.Select("active = 1");
					}

                    // The dates checked run from the earliest start to the latest end among all
                    // rows of the chosen rate and derived id pair.
                    DateTime startDate = Convert.ToDateTime(dtPermu.Compute("MIN(startDate)", "rateId = " + rateId.ToString() + " and derivedrateId = " + derivedrateId.ToString()));
                    DateTime endDate = Convert.ToDateTime(dtPermu.Compute("MAX(endDate)", "rateId = " + rateId.ToString() + " and derivedrateId = " + derivedrateId.ToString()));

                    for (DateTime newDate = startDate.Date; newDate <= endDate.Date; newDate = newDate.AddDays(1))
                    {
                        DataRow[] xRowToIterate = null;

                        // For a chosen invRate of DEFAULTIDONE, competitors are invRate 1 rows
                        // differing in rateId, derivedrateId or both; otherwise the chosen pair's
                        // own invRate 1 rows are included too, and rows differing in both ids are
                        // taken whatever their invRate.
                        if (invRate == innConstants.DEFAULTIDONE)
						{

							xRowToIterate = dtPermu.Select("((delete = false and rateID <> " + rateId.ToString() + 
								" and derivedrateId = " + derivedrateId.ToString() + 
								" and invRate = 1) or " +
								" ( delete = false and rateID = " + rateId.ToString() + 
								" and derivedrateId <> " + derivedrateId.ToString() + 
								" and invRate = 1 ) " +
								" or " + 
								" ( delete = false and rateID <> " + rateId.ToString() + 
								" and derivedrateId <> " + derivedrateId.ToString() + 
								" and invRate = 1 ))");
						}
						else
						{
							xRowToIterate = dtPermu.Select("((delete = false and rateID <> " + rateId.ToString() + 
								" and derivedrateId = " + derivedrateId.ToString() + 
								" and invRate = 1) or " + 
								" ( delete = false and rateID = " + rateId.ToString() + 
								" and derivedrateId <> " + derivedrateId.ToString() + 
								" and invRate = 1 ) " +
								" or " + 
								" ( delete = false and rateID = " + rateId.ToString() + 
								" and derivedrateId = " + derivedrateId.ToString() + 
								" and invRate = 1  )" + 
								" or " + 
								" ( delete = false and rateID <> " + rateId.ToString() + 
								" and derivedrateId <> " + derivedrateId.ToString() + 
								" ))" 

								);
						}

						foreach(DataRow xRow in xRowToIterate)
						{
							// A competitor is deleted when it costs no more than the chosen
							// amount, or at any cost when the chosen invRate is DEFAULTIDZERO,
							// covers newDate, and has at least one day in the chosen seasons.
							if(Convert.ToDecimal(xRow["rateAmount"].ToString()) <= lowestRate
                                || invRate == innConstants.DEFAULTIDZERO
                                )
							{
								if(Convert.ToDateTime(xRow["startDate"].ToString()).Date <= newDate)
								{
									if(Convert.ToDateTime(xRow["endDate"].ToString()).Date >= newDate)
									{

										DateTime endDateToCheck = Convert.ToDateTime(xRow["endDate"].ToString()).Date;
										DateTime startDateToCheck = Convert.ToDateTime(xRow["startDate"].ToString()).Date;
										int diff = Convert.ToInt32((endDateToCheck - startDateToCheck).TotalDays);
										bool noSeasonDefined = true;
										// noSeasonDefined turns false as soon as one day of the
										// competitor's span falls in the chosen seasons.
										for(int ts = 0;ts <= diff;ts ++)
										{
											if(this.fallIntoSeason(seasonRow,startDateToCheck.AddDays(ts)))
											{
												noSeasonDefined = false;
												break;
											}

										}
										if(!noSeasonDefined)
										{
											// Deleting a referenced row also deletes its parts,
											// matched by rate, reference and derived id.
											xRow["delete"] = true;
											// remove from partstable
											if(xRow["reference"] != System.DBNull.Value)
											{
												DataRow[] removePart = dtPermuParts.Select("rateId = " + xRow["rateId"]?.ToString() + 
													" and reference = " + xRow["reference"]?.ToString() + 
													" and derivedrateId = " + xRow["derivedrateId"]?.ToString());

												foreach(DataRow part in removePart)
												{
													part["delete"] = true;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			ds.Tables.Add(dtPermu);
			ds.Tables.Add(dtPermuParts);

			this.dSetRatePermu = ds;
			// The season cache is cleared after each build; the table is reused through
			// dSetRatePermu so it is not rebuilt.
			this.HTSeasonObjects.Clear();
			return ds;
		}


		/// <summary>
		/// Writes the surviving windows as a rates document: plain rows become a rate with one
		/// amount, referenced rows a rate with one ratePart per part row; deleted rows are skipped.
		/// </summary>
		private string getPermutationXML()
		{

			DataSet ds = dSetRatePermu == null ? this.getPermutationTable() : dSetRatePermu;
			
			StringBuilder sb = new StringBuilder();
			sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
				"<rates xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"\n" +
				"xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"\n" +
				"xmlns=\"http://localhost/myChamberDev/Rates.xsd\"\n" +
				"FromDate=\"" + this.dateStart.ToString("yyyy-MM-dd") + "\" ToDate=\"__lastdate__\">\n");

			DateTime lastDate = DateTime.MinValue;
			foreach(DataRow row in ds.Tables[0].Rows)
			{
				string fromDate = null;
				string toDate = null;
				fromDate = DateTime.Parse(row["startDate"].ToString()).ToString("yyyy-MM-dd");
				toDate = DateTime.Parse(row["endDate"].ToString()).ToString("yyyy-MM-dd");
				if(!(bool)row["delete"] && row["reference"] == System.DBNull.Value)
				{
					sb.Append("<rate FromDate=\"" + fromDate + "\" ToDate=\"" + toDate +
						 "\" RateId=\"" + row["rateId"]?.ToString() + "\">\n" +
						"<amount>" + row["rateAmount"]?.ToString() + "</amount>\n" +
						"</rate>\n");
					
				}
				else if(!(bool)row["delete"] && row["reference"] != System.DBNull.Value)
				{
					sb.Append("<rate FromDate=\"" + fromDate + "\" ToDate=\"" + toDate + "\" RateId=\"" + row["rateId"]?.ToString() + "\">\n" );
					
					DataTable tbParts = ds.Tables[1];
					// Parts are matched by reference alone here, while getPermutations also
					// matches derivedrateId.
					DataRow[] rowsaPark = tbParts.Select("reference = " + Convert.ToInt32(row["reference"].ToString()));
					
					for(int i = 0;i < rowsaPark.Length;i++)
					{
						DataRow somePart = rowsaPark[i];
						sb.Append( "<ratePart startingDay=\"" + somePart["startingday"]?.ToString() + "\" days=\"" + somePart["noOfDays"]?.ToString() + "\" amount=\"" + somePart["rateAmount"]?.ToString() + "\">\n" +
							"</ratePart>\n");
					}

					
					sb.Append("</rate>");
					
				}

				fromDate = null;
				toDate = null;
				/*	<rate FromDate="2004-04-20" ToDate="2004-06-13">
						<ratePart startingDay="1" days="2" amount="32.2750">
						</ratePart>
						<ratePart startingDay="3" days="25" amount="32.4888">
						</ratePart>
					</rate>
				*/
			}
			// The last night is dateEnd minus one day: a stay from the 1st to the 4th writes the
			// 3rd.
			lastDate = DateTime.Parse(this.dateEnd.AddDays(-1).ToString());
			sb.Append("</rates>");
			return sb.ToString().Replace("__lastdate__",lastDate.ToString("yyyy-MM-dd"));
		}

		/// <summary>
		/// Feeds the surviving windows into a RateCalculator spanning the first to the last night;
		/// returns null when the set has no rows.
		/// </summary>
		private RateCalculator getPermutations()
		{
			DataSet ds = dSetRatePermu == null ? this.getPermutationTable() : dSetRatePermu;

			RateCalculator rs = null;

			if(ds.Tables[0].Rows.Count > 0)
			{
                rs = new RateCalculator(dateStart, dateEnd.AddDays(-1));
			}

			foreach(DataRow row in ds.Tables[0].Rows)
			{
				string fromDate = null;
				string toDate = null;
				fromDate = DateTime.Parse(row["startDate"].ToString()).ToString("yyyy-MM-dd");
				toDate = DateTime.Parse(row["endDate"].ToString()).ToString("yyyy-MM-dd");
				
				// A plain row becomes an InventoryRate with a single amount and carries its V1
				// override id, with DBNull read as 0.
				if(!(bool)row["delete"] && row["reference"] == System.DBNull.Value)
				{
					ArrayList amounts = new ArrayList();
					amounts.Add(Convert.ToDouble(row["rateAmount"].ToString()));
                    var tmpRateOverrideIdV1 = row["RateOverrideIdV1"] == System.DBNull.Value ? 0 : Convert.ToInt32(row["RateOverrideIdV1"]);
                    InventoryRate ir1 = new InventoryRate(Convert.ToDateTime(fromDate.ToString()),
						Convert.ToDateTime(toDate.ToString()),
						Convert.ToInt32(row["rateId"].ToString()),
						Convert.ToInt32(row["derivedrateId"].ToString()),
						Convert.ToInt32(row["invRate"].ToString()),
						amounts.ToArray(typeof(System.Double)) as double[]);
                    ir1.RateOverrideIdV1 = tmpRateOverrideIdV1;
					rs.IncludeRate(ir1);
				}
				else if(!(bool)row["delete"] && row["reference"] != System.DBNull.Value)
				{
					// A referenced row becomes an InventoryRate built from its parts, matched by
					// reference and derived id; each part supplies amount, starting day and day
					// count.
					DataTable tbParts = ds.Tables[1];
					DataRow[] rowsaPark = tbParts.Select("reference = " + Convert.ToInt32(row["reference"].ToString()) + " and derivedrateId = " + Convert.ToInt32(row["derivedrateId"].ToString()));
					ArrayList parts = new ArrayList(rowsaPark.Length);
					foreach(DataRow somePart in rowsaPark)
					{
						parts.Add(new RateElement(Convert.ToDouble(somePart["rateAmount"].ToString()),Convert.ToUInt32(somePart["startingday"].ToString()),Convert.ToUInt32(somePart["noOfDays"].ToString())));
					}
					rs.IncludeRate(new InventoryRate(Convert.ToDateTime(fromDate.ToString()),
						Convert.ToDateTime(toDate.ToString()),
						Convert.ToInt32(row["rateId"].ToString()),
						Convert.ToInt32(row["derivedrateId"].ToString()),
						Convert.ToInt32(row["invRate"].ToString()),
						parts.ToArray(typeof(RateElement)) as RateElement[]));
					
				}
				fromDate = null;
				toDate = null;
			}
			return rs;
		}

        /// <summary>
        /// Takes the first of the calculator's lowest combined rates, or a new empty CombinedRate
        /// when there is no calculator or no result.
        /// </summary>
        private CombinedRate getOptimizedRate()
        {
                RateCalculator rs = getPermutations();

                if (Equals(rs, null)) return new CombinedRate();
                CombinedRate[] rates = rs.LowestRates();
            
                return rates.Length >= 1 ? rates[0] : new CombinedRate();
        }


        /// <summary>
        /// Queries dbo.get_inventory_rates with the stay's guests, dates, source, client, property,
        /// room class and plan; persons is adults plus children, town and room are fixed at -1, and
        /// an empty promo code is sent as DBNull.
        /// </summary>
        private DataSet getRoomRateList()
		{

			SqlParameter[] sqlParam;

			sqlParam = new SqlParameter[13];
			
			
			sqlParam[0] = new SqlParameter("@adults",SqlDbType.Int);
			sqlParam[0].Value = this.adults;
			
			sqlParam[1] = new SqlParameter("@persons",SqlDbType.Int);
			sqlParam[1].Value = (Convert.ToInt32(this.adults) + Convert.ToInt32(this.children));

			sqlParam[2] = new SqlParameter("@dateArrived",SqlDbType.DateTime);
			sqlParam[2].Value = this.dateStart;

			sqlParam[3] = new SqlParameter("@dateDeparted",SqlDbType.DateTime);
			sqlParam[3].Value = this.dateEnd;

			sqlParam[4] = new SqlParameter("@sourceID",SqlDbType.Int);
			sqlParam[4].Value = this.sourceId;

			sqlParam[5] = new SqlParameter("@townID",SqlDbType.Int);
			sqlParam[5].Value = -1;
			
			sqlParam[6] = new SqlParameter("@clientID",SqlDbType.Int);
			sqlParam[6].Value = Convert.ToInt32(this.clientID);

			sqlParam[7] = new SqlParameter("@propertyID",SqlDbType.Int);
			sqlParam[7].Value = Convert.ToInt32(this.propertyID);

			sqlParam[8] = new SqlParameter("@roomClassID",SqlDbType.Int);
			sqlParam[8].Value = this.roomClassId;
			
			sqlParam[9] = new SqlParameter("@roomID",SqlDbType.Int);
			sqlParam[9].Value = -1;

			sqlParam[10] = new SqlParameter("@FolioItemDate",SqlDbType.DateTime);
			sqlParam[10].Value = null;

			sqlParam[11] = new SqlParameter("@ratePlanID",SqlDbType.Int);
			sqlParam[11].Value = this.ratePlanID;

			sqlParam[12] = new SqlParameter("@ratePromoCode",SqlDbType.NVarChar,50);
			if(this.promoCode.Equals(string.Empty))
			{
				sqlParam[12].Value = System.DBNull.Value;
			}
			else
			{
				sqlParam[12].Value = this.promoCode;
			}
				

			return SqlHelper.ExecuteDataset(ConnInnUtils,CommandType.StoredProcedure,"dbo.get_inventory_rates",sqlParam);
		}

		/// <summary>
		/// Sends the same parameters as getRoomRateList to dbo.get_derived_rates; getRoomRateMatrix
		/// merges the two results.
		/// </summary>
		private DataSet getDerivedRoomRateList()
		{

			SqlParameter[] sqlParam;

			sqlParam = new SqlParameter[13];
			
			
			sqlParam[0] = new SqlParameter("@adults",SqlDbType.Int);
			sqlParam[0].Value = this.adults;
			
			sqlParam[1] = new SqlParameter("@persons",SqlDbType.Int);
			sqlParam[1].Value = (Convert.ToInt32(this.adults) + Convert.ToInt32(this.children));

			sqlParam[2] = new SqlParameter("@dateArrived",SqlDbType.DateTime);
			sqlParam[2].Value = this.dateStart;

			sqlParam[3] = new SqlParameter("@dateDeparted",SqlDbType.DateTime);
			sqlParam[3].Value = this.dateEnd;

			sqlParam[4] = new SqlParameter("@sourceID",SqlDbType.Int);
			sqlParam[4].Value = this.sourceId;

			sqlParam[5] = new SqlParameter("@townID",SqlDbType.Int);
			sqlParam[5].Value = -1;
			
			sqlParam[6] = new SqlParameter("@clientID",SqlDbType.Int);
			sqlParam[6].Value = Convert.ToInt32(this.clientID);

			sqlParam[7] = new SqlParameter("@propertyID",SqlDbType.Int);
			sqlParam[7].Value = Convert.ToInt32(this.propertyID);

			sqlParam[8] = new SqlParameter("@roomClassID",SqlDbType.Int);
			sqlParam[8].Value = this.roomClassId;
			
			sqlParam[9] = new SqlParameter("@roomID",SqlDbType.Int);
			sqlParam[9].Value = -1;

			sqlParam[10] = new SqlParameter("@FolioItemDate",SqlDbType.DateTime);
			sqlParam[10].Value = null;

			sqlParam[11] = new SqlParameter("@ratePlanID",SqlDbType.Int);
			sqlParam[11].Value = this.ratePlanID;

			sqlParam[12] = new SqlParameter("@ratePromoCode",SqlDbType.NVarChar,50);
			if(this.promoCode.Equals(string.Empty))
			{
				sqlParam[12].Value = System.DBNull.Value;
			}
			else
			{
				sqlParam[12].Value = this.promoCode;
			}
				

			return SqlHelper.ExecuteDataset(ConnInnUtils,CommandType.StoredProcedure,"dbo.get_derived_rates",sqlParam);
		}

		/// <summary>
		/// Queries get_rateOverride_rates for the legacy per-date overrides read in
		/// getPermutationTable; their dateStay, amount and rateID columns build the override rows
		/// and the nightly amounts.
		/// </summary>
		private DataSet getRateOverrideList()
		{

			SqlParameter[] sqlParam;

			sqlParam = new SqlParameter[10];
			
			
			sqlParam[0] = new SqlParameter("@clientID",SqlDbType.Int);
			sqlParam[0].Value = Convert.ToInt32(this.clientID);

			sqlParam[1] = new SqlParameter("@propertyID",SqlDbType.Int);
			sqlParam[1].Value = Convert.ToInt32(this.propertyID);

			sqlParam[2] = new SqlParameter("@roomClassID",SqlDbType.Int);
			sqlParam[2].Value = this.roomClassId;

			sqlParam[3] = new SqlParameter("@sourceID",SqlDbType.Int);
			sqlParam[3].Value = this.sourceId;

			sqlParam[4] = new SqlParameter("@dateStart",SqlDbType.DateTime);
			sqlParam[4].Value = this.dateStart;

			sqlParam[5] = new SqlParameter("@dateEnd",SqlDbType.DateTime);
			sqlParam[5].Value = this.dateEnd;

			sqlParam[6] = new SqlParameter("@adults",SqlDbType.Int);
			sqlParam[6].Value = this.adults;

			sqlParam[7] = new SqlParameter("@persons",SqlDbType.Int);
			sqlParam[7].Value = (Convert.ToInt32(this.adults) + Convert.ToInt32(this.children));

			sqlParam[8] = new SqlParameter("@ratePlanID",SqlDbType.Int);
			sqlParam[8].Value = this.ratePlanID;

			sqlParam[9] = new SqlParameter("@ratePromoCode",SqlDbType.NVarChar,50);
			if(this.promoCode.Equals(string.Empty))
			{
				sqlParam[9].Value = System.DBNull.Value;
			}
			else
			{
				sqlParam[9].Value = this.promoCode;
			}
				

			return SqlHelper.ExecuteDataset(ConnInnUtils,CommandType.StoredProcedure,"get_rateOverride_rates",sqlParam);
		}

        /// <summary>
        /// Fetch Rate Overrides
        /// </summary>
        private void GetRateOverrideV1(int ratePlanId)
        {
            // Loads V1 overrides for the given plan, either the stay's plan or a derived rate's
            // source plan, with the stay's other filters.
            var sqlParam = new[]{
                new SqlParameter("@clientID", Convert.ToInt32(this.clientID)),
                new SqlParameter("@propertyID", Convert.ToInt32(this.propertyID)),
                new SqlParameter("@roomClassID", this.roomClassId),
                new SqlParameter("@sourceID", this.sourceId),
                new SqlParameter("@dateStart", this.dateStart),
                new SqlParameter("@dateEnd", this.dateEnd),
                new SqlParameter("@adults", this.adults),
                new SqlParameter("@persons", (Convert.ToInt32(this.adults) + Convert.ToInt32(this.children))),
                new SqlParameter("@ratePlanID", ratePlanId)};

            var ds = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "Get_RateOverride_Rates_V1", sqlParam);
            var dt = ds.Tables[0];
            // The first load keeps the returned table; later loads merge into it, so one lookup
            // table can hold several plans until getPermutationTable clears it.
            if (DtRateOverrideV1 == null)
                DtRateOverrideV1 = dt;
            else
                DtRateOverrideV1.Merge(dt);
        }

        /// <summary>
        /// Returns get_rates_detail for one rate; ApplyRateOverrideV1 reads the derived offset
        /// fields from its first row.
        /// </summary>
        private DataSet GetRateDetails(int rateId)
        {
            var sqlParam = new[]{
                new SqlParameter("@rateID", rateId)
            };

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_rates_detail", sqlParam);

        }

		/// <summary>
		/// True when any season row's inclusive date range contains date and that row's weekday
		/// column is true; the column name is "day" plus the weekday enum name, so a Monday reads
		/// dayMonday.
		/// </summary>
		private bool fallIntoSeason(DataRow[] rows,DateTime date)
		{
			foreach(DataRow row in rows)
			{
				DateTime dateStart = (DateTime)row["dateStart"];
				DateTime dateEnd = (DateTime)row["dateEnd"];
				if(date >= dateStart && date <= dateEnd)
				{
					string colName = "day" + date.DayOfWeek.ToString();

					if((bool)row[colName])
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Like fallIntoSeason, but the date must also lie in a derived season row with the same
		/// weekday flag set; matching either list alone returns false.
		/// </summary>
		private bool fallIntoDerivedSeason(DataRow[] rows,DateTime date,DataRow[] drows)
		{
			foreach(DataRow row in rows)
			{
				DateTime dateStart = (DateTime)row["dateStart"];
				DateTime dateEnd = (DateTime)row["dateEnd"];
				if(date >= dateStart && date <= dateEnd)
				{
					string colName = "day" + date.DayOfWeek.ToString();

					if((bool)row[colName])
					{
						foreach(DataRow drow in drows)
						{
							DateTime dDateStart = (DateTime)drow["dateStart"];
							DateTime dDateEnd = (DateTime)drow["dateEnd"];
							if(date >= dDateStart && date <= dDateEnd)
							{
								string dColName = "day" + date.DayOfWeek.ToString();

								if((bool)drow[dColName])
								{
									return true;
								}
							}
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Loads a rate's seasons with status 1, keeps the table in tbRateSeason, returns its
		/// columns through columns and only the rows whose active column is 1; returns null when
		/// the query yields no table.
		/// </summary>
		private DataRow[] getRateSeasonInfo(int rateId,ref DataColumnCollection columns)
		{
			SqlParameter[] sqlParam = new SqlParameter[2];

			sqlParam[0] = new SqlParameter("@RateID",SqlDbType.Int);
			sqlParam[0].Value = rateId;

			sqlParam[1] = new SqlParameter("@status",SqlDbType.Int);
			sqlParam[1].Value = 1;

			DataSet xDs = SqlHelper.ExecuteDataset(ConnInnUtils,CommandType.StoredProcedure,"get_season_info_byrateid",sqlParam);
			if(xDs.Tables.Count < 1)
				return null;

			tbRateSeason = xDs.Tables[0];
			columns = tbRateSeason.Columns;
			
			return tbRateSeason.Select("active = 1");


		}
		/// <summary>
		/// Runs the same query but returns the whole table unfiltered and leaves columns untouched;
		/// getPermutationTable calls it with -1 and adds its own season row.
		/// </summary>
		private DataTable getRateSeasonTable(int rateId,ref DataColumnCollection columns)
		{
			SqlParameter[] sqlParam = new SqlParameter[2];

			sqlParam[0] = new SqlParameter("@RateID",SqlDbType.Int);
			sqlParam[0].Value = rateId;

			sqlParam[1] = new SqlParameter("@status",SqlDbType.Int);
			sqlParam[1].Value = 1;

			DataSet xDs = SqlHelper.ExecuteDataset(ConnInnUtils,CommandType.StoredProcedure,"get_season_info_byrateid",sqlParam);
			if (xDs.Tables.Count < 1)
				return null;

			tbRateSeason = xDs.Tables[0];
			
			return tbRateSeason;
		}

		/// <summary>
		/// Deserialises a rates XML string, encoded as UTF-8 bytes, into the
		/// CalculateLowestRate.rates shape.
		/// </summary>
		private LowestRateCalculator.CalculateLowestRate.rates _LoadRates(string xml)
		{
			XmlSerializer rs = new XmlSerializer(typeof(LowestRateCalculator.CalculateLowestRate.rates));
			
			Stream rstream = new System.IO.MemoryStream(System.Text.UTF8Encoding.UTF8.GetBytes(xml));
			
			LowestRateCalculator.CalculateLowestRate.rates rates = rs.Deserialize(rstream) as LowestRateCalculator.CalculateLowestRate.rates;
			
			rstream.Close();
		
			return rates;
		}

		/// <summary>
		/// Rebuilds a RateCalculator from deserialised rates: a rate whose first item is a ratePart
		/// is read as parts, otherwise its items are read as plain amounts with derived id 0 and
		/// invRate 1. Rates with no items are skipped, any exception while converting a rate makes
		/// the whole result null, and a null source also gives null.
		/// </summary>
		private RateCalculator _LoadRateCalculator(LowestRateCalculator.CalculateLowestRate.rates Source)
		{
			RateCalculator rs = null;
			
			if (Source != null)
			{
				rs = new RateCalculator(Source.FromDate, Source.ToDate);
				
				foreach (CalculateLowestRate.rate ratei in Source.rate)
				{
					if (ratei.Items.Count > 0)
					{
						try
						{
							if (ratei.Items[0] is CalculateLowestRate.ratePart)
							{
								ArrayList parts = new ArrayList(ratei.Items.Count);
			
								foreach(object Item in ratei.Items)
								{
									CalculateLowestRate.ratePart item = Item as CalculateLowestRate.ratePart;
									
									parts.Add(new RateElement(item.amount, item.startingDay, item.days));
								}
			
								rs.IncludeRate(new InventoryRate(ratei.FromDate, ratei.ToDate, ratei.RateId, parts.ToArray(typeof(RateElement)) as RateElement[]));
							}
							else
							{
								ArrayList amounts = new ArrayList(ratei.Items.Count);
			
								foreach (double amount in ratei.Items)
								{
									amounts.Add(amount);
								}
			
								rs.IncludeRate(new InventoryRate(ratei.FromDate, ratei.ToDate, ratei.RateId, 0, 1, amounts.ToArray(typeof(System.Double)) as double[]));
							}
						}
						catch
						{
							rs = null;
							break;
						}
					}
				}
			}
			return rs;
		}
	}
}
