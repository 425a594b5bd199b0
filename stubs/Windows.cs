// Stand-ins for the Windows Runtime members that the task and WPseven.cs call, and for
// Microsoft.QueryStringDotNET. HttpClient posts to STUBS_HTTP_BASE.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Web;

namespace Windows.ApplicationModel.Background
{
    public interface IBackgroundTask
    {
        void Run(IBackgroundTaskInstance taskInstance);
    }

    public interface IBackgroundTaskInstance
    {
        object TriggerDetails { get; }
        BackgroundTaskDeferral GetDeferral();
    }

    public sealed class BackgroundTaskDeferral
    {
        private readonly TaskCompletionSource completed = new();
        public Task Completed => completed.Task;
        public void Complete() => completed.TrySetResult();
    }

    public sealed class BackgroundTaskInstance(object triggerDetails) : IBackgroundTaskInstance
    {
        private readonly BackgroundTaskDeferral deferral = new();
        public object TriggerDetails => triggerDetails;
        public BackgroundTaskDeferral GetDeferral() => deferral;

        public Task RunAsync(IBackgroundTask task)
        {
            task.Run(this);
            return deferral.Completed;
        }
    }
}

namespace Windows.UI.Notifications
{
    public sealed record ToastNotificationActionTriggerDetail(string Argument, Dictionary<string, object> UserInput);
}

namespace Windows.Storage
{
    public sealed class ApplicationData
    {
        public static ApplicationData Current { get; } = new();
        public ApplicationDataContainer LocalSettings { get; } = new();
    }

    public sealed class ApplicationDataContainer
    {
        /// <summary>
        /// Values is an in-memory dictionary here, so settings last only as long as the process,
        /// unlike Windows local settings, which persist on disk.
        /// </summary>
        public Dictionary<string, object> Values { get; } = new();
    }
}

namespace Windows.System.Profile
{
    public static class AnalyticsInfo
    {
        /// <summary>
        /// This stub always reports Windows.Desktop, whereas Windows reports the family of the
        /// device it runs on.
        /// </summary>
        public static AnalyticsVersionInfo VersionInfo { get; } = new("Windows.Desktop");
    }

    public sealed record AnalyticsVersionInfo(string DeviceFamily);
}

namespace Windows.Web.Http
{
    public enum HttpStatusCode { Ok = 200, NotModified = 304 }

    public sealed record HttpResponseMessage(HttpStatusCode StatusCode, string Content) : IDisposable { public void Dispose() { } }

    public sealed class HttpFormUrlEncodedContent(IEnumerable<KeyValuePair<string, string>> content)
        : global::System.Net.Http.FormUrlEncodedContent(content);

    public sealed class HttpClient : IDisposable
    {
        public void Dispose() { }
        private static readonly global::System.Net.Http.HttpClient http = new();
        /// <summary>
        /// The filter and its cache settings are ignored here, unlike Windows, where they govern
        /// caching.
        /// </summary>
        public HttpClient(Filters.HttpBaseProtocolFilter filter) { }

        public async Task<HttpResponseMessage> PostAsync(Uri uri, HttpFormUrlEncodedContent content)
        {
            var host = new Uri(Environment.GetEnvironmentVariable("STUBS_HTTP_BASE") ?? "http://localhost:5080/");
            // Unlike Windows, which posts to the given URI, this keeps only its path and query and
            // sends them to the STUBS_HTTP_BASE host.
            using var response = await http.PostAsync(new Uri(host, uri.PathAndQuery), content);
            return new HttpResponseMessage((HttpStatusCode)response.StatusCode, await response.Content.ReadAsStringAsync());
        }
    }
}

namespace Windows.Web.Http.Filters
{
    public enum HttpCacheReadBehavior { MostRecent }
    public enum HttpCacheWriteBehavior { NoCache }

    public sealed class HttpCacheControl
    {
        public HttpCacheReadBehavior ReadBehavior { get; set; }
        public HttpCacheWriteBehavior WriteBehavior { get; set; }
    }

    public sealed class HttpBaseProtocolFilter : IDisposable
    {
        public void Dispose() { }
        public HttpCacheControl CacheControl { get; } = new();
    }
}

namespace Microsoft.QueryStringDotNET
{
    public sealed class QueryString(NameValueCollection values)
    {
        public static QueryString Parse(string query) => new(HttpUtility.ParseQueryString(query));
        public string this[string name] => values[name];
    }
}
