// J6 Grow (host) and J10 skills (in-process, on a running game booted from the GameManager prefab).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Game.Character;
using Game.Equip;
using Game.Health;
using Game.Item;
using Game.Skill;
using Game.Spawn;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

[Collection("Engine")]
public class Skill_Tests
{
    [Fact]
    public void Grow_at_wave_end_sells_for_brains_refreshes_and_closes_to_the_gap_or_the_store()
    {
        var output = Boot_Tests.Play("wait 2\nclick Btn_Start\nwait 5\nclick Test_Skip\nwait 6\nshow\nclick Btn_Buy\nshow\n" +
            "click Item_Refresh_Btn\nshow\nclick Btn_Close\nwait 1\nshow\nclick Btn_Skip\nwait 1\nshow\n" +
            "click Test_Skip\nwait 6\nclick Btn_Close\nwait 1\nshow\n"); // the debug skip ends waves 1 and 2
        var shows = output.Split("UI:\n").Skip(1).ToArray();
        Assert.Equal(6, shows.Length);

        string Grow(string show) => Regex.Match(show, @"\[UI_Panel_Grow\](.*?)(?=\n  \[|\nWorld:)", RegexOptions.Singleline).Groups[1].Value;
        float Brains(string show) => float.Parse(Regex.Match(Grow(show), "Brain_Cost: \"([\\d.]+)\"").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        var (offer, bought, refreshed) = (Grow(shows[0]), Grow(shows[1]), Grow(shows[2]));
        Assert.Equal(3, Regex.Matches(offer, "Button Btn_Buy \"购买\"\n").Count);
        Assert.Contains("第 2 波", offer);
        // One offer bought: brains paid, its count 1/N, its button spent.
        Assert.True(Brains(shows[1]) < Brains(shows[0]));
        Assert.Matches("Count: \"1/\\d\"", bought);
        Assert.Contains("Button Btn_Buy \"购买\" [x]", bought);
        Assert.Contains("商品 1/3", bought);
        // A refresh draws three new offers and spends one of two refreshes.
        Assert.Equal(3, Regex.Matches(refreshed, "Button Btn_Buy \"购买\"\n").Count);
        Assert.Matches("Item_Refresh_Btn \"刷新\"\n\\s*Text Count: \"1/2\"", refreshed);
        // Closing hides Grow and starts the gap countdown, which can be skipped ...
        Assert.DoesNotContain("[UI_Panel_Grow]", shows[3]);
        Assert.Contains("Gap_Count_Text", shows[3]);
        Assert.DoesNotContain("Gap_Count_Text", shows[4]);
        // ... and after wave 3 (Plant_Wave 3) it opens the plant store.
        Assert.Contains("[UI_Panel_Store]", shows[5]);
        Assert.DoesNotContain("[UI_Panel_Grow]", shows[5]);
    }

    #region J10: a running game
    static string Final(Character_Data_Base d) => d == null ? "" :
        string.Join(",", typeof(Character_Data_Base).GetFields().Where(f => f.FieldType != typeof(List<string>)).Select(f => f.GetValue(d) is float v ? v.ToString("0.##") : f.GetValue(d)));

    static readonly FieldInfo calls = typeof(UnityEventBase).GetField("calls", BindingFlags.NonPublic | BindingFlags.Instance);

    /// <summary>Listener counts of every event on a component (UnityEvents and delegate fields).</summary>
    static string Events(object o)
    {
        var sb = new StringBuilder();
        for (var t = o.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                var v = f.GetValue(o);
                if (v is UnityEventBase e) sb.Append(f.Name).Append(((IList)calls.GetValue(e)).Count).Append(' ');
                else if (v is Delegate d) sb.Append(f.Name).Append(d.GetInvocationList().Length).Append(' ');
            }
        return sb.ToString();
    }

    /// <summary>What skills change: stats, hooks, weapon levels and models, states, unlock cards, item icons.</summary>
    static string Snapshot(IEnumerable<GameObject> watched)
    {
        var sb = new StringBuilder();
        var chars = Singleton_Mono<Character_Mgr>.Singleton;
        sb.Append($"{chars.Player_Weapon_Type} {chars.player_Weapon_Fight_Lv} {chars.player_Weapon_Shoot_Lv} {chars.player_Weapon_Move_Lv}\n");
        foreach (var go in watched.Where(g => g != null))
        {
            foreach (var c in go.GetComponentsInChildren<Character_Base>(true))
                sb.Append($"{c.name} {(c == chars.Player ? c.State?.State_Cur_Name : "")} {Final(c.data.final)} {Events(c)} {c.Health?.Get_Health_Max()}\n");
            foreach (var w in go.GetComponentsInChildren<Weapon_Base>(true))
                sb.Append($"{w.name} {Final(w.Data?.final)} {Events(w)} {w.GetComponentInChildren<SpriteRenderer>(true)?.sprite?.name}\n");
        }
        foreach (var s in Singleton_Mono<Skill_Mgr>.Singleton.Get_Skill_Use_All().OfType<Skill_Base_Spawn>())
            sb.Append($"{s.SkillName} {s.Spawn_Data?.name} {s.Data.Data_Final.amount} {s.Data.Data_Final.cd}\n");
        foreach (var row in Singleton_Mono<Skill_Mgr>.Singleton.List_Skill_Data.Where(r => r.name.StartsWith("解锁_")))
        {
            var i = Singleton_Mono<Item_Mgr>.Singleton.Get_Item_Data(row.name);
            sb.Append(i?.icon?.Value?.name).Append(i?.Show_Icon?.name);
        }
        return sb.ToString();
    }

    [Fact]
    public void Every_skill_row_applies_its_effect_when_gained_and_levelled()
    {
        var failures = new List<string>();
        var log = new List<string>();
        Stand_In.Log_Sink = log.Add;
        try
        {
            var chars = Run_Tests.Run();
            Stand_In.Run_Seconds(0.5f);
            // A quiet field: no spawns, no wave end, no zombies.
            var waves = Singleton_Mono<Wave_Mgr>.Singleton;
            waves.Time_Rate = 0;
            Run_Tests.Quiet(chars);

            var skills = Singleton_Mono<Skill_Mgr>.Singleton;
            var items = Singleton_Mono<Item_Mgr>.Singleton;
            var spawn = Singleton_Mono<Spawn_Mgr>.Singleton;
            var rows = skills.List_Skill_Data.OrderBy(r => r.id).ToList();
            var watched = new List<GameObject> { chars.Player.gameObject };
            // Each plant: its template, a live one, and an enemy next to the template (for auras).
            foreach (var tag in rows.Select(r => r.tag).Where(t => spawn.Get_Spawn_Data(t) != null).Distinct())
            {
                var real = spawn.Get_Prefab_Real(tag);
                real.transform.position = new Vector3(watched.Count * 10, 0, 60); // away from the player and the live ones
                var live = spawn.Get_Prefab_Clone(tag);
                live.transform.position = new Vector3(watched.Count * 10, 0, -60);
                var dummy = new GameObject("靶子");
                dummy.SetActive(false);
                dummy.layer = 6;
                dummy.transform.position = real.transform.position;
                dummy.AddComponent<SphereCollider>();
                dummy.AddComponent<Health_Base>();
                dummy.AddComponent<Character_Base>().data.normal = new Character_Data_Base { name = "靶子", team = E_Team.Enemy, health = 1e6f, damage = 10, damage_Rate = 2, move_Speed = 1 };
                dummy.SetActive(true);
                watched.AddRange(new[] { real, live, dummy });
            }
            Stand_In.Run_Frames(2);
            var quiet = Snapshot(watched);
            Stand_In.Run_Frames(20);
            Assert.Equal(quiet, Snapshot(watched)); // nothing changes by itself

            foreach (var row in rows.Where(r => r.name != "解锁"))
            {
                try
                {
                    var item = items.Get_Item_Data(row.name) ?? new Item_Data_Base { name = row.name, tag = row.tag, type = "Skill" };
                    string before = Snapshot(watched);
                    items.Get_Skill(item);
                    var skill = skills.Get_Skill_Use(row.name);
                    if (skill == null) { failures.Add(row.name + ": not gained"); continue; }
                    Stand_In.Run_Frames(3);
                    if (!row.passive && !skill.Release()) failures.Add(row.name + ": no release from " + chars.Player.State.State_Cur_Name);
                    Stand_In.Run_Frames(2);
                    if (Snapshot(watched) == before) failures.Add(row.name + ": nothing changed");
                    Stand_In.Run_Seconds(row.passive ? 0.1f : 12);
                    if (row.Lv_Max < 2) continue;
                    items.Get_Skill(item);
                    var lv2 = row.value_List[1];
                    if (skill.Lv_Cur != 2 || skill.Data.Data_Final.value != lv2.value || skill.Data.Data_Final.cd != lv2.cd)
                        failures.Add(row.name + ": level 2 not loaded");
                    Stand_In.Run_Seconds(0.5f); // auras settle
                }
                catch (Exception e) { failures.Add(row.name + ": " + e.GetType().Name + " " + e.Message + string.Join(" ", e.StackTrace.Split("\n").Take(2))); }
                // Exceptions in coroutines and events are logged by the engine, not thrown.
                failures.AddRange(log.Where(l => l.Contains("[Exception]")).Select(l => row.name + ": " + string.Join(" ", l.Split('\n').Take(3))));
                log.Clear();
            }
            // Every skill component on the manager has its row (DEL skills are left out of the table).
            failures.AddRange(skills.GetComponents<Skill_Base>().Select(k => k.SkillName).Where(n => !n.StartsWith("DEL") && rows.All(r => r.name != n)).Select(n => n + ": no row"));
            Assert.True(failures.Count == 0, string.Join("\n", failures));
        }
        finally
        {
            Stand_In.Log_Sink = Console.Out.WriteLine;
            Stand_In.Reset();
            Run_Tests.Reset_Game_Statics();
        }
    }
    #endregion
}
