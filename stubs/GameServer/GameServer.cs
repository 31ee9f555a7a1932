// Stand-in for the game's server: charities from charities.json with the server's time, event entry
// and each user's kart stats, on localhost at the port of the KART_SERVER_PORT setting (default 5080).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

public class GameServer
{
    readonly HttpListener listener = new HttpListener();
    readonly JArray charities;
    readonly ConcurrentDictionary<string, string> stats = new ConcurrentDictionary<string, string>();

    public GameServer(int port, string dataFile)
    {
        charities = JArray.Parse(File.ReadAllText(dataFile));
        listener.Prefixes.Add("http://localhost:" + port + "/");
        listener.Start();
        listener.BeginGetContext(Serve, null);
    }

    public void Stop() { listener.Close(); }

    static void Main()
    {
        int port = int.Parse(Environment.GetEnvironmentVariable("KART_SERVER_PORT") ?? "5080");
        new GameServer(port, Path.Combine(AppContext.BaseDirectory, "charities.json"));
        Console.WriteLine("Game server stand-in on http://localhost:" + port + "/");
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }

    void Serve(IAsyncResult result)
    {
        HttpListenerContext context;
        try { context = listener.EndGetContext(result); }
        catch (Exception) { return; }
        listener.BeginGetContext(Serve, null);
        var request = context.Request;
        string body = new StreamReader(request.InputStream).ReadToEnd();
        string[] path = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
        int status = 200;
        string answer = "{\"ok\":true}";
        if (path[0] == "charities")
            answer = new JObject { ["time"] = DateTime.UtcNow, ["charities"] = charities }.ToString();
        else if (path[0] == "events" && path.Length == 3 && path[2] == "join" && request.HttpMethod == "POST")
            status = charities.SelectTokens("$..events[*]._id").Any(id => (string)id == path[1]) ? 200 : 404;
        else if (path[0] == "stats" && path.Length == 2 && request.HttpMethod == "POST")
            stats[path[1]] = body;
        else if (path[0] == "stats" && path.Length == 2)
            status = stats.TryGetValue(path[1], out answer) ? 200 : 404;
        else if (path[0] != "")
            status = 404;
        if (status != 200) answer = "{\"error\":\"not found\"}";
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
