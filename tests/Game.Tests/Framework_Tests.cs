// Rules of the framework part: event bus, ranges, data lists, save files, settings, singletons, timers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Game;
using Game.Save;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static Boot_Tests;

[Collection("Engine")]
public class Framework_Tests
{
    #region Event_Module
    [Fact]
    public void Event_bus_delivers_args_and_ignores_unknown_names()
    {
        int got = 0;
        UnityAction<int> on = v => got = v;
        Event_Module.Add("T_Bus_Int", on);
        Event_Module.Cal("T_Bus_Int", 5);
        // Raising unknown names, with or without an argument, must not throw.
        Event_Module.Cal("T_Bus_Unknown");
        Event_Module.Cal("T_Bus_Unknown", 1);
        Event_Module.Del("T_Bus_Int", on);
        Event_Module.Cal("T_Bus_Int", 9);
        // After Del, the 9 is not delivered, so got keeps 5.
        Assert.Equal(5, got);
    }

    [Fact]
    public void Event_bus_add_raises_Event_Add()
    {
        int count = 0;
        UnityAction on = () => count++;
        Event_Module.Add(E_Event_Name.Event_Add.ToString(), on);
        // The counter is reset after subscribing, because adding this listener may itself raise
        // Event_Add; only the later Add of T_Bus_Watched is counted.
        count = 0;
        Event_Module.Add("T_Bus_Watched", () => { });
        Event_Module.Del(E_Event_Name.Event_Add.ToString(), on);
        Assert.Equal(1, count);
    }
    #endregion

    [Fact]
    public void FloatRange_clamps_resets_and_scales()
    {
        var a = new FloatRange(5, 3); a.Clamp();
        var b = new FloatRange(-2, 4); b.Clamp();
        var c = new FloatRange(1, 8); c.Reset();
        // Clamp on (5, 3) pulls min down to max, giving (3, 3), and on (−2, 4) raises min to 0.
        // Reset sets min to max, 8.
        Assert.Equal((3f, 3f), (a.min, a.max));
        Assert.Equal((0f, 4f), (b.min, b.max));
        Assert.Equal(8f, c.min);
        Assert.Equal(0.5f, new FloatRange(2, 4).Per_Cur);
        // Lerp(0.5) on (2, 6) is 2 + 0.5 × (6 − 2) = 4.
        Assert.Equal(4f, new FloatRange(2, 6).Lerp(0.5f));
    }

    [Fact]
    public void Game_Data_List_adds_missing_names_keeps_the_first_and_clamps_indexes()
    {
        var list = new Game_Data_List<int> { value = new List<Game_Data<int>>() };
        // Get with a default adds "a" = 7 when the name is missing. The later Add appends a second
        // "a" = 9, but lookup by name returns the first, 7.
        Assert.Equal(7, list.Get("a", 7));
        list.Add("a", 9);
        Assert.True(list.TryGet("a", out int first));
        Assert.Equal(7, first);
        // With two entries, index 5 is clamped to the last one, 9.
        Assert.Equal(9, list.Get(5));
        list.Del("a");
        // Del removes the first "a", so the name now finds the 9 entry.
        Assert.Equal(9, list.Get("a"));
        Assert.False(list.TryGet("b", out _));
    }

    class Save_Probe { public int count; public List<string> names = new List<string>(); }

    [Fact]
    public void Save_Module_writes_a_header_line_and_reads_the_json_back()
    {
        Save_Module.Save("T_Save_Probe", new Save_Probe { count = 3, names = { "豌豆" } }, "TEST");
        // The first line of the file is a header carrying the saver name, and the JSON follows it.
        Assert.Equal("//SAVER_NAME_[TEST]", File.ReadAllLines(Save_Module.File_Path("T_Save_Probe"))[0]);

        var read = new Save_Probe();
        Assert.True(Save_Module.Try_Load("T_Save_Probe", ref read));
        Assert.Equal((3, "豌豆"), (read.count, read.names[0]));

        var kept = new Save_Probe { count = 1 };
        Assert.False(Save_Module.Try_Load("T_Save_Missing", ref kept));
        // A missing file returns false and leaves the ref argument as it was.
        Assert.Equal(1, kept.count);
    }

    class Single_Probe : Singleton_Mono<Single_Probe>
    {
        public int awoken;
        protected override void On_Awake() => awoken++;
    }
    class Broken_Probe : Singleton_Mono<Broken_Probe>
    {
        protected override void On_Awake() => throw new InvalidOperationException("T_Broken");
    }

    [Fact]
    public void Singleton_Mono_keeps_the_first_and_destroys_duplicates()
    {
        var first = new GameObject("T_Single_A").AddComponent<Single_Probe>();
        var second = new GameObject("T_Single_B").AddComponent<Single_Probe>();
        first.Init();
        second.Init();
        Stand_In.Run_Frames(1);
        Assert.Same(first, Single_Probe.Singleton);
        // Unity's == reports the destroyed duplicate as null, while its C# object can still be
        // read, so awoken shows 0.
        Assert.True(second == null);
        Assert.Equal((1, 0), (first.awoken, second.awoken));

        UnityEngine.Object.Destroy(first.gameObject);
        Stand_In.Run_Frames(1);
        // Destroying the singleton's object clears IsInitialized after a frame.
        Assert.False(Single_Probe.IsInitialized);

        var broken = new GameObject("T_Single_C").AddComponent<Broken_Probe>();
        Assert.Throws<InvalidOperationException>(() => broken.Init()); // reported, and not kept half set up
        Assert.False(Broken_Probe.IsInitialized);
        UnityEngine.Object.Destroy(broken.gameObject);
    }

    [Fact]
    public void Event_Timer_loops_repeat_and_one_shots_fire_once_until_rearmed()
    {
        int loops = 0, shots = 0;
        var loop = new UnityEvent(); loop.AddListener(() => loops++);
        var shot = new UnityEvent(); shot.AddListener(() => shots++);
        var go = new GameObject("T_Timer");
        go.SetActive(false);
        var timer = go.AddComponent<Event_Timer>();
        Set(timer, "timeLoop_Event_List", new List<Timer_Loop> { new Timer_Loop(new FloatRange(0, 0.1f), loop) });
        Set(timer, "time_Event_List", new List<Timer_Base> { new Timer_Base(new FloatRange(0, 0.1f), shot) });
        go.SetActive(true);

        Stand_In.Run_Seconds(0.5f);
        // Each loop waits up to 0.1 s, so 0.5 s allows about 5 runs; the range allows for frame
        // timing.
        Assert.InRange(loops, 4, 6);
        Assert.Equal(1, shots);

        timer.Reset_TimeEvent_List();
        Stand_In.Run_Seconds(0.2f);
        // The one-shot fires once until Reset_TimeEvent_List rearms it, and then fires again
        // within 0.2 s.
        Assert.Equal(2, shots);
        UnityEngine.Object.Destroy(go);
    }
}
