/*
 * Publisher settings; every value except PublisherId is copied into the in-memory MassTransit
 * configuration.
 */
namespace zenraLix.innUtilsV2.Events
{
	public class ZenraLixEventPublisherSettings
	{
		public string PublisherId { get; set; }
		public string AWSRegion { get; set; }
		public string AWSAccessKey { get; set; }
		public string AWSSecretKey { get; set; }
		public string MassTransitTopicSuffix { get; set; }
		public string MassTransitScope { get; set; }
	}
}
