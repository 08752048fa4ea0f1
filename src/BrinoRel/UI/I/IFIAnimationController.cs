/*
 * Interface for a window's enter and exit animations, with optional completion callbacks.
 */
namespace BrinoRel.UI.I
{
    /// <summary>
    /// 窗口的动画控制器(入场/离场)
    /// </summary>
    public interface IFIAnimationController
    {
        void PlayClipIn(System.Action cb = null);

        void PlayClipOut(System.Action cb = null);

        void StopAnimation();
    }
}
