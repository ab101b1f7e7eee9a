/*
 * Pairs a sequence number with an availability flag.
 */
namespace zenraLix.Rates.ViewModels.Models
{
    public class RoomConfirmationViewModel
    {
        public int SequenceNumber { get; set; }

        public bool IsAvailable { get; set; }
    }
}
