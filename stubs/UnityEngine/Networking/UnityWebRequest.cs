// Stand-in for UnityEngine.Networking's UnityWebRequest: a real HTTP request through HttpClient; SendWebRequest returns an
// operation that is done when the response (or the failure) has arrived.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        private readonly string url;
        private readonly string method;
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private CancellationTokenSource cancel;
        private bool aborted;
        private string failure;
        private bool networkFailed;
        private long responseCode;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            UnityWebRequest request = new UnityWebRequest(uri, "GET");
            request.downloadHandler = new DownloadHandlerBuffer();
            return request;
        }

        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        // Seconds; 0 means no limit.
        public int timeout { get; set; }

        public bool isNetworkError
        {
            get { return networkFailed; }
        }

        public bool isHttpError
        {
            get { return !networkFailed && responseCode >= 400; }
        }

        // Null when the request succeeded.
        public string error
        {
            get { return failure; }
        }

        public void SetRequestHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>
        /// Each call here builds and sends a fresh request, even when this one was already sent;
        /// Unity throws InvalidOperationException when a request is sent a second time.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null && uploadHandler.body != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.body);
            }
            foreach (KeyValuePair<string, string> header in headers)
            {
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                {
                    message.Content.Headers.Remove(header.Key);
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            CancellationToken token = cancel.Token;
            DownloadHandler download = downloadHandler;
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await client.SendAsync(message, token))
                    {
                        byte[] body = await response.Content.ReadAsByteArrayAsync(token);
                        responseCode = (long)response.StatusCode;
                        if (download != null)
                        {
                            download.received = body;
                        }
                        if (responseCode >= 400)
                        {
                            failure = "HTTP/" + response.Version + " " + responseCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    networkFailed = true;
                    failure = aborted ? "Request aborted" : "Request timeout";
                }
                catch (Exception e)
                {
                    networkFailed = true;
                    failure = (e.InnerException ?? e).Message;
                }
                finally
                {
                    message.Dispose();
                }
                // The results above are written before the operation reads as done on the game's thread.
                Thread.MemoryBarrier();
                operation.Finish();
            });
            return operation;
        }

        // Aborts a request that is still running.
        public void Dispose()
        {
            if (cancel != null)
            {
                aborted = true;
                cancel.Cancel();
            }
        }
    }
}
