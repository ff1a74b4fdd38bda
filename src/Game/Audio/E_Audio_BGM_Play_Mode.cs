/*
 * Background music play modes: single, single loop, list loop and list random.
 */
namespace Game.Audio
{
    /// <summary>
    /// 音乐播放模式
    /// </summary>
    public enum E_Audio_BGM_Play_Mode
    {
        Single,
        Single_Loop,
        List_Loop,
        List_Random
    }
}
