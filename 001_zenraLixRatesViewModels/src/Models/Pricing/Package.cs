/*
 * A named, described package of priced components; Components starts as an empty list, and each
 * component is a Price carrying its own id.
 */
using System.Collections.Generic;

namespace zenraLix.Rates.ViewModels.Models.Pricing
{
    public class Package
    {
        public Package()
        {
            Components = new List<PackageComponent>();
        }

        public int PackageId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public IEnumerable<PackageComponent> Components { get; set; }
    }
}
