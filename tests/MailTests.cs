/*
 * Tests the mailbox, the bag, giving items, the super-weapon sale and gift dialogs, and redeem
 * codes, each starting Play with a guest login. TakeStarterGift takes the starter gift's
 * attachments through the mailbox UI, which the bag, gift and sale tests need before they hold any
 * items. Flat folds the printed tree onto one line so that an object and its children can be
 * matched as one string, such as an item's icon followed by its count. One test logs a second
 * account in over a raw GFSocket and uses Next to wait for that client's replies, both to send
 * items to this player and to check what this player sends back to it.
 */
using System.Collections;
using System.Text.RegularExpressions;
using System.Threading;
using MessageControlSpace;
using MileZa.Net;
using sg.gf.mina.Entity;
using Xunit;

namespace Tests
{
    // Issue 10: mail, bag and gifts, super-weapon sale, redeem code, from the Player against the stand-in server.
    // A new player's mailbox holds a welcome mail and a starter gift (2 超能炮, 1 钻头炮, 3 青铜鱼雷, 1 白银鱼雷).
    [Collection("Player")]
    public class MailTests
    {
        const string Camera = "UI Root/Camera/";
        const string MailButton = Camera + "MainMenuUI/Menu_Column/Button_Mail";
        const string Mail = Camera + "Panel_Mail";
        /// <summary>
        /// Mail rows are named Template1, Template2 and so on under this panel; Rows ends with a
        /// slash so a row name can be appended.
        /// </summary>
        const string Rows = Mail + "/Sprite_MailBg/Panel/";
        const string Bag = Camera + "BagDialogUI";
        const string Grid = Bag + "/Sprite_Item/Scroll View/";
        const string Super = Camera + "SuperWeaponUI";
        const string Redeem = Camera + "Panel_RedeemCode";
        const string Tip = Camera + "TipDialogUI";

        // Takes the starter gift's attachments (the second mail) into the bag.
        static void TakeStarterGift(Play play)
        {
            // Template2 is the starter gift, the second row; Get takes its attachments, and the
            // close button leaves the mailbox, so callers carry on from the lobby.
            play.Do("click " + MailButton, "wait 0.5", "click " + Rows + "Template2", "click " + Mail + "/Sprite_GetBt", "wait 0.5",
                "click " + Mail + "/Sprite_CloseBt");
        }

        // The printed tree on one line: each object's line after its parent's, a space between.
        static string Flat(string shown)
        {
            // Every run of whitespace, newlines and indentation included, becomes a single space,
            // so Item0, a newline and an indented Sprite_Icon become "Item0 Sprite_Icon".
            return Regex.Replace(shown, @"\s+", " ");
        }

        // The next message of this type that another client reads, within 5 s.
        static Hashtable Next(MessageControl messages, MSGENTITY_TYPE type)
        {
            // One message is read per 10 ms round, for up to 500 rounds, about 5 s; messages of
            // other types are read and dropped.
            Hashtable table = null;
            for (int i = 0; i < 500; i++)
            {
                if (messages.ReadMessage(ref table) && (MSGENTITY_TYPE)table["type"] == type)
                    return table;
                Thread.Sleep(10);
            }
            throw new System.TimeoutException("no " + type);
        }

