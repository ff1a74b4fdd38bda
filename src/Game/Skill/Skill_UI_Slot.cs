/*
 * Drives one card slot in the skill bar. It binds to a skill and its matching item record, shows
 * cooldown, count and cost, and turns clicks into either an immediate release or a planting mode.
 * Init binds the slot once and subscribes the text updates and the button; later calls are
 * ignored. Click toggles active, and while an active spawn card is held, Update keeps moving the
 * planting preview under the player. Plant_Action and Set_Card place the card on a map tile,
 * release the skill, toggle the slot through Click and subtract the card's cost from the sun item.
 */
using Game.Audio;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Game.Transition.Transition_Module;
namespace Game.Skill
{
    public class Skill_UI_Slot : MonoBehaviour
    {
        [SerializeField] private Skill_Base skill;
        public Skill_Base Skill => skill;
        [SerializeField] private Item.Item_Data_Base skill_Item_Info;
        [SerializeField] public Image skill_Icon;
        protected Image empty;
        [SerializeField] private UI.UI_Text skill_CD_Text;
        [SerializeField] private GameObject skill_CD_UI;
        [SerializeField] private UI.UI_Text skill_Count_Text;
        [SerializeField] public GameObject skill_Cost_UI;
        [SerializeField] private UI.UI_Text skill_Cost_Text;
        [SerializeField] private UI.UI_Keycode keycode_UI;
        [SerializeField] private Button skill_Btn;
        public bool active = false;
        [SerializeField] private int index;
        [SerializeField] private bool init = false;
        public void Init(Skill_Base skill_Base)
        {
            // Only the first call with a non-null skill takes effect, so the subscriptions below
            // are made once per slot.
            if (init || skill_Base == null) return;
            init = true;
            active = false;
            skill = skill_Base;
            // The item record is found by the skill's name; if there is no record or no Item_Mgr,
            // the icon stays unset.
            skill_Item_Info = Item.Item_Mgr.Singleton?.Get_Item_Data(skill.SkillName);
            if (skill_Item_Info != null)
            {
                if (skill_Icon)
                {
                    // The handler ignores the new value and re-reads Show_Icon, so the slot shows
                    // Show_Icon rather than the bound sprite.
                    skill_Item_Info.icon.onValueChange += (val) =>
                    {
                        skill_Icon.sprite = skill_Item_Info.Show_Icon;
                    };
                }
                if (skill_Icon)
                {
                    skill_Icon.sprite = skill_Item_Info.Show_Icon;
                }
            }
            // Passive cards show their cost and hide the key hint; other cards hide the count text
            // instead.
            if (skill.Info.passive)
            {
                skill_Cost_Text.Set_Text(skill.Data.Set_Data_Final().cost, true);
                keycode_UI?.gameObject.SetActive(false);
            }
            else
            {
                skill_Count_Text.gameObject.SetActive(false);
            }
            skill_CD_UI?.SetActive(false);
            // The CD text is cast to int, so 2.7 seconds left shows as 2.
            skill.CD_Cur.onValueChange += (val) =>
            {
                skill_CD_Text?.Set_Text((int)val);
            };
            // The count text also refreshes on every cooldown change. Any exception while reading
            // the data is swallowed and logged as a warning with the skill's name.
            skill.CD_Cur.onValueChange += (a) =>
            {
                try
                {
                    skill_Count_Text?.Set_Text(skill.Data.Data_Final.count.ToString() + "/" + skill.Data.Data_Final.amount);
                }
                catch (System.Exception)
                {
                    Debug.LogWarning(skill_Base.Info.name);
                }
            };
            // Removing the listener before adding it keeps a single Click listener on the button.
            skill_Btn.onClick.RemoveListener(Click);
            skill_Btn.onClick.AddListener(Click);
            return;
        }
        void Click()
        {
            // The price is checked against the sun item's cost field, which acts as the player's
            // sun total. If the player cannot pay, the slot shakes and plays the refusal sound,
            // and nothing is toggled; a selected card is always deselected.
            if (!active && skill_Item_Info.cost > Item.Item_Mgr.Singleton.Get_Item_Data(Item.E_Item_Name.阳光).cost)
            {
                Debug.Log("cont_buy");
                if (skill_Icon.TryGetComponent<Animator>(out var animator))
                {
                    animator.SetTrigger("shok");
                }
                if (TryGetComponent<Audio_Player>(out var audio_Player))
                {
                    audio_Player.Play_Audio("Buy_Cant");
                }
                return;
            }

            if (skill == null)
            {
                return;
            }

            // A skill that is not ready can only be switched off.
            if (skill.Ready)
            {
                active = !active;
            }
            else
            {
                active = false;
            }

            if (active)
            {
                // Cards whose skill name contains 解锁 play a sound and pass the third
                // underscore-separated part of the item name to the map, so A_B_C gives C. Such
                // names need at least two underscores.
                if (skill.Info.name.Contains("解锁"))
                {
                    Audio.Audio_Mgr.Singleton.Play_Audio("Get_Card");
                    Map_Mgr.Singleton.Set_Plant_model(skill_Item_Info.name.Split("_")[2]);
                }
                Event_Module.Cal(E_Event_Name.Skill_Select.ToString(), this);
                // Passive cards enter plant mode and register Return_plant and Plant_Action through
                // events, instead of releasing the skill right away.
                if (skill.Info.passive)
                {
                    Character.Character_Mgr.Singleton.Player.GetComponent<Spine_Filp>().Plating = true;
                    Event_Module.Cal("switch_Mode");
                    Event_Module.Cal<UnityEngine.Events.UnityAction>("Delage", Return_plant);
                    Event_Module.Cal<UnityEngine.Events.UnityAction>("Add_Plant_Action", Plant_Action);
                    return;
                }
                // Non-passive skills are released at once and show the cooldown overlay.
                skill_CD_UI?.SetActive(true);
                skill.Release();
                return;
            }


            // Reached whenever the click leaves the slot inactive. It plays the refusal sound,
            // clears the cursor image, ends planting on the player, raises switch_Mode, moves the
            // preview to local z -100 and hides the plant button.
            Audio.Audio_Mgr.Singleton.Play_Audio("Get_Card_Cant");
            Event_Module.Cal(E_Event_Name.UI_Cursor_Image_Set.ToString(), empty);
            Character.Character_Mgr.Singleton.Player.GetComponent<Spine_Filp>().Plating = false;
            Event_Module.Cal("switch_Mode");
            Map_Mgr.Singleton.Show_Plant.transform.localPosition = Vector3.back * 100;
            Event_Module.Cal("Hide_Plant_btn");
        }

