// Stand-in for the Simple Waypoint System's PathManager: a path of waypoints, by default the children of its object in order.
using UnityEngine;

public class PathManager : MonoBehaviour
{
    Transform[] m_waypoints;

    public Transform[] waypoints
    {
        get
        {
            if (m_waypoints != null && m_waypoints.Length > 0)
            {
                return m_waypoints;
            }
            Transform[] children = new Transform[transform.childCount];
            for (int i = 0; i < children.Length; i++)
            {
                children[i] = transform.GetChild(i);
            }
            return children;
        }
        set
        {
            m_waypoints = value;
        }
    }
}
