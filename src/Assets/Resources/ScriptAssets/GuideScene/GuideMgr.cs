/*
 * Provides one shared GuideMng through Instance, which reuses a GameObject named guideManager or
 * creates one, adds the component and keeps it across scene loads.
 */
using UnityEngine;

public class GuideMng : MonoBehaviour
{
    public const byte Map1GuideStep = 10;
    bool m_bInit = false;
    public int m_curGuideStep = 0;
    private static GuideMng _instance = null;
    public static GuideMng Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = GameObject.Find("guideManager");
                if (go == null)
                {
                    go = new GameObject("guideManager");
                    _instance = go.AddComponent<GuideMng>();
                    //帮助跨场景
                    DontDestroyOnLoad(_instance.gameObject);
                }
                else
                {
                    // If the found object lacks the component, _instance stays null and the lookup
                    // runs again on the next access.
                    _instance = go.GetComponent<GuideMng>();
                }
            }
            return _instance;
        }
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Init()
    {
        // Only the first call sets m_bInit; later calls return at once.
        if (m_bInit)
            return;

        m_bInit = true;
    }
}
