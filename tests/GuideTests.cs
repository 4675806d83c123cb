/*
 * Drives the game through Play, which runs the client, takes command strings such as click, press,
 * release, wait and show, and returns what its show commands print as text. Two tests start from
 * the guide's dialog in the lobby: one walks every guide step, checking the tip each step shows,
 * and leaves to the lobby; the other skips into a room. The third test bypasses the UI and opens a
 * NetMgr connection to Play's server to check which guide states it accepts before and after
 * login, using Next to wait for each reply. The Player collection keeps these tests from running
 * alongside the other classes in it.
 */
using System;
using System.Collections;
using System.Threading;
using MileZa.Net;
using Xunit;

namespace Tests
{
    // Issue 8: the guide, from its dialog in the lobby: played from its first step to its last and back to the lobby, or skipped into a room.
    [Collection("Player")]
    public class GuideTests
    {
        const string Dialog = "UI Root/Camera/GuideDialogUI";
        const string Guide = "UIGame2/Camera";
        const string Panel = Guide + "/GuidePanel";
        /// <summary>
        /// A complete click command rather than a path, so each use advances the guide by one tap
        /// on its mask.
        /// </summary>
        const string Mask = "click " + Panel + "/Mask";

        // A guest from the login screen to the lobby, the guide's dialog opened there.
        static string OpenDialog(Play play)
        {
            // Returns the dialog's printout, which the skip test checks for its welcome text.
            return play.Guest().Do("open GuideDialogUI", "show " + Dialog);
        }

        [Fact]
        public void TheGuideShowsEachStepAdvancesOnItsActionAndItsExitReturnsToTheLobby()
        {
            using (Play play = new Play())
            {
                OpenDialog(play);
                // The wait gives the guide scene a second to come up before its panel is printed.
                Assert.Contains("欢迎来到新手引导！", play.Do("click " + Dialog + "/Enter", "wait 1", "show " + Panel));
                // Each step is checked the same way: tap the mask, wait 0.1 s, then find that
                // step's tip object by name in the printout.
                Assert.Contains("batteryTip", play.Do(Mask, "wait 0.1", "show " + Guide + "/area0"));
                Assert.Contains("HitTips", play.Do(Mask, "wait 0.1", "show " + Panel));
                // the guided fish swims on while the shot flies: aimed ahead of the tip, the shot catches it
                string hit = play.Do("press " + Panel + "/HitTips 360 540", "click " + Panel + "/HitTips", "release " + Panel + "/HitTips",
                    "show bulletPool", "wait 1", "show " + Guide + "/area0/userInfo/coinCount");
                Assert.Contains("bullet0(Clone)", hit);
                // The coin count after this catch and after the later kill, 10010 and then 10020,
                // rises by 10 for each guided catch.
                Assert.Contains("coinCount label=\"10010\"", hit);
                // No tap here: the next text appears on its own once the 1.1 s wait is over.
                Assert.Contains("这里显示你的金币和钻石。", play.Do("wait 1.1", "show " + Panel));
                Assert.Contains("batterCoinTip", play.Do(Mask, "wait 0.1", "show " + Guide + "/area0"));
                Assert.Contains("batteryDiamondTip", play.Do(Mask, "wait 0.1", "show " + Guide + "/area0"));
                Assert.Contains("点击“+”可以提高炮值", play.Do(Mask, "wait 0.1", "show " + Panel));
                Assert.Contains("batterLevelUpTip", play.Do(Mask, "wait 0.1", "show " + Guide + "/area0"));
                string levelUp = Guide + "/wareHouseDialogUI/dialogPanel/levelUpDialog/rightPanel/Sprite_shengjibt";
                Assert.Contains("Sprite_shengjibt", play.Do("click " + Guide + "/area0/addGun", "wait 0.1", "show " + Guide + "/wareHouseDialogUI"));
                // Clicking the upgrade closes the warehouse dialog; 0.6 s later the success text
                // is in the printout and the dialog is gone.
                string upgraded = play.Do("click " + levelUp, "wait 0.6", "show " + Guide);
                Assert.DoesNotContain("wareHouseDialogUI", upgraded);
                Assert.Contains("炮台升级成功", upgraded);
                string value = play.Do(Mask, "wait 0.1", "show " + Guide + "/area0");
                // The gun value reads 50 once the upgrade has taken effect.
                Assert.Contains("gunValue label=\"50\"", value);
                Assert.Contains("batteryValueTip", value);
                Assert.Contains("试试锁定吧", play.Do(Mask, "wait 0.1", "show " + Panel));
                // After a 2 s wait, the lock button in the prop bar carries a guide marker.
                Assert.Contains("guide", play.Do(Mask, "wait 2", "show " + Guide + "/prop/attribute2"));
                // the lock: the fish stop, its tip; then a second fish to switch to, and the shot that kills it
                string locked = play.Do("click " + Guide + "/prop/attribute2", "wait 0.5", "show " + Guide + "/prop/attribute2", "show " + Panel);
                // suoding_2 is the lock button's sprite while the lock is on.
                Assert.Contains("attribute2 sprite=suoding_2", locked);
                Assert.Contains("锁定后，炮弹会自动追踪目标鱼。", locked);
                Assert.Contains("ChangFishTips", play.Do("click " + Panel + "/m_groupTip2/TipsMask", "wait 0.5", "show " + Panel));
                // Pressing at 132,540 picks the second fish, and the kill tip follows.
                Assert.Contains("KillFishTips", play.Do("press " + Panel + "/ChangFishTips 132 540", "click " + Panel + "/ChangFishTips",
                    "release " + Panel + "/ChangFishTips", "wait 0.1", "show " + Panel));
                // The shot is aimed at 640,200 through the mask; one second of flight adds the
                // next 10 coins.
                string killed = play.Do("press " + Panel + "/Mask 640 200", Mask, "release " + Panel + "/Mask", "wait 1",
                    "show " + Guide + "/area0/userInfo/coinCount");
                Assert.Contains("coinCount label=\"10020\"", killed);
                Assert.Contains("恭喜完成新手引导！", play.Do("wait 2", "show " + Panel));
                Assert.Contains("ExiteTips", play.Do(Mask, "wait 0.1", "show " + Guide + "/Menu/buttonBar/quitButton"));
                // the exit tip is shown once: a lock taken after it stays on through the next tap on the mask
                Assert.Contains("sprite=suoding_2", play.Do("click " + Guide + "/prop/attribute2", "press " + Panel + "/Mask 640 200", Mask,
                    "release " + Panel + "/Mask", "wait 0.1", "show " + Guide + "/prop/attribute2"));
                // The quit button leads back to the lobby, whose player card shows the gold
                // background.
                string lobby = play.Do("click " + Guide + "/Menu/buttonBar/quitButton", "wait 1", "show UI Root/Camera/PersonalInfoUI");
                Assert.Contains("Sprite_GoldBg", lobby);
            }
        }

