using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MelmeBex.CommonLibrary.GeneralLibrary.Net;
using Xunit;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Tests
{
    /// <summary>An HTTP server on 127.0.0.1 and a free port that answers each request with the handler.</summary>
    internal sealed class LocalServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly string Url;
        public readonly List<string> Received = new List<string>();

        public LocalServer(Action<HttpListenerRequest, HttpListenerResponse, string> handler)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch { return; }
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    lock (Received) Received.Add(body);
                    handler(context.Request, context.Response, body);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    public class NetUtilTests
    {
        private static void Write(HttpListenerResponse response, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        [Fact]
        public void PostDataSendsTokenHeadersAndCookies()
        {
            using (var server = new LocalServer((request, response, body) =>
            {
                response.Headers.Add("Token", request.Headers["Token"] == "old" && request.Headers["SecretKey"] == "key" ? "new" : "bad");
                response.Headers.Add("SysTag", "tag2");
                response.Headers.Add("Set-Cookie", "sid=42; Path=/");
                Write(response, request.HttpMethod + ":" + body + ":" + request.Headers["Cookie"] + ":" + request.Headers["SysTag"]);
            }))
            {
                var cookies = new CookieContainer();
                var token = new SingleToken { TokenCodeName = "Token", TokenCode = "old", SysTag = "tag", SecretKey = "key" };
                Assert.Equal("POST:a=1&b=中:" + ":tag", NetUtil.PostData(server.Url, "a=1&b=中", Encoding.UTF8, ref cookies, token: token));
                Assert.Equal("new", token.TokenCode);
                Assert.Equal("tag2", token.SysTag);

                Assert.Equal("GET::sid=42:tag2", NetUtil.PostData(server.Url + "get", "", Encoding.UTF8, ref cookies, postMethod: "GET", timeOut: 5000, token: token));
            }
        }

        [Fact]
        public void PostFormUploadsTextAndFileWithProgress()
        {
            using (var server = new LocalServer((request, response, body) => Write(response, "ok")))
            {
                var util = new NetUtil();
                var progress = new List<emPostStatus>();
                util.OnUploadProcess += (status, pos, total) => progress.Add(status);
                var items = new List<FormItemModel>
                {
                    new FormItemModel { Key = "title", Value = "报告" },
                    new FormItemModel { Key = "upload", FileName = "a.txt", FileContent = new MemoryStream(Encoding.UTF8.GetBytes("file body")) }
                };
                Assert.Equal("ok", util.PostForm(server.Url, items, new CookieContainer()));

                string body = server.Received.Single();
                Assert.Contains("name=\"title\"\r\n\r\n报告", body);
                Assert.Contains("name=\"upload\"; filename=\"a.txt\"\r\nContent-Type: application/octet-stream\r\n\r\nfile body", body);
                Assert.Contains(emPostStatus.ReadFile, progress);
                Assert.Contains(emPostStatus.UploadFile, progress);
            }
        }

        [Fact]
        public void DownloadWritesTheFileAndRaisesItsEvents()
        {
            byte[] content = Enumerable.Range(0, 1500).Select(i => (byte)i).ToArray();
            using (var server = new LocalServer((request, response, body) =>
            {
                if (request.Url.AbsolutePath == "/missing")
                    response.StatusCode = 404;
                else
                    response.OutputStream.Write(content, 0, content.Length);
            }))
            {
                var util = new NetUtil();
                long received = 0;
                var downloaded = new List<DownParam>();
                var done = new ManualResetEventSlim();
                util.OnFileDownloading += (param, size) => Interlocked.Add(ref received, size);
                util.OnFileDownloaded += param => { lock (downloaded) downloaded.Add(param); done.Set(); };
                string folder = TestFiles.NewFolder();

                var direct = new DownParam { Url = server.Url + "file", Path = Path.Combine(folder, "direct.bin") };
                util.Download(direct);
                Assert.Equal(content, File.ReadAllBytes(direct.Path));
                Assert.Equal(1500, received);
                Assert.Same(direct, downloaded.Single());

                done.Reset();
                var threaded = new DownParam { Url = server.Url + "file", Path = Path.Combine(folder, "thread.bin") };
                util.DownloadFileForThread(threaded);
                Assert.True(done.Wait(10000));
                Assert.Equal(content, File.ReadAllBytes(threaded.Path));

                util.Download(new DownParam { Url = server.Url + "missing", Path = Path.Combine(folder, "missing.bin") });
                Assert.Null(Record.Exception(() => util.Download(new DownParam { Url = server.Url + "file", Path = Path.Combine(folder, "no-folder", "a.bin") })));
                Assert.Equal(2, downloaded.Count);
            }
        }

        [Fact]
        public void PingAHost()
        {
            Assert.True(NetUtil.PingIpOrDomainName("127.0.0.1"));
            Assert.False(NetUtil.PingIpOrDomainName("no-such-host.invalid"));
        }
    }
}
