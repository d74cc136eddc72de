using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The explorer pivot from the shell.
    /// </summary>
    public class PhoneExplorerTests
    {
        [Fact]
        public void BrowseFoldersParentTypedFolderAndRefresh()
        {
            using (var phone = PhoneDevice.Start())
            {
                Assert.Contains("\\Docs\n1. [ ] a.txt (7 Bytes)", phone.Send("doubletap 2").Replace("\r", ""));
                Assert.Contains("\\\n1. [ ] Applications\n2. [ ] Docs\n", phone.Send("bar Go Back").Replace("\r", ""));
                Assert.Contains("[input] Select directory?: Go to ... Folder [\\]", phone.Send("bar Go To ..."));
                Assert.Contains("work\n1. [ ] sub\n2. [ ] one.txt (3 Bytes)\n3. [ ] two.log (3 Bytes)", phone.Send(PhoneDevice.Store + "\\work").Replace("\r", ""));
                File.WriteAllText(PhoneDevice.HostPath(phone.PhoneRoot, PhoneDevice.Store + "\\work\\new.txt"), "n");
                Assert.Contains("3. [ ] one.txt", phone.Send("bar Refresh"));
                phone.Send("bar Go To ...");
                Assert.Contains("work\n1. [ ] sub", phone.Send("cancel").Replace("\r", ""));
            }
        }

        [Fact]
        public void FilterShowsMatchingEntriesUntilSwitchedOff()
        {
            using (var phone = PhoneDevice.Start())
            {
                phone.OpenWork();
                Assert.Contains("filter: []", phone.Send("bar Filter"));
                var filtered = phone.Send("type filter one").Replace("\r", "");
                Assert.Contains("filter: [one]\n1. [ ] one.txt (3 Bytes)\nbuttons", filtered);
                var all = phone.Send("bar Filter");
                Assert.DoesNotContain("filter:", all);
                Assert.Contains("3. [ ] two.log", all);

                // Coming back from a filtered registry clears the filter twice in a row.
                phone.Send("pivot 2");
                phone.Send("bar Search");
                phone.Send("type registryFilter x");
                var back = phone.Send("pivot 1");
                Assert.DoesNotContain("[message]", back);
                Assert.Contains("3. [ ] two.log", back);
            }
        }

        [Fact]
        public void CreateFolderFromPlaceholderRowAndRefuseOutsideTheStore()
        {
            using (var phone = PhoneDevice.Start())
            {
                phone.OpenWork();
                Assert.Contains("1. [ ] [New Folder] (OK)", phone.Send("bar Create Folder"));
                phone.Send("type 1 Photos");
                Assert.Contains("1. [ ] Photos\n", phone.Send("click 1").Replace("\r", ""));
                Assert.True(Directory.Exists(PhoneDevice.HostPath(phone.PhoneRoot, PhoneDevice.Store + "\\work\\Photos")));

                phone.Send("bar Go Back");
                phone.Send("bar Go To ...");
                phone.Send("\\Docs");
                phone.Send("bar Create Folder");
                Assert.Contains("[message] Could not edit ... the filename is not valid.", phone.Send("click 1"));
                var screen = phone.Send("ok");
                Assert.DoesNotContain("New Folder", screen);
                Assert.False(Directory.Exists(Path.Combine(phone.PhoneRoot, "Docs", "New Folder")));
            }
        }

        [Fact]
        public void RenameSelectedFileAndRefuseAnInvalidName()
        {
            using (var phone = PhoneDevice.Start())
            {
                phone.OpenWork();
                phone.Send("tap 3");
                Assert.Contains("3. [x] (3 Bytes) [two.log] (OK)", phone.Send("bar Rename"));
                phone.Send("type 3 three.log");
                Assert.Contains("3. [ ] three.log (3 Bytes)", phone.Send("click 3"));
                var work = PhoneDevice.HostPath(phone.PhoneRoot, PhoneDevice.Store + "\\work");
                Assert.Equal("two", File.ReadAllText(Path.Combine(work, "three.log")));

                phone.Send("tap 2");
                phone.Send("bar Rename");
                phone.Send("type 2 no/such/one.txt");
                Assert.Contains("[message] Could not edit", phone.Send("click 2"));
                Assert.True(File.Exists(Path.Combine(work, "one.txt")));
            }
        }

        [Fact]
        public void DeleteSelectedAfterConfirmAndKeepRowThatFails()
        {
            using (var phone = PhoneDevice.Start())
            {
                phone.OpenWork();
                phone.Send("tap 1");
                phone.Send("tap 2");
                Assert.Contains("[message] Delete Items?: Delete the selected items? (ok/cancel)", phone.Send("bar Delete"));
                Assert.Contains("1. [x] sub", phone.Send("cancel"));
                phone.Send("bar Delete");
                Assert.Contains("1. [ ] two.log", phone.Send("ok"));
                var work = PhoneDevice.HostPath(phone.PhoneRoot, PhoneDevice.Store + "\\work");
                Assert.False(Directory.Exists(Path.Combine(work, "sub")));
                Assert.False(File.Exists(Path.Combine(work, "one.txt")));

                phone.Send("bar Go To ...");
                phone.Send("\\");
                phone.Send("tap 2");
                phone.Send("bar Delete");
                Assert.Contains("[message] Error: An error occured while deleting the directory ...\nthis path is not accessible", phone.Send("ok").Replace("\r", ""));
                Assert.Contains("2. [x] Docs", phone.Send("ok"));
                Assert.True(Directory.Exists(Path.Combine(phone.PhoneRoot, "Docs")));
            }
        }

        [Fact]
        public void CopyAndCutThenPasteIntoAnotherFolder()
        {
            using (var phone = PhoneDevice.Start())
            {
                var work = PhoneDevice.HostPath(phone.PhoneRoot, PhoneDevice.Store + "\\work");
                phone.OpenWork();
                phone.Send("tap 2");
                phone.Send("bar Copy");
                phone.Send("doubletap 1");
                Assert.Contains("1. [x] one.txt (3 Bytes)", phone.Send("bar Paste"));
                Assert.Equal("one", File.ReadAllText(Path.Combine(work, "sub", "one.txt")));
                Assert.True(File.Exists(Path.Combine(work, "one.txt")));

                phone.Send("bar Go Back");
                phone.Send("tap 3");
                phone.Send("bar Cut");
                phone.Send("doubletap 1");
                Assert.Contains("two.log", phone.Send("bar Paste"));
                Assert.Equal("two", File.ReadAllText(Path.Combine(work, "sub", "two.log")));
                Assert.False(File.Exists(Path.Combine(work, "two.log")));
            }
        }

        [Fact]
        public void OpenAndEditAFileAndTheSelectionErrors()
        {
            using (var phone = PhoneDevice.Start())
            {
                phone.OpenWork();
                phone.Send("bar Info");
                phone.Send("back");
                Assert.Contains("[message] The file 'one.txt' cannot be opened execution of files is not allowed!", phone.Send("doubletap 2"));
                Assert.DoesNotContain("[message]", phone.Send("ok"));
                Assert.Contains("[message] Please select a file/directory first.", phone.Send("bar Edit"));
                phone.Send("ok");
                phone.Send("tap 1");
                Assert.Contains("[message] Please select a file.", phone.Send("bar Edit"));
                phone.Send("ok");
                phone.Send("tap 2");
                Assert.Contains("[message] Select only on Item.", phone.Send("bar Edit"));
                phone.Send("ok");
                phone.Send("tap 1");
                Assert.Contains("Unhandled Exception!!! (Data: System.UnauthorizedAccessException: execution of files is not allowed!", phone.Send("bar Edit"));
                Assert.Contains("2. [x] one.txt", phone.Send("ok"));
            }
        }

        [Fact]
        public void ProvisionASelectedXmlFile()
        {
            using (var phone = PhoneDevice.Start())
            {
                Assert.Contains("HKEY_LOCAL_MACHINE\\Software\\Demo\n1. [ ] Max", phone.ProvisionAndOpen("Software\\Demo", "<parm name=\"Max\" value=\"5\" datatype=\"integer\"/>").Replace("\r", ""));
            }
        }
    }
}
