// Stand-in for UnityEngine.Networking (not served here): UnityWebRequest.Get does a real HTTP GET with HttpClient.
using System;
using System.Net.Http;

namespace UnityEngine {
    public class AsyncOperation {
        public bool isDone { get; private set; }
        public event Action<AsyncOperation> completed;

        internal void Complete() {
            isDone = true;
            completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.Networking {
    public class DownloadHandler {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable {
        private static readonly HttpClient client = new HttpClient();
        private readonly Uri uri;

        public enum Result {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError
        }

        public Result result { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        private UnityWebRequest(Uri uri) {
            this.uri = uri;
        }

        public static UnityWebRequest Get(Uri uri) {
            return new UnityWebRequest(uri);
        }

        public UnityWebRequestAsyncOperation SendWebRequest() {
            var operation = new UnityWebRequestAsyncOperation { webRequest = this };
            Fetch(operation);
            return operation;
        }

        /// <summary>
        /// Fetch continues on thread-pool threads, so results are set and completed is raised off
        /// the main thread in this stub, unlike Unity, which raises completed on the main thread.
        /// </summary>
        private async void Fetch(UnityWebRequestAsyncOperation operation) {
            try {
                using (HttpResponseMessage response = await client.GetAsync(uri).ConfigureAwait(false)) {
                    downloadHandler.text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                    error = response.IsSuccessStatusCode ? null : "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            } catch (Exception e) {
                result = Result.ConnectionError;
                error = e.Message;
            }
            operation.Complete();
        }

        // The stand-in holds no native buffers to free.
        public void Dispose() {
        }
    }
}
