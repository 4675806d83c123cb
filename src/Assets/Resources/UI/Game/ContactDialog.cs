/*
 * Runs a contact panel, which the UIMgr lookup finds under "ContactDialogUI". V_Init wires the
 * close button and fills three labels: two fixed contact lines and one text taken from the string
 * table. ShowDlg and the close button show or hide the panel by switching its GameObject on or
 * off.
 */
using UnityEngine;
using System.Text;

public class ContactDialogUI : UIBase
{

    private static ContactDialogUI _instance = null;
    public static ContactDialogUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Singleton<UIMgr>.Instance.GetPanelComponent("ContactDialogUI") as ContactDialogUI;
            }
            return _instance;
        }
    }

    protected override void V_Init()
    {
        base.V_Init();

        // Each child lookup expects the named child to exist directly under this panel.
        GameObject closeButton = this.transform.FindChild("close").gameObject;
        UIEventListener.Get(closeButton).onClick = OnCloseClick;

        UILabel lbl = null;
        lbl = this.transform.FindChild("Label_Phone").GetComponent<UILabel>();
        lbl.text = "联系电话：00865550123456";
        lbl = this.transform.FindChild("Label_Mail").GetComponent<UILabel>();
        lbl.text = "联系邮箱：service@contact.example";
        lbl = this.transform.FindChild("Label").GetComponent<UILabel>();
        lbl.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(10012);
        
    }

    public void ShowDlg()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The click sound is played before the panel is turned off.
    /// </summary>
    private void OnCloseClick(GameObject obj)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
        gameObject.SetActive(false);
    }
}
