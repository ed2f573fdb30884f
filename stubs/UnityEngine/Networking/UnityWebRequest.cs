// Stands in for the Unity engine: UnityWebRequest, a real HTTP request sent with HttpClient in the background.
// Send gives an operation that is done once the answer (or the error) is in; the game's frames see it through isDone.
// Cookies are not kept: a request carries the Cookie header the caller sets.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false }) { Timeout = Timeout.InfiniteTimeSpan };

        private readonly List<KeyValuePair<string, string>> requestHeaders = new List<KeyValuePair<string, string>>();
        private readonly Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly CancellationTokenSource abort = new CancellationTokenSource();
        private UnityWebRequestAsyncOperation operation;
        private string errorValue;
        private bool aborted;

        public string url { get; set; }

        public string method { get; set; } = kHttpVerbGET;

        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        // Seconds to wait for the answer; 0 waits as long as it takes.
        public int timeout { get; set; }

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public static UnityWebRequest Get(string uri)
        {
            UnityWebRequest request = new UnityWebRequest(uri);
            request.downloadHandler = new DownloadHandlerBuffer();
            return request;
        }

        public static UnityWebRequest GetTexture(string uri)
        {
            UnityWebRequest request = new UnityWebRequest(uri);
            request.downloadHandler = new DownloadHandlerTexture();
            return request;
        }

        public bool isDone
        {
            get { return operation != null && operation.isDone; }
        }

        // True when the request failed to get an answer (no connection, timeout, abort); an HTTP error status is an answer.
        public bool isError
        {
            get { return isDone && errorValue != null; }
        }

        public string error
        {
            get { return isDone ? errorValue : null; }
        }

        public void SetRequestHeader(string name, string value)
        {
            requestHeaders.Add(new KeyValuePair<string, string>(name, value));
        }

        // The answer's header of that name (several values joined by ", "), or null.
        public string GetResponseHeader(string name)
        {
            if (!isDone)
            {
                return null;
            }
            string value;
            return responseHeaders.TryGetValue(name, out value) ? value : null;
        }

        public AsyncOperation Send()
        {
            if (operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            }
            operation = new UnityWebRequestAsyncOperation();
            HttpRequestMessage message;
            try
            {
                message = BuildMessage();
            }
            catch (Exception e)
            {
                errorValue = e is UriFormatException || e is InvalidOperationException ? "Cannot resolve destination host" : "Unknown Error";
                operation.SetDone();
                return operation;
            }
            Interlocked.Increment(ref inFlight);
            Task.Run(() => Run(message));
            return operation;
        }

        private HttpRequestMessage BuildMessage()
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null && uploadHandler.payload != null)
            {
                ByteArrayContent content = new ByteArrayContent(uploadHandler.payload);
                if (uploadHandler.contentType != null)
                {
                    content.Headers.ContentType = MediaTypeHeaderValue.Parse(uploadHandler.contentType);
                }
                message.Content = content;
            }
            foreach (KeyValuePair<string, string> header in requestHeaders)
            {
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                {
                    message.Content.Headers.Remove(header.Key);
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return message;
        }

        private async Task Run(HttpRequestMessage message)
        {
            using (CancellationTokenSource limit = CancellationTokenSource.CreateLinkedTokenSource(abort.Token))
            {
                if (timeout > 0)
                {
                    limit.CancelAfter(TimeSpan.FromSeconds(timeout));
                }
                try
                {
                    using (HttpResponseMessage response = await client.SendAsync(message, limit.Token).ConfigureAwait(false))
                    {
                        byte[] body = await response.Content.ReadAsByteArrayAsync(limit.Token).ConfigureAwait(false);
                        foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
                        {
                            responseHeaders[header.Key] = string.Join(", ", header.Value);
                        }
                        foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
                        {
                            responseHeaders[header.Key] = string.Join(", ", header.Value);
                        }
                        if (downloadHandler != null)
                        {
                            downloadHandler.received = body;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    errorValue = aborted ? "Request aborted" : "Request timeout";
                }
                catch (HttpRequestException)
                {
                    errorValue = "Cannot connect to destination host";
                }
                catch (Exception)
                {
                    errorValue = "Unknown Error";
                }
                finally
                {
                    message.Dispose();
                }
            }
            operation.SetDone();
            Interlocked.Decrement(ref inFlight);
        }

        private static int inFlight;

        // Frames run on simulated time, faster than a real answer comes: the frame driver waits here,
        // in real time, for the requests under way (each is bounded by its own timeout).
        internal static void WaitForRequestsInFlight()
        {
            // Unlike Unity, where frames go on while a request is under way, this loop holds the
            // calling thread until every request sent by any instance has run to its end, checking
            // every millisecond.
            while (Volatile.Read(ref inFlight) > 0)
            {
                Thread.Sleep(1);
            }
        }

        // Aborts the request if it is still under way.
        public void Dispose()
        {
            if (operation != null && !operation.isDone)
            {
                aborted = true;
                abort.Cancel();
            }
        }
    }
}
