/*
 * Holds methods that animation events call on a character's animated object. They forward attack
 * and skill calls to the owning Character_Base, swap the Spine skin or the Animator controller,
 * and hand the object back to Spawn_Mgr.
 */
using Game.Character;
using Game.Equip;
using Game.Health;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class Anim_Event : MonoBehaviour
{
  [SerializeField]
  Character_Base owner;
  [SerializeField]
  protected SkeletonRenderer spine;
  [SerializeField]
  bool owner_Find;
  [SerializeField]
  List<AnimatorOverrideController> animators;
  private void Awake()
  {
    // Only when owner_Find is set is the owner looked up in the parents; otherwise the serialized
    // value stays.
    if (owner_Find)
    {
      owner = GetComponentInParent<Character_Base>();
    }
    if (TryGetComponent<SkeletonRenderer>(out var anim))
    {
      spine = anim;
    }
  }
  public void Atk()
  {
    Debug.Log("attack");
    // With no owner, the event does nothing.
    owner?.Atk();
  }
  public void Skill()
  {
    owner?.Skill();
  }
  public void SetSkin(string skinName)
  {
    spine.Skeleton.SetSkin(skinName);
    spine.initialSkinName = skinName;
    // Reinitialises the renderer so that the stored skin name takes effect.
    spine.Initialize(true);
  }
  public void Switch_Animator(int index)
  {
    if (TryGetComponent<Animator>(out var anims))
    {
      // index must be within animators; with no Animator on this object, nothing changes.
      anims.runtimeAnimatorController = animators[index];
    }
  }
  public void DESTORY()
  {
    Singleton_Mono<Game.Spawn.Spawn_Mgr>.Singleton.Retrun(this.gameObject, Attack_Type.other);
  }
}
