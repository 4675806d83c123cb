/*
 * Runs the in-game chat panel: preset phrases become clickable grid items that fill the input, and
 * sending passes the input text to the network manager with the table id and own seat index.
 * Incoming messages for a seat appear two ways: as a speech bubble over that seat's area in the
 * game scene, and as a coloured line in a scrolling record capped at 50 entries. The instance is
 * found through UIMgr by the panel name "chatDialog". V_Init resolves all widgets, so it must run
 * before any click handler or updateChatInfo is used.
 */
using UnityEngine;
using MileZa.Net;
using System.Collections.Generic;

public class ChatDialog : UIBase
{
    private static ChatDialog m_instance = null;
    /// <summary>
    /// Looks up the panel on first access and caches it; if the lookup yields null, the next access
    /// tries again.
    /// </summary>
    public static ChatDialog Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = Singleton<UIMgr>.Instance.GetPanelComponent("chatDialog") as ChatDialog;
            }
            return m_instance;
        }
    }

    private localTextList m_chatRecordList;

    private UIGrid m_grid;
    private GameObject m_itemModel;
    private UIInput m_chatInput;
    private GameObject m_send;
    private GameObject m_close;

    private GameObject Sprite_Collision;

    void Start()
    {
    }
    List<string> m_chatRecord = new List<string>();

    /// <summary>
    /// Read once, when the component instance is created, so updateChatInfo works on the scene
    /// object that existed then.
    /// </summary>
    gameScene gs = gameInfo.getInstance().GameScene;
    protected override void V_Init()
    {
        // The panel depth is set before the base initialisation runs.
        base.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.ChatDialog;

        base.V_Init();

        m_itemModel = Util.Child(transform, "commonUseBg/itemModel");
        m_itemModel.SetActive(false);
        m_chatRecordList = Util.Get<localTextList>(transform, "recordBg");
        m_send = Util.Child(transform, "send");
        m_chatInput = Util.Get<UIInput>(transform, "input");
        m_grid = Util.Get<UIGrid>(transform, "commonUseBg/Scroll View/Grid");
        m_close = Util.Child(transform, "close");
        Sprite_Collision = Util.Child(transform, "Sprite_Collision");

        // Unity's Destroy is deferred to the end of the frame, so childCount does not shrink
        // inside this loop and every existing child gets removed.
        if (m_grid.transform.childCount > 0)
        {
            for (int i = 0; i < m_grid.transform.childCount; i++)
            {
                Destroy(m_grid.transform.GetChild(i).gameObject);
            }
        }
        // Phrase IDs are 1-based, so the loop runs from 1 to the count inclusive; a count of 3
        // builds items for IDs 1, 2 and 3.
        for (int i = 1; i < Singleton<HawkResource>.Instance.GetCountOfCommonExpressions() + 1; i++)
        {
            GameObject itemObject = NGUITools.AddChild(m_grid.gameObject, m_itemModel);
            itemObject.SetActive(true);
            Util.Get<UILabel>(itemObject, "Label").text = Util.GetCommonExpressionsByID(i);

            itemObject.name = "item";
            itemObject.transform.localPosition = Vector3.zero;
            itemObject.transform.localScale = Vector3.one;
            itemObject.transform.SetParent(m_grid.transform);

            UIEventListener.Get(itemObject).onClick = clickCommonUseItem;
        }
        m_grid.repositionNow = true;
        UIEventListener.Get(Sprite_Collision).onClick = this.clickCloseChat;
        UIEventListener.Get(m_send).onClick = this.clickSend;
        UIEventListener.Get(m_close).onClick = this.clickCloseChat;
    }

    public void clickSend(GameObject go)
    {

        // Nothing is sent and the panel stays open with its text when speaking is not allowed or
        // the input is empty.
        if (gameInfo.getInstance().CanSpeak && m_chatInput.value != string.Empty)
        {
            NetMgr.GetSingletonPtr().SendChat(gameInfo.getInstance().UserGameInfo.TableId, gameInfo.getInstance().GameScene.ownDeskIndex, m_chatInput.value);
            Hide();
        }
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }

    public void clickCloseChat(GameObject go)
    {
        Hide();
    }

    public void Show()
    {
        SetVisible(true);
    }

    public void Hide()
    {
        SetVisible(false);
        m_chatInput.value = string.Empty;
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }

    /// <summary>
    /// Messages arriving outside the OnGame state are dropped, and so are other seats' messages
    /// while chat is forbidden in the settings.
    /// </summary>
    public void updateChatInfo(byte deskIndex, string chatMessage, string time)
    {
        if (gameInfo.getInstance().CurrentState != gameConfig.GameState.OnGame)
        {
            return;
        }
        if (deskIndex != gameInfo.getInstance().GameScene.ownDeskIndex && gameInfo.getInstance().SetInfo.isForbidChat == true)
        {
            return;
        }

        // isBubbleOver marks a seat with no active bubble: a new bubble replaces the text and
        // tweens the label from its current spot to y 45. While a bubble is still up, further
        // messages are appended as new lines.
        if (gs.areas[deskIndex].isBubbleOver)
        {
            gs.areas[deskIndex].bubbleLabel.text = chatMessage;
            gs.areas[deskIndex].bubbleLabel.name = "bubbleLabel" + deskIndex;
            gs.areas[deskIndex].bubbleBg.SetActive(true);
            gs.areas[deskIndex].isBubbleOver = false;

            TweenPosition tweenPosition = gs.areas[deskIndex].bubbleLabel.gameObject.GetComponent<TweenPosition>();
            tweenPosition.from = tweenPosition.transform.localPosition;
            tweenPosition.to = new Vector3(0, 45, 0);
            tweenPosition.PlayForward();

        }
        else
        {
            gs.areas[deskIndex].bubbleLabel.text = gs.areas[deskIndex].bubbleLabel.text + "\n" + chatMessage;
        }

        // For example, a printed height of 90 gives a finalY of 45.
        gs.areas[deskIndex].finalY = gs.areas[deskIndex].bubbleLabel.printedSize.y - 45;


        string str = string.Empty;
        // The local seat is labelled with a string-table entry, and other seats with their
        // nickname.
        if (deskIndex == gameInfo.getInstance().UserGameInfo.DeskIndex)
        {
            if (string.IsNullOrEmpty(time))
            {
                // These are NGUI colour tags: [00ff00] gives green, [ffffff] gives white, and [-]
                // returns to the previous colour.
                str = "[00ff00]" + Util.LoadStringCsvFromDict(1558) + ":[ffffff]" + chatMessage;
            }
            else
            {
                str = "[00ff00]" + time + "[-][00ff00]" + Util.LoadStringCsvFromDict(1558) + ":[ffffff]" + chatMessage; ;
            }
        }
        else
        {
            if (string.IsNullOrEmpty(time))
            {
                str = "[00ff00]" + gameInfo.getInstance().GameScene.mPlayerNickName[deskIndex] + ":[ffffff]" + chatMessage;
            }
            else
            {
                str = "[00ff00]" + time + "[-][00ff00]" + gameInfo.getInstance().GameScene.mPlayerNickName[deskIndex] + ":[ffffff]" + chatMessage;
            }
        }
        m_chatRecord.Add(str);
        // Adding a 51st line drops the oldest one, so the record keeps the latest 50.
        if (m_chatRecord.Count > 50)
        {
            m_chatRecord.RemoveAt(0);
        }
        // The list widget is rebuilt from the whole history on every message.
        m_chatRecordList.Clear();
        for (int i = 0; i < m_chatRecord.Count; i++)
        {
            m_chatRecordList.Add(m_chatRecord[i]);
        }
        m_chatRecordList.scrollValue = 1f;
    }
    public void clickCommonUseItem(GameObject go)
    {

        // Only fills the input with the phrase; the player still presses send.
        m_chatInput.value = go.transform.GetComponentInChildren<UILabel>().text;
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }


}
