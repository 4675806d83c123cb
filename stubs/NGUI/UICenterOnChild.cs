// Stand-in for NGUI's UICenterOnChild: remembers which child of the scrolled content is centred.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject;

    public void CenterOn(Transform target)
    {
        centeredObject = target == null ? null : target.gameObject;
    }

    // With no dragging the centred child stays; if it has gone, the first active child is centred.
    public void Recenter()
    {
        if (centeredObject != null && centeredObject.activeInHierarchy && centeredObject.transform.parent == transform)
            return;
        centeredObject = null;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeInHierarchy)
            {
                centeredObject = child.gameObject;
                return;
            }
        }
    }
}
