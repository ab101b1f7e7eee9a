using System.Threading.Tasks;

namespace zenraLix.Events
{
	/// <summary>
	/// Publishes events to the subscribers of their type.
	/// </summary>
	public interface IZenraLixEventPublisher
	{
		Task PublishEventAsync(IEvent @event);
	}
}
