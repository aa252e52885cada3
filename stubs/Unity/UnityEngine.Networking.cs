// Stand-in for Unity's UnityWebRequest (namespace UnityEngine.Networking): a real HTTP GET. The
// setting API_HOST (such as http://127.0.0.1:5080) replaces the scheme, host and port of every
// request, keeping path and query. A refused connection sets isNetworkError, a status of 400 or more
// isHttpError.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation
    {
    }

    public class DownloadHandler
    {
        public string text = "";
    }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private string url;
        public bool isNetworkError;
        public bool isHttpError;
        public string error;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        // The reply is in when this returns, so the coroutine that yields it resumes the next frame.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Uri uri = new Uri(url);
            string host = Environment.GetEnvironmentVariable("API_HOST");
            if (!string.IsNullOrEmpty(host))
                uri = new Uri(new Uri(host), uri.PathAndQuery);
            try
            {
                using HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, uri));
                downloadHandler.text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                isHttpError = (int)response.StatusCode >= 400;
                if (isHttpError)
                    error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (HttpRequestException e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose()
        {
        }
    }
}
