/*
 * Turns game events into achievement progress. Awake subscribes handlers on Event_Module for
 * kills, plantings, explosions, damage taken, "List_move", "sumer_acm" and game loss, and
 * OnDestroy removes them under the same names and type arguments. Each handler calls the
 * Achievement_Manager singleton: Get_Achievement grants an achievement outright, and
 * Add_Achievement adds 1 toward a counted one. The time fields store the Time.time of the previous
 * matching event, so a grant depends on the gap between two calls. damage_Num counts down from
 * 10000 across all Damage_Count calls.
 */
using System;
using Game.Character;
using Game.Health;
using UnityEngine;
/// <summary>
/// 挂载在每个场景物体
/// 或者管理器？ 个场景管理器
/// 
/// 调用处理后的数据 在AchievementManager中 用于做实际的操作
/// </summary>
public class Achievement_Count : MonoBehaviour
{
  /// <summary>
  /// Set by the first Plant_Count call, so only the first planting is checked against the 300 s
  /// threshold.
  /// </summary>
  public bool Is_Plant;
  public float Game_Start_Time;
  /// <summary>
  /// Time.time of the previous "sumer_acm" event, or of Awake before the first one.
  /// </summary>
  public float get_sum_Time;//太阳花
  public float dont_move_Time;//豌豆射手
  public float damage_Num;//麦当劳
  void Awake()
  {
    // Budget that Damage_Count spends; it is not refilled during this object's life.
    damage_Num = 10000;
    Game_Start_Time = Time.time;
    get_sum_Time = Time.time;
    dont_move_Time = Time.time;
    // Keep each Add in step with its Del in OnDestroy: same event name and same generic arguments.
    Event_Module.Add<Attack_Type, string>("kill_Count", kill_Count);
    Event_Module.Add("List_move", List_move);
    Event_Module.Add("sumer_acm", sumer_acm);
    Event_Module.Add<string, Collider[]>("Boom_Count", Boom_Count);
    Event_Module.Add<string>("Plant_Count", Plant_Count);
    Event_Module.Add<float>("Damage_Count", Damage_Count);
    Event_Module.Add(E_Event_Name.Game_Lose.ToString(), Game_Over);
    
  }
  private void OnDestroy()
  {
    Event_Module.Del<Attack_Type, string>("kill_Count", kill_Count);
    Event_Module.Del("List_move", List_move);
    Event_Module.Del("sumer_acm", sumer_acm);
    Event_Module.Del<string, Collider[]>("Boom_Count", Boom_Count);
    Event_Module.Del<string>("Plant_Count", Plant_Count);
    Event_Module.Del<float>("Damage_Count", Damage_Count);
    Event_Module.Del(E_Event_Name.Game_Lose.ToString(), Game_Over);
  }
  //太阳花
  public void sumer_acm()
  {
    // Grants only when 180 s or more pass between two calls, or between Awake and the first call.
    // The timer resets on every call, so calls at 10 s and 200 s grant (190 s gap), but calls at
    // 10 s, 100 s and 200 s do not.
    if (Time.time-get_sum_Time>=180)
    {
      Singleton_Mono<Achievement_Manager>.Singleton.Get_Achievement(Achievement_Name.哥们阳光过敏);
    }
    get_sum_Time = Time.time;
  }

  //豌豆射手
  public void List_move()
  {
    
    // Same gap rule as sumer_acm: 180 s or more since the previous "List_move" event, or since
    // Awake, grants the achievement.
    if (Time.time - dont_move_Time >= 180)
    {
      Singleton_Mono<Achievement_Manager>.Singleton.Get_Achievement(Achievement_Name.膝盖中了一箭);
    }
    dont_move_Time = Time.time;
  }

