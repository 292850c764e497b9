// Stand-in for the Unity engine (not the engine): UnityWebRequest does a real HTTP GET.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Task task;
        public bool isDone { get { return task.IsCompleted; } }
        // The frame that waits on the operation lasts until it is done.
        internal void Wait() { task.Wait(TimeSpan.FromSeconds(30)); }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest
    {
        /// <summary>
        /// Requests fail as a network error once 20 seconds pass, unlike Unity, whose
        /// UnityWebRequest has no timeout unless one is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        string url;
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return new UnityWebRequestAsyncOperation { task = Task.Run(Send) };
        }

        async Task Send()
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(url);
                downloadHandler.text = await response.Content.ReadAsStringAsync();
                isHttpError = (int)response.StatusCode >= 400;
                if (isHttpError) error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
        }
    }
}
