// Stand-in for the game's web backend and the FCM send endpoint (servers that can't be had here): one loopback HTTP listener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;
using UnityEngine;

/// <summary>
/// Listens on 127.0.0.1 and records each request in <see cref="Requests"/> (and through
/// Engine.Record). Form posts are answered "success" (or "fail" while <see cref="FailNext"/> is
/// above 0), the FCM path with FCM's JSON reply. Stopped and cleared on Engine.Resetting.
/// </summary>
public static class WebBackend
{
    public class Request
    {
        public string Method;
        public string Path;
        public Dictionary<string, string> Form = new Dictionary<string, string>();
        public string Body;
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
    }

    public const string FcmPath = "/fcm/send";

    public static readonly List<Request> Requests = new List<Request>();

    /// <summary>
    /// Stand-in setting: this many of the next answers say "fail" (FCM: a failed result).
    /// </summary>
    public static int FailNext;

    static HttpListener listener;
    static string baseUrl;
    static bool fcmRedirected;

    static WebBackend()
    {
        Engine.Resetting += Stop;
    }

    /// <summary>
    /// Starts the listener on a free loopback port (once) and returns its base URL, ending in "/".
    /// </summary>
    public static string Start()
    {
        if (listener == null)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            baseUrl = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            listener.BeginGetContext(OnContext, listener);
        }
        return baseUrl;
    }

    public static void Stop()
    {
        if (listener != null)
        {
            listener.Close();
            listener = null;
        }
        lock (Requests)
            Requests.Clear();
        FailNext = 0;
    }

    /// <summary>
    /// Sends WebRequest.Create("https://fcm.googleapis.com/...") to this listener (starting it if needed).
    /// </summary>
    public static void RedirectFcm()
    {
        if (!fcmRedirected)
            fcmRedirected = WebRequest.RegisterPrefix("https://fcm.googleapis.com/", new FcmRedirect());
    }

    class FcmRedirect : IWebRequestCreate
    {
        public WebRequest Create(Uri uri)
        {
#pragma warning disable SYSLIB0014
            WebRequest request = WebRequest.Create(Start() + uri.PathAndQuery.TrimStart('/'));
#pragma warning restore SYSLIB0014
            request.Proxy = null;
            return request;
        }
    }

    static void OnContext(IAsyncResult result)
    {
        HttpListener owner = (HttpListener)result.AsyncState;
        HttpListenerContext context;
        try
        {
            context = owner.EndGetContext(result);
            owner.BeginGetContext(OnContext, owner);
        }
        catch (Exception)
        {
            return; // the listener was stopped
        }
        Answer(context);
    }

    static void Answer(HttpListenerContext context)
    {
        HttpListenerRequest http = context.Request;
        Request request = new Request { Method = http.HttpMethod, Path = http.Url.AbsolutePath };
        foreach (string name in http.Headers.AllKeys)
            request.Headers[name] = http.Headers[name];
        using (StreamReader reader = new StreamReader(http.InputStream, Encoding.UTF8))
            request.Body = reader.ReadToEnd();
        if ((http.ContentType ?? "").StartsWith("application/x-www-form-urlencoded"))
        {
            var fields = HttpUtility.ParseQueryString(request.Body);
            foreach (string name in fields.AllKeys)
                request.Form[name] = fields[name];
        }

        bool fail;
        lock (Requests)
        {
            Requests.Add(request);
            fail = FailNext > 0;
            if (fail)
                FailNext--;
        }
        string details = request.Form.Count > 0 ? string.Join("&", request.Form.Select(field => field.Key + "=" + field.Value)) : request.Body;
        Engine.Record("HTTP " + request.Method + " " + request.Path + " " + details);

        string reply = request.Path == FcmPath
            ? (fail ? "{\"success\":0,\"failure\":1,\"results\":[{\"error\":\"NotRegistered\"}]}"
                    : "{\"multicast_id\":" + Requests.Count + ",\"success\":1,\"failure\":0,\"results\":[{\"message_id\":\"0:" + Requests.Count + "\"}]}")
            : (fail ? "fail" : "success");
        byte[] bytes = Encoding.UTF8.GetBytes(reply);
        context.Response.ContentType = request.Path == FcmPath ? "application/json" : "text/plain";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
