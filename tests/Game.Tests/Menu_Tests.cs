// J13 leaderboard, J14 pause, J15 settings, J16 achievements, J17 audio, J22 debug panel; the rank and
// achievement rules they rest on.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Audio;
using Game.Save;
using Game.UI.Panel;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

[Collection("Engine")]
public class Menu_Tests
{
    /// <summary>
    /// Runs the game host with one command per line. A new data folder is made unless one is
    /// passed, so a second call on the same folder starts from the first run's saves. Each run must
    /// exit with code 0 and print no [Exception].
    /// </summary>
    static (string data, string output) Host(string commands, string data = null)
    {
        data ??= Boot_Tests.New_Data_Folder();
        var (code, output) = Boot_Tests.Run_Host(data, commands);
        Assert.Equal(0, code);
        Assert.DoesNotContain("[Exception]", output);
        return (data, output);
    }

    /// <summary>
    /// Save files sit under SAVE as the name plus ".Dat".
    /// </summary>
    static string Save_File(string data, string name) => File.ReadAllText(Path.Combine(data, "SAVE", name + ".Dat"));

    [Fact]
    public void Lost_runs_saved_from_the_over_panel_are_listed_by_score_and_clear_empties_them()
    {
        try
        {
            var chars = Run_Tests.Run();
            // Scores 0 and then 10 are each added twice, so the second run totals 20. Each run
            // ends with the player's death and 4.5 s for the over panel, then saves to the rank.
            foreach (var score in new[] { 0, 10 }) // the better run is saved last
            {
                GameManager.Add_Game_Score(score);
                GameManager.Add_Game_Score(score);
                if (score > 0) Assert.Contains("Score_Text: \"20\"", Stand_In.Show()); // the HUD shows the total
                chars.Player.Take_Dead(null, Game.Health.Attack_Type.zombie);
                Stand_In.Run_Seconds(4.5f);
                Assert.True(Stand_In.Click("Btn_Save_Rank") && Stand_In.Click("Button_Save"));
                Assert.DoesNotContain("[UI_Panel_Rank_Save]", Stand_In.Show());
                // Only the first run restarts, and it waits, with a limit of 20, for a live player
                // with equipment.
                if (score == 0) Assert.True(Stand_In.Click("Btn_ReStart") && Stand_In.Run_Until(() => !chars.player_dead && chars.Player_Equip != null, 20));
            }
            Assert.True(Stand_In.Click("Btn_Main"));
            Stand_In.Run_Seconds(4);
            Assert.True(Stand_In.Click("Btn_Rank"));
            var show = Stand_In.Show();
            // The rank lists 20 before 0, although the 20 run was saved last.
            Assert.Matches("1. 分数 20 .*\\n.*2. 分数 0 ", show);
            Assert.True(Stand_In.Click("Button_Clear"));
            Assert.DoesNotContain("分数", Stand_In.Show());
            Assert.Empty(Rank_Data.Load());
        }
        finally { Stand_In.Reset(); Run_Tests.Reset_Game_Statics(); }
    }

    [Fact]
    public void Settings_apply_and_the_rebound_key_and_volumes_come_back_at_the_next_start()
    {
        var (data, output) = Host("wait 1\nclick Btn_Setting\nclick Rebind_Right\npress x\nslide Slider_BGM 0.3\nslide Slider_FPS 60\npick Dropdown_Pixel 0\nshow\nquit\n");
        Assert.Contains("Text Key: \"X [Keyboard]\"", output);
        Assert.Contains("Text Value: \"60\"", output);
        Assert.Contains("Dropdown Dropdown_Pixel = 0 \"1280:720\"", output);
        var settings = Save_File(data, "Settings");
        Assert.Contains("\"Audio_Volume_BGM\": 0.3", settings);
        Assert.Contains("\"FPS_Cur\": 60", settings);
        Assert.Matches("\"Device_Resolution_Cur\": \\{\\s*\"x\": 1280,\\s*\"y\": 720", settings);

        // A second start on the same folder must load the saved key, volume, rate and resolution.
        var (_, again) = Host("wait 1\nclick Btn_Setting\nshow\nquit\n", data);
        Assert.Contains("Text Key: \"X [Keyboard]\"", again);
        Assert.Contains("Slider Slider_BGM = 0.3", again);
        Assert.Contains("Slider Slider_FPS = 60", again); // the saved rate, not clamped to the slider's own range
        Assert.Contains("Dropdown Dropdown_Pixel = 0 \"1280:720\"", again);
        Directory.Delete(data, true);
    }

    /// <summary>
    /// Cuts one show output down to its World: block, ending at the first blank line, so world
    /// states can be compared between shows.
    /// </summary>
    static string World(string show) => show.Substring(show.IndexOf("World:")).Split("\n\n")[0];

