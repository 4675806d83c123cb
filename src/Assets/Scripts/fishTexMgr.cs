/*
 * Swaps a fish's skinned mesh main texture between the ordinary and the gold set, using the fish
 * type byte as the array index. Both methods first search all descendants, then fall back to the
 * direct children. Types above large_19_likui are ignored.
 */
using UnityEngine;
using gameConfig;

public class fishTexMgr : MonoSingleton<fishTexMgr> {

	public Texture2D[] oriTex;
	public Texture2D[] goldTex;

	public void Ori2GoldTex(Transform fish, byte fishType) {
		if ((fishType>=0) && (fishType<=(int)(FishType.large_19_likui))) {
			SkinnedMeshRenderer renderer= fish.GetComponentInChildren<SkinnedMeshRenderer>();
			if (renderer!=null) {
				// Writing renderer.material gives this renderer its own material instance, so
				// other fish sharing the material are unaffected.
				renderer.material.mainTexture = goldTex[fishType];
			}
			else {
				// GetComponentInChildren skips inactive objects by default, whereas GetComponent
				// on a direct child still finds a renderer on an inactive child.
				foreach (Transform child in fish) {
					if (child==null) {
						continue;
					}
					renderer = child.GetComponent<SkinnedMeshRenderer>();
					if (renderer!=null) {
							break;
					}
				}
				if (renderer!=null) {
					renderer.material.mainTexture = goldTex[fishType];
				}
			}
			
		}
	}
	
	public void Gold2OriTex(Transform fish, byte fishType) {
		if ((fishType>=0) && (fishType<=(int)(FishType.large_19_likui))) {
			SkinnedMeshRenderer renderer= fish.GetComponentInChildren<SkinnedMeshRenderer>();
			if (renderer!=null) {
				renderer.material.mainTexture = oriTex[fishType];
			}
			else {
				foreach (Transform child in fish) {
					if (child==null) {
						continue;
					}
					renderer = child.GetComponent<SkinnedMeshRenderer>();
					if (renderer!=null) {
						break;
					}
				}
				if (renderer!=null) {
					renderer.material.mainTexture = oriTex[fishType];
				}
			}
			
		}
	}
}
