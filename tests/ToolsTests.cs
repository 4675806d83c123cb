using System;
using System.Collections;
using System.Threading;
using MileZa.Net;
using sg.gf.mina.Entity;
using Xunit;

namespace Tests
{
    // Issue 7: the fishing room's tools from the Player against the stand-in server: gun value, batteries, the weapon
    // warehouse, upgrades, lock, props, bombs, super weapons, chat, the online award, levels.
    [Collection("Player")]
    public class ToolsTests
    {
        const string Room = "UIGame1/Camera";
        const string Sea = Room + "/backCollider";
        const string Seat = Room + "/area0";
        const string Coins = Seat + "/userInfo/coinCount";
        const string WareHouse = Room + "/wareHouseDialogUI";
        /// <summary>
        /// Ends in a slash so card names such as item1 append directly.
        /// </summary>
        const string Cards = WareHouse + "/frame/Scroll View/Grid/";
        const string Upgrade = WareHouse + "/dialogPanel/levelUpDialog";
        const string Chat = Room + "/chatDialog";
        const string Exchange = "UI Root/Camera/ExchangeCenterUI";

        // A guest from the login screen to the lobby.
        static Play Lobby(Play play)
        {
            return play.Guest();
        }

        // From the lobby to the room, with pearls exchanged for 100000 coins as many times as asked first.
        static string EnterFromLobby(Play play, int exchanges = 0)
        {
            // Each exchange adds 100000 coins to the 1000 a new guest has. For example, one
            // exchange gives 101000.
            if (exchanges > 0)
            {
                play.Do("open ExchangeCenterUI", "wait 1", "click " + Exchange + "/obj_Tabs/Toggle_Virtual", "wait 1");
                for (int i = 0; i < exchanges; i++)
                    play.Do("click " + Exchange + "/Obj_ScrollView/obj_Virtual/Panel/Template1/Img1/Button", "wait 0.3");
                play.Do("click " + Exchange + "/Sprite_CloseBt");
            }
            return play.Do("click UI Root/middleScene/Scenery/Panel/startButton", "wait 1.5", "show " + Room);
        }

        static string Enter(Play play, int exchanges = 0)
        {
            return EnterFromLobby(Lobby(play), exchanges);
        }

        // The starter gift of the mailbox (super weapons 21 x2, 22 x1; bombs 41 x3, 42 x1) into the bag, then to the room.
        static string EnterWithGift(Play play)
        {
            return EnterFromLobby(TakeGift(Lobby(play)));
        }

        static Play TakeGift(Play play)
        {
            play.Do("click UI Root/Camera/MainMenuUI/Menu_Column/Button_Mail", "wait 0.5", "click UI Root/Camera/Panel_Mail/Sprite_MailBg/Panel/Template2",
                "click UI Root/Camera/Panel_Mail/Sprite_GetBt", "wait 0.5", "click UI Root/Camera/Panel_Mail/Sprite_CloseBt");
            return play;
        }

        static string Fire(Play play)
        {
            // Press, click and release at one point fire a single shot. Half a second lets the
            // coin label catch up with its cost.
            return play.Do("press " + Sea + " 390 600", "click " + Sea, "release " + Sea, "wait 0.5", "show " + Coins);
        }

        [Fact]
        public void PlusAndMinusStepTheGunValueWithinTheCannonsLimitAndTheShotCostsIt()
        {
            using (Play play = new Play())
            {
                Enter(play);
                Assert.Contains("gunValue label=\"10\"", play.Do("click " + Seat + "/addGun", "show " + Seat + "/muzzle"));
                // The shot costs the gun value: 1000 - 10 = 990, then 990 - 5 = 985.
                Assert.Contains("coinCount label=\"990\"", Fire(play));
                Assert.Contains("gunValue label=\"5\"", play.Do("click " + Seat + "/subGun", "show " + Seat + "/muzzle"));
                Assert.Contains("coinCount label=\"985\"", Fire(play));
                // a new cannon goes up to 10: one more step keeps it there and offers the upgrade
                string top = play.Do("click " + Seat + "/addGun", "click " + Seat + "/addGun", "show " + Seat + "/muzzle", "show " + Upgrade);
                Assert.Contains("gunValue label=\"10\"", top);
                Assert.Contains("nextValue label=\"下一级炮值：50\"", top);
            }
        }

