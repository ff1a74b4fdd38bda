/*
 * Fires Take_sum once when the player comes within one unit, checking distance every frame;
 * re-enabling the object clears Is_taked so it can fire again.
 */
using Game.Character;
using Game.Equip;
using UnityEngine;
using UnityEngine.Events;


public class Item_take : MonoBehaviour
{
    //当被玩家捡起
    public UnityEvent<GameObject> Take_sum;
    //是否已经被捡起
    public bool Is_taked=false;

    private void OnEnable() {
        Is_taked=false;
    }
    
    private void Update() {
        if(Character_Mgr.Singleton.Player ==null ) return;

        if(Vector3.Distance(transform.position,Character_Mgr.Singleton.Player.transform.position)<=1 && Is_taked == false){
            Is_taked=true;
            Take_sum.Invoke(gameObject);
        }
    }
}
