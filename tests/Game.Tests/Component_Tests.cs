// J23: the designers' scene components, each placed on an object built here, run for some frames.
// (Event_Timer's loops and one-shots are in Framework_Tests.)
using System.Collections.Generic;
using System.Reflection;
using Bitgem.VFX.StylisedWater;
using Game;
using Game.Anim;
using Game.Character;
using Game.Equip;
using Game.FSM;
using Game.Tool;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Boot_Tests;

[Collection("Engine")]
public class Component_Tests
{
    /// <summary>
    /// xUnit creates a new instance of the class for each test, so Stand_In.Reset runs before every
    /// test here.
    /// </summary>
    public Component_Tests() => Stand_In.Reset();

    /// <summary>
    /// SetActive runs before AddComponent, so with active false the component's start-up waits
    /// until the test activates the object. SetParent with false keeps local values, and the world
    /// position is set afterwards.
    /// </summary>
    static T Add<T>(string name, Vector3 pos = default, Transform parent = null, bool active = true) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(active);
        go.transform.SetParent(parent, false);
        go.transform.position = pos;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Lets a test counter go wherever a component takes a UnityEvent field.
    /// </summary>
    static UnityEvent Call(System.Action a) { var e = new UnityEvent(); e.AddListener(() => a()); return e; }

    [Fact]
    public void Timer_prefab_calls_its_wiring_and_Timer_Mgr_counts_down()
    {
        // The timer starts inactive, so its fields are set before it runs. Only the copy made by
        // Instantiate is activated and checked.
        var timer = Add<Event_Timer>("T_Timer", active: false);
        var hide = Add<Destroy_OBJ>("Child", default, timer.transform);
        // These calls are wired by method name on the original objects. The checks show them
        // acting on the copy: its child is hidden after one frame, and the copy is gone by 0.2 s,
        // past the 0–0.1 s range of the one-shot.
        var on_Start = new UnityEvent(); on_Start.Add_Persistent_Call(hide, "hide_Self", null);
        var die = new UnityEvent(); die.Add_Persistent_Call(timer, "DestroyThisGameObject", null);
        Set(timer, "onStart", on_Start);
        Set(timer, "time_Event_List", new List<Timer_Base> { new Timer_Base(new FloatRange(0, 0.1f), die) });
        Set(timer, "timeLoop_Event_List", new List<Timer_Loop>());
        var copy = Object.Instantiate(timer.gameObject);
        copy.SetActive(true);
        Stand_In.Run_Frames(1);
        Assert.False(copy.transform.GetChild(0).gameObject.activeSelf);
        Stand_In.Run_Seconds(0.2f);
        Assert.True(copy == null);

        int loops = 0, shots = 0;
        var mgr = Add<Event_Timer_Mgr>("T_Timer_Mgr");
        Set(mgr, "timeLoop_Event_List", new List<Timer_Loop> { new Timer_Loop(new FloatRange(0, 0.1f), Call(() => loops++)) });
        // The one-shot's range is fixed at exactly 0.1 s, so it fires once, while the 0–0.1 s loop
        // is expected to fire 5 times over 0.5 s.
        Set(mgr, "time_Event_List", new List<Timer_Base> { new Timer_Base(new FloatRange(0.1f, 0.1f), Call(() => shots++)) });
        Stand_In.Run_Seconds(0.5f);
        Assert.Equal((5, 1), (loops, shots));
    }

