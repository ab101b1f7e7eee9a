using zenraLix.Folio.ViewModels.Enums;

namespace zenraLix.Folio.ViewModels.Models
{
    /// <summary>
    /// What the folio builder builds for: the entity, the kind of build and the reservation or
    /// account whose taxes apply.
    /// </summary>
    public class FolioContext
    {
        public int PropertyId { get; set; }
        public FolioEntityType FolioEntityType { get; set; }
        public LedgerAccountType LedgerAccountType { get; set; }
        public FolioItemBuildType FolioItemBuildType { get; set; }
        public ReservationContext Reservation { get; set; }
        public AccountContext Account { get; set; }
    }
}
