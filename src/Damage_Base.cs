/*
 * Exposes its own GameObject as damager; On_Hit takes no action.
 */
using Game.Health;
using UnityEngine;

public class Damage_Base : MonoBehaviour,I_Damage
{

    public GameObject Damager => gameObject;  //伤害来源

    public void On_Hit(I_Health health)
    {
        
    }
}
