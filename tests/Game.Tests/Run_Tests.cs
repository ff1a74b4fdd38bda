// J2 new run, J3 move, J4 combat (host); J4 level-ups, J11 lose, J12 win, J18 camera, J19 day/night (in-process,
// on a run started from the GameManager prefab).
using Type = System.Type;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Cinemachine;
using Game.Character;
using Game.Equip;
using Game.Health;
using Game.Light;
using Game.Spawn;
using UnityEngine;
using Xunit;

/// <summary>
/// The "Engine" collection makes xUnit run these tests one after another with Plant_Rule_Tests,
/// since both boot the game in this process and share its static state.
/// </summary>
[Collection("Engine")]
public class Run_Tests
{
    /// <summary>
    /// The host script used by the Boot_Tests.Play tests: 2 s to reach the title, the start click,
    /// then 4 s for the run to set up before the test's own commands.
    /// </summary>
    const string Start = "wait 2\nclick Btn_Start\nwait 4\n";

    /// <summary>
    /// Takes the last player entry in a show dump, so if the player is listed more than once, the
    /// latest position wins. For example, "玩家(Clone) (3.5, 0.2, 0.5)" gives (3.5, 0.2, 0.5), and
    /// the pattern also accepts negative coordinates.
    /// </summary>
    static Vector3 Player_Pos(string show)
    {
        var m = Regex.Matches(show, @"玩家\(Clone\) \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)").Last();
        return new Vector3(float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value), float.Parse(m.Groups[3].Value));
    }

    [Fact]
    public void New_run_puts_the_player_at_the_map_centre_with_melee_and_shows_the_HUD()
    {
        var output = Boot_Tests.Play(Start + "show\n");
        Assert.Contains("GAME_ORDER_START", output);
        Assert.Contains("set_al_2", output); // the map was generated and its nav mesh built
        Assert.Contains("玩家(Clone) (0.5, 0.2, 0.5)", output);
        Assert.Contains("Equip_装备_武器_近战_0 (0.5, 0.2, 0.5)", output);
        Assert.Contains("[UI_Panel_Control]", output);
        Assert.Contains("Text Sun_Text: \"", output);
        Assert.Contains("Text Brain_Text: \"0\"", output);
        // Only the wave number is fixed; the kill counts may be any digits.
        Assert.Matches("Kill_Count_Text: \"第1波 \\d+/\\d+\"", output);
        // The title panel must be closed once the run has started.
        Assert.DoesNotContain("[UI_Panel_Main]", output);
    }

    [Fact]
    public void Move_keys_walk_the_player_and_the_dig_marker_follows()
    {
        var output = Boot_Tests.Play(Start + "key d down\nwait 1\nkey d up\nwait 0.2\nshow\nkey w down\nwait 0.5\nkey w up\nwait 0.2\nshow\n");
        // Splitting on "UI:" leaves the output before the first show in shows[0], so shows[1] and
        // shows[2] are the two dumps.
        var shows = output.Split("UI:");
        Vector3 a = Player_Pos(shows[1]), b = Player_Pos(shows[2]);
        // Starting from x 0.5, one second at 3 units gives about 3.5; the range allows for the
        // key's start and stop timing.
        Assert.InRange(a.x, 2.5f, 4f);        // 3 units a second to the right
        Assert.InRange(b.z - a.z, 1f, 2f);    // then up
        // Walking keeps the player at the ground height of 0.2, to 3 decimals.
        Assert.Equal(0.2f, b.y, 3);
        // The marker sits at the centre of the tile under the player: x 3.7 gives floor 3 + 0.5,
        // so "Dig (3.5". Invariant culture keeps the dot that the dump uses.
        Assert.Contains("Dig (" + (Mathf.Floor(b.x) + 0.5f).ToString(System.Globalization.CultureInfo.InvariantCulture), shows[2]);
    }

    [Fact]
    public void Melee_kills_zombies_in_reach_and_the_mode_button_switches_to_the_gun()
    {
        // 15 s lets zombies walk into melee reach; 8 s after the mode click lets the gun fire.
        var output = Boot_Tests.Play(Start + "wait 15\nshow\nclick Weapon_Mode_Btn\nwait 8\nshow\n");
        var shows = output.Split("UI:");
        Assert.Matches("Score_Text: \"[1-9]\\d*\"", shows[1]); // zombies killed by the melee swings
        Assert.Contains("Equip_装备_武器_近战_0", shows[1]);
        Assert.Contains("Equip_装备_武器_远程_0", shows[2]);
        Assert.DoesNotContain("Equip_装备_武器_近战_0", shows[2]);
        Assert.Contains("SPAWN_POOL_GET_[Bullet_Player]_BUT_CREAT", output); // the gun fired
    }

    #region In-process

    /// <summary>The game's static state (event bus, static singletons, panel and pool registries) as at a
    /// fresh start, so a second boot in this process does not meet the first one's handlers.</summary>
    internal static void Reset_Game_Statics()
    {
        // For each type in the game assembly whose direct base is a closed Singleton_Static<T>,
        // nulls that base's private static "instance". Each closed generic has its own static
        // field, so every T needs its own reset. Types that derive from Singleton_Static<T>
        // through an extra base class are not matched.
        foreach (var t in typeof(GameManager).Assembly.GetTypes())
            if (t.BaseType is { IsGenericType: true } b && b.GetGenericTypeDefinition() == typeof(Singleton_Static<>))
                b.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // Reads a static field by name and invokes its Clear through reflection. A missing or null
        // field ends in a NullReferenceException rather than being skipped.
        void Clear(Type t, string field)
        {
            var value = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).GetValue(null);
            value.GetType().GetMethod("Clear").Invoke(value, null);
        }
        // Dropping the event handlers stops objects from the previous boot from answering this
        // boot's events.
        Clear(typeof(Event_Module), "event_Dic");
        Clear(typeof(Game.UI.UI_Module), "panel_Dic");
        Clear(typeof(Game.UI.UI_Module), "panel_List");
        Clear(typeof(Spawn_Module), "Pool_Group_Dic");
        Clear(typeof(Spawn_Module), "pool_Group_List");
        Clear(typeof(Game.Save.Save_Module), "save_List");
        Clear(typeof(GameManager), "game_Time_Pause_List");
    }

    /// <summary>
    /// Starts a fresh in-process run: statics reset, a new data folder so no earlier save is
    /// loaded, and Random seeded with 1 so spawns repeat between runs. It then opens the
    /// GameManager prefab, clicks start after 2 s at the title, and waits until both the player and
    /// its equipment exist.
    /// </summary>
    internal static Character_Mgr Run()
    {
        Stand_In.Reset();
        Reset_Game_Statics();
        Application.persistentDataPath = Boot_Tests.New_Data_Folder();
        UnityEngine.Random.InitState(1);
        Object.Instantiate(Resources.Load<GameObject>("Prefabs/GameManager"));
        Stand_In.Run_Seconds(2);
        Assert.True(Stand_In.Click("Btn_Start"));
        var chars = Singleton_Mono<Character_Mgr>.Singleton;
        // Fails the test if the player or its equipment has not appeared within the limit of 20.
        Assert.True(Stand_In.Run_Until(() => chars.Player != null && chars.Player_Equip != null, 20));
        // Extra time after the player appears, before callers start acting on the run.
        Stand_In.Run_Seconds(1.5f);
        return chars;
    }

    /// <summary>Spawning stopped, no zombies left.</summary>
    internal static void Quiet(Character_Mgr chars)
    {
        // A spawn time scale of 0 stops new zombies from spawning.
        Singleton_Mono<Spawn_Mgr>.Singleton.Set_Spawn_Time_Scale(0);
        // The groups are flattened into a list first, so killing a zombie does not change the
        // sequence being walked.
        if (chars.Get_All_Zombie(out var zombies)) foreach (var z in zombies.SelectMany(g => g).ToList()) z.Take_Dead(null, Attack_Type.system);
        // Two frames let the deaths be processed before the caller goes on.
        Stand_In.Run_Frames(2);
    }

    /// <summary>
    /// Builds a target zombie. The object stays inactive until every component and its data are
    /// set, so Character_Base wakes already holding an Enemy team and 1000 health. That much health
    /// lets hits be measured without killing it.
    /// </summary>
    static Character_Base Dummy(Vector3 pos)
    {
        var go = new GameObject("僵尸_靶子") { layer = 6 };
        go.SetActive(false);
        go.transform.position = pos;
        go.AddComponent<SphereCollider>().radius = 0.5f;
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<Health_Base>();
        go.AddComponent<Character_Base>().data.normal = new Character_Data_Base { name = "僵尸_靶子", team = E_Team.Enemy, health = 1000 };
        go.SetActive(true);
        return go.GetComponent<Character_Base>();
    }

    [Fact]
    public void Swings_knock_back_bullets_hit_rush_faces_and_level_ups_change_the_weapon()
    {
        try
        {
            var chars = Run();
            Singleton_Mono<Wave_Mgr>.Singleton.Time_Rate = 0;
            Quiet(chars);
            var player = chars.Player;
            var p = player.transform.position;

            // Melee: the Atk clip's event reaches the weapon; the target is hurt and pushed away.
            var target = Dummy(p + new Vector3(1.2f, -0.2f, 0));
            // One second is enough for the automatic swings to reach a dummy 1.2 units to the
            // right.
            Stand_In.Run_Seconds(1);
            // At most 985 means at least one hit of 15 landed.
            Assert.True(target.Health.Get_Health_Cur() <= 985);
            // The dummy started at +1.2 and must now be past +1.3, so it was pushed away.
            Assert.True(target.transform.position.x > p.x + 1.3f);
            Object.DestroyImmediate(target.gameObject);
            // A walking zombie is pushed too, and the swing leaves the player close to it unhurt.
            var walker = Singleton_Mono<Spawn_Mgr>.Singleton.Get("僵尸_普通", null).GetComponent<Character_Base>();
            // The offset of -0.2 in y puts the zombie on the ground under a player standing at
            // 0.2.
            walker.transform.position = p + new Vector3(1.6f, -0.2f, 0);
            walker.gameObject.SetActive(true);
            Assert.True(Stand_In.Run_Until(() => walker.Health.Get_Health_Cur() < walker.Health.Get_Health_Max(), 3));
            // The x at the first hit, used to measure the knock-back that follows.
            float hit = walker.transform.position.x;
            Stand_In.Run_Seconds(0.25f);
            // Within 0.25 s of the hit, the zombie must have moved more than 0.15 away.
            Assert.True(walker.transform.position.x > hit + 0.15f);
            Assert.True(Stand_In.Run_Until(() => walker.Health.Get_Health_Cur() <= 0, 5));
            Assert.True(player.Health.Get_Health_Cur() > player.Health.Get_Health_Max() - 15); // bites of 5, no swing of 15
            // A zombie that keeps its range stops in front of the player on the ground plane.
            var z = Singleton_Mono<Spawn_Mgr>.Singleton.Get("僵尸_普通", null).GetComponent<Character_Base>();
            // With "fllow" set to false on its AI input, the zombie keeps its range instead of
            // closing in.
            Boot_Tests.Set(z.input_AI, "fllow", false);
            var q = player.transform.position;
            // The offset (3, 4) puts the zombie 5 units away on the ground plane.
            z.transform.position = q + new Vector3(3, -0.2f, 4);
            z.gameObject.SetActive(true);
            Stand_In.Run_Seconds(0.3f);
            // The agent's destination is read from its non-public "dest" field by reflection.
            var dest = (Vector3)typeof(UnityEngine.AI.NavMeshAgent).GetField("dest", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(z.GetComponent<UnityEngine.AI.NavMeshAgent>());
            // The stop point lies one unit from the player, toward the zombie: (3, 4) / 5 = (0.6,
            // 0.8).
            Assert.Equal((0.6, 0.8), (System.Math.Round(dest.x - q.x, 1), System.Math.Round(dest.z - q.z, 1)));
            // Its move_Dir points back toward the player: (-0.6, -0.8), with y standing for the
            // world z.
            Assert.Equal((-0.6, -0.8), (System.Math.Round(z.move_Dir.x, 1), System.Math.Round(z.move_Dir.y, 1))); // its walk on x and z
            z.Take_Dead(null, Attack_Type.system);
            // A swing whose target has just gone back to its pool strikes nothing, not what stands at the world zero.
            Assert.True(Stand_In.Run_Until(() => player.Weapon.Atk_Ready, 3));
            // The player goes 4 units left. The inactive dummy stands one unit to its right, and a
            // live dummy stands at the world zero.
            player.transform.position = p + new Vector3(-4, 0, 0);
            var gone = Dummy(p + new Vector3(-3, -0.2f, 0));
            gone.gameObject.SetActive(false);
            target = Dummy(Vector3.zero);
            Boot_Tests.Set(player.input_Cur, "target", gone);
            player.Atk();
            // The dummy at zero must keep all 1000 health.
            Assert.Equal(1000, target.Health.Get_Health_Cur(), 3);
            Object.DestroyImmediate(target.gameObject);
            Object.DestroyImmediate(gone.gameObject);
            player.transform.position = p;

            // Gun: bullets fly to a target out of melee reach.
            chars.Set_Player_Weapon_Type();
            Stand_In.Run_Frames(2);
            Assert.IsType<Weapon_Base_Shoot>(player.Weapon);
            // Four units to the left is outside melee reach, so only bullets can hurt this dummy.
            target = Dummy(p + new Vector3(-4f, -0.2f, 0));
            Stand_In.Run_Seconds(2);
            Assert.True(target.Health.Get_Health_Cur() <= 990);
            // A negative model_Flip means the player faces left.
            Assert.Equal(-1, player.model_Flip > 0 ? 1 : -1); // faces the target on its left
            Object.DestroyImmediate(target.gameObject);
            Stand_In.Run_Frames(2);

            // Movement weapon: rushes, faster, facing the way it goes.
            chars.Change_weapon(E_Equip_Type.武器_移动);
            Stand_In.Key("d", true);
            Stand_In.Run_Seconds(0.5f);
            Assert.Equal("Rush", player.State.State_Cur_Name);
            // While rushing, the final move speed must be 5.
            Assert.Equal(5, player.data.final.move_Speed, 3);
            Assert.Equal(1, player.model_Flip);
            Stand_In.Key("d", false);
            Stand_In.Run_Seconds(0.5f);

            // Level-ups: new row, stats and look.
            chars.Change_weapon(E_Equip_Type.武器_近战);
            // Level 2 must show in the object name, the sprite name, a damage of 25 and the
            // animator's atk_lv.
            chars.Set_Player_Weapon_Lv(E_Equip_Type.武器_近战, 2);
            var melee = chars.Get_Player_Weapon(E_Equip_Type.武器_近战);
            Assert.Equal("Equip_装备_武器_近战_2", melee.gameObject.name);
            Assert.EndsWith("近战_2", melee.GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(25, player.data.final.damage, 3);
            Assert.Equal(2, player.State.Animator.GetInteger("atk_lv"));
        }
        finally { Stand_In.Reset(); Reset_Game_Statics(); }
    }

    [Fact]
    public void Walking_onto_a_potion_heals_the_player()
    {
        try
        {
            var chars = Run();
            Quiet(chars);
            var health = chars.Player.Health;
            // The player is hurt by 100 first, so the heal has room to show.
            health.Hurt(100, Attack_Type.zombie);
            float hurt = health.Get_Health_Cur();
            var potion = Singleton_Mono<Spawn_Mgr>.Singleton.Get("道具_血药", null);
            potion.transform.position = chars.Player.transform.position;
            potion.SetActive(true);
            Stand_In.Run_Frames(3);
            // The potion must restore at least 30% of maximum health; the 1 allows for rounding.
            Assert.True(health.Get_Health_Cur() >= hurt + 0.3f * health.Get_Health_Max() - 1);
            // Unity's == treats a destroyed potion as null; a potion back in its pool is inactive
            // instead.
            Assert.True(potion == null || !potion.activeInHierarchy);
            // A second start while the player is still there puts a new player in its place.
            var old = chars.Player;
            // Raises the start event directly, while the current player is still alive.
            Event_Module.Cal(E_Event_Name.Game_Start.ToString());
            Assert.NotSame(old, chars.Player);
        }
        finally { Stand_In.Reset(); Reset_Game_Statics(); }
    }

    [Fact]
    public void Death_shows_the_over_panel_after_4_s_and_its_buttons_restart_or_go_to_the_title()
    {
        try
        {
            var chars = Run();
            var first = chars.Player;
            // Buys a plant unlock so that a card exists, which the restart must later remove.
            Assert.True(Stand_In.Click("Btn_Store") && Stand_In.Click("Item_Tab(Clone)#6") && Stand_In.Click("Btn_Close"));
            Assert.Contains("Skill_UI_Slot", Stand_In.Show()); // the unlocked plant's card
            // The gun and its level 1 are set so the restart's reset to melee 0 can be seen.
            chars.Set_Player_Weapon_Type();
            chars.Set_Player_Weapon_Lv(E_Equip_Type.武器_远程, 1);
            first.Take_Dead(null, Attack_Type.zombie);
            // After 3.5 s, still short of 4 s, the over panel must not be shown yet.
            Stand_In.Run_Seconds(3.5f);
            Assert.DoesNotContain("[UI_Panel_Over]", Stand_In.Show());
            Stand_In.Run_Seconds(1);
            var show = Stand_In.Show();
            Assert.Contains("[UI_Panel_Over]", show);
            Assert.Matches("Game_Time_Text: \"[\\d.]+S\"", show);
            Assert.Contains("Game_Score_Text: \"", show);
            // The first run's time, kept so it can be compared with the second run's.
            string time1 = Regex.Match(show, "Game_Time_Text: \"([\\d.]+)S\"").Groups[1].Value;

            Assert.True(Stand_In.Click("Btn_ReStart"));
            // Waits until the restart has made a player other than the dead one.
            Assert.True(Stand_In.Run_Until(() => chars.Player != null && chars.Player != first && chars.Player_Equip != null, 20));
            Stand_In.Run_Seconds(3);
            Assert.DoesNotContain("[UI_Panel_Over]", show = Stand_In.Show());
            Assert.DoesNotContain("Skill_UI_Slot", show); // the last run's cards are gone
            Assert.Equal((E_Equip_Type.武器_近战, 0, 0, 0), (chars.Player_Weapon_Type, chars.player_Weapon_Fight_Lv, chars.player_Weapon_Shoot_Lv, chars.player_Weapon_Move_Lv));
            chars.Player.Health.Hurt(50, Attack_Type.zombie);
            Stand_In.Run_Frames(2);
            // After the hurt of 50, the debug panel's health text must come from the new player.
            Assert.Contains("当前生命值150", Stand_In.Show()); // the debug panel follows the new run's player
            chars.Player.Take_Dead(null, Attack_Type.zombie);
            Stand_In.Run_Seconds(4.5f);
            show = Stand_In.Show();
            Assert.Contains("[UI_Panel_Over]", show);
            Assert.DoesNotContain("Game_Time_Text: \"" + time1 + "S\"", show); // this run's time, not the first
            // Both runs in this test were lost, so the count drops twice from 10 to 8.
            Assert.Equal(8, Save_Manager.Instance.acm_save_data.acm_list.Find(a => a.name == "菜就多练").need_Count); // 10, once a lost run

            Assert.True(Stand_In.Click("Btn_Main"));
            Stand_In.Run_Seconds(4);
            show = Stand_In.Show();
            Assert.Contains("[UI_Panel_Main]", show);
            Assert.DoesNotContain("[UI_Panel_Over]", show);
        }
        finally { Stand_In.Reset(); Reset_Game_Statics(); }
    }

    [Fact]
    public void Surviving_the_last_wave_fades_to_the_win_panel_whose_buttons_restart_or_go_to_the_title()
    {
        try
        {
            var chars = Run();
            var waves = Singleton_Mono<Wave_Mgr>.Singleton;
            // Both win buttons are tried in one boot, and each pass clears the field again first.
            foreach (var button in new[] { "Button_ReStart", "Button_Main" })
            {
                Quiet(chars);
                waves.Max_Cur = waves.wave_Cur = 2; // the second wave is being played and is the last
                // With no kills needed, the last wave counts as finished.
                waves.Kill_Count = 0;
                Stand_In.Run_Seconds(3.5f); // 2 s of wave-end clean-up, then a 1 s fade
                var show = Stand_In.Show();
                Assert.Contains("[UI_Panel_Win]", show);
                Assert.Contains("[UI_Fade]\n", show); // faded in fully behind the panel
                var player = chars.Player;
                Assert.True(Stand_In.Click(button));
                // Polls the dump until the win panel has closed, within the limit of 5.
                Assert.True(Stand_In.Run_Until(() => !Stand_In.Show().Contains("[UI_Panel_Win]"), 5));
                Stand_In.Run_Seconds(4);
                show = Stand_In.Show();
                if (button == "Button_ReStart")
                {
                    Assert.Contains("[UI_Panel_Control]", show);
                    Assert.NotEqual(player, chars.Player);
                }
                else Assert.Contains("[UI_Panel_Main]", show);
            }
        }
        finally { Stand_In.Reset(); Reset_Game_Statics(); }
    }

    [Fact]
    public void Camera_group_follows_the_new_player_and_shakes_on_request()
    {
        try
        {
            var chars = Run();
            // Single also checks that there is exactly one target group in the scene.
            var group = Object.FindObjectsOfType<CinemachineTargetGroup>().Single();
            Assert.Contains(group.m_Targets, t => t.target == chars.Player.transform);
            Assert.Equal(group.transform, Object.FindObjectsOfType<CinemachineFreeLook>().Single().Follow);
            var shake = Object.FindObjectsOfType<CinemachineImpulseSource>().Single();
            Singleton_Mono<Camera_Mgr>.Singleton.Set_Shake(Vector3.right);
            // The impulse source records each shake; one call must give one impulse with the
            // requested direction.
            Assert.Equal(1, shake.Impulse_Count);
            Assert.Equal(Vector3.right, shake.Impulse_Last);

            var p = chars.Player.transform; // two timed weights in 2 s end at the weight from before both
            // w is the weight before either timed change.
            float w = group.m_Targets[group.FindMember(p)].weight;
            Singleton_Mono<Camera_Mgr>.Singleton.Set_Target_Weight_Duration(p, 5);
            Stand_In.Run_Seconds(1);
            // This second call comes while the first is still running.
            Singleton_Mono<Camera_Mgr>.Singleton.Set_Target_Weight_Duration(p, 5);
            Stand_In.Run_Seconds(3);
            // After 4 s in all, both timed weights have ended, and the weight must equal w again.
            Assert.Equal(w, group.m_Targets[group.FindMember(p)].weight);
        }
        finally { Stand_In.Reset(); Reset_Game_Statics(); }
    }

    [Fact]
    public void Entering_a_scene_switches_the_lights_by_the_time_type_and_sets_the_skybox()
    {
        try
        {
            Run();
            // Lights are keyed by name, so this lookup throws if two lights share one.
            var lights = Object.FindObjectsOfType<Game_Time_Light>().ToDictionary(l => l.name, l => l.GetComponent<Light>().enabled);
            // Exactly one of the sun and moon lights must be on.
            Assert.NotEqual(lights["Sun_Light"], lights["Moon_Light"]);
            // The skybox must match whichever light is on.
            Assert.EndsWith(lights["Sun_Light"] ? "Skybox_Sun" : "Skybox_Moon", RenderSettings.skybox.name);
        }
        finally { Stand_In.Reset(); Reset_Game_Statics(); }
    }

    #endregion
}
