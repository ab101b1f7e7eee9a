/*
 * A rule given by name and type name, with an optional integer value.
 */
namespace zenraLix.Rates.ViewModels.Models.Pricing
{
    public class Rule
    {
        public string Name { get; set; }

        public string TypeName { get; set; }

        public int? Value { get; set; }
    }
}
