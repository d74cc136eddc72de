using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The registry pivot and the registry edit page from the shell.
    /// </summary>
    public class PhoneRegistryTests
    {
        const string Key = "HKEY_LOCAL_MACHINE\\Software\\Demo";

        static PhoneSession StartWithKey()
        {
            var phone = PhoneDevice.Start();
            phone.Send("pivot 2");
            phone.Send("bar Edit Manually");
            phone.Send("type key " + Key);
            phone.Send("type name Count");
            phone.Send("type value 7");
            phone.Send("bar Save");
            phone.Send("back");
            return phone;
        }

        [Fact]
        public void ListOpenGoUpGoToAndSearchKeys()
        {
            using (var phone = StartWithKey())
            {
                Assert.Contains("/\n1. [ ] HKEY_CLASSES_ROOT\n2. [ ] HKEY_CURRENT_USER\n3. [ ] HKEY_LOCAL_MACHINE\n4. [ ] HKEY_USERS\nbuttons: Go Back | Edit Manually | Search", phone.Send("show").Replace("\r", ""));
                Assert.Contains("HKEY_LOCAL_MACHINE\n1. [ ] Software\n", phone.Send("doubletap 3").Replace("\r", ""));
                Assert.Contains("HKEY_LOCAL_MACHINE\\Software\n1. [ ] Demo\n", phone.Send("doubletap 1").Replace("\r", ""));
                Assert.Contains(Key + "\n1. [ ] Count\n", phone.Send("doubletap 1").Replace("\r", ""));
                Assert.Contains("HKEY_LOCAL_MACHINE\\Software\n1. [ ] Demo\n", phone.Send("bar Go Back").Replace("\r", ""));
                phone.Send("bar Go To ...");
                Assert.Contains(Key + "\n1. [ ] Count\n", phone.Send(Key).Replace("\r", ""));
                phone.Send("bar Go To ...");
                phone.Send("HKEY_LOCAL_MACHINE");
                phone.Send("bar Search");
                Assert.Contains("registryFilter: [Cou]\n1. [ ] Count\n", phone.Send("type registryFilter Cou").Replace("\r", ""));
            }
        }

        [Fact]
        public void EditPageSavesEachKindLoadsAndDeletes()
        {
            using (var phone = StartWithKey())
            {
                phone.Send("bar Go To ...");
                phone.Send(Key);
                Assert.Contains("name: [Count]\nType\ntype: DWord (DWord, String, Unknown, MultiString)\nValue\nvalue: [7]", phone.Send("doubletap 1").Replace("\r", ""));
                phone.Send("pick type String");
                phone.Send("type value seven");
                phone.Send("bar Save");
                phone.Send("type value stale");
                Assert.Contains("type: String (", phone.Send("bar Value"));
                Assert.Contains("value: [seven]", phone.Send("show"));

                phone.Send("type name Lines");
                phone.Send("pick type MultiString");
                phone.Send("type value a\\nb");
                phone.Send("bar Save");
                phone.Send("type name Data");
                phone.Send("pick type String");
                phone.Send("type value x");
                phone.Send("bar Save");
                var values = File.ReadAllText(Path.Combine(phone.PhoneRoot, "Registry", "HKEY_LOCAL_MACHINE", "Software", "Demo", ".values"));
                Assert.Contains("<value name=\"Lines\" kind=\"3\">", values);
                Assert.Contains("<s>a</s>", values);
                Assert.Contains("<s>b</s>", values);

                phone.Send("bar Delete Value");
                Assert.Contains("Could not load value", phone.Send("bar Value"));
                phone.Send("ok");

                phone.Send("type name Count");
                Assert.Contains("value: [seven]", phone.Send("bar Value"));
                Assert.Contains("== MainPage", phone.Send("bar Delete Key"));
                Assert.False(Directory.Exists(Path.Combine(phone.PhoneRoot, "Registry", "HKEY_LOCAL_MACHINE", "Software", "Demo")));
            }
        }

        [Fact]
        public void BinaryIsSavedAsBase64AndABadDWordIsRefused()
        {
            using (var phone = PhoneDevice.Start())
            {
                phone.ProvisionAndOpen("Software\\Bin", "<parm name=\"Blob\" value=\"AQID\" datatype=\"binary\"/>");
                Assert.Contains("value: [AQID]", phone.Send("doubletap 1"));
                Assert.Contains("type: Binary", phone.Send("bar Value"));
                Assert.Contains("value: [AQID]", phone.Send("show"));
                phone.Send("type value BAUG");
                phone.Send("bar Save");
                phone.Send("type value x");
                Assert.Contains("value: [BAUG]", phone.Send("bar Value"));

                phone.Send("pick type DWord");
                phone.Send("type value many");
                Assert.Contains("[message] Error: Could not set value: System.FormatException", phone.Send("bar Save"));
            }
        }
    }
}
