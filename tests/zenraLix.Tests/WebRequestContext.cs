using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.SessionState;

namespace zenraLix.Tests
{
    /// <summary>
    /// Gives a test the request the web host would: a page path and a session, with the test
    /// project's App.config appSettings readable while it is set.
    /// </summary>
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
