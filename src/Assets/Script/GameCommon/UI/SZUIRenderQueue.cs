using UnityEngine;

[ExecuteInEditMode]
public class SZUIRenderQueue : MonoBehaviour
{
	public int renderQueue = 3100;
    public bool runOnlyOnce = false;

	// Use this for initialization
	void Start ()
	{
		Update();
	}
	
	// Update is called once per frame
	void Update () {
		if (renderer != null && renderer.sharedMaterial != null)
			renderer.sharedMaterial.renderQueue = renderQueue;
        if (runOnlyOnce && Application.isPlaying)
            enabled = false;
    }
}
