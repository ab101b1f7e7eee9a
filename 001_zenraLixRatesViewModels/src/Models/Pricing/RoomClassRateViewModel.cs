/*
 * Rates for one room class: its room charges and packages, plus the rules it satisfied and the
 * rules it broke.
 */
using System.Collections.Generic;

namespace zenraLix.Rates.ViewModels.Models.Pricing
{
    public class RoomClassRateViewModel
    {
        public RoomClassRateViewModel()
        {
            // All four lists start empty, so they can be enumerated without null checks unless a
            // caller reassigns them.
            RoomCharges = new List<RoomCharge>();
            Packages = new List<Package>();
            SatisfiedRules = new List<Rule>();
            BrokenRules = new List<Rule>();
        }

        public int RoomClassId { get; set; }

        public IEnumerable<RoomCharge> RoomCharges { get; set; }

        public IEnumerable<Package> Packages { get; set; }

        public IEnumerable<Rule> SatisfiedRules { get; set; }

        public IEnumerable<Rule> BrokenRules { get; set; }
    }
}
