/*
 * Helpers that find an animation clip by name in an Animator's controller and attach an
 * end-of-clip event to it while mapping it into an override controller.
 */
using UnityEngine;


namespace BrinoRel.Util
{
    public class AnimatorHelper
    {
        //GetAnimationClip
        public static AnimationClip GetAnimationClip(Animator animator, string name)
        {
            // Unity's boolean check treats both null and destroyed animators as missing.
            if (!animator)
            {
                return null;
            }
            // Linear search; when several clips share a name, the first exact match wins.
            foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
            {
                if (clip.name == name)
                {
                    return clip;
                }
            }
            return null;
        }

        /// <summary>
        /// 动画添加自定义事件
        /// </summary>
        /// <param name="animator"></param>
        /// <param name="aniname"> 对应控制器中的该ID的Animation对象</param>
        /// <param name="evtFunction">回调方法名（预防未设定的情况）</param>
        public static void AddAnimationEvent(Animator animator, AnimatorOverrideController animatorOverrideController, string aniname, string evtFunction = null)
        {
            AnimationClip animationClip = AnimatorHelper.GetAnimationClip(animator, aniname);
            // Both the event and the override mapping are applied only when the clip is found;
            // otherwise only a warning is logged.
            if (animationClip != null)
            {
                //如果对应自定义事件方法名不为空，则在对应的动画上生成挂接动画事件
                if (evtFunction != null && evtFunction.Length > 0 && !System.Array.Exists(animationClip.events, e => e.functionName == evtFunction))
                {
                    // Reached only for a non-empty function name not already on the clip, so
                    // repeat calls add no duplicate event.
                    AnimationEvent evt = new AnimationEvent();
                    // Placing the event at the clip's length makes it fire when the clip finishes.
                    evt.time = animationClip.length;
                    evt.functionName = evtFunction;
                    //添加到动画的事件组中
                    animationClip.AddEvent(evt);
                }
                //用AnimatorOverrideController覆盖动画控制器中对应的status名称的动画Key
                animatorOverrideController[aniname] = animationClip;
            }
            else
            {
                Debug.LogWarning(string.Format("AnimatorHelper.AddAnimationEvent, {0} Animation not found!", aniname));
            }
        }
    }
}
