/// <summary>
/// Event_Timer的静态模块
/// </summary>
public class Event_Timer_Module : Singleton_Static<Event_Timer_Module>
{
    
}
