/*
 * Component whose only content is an Inspector-assignable fishObject reference.
 */
using UnityEngine;

public class FishHitCollider : MonoBehaviour
{
    public fishObject fishO;
}
