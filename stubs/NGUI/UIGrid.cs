// Stand-in for NGUI's UIGrid: lays its active children out in a row or a column of cells when asked to reposition.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;

    /// <summary>
    /// Unlike NGUI, there is no sorting, no maxPerLine and no reposition on Start.
    /// </summary>
    protected virtual void Update()
    {
        if (!repositionNow)
            return;
        repositionNow = false;
        int index = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
                continue;
            Vector3 pos = child.localPosition;
            if (arrangement == Arrangement.Horizontal)
                child.localPosition = new Vector3(cellWidth * index, 0f, pos.z);
            else
                child.localPosition = new Vector3(0f, -cellHeight * index, pos.z);
            index++;
        }
    }
}
