namespace zenraLix.Events
{
	/// <summary>
	/// An event sent through IZenraLixEventPublisher; the sender stamps its publisher id on it.
	/// </summary>
	public interface IEvent
	{
		string PublisherId { get; set; }
	}
}