        [Fact]
        public void TheWarehouseListsTheCannonsAndBuysOneWithCoinsElseSaysTheyAreTooFew()
        {
            using (Play play = new Play())
            {
                Enter(play);
                string cards = play.Do("click " + Room + "/Menu/buttonBar/wareHouseButton", "show " + Cards);
                Assert.Contains("item0 sprite=mine-bg", cards);
                Assert.Contains("hook sprite=mine-tips-shiyongzhong", cards);
                Assert.Contains("cost label=\"20000\"", cards);
                Assert.Contains("cost label=\"200000\"", cards);
                // The list holds five cards, item0 to item4, and nothing beyond.
                Assert.DoesNotContain("item5", cards);
                string asked = play.Do("click " + Cards + "item1/buttonBg", "show " + WareHouse + "/dialogPanel");
                Assert.Contains("tipContent label=\"是否花费20000金币购买疾风炮？\"", asked);
                // With 1000 coins, the 20000 purchase is refused.
                Assert.Contains("UIlable label=\"金币不足！\"", play.Do("click " + WareHouse + "/dialogPanel/purchaseDialog/Sprite_ok", "wait 0.5",
                    "show " + WareHouse + "/dialogPanel"));

                // Escape leaves the room for the lobby, so one exchange can be made before
                // entering again.
                play.Do("key Escape", "wait 2");
                EnterFromLobby(play, 1);
                string bought = play.Do("click " + Room + "/Menu/buttonBar/wareHouseButton", "click " + Cards + "item1/buttonBg",
                    "click " + WareHouse + "/dialogPanel/purchaseDialog/Sprite_ok", "wait 1", "show " + Cards + "item1", "show " + Coins);
                // The newline pins the exact sprite, because mine-tips-shiyong is also a prefix of
                // mine-tips-shiyongzhong.
                Assert.Contains("hook sprite=mine-tips-shiyong\n", bought);
                Assert.DoesNotContain("cost label", bought);
                // 1000 + 100000 - 20000 = 81000.
                Assert.Contains("coinCount label=\"81000\"", bought);
            }
        }

        [Fact]
        public void SwitchingTheBatteryChangesTheGunAndItsBulletsAndTheOthersSeeIt()
        {
            using (Play play = new Play())
            {
                Enter(play, 1);
                // A fresh name per run keeps the second seat's account apart from earlier runs.
                using (Other other = new Other(play, "tools-" + Guid.NewGuid().ToString("N")).Seated())
                {
                    // The gun goes to 10 first, so the 5 seen after the switch comes from the new
                    // battery, not from the old value.
                    play.Do("click " + Seat + "/addGun", "click " + Room + "/Menu/buttonBar/wareHouseButton", "click " + Cards + "item1/buttonBg",
                        "click " + WareHouse + "/dialogPanel/purchaseDialog/Sprite_ok", "wait 1");
                    // Clicking the card itself, not its buy button, equips the battery.
                    string gun = play.Do("click " + Cards + "item1", "click " + WareHouse + "/frame/button_close", "wait 0.5", "show " + Seat + "/muzzle");
                    Assert.Contains("paoguangunFire", gun);
                    Assert.Contains("gunValue label=\"5\"", gun);
                    // The other seat sees the player's seat 0 switch to weapon type 1.
                    MsgEntitySwitchWeaponOther seen = other.Next<MsgEntitySwitchWeaponOther>(MSGENTITY_TYPE.MSGENTITY_TYPE_SWITCHWEAPONOTHER);
                    Assert.Equal(0, seen.zuoweihao);
                    Assert.Equal(1, seen.weapontype);
                    Assert.Contains("bullet1(Clone)", play.Do("press " + Sea + " 390 600", "click " + Sea, "release " + Sea, "show bulletPool"));
                    Assert.Equal(5, other.Next<MsgEntityFapaoOther>(MSGENTITY_TYPE.MSGENTITY_TYPE_FAPAO_OTHER).paovalue);
                    // the new battery goes up to 50
                    Assert.Contains("gunValue label=\"50\"", play.Do("click " + Seat + "/addGun", "click " + Seat + "/addGun", "click " + Seat + "/addGun",
                        "show " + Seat + "/muzzle"));
                }
            }
        }

