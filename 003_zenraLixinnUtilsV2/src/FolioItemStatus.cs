/*
 * Holds three date strings and a transaction status ID starting at -1.
 */
namespace zenraLix.innUtilsV2
{
	public class FolioItemStatus : innUtilBase
	{
		public string dateAudited, 
			dateStatement, 
			dateCommission;
		public int transactionStatusID = -1;
	}
}
