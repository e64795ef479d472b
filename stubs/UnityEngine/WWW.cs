// Stand-in for UnityEngine.WWW: a real HTTP GET in the background; a coroutine that yields it
// resumes when it is done. UNITY_WWW_HOST ([scheme://]host[:port]) points every request's host (and,
// when named, its scheme) at another machine, so a run can serve the game's remote files from this one.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> request;

        public WWW(string url)
        {
            string host = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
            if (!string.IsNullOrEmpty(host))
            {
                var uri = new Uri(url);
                url = (host.Contains("://") ? host.TrimEnd('/') : uri.Scheme + "://" + host) + uri.PathAndQuery;
            }
            request = client.GetStringAsync(url);
        }

        // Asked once a frame: while the download is under way a frame lasts its real time, as on a
        // device, so a quick answer (or failure) arrives on the next frame whatever the machine's load.
        public bool isDone
        {
            get
            {
                try
                {
                    request.Wait(1000 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30));
                }
                catch (AggregateException)
                {
                }
                return request.IsCompleted;
            }
        }

        public string text
        {
            get { return request.IsCompletedSuccessfully ? request.Result : ""; }
        }

        public string error
        {
            get
            {
                if (!request.IsCompleted)
                {
                    return null;
                }
                return request.IsCompletedSuccessfully ? null : request.Exception?.GetBaseException().Message ?? "cancelled";
            }
        }

        // Nothing native is held here; the game disposes a WWW when done, as Unity's asks.
        public void Dispose()
        {
        }
    }
}