        [Fact]
        public void AnUpgradeRaisesTheCannonOneLevelOrToTheTopForItsCost()
        {
            using (Play play = new Play())
            {
                // Six exchanges give 601000 coins. One level then costs 1000, leaving 600000.
                Enter(play, 6);
                string one = play.Do("click " + Room + "/Menu/buttonBar/wareHouseButton", "click " + Cards + "item0/buttonBg",
                    "click " + Upgrade + "/rightPanel/Sprite_shengjibt", "wait 1", "show " + Upgrade + "/leftPanel", "show " + Upgrade + "/rightPanel", "show " + Coins);
                // The indentation in the shown tree encodes nesting depth, so the spaces after the
                // newline must match the panel's depth.
                Assert.Contains("Sprite_level\n    Label label=\"1\"", one);
                Assert.Contains("CurrentValue label=\"当前炮值:50\"", one);
                // The full upgrade is priced at 517000, and 600000 - 517000 = 83000 is the balance
                // checked below.
                Assert.Contains("Sprite_maxshengBt\n    Label label=\"517000\"", one);
                Assert.Contains("coinCount label=\"600000\"", one);
                string top = play.Do("wait 1.5", "click " + Upgrade + "/rightPanel/Sprite_maxshengBt", "wait 1", "show " + Upgrade, "show " + Coins,
                    "show " + Cards + "item0/MaxValue");
                Assert.Contains("Sprite_level\n      Label label=\"10\"", top);
                Assert.Contains("CurrentValue label=\"当前炮值:9999\"", top);
                // At the top level the right panel is gone and Max stands in its place.
                Assert.DoesNotContain("rightPanel", top);
                Assert.Contains("  Max\n", top);
                Assert.Contains("coinCount label=\"83000\"", top);
                Assert.Contains("MaxValue\n  Label label=\"9999\"", top);
            }
        }

        [Fact]
        public void ALockMarksTheFishBulletsSeekItAndTheOthersSeeTheLocks()
        {
            using (Play play = new Play())
            {
                // Fish arrive every half second, so one is there to lock after the first second.
                play.Server.FishEvery = 0.5f;
                Enter(play);
                using (Other other = new Other(play, "tools-" + Guid.NewGuid().ToString("N")).Seated())
                {
                    string locked = play.Do("wait 1", "click " + Room + "/prop/attribute2", "wait 0.5", "show " + Seat + "/muzzle", "show fishPool");
                    Assert.Contains("lockBar", locked);
                    Assert.Contains("targetFrame", locked);
                    MsgEntityLockFish seen = other.Next<MsgEntityLockFish>(MSGENTITY_TYPE.MSGENTITY_TYPE_LockFish);
                    Assert.Equal(0, seen.zuoweihao);
                    Assert.Equal(0, seen.type);
                    play.Do("press " + Sea + " 390 600", "wait 1", "release " + Sea);
                    Assert.Equal(1, other.Next<MsgEntityFapaoOther>(MSGENTITY_TYPE.MSGENTITY_TYPE_FAPAO_OTHER).lockfish);

                    // the other seat locks one of its fish: its lock bar shows over its gun
                    MsgEntityNewFish fish;
                    // Takes the first single fish whose type is not 24. Groups and type 24 are
                    // skipped.
                    do
                        fish = other.Next<MsgEntityNewFish>(MSGENTITY_TYPE.MSGENTITY_TYPE_NEWFISH);
                    while (fish.fishnum > 1 || fish.fishtype == 24);
                    // The lock is sent for seat 1, the other's seat, which the player shows as
                    // area1.
                    other.Net.SendLockFish(other.Desk.zhuohao, 1, fish.fishid, 0);
                    Assert.Contains("lockBar", play.Do("wait 0.5", "show " + Room + "/area1/muzzle"));
                }
            }
        }

