// Stand-in for UnityEngine.WWW: an HTTP GET run in the background with System.Net.Http; a coroutine that yields it
// waits until the answer (or the error) has arrived.
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> request;

        public WWW(string url) { request = client.GetByteArrayAsync(url); }

        public bool isDone => request.IsCompleted;
        public override bool keepWaiting => !isDone;
        public string error => request.IsFaulted ? request.Exception.GetBaseException().Message : request.IsCanceled ? "cancelled" : null;

        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                if (request.IsCompletedSuccessfully) tex.LoadImage(request.Result);
                return tex;
            }
        }
    }
}
