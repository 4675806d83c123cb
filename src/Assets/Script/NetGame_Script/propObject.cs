/*
 * Keeps a prop pinned to its parent fish after each frame's movement: Start caches a config index
 * and the sibling helpNode, then LateUpdate places the prop at a configured offset from that node.
 */
using UnityEngine;

public class propObject : MonoBehaviour {
		private int relativePosIndex;
		private Transform helpNode;
		
		// Use this for initialization
		void Start () {
				// The fish type minus littleFishNum picks this prop's row in
				// propRelativeHelpNodePosition.
				relativePosIndex=(int)base.transform.parent.GetComponent<fishObject>().Type-Util.littleFishNum;	
				helpNode=base.transform.parent.FindChild("helpNode");
		}
		
		// Update is called once per frame
		void Update () {
	
		}
		
		void LateUpdate(){
				helpNode.eulerAngles=new Vector3(helpNode.eulerAngles.x,helpNode.eulerAngles.y,0);
				float angleZ=helpNode.localEulerAngles.z;
				// Wraps angles above 60 degrees to negative, so 350 becomes -10 and its sine gives
				// a small negative value.
				if(angleZ>60.0f)
						angleZ-=360.0f;
				// Scales the x offset by the sine of the angle (converted to radians with 3.14),
				// keeps y fixed and maps the point to world space.
				base.transform.position=helpNode.TransformPoint(gameConfig.PropData.propRelativeHelpNodePosition[relativePosIndex].x*Mathf.Sin(angleZ*3.14f/180.0f),
						                                                gameConfig.PropData.propRelativeHelpNodePosition[relativePosIndex].y,
						                                                0);
				// Uses a face-up rotation, turned 180 degrees about y while the shared reverse
				// flag is set.
				if(fishObject.isReverse)
						base.transform.eulerAngles=new Vector3(90f,180f,0f);
				else
						base.transform.eulerAngles=new Vector3(90f,0f,0f);
		}
}