        [Fact]
        public void PropsBoughtInTheRoomStartCountDownAndEnd()
        {
            using (Play play = new Play())
            {
                Enter(play);
                // Both props start together. The waits below are counted from here.
                string started = play.Do("click " + Room + "/prop/attribute1", "click " + Room + "/prop/attribute3", "wait 1", "show " + Room + "/prop", "show " + Coins);
                Assert.Contains("progress1", started);
                Assert.Contains("progress3", started);
                // the auto prop fires on its own
                string fired = play.Do("wait 1", "show " + Coins);
                // No shot is fired by the test, so any change in coins comes from the auto prop.
                Assert.NotEqual(CoinsOf(started), CoinsOf(fired));
                // each lasts its own time at the cannon's level (WeaponFocus.csv): speed 20 s, auto 30 s
                string speedEnded = play.Do("wait 19", "show " + Room + "/prop");
                Assert.DoesNotContain("progress3", speedEnded);
                Assert.Contains("progress1", speedEnded);
                // About 31 s in, both props have ended.
                string ended = play.Do("wait 10", "show " + Room + "/prop", "show " + Coins);
                Assert.DoesNotContain("progress", ended);
                // no more shots: the coins only grow by what the last bullets catch
                Assert.True(long.Parse(CoinsOf(play.Do("wait 1", "show " + Coins))) >= long.Parse(CoinsOf(ended)));
            }
        }

        static string CoinsOf(string shown)
        {
            // Returns the digits of the first coinCount label in the shown text.
            return System.Text.RegularExpressions.Regex.Match(shown, "coinCount label=\"(\\d+)\"").Groups[1].Value;
        }

        [Fact]
        public void ABombLeavesTheBagPaysWhatTheRewardShowsAndTheOthersSeeIt()
        {
            using (Play play = new Play())
            {
                // on a device whose decimals take a comma, the bomb's angle, time and speed still go as three numbers
                string culture = Environment.GetEnvironmentVariable("LC_ALL");
                // The variable is held only while entering, which is where the player is started.
                // The finally restores it so later tests in the collection don't inherit it.
                Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8");
                try
                {
                    EnterWithGift(play);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("LC_ALL", culture);
                }
                using (Other other = new Other(play, "tools-" + Guid.NewGuid().ToString("N")).Seated())
                {
                    string menu = play.Do("click " + Room + "/prop/Bomb/BombButton", "show " + Room + "/prop/Bomb");
                    Assert.Contains("Bomb0 sprite=yulei41\n      SpriteNumBg\n        LabelNum label=\"3\"", menu);
                    Assert.Contains("bullet6(Clone)", play.Do("click " + Room + "/prop/Bomb/BombMenu/Bomb0", "show bulletPool"));
                    MsgEntityBombOther seen = other.Next<MsgEntityBombOther>(MSGENTITY_TYPE.MSGENTITY_TYPE_Bomb_Other);
                    Assert.Equal(41, seen.itemId);
                    Assert.Equal(0, seen.zuoweihao);
                    // With a comma decimal separator, the three values would split into more than
                    // three parts.
                    Assert.Equal(3, seen.vProps.Split(',').Length);
                    // 3.6 s covers the bomb's flight and the reward display.
                    string reward = play.Do("wait 3.6", "show " + Room + "/BombRewardUI", "show " + Coins);
                    Assert.Contains("Label_RewardCount label=\"10000\"", reward);
                    // 1000 + 10000 = 11000.
                    Assert.Contains("coinCount label=\"11000\"", reward);
                    // The bag goes from 3 bombs of this kind to 2.
                    Assert.Contains("LabelNum label=\"2\"", play.Do("click " + Room + "/prop/Bomb/BombButton", "show " + Room + "/prop/Bomb"));
                }
            }
        }

