/*
 * Drives the in-game HUD: On_Init subscribes handlers to Event_Module keys for cursor, score,
 * item-cost, kill-count, planting and wave-gap events, wires the store, pause and weapon buttons,
 * enables the joystick on mobile and fills the cost labels. Most handlers just update widgets,
 * while Update moves the cursor every frame by the mode last set through On_UI_Cursor_Mode_Set.
 * The gap countdown and Skip_Gap_time share the Wave_Mgr singleton's Is_Skip_gap and cur_state to
 * decide which of them closes the countdown.
 */
using Game.Anim;
using Game.Character;
using Game.Item;
using Game.Spawn;
using PrimeTween;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.UI.Panel
{
    public class UI_Panel_Control : UI_Panel_Base
    {
        [Event_Enum]
        public enum E_Event_Name_UI_Control
        {
            UI_Cursor_Image_Set,
            UI_Cursor_Mode_Set,
        }

        public GameObject item_Cost_Pos;

        [SerializeField] private Button Weapon_Mode_Btn;
        [SerializeField] private Image Weapon_Mode_Img;

        [SerializeField] private List<Sprite> list_Sprite_Player_Weapon_Type;

        [SerializeField] GameObject cursor_Slot;
        [SerializeField] Image cursor_Slot_Img;
        [SerializeField] E_Cursor_Mode cursor_Mode;


        [SerializeField] GameObject Joy_Slot;

        [SerializeField] Joystick Joy_Move;

        [SerializeField] Joystick Joy_Camera;

        [SerializeField] Slider game_Wave_Rate_Slider;
        [SerializeField] UI_Text game_Wave_Text;
        [SerializeField] UI_Text game_Time_Text;
        [SerializeField] UI_Text game_Score_Text;

        [SerializeField] UI_Text item_Cost_Text;
        [SerializeField] UI_Text brain_cost_text;
        [SerializeField] TextMeshProUGUI Kill_Count_text;

        [SerializeField] TextMeshProUGUI Gap_Count_text;
        [SerializeField] GameObject Gap_Count_obj;
        [SerializeField] GameObject Zombie_Tip;
        [SerializeField] GameObject Plat_obj;
        [SerializeField] Button Plat_btn;



        /// <summary>
        /// True when the first child of either joystick is active in the hierarchy; an unassigned
        /// joystick counts as false.
        /// </summary>
        bool Touch_Input => (Joy_Move?.transform.GetChild(0).gameObject.activeInHierarchy ?? false) || (Joy_Camera?.transform.GetChild(0).gameObject.activeInHierarchy ?? false);

        public override void On_Init()
        {
            // Each Add follows a Del of the same key and handler, so repeating this registration
            // does not stack a second subscription as long as Del removes the match.
            Event_Module.Del<Image>(E_Event_Name.UI_Cursor_Image_Set.ToString(), On_Cursor_Image_Set);
            Event_Module.Add<Image>(E_Event_Name.UI_Cursor_Image_Set.ToString(), On_Cursor_Image_Set);

            Event_Module.Del(E_Event_Name.Game_Start.ToString(), on_game_start);
            Event_Module.Add(E_Event_Name.Game_Start.ToString(), on_game_start);

            Event_Module.Del<string>("Set_Kill_text", Set_Kill_text);
            Event_Module.Add<string>("Set_Kill_text", Set_Kill_text);
        
            Event_Module.Del<float>("Start_Gap_Time", Start_Gap_Time);
            Event_Module.Add<float>("Start_Gap_Time", Start_Gap_Time);

            Event_Module.Del("Skip_Gap_time", Skip_Gap_time);
            Event_Module.Add("Skip_Gap_time", Skip_Gap_time);

            Event_Module.Del<UnityAction>("Add_Plant_Action", Add_Plant_Action);
            Event_Module.Add<UnityAction>("Add_Plant_Action", Add_Plant_Action);

            Event_Module.Del("Hide_Plant_btn", Hide_Plant_btn);
            Event_Module.Add("Hide_Plant_btn", Hide_Plant_btn);

            Event_Module.Del<E_Cursor_Mode>(E_Event_Name.UI_Cursor_Mode_Set.ToString(), On_UI_Cursor_Mode_Set);
            Event_Module.Add<E_Cursor_Mode>(E_Event_Name.UI_Cursor_Mode_Set.ToString(), On_UI_Cursor_Mode_Set);

            // item
            Event_Module.Del<Item_Data_Base>(E_Event_Name.Item_Cost_Change.ToString(), On_Item_Cost_Change);
            Event_Module.Add<Item_Data_Base>(E_Event_Name.Item_Cost_Change.ToString(), On_Item_Cost_Change);

            // game score
            Event_Module.Del<int>(E_Event_Name.Game_Score_Change.ToString(), On_Game_Score_Change);
            Event_Module.Add<int>(E_Event_Name.Game_Score_Change.ToString(), On_Game_Score_Change);


            // These listeners are added without removal; the init flag in Init keeps this to one
            // run per panel.
            this.Get_Control<Button>("Btn_Store")?.onClick.AddListener(() =>
            {
                UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_Store, E_UI_Panel_Layer.Bot);
            });

            this.Get_Control<Button>("Btn_Pause")?.onClick.AddListener(() =>
            {
                UI_Module.Show_Panel(E_UI_Panel_Name.UI_Panel_Pause, E_UI_Panel_Layer.Bot);
            });

            Weapon_Mode_Btn?.onClick.AddListener(Player_Weapon_Switch);
            // On mobile the joystick slot is shown and the move stick is handed to Control_Mgr.
            if(Settings.data.Device_mobie)
            {
                Joy_Slot?.SetActive(true);
                Singleton_Mono<Control.Control_Mgr>.Singleton.Set_JoyStick(Joy_Move);
            }
            UI_Module.Hide_Panel_Other(this.gameObject);

            Singleton_Mono<Wave_Mgr>.Singleton?.onWaveRateChange.AddListener(Set_Wave_Rate_Value);

            // The cost labels are filled from current item data here, since On_Item_Cost_Change
            // otherwise only runs when a cost changes.
            On_Item_Cost_Change(Singleton_Mono<Item_Mgr>.Singleton.Get_Item_Data(E_Item_Name.阳光));
            On_Item_Cost_Change(Singleton_Mono<Item_Mgr>.Singleton.Get_Item_Data(E_Item_Name.脑子));
        }

        private void on_game_start()
        {
            Gap_Count_obj.SetActive(false);
        }

        void Set_Wave_Rate_Value(float value)
        {
            if (game_Wave_Rate_Slider) game_Wave_Rate_Slider.value = value;
        }

        public void Set_Kill_text(string txt)
        {
            Kill_Count_text.text = txt;
        }

        public void Skip_Gap_time()
        {
            // Skipping only applies during Wave_Gap; the countdown is closed here because
            // Open_Gap_Time exits without its closing steps once Is_Skip_gap is set.
            if (Singleton_Mono<Wave_Mgr>.Singleton.cur_state != Wave_state.Wave_Gap) return;

            Singleton_Mono<Wave_Mgr>.Singleton.Skip_Recover_Time();
            Zombie_Tip.SetActive(true);
            Gap_Count_obj.SetActive(false);
        }


        public void Start_Gap_Time(float Time)
        {
            StartCoroutine(Open_Gap_Time());
        }

        public IEnumerator Open_Gap_Time()
        {
            // Counts down from Wave_Mgr.Gap_Time in one-second steps of scaled time: a Gap_Time of
            // 2.5 shows 2.5, 1.5 and 0.5, then the closing message for one more second.
            // Is_Skip_gap is checked once per step, so a skip ends the loop at the next tick.
            float Gap_time = Singleton_Mono<Wave_Mgr>.Singleton.Gap_Time;

            Gap_Count_obj.SetActive(true);
            while (Gap_time > 0 && !Singleton_Mono<Wave_Mgr>.Singleton.Is_Skip_gap)
            {
                Gap_Count_text.text = "准备时间：" + Gap_time.ToString();

                yield return new WaitForSeconds(1);

                Gap_time -= 1;
            }

            // After a skip the closing message and tip are left to Skip_Gap_time.
            if (Singleton_Mono<Wave_Mgr>.Singleton.Is_Skip_gap) yield break;

            {
                Gap_Count_text.text = "开始战斗！";
                Zombie_Tip.SetActive(true);
                yield return new WaitForSeconds(1);
                Gap_Count_obj.SetActive(false);
            }

        }

        void Player_Weapon_Switch()
        {
            Event_Module.Cal("Hide_fire");

            float duration = -1;
            if(Weapon_Mode_Btn.TryGetComponent<Anim_Player>(out var anim))
            {
                duration = anim.Play_Anim("Click");      
            }
            // Runs on the GameManager singleton so hiding this panel does not stop the switch
            // midway; the Weapon_Mode_Btn check covers the button being destroyed during the wait.
            Singleton_Mono<GameManager>.Singleton.StartCoroutine(C_Player_Weapon_Switch(duration));
        }

        IEnumerator C_Player_Weapon_Switch(float duration)
        {
            // The swap lands half a second before the click clip ends: a 1.2 s clip gives a 0.7 s
            // wait.
            duration -= 0.5f;
            yield return new WaitForSeconds(duration);

            if (Weapon_Mode_Btn)
            {
                Singleton_Mono<Character_Mgr>.Singleton.Set_Player_Weapon_Type();

                // The sprite list is indexed by the weapon type's enum value after the switch; an
                // empty entry keeps the current icon.
                if(list_Sprite_Player_Weapon_Type[(int)Singleton_Mono<Character_Mgr>.Singleton.Player_Weapon_Type] != null)
                {
                    Weapon_Mode_Img.sprite = list_Sprite_Player_Weapon_Type[(int)Singleton_Mono<Character_Mgr>.Singleton.Player_Weapon_Type];
                }
            }
        }

        public void Add_Plant_Action(UnityAction plat_action)
        {
            Plat_obj.SetActive(true);
            // Clearing first means only the latest action runs on click.
            Plat_btn.onClick.RemoveAllListeners();
            Plat_btn.onClick.AddListener(plat_action);

        }

        public void Hide_Plant_btn()
        {
            Plat_obj.SetActive(false);
        }

        void On_Item_Cost_Change(Item_Data_Base item)
        {
            // Only the two items named by these enum values update a label; other items' changes
            // are ignored.
            if( item.name == E_Item_Name.阳光.ToString())
            {
                item_Cost_Text.Set_Text(Singleton_Mono<Item_Mgr>.Singleton?.Item_Cost);
            }
            if (item.name == E_Item_Name.脑子.ToString())
            {
                brain_cost_text.Set_Text(Singleton_Mono<Item_Mgr>.Singleton?.Brain_Cost);
            }
        }

        void On_Game_Score_Change(int score)
        {
            game_Score_Text?.Set_Text(score);
        }

        void On_Cursor_Image_Set(Image image)
        {
            // A null image hides the cursor icon and keeps the old sprite.
            cursor_Slot_Img.gameObject.SetActive(image != null);
            if (image != null)
            {
                cursor_Slot_Img.sprite = image.sprite;
            }
        }

        void On_UI_Cursor_Mode_Set(E_Cursor_Mode cursor_Mode)
        {
            this.cursor_Mode = cursor_Mode;
        }

        private void Update()
        {
            if (cursor_Slot)
            {
                switch (cursor_Mode)
                {
                    case E_Cursor_Mode.Fix:
                        // Fix mode casts straight down from the player's check point onto layer 31
                        // only, snaps the hit to a tile and moves the Dig marker there, with tile
                        // y becoming world z and height pinned to 0; the cursor slot is not moved.
                        if (Physics.Raycast(Singleton_Mono<Character_Mgr>.Singleton.Player.check_Point.position, Vector3.down, out var hit, 9999, 1 << 31))
                        {
                            Singleton_Mono<Map_Mgr>.Singleton.Get_Tile_Point(hit.point, out var tile_Pos);

                            Singleton_Mono<Map_Mgr>.Singleton.Dig.transform.position = new Vector3(tile_Pos.x, 0, tile_Pos.y);
                        }
                        break;
                    case E_Cursor_Mode.FOLLW:
                        // The cursor slot follows the mouse in screen pixels.
                        cursor_Slot.transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
                        break;
                    case E_Cursor_Mode.GRID:


                        // Casts from the mouse into the scene onto layer 31 and places the cursor
                        // at the screen position of the hit's grid cell.
                        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out var hit2, 9999, 1 << 31))
                        {
                            Vector3Int v3_int = Singleton_Mono<Map_Mgr>.Singleton.Map_Generator.Grid.WorldToCell(hit2.point);

                            // A cell with negative x or y leaves the cursor where it was, and
                            // return ends this Update call.
                            if (v3_int.x < 0 || v3_int.y < 0) return;

                            Vector3 world_Pos = Singleton_Mono<Map_Mgr>.Singleton.Map_Generator.Grid.CellToWorld(v3_int) + Singleton_Mono<Map_Mgr>.Singleton.Map_Generator.Map_Offset;
                            // The cell corner plus Map_Offset, nudged 0.1 along x, is projected to
                            // screen space and truncated to whole pixels.
                            world_Pos.x += 0.1f;
                            Vector3 screen_Pos = Camera.main.WorldToScreenPoint(world_Pos);
                            cursor_Slot.transform.position = new Vector3Int((int)screen_Pos.x, (int)screen_Pos.y, 0);
                        }

                        break;
                }
            }
        }
    }
}
