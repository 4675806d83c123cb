/*
 * Spawns groups of fish on random waypoint paths so that every fish kind and every path comes up
 * once before any repeats. Start loads six fish prefabs, finds thirty path containers and shuffles
 * the two index arrays, then publishes the static instance. getFish takes the next kind and path
 * from those shuffled arrays through getRandomInt, which reshuffles an array once all its entries
 * have been used.
 */
using UnityEngine;
using System.Collections.Generic;
public class pathManager : MonoBehaviour {
		private const int pathAmounts=30;   //路线总数
		private const int fishKinds=6;      //鱼的种类数 
		private static pathManager instance;//单例对象
		/// <summary>
		/// Six shuffled kind indices plus a final slot that counts how many have been drawn.
		/// </summary>
		private int[] modelIndexArray=new int[fishKinds+1];  //鱼类型  0 1 2 3 4 5  分别  鲨鱼 灯笼鱼 小黄鱼 车轮鱼 盒吞 金枪
		/// <summary>
		/// Thirty shuffled path indices plus the same kind of draw counter in the last slot.
		/// </summary>
		private int[] pathIndexArray=new int[pathAmounts+1]; //路线 0 1 2 3 4 5 6.....29             
		private GameObject[] prefabs=new GameObject[fishKinds];//所有fish prefab
		private PathManager[] paths=new PathManager[pathAmounts];//所有路线PathManager
		// Use this for initialization
		void Start () {
				prefabs[0]=Resources.Load("shayu") as GameObject;
				prefabs[1]=Resources.Load("denglongyu") as GameObject;
				prefabs[2]=Resources.Load("xiaohuangyu") as GameObject;
				prefabs[3]=Resources.Load("cheqiyu") as GameObject;
				prefabs[4]=Resources.Load("hetun") as GameObject;
				prefabs[5]=Resources.Load("jinqiangyu") as GameObject;
				Transform waypointManager=GameObject.Find("Waypoint Manager").transform;
				// Children must be named path1 to path30 under the Waypoint Manager object.
				for(int i=0;i<pathAmounts;i++)
						paths[i]=waypointManager.FindChild("path"+(i+1)).GetComponent<PathManager>();
				initRandomArray(modelIndexArray);
				initRandomArray(pathIndexArray);
				// Set only at the end of Start, so getInstance returns null before then.
				instance=this;
		}
	
		// Update is called once per frame
		void Update () {
	
		}
		public static pathManager getInstance()
		{
				return instance;
		}
		/// <summary>
		/// 获 取随机的鲨鱼和鱼群
		/// </summary>
		/// <returns>
		/// The fish.
		/// </returns>
		public List<fishObject> getFish(){
				// The kind and the path are drawn from separate cycles, so their pairings vary
				// from one cycle to the next.
				int randomModelIndex=getRandomInt(modelIndexArray);
				int randomPathIndex=getRandomInt(pathIndexArray);
				int fishAmount=1;
				List<fishObject> result=new List<fishObject>();
				// Kinds 2, 3 and 5 come in schools; Random.Range with int bounds excludes 6,
				// giving 2 to 5 fish.
				if(randomModelIndex==2 || randomModelIndex==3 || randomModelIndex==5)
						fishAmount=Random.Range(2,6);
				for(int i=0;i<fishAmount;i++){
						GameObject go=Instantiate(prefabs[randomModelIndex]) as GameObject;
						// Placed off to the side until hoMove moves it onto the path.
						go.transform.position=Vector3.left*100;
						hoMove move=go.GetComponent<hoMove>();
						move.pathContainer=paths[randomPathIndex];
						move.StopAtPoint=new float[move.pathContainer.waypoints.Length];
						// Staggers the start wait inside a school; for kind 3, fish i=2 waits
						// 0.2*3*2 = 1.2, while kind 0 always waits 0.
						move.StopAtPoint[0]=0.2f*randomModelIndex*i;
						result.Add(go.GetComponent<fishObject>());
				}			
				return result;
		}
		/// <summary>
		/// 获取随机数组中一个数
		/// </summary>
		/// <returns>
		/// The random int.
		/// </returns>
		/// <param name='array'>
		/// Array.length+1   数组最后一位为该数组已经操作的次数
		/// </param>
		private int getRandomInt(int[] array){
				// The counter equals the number of real entries once they are all used; with
				// length 7, count 6 triggers a reshuffle.
				if(array[array.Length-1]==array.Length-1)//操作完数组所有数据则重新刷新顺序
						initRandomArray(array);
				// Returns the entry at the counter, then increments the count kept in the last
				// slot.
				return array[array[array.Length-1]++]   ;
		}
		/// <summary>
		/// 初始化指定数组 并且执行洗牌操作
		/// </summary>
		private void initRandomArray(int[] array){
				// Holds swaps without moving array items: key a means position a now holds that
				// value instead of a.
				Dictionary<int,int> temp=new Dictionary<int, int>();
				int len=array.Length-1;
				for(int i=0;i<array.Length-1;i++)
				{
						// Picks one of the len positions still unused, 0 to len-1.
						int a=Random.Range(0,9999)%len;
						array[i]=temp.ContainsKey(a)?temp[a]:a;//如果有位置替换关系则采用 否则该数不变
						// The chosen position takes the value from the last unused position; for
						// three items, draws 1, 1, 0 give 1, 2, 0.
						temp[a]=temp.ContainsKey(len-1)?temp[len-1]:len-1;
						len--;										   
				}
				// Resets the draw counter so getRandomInt begins again from the first entry.
				array[array.Length-1]=0;
		}
}
