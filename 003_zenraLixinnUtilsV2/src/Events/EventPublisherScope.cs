using zenraLix.Events;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace zenraLix.innUtilsV2.Events
{
	/// <summary>
	/// Encapsulates IServiceScope scope and IZenraLixEventPublisher instance with scope lifetime.
	/// </summary>
	public sealed class EventPublisherScope : IDisposable
	{
		private readonly IServiceScope _scope;
		/// <summary>
		/// Shared by every scope in the process; it stays null until Initialize runs.
		/// </summary>
		private static IServiceProvider _publisherServiceProvider;

		private EventPublisherScope()
		{
			// Guards against BeginScope being used before Initialize.
			var serviceProvider = _publisherServiceProvider ?? throw new InvalidOperationException($"{nameof(EventPublisherScope)} class is not initialized");
			_scope = serviceProvider.CreateScope();
		}

		/// <summary>
		/// Initializes EventPublisherScope class with publisher configuration settings. Must be called once before calling BeginScope method 
		/// </summary>
		/// <exception cref="InvalidOperationException">Thrown when called more than once.</exception>
		public static void Initialize(ZenraLixEventPublisherSettings settings)
		{
			// This check is not synchronized, so two threads calling Initialize at once can both
			// pass it.
			if (_publisherServiceProvider != null)
			{
				throw new InvalidOperationException($"{nameof(EventPublisherScope)} has already been initialized");
			}

			_publisherServiceProvider = new ServiceCollection().AddZenraLixEventPublisher(settings).BuildServiceProvider();
		}

		/// <summary>
		/// Starts new scope. Underlying IServiceScope instance is created
		/// </summary>
		public static EventPublisherScope BeginScope()
		{
			return new EventPublisherScope();
		}

		/// <summary>
		/// Gets IZenraLixEventPublisher instance with current scope lifetime
		/// </summary>
		public IZenraLixEventPublisher GetEventPublisher()
		{
			return _scope.ServiceProvider.GetRequiredService<IZenraLixEventPublisher>();
		}

		public void Dispose()
		{
			// Disposing the scope also disposes the scoped publisher and loggers it resolved, so
			// the publisher must not be used after this.
			_scope.Dispose();
		}
	}
}
