/*
 * Runs the first guide as a chain of steps. The name of the current step (lv1_0 to lv1_3) is kept
 * in GuideHelper under the key GuideLv1. Update polls while mShowGuide is false: once the delay
 * has run out and no panel is open, it starts the step that matches the saved name and sets
 * mShowGuide, which stops the polling. Each step hooks callbacks on buttons and panels. When the
 * step's goal is reached, those callbacks save the next step name and clear mShowGuide, so the
 * following Update starts that step. Any other saved name destroys this object and marks the guide
 * done.
 */
using System;
using UnityEngine;

public class GuideLv1 : MonoBehaviour
{
	private static readonly string GuideKey = "GuideLv1";
	[HeaderName("延迟")]
	public float mShowDelay = 0.5f;
    private bool mShowGuide;

    [HeaderName("猫爪按钮")]
    public BtnTouchGold mLv1_0_TouchedButton;
    protected int mLv1_0_TouchedCount;
	
	[HeaderName("底部弹出按钮层")]
	public MenuButton mLv1_1_MenuButton;
	[HeaderName("家具按钮")]
	public BrinoRel.UI.Component.IFUIButton mLv1_1_FurnitureButton;
	[HeaderName("家具面板")]
	public UIPanelFurniture mLv1_1_UIPanelFurniture;
	
	[HeaderName("底部弹出按钮层")]
	public MenuButton mLv1_2_MenuButton;
	[HeaderName("猫咪按钮")]
	public BrinoRel.UI.Component.IFUIButton mLv1_2_CatButton;
	[HeaderName("猫咪面板")]
	public UIPanelCat mLv1_2_UIPanelCat;
	
	[HeaderName("获得猫咪面板")]
	public UIPanelGetNewCat mLv1_3_UIPanelGetNewCat;
	
	void Start()
	{
	}

	void Update()
	{
		if (!mShowGuide)
		{
			// The delay is only restored in the lv1_1 paths; otherwise, once it is negative, the
			// check runs every frame.
			mShowDelay -= Time.deltaTime;
			if (mShowDelay < 0)
			{
				var step = GuideHelper.Instance.GetGuideData(GuideKey);
				if (!GMainGame.Instance.IsAnyPanelPop())
				{
					
					// An empty value means nothing has been saved yet, so a first run begins here.
					if (step == "lv1_0" || step == "")
					{
                        ShowGuideLv1_0();
						return;
					}
					if (step == "lv1_1")
					{
						ShowGuideLv1_1();
						return;
					}
					if (step == "lv1_2")
					{
						ShowGuideLv1_2();
						return;
					}
					if (step == "lv1_3")
					{
						ShowGuideLv1_3();
						return;
					}
					mShowGuide = true;
					Destroy(gameObject);
					GuideHelper.AllDone();				
				}
			}
		}
	}

    /// <summary>
    /// 猫爪按钮
    /// </summary>
    private void ShowGuideLv1_0()
    {
        mShowGuide = true;
        mLv1_0_TouchedButton.SetAutoIncrese(false);
		// The click layer is hidden so that touches reach the touch button.
		GuideHelper.Instance.HideClickPanel();
        GuideHelper.Instance.ShowHandArrow(mLv1_0_TouchedButton.transform);
        GuideHelper.Instance.ShowText("点击猫爪10次，赚取猫爪币。");
        mLv1_0_TouchedButton.SetButtonOnTouchedCallBack(() =>
            {
                mLv1_0_TouchedCount++;
                // For example, the third touch shows 3/10.
                GuideHelper.Instance.ShowText(string.Format("点击猫爪{0}/10次，赚取猫爪币。",mLv1_0_TouchedCount));
                if (mLv1_0_TouchedCount >= 10)
                {
                    // HideAll also hides the click layer. SetClickCallBack below shows it again
                    // and waits for a tap, which saves lv1_1.
                    GuideHelper.Instance.HideAll();
                    mLv1_0_TouchedButton.SetAutoIncrese(true);
                    mLv1_0_TouchedButton.SetButtonOnTouchedCallBack(null);
                    GuideHelper.Instance.ShowText("猫爪会自动上升，点击可加速猫爪币收取速度");
                    GuideHelper.Instance.SetClickCallBack((GameObject gobj) =>
                        {
						GuideHelper.Instance.SaveGuideData(GuideKey, "lv1_1");
						GuideHelper.Instance.HideAll();
                            mShowGuide = false;
                        });
                }
            });
    }
	
