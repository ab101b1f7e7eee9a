/*
 * Registers what the shared event publisher needs in a service collection: NLog-based logging, a
 * plain HTTP context accessor, and MassTransit. The MassTransit configuration is not read from
 * files. It is built in memory from ZenraLixEventPublisherSettings, using colon-separated keys
 * that form nested configuration sections.
 */
using zenraLix.MassTransit;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using NLog.Extensions.Logging;
using System.Collections.Generic;

namespace zenraLix.innUtilsV2.Events
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddZenraLixEventPublisher(this IServiceCollection services,
            ZenraLixEventPublisherSettings settings)
        {
            // Scoped, so each service scope builds its own NLogLoggerFactory with scopes enabled.
            services.AddScoped<ILoggerFactory>(provider => new NLogLoggerFactory(new NLogProviderOptions
            {
                IncludeScopes = true
            }));
            // A singleton whose HttpContext stays null unless something assigns it.
            services.AddSingleton<IHttpContextAccessor, StubHttpContextAccessor>();
            services.AddScoped(typeof(ILogger<>), typeof(NLogLoggerAdapter<>));

            var massTransitConfiguration = BuildConfiguration(settings);
            services.AddSqsMassTransitWithZenraLixEvents(massTransitConfiguration);

            return services;
        }

        private static IConfiguration BuildConfiguration(ZenraLixEventPublisherSettings settings)
        {
            var massTransitConfigSettings = new Dictionary<string, string>();
            // A key such as MassTransitConfig:Aws:Region is read as section MassTransitConfig,
            // subsection Aws, value Region. Dictionary.Add throws if the same key is added twice.
            massTransitConfigSettings.Add("MassTransitConfig:Aws:Region", settings.AWSRegion);
            massTransitConfigSettings.Add("MassTransitConfig:Aws:Scope", settings.MassTransitScope);
            massTransitConfigSettings.Add("MassTransitConfig:Aws:AccessKey", settings.AWSAccessKey);
            massTransitConfigSettings.Add("MassTransitConfig:Aws:SecretKey", settings.AWSSecretKey);
            massTransitConfigSettings.Add("MassTransitConfig:Aws:Suffix", settings.MassTransitTopicSuffix);
            massTransitConfigSettings.Add("MassTransitConfig:DisablePublishValidation", "true");
            var massTransitConfiguration = new ConfigurationBuilder()
                .AddInMemoryCollection(massTransitConfigSettings)
                .Build();
            return massTransitConfiguration;
        }
    }
}
