/*
 * Keeps a character's owned weapons and the subset currently active, and each frame turns the
 * active weapons into animator attack flags. Awake caches the character on the same object and
 * then waits one frame before choosing the melee type. Set_Equip_Type keeps the weapons whose data
 * name contains the type's enum text and hands each match to Set_Equip. By default Set_Equip hides
 * every owned weapon and empties the active list, so with several matches only the last one stays
 * active. Update then reads list_Equip_Active together with the owner's input and state machine.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Game.Equip
{
    /// <summary>
    /// 武器装备槽
    /// </summary>
    public partial class Equip_Slot : MonoBehaviour
    {
        /// <summary>
        /// Filled in Awake only when a character component sits on this object. Set_Equip_Type
        /// reads owner.gameObject, so it needs this set.
        /// </summary>
        [SerializeField] private Character.Character_Base owner;
        /// <summary>
        /// Every owned weapon, whether shown or not; Add_Equip keeps it free of duplicates.
        /// </summary>
        [SerializeField] public List<Weapon_Base> list_Equip = new List<Weapon_Base>();                // 装备 存储
        /// <summary>
        /// Weapons currently shown and driven by Update; Use_Equip indexes into this list.
        /// </summary>
        [SerializeField] public List<Weapon_Base> list_Equip_Active = new List<Weapon_Base>();
        /// <summary>
        /// Last type passed to Set_Equip_Type.
        /// </summary>
        [SerializeField] public E_Equip_Type owner_Equip_type;
        
        
        
        
        private void Awake()
        {
            if (TryGetComponent<Character.Character_Base>(out var owner)) this.owner = owner;
            StartCoroutine(C_On_Awake());
        }
        private IEnumerator C_On_Awake()
        {
            // Waits one frame, so the default melee choice comes after the first frame's start-up
            // calls.
            yield return null;
            Set_Equip_Type(E_Equip_Type.武器_近战);
        }
        private void Update()
        {
            // No flags are touched without an owner or while its input is missing or disabled.
            if (owner == null || owner.input_Cur == null || owner.input_Cur.enabled == false) return;

            foreach (var item in list_Equip_Active)
            {
                if (item.Atk_Ready)
                {
                    // The radius is the owner's final damage_Distance. The attack and shoot flags
                    // below need more than one collider found here and attack input held.
                    Collider[] cols = Physics.OverlapSphere(transform.position, owner.data.final.damage_Distance, 64);

                    // Each weapon kind sets its own flag and clears the other two. A weapon
                    // passing several of these checks goes through each of them in order, so the
                    // last one decides.
                    if (item is Character.Weapon_Base_Player)
                    {
                        owner.State.Animator.SetBool("Rush", false);
                        owner.State.Animator.SetBool("Shoot", false);
                        owner.State.Animator.SetBool("Atk", cols.Length > 1 && owner.input_Cur.In_Atk);
                    }
                    if (item is Character.Weapon_Base_Shoot)
                    {
                        owner.State.Animator.SetBool("Rush", false);
                        owner.State.Animator.SetBool("Atk", false);
                        owner.State.Animator.SetBool("Shoot", cols.Length > 1 && owner.input_Cur.In_Atk);
                    }
                    if (item is Character.Weapon_Base_Fight)
                    {
                        owner.State.Animator.SetBool("Shoot", false);
                        owner.State.Animator.SetBool("Atk", false);
                        // Rush follows the state machine: it is true only while the current state
                        // is named "Rush".
                        owner.State.Animator.SetBool("Rush", owner.State.State_Cur_Name == "Rush");
                    }
                }
            }
        }
    }
    #region >武器
    public partial class Equip_Slot
    {
        public void Set_Equip_Type(E_Equip_Type type)
        {
            // Only the object with this exact name toggles move input: on for the move type, off
            // for every other type.
            if (this.owner.gameObject.name == "玩家(Clone)")
            {
                if (type == E_Equip_Type.武器_移动) (owner.input_Cur as Character.Character_Input_Player)?.Set_Move_active(true);
                else (owner.input_Cur as Character.Character_Input_Player)?.Set_Move_active(false);
            }

            owner_Equip_type = type;

            // The active set is rebuilt from scratch on every type change.
            list_Equip_Active.Clear();
            foreach (var item in list_Equip)
            {
                // Weapons are initialised lazily here, before their Data is read.
                if(item.Init== false) item.On_Init();
                // The match is a substring test on the full enum name. For example, type 武器_近战
                // selects any weapon whose data name contains "武器_近战".
                if (item.Data.normal.name.Contains(type.ToString())) this.Set_Equip(item);
            }
        }
        public void Add_Equip(Weapon_Base weapon)
        {
            if (!list_Equip.Contains(weapon)) list_Equip.Add(weapon);
        }
        /// <summary>
        /// With single true, every owned weapon is hidden and the active list emptied, so weapon
        /// ends up the only active one. With false it joins the weapons already active.
        /// </summary>
        public void Set_Equip(Weapon_Base weapon, bool single = true)
        {
            if (single)
            {
                list_Equip_Active.Clear();
                foreach (var item in list_Equip)
                {
                    item.gameObject.SetActive(false);
                }
            }

            if (!list_Equip_Active.Contains(weapon)) list_Equip_Active.Add(weapon);
 
            //* 动画联动
            if (weapon.TryGetComponent<Spine.Unity.BoneFollower>(out var follower)) follower.enabled = true;

            weapon.gameObject.SetActive(true);
            // The owner may be null here, in which case the weapon is shown but not handed to a
            // character.
            owner?.Set_Weapon(weapon);
        }

        /// <summary>
        /// Returns the first owned weapon whose Data_Name contains the type's keyword (近战, 远程 or
        /// 移动). Armour and every other type give null.
        /// </summary>
        public Weapon_Base Get_Equip(E_Equip_Type type)
        {
            switch (type)
            {
                case E_Equip_Type.武器_近战:
                    return list_Equip.Find(i => i.Data_Name.Contains("近战"));
                case E_Equip_Type.武器_远程:
                    return list_Equip.Find(i => i.Data_Name.Contains("远程"));
                case E_Equip_Type.武器_移动:
                    return list_Equip.Find(i => i.Data_Name.Contains("移动"));
                case E_Equip_Type.护甲:
                    return null;
                default:
                    break;
            }

            return null;
        }
        /// <summary>
        /// index must lie within list_Equip_Active's count, or the indexer throws before the null
        /// check.
        /// </summary>
        public void Use_Equip(int index)
        {
            if (list_Equip_Active[index] != null)
            {
                list_Equip_Active[index].Atk();
            }
        }
    }
    #endregion >武器
}
