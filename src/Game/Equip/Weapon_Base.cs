/*
 * Drives a weapon that an owning character fires with a cooldown. Awake finds the owner, either on
 * the same object or among the parents, and a child weapon also registers with the parent
 * Equip_Slot. Start delays On_Init by a frame. On_Init loads stats by Data_Name, and a slotless
 * weapon hands itself to the owner. Update counts atk_Time down until Atk_Ready. Atk then picks a
 * target, restarts the cooldown, raises onAtk_Real and leaves the actual effect to the subclass's
 * Atk_Description.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Audio;
using Game.Character;
using Game.Health;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Equip
{
    public abstract class Weapon_Base : MonoBehaviour, I_Weapon
    {
        [SerializeField] protected Character_Base owner = null;
        [SerializeField] protected Character_Base target;
        [SerializeField] protected Equip_Slot slot = null;
        [SerializeField] protected Audio_Data_List_SO audio_Data_List_SO;
        public Anim_Event anim_Event;
        /// <summary>
        /// When true, Set_Data recomputes final stats and restarts the timer; when false it only
        /// copies the owner's current damage_Rate into atk_Time.max.
        /// </summary>
        [SerializeField] protected bool init_Re_Atk_Time;
        /// <summary>
        /// When true, Atk skips the range and target checks and aims at the owner itself.
        /// </summary>
        [SerializeField] protected bool UnTarget;
        [SerializeField] public UnityEvent<Weapon_Bullet> onBulletInit;
        public Attack_Type attack_type;
        [SerializeField, ValueDropdown("Get_Data_Name")]
        protected string data_Name;
        [SerializeField] protected SpriteRenderer model;
        [SerializeField] public List<Sprite> model_Style = new List<Sprite>();
        /// <summary>
        /// Cooldown state: Update lowers min each frame until IsMin holds, and Reset_Atk restarts
        /// it with max taken from the owner's damage_Rate.
        /// </summary>
        [SerializeField] protected FloatRange atk_Time;
        public UnityEvent<I_Health> onAtk;
        public UnityEvent<I_Health, Vector3> onAtk_Real;
        public UnityEvent<Vector3> shoot_Real;
        public UnityEvent<I_Health> onHit;
        public UnityEvent<I_Health, Character_Base> onKill;

        [SerializeField] public bool Init { get; protected set; }

        /// <summary>
        /// Odin dropdown source for data_Name: it uses the first loaded Character_Data_Group_SO and
        /// keeps only names that contain the marker text below. First() throws if no such asset is
        /// loaded.
        /// </summary>
        public static IEnumerable Get_Data_Name()
        {
            Character_Data_Group_SO i = Resources.FindObjectsOfTypeAll<Character_Data_Group_SO>().First();
            List<Character_Data_Base> data_List = i.data_List;
            ValueDropdownList<string> valueDropdownList = new ValueDropdownList<string>();
            foreach (Character_Data_Base iData in data_List)
            {
                if (iData.name.Contains("装备"))
                {
                    valueDropdownList.Add(iData.name);
                }
            }

            return valueDropdownList;
        }

        [SerializeField]
        public string Data_Name
        {
            get { return data_Name; }
        }

        public Character_Data_Modify Data { get; protected set; }

        public bool Atk_Ready
        {
            get { return atk_Time.IsMin; }
        }

        public void Set_Target(Character_Base target)
        {
            this.target = target;
        }

        void Awake()
        {
            // A Character_Base on this same object makes the weapon built into that character, so
            // no slot lookup happens and slot keeps its serialized value.
            if (TryGetComponent(out Character_Base i))
            {
                owner = i;
            }
            else
            {
                owner = GetComponentInParent<Character_Base>();
                // Otherwise the weapon needs an Equip_Slot among its parents, because Add_Equip is
                // called on the result without a null check.
                slot = GetComponentInParent<Equip_Slot>();
                slot.Add_Equip(this);
            }

            Data = new Character_Data_Modify();
        }

        void Start()
        {
            StartCoroutine(C_On_Start());
        }


        IEnumerator C_On_Start()
        {
            // Waiting for the end of the frame runs On_Init after every Start of this frame.
            yield return new WaitForEndOfFrame();
            On_Init();
        }
        

        public void On_Init()
        {
            // The Init guard lets On_Init be called early from elsewhere without loading the data
            // twice.
            if (Init) return;
            
            // With no Character_Mgr this passes null, and Set_Data then skips the data copy but
            // still sets the cooldown.
            Set_Data(Character_Mgr.Singleton?.Get_Character_Data_Real(Data_Name));
            
            // A slotted weapon was already registered through Add_Equip in Awake, so only a weapon
            // built into a character assigns itself to the owner.
            if (slot == null)
            {
                owner?.Set_Weapon(this);
            }

            Init = true;
        }

        /// <summary>
        /// Only min is decreased, by the frame time, and it stops once IsMin reports true, so
        /// Atk_Ready becomes true after roughly damage_Rate seconds.
        /// </summary>
        protected virtual void Update()
        {
            if (!atk_Time.IsMin) atk_Time.min -= Time.deltaTime;
        }

        public void Set_Player_data()
        {
            owner?.Set_Weapon(this);
        }

        /// <summary>
        /// Copies the given data into Data.normal and picks a sprite from its lv, then sets up the
        /// cooldown. This needs a non-null owner in both branches below.
        /// </summary>
        public virtual void Set_Data(Character_Data_Base data)
        {
            if (data != null)
            {
                Data.normal = new Character_Data_Base(data);
                data_Name = Data.normal.name;
                Set_Weapon_Model(Data.normal.lv);
            }

            if (init_Re_Atk_Time)
            {
                Reset_Atk();
            }
            else
            {
                atk_Time.max = owner.data.final.damage_Rate;
            }

            if (slot != null) gameObject.name = "Equip_" + this.Data_Name;
        }

        /// <summary>
        /// Uses index as a position in model_Style. For example, lv 2 with three sprites shows
        /// model_Style[2], while lv 5 with three sprites leaves the current sprite unchanged.
        /// </summary>
        public virtual void Set_Weapon_Model(int index)
        {
            if (model != null && model_Style != null)
            {
                // An empty list is seeded with the current sprite, so index 0 then keeps the
                // original look.
                if (model_Style.Count <= 0)
                {
                    model_Style = new List<Sprite> { };
                    model_Style.Add(model.sprite);
                }

                if (index >= 0 && index < model_Style.Count && model_Style[index] != null)
                {
                    model.sprite = model_Style[index];
                    // A SpriteMask on the renderer is kept in step so the masked area matches the
                    // new sprite.
                    if (model.TryGetComponent(out SpriteMask iMask))
                    {
                        iMask.sprite = model.sprite;
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes this weapon's and the owner's final stats, then restarts the cooldown from
        /// the owner's damage_Rate.
        /// </summary>
        protected virtual void Reset_Atk()
        {
            Data.Set_Final();
            atk_Time.max = owner.data.Set_Final().damage_Rate;
            atk_Time.Reset();
        }

        public virtual void Clear_Atk_Time()
        {
            atk_Time.x = 0;
        }


        public virtual void Atk()
        {
            // Does nothing while the cooldown runs or before On_Init has finished.
            if (!Atk_Ready
                || !Init) return;
            if (UnTarget)
            {
                target = owner;
                On_Atk();
                return;
            }

            if (owner.input_Cur.Target == null) return;
            // An out-of-range target triggers one Find_Target call. If that returns null the
            // target is cleared and no attack happens; otherwise the attack goes on at
            // input_Cur.Target without checking range again.
            if (Vector3.Distance(owner.transform.position,
                    owner.input_Cur.Target.transform.position) >
                owner.data.Set_Final().damage_Distance)
            {
                if (owner.input_Cur.Find_Target() == null)
                {
                    Set_Target(null);
                    return;
                }
            }

            Set_Target(owner.input_Cur.Target);
            On_Atk();
        }

        /// <summary>
        /// The cooldown restarts before the events, so a handler that calls Atk again is refused by
        /// Atk_Ready.
        /// </summary>
        protected virtual void On_Atk()
        {
            Reset_Atk();
            // target here is the owner when UnTarget is set, and the position passed is the
            // weapon's own.
            onAtk_Real?.Invoke(target, transform.position);
            Atk_Description();
        }

        protected abstract void Atk_Description();
    }
}