    [Fact]
    public void Event_Trigger_passes_the_tagged_body()
    {
        GameObject got = null, bumped = null;
        // A type of "Trigger" makes the box a trigger; the other spelling, "Collsion", leaves it
        // solid. With triggerDestory true, the pickup removes itself after a match, which the
        // later pickup == null check shows.
        Event_Trigger Trigger(float x, string type, string tag, UnityAction<GameObject> on)
        {
            var t = Add<Event_Trigger>("T_" + type, new Vector3(x, 0, 0));
            t.gameObject.AddComponent<BoxCollider>().isTrigger = type == "Trigger";
            Set(t, "type", type);
            Set(t, "triggerTag", tag);
            Set(t, "triggerDestory", true);
            (t.onTrigger = new UnityEvent<GameObject>()).AddListener(on);
            return t;
        }
        var pickup = Trigger(10, "Trigger", "Player", g => got = g);
        Trigger(-10, "Collsion", "Null", g => bumped = g);
        GameObject Body(string tag)
        {
            var b = Add<Rigidbody>("T_" + tag, new Vector3(10, 0, 0)).gameObject;
            b.tag = tag;
            b.AddComponent<SphereCollider>();
            return b;
        }
        // An Enemy-tagged body sits on the Player-tagged pickup at x = 10, so nothing is passed
        // and the pickup stays.
        var enemy = Body("Enemy");
        Stand_In.Run_Frames(2);
        Assert.True(got == null && pickup != null);
        // The enemy is moved onto the solid object at x = −10, and a Player body appears on the
        // pickup. The pickup reports the player and removes itself, and the solid object reports
        // the enemy although its tag is "Null".
        enemy.transform.position = new Vector3(-10, 0, 0);
        var player = Body("Player");
        Stand_In.Run_Frames(2);
        Assert.True(pickup == null);
        Assert.Equal((player, enemy), (got, bumped));
    }

