using System;
using System.Collections;

namespace LowestRateCalculator
{
	/// <summary>
	/// Finds, among the rates included for a stay, the combination that covers every night of
	/// the stay once at the lowest total.
	/// </summary>
	public class RateCalculator
	{
		private RatePeriod stay;
		private ArrayList rates = new ArrayList();

		/// <summary>
		/// The stay runs from its first night to its last night, both included.
		/// </summary>
		public RateCalculator(DateTime from, DateTime to)
		{
			this.stay = new RatePeriod(from, to);
		}

		public void IncludeRate(InventoryRate rate)
		{
			rates.Add(rate);
		}

		/// <summary>
		/// Returns the lowest combination, or none when the included rates leave a night of the
		/// stay uncovered. A rate reaching outside the stay is not used. Each rate of the
		/// combination is returned as one rate per run of nights with the same amount, so each
		/// carries its nights and their nightly amount.
		/// </summary>
		public CombinedRate[] LowestRates()
		{
			int nights = stay.Dates.Length;
			// best[n] is the lowest total covering the first n nights; last[n] the rate that ends it.
			double[] best = new double[nights + 1];
			InventoryRate[] last = new InventoryRate[nights + 1];
			for(int n = 1; n <= nights; n++)
			{
				best[n] = double.PositiveInfinity;
			}

			for(int n = 0; n < nights; n++)
			{
				if(double.IsPositiveInfinity(best[n]))
					continue;
				foreach(InventoryRate rate in rates)
				{
					int end = n + rate.RatePeriod.Dates.Length;
					if(rate.RatePeriod.FromDate == stay.Dates[n] && end <= nights && best[n] + rate.Total < best[end])
					{
						best[end] = best[n] + rate.Total;
						last[end] = rate;
					}
				}
			}

			if(nights == 0 || last[nights] == null)
				return new CombinedRate[0];

			ArrayList chosen = new ArrayList();
			for(int n = nights; n > 0; n -= last[n].RatePeriod.Dates.Length)
			{
				chosen.InsertRange(0, splitByAmount(last[n]));
			}
			return new CombinedRate[]{new CombinedRate(chosen.ToArray(typeof(InventoryRate)) as InventoryRate[])};
		}

		private ArrayList splitByAmount(InventoryRate rate)
		{
			ArrayList runs = new ArrayList();
			DateTime[] dates = rate.RatePeriod.Dates;
			double[] amounts = rate.NightAmounts;
			int start = 0;
			for(int i = 1; i <= dates.Length; i++)
			{
				if(i == dates.Length || amounts[i] != amounts[start])
				{
					InventoryRate run = new InventoryRate(dates[start], dates[i - 1], rate.RateId, rate.DerivedRateId,
						rate.InvRate, new double[]{amounts[start]});
					run.RateOverrideIdV1 = rate.RateOverrideIdV1;
					runs.Add(run);
					start = i;
				}
			}
			return runs;
		}
	}
}
