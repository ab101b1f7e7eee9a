using System;

namespace LowestRateCalculator
{
	/// <summary>
	/// The rates that together cover every night of a stay, in date order. Made with no rates,
	/// it is the null combination: no rate covers the stay.
	/// </summary>
	public class CombinedRate
	{
		private InventoryRate[] inventoryRates;

		public CombinedRate() : this(new InventoryRate[0])
		{
		}

		internal CombinedRate(InventoryRate[] inventoryRates)
		{
			this.inventoryRates = inventoryRates;
		}

		public bool IsNull
		{
			get{return inventoryRates.Length == 0;}
		}

		public InventoryRate[] InventoryRates
		{
			get{return inventoryRates;}
		}
	}
}