        /// <summary>
        /// Same teardown as the inactive branch of Click, plus a null check on the player. It also
        /// clears active, so planting can be ended from outside the slot.
        /// </summary>
        public void Return_plant()
        {
            Audio_Mgr.Singleton.Play_Audio("Get_Card_Cant");
            Event_Module.Cal(E_Event_Name.UI_Cursor_Image_Set.ToString(), empty);
            if (Character.Character_Mgr.Singleton.Player != null)
            {
                Character.Character_Mgr.Singleton.Player.GetComponent<Spine_Filp>().Plating = false;
            }
            Event_Module.Cal("switch_Mode");
            Map_Mgr.Singleton.Show_Plant.transform.localPosition = Vector3.back * 100;
            Event_Module.Cal("Hide_Plant_btn");

            active = false;
        }
        private void Update()
        {
            if (skill == null) return;

            // The cooldown overlay is visible exactly while the skill is not ready.
            skill_CD_UI?.gameObject.SetActive(!skill.Ready);

            if (active && skill is Skill_Base_Spawn)
            {
                // When the base count reaches 0, Click always takes the turn-off path: active is
                // true, so the price check is skipped, and both Ready branches leave active false.
                if (skill.Data.Data_Base.count <= 0)
                {
                    Click();
                    return;
                }
                Show_Plant();
            }
        }
        /// <summary>
        /// Plants at the preview's current position only if the map reports tile info there, then
        /// parks the preview and hides the plant button.
        /// </summary>
        public void Plant_Action()
        {
            if (Map_Mgr.Singleton.get_Tile_info(Map_Mgr.Singleton.Show_Plant.transform.position, out var val))
            {
                Set_Card_show(Map_Mgr.Singleton.Show_Plant.transform.position);
                Map_Mgr.Singleton.Show_Plant.transform.localPosition = Vector3.back * 100;
                Event_Module.Cal("Hide_Plant_btn");
            }
        }
        public void Show_Plant()
        {
            Debug.Log("start");
            // Casts straight down from the player's check point and hits only layer 31 (mask 1 <<
            // 31).
            if (Physics.Raycast(Character.Character_Mgr.Singleton.Player.check_Point.position, Vector3.down, out RaycastHit hit, 9999, 1 << 31))
            {
                Debug.Log("dddd");
                // Both branches move the preview to the tile coordinates from get_Tile_info,
                // reading val.y as world z; only the colour flag differs.
                if (Map_Mgr.Singleton.get_Tile_info(hit.point, out var val))
                {
                    Map_Mgr.Singleton.Updata_Plant_color(true);
                    Map_Mgr.Singleton.Show_Plant.transform.position = new Vector3(val.x, 0, val.y);
                }
                else
                {
                    Map_Mgr.Singleton.Updata_Plant_color(false);
                    Map_Mgr.Singleton.Show_Plant.transform.position = new Vector3(val.x, 0, val.y);
                }


            }
        }
        public void Set_Card_show(Vector3 grid_point)
        {
            // The point from TrySet_Map_Tile is applied with its y as world z, the same convention
            // as Show_Plant. After the release, Click toggles the slot again, and the sun item is
            // charged the card's cost.
            if (Map_Mgr.Singleton.TrySet_Map_Tile(grid_point, out Vector3 point, 2))
            {
                skill.Set_Pos(new Vector3(point.x, 0, point.y));
                skill.Release();
                Click();
                Item.Item_Mgr.Singleton.Try_Add_Item_Cost(Item.E_Item_Name.阳光.ToString(), -skill_Item_Info.cost);
            }
        }
        /// <summary>
        /// Screen-touch variant. Touches over UI are ignored; otherwise the ray from the main
        /// camera is tested against layer 31, and the hit is placed the same way as in
        /// Set_Card_show.
        /// </summary>
        public void Set_Card(Vector3 touch_point)
        {
            Ray ray = Camera.main.ScreenPointToRay(touch_point);
            if (EventSystem.current.IsPointerOverGameObject()) return;
            if (Physics.Raycast(ray, out RaycastHit hit, 9999, 1 << 31))
            {
                if (Map_Mgr.Singleton.TrySet_Map_Tile(hit.point, out Vector3 point, 2))
                {
                    skill.Set_Pos(new Vector3(point.x, 0, point.y));
                    skill.Release();
                    Click();
                    Item.Item_Mgr.Singleton.Try_Add_Item_Cost(Item.E_Item_Name.阳光.ToString(), -skill_Item_Info.cost);
                }
            }
        }

    }
}
