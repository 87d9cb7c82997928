// Stand-in for Unity's WWW and WWWForm: real HTTP for loopback hosts, registered stand-in hosts, every other host fails.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<(string name, byte[] value, string file, string mime)> fields = new List<(string, byte[], string, string)>();
        readonly string boundary = "----form" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) { fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            fields.Add((fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        bool Multipart { get { return fields.Any(f => f.file != null); } }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string> { { "Content-Type", Multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" } };
            }
        }

        public byte[] data
        {
            get
            {
                if (!Multipart)
                    return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.value)))));
                var ms = new MemoryStream();
                foreach (var f in fields)
                {
                    string head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"" + (f.file != null ? "; filename=\"" + f.file + "\"\r\nContent-Type: " + f.mime : "") + "\r\n\r\n";
                    ms.Write(Encoding.UTF8.GetBytes(head));
                    ms.Write(f.value);
                    ms.Write(Encoding.UTF8.GetBytes("\r\n"));
                }
                ms.Write(Encoding.UTF8.GetBytes("--" + boundary + "--\r\n"));
                return ms.ToArray();
            }
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        static readonly Dictionary<string, Func<string, byte[]>> hosts = new Dictionary<string, Func<string, byte[]>>(StringComparer.OrdinalIgnoreCase);

        volatile bool done;
        string failure;
        byte[] body = new byte[0];
        Dictionary<string, string> headers = new Dictionary<string, string>();

        public static void RegisterHost(string host, Func<string, byte[]> answer) { hosts[host] = answer; }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> requestHeaders)
        {
            this.url = url;
            Uri uri;
            Func<string, byte[]> answer;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https")) Finish("Could not resolve host");
            else if (hosts.TryGetValue(uri.Host, out answer)) { body = answer(url); Finish(body == null ? "404 Not Found" : null); }
            else if (!uri.IsLoopback) Finish("Could not resolve host");
            else Task.Run(() => Fetch(uri, postData, requestHeaders));
        }

        async Task Fetch(Uri uri, byte[] postData, Dictionary<string, string> requestHeaders)
        {
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                foreach (var h in requestHeaders ?? new Dictionary<string, string>())
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var response = await client.SendAsync(request))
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

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : 0f; } }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done ? body : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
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

        public void Dispose() { }
    }
}
