/*
 * The account side of a folio context, holding only the account type.
 */
using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.ViewModels.Models
{
    public class AccountContext
    {
        public AccountType AccountType { get; set; }
    }
}
