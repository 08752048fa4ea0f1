/*
 * Slides a bottom panel horizontally in or out by tweening the left and right offsets of its
 * RectTransform together, so the panel keeps its width while it moves. Subclasses supply ShowNew
 * and HideNew. ShowAni calls ShowNew first and then tweens the offset to 0. HideAni tweens the
 * offset away and calls HideNew only when the tween completes. mAniTween holds the one running
 * tween, and each new animation kills it first so two tweens never write the offsets at once.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using BrinoRel.UI.Component;
using BrinoRel.Util;

/// <summary>
/// Base for panels that slide horizontally; anidir -1, 1 or 0 picks the direction, or no animation.
/// </summary>
public abstract class PanelBottom : IFUIPanel
{
    public Ease mEaseType = Ease.Linear;//动画
    /// <summary>
    /// Only one tween is kept; ShowAni and HideAni kill it before starting another.
    /// </summary>
    protected Tweener mAniTween;//本面板的动画tween

    /// <summary>
    /// Called by ShowAni before the slide starts; ani is false only when anidir is 0.
    /// </summary>
    public abstract void ShowNew(Action cb=null, bool ani = true);
    public abstract void HideNew(Action cb = null);

    /// <summary>
    /// Shows the panel at an offset and tweens it back to 0 over 0.25 s. With anidir -1 and a width
    /// of 720, the offset runs 720 → 0, entering from the right; with 1 it runs -720 → 0, entering
    /// from the left. Any other value snaps the offset to 0 at once. Without a RectTransform the
    /// panel is shown but never positioned.
    /// </summary>
    public void ShowAni(int anidir)
    {
        if (mAniTween != null) mAniTween.Kill();//杀掉前一个动画tween
        // ShowNew runs before the tween so the panel is active while it moves.
        ShowNew(null,anidir!=0);

        RectTransform rectTransform = this.GetComponent<RectTransform>();
        if (rectTransform != null)
        {
            float width = rectTransform.rect.width;

            if (anidir == -1)
            {
                // The getter returns the fixed start value; DOTween interpolates from it to 0 and
                // pushes each value through OnShowAniUpdate.
                mAniTween = DOTween.To(() =>
                {
                    return width;
                },
                (v) =>
                {
                    OnShowAniUpdate(v);
                },
                 0, 0.25f
                ).SetEase(mEaseType).OnComplete(() =>
                {
                    OnShowAniComplete();
                });
            }
            else if (anidir == 1)
            {
                mAniTween = DOTween.To(() =>
                {
                    return -width;
                },
                (v) =>
                {
                    OnShowAniUpdate(v);
                },
                 0, 0.25f
                ).SetEase(mEaseType).OnComplete(() =>
                {
                    OnShowAniComplete();
                });
            }
            else
            {
                OnShowAniUpdate(0);
            }
        }
    }

    /// <summary>
    /// Writes the same x to offsetMin and offsetMax, so both edges shift equally and the width is
    /// preserved; 0 is the resting position.
    /// </summary>
    public void OnShowAniUpdate(float offsetX)
    {
        RectTransform rectTransform = this.GetComponent<RectTransform>();
        if (rectTransform != null)
        {

            Vector2 offsetmin = rectTransform.offsetMin;
            offsetmin.x = offsetX;
            rectTransform.offsetMin = offsetmin;
            Vector2 offsetmax = rectTransform.offsetMax;
            offsetmax.x = offsetX;
            rectTransform.offsetMax = offsetmax;
        }
    }


    public void OnShowAniComplete()
    {

    }
    /// <summary>
    /// Slides the panel out from offset 0 to -width (anidir -1) or +width (anidir 1), then hides it
    /// in OnHideAniComplete. With anidir 0 it hides at once. Nothing happens, not even HideNew,
    /// when the object is inactive in the hierarchy or has no RectTransform.
    /// </summary>
    public void HideAni(int anidir=0)
    {
        if (this.gameObject.activeInHierarchy)
        {

            RectTransform rectTransform = this.GetComponent<RectTransform>();
            if (rectTransform != null)
            {
                if (mAniTween != null) mAniTween.Kill();//杀掉前一个动画tween

                float width = rectTransform.rect.width;

                if (anidir == -1)
                {
                    mAniTween = DOTween.To(() =>
                    {
                        return 0;
                    },
                    (v) =>
                    {
                        // Hiding reuses the show setter, because both only move the offsets.
                        OnShowAniUpdate(v);
                    },
                    -width, 0.25f
                    ).SetEase(mEaseType).OnComplete(() =>
                    {
                        OnHideAniComplete();
                    });
                }
                else if (anidir == 1)
                {
                    mAniTween = DOTween.To(() =>
                    {
                        return 0;
                    },
                    (v) =>
                    {
                        OnShowAniUpdate(v);
                    },
                    width, 0.25f
                    ).SetEase(mEaseType).OnComplete(() =>
                    {
                        OnHideAniComplete();
                    });
                }
                else
                {
                    HideNew(null);
                }
            }
        }
    }
    /// <summary>
    /// Hiding is deferred to here so the panel stays visible until the slide ends.
    /// </summary>
    public void OnHideAniComplete()
    {
        HideNew(null);
    }
}
