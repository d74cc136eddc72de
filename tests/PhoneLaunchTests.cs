using System.IO;
using Xunit;

namespace Tests
{
    public class PhoneLaunchTests
    {
        [Fact]
        public void LaunchListsTheRootWithTranslatedAppBar()
        {
            var root = TestFolder.Make();
            Directory.CreateDirectory(Path.Combine(root, "Music"));
            Directory.CreateDirectory(Path.Combine(root, "Documents"));
            File.WriteAllText(Path.Combine(root, "readme.txt"), "hello");
            File.WriteAllBytes(Path.Combine(root, "big.bin"), new byte[1536]);
            using (var phone = new PhoneSession(root))
            {
                Assert.Contains(
                    "[env] | reg | Settings | remote\n\\\n1. [ ] Applications\n2. [ ] Documents\n3. [ ] Music\n4. [ ] big.bin (1.5 KB)\n5. [ ] readme.txt (5 Bytes)\n" +
                    "buttons: Go Back | Refresh | Create Folder | Filter\nmenu: Go To ... | Copy | Cut | Paste | Delete | Rename | Edit | Send | Provision.xml | Info\n",
                    phone.First.Replace("\r", ""));
                Assert.Equal("(closed)\n", phone.Send("quit").Replace("\r", ""));
            }
        }
    }
}
