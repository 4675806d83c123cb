/*
 * Plays the fishing room through the Play helper: it types click, press, key, wait and show
 * commands into the Player process and asserts on the printed object tree. Other joins the same
 * server as a second client where a test needs to spend coins, share a desk or send raw requests.
 * Server timing fields such as FishEvery, TideEvery and TideFor are set after the Play is built
 * and before the room is entered. Small helpers walk from login through the lobby into the room
 * and pull numbers out of the printed text.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using MileZa.Net;
using sg.gf.mina.Entity;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Issue 6: the fishing room from the Player against the stand-in server: enter, fish, fire, catch, tides, other players, leave.
    [Collection("Player")]
    public class RoomTests
    {
        /// <summary>
        /// Path prefix of the room's UI objects in the Player's printed tree.
        /// </summary>
        const string Room = "UIGame1/Camera";
        /// <summary>
        /// The room's background collider: press, click and release on it are how the tests aim and
        /// fire.
        /// </summary>
        const string Sea = Room + "/backCollider";

        // A guest from the login screen to the room, its own seat shown.
        static string Enter(Play play)
        {
            // Guest starts the Player and logs in, leaving it at the lobby that EnterFromLobby
            // starts from.
            return EnterFromLobby(play.Guest());
        }

        static string EnterFromLobby(Play play)
        {
            // The 1.5 s wait gives the room time to open before its tree is printed.
            return play.Do("click UI Root/middleScene/Scenery/Panel/startButton", "wait 1.5", "show " + Room);
        }

        static long Coins(string shown)
        {
            // Only the first coinCount label in the text is read, so callers print a single seat.
            // With no match, the group is empty and long.Parse throws.
            return long.Parse(Regex.Match(shown, "coinCount label=\"(\\d+)\"").Groups[1].Value);
        }

        static int Count(string text, string what)
        {
            // The text is escaped so the parentheses in "(Clone)" match literally; matches are
            // counted without overlap.
            return Regex.Matches(text, Regex.Escape(what)).Count;
        }

        [Fact]
        public void StartButtonSeatsThePlayerWithItsNameLevelCoinsAndGunAndFishFollow()
        {
            using (Play play = new Play())
            {
                // A new guest starts at level 1 with 1000 coins and gun value 5.
                string room = Enter(play);
                Assert.Contains("nickName label=\"Guest", room);
                Assert.Contains("level label=\"LV.1\"", room);
                Assert.Contains("coinCount label=\"1000\"", room);
                Assert.Contains("gunValue label=\"5\"", room);
                // c30 told the server the room is up: the desk's first fish, a big one
                Assert.Contains("fish18(Clone)", play.Do("show fishPool"));
            }
        }

        [Fact]
        public void NewFishComeSingleGroupedAndChainedAndLeaveAtTheirPathsEnd()
        {
            using (Play play = new Play())
            {
                // One fish a second for the 6 s wait is enough for a single fish, a group and a
                // chain to arrive.
                play.Server.FishEvery = 1f;
                Enter(play);
                string sea = play.Do("wait 6", "show fishPool");
                Assert.Contains("fish5(Clone)", sea);
                Assert.Equal(3, Count(sea, "fish0(Clone)"));
                // Counts fish6 objects whose next printed line is an indented chain child, that
                // is, the three chained fish.
                Assert.Equal(3, Count(sea, "fish6(Clone)\n    chain"));
                // the first, fast fish has crossed the sea and gone
                Assert.DoesNotContain("fish18(Clone)", sea);
            }
        }

        [Fact]
        public void PressingTheSeaFiresAndTheGunValueLeavesTheCoins()
        {
            using (Play play = new Play())
            {
                Enter(play);
                // Press and release aim the gun, the click between them fires once at gun value 5:
                // 1000 - 5 = 995.
                string fired = play.Do("press " + Sea + " 390 600", "click " + Sea, "release " + Sea, "wait 0.2",
                    "show bulletPool", "show " + Room + "/area0/userInfo/coinCount");
                Assert.Contains("bullet0(Clone)", fired);
                Assert.Contains("coinCount label=\"995\"", fired);
                // After leaving for the lobby the player card shows the same 995, so the shot's
                // cost was kept by the server, not just by the room's label.
                Assert.Contains("label=\"995\"", play.Do("key Escape", "wait 2", "show UI Root/Camera/PersonalInfoUI/Sprite_GoldBg"));
            }
        }

        [Fact]
        public void WithTooFewCoinsTheSeaOpensTheShopInsteadOfFiring()
        {
            using (Play play = new Play())
            {
                // the same guest, from this device first, spends its coins at a desk
                string data = Engine.DataPath;
                // The device id is read while Engine.DataPath points at the Player's data folder,
                // then the old path is put back, so Other logs in as the guest the Player will
                // later find on its device.
                Engine.DataPath = Path.GetFullPath(play.Data);
                string device = SystemInfo.deviceUniqueIdentifier;
                Engine.DataPath = data;
                using (Other client = new Other(play, device))
                {
                    MsgEntityInDeskOwn desk = client.Sit();
                    // 100 shots at gun value 10 spend the guest's 1000 coins exactly; the 100th
                    // FAPAO_OWN reply carries the balance of 0.
                    for (int i = 0; i < 100; i++)
                        client.Fire(desk, i, 10);
                    Assert.Equal(0, ((MsgEntityFapaoOwn)client.Last(MSGENTITY_TYPE.MSGENTITY_TYPE_FAPAO_OWN, 100)["obj"]).jinbishu);
                    client.Net.SendQuitGamescene(desk.zhuohao);
                }
                // The Player starts only after Other has left the desk and disconnected; the wait
                // lets it log in and reach the lobby.
                play.Start().Do("wait 3");
                string room = EnterFromLobby(play);
                Assert.Contains("coinCount label=\"0\"", room);
                Assert.Contains("coinShort", room);
                // With 0 coins a click on the sea must open the shop and fire nothing.
                string refused = play.Do("click " + Sea, "wait 0.5", "show " + Room, "show bulletPool");
                Assert.Contains("Panel_Shop", refused);
                Assert.DoesNotContain("bullet0(Clone)", refused);
            }
        }

        [Fact]
        public void ABulletThatKillsAFishFliesItsCoinsToTheSeatAndCountsTheLabelUp()
        {
            using (Play play = new Play())
            {
                play.Server.FishEvery = 0.5f;
                Enter(play);
                // shots straight up, 5 coins each, until a catch pays more than they took; the bullets go on until they hit
                play.Do("press " + Sea + " 390 600", "release " + Sea);
                bool flew = false;
                long coins = 1000;
                int shots = 0;
                string seen = "";
                // The loop ends after 80 shots or once the balance rises above what the shots
                // alone would leave. For example, after 10 shots the floor is 1000 - 50 = 950, and
                // any reading above 950 means a catch paid.
                while (shots < 80 && coins <= 1000 - 5 * shots)
                {
                    string now = play.Do("click " + Sea, "wait 0.4", "show animationPool", "show " + Room + "/area0/userInfo/coinCount");
                    shots++;
                    // A coin animation seen after any single shot is enough.
                    flew |= now.Contains("coin(Clone)");
                    coins = Coins(now);
                    // Everything printed is kept as the failure message for the asserts below.
                    seen += now;
                }
                Assert.True(flew, seen);
                Assert.True(coins > 1000 - 5 * shots, seen);
                // the server's experience for the catch shows on the seat
                Assert.DoesNotContain("label=\"0/100\"", play.Do("show " + Room + "/area0/userInfo/experienceBar"));
            }
        }

        [Fact]
        public void ATideClearsTheFishRunsItsOwnAndItsEndBringsNewFishBack()
        {
            using (Play play = new Play())
            {
                // A tide every 2 s that lasts 12 s, so one tide is running when the room is
                // checked.
                play.Server.TideEvery = 2f;
                play.Server.TideFor = 12f;
                Enter(play);
                Assert.Contains("modelTitle", play.Do("wait 1.5", "show " + Room + "/tide"));
                // the fish there were swim off fast; the server sends no more
                Assert.DoesNotContain("(Clone)", play.Do("wait 3.5", "show fishPool"));
                // During the tide the server sends its own tide fish, types 13 and 7 here.
                string tide = play.Do("wait 3.5", "show fishPool");
                Assert.Contains("fish13(Clone)", tide);
                Assert.Contains("fish7(Clone)", tide);
                // Five seconds later the tide has ended and ordinary fish such as type 10 come
                // again.
                Assert.Contains("fish10(Clone)", play.Do("wait 5", "show fishPool"));
            }
        }

        [Fact]
        public void AnotherPlayerAtTheTableSitsFiresCatchesAndLeaves()
        {
            using (Play play = new Play())
            {
                play.Server.FishEvery = 0.5f;
                Enter(play);
                using (Other other = new Other(play, "room-other"))
                {
                    MsgEntityInDeskOwn desk = other.Sit();
                    // The Player already holds seat 0, so Other gets seat 1 and sees exactly one
                    // other user.
                    Assert.Equal(1, desk.userofdesk.zuoweihao);
                    Assert.Single(desk.userothers);
                    string seat = play.Do("wait 0.5", "show " + Room + "/area1");
                    Assert.Contains("nickName label=\"Guest", seat);
                    Assert.Contains("coinCount label=\"1000\"", seat);

                    // An angle of 90 sends the bullet to the left, along the bottom of the sea, so
                    // it should not hit a fish.
                    other.Fire(desk, 0, 10, 90f);     // to the left, along the bottom of the sea, clear of the fish
                    string fired = play.Do("wait 0.2", "show " + Room + "/area1", "show bulletPool");
                    // 1000 - 10 = 990, and the Player shows the other seat's new gun value.
                    Assert.Contains("coinCount label=\"990\"", fired);
                    Assert.Contains("gunValue label=\"10\"", fired);
                    Assert.Contains("bullet0(Clone)", fired);

                    // a big fish: it takes its odds times five in gun value, and pays its odds times the gun value
                    MsgEntityNewFish big;
                    // Skips fish until one of type 13 or above that is not type 24 arrives.
                    do
                        big = (MsgEntityNewFish)other.Next(MSGENTITY_TYPE.MSGENTITY_TYPE_NEWFISH)["obj"];
                    while (big.fishtype < 13 || big.fishtype == 24);
                    MinaFish fish = new MinaFish { nFishid = big.fishid, nFishType = big.fishtype, nFishSmallType = big.fishsmalltype };
                    // (x + 19) / 20 rounds up integer division by 20. For example, basebeilv 40
                    // gives 219 / 20 = 10 shots, and 42 gives 229 / 20 = 11.
                    int shots = (big.basebeilv * 5 + 19) / 20;
                    for (int i = 1; i <= shots; i++)
                    {
                        other.Fire(desk, i, 10);
                        // Each shot is followed by a report that its bullet hit the big fish.
                        other.Net.SendFishDead(desk.zhuohao, 1, i, 1, new[] { fish }, 100, 1, new MinaFish[0]);
                    }
                    MsgEntityFishDeadOwn dead = (MsgEntityFishDeadOwn)other.Next(MSGENTITY_TYPE.MSGENTITY_TYPE_FISHDEAD_OWN)["obj"];
                    // The payout is the fish's odds times gun value 10.
                    Assert.Equal(big.basebeilv * 10, dead.addjinbi);
                    string caught = play.Do("wait 0.5", "show " + Room + "/area1", "show " + Room + "/bingo/BingoItem1");
                    Assert.True(Coins(caught) >= dead.jinbishu, caught);     // and what a level reached may add
                    Assert.Contains("Holder2\n    Label label=\"" + dead.addjinbi + "\"", caught);
                    Assert.Contains("level label=\"LV.2\"", caught);
                    // The catch lifts the guest to level 2 with experience basebeilv - 100 out of
                    // 200. For example, basebeilv 150 shows "50/200".
                    Assert.Contains("experienceBar label=\"" + (big.basebeilv - 100) + "/200\"", caught);

                    other.Net.SendQuitGamescene(desk.zhuohao);
                    string left = play.Do("wait 0.5", "show " + Room);
                    // After the other player quits, its seat is removed and the empty-seat marker
                    // for seat 1 is shown instead.
                    Assert.DoesNotContain("area1", left);
                    Assert.Contains("waitJoin1", left);

                    // back at the table after it: the player who sat first leaves too
                    play.Do("key Escape", "wait 2");
                    // Other sits while the Player is in the lobby, so it now holds seat 0 and the
                    // Player takes seat 1 on re-entry.
                    other.Sit();
                    Assert.Contains("nickName label=\"Guest", EnterFromLobby(play));
                    other.Net.SendQuitGamescene(other.Desk.zhuohao);
                    left = play.Do("wait 0.5", "show " + Room);
                    // When Other quits this time, it is seat 0 that disappears.
                    Assert.DoesNotContain("area0", left);
                    Assert.Contains("waitJoin0", left);
                }
            }
        }

        [Fact]
        public void EscapeAndTheBackButtonReturnToTheLobbyAndFreeTheSeat()
        {
            using (Play play = new Play())
            {
                // The Player waits in the lobby so Other can sit first and hold seat 0.
                play.Guest();
                using (Other other = new Other(play, "room-first"))
                {
                    other.Sit();
                    // the Player takes the second seat, bottom right
                    Assert.Contains("area1", EnterFromLobby(play));
                    // Other is told of the Player's arrival at seat 1.
                    Assert.Equal(1, ((MsgEntityInDeskOther)other.Next(MSGENTITY_TYPE.MSGENTITY_TYPE_INDESKOTHER)["obj"]).userofdesk.zuoweihao);
                    Assert.Contains("Sprite_GoldBg", play.Do("key Escape", "wait 2", "show UI Root/Camera/PersonalInfoUI"));
                    // Escape must free seat 1 on the server, which Other learns of as a quit
                    // message.
                    Assert.Equal(1, ((MsgEntityQuit)other.Next(MSGENTITY_TYPE.MSGENTITY_TYPE_QUIT)["obj"]).zuoweihao);

                    EnterFromLobby(play);
                    // This arrival message is read first so the next QUIT read is the one caused
                    // by the quit button.
                    other.Next(MSGENTITY_TYPE.MSGENTITY_TYPE_INDESKOTHER);
                    Assert.Contains("Sprite_GoldBg", play.Do("click " + Room + "/Menu/buttonBar/quitButton", "wait 2", "show UI Root/Camera/PersonalInfoUI"));
                    Assert.Equal(1, ((MsgEntityQuit)other.Next(MSGENTITY_TYPE.MSGENTITY_TYPE_QUIT)["obj"]).zuoweihao);
                }
            }
        }

        [Fact]
        public void TheServerRefusesSeatsAndShotsItCannotAllow()
        {
            // No Player process is started; only Other talks to the server.
            using (Play play = new Play())
            using (Other client = new Other(play, "room-rules"))
            {
                client.Net.SendInDesk(1, 0);        // the second scenery asks for level 10
                Assert.Equal((byte)LOCAL_ERROR_CODE.EC_Userlevel_NotEnough, client.Error());
                client.Net.SendInDesk(0, 1);        // a battery it doesn't own
                Assert.Equal((byte)LOCAL_ERROR_CODE.EC_Weapontype_ERROR, client.Error());
                MsgEntityInDeskOwn desk = client.Sit();
                client.Fire(desk, 0, 50);           // battery 0 at force level 0 goes up to 10
                Assert.Equal((byte)LOCAL_ERROR_CODE.EC_Paovalue_ERROR, client.Error());
                // Seat 2 is not the seat this desk gave the client.
                client.Net.SendFaPao(desk.zhuohao, 2, 10, 1, new[] { new MinaPaoDan() }, 0);
                Assert.Equal((byte)LOCAL_ERROR_CODE.EC_ZhuohaoZuoweihao_NotSame, client.Error());

                // a fish of odds 10 takes 25 in gun value: a spent bullet's second hit doesn't count, the third bullet kills it
                MsgEntityNewFish small;
                // Waits for a fish of type 5, the odds-10 fish the arithmetic below relies on.
                do
                    small = (MsgEntityNewFish)client.Next(MSGENTITY_TYPE.MSGENTITY_TYPE_NEWFISH)["obj"];
                while (small.fishtype != 5);
                MinaFish fish = new MinaFish { nFishid = small.fishid, nFishType = 5, nFishSmallType = 5 };
                client.Fire(desk, 1, 10);
                client.Fire(desk, 2, 10);
                // Bullet 2 is reported twice; the second report must add nothing. After bullets 1
                // and 2 only 20 of the 25 needed are counted.
                foreach (int bullet in new[] { 1, 2, 2 })
                    client.Net.SendFishDead(desk.zhuohao, 0, bullet, 1, new[] { fish }, 100, 1, new MinaFish[0]);
                // The third bullet brings the spent gun value to 30, at least the 25 needed, so
                // its hit kills the fish.
                client.Fire(desk, 3, 10);
                client.Net.SendFishDead(desk.zhuohao, 0, 3, 1, new[] { fish }, 100, 1, new MinaFish[0]);
                MsgEntityFishDeadOwn dead = (MsgEntityFishDeadOwn)client.Next(MSGENTITY_TYPE.MSGENTITY_TYPE_FISHDEAD_OWN)["obj"];
                Assert.Equal(100, dead.addjinbi);
                // Only the three accepted shots cost coins, since the refused shots above cost
                // nothing: 1000 - 30 + 100 = 1070.
                Assert.Equal(1000 - 30 + 100, dead.jinbishu);
            }
        }
    }
}
