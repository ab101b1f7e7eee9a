using System;

namespace LowestRateCalculator
{
	/// <summary>
	/// One part of a rate: the nightly amount charged for a run of nights, counted from
	/// day 1, the first night of the rate's period.
	/// </summary>
	public class RateElement
	{
		private double amount;
		private uint startingDay;
		private uint days;

		public RateElement(double amount, uint startingDay, uint days)
		{
			this.amount = amount;
			this.startingDay = startingDay;
			this.days = days;
		}

		public double Amount
		{
			get{return amount;}
		}

		public uint StartingDay
		{
			get{return startingDay;}
		}

		public uint Days
		{
			get{return days;}
		}
	}
}