        [Fact]
        public void MailboxListsTheMailsMarksUnreadOnesShowsTheOpenedOneAndDeletes()
        {
            using (Play play = new Play().Guest())
            {
                // The unread welcome and gift mails put a red point on the mail button.
                Assert.Contains("Sprite_RedPoint", play.Do("show " + MailButton));
                string list = play.Do("click " + MailButton, "wait 0.5", "show " + Rows);
                Assert.Contains("Label_Title label=\"欢迎\"", list);
                Assert.Contains("Label_Title label=\"新手礼包\"", list);
                // Each row's time has the form yyyy-MM-dd HH:mm.
                Assert.Matches("Label_Time label=\"\\d{4}-\\d\\d-\\d\\d \\d\\d:\\d\\d\"", list);
                // No mail has been opened yet, so no row shows the opened icon.
                Assert.DoesNotContain("email-imag-open", list);

                string gift = play.Do("click " + Rows + "Template2", "show " + Mail);
                Assert.Contains("Label_Title label=\"新手礼包\"", gift);
                // The text carries the colour markup [ff7a19] and [-] around the item, and the
                // gift mail has an item icon and a Get button.
                Assert.Contains("送您一份新手礼包：[ff7a19]超能炮 2[-]", gift);
                Assert.Contains("Sprite_Icon sprite=s_yulei41", gift);
                Assert.Contains("Sprite_GetBt", gift);
                string welcome = play.Do("click " + Rows + "Template1", "show " + Mail);
                Assert.Contains("Label_Desc label=\"欢迎来到捕鱼世界，祝您满载而归！\"", welcome);
                // The welcome mail has no attachments, so it offers delete where the gift mail
                // offered Get.
                Assert.Contains("Sprite_DeleteBt", welcome);
                // Once both mails have been opened, the red point is gone.
                Assert.DoesNotContain("Sprite_RedPoint", play.Do("click " + Mail + "/Sprite_CloseBt", "show " + MailButton));

                // After the welcome mail is deleted, one row is left, named Template1 rather than
                // Template2, so the rows are renumbered.
                string left = play.Do("click " + MailButton, "click " + Rows + "Template1", "click " + Mail + "/Sprite_DeleteBt", "wait 0.5", "show " + Rows);
                Assert.DoesNotContain("欢迎", left);
                Assert.DoesNotContain("Template2", left);

                // the server kept both: the deletion and the mail read
                play.Quit();
                // After the restart the mailbox comes from the server: no red point, no welcome
                // mail, and the remaining mail shows the opened icon.
                string again = play.Start().Do("wait 3", "show " + MailButton, "click " + MailButton, "wait 0.5", "show " + Rows);
                Assert.DoesNotContain("Sprite_RedPoint", again);
                Assert.DoesNotContain("欢迎", again);
                Assert.Contains("Sprite_Icon sprite=email-imag-open", again);
            }
        }

        [Fact]
        public void GetAddsTheAttachmentsOnceAndTakingThemAgainIsRefused()
        {
            using (Play play = new Play().Guest())
            {
                // Get is clicked twice in a row; the second click is refused with the
                // already-taken tip, the attachment icon turns black, and delete replaces Get.
                string mail = play.Do("click " + MailButton, "wait 0.5", "click " + Rows + "Template2",
                    "click " + Mail + "/Sprite_GetBt", "click " + Mail + "/Sprite_GetBt", "wait 0.5", "show " + Tip, "show " + Mail);
                Assert.Contains("附件已领取", mail);
                Assert.Contains("Sprite_Affix sprite=email-xin-black", mail);
                Assert.Contains("Sprite_DeleteBt", mail);
                Assert.DoesNotContain("Sprite_GetBt", mail);

                string bag = Flat(play.Do("click " + Mail + "/Sprite_CloseBt", "open BagDialogUI", "show " + Grid));
                // The bag holds 3 of item 41, the gift's count taken once rather than 6.
                Assert.Contains("Sprite_Icon sprite=yulei41 Label_Num label=\"3\"", bag);
            }
        }

        [Fact]
        public void BagListsTheItemsWithTheirCountsAndDescriptions()
        {
            using (Play play = new Play().Guest())
            {
                // Before the gift is taken, the bag shows its empty text.
                Assert.Contains("Label_NoMailTips label=\"背包里还没有物品\"", play.Do("open BagDialogUI", "show " + Bag));
                play.Do("click " + Bag + "/Sprite_CloseBtn");
                TakeStarterGift(play);
                string bag = Flat(play.Do("open BagDialogUI", "show " + Bag));
                // The grid lists item 42 (count 1) as Item0, selected, then item 41 (count 3) as
                // Item1, followed by the slots Item2 and Item3; the description matches the
                // selected item.
                Assert.Contains("Item0 Sprite_Choice Sprite_Icon sprite=yulei42 Label_Num label=\"1\" Item1 Sprite_Icon sprite=yulei41 Label_Num label=\"3\" Item2 Item3", bag);
                Assert.Contains("Label_Desc label=\"白银鱼雷 ×1：发射后炸出更多金币\"", bag);
                // Selecting Item1 shows the description for the 3 of item 41.
                Assert.Contains("Label_Desc label=\"青铜鱼雷 ×3：发射后炸出金币\"", play.Do("click " + Grid + "Item1", "show " + Bag + "/Sprite_One"));
            }
        }

