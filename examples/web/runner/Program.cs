using System;
using System.IO;
using System.Web;
using System.Web.Configuration;
using System.Web.Hosting;

namespace zenraLix.Examples.Web
{
    /// <summary>
    /// Runs the example web application in this process and prints what one page request writes.
    /// Debian's XSP does not start under Mono 6.8, so ASP.NET is hosted here directly.
    /// Usage: mono examples/web/bin/ExampleRunner.exe [page] [query]
    /// </summary>
    public class Program : MarshalByRefObject
    {
        public static int Main(string[] args)
        {
            string site = Path.GetDirectoryName(Path.GetDirectoryName(typeof(Program).Assembly.Location));
            var host = (Program)ApplicationHost.CreateApplicationHost(typeof(Program), "/", site);
            Console.WriteLine(host.Run(args.Length > 0 ? args[0] : "Default.aspx", args.Length > 1 ? args[1] : string.Empty));
            return 0;
        }

        /// <summary>Runs in the application's domain, with the PPAY stand-in started where Web.config points the gateway.</summary>
        public string Run(string page, string query)
        {
            var output = new StringWriter();
            using (new PPayGateway.PPayGatewayServer(WebConfigurationManager.AppSettings["PPayURL"]))
            {
                HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, query, output));
            }
            return output.ToString();
        }
    }
}
