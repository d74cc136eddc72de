using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using FileExplorerService;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Receiving, sending and listing files, and the refusals: the service hosted on loopback
    /// and called over basicHttpBinding.
    /// </summary>
    public class ServiceTests : IDisposable
    {
        readonly string download = TestFolder.Make();
        readonly string upload = TestFolder.Make();
        readonly ServiceHost host;
        readonly IFileExchangeService client;

        public ServiceTests()
        {
            var service = new FileExchangeService(download) { CurrentUploadDirectory = upload };
            var url = ServiceHosting.FreeUrl();
            host = ServiceHosting.Open(service, url);
            client = new ChannelFactory<IFileExchangeService>(new BasicHttpBinding(), url).CreateChannel();
        }

        public void Dispose()
        {
            ((ICommunicationObject)client).Abort();
            host.Close();
        }

        [Fact]
        public void ReceivedFileLandsUnderDownloadFolderInChunks()
        {
            var data = Enumerable.Range(0, 30000).Select(i => (byte)(i % 251)).ToArray();
            var handle = client.Start("\\sub\\in.bin", false);
            for (int offset = 0; offset < data.Length; offset += 12288)
            {
                var chunk = data.Skip(offset).Take(12288).ToArray();
                client.SendData(handle, chunk, 0, chunk.Length);
            }
            client.End(handle);
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(download, "sub", "in.bin")));
        }

        [Fact]
        public void FileIsSentBackInChunksFromUploadFolder()
        {
            var data = Enumerable.Range(0, 25000).Select(i => (byte)(i % 7)).ToArray();
            File.WriteAllBytes(Path.Combine(upload, "out.bin"), data);
            var handle = client.Start("out.bin", true);
            var received = new MemoryStream();
            byte[] chunk;
            int chunks = 0;
            while ((chunk = client.ReadData(handle, 12288)).Length > 0)
            {
                received.Write(chunk, 0, chunk.Length);
                chunks++;
            }
            client.End(handle);
            Assert.Equal(3, chunks);
            Assert.Equal(data, received.ToArray());
        }

        [Fact]
        public void FolderListsInPagesOfTwenty()
        {
            Directory.CreateDirectory(Path.Combine(upload, "list", "folder"));
            for (int i = 0; i < 24; i++)
            {
                File.WriteAllText(Path.Combine(upload, "list", "f" + i + ".txt"), "x");
            }
            var handle = client.StartEnumeration("\\list");
            var first = client.GetNext(handle);
            var second = client.GetNext(handle);
            Assert.True(first.IsMore);
            Assert.Equal(20, first.Content.Count);
            Assert.False(second.IsMore);
            var all = first.Content.Concat(second.Content).ToList();
            Assert.Equal(25, all.Count);
            Assert.False(all.Single(e => e.Name == "folder").IsFile);
            Assert.True(all.Single(e => e.Name == "f3.txt").IsFile);
            // the session ends with the last page
            Assert.ThrowsAny<FaultException>(() => client.GetNext(handle));
        }

        [Fact]
        public void PathLeavingTheFolderAndUnknownSessionAreRefused()
        {
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(upload), "secret.txt"), "x");
            var refused = Assert.ThrowsAny<FaultException>(() => client.Start("..\\secret.txt", true));
            Assert.Contains("Invalid path", refused.Message);
            Assert.ThrowsAny<FaultException>(() => client.StartEnumeration("..\\.."));
            var unknown = Assert.ThrowsAny<FaultException>(() => client.ReadData(Guid.NewGuid(), 10));
            Assert.Contains("Invalid Session", unknown.Message);
        }
    }
}
