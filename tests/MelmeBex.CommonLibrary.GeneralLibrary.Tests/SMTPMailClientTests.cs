using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MelmeBex.CommonLibrary.GeneralLibrary.Net;
using netDumbster.smtp;
using Xunit;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Tests
{
    public class SMTPMailClientTests
    {
        private static SMTPMailClient Client(int port, Action<string> sent, Action<Exception> failed)
        {
            var client = new SMTPMailClient { SMTPServer = "127.0.0.1", Port = port };
            client.AfterSendMail += (sender, message) => sent(message);
            client.SendMailError += (sender, error) => failed(error);
            return client;
        }

        [Fact]
        public void SendMailDeliversSyncAndAsync()
        {
            using (var server = Configuration.Configure().WithAddress(IPAddress.Loopback).WithRandomPort().Build())
            {
                string result = null;
                Exception error = null;
                var done = new ManualResetEventSlim();
                var client = Client(server.Configuration.Port, m => { result = m; done.Set(); }, e => { error = e; done.Set(); });

                client.SendMail("from@example.com|Sender", new[] { "to@example.com|Receiver", "plain@example.com" }, "Hello 主题", "Body", false);
                Assert.Null(error);
                Assert.Equal("CZ", result);
                SmtpMessage mail = server.ReceivedEmail.Single();
                Assert.Equal("Hello 主题", mail.Subject);
                Assert.Equal(new[] { "to@example.com", "plain@example.com" }, mail.ToAddresses.Select(a => a.Address).ToArray());

                result = null;
                var bothSent = new CountdownEvent(2);
                client.AfterSendMail += (sender, message) => bothSent.Signal();
                client.SendMail("from@example.com", new[] { "to@example.com" }, "Async", "Body", true);
                client.SendMail("from@example.com", new[] { "to@example.com" }, "Async again", "Body", true);
                Assert.True(bothSent.Wait(10000));
                Assert.Equal("CZ", result);
                Assert.Equal(3, server.ReceivedEmailCount);
            }
        }

        [Fact]
        public void SendMailToAClosedPortRaisesSendMailError()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Exception error = null;
            bool sent = false;
            Client(port, m => sent = true, e => error = e).SendMail("from@example.com", new[] { "to@example.com" }, "S", "B", false);
            Assert.NotNull(error);
            Assert.False(sent);
        }
    }
}
