/*
 * Gives each subclass T a lazily resolved static instance: the first Instance read reuses a T
 * already in the scene or, failing that, creates a new GameObject carrying one.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class MonoSingletonBase<T> : MonoBehaviour where T :MonoBehaviour
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                //检查是否在场景里有对象
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    //动态新建
                    GameObject singletonBase = new GameObject();
                    singletonBase.name = "(Singleton)" + typeof(T).ToString();
                    instance = singletonBase.AddComponent<T>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Instance never calls this, so whoever first uses a subclass must call Init themselves.
    /// </summary>
    public abstract void Init();
}
