namespace Game.Event
{
    /// <summary>
    /// 事件包装的标记接口 - Event_Module 以它保存不同参数个数的 Event_Action
    /// </summary>
    public interface I_Event_Action
    {
    }
}
