/*
 * Keeps the one player object, its per-run weapon state, and named groups of live characters.
 * On_Awake subscribes to the game-start and transition events. Each game start rebuilds the run's
 * character data from the data asset and spawns a fresh player. Each finished transition puts the
 * player in melee form and moves it to the map centre. Weapon level changes find the data entry by
 * category keyword and level, then push it with its sprite set into the equipped weapon. Player
 * death stops the waves, records the run time and raises Game_Lose after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Equip;
using Game.Health;
using Game.Spawn;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace Game.Character
{
    public class Character_Mgr : Singleton_Mono<Character_Mgr>
    {
        public GameObject Player_GameObject { get; protected set; }

        public Character_Base Player { get; protected set; }

        /// <summary>
        /// On_Game_Start builds list_Character_Data from each entry of this asset through the
        /// Character_Data_Base constructor, once per game start.
        /// </summary>
        [SerializeField] private Character_Data_Group_SO list_Character_Data_SO;

        /// <summary>
        /// Rebuilt at every game start; Set_Player_Weapon_Lv and Get_Character_Data_Real search it
        /// by name.
        /// </summary>
        [SerializeField] private List<Character_Data_Base> list_Character_Data;

        //目前的敌人数量
        [SerializeField]
        private int character_Count;

        //分组管理
        [SerializeField] private Game_Data_List<List<Character_Base>> list_Character_Group = new();

        //当前的玩家武器

        public bool player_dead = false;

        /// <summary>
        /// Cached from the player on each finished transition; Get_Player_Weapon and
        /// Set_Player_Weapon_Lv read it, so they need a transition to have run first.
        /// </summary>
        public Equip_Slot Player_Equip;

        //切换形态

        public E_Equip_Type Player_Weapon_Type;

        /// <summary>
        /// Melee level; Set_Player_Weapon_Lv takes values up to 3 and uses it to index
        /// player_Weapon_Style_Fight, and Weapon_Base_Player picks its swing sound from it.
        /// </summary>
        [SerializeField] public int player_Weapon_Fight_Lv;

        /// <summary>
        /// Ranged level; Weapon_Base_Shoot reads it for its sounds, and Set_Player_Weapon_Lv also
        /// passes it to Set_Bullet_Pos.
        /// </summary>
        [SerializeField] public int player_Weapon_Shoot_Lv;

        /// <summary>
        /// Move-form level, indexed into player_Weapon_Style_Move the same way as the other two.
        /// </summary>
        [SerializeField] public int player_Weapon_Move_Lv;

        /// <summary>
        /// Sprite sets by level: each list needs an entry at every level that gets set, and the
        /// whole list becomes the weapon's model_Style.
        /// </summary>
        [SerializeField] public List<Sprite> player_Weapon_Style_Fight = new();
        [SerializeField] public List<Sprite> player_Weapon_Style_Shoot = new();
        [SerializeField] public List<Sprite> player_Weapon_Style_Move = new();


        #region 外部方法

        /// <summary>
        /// Each handler is removed before it is added, so a repeated Awake still leaves one
        /// subscription per event.
        /// </summary>
        protected override void On_Awake()
        {
            Event_Module.Del(E_Event_Name.Game_Start.ToString(), On_Game_Start);
            Event_Module.Add(E_Event_Name.Game_Start.ToString(), On_Game_Start);
            Event_Module.Del<string>(E_Event_Name.Transition_Done.ToString(), On_Transition_Done);
            Event_Module.Add<string>(E_Event_Name.Transition_Done.ToString(), On_Transition_Done);
        }

        /// <summary>
        /// Resets the run: the death flag, the melee form and all three levels go back to their
        /// start values before the data and the player are rebuilt.
        /// </summary>
        private void On_Game_Start()
        {
            player_dead = false;
            Player_Weapon_Type = E_Equip_Type.武器_近战;
            player_Weapon_Fight_Lv = player_Weapon_Shoot_Lv = player_Weapon_Move_Lv = 0;
            
            list_Character_Data = new List<Character_Data_Base>();
            foreach (var i in list_Character_Data_SO.data_List)
            {
                list_Character_Data.Add(new Character_Data_Base(i));
            }

            if (Player_GameObject != null)
            {
                Destroy(Player_GameObject);
                // Destroy waits for the frame's end; the reference is dropped now so a new player
                // is made below.
                Player_GameObject = null;
            }

            if (Player_GameObject == null)
            {
                Player_GameObject = Instantiate(GameManager.Singleton?.Player_Prefab);
                if (Player_GameObject.TryGetComponent(out Character_Base c))
                {
                    Player = c;
                    // The manager's death handler is removed and then added, so it is registered
                    // once even if the Health already carried it.
                    Player.Health.onDead.RemoveListener(On_Player_Dead);
                    Player.Health.onDead.AddListener(On_Player_Dead);
                }
            }
        }

        /// <summary>
        /// Runs for any scene name and does nothing without a player; the slot is set to melee and
        /// cached in Player_Equip before the reposition coroutine starts.
        /// </summary>
        public void On_Transition_Done(string scene_Name)
        {
            if (Player == null)
            {
                return;
            }

            if (Player.TryGetComponent(out Equip_Slot slot))
            {
                slot.Set_Equip_Type(E_Equip_Type.武器_近战);
                Player_Equip = slot;
            }

            StartCoroutine(C_On_Transition_Done());
        }

        public IEnumerator C_On_Transition_Done()
        {
            // Zeroing the velocity and making the body kinematic keeps physics from moving the
            // player during the teleport; the body turns dynamic again one frame later.
            if (Player.TryGetComponent(out Rigidbody r))
            {
                r.velocity = Vector3.zero;
                r.isKinematic = true;
            }

            // The player is dropped 0.2 units above the map centre.
            Player.transform.position = Map_Mgr.Singleton.Get_Map_Center() + new Vector3(0, 0.2f, 0);
            yield return null;
            r.isKinematic = false;
        }

        public void On_Player_Dead(Attack_Type attack_type)
        {
            Debug.Log("GAME_OVER");
            player_dead = true;
            // A wave time rate of 0 holds the waves after the player dies.
            Wave_Mgr.Singleton.Time_Rate = 0;
            // The stored value becomes Time.time minus itself, so a start stamp of 30 and a death
            // at 130 leave 100.
            GameManager.Singleton.game_time_count = Time.time - GameManager.Singleton.game_time_count;
            StartCoroutine(Dead_delay());
        }

        public IEnumerator Dead_delay()
        {
            // Game_Lose is raised four seconds after death, on this manager's coroutine.
            yield return new WaitForSeconds(4);
            Event_Module.Cal(E_Event_Name.Game_Lose.ToString());
        }

        #endregion

        #region 武器逻辑

        /// <summary>
        /// Returns what the cached slot holds for that type; Player_Equip has to be set by a
        /// transition first.
        /// </summary>
        public Weapon_Base Get_Player_Weapon(E_Equip_Type type)
        {
            return Player_Equip.Get_Equip(type);
        }

        public void Set_Player_Weapon_Type(E_Equip_Type type)
        {
            switch (type)
            {
                case E_Equip_Type.武器_近战:

                    break;

                case E_Equip_Type.武器_远程:

                    break;

                case E_Equip_Type.武器_移动:

                    break;

                case E_Equip_Type.护甲:

                    break;
            }
        }

        /// <summary>
        /// 设置外形
        /// </summary>
        /// <param name="type"></param>
        /// <param name="lv"></param>
        public void Set_Player_Weapon_Lv(E_Equip_Type type, int lv)
        {
            // Levels above 3 are ignored; for any accepted level the matching style list needs at
            // least lv + 1 entries.
            if (lv > 3)
            {
                return;
            }

            // Each weapon branch stores the level and, when a sprite exists for it, finds the data
            // entry whose name contains the category keyword and whose lv equals that level. It
            // then finds the equipped weapon whose Data_Name has the same keyword and hands it the
            // sprite list and that data. The data goes to the player only if that form is active.
            // For example, melee lv 2 picks the melee entry with lv 2 and sets the animator's
            // atk_lv to 2.
            switch (type)
            {
                case E_Equip_Type.武器_近战:

                    player_Weapon_Fight_Lv = lv;
                    Player.State.Animator.SetInteger("atk_lv", lv);
                    if (player_Weapon_Style_Fight[lv] != null)
                    {
                        Character_Data_Base temp = list_Character_Data
                            .FindAll((i) => i.name.Contains("近战")).Find((i) => i.lv == player_Weapon_Fight_Lv);

                        Weapon_Base tempw = Player_Equip.list_Equip.Find((i) => i.Data_Name.Contains("近战"));
                        tempw.model_Style = player_Weapon_Style_Fight;
                        tempw?.Set_Data(temp);
                        if (Player_Weapon_Type == E_Equip_Type.武器_近战 && tempw != null)
                        {
                            tempw?.Set_Player_data();
                        }
                    }

                    break;
                case E_Equip_Type.武器_远程:

                    // The ranged branch also moves the weapon's muzzle point to the level's
                    // position.
                    player_Weapon_Shoot_Lv = lv;
                    if (player_Weapon_Style_Shoot[lv] != null)
                    {
                        Character_Data_Base temp = list_Character_Data
                            .FindAll((i) => i.name.Contains("远程")).Find((i) => i.lv == player_Weapon_Shoot_Lv);

                        Weapon_Base tempw = Player_Equip.list_Equip.Find((i) => i.Data_Name.Contains("远程"));
                        tempw.model_Style = player_Weapon_Style_Shoot;
                        tempw?.Set_Data(temp);
                        if (Player_Weapon_Type == E_Equip_Type.武器_远程)
                        {
                            tempw?.Set_Player_data();
                        }

                        (tempw as Weapon_Base_Shoot).Set_Bullet_Pos(lv);
                    }

                    break;
                case E_Equip_Type.武器_移动:

                    player_Weapon_Move_Lv = lv;
                    if (player_Weapon_Style_Move[lv] != null)
                    {
                        Character_Data_Base temp = list_Character_Data
                            .FindAll((i) => i.name.Contains("移动")).Find((i) => i.lv == player_Weapon_Move_Lv);

                        Weapon_Base tempw = Player_Equip.list_Equip.Find((i) => i.Data_Name.Contains("移动"));
                        tempw.model_Style = player_Weapon_Style_Move;
                        tempw?.Set_Data(temp);
                        if (Player_Weapon_Type == E_Equip_Type.武器_移动)
                        {
                            tempw?.Set_Player_data();
                        }
                    }

                    break;
                case E_Equip_Type.护甲:
                    break;
            }
        }

        /// <summary>
        /// 设置类型
        /// </summary>
        public void Set_Player_Weapon_Type()
        {
            // Toggles between melee and ranged: any type other than melee, move included, switches
            // to melee.
            Player_Weapon_Type =
                (Player_Weapon_Type == E_Equip_Type.武器_近战 ? E_Equip_Type.武器_远程 : E_Equip_Type.武器_近战);

            // Without an Equip_Slot the type still flips, but the slot and In_Rush stay as they
            // were.
            if (Player.TryGetComponent(out Equip_Slot slot))
            {
                Player.input_Cur.In_Rush = Player_Weapon_Type == E_Equip_Type.武器_移动;
                slot.Set_Equip_Type(Player_Weapon_Type);
            }
        }

        /// <summary>
        /// When the player has no Equip_Slot, nothing changes here, Player_Weapon_Type included;
        /// In_Rush is true only for the move form.
        /// </summary>
        public void Change_weapon(E_Equip_Type equip_type)
        {
            if (Player.TryGetComponent(out Equip_Slot slot))
            {
                Player.input_Cur.In_Rush = equip_type == E_Equip_Type.武器_移动;
                Player_Weapon_Type = equip_type;
                slot.Set_Equip_Type(equip_type);
            }
        }

        #endregion

        #region 分组管理

        /// <summary>
        /// Recomputes character_Count as the sum of all group sizes, null entries included; for
        /// example, groups of 3 and 5 give 8.
        /// </summary>
        public void On_Character_Group_Change()
        {
            character_Count = 0;
            foreach (Game_Data<List<Character_Base>> i in list_Character_Group.value)
            {
                character_Count += i.value.Count;
            }
        }

        /// <summary>
        /// Adding a current member does nothing. Otherwise destroyed entries, which Unity's ==
        /// reports as null, are pruned before the add. An unknown name creates the group with this
        /// character as its first member.
        /// </summary>
        public void Add_Character_Group(string groupName, Character_Base character)
        {
            if (list_Character_Group.TryGet(groupName, out List<Character_Base> temp))
            {
                if (temp.Contains(character))
                {
                    return;
                }

                temp.RemoveAll((i) => i == null);
                temp.Add(character);
            }
            else
            {
                list_Character_Group.Add(groupName, new List<Character_Base>() { character });
            }
        }

        /// <summary>
        /// An unknown group or an absent character leaves the groups unchanged.
        /// </summary>
        public void Del_Character_Group(string groupName, Character_Base character)
        {
            if (list_Character_Group.TryGet(groupName, out List<Character_Base> temp))
            {
                temp.Remove(character);
            }
        }

        /// <summary>
        /// Matches by substring, so a short name gathers every group whose name contains it; the
        /// stored lists themselves are returned, so changing them changes the groups.
        /// </summary>
        public List<List<Character_Base>> Get_Character_Group_All(string name)
        {
            List<List<Character_Base>> temp = new();

            foreach (Game_Data<List<Character_Base>> i in list_Character_Group.value)
            {
                if (i.name.Contains(name))
                {
                    temp.Add(i.value);
                }
            }

            return temp;
        }

        /// <summary>
        /// Returns the stored list itself, or for an unknown name a new empty list that is not
        /// stored, so adding to that list does not create a group.
        /// </summary>
        public List<Character_Base> Get_Character_Group(string group_Name)
        {
            if (list_Character_Group.TryGet(group_Name, out List<Character_Base> temp))
            {
                return temp;
            }

            return new List<Character_Base>();
        }

        private string[] Zombie_Name =
            { "僵尸_小鬼", "僵尸_普通", "僵尸_铁桶", "僵尸_撑杆", "僵尸_伴舞", "僵尸_坤坤", "僵尸_巨人", "僵尸_橄榄球" };

        /// <summary>
        /// Get_Character_Group returns a list for every name, so each name in Zombie_Name adds one
        /// entry, empty for a missing group, in the array's order.
        /// </summary>
        public bool Get_All_Zombie(out List<List<Character_Base>> zombie_Groups)
        {
            zombie_Groups = new List<List<Character_Base>>();
            foreach (string i in Zombie_Name)
            {
                if (Get_Character_Group(i) != null)
                {
                    zombie_Groups.Add(Get_Character_Group(i));
                }
            }

            if (zombie_Groups.Count < 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Exact name match against this run's data; List.Find gives null when nothing matches.
        /// </summary>
        public Character_Data_Base Get_Character_Data_Real(string data_Name)
        {
            return list_Character_Data.Find((i) => i.name == data_Name);
        }

        /// <summary>
        /// Static so Odin dropdowns can call it in the editor; it takes the first loaded
        /// Character_Data_Group_SO and lists its entry names.
        /// </summary>
        public static IEnumerable Get_Data_Name()
        {
            Character_Data_Group_SO list = Resources.FindObjectsOfTypeAll<Character_Data_Group_SO>().FirstOrDefault();

            List<Character_Data_Base> list_Data = list.data_List;

            ValueDropdownList<string> list_Value = new();

            foreach (Character_Data_Base i in list_Data)
            {
                list_Value.Add(i.name);
            }

            return list_Value;
        }

        #endregion

        public static readonly List<string> character_WANDOU_Name = new()
        {
            "豌豆射手",
            "双发射手",
            "机枪射手"
        };
    }
}
