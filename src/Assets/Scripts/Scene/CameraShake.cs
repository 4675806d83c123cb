/*
 * Shakes a camera transform in short bursts around a position recorded once in Start, then puts it
 * back. Setting ShakeCamera to true starts a burst. Update then takes one step whenever more than
 * mShakeCD seconds have passed since the last step, counting mShakeCount down from 20, and clears
 * the flag at the end.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	//特效显示控制类
	private static CameraShake instance;

	public Transform cameraTransform;
	
	//Camera current position
	private Vector3 mCurrentPosition;
	private float mShakeTime = 0.0f;
	private bool mShakeCamera = false;
	
	// 相机每次抖动的时间
	private float mShakeCD = 0.002f;
	// 相机一次抖动抖动次数
	private int mShakeCount = 20;

	public static CameraShake getInstance()
	{
		return instance;
	}

	public bool ShakeCamera
	{
		get {return mShakeCamera;}
		set {mShakeCamera = value;}
	}

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		mShakeCamera = false;
		// 相机中游戏存在
		if(cameraTransform == null)  
			cameraTransform = transform;

		// 记录相机当前位置
		mCurrentPosition = cameraTransform.position;
		mShakeCount = 20;
	}

	// Update is called once per frame
	void Update ()
	{
		if(mShakeCamera)
		{
			// 抖动数次后，回到原来的位置
			if(mShakeTime + mShakeCD < Time.time && mShakeCount > 0)
			{
				mShakeCount--;
				// 随机产生一个-2 到 2 之间的值
				float tRandom = UnityEngine.Random.Range(-2.0f,2.0f);
				// At a count of 1 the offset is forced to zero, so the camera rests at its
				// recorded position just before the final step.
				if( mShakeCount == 1)
				{
					tRandom = 0;
				}

				mShakeTime = Time.time;

				// One random value is applied to x, y and z alike, so the camera moves along the
				// diagonal of the unit cube.
				cameraTransform.position = mCurrentPosition + Vector3.one * tRandom;

				// 恢复摄像机到原始位置
				if ( mShakeCount == 0)
				{
					cameraTransform.position = mCurrentPosition;
					mShakeCount = 20;
					mShakeCamera = false;
				}
			}
		}
	}
}
