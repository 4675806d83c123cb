/*
 * Holds an avatar entry's button, sprites and index, binding avatar at Start.
 */
using UnityEngine;

public class UIAvatarItem : MonoBehaviour{
    public UIButton button;
    public UISprite avatar;
    public UISprite selectEff;
    public int index;


	void Start () {
        // Replaces any Inspector-set avatar; null without a UISprite here.
        avatar = gameObject.GetComponent<UISprite>();
	}
    

}
