/*
 * Checks that RateCalculator picks the cheapest set of inventory rates covering every night of a
 * stay. Rates with several parts are split into one entry per part, and the result is empty when
 * some night has no rate.
 */
using System;
using LowestRateCalculator;
using Xunit;

namespace zenraLix.Tests
{
    public class RateCalculatorTests
    {
        private static readonly DateTime June1 = new DateTime(2024, 6, 1);

        /// <summary>
        /// Day numbers count from 1 at June1, so Nightly(x, 1, 5, a) covers the stay's five nights
        /// at a each, and day 0 falls the day before.
        /// </summary>
        private static InventoryRate Nightly(int rateId, int firstDay, int lastDay, double amount)
        {
            return new InventoryRate(June1.AddDays(firstDay - 1), June1.AddDays(lastDay - 1), rateId, 0, 1, new double[] { amount });
        }

        [Fact]
        public void LowestRates_CoversEveryNightAtTheLowestTotal_WithEachRateCarryingItsNightsAndAmount()
        {
            // Stay: the nights of June 1 to 5.
            RateCalculator calculator = new RateCalculator(June1, June1.AddDays(4));
            calculator.IncludeRate(Nightly(1, 1, 5, 100));                  // whole stay: 500
            calculator.IncludeRate(Nightly(7, 1, 2, 100));                  // with rate 4: 455
            calculator.IncludeRate(Nightly(4, 3, 5, 85));
            // Parts charge 90 for nights 1 and 2 and 80 for night 3, 260 in all; DerivedRateId 9
            // and override 5 must carry into both parts.
            InventoryRate parts = new InventoryRate(June1, June1.AddDays(2), 2, 9, 1,
                new RateElement[] { new RateElement(90, 1, 2), new RateElement(80, 3, 1) });
            parts.RateOverrideIdV1 = 5;
            calculator.IncludeRate(parts);                                  // with rate 3: 450
            calculator.IncludeRate(Nightly(3, 4, 5, 95));
            // At 1 a night this rate would be cheapest, so its absence from the result shows that
            // rates reaching outside the stay are not used.
            calculator.IncludeRate(Nightly(8, 0, 5, 1));                    // starts before the stay

            CombinedRate[] lowest = calculator.LowestRates();

            Assert.Single(lowest);
            Assert.False(lowest[0].IsNull);
            InventoryRate[] chosen = lowest[0].InventoryRates;
            // The winning set is rate 2's two parts (180 + 80) plus rate 3 for nights 4 and 5
            // (190), 450 in all, below 455 and 500.
            Assert.Equal(new[] { 2, 2, 3 }, Array.ConvertAll(chosen, r => r.RateId));
            Assert.Equal(new[] { 9, 9, 0 }, Array.ConvertAll(chosen, r => r.DerivedRateId));
            Assert.Equal(new[] { 5, 5, 0 }, Array.ConvertAll(chosen, r => r.RateOverrideIdV1));
            Assert.Equal(new[] { 90.0, 80.0, 95.0 }, Array.ConvertAll(chosen, r => r.Amount));
            Assert.Equal(new[] { 2, 1, 2 }, Array.ConvertAll(chosen, r => r.RatePeriod.Dates.Length));
            Assert.Equal(new[] { June1, June1.AddDays(2), June1.AddDays(3) }, Array.ConvertAll(chosen, r => r.RatePeriod.FromDate));
            Assert.Equal(June1.AddDays(4), chosen[2].RatePeriod.ToDate);
        }

        [Fact]
        public void LowestRates_IsEmpty_WhenANightOfTheStayHasNoRate()
        {
            RateCalculator calculator = new RateCalculator(June1, June1.AddDays(2));
            calculator.IncludeRate(Nightly(1, 1, 1, 100));
            calculator.IncludeRate(Nightly(1, 3, 3, 100));
            // The parts leave the second night of this rate without an amount.
            calculator.IncludeRate(new InventoryRate(June1, June1.AddDays(2), 2,
                new RateElement[] { new RateElement(90, 1, 1), new RateElement(90, 3, 1) }));

            // Rate 1 also skips night 2, so no rate covers it and no combination exists.
            Assert.Empty(calculator.LowestRates());
        }
    }
}
