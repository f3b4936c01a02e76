/*
 * Two ways of turning logged exceptions into actions. UnhandledExceptionSender is a logger that
 * raises an event for any log entry that carries an exception, whatever its level.
 * UnhandledExceptionProvider creates one UnhandledExceptionLogger per category. That logger posts
 * Critical entries that carry an exception to the API's ServerError/AddWebError endpoint, using a
 * new HttpClient built from the configured API URL.
 */
using GaldeZa.Dto;
using GaldeZa.Models;
using System.Text;
using System.Web;

namespace GaldeZa.Services
{
    public class UnhandledExceptionSender : ILogger, IUnhandledExceptionSender
    {
        /// <summary>
        /// Subscribers receive the exception object itself; the message and formatter are not used.
        /// </summary>
        public event EventHandler<Exception> UnhandledExceptionThrown;

        IDisposable ILogger.BeginScope<TState>(TState state)
        {
            // No scope support; callers get null back.
            return null;
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            // Every level is enabled, so filtering happens in Log, which ignores only entries
            // without an exception.
            return true;
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (exception != null)
            {
                // With no subscribers the null-conditional makes this a no-op.
                UnhandledExceptionThrown?.Invoke(this, exception);
            }
        }
    }

    public class UnhandledExceptionProvider : ILoggerProvider
    {
        private UnhandledExceptionSender unhandledExceptionSender;
        private IAppSettingsService _appSettingsService;

        public UnhandledExceptionProvider(UnhandledExceptionSender unhandledExceptionSender, IAppSettingsService appSettingsService)
        {
            this.unhandledExceptionSender = unhandledExceptionSender;
            this._appSettingsService = appSettingsService;
        }

        /// <summary>
        /// A new logger is created for each category name, and all of them share the same settings
        /// service.
        /// </summary>
        public ILogger CreateLogger(string categoryName)
        {
            return new UnhandledExceptionLogger(categoryName, this.unhandledExceptionSender, this._appSettingsService);
        }

        public void Dispose()
        {
            // Nothing to release; Dispose(bool) is empty.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public class UnhandledExceptionLogger : ILogger
        {
            private readonly string categoryName;
            private readonly IAppSettingsService appSettingsService;

            public UnhandledExceptionLogger(string categoryName, UnhandledExceptionSender unhandledExceptionSender, IAppSettingsService appSettingsService)
            {
                this.categoryName = categoryName;
                this.appSettingsService = appSettingsService;
            }

            public bool IsEnabled(LogLevel logLevel)
            {
                return true;
            }

            IDisposable ILogger.BeginScope<TState>(TState state)
            {
                return new NoopDisposable();
            }

            /// <summary>
            /// async void, so the logging call returns before the post completes, and the caller
            /// cannot await or observe its outcome.
            /// </summary>
            public async void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                //On log seulement les erreurs critiques
                if (logLevel != LogLevel.Critical)
                {
                    // Error, Warning and lower levels are dropped; only Critical entries go
                    // further.
                    return;
                }

                if (exception == null)
                {
                    return;
                }

                // Any exception here, such as an invalid ApiUrl or a network error, is swallowed
                // so that logging never throws back into the caller.
                try
                {
                    //On appel l'api comme un client http classique sans passer pas le Application.api qui peut etre plante a ce moment
                    using (var httpClient = new HttpClient())
                    {
                        // ApiUrl must be an absolute URI; otherwise the Uri constructor throws and
                        // the catch below ends the attempt.
                        httpClient.BaseAddress = new Uri(appSettingsService.Application.ApiUrl);

                        var Url = "ServerError/AddWebError";
                        // The message also goes in the query string, URL-encoded, e.g. "Bad id"
                        // becomes "Bad+id".
                        Url = Url + "?serverErrorNom=" + HttpUtility.UrlEncode(exception.Message);

                        // Name/value pairs sent as the JSON body; empty values are skipped, except
                        // eventId.
                        var valuesCollection = new List<GenericStringItem>();

                        if (string.IsNullOrEmpty(this.categoryName) == false)
                        {
                            valuesCollection.Add(new GenericStringItem("categoryName", this.categoryName));
                        }

                        // Always added, even when the id is 0.
                        valuesCollection.Add(new GenericStringItem("eventId", eventId.Id.ToString()));

                        if (string.IsNullOrEmpty(eventId.Name) == false)
                        {
                            valuesCollection.Add(new GenericStringItem("eventName", eventId.Name));
                        }

                        if (string.IsNullOrEmpty(exception.Message) == false)
                        {
                            valuesCollection.Add(new GenericStringItem("Message", exception.Message));
                        }

                        if (string.IsNullOrEmpty(exception.Source) == false)
                        {
                            valuesCollection.Add(new GenericStringItem("Source", exception.Source));
                        }

                        if (string.IsNullOrEmpty(exception.StackTrace) == false)
                        {
                            valuesCollection.Add(new GenericStringItem("StackTrace", exception.StackTrace));
                        }

                        using (var stringContent = new StringContent(GaldeZa.Helpers.SerializationTextJsonHelper.Serialize(valuesCollection), Encoding.UTF8, "application/json"))
                        {
                            // The relative Url is resolved against BaseAddress.
                            var response = await httpClient.PostAsync(Url, stringContent);
                        }
                    }
                }
                catch
                {

                }
            }

            /// <summary>
            /// Returned by BeginScope so callers can dispose the scope without a null check.
            /// </summary>
            private class NoopDisposable : IDisposable
            {
                public void Dispose()
                {
                    Dispose(true);
                    GC.SuppressFinalize(this);
                }

                protected virtual void Dispose(bool disposing)
                {
                }
            }
        }
    }
}
