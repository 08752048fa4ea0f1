namespace BrinoRel.UI.Component
{
    /// <summary>
    /// UI事件类型
    /// </summary>
    public enum IFUIEventType
    {
        /// <summary>
        /// 按钮点击
        /// </summary>
        ButtonTouch,
    }
}
