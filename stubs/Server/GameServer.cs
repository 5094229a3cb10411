// Stand-in for the game's servers, on 127.0.0.1 only (a minimal HTTP/1.1 server over TcpListener):
//  - guestbook (Unity_WebRequestTest): POST / with form fields name, comment stores an entry;
//    GET /all?name=X answers X's entries, one "X: comment" a line, oldest first.
//  - stage bundles (InsDonDestroy, StageManager, UISetControl): files of the bundle folder.
//    GET .../AssetbundleVersionsText.txt answers "name/version,name/version,...": the names listed in
//    the folder's versions.txt (one "name/version" a line) in that order, then any other file of the
//    folder, by name, at version 1; only files that exist are listed. GET .../<bundle> serves the file,
//    HEAD gives its Content-Length. The last path segment names the file, so TargetServerURI may hold a path.
//  - connectivity probe: any request in proxy form for a host other than this machine
//    ("GET http://google.com/ HTTP/1.1") gets a plain 200.
//  - ranking (RankManager): POST /rank with form fields nickname, stage, score stores it;
//    GET /rank?stage=N answers that stage's stored scores, best first (ties: earliest first),
//    one "nickname,score" a line.
// Everything posted is kept in memory for the server's life. Forms are urlencoded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class GameServer
{
    TcpListener listener;
    string folder;
    readonly List<KeyValuePair<string, string>> guestbook = new List<KeyValuePair<string, string>>();
    readonly List<RankEntry> ranks = new List<RankEntry>();

    class RankEntry { public string Nickname; public int Stage; public long Score; public int Order; }

    /// <summary>The port served (the one chosen by the system when Start was given 0).</summary>
    public int Port { get; private set; }

    /// <summary>Serves on 127.0.0.1:<paramref name="port"/> (0: any free port), bundles from <paramref name="bundleFolder"/>.</summary>
    public void Start(int port, string bundleFolder)
    {
        folder = bundleFolder;
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        TcpListener l = listener;
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client;
                try { client = await l.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        });
    }

    public void Stop()
    {
        listener?.Stop();
        listener = null;
    }

    void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                Stream s = client.GetStream();
                string[] line = ReadLine(s).Split(' ');
                if (line.Length < 3) return;
                Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (string h = ReadLine(s); h.Length > 0; h = ReadLine(s))
                {
                    int c = h.IndexOf(':');
                    if (c > 0) headers[h.Substring(0, c).Trim()] = h.Substring(c + 1).Trim();
                }
                byte[] body = headers.TryGetValue("Content-Length", out string cl) && int.TryParse(cl, out int length) ? ReadExactly(s, length) : new byte[0];
                Reply r = Answer(line[0].ToUpperInvariant(), line[1], body);
                string head = "HTTP/1.1 " + r.Status + " " + (r.Status == 200 ? "OK" : r.Status == 404 ? "Not Found" : "Bad Request") + "\r\n"
                    + "Content-Type: " + r.Type + "\r\nContent-Length: " + r.Body.Length + "\r\nConnection: close\r\n\r\n";
                byte[] hb = Encoding.ASCII.GetBytes(head);
                s.Write(hb, 0, hb.Length);
                if (line[0].ToUpperInvariant() != "HEAD") s.Write(r.Body, 0, r.Body.Length);
                s.Flush();
            }
            catch (IOException) { }
            catch (SocketException) { }
        }
    }

    class Reply
    {
        public int Status = 200;
        public string Type = "text/plain; charset=utf-8";
        public byte[] Body = new byte[0];
        public static Reply Text(int status, string text) { return new Reply { Status = status, Body = Encoding.UTF8.GetBytes(text) }; }
    }

    Reply Answer(string method, string target, byte[] body)
    {
        string path = target, query = "";
        if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            Uri uri = new Uri(target);
            if (!uri.IsLoopback) return Reply.Text(200, "OK");
            path = uri.AbsolutePath;
            query = uri.Query.TrimStart('?');
        }
        else
        {
            int q = target.IndexOf('?');
            if (q >= 0) { path = target.Substring(0, q); query = target.Substring(q + 1); }
        }
        Dictionary<string, string> args = Form(query);
        bool get = method == "GET" || method == "HEAD";

        if (path == "/rank" && method == "POST") return PostRank(Form(Encoding.UTF8.GetString(body)));
        if (path == "/rank" && get) return GetRank(args);
        if (path == "/all" && get) return GetGuestbook(args);
        if (path == "/" && method == "POST") return PostGuestbook(Form(Encoding.UTF8.GetString(body)));

        string name = Uri.UnescapeDataString(path.Substring(path.LastIndexOf('/') + 1));
        if (get && name == "AssetbundleVersionsText.txt") return Reply.Text(200, VersionList());
        if (get && name.Length > 0 && BundleFiles().Contains(name))
            return new Reply { Type = "application/octet-stream", Body = File.ReadAllBytes(Path.Combine(folder, name)) };
        return Reply.Text(404, "not found");
    }

    Reply PostGuestbook(Dictionary<string, string> f)
    {
        if (!f.TryGetValue("name", out string name) || !f.TryGetValue("comment", out string comment)) return Reply.Text(400, "name and comment required");
        lock (guestbook) guestbook.Add(new KeyValuePair<string, string>(name, comment));
        return Reply.Text(200, "OK");
    }

    Reply GetGuestbook(Dictionary<string, string> args)
    {
        args.TryGetValue("name", out string name);
        StringBuilder sb = new StringBuilder();
        lock (guestbook)
            foreach (KeyValuePair<string, string> e in guestbook.Where(e => e.Key == name)) sb.Append(e.Key).Append(": ").Append(e.Value).Append('\n');
        return Reply.Text(200, sb.ToString());
    }

    Reply PostRank(Dictionary<string, string> f)
    {
        if (!f.TryGetValue("nickname", out string nick) || nick.Length == 0
            || !f.TryGetValue("stage", out string st) || !int.TryParse(st, out int stage)
            || !f.TryGetValue("score", out string sc) || !long.TryParse(sc, out long score))
            return Reply.Text(400, "nickname, stage and score required");
        lock (ranks) ranks.Add(new RankEntry { Nickname = nick, Stage = stage, Score = score, Order = ranks.Count });
        return Reply.Text(200, "OK");
    }

    Reply GetRank(Dictionary<string, string> args)
    {
        if (!args.TryGetValue("stage", out string st) || !int.TryParse(st, out int stage)) return Reply.Text(400, "stage required");
        StringBuilder sb = new StringBuilder();
        lock (ranks)
            foreach (RankEntry e in ranks.Where(e => e.Stage == stage).OrderByDescending(e => e.Score).ThenBy(e => e.Order))
                sb.Append(e.Nickname).Append(',').Append(e.Score).Append('\n');
        return Reply.Text(200, sb.ToString());
    }

    List<string> BundleFiles()
    {
        if (folder == null || !Directory.Exists(folder)) return new List<string>();
        return Directory.GetFiles(folder).Select(Path.GetFileName).Where(n => n != "versions.txt" && !n.StartsWith(".")).ToList();
    }

    string VersionList()
    {
        List<string> files = BundleFiles();
        List<string> entries = new List<string>();
        string versions = folder == null ? null : Path.Combine(folder, "versions.txt");
        if (versions != null && File.Exists(versions))
            foreach (string l in File.ReadAllLines(versions))
            {
                string[] p = l.Trim().Split('/');
                if (p.Length == 2 && files.Remove(p[0])) entries.Add(p[0] + "/" + p[1].Trim());
            }
        files.Sort(StringComparer.Ordinal);
        entries.AddRange(files.Select(n => n + "/1"));
        return string.Join(",", entries);
    }

    static Dictionary<string, string> Form(string text)
    {
        Dictionary<string, string> d = new Dictionary<string, string>();
        foreach (string pair in text.Split('&'))
        {
            if (pair.Length == 0) continue;
            int e = pair.IndexOf('=');
            string k = WebUtility.UrlDecode(e < 0 ? pair : pair.Substring(0, e));
            d[k] = e < 0 ? "" : WebUtility.UrlDecode(pair.Substring(e + 1));
        }
        return d;
    }

    static string ReadLine(Stream s)
    {
        List<byte> bytes = new List<byte>();
        for (int b = s.ReadByte(); b >= 0 && b != '\n'; b = s.ReadByte()) if (b != '\r') bytes.Add((byte)b);
        return Encoding.UTF8.GetString(bytes.ToArray());
    }

    static byte[] ReadExactly(Stream s, int count)
    {
        byte[] buffer = new byte[count];
        int read = 0;
        while (read < count)
        {
            int n = s.Read(buffer, read, count - read);
            if (n <= 0) throw new IOException("connection closed");
            read += n;
        }
        return buffer;
    }
}
