/*
 * Exposes a non-generic logger from the injected factory as ILogger<T>, forwarding every call to
 * it unchanged.
 */
using System;
using Microsoft.Extensions.Logging;

namespace zenraLix.innUtilsV2
{
    public class NLogLoggerAdapter<T> : ILogger<T>
    {
        private readonly ILogger _adaptedLogger;

        public NLogLoggerAdapter(ILoggerFactory loggerFactory)
        {
            // typeof(T).Name omits the namespace, so for DocumentQueries the logger category is
            // "DocumentQueries".
            _adaptedLogger = loggerFactory.CreateLogger(typeof(T).Name);
        }

        public IDisposable BeginScope<TState>(TState state)
        {
            return _adaptedLogger.BeginScope<TState>(state);
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            return _adaptedLogger.IsEnabled(logLevel);
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            _adaptedLogger.Log<TState>(logLevel, eventId, state, exception, formatter);
        }
    }
}
