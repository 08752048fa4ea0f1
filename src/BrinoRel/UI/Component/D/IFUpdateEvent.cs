/*
 * Holds one repeating timed callback. Update accumulates elapsed time and fires updateCallBack
 * once updateTick is reached. It returns true when a positive updateCount has just been used up,
 * so the owner can remove the entry; a count of zero or less repeats without end.
 */
using UnityEngine;

using DG.Tweening;
using Spine.Unity;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using BrinoRel.UI.I;
using BrinoRel.Util;

namespace BrinoRel.UI.Component.D
{
    public class IFUpdateEvent
    {
        public string key;
        public float updateTick;
        public int updateCount;

        /// <summary>
        /// 回调对象
        /// </summary>
        public ActionWithParams updateCallBack;

        /// <summary>
        /// 当前更新时间
        /// </summary>
        private float mCurrentUpdateTick;

        internal bool Update(float dt)
        {
            mCurrentUpdateTick += dt;

            if (mCurrentUpdateTick >= updateTick)
            {
                // The accumulator resets to zero instead of subtracting updateTick, so overshoot
                // is dropped: with a tick of 1.0 and frames of 0.3, firing happens at 1.2 and then
                // at 2.4.
                mCurrentUpdateTick = 0f;
                if (updateCallBack != null)
                {
                    updateCallBack();
                }

                // With a count of 2 the first firing returns false and the second returns true; a
                // count of 0 is never decremented and never returns true.
                if (updateCount > 0)
                {
                    updateCount--;
                    //移除
                    if (updateCount == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