    [Fact]
    public void Pause_stops_time_close_resumes_settings_open_and_restart_asks_first()
    {
        var (data, output) = Host("wait 1\nclick Btn_Start\nwait 6\nclick Btn_Pause\nshow\nwait 2\nshow\nclick Btn_Setting\nshow\n" +
            "click Btn_Close\npress escape\nwait 1\nshow\nclick Test_Skip\nwait 1.5\nclick Btn_Pause\nclick Btn_ReStart\nshow\nclick Btn_Cancel\nwait 2\nshow\n" +
            "click Btn_ReStart\nclick Btn_OK\nwait 6\nclick Test_Skip\nwait 6\nshow\nquit\n");
        // shows[0] is the text before the first UI:, so the first show is shows[1]. Each part also
        // holds everything printed until the next show, which is why the OK click's output lands
        // in shows[6].
        var shows = output.Split("UI:");
        Assert.Contains("[UI_Panel_Pause]", shows[1]);
        Assert.Contains("僵尸_", World(shows[1]));
        Assert.Equal(World(shows[1]), World(shows[2]));      // nothing moves while paused
        Assert.Contains("[UI_Panel_Setting]", shows[3]);
        Assert.DoesNotContain("[UI_Panel_Pause]", shows[4]); // Escape closes the pause panel as 继续 does
        Assert.NotEqual(World(shows[2]), World(shows[4]));   // running again
        Assert.Contains("Text Tip_Text: \"重新开始\"", shows[5]);
        Assert.Contains("[UI_Panel_Pause]", shows[6]);       // cancelled: still paused
        Assert.Equal(World(shows[5]), World(shows[6]));
        Assert.DoesNotContain("GAME_ORDER_NEW", shows[5]);
        Assert.Contains("GAME_ORDER_NEW", shows[6]);             // after OK
        Assert.Contains("[UI_Panel_Grow]", shows[7]);            // a restart in a wave end leaves the next wave end whole
        Directory.Delete(data, true);
    }

    [Fact]
    public void Achievement_progress_loads_a_kill_unlocks_it_and_the_panel_shows_the_state()
    {
        var data = Boot_Tests.New_Data_Folder();
        Directory.CreateDirectory(Path.Combine(data, "SAVE"));
        File.WriteAllText(Path.Combine(data, "SAVE", "Achievement.Dat"), "{\"acm_list\":[{\"name\":\"宇宙CQC大师\",\"need_Count\":1}]}");
        Host("wait 1\nclick Btn_Start\nwait 15\nquit\n", data);
        var (_, output) = Host("wait 1\nclick Btn_Achievement\nshow\nquit\n", data);

        // The pre-written progress needs 1 kill; after the 15 s run, the saved entry is at 0 and
        // marked as got.
        Assert.Matches("\"宇宙CQC大师\",[^}]*\"need_Count\": 0,\\s*\"Is_Get\": true", Save_File(data, "Achievement"));
        // The got one shows no lock mask, the others do.
        Assert.Contains("Text Name: \"宇宙CQC大师\"\n      Text Desc: \"近战击杀100只僵尸\"\n      Text Name:", output);
        Assert.Contains("Text Desc: \"远程击杀100只僵尸\"\n      Text Text: \"未解锁\"", output);
        Directory.Delete(data, true);
    }

    [Fact]
    public void Debug_panel_sets_the_speed_skips_the_wave_and_shows_stats_and_zombies()
    {
        var (data, output) = Host("wait 1\nclick Btn_Start\nwait 6\nshow\nslide Test_control 0.5\nclick Test_Skip\nwait 3\nshow\nquit\n");
        var shows = output.Split("UI:");
        // After 6 s of play, the zombie count must be at least 1.
        Assert.Matches("Text Enemy_Count_Text: \"僵尸数:[1-9]", shows[1]);
        Assert.Contains("Text Info_Text: \"最大生命值200", shows[1]);
        Assert.Contains("第1波", shows[1]);
        // Slider 0.5 is expected to show a game speed of 2.5, while the frame rate stays at 50
        // frames a second.
        Assert.Contains("Text Speed_Text: \"游戏速度X 2.5\"", shows[2]);
        Assert.Contains("Text Frame_Text: \"帧率:50.00\"", shows[2]); // frames of real time, whatever the speed
        Assert.Contains("第2波", shows[2]);
        Directory.Delete(data, true);
    }

