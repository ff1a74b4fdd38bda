using Game;
using UnityEngine;

public abstract class Singleton_Mono<T> : MonoBehaviour, I_Singleton where T : Singleton_Mono<T>
{
    private static T singleton;
    public static T Singleton
    {
        get
        {
            if (singleton == null) { }
            return singleton;
        }
    }

    public static bool IsInitialized => singleton != null;

    protected abstract void On_Awake();

    /// <summary>
    /// The first caller becomes the instance and later ones destroy their GameObject. An exception
    /// from On_Awake clears the instance again and goes on to the caller, so no half set-up
    /// instance is kept.
    /// </summary>
    public void Init()
    {
        if (singleton != null)
        {
            Destroy(gameObject);
            return;
        }

        singleton = (T)this;

        try
        {
            On_Awake();
        }
        catch
        {
            singleton = default(T);
            throw;
        }
    }

    /// <summary>
    /// Clears the slot only when it holds this object, so a destroyed duplicate does not wipe it.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (singleton == this)
            singleton = default(T);
    }
}
