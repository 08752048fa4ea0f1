namespace BrinoRel.Event
{
    /// <summary>
    /// 事件工具(各界面以 using static 引入)
    /// </summary>
    public static class EventKit
    {
    }
}
