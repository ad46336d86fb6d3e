// Stand-in for BestHTTP (HTTPRequest, HTTPMethods, AddHeader, RawData, Send): a replacement handing on to System.Net.Http, only to hosts mapped here.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using StandIn;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods { Get, Head, Post, Put, Delete, Patch }

    /// <summary>
    /// Send prints the request and sends it in the background (fire and forget) when StandIn.Net.Resolve maps its host;
    /// otherwise it prints that the host is unreachable and sends nothing.
    /// </summary>
    public class HTTPRequest
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        public Uri Uri { get; private set; }
        public HTTPMethods MethodType { get; private set; }
        public byte[] RawData { get; set; }

        public HTTPRequest(Uri uri, HTTPMethods methodType)
        {
            Uri = uri;
            MethodType = methodType;
        }

        public void AddHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public HTTPRequest Send()
        {
            string line = MethodType.ToString().ToUpperInvariant() + " " + Uri;
            Uri target = Net.Resolve(Uri);
            if (target == null)
            {
                Report.Service("http", line + ": unreachable");
                return this;
            }
            Report.Service("http", line + " (" + (RawData == null ? 0 : RawData.Length) + " bytes)");
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), target);
            message.Headers.Host = Uri.Authority;
            if (RawData != null)
            {
                message.Content = new ByteArrayContent(RawData);
            }
            foreach (KeyValuePair<string, string> h in headers)
            {
                if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null)
                {
                    message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            Task.Run(async () =>
            {
                try
                {
                    // The response is disposed unread. The real BestHTTP keeps it as the request's
                    // Response, sets its State and calls the request's callback; this stub does
                    // none of these.
                    using (HttpResponseMessage response = await client.SendAsync(message))
                    {
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("HTTPRequest to " + Uri + " failed: " + e.Message);
                }
                finally
                {
                    message.Dispose();
                }
            });
            return this;
        }
    }
}
