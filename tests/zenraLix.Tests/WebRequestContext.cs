using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.SessionState;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: Xunit.TestFramework("zenraLix.Tests.WebTestFramework", "zenraLix.Tests")]

namespace zenraLix.Tests
{
    /// <summary>
    /// Gives a test the request the web host would: a page path and a session, with the test
    /// project's App.config appSettings readable while it is set.
    /// </summary>
    /// <summary>
    /// Starts System.Web the WebRequestContext way before any test runs, so no test that builds a
    /// page first can leave the App.config appSettings unreadable for the rest of the run.
    /// </summary>
    public sealed class WebTestFramework : XunitTestFramework
    {
        public WebTestFramework(IMessageSink messageSink) : base(messageSink)
        {
            RuntimeHelpers.RunClassConstructor(typeof(WebRequestContext).TypeHandle);
        }
    }

    internal sealed class WebRequestContext : IDisposable
    {
        /// <summary>
        /// Under Mono, starting System.Web swaps the process's configuration system for the web
        /// one, which outside a hosted application finds no appSettings (and throws while a
        /// hand-made context is set), for the rest of the process. A test run is no hosted
        /// application, so the App.config one is put back once System.Web has started.
        /// </summary>
        static WebRequestContext()
        {
            const BindingFlags hidden = BindingFlags.Static | BindingFlags.NonPublic;
            FieldInfo system = typeof(ConfigurationManager).GetField("configSystem", hidden), settings = typeof(ConfigurationSettings).GetField("config", hidden);
            object appSystem = system.GetValue(null), appSettings = settings.GetValue(null);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            RuntimeHelpers.RunClassConstructor(typeof(HttpRuntime).TypeHandle);
            system.SetValue(null, appSystem);
            settings.SetValue(null, appSettings);
        }

        public WebRequestContext(string page = "/default.aspx")
        {
            var context = new HttpContext(new HttpRequest(page, "http://localhost" + page, string.Empty), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer(Guid.NewGuid().ToString("N"),
                new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
        }

        public void Dispose()
        {
            HttpContext.Current = null;
        }
    }
}
