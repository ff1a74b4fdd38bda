/*
 * Holds named groups of audio clips in a ScriptableObject asset and picks one group by name or at
 * random. Get_Audio_Data chooses an Audio_Data_Base from data_List. That group then supplies one
 * of its clips, at random or together with its index, along with a pitch range and an audio type.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Game.Audio
{
    /// <summary>
    ///     不会更改 数据库!
    /// </summary>
    [CreateAssetMenu(fileName = "Audio_Data_List", menuName = "Game/Sound/Data_List")]
    public class Audio_Data_List_SO : ScriptableObject
    {
        public bool isGlobal;
        public List<Audio_Data_Base> data_List = new List<Audio_Data_Base>();

        public Audio_Data_Base Get_Audio_Data(string clipsName = "random")
        {
            Audio_Data_Base data = null;
            // An empty data_List returns null without logging. A name that matches nothing logs
            // the name it was given and returns null.
            if(data_List.Count > 0) {
                // Random.Range with int bounds excludes the upper bound, so a list of 3 yields
                // index 0, 1 or 2.
                if(clipsName == "random" || string.IsNullOrEmpty(clipsName)) data = data_List[Random.Range(0, data_List.Count)];
                    else {
                        // Only the requested name is trimmed. Entry names must match it exactly.
                        data = data_List.Find(s => s.name == clipsName.Trim());
                    }

                if(data == null) Debug.Log("AUDIO_SO_GET_NULL_[" + clipsName + "]");
            }

            return data;
        }
    }

    [System.Serializable]
    public class Audio_Data_Base
    {
        public string              name;
        public FloatRange          pith = new FloatRange(0.9f, 1.1f);
        public List<AudioClip>     clips;
        public E_Audio_Type        type   = E_Audio_Type.SFX;

        public int Get_Clip_Index(AudioClip clip)
        {
            AudioClip temp = clips.Find(i => i == clip);
            if(temp != null) {
                return clips.IndexOf(temp);
            }
            // A clip that is not in the list also yields 0, the same result as a clip found at
            // index 0.
            return 0;
        }

        public AudioClip Clip_Random {
            get {
                if(clips.Count > 0) {
                    return clips[Random.Range(0, clips.Count)];
                }
                else {
                    return null;
                }
            }
        }

        public AudioClip Get_Clip_Random_Index(out int index)
        {
            int clip_Index = 0;
            if(clips.Count > 0) {
                clip_Index = Random.Range(0, clips.Count);
            }
            else {
                Debug.Log(name + "NULL_CLIPS");
            }
            // The out index is 0 when the list is empty. Callers must check the returned clip for
            // null rather than trust the index.
            index = clip_Index;

            if(clips.Count > 0 && clips[index] != null) {
                return clips[index];
            } else {
                return null;
            }
        }
    }
}
