// Stand-in for iTween: each tween is an iTween component that advances with Time.deltaTime, sets position or scale (or reports a value to "onupdate"), and sends "onstart"/"oncomplete" by SendMessage to their target (default the object) with their params.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInSine,
        easeOutSine,
        easeInOutSine,
        easeOutBack
    }

    enum Kind
    {
        Move,
        Scale,
        Value
    }

    Hashtable m_args;
    Kind m_kind;
    EaseType m_ease;
    float m_time;
    float m_delay;
    float m_elapsed;
    bool m_started;
    bool m_done;
    bool m_local;
    Vector3[] m_path;     // move: the points from the start position on
    Vector3 m_from;       // scale
    Vector3 m_to;
    float m_fromValue;    // value
    float m_toValue;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    // "position" (or "path"), "islocal", "time", "delay", "easetype", callbacks.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move);
    }

    // "scale": the scale to reach.
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Scale).m_to = (Vector3)args["scale"];
    }

    // "scale": set now; the tween goes back to the scale the object had.
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Vector3 original = target.transform.localScale;
        target.transform.localScale = (Vector3)args["scale"];
        Launch(target, args, Kind.Scale).m_to = original;
    }

    // "amount": multiplies the scale it has when the tween starts.
    public static void ScaleBy(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Scale);
    }

    // "from", "to" (numbers); each frame "onupdate" gets the current value as a float.
    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.Value);
        tween.m_fromValue = Convert.ToSingle(args["from"]);
        tween.m_toValue = Convert.ToSingle(args["to"]);
    }

    // Ends every tween on the object, without callbacks.
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.m_done = true;
            Destroy(tween);
        }
    }

    static iTween Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_args = args;
        tween.m_kind = kind;
        tween.m_time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.m_delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        tween.m_ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        tween.m_local = args.Contains("islocal") && (bool)args["islocal"];
        return tween;
    }

    void Update()
    {
        if (m_done)
        {
            return;
        }
        if (!m_started)
        {
            m_delay -= Time.deltaTime;
            if (m_delay > 0f)
            {
                return;
            }
            Begin();
            if (m_done)
            {
                return;
            }
        }
        m_elapsed += Time.deltaTime;
        float t = m_time > 0f ? Mathf.Clamp01(m_elapsed / m_time) : 1f;
        Apply(Ease(m_ease, t));
        if (t >= 1f && !m_done)
        {
            m_done = true;
            Destroy(this);
            Callback("oncomplete", null);
        }
    }

    // Starts after the delay: a newer move or scale on the object replaces a running one of its kind.
    void Begin()
    {
        m_started = true;
        if (m_kind != Kind.Value)
        {
            foreach (iTween other in GetComponents<iTween>())
            {
                if (other != this && other.m_kind == m_kind && other.m_started && !other.m_done)
                {
                    other.m_done = true;
                    Destroy(other);
                }
            }
        }
        if (m_kind == Kind.Move)
        {
            Vector3 start = m_local ? transform.localPosition : transform.position;
            Vector3[] points = m_args.Contains("path") ? (Vector3[])m_args["path"] : new Vector3[] { (Vector3)m_args["position"] };
            m_path = new Vector3[points.Length + 1];
            m_path[0] = start;
            points.CopyTo(m_path, 1);
        }
        else if (m_kind == Kind.Scale)
        {
            m_from = transform.localScale;
            if (m_args.Contains("amount"))
            {
                Vector3 amount = (Vector3)m_args["amount"];
                m_to = new Vector3(m_from.x * amount.x, m_from.y * amount.y, m_from.z * amount.z);
            }
        }
        Callback("onstart", null);
    }

    void Apply(float e)
    {
        if (m_kind == Kind.Move)
        {
            Vector3 position = PointOnPath(e);
            if (m_local)
            {
                transform.localPosition = position;
            }
            else
            {
                transform.position = position;
            }
        }
        else if (m_kind == Kind.Scale)
        {
            transform.localScale = m_from + (m_to - m_from) * e;
        }
        else
        {
            Callback("onupdate", m_fromValue + (m_toValue - m_fromValue) * e);
        }
    }

    // The point at fraction e of the path's length, straight lines between its points.
    Vector3 PointOnPath(float e)
    {
        float total = 0f;
        for (int i = 1; i < m_path.Length; i++)
        {
            total += Vector3.Distance(m_path[i - 1], m_path[i]);
        }
        if (total <= 0f)
        {
            return m_path[m_path.Length - 1];
        }
        float left = e * total;
        for (int i = 1; i < m_path.Length; i++)
        {
            float length = Vector3.Distance(m_path[i - 1], m_path[i]);
            if (left <= length || i == m_path.Length - 1)
            {
                float f = length > 0f ? left / length : 1f;
                return m_path[i - 1] + (m_path[i] - m_path[i - 1]) * f;
            }
            left -= length;
        }
        return m_path[m_path.Length - 1];
    }

    // Sends args[name] to args[name + "target"] (default this object) with args[name + "params"], or with `value` when given.
    void Callback(string name, object value)
    {
        string method = m_args[name] as string;
        if (string.IsNullOrEmpty(method))
        {
            return;
        }
        GameObject target = m_args[name + "target"] as GameObject;
        if (target == null)
        {
            target = gameObject;
        }
        object parameter = value ?? m_args[name + "params"];
        if (parameter == null)
        {
            target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            target.SendMessage(method, parameter, SendMessageOptions.DontRequireReceiver);
        }
    }

    static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeInSine:
                return 1f - (float)Math.Cos(t * Math.PI / 2);
            case EaseType.easeOutSine:
                return (float)Math.Sin(t * Math.PI / 2);
            case EaseType.easeInOutSine:
                return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
            case EaseType.easeOutBack:
                const float s = 1.70158f;
                float u = t - 1f;
                return u * u * ((s + 1f) * u + s) + 1f;
            default:
                return t;
        }
    }
}