        [Fact]
        public void GivingItemsToAMailboxIdShowsTheNicknameAndMovesThemIntoTheOthersMailbox()
        {
            using (Play play = new Play().Guest())
            {
                MessageControl messages = new MessageControl();
                // A second client under its own device name is waited for, up to about 5 s, and
                // logs in the same way as in LobbyTests.
                GFSocket other = new GFSocket(null, messages, "mail-other", "127.0.0.1", play.Server.Port);
                for (int i = 0; i < 500 && !other.GetSocketStartFlag(); i++)
                    Thread.Sleep(10);
                other._sendMsg("c20", new object[] { "mail-other", "a03" });
                other._sendMsg("c1", new object[0]);
                MsgEntityLogin login = (MsgEntityLogin)Next(messages, MSGENTITY_TYPE.MSGENTITY_TYPE_LOGIN)["obj"];
                // A mailbox id is m followed by the user id; the gift confirmations below use this
                // form.
                string id = "m" + login.user.userid;
                // the other takes its starter gift and gives two of the items to this player's mailbox
                other._sendMsg("c47", new object[] { 2, 0 });
                Next(messages, MSGENTITY_TYPE.MSGENTITY_TYPE_SynGetMailAttachment);
                // c48 sends one each of items 41 and 42 to user id 1001, this player, so this
                // player's mailbox gains a third mail.
                other._sendMsg("c48", new object[] { 1001, new[] { 41, 42 }, new[] { 1, 1 } });
                Next(messages, MSGENTITY_TYPE.MSGENTITY_TYPE_SynItemFreeGive);

                TakeStarterGift(play);
                // In give-more mode Item1 (item 41) and Item0 (item 42) are picked, and the add
                // button on the first picked row raises item 41 to 2; mabc has no number after the
                // m, so the tip says the player does not exist and no exception is printed.
                string letters = play.Do("open BagDialogUI", "click " + Bag + "/Sprite_Item/Sprite_GiveMoreBtn", "click " + Grid + "Item1",
                    "click " + Grid + "Item0", "click " + Bag + "/Sprite_More/Item0/Sprite_AddBtn", "input " + Bag + "/Sprite_More/Input_Email mabc",
                    "click " + Bag + "/Sprite_More/Sprite_GiveBtn", "wait 0.5", "show " + Tip);
                Assert.Contains("该玩家不存在", letters);
                Assert.DoesNotContain("Exception", letters);
                string confirm = play.Do("click " + Tip + "/ok", "input " + Bag + "/Sprite_More/Input_Email " + id,
                    "click " + Bag + "/Sprite_More/Sprite_GiveBtn", "wait 0.5", "show " + Bag + "/Sprite_GiveConfirm");
                // With a real mailbox id, the confirmation names the other's nickname and the id,
                // followed by the items and their counts.
                Assert.Contains("确定赠送给" + login.user.strNickName + "（邮箱ID：" + id + "）：青铜鱼雷*2 白银鱼雷*1", Flat(confirm));
                string given = Flat(play.Do("click " + Bag + "/Sprite_GiveConfirm/Sprite_OkBtn", "wait 0.5", "show " + Tip, "show " + Grid));
                Assert.Contains("赠送成功", given);
                // Of the 3 of item 41, 2 were given, leaving 1 at Item0; the single item 42 is
                // gone, and Item1 shows the other background.
                Assert.Contains("Item0 sprite=bag-icon-daoju-bg1 Sprite_Choice Sprite_Icon sprite=yulei41 Label_Num label=\"1\"", given);
                Assert.Contains("Item1 sprite=bag-icon-daoju-bg2", given);

                // c44 asks for the other's mails; the one of type 0 is this gift, sent by
                // Guest1001 with [41,2] and [42,1].
                other._sendMsg("c44", new object[0]);
                NetMsgVO[] mails = (NetMsgVO[])Next(messages, MSGENTITY_TYPE.MSGENTITY_TYPE_SynMailData)["obj"];
                NetMsgVO received = System.Array.Find(mails, m => m.type == 0);
                Assert.Equal("Guest1001", received.sender);
                Assert.Equal(new[] { new[] { 41, 2 }, new[] { 42, 1 } }, received.attachment);
                other.SocketClose();

                // the starter gift's four attachments, then the other's two: only those two are listed
                string affix = play.Do("click " + Bag + "/Sprite_CloseBtn", "click " + MailButton, "wait 0.5", "click " + Rows + "Template2",
                    "click " + Rows + "Template3", "show " + Mail + "/obj_Affix/Panel");
                // The attachment panel is shared between mails: after the four-item gift, the
                // other's mail shows rows only up to Template2.
                Assert.Contains("Template2", affix);
                Assert.DoesNotContain("Template3", affix);
                Assert.DoesNotContain("Template4", affix);
            }
        }

