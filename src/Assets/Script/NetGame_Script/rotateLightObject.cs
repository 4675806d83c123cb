using UnityEngine;

public class rotateLightObject : MonoBehaviour {
	
		// Use this for initialization
	void Start () {
	
		}
	
		// Update is called once per frame
	void Update () {
				base.transform.localEulerAngles+=new Vector3(0,0,90)*Time.deltaTime;
		}
}
