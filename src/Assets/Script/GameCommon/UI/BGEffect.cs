/*
 * Gives three child background textures their materials at startup. Awake indexes the
 * inspector-assigned materials by name. Start then reads a material name per child from the
 * tollgate CSV for the current scene, falls back to row 1 when that name is empty, and applies the
 * material and its main texture. It also scales each child by a factor taken from the screen
 * height.
 */
using UnityEngine;
using Defines;
using System.Collections.Generic;


public class BGEffect : MonoBehaviour
{
    public Material[] m_matBG;

    /// <summary>
    /// Materials keyed by asset name; filled once in Awake and read by Start.
    /// </summary>
    private Dictionary<string, Material> m_dicMat = new Dictionary<string, Material>();

    // Use this for initialization
    void Start()
    {
        float fWitdh = 1.0f;
        float fHeight = 1.0f;
        // Screens up to 512 px tall keep a factor of 1. Taller ones use height/512 unless that
        // exceeds 1.5: 720 gives 1.40625, but 1080 gives about 2.11, which resets to 1.
        if(Screen.height > 512)
        {
            fHeight = Screen.height / 512.0f;

            if(fHeight > 1.5f)
            {
                fHeight = 1.0f;
            }
            else
            {
                fWitdh = fHeight;
            }
        }

      
        //设置牌桌场景背景
     
        GameObject obj = transform.FindChild("Texture-1").gameObject;
        var uiSS = obj.transform.GetComponent<UIStretch>();
        uiSS.relativeSize.x = uiSS.relativeSize.y = fHeight;
        // The CSV row is the scene index plus one, so scene index 0 reads row 1.
        string strMatName = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial1Name(gameInfo.getInstance().CurrentSceneIndex + 1, 1);
        if(string.IsNullOrEmpty(strMatName))
        {
            strMatName = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial1Name(1, 1);
        }
        // The dictionary indexer throws KeyNotFoundException when the name matches no material in
        // m_matBG.
        obj.transform.GetComponent<UITexture>().material = m_dicMat[strMatName];
        obj.transform.GetComponent<UITexture>().mainTexture = m_dicMat[strMatName].mainTexture;

        obj = transform.FindChild("Texture-2").gameObject;
        uiSS = obj.transform.GetComponent<UIStretch>();
        uiSS.relativeSize.x = uiSS.relativeSize.y = fHeight;
        strMatName = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial2Name(gameInfo.getInstance().CurrentSceneIndex + 1, 2);
        if (string.IsNullOrEmpty(strMatName))
        {
            strMatName = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial1Name(1, 2);
        }
        obj.transform.GetComponent<UITexture>().material = m_dicMat[strMatName];
        obj.transform.GetComponent<UITexture>().mainTexture = m_dicMat[strMatName].mainTexture;

        obj = transform.FindChild("Texture-3").gameObject;
        uiSS = obj.transform.GetComponent<UIStretch>();
        uiSS.relativeSize.x = uiSS.relativeSize.y = fHeight;
        strMatName = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial3Name(gameInfo.getInstance().CurrentSceneIndex + 1, 3);
        if (string.IsNullOrEmpty(strMatName))
        {
            strMatName = Singleton<CSVLoadMgr>.Instance.m_TollgateCSV.GetMaterial1Name(1, 3);
        }
        obj.transform.GetComponent<UITexture>().material = m_dicMat[strMatName];
        obj.transform.GetComponent<UITexture>().mainTexture = m_dicMat[strMatName].mainTexture;
    }

    void Awake()
    {
        // Builds the map only once; a later material with a duplicate name is skipped, so the
        // first one is kept.
        if (m_matBG.Length > 0 && m_dicMat.Count <=0)
        {
            for (int i = m_matBG.Length, j = 0; j < i; j++)
            {
                if(!m_dicMat.ContainsKey(m_matBG[j].name))
                    m_dicMat.Add(m_matBG[j].name, m_matBG[j]);
            }            
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
