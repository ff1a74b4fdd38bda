/*
 * Holds named audio entries for one GameObject, taken from a ScriptableObject when one is
 * assigned, and plays them through its own AudioSource. A name lookup that misses falls back to
 * the global player on Audio_Mgr, unless this is the global player itself. Playback tries the
 * local AudioSource first and hands the entry to Audio_Mgr when that yields no duration, as with
 * no AudioSource or no clip.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Audio
{
    public class Audio_Player : MonoBehaviour
    {
        [SerializeField] Audio_Data_List_SO data;

        [SerializeField] List<Audio_Data_Base> audio_Data_List = new List<Audio_Data_Base>();
        public List<Audio_Data_Base> Audio_Data_List => audio_Data_List;

        bool isGlobal;
        #region 获取播放
        private void Awake()
        {
            // True on the object that also carries Audio_Mgr, so the global player never falls
            // back to itself.
            isGlobal = TryGetComponent(out Audio_Mgr mgr);

            Load_SO_2_List();
        }

        #region Get_
        public Audio_Data_Base Get_Audio_Data(string clipsName = "random")
        {
            Audio_Data_Base data = null;

            // Reloads from the asset on every lookup, so any assigned asset takes precedence over
            // the serialized list.
            Load_SO_2_List();
            if (audio_Data_List.Count > 0)
            {
                // "random" or an empty name picks any entry uniformly. Any other name returns the
                // first entry whose name equals the trimmed name.
                if (clipsName == "random" || string.IsNullOrEmpty(clipsName))
                {
                    data = audio_Data_List[Random.Range(0, audio_Data_List.Count)];
                }
                else
                {
                    data = audio_Data_List.Find(s => s.name == clipsName.Trim());
                }
            }

            // An empty list is a miss too.
            if (data == null)
            {
                if (isGlobal)
                {
                    Debug.Log("AUDIO_PLAY_NULL_CLIPS_GLOBAL_[" + clipsName + "]");
                }
                else
                {
                    Debug.Log("AUDIO_PLAY_NULL_CLIPS_[" + clipsName + "]_FROM_[" + gameObject.name + "]");

                    // The fallback uses the same name. If the global player misses too, it logs
                    // and returns null.
                    data = Audio_Mgr.Singleton.Audio_Global_Player.Get_Audio_Data(clipsName);
                }
            }

            return data;
        }
        #endregion
        #region Play
        /// <summary>
        /// 播放音频
        /// </summary>
        /// <param name="audio_Data"></param>
        /// <returns>播放的原剪辑时长</returns>
        public float Play_Audio(Audio_Data_Base audio_Data)
        {
            float duration = 0;

            if (audio_Data != null)
            {
                duration = Play_Audio_Source(audio_Data);
                // Zero, from a missing AudioSource or a null clip, hands the entry to Audio_Mgr,
                // which plays SFX from its pool at this position and treats BGM as a track change.
                // Without an Audio_Mgr the result stays 0.
                if (duration <= 0)
                {
                    duration = Audio_Mgr.Singleton?.Play_Audio(audio_Data, transform.position) ?? 0;
                }
            }

            return duration;
        }
        /// <summary>
        /// 播放音频
        /// </summary>
        /// <param name="clipsName"></param>
        /// <param name="duration">播放的原剪辑时长</param>
        public void Play_Audio(string clipsName, out float duration)
        {
            duration = 0;
            Audio_Data_Base audio_Data = Get_Audio_Data(clipsName);
            duration = Play_Audio(audio_Data);
        }
        /// <summary>
        /// The empty default name picks a random entry.
        /// </summary>
        public void Play_Audio(string clipsName = "")
        {
            Audio_Data_Base audio_Data = Get_Audio_Data(clipsName);
            Play_Audio(audio_Data);
        }
        public void Play_Audio(string clipsName, out AudioClip audioClip)
        {
            Audio_Data_Base audio_Data = Get_Audio_Data(clipsName);
            audioClip = audio_Data?.Clip_Random;
            // Plays a one-clip copy of the entry, so the clip returned is the clip played.
            Play_Audio(audio_Data == null ? null : new Audio_Data_Base { name = audio_Data.name, pith = audio_Data.pith, clips = new List<AudioClip> { audioClip }, type = audio_Data.type });
        }

        #region Private
        float Play_Audio_Source(Audio_Data_Base audio_Data)
        {
            AudioClip audioClip = audio_Data.Clip_Random;

            if ((TryGetComponent(out AudioSource source)) && (audioClip != null))
            {
                // Pitch and mixer group are set on the shared source before each one-shot; the
                // group is null when no Audio_Mgr exists.
                source.pitch = audio_Data.pith.Random;

                source.outputAudioMixerGroup = Audio_Mgr.Singleton?.Get_Audio_Mixer_Group(audio_Data.type);

                source.PlayOneShot(audioClip);
                // Clip length at pitch 1, whatever pitch was applied.
                return audioClip.length;
            }
            return 0;
        }
        #endregion
        #endregion

        void Load_SO_2_List()
        {
            // Without an assigned asset the serialized list is kept as is.
            if (data)
            {
                audio_Data_List = data.data_List;
            }
        }
        #endregion
    }

}
