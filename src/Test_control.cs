/*
 * Debug panel. A slider sets Time.timeScale, a button skips the wave, and every frame texts show
 * the frame rate, the zombie count and the player's stats and weapon values. Time scale is reset
 * to 1 on start and on destroy, so a chosen speed does not outlast the panel.
 */
using Game.Character;
using Game.Control;
using Game.Equip;
using Game.Spawn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Test_control : MonoBehaviour
{
  public float Max_Speed;
  public float Cur_Speed;
  public Slider game_slider;
  public Button Skip_btn;
  public TextMeshProUGUI slide_text;
  public TextMeshProUGUI info_text;
  public TextMeshProUGUI frame_text;
  public TextMeshProUGUI enemy_cont_text;
  public Character_Base Player;
  private float last_rate_time;
  private float frame_cont;
  float Update_frame=0.2f;
  // Start is called before the first frame update
  void Start()
  {
    Time.timeScale = 1f;
    Skip_btn.onClick.AddListener(Singleton_Mono<Wave_Mgr>.Singleton.Skip_wave);
    Player =Singleton_Mono<Character_Mgr>.Singleton.Player;    
    game_slider = GetComponent<Slider>();
    game_slider.onValueChanged.AddListener(Lister_Value_change);
  }
  private void OnDestroy()
  {
    Time.timeScale = 1f;
  }
  public void Lister_Value_change(float value)
  {
    // The product is clamped to 1–5, its remainder modulo 0.1 is removed, and 0.1 is added, giving
    // speeds from about 1 to 5.1. Float rounding in % can move a value by one step.
    Cur_Speed = Mathf.Clamp((Max_Speed * value), 1, 5) - Mathf.Clamp((Max_Speed * value), 1, 5)%0.1f + 0.1f;
    slide_text.text = "游戏速度X " + Cur_Speed.ToString("0.0");
    Time.timeScale = Cur_Speed;
  }
  // Update is called once per frame
  void Update()
  {    
    set_Player_Info();
    Show_Zombie_Count();
  }
  public void UPdata_rate()
  {
    // The text refreshes at most every 0.2 s and uses a single frame's unscaled deltaTime.
    if (Time.time > last_rate_time + Update_frame)
    {
      last_rate_time = Time.time;
      // Example: an unscaled frame of 0.02 s shows 50.00.
      frame_text.text = "帧率:" + (1 / Time.unscaledDeltaTime).ToString("0.00");
    }
  }
  public void Show_Zombie_Count()
  {
    
    int count = 0;
    // Sums only these kinds; any other enemy kind is left out of the shown count.
    count += Singleton_Mono<Spawn_Mgr>.Singleton.Check_count("普通");
    count += Singleton_Mono<Spawn_Mgr>.Singleton.Check_count("铁桶");
    count += Singleton_Mono<Spawn_Mgr>.Singleton.Check_count("坤坤");
    count += Singleton_Mono<Spawn_Mgr>.Singleton.Check_count("撑杆");
    count += Singleton_Mono<Spawn_Mgr>.Singleton.Check_count("橄榄球");
    count += Singleton_Mono<Spawn_Mgr>.Singleton.Check_count("巨人");
    count += Singleton_Mono<Spawn_Mgr>.Singleton.Check_count("小鬼");
    count += Singleton_Mono<Spawn_Mgr>.Singleton.Check_count("伴舞");
    enemy_cont_text.text = "僵尸数:" + count.ToString();
  }
  public void set_Player_Info()
  {
    UPdata_rate();
    if (Player == null) Player = Singleton_Mono<Character_Mgr>.Singleton.Player; // the stored one is gone after a restart
    if(Player ==null)
    {
      return;
    }
    var data = Player.data.final;
    // Both a ranged and a melee equip must be present, because their data is read every frame.
    var range = Singleton_Mono<Character_Mgr>.Singleton.Player_Equip.Get_Equip(E_Equip_Type.武器_远程);
    var melee = Singleton_Mono<Character_Mgr>.Singleton.Player_Equip.Get_Equip(E_Equip_Type.武器_近战);
    string info = 
      "最大生命值" + data.health.ToString() + 
      "\n当前生命值" + Player.Health.Get_Health_Cur().ToString() +
      "\n近战攻击力" + melee.Data.final.damage.ToString() +
      "\n近战攻击间隔" + melee.Data.final.damage_Rate.ToString() +
      "\n近战攻击范围" + melee.Data.final.damage_Distance.ToString() +
      "\n近战攻击击退" + melee.Data.final.damage_Bullet_Speed.ToString() +
      "\n远程攻击力" + range.Data.final.damage.ToString() +
      "\n远程攻击间隔" + range.Data.final.damage_Rate.ToString() +
      "\n远程攻击范围" + range.Data.final.damage_Distance.ToString() +
      "\n远程子弹数量" + range.Data.final.damage_Count.ToString() +
      "\n生命恢复" + data.health_Heal.x.ToString() + "/S" +
      "\n移动速度" + data.move_Speed.ToString()
      ;
    info_text.text = info;
  }
  public void Spaw_Test(string name)
  {
    // Spawns an object by name for testing.
    Singleton_Mono<Spawn_Mgr>.Singleton.Create_Obj(name);
  }
}
