// J5 zombie waves (host), then the rules it rests on: wave arithmetic, the pool, the dancer and the gargantuar.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Game;
using Game.Character;
using Game.Health;
using Game.Spawn;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class Wave_Tests
{
    /// <summary>
    /// Takes x and z from groups 1 and 3; y is set to 0.
    /// </summary>
    static Vector3 At(Match m) => new Vector3(float.Parse(m.Groups[1].Value), 0, float.Parse(m.Groups[3].Value));
    /// <summary>
    /// Matches " (x, y, z)" with an optional minus sign on each number.
    /// </summary>
    const string xyz = @" \((-?[\d.]+), (-?[\d.]+), (-?[\d.]+)\)";

    [Fact]
    public void Wave_spawns_zombies_that_chase_and_hit_the_player_kills_count_down_and_the_end_rewards_and_clears()
    {
        var output = Boot_Tests.Play("wait 2\nclick Btn_Start\nwait 7\nshow\nwait 8\nshow\nwait 25\nshow\n");
        var shows = output.Split("UI:\n").Skip(1).ToArray();
        Assert.Equal(3, shows.Length);
        float Nearest(string show)
        {
            var player = At(Regex.Match(show, "玩家\\(Clone\\)" + xyz));
            // With no zombie in the show the distance is 99, so Min never runs on an empty
            // sequence.
            return Regex.Matches(show, "僵尸_普通" + xyz).Select(m => Vector3.Distance(At(m), player)).DefaultIfEmpty(99).Min();
        }
        // Spawned around the "Enemy" spawner, then at the player, hitting it; the player's kills count the wave down.
        Assert.Contains("第1波 ", shows[0]);
        Assert.Matches("僵尸_普通" + xyz, shows[0]);
        // Either show may catch the zombies close to the player, so the nearer of the two must be
        // under 5.
        Assert.True(System.Math.Min(Nearest(shows[0]), Nearest(shows[1])) < 5); // spawned 6.5 or more away
        // The player's health fill starts with "0.", so it is below 1: the player was hit.
        Assert.Matches("Health_Fill fill 0\\.", shows[1]);
        // Wave 1 starts at 6 kills to go, so 0 to 5 means some kills counted.
        Assert.Matches("第1波 [0-5]/6", shows[1]);
        // Wave end: brains, no zombies left, the Grow panel, the next wave's count.
        Assert.Contains("第2波 10/10", shows[2]);
        Assert.True(float.Parse(Regex.Match(shows[2], "Brain_Text: \"([\\d.]+)\"").Groups[1].Value) >= 3);
        // Only the World part is checked, since UI text may still name zombies.
        Assert.DoesNotContain("僵尸_", shows[2].Split("World:")[1]);
        Assert.Contains("[UI_Panel_Grow]", shows[2]);
        Assert.DoesNotContain("[Exception]", output);
    }

    [Fact]
    public void Room_Gap_loads_the_played_entry_and_kills_count_down_to_zero_only()
    {
        var go = new GameObject("Wave_Mgr");
        var wave = go.AddComponent<Wave_Mgr>();
        wave.Max_Cur = 3;
        typeof(Wave_Mgr).GetField("list_Wave_List_Data", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wave, new List<Wave_List_Data>
        {
            new Wave_List_Data { rate = 30, kill_Count = 2, list_Wave = new List<Wave_Data>() },
            new Wave_List_Data { rate = 40, kill_Count = 3, list_Wave = new List<Wave_Data>() },
        });
        string text = null;
        UnityEngine.Events.UnityAction<string> on_Text = t => text = t;
        Event_Module.Add("Set_Kill_text", on_Text);
        try
        {
            // StartCoroutine runs the coroutine up to its first yield at once, so the asserts
            // below already see wave 1.
            wave.StartCoroutine(wave.Room_Gap()); // the first wave: table entry 0, straight to action
            Assert.Equal(1, wave.wave_Cur);
            Assert.Equal(Wave_state.Wave_action, wave.cur_state);
            Assert.Equal("第1波 2/2", text);
            wave.Updata_Kill_data(-1);
            wave.Updata_Kill_data(-1);
            // With 2 to go, the third decrement would pass zero, so the count stays at 0.
            wave.Updata_Kill_data(-1); // past zero: no change
            Assert.Equal(0, wave.Kill_Count);
            Assert.Equal("第1波 0/2", text);
            // Waves past the table replay its last entry.
            wave.wave_Cur = 5;
            typeof(Wave_Mgr).GetMethod("Re_Wave_Rate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wave, null);
            Assert.Equal(3, wave.Kill_Count);
            var rate = (FloatRange)typeof(Wave_Mgr).GetField("wave_Rate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wave);
            Assert.Equal(40, rate.x);
            wave.Brain_Max = 5;
            wave.Get_Brain(3); // under the cap: all three count
            Assert.Equal(3, wave.Brain_cur);
        }
        finally
        {
            Event_Module.Del("Set_Kill_text", on_Text);
            Object.DestroyImmediate(go);
        }
    }

    [Fact]
    public void Pool_hands_out_refills_below_two_and_takes_back_only_its_own()
    {
        var holder = new GameObject("池_父");
        var template = new GameObject("池_测试");
        template.SetActive(false);
        Spawn_Module.Add_Pool(new Spawn_Data_Base { prefab = template, name = "池_测试", count_Pool = 1 }, holder.transform);
        // A pool made with count_Pool 1 holds 3 objects here.
        Assert.Equal(3, Spawn_Module.Get_Pool_Count("池_测试"));

        var a = Spawn_Module.Get_Pool("池_测试(Clone)");
        Assert.True(a.activeSelf);
        Assert.Equal(2, Spawn_Module.Get_Pool_Count("池_测试"));
        // Taking one leaves one, which makes the pool add two: 1 + 2 = 3.
        Spawn_Module.Get_Pool("池_测试"); // one left: two more are made
        Assert.Equal(3, Spawn_Module.Get_Pool_Count("池_测试"));

        // Returning a pool's own object deactivates it, puts it under its POOL_ holder and adds it
        // back: 3 + 1 = 4.
        Spawn_Module.Return_Pool(a, Attack_Type.other);
        Assert.False(a.activeSelf);
        Assert.Equal("POOL_池_测试", a.transform.parent.name);
        Assert.Equal(4, Spawn_Module.Get_Pool_Count("池_测试"));
        var stranger = new GameObject("外人");
        Spawn_Module.Return_Pool(stranger, Attack_Type.other);
        // The stranger belongs to no pool and is destroyed; the frame lets the deferred destroy
        // finish before the null check.
        Stand_In.Run_Frames(1);
        Assert.True(stranger == null);
        var clone = new GameObject("池_复制(Clone)"); // a scene copy: its pool is keyed without "(Clone)"
        Assert.NotNull(Spawn_Module.Get_Pool(clone, holder.transform));
        // Asking with a "(Clone)" object makes a pool keyed without that suffix, which then holds
        // 3.
        Assert.Equal(3, Spawn_Module.Get_Pool_Count("池_复制"));
        Object.DestroyImmediate(clone);
        Object.DestroyImmediate(holder);
        Object.DestroyImmediate(template);
    }

    [Fact]
    public void Killed_zombies_drop_brains_each_wave_up_to_its_cap()
    {
        try
        {
            var chars = Run_Tests.Run(); // wave 1 has begun
            Singleton_Mono<Wave_Mgr>.Singleton.Time_Rate = 0;
            Run_Tests.Quiet(chars);
            var spawn = Singleton_Mono<Spawn_Mgr>.Singleton;
            int Brains() => Object.FindObjectsOfType<Game.Item.Description.Item_Action_Sun>().Count(b => b.name.StartsWith("道具_脑子"));
            int before = Brains();
            // Ten zombies at item rate 100 die outside the wave's kill count, so only the brain
            // cap limits the drops.
            for (int i = 0; i < 10; i++)
            {
                var zombie = spawn.Get("僵尸_普通", null);
                zombie.GetComponent<Spawn_Creater>().other_item_rate = 100;
                zombie.SetActive(true);
                Stand_In.Run_Frames(1);
                zombie.GetComponent<Character_Base>().Take_Dead(null, Attack_Type.system); // not counted: the wave goes on
                Stand_In.Run_Frames(2);
            }
            // Expects at least 2 new brains and no more than Brain_Max + 1.
            Assert.InRange(Brains() - before, 2, Singleton_Mono<Wave_Mgr>.Singleton.Brain_Max + 1);

            Assert.NotNull(spawn.Get_Prefab_Clone("道具_血药")); // an item: no Character_Base
            var sun = spawn.Get("道具_阳光", 1f); // a timed return, returned early and handed out again
            Spawn_Module.Return_Pool(sun, Attack_Type.other);
            // Takes suns from the pool until the returned one comes back out.
            while (spawn.Get("道具_阳光") != sun) { }
            sun.transform.position = new Vector3(40, 0, 40); // away from the player
            Stand_In.Run_Seconds(1.5f);
            // After 1.5 s the sun is still active, so the 1 s timed return from the first hand-out
            // did not apply to it.
            Assert.True(sun.activeSelf);

            var creater = new GameObject("T_Creater").AddComponent<Spawn_Creater>(); // one row at chance 50
            Boot_Tests.Set(creater, "spawn_Trans", creater.transform);
            Boot_Tests.Set(creater, "spawn_Data_List", new List<Spawn_Data_Base> { new Spawn_Data_Base { prefab = new GameObject("T_行"), chance = new FloatRange(50, 50) } });
            for (int i = 0; i < 200; i++) creater.Creat();
            // 200 rolls at chance 50 give about 100 children; 75 to 125 allows for chance.
            Assert.InRange(creater.transform.childCount, 75, 125);

            var items = Singleton_Mono<Game.Item.Item_Mgr>.Singleton; // the last of a tag got: quality + 1 opens once, with handlers
            var pool = (List<Game.Item.Item_Data_Base>)typeof(Game.Item.Item_Mgr).GetField("list_Item_Pool_Data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(items);
            var up = items.Get_Item_Pool_Data("升级太阳花Ⅰ");
            items.Del_Item_Pool_Data(up.name);
            items.Get_Item(up);
            // Gaining the sunflower upgrade, with its own pool entry deleted, opens the level Ⅱ
            // peashooter entry once.
            Assert.Single(pool, d => d.name == "升级豌豆射手Ⅱ");
            items.Del_Item_Pool_Data("升级豌豆射手Ⅱ");
            up = items.Get_Item_Pool_Data("升级坚果墙Ⅰ");
            items.Del_Item_Pool_Data(up.name);
            items.Get_Item(up);
            // Deleted and then reopened by the nut upgrade, the entry comes back with its onGet
            // handler.
            Assert.NotNull(items.Get_Item_Pool_Data("升级豌豆射手Ⅱ")?.onGet);
        }
        finally
        {
            Stand_In.Reset();
            Run_Tests.Reset_Game_Statics();
        }
    }

    [Fact]
    public void Dancer_summons_four_dancers_and_the_gargantuar_throws_one_imp_below_half_health()
    {
        try
        {
            var chars = Run_Tests.Run();
            var spawn = Singleton_Mono<Spawn_Mgr>.Singleton;
            spawn.Set_Spawn_Time_Scale(0);
            Singleton_Mono<Wave_Mgr>.Singleton.Time_Rate = 0;
            var player = chars.Player.transform;

            var kun = spawn.Get("僵尸_坤坤", null).transform;
            kun.position = new Vector3(30, 0, 30);
            // 10.6 s covers the 10 s skill interval plus the clip event at 0.5 s.
            Stand_In.Run_Seconds(10.6f); // its skill every 10 s; the Skill clip's event at 0.5 s
            var dancers = chars.Get_Character_Group("僵尸_伴舞").ToList();
            Assert.Equal(4, dancers.Count);
            // Each dancer lands 0.5 to 1.5 from the summoner and is on the enemy team.
            Assert.All(dancers, d => Assert.InRange(Vector3.Distance(d.transform.position, kun.position), 0.5f, 1.5f));
            Assert.All(dancers, d => Assert.Equal(E_Team.Enemy, d.data.normal.team));
            float far = dancers.Max(d => Vector3.Distance(d.transform.position, player.position));
            Stand_In.Run_Seconds(2);
            // After 2 s the farthest dancer is more than 1 closer to the player.
            Assert.True(dancers.Max(d => Vector3.Distance(d.transform.position, player.position)) < far - 1); // they chase

            var gar = spawn.Get("僵尸_巨人", null).GetComponent<Character_Base>();
            gar.transform.position = new Vector3(-30, 0, -30);
            gar.Take_Hurt(90, null, Attack_Type.other);
            Stand_In.Run_Seconds(1);
            // 90 damage keeps it above half, so no imp is thrown yet.
            Assert.Empty(chars.Get_Character_Group("僵尸_小鬼"));
            gar.Take_Hurt(20, null, Attack_Type.other); // 45 %
            Stand_In.Run_Seconds(0.7f);
            var imp = Assert.Single(chars.Get_Character_Group("僵尸_小鬼"));
            Assert.False(imp.input_Cur.enabled);
            Assert.InRange(Vector3.Distance(imp.transform.position, gar.transform.position), 1.2f, 5);
            Stand_In.Run_Seconds(1.5f);
            Assert.True(imp.input_Cur.enabled);
            gar.Take_Hurt(20, null, Attack_Type.other);
            Stand_In.Run_Seconds(1);
            // A third hit, still below half, throws no second imp.
            Assert.Single(chars.Get_Character_Group("僵尸_小鬼"));
        }
        finally
        {
            Stand_In.Reset();
            Run_Tests.Reset_Game_Statics();
        }
    }
}
