/*
 * Shows a fill bar for a locked fish: setLockFish stores the fish and shows or hides the bar. Each
 * LateUpdate projects the fish's collider center through the main camera onto the UI camera and
 * fills the bar from the result. During the guide state it uses GuideBulletManager's cameras;
 * otherwise it uses bulletManager's. Once fishManager's table lacks the fish's Id, the bar drops
 * the fish and hides itself.
 */
using UnityEngine;

public class lockBarObject : MonoBehaviour {

    fishObject mFo;

    public void setLockFish(fishObject fo)
    {
        
        mFo = fo;

        if (fo != null)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void LateUpdate()
    {
        if (MonoSingleton<fishManager>.Instance.fishTable.ContainsKey(mFo.Id))
        {
            Vector3 originalPosition ; //fish世界坐标
            Vector3 screenPosition; //fish对应屏幕坐标
            Vector3 worldPosition;  //fish对应UI世界坐标
            
            //计算fish真实世界坐标
            originalPosition = mFo.collider.bounds.center;

            //根据新手教程要求，取得摄像机和转化后坐标
            if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGuide)
            {
                screenPosition = MonoSingleton<GuideBulletManager>.Instance.mainCamera.WorldToScreenPoint(originalPosition);
                worldPosition = MonoSingleton<GuideBulletManager>.Instance.uiCamera.ScreenToWorldPoint(screenPosition);
            }
            else
            {
                screenPosition = MonoSingleton<bulletManager>.Instance.mainCamera.WorldToScreenPoint(originalPosition);
                worldPosition = MonoSingleton<bulletManager>.Instance.uiCamera.ScreenToWorldPoint(screenPosition);
            }

            // Puts the fish's UI position in this bar's local space, so only its vertical offset
            // from the bar is used.
            Vector3 newLocalPosition = transform.InverseTransformPoint(worldPosition);

            // Rounds |y| down to a multiple of 71, removes one more 71, and clamps at 0. For
            // example, y = -250 gives 250 % 71 = 37, then 250 - 37 - 71 = 142, so the fill is
            // 0.142.
            float v = Mathf.Abs(newLocalPosition.y) % 71;

            v = Mathf.Abs(newLocalPosition.y) - v - 71;

            if (v < 0)
            {
                v = 0;
            }
            GetComponent<UISprite>().fillAmount = v/1000;
        }
        else
        {
            mFo = null;
            gameObject.SetActive(false);
        }
    }
}
