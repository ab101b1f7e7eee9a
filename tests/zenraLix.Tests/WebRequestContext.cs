using System;
using System.IO;
using System.Web;
using System.Web.SessionState;

namespace zenraLix.Tests
{
    /// <summary>
    /// Gives a test the request the web host would: a page path and a session. Under Mono a
    /// hand-made context breaks appSettings reads while it is set, so a test sets it only around
    /// the calls that need it and clears it after.
    /// </summary>
    internal sealed class WebRequestContext : IDisposable
    {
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
