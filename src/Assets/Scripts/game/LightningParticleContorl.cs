/*
 * Moves the effect to the start point, spawns a bolt there as its child turned to face the end
 * point, and destroys that bolt after despawnTime seconds.
 */
using UnityEngine;

//闪电炮爆炸特效:从爆炸点向一条鱼拉出一道闪电
public class LightningParticleContorl : MonoBehaviour
{
    public float despawnTime = 1.0f;    //特效持续时间,之后由炮弹管理器回收

    public void SetLightningPos(Vector3 startPos, Vector3 endPos, Transform boltPrefab)
    {
        transform.position = startPos;
        Transform bolt = (Transform)Instantiate(boltPrefab, startPos, Quaternion.identity);
        bolt.parent = transform;
        bolt.LookAt(endPos);
        Destroy(bolt.gameObject, despawnTime);
    }
}