        [Fact]
        public void TheOwnedSuperWeaponsAreListedAndOneIsUsedInTheRoom()
        {
            using (Play play = new Play())
            {
                // the list, seen in the lobby before the gift, counts it when opened again: a kind it brought can be sold
                string lobby = "UI Root/Camera/SuperWeaponUI";
                // Opened once before the gift, so the second opening has to pick up the counts the
                // gift added.
                Lobby(play).Do("open SuperWeaponUI", "click " + lobby + "/Sprite_Close");
                string sale = TakeGift(play).Do("open SuperWeaponUI", "click " + lobby + "/SuperWeaponDialog/Items/Item2/Button_Sale", "show " + lobby);
                Assert.Contains("SaleDialog", sale);
                play.Do("click " + lobby + "/Sprite_Close");
                EnterFromLobby(play);
                using (Other other = new Other(play, "tools-" + Guid.NewGuid().ToString("N")).Seated())
                {
                    string list = play.Do("open SuperWeaponUI", "show " + Room + "/SuperWeaponUI/SuperWeaponDialog/Items");
                    Assert.Contains("Sprite_Name sprite=name_chaonengpao", list);
                    Assert.Contains("Label_Count label=\"2\"", list);
                    Assert.Contains("Label_Count label=\"1\"", list);
                    string armed = play.Do("click " + Room + "/SuperWeaponUI/SuperWeaponDialog/Items/Item1/Button_Use", "wait 0.5", "show " + Room + "/specialBattery");
                    Assert.Contains("batteryLeft sprite=dizuo-chaonengpao", armed);
                    Assert.Contains("lightning_ball", armed);
                    Assert.Equal(21, other.Next<MsgEntitySwitchWeaponOther>(MSGENTITY_TYPE.MSGENTITY_TYPE_SWITCHWEAPONOTHER).weapontype);
                    // its shot is free, and the server takes it from the bag
                    Assert.Contains("bullet5(Clone)", play.Do("press " + Sea + " 390 600", "click " + Sea, "release " + Sea, "show bulletPool"));
                    // The free shot reports 1000 coins, unchanged from the balance on entry.
                    Assert.Equal(1000, other.Next<MsgEntityFapaoOther>(MSGENTITY_TYPE.MSGENTITY_TYPE_FAPAO_OTHER).jinbishu);
                    // then the cannon is back, and so are the shots' costs
                    Assert.Equal(0, other.Next<MsgEntitySwitchWeaponOther>(MSGENTITY_TYPE.MSGENTITY_TYPE_SWITCHWEAPONOTHER).weapontype);
                    // The shot at the restored gun value of 5 costs it again: 1000 - 5 = 995.
                    Assert.Contains("coinCount label=\"995\"", play.Do("wait 0.5", "press " + Sea + " 390 600", "click " + Sea, "release " + Sea, "wait 0.5", "show " + Coins));
                    // Using one takes the kind that had 2 down to 1.
                    Assert.DoesNotContain("Label_Count label=\"2\"", play.Do("open SuperWeaponUI", "show " + Room + "/SuperWeaponUI/SuperWeaponDialog/Items"));
                }
            }
        }

        [Fact]
        public void ChatLinesReachEveryBubbleAndLogAtTheTableUnlessTheServerForbidsChat()
        {
            using (Play play = new Play())
            {
                Enter(play);
                using (Other other = new Other(play, "tools-" + Guid.NewGuid().ToString("N")).Seated())
                {
                    play.Do("click " + Room + "/Menu/buttonBar/chatButton", "input " + Chat + "/input hello all", "click " + Chat + "/send", "wait 0.5");
                    MsgEntityChatinfo heard = other.Next<MsgEntityChatinfo>(MSGENTITY_TYPE.MSGENTITY_TYPE_CHATINFO);
                    Assert.Equal("hello all", heard.chatinfo);
                    Assert.Equal(0, heard.zuoweihao);
                    string phrase = play.Do("click " + Room + "/Menu/buttonBar/chatButton", "click " + Chat + "/commonUseBg/Scroll View/Grid/item",
                        "click " + Chat + "/send", "wait 0.5", "show " + Seat + "/bubbleBg");
                    // The bubble keeps both lines, the typed one and the phrase.
                    Assert.Contains("bubbleLabel0 label=\"hello all\n大家好！\"", phrase);
                    Assert.Equal("大家好！", other.Next<MsgEntityChatinfo>(MSGENTITY_TYPE.MSGENTITY_TYPE_CHATINFO).chatinfo);

                    other.Net.SendChat(other.Desk.zhuohao, 1, "hi");
                    string log = play.Do("wait 0.5", "show " + Room + "/area1/bubbleBg", "click " + Room + "/Menu/buttonBar/chatButton", "show " + Chat + "/recordBg");
                    Assert.Contains("bubbleLabel1 label=\"hi\"", log);
                    Assert.Contains("我:[ffffff]大家好！\n", log);
                    Assert.Contains("[00ff00]Guest", log);
                    // The other's line in the log shows as its name, then the colored text.
                    Assert.Contains(":[ffffff]hi\"", log);

                    play.Server.ForbidChat(true);
                    // The three-second wait runs after chat is forbidden and before the next send.
                    play.Do("wait 3", "input " + Chat + "/input quiet", "click " + Chat + "/send", "wait 0.5");
                    // The refused line stays in the input box and never reaches the bubble.
                    Assert.Contains("input=\"quiet\"", play.Do("show " + Chat));
                    Assert.DoesNotContain("quiet", play.Do("show " + Seat + "/bubbleBg"));
                }
            }
        }

