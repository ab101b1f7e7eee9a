using System;
using System.Configuration;
using System.Web;
using zenraLix.innUtilsV2.Events;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// The web application. Application_Start reads Web.config and sets going what the library
	/// needs: the innCenter connection string, the date format and the event publisher.
	/// </summary>
	public class Global : HttpApplication
	{
		public static string strDBinnCenter;
		public static string strDateFormat;

		protected void Application_Start(object sender, EventArgs e)
		{
			strDBinnCenter = ConfigurationManager.AppSettings["dbstring"];
			strDateFormat = ConfigurationManager.AppSettings["DateFormat"];
			EventPublisherScope.Initialize(new ZenraLixEventPublisherSettings
			{
				PublisherId = ConfigurationManager.AppSettings["PublisherId"],
				AWSRegion = ConfigurationManager.AppSettings["AWSRegion"],
				AWSAccessKey = ConfigurationManager.AppSettings["AWSAccessKey"],
				AWSSecretKey = ConfigurationManager.AppSettings["AWSSecretKey"],
				MassTransitTopicSuffix = ConfigurationManager.AppSettings["MassTransitTopicSuffix"],
				MassTransitScope = ConfigurationManager.AppSettings["MassTransitScope"]
			});
		}
	}
}
