namespace BrinoRel.UI.Component.D
{
    /// <summary>
    /// 按钮的默认行为
    /// </summary>
    public enum IFBtnHandle
    {
        /// <summary>
        /// 调试，默认点击会输出调试信息
        /// </summary>
        DEBUG,
        /// <summary>
        /// 不响应,阻止点击穿透
        /// </summary>
        BLANK,
        /// <summary>
        /// 默认关闭窗口
        /// </summary>
        CLOSEPANEL,
        /// <summary>
        /// 自定义
        /// </summary>
        CUSTOM,
    }
}
