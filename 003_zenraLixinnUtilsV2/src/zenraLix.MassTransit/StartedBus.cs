using MassTransit;

namespace zenraLix.MassTransit
{
	/// <summary>
	/// Starts the bus when the first publisher is resolved: no host starts it in a web application.
	/// </summary>
	internal class StartedBus
	{
		public StartedBus(IBusControl busControl)
		{
			busControl.Start();
		}
	}
}
