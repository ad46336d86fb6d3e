// Stand-in for the Unity engine's WWW and WWWForm: real HTTP through System.Net.Http, only to the local addresses StandIn.Net.Resolve maps; other hosts answer with an error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        /// <summary>The fields, URL-encoded as a browser sends a form.</summary>
        public byte[] data
        {
            get
            {
                return Encoding.UTF8.GetBytes(string.Join("&",
                    fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
            }
        }

        internal string Describe()
        {
            return string.Join("&", fields.Select(f => f.Key + "=" + f.Value));
        }
    }

    /// <summary>
    /// A GET (url only) or a form POST. A coroutine yielding it waits until it is done. A host
    /// that is not mapped here answers at once with error "Cannot resolve destination host";
    /// a status other than 2xx gives error "&lt;code&gt; &lt;reason&gt;". Never throws.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        volatile bool done;
        byte[] body = new byte[0];
        string failure;

        public string url { get; private set; }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            string method = form == null ? "GET" : "POST";
            StandIn.Report.Service("http", method + " " + url + (form == null ? "" : " " + form.Describe()));

            Uri target = null;
            Uri asked;
            if (Uri.TryCreate(url, UriKind.Absolute, out asked))
            {
                target = StandIn.Net.Resolve(asked);
            }
            if (target == null)
            {
                Finish(null, asked == null ? "Malformed URL" : "Cannot resolve destination host");
                return;
            }

            var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, target);
            request.Headers.Host = asked.Authority;
            if (form != null)
            {
                request.Content = new ByteArrayContent(form.data);
                request.Content.Headers.ContentType =
                    new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
            }
            Task.Run(() => Send(request));
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(request))
                {
                    byte[] content = await response.Content.ReadAsByteArrayAsync();
                    Finish(content, response.IsSuccessStatusCode
                        ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                Finish(null, e is TaskCanceledException ? "Request timeout" : e.Message);
            }
        }

        void Finish(byte[] content, string error)
        {
            body = content ?? new byte[0];
            failure = error;
            done = true;
        }

        public bool isDone { get { return done; } }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done ? body : new byte[0]; } }
        public string text { get { return done ? Encoding.UTF8.GetString(body) : string.Empty; } }

        public override bool keepWaiting { get { return !done; } }

        public void Dispose() { }
    }
}
