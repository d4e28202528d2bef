// Leaderboard server stand-in: a plain in-memory replacement for the game's server, on 127.0.0.1 only.
// The scripts' own URLs reach it through the http_proxy setting, so every host name lands here.
//   /board/userManager.php?action=authenticate&fbid=F[&format=2]  registers or finds F: UID~n, or JSON
//   /board/leaderboard.php?action=submit&id=n&name=N&score=S       keeps the player's total score
//   /board/leaderboard.php?action=top                               the top ten, one name~score a line
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class LeaderboardServer
{
    static TcpListener listener;
    static readonly Dictionary<string, int> users = new Dictionary<string, int>();
    static readonly Dictionary<string, KeyValuePair<string, int>> scores = new Dictionary<string, KeyValuePair<string, int>>();

    // Starts once a process; returns the port it listens on.
    public static int Start()
    {
        lock (users)
        {
            if (listener == null)
            {
                listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                new Thread(serve) { IsBackground = true }.Start();
            }
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }
    }

    static void serve()
    {
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                try { handle(client.GetStream()); } catch (IOException) { }
            }
        }
    }

    static void handle(Stream stream)
    {
        StreamReader reader = new StreamReader(stream, Encoding.ASCII);
        string[] request = (reader.ReadLine() ?? "").Split(' ');
        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
        bool found = request.Length > 1;
        string body = "";
        if (found)
        {
            Uri uri = new Uri(new Uri("http://localhost"), request[1]);
            body = answer(uri.AbsolutePath, query(uri.Query));
            found = body != null;
        }
        byte[] content = Encoding.UTF8.GetBytes(body ?? "not found");
        string head = "HTTP/1.1 " + (found ? "200 OK" : "404 Not Found") + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
            + content.Length + "\r\nConnection: close\r\n\r\n";
        byte[] h = Encoding.ASCII.GetBytes(head);
        stream.Write(h, 0, h.Length);
        stream.Write(content, 0, content.Length);
    }

    static Dictionary<string, string> query(string q)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        foreach (string pair in q.TrimStart('?').Split('&'))
        {
            string[] kv = pair.Split('=', 2);
            if (kv.Length == 2) values[kv[0]] = Uri.UnescapeDataString(kv[1].Replace('+', ' '));
        }
        return values;
    }

    public static string answer(string path, Dictionary<string, string> q)
    {
        string action;
        q.TryGetValue("action", out action);
        lock (users)
        {
            if (path.EndsWith("/userManager.php") && action == "authenticate" && q.ContainsKey("fbid"))
            {
                int uid;
                if (!users.TryGetValue(q["fbid"], out uid)) users[q["fbid"]] = uid = users.Count + 1;
                string format;
                return q.TryGetValue("format", out format) && format == "2" ? "{\"userdata\":{\"UID\":\"" + uid + "\"}}" : "UID~" + uid;
            }
            if (path.EndsWith("/leaderboard.php") && action == "submit" && q.ContainsKey("id") && q.ContainsKey("name") && q.ContainsKey("score"))
            {
                int score;
                if (!int.TryParse(q["score"], out score)) return null;
                scores[q["id"]] = new KeyValuePair<string, int>(q["name"], score);
                return "OK";
            }
            if (path.EndsWith("/leaderboard.php") && action == "top")
                return string.Join("\n", scores.Values.OrderByDescending(s => s.Value).Take(10).Select(s => s.Key + "~" + s.Value));
        }
        return null;
    }
}
