/*
 * Runs the loading overlay: a CanvasGroup alpha tween for fading, a fill image for progress and a
 * text field for status. Other code drives it only through the named events that On_Awake
 * registers, so the transition coroutine never references it directly. A single fade tween is
 * tracked, and starting a new fade stops the previous one.
 */
using Game.Audio;
using PrimeTween;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Event_Module;

namespace Game.Transition
{
    public class UI_Fade : Singleton_Mono<UI_Fade>
    {
        [SerializeField] private float fade_Duration = 1;
        [SerializeField] private bool time_Scale_Disable = true;
        private CanvasGroup fade_Group;
        private Image fade_Img;
        public Image image_process;
        public TextMeshProUGUI tmp;
        private Tween tween_Fade;
        public void Set_Duration(float duration)
        {
            fade_Duration = duration;
        }
        public void Set_Time_Scale_Disable(bool time_Scale_Disable)
        {
            this.time_Scale_Disable = time_Scale_Disable;
        }
        private void Awake()
        {
            Init();
        }
        protected override void On_Awake()
        {
            // If no CanvasGroup is present, Fade_Alpha deactivates the object and
            // Fade_Alpha_PingPong does nothing.
            if (TryGetComponent<CanvasGroup>(out var group))
            {
                fade_Group = group;
            }
            if (TryGetComponent<Image>(out var img))
            {
                fade_Img = img;
            }
            // Each handler is deleted before it is added, so repeating On_Awake does not register
            // it twice.
            Event_Module.Del<string>("Set_text", Set_text);
            Event_Module.Add<string>("Set_text", Set_text);

            Event_Module.Del<float>("set_process", set_process);
            Event_Module.Add<float>("set_process", set_process);

            Event_Module.Del<bool>("FADE_IMAGE", FADE_IMAGE);
            Event_Module.Add<bool>("FADE_IMAGE", FADE_IMAGE);

            Event_Module.Del<bool>(E_Event_Name.UI_Fade.ToString(), Fade_Alpha);
            Event_Module.Add<bool>(E_Event_Name.UI_Fade.ToString(), Fade_Alpha);

            Event_Module.Del(E_Event_Name.UI_Fade_YooYoo.ToString(), Fade_Alpha_PingPong);
            Event_Module.Add(E_Event_Name.UI_Fade_YooYoo.ToString(), Fade_Alpha_PingPong);

            Event_Module.Del<float>(E_Event_Name.UI_Fade_Set_Duration.ToString(), Set_Duration);
            Event_Module.Add<float>(E_Event_Name.UI_Fade_Set_Duration.ToString(), Set_Duration);

            Event_Module.Del<bool>(E_Event_Name.UI_Fade_Set_Time_Scale_Disable.ToString(), Set_Time_Scale_Disable);
            Event_Module.Add<bool>(E_Event_Name.UI_Fade_Set_Time_Scale_Disable.ToString(), Set_Time_Scale_Disable);
            // A ping-pong fade runs once on startup.
            Fade_Alpha_PingPong();
        }
        public void Fade_Alpha(bool fade)
        {
            if (fade_Group != null)
            {
                fade_Group.blocksRaycasts = true;
                tween_Fade.Stop();
                // Raycasts are blocked for the whole tween, and on completion they stay blocked
                // only after fading in. A duration of 0 or less becomes 1, and time_Scale_Disable
                // selects unscaled time so the fade keeps running while paused.
                tween_Fade = Tween.Custom(fade_Group.alpha, fade ? 1 : 0, fade_Duration > 0 ? fade_Duration : 1, (float newVal) => fade_Group.alpha = newVal, Ease.Default, 1, CycleMode.Restart, useUnscaledTime: time_Scale_Disable)
                    .OnComplete(() =>
                    {
                        fade_Group.blocksRaycasts = fade ? true : false;
                        Cal(E_Event_Name.UI_Fade_Done.ToString());
                    }, true);
                Debug.Log("loding_3");
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        public void FADE_IMAGE(bool fade)
        {
            gameObject.SetActive(fade);
        }
        public void set_process(float value)
        {
            image_process.fillAmount = value;
        }
        public void Set_text(string txt)
        {
            tmp.text = txt;
        }
        public void Fade_Alpha_PingPong()
        {
            if (fade_Group != null)
            {
                fade_Group.blocksRaycasts = true;
                tween_Fade.Stop();
                // Two Yoyo cycles go from 0 to 1 and back to 0, so a duration of 1 takes 2
                // seconds. The group ends transparent with raycasts released.
                tween_Fade = Tween.Custom(0, 1, fade_Duration > 0 ? fade_Duration : 1, (float newVal) => fade_Group.alpha = newVal, Ease.Default, 2, cycleMode: CycleMode.Yoyo, useUnscaledTime: time_Scale_Disable)
                    .OnComplete(() =>
                    {
                        fade_Group.blocksRaycasts = false;
                        Cal(E_Event_Name.UI_Fade_Done.ToString());
                    }, true);
            }
        }
        public void Set_Fade_Color(Color color, float duration)
        {
            // This colour tween is not stored in tween_Fade, so the alpha fades do not stop it.
            Tween.Custom(fade_Img.color, color, duration > 0 ? duration : 1, (newVal) => fade_Img.color = newVal);
        }


    }
}
