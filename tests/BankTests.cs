using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // Issue 11: the exchange centre, the bank and the prize wheel against the stand-in server. A new player has 1000 coins
    // and 1000 pearls; the bank shows and moves coins in units of 1000.
    [Collection("Player")]
    public class BankTests
    {
        const string Exchange = "UI Root/Camera/ExchangeCenterUI";
        const string Real = Exchange + "/Obj_ScrollView/obj_Real/Panel/Template1";
        const string Virtual = Exchange + "/Obj_ScrollView/obj_Virtual/Panel/Template1";
        const string Phone = Exchange + "/Panel_Confirm/obj_Phone";
        const string Bank = "UI Root/Camera/FortuneCenterUI";
        const string Coins = Bank + "/MainContent/Sprite_ContentFortune";
        const string Deposit = Bank + "/MainContent/Sprite_ContentCharm";
        const string Wheel = "UI Root/Camera/TurntableUI";
        const string WheelTips = Wheel + "/TurntableTipsDialog";
        const string Tip = "UI Root/Camera/TipDialogUI";

        // A new player with a phone account whose password (the bank's too) is secret1.
        static Play Registered(Play play, string phone)
        {
            const string Register = "UI Root/Camera/Panel_Register";
            play.Start().Do("wait 2", "click UI Root/Camera/LoginUI/Panel_NORDETIALogin/Sprite_RegisterBt", "input " + Register + "/Input_Phone " + phone,
                "click " + Register + "/Sprite_GetSMSBt", "wait 1");
            // The server writes the SMS code it sends into its log. If no such line is found, the
            // code is empty and the form is submitted without one.
            string code = Regex.Match(play.ServerLog.ToString(), "SMS code for " + phone + @": (\d+)").Groups[1].Value;
            play.Do("input " + Register + "/Input_Password secret1", "input " + Register + "/Input_SMS " + code,
                "click " + Register + "/Sprite_SumitBt", "wait 2");
            return play;
        }

        // "pocket/bank" as the bank panel shows them
        static string Balances(Play play)
        {
            string shown = play.Do("show " + Coins);
            // The bank counts in units of 1000, so its label may carry a decimal point while the
            // pocket label is a whole number. A label that is not found leaves its side empty, as
            // in "/1".
            return Regex.Match(shown, "Sprite_ShowCoinNumber\\s+Label_ConvertNumber label=\"(\\d+)\"").Groups[1].Value + "/" +
                Regex.Match(shown, "Sprite_ShowBankNumber\\s+Label_ShowBankNumber label=\"([\\d.]+)\"").Groups[1].Value;
        }

        static void ExchangeGood(Play play, string good, params string[] form)
        {
            // Both phone fields get the same number. Different numbers bring up an error tip
            // instead of an exchange.
            play.Do("click " + good + "/Button", "input " + Phone + "/Input_Phone 13900000099", "input " + Phone + "/Input_Phone2 13900000099");
            // Extra form steps, such as the password a bound account must give. A guest passes
            // none.
            play.Do(form);
            play.Do("click " + Phone + "/Button_Exchange", "wait 1");
        }

        [Fact]
        public void ExchangeCentreFillsItsTabsAndExchangesARealGoodForPearls()
        {
            using (Play play = new Play())
            {
                string real = play.Guest().Do("open ExchangeCenterUI", "wait 1", "show " + Exchange);
                // Children are shown indented four spaces under their parent, so this matches only
                // the label directly under Sprite_DiamondBg, which is the pearl count.
                Assert.Contains("Sprite_DiamondBg\n    Label label=\"1000\"", real);
                Assert.Contains("Label_Name label=\"10元话费\"", real);
                Assert.Contains("Label label=\"剩余：5\"", real);
                Assert.Contains("Label_Name label=\"50元话费\"", real);

                // 2800 pearls: its button is off, no form opens
                Assert.Contains("no active object at " + Exchange + "/Panel_Confirm",
                    play.Do("click " + Real + "/Img2/Button", "show " + Exchange + "/Panel_Confirm"));

                // 10元话费 costs 1000 pearls, all a new player has: pearls go 1000 to 0 and its stock
                // goes 5 to 4.
                ExchangeGood(play, Real + "/Img1");
                Assert.Contains("兑换成功", play.Do("show " + Tip));
                string after = play.Do("show " + Exchange);
                Assert.Contains("Sprite_DiamondBg\n    Label label=\"0\"", after);
                Assert.Contains("Label label=\"剩余：4\"", after);

                string virtualGoods = play.Do("click " + Exchange + "/obj_Tabs/Toggle_Virtual", "wait 1", "show " + Virtual);
                Assert.Contains("Label_Name label=\"10万金币\"", virtualGoods);
                Assert.Contains("Label_Name label=\"青铜鱼雷\"", virtualGoods);

                string records = play.Do("click " + Exchange + "/obj_Tabs/Toggle_Record", "wait 1", "show " + Exchange + "/Obj_ScrollView/obj_Record");
                // A real good's record stays pending (处理中). The time pattern accepts any mix of
                // digits, dashes, spaces and colons.
                Assert.Matches("Label_Name label=\"10元话费\"\\s+Label_Cost label=\"1000珍珠\"\\s+Label_Time label=\"[-\\d :]+\"\\s+Label_State label=\"处理中\"", records);
                // Only the one exchange was made, so no second record row may appear.
                Assert.DoesNotContain("Template2", records);
            }
        }

        [Fact]
        public void VirtualGoodIsPaidAtOnceAndItsRecordSaysSo()
        {
            using (Play play = new Play())
            {
                play.Guest().Do("open ExchangeCenterUI", "wait 1", "click " + Exchange + "/obj_Tabs/Toggle_Virtual", "wait 1",
                    "click " + Virtual + "/Img1/Button", "wait 1");
                // A virtual good is paid on the click without the confirm form. It costs 100
                // pearls, leaving 900.
                Assert.Contains("no active object at " + Exchange + "/Panel_Confirm", play.Do("show " + Exchange + "/Panel_Confirm"));
                string after = play.Do("show " + Exchange);
                Assert.Contains("Sprite_DiamondBg\n    Label label=\"900\"", after);
                Assert.Contains("Label label=\"剩余：9\"", after);
                Assert.Contains("成功", play.Do("click " + Exchange + "/obj_Tabs/Toggle_Record", "wait 1", "show " + Exchange + "/Obj_ScrollView/obj_Record"));

                play.Do("click " + Exchange + "/Sprite_CloseBt", "click UI Root/Camera/MainMenuUI/Menu_Column/Button_bank", "wait 1");
                // The pocket holds the starting 1000 coins plus the 100000 (10万) just bought,
                // which gives 101000. Nothing is banked.
                Assert.Equal("101000/0", Balances(play));
            }
        }

        [Fact]
        public void BoundPlayerGivesItsPasswordForARealGoodAndSpentPearlsStopTheWheel()
        {
            using (Play play = new Play())
            {
                Registered(play, "13900000021").Do("open ExchangeCenterUI", "wait 1");
                // Only a bound account's form asks for the password.
                Assert.Contains("Input_Password", play.Do("click " + Real + "/Img1/Button", "show " + Phone));
                Assert.Contains("两次输入的手机号不一致", play.Do("input " + Phone + "/Input_Phone 13900000098", "input " + Phone + "/Input_Phone2 13900000099",
                    "click " + Phone + "/Button_Exchange", "show " + Tip));
                play.Do("click " + Tip + "/ok", "click " + Exchange + "/Panel_Confirm/Button_CloseBt");

                // A wrong password fails the exchange and leaves all 1000 pearls.
                ExchangeGood(play, Real + "/Img1", "input " + Phone + "/Input_Password wrong12");
                Assert.Contains("兑换失败", play.Do("show " + Tip));
                Assert.Contains("Sprite_DiamondBg\n    Label label=\"1000\"", play.Do("click " + Tip + "/ok", "show " + Exchange));

                ExchangeGood(play, Real + "/Img1", "input " + Phone + "/Input_Password secret1");
                Assert.Contains("兑换成功", play.Do("show " + Tip));
                Assert.Contains("Sprite_DiamondBg\n    Label label=\"0\"", play.Do("click " + Tip + "/ok", "show " + Exchange));

                // With the pearls all spent, a spin is refused, and no Continue button is offered.
                string wheel = play.Do("click " + Exchange + "/Sprite_CloseBt", "open TurntableUI", "wait 1", "click " + Wheel + "/Btn_start", "wait 1", "show " + Wheel);
                Assert.Contains("content label=\"珍珠不足，无法抽奖\"", wheel);
                Assert.DoesNotContain("Btn_Continue", wheel);
                Assert.Contains("Label_Pearl label=\"0\"", wheel);
            }
        }

        [Fact]
        public void BankShowsTheServersCoinsDepositsAndWithdrawsWithThePassword()
        {
            using (Play play = new Play())
            {
                Registered(play, "13900000022").Do("click UI Root/Camera/MainMenuUI/Menu_Column/Button_bank", "wait 1");
                Assert.Equal("1000/0", Balances(play));

                play.Do("input " + Deposit + "/Input_ConvertCharm 1000", "click " + Deposit + "/Button_exchange", "wait 1");
                // Depositing 1000 coins empties the pocket and shows as 1 in the bank. The lobby's
                // gold label follows the server to 0.
                Assert.Equal("0/1", Balances(play));
                Assert.Contains("Label label=\"0\"", play.Do("show UI Root/Camera/PersonalInfoUI/Sprite_GoldBg"));

                // One bank unit typed previews 1000 coins.
                Assert.Contains("Label_coin_Content label=\"1000\"", play.Do("input " + Coins + "/Input_AccessCoinInput 1",
                    "input " + Coins + "/Input_BankPassword secret1", "show " + Coins));
                play.Do("click " + Coins + "/Button_Fetch", "wait 1");
                Assert.Equal("1000/0", Balances(play));
                // The right password raises no warning.
                Assert.Contains("no active object at " + Bank + "/Warning", play.Do("show " + Bank + "/Warning"));
            }
        }

        [Fact]
        public void BankRefusesWrongPasswordsAndAmountsItCannotMove()
        {
            using (Play play = new Play())
            {
                Registered(play, "13900000023").Do("click UI Root/Camera/MainMenuUI/Menu_Column/Button_bank", "wait 1");
                Assert.Contains("请输入数量", play.Do("click " + Deposit + "/Button_exchange", "show " + Tip));
                // amounts typed and deleted again: each preview shows zero
                string cleared = play.Do("click " + Tip + "/ok", "input " + Deposit + "/Input_ConvertCharm 2000", "input " + Deposit + "/Input_ConvertCharm",
                    "input " + Coins + "/Input_AccessCoinInput 2", "input " + Coins + "/Input_AccessCoinInput", "show " + Bank);
                Assert.Contains("Labe_GetCoinTextContent label=\"0\"", cleared);
                Assert.Contains("Label_coin_Content label=\"0\"", cleared);
                Assert.DoesNotContain("Exception", cleared);
                // 500 is not a whole multiple of 1000.
                Assert.Contains("兑换数量须为1000的整数倍", play.Do("click " + Tip + "/ok", "input " + Deposit + "/Input_ConvertCharm 500",
                    "click " + Deposit + "/Button_exchange", "show " + Tip));
                // 2000 is more than the 1000 coins in the pocket.
                Assert.Contains("金币不足", play.Do("click " + Tip + "/ok", "input " + Deposit + "/Input_ConvertCharm 2000",
                    "click " + Deposit + "/Button_exchange", "show " + Tip));
                play.Do("click " + Tip + "/ok", "input " + Deposit + "/Input_ConvertCharm 1000", "click " + Deposit + "/Button_exchange", "wait 1",
                    "click " + Tip + "/ok");
                Assert.Equal("0/1", Balances(play));

                Assert.Contains("请输入要取出的金币数量", play.Do("click " + Coins + "/Button_Fetch", "show " + Tip));
                // Two units, that is 2000 coins, is more than the one unit in the bank.
                Assert.Contains("银行金币不足", play.Do("click " + Tip + "/ok", "input " + Coins + "/Input_AccessCoinInput 2",
                    "click " + Coins + "/Button_Fetch", "show " + Tip));
                // A wrong bank password shows on the panel's Warning label, not in the tip dialog.
                Assert.Contains("Label label=\"银行密码错误\"", play.Do("click " + Tip + "/ok", "input " + Coins + "/Input_AccessCoinInput 1",
                    "input " + Coins + "/Input_BankPassword secret2", "click " + Coins + "/Button_Fetch", "wait 1", "show " + Bank + "/Warning"));
                // Every refusal above leaves both balances as they were.
                Assert.Equal("0/1", Balances(play));
            }
        }

        [Fact]
        public void GuestWithoutABoundAccountCannotWithdraw()
        {
            using (Play play = new Play())
            {
                play.Guest().Do("click UI Root/Camera/MainMenuUI/Menu_Column/Button_bank", "wait 1",
                    "input " + Deposit + "/Input_ConvertCharm 1000", "click " + Deposit + "/Button_exchange", "wait 1", "click " + Tip + "/ok");
                // A guest can deposit, but withdrawing needs a bound account, whatever password is
                // given.
                Assert.Contains("账号尚未绑定", play.Do("input " + Coins + "/Input_AccessCoinInput 1", "input " + Coins + "/Input_BankPassword secret1",
                    "click " + Coins + "/Button_Fetch", "wait 1", "show " + Tip));
                Assert.Equal("0/1", Balances(play));
            }
        }

        // What the dialog says for the prize on a slot, by the slot's text sprite.
        static string Reward(string textSprite)
        {
            // For example, "text_1000jinbi" gives "1000金币".
            Match m = Regex.Match(textSprite, @"text_(\d+)(jinbi|zuanshi)");
            if (m.Success)
                return m.Groups[1].Value + (m.Groups[2].Value == "jinbi" ? "金币" : "钻石");
            // Every other sprite counts as a torpedo prize. Only text_yulei41 is the bronze one.
            return textSprite == "text_yulei41" ? "1个青铜鱼雷" : "1个白银鱼雷";
        }

        // Spins are done; the wheel stopped on one slot and the dialog names that slot's prize: the coins it paid.
        static int CheckStop(string wheel)
        {
            // The stop is the single slot whose text sprite is directly followed by Sprite_Select
            // in the output.
            MatchCollection stops = Regex.Matches(wheel, @"Sprite_Text sprite=(\w+)\s+Sprite_Select");
            Assert.Single(stops);
            string reward = Reward(stops[0].Groups[1].Value);
            Assert.Contains("content label=\"恭喜获得：" + reward + "\"", wheel);
            // Strips the two-character 金币 suffix: "1000金币" gives 1000. Diamonds and torpedoes add
            // no coins.
            return reward.EndsWith("金币") ? int.Parse(reward.Substring(0, reward.Length - 2)) : 0;
        }

        [Fact]
        public void WheelSpinsForPearlsStopsOnTheServersPrizeAndPaysIt()
        {
            using (Play play = new Play())
            {
                string wheel = play.Guest().Do("open TurntableUI", "wait 1", "show " + Wheel);
                Assert.Contains("Sprite_Text sprite=text_1000jinbi", wheel);
                Assert.Contains("Sprite_Text sprite=text_yulei42", wheel);

                wheel = play.Do("click " + Wheel + "/Btn_start", "wait 4", "show " + Wheel);
                // Each spin costs 10 pearls: 1000, then 990, 980 and 970.
                Assert.Contains("Label_Pearl label=\"990\"", wheel);
                int coins = CheckStop(wheel);

                wheel = play.Do("click " + WheelTips + "/Btn_Continue", "wait 4", "show " + Wheel);
                Assert.Contains("Label_Pearl label=\"980\"", wheel);
                coins += CheckStop(wheel);

                // closed while it rolls: opened again, it rolls on to the prize
                wheel = play.Do("click " + WheelTips + "/Btn_Continue", "wait 0.5", "click " + Wheel + "/Btn_close", "open TurntableUI", "wait 4", "show " + Wheel);
                Assert.Contains("Label_Pearl label=\"970\"", wheel);
                coins += CheckStop(wheel);

                play.Do("click " + WheelTips + "/Btn_ok", "click " + Wheel + "/Btn_close", "click UI Root/Camera/MainMenuUI/Menu_Column/Button_bank", "wait 1");
                // Only the coin prizes reach the pocket, on top of the starting 1000. The bank
                // stays empty.
                Assert.Equal((1000 + coins) + "/0", Balances(play));
            }
        }
    }
}