        [Fact]
        public void MalformedOrUnknownMailboxIdsAreRefusedAndASuperWeaponGiftLowersItsCount()
        {
            using (Play play = new Play().Guest())
            {
                TakeStarterGift(play);
                string one = Bag + "/Sprite_OneInfo/";
                // A bare number without the m brings the tip, and no server exception is printed.
                string malformed = play.Do("open BagDialogUI", "click " + Bag + "/Sprite_One/Sprite_GiveBtn", "input " + one + "Input_Email 1001",
                    "input " + one + "Input_Num 1", "click " + one + "Sprite_OkBtn", "wait 0.5", "show " + Tip);
                Assert.Contains("该玩家不存在", malformed);
                Assert.DoesNotContain("GOT EXCEPTION", malformed);
                // A well-formed but unknown id reaches the server, which answers c51 with
                // exception 19; the client prints it, and the same tip follows.
                string unknown = play.Do("click " + Tip + "/ok", "click " + Bag + "/Sprite_One/Sprite_GiveBtn", "input " + one + "Input_Email m9999",
                    "input " + one + "Input_Num 1", "click " + one + "Sprite_OkBtn", "wait 0.5", "show " + Tip);
                Assert.Contains("GOT EXCEPTION : 19 with msg : c51", unknown);
                Assert.Contains("该玩家不存在", unknown);
                // An m with no number is handled like the bare number: the tip appears and no
                // exception is printed.
                string prefix = play.Do("click " + Tip + "/ok", "click " + Bag + "/Sprite_One/Sprite_GiveBtn", "input " + one + "Input_Email m",
                    "input " + one + "Input_Num 1", "click " + one + "Sprite_OkBtn", "wait 0.5", "show " + Tip);
                Assert.Contains("该玩家不存在", prefix);
                Assert.DoesNotContain("Exception", prefix);

                // all of the last item given away: the bag shows the one left
                string all = play.Do("click " + Tip + "/ok", "click " + Grid + "Item1", "click " + Bag + "/Sprite_One/Sprite_GiveBtn",
                    "input " + one + "Input_Email m1001", "input " + one + "Input_Num 3", "click " + one + "Sprite_OkBtn", "wait 0.5",
                    "click " + Bag + "/Sprite_GiveConfirm/Sprite_OkBtn", "wait 0.5", "show " + Tip, "show " + Bag + "/Sprite_One");
                Assert.Contains("赠送成功", all);
                Assert.Contains("Label_Desc label=\"白银鱼雷 ×1：发射后炸出更多金币\"", all);
                Assert.DoesNotContain("Exception", all);

                // the super-weapon gift dialog's own confirmation, here to the player's own mailbox
                string gave = Super + "/GaveDialog/";
                // The super-weapon gift dialog checks the id itself: an m with no number brings
                // the tip.
                string noId = play.Do("click " + Tip + "/ok", "click " + Bag + "/Sprite_CloseBtn", "open SuperWeaponUI",
                    "click " + Super + "/SuperWeaponDialog/Items/Item1/Button_Give", "input " + gave + "Input_Email m",
                    "input " + gave + "Input_GaveCount 1", "click " + gave + "Button_Gave", "wait 0.5", "show " + Tip);
                Assert.Contains("该玩家不存在", noId);
                Assert.DoesNotContain("Exception", noId);
                string confirm = play.Do("click " + Tip + "/ok", "input " + gave + "Input_Email m1001", "click " + gave + "Button_Gave", "wait 0.5",
                    "show " + gave + "GaveConfirmDialog");
                // The confirmation names the count, the weapon, the nickname, the mailbox id and
                // the numeric id.
                Assert.Contains("确定将1个超能炮赠送给Guest1001（邮箱ID：m1001，ID：1001）吗？", confirm);
                string given = play.Do("click " + gave + "GaveConfirmDialog/Button_Ok", "wait 0.5", "show " + Tip, "show " + Super + "/GaveDialog");
                Assert.Contains("赠送成功", given);
                // Of the 2 from the gift, 1 is left, and the confirmation has closed.
                Assert.Contains("Label_Count label=\"1\"", given);
                Assert.DoesNotContain("GaveConfirmDialog", given);
            }
        }

