// Stand-in for the cross-promotion server: an HttpListener on 127.0.0.1 that answers the config POST from a JSON file and serves the images it names.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

internal static class PromotionServer
{
    /// <summary>
    /// The LoadingOnce prefab points PromotionManager.serverUrl at this port.
    /// </summary>
    internal const int Port = 47318;

    static HttpListener listener;

    static string DataFolder
    {
        get { return Path.Combine(Path.GetDirectoryName(typeof(PromotionServer).Assembly.Location), "PromotionServer"); }
    }

    internal static void Start()
    {
        if (listener != null)
        {
            return;
        }
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
        listener.Start();
        listener.BeginGetContext(OnRequest, listener);
    }

    internal static void Stop()
    {
        if (listener != null)
        {
            listener.Close();
            listener = null;
        }
    }

    static void OnRequest(IAsyncResult result)
    {
        HttpListener current = (HttpListener)result.AsyncState;
        HttpListenerContext context;
        try
        {
            context = current.EndGetContext(result);
            current.BeginGetContext(OnRequest, current);
        }
        catch (Exception)
        {
            return;
        }
        try
        {
            Answer(context);
        }
        catch (Exception e)
        {
            context.Response.StatusCode = 500;
            Write(context.Response, Encoding.UTF8.GetBytes(e.Message));
        }
    }

    /// <summary>
    /// POST .../promotionconfig answers the config, or an empty item list when the asking version
    /// is already current; GET /files/NAME serves a file. Image links in the config are made
    /// absolute to this server.
    /// </summary>
    static void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        if (context.Request.HttpMethod == "POST" && path.EndsWith("/promotionconfig"))
        {
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            int asked = JsonNode.Parse(body)["version"].GetValue<int>();
            JsonNode config = JsonNode.Parse(File.ReadAllText(Path.Combine(DataFolder, "config.json")));
            string root = "http://127.0.0.1:" + Port;
            if (asked >= config["version"].GetValue<int>())
            {
                config["itemlist"] = new JsonArray();
            }
            foreach (JsonNode item in config["itemlist"].AsArray())
            {
                item["iconurl"] = root + item["iconurl"].GetValue<string>();
                item["promotionimageurl"] = root + item["promotionimageurl"].GetValue<string>();
            }
            Write(context.Response, Encoding.UTF8.GetBytes(config.ToJsonString()));
            return;
        }
        string file = Path.Combine(DataFolder, "files", Path.GetFileName(path));
        if (context.Request.HttpMethod == "GET" && path.StartsWith("/files/") && File.Exists(file))
        {
            Write(context.Response, File.ReadAllBytes(file));
            return;
        }
        context.Response.StatusCode = 404;
        Write(context.Response, new byte[0]);
    }

    static void Write(HttpListenerResponse response, byte[] body)
    {
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }
}
