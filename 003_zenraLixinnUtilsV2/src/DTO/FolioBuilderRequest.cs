/*
 * Carries the inputs for building folio items for one property: the entity and ledger types, the
 * build mode, the reservation or account context, and the items themselves.
 */
using System.Collections.Generic;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.innUtilsV2.DTO
{
    public class FolioBuilderRequest
    {
        public int             PropertyId         { get; set; }
        public FolioEntityType FolioEntityType    { get; set; }
        public LedgerAccountType LedgerAccountType { get; set; }
        public FolioItemBuildType FolioItemBuildType { get; set; }
        public ReservationContext Reservation { get; set; }
        public AccountContext Account { get; set; }
        public List<FolioItem> FolioItems { get; set; }
    }
}
