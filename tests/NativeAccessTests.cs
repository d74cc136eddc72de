using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obtano.WP7.NativeAccess.Helper;
using Obtano.WP7.NativeAccess.IO;
using Obtano.WP7.NativeAccess.IO.AllDevices;
using Obtano.WP7.NativeAccess.Provision;
using Obtano.WP7.NativeAccess.Registry;
using Xunit;
using DirectoryInfo = Obtano.WP7.NativeAccess.IO.DirectoryInfo;
using FileInfo = Obtano.WP7.NativeAccess.IO.FileInfo;
using File = System.IO.File;
using Directory = System.IO.Directory;
using RegistryKey = Obtano.WP7.NativeAccess.Registry.RegistryKey;

namespace Tests
{
    /// <summary>
    /// 004 as the app calls it, on the device stand-in.
    /// </summary>
    public class NativeAccessTests
    {
        static readonly object Init = Initialize();

        static object Initialize()
        {
            Directory.CreateDirectory(Device.Root);
            Obtano.WP7.NativeAccess.IO.FileSystemAccess.Initialize();
            Obtano.WP7.NativeAccess.Registry.Registry.Initialize();
            ProvisionXml.Initialize();
            return null;
        }

        static string NewFolder(string parent)
        {
            var device = parent + "\\" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Device.Host(device));
            return device;
        }

        [Fact]
        public void PathInfoConvertsBetweenDeviceAndStorePaths()
        {
            var root = PathInfo.RootIsolatedStorage;
            Assert.Equal("\\Applications\\Data\\{6d5c1c52-3a8e-4f0b-9b7e-2f4a1d8c9e31}\\Data\\IsolatedStore", root);
            Assert.True(PathInfo.IsInIsolatedStorage(root + "\\a\\b.txt"));
            Assert.True(PathInfo.IsInIsolatedStorage(root));
            Assert.False(PathInfo.IsInIsolatedStorage(root + "Other\\b.txt"));
            Assert.False(PathInfo.IsInIsolatedStorage("\\Windows"));
            Assert.Equal("a\\b.txt", PathInfo.ToIsolatedStoragePath(root + "\\a\\b.txt"));
            Assert.Equal(root + "\\TEMPFILES", PathInfo.ToGeneral("TEMPFILES"));
        }

        [Fact]
        public void LimitedAccessRefusesPathsOutsideTheStoreAndWalksDownToIt()
        {
            var limited = new LimitedFileSystemAccess();
            Assert.Throws<UnauthorizedAccessException>(() => limited.OpenFile("\\Windows\\a.txt", FileMode.Open, FileAccess.Read));
            Assert.Throws<UnauthorizedAccessException>(() => limited.GetPathInformation("\\Windows"));
            Assert.Equal(PathInformation.Directory, limited.GetPathInformation("\\Applications"));
            var top = limited.EnumerateFileSystemEntries("\\", true, true, null, true).Single();
            Assert.Equal("\\Applications", top.Path);
            Assert.False(top.IsFile.Value);

            var folder = NewFolder(PathInfo.RootIsolatedStorage);
            using (var stream = new StreamWriter(limited.OpenFile(folder + "\\in.txt", FileMode.Create, FileAccess.Write)))
            {
                stream.Write("store");
            }
            Assert.Equal(5, limited.GetFileSize(folder + "\\in.txt"));
            Assert.Equal(PathInformation.File, limited.GetPathInformation(folder + "\\in.txt"));
            Assert.Throws<UnauthorizedAccessException>(() => limited.ExecuteFile(folder + "\\in.txt"));
        }

        [Fact]
        public void FullAccessReadsAnywhereAndWritesBackThroughTempFiles()
        {
            Assert.IsType<Obtano.WP7.NativeAccess.IO.AllDevices.FileSystemAccess>(AccessManager<IFileSystemAccess>.Instance);
            var outside = NewFolder("\\Windows");
            File.WriteAllText(Device.Host(outside + "\\system.txt"), "native");
            using (var reader = new StreamReader(Obtano.WP7.NativeAccess.IO.File.Open(outside + "\\system.txt", FileMode.Open, FileAccess.Read)))
            {
                Assert.Equal("native", reader.ReadToEnd());
            }
            Assert.Equal(6, new FileInfo(outside + "\\system.txt").Size);

            var folder = NewFolder(PathInfo.RootIsolatedStorage);
            File.WriteAllText(Device.Host(folder + "\\note.txt"), "old text");
            using (var stream = Obtano.WP7.NativeAccess.IO.File.Open(folder + "\\note.txt", FileMode.Open, FileAccess.ReadWrite))
            {
                Assert.IsType<StreamWrapper>(stream);
                stream.Write(new byte[] { (byte)'n', (byte)'e', (byte)'w' }, 0, 3);
                // the target changes only when the staging copy is closed
                Assert.Equal("old text", File.ReadAllText(Device.Host(folder + "\\note.txt")));
            }
            Assert.Equal("new text", File.ReadAllText(Device.Host(folder + "\\note.txt")));
            Assert.True(File.Exists(Path.Combine(Device.Store, "TEMPFILES", "note.txt")));
            Assert.Throws<UnauthorizedAccessException>(() => Obtano.WP7.NativeAccess.IO.File.Open(outside + "\\system.txt", FileMode.Open, FileAccess.Write));
        }

