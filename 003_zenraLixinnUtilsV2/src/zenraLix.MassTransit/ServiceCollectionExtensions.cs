// Stand-in for the Amazon SQS transport: the product sends these events to AWS SQS/SNS through
// MassTransit's Amazon SQS transport, which no registry serves and these machines cannot reach.
// MassTransit's in-memory transport takes its place, so events reach only the consumers on the same
// bus in this process. Scope and Suffix still name the topics (in-memory exchanges); Region,
// AccessKey and SecretKey address the AWS account and have no in-memory counterpart.
using MassTransit;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using zenraLix.Events;

namespace zenraLix.MassTransit
{
	public static class ServiceCollectionExtensions
	{
		/// <summary>
		/// Registers the bus from the MassTransitConfig section and a scoped IZenraLixEventPublisher
		/// that publishes through it.
		/// </summary>
		public static IServiceCollection AddSqsMassTransitWithZenraLixEvents(this IServiceCollection services,
			IConfiguration configuration)
		{
			var awsConfiguration = configuration.GetSection("MassTransitConfig:Aws");
			services.AddMassTransit(bus => bus.UsingInMemory((context, transport) =>
			{
				transport.MessageTopology.SetEntityNameFormatter(new TopicNameFormatter(
					transport.MessageTopology.EntityNameFormatter, awsConfiguration["Scope"], awsConfiguration["Suffix"]));
				transport.ConfigureEndpoints(context);
			}));
			services.AddSingleton<StartedBus>();
			services.AddScoped<IZenraLixEventPublisher, ZenraLixEventPublisher>();
			return services;
		}
	}
}
