using System.Threading.Tasks;
using MassTransit;
using zenraLix.Events;

namespace zenraLix.MassTransit
{
	/// <summary>
	/// Publishes each event under its own type, so consumers of that type receive it.
	/// </summary>
	internal class ZenraLixEventPublisher : IZenraLixEventPublisher
	{
		private readonly IPublishEndpoint _publishEndpoint;

		public ZenraLixEventPublisher(StartedBus startedBus, IPublishEndpoint publishEndpoint)
		{
			_publishEndpoint = publishEndpoint;
		}

		public Task PublishEventAsync(IEvent @event)
		{
			return _publishEndpoint.Publish(@event, @event.GetType());
		}
	}
}
