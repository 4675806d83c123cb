using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // Issue 4: the game starts from the Player against the stand-in server: loading, auto-login, login screen, lobby.
    [Collection("Player")]
    public class StartTests
    {
        const string Login = "UI Root/Camera/LoginUI";
        const string Account = Login + "/Panel_NORDETIALogin";
        const string Register = "UI Root/Camera/Panel_Register";
        const string Tip = "UI Root/Camera/TipDialogUI";

        /// <summary>
        /// Leaves the game in the lobby with the gold background shown. Tests that start from the
        /// lobby rely on this state.
        /// </summary>
        static void GuestLogin(Play play)
        {
            play.Start();
            Assert.Contains("Sprite_GuestLogin", play.Do("wait 2", "show " + Login));
            Assert.Contains("Sprite_GoldBg", play.Do("click " + Login + "/Sprite_GuestLogin", "wait 2", "show UI Root/Camera/PersonalInfoUI"));
        }

        [Fact]
        public void KnownDeviceLandsInTheLobbyWithItsLevelAndCoins()
        {
            using (Play play = new Play())
            {
                GuestLogin(play);
                // Quit and Start reuse the same Play, so the restart looks like the same device.
                // Auto-login then skips the login screen and lands in the lobby.
                play.Quit();
                string lobby = play.Start().Do("wait 3", "show UI Root/Camera/PersonalInfoUI");
                // Level 1 and 1000 coins are the values the first guest login left on that
                // account.
                Assert.Contains("Label label=\"1\"", lobby);
                Assert.Contains("Label label=\"1000\"", lobby);
                Assert.Contains("scenery4", play.Do("show UI Root/middleScene"));
            }
        }

        [Fact]
        public void AccountLoginWithAWrongPasswordShowsTheServersError()
        {
            using (Play play = new Play())
            {
                // The server refuses this number, and the test expects its own error text in the
                // tip dialog rather than a client message.
                play.Start().Do("wait 2", "input " + Account + "/Input_Account 13900000002", "input " + Account + "/Input_Password secret1",
                    "click " + Account + "/Sprite_LoginBt", "wait 2");
                Assert.Contains("账号不存在", play.Do("show " + Tip));
            }
        }

        [Fact]
        public void NewAccountRegistersWithItsSmsCodeAndReachesTheLobby()
        {
            using (Play play = new Play())
            {
                play.Start().Do("wait 2", "click " + Account + "/Sprite_RegisterBt", "input " + Register + "/Input_Phone 13900000003",
                    "click " + Register + "/Sprite_GetSMSBt", "wait 1");
                // The code comes from the server log. The one-second wait before this gives the
                // server time to write it.
                string code = Regex.Match(play.ServerLog.ToString(), @"SMS code for 13900000003: (\d+)").Groups[1].Value;
                string lobby = play.Do("input " + Register + "/Input_Password secret1", "input " + Register + "/Input_SMS " + code,
                    "click " + Register + "/Sprite_SumitBt", "wait 2", "show UI Root/Camera/PersonalInfoUI");
                Assert.Contains("Sprite_GoldBg", lobby);
            }
        }

        [Fact]
        public void WebLoginPageHandsATokenAndTheGameReachesTheLobby()
        {
            using (Play play = new Play())
            {
                // The call hands the web view its completion message directly, as the login page
                // would. The token and ids are arbitrary values.
                string lobby = play.Start().Do("wait 2", "click " + Login + "/Sprite_W88Login",
                    "call UI Root/Camera/WebViewUI ReceivedMessage uniwebview://externallogincomplete?token=t1&casinoid=c1&userid=u1",
                    "wait 2", "show UI Root/Camera/PersonalInfoUI");
                Assert.Contains("Sprite_GoldBg", lobby);
            }
        }

        [Fact]
        public void NewerServerShowsTheUpdatePrompt()
        {
            // The server is given 40006, which this test treats as newer than the game's own
            // version.
            using (Play play = new Play(40006))
            {
                Assert.Contains("Sprite_OKBt", play.Start().Do("wait 2", "show UI Root/Camera/UpdateVersionUI"));
            }
        }

        [Fact]
        public void LostConnectionShowsTheDialogAndItsRetryReconnects()
        {
            using (Play play = new Play())
            {
                GuestLogin(play);
                // The server stops while the game sits in the lobby, so the lost-connection tip
                // shows with some label.
                play.Server.Stop();
                Assert.Contains("Label label=", play.Do("wait 2", "show " + Tip));
                // The server restarts before OK is clicked, so the retry finds it. The four
                // seconds cover the reconnect and the new login.
                play.Server.Start();
                string lobby = play.Do("click " + Tip + "/ok", "wait 4", "show UI Root/Camera/PersonalInfoUI");
                Assert.Contains("Sprite_GoldBg", lobby);
            }
        }

        [Fact]
        public void LogOutReturnsFromTheLobbyToTheLoginScreen()
        {
            using (Play play = new Play())
            {
                GuestLogin(play);
                // The menu button has to open the row before its Out button can be clicked.
                string login = play.Do("click UI Root/Camera/MainMenuUI/Button_Menu", "click UI Root/Camera/MainMenuUI/Menu_Row/Button_Out",
                    "wait 2", "show " + Login);
                Assert.Contains("Sprite_GuestLogin", login);
            }
        }
    }
}
