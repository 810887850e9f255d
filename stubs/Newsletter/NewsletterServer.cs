// Stand-in for the newsletter sign-up server that Torvotor.Newsletter.Mail posts to.
// A small HTTP/1.1 server on 127.0.0.1 only. Mail.IP stays as it is: the program reaches this
// server through a proxy setting (http_proxy=http://127.0.0.1:PORT, or WebRequest.DefaultWebProxy
// in a test), so request lines may carry the absolute URL. POST /newsletter/facebook-sign with the
// form email=...&name=... is kept (a line "email<TAB>name" appended to a file), printed and answered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Binding happens in the constructor, so Port is known before Start launches the background accept
/// thread. Each connection then gets its own thread, which reads the header block and answers
/// Expect: 100-continue. It then reads exactly Content-Length body bytes and checks the path (404),
/// then the method (405), then the email (400). One lock serializes sign-ups from concurrent
/// connections, so SignUps and the file keep the same order. Dispose stops the listener, which
/// makes the blocked accept throw and end its loop. A bad Content-Length, an overlong line or an
/// early close drops the connection unanswered.
/// </summary>
public class NewsletterServer : IDisposable
{
    private const string SignPath = "/newsletter/facebook-sign";
    private readonly TcpListener listener;
    private readonly string signUpsFile;
    private readonly List<string> signUps = new List<string>();
    private volatile bool stopped;

    /// <summary>Binds 127.0.0.1:port at once (0 picks a free port); Start begins serving.</summary>
    public NewsletterServer(int port, string signUpsFile)
    {
        this.signUpsFile = signUpsFile;
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    public int Port { get; }

    /// <summary>The e-mail addresses signed up so far through this server, in order.</summary>
    public IReadOnlyList<string> SignUps { get { lock (signUps) return signUps.ToArray(); } }

    public void Start()
    {
        new Thread(AcceptLoop) { IsBackground = true, Name = "Newsletter accept" }.Start();
    }

    public void Dispose()
    {
        stopped = true;
        listener.Stop();
    }

    private void AcceptLoop()
    {
        while (!stopped)
        {
            TcpClient client;
            try { client = listener.AcceptTcpClient(); }
            catch (Exception) { return; } // listener stopped
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    private void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                string[] request = ReadLine(stream).Split(' ');
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (string line = ReadLine(stream); line.Length > 0; line = ReadLine(stream))
                {
                    int colon = line.IndexOf(':');
                    if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
                if (request.Length < 3) { Answer(stream, 400, "Bad Request", "Bad request line"); return; }
                if (headers.TryGetValue("Expect", out string expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                    Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                int length = headers.TryGetValue("Content-Length", out string cl) ? int.Parse(cl) : 0;
                byte[] body = new byte[length];
                for (int read = 0, n; read < length; read += n)
                    if ((n = stream.Read(body, read, length - read)) == 0) throw new EndOfStreamException();

                string path = request[1];
                if (!path.StartsWith("/")) path = Uri.TryCreate(path, UriKind.Absolute, out Uri uri) ? uri.AbsolutePath : "";
                if (path.IndexOf('?') >= 0) path = path.Substring(0, path.IndexOf('?'));
                if (path != SignPath) { Answer(stream, 404, "Not Found", "Not found: " + path); return; }
                if (request[0] != "POST") { Answer(stream, 405, "Method Not Allowed", "Use POST"); return; }

                Dictionary<string, string> form = ParseForm(Encoding.UTF8.GetString(body));
                form.TryGetValue("email", out string email);
                form.TryGetValue("name", out string name);
                if (string.IsNullOrEmpty(email)) { Answer(stream, 400, "Bad Request", "No email given"); return; }
                lock (signUps)
                {
                    signUps.Add(email);
                    File.AppendAllText(signUpsFile, email + "\t" + name + "\n");
                }
                Console.WriteLine("Sign-up: " + email + " (" + name + ")");
                Answer(stream, 200, "OK", "OK: " + email + " signed up");
            }
            catch (Exception e) when (e is IOException || e is FormatException || e is OverflowException)
            {
                // a broken or malformed request: the connection is dropped
            }
        }
    }

    private static Dictionary<string, string> ParseForm(string body)
    {
        var form = new Dictionary<string, string>();
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
        return form;
    }

    private static string ReadLine(Stream stream)
    {
        var bytes = new List<byte>();
        for (int b = stream.ReadByte(); b != '\n'; b = stream.ReadByte())
        {
            if (b < 0) throw new EndOfStreamException();
            if (bytes.Count > 8192) throw new IOException("Line too long");
            bytes.Add((byte)b);
        }
        return Encoding.ASCII.GetString(bytes.ToArray()).TrimEnd('\r');
    }

    private static void Answer(Stream stream, int code, string reason, string text)
    {
        byte[] body = Encoding.UTF8.GetBytes(text);
        Write(stream, "HTTP/1.1 " + code + " " + reason + "\r\nContent-Type: text/plain; charset=utf-8\r\n" +
            "Content-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
        stream.Write(body, 0, body.Length);
    }

    private static void Write(Stream stream, string text) => stream.Write(Encoding.ASCII.GetBytes(text));

    /// <summary>dotnet run --project stubs/Newsletter -- PORT [FILE]; runs until Ctrl+C or end of input.</summary>
    public static void Main(string[] args)
    {
        if (args.Length < 1 || !int.TryParse(args[0], out int port))
        {
            Console.Error.WriteLine("Usage: Newsletter PORT [FILE]   (FILE defaults to signups.txt)");
            Environment.ExitCode = 2;
            return;
        }
        string file = args.Length > 1 ? args[1] : "signups.txt";
        var done = new ManualResetEventSlim();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
        using (var server = new NewsletterServer(port, file))
        {
            server.Start();
            Console.WriteLine("Newsletter stand-in on http://127.0.0.1:" + server.Port + "/ (sign-ups to " + Path.GetFullPath(file) + ")");
            new Thread(() => { while (Console.In.ReadLine() != null) { } done.Set(); }) { IsBackground = true }.Start();
            done.Wait();
        }
    }
}
