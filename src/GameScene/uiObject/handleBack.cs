/*
 * Escape or a button call goes back one scene: from the game to the middle scene of the current
 * table, or from the middle UI to login. Any other state does nothing.
 */
using UnityEngine;

public class handleBack : MonoBehaviour
{
    private gameInfo mGameInfo = gameInfo.getInstance();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // 判断处理Back
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            backScene();
        }


    }
    // 点击返回按键
    public void backScene()
    {
        if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame)
        {
            SceneMgr.Instance.EnterToMiddleSceneAsync(gameInfo.getInstance().UserGameInfo.TableId);
        }
        else if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
        {
            SceneMgr.Instance.EnterToLoginSceneAsync();
        }
    }
}
