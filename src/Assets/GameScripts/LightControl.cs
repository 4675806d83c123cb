/*
 * Swaps a Light's cookie texture every changeTime seconds, walking forward and back through
 * changeCookies.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightControl : MonoBehaviour
{
	public float changeTime;
	public List<Texture> changeCookies;
	private Light _light;
	private bool _isReverse;
	private int _cookieIndex = -1;

	void Start ()
	{
		_light = gameObject.GetComponent<Light>();
		if(_light == null || changeCookies.Count == 0)
			return;
		InvokeRepeating("ChangeTex",changeTime,changeTime);
	}
	void ChangeTex()
	{
		// The index bounces between the ends. With three cookies it goes 0,1,2,1,0,1,2.
		if(_isReverse) {
			_cookieIndex--;
			if(_cookieIndex < 0) {
				_cookieIndex = changeCookies.Count > 1 ? 1 : 0;
				_isReverse = false;
			}
		}
		else {
			_cookieIndex++;
			if(_cookieIndex >= changeCookies.Count) {
				_cookieIndex = Mathf.Max(changeCookies.Count - 2, 0);
				_isReverse = true;
			}
		}
		_light.cookie = changeCookies[_cookieIndex];
	}
}
