using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using FileExplorerService;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Send, the remote pivot and save remote: the app on the stand-in against the service
    /// hosted on loopback at a free port that the app's settings point to.
    /// </summary>
    public class PhoneRemoteTests : IDisposable
    {
        readonly string download = TestFolder.Make();
        readonly string upload = TestFolder.Make();
        readonly string url = ServiceHosting.FreeUrl();
        readonly ServiceHost host;

        public PhoneRemoteTests()
        {
            Directory.CreateDirectory(Path.Combine(upload, "docs", "deep"));
            File.WriteAllText(Path.Combine(upload, "docs", "b.txt"), "inner");
            File.WriteAllText(Path.Combine(upload, "docs", "deep", "c.txt"), "deeper");
            for (int i = 10; i < 32; i++)
            {
                File.WriteAllText(Path.Combine(upload, "f" + i + ".txt"), "file " + i);
            }
            host = ServiceHosting.Open(new FileExchangeService(download) { CurrentUploadDirectory = upload }, url);
        }

        public void Dispose()
        {
            host.Close();
        }

        PhoneSession StartPointedAtService()
        {
            var phone = PhoneDevice.Start();
            phone.Send("pivot 3");
            phone.Send("type remoteServer " + url);
            phone.Send("bar Save");
            phone.Send("pivot 4");
            return phone;
        }

        static void WaitForFile(string path, string content)
        {
            for (var start = DateTime.Now; DateTime.Now - start < TimeSpan.FromSeconds(30); Thread.Sleep(200))
            {
                if (File.Exists(path) && File.ReadAllText(path) == content)
                {
                    return;
                }
            }
            Assert.Equal(content, File.Exists(path) ? File.ReadAllText(path) : "(missing)");
        }

        static int Row(string screen, string name)
        {
            var line = screen.Replace("\r", "").Split('\n').First(l => l.EndsWith("] " + name));
            return int.Parse(line.Substring(0, line.IndexOf('.')));
        }

        [Fact]
        public void SendUploadsSelectedFilesAndFoldersInTurn()
        {
            using (var phone = StartPointedAtService())
            {
                var work = PhoneDevice.HostPath(phone.PhoneRoot, PhoneDevice.Store + "\\work");
                var data = Enumerable.Range(0, 30000).Select(i => (char)('a' + i % 26)).ToArray();
                File.WriteAllText(Path.Combine(work, "sub", "inside.txt"), "inside");
                File.WriteAllText(Path.Combine(work, "one.txt"), new string(data));
                phone.Send("pivot 1");
                phone.OpenWork();
                phone.Send("tap 1");
                phone.Send("tap 2");
                phone.Send("bar Send");
                var received = PhoneDevice.HostPath(download, PhoneDevice.Store + "\\work");
                WaitForFile(Path.Combine(received, "one.txt"), new string(data));
                WaitForFile(Path.Combine(received, "sub", "inside.txt"), "inside");
                Assert.False(File.Exists(Path.Combine(received, "two.log")));
            }
        }

        [Fact]
        public void RemotePivotListsPagesOpensFolderGoesUpAndRefreshes()
        {
            using (var phone = StartPointedAtService())
            {
                var list = phone.Send("bar Refresh");
                Assert.Contains("23. [ ] ", list);
                Assert.Contains("] f31.txt", list);
                var docs = phone.Send("doubletap " + Row(list, "docs")).Replace("\r", "");
                Assert.Contains("\\docs\n", docs);
                Assert.Contains("] deep\n", docs);
                Assert.Contains("] b.txt\n", docs);
                Assert.DoesNotContain("f10.txt", docs);
                Assert.Contains("] f10.txt", phone.Send("bar Go Back"));
                File.WriteAllText(Path.Combine(upload, "late.txt"), "late");
                Assert.Contains("24. [ ] ", phone.Send("bar Refresh"));
            }
        }

        [Fact]
        public void UnreachableServerShowsTheEndpointNotFoundRow()
        {
            using (var phone = PhoneDevice.Start())
            {
                phone.Send("pivot 3");
                phone.Send("type remoteServer " + ServiceHosting.FreeUrl());
                phone.Send("bar Save");
                phone.Send("pivot 4");
                Assert.Contains("1. [ ] SimpleServiceReader not found at given endpoint configuration.\n", phone.Send("bar Refresh").Replace("\r", ""));
            }
        }

        [Fact]
        public void SaveRemoteDownloadsFilesAndFoldersAndSkipsNamesOfDotsOnly()
        {
            File.WriteAllText(Path.Combine(upload, "..."), "dots");
            using (var phone = StartPointedAtService())
            {
                var list = phone.Send("bar Refresh");
                phone.Send("tap " + Row(list, "docs"));
                phone.Send("tap " + Row(list, "f12.txt"));
                phone.Send("tap " + Row(list, "..."));
                phone.Send("bar Save");
                phone.Send("pivot 1");
                phone.OpenWork();
                phone.Send("bar Paste");
                var work = PhoneDevice.HostPath(phone.PhoneRoot, PhoneDevice.Store + "\\work");
                WaitForFile(Path.Combine(work, "f12.txt"), "file 12");
                WaitForFile(Path.Combine(work, "docs", "b.txt"), "inner");
                WaitForFile(Path.Combine(work, "docs", "deep", "c.txt"), "deeper");
                Assert.False(File.Exists(Path.Combine(work, "...")));
            }
        }

        [Fact]
        public void PastingASavedRemoteFileOutsideTheStoreShowsTheRefusalAndGoesOn()
        {
            using (var phone = StartPointedAtService())
            {
                phone.Send("tap " + Row(phone.Send("bar Refresh"), "f12.txt"));
                phone.Send("bar Save");
                phone.Send("pivot 1");
                Assert.Contains("Error !System.UnauthorizedAccessException", phone.Send("bar Paste"));
                phone.Send("ok");
                phone.OpenWork();
                phone.Send("bar Paste");
                WaitForFile(PhoneDevice.HostPath(phone.PhoneRoot, PhoneDevice.Store + "\\work\\f12.txt"), "file 12");
                Assert.False(File.Exists(Path.Combine(phone.PhoneRoot, "f12.txt")));
            }
        }
    }
}