        [Fact]
        public void TheOnlineAwardCountsDownAndPaysWhenItReachesZero()
        {
            using (Play play = new Play())
            {
                // The first award is due after 3 s and the next after 60 s.
                play.Server.OnlineAwardSeconds = new[] { 3, 60, 120, 180, 240 };
                string room = Enter(play);
                // The prefix matches any single-digit count still left on the 3 s timer.
                Assert.Contains("awardTime label=\"0:00:0", room);
                Assert.Contains("awardAmount label=\"30\"", room);
                // not yet due: the button does nothing
                Assert.Contains("coinCount label=\"1000\"", play.Do("click " + Room + "/awardButton", "wait 0.5", "show " + Coins));
                Assert.Contains("awardTime label=\"领取\"", play.Do("wait 2.5", "show " + Room + "/awardButton"));
                string paid = play.Do("click " + Room + "/awardButton", "wait 0.5", "show " + Room + "/awardButton", "show " + Coins);
                // 1000 + 30 = 1030, and the next award of 50 restarts at 59 s.
                Assert.Contains("coinCount label=\"1030\"", paid);
                Assert.Contains("awardAmount label=\"50\"", paid);
                Assert.Contains("awardTime label=\"0:00:59\"", paid);
            }
        }

        [Fact]
        public void AServerLevelShowsTheLevelUpTipAndItsPropRewardIsTheServers()
        {
            using (Play play = new Play())
            {
                play.Server.FishEvery = 0.3f;
                // Ten exchanges give 1001000 coins, enough for the 518000 the two upgrades cost in
                // the earlier test.
                Enter(play, 10);
                // the cannon at its top, the gun at 9999: each locked shot catches a fish
                play.Do("click " + Room + "/Menu/buttonBar/wareHouseButton", "click " + Cards + "item0/buttonBg",
                    "click " + Upgrade + "/rightPanel/Sprite_maxshengBt", "wait 1", "click " + WareHouse + "/frame/button_close");
                for (int i = 0; i < 11; i++)
                    play.Do("click " + Seat + "/addGun");
                string tip = "";
                play.Do("wait 2", "click " + Room + "/prop/attribute2", "press " + Sea + " 390 600");
                // Polls for up to 20 × 0.5 s = 10 s and stops as soon as level 3 shows.
                for (int i = 0; i < 20 && !tip.Contains("level label=\"3\""); i++)
                    tip = play.Do("wait 0.5", "show " + Room + "/levelUpTipDialog");
                // The hold is released and the lock toggled off before asserting, so shooting
                // stops first.
                play.Do("release " + Sea, "click " + Room + "/prop/attribute2");
                Assert.Contains("level label=\"3\"", tip);
                Assert.Contains("describe label=\"+3个\"", tip);
                Assert.Contains("icon sprite=propIcon0", tip);
                string props = play.Do("click " + Room + "/levelUpTipDialog/levelUpTip/getButton", "show " + Room);
                Assert.DoesNotContain("levelUpTipDialog", props);
                Assert.Contains("level label=\"LV.3\"", props);
                Assert.Contains("attributeAmount0 label=\"3\"", props);
                // using one: the server counts it
                string used = play.Do("click " + Room + "/prop/attribute0", "wait 0.5", "show " + Room + "/prop");
                Assert.Contains("progress0", used);
                // One of the three props is used: 3 - 1 = 2.
                Assert.Contains("attributeAmount0 label=\"2\"", used);
            }
        }

