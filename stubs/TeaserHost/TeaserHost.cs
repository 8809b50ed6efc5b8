// Stand-in for the game maker's teaser host (www.teaser-host.example) behind "more apps": a static file
// server on 127.0.0.1 serving the files of this folder by URL path (appPromotion/...), host name ignored,
// 404 for a missing file. The game keeps its own addresses; a run reaches this server as its HTTP proxy
// (http_proxy=http://127.0.0.1:<port>, set before the first WWW), so requests come with absolute URIs.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

public static class TeaserHost
{
    public static readonly string root = folder();
    static TcpListener listener;

    static string folder([CallerFilePath] string file = "") { return Path.GetDirectoryName(file); }

    /// <summary>Starts serving on the given loopback port (0: a free one); returns the port.</summary>
    public static int start(int port = 0)
    {
        stop();
        TcpListener l = new TcpListener(IPAddress.Loopback, port);
        l.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        l.Start();
        listener = l;
        Task.Run(() => accept(l));
        return ((IPEndPoint)l.LocalEndpoint).Port;
    }

    public static void stop()
    {
        if (listener != null) listener.Stop();
        listener = null;
    }

    static async Task accept(TcpListener l)
    {
        try { while (true) { TcpClient c = await l.AcceptTcpClientAsync(); _ = Task.Run(() => serve(c)); } }
        catch (Exception) { } // stopped
    }

    // One request per connection: "GET http://host/path HTTP/1.1" (or "GET /path"), headers, no body.
    static void serve(TcpClient client)
    {
        try
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                string file = null;
                try { file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(new Uri(new Uri("http://host/"), request[1]).AbsolutePath).TrimStart('/'))); }
                catch (Exception) { }
                bool found = file != null && file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file);
                byte[] body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("not found");
                string type = !found ? "text/plain" : file.EndsWith(".png") ? "image/png" : file.EndsWith(".html") ? "text/html" : "text/xml";
                byte[] head = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") +
                    "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }
        catch (Exception) { } // the client went away
    }
}
