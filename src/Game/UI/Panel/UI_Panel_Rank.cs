using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.UI.Panel
{
    public class UI_Panel_Rank : UI_Panel_Base
    {
        [SerializeField] private Transform rank_Grid_Group;
        public GameObject rank_Slot;

        public override void On_Init()
        {
            Get_Control<Button>("Button_Close")?.onClick.AddListener(() =>
            {
                UI_Module.Hide_Panel(gameObject);
            });
            Get_Control<Button>("Button_Clear")?.onClick.AddListener(() =>
            {
                // Called with true, apparently to remove the grid's existing children.
                Utilities.Get_Childrens_Component<Transform>(rank_Grid_Group.gameObject, true);
            });
                
        }
    }
}
