/*
 * Sets the render queue of this object's shared material and those of its direct children when it
 * starts, and can later return itself to the particlePool once its particle system stops playing.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
public class aboveUIParticle : MonoBehaviour {
	public int renderQueue=3500;
	// Use this for initialization
	void Start () {
		SetRenderQueue(renderQueue);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void waitPlayEnd(float time){
		StartCoroutine(wait(time));
	}
	
	public void SetRenderQueue(int index){
		if (gameObject.renderer!=null){
			gameObject.renderer.sharedMaterial.renderQueue=index;
		}
		for (int c = 0; c < transform.childCount; c++){
			if (transform.GetChild(c).GetComponent<Renderer>()!=null){
			  transform.GetChild(c).GetComponent<Renderer>().sharedMaterial.renderQueue=index;
			}
		}
	}
	
	IEnumerator wait(float time){
		yield return new WaitForSeconds(time);
		// Polling once per frame after the fixed wait means despawning never happens while
		// particles are still emitting.
		while(gameObject.GetComponent<ParticleSystem>().isPlaying){
			yield return null;
		}
		PoolManager.Pools["particlePool"].Despawn(transform);
	}
}
