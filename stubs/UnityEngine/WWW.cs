// Stand-in for Unity's UnityEngine.WWW and WWWForm (the engine cannot run here): real HTTP through
// HttpClient (file:// reads the file), done synchronously.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// A request finished in its constructor: GET, or POST of a form. A coroutine yielding it
    /// resumes on the next frame.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false });
        Texture2D loadedTexture;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                    return;
                }
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null)
                {
                    request.Content = new ByteArrayContent(form.data);
                    request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(form.headers["Content-Type"]);
                }
                using (HttpResponseMessage response = client.Send(request))
                using (var body = new MemoryStream())
                {
                    response.Content.ReadAsStream().CopyTo(body);
                    bytes = body.ToArray();
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string url { get; }

        /// <summary>Null on success.</summary>
        public string error { get; }

        public byte[] bytes { get; } = new byte[0];

        public string text => Encoding.UTF8.GetString(bytes);

        /// <summary>A placeholder named after the url when bytes arrived (images are not decoded).</summary>
        public Texture2D texture => error == null && bytes.Length > 0 ? loadedTexture ??= new Texture2D { name = url } : null;

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }

    /// <summary>Form fields sent url-encoded.</summary>
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value))));

        public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
    }
}
