/*
 * Progress bar component that drives a UI Image's fillAmount from a percentage and starts empty
 * once an Image is bound.
 */
using BrinoRel.UI;
using BrinoRel.UI.Component;
using BrinoRel.Util;
using UnityEngine;
using UnityEngine.UI;

namespace BrinoRel.UI.Component
{
    public class IFProgressBar : IFBaseComponent
    {
        [Tooltip("进度条的Image对象")]
        [HeaderName("进度条的Image对象")]
        public UnityEngine.UI.Image bar;
        /// <summary>
        /// Target fill in the 0 to 1 range, stored by SetProgress.
        /// </summary>
        float mTargetPercent;

        protected new void Start()
        {
            base.Start();

            if (bar == null)
            {
                Debug.LogError("ProgressBar需要绑定进度条！");
                return;
            }
            bar.fillAmount = 0f;
        }

        protected new void Update()
        {
            // This Update hides the base one with new, so this call is what keeps queued tick
            // events running.
            base.Update();

            if (bar != null)
            {
                var cur = bar.fillAmount;
                var tg = this.mTargetPercent;
            }
        }

        /// <summary>
        /// Percent is on a 0 to 100 scale and is divided by 100, so 50 gives fill 0.5. With
        /// immediately false, only the target is stored.
        /// </summary>
        public void SetProgress(float percent, bool immediately = true)
        {
            var fac = percent / 100f;
            if (immediately)
            {
                bar.fillAmount = fac;
            }
            mTargetPercent = fac;
        }
    }
}
