/*
 * Drives a UISprite's fill from outside calls: enabling resets it to empty and uninverted,
 * lineFillUpdate sets the fill, and lineFillEnd shows the given object and inverts the fill.
 */
using UnityEngine;

public class lineObject : MonoBehaviour {
    UISprite sprite;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void Awake()
    {
        // The sprite is cached here because OnEnable reads it.
        sprite = transform.GetComponent<UISprite>();
    }
    void OnEnable()
    {
        sprite.invert = false;
        sprite.fillAmount = 0f;
    }
    void OnDisable()
    {
        // Halts any iTween animation on this object while it is disabled.
        iTween.Stop(gameObject);
    }
    public void lineFillUpdate(float value)
    {
        sprite.fillAmount = value;
    }
    public void lineFillEnd(GameObject fire)
    {
        fire.SetActive(true);
        sprite.invert = true;
    }
}
