/*
 * Central audio service. On awake it builds one BGM AudioSource and a pool of SFX AudioSources
 * under itself, starts background music, and after the first frame applies saved volumes from
 * Settings. Play_Audio routes an entry by type: BGM entries replace the music track, and SFX
 * entries go to the first idle pooled source, with the pool growing by one when all are busy. BGM
 * runs as a coroutine chain: each track fades the old one out, swaps the clip, fades in, waits the
 * clip's length, then picks the next index by play mode and starts again. Volume setters map a 0–1
 * setting onto a mixer decibel range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Game.Audio
{
    public class Audio_Mgr : Singleton_Mono<Audio_Mgr>
    {
        [Range(0, 1)]
        public float Audio_Volume_BGM = 1;
        [Range(0, 1)]
        public float Audio_Volume_SFX = 1;

        /// <summary>
        /// Play mode for the track started in On_Awake.
        /// </summary>
        [SerializeField] E_Audio_BGM_Play_Mode awake_Play_Audio_BGM_Mode = E_Audio_BGM_Play_Mode.List_Random;
        [SerializeField] List<AudioSource> audio_BGM_Player_List = new List<AudioSource>();
        [SerializeField] List<AudioSource> audio_SFX_Player_List = new List<AudioSource>();
        /// <summary>
        /// Initial pool size; Get_Audio_Player_SFX adds one source at a time beyond it.
        /// </summary>
        [SerializeField] int audio_Player_SFX_Chanel_Count_Init = 32;
        /// <summary>
        /// Position in the global BGM playlist. C_Play_Audio_BGM increments it when a track starts,
        /// so between tracks it points one past the current clip.
        /// </summary>
        [SerializeField] int audio_BGM_Index_Cur;
        [SerializeField] AudioClip audio_BGM_Clip_Pre;
        [SerializeField] AudioMixer audio_Mixer;
        public AudioMixer Audio_Mixer => audio_Mixer;
        /// <summary>
        /// x and y are the mixer parameter values in decibels for settings 0 and 1; with the
        /// defaults, 0.5 maps to -30.
        /// </summary>
        [SerializeField] Vector2 audio_Mixer_Volume_BGM = new Vector2(-60, 0);
        [SerializeField] Vector2 audio_Mixer_Volume_SFX = new Vector2(-60, 0);
        [SerializeField] AudioMixerGroup audio_Mixer_BGM;
        [SerializeField] AudioMixerGroup audio_Mixer_SFX;

        public Audio_Player Audio_Global_Player { get; private set; }
        /// <summary>
        /// The music playlist is the global player's entry named after E_Audio_Type.BGM.
        /// </summary>
        Audio_Data_Base Get_Audio_BGM_Data() => Audio_Global_Player.Get_Audio_Data(E_Audio_Type.BGM.ToString());

        public AudioMixerGroup Get_Audio_Mixer_Group(E_Audio_Type audio_Type) => audio_Type switch
        {
            E_Audio_Type.BGM => audio_Mixer_BGM,
            E_Audio_Type.SFX => audio_Mixer_SFX,
            _ => null
        };
        /// <summary>
        /// Held so a restart or a toggle can stop the running playback chain or fade.
        /// </summary>
        Coroutine c_Play_Audio_BGM, c_Audio_BGM_Active;
        /// <summary>
        /// The BGM toggle; kept apart from the source's enabled state, which every track fade-out
        /// also clears.
        /// </summary>
        bool audio_BGM_On = true;

        protected override void On_Awake()
        {
            // The global player must sit on this same GameObject, because Get_Audio_BGM_Data and
            // the name-based Play_Audio dereference it.
            if (TryGetComponent(out Audio_Player audio_Player))
            {
                Audio_Global_Player = audio_Player;
            }

            Spawn_Audio_Player_BGM();

            // Sources are created before playback starts, since the BGM coroutine reads
            // audio_BGM_Player_List[0].
            Spawn_Audio_Player_SFX(audio_Player_SFX_Chanel_Count_Init);

            Play_Audio_BGM(awake_Play_Audio_BGM_Mode);

            // Deferred to the end of the first frame; afterwards the Inspector volume fields are
            // overwritten with the saved values.
            StartCoroutine(C_Awake());
        }
        IEnumerator C_Awake()
        {
            yield return new WaitForEndOfFrame();

            Audio_Volume_BGM = Settings.data.Audio_Volume_BGM;
            Audio_Volume_SFX = Settings.data.Audio_Volume_SFX;

            Set_Audio_Volume_BGM(Settings.data.Audio_Volume_BGM);
            Set_Audio_Volume_SFX(Settings.data.Audio_Volume_SFX);
        }

        #region 播放
        public float Play_Audio(Audio_Data_Base sound, Vector3 pos = default)
        {
            if (sound == null)
            {
                return 0;
            }

            switch (sound.type)
            {
                case E_Audio_Type.BGM:
                    // A BGM entry restarts the music chain from one random clip of it and reports
                    // 0 duration.
                    Play_Audio_BGM(sound.Clip_Random, E_Audio_BGM_Play_Mode.Single);
                    break;
                case E_Audio_Type.SFX:
                    return Play_Audio_SFX(sound, pos);
            }
            return 0;
        }
        public void Play_Audio(string audioName, Vector3 pos = default)
        {
            Audio_Data_Base data = Audio_Global_Player.Get_Audio_Data(audioName);
            Play_Audio(data, pos);
        }
        /// <summary>
        /// Prefers the caller's own Audio_Player, whose lookup falls back to the global player on a
        /// miss, and plays at the caller's position.
        /// </summary>
        public void Play_Audio(GameObject caller, string audioName)
        {
            if (caller == null || string.IsNullOrEmpty(audioName))
            {
                return;
            }

            Audio_Data_Base data = null;
            if (caller.TryGetComponent(out Audio_Player audio_Player))
            {
                data = audio_Player.Get_Audio_Data(audioName);
            }
            else
            {
                data = Audio_Global_Player.Get_Audio_Data(audioName);
            }

            if (data != null)
            {
                Play_Audio(data, caller.transform.position);
            }
        }
        #endregion

        #region BGM
        void Spawn_Audio_Player_SFX(int count)
        {
            // A template source is set up once, cloned count times, then destroyed, so only the
            // clones enter the pool.
            var Audio_Go = new GameObject("Audio_SFX_Player");
            Audio_Go.transform.parent = transform;
            Audio_Go.AddComponent<AudioSource>().outputAudioMixerGroup = audio_Mixer_SFX;
            for (int i = 0; i < count; i++)
            {
                var listGo = Instantiate(Audio_Go, transform);
                if (listGo.TryGetComponent(out AudioSource audioSource))
                {
                    audio_SFX_Player_List.Add(audioSource);
                }
            }
            Destroy(Audio_Go);
        }
        void Spawn_Audio_Player_BGM()
        {
            var creat_Player_GO = new GameObject("Audio_BGM_Player") { transform = { parent = transform } };
            creat_Player_GO.AddComponent<AudioSource>().outputAudioMixerGroup = audio_Mixer_BGM;
            // The clone is appended to the BGM list; playback uses entry 0.
            var listGo = Instantiate(creat_Player_GO, transform);
            if (listGo.TryGetComponent(out AudioSource audioSource))
            {
                audio_BGM_Player_List.Add(audioSource);
            }
            listGo.transform.SetAsFirstSibling();

            Destroy(creat_Player_GO);
        }
        #region SFX
        AudioSource Get_Audio_Player_SFX()
        {
            foreach (var item in audio_SFX_Player_List)
            {
                if (!item.isPlaying)
                {
                    return item;
                }
            }

            // When every pooled source is busy, one more is spawned and the last list entry, the
            // new one, is returned.
            Spawn_Audio_Player_SFX(1);
            return audio_SFX_Player_List[audio_SFX_Player_List.Count - 1];
        }
        float Play_Audio_SFX(Audio_Data_Base sound, Vector3 pos = default)
        {
            if (sound == null || sound.clips.Count < 1)
            {
                return 0;
            }

            AudioClip usedClip = sound.Clip_Random;

            AudioSource audioSource = Get_Audio_Player_SFX();
            if (audioSource && usedClip != null)
            {
                if (audioSource.TryGetComponent(out AudioSource source))
                {
                    // Pitch is set per play and stays on the pooled source afterwards.
                    source.pitch = sound.pith.Random;

                    source.PlayOneShot(usedClip);
                }

                // Reports the clip length at pitch 1, whatever pitch was applied.
                return usedClip.length;
            }
            return 0;
        }
        #endregion
        #region BGM
        public void Play_Audio_BGM(AudioClip bgm, E_Audio_BGM_Play_Mode playMode = E_Audio_BGM_Play_Mode.Single)
        {
            if (Get_Audio_BGM_Data() != null)
            {
                // Syncs the playlist index to the given clip through the BGM entry's
                // Get_Clip_Index.
                audio_BGM_Index_Cur = Get_Audio_BGM_Data().Get_Clip_Index(bgm);
            }

            // Stopping the old chain keeps its pending wait from starting another track.
            if (c_Play_Audio_BGM != null)
            {
                StopCoroutine(c_Play_Audio_BGM);
            }

            c_Play_Audio_BGM = StartCoroutine(C_Play_Audio_BGM(bgm, playMode));
        }
        public void Play_Audio_BGM(E_Audio_BGM_Play_Mode playMode = E_Audio_BGM_Play_Mode.List_Loop)
        {
            if (Get_Audio_BGM_Data() == null || Get_Audio_BGM_Data().clips.Count < 1)
            {
                return;
            }

            // List_Loop and Single use the index left by the last start, one past the current
            // track. Single_Loop steps back one to repeat the current clip, and List_Random draws
            // a fresh index.
            switch (playMode)
            {
                case E_Audio_BGM_Play_Mode.Single_Loop:
                    audio_BGM_Index_Cur--;
                    break;
                case E_Audio_BGM_Play_Mode.List_Random:
                    Get_Audio_BGM_Data().Get_Clip_Random_Index(out var clipIndex);
                    audio_BGM_Index_Cur = clipIndex;
                    break;
            }
            // Wraps when the index passes the last entry, so with 3 clips index 3 resets to 0; -1
            // (Single_Loop before any clip advanced it) starts at 0 too.
            if (audio_BGM_Index_Cur < 0 || audio_BGM_Index_Cur >= Get_Audio_BGM_Data().clips.Count)
            {
                audio_BGM_Index_Cur = 0;
            }

            Play_Audio_BGM(Get_Audio_BGM_Data().clips[audio_BGM_Index_Cur], playMode);
        }
        IEnumerator C_Play_Audio_BGM(AudioClip bgm, E_Audio_BGM_Play_Mode playMode)
        {
            // Awaited: the current track fades to silence and the source is disabled before the
            // clip is swapped.
            yield return C_Audio_Active_BGM(false);

            audio_BGM_Clip_Pre = bgm;
            audio_BGM_Player_List[0].clip = bgm;

            // Not awaited: the fade-in runs while the new clip starts; held, so a toggle-off stops it.
            if (audio_BGM_On)
            {
                c_Audio_BGM_Active = StartCoroutine(C_Audio_Active_BGM(true));
            }

            // A null clip stops the source and ends the chain, so no next track is picked.
            if (bgm == null)
            {
                audio_BGM_Player_List[0].Stop();
                yield break;
            }


            switch (playMode)
            {
                case E_Audio_BGM_Play_Mode.Single:
                    break;
                case E_Audio_BGM_Play_Mode.Single_Loop:
                    break;
                case E_Audio_BGM_Play_Mode.List_Loop:
                    break;
                case E_Audio_BGM_Play_Mode.List_Random:
                    break;
            }
            // With 3 clips, playing index 2 leaves 3 here, which the next Play_Audio_BGM call
            // wraps to 0.
            audio_BGM_Index_Cur++;

            // StartCoroutine runs the fade-in up to its first yield at once, so the source is
            // enabled here only when BGM is toggled on. When it is off, the chain still waits out
            // the clip and moves on.
            if (audio_BGM_Player_List[0].enabled)
            {
                audio_BGM_Player_List[0].Play();
            }
            // Waits in scaled time for the clip's length at normal pitch.
            yield return new WaitForSeconds(audio_BGM_Player_List[0].clip.length);
            // Starts an untracked fade-out, then picks and starts the next track with the same
            // play mode.
            StartCoroutine(C_Audio_Active_BGM(false));
            Play_Audio_BGM(playMode);
        }
        /// <summary>
        /// Toggles BGM on or off with a fade; the next tracks keep to the toggle.
        /// </summary>
        public void Audio_Active_BGM(float duration = 1) { if (c_Audio_BGM_Active != null) { StopCoroutine(c_Audio_BGM_Active); } c_Audio_BGM_Active = StartCoroutine(C_Audio_Active_BGM(audio_BGM_On = !audio_BGM_On, duration)); }
        /// <summary>
        /// Moves volume linearly by 1/duration per second from its current value until it leaves
        /// 0..1. At duration 0.5 a full fade takes about 0.5 s, and a fade out from 0.4 takes about
        /// 0.2 s.
        /// </summary>
        public IEnumerator C_Audio_Active_BGM(bool active, float duration = 0.5f)
        {
            bool end = true;
            float volume = audio_BGM_Player_List[0].volume;
            // Enabling before the fade-in lets the volume rise audibly.
            if (active)
            {
                audio_BGM_Player_List[0].enabled = true;
            }

            while (end)
            {
                volume += (active ? 1 : -1) * Time.deltaTime / duration;

                // The step that crosses a bound is clamped and still written, so the loop ends at
                // exactly 0 or 1.
                if (volume > 1 || volume < 0)
                {
                    end = false;
                    volume = Mathf.Clamp(volume, 0f, 1f);
                }
                audio_BGM_Player_List[0].volume = volume;

                yield return null;
            }

            audio_BGM_Player_List[0].enabled = active;
        }

        #endregion
        #endregion

        #region Set
        public void Set_Audio_Volume_BGM(float volume)
        {
            Settings.data.Audio_Volume_BGM = volume;

            // Writes the mixer parameter named "BGM"; with the default -60..0 range, 0.25 gives
            // -45.
            audio_Mixer?.SetFloat(E_Audio_Type.BGM.ToString(), Mathf.Lerp(audio_Mixer_Volume_BGM.x, audio_Mixer_Volume_BGM.y, Settings.data.Audio_Volume_BGM));

            // Exactly 0 is pushed to -80 rather than the range minimum of -60.
            if (Settings.data.Audio_Volume_BGM == 0)
            {
                audio_Mixer?.SetFloat(E_Audio_Type.BGM.ToString(), -80);
            }
        }
        public void Set_Audio_Volume_SFX(float volume)
        {
            Settings.data.Audio_Volume_SFX = volume;

            // Same mapping as BGM, on the mixer parameter named "SFX", with 0 likewise forced to
            // -80.
            audio_Mixer?.SetFloat(E_Audio_Type.SFX.ToString(), Mathf.Lerp(audio_Mixer_Volume_SFX.x, audio_Mixer_Volume_SFX.y, Settings.data.Audio_Volume_SFX));

            if (Settings.data.Audio_Volume_SFX == 0)
            {
                audio_Mixer?.SetFloat(E_Audio_Type.SFX.ToString(), -80);
            }
        }
        #endregion
    }

}
