/*
 * Runs the game from one persistent object that finds its manager components among its children,
 * initializes them in a fixed order and reacts to game-flow events. On_Awake, reached through Init
 * from Awake, loads settings and sets up the event manager. It then registers the five game-flow
 * handlers, loads saves and initializes the remaining managers. A Game_New event loads the
 * Enviroment scene and then raises Game_Start, whose handler resets time and score and shows the
 * control panel. Score, game time and the pause flag are static, and a list of named pausers
 * drives the pause flag.
 */
using Cinemachine;
using Game;
using Game.Audio;
using Game.Character;
using Game.Event;
using Game.Light;
using Game.Spawn;
using Game.Transition;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManager : Singleton_Mono<GameManager>
{
    const string key = "GameManager";

    public Event_Mgr MGR_Event { get; private set; }
    public Game.Save.Save_Mgr MGR_Save { get; private set; }
    public Spawn_Mgr MGR_Spawn { get; private set; }
    public Audio_Mgr MGR_Audio { get; private set; }
    public Game.UI.UI_Mgr MGR_UI { get; private set; }
    public Transition_Mgr MGR_Transition { get; private set; }
    public Game.Control.Control_Mgr MGR_Control { get; private set; }
    public Camera_Mgr MGR_Camera { get; private set; }
    public Character_Mgr MGR_Character { get; private set; }
    public Game.Item.Item_Mgr MGR_Item { get; private set; }
    public Game.Skill.Skill_Mgr MGR_Skill { get; private set; }
    public Map_Mgr MGR_Map { get; private set; }
    public Game_Time_Mgr MGR_Time { get; private set; }
    public Achievement_Manager MGR_ACM { get; private set; }
    public Wave_Mgr MGR_Wave { get; private set; }

    private void Awake()
    {
        // Init makes the first GameManager the instance and runs On_Awake; any later copy destroys
        // its own GameObject instead.
        Init();
    }




    protected override void On_Awake()
    {
        Game.Settings.Load();


        MGR_Event = GetComponentInChildren<Event_Mgr>();
        MGR_Event.Init();

        // Handlers are keyed by the string form of each event name, so code that raises these
        // events must pass the same ToString value.
        Event_Module.Add(E_Event_Name.Game_New.ToString(), Game_New);
        Event_Module.Add(E_Event_Name.Game_Start.ToString(), Game_Sta);
        Event_Module.Add(E_Event_Name.Game_End.ToString(), Game_End);
        Event_Module.Add(E_Event_Name.Game_Win.ToString(), Game_Win);
        Event_Module.Add(E_Event_Name.Game_Lose.ToString(), Game_Los);

        Singleton_Static<Save_Manager>.Instance.Init_Save();
        Singleton_Static<Save_Manager>.Instance.Load_Data();
        MGR_Save = GetComponentInChildren<Game.Save.Save_Mgr>();
        MGR_Save.Init();

        MGR_Spawn = GetComponentInChildren<Spawn_Mgr>();
        MGR_Spawn.Init();

        MGR_Audio = GetComponentInChildren<Audio_Mgr>();
        MGR_Audio.Init();
        MGR_UI = GetComponentInChildren<Game.UI.UI_Mgr>();
        MGR_UI.Init();

        MGR_Transition = GetComponentInChildren<Transition_Mgr>();
        MGR_Transition.Init();

        MGR_Control = GetComponentInChildren<Game.Control.Control_Mgr>();
        MGR_Control.Init();

        MGR_Character = GetComponentInChildren<Character_Mgr>();
        MGR_Character.Init();
        MGR_Camera = GetComponentInChildren<Camera_Mgr>();
        MGR_Camera.Init();

        MGR_Skill = GetComponentInChildren<Game.Skill.Skill_Mgr>();
        MGR_Skill.Init();
        MGR_Item = GetComponentInChildren<Game.Item.Item_Mgr>();
        MGR_Item.Init();
        MGR_Map = GetComponentInChildren<Map_Mgr>();
        // GetComponentInChildren returns null for an absent child, and these four managers are
        // skipped through ?. in that case. A missing manager earlier in the list throws instead,
        // and Init then clears the instance and rethrows.
        MGR_Map?.Init();
        MGR_Time = GetComponentInChildren<Game_Time_Mgr>();
        MGR_Time?.Init();
        MGR_ACM = GetComponentInChildren<Achievement_Manager>();
        MGR_ACM?.Init();

        MGR_Wave = GetComponentInChildren<Wave_Mgr>();
        MGR_Wave?.Init();


        // Persists across the scene loads that Game_New and Game_Main trigger.
        DontDestroyOnLoad(this);
        StartCoroutine(IE_FPS_Get());
    }

    private void OnApplicationQuit()
    {
        Game.Settings.Save("GAMEMGR");
    }

    protected override void OnDestroy()
    {
        // Only the live instance calls Game_End, so a duplicate destroyed in Init raises no fade.
        // The check must run before base.OnDestroy clears the instance.
        if (Singleton == this)
            Game_End();

        base.OnDestroy();
    }


    private void Update()
    {
    }
    //-

    #region 数据

    [Event_Enum]
    public enum E_Event_Name_Game
    {
        Game_Start,
        Game_End,
        Game_Lose,
        Game_Win,
        Game_New,
        Game_Score_Change
    }

    [SerializeField] private List<Game_Data<List<string>>> game_Data_List = new List<Game_Data<List<string>>>();

    public GameObject Player_Prefab { get { return player_Prefab; } }
    [SerializeField] GameObject player_Prefab;


    [SerializeField] bool simulate_Mobie;

    [SerializeField] private Game_Data_List<int> game_Value_Int;
    /// <summary>
    /// Static, so the score outlives scene loads; it is reset only in Game_Sta.
    /// </summary>
    static int game_Score;
    public static int Game_Score { get { return game_Score; } }


    public float game_Time_Change_Scale = 0.1f;
    [SerializeField] KeyCode game_Time_Change_Key = KeyCode.T;

    [SerializeField] float game_Time_Scale = 1;

    [SerializeField] bool game_Time_Change;

    public float game_time_count;
    [SerializeField]
    static float game_Time;

    /// <summary>
    /// Ids of callers that currently want the game paused.
    /// </summary>
    static List<string> game_Time_Pause_List = new List<string>();


    static bool game_Time_Pause;

    [Inline(true, true)]
    public Game.Setting_Data Setting_Data
    {
        get { return Game.Settings.data; }
    }

    #endregion
    //-
    #region 功能

    public static void Add_Game_Score(int score)
    {
        // The event carries the new total rather than the increment: a score of 10 plus 5 raises
        // 15.
        game_Score += score;

        Event_Module.Cal(E_Event_Name.Game_Score_Change.ToString(), game_Score);
    }

    void Game_New()
    {
        UnityEngine.Debug.Log("GAME_ORDER_NEW");

        // The callback runs once the scene has loaded, and only then is the game started.
        Transition_Module.Load_Scene_Asyn(E_Scene_Name.Enviroment, false, () =>
        {
            Event_Module.Cal(E_Event_Name.Game_Start.ToString());
            // Raises Item_Cost_Change once for each of the 阳光 and 脑子 items, with that item's data,
            // between Game_Start and Game_Start_Done.
            Event_Module.Cal(E_Event_Name.Item_Cost_Change.ToString(), Game.Item.Item_Mgr.Singleton.Get_Item_Data(Game.Item.E_Item_Name.阳光));
            Event_Module.Cal(E_Event_Name.Item_Cost_Change.ToString(), Game.Item.Item_Mgr.Singleton.Get_Item_Data(Game.Item.E_Item_Name.脑子));
            Event_Module.Cal(E_Event_Name.Game_Start_Done.ToString());
        });
    }
    void Game_Sta()
    {
        UnityEngine.Debug.Log("GAME_ORDER_START");

        game_time_count = Time.time;
        game_Time = 0;
        game_Score = 0;
        Game.UI.UI_Module.Show_Panel(Game.UI.Panel.E_UI_Panel_Name.UI_Panel_Control, Game.UI.E_UI_Panel_Layer.Bot, null);
        // Stops the previous one-second loop so that restarting the game does not leave two of
        // them running.
        if (ie_Second != null)
        {
            StopCoroutine(ie_Second);
        }
        ie_Second = StartCoroutine(IE_Second());
    }

    /// <summary>
    /// Shows the over panel without calling Game_End, unlike Game_Win.
    /// </summary>
    static void Game_Los()
    {
        UnityEngine.Debug.Log(@"GAME_ORDER_LOSSE");

        Game.UI.UI_Module.Show_Panel(Game.UI.Panel.E_UI_Panel_Name.UI_Panel_Over, Game.UI.E_UI_Panel_Layer.Top, null);
    }

    static void Game_Win()
    {
        UnityEngine.Debug.Log(@"GAME_ORDER_WIN");

        Game_End();

        Game.UI.UI_Module.Show_Panel(Game.UI.Panel.E_UI_Panel_Name.UI_Panel_Win, Game.UI.E_UI_Panel_Layer.Top, null);
    }

    static void Game_End()
    {
        UnityEngine.Debug.Log(@"GAME_ORDER_END");

        // Also reached from Game_Win and from OnDestroy of the live instance.
        Event_Module.Cal(E_Event_Name.UI_Fade.ToString(), true);
    }


    static void Game_Main()
    {
        Transition_Module.Load_Scene_Asyn(E_Scene_Name.Main, false, () =>
        {
            Game.UI.UI_Module.Show_Panel_Only(Game.UI.Panel.E_UI_Panel_Name.UI_Panel_Main, Game.UI.E_UI_Panel_Layer.Bot, null);
        });
    }

    public static void Game_Cls()
    {
        Application.Quit();
    }

    public void Set_Game_Time(float value)
    {
        game_Time = value;
    }

    public static float Game_Time { get { return game_Time; } }

    #endregion
    //-
    #region 优化

    public float fps_Time = 1;
    public Vector2 fps_Count;
    public string fps_Str;

    //--

    public static bool Game_Time_Pause { get { return game_Time_Pause; } }


    public static void Change_Game_Pause_List(bool pause, string pauser)
    {
        // A pauser is added only when it pauses while unlisted, and removed only when it resumes
        // while listed, so repeated calls are ignored. Example: if A and B pause and then A
        // resumes, the list is [B] and the game stays paused.
        if (!game_Time_Pause_List.Contains(pauser))
        {
            if (pause)
                game_Time_Pause_List.Add(pauser);
        }
        else
        {
            if (!pause)
            {
                game_Time_Pause_List.Remove(pauser);
            }
        }

        // The flag is recomputed from the list on every call, which overwrites any value set by
        // Set_Game_Time_Pause.
        game_Time_Pause = (game_Time_Pause_List.Count > 0);
    }

    public static void Set_Game_Time_Pause(bool pause)
    {
        // Sets the flag directly and leaves the pauser list unchanged.
        game_Time_Pause = pause;
    }

    public string Get_Game_Time_Str()
    {
        var timeSpan = System.TimeSpan.FromSeconds(Game_Time);
        // mm is only the minutes component, so hours drop out: 3725 seconds gives 02:05.
        return timeSpan.ToString(@"mm\:ss");
    }
    System.Collections.IEnumerator IE_FPS_Get()
    {
        var fpsTimer = fps_Time;
        // Counts down by the scaled Time.deltaTime, so the window does not end while timeScale is
        // 0.
        while (fpsTimer > 0)
        {
            fpsTimer -= Time.deltaTime;
            // Adds this frame's rate, timeScale over deltaTime. A frame with zero deltaTime adds 0
            // but is still counted, which lowers the average.
            fps_Count.x += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0;
            fps_Count.y += 1;
            yield return null;
        }

        // Averages over the window: 60 frames at 1/60 s with timeScale 1 sum to 3600, and 3600 /
        // 60 gives 60fps.
        var value = fps_Count.x / fps_Count.y;
        fps_Str = $"{value:F0}fps";

        fps_Count = Vector2.zero;
        // Counts are cleared, and a new coroutine then starts the next window.
        StartCoroutine(IE_FPS_Get());
    }

    //==

    Coroutine ie_Second;
    System.Collections.IEnumerator IE_Second()
    {
        yield return new WaitForSeconds(1);

        // Stores each new handle, so the StopCoroutine call in Game_Sta stops the currently
        // running copy.
        ie_Second = StartCoroutine(IE_Second());
    }

    #endregion
}