        [Fact]
        public void SellingSomeThenAllOfASuperWeaponPaysItsPriceAndLowersTheCount()
        {
            using (Play play = new Play().Guest())
            {
                TakeStarterGift(play);
                string sale = Super + "/SaleDialog/";
                // Before selling, the sale dialog shows 10000 coins for one; the sale drops the
                // count from 2 to 1.
                string some = play.Do("open SuperWeaponUI", "click " + Super + "/SuperWeaponDialog/Items/Item1/Button_Sale",
                    "input " + sale + "Input_SaleCount 1", "show " + sale + "Label_SaleCoin", "click " + sale + "Button_Sale", "wait 0.5",
                    "show " + Tip, "show " + sale + "Label_Count");
                Assert.Contains("Label_SaleCoin label=\"10000\"", some);
                Assert.Contains("出售成功", some);
                Assert.Contains("Label_Count label=\"1\"", some);
                // Sell-all then sells the last one, and the list shows 0.
                string all = play.Do("click " + Tip + "/ok", "click " + sale + "Button_SaleAll", "click " + sale + "Button_Sale", "wait 0.5",
                    "click " + sale + "Button_Cancle", "show " + Super + "/SuperWeaponDialog/Items/Item1/Label_Count");
                Assert.Contains("Label_Count label=\"0\"", all);

                play.Quit();
                // After a restart the coins are 1000 + 2 × 10000 = 21000, so both sales reached
                // the server.
                Assert.Contains("Label label=\"21000\"", play.Start().Do("wait 3", "show " + Camera + "PersonalInfoUI/Sprite_GoldBg"));
            }
        }

        [Fact]
        public void RedeemCodeGivesItsGiftAndSaysSo()
        {
            using (Play play = new Play().Guest())
            {
                // The code with its password puts 2 of item 41 into the bag.
                string redeemed = play.Do("open Panel_RedeemCode", "input " + Redeem + "/Sprite_Bg/Input_Code FISH2016",
                    "input " + Redeem + "/Sprite_Bg/Input_Password 888888", "click " + Redeem + "/Sprite_CenterBt", "wait 0.5", "show " + Tip);
                Assert.Contains("兑换成功", redeemed);
                Assert.Contains("Sprite_Icon sprite=yulei41 Label_Num label=\"2\"", Flat(play.Do("open BagDialogUI", "show " + Grid)));
            }
        }

        [Fact]
        public void RedeemCodeAlreadyRedeemedWrongOrUsedUpShowsEachResultsText()
        {
            using (Play play = new Play().Guest())
            {
                string code = Redeem + "/Sprite_Bg/Input_Code ", password = Redeem + "/Sprite_Bg/Input_Password ", send = "click " + Redeem + "/Sprite_CenterBt";
                // The code is redeemed once first; the fields keep their text between sends, so
                // each later step changes only the field it needs.
                play.Do("open Panel_RedeemCode", "input " + code + "FISH2016", "input " + password + "888888", send, "wait 0.5");
                // The same code a second time brings the already-redeemed text.
                Assert.Contains("您已兑换过该礼品", play.Do(send, "wait 0.5", "show " + Tip));
                // The same code with a wrong password brings the invalid-code text.
                Assert.Contains("兑换码无效", play.Do("input " + password + "666666", send, "wait 0.5", "show " + Tip));
                // Another code with the right password, whose uses are spent, brings the used-up
                // text.
                Assert.Contains("兑换次数已用完", play.Do("input " + code + "FISH2015", "input " + password + "888888", send, "wait 0.5", "show " + Tip));
            }
        }
    }
}
