/*
 * Handles the cat panel's button events and filter state. Row buttons send selectcat, upgradeitem
 * or getitem with an id, and filter buttons send filter with ft. OnBtnOperPanel routes each op to
 * player data, the scene, the camera and the scroll list, then marks the event done. ShowNew
 * resets the filter to all and picks the gold widget's follow target, and the widget is switched
 * on in the next Update.
 */
using DG.Tweening;
using BrinoRel.Animation;
using BrinoRel.UI.Component;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelCat : PanelBottom
{
    [HeaderName("滚动面板")]
    public UICatScrollList mScrollView;

    [HeaderName("金币提示组件")]
    public UIGold mUIGold;
    [HeaderName("金币提示组件位置")]
    public Transform mUIGoldTargetTransform;
    [HeaderName("金币提示组件位置(无动画)")]
    public Transform mUIGoldTargetTransformNoAni;

    [HeaderName("过滤按钮")]
    public System.Collections.Generic.List<IFUISelectButton> mIFUISelectButton_Filter;
    
    
    protected bool mNeedUpdate = false;
    
    public static readonly int FILTER_ALL = 0;
    public static readonly int FILTER_D = 1;
    public static readonly int FILTER_C = 2;
    public static readonly int FILTER_B = 3;
    public static readonly int FILTER_A = 4;
    public static readonly int FILTER_S = 5;
   

    private new void Awake()
    {
        base.Awake();

        if (mScrollView == null)
        {
            mScrollView = GetComponentInChildren<UICatScrollList>();
        }
    }

    void Start()
    {
        base.Start();
    }

    void Update()
    {
        base.Update();
        
        if(mNeedUpdate)
        {
            mNeedUpdate = false;
            mUIGold.gameObject.SetActive(true);
        }
    }
    
    public override void OnBtnOperPanel(string op, IFUIEvent evt)
    {
        if (op == "selectcat") // 猫咪选择
        {
           int id = GetIntParamKV("id", evt.TargetParams); // 找到猫的id
            // The camera moves only for an owned cat with a positive id, and only when the scene
            // returns a matching cat object.
            if (id > 0 && DPlayerHelper.Instance.HaveCat(id))
            {
                SpineCat spineCat = GameScene.instance.GetCat(id);
                if (spineCat != null)
                {
                    GMainGame.Instance.HideMenuButton();
                    SCameraController.Instance.MoveToLocation(spineCat.gameObject.transform);// 镜头移动一下到此
                }
            }
            evt.Done();
        }
        else if (op == "upgradeitem") // 升级猫咪
        {
            int id = GetIntParamKV("id", evt.TargetParams);
            bool result = false;
            if (id > 0)
            {
                // Sound and effect follow only a true result, and the effect plays only if the
                // cat's row currently exists in the list.
                result = DPlayerHelper.Instance.UpgradeCat(id); // 升级做好检查和数据修改
            }

            if (result == true)
            {
                //播放声音
                IFSoundManager.Instance.PlayerSound_Upgrade();
                
                UICatItem ui = mScrollView.GetCatItem(id); // 通过规则找到猫
                if (ui != null)
                {
                    ui.PlayUpgradeEffect(); // 播放猫咪升级特效
                }
            }

            evt.Done();
        }
        else if (op == "getitem") // 猫咪收养
        {
            int id = GetIntParamKV("id", evt.TargetParams);
            if (id > 0)
            {
                // The menu is hidden before the cat is added, so it stays hidden even when
                // AddNewCat returns null.
                GMainGame.Instance.HideMenuButton(); // 托管显示隐藏动画按钮
                DMiao miao = DPlayerHelper.Instance.AddNewCat(id); // 猫咪到数据集中
                if (miao != null)
                {
                    SpineCat cat = GameScene.instance.AddCat(miao);
                    if (cat != null)
                    {
                        SCameraController.Instance.MoveToLocation(cat.gameObject.transform);
                    }
                }

                // Sdk
                int count = DPlayerHelper.Instance.CatCount();
                if (count > 0)
                {
                    SDKManager.SendEventS("Cat", "count", count);
                }

                GMainGame.Instance.ShowGetNewCat(id);
                GameScene.instance.UpdateNavItems(); // 刷新图鉴红点
            }

            evt.Done();
        }
        else if (op == "filter") // 筛选类型的按钮树
        {
            // Values 0 to 5 change the list filter. Any other value leaves the filter as it was,
            // and every filter button is deselected unless one carries that same ft.
            int filter = GetIntParamKV("ft", evt.TargetParams);
            if (filter == FILTER_ALL)
            {
                SelectAll();
            }
            else if (filter == FILTER_D)
            {
                SelectCat(filter);
            }
            else if(filter == FILTER_C)
            {
                SelectCat(filter);
            }
            else if(filter == FILTER_B)
            {
                SelectCat(filter);
            }
            else if(filter == FILTER_A)
            {
                SelectCat(filter);
            }
            else if(filter == FILTER_S)
            {
                SelectCat(filter);
            }
            
            SelectedFilterButton(filter);

            evt.Done();
        }
    }

    public override void ShowNew(System.Action cb = null, bool ani = true)
    {
        // Reopening always resets the list to all cats and marks the all button as selected.
        Show(cb);
        SelectAll();
        SelectedFilterButton(FILTER_ALL);
        
        // With ani true the gold widget follows mUIGoldTargetTransformNoAni; with ani false it
        // follows mUIGoldTargetTransform.
        if (ani)
        {
            mUIGold.mFollowTargetTransform = mUIGoldTargetTransformNoAni; // 金币动态替换位置
        }
        else
        {
            mUIGold.mFollowTargetTransform = mUIGoldTargetTransform;
        }
        
        // The gold widget is turned on in the next Update rather than here.
        mNeedUpdate = true;
    }

    /// <summary>
    /// Goes straight to base.Hide, so unlike Hide it leaves the gold widget's active state
    /// unchanged.
    /// </summary>
    public override void HideNew(System.Action cb = null)
    {
        base.Hide(cb);
    }

    public void Hide(System.Action cb = null)
    {
        mUIGold.gameObject.SetActive(false);
        base.Hide(cb);
    }
    
    private void SelectedFilterButton(int filter)
    {
        if (mIFUISelectButton_Filter != null)
        {
            for (int i = 0; i < mIFUISelectButton_Filter.Count; i++)
            {
                IFUISelectButton button = mIFUISelectButton_Filter[i];
                // A button without an ft param reads -1, which no filter value equals, so it is
                // never selected.
                int r1 = button.GetIntParamKV("ft", -1);
                button.Select = (r1 == filter);
            }
        }
    }

    private void SelectAll()
    {
        mScrollView.SelectAll();
    }

    private void SelectCat(int r1)
    {
        mScrollView.SelectCat(r1);
    }

    /// <summary>
    /// Only stores the id. The list scrolls to it on its next rebuild, such as the one queued by
    /// ShowNew's SelectAll, and then clears it.
    /// </summary>
    internal void SelectCatById(int id)
    {
        mScrollView.mFocusCatId = id;
    }

    public UICatItem FindFirstCat()
    {
        return mScrollView.GetFirstCat();
    }
}
