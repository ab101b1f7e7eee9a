/*
 * Minimal IHttpContextAccessor whose HttpContext is a settable property that is null until
 * assigned.
 */
using Microsoft.AspNetCore.Http;

namespace zenraLix.innUtilsV2.Events
{
	internal class StubHttpContextAccessor : IHttpContextAccessor
	{
		public HttpContext HttpContext { get; set; }
	}
}
