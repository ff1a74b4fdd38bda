/*
 * Forwards one of three kinds of contact to a shared tag filter: trigger enter, collision enter or
 * a pointer press, as chosen by the type field. The filter passes the object on through onTrigger.
 * If triggerDestory is set, it then raises onTriggerDestory and destroys this GameObject.
 */
using Game.Character;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Event_Trigger : MonoBehaviour, IPointerDownHandler
{
    private enum E_Invoke_Type
    {
        Trigger,
        Collsion,
        Pointer
    }

    [SerializeField] private E_Tag triggerTag = E_Tag.Player;
    [SerializeField] private E_Invoke_Type type = E_Invoke_Type.Pointer;
    public UnityEvent<GameObject> onTrigger;
    [SerializeField] private bool triggerDestory;
    public UnityEvent onTriggerDestory;


    public void Trigger(GameObject gameObject)
    {
        // && binds tighter than ||, so E_Tag.Null accepts any object, null included. Any other tag
        // needs a non-null object whose tag string matches.
        if (gameObject != null && gameObject.tag == triggerTag.ToString() || triggerTag == E_Tag.Null)
        {
            onTrigger?.Invoke(gameObject);
            if (triggerDestory)
            {
                onTriggerDestory?.Invoke();
                Destroy(this.gameObject);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (type == E_Invoke_Type.Trigger)
        {
            Trigger(other.gameObject);
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (type == E_Invoke_Type.Collsion)
        {
            Trigger(other.gameObject);
        }
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        if (type == E_Invoke_Type.Pointer)
        {
            // A press passes the player object, not what was pressed. With no Character_Mgr
            // singleton, null is passed, which only an E_Tag.Null filter lets through.
            Trigger(Character_Mgr.Singleton?.Player.gameObject);
        }
    }
}
