// Stand-in for NGUI's UIPlayTween: plays the tweens of its target (forward, back or toggled), on a click or when told to.
using AnimationOrTween;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup;
    public Trigger trigger = Trigger.OnClick;
    public Direction playDirection = Direction.Forward;

    protected virtual void Awake()
    {
        if (tweenTarget == null)
            tweenTarget = gameObject;
    }

    protected virtual void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
            Play(true);
    }

    public void Play(bool forward)
    {
        GameObject go = tweenTarget == null ? gameObject : tweenTarget;
        Direction dir = forward ? playDirection : (Direction)(-(int)playDirection);
        foreach (UITweener tw in go.GetComponents<UITweener>())
        {
            if (tw.tweenGroup != tweenGroup)
                continue;
            if (dir == Direction.Toggle)
                tw.Toggle();
            else
                tw.Play(dir == Direction.Forward);
        }
    }
}
