// Stand-in for NGUI's UICenterOnChild: centres a child of the scrolled content in the view of the scroll view above it
// (the content sits right under the scroll view, as in the lobby; the view's centre is its panel's clip offset).
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject;

    // Moves the content so that the target stands at the view's centre.
    public void CenterOn(Transform target)
    {
        centeredObject = target == null ? null : target.gameObject;
        UIScrollView view = transform.parent.GetComponent<UIScrollView>();
        if (target != null)
        {
            Transform parent = view.transform.parent;
            view.MoveRelative(parent.InverseTransformPoint(Centre(view)) - parent.InverseTransformPoint(target.position));
        }
    }

    // After a drag: the active child nearest to the view's centre is centred.
    public void Recenter()
    {
        Vector3 centre = Centre(transform.parent.GetComponent<UIScrollView>());
        Transform nearest = null;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeInHierarchy && (nearest == null
                || Vector3.Distance(child.position, centre) < Vector3.Distance(nearest.position, centre)))
                nearest = child;
        }
        CenterOn(nearest);
    }

    static Vector3 Centre(UIScrollView view)
    {
        return view.transform.TransformPoint(view.panel.clipOffset);
    }
}
