/*
 * A pooled particle effect that returns itself to "particlePool". waitPlayEnd starts a coroutine:
 * an on-screen effect waits the given time, then waits until its ParticleSystem stops playing,
 * before despawning. An off-screen effect is despawned at once.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// 浮在UI上特效
/// </summary>
public class underUIParticle : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDespawned()
    {
        
    }

    public void waitPlayEnd(float time)
    {
        StartCoroutine(wait(time));
    }

    private IEnumerator wait(float time)
    {
        if (gameInfo.getInstance().isInScreen(transform.position))
        {
            yield return new WaitForSeconds(time);

            // Checks once per frame and needs a ParticleSystem component on this object.
            while (GetComponent<ParticleSystem>().isPlaying)
            {
                yield return null;
            }

            PoolManager.Pools["particlePool"].Despawn(transform);
        }
        else
        {
            PoolManager.Pools["particlePool"].Despawn(transform);
        }
    }
}