        [Fact]
        public void DirectoryInfoListsAndFiltersEntries()
        {
            var folder = NewFolder("\\Data");
            Directory.CreateDirectory(Device.Host(folder + "\\Music"));
            File.WriteAllText(Device.Host(folder + "\\song.mp3"), "12345");
            File.WriteAllText(Device.Host(folder + "\\readme.txt"), "1");
            var dir = new DirectoryInfo(folder);
            var entries = dir.Entries.ToList();
            Assert.Equal(3, entries.Count);
            Assert.IsType<DirectoryInfo>(entries.Single(e => e.Name == "Music"));
            Assert.Equal(folder + "\\song.mp3", entries.OfType<FileInfo>().Single(e => e.Name == "song.mp3").FullName);
            Assert.Equal(new[] { "Music", "song.mp3" }, dir.FilterEntries("s").Select(e => e.Name).OrderBy(n => n));
            Assert.Equal(folder, new DirectoryInfo(folder + "\\Music").Parent.FullName);
            Assert.Equal("", new DirectoryInfo("\\Data").Parent.FullName);
            Assert.Null(new DirectoryInfo("").Parent);
            Assert.Contains(new DirectoryInfo("").Entries, e => e.FullName == "\\Data");
        }

        [Fact]
        public void EntriesMoveCopyAndDeleteInTheStore()
        {
            var folder = NewFolder(PathInfo.RootIsolatedStorage);
            Directory.CreateDirectory(Device.Host(folder + "\\src\\inner"));
            File.WriteAllText(Device.Host(folder + "\\src\\inner\\a.txt"), "a");
            File.WriteAllText(Device.Host(folder + "\\b.txt"), "b");
            var target = new DirectoryInfo(folder + "\\target");
            target.Create();

            var copied = new DirectoryInfo(folder + "\\src").CopyTo(target, null, false);
            Assert.Equal("a", File.ReadAllText(Device.Host(folder + "\\target\\src\\inner\\a.txt")));
            Assert.True(new DirectoryInfo(folder + "\\src").Exists);

            var moved = new FileInfo(folder + "\\b.txt").Move(target, "renamed.txt", false);
            Assert.Equal(folder + "\\target\\renamed.txt", moved.FullName);
            Assert.False(new FileInfo(folder + "\\b.txt").Exists);
            Assert.True(moved.Exists);

            var movedDir = new DirectoryInfo(folder + "\\src").Move(new DirectoryInfo(folder), "src2", false);
            Assert.False(new DirectoryInfo(folder + "\\src").Exists);
            Assert.Equal("a", File.ReadAllText(Device.Host(folder + "\\src2\\inner\\a.txt")));

            Assert.ThrowsAny<Exception>(() => new DirectoryInfo(folder + "\\src2").Delete(false));
            ((DirectoryInfo)movedDir).Delete(true);
            moved.Delete();
            Assert.False(movedDir.Exists);
            Assert.False(moved.Exists);
            Assert.ThrowsAny<Exception>(() => moved.Delete());
        }

        [Fact]
        public void RegistryKeysAndValuesOfEachKind()
        {
            var key = "HKEY_LOCAL_MACHINE\\Software\\" + Guid.NewGuid().ToString("N");
            new RegistryValue(key + "\\Count").Value = 42;
            new RegistryValue(key + "\\Text").Value = "hello";
            new RegistryValue(key + "\\Data").Value = new byte[] { 1, 2, 3 };
            new RegistryValue(key + "\\Lines").Value = new[] { "a", "b" };
            new RegistryValue(key + "\\Sub\\Inner").Value = 1;

            Assert.Equal(new[] { "HKEY_CLASSES_ROOT", "HKEY_CURRENT_USER", "HKEY_LOCAL_MACHINE", "HKEY_USERS" }, new RegistryKey("").Keys.Select(k => k.Name));
            var regKey = new RegistryKey(key);
            Assert.Equal(key + "\\Sub", regKey.Keys.Single().Name);
            Assert.Equal("HKEY_LOCAL_MACHINE\\Software", regKey.Parent.FullPath);
            Assert.Equal(new[] { "Count", "Data", "Lines", "Text" }, regKey.Values.Select(v => v.Name).OrderBy(n => n));
            Assert.Equal(42, new RegistryValue(key + "\\Count").Value);
            Assert.Equal(RegistryValueKind.String, new RegistryValue(key + "\\Text").ValueType);
            Assert.Equal(new byte[] { 1, 2, 3 }, new RegistryValue(key + "\\Data").Value);
            Assert.Equal(RegistryValueKind.MultiString, new RegistryValue(key + "\\Lines").ValueType);
            Assert.Equal(new[] { "a", "b" }, new RegistryValue(key + "\\Lines").Value);

            new RegistryValue(key + "\\Count").Value = null;
            Assert.Throws<KeyNotFoundException>(() => new RegistryValue(key + "\\Count").Value);
            Assert.Throws<ArgumentException>(() => new RegistryValue("HKEY_NOWHERE\\X\\Y").Value);
            Obtano.WP7.NativeAccess.Registry.Registry.DeleteKey(key);
            Assert.Empty(regKey.Values);
            Assert.DoesNotContain(new RegistryKey("HKEY_LOCAL_MACHINE\\Software").Keys, k => k.Name == key);
        }

        [Fact]
        public void ProvisioningDocumentCreatesItsRegistryValues()
        {
            var sub = "Software\\" + Guid.NewGuid().ToString("N");
            ProvisionXml.Provision(
                "<wap-provisioningdoc><characteristic type=\"Registry\"><characteristic type=\"HKLM\\" + sub + "\">" +
                "<parm name=\"Max\" value=\"7\" datatype=\"integer\" /><parm name=\"Label\" value=\"on\" datatype=\"string\" />" +
                "</characteristic></characteristic></wap-provisioningdoc>");
            Assert.Equal(7, new RegistryValue("HKEY_LOCAL_MACHINE\\" + sub + "\\Max").Value);
            Assert.Equal("on", new RegistryValue("HKEY_LOCAL_MACHINE\\" + sub + "\\Label").Value);
        }
    }
}
