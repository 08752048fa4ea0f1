/*
 * Toggles a menu between folded and unfolded positions with DOTween, tweening the menu's local y
 * and spinning the fold button. Start tags three buttons with an op parameter and wires the fold
 * button's click to MenuFold. mMenuFolded holds the current state. Each MenuFold call flips it and
 * starts a position tween and a rotation tween, each 0.75 seconds with a bounce ease, which write
 * their values through OnMenuFoldingUpdate and OnMenuRotateUpdate.
 */
using DG.Tweening;
using BrinoRel.UI.Component;
using BrinoRel.Util;
using UnityEngine;
using UnityEngine.UI;

public class MenuFoldRight : IFBaseComponent
{
    [HeaderName("扩展组件")]
    public GameObject mMenuTrans;

    [HeaderName("菜单折叠按钮")]
    public IFUIButton mMenuBtnFold;

    [HeaderName("菜单按钮(折叠)")]
    public Sprite mMenuIconFolded;

    [HeaderName("菜单按钮(展开)")]
    public Sprite mMenuIconUnFold;

    [HeaderName("菜单折叠后的坐标")]
    public int mMenuFoldedY;

    [HeaderName("菜单签到按钮")]
    public IFUIButton mMenuBtnDailySign;

    [HeaderName("菜单设置按钮")]
    public IFUIButton mMenuBtnSetting;

    /// <summary>
    /// False at first, so the first click folds the menu.
    /// </summary>
    protected bool mMenuFolded;
    protected RectTransform mMenuTransObjectTransform;

    Ease mEaseType = Ease.OutBounce;

    private void Start()
    {
        mMenuBtnFold.UpdateParam("op", "Menu_Fold");
        mMenuBtnDailySign.UpdateParam("op", "Menu_DailySign");
        mMenuBtnSetting.UpdateParam("op", "Menu_Setting");
        
        mMenuBtnFold.SetButtonOnClickedCallBack(obj =>
        {
            MenuFold();
        });
    }

    private void Update()
    {
    }

    public void MenuFold()
    {
        float time = 0.75f;
        Image foldImage = mMenuBtnFold.GetComponent<Image>();

        // When unfolding, the position returns to local y 0 and the button rotation tweens to 360
        // degrees; both tweens end in OnMenuFoldingComplete.
        if (mMenuFolded)
        {
            mMenuFolded = false;
            float transY = mMenuTrans.transform.localPosition.y;
            // The getter returns the y captured at click time, so the tween starts from there and
            // sets y through OnMenuFoldingUpdate on each step.
            DOTween.To(()=> transY, v => OnMenuFoldingUpdate(v),0, time).SetEase(mEaseType).OnComplete(()=> OnMenuFoldingComplete());
            
            Vector3 eulerAngles = mMenuBtnFold.transform.rotation.eulerAngles;
            DOTween.To(()=> eulerAngles.z, v => OnMenuRotateUpdate(v),360, time).SetEase(mEaseType).OnComplete(()=> OnMenuFoldingComplete());

            foldImage.sprite = mMenuIconUnFold;
        }
        else
        {
            mMenuFolded = true;
            foldImage.sprite = mMenuIconFolded;
            float transY = mMenuTrans.transform.localPosition.y;
            DOTween.To(()=> transY, v => OnMenuFoldingUpdate(v),mMenuFoldedY, time).SetEase(mEaseType).OnComplete(()=> OnMenuFoldingComplete());
            
            Vector3 eulerAngles = mMenuBtnFold.transform.rotation.eulerAngles;
            // When folding, the rotation tweens toward 0 degrees and ends in OnMenuRotateComplete,
            // which reapplies the folded sprite if the menu is still folded.
            DOTween.To(()=> eulerAngles.z, v => OnMenuRotateUpdate(v),0, time).SetEase(mEaseType).OnComplete(()=> OnMenuRotateComplete());
        }
    }

    public void OnMenuFoldingUpdate(float y)
    {
        Vector3 pos = mMenuTrans.transform.localPosition;
        pos.y = y;
        mMenuTrans.transform.localPosition = pos;
    }

    public void OnMenuFoldingComplete()
    {
    }
    
    public void OnMenuRotateUpdate(float angle)
    {
        mMenuBtnFold.transform.localRotation = Quaternion.Euler(0,0,angle);
    }

    public void OnMenuRotateComplete()
    {
        Image foldImage = mMenuBtnFold.GetComponent<Image>();
        if (mMenuFolded)
        {
            foldImage.sprite = mMenuIconFolded;
        }
    }
}
