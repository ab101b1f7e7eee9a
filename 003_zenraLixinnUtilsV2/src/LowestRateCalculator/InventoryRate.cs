using System;

namespace LowestRateCalculator
{
	/// <summary>
	/// A rate offered for a period: it is taken for the whole period or not at all.
	/// </summary>
	public class InventoryRate
	{
		private RatePeriod ratePeriod;
		private int rateId;
		private int derivedRateId;
		private int invRate;
		private int rateOverrideIdV1;
		// The amount of each night of the period; a night that no amount covers is NaN, which
		// keeps the rate out of every combination.
		private double[] nightAmounts;

		private InventoryRate(DateTime fromDate, DateTime toDate, int rateId, int derivedRateId, int invRate)
		{
			this.ratePeriod = new RatePeriod(fromDate, toDate);
			this.rateId = rateId;
			this.derivedRateId = derivedRateId;
			this.invRate = invRate;
			this.nightAmounts = new double[ratePeriod.Dates.Length];
		}

		/// <summary>
		/// Amounts are nightly amounts taken in turn; the last one holds for the remaining nights,
		/// so a single amount is the amount of every night.
		/// </summary>
		public InventoryRate(DateTime fromDate, DateTime toDate, int rateId, int derivedRateId, int invRate, double[] amounts)
			: this(fromDate, toDate, rateId, derivedRateId, invRate)
		{
			for(int i = 0; i < nightAmounts.Length; i++)
			{
				nightAmounts[i] = amounts[Math.Min(i, amounts.Length - 1)];
			}
		}

		public InventoryRate(DateTime fromDate, DateTime toDate, int rateId, int derivedRateId, int invRate, RateElement[] elements)
			: this(fromDate, toDate, rateId, derivedRateId, invRate)
		{
			for(int i = 0; i < nightAmounts.Length; i++)
			{
				nightAmounts[i] = double.NaN;
			}
			foreach(RateElement element in elements)
			{
				for(uint day = element.StartingDay; day < element.StartingDay + element.Days && day <= nightAmounts.Length; day++)
				{
					nightAmounts[day - 1] = element.Amount;
				}
			}
		}

		/// <summary>
		/// An inventory rate that is not derived from another rate.
		/// </summary>
		public InventoryRate(DateTime fromDate, DateTime toDate, int rateId, RateElement[] elements)
			: this(fromDate, toDate, rateId, 0, 1, elements)
		{
		}

		public RatePeriod RatePeriod
		{
			get{return ratePeriod;}
		}

		public int RateId
		{
			get{return rateId;}
		}

		public int DerivedRateId
		{
			get{return derivedRateId;}
		}

		public int InvRate
		{
			get{return invRate;}
		}

		public int RateOverrideIdV1
		{
			get{return rateOverrideIdV1;}
			set{rateOverrideIdV1 = value;}
		}

		/// <summary>
		/// The amount of one night; when the nights differ, their mean.
		/// </summary>
		public double Amount
		{
			get{return nightAmounts.Length == 0 ? 0 : Total / nightAmounts.Length;}
		}

		internal double Total
		{
			get
			{
				double total = 0;
				foreach(double amount in nightAmounts)
				{
					total += amount;
				}
				return total;
			}
		}

		internal double[] NightAmounts
		{
			get{return nightAmounts;}
		}
	}
}
