using UnityEngine;

public class targetFrameObject : MonoBehaviour {
	
		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {
	
		}
		
		void LateUpdate(){
				Vector3 fishCenter=base.transform.parent.collider.bounds.center;
				base.transform.position=new Vector3(fishCenter.x,fishCenter.y+15,fishCenter.z);
				if(fishObject.isReverse)
						base.transform.eulerAngles=new Vector3(90,180,0);
				else
						base.transform.eulerAngles=new Vector3(90,0,0);
		}
}
