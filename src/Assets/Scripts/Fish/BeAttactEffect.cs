/*
 * Play resets a 0.2-second countdown, restarting it on every hit, and Update lowers it by each
 * frame's time.
 */
using UnityEngine;

//鱼被子弹击中时的受击闪烁
public class BeAttactEffect : MonoBehaviour
{
    float mFlashTime = 0.2f;    //闪烁时长
    float mLeftTime = 0;        //剩余闪烁时间

    //每次击中重新开始闪烁
    public void Play()
    {
        mLeftTime = mFlashTime;
    }

    void Update()
    {
        if (mLeftTime > 0)
        {
            mLeftTime -= Time.deltaTime;
        }
    }
}
