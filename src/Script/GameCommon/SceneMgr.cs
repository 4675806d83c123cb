/*
 * Scene switching through one lazily created instance. It remembers the last requested scene name
 * so SceneRoot can find the object of that name, and it keeps a UIRoot handed in through
 * SetUIRoot. Its transitions reset network state or notify the server before loading the next
 * scene.
 */
using System;
using UnityEngine;
using MileZa.Net;

public class SceneMgr {
	private GameObject _sceneRoot;
    private UIRoot m_UIRoot;
    private string m_strLoadName = string.Empty;

	public static SceneMgr Instance{
		get{return Soloist.instance;}
	}
	
	public SceneMgr(){}	
	
	/// <summary>
	/// The nested class's static constructor makes the instance be created on first access to
	/// Instance rather than earlier.
	/// </summary>
	class Soloist{
		internal static readonly SceneMgr instance = new SceneMgr();
		static Soloist() {}
	}
	
	public GameObject SceneRoot
    {
        get{
        if (_sceneRoot == null)
        {
            // Looks up the GameObject named after the last requested scene; Unity's null
            // comparison also re-runs this after the cached object is destroyed.
            _sceneRoot = GameObject.Find(m_strLoadName);
            if (_sceneRoot == null)
                Debug.LogWarning("can't find sceneRoot:" + m_strLoadName);
        }
        return _sceneRoot;
        }
    }


    public UIRoot UIRoot
    {
        get
        {
            // Only warns; the value comes solely from SetUIRoot and may still be null when
            // returned.
            if (m_UIRoot == null )
            {
                if(m_UIRoot == null)
                    Debug.LogWarning("UIRoot == null");
            }
            return m_UIRoot;
        }
    }

    public void SetUIRoot(UIRoot UIRoot)
    {
        m_UIRoot = UIRoot;
    }

    /// <summary>
    /// 跳转至场景,异步回调
    /// </summary>
    /// <param name="strScene"></param>
    public void EnterAsyncSceneByName(String strScene)
    {
        // Stored before the async load starts so SceneRoot searches for the new scene's object.
        m_strLoadName = strScene;
        Application.LoadLevelAsync(strScene);
    }

    public void EnterToLoadSceneAsync()
    {
        Singleton<NetStateHandle>.Instance.HasNetDown = true;
        Singleton<NetStateHandle>.Instance.HasConnectService = false;
        Global.Instance.DestroyObj("netManager");
        Global.Instance.DestroyObj("soundManager");
        if (gameInfo.getInstance().TimeThread != null)
            gameInfo.getInstance().TimeThread.Abort();
        EnterAsyncSceneByName("loadScene1");
    }

    /// <summary>
    /// 登陆场景开始
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="fTime"></param>
    public void EnterToLoginSceneAsync(GameObject obj = null, float fTime = 0)
    {       
        gameInfo.getInstance().CurrentState = gameConfig.GameState.OnLogin;
        NetMgr.GetSingletonPtr().SendQuitLogin();     
        if (obj != null)
            Global.Instance.StartCoroutine(Global.Instance.DelayDeactiveObj(obj, fTime));
        EnterAsyncSceneByName("loginScene1");
    }

    /// <summary>
    /// 进入到牌桌选择场景开始
    /// </summary>
    /// <param name="iTableID"></param>
    public void EnterToMiddleSceneAsync(int iTableID = -1)
    {     
        // The default of -1 makes the call do nothing.
        if(iTableID == -1)
            return;       
        
        EnterAsyncSceneByName("middleScene1");
        NetMgr.GetSingletonPtr().SendQuitGamescene(iTableID);
    }

    public void EnterToScene(String strName)
    {
        // Scene names get a "1" suffix, e.g. "game" loads "game1", synchronously.
        strName += "1";
        m_strLoadName = strName;
        Application.LoadLevel(strName);
    }
}
