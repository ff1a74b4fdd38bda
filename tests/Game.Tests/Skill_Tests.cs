// J6 Grow (host) and J10 skills (in-process, on a running game booted from the GameManager prefab).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Game.Character;
using Game.Equip;
using Game.Health;
using Game.Item;
using Game.Item.Description;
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
        // Each "show" dumps the UI and world, so the eight shows are, in order: the Grow offer,
        // after a buy, after a refresh, after closing, after skipping the gap, after the second
        // Grow is closed, after the store is closed, and after that gap is skipped.
        var output = Boot_Tests.Play("wait 2\nclick Btn_Start\nwait 5\nclick Test_Skip\nwait 6\nshow\nclick Btn_Buy\nshow\n" +
            "click Item_Refresh_Btn\nshow\nclick Btn_Close\nwait 1\nshow\nclick Btn_Skip\nwait 1\nshow\n" +
            "click Test_Skip\nwait 6\nclick Btn_Close\nwait 1\nshow\nclick Btn_Close\nwait 1\nshow\nclick Btn_Skip\nwait 1\nshow\n"); // the debug skip ends waves 1 and 2
        // Splitting on the dump header and skipping the text before the first one leaves one
        // string per show.
        var shows = output.Split("UI:\n").Skip(1).ToArray();
        Assert.Equal(8, shows.Length);

        // Lazy and single-line, the match runs from the Grow header to the next sibling panel
        // (two-space indent) or the World section. With no Grow panel in the show, the group is
        // empty.
        string Grow(string show) => Regex.Match(show, @"\[UI_Panel_Grow\](.*?)(?=\n  \[|\nWorld:)", RegexOptions.Singleline).Groups[1].Value;
        // Reads the Grow panel's Brain_Cost with the invariant culture, so "." is the decimal
        // point on any machine; if the field is missing, float.Parse of an empty string throws.
        float Brains(string show) => float.Parse(Regex.Match(Grow(show), "Brain_Cost: \"([\\d.]+)\"").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        var (offer, bought, refreshed) = (Grow(shows[0]), Grow(shows[1]), Grow(shows[2]));
        // Only unspent buy buttons end right after the text; a spent one carries " [x]" first.
        Assert.Equal(3, Regex.Matches(offer, "Button Btn_Buy \"购买\"\n").Count);
        Assert.Contains("第 2 波", offer);
        // One offer bought: brains paid, its count 1/N, its button spent.
        Assert.True(Brains(shows[1]) < Brains(shows[0]));
        // The count is "1/" and one digit, so an offer's maximum is assumed below 10.
        Assert.Matches("Count: \"1/\\d\"", bought);
        Assert.Contains("Button Btn_Buy \"购买\" [x]", bought);
        Assert.Contains("商品 1/3", bought);
        // A refresh draws three new offers and spends one of two refreshes.
        Assert.Equal(3, Regex.Matches(refreshed, "Button Btn_Buy \"购买\"\n").Count);
        // The refresh button's count line follows it directly: one of two refreshes left.
        Assert.Matches("Item_Refresh_Btn \"刷新\"\n\\s*Text Count: \"1/2\"", refreshed);
        // Closing hides Grow and starts the gap countdown, which can be skipped ...
        Assert.DoesNotContain("[UI_Panel_Grow]", shows[3]);
        Assert.Contains("Gap_Count_Text", shows[3]);
        Assert.DoesNotContain("Gap_Count_Text", shows[4]);
        // ... and after wave 3 (Plant_Wave 3) it opens the plant store.
        Assert.Contains("[UI_Panel_Store]", shows[5]);
        Assert.DoesNotContain("[UI_Panel_Grow]", shows[5]);
        // Closing the store starts the next gap within 10 s of the skipped one: it counts down and can be skipped too.
        Assert.Contains("Gap_Count_Text: \"准备时间：9\"", shows[6]);
        Assert.DoesNotContain("Gap_Count_Text", shows[7]);
        Assert.Matches("Wave_Rate_Slider = 0\\.9", shows[7]);
    }

    #region J10: a running game
    /// <summary>What skills change, per field: the player and its weapons, the row's plant (its template and a live one),
    /// the zombie next to the live one (or the player), the plant's card.</summary>
    static Dictionary<string, float> Snap(string tag, Character_Base live, Character_Base zombie)
    {
        // Keys are "prefix.field", such as "live.damage" or "近战.damage_Rate", which the effect
        // specs name.
        var d = new Dictionary<string, float>();
        // Every public field of Character_Data_Base is read by reflection: floats as they are,
        // Vector2 fields by x only, all other types left out.
        void Add(string key, Character_Data_Base f)
        {
            foreach (var x in typeof(Character_Data_Base).GetFields())
                if (x.GetValue(f) is float v) d[key + "." + x.Name] = v;
                else if (x.GetValue(f) is Vector2 w) d[key + "." + x.Name] = w.x;
        }
        var chars = Singleton_Mono<Character_Mgr>.Singleton;
        Add("player", chars.Player.data.final);
        // Slicing off the first three characters turns "武器_近战" into "近战", the prefix the weapon
        // specs use.
        foreach (var t in new[] { E_Equip_Type.武器_近战, E_Equip_Type.武器_远程, E_Equip_Type.武器_移动 })
            Add(t.ToString()[3..], chars.Get_Player_Weapon(t).Data.final);
        (d["lv.近战"], d["lv.远程"], d["lv.移动"]) = (chars.player_Weapon_Fight_Lv, chars.player_Weapon_Shoot_Lv, chars.player_Weapon_Move_Lv);
        var spawn = Singleton_Mono<Spawn_Mgr>.Singleton;
        // With no spawn data for the tag there are no "plant.*" keys, and a spec naming one fails
        // at the lookup.
        if (spawn.Get_Spawn_Data(tag) != null) Add("plant", spawn.Get_Prefab_Real(tag).GetComponent<Character_Base>().data.final);
        Add("live", live.data.final);
        Add("zombie", zombie.data.final);
        var card = Singleton_Mono<Skill_Mgr>.Singleton.Get_Skill_Use("解锁_" + tag);
        (d["card"], d["card.amount"], d["card.cd"]) = (card ? 1 : 0, card ? card.Data.Data_Final.amount : 0, card ? card.Data.Data_Final.cd : 0);
        return d;
    }

    /// <summary>A zombie that stands still and cannot die of hits; its level 1 makes a chomper bite rather than eat it.</summary>
    static Character_Base Dummy(Vector3 p)
    {
        var go = new GameObject("靶子") { layer = 6 };
        go.SetActive(false);
        go.transform.position = p;
        go.AddComponent<SphereCollider>();
        go.AddComponent<Health_Base>();
        var c = go.AddComponent<Character_Base>();
        // Health of 1e6 keeps the dummy alive through every hit the probes deal.
        c.data.normal = new Character_Data_Base { name = "靶子", team = E_Team.Enemy, health = 1e6f, damage = 10, damage_Rate = 2, move_Speed = 1, lv = 1 };
        go.SetActive(true);
        return c;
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
            Singleton_Mono<Wave_Mgr>.Singleton.Time_Rate = 0;
            Run_Tests.Quiet(chars);

            var skills = Singleton_Mono<Skill_Mgr>.Singleton;
            var items = Singleton_Mono<Item_Mgr>.Singleton;
            var spawn = Singleton_Mono<Spawn_Mgr>.Singleton;
            var player = chars.Player;
            var car = chars.Get_Player_Weapon(E_Equip_Type.武器_移动);
            // live is the plant under test, or the player when the row's tag has no spawn data.
            Character_Base live = null, zombie = null, zombie2 = null; // zombie2 stands behind zombie
            Skill_Base skill = null;

            float Hp(Character_Base c) => c.Health.Get_Health_Cur();
            // Returns how much the probe rose across the action: positive for a rise, negative for
            // a fall.
            float Delta(Func<float> probe, Action act) { var b = probe(); act(); return probe() - b; }
            void Force(float chance) => skill.Data.Add_Data_Modify(new Skill_Data_Base { name = "测", value = chance - skill.Data.Data_Base.value });
            void Wake() { if (live != player) { live.input_Cur.enabled = live.Weapon.enabled = true; live.Weapon.Clear_Atk_Time(); } }
            // The player fires only with the ranged weapon, so it switches if another one is held.
            void Shoot() { Wake(); if (live == player && chars.Player_Weapon_Type != E_Equip_Type.武器_远程) chars.Set_Player_Weapon_Type(); Stand_In.Run_Seconds(1.5f); }
            void Hurt_Live() { live.Take_Hurt(1, zombie.gameObject, Attack_Type.zombie); Stand_In.Run_Frames(1); }
            void Release() { skill.Release(); Stand_In.Run_Frames(2); }
            // Hurting by 50 first leaves room to heal; at full health a heal could not show as a
            // rise.
            float Healed(Character_Base c, Action act) { c.Health.Hurt(50, Attack_Type.system); return Delta(() => Hp(c), act); }
            // The largest single hit divided by the plant's damage, minus 2: with damage 10, a 30
            // hit gives 1 (passes "act+") and a plain 10 hit gives -1.
            float Triple_Hit() { float m = 0; zombie.Health.onHurt.AddListener(v => m = Mathf.Max(m, v)); Shoot(); return m / live.data.final.damage - 2; }
            // r stays -1 until an attack, then is 1 if the weapon is ready again right after it (a
            // second attack at once), else 0; with no attack within 3 the result is -1, which
            // fails "act+".
            float Ready_After_Atk()
            {
                float r = -1;
                UnityAction<Weapon_Base> a = w => r = w.Atk_Ready ? 1 : 0;
                live.onAtk.AddListener(a);
                Wake();
                Stand_In.Run_Until(() => r >= 0, 3);
                live.onAtk.RemoveListener(a);
                return r;
            }
            float Blast_Behind() // the shell is made explosive at 100%, then hits at 0%: it still explodes
            {
                // Setting the chance to 0 in each bullet's init leaves only the forced 100 % at
                // firing time.
                UnityAction<Weapon_Bullet> off = b => Force(0);
                var gun = chars.Get_Player_Weapon(E_Equip_Type.武器_远程);
                gun.onBulletInit.AddListener(off);
                var d = Delta(() => Hp(zombie2), Shoot);
                gun.onBulletInit.RemoveListener(off);
                return d;
            }
            float Blast_Alone() // no one else within 1 of the target: each shell hurts it, the explosive one's blast once more
            {
                int n = 0;
                // Each shell takes one away and each hurt adds one, so n ends above 0 only when
                // some shell hurts the zombie twice.
                UnityAction<Weapon_Bullet> shell = b => n--;
                (zombie.transform.position, zombie2.transform.position) = (zombie.transform.position + Vector3.right * 2, Vector3.one * 99);
                zombie.Health.onHurt.AddListener(v => n++);
                chars.Get_Player_Weapon(E_Equip_Type.武器_远程).onBulletInit.AddListener(shell);
                Blast_Behind();
                chars.Get_Player_Weapon(E_Equip_Type.武器_远程).onBulletInit.RemoveListener(shell);
                return n;
            }
            float Aura_Off() // the aura leaves value% of the damage, and gives it all back once the zombie leaves
            {
                // cut is the damage inside the aura and full the zombie's unmodified damage.
                float cut = zombie.data.final.damage, full = zombie.data.normal.damage;
                zombie.transform.position += Vector3.right * 9; Stand_In.Run_Frames(2);
                float back = zombie.data.final.damage;
                zombie.transform.position -= Vector3.right * 9; Stand_In.Run_Frames(2); // in range again for the row's probe
                // Inside the aura the damage must be value % of full: with full 10 and value 50,
                // cut must be 5, and 10 − 5 = 5 is returned once it is back out. Any other cut
                // returns 0, which fails "act+".
                return Math.Abs(cut - full * skill.Data.Data_Final.value / 100) < 0.01f ? back - cut : 0;
            }

            // Each row's own effect, "probe+"/"probe-" when gained, then after "|" what level 2 does when that differs
            // ("" checks only that level 2 loads). "act" is what the row's act measures; "%" forces the chance to 100.
            var effects = new (string row, string spec, Func<float> act)[]
            {
                ("^解锁_", "card+", null), ("数量$", "card.amount+", null), ("植物冷却$", "card.cd-", null),
                ("生命值$", "plant.health+ live.health+", null),
                ("^升级坚果墙", "plant.health+ live.health+ act+", () => live.Weapon.anim_Event.GetComponent<Spine.Unity.SkeletonRenderer>().initialSkinName == "高坚果" ? 1 : 0), // live nuts too
                ("攻击距离$", "plant.damage_Distance+ live.damage_Distance+", null),
                ("攻击力$", "plant.damage+ live.damage+", null), ("攻击间隔$", "plant.damage_Rate- live.damage_Rate-", null),
                ("^升级(豌豆射手|太阳花)", "plant.damage_Count+ live.damage_Count+", null),
                ("社交牛逼症", "zombie.damage_Rate+", null), ("蒜皮坚果", "zombie.damage- act+", Aura_Off), ("精神污染", "zombie.move_Speed-", null),
                ("攻击穿透", "act-", () => Delta(() => Hp(zombie2), Shoot)),
                ("冰冻子弹", "act-", () => Delta(() => zombie.data.final.move_Speed, Shoot)),
                ("火焰子弹", "%act+|", Triple_Hit),
                ("学医救不了中国人", "act-", () => Delta(() => Hp(zombie), () => live.Weapon.shoot_Real.Invoke(live.transform.position))),
                ("欧皇附体", "%act+|", () => { UnityEngine.Object.DestroyImmediate(live.gameObject); live = spawn.Get_Prefab_Clone("植物_太阳花").GetComponent<Character_Base>(); Stand_In.Run_Frames(2); return Ready_After_Atk(); }), // planted after
                ("反弹伤害", "act-", () => Delta(() => Hp(zombie), Hurt_Live)),
                ("坚果墙死亡时造成伤害", "act-", () => Delta(() => Hp(zombie), () => live.onDead.Invoke(zombie.gameObject, live.transform.position))),
                ("冰皮坚果", "%act+|", () => Delta(() => zombie.data.final.damage_Rate, Hurt_Live)),
                ("张开大嘴", "%act-|", () => Delta(() => zombie.Health.enabled ? 1 : 0, () => { zombie.data.normal.lv = 1; zombie.data.Set_Final(); Wake(); Stand_In.Run_Seconds(2); })), // a bite kills
                ("消化良好", "act+", () => Healed(live, () => { zombie.data.normal.lv = 0; zombie.data.Set_Final(); Wake(); Stand_In.Run_Until(() => !zombie.Health.enabled, 3); })),
                ("再次爆炸", "%act+|", () => Delta(() => chars.Get_Character_Group("植物_土豆地雷").Count(m => m != live && m.transform.position == zombie.transform.position), () => { Wake(); Stand_In.Run_Until(() => !live.Health.enabled, 3); })), // at the blast
                ("炸出花", "act+", () => Delta(() => UnityEngine.Object.FindObjectsOfType<Item_Action_Sun>().Length, () => live.Weapon.onKill.Invoke(zombie, live))),
                ("横向爆炸|纵向爆炸", "act-", () => Delta(() => Hp(zombie), () => live.Weapon.onAtk_Real.Invoke(zombie, live.transform.position))),
                ("战斗爽", "player.damage+", null), ("锻炼身体", "player.health+", null), ("V8发动机", "player.move_Speed+", null),
                ("抢救一下", "player.health_Heal+", null),
                ("高速运转的机械", "act+|lv.移动+", () => Delta(() => (float)chars.Player_Weapon_Type, Release)), // rides the car
                ("音响", "act-|", () => Delta(() => player.Health.enabled ? 1 : 0, Release)),                 // dances, unhurt
                ("滑铲", "act+|", () => Delta(() => player.data.final.move_Speed, Release)),
                ("一寸长一寸强", "近战.damage_Distance+", null), ("唯快不破", "近战.damage_Rate-", null), ("全垒打", "近战.damage_Bullet_Speed+", null),
                ("双击666", "%act+|", Ready_After_Atk), ("近战强化", "lv.近战+", null),
                ("瞄准镜", "远程.damage_Distance+", null), ("快枪手", "远程.damage_Rate-", null), ("开炮", "%act-|%act+", () => skill.Lv_Cur < 2 ? Blast_Behind() : Blast_Alone()),
                ("冰霜子弹", "%act-|", () => Delta(() => zombie.data.final.move_Speed, Shoot)), ("爆头", "%act+|", Triple_Hit),
                ("枪械强化", "lv.远程+", null), ("惯性漂移", "移动.damage_Distance+", null), ("载具强化", "lv.移动+", null),
                ("嗜血轮胎", "act+", () => Healed(player, () => car.onKill.Invoke(zombie, player))),
                ("熟练驾驶", "act+", () => Delta(() => player.data.final.move_Speed, () => car.onKill.Invoke(zombie, player))),
                ("光合作用", "act+", () => Healed(player, player.take_Sum.Invoke)),
            };

            // Rows go by id; the one named exactly "解锁" is skipped, while the "解锁_" rows still
            // run.
            foreach (var row in skills.List_Skill_Data.OrderBy(r => r.id).Where(r => r.name != "解锁"))
            {
                // The first pattern that matches wins, so order in the table matters; with no
                // match, the default tuple has a null spec.
                var e = effects.FirstOrDefault(x => Regex.IsMatch(row.name, x.row));
                if (e.spec == null) { failures.Add(row.name + ": no effect in the table"); continue; }
                // A skill with no item entry gets one made here, of type "Skill".
                var item = items.Get_Item_Data(row.name) ?? new Item_Data_Base { name = row.name, tag = row.tag, type = "Skill" };
                try
                {
                    // The first Get_Skill gains the skill and the second levels it; rows with
                    // Lv_Max 1 run once.
                    for (int lv = 1; lv <= Math.Min(2, row.Lv_Max); lv++)
                    {
                        var spec = (e.spec.Split('|').ElementAtOrDefault(lv - 1) ?? e.spec).TrimStart('%');
                        // A fresh live plant of the row's tag, still until an act wakes it (or the player); zombies next to it.
                        foreach (var c in new[] { live, zombie, zombie2 }) if (c && c != player) UnityEngine.Object.DestroyImmediate(c.gameObject);
                        live = spawn.Get_Spawn_Data(row.tag) != null ? spawn.Get_Prefab_Clone(row.tag).GetComponent<Character_Base>() : player;
                        if (live != player) live.transform.position = new Vector3(40, 0, 40);
                        (zombie, zombie2) = (Dummy(live.transform.position + Vector3.right), Dummy(live.transform.position + Vector3.right * 1.6f));
                        Stand_In.Run_Frames(2);
                        // The plant stays idle so nothing changes before the act runs.
                        if (live != player) live.input_Cur.enabled = live.Weapon.enabled = false;

                        var before = Snap(row.tag, live, zombie);
                        items.Get_Skill(item);
                        skill = skills.Get_Skill_Use(row.name);
                        if (skill == null) { failures.Add(row.name + ": not gained"); break; }
                        var data = row.value_List[lv - 1];
                        // Level, value and cd must all equal that level's row entry.
                        if (skill.Lv_Cur != lv || skill.Data.Data_Final.value != data.value || skill.Data.Data_Final.cd != data.cd)
                            failures.Add($"{row.name}: level {lv} not loaded");
                        Stand_In.Run_Seconds(0.5f); // auras tick
                        float act = 0;
                        if (spec.Contains("act"))
                        {
                            if (e.spec.StartsWith("%")) Force(100);
                            act = e.act();
                            skill.Data.Del_Data_Modify("测");
                        }
                        var after = Snap(row.tag, live, zombie);
                        (before["act"], after["act"]) = (0, act);
                        foreach (var t in spec.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                            if (!after.TryGetValue(t[..^1], out var a) || (t[^1] == '+' ? a <= before[t[..^1]] : a >= before[t[..^1]]))
                                failures.Add($"{row.name} Lv{lv}: {t[..^1]} {before.GetValueOrDefault(t[..^1])} → {a}, expected {t[^1]}");
                        // Active skills get 8 s to end before the next level or row.
                        if (!row.passive) Stand_In.Run_Seconds(8); // the ride or the dance ends
                    }
                }
                catch (Exception ex) { failures.Add(row.name + ": " + ex.GetType().Name + " " + ex.Message + string.Join(" ", ex.StackTrace.Split("\n").Take(2))); }
                // Exceptions in coroutines and events are logged by the engine, not thrown.
                failures.AddRange(log.Where(l => l.Contains("[Exception]")).Select(l => row.name + ": " + string.Join(" ", l.Split('\n').Take(3))));
                log.Clear();
            }
            // Every skill component on the manager has its row (DEL skills are left out of the table).
            failures.AddRange(skills.GetComponents<Skill_Base>().Select(k => k.SkillName).Where(n => !n.StartsWith("DEL") && skills.List_Skill_Data.All(r => r.name != n)).Select(n => n + ": no row"));
            // A single assert reports every row's failure together.
            Assert.True(failures.Count == 0, string.Join("\n", failures));
        }
        finally
        {
            // Restores console logging and the game's statics, so later tests in the collection
            // start clean.
            Stand_In.Log_Sink = Console.Out.WriteLine;
            Stand_In.Reset();
            Run_Tests.Reset_Game_Statics();
        }
    }
    #endregion
}