  //麦当劳
  public void Damage_Count(float damage)
  {
    // Example: hits of 6000 and 4000 bring 10000 to 0 and grant it. Later hits push the value
    // below zero and call Get_Achievement again, which returns early once the achievement is
    // earned.
    damage_Num -= damage;
    if (damage_Num<=0)
    {
      Singleton_Mono<Achievement_Manager>.Singleton.Get_Achievement(Achievement_Name.麦当劳);
    }
  }
  //戴夫
  public void On_Take_Count()
  {

  }
  //击杀类
  /// <summary>
  /// 全局监听
  /// 简单工厂 外部接入击杀名称
  /// 种类 "植物" 类型 -> 具体名字
  /// From Enemy.Health
  /// </summary>
  public void kill_Count(Attack_Type attack_type, string dead_name)
  {
    //击杀者
    string[] names = dead_name.Split("_");
    // names[0] is the text before the first "_". A name with no "_" is compared whole. The
    // attack-type counters run only when this prefix is "僵尸".
    if (names[0] == "僵尸")
    {
      // Each attack type adds 1 to its own counted achievement. Attack types not listed add
      // nothing.
      switch (attack_type)
      {
        case Attack_Type.player_fight:
          Singleton_Mono<Achievement_Manager>.Singleton.Add_Achievement(Achievement_Name.宇宙CQC大师, 1);
          break;
        //打死人了 仿佛来到了新世界 开门
        case Attack_Type.player_shoot:
          Singleton_Mono<Achievement_Manager>.Singleton.Add_Achievement(Achievement_Name.佛波勒开门, 1);
          break;
        //小伙子开的什么车啊
        case Attack_Type.player_Move:
          Singleton_Mono<Achievement_Manager>.Singleton.Add_Achievement(Achievement_Name.小伙子开的什么车啊, 1);
          break;
        case Attack_Type.wandou:
          Singleton_Mono<Achievement_Manager>.Singleton.Add_Achievement(Achievement_Name.biabiabia, 1);
          break;
        case Attack_Type.taiyanhua:
          Singleton_Mono<Achievement_Manager>.Singleton.Add_Achievement(Achievement_Name.学医救不了中国人, 1);
          break;
        case Attack_Type.skill_hauchan:
          Singleton_Mono<Achievement_Manager>.Singleton.Add_Achievement(Achievement_Name.他们都是内马尔, 1);
          break;
        default:
          break;
      }
    }
    //死者
    switch (dead_name)
    {
      case "僵尸_小鬼":
        Singleton_Mono<Achievement_Manager>.Singleton.Add_Achievement(Achievement_Name.熊孩子杀手, 1);
        break;
      case "僵尸_坤坤":
        Singleton_Mono<Achievement_Manager>.Singleton.Add_Achievement(Achievement_Name.小黑子是吧, 1);
        break;
    }

    //巨人
    if (dead_name == "僵尸_巨人")
    {
      //脱臼
      //违反世界公认的物理规则
      if (attack_type == Attack_Type.shirhua)
      {
        Singleton_Mono<Achievement_Manager>.Singleton.Get_Achievement(Achievement_Name.下把脱臼);
      }
      //死亡力量
      if (attack_type == Attack_Type.chucaiche)
      {
        Singleton_Mono<Achievement_Manager>.Singleton.Get_Achievement(Achievement_Name.绞肉机);
      }
    }
  }
  //数量类
  /// <summary>
  /// 植物
  /// 安装
  /// 种植 场上存活数量
  /// 
  /// 爆炸
  /// 类型
  /// 击杀数量
  /// </summary>
  public void Plant_Count(string plant_name)
  {
    if (!Is_Plant)
    {
      Is_Plant = true;
      // Measured from Awake. Planting the first plant before 300 s sets Is_Plant anyway, so that
      // chance is gone for this object.
      if (Time.time-Game_Start_Time>=300)
      {
        Singleton_Mono<Achievement_Manager>.Singleton.Get_Achievement(Achievement_Name.植物保护协会);
        
      }
    }
    switch (plant_name)
    {
      //在外面叫我植物
      case "植物_豌豆射手":
        Singleton_Mono<Achievement_Manager>.Singleton.Add_Achievement(Achievement_Name.在外面要叫我植物, 1);
        // Character_Mgr supplies the group for this plant name; 5 or more in it grants 火力压制.
        if (Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group(plant_name).Count>=5)
        {
          Singleton_Mono<Achievement_Manager>.Singleton.Get_Achievement(Achievement_Name.火力压制);
          Debug.Log("火力压制");
        }
        break;
      case "植物_太阳花":
        Singleton_Mono<Achievement_Manager>.Singleton.Add_Achievement(Achievement_Name.赞美太阳, 1);
        break;
      case "植物_大嘴花":
        Singleton_Mono<Achievement_Manager>.Singleton.Add_Achievement(Achievement_Name.克系爱好者, 1);
        break;
      //武装到牙齿
      case "植物_坚果墙":
        // Same grant as the peashooter case, but this one needs 5 walls.
        if (Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group(plant_name).Count >= 5)
        {
          Singleton_Mono<Achievement_Manager>.Singleton.Get_Achievement(Achievement_Name.火力压制);
          
        }
        break;
      case "植物_土豆地雷":
        // Mines need only 3 in their group to grant 火力压制.
        if (Singleton_Mono<Character_Mgr>.Singleton.Get_Character_Group(plant_name).Count >= 3)
        {
          Singleton_Mono<Achievement_Manager>.Singleton.Get_Achievement(Achievement_Name.火力压制);

        }
        break;

    }
  }
  public void Filed_Plant_Count(string plant_name)
  {
    
  }
  //露头就秒
  public void Boom_Count(string plant_name, Collider[] kill_list)
  {
    // Counts only colliders that have a Character_Base on the Enemy team; other colliders are
    // skipped. Example: 25 colliders with 20 enemies give count 20.
    int count = 0;
    foreach (var t in kill_list)
    {
      if (t.TryGetComponent<Character_Base>(out var c))
      {
        //判断是否为敌人
        if (c.data.normal.team == E_Team.Enemy)
        {
          count++;
        }
      }
    }

    switch (plant_name)
    {
      // Every mine explosion adds 1, whatever count is.
      case "植物_土豆地雷":
        Singleton_Mono<Achievement_Manager>.Singleton.Add_Achievement(Achievement_Name.露头就秒, 1);
        break;
      case "植物_樱桃炸弹":
        Singleton_Mono<Achievement_Manager>.Singleton.Add_Achievement(Achievement_Name.爆破鬼才, 1);
        // A cherry bomb that catches 20 or more enemies in one blast grants the achievement
        // outright.
        if (count >= 20)
        {
          Singleton_Mono<Achievement_Manager>.Singleton.Get_Achievement(Achievement_Name.艺术就是派大星);
        }
        break;
      case "植物_坚果墙":
        // Needs 10 or more enemies in the list.
        if (count>=10)
        {
          Singleton_Mono<Achievement_Manager>.Singleton.Get_Achievement(Achievement_Name.我的任务完成啦);
        }
        break;
    }
    
  }

  /// <summary>
  /// 游戏结束
  /// 菜就多练
  /// </summary>
  public void Game_Over()
  {
    // Each loss adds 1 toward the counted achievement.
    Singleton_Mono<Achievement_Manager>.Singleton.Add_Achievement(Achievement_Name.菜就多练,1);
    End_Count();
  }
  public void End_Count()
  {

  }
}