    [Fact]
    public void Transform_Random_keeps_one_child_and_Rotation_turns()
    {
        // Three children are added while the object is inactive; after activation and running,
        // only one is expected to remain.
        var rocks = Add<Transform_Random>("T_Rocks", active: false).gameObject;
        for (int i = 0; i < 3; i++) new GameObject("Rock" + i).transform.SetParent(rocks.transform);
        rocks.SetActive(true);
        var spin = Add<Transform_Rotation>("T_Spin");
        Set(spin, "pos", Vector3.up);
        Set(spin, "rotate_Speed", 2f);
        Stand_In.Run_Seconds(0.5f);
        Assert.Equal(1, rocks.transform.childCount);
        float z = rocks.transform.localEulerAngles.z;
        // localEulerAngles gives 0–360, so values over 180 are shifted down by 360 before the
        // range check; for example, 350 becomes −10.
        Assert.InRange(z > 180 ? z - 360 : z, -45f, 45f);
        // Speed 2 about Vector3.up for 0.5 s is expected to end at 50 degrees of y rotation.
        Assert.Equal(50f, spin.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void Touch_Manager_and_button_trigger_follow_touches()
    {
        var pad = new GameObject("T_Pad", typeof(RectTransform), typeof(Image));
        pad.transform.position = new Vector3(500, 500, 0);
        var back = new GameObject("Back");
        pad.AddComponent<Touch_Manager>().Basck = back;
        var labels = pad.AddComponent<button_trigger>();
        labels.text = Add<TextMeshProUGUI>("T_Label", active: false).gameObject;
        labels.text_parent = back.transform;

        void Touch_At(float x, TouchPhase phase)
        {
            // A single touch from finger 3 at height 480. Each call replaces the whole touch list
            // and runs one frame.
            Input.Stand_In_Touches = new[] { new Touch { fingerId = 3, position = new Vector2(x, 480), phase = phase } };
            Stand_In.Run_Frames(1);
        }
        // x 700 is away from the pad at x 500, so the back stays hidden.
        Touch_At(700, TouchPhase.Began);
        Assert.False(back.activeSelf);
        Touch_At(520, TouchPhase.Moved); // slid onto the button: it shows by where the touch is
        Assert.True(back.activeSelf && pad.GetComponent<Image>().color == Color.white);
        // The label shows finger id 3 and TouchNumb 0.
        Assert.Equal("fingeID=3,TouchNumb=0", back.GetComponentInChildren<TextMeshProUGUI>(true).text);

        Touch_At(700, TouchPhase.Ended);
        // After Ended, the back is hidden, the image alpha drops to 0.08, and the label children
        // under back are removed.
        Assert.Equal((false, 0.08f, 0), (back.activeSelf, pad.GetComponent<Image>().color.a, back.transform.childCount));
    }

    [Fact]
    public void BoxComp_toggles_a_wallnut_and_DragComp_drops_on_land()
    {
        // Tagged MainCamera so that Camera.main finds it for the pointer-to-world conversions.
        Add<Camera>("T_Cam", new Vector3(0, 0, -10)).tag = "MainCamera";
        var box = Add<BoxComp>("T_Box");
        box.gameObject.AddComponent<BoxCollider>();
        box.WallnutPrefab = new GameObject("T_Nut");
        var drag = Add<DragComp>("T_Drag", new Vector3(-3, 0, 0));
        drag.gameObject.AddComponent<BoxCollider2D>();
        var land = Add<BoxCollider2D>("T_Land", new Vector3(3, 0, 0));
        land.tag = "Land";

        void Mouse(float x, bool down) { Stand_In.Pointer(x, 540); Stand_In.Key("leftButton", down); Stand_In.Run_Frames(1); }
        Mouse(960, true); Mouse(960, false); // 108 px a unit from the screen centre
        // The first click adds a child named Wallnut, and the second click removes it.
        Assert.Equal("Wallnut", box.transform.GetChild(0).name);
        Mouse(960, true); Mouse(960, false);
        Assert.Equal(0, box.transform.childCount);

        // At 108 px a unit, 636 = 960 − 3 × 108 lands on the drag object at x −3, and 1284 = 960 +
        // 3 × 108 lands on the Land object at x 3.
        Mouse(636, true); Mouse(1284, true);
        Assert.Equal(new Vector3(3, 0, 0), drag.transform.position);
        Mouse(1284, false);
        Assert.Same(land.transform, drag.transform.parent);
        // On release, the object is parented to the Land object and placed 0.1 in front of it on
        // z.
        Assert.Equal(new Vector3(3, 0, -0.1f), drag.transform.position);
    }

    [Fact]
    public void Water_floaters_ride_the_volumes()
    {
        WaterVolumeHelper Helper(WaterVolumeBase volume, float wave)
        {
            // The wave scale is set on the volume's renderer material: 0.5 for the box and 0 for
            // the pond.
            var m = new Material(); m.SetFloat("_WaveScale", wave);
            volume.gameObject.AddComponent<MeshRenderer>().sharedMaterial = m;
            var h = Add<WaterVolumeHelper>("T_Helper");
            h.WaterVolume = volume;
            return h;
        }
        Transform Float(WaterVolumeHelper h, Vector3 pos)
        {
            var f = Add<WateverVolumeFloater>("T_Float", pos);
            f.WaterVolumeHelper = h;
            return f.transform;
        }
        var box = Add<WaterVolumeBox>("T_Box_Water");
        box.Dimensions = new Vector3(4, 2, 4);
        var by_Box = Helper(box, 0.5f);
        var pond = Add<WaterVolumeTransforms>("T_Pond", new Vector3(20, 0, 0));
        new GameObject("Part").transform.SetParent(pond.transform, false);
        pond.transform.GetChild(0).localScale = new Vector3(2, 3, 2);
        var by_Pond = Helper(pond, 0);

        var a = Float(by_Box, new Vector3(1.5f, 5, 1.5f));
        var dry = Float(by_Box, new Vector3(50, 5, 50));
        var b = Float(by_Pond, new Vector3(20.5f, 9, 0.5f));
        Stand_In.Run_Frames(1);
        // a lies over the 4 × 2 × 4 box and is expected at y 1.5. dry is far from it and keeps y
        // 5. b over the pond's scaled part is expected at y 2.
        Assert.Equal((1.5f, 5f, 2f), (a.position.y, dry.position.y, b.position.y));
    }

    [Fact]
    public void Gen_Follow_aims_Spine_Filp_flips_Sprite_Flash_masks()
    {
        // The owner is wired while inactive, and an empty states list is given to its
        // State_Machine before activation.
        var go = Add<State_Machine>("T_Owner", active: false).gameObject;
        Set(go.GetComponent<State_Machine>(), "states", new List<State_Character>());
        var owner = go.AddComponent<Character_Base>();
        go.AddComponent<Equip_Slot>();
        var flip = go.AddComponent<Spine_Filp>();
        flip.owner = owner;
        var follow = Add<Gen_Follow>("Arm", default, go.transform);
        follow.owner = owner;
        follow.model = follow.gameObject.AddComponent<SpriteRenderer>();
        follow.model.flipX = true;
        go.SetActive(true);

        var input = Add<Character_Input_Player>("T_Input", active: false);
        Set(input, "target", Add<Character_Base>("T_Target", new Vector3(1, 1, 0), active: false));
        // input_Cur is assigned through its backing field name by reflection.
        Set(owner, "<input_Cur>k__BackingField", input);

        owner.Is_target = true;
        Stand_In.Run_Frames(2);
        // The target at (1, 1, 0) seen from the owner at the origin gives atan2(1, 1) = 45 degrees
        // of arm rotation, with automatic flipping on.
        Assert.Equal((45f, true), ((float)System.Math.Round(follow.transform.localEulerAngles.z, 3), owner.Is_auto_filp));
        flip.Plating = true;
        owner.Is_target = false;
        Stand_In.Run_Frames(2);
        // With Plating set and no target, automatic flipping turns off, the arm angle returns to
        // 0, and flipX is cleared.
        Assert.Equal((false, 0f, false), (owner.Is_auto_filp, follow.transform.localEulerAngles.z, follow.model.flipX));

        var flash = Add<Sprite_Flash>("T_Flash");
        var mask = Add<SpriteMask>("Mask", default, flash.transform);
        Set(flash, "mask", mask);
        flash.gameObject.AddComponent<SpriteRenderer>();
        var white = Resources.Load<Sprite>("Textures/T_White");
        flash.Flash(white);
        // Flash puts the given sprite on the child mask.
        Assert.Same(white, mask.sprite);
    }

    [Fact]
    public void Anim_Player_plays_hover_states_and_shakes()
    {
        var ctrl = new RuntimeAnimatorController { @default = "Idle" };
        foreach (var (n, len) in new[] { ("Idle", 1f), ("Select_Enter", 0.5f), ("Select_Exit", 0.3f) })
            ctrl.states.Add(new Animator_State { name = n, length = len });
        var anim = Add<Animator>("T_Btn", active: false);
        anim.runtimeAnimatorController = ctrl;
        var go = anim.gameObject;
        var player = go.AddComponent<Anim_Player>();
        int enters = 0, exits = 0;
        Set(player, "point_Anim", true);
        Set(player, "point_Tween_Shake", true);
        Set(player, "onPointerEnter", Call(() => enters++));
        Set(player, "onPointerExit", Call(() => exits++));
        go.SetActive(true);
        // point_Tween_Shake is set, so a nonzero z angle after hovering shows the shake.
        Stand_In.Run_Frames(1);

        player.OnPointerEnter(null);
        player.OnPointerEnter(null);
        Stand_In.Run_Seconds(0.2f);
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Select_Enter"));
        Assert.NotEqual(0f, go.transform.localEulerAngles.z);
        player.OnPointerExit(null);
        Stand_In.Run_Frames(1);
        Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Select_Exit"));
        Stand_In.Run_Seconds(1); // the state played on enter starts next frame: the wait is Idle's length
        player.OnPointerEnter(null);
        // Three OnPointerEnter calls and one exit end as 2 enters and 1 exit, so one of the enter
        // calls raises no event.
        Assert.Equal((2, 1), (enters, exits));
    }

    [Fact]
    public void Map_Bound_returns_the_player_to_the_map_centre()
    {
        var gen = Add<Map_Generator_Tile>("T_Map");
        Set(gen, "grid", gen.gameObject.AddComponent<Grid>());
        var map = gen.gameObject.AddComponent<Map_Mgr>();
        Set(map, "map_Generator", gen);
        // Map_Mgr.Init uses the generator given through map_Generator, which gives the map centre
        // checked at the end.
        map.Init();
        var gm = new GameObject("T_GM").AddComponent<GameManager>(); // set up without its managers, so it is put in the slot by hand
        typeof(Singleton_Mono<GameManager>).GetField("singleton", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, gm);
        var mgr = Add<Character_Mgr>("T_Character_Mgr");
        mgr.Init();
        // The player starts inactive at (−50, −20, 3), well off the map.
        var player_Go = Add<Rigidbody>("T_Player", new Vector3(-50, -20, 3), active: false).gameObject;
        typeof(Character_Mgr).GetProperty("Player").SetValue(mgr, player_Go.AddComponent<Character_Base>());

        Add<Map_Bound>("T_Bound").Rs_Player();
        Stand_In.Run_Frames(2);
        // Rs_Player is expected to move the player to the map centre raised 0.2 on y and leave its
        // Rigidbody non-kinematic.
        Assert.Equal(map.Get_Map_Center() + new Vector3(0, 0.2f, 0), player_Go.transform.position);
        Assert.False(player_Go.GetComponent<Rigidbody>().isKinematic);
    }
}
