/*
 * A Price that also carries a component id.
 */
namespace zenraLix.Rates.ViewModels.Models.Pricing
{
    public class PackageComponent : Price
    {
        public int ComponentId { get; set; }
    }
}
