/*
 * Declares Rule, a class whose only member is an empty constructor.
 */
namespace zenraLix.innUtilsV2
{
    public class Rule
    {
        public Rule()
        {
            
        }
    }
}
