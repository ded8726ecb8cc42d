// Stand-in for the Unity engine: UnityEngine.Networking (UnityWebRequest over HttpClient, its handlers).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Unity's class also has error and result and implements IDisposable; this stub has none of
    /// them, so a failed request shows only as responseCode 0.
    /// </summary>
    public class UnityWebRequest
    {
        public const string kHttpVerbPOST = "POST";

        static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> m_RequestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> m_ResponseHeaders;

        public UnityWebRequest(string url)
        {
            this.url = url;
            method = "GET";
        }

        public string url { get; set; }

        public string method { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        /// <summary>
        /// Seconds; 0 waits as long as it takes.
        /// </summary>
        public int timeout { get; set; }

        /// <summary>
        /// The HTTP status code; 0 while waiting or when no response came.
        /// </summary>
        public long responseCode { get; private set; }

        /// <summary>
        /// Any name and value are stored at any time here, whereas Unity rejects some system header
        /// names and throws once the request has been sent.
        /// </summary>
        public void SetRequestHeader(string name, string value)
        {
            m_RequestHeaders[name] = value;
        }

        /// <summary>
        /// Null when the response has no such header (or there was no response).
        /// </summary>
        public string GetResponseHeader(string name)
        {
            string value;
            if (m_ResponseHeaders != null && m_ResponseHeaders.TryGetValue(name, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Starts the request on a background task; the operation's isDone turns true when the
        /// response (or the failure) is in.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Each call here starts a new send with a new operation, whereas Unity throws
            // InvalidOperationException when a request is sent a second time.
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();
            HttpRequestMessage request = BuildRequest();
            int seconds = timeout;
            Task.Run(() => Send(request, seconds, operation));
            return operation;
        }

        HttpRequestMessage BuildRequest()
        {
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null) {
                request.Content = new ByteArrayContent(uploadHandler.m_Data ?? new byte[0]);
                if (!string.IsNullOrEmpty(uploadHandler.contentType))
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
            }

            foreach (KeyValuePair<string, string> header in m_RequestHeaders) {
                if (request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    continue;
                if (request.Content == null)
                    request.Content = new ByteArrayContent(new byte[0]);
                request.Content.Headers.Remove(header.Key);
                request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            return request;
        }

        async Task Send(HttpRequestMessage request, int seconds, UnityWebRequestAsyncOperation operation)
        {
            try {
                using (CancellationTokenSource cancel = seconds > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(seconds)) : new CancellationTokenSource())
                using (HttpResponseMessage response = await s_Client.SendAsync(request, cancel.Token)) {
                    byte[] body = await response.Content.ReadAsByteArrayAsync();

                    Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
                        headers[header.Key] = string.Join(", ", header.Value);
                    foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
                        headers[header.Key] = string.Join(", ", header.Value);

                    if (downloadHandler != null)
                        downloadHandler.m_Data = body;
                    m_ResponseHeaders = headers;
                    responseCode = (long)response.StatusCode;
                }
            } catch (Exception) {
                // No connection, a timeout or a broken response: responseCode stays 0.
            } finally {
                request.Dispose();
                operation.MarkDone();
            }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation()
        {
        }
    }

    public class DownloadHandler
    {
        internal byte[] m_Data;

        internal DownloadHandler()
        {
        }

        /// <summary>
        /// The body's bytes; null until a response came.
        /// </summary>
        public byte[] data
        {
            get { return m_Data; }
        }

        /// <summary>
        /// The body as UTF-8 text; "" until a response came.
        /// </summary>
        public string text
        {
            // The text is always decoded as UTF-8, whereas Unity takes the charset from the
            // response's Content-Type header when it names one.
            get { return m_Data == null ? "" : Encoding.UTF8.GetString(m_Data); }
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public DownloadHandlerBuffer()
        {
        }
    }

    public class UploadHandler
    {
        internal byte[] m_Data;

        internal UploadHandler()
        {
        }

        public string contentType { get; set; }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            m_Data = data;
        }
    }
}
