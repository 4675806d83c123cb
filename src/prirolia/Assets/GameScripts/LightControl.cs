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
		if(_light == null)
			return;
		InvokeRepeating("ChangeTex",changeTime,changeTime);
	}
	void ChangeTex()
	{
		if(_isReverse) {
			_cookieIndex--;
			if(_cookieIndex < 0) {
				_cookieIndex = 1;
				_isReverse = false;
			}
		}
		else {
			_cookieIndex++;
			if(_cookieIndex >= changeCookies.Count) {
				_cookieIndex = changeCookies.Count - 2;
				_isReverse = true;
			}
		}
		_light.cookie = changeCookies[_cookieIndex];
	}
}