        [Fact]
        public void SkippingTheGuideSeatsThePlayerInARoom()
        {
            using (Play play = new Play())
            {
                Assert.Contains("欢迎来到捕鱼世界！", OpenDialog(play));
                // Skipping seats the guest in UIGame1 within 1.5 s, with a Guest nickname and 1000
                // coins.
                string room = play.Do("click " + Dialog + "/Skip", "wait 1.5", "show UIGame1/Camera/area0");
                Assert.Contains("nickName label=\"Guest", room);
                Assert.Contains("coinCount label=\"1000\"", room);
            }
        }

        [Fact]
        public void TheServerKeepsAKnownGuideStateOfALoggedInPlayerOnly()
        {
            using (Play play = new Play())
            {
                NetMgr net = NetMgr.GetSingletonPtr();
                // A connection of its own through NetMgr's singleton, under the client name
                // guide-rules, to the port of Play's server.
                net.StartNet("guide-rules", "127.0.0.1", play.Server.Port);
                try
                {
                    Next(net, MSGENTITY_TYPE.MSGENTITY_TYPE_CONNECT);
                    // Sent before any login, so the server answers with the user-info error code.
                    net.SendGuideState("1");
                    Assert.Equal((byte)LOCAL_ERROR_CODE.EC_GetUserInfo_Faild, ((MsgEntityException)Next(net, MSGENTITY_TYPE.MSGENTITY_TYPE_EXCEPTION)["obj"]).type);
                    // Client info goes first, then the login, and the login reply is awaited
                    // before any further state is sent.
                    net.SendClientInfo("guide-rules", "a03");
                    net.SendLogin();
                    Next(net, MSGENTITY_TYPE.MSGENTITY_TYPE_LOGIN);
                    // A state of 5 is refused as a parameter error, while 2 is stored and echoed
                    // back in a guide-state reply.
                    net.SendGuideState("5");
                    Assert.Equal((byte)LOCAL_ERROR_CODE.EC_Param_Cont_ERROR, ((MsgEntityException)Next(net, MSGENTITY_TYPE.MSGENTITY_TYPE_EXCEPTION)["obj"]).type);
                    net.SendGuideState("2");
                    Assert.Equal("2", ((MsgEntityGuideState)Next(net, MSGENTITY_TYPE.MSGENTITY_TYPE_guidstate)["obj"]).state);
                }
                finally
                {
                    // Stopped in finally so the shared singleton does not carry this connection
                    // into later tests.
                    net.StopNet();
                }
            }
        }

        // The next message of that type within 10 s, the others passed over.
        static Hashtable Next(NetMgr net, MSGENTITY_TYPE type)
        {
            // Each of up to 1000 rounds drains every queued message and then sleeps 10 ms, about
            // 10 s in all; messages of other types are dropped for good, so a later call cannot
            // see them.
            Hashtable table = null;
            for (int i = 0; i < 1000; i++)
            {
                while (net.GetOneNetRecvData(ref table))
                    if ((MSGENTITY_TYPE)table["type"] == type)
                        return table;
                Thread.Sleep(10);
            }
            throw new TimeoutException("no " + type);
        }
    }
}
