/*
 * Each physics step sets the owner's Is_auto_filp. It is off while Plating, Diging or the "Slide"
 * state is active. Otherwise it is on only when the owner has a target and this object's
 * Equip_Slot is not a 武器_移动 type.
 */
using Game.Character;
using Game.Equip;
using Spine;
using UnityEngine;

public class Spine_Filp :MonoBehaviour
{
  public Character_Base owner;
  public bool Plating;
  public bool Diging;
  // Start is called before the first frame update
  void Start()
  {

  }

  void FixedUpdate()
  {
    if (Plating || Diging || owner.State.State_Cur_Name == "Slide")
    {
      owner.Is_auto_filp = false;
      return;
    }
    else
    {
      // Reads Equip_Slot from this object on every step, so the component must be present here.
      if (owner.Is_target && GetComponent<Equip_Slot>().owner_Equip_type != E_Equip_Type.武器_移动)
      {
        owner.Is_auto_filp = true;
      }
      else
      {
        owner.Is_auto_filp = false;
      }
    }
  }
  public void Update()
  {

  }
}
