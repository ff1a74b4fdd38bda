/*
 * Fills the settings panel from Settings.data and wires each control back to it. The resolution
 * dropdown lists every entry of Device_Resolution_All as "a:b" text and parses the chosen label
 * back into a Vector2Int for Set_Resolution. The volume sliders call Audio_Mgr. The FPS slider
 * takes its range from FPS_Range and calls Set_FPS.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

namespace Game.UI.Panel
{
    public class UI_Panel_Setting : UI_Panel_Base
    {
        public override void On_Init()
        {
            #region 分辨率
            TMP_Dropdown dropdown_Pixel = Get_Control<TMP_Dropdown>("Dropdown_Pixel");
            dropdown_Pixel.options.Clear();
            if (dropdown_Pixel != null)
            {
                List<string> options = new List<string>();
                // On Android the label is height:width and is parsed in that order, so
                // Set_Resolution receives (height, width) there. On platforms other than Android
                // and the Windows player, options stays empty.
                if (Application.platform == RuntimePlatform.Android)
                {
                    foreach (var res in Settings.data.Device_Resolution_All)
                    {
                        options.Add(string.Format("{0}:{1}", res.height, res.width));
                    }
                }
                if (Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    foreach (var res in Settings.data.Device_Resolution_All)
                    {
                        options.Add(string.Format("{0}:{1}", res.width, res.height));
                    }
                }
                dropdown_Pixel.AddOptions(options);
                dropdown_Pixel.onValueChanged.AddListener(delegate
                {
                    // A label "1920:1080" splits into "1920" and "1080" and becomes
                    // Vector2Int(1920, 1080). Labels without a colon are ignored.
                    string[] parts = dropdown_Pixel.options[dropdown_Pixel.value].text.Split(":");
                    if (parts.Length > 1)
                    {
                        Settings.Set_Resolution(new Vector2Int(int.Parse(parts[0]), int.Parse(parts[1])), true);
                    }
                });
                // Shows the current resolution when it is listed.
                int cur = options.IndexOf(Settings.data.Device_Resolution_Cur.x + ":" + Settings.data.Device_Resolution_Cur.y);
                // The listener is already attached, so picking an index other than the dropdown's
                // current one also calls Set_Resolution, with true as its second argument.
                if (cur >= 0) dropdown_Pixel.value = cur;
            }
            #endregion

            #region 音量
            Get_Control<Button>("Btn_Close").onClick.AddListener(() =>
            {
                UI_Module.Hide_Panel(gameObject);
                gameObject.SetActive(false);
            });

            // Each volume value is set before its listener is added, so filling the slider does
            // not call Audio_Mgr.
            Get_Control<Slider>("Slider_SFX").value = Settings.data.Audio_Volume_SFX;
            Get_Control<Slider>("Slider_SFX").onValueChanged.AddListener((value) =>
            {
                Singleton_Mono<Audio.Audio_Mgr>.Singleton.Set_Audio_Volume_SFX(value);
            });
            Get_Control<Slider>("Slider_BGM").value = Settings.data.Audio_Volume_BGM;
            Get_Control<Slider>("Slider_BGM").onValueChanged.AddListener((value) =>
            {
                Singleton_Mono<Audio.Audio_Mgr>.Singleton.Set_Audio_Volume_BGM(value);
            });
            #endregion

            #region 帧率
            Slider fps_Slider = Get_Control<Slider>("Slider_FPS");
            if (fps_Slider != null)
            {
                fps_Slider.TryGetComponent(out UI_Text fps_Text);
                // The range is set before the listener and the value, so FPS_Cur is not clamped to
                // the slider's old range and that clamp is not saved.
                fps_Slider.minValue = Settings.data.FPS_Range.x;
                fps_Slider.maxValue = Settings.data.FPS_Range.y;
                fps_Slider.onValueChanged.AddListener((value) =>
                {
                    fps_Text.Set_Text(fps_Slider.value, true);
                    // The (int) cast truncates, so 59.6 becomes 59; once wholeNumbers is on, the
                    // slider itself only gives whole values.
                    Settings.Set_FPS((int)value);
                });
                // Setting the value fires the listener when it differs from the slider's current
                // value, so FPS_Cur passes through Set_FPS and is shown in fps_Text.
                fps_Slider.value = Settings.data.FPS_Cur;
                fps_Slider.wholeNumbers = true;
            } 
            #endregion
        }
    }
}
