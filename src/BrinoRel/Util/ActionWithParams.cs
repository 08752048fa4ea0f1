namespace BrinoRel.Util
{
    /// <summary>
    /// 无参数回调
    /// </summary>
    public delegate void ActionWithParams();

    /// <summary>
    /// 带一个参数的回调
    /// </summary>
    public delegate void ActionWithParams<T>(T arg);
}
