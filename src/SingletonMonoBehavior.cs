/*
 * Generic per-type singleton base. The first instance to run Awake becomes Instance, and any later
 * one destroys its whole GameObject. Instance is null until then, and again once its holder is
 * destroyed.
 */
using UnityEngine;

public class SingletonMonoBehavior<T> : MonoBehaviour where T : Component
{
    static T instance;
    public static T Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Subclasses that override Awake must call base to register.
    /// </summary>
    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }


    void OnDestroy()
    {
        // Only the registered instance clears the slot, so a destroyed duplicate leaves it intact.
        if (instance == this)
        {
            instance = null;
        }
    }

}
