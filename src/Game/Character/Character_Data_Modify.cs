/*
 * Holds a character's stats in three layers: base values (normal), a list of named modifier
 * records (modify) and the computed result (final). Set_Final rebuilds final as normal plus the
 * sum of every non-null modifier, then raises onFinalChange. Add_Data_Modify and Del_Data_Modify
 * keep modify keyed by name and recompute after each change. Character_Data_Base is the plain stat
 * record used for all three layers, and its copy constructor gives each layer its own skill list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Character
{
    /// <summary>
    /// 角色數據修飾
    /// </summary>
    [System.Serializable]public class Character_Data_Modify
    {
        /// <summary>
        /// 計算最終
        /// </summary>
        public Character_Data_Base Set_Final()
        {
            // Starting from a copy means the additions below never change normal. Fields that are
            // not summed (name, damage_Type, both defd multipliers, team, lv, score, skill) keep
            // normal's values. For example, a normal damage of 10 with modifiers of 2 and 3 gives
            // a final damage of 15. health_Heal is a Vector2, so it adds per component.
            Character_Data_Base result_Final = new Character_Data_Base(normal);
            foreach (Character_Data_Base i_Modify in modify)
            {
                if (i_Modify != null)
                {
                    result_Final.damage += i_Modify.damage;
                    result_Final.damage_Type_Fight_Mult += i_Modify.damage_Type_Fight_Mult;
                    result_Final.damage_Type_Shoot_Mult += i_Modify.damage_Type_Shoot_Mult;
                    result_Final.damage_Rate += i_Modify.damage_Rate;
                    result_Final.damage_Count += i_Modify.damage_Count;
                    result_Final.damage_Distance += i_Modify.damage_Distance;
                    result_Final.damage_Range += i_Modify.damage_Range;
                    result_Final.damage_Bullet_Speed += i_Modify.damage_Bullet_Speed;

                    result_Final.health += i_Modify.health;
                    result_Final.health_Heal += i_Modify.health_Heal;
                    result_Final.health_Heal_Time += i_Modify.health_Heal_Time;

                    result_Final.move_Speed += i_Modify.move_Speed;
                }
            }

            // final becomes a separate copy, and listeners and the caller both receive that same
            // object.
            final = new Character_Data_Base(result_Final);

            onFinalChange?.Invoke(final);
            return final;
        }

        /// <summary>
        /// 添加數值
        /// </summary>
        public void Add_Data_Modify(Character_Data_Base data, bool heal = false)
        {
            // Removing any entry with the same name first makes adding a replacement rather than a
            // duplicate. Set_Final then runs once here and once after the Add, so onFinalChange
            // fires twice for one add.
            Del_Data_Modify(data?.name);
            if (modify?.Find(i => i.name == data.name) == null)
            {
                // The caller's object is stored, not a copy, so later edits to it show up at the
                // next Set_Final.
                modify.Add(data);
                Set_Final();
            }
        }

        /// <summary>
        /// 移除數值
        /// </summary>
        public void Del_Data_Modify(string name)
        {

            // Entries whose name is empty are purged on every removal, whatever name was asked
            // for.
            modify?.RemoveAll(i => i.name == string.Empty);

            modify?.RemoveAll(i => i.name == name);
            // Runs even when nothing matched, so every call recomputes final and raises
            // onFinalChange.
            Set_Final();
        }


        /// <summary>
        /// 普通數值
        /// </summary>
        public Character_Data_Base normal = new Character_Data_Base();

        /// <summary>
        /// 修飾數值
        /// </summary>
        public List<Character_Data_Base> modify = new List<Character_Data_Base>();

        /// <summary>
        /// 最終數值
        /// </summary>
        public Character_Data_Base final = new Character_Data_Base();
       

        /// <summary>
        /// Invoked with the new final record each time Set_Final runs.
        /// </summary>
        public UnityEvent<Character_Data_Base> onFinalChange = new UnityEvent<Character_Data_Base>();
        
        public Character_Data_Modify() { }
        /// <summary>
        /// The new modify list holds the same record objects as the source, and onFinalChange is
        /// the same event object, so listeners registered on either copy are invoked by both.
        /// </summary>
        public Character_Data_Modify(Character_Data_Modify data)
        {
            normal = new Character_Data_Base(data.normal);
            modify = new List<Character_Data_Base>(data.modify);
            final = new Character_Data_Base(data.final);
            onFinalChange = data.onFinalChange;
        }
    }

    /// <summary>
    /// 角色數據 數值
    /// </summary>
    [System.Serializable]public class Character_Data_Base
    {
        /// <summary>
        /// 角色名稱
        /// </summary>
        public string name;

        /// <summary>
        /// 傷害
        /// </summary>
        public float damage;

        /// <summary>
        /// 傷害類型
        /// </summary>
        public int damage_Type;

        /// <summary>
        /// 攻擊類型 近戰增傷 倍率
        /// </summary>
        public float damage_Type_Fight_Mult;

        /// <summary>
        /// 攻擊類型 射擊增傷 倍率
        /// </summary>
        public float damage_Type_Shoot_Mult;

        /// <summary>
        /// 傷害頻率
        /// </summary>
        public float damage_Rate;

        /// <summary>
        /// 傷害次數
        /// </summary>
        public float damage_Count;

        /// <summary>
        /// 傷害距離
        /// </summary>
        public float damage_Distance;

        /// <summary>
        /// 傷害範圍
        /// </summary>
        public float damage_Range;

        /// <summary>
        /// 傷害子彈速度
        /// </summary>
        public float damage_Bullet_Speed;

        /// <summary>
        /// 傷害類型 近戰免傷 倍率
        /// </summary>
        public float defd_Type_Fight_Mult;
        /// <summary>
        /// 傷害類型 射擊免傷 倍率
        /// </summary>
        public float defd_Type_Shoot_Mult;
        /// <summary>
        /// 生命值
        /// </summary>
        public float health;
        /// <summary>
        /// 生命值恢復 x 回復定量 y 回復間隔
        /// </summary>
        public Vector2 health_Heal;
        
        /// <summary>
        /// 生命恢復次時間
        /// </summary>
        public float health_Heal_Time;

        /// <summary>
        /// 移動速度
        /// </summary>
        public float move_Speed;

        /// <summary>
        /// 陣營 1 我方 2敵方 其他中立 0是玩家
        /// </summary>
        public int team;

        /// <summary>
        /// lv
        /// </summary>
        public int lv;
        
        /// <summary>
        /// 分數
        /// </summary>
        public int score;

        /// <summary>
        /// 攜帶技能
        /// </summary>
        public List<string> skill = new List<string>();
        public Character_Data_Base() { }
        /// <summary>
        /// With a null source the new record keeps its field defaults and a new empty skill list.
        /// </summary>
        public Character_Data_Base(Character_Data_Base data) {
            if (data == null)
                return;
            name = data.name;
            damage = data.damage;
            damage_Type = data.damage_Type;
            damage_Rate = data.damage_Rate;
            damage_Count = data.damage_Count;
            damage_Distance = data.damage_Distance;
            damage_Range = data.damage_Range;
            damage_Type_Fight_Mult = data.damage_Type_Fight_Mult;
            damage_Type_Shoot_Mult =data.damage_Type_Shoot_Mult;
            damage_Bullet_Speed =data.damage_Bullet_Speed;
            
            defd_Type_Fight_Mult = data.defd_Type_Fight_Mult;
            defd_Type_Shoot_Mult = data.defd_Type_Shoot_Mult;
            health = data.health;
            health_Heal = data.health_Heal;
            health_Heal_Time = data.health_Heal_Time;

            move_Speed = data.move_Speed;
            team = data.team;
            score = data.score;
            // A new list, so editing one record's skills does not change the record it was copied
            // from.
            skill = new List<string>(data.skill);
            lv = data.lv;
        }
    }
}
