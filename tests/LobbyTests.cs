/*
 * Lobby tests, each starting Play with a guest login and reading the printed UI. Several call Quit
 * and then Start again to check what the server or the local settings file kept across a restart:
 * the profile, the daily award, the settings, a binding and the end of automatic login. OtherGuest
 * logs in further accounts over raw GFSocket connections, which the rank test needs, and the scene
 * test switches the server's room states through play.Server. The Player collection keeps these
 * tests from running alongside the other classes in it.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using MessageControlSpace;
using MileZa.Net;
using sg.gf.mina.Entity;
using Xunit;

namespace Tests
{
    // Issue 5: the lobby from the Player: player card, rooms, profile, daily award, ranks, settings, help, service, binding.
    [Collection("Player")]
    public class LobbyTests
    {
        /// <summary>
        /// Paths end with a slash so child names can be appended directly; TrimEnd('/') turns
        /// Camera back into a path when the whole camera is printed.
        /// </summary>
        const string Camera = "UI Root/Camera/";
        const string Card = Camera + "PersonalInfoUI";
        const string Menu = Camera + "MainMenuUI";
        const string Profile = Camera + "UserInfoModifyUI/Obj_Modify";
        const string Award = Camera + "NewLoginAwardUI";
        const string Bind = Camera + "Panel_BindNORDETIA";
        const string Tip = Camera + "TipDialogUI";

        // Another player logged in as a guest on its own device, with the day's award taken.
        static GFSocket OtherGuest(Play play, string device)
        {
            // The MessageControl is the queue the socket fills with decoded messages; this helper
            // reads it directly.
            MessageControl messages = new MessageControl();
            GFSocket socket = new GFSocket(null, messages, device, "127.0.0.1", play.Server.Port);
            // Waits up to 500 rounds of 10 ms, about 5 s, for the socket to report that it has
            // started before anything is sent.
            for (int i = 0; i < 500 && !socket.GetSocketStartFlag(); i++)
                Thread.Sleep(10);
            // c20 carries the device as client name together with a03, and then c1 logs in, in the
            // same order as the NetMgr calls in GuideTests.
            socket._sendMsg("c20", new object[] { device, "a03" });
            socket._sendMsg("c1", new object[0]);
            Hashtable table = null;
            for (int i = 0; i < 500; i++)
            {
                // Any message other than the login reply is read and dropped.
                if (messages.ReadMessage(ref table) && (MSGENTITY_TYPE)table["type"] == MSGENTITY_TYPE.MSGENTITY_TYPE_LOGIN)
                {
                    // c6 with the login's first award takes the day's award, so each other guest
                    // holds the award's coins before the ranks are read.
                    socket._sendMsg("c6", new object[] { ((MsgEntityLogin)table["obj"]).awards[0] });
                    // The socket is left open; the caller closes it when it is done.
                    return socket;
                }
                Thread.Sleep(10);
            }
            throw new System.TimeoutException("no login for " + device);
        }

        [Fact]
        public void LobbyShowsTheCardTheRoomsByTheServersStatesAndTheMenusColumns()
        {
            using (Play play = new Play().Guest())
            {
                // The three printouts come back as one string, so each assertion searches all of
                // them.
                string lobby = play.Do("show " + Card, "show " + Menu, "show UI Root/middleScene");
                // A new guest shows avatar0, level 1 and 1000 coins.
                Assert.Contains("Sprite_Head sprite=avatar0", lobby);
                Assert.Contains("Label label=\"1\"", lobby);
                Assert.Contains("Label label=\"1000\"", lobby);
                foreach (string shown in new[] { "Mail", "Top", "bank", "Cunkuan" })
                    Assert.Contains("Button_" + shown + " ", lobby);
                foreach (string hidden in new[] { "Task", "exchange", "Bag", "Bind", "Duihuanma" })
                    Assert.DoesNotContain("Button_" + hidden, lobby);
                // Scenes 0 to 4 are listed, and scenery5 is absent.
                for (int i = 0; i < 5; i++)
                    Assert.Contains("scenery" + i + " sprite=scenery" + i, lobby);
                Assert.DoesNotContain("scenery5", lobby);
                Assert.DoesNotContain("levelRestrict", lobby);

                // Once room 0 is closed at the server, its start button is gone 0.5 s later;
                // setting state 1 brings the button back with no level restriction.
                play.Server.SetSceneState(0, 0);
                Assert.DoesNotContain("startButton", play.Do("wait 0.5", "show UI Root/middleScene/Scenery/Panel"));
                play.Server.SetSceneState(0, 1);
                string open = play.Do("wait 0.5", "show UI Root/middleScene/Scenery/Panel");
                Assert.Contains("startButton", open);
                Assert.DoesNotContain("levelRestrict", open);

                // a drag most of the way to the second room (level 10) centres it: locked for a level-1 player; back, the first
                string locked = play.Do("drag UI Root/middleScene/Scenery/ScrollView -300", "show UI Root/middleScene/Scenery/Panel");
                Assert.DoesNotContain("startButton", locked);
                Assert.Contains("levelRestrict sprite=limit_lv10", locked);
                string back = play.Do("drag UI Root/middleScene/Scenery/ScrollView 300", "show UI Root/middleScene/Scenery/Panel");
                Assert.Contains("startButton", back);
                Assert.DoesNotContain("levelRestrict", back);
            }
        }

        [Fact]
        public void ProfileSavesNicknameSexAndAvatarAtTheServerAndRefusesAShortNickname()
        {
            using (Play play = new Play().Guest())
            {
                // abc has three characters, one short of the 4 to 12 the profile dialog accepts,
                // so Save brings up the length tip.
                string tip = play.Do("click " + Card + "/Sprite_NameBg/Sprite_Head", "input " + Profile + "/Sprite_NameBg abc",
                    "click " + Profile + "/Button_Save", "wait 0.3", "show " + Tip);
                Assert.Contains("昵称长度为4-12位", tip);
                // After the tip is dismissed, the first image of the second avatar row is picked,
                // Fisher is typed, Female is set and the profile is saved; the card then shows
                // avatar3.
                string card = play.Do("click " + Tip + "/ok", "click " + Profile + "/UserImage/UserAvatar",
                    "click " + Camera + "UserInfoModifyUI/Obj_Avatar/Obj_ScrollView/Panel/Head2/Img1/SpriteBg",
                    "click " + Camera + "UserInfoModifyUI/Obj_Avatar/Button_OK", "wait 0.5",
                    "input " + Profile + "/Sprite_NameBg Fisher", "toggle " + Profile + "/Female on", "click " + Profile + "/Button_Save",
                    "wait 0.5", "show " + Card);
                Assert.Contains("Sprite_Head sprite=avatar3", card);
                // Quitting and starting again, with 3 s for the automatic login, shows what the
                // server sent back rather than what the client still held.
                play.Quit();

                string saved = play.Start().Do("wait 3", "show " + Card, "click " + Card + "/Sprite_NameBg/Sprite_Head", "show " + Profile);
                Assert.Contains("Sprite_Head sprite=avatar3", saved);
                Assert.Contains("input=\"Fisher\"", saved);
                Assert.Contains("Female [on]", saved);
            }
        }

        [Fact]
        public void DailyAwardAddsItsCoinsOnceADay()
        {
            using (Play play = new Play().Guest())
            {
                string offered = play.Do("show " + Award);
                // The offer lists 30 coins, with no seal until it is taken.
                Assert.Contains("Label_Num label=\"30金币\"", offered);
                Assert.DoesNotContain("Sprite_Seal", offered);
                Assert.Contains("Sprite_Seal", play.Do("click " + Award + "/Button_Get", "wait 0.3", "show " + Award));
                // 1.5 s after taking, the dialog has closed and the coins read 1000 + 30 = 1030.
                string lobby = play.Do("wait 1.5", "show " + Camera.TrimEnd('/'));
                Assert.DoesNotContain("NewLoginAwardUI", lobby);
                Assert.Contains("Label label=\"1030\"", lobby);
                play.Quit();

                // The next start on the same day brings no offer and keeps the 1030 coins.
                string next = play.Start().Do("wait 3", "show " + Camera.TrimEnd('/'));
                Assert.DoesNotContain("NewLoginAwardUI", next);
                Assert.Contains("Label label=\"1030\"", next);
            }
        }

        [Fact]
        public void RanksListThePlayersInOrderWithTheOwnPlaceOrNotRanked()
        {
            using (Play play = new Play().Guest())
            {
                // 20 others with the award's coins: the player (Guest1001) is 21st by coins, first by level (the oldest of equals)
                List<GFSocket> others = new List<GFSocket>();
                // Each other guest takes the next id in order, Guest1002 to Guest1021, and the 30
                // award coins.
                for (int i = 0; i < 20; i++)
                    others.Add(OtherGuest(play, "lobby-other-" + i));
                string rank = Camera + "RankDialogUI";
                string coins = play.Do("wait 0.5", "click " + Menu + "/Menu_Column/Button_Top", "wait 0.5", "show " + rank);
                // With 1000 coins against the others' 1030, the player is outside the list and is
                // marked as not ranked.
                Assert.Contains("Label_Rank label=\"未上榜\"", coins);
                Assert.Contains("Label_Name label=\"Guest1002\"", coins);
                Assert.Contains("Label_Name label=\"Guest1021\"", coins);
                Assert.DoesNotContain("Guest1001", coins);
                // Among equal coins, the earlier account comes first.
                Assert.True(coins.IndexOf("Guest1002") < coins.IndexOf("Guest1003"));

                // On the level tab all 21 accounts are equal; the player takes place 1, and the
                // last of the others, Guest1021, is not listed.
                string strength = play.Do("toggle " + rank + "/Sprite_Tabs/Sprite_Strength on", "wait 0.5", "show " + rank);
                Assert.Contains("Sprite_Coin [off]", strength);
                Assert.Contains("Label_Rank label=\"1\"", strength);
                Assert.True(strength.IndexOf("Guest1001") < strength.IndexOf("Guest1002"));
                Assert.DoesNotContain("Guest1021", strength);
                // The other clients are closed at the end of the test.
                others.ForEach(s => s.SocketClose());
            }
        }

        [Fact]
        public void SettingsAreSavedOnCloseAndReadBackAtTheNextStart()
        {
            using (Play play = new Play().Guest())
            {
                string set = Camera + "SetDialogUI";
                // Closing the settings dialog writes the file in play.Data at once, before any
                // restart.
                play.Do("click " + Menu + "/Button_Menu", "wait 0.5", "click " + Menu + "/Menu_Row/Button_Set",
                    "toggle " + set + "/mute on", "toggle " + set + "/forbidChat on", "click " + set + "/close");
                string saved = File.ReadAllText(Path.Combine(play.Data, "localData.xml"));
                // Mute shows in the file as both the game and button volumes at 0, besides the
                // isMute flag.
                Assert.Contains("<gameVolum>0</gameVolum>", saved);
                Assert.Contains("<buttonVolum>0</buttonVolum>", saved);
                Assert.Contains("<isMute>True</isMute>", saved);
                Assert.Contains("<isForbidChat>True</isForbidChat>", saved);
                play.Quit();

                // After the restart the dialog reads the file back and shows both toggles on.
                string next = play.Start().Do("wait 3", "click " + Menu + "/Button_Menu", "wait 0.5", "click " + Menu + "/Menu_Row/Button_Set",
                    "show " + set);
                Assert.Contains("mute [on]", next);
                Assert.Contains("forbidChat [on]", next);
            }
        }

        [Fact]
        public void HelpFillsTheFishWeaponAndPropPagesFromTheInstructionTable()
        {
            using (Play play = new Play().Guest())
            {
                string help = Camera + "InstructDialogUI";
                string fish = play.Do("click " + Menu + "/Button_Menu", "wait 0.5", "click " + Menu + "/Menu_Row/Button_Help", "show " + help);
                // The fish page opens first, filled from the instruction table, with the odds
                // label padded to a fixed width.
                Assert.Contains("Label_Name label=\"蝴蝶飞鱼\"", fish);
                Assert.Contains("Label_Odds label=\"   2 倍\"", fish);
                Assert.Contains("Template7", fish);
                // Switching to the weapon tab replaces the fish rows and builds fewer rows, so
                // Template3 is absent.
                string weapon = play.Do("toggle " + help + "/Sprite_Tabs/Sprite_Weapon on", "show " + help);
                Assert.Contains("Label_Desc label=\"基础炮台，简单实用\"", weapon);
                Assert.DoesNotContain("蝴蝶飞鱼", weapon);
                Assert.DoesNotContain("Template3", weapon);
                // The prop tab lists its own items by name.
                Assert.Contains("Label_Name label=\"经验卡\"", play.Do("toggle " + help + "/Sprite_Tabs/Sprite_Prop on", "show " + help));
            }
        }

        [Fact]
        public void ServiceOpensTheWebViewAndDepositHandsItsUrlOn()
        {
            using (Play play = new Play().Guest())
            {
                string service = play.Do("click " + Menu + "/Button_Menu", "wait 0.5", "click " + Menu + "/Menu_Row/Button_Service",
                    "show " + Camera + "WebViewUI");
                Assert.Contains("Sprite_Web", service);
                // The deposit button opens no dialog; Play prints the Application.OpenURL call, so
                // the test can check the address that is handed on.
                string deposit = play.Do("click " + Menu + "/Menu_Column/Button_Cunkuan");
                Assert.Contains("Application.OpenURL https://www.payportal.example/Login2/default.aspx?fund=mobile", deposit);
            }
        }

        [Fact]
        public void GuestBindsAnAccountAndTheCardShowsItsId()
        {
            using (Play play = new Play().Guest())
            {
                // Binding with a valid account and password shows id 1001 on the card and closes
                // the panel; after a restart the card still shows it, so the binding came from the
                // server.
                string card = play.Do("open Panel_BindNORDETIA", "input " + Bind + "/Input_Account fisher1", "input " + Bind + "/Input_Password secret1",
                    "click " + Bind + "/Sprite_SumitBt", "wait 1", "show " + Camera.TrimEnd('/'));
                Assert.Contains("Label label=\"1001\"", card);
                Assert.DoesNotContain("Panel_BindNORDETIA", card);
                play.Quit();
                Assert.Contains("Label label=\"1001\"", play.Start().Do("wait 3", "show " + Card + "/Sprite_IDBg"));
            }
        }

        [Fact]
        public void BindingRefusesAShortAccountAndASecondBinding()
        {
            using (Play play = new Play().Guest())
            {
                // A three-character account is under the 4 to 16 the bind panel accepts; the tip
                // appears and the card's id label stays empty.
                string shortAccount = play.Do("open Panel_BindNORDETIA", "input " + Bind + "/Input_Account abc", "input " + Bind + "/Input_Password secret1",
                    "click " + Bind + "/Sprite_SumitBt", "wait 0.5", "show " + Tip, "show " + Card + "/Sprite_IDBg");
                Assert.Contains("账号长度为4-16位", shortAccount);
                Assert.Contains("Label label=\"\"", shortAccount);
                // The password field keeps secret1 from before, so fisher1 binds; a second
                // binding, with fisher2, is then refused with the already-bound tip.
                string second = play.Do("click " + Tip + "/ok", "input " + Bind + "/Input_Account fisher1", "click " + Bind + "/Sprite_SumitBt", "wait 1",
                    "open Panel_BindNORDETIA", "input " + Bind + "/Input_Account fisher2", "input " + Bind + "/Input_Password secret1",
                    "click " + Bind + "/Sprite_SumitBt", "wait 1", "show " + Tip);
                Assert.Contains("该账号已被绑定", second);
            }
        }

        [Fact]
        public void ContactDialogShowsThePhoneAndTheMailEachInItsLabel()
        {
            using (Play play = new Play().Guest())
            {
                // Each label begins with its own prefix: the phone in Label_Phone and the mail
                // address in Label_Mail.
                string contact = play.Do("open ContactDialogUI", "show " + Camera + "ContactDialogUI");
                Assert.Contains("Label_Phone label=\"联系电话：", contact);
                Assert.Contains("Label_Mail label=\"联系邮箱：", contact);
            }
        }

        [Fact]
        public void EscapeLeavesTheLobbyAndTheDeviceNoLongerLogsInOnItsOwn()
        {
            using (Play play = new Play().Guest())
            {
                // Escape returns to the login screen with its guest button; after a restart the
                // login screen still shows, so the device no longer logs in on its own.
                Assert.Contains("Sprite_GuestLogin", play.Do("key Escape", "wait 2", "show " + Camera + "LoginUI"));
                play.Quit();
                Assert.Contains("Sprite_GuestLogin", play.Start().Do("wait 3", "show " + Camera + "LoginUI"));
            }
        }
    }
}