	/// <summary>
	/// 家具按钮
	/// </summary>
	private void ShowGuideLv1_1()
	{
		mShowGuide = true;
		
		GuideHelper.Instance.HideAll();
		GuideHelper.Instance.ShowHandArrow(mLv1_1_FurnitureButton.transform);
		GuideHelper.Instance.ShowText("来买一件家具吧！");
		// cb is declared before it is assigned so the lambda can remove itself after the first
		// click.
		Action<GameObject> cb = null;
		cb = (GameObject obj) =>
		{
			GuideHelper.Instance.HideAll();
			mLv1_1_FurnitureButton.RemoveExtButtonOnClickedCallBack(cb);
		};
		mLv1_1_FurnitureButton.AddExtButtonOnClickedCallBack(cb);
		
		mLv1_1_MenuButton.SetGuideLv1ShowCB(() =>
		{
			mLv1_1_MenuButton.SetGuideLv1ShowCB(null);
			var item = mLv1_1_UIPanelFurniture.FindFirstFurniture();
			// The buy button must be active. The arrow goes to a GuidePosition marker inside the
			// button if one exists.
			if (item != null && item.mBuyButton.gameObject.activeInHierarchy)
			{
				GuidePosition gp = item.mBuyButton.GetComponentOrInChindren<GuidePosition>();
				if (gp != null)
				{
					GuideHelper.Instance.ShowHandArrow(gp.transform);
				}
				else
				{
					GuideHelper.Instance.ShowHandArrow(item.mBuyButton.transform);
				}
				GuideHelper.Instance.ShowText("点击购买可以用购买第一件家具吧！");
				item.mBuyButton.AddExtButtonOnClickedCallBack((GameObject obj) =>
				{
					GuideHelper.Instance.HideAll();
					item.mBuyButton.ClearExtButtonOnClickedCallBack();
					GuideHelper.Instance.SaveGuideData(GuideKey, "lv1_2");
					mShowDelay = 0.5f;
					mShowGuide = false;
				});
			}
			else // 按钮不可点: 菜单关闭后再引导
			{
				// No step is saved here, so after another 0.5 s lv1_1 starts again from the
				// beginning.
				mShowDelay = 0.5f;
				mShowGuide = false;
			}
		});
	}
	
	/// <summary>
	/// 带猫咪按钮
	/// </summary>
	private void ShowGuideLv1_2()
	{
		mShowGuide = true;
		
		GuideHelper.Instance.HideAll();
		GuideHelper.Instance.ShowHandArrow(mLv1_2_CatButton.transform);
		GuideHelper.Instance.ShowText("太棒了，我们现在可以收养猫咪了！");
		// lv1_3 is saved as soon as this step starts, so a restart before the cat is adopted
		// resumes at lv1_3.
		GuideHelper.Instance.SaveGuideData(GuideKey, "lv1_3");
		
		Action<GameObject> cb = null;
		cb = (GameObject obj) =>
		{
			GuideHelper.Instance.HideAll();
			mLv1_2_CatButton.RemoveExtButtonOnClickedCallBack(cb);
		};
		mLv1_2_CatButton.AddExtButtonOnClickedCallBack(cb);
		
		mLv1_2_MenuButton.SetGuideLv1ShowCB(() =>
		{
			mLv1_2_MenuButton.SetGuideLv1ShowCB(null);
			var item = mLv1_2_UIPanelCat.FindFirstCat();
			if (item != null && item.mBtnGet.gameObject.activeInHierarchy)
			{
				GuidePosition gp = item.mBtnGet.GetComponentOrInChindren<GuidePosition>();
				if (gp != null)
				{
					GuideHelper.Instance.ShowHandArrow(gp.transform);
				}
				else
				{
					GuideHelper.Instance.ShowHandArrow(item.mBtnGet.transform);
				}
				GuideHelper.Instance.ShowText("让我们来收养第一只猫咪");
				item.mBtnGet.AddExtButtonOnClickedCallBack((GameObject obj) =>
				{
					GuideHelper.Instance.HideAll();
					item.mBtnGet.ClearExtButtonOnClickedCallBack();
					// There is no save and no delay reset here, so the next Update reads the
					// already saved lv1_3 at once.
					mShowGuide = false;
				});
			}
			else // 按钮不可点: 菜单关闭后再引导
			{
				// Because lv1_3 is already saved, the guide moves on to lv1_3 rather than
				// repeating this step.
				mShowGuide = false;
			}
		});

	}

	private void ShowGuideLv1_3()
	{
		mShowGuide = true;
		
		GuideHelper.Instance.HideAll();
		
		// Nothing is shown until the new-cat panel reports that it has closed. The callback is
		// cleared so it runs only once.
		mLv1_3_UIPanelGetNewCat.SetGuidePanelCloseCB(() =>
		{
			mLv1_3_UIPanelGetNewCat.SetGuidePanelCloseCB(null);
			
			GuideHelper.Instance.ShowText("现在，努力赚取猫爪币收养更多的小猫吧！");
			GuideHelper.Instance.SetClickCallBack((GameObject obj) =>
				{
					GuideHelper.Instance.HideAll();
					GuideHelper.Instance.SaveGuideData(GuideKey, "lv1_done");
					// mShowGuide stays true, so this object is not destroyed during this session.
					// On the next launch, lv1_done reaches the destroy branch in Update.
					GuideHelper.AllDone();
				});
		});
	}
}
