/*
 * Walks every descendant of the dummy transform depth-first, switching ParticleSystem objects on
 * or off. On Awake it also scales their start size.
 */
using UnityEngine;

public class FishDummyParControl : MonoBehaviour
{
    public Transform dummy;
    public float multiple = 1f;

    // Use this for initialization
    void Awake()
    {
        if (dummy == null || multiple == 1f)
        {
            return;
        }

        FindPar(dummy, false, multiple);
    }

    public void SetParActive(bool _enabled)
    {
        FindPar(dummy, _enabled);
    }

    void FindPar(Transform trans, bool _enabled, float _multiple = -1)
    {
        for (int i = 0; i < trans.childCount; i++)
        {
            var par = trans.GetChild(i).GetComponent<ParticleSystem>();
            if (par != null)
            {
                par.gameObject.SetActive(_enabled);

                // -1 is the no-scaling value that SetParActive passes by default, so a multiple of
                // exactly -1 never scales.
                if (_multiple != -1f)
                {
                    par.startSize *= _multiple;
                }
            }

            FindPar(trans.GetChild(i), _enabled, _multiple);
        }
    }
}
