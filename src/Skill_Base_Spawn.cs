/*
 * Skill that holds charges and spawns one prefab per charge. The level change looks up the spawn
 * entry named through Set_Spawn_Data_Name. Each frame a charge is added when the cooldown has
 * ended and the stock is below amount, and ready means at least one charge is left. Release spends
 * a charge, places the clone at the Set_Pos position, plays the Plant sound and raises onSpawn and
 * Plant_Count.
 */
using System.Linq;
using Game.Skill;
using Game.Spawn;
using UnityEngine;
using UnityEngine.Events;

public class Skill_Base_Spawn : Skill_Base
{
    [SerializeField] private string spawn_Name = "";
    [SerializeField] private Spawn_Data_Base spawn_Data = new Spawn_Data_Base();

    public UnityAction<GameObject> onSpawn;

    public void Set_Spawn_Data_Name(string spawn_Name)
    {
        // Strips the 解锁_ prefix, which Skill_Name adds back. Call this before Init, because Init's
        // OnValidate fixes skillName.
        this.spawn_Name = spawn_Name.Replace("解锁_", "");
    }

    public Spawn_Data_Base Spawn_Data => spawn_Data;

    protected override string Skill_Name()
    {
        return $"{E_Skill_Name.解锁}" + "_" + spawn_Name;
    }

    protected override void On_Skill_Lv_Change_Re_Data()
    {
        Spawn_Data_Base spawn_Data_Base = null;
        if (spawn_Name.Length > 1)
        {
            spawn_Data_Base = Singleton_Mono<Spawn_Mgr>.Singleton?.Get_Spawn_Data(spawn_Name);
        }
        else
        {
            return;
        }

        if (spawn_Data_Base == null || string.IsNullOrEmpty(spawn_Data_Base.name))
        {
            return;
        }

        if (spawn_Data_Base.name.Contains("_"))
            info.name = Skill_Name() + "_" + spawn_Data_Base.name;
        else
            info.name = spawn_Data_Base.name;

        spawn_Data = spawn_Data_Base;
    }

    protected override void On_Skill_Init()
    {
        data.Data_Base.duration = data.Data_Base.cd;
        data.Data_Base.amount = 1;
    }

    protected override void On_Skill_Time()
    {
        // With amount 2: when the cooldown ends, count goes from 0 to 1 and the cooldown restarts.
        // At the next end count becomes 2, and refills then stop until a release.
        if (data.Data_Base.count < data.Data_Final.amount && cd_Cur.Value <= 0)
        {
            cd_Cur.Value = data.Set_Data_Final().cd;
            data.Data_Base.count += 1;
        }

        ready = data.Data_Base.count > 0;
    }

    protected override bool On_Skill_Release()
    {
        
        if (spawn_Data != null && data.Data_Base.count > 0)
        {
            data.Data_Base.count -= 1;
            GameObject go = Singleton_Mono<Spawn_Mgr>.Singleton.Get_Prefab_Clone(spawn_Data.name);

            go.transform.position = skill_Pos;
            Singleton_Mono<Game.Audio.Audio_Mgr>.Singleton.Play_Audio("Plant");
            
            onSpawn?.Invoke(go);
            
            Event_Module.Cal("Plant_Count", go.name);
            return true;
        }

        return false;
    }
}
