using Xunit;

namespace Tests
{
    /// <summary>
    /// Settings, back key, info page and lifecycle from the shell.
    /// </summary>
    public class PhoneAppTests
    {
        [Fact]
        public void SettingsApplyAtOnceAndAfterARestart()
        {
            string root;
            using (var phone = PhoneDevice.Start())
            {
                root = phone.PhoneRoot;
                phone.Send("pivot 3");
                phone.Send("check exitQuestion");
                phone.Send("type remoteServer http://localhost:1/Nowhere/");
                Assert.Contains("[x] Show exit button in app", phone.Send("bar Save"));
                phone.Send("pivot 1");
                Assert.Contains("[message] Exit?", phone.Send("back"));
                phone.Send("ok");
            }
            using (var phone = new PhoneSession(root))
            {
                var settings = phone.Send("pivot 3");
                Assert.Contains("[x] Show exit button in app", settings);
                Assert.Contains("remoteServer: [http://localhost:1/Nowhere/]", settings);
            }
        }

        [Fact]
        public void BackKeyAsksWhenTheExitQuestionIsOnAndCancelKeepsTheApp()
        {
            using (var phone = PhoneDevice.Start())
            {
                Assert.Equal("(closed)", phone.Send("back").Trim());
            }
            using (var phone = PhoneDevice.Start())
            {
                phone.Send("pivot 3");
                phone.Send("check exitQuestion");
                phone.Send("bar Save");
                Assert.Contains("[message] Exit?: Do you really want to exit? Unsaved changes will be lost. (ok/cancel)", phone.Send("back"));
                Assert.Contains("== MainPage", phone.Send("cancel"));
                phone.Send("back");
                Assert.Equal("(closed)", phone.Send("ok").Trim());
            }
        }

        [Fact]
        public void InfoPageShowsVersionTextAndLinks()
        {
            using (var phone = PhoneDevice.Start())
            {
                var info = phone.Send("bar Info").Replace("\r", "");
                Assert.Contains("== InfoPage\nInfo\nVersion 1.0.0.0\nA file explorer for Windows Phone 7", info);
                Assert.Contains("support@app-team.example <mailto:support@app-team.example>", info);
                Assert.Contains("http://feedback-board.example/ <http://feedback-board.example/>", info);
                Assert.Contains("== MainPage", phone.Send("back"));
            }
        }

        [Fact]
        public void DeactivationSavesTheFolderAndActivationRestoresIt()
        {
            using (var phone = PhoneDevice.Start())
            {
                phone.Send("doubletap 2");
                phone.Send("deactivate");
                Assert.Contains("\\\n1. [ ] Applications", phone.Send("bar Go Back").Replace("\r", ""));
                Assert.Contains("\\Docs\n1. [ ] a.txt", phone.Send("activate").Replace("\r", ""));
                Assert.Equal("(closed)", phone.Send("quit").Trim());
            }
        }
    }
}
