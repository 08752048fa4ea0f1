/*
 * A reward popup that shows the gained gold, diamonds or items as icons. Callers add icons with
 * the AddShowItem methods and then call ShowUIPanelGetItem, which shows the panel and lays out
 * every active icon, so icons should be added first. The close button hides the panel and runs the
 * normal callback. The video button plays a reward video; when the SDK reports completion, it
 * hides the panel and runs the double callback. Hiding deactivates the icons, which returns them
 * to a reuse pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using BrinoRel.UI.Component;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class UIPanelGetItem : IFUIAnimatorPanel
{
    [HeaderName("背景层关闭按钮")]
    public IFUIButton mUIButtonClose;
    [HeaderName("看视频双倍按钮")]
    public IFUIButton mUIButtonGet2X;
    [HeaderName("获取道具提示组件")]
    public GameObject mItemIconPrefab;
    [HeaderName("道具提示父节点")]
    public Transform mPreviewParentTransform;

    private bool mInited;
    protected bool mCanShowVideoButton;
    protected Action OnGetItemCallBack;
    protected Action OnGetItemx2CallBack;
    private List<UIPanelGetItemIcon> mItemPreviewList = new List<UIPanelGetItemIcon>();

    void Awake()
    {
        // Init is guarded by mInited, so the second call in ShowUIPanelGetItem does nothing.
        Init();
        base.Awake();
        mUIButtonClose.SetButtonOnClickedCallBack((GameObject obj) =>
            {
                Hide(() =>
                    {
                        OnPanelHide();
                        if (OnGetItemCallBack != null)
                        {
                            OnGetItemCallBack();
                        }
                    });
            });
        mUIButtonGet2X.SetButtonOnClickedCallBack((GameObject obj) =>
            {
                OnPlayVideo();
            });
    }

    protected void Init()
    {
        if (mInited)
        {
            return;        
        }
        mInited = true;
        //自己加上动画处理
        SetAniFadeIn("get_in", true);
        SetAniFadeOut("get_out", true);
    }

    private void OnPanelHide()
    {
        // Deactivated icons become free for InstanceItemObject to reuse.
        mItemPreviewList.ForEach(d => d.gameObject.SetActive(false));
    }

    private void OnPlayVideo()
    {
        if (SDKManager.Instance != null)
        {
            // Without an SDKManager, the tap does nothing and the panel stays open.
            SDKManager.Instance.ShowRewardVideo(() =>
                {
                    GetItem2X();
                });          
        }
    }

    private void GetItem2X()
    {
        Hide(() =>
            {
                OnPanelHide();
                if (OnGetItemx2CallBack != null)
                {
                    OnGetItemx2CallBack();
                }
            });
    }

    public void AddShowItemGold(BigInteger count)
    {
        InstanceItemObject().SetGold(count);
    }

    public void AddShowItemDiamond(int count)
    {
        InstanceItemObject().SetDiamond(count);
    }

    public void AddShowItem(int itemid, int count)
    {
        InstanceItemObject().SetItem(itemid, count);
    }

    public UIPanelGetItemIcon InstanceItemObject()
    {
        // The first inactive icon is reused. A new one is created and kept only when every
        // existing icon is in use.
        var obj = mItemPreviewList.FirstOrDefault(d => !d.gameObject.activeSelf);
        if (obj == null)
        {
            obj = GameObject.Instantiate<GameObject>(mItemIconPrefab, mPreviewParentTransform).GetComponent<UIPanelGetItemIcon>();
            obj.transform.localScale = new Vector3(0, 0, 1);
            obj.transform.localPosition = new Vector3(0, -45, 0);
            mItemPreviewList.Add(obj);
        }
        obj.gameObject.SetActive(true);

        // Zero scale keeps the icon invisible until OnShowGiftItem sets its final scale.
        obj.transform.localScale = Vector3.zero;
        return obj;
    }

    public void ShowUIPanelGetItem(bool canShowVideoButton, Action onGetItemCallBack, Action onGetItemx2CallBack = null)
    {
        // The video button appears only when it is asked for and a reward video is loaded.
        if (canShowVideoButton && SDKManager.Instance != null && SDKManager.Instance.CanPlayRewardVideoLoaded)
        {
            mUIButtonGet2X.gameObject.SetActive(true);
        }
        else
        {
            mUIButtonGet2X.gameObject.SetActive(false);
        }
        mCanShowVideoButton = canShowVideoButton;
        OnGetItemCallBack = onGetItemCallBack;
        OnGetItemx2CallBack = onGetItemx2CallBack;
        Init();
        Show();
        OnShowGiftItem();
    }

    private void OnShowGiftItem()
    {
        //算出在场景中的数量
        int len = 0;
        for (int i = 0; i < mItemPreviewList.Count; i++)
        {
            if (mItemPreviewList[i].gameObject.activeInHierarchy)
            {
                len++;
            }
        }
        // Icons shrink by 0.05 for each icon and are centered as a row. With 3 icons the scale is
        // 0.65 and the width 156, x runs -156, 0, 156, and y is -77.5. With 16 or more icons the
        // scale is zero or negative.
        float scale = 0.8f - len * 0.05f;
        float width = 240 * scale;
        float xlocal = -0.5f * width * len + width * 0.5f;
        for (int i = 0; i < mItemPreviewList.Count; i++)
        {
            if (mItemPreviewList[i].gameObject.activeInHierarchy)
            {
                mItemPreviewList[i].transform.localScale = new Vector3(scale, scale, 1);
                mItemPreviewList[i].transform.localPosition = new Vector3(xlocal, -45 - 50*scale, 0);
                xlocal += width;
            }
        }
    }
}