        [Fact]
        public void TheServerRefusesToolsThePlayerCannotPayOrDoesNotOwn()
        {
            // The client stays unseated until Sit, so the first checks happen away from a desk.
            using (Play play = new Play())
            using (Other client = new Other(play, "tools-" + Guid.NewGuid().ToString("N")))
            {
                // With 1000 coins, the 20000 battery is refused.
                client.Net.SendPayCommodity(2, 1);
                Assert.Equal((byte)LOCAL_ERROR_CODE.EC_Jinbi_NotEnough, client.Error());
                client.Net.SendPayCommodity(2, 0);
                Assert.Equal((byte)LOCAL_ERROR_CODE.EC_Commoditytype_ERROR, client.Error());
                client.Net.SendWeaponforce(1, 1);
                Assert.Equal((byte)LOCAL_ERROR_CODE.EC_UserNoWeapon_ERROR, client.Error());
                client.Net.SendWeaponforce(0, 2);
                Assert.Equal((byte)LOCAL_ERROR_CODE.EC_Weaponforce_Level_ERROR, client.Error());
                client.Net.SendWeaponforce(0, -1);
                Assert.Equal((byte)LOCAL_ERROR_CODE.EC_Jinbi_NotEnough, client.Error());
                // The exchange adds 100000 coins, so the same purchase then succeeds.
                client.Net.SendExchangGood(emExchangeType.em_TYPE_VIRTUAL, 201);
                client.Net.SendPayCommodity(2, 1);
                Assert.Equal(1, client.Next<MsgEntityPayCommodity>(MSGENTITY_TYPE.MSGENTITY_TYPE_PAYCOMMODITY).smalltype);
                client.Net.SendPayCommodity(2, 1);
                // A second purchase of an owned battery is refused.
                Assert.Equal((byte)LOCAL_ERROR_CODE.EC_Have_Weapon, client.Error());
                client.Net.SendWeaponforce(1, 1);
                Assert.Equal(1, client.Next<MsgEntityWeaponforce>(MSGENTITY_TYPE.MSGENTITY_TYPE_WEAPONFORCE).forcelevel);

                // at a desk: batteries, props, bombs and awards it doesn't have
                client.Sit();
                client.Net.SendSwitchWeapon(client.Desk.zhuohao, 0, 2);
                Assert.Equal((byte)LOCAL_ERROR_CODE.EC_Weapontype_ERROR, client.Error());
                // A super weapon that is not in the bag is refused as a battery.
                client.Net.SendSwitchWeapon(client.Desk.zhuohao, 0, 21);
                Assert.Equal((byte)LOCAL_ERROR_CODE.EC_Weapontype_ERROR, client.Error());
                client.Net.SendUseDaoju(client.Desk.zhuohao, 0, 0);
                Assert.Equal((byte)LOCAL_ERROR_CODE.EC_Daojutype_ERROR, client.Error());
                // Without the mailbox gift, the client owns no bomb 41.
                client.Net.SendGetBombCoin(41, "0,1,60");
                Assert.Equal((byte)LOCAL_ERROR_CODE.EC_Daojutype_ERROR, client.Error());
                // The online award is not yet due right after sitting.
                client.Net.SendGetOnlineAward();
                Assert.Equal((byte)LOCAL_ERROR_CODE.EC_AwardData_ERROR, client.Error());
                // a shot at gun value 0 without a special battery is the room's, which refuses it
                client.Net.SendFaPao(client.Desk.zhuohao, 0, 0, 1, new[] { new MinaPaoDan() }, 0);
                Assert.Equal((byte)LOCAL_ERROR_CODE.EC_Paovalue_ERROR, client.Error());
            }
        }
    }
}
