/*
 * Plays a minimal HTTP/1.1 server on a free loopback port, handling one connection at a time on a
 * background thread. For each connection it reads the request line, the headers and a
 * Content-Length body, then answers with Answer(body) as JSON and Connection: close. Only then is
 * the Request queued. A CONNECT request gets a 200, after which the stream is wrapped in TLS using
 * a certificate made once with openssl and the inner request is read. Tests read Requests directly
 * or through Next, which waits up to 10 seconds.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace MIMETIA.SerialTool.Tests
{
    /// <summary>
    /// A local HTTP listener playing the platform (or a proxy in front of it): it records each
    /// request and answers the JResult JSON that Answer gives for its body. A CONNECT (https
    /// through the proxy) it ends itself, with a self-signed Certificate for that host.
    /// </summary>
    public class TestPlatform : IDisposable
    {
        public class Request
        {
            /// <summary>
            /// Holds the host:port from a CONNECT line, and stays null for plain requests.
            /// </summary>
            public string Tunnel;
            public string Target;
            /// <summary>
            /// Header names match case-insensitively, and a repeated header keeps its last value.
            /// </summary>
            public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public string Body;
        }

        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        /// <summary>
        /// A request is added only after its answer has been written.
        /// </summary>
        public BlockingCollection<Request> Requests = new BlockingCollection<Request>();

        public X509Certificate2 Certificate;

        /// <summary>
        /// The default answer echoes the body with double quotes turned into apostrophes, which
        /// keeps the JSON valid.
        /// </summary>
        public Func<string, string> Answer = body => "{\"successful\":true,\"message\":\"got " + body.Replace("\"", "'") + "\"}";

        public TestPlatform()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public Request Next()
        {
            Request request;
            // Throws TimeoutException when nothing arrives within 10 seconds.
            Assert(Requests.TryTake(out request, 10000), "no request reached the platform");
            return request;
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition) throw new TimeoutException(message);
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                // Dispose stops the listener, which makes the blocked accept throw and ends this
                // thread.
                try { client = listener.AcceptTcpClient(); }
                catch { return; }
                using (client)
                {
                    Stream stream = client.GetStream();
                    var request = new Request();
                    string line = ReadLine(stream);
                    if (line.StartsWith("CONNECT "))
                    {
                        request.Tunnel = line.Split(' ')[1];
                        // The CONNECT request's headers are skipped up to the blank line.
                        while (ReadLine(stream) != "") { }
                        Write(stream, "HTTP/1.1 200 Connection established\r\n\r\n");
                        // The certificate is made for the first tunnelled host and reused for
                        // every later tunnel.
                        if (Certificate == null)
                            Certificate = CertificateFor(request.Tunnel.Split(':')[0]);
                        var tls = new SslStream(stream);
                        tls.AuthenticateAsServer(Certificate);
                        stream = tls;
                        // The real request line is read from inside the tunnel.
                        line = ReadLine(stream);
                    }
                    request.Target = line.Split(' ')[1];
                    while ((line = ReadLine(stream)) != "")
                    {
                        // Each header line is split at its first colon, with the value trimmed.
                        int colon = line.IndexOf(':');
                        request.Headers[line.Substring(0, colon)] = line.Substring(colon + 1).Trim();
                    }
                    if (request.Headers.ContainsKey("Expect"))
                        Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                    string length;
                    // Without Content-Length the body is empty.
                    var body = new byte[request.Headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
                    // A single Read may return fewer bytes than asked, so the loop continues until
                    // the body is full.
                    for (int read = 0; read < body.Length; )
                        read += stream.Read(body, read, body.Length - read);
                    request.Body = Encoding.UTF8.GetString(body);
                    byte[] answer = Encoding.UTF8.GetBytes(Answer(request.Body));
                    // Content-Length counts the answer's UTF-8 bytes. Connection: close matches
                    // the one request read per connection.
                    Write(stream, "HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nConnection: close\r\nContent-Length: " + answer.Length + "\r\n\r\n");
                    stream.Write(answer, 0, answer.Length);
                    Requests.Add(request);
                }
            }
        }

        /// <summary>
        /// Runs openssl twice under a temporary GUID path. The first run makes a key and a
        /// self-signed certificate whose CN is the host. The second packs them into a PKCS#12 file
        /// with an empty password.
        /// </summary>
        private static X509Certificate2 CertificateFor(string host)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            foreach (string arguments in new[] {
                "req -x509 -newkey rsa:2048 -nodes -days 2 -subj /CN=" + host + " -keyout " + path + ".key -out " + path + ".pem",
                "pkcs12 -export -in " + path + ".pem -inkey " + path + ".key -out " + path + ".pfx -passout pass: -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1" })
                Process.Start(new ProcessStartInfo("openssl", arguments) { UseShellExecute = false, RedirectStandardError = true }).WaitForExit();
            // The empty password matches the "pass:" given to openssl.
            return new X509Certificate2(path + ".pfx", "");
        }

        private static string ReadLine(Stream stream)
        {
            var line = new List<byte>();
            int b;
            // Stops at LF or at the end of the stream, so a closed connection yields an empty line
            // and ends the header loop.
            while ((b = stream.ReadByte()) != '\n' && b != -1)
                line.Add((byte)b);
            // The CR of a CRLF ending is trimmed off.
            return Encoding.UTF8.GetString(line.ToArray()).TrimEnd('\r');
        }

        private static void Write(Stream stream, string text)
        {
            // Status lines and headers are written as ASCII.
            byte[] data = Encoding.ASCII.GetBytes(text);
            stream.Write(data, 0, data.Length);
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
