// Stand-in for Unity's WWW and WWWForm: real HTTP GET for loopback hosts, registered stand-in hosts (which send a Date header, as servers do), every other host fails.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Fields are taken and not kept: nothing here sends a form.
    public class WWWForm
    {
        public void AddField(string fieldName, string value) { }
        public void AddBinaryData(string fieldName, byte[] contents) { }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        static readonly Dictionary<string, Func<string, byte[]>> hosts = new Dictionary<string, Func<string, byte[]>>(StringComparer.OrdinalIgnoreCase);

        volatile bool done;
        string failure;
        byte[] body = new byte[0];
        Dictionary<string, string> headers = new Dictionary<string, string>();

        public static void RegisterHost(string host, Func<string, byte[]> answer) { hosts[host] = answer; }

        /// <summary>
        /// A registered host or a refused URL finishes inside the constructor, so isDone is true at
        /// once, where Unity's WWW finishes in the background.
        /// </summary>
        public WWW(string url)
        {
            Uri uri;
            Func<string, byte[]> answer;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https")) Finish("Could not resolve host");
            else if (hosts.TryGetValue(uri.Host, out answer)) { body = answer(url); headers["DATE"] = DateTime.UtcNow.ToString("r"); Finish(body == null ? "404 Not Found" : null); }
            else if (!uri.IsLoopback) Finish("Could not resolve host");
            else Task.Run(() => Fetch(uri));
        }

        async Task Fetch(Uri uri)
        {
            try
            {
                using (var response = await client.GetAsync(uri))
                {
                    body = await response.Content.ReadAsByteArrayAsync();
                    var found = new Dictionary<string, string> { { "STATUS", "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase } };
                    foreach (var h in response.Headers.Concat(response.Content.Headers)) found[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    headers = found;
                    Finish(response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e) { Finish(e.Message); }
        }

        void Finish(string error) { failure = error; if (body == null) body = new byte[0]; done = true; }

        public bool isDone { get { return done; } }
        public string error { get { return done ? failure : null; } }
        public Dictionary<string, string> responseHeaders { get { return done ? headers : new Dictionary<string, string>(); } }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        /// <summary>
        /// This is private and there is no text here; Unity's WWW exposes both bytes and text.
        /// </summary>
        byte[] bytes { get { return done ? body : new byte[0]; } }
    }
}
