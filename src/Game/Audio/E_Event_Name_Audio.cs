/*
 * Audio event names marked Event_Enum; Audio_Play is the only member.
 */
namespace Game.Audio
{
    [Event_Enum]
    public enum E_Event_Name_Audio
    {
        Audio_Play,
    }
}
