/*
 * Names the kind of folio change a FolioOperation reports; only Created exists.
 */
namespace zenraLix.Events.Folio
{
	public enum OperationType
	{
		Created
	}
}
