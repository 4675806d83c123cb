/*
 * Gives each MonoBehaviour subclass a static Instance set in Awake, so the last component to wake
 * is the one registered; OnDestroy clears it only when the dying component is still that one.
 */
using UnityEngine;

/// <summary>
/// 泛型单一实例基类
/// 子类继承此类（如：class PlayerManager : MonoSingleton<PlayerManager>）
/// 具有单一实例类似Instance，在Awake时已初始化完成可直接调用public方法（如：PlayerManager.Instance.DoSome）
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour
{
    #region 如果单一实例类不需要特定的初始化直接用此方法

    public static T Instance;

    Transform mTrans;
    /// <summary>
    /// 获得当前Gameobject的Transform
    /// </summary>
    public Transform m_cahchedTransform
    {
        get
        {
            // Caches the transform on first access.
            if (mTrans == null) mTrans = transform;
            return mTrans;
        }
    }

    protected virtual void Awake()
    {
        Instance = (T)(object)this;
    }

    protected virtual void OnDestroy()
    {
        if (this.Equals(Instance))
        {
            Instance = default(T);
        }
    }

    #endregion
}
