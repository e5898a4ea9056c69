/*
 * Tests the add-in's update check against a small HTTP server process that returns a fixed version
 * string. StartUpdateServer launches it under mono and points the global WebRequest proxy at it,
 * and Offers runs a version check with that server. Because the proxy is a static setting, each
 * check depends on the server started just before it.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace SwAddin3Dwox.Tests
{
    public class VersionCheckTests
    {
        /// <summary>
        /// Starts the update server stand-in answering text, and points the add-in's web requests at it
        /// as http_proxy does.
        /// </summary>
        static Process StartUpdateServer(string text)
        {
            // Binding to port 0 makes the OS pick a free port. The listener is stopped right away
            // so the server process can bind that same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string exe = Path.Combine(Path.GetDirectoryName(typeof(VersionCheckTests).Assembly.Location), "UpdateServer.exe");
            Process server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port + " \"" + text + "\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // The first line on standard output signals the server is ready. If it is null, the
            // process ended, so its error output becomes the exception message.
            if (server.StandardOutput.ReadLine() == null)
                throw new System.Exception(server.StandardError.ReadToEnd());
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            return server;
        }

        static bool Offers(string current, string latest)
        {
            Process server = latest == null ? null : StartUpdateServer(latest);
            // With no server, the proxy is still replaced so an earlier test's proxy is not
            // reused.
            if (server == null)
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
            try
            {
                SwAddin addin = new SwAddin();
                addin.currentVersion = current;
                return new VersionCheck(addin).checkLatestVersion();
            }
            finally
            {
                if (server != null)
                    server.Kill();
            }
        }

        [Fact]
        public void LoadingOffersANewerVersion()
        {
            Process server = StartUpdateServer("1.2.0");
            try
            {
                Ui.Run(() =>
                {
                    // Answering No records the confirmation prompt without accepting the update.
                    using (Dialogs d = new Dialogs { MessageAnswer = System.Windows.Forms.DialogResult.No })
                    using (new Session())
                    {
                        Assert.Equal(new[] { "Confirmation: Version 1.2.0 is available.\nUpdate Now?" }, d.Messages);
                    }
                });
            }
            finally
            {
                server.Kill();
            }
        }

        [Fact]
        public void OffersOnlyANewerVersion()
        {
            Assert.True(Offers("1.0.0", "1.2.0"));
            // 1.10.0 must beat 1.9.0, so version parts are compared as numbers, not as text.
            Assert.True(Offers("1.9.0", "1.10.0"));
            Assert.False(Offers("1.0.0", "1.0.0"));
            Assert.False(Offers("1.2.0", "1.1.9"));
            // A two-part current version is expected not to be offered a three-part update.
            Assert.False(Offers("1.2", "1.2.1"));
        }

        [Fact]
        public void StaysSilentOnServerMarkersAndWithoutServer()
        {
            // The server's marker replies must not count as a newer version.
            Assert.False(Offers("1.0.0", "No Result"));
            Assert.False(Offers("1.0.0", "Invalid Type"));
            Assert.False(Offers("1.0.0", null));
        }
    }
}
