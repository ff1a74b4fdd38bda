using Game.UI.Panel;
using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// Holds the layer roots the panels go under: children named by E_UI_Panel_Layer, in layer
    /// order, so a later layer draws over an earlier one. Shows the title panel at boot.
    /// </summary>
    public class UI_Mgr : Singleton_Mono<UI_Mgr>
    {
        protected override void On_Awake()
        {
            UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_Main, E_UI_Panel_Layer.Bot);
        }

        public Transform Get_Layer(E_UI_Panel_Layer layer) => transform.Find(layer.ToString());
    }
}
