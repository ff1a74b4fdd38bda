using Game;
using Game.Character;
using Game.Skill;
using Game.Spawn;
using UnityEngine;

public class Skill_Base_13 : Skill_Base
{
    /// <summary>
    /// Like skill 10, this applies on each level change. It sets the weapon model by quality-1 and
    /// adds a flat damage bonus.
    /// </summary>
    protected override void On_Skill_Lv_Change_Re_Data() {
        //攻击变成烈性土豆
        Character_Base character;
        Spawn_Mgr.Singleton.Get_Prefab_Real(info.tag).TryGetComponent(out character);   //检测预制体
        //玩家{'★★★':羽毛蛋弓; '★★★★',富贫弓;'★★★★★',电气核心能量弓}
        character?.Weapon.Set_Weapon_Model(info.quality-1);
        //添加增益                                                 
        character?.data.Add_Data_Modify(new Character_Data_Base(){name=Skill_Name(),
            damage=(int)data.Set_Data_Final().value    //增益数值(Data 终值)
        },false);

        // Live group members mirror the prefab so existing and future characters match.
        foreach (var item in Character_Mgr.Singleton.Get_Character_Group(info.tag))   //挨个设置
        {
            //玩家{'★★★':羽毛蛋弓; '★★★★',富贫弓;'★★★★★',电气核心能量弓}
            item?.Weapon.Set_Weapon_Model(info.quality-1);
            //添加增益
            item?.data.Add_Data_Modify(new Character_Data_Base(){name=Skill_Name(),
                damage=(int)data.Set_Data_Final().value     //增益数值(Data 终值)
            },false);
        }
    }

    protected override bool On_Skill_Release() {
        
        return true;
    }

    protected override void On_Skill_Init() {
        
    }

    protected override void On_Skill_Time()
    {
        
    }

    /// <summary>
    /// The class suffix must stay numeric.
    /// </summary>
    protected override string Skill_Name() {
        string[] temp=GetType().Name.Split("_");
        return ((E_Skill_Name)int.Parse(temp[temp.Length-1])).ToString();   //通过类名获取配置键
    }
}
