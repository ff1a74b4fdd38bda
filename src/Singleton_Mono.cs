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
    /// The first caller becomes the instance and later ones destroy their GameObject. Exceptions
    /// from On_Awake are caught, so the instance stays set even if setup stopped partway.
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
