/*
 * Jitters the object's local position around the spot it held at Awake while the tween runs, and
 * puts it back there when the tween finishes.
 */
using UnityEngine;

public class TweenShake : UITweener
{
    public float fPosRadius;

    private Vector3 v3PosOld;
	private void Awake ()
	{
        enabled = false;
        v3PosOld = transform.localPosition;
    }

	override protected void OnUpdate (float factor, bool isFinished)
	{
		if( !isFinished )
        {
            Vector3 pos = v3PosOld;

            // Each axis moves to the side opposite its current offset, so successive frames swing
            // back and forth around the rest point within fPosRadius.
            if (transform.localPosition.x > v3PosOld.x)
            {
                pos.x += Random.Range(-fPosRadius, 0.0f);
            }
            else
            {
                pos.x += Random.Range(0.0f, fPosRadius);
            }

            if (transform.localPosition.y > v3PosOld.y)
            {
                pos.y += Random.Range(-fPosRadius, 0.0f);
            }
            else
            {
                pos.y += Random.Range(0.0f, fPosRadius);
            }

            transform.localPosition = pos;
        }
        else
        {
            transform.localPosition = v3PosOld;
        }
	}
}
