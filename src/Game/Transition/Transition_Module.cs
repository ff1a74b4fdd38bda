/*
 * Loads scenes behind a fade screen, driving the fade, progress bar and status text through named
 * events. Load_Scene_Asyn starts a coroutine on the GameManager singleton, so nothing runs when
 * that singleton is missing. The coroutine fades in, unloads the highest-index scene, waits for
 * the new scene and makes the highest-index scene active. It then raises Transition_Add and
 * Transition_Done around the caller's callback and fades out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using static Event_Module;
namespace Game.Transition
{
    public class Transition_Module : Singleton_Static<Transition_Module>
    {
        public static void Load_Scene_Asyn(string name, bool single = false, UnityEngine.Events.UnityAction transitionFinish = null)
        {
            Singleton_Mono<GameManager>.Singleton?.StartCoroutine(C_Load_Scene_Asyn(name, single, transitionFinish));
        }
        public static void Load_Scene_Asyn(E_Scene_Name name, bool single = false, UnityEngine.Events.UnityAction transitionFinish = null)
        {
            Load_Scene_Asyn(name.ToString(), single, transitionFinish);
        }
        public static void Del_Scene_Asyn(string name)
        {
            SceneManager.UnloadSceneAsync(name);
        }
        private static IEnumerator C_Load_Scene_Asyn(string name, bool single = false, UnityEngine.Events.UnityAction transitionFinish = null)
        {

            Cal<bool>(E_Event_Name.UI_Fade.ToString(), true);
            Game.UI.UI_Module.Hide_Panel_All();
            // WaitForSecondsRealtime lets this one-second fade-in wait run even while time scale
            // is 0.
            yield return new WaitForSecondsRealtime(1f);


            Cal(E_Event_Name.Transition_Del.ToString());

            Cal<string>("Set_text", "准备启动");
            Del_Scene();
            AsyncOperation load = SceneManager.LoadSceneAsync(name, single ? LoadSceneMode.Additive : LoadSceneMode.Single);
            load.allowSceneActivation = true;

            // Polls once per frame until loading finishes.
            while (!load.isDone)
            {
                yield return null;
            }

            Cal<string>("Set_text", "绘制地图");
            Cal("set_process", 0.4f);

            Set_Scene_Active();

            Cal<string>(E_Event_Name.Transition_Add.ToString(), name);

            Cal<string>("Set_text", "Loading_2");

            Cal<string>("Set_text", "尝试叫醒戴夫");

            // The caller's callback runs after the new scene is active and before Transition_Done.
            transitionFinish?.Invoke();


            Cal<string>("Set_text", "compliting_done");
            Cal<string>(E_Event_Name.Transition_Done.ToString(), name);
            Cal<float>("set_process", 0.7f);
            Cal<string>("Set_text", "装备戴夫的武器。。。");
            Debug.Log("loding_1");
            // Unlike the first wait, this one uses scaled time.
            yield return new WaitForSeconds(0.5f);
            Cal<float>("set_process", 0.9f);

            Cal<bool>(E_Event_Name.UI_Fade.ToString(), false);
        }
        public static void Del_Scene()
        {
            // With more than one scene loaded, the last one is picked (3 scenes give index 2);
            // with a single scene, index 0 is used.
            Scene _scene = SceneManager.GetSceneAt(SceneManager.sceneCount > 1 ? SceneManager.sceneCount - 1 : 0);
            SceneManager.UnloadSceneAsync(_scene);
        }
        public static void Set_Scene_Active()
        {
            // Uses the same index rule as Del_Scene.
            Scene _scene = SceneManager.GetSceneAt(SceneManager.sceneCount > 1 ? SceneManager.sceneCount - 1 : 0);
            SceneManager.SetActiveScene(_scene);
        }
        [Event_EnumAttribute]
        public enum E_Event_Name_Transition
        {
            Transition,
            Transition_Add,
            Transition_Del,
            Transition_Ing,
            Transition_Done,
        }
        public enum E_Scene_Type
        {
            Location,
            Menu,
        }


    }
}
