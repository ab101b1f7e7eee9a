using System;

namespace LowestRateCalculator
{
	/// <summary>
	/// The nights a rate covers, from its first night to its last night, both included.
	/// </summary>
	public class RatePeriod
	{
		private DateTime fromDate;
		private DateTime toDate;
		private DateTime[] dates;

		public RatePeriod(DateTime fromDate, DateTime toDate)
		{
			this.fromDate = fromDate.Date;
			this.toDate = toDate.Date;
			int nights = Math.Max(0, (this.toDate - this.fromDate).Days + 1);
			this.dates = new DateTime[nights];
			for(int i = 0; i < nights; i++)
			{
				this.dates[i] = this.fromDate.AddDays(i);
			}
		}

		public DateTime FromDate
		{
			get{return fromDate;}
		}

		public DateTime ToDate
		{
			get{return toDate;}
		}

		/// <summary>
		/// Each night of the period, in date order.
		/// </summary>
		public DateTime[] Dates
		{
			get{return dates;}
		}
	}
}
