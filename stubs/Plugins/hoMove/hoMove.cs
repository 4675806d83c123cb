// Stand-in for the Simple Waypoint System's hoMove: moves its transform along a PathManager's waypoints at `speed` units a second, waits StopAtPoint[i] seconds at point i, sends that point's messages on arrival, and stops at the last point.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// StartMove puts the object on the first waypoint and calls Arrive, which sets that point's wait,
/// ends the move at the last point and sends the point's non-empty messages. Each Update scales
/// Time.deltaTime by tween.timeScale and spends it on the wait first. What is left moves the object
/// speed times that far, passing through several points in one frame if no wait stops it. Update
/// does nothing before StartMove or while paused.
/// </summary>
public class hoMove : MonoBehaviour
{
    // The running move as HOTween showed it: paused (by Pause or while waiting at a point) and its time scale.
    public class Tween
    {
        internal hoMove mover;
        public float timeScale = 1f;

        public bool isPaused
        {
            get { return mover.m_moving && (mover.m_paused || mover.m_waitLeft > 0f); }
        }
    }

    public PathManager pathContainer;
    public float speed = 10f;
    public float[] StopAtPoint;
    public List<MessageOptions> _messages = new List<MessageOptions>();
    public Tween tween;

    Transform[] m_points;
    int m_point;
    float m_waitLeft;
    bool m_moving;
    bool m_paused;

    public void StartMove()
    {
        if (pathContainer == null)
        {
            Debug.LogWarning(name + ": hoMove has no path to move on.");
            return;
        }
        m_points = pathContainer.waypoints;
        if (m_points.Length == 0)
        {
            Debug.LogWarning(name + ": path " + pathContainer.name + " has no waypoints.");
            return;
        }
        tween = new Tween();
        tween.mover = this;
        m_moving = true;
        m_paused = false;
        transform.position = m_points[0].position;
        Arrive(0);
    }

    public void Stop()
    {
        m_moving = false;
        m_paused = false;
        m_waitLeft = 0f;
    }

    public void Reset()
    {
        Stop();
        m_point = 0;
        if (tween != null)
        {
            tween.timeScale = 1f;
        }
        if (pathContainer != null && pathContainer.waypoints.Length > 0)
        {
            transform.position = pathContainer.waypoints[0].position;
        }
    }

    public void Pause()
    {
        m_paused = true;
    }

    public void Resume()
    {
        m_paused = false;
    }

    // Plays the move `value` times as fast.
    public void ChangeSpeed(float value)
    {
        if (tween != null)
        {
            tween.timeScale = value;
        }
    }

    // The message slot `messageID` of waypoint `waypointID`, made if missing.
    public MessageOptions GetMessageOption(int waypointID, int messageID)
    {
        MessageOptions options = _messages.Find(delegate(MessageOptions m) { return m.pos == waypointID; });
        if (options == null)
        {
            options = new MessageOptions();
            options.pos = waypointID;
            _messages.Add(options);
        }
        while (options.message.Count <= messageID)
        {
            options.message.Add("");
        }
        return options;
    }

    void Update()
    {
        if (!m_moving || m_paused)
        {
            return;
        }
        float delta = Time.deltaTime * tween.timeScale;
        if (m_waitLeft > 0f)
        {
            m_waitLeft -= delta;
            if (m_waitLeft > 0f)
            {
                return;
            }
            delta = -m_waitLeft;
            m_waitLeft = 0f;
        }
        float step = speed * delta;
        while (m_moving && m_waitLeft <= 0f && step > 0f)
        {
            Vector3 target = m_points[m_point + 1].position;
            Vector3 offset = target - transform.position;
            float distance = offset.magnitude;
            if (distance > step)
            {
                transform.LookAt(target);
                transform.position += offset * (step / distance);
                return;
            }
            transform.position = target;
            step -= distance;
            Arrive(m_point + 1);
        }
    }

    void Arrive(int point)
    {
        m_point = point;
        m_waitLeft = StopAtPoint != null && point < StopAtPoint.Length ? StopAtPoint[point] : 0f;
        if (point == m_points.Length - 1)
        {
            m_moving = false;
        }
        foreach (MessageOptions options in _messages.ToArray())
        {
            if (options.pos != point)
            {
                continue;
            }
            foreach (string message in options.message.ToArray())
            {
                if (!string.IsNullOrEmpty(message))
                {
                    gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
