/*
 * Names three scenes, Main, Enviroment and TEST, valued 0, 1 and 2.
 */
namespace Game.Transition
{
    using Game.Audio;
    using Game.Event;
    using Game.Item;
    using Game.UI;
    using UnityEngine;
    using Game.Transition;
    using Game.Spawn;

    using LitJson;

    public enum E_Scene_Name{
        Main = 0, Enviroment , TEST
    }

}
