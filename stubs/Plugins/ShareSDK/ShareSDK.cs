// Stand-in for ShareSDK's component: no sign-in ever happens here, so it holds no authorisation.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public class ShareSDK : MonoBehaviour
    {
        public Hashtable GetAuthInfo(PlatformType type)
        {
            return new Hashtable();
        }
    }
}