    [Fact]
    public void Audio_plays_the_BGM_list_with_fades_and_SFX_on_pooled_sources_at_the_set_volume()
    {
        // The boot prefab's audio node (global data table and mixer), started as GameManager starts it.
        var go = Object.Instantiate(Resources.Load<GameObject>("Prefabs/GameManager").transform.Find("Audio_Mgr").gameObject);
        var mgr = go.GetComponent<Audio_Mgr>();
        mgr.Init();
        // The first AudioSource is the BGM source; the ones after it form the sound-effect pool
        // checked with Skip(1).
        var bgm = go.GetComponentsInChildren<AudioSource>()[0];
        Stand_In.Run_Seconds(0.3f);
        Assert.True(bgm.volume < 1);                      // fading out before the first clip
        Stand_In.Run_Seconds(0.5f);
        Assert.True(bgm.volume is > 0 and < 1 && bgm.isPlaying); // the next clip plays as it fades in
        Stand_In.Run_Seconds(0.3f);
        Assert.True(bgm.isPlaying);
        Assert.StartsWith("BGM_", bgm.clip.name);
        var heard = new HashSet<string>();
        // Three next-track calls, one second apart, hear both clips of the list.
        for (int i = 0; i < 3; i++) { mgr.Play_Audio_BGM(); Stand_In.Run_Seconds(1); heard.Add(bgm.clip.name); }
        Assert.Equal(new HashSet<string> { "BGM_Day", "BGM_Night" }, heard); // the list reaches its last clip
        var clips = mgr.Audio_Global_Player.Get_Audio_Data("BGM").clips;
        // The first clip is played and then the mode is set to Single_Loop; after 2.8 s the same
        // clip still plays.
        mgr.Play_Audio_BGM(clips[0]); mgr.Play_Audio_BGM(E_Audio_BGM_Play_Mode.Single_Loop); // loops the first clip
        Stand_In.Run_Seconds(2.8f);
        Assert.True(bgm.clip == clips[0] && bgm.isPlaying);
        for (int i = 0; i < 6; i++) { mgr.Audio_Global_Player.Play_Audio("BGM", out AudioClip c); Stand_In.Run_Seconds(0.6f); Assert.Equal(c, bgm.clip); } // the clip handed back is the one played
        // BGM is toggled off before the next-track call and stays silent, then toggled back on and
        // playing.
        mgr.Audio_Active_BGM(); Stand_In.Run_Seconds(1.2f);
        mgr.Play_Audio_BGM(); Stand_In.Run_Seconds(1);
        Assert.False(bgm.enabled || bgm.isPlaying);       // the next track keeps BGM toggled off
        mgr.Audio_Active_BGM(); Stand_In.Run_Seconds(0.1f);
        Assert.True(bgm.isPlaying);
        var local = new GameObject("T_Local").AddComponent<Audio_Player>();
        Assert.NotNull(local.Get_Audio_Data("Get_Card"));   // an empty local list falls back to the global one
        Object.DestroyImmediate(local.gameObject);

        mgr.Play_Audio("Get_Card");
        Assert.Single(go.GetComponentsInChildren<AudioSource>().Skip(1), s => s.isPlaying);

        mgr.Set_Audio_Volume_BGM(0.5f);
        mgr.Audio_Mixer.GetFloat("BGM", out float db);
        // Volume 0.5 is stored in the settings and appears as −30 dB on the mixer's BGM parameter.
        Assert.Equal((0.5f, -30f), (Game.Settings.data.Audio_Volume_BGM, db));
        // The settings are static, so they are replaced to keep the 0.5 volume from reaching other
        // tests.
        Game.Settings.data = new Game.Setting_Data();
        Object.DestroyImmediate(go);
    }

    [Fact]
    public void Achievement_counts_down_unlocks_at_zero_and_saves_the_progress()
    {
        var rows = new List<ACM_Data> { new ACM_Data { name = "T_计数", need_Count = 3 }, new ACM_Data { name = "T_直接", need_Count = 1 } };
        // The manager works on these same ACM_Data objects, so the counts can be read from rows
        // directly.
        Save_Manager.Instance.acm_save_data = new ACM_Save_Data { acm_list = rows };
        var acm = new GameObject("T_ACM").AddComponent<Achievement_Manager>();
        acm.Init_achievement();

        acm.Add_Achievement("T_计数", 2);
        Assert.Equal((1, false), (rows[0].need_Count, rows[0].Is_Get));
        // 3 − 2 leaves 1. Adding 5 more stops at 0 rather than going to −4, and that unlocks the
        // entry.
        acm.Add_Achievement("T_计数", 5);
        acm.Get_Achievement("T_直接");
        Assert.Equal((0, true, true), (rows[0].need_Count, rows[0].Is_Get, rows[1].Is_Get));

        var saved = new ACM_Save_Data();
        // Reading the file back shows the progress was saved as well as held in memory.
        Save_Module.Try_Load(Save_Manager.file_Name, ref saved);
        Assert.True(saved.acm_list.All(a => a.Is_Get));
        Object.DestroyImmediate(acm.gameObject);
    }
}
