// Stand-in for Unity's legacy download class (UnityEngine.WWW): a real HTTP GET through HttpClient, which
// honours http_proxy/HTTP_PROXY/no_proxy (loopback targets too, unless no_proxy lists them). Runs off the
// frame loop; coroutines can `yield return` it until it has finished.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        byte[] data = new byte[0];
        string err;
        volatile bool done;

        public WWW(string url) { this.url = url; Task.Run(() => Fetch(url)); }

        async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage r = await client.GetAsync(url))
                {
                    data = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e) { err = e.Message; }
            done = true;
        }

        public string url { get; }
        public override bool keepWaiting => !done;
        public string error => done ? err : null;
        public byte[] bytes => done ? data : new byte[0];
        public string text => done ? Encoding.UTF8.GetString(data).TrimStart('\uFEFF') : "";
        public Texture2D texture
        {
            get { Texture2D t = new Texture2D(8, 8); t.LoadImage(bytes); return t; }
        }
    }
}
