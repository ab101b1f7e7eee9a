/*
 * Flat data holder for one folio item, combining ledger, room, reference, amount and gift
 * certificate fields.
 */
using System;

namespace zenraLix.innUtilsV2.DTO
{
    public class FolioItemDTO
    {
        public int    ItemID { get; set; }
        public DateTime DateEffective { get; set; }
        public string LedgerAccountChoosen { get; set; }
        public int    LedgerAccountID { get; set; }
        public string DisplayCaption { get; set; }
        public int    RoomId { get; set; }
        public string RoomNumber { get; set; }
        public int    ReferenceID { get; set; }
        public int    ReferenceTypeId { get; set; }
        public double Amount { get; set; }
        public string TransactionStatus { get; set; }
        /// <summary>
        /// This is an int here, unlike the FolioEntityType enum in FolioBuilderRequest, so values
        /// must be cast when moving between the two types.
        /// </summary>
        public int FolioEntityType { get; set; }
        public bool IsTaxable { get; set; }
        public int LedgerType { get; set; }
        public int RtComponentQuantity { get; set; }
        public int GiftCertificateNo { get; set; }
        public int IssuedBy { get; set; }
        public string IssuedTo { get; set; }
    }
} 
