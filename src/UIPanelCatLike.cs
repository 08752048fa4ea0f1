/*
 * Shows one cat's intimacy page. For a cat the player owns, it fills the name, personality,
 * description, rarity sprite, level, intimacy bar and the items the next intimacy level costs; for
 * a cat not owned, it shows only the name and rarity. SetCatId picks the cat and raises flags, and
 * Update then runs InitCat on the next frame and UpdateUI while the pending flag is set. Button
 * ops sent to OnBtnOperPanel spend items to raise intimacy, step to the neighbouring cat id, or
 * cycle test poses. Hide plays a fade-out clip whose end event, attached in Awake, deactivates the
 * panel and runs the stored callback.
 */
using BrinoRel;
using BrinoRel.UI.Component;
using BrinoRel.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// 点击猫猫的亲密度界面
public class UIPanelCatLike : IFUIPanel
{
	//猫咪
	[HeaderName("猫咪")]
	public SpineCat mSpineCat;
	//名字
	[HeaderName("名字")]
	public Text mText_Name;
	//等级
	[HeaderName("等级")]
	public Text mText_Lv;
	//品质
	[HeaderName("稀有度")]
	public Image mText_R1;
	//性格
	[HeaderName("性格")]
	public Text mText_p;
	//描述
	[HeaderName("描述")]
	public Text mText_detail;
	//亲密度进度
	[HeaderName("亲密度进度")]
	public IFProgressBar mIFProgressBar_Like;
	//提升亲密度标签
	[HeaderName("提升亲密度标签")]
	public GameObject mGameObject_Upgrade;
	//提升亲密度按钮
	[HeaderName("提升亲密度按钮")]
	public IFUIButton mIFUIButton_Upgrade;
	//稀有度图片
	[HeaderName("稀有度图片")]
	public List<Sprite> mCatR1Sprites;

	//提升需要的猫猫道具
	[HeaderName("提升需要的道具")]
	public List<UIPanelCatLike_Item> mUIPanelCatLike_Item;

	//向左按钮
	[HeaderName("向左按钮")]
	public IFUIButton mIFUIButton_PreCat;
	//向右按钮
	[HeaderName("向右按钮")]
	public IFUIButton mIFUIButton_NextCat;

	//动画组件
	public Animator mAnimator;
	/// <summary>
	/// Copy of the Animator's controller that Awake installs in its place so the fade clips can
	/// carry end events.
	/// </summary>
	protected AnimatorOverrideController mAnimatorOverrideController;
	protected static readonly string ANI_FadeIn = "Panellike_in";
	protected static readonly string ANI_FadeOut = "Panellike_out";
	/// <summary>
	/// False after SetCatId until InitCat runs.
	/// </summary>
	protected bool mInitCat;

	/// <summary>
	/// Configured cat id being shown; the previous and next buttons change it by exactly one.
	/// </summary>
	protected int catid;

	#region 测试按钮
	[HeaderName("测试按钮，下一个动画")]
	public IFUIButton mIFUIButton_NextAnimation;
	[HeaderName("测试按钮，下一个骨骼")]
	public IFUIButton mIFUIButton_NextSlot;
	[HeaderName("测试，当前骨骼")]
	public Text mCurrentSlot;
	[HeaderName("测试，当前动画")]
	public Text mCurrentAnimation;
	/// <summary>
	/// Test-only pose and animation lists, built on first use by InitCatTest; the two indexes below
	/// wrap to 0 past the end.
	/// </summary>
	private List<string> mAnimationNameList;
	private List<string> mSlotNameList;
	private int mAnimationNameIndex;
	private int mSlotNameIndex;
	#endregion
	void Awake()
    {
        base.Awake();

		mAnimator = mAnimator ?? GetComponent<Animator>();
		// The override controller is built only when none is set yet; without the swap the
		// fade-out clip would not reach OnAniClipOutFinished, and an animated Hide would never
		// deactivate the panel.
		if(mAnimator) if (!mAnimatorOverrideController)
		{
			mAnimatorOverrideController = new AnimatorOverrideController(mAnimator.runtimeAnimatorController);
			AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_FadeIn, "OnAniClipInFinished");
			AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_FadeOut, "OnAniClipOutFinished");
			mAnimator.runtimeAnimatorController = mAnimatorOverrideController;
		}
    }

	void Start()
    {
        base.Start();

		//初始化猫咪
		InitCat();

		UpdateUI();
	}

    void Update()
    {
        base.Update();
		// Returning here delays UpdateUI to the frame after InitCat.
		if(!mInitCat)
        {
			InitCat();
			return;
        }

		if (mNeedUpdate)
        {
			mNeedUpdate = false;
			UpdateUI();
        }

	}

	/// <summary>
	/// Starts true so the first Update refreshes the UI; SetCatId sets it again.
	/// </summary>
	protected bool mNeedUpdate = true;

	/// <summary>
	/// Set when the shown cat changes, so UpdateUI reapplies cat data and skin only then and not on
	/// every refresh.
	/// </summary>
	protected bool mNeedUpdateCatSkin;
	internal void SetCatId(int id) {

		this.catid = id;
		mInitCat = false;
		mNeedUpdate = true;
		mNeedUpdateCatSkin = true;
    }

	protected void InitCat()
    {
		// Set first, so a missing spine view or unknown cat still counts as done and each SetCatId
		// gets a single attempt.
		mInitCat = true;
		if (mSpineCat)
		{
			DMiao miao = DPlayerHelper.Instance.GetCatById(this.catid);
			if (miao != null)
			{
				mSpineCat.RandomCatState = false;
				mSpineCat.SetCatData(miao, true);
				mSpineCat.UpdateSkin();
			}
		}
	}
	public override void OnBtnOperPanel(string op, IFUIEvent evt)
	{
		if (op == "fadeout")
		{
			//隐藏
			this.Hide();
		}	
		else if(op == "catupgrade")
		{
			//升级
			CD2CatLike catLike = null;
			DMiao miao = DPlayerHelper.Instance.GetCatById(this.catid);
			if(miao != null)
			{
				// Looks up the cost of the next intimacy level; with no config row for mIntimacy +
				// 1, catLike stays null and the op does nothing.
				catLike = CfgDataHelper.Instance.GetCD2CatLikeByIDLevel(miao.id, miao.mIntimacy + 1);
			}
			if(catLike != null)
			{
				// Both requirements are checked before anything is removed, so a player short of
				// either item loses nothing; a slot whose id or count is 0 or less is not a
				// requirement.
				bool enoughFlag = true;
				if(catLike.i1id > 0 && catLike.i1c > 0)
				{
					int count = DPlayerHelper.Instance.GetItemCountByID(catLike.i1id);
					if (count < catLike.i1c)
						enoughFlag = false;
				}
				if (enoughFlag && catLike.i2id > 0 && catLike.i2c > 0)
				{
					int count = DPlayerHelper.Instance.GetItemCountByID(catLike.i2id);
					if (count < catLike.i2c)
						enoughFlag = false;
				}
				if(enoughFlag)
				{
					if (catLike.i1id > 0 && catLike.i1c > 0)
					{
						// Items are removed by passing AddItem a negative count, e.g. a cost of 3
						// passes -3.
						DPlayerHelper.Instance.AddItem(catLike.i1id, -catLike.i1c);
					}
					if (catLike.i2id > 0 && catLike.i2c > 0)
					{
						DPlayerHelper.Instance.AddItem(catLike.i2id, -catLike.i2c);
					}
					// Raising intimacy moves to the next cost row, so UpdateUI refreshes the item
					// slots and the bar.
					miao.mIntimacy++;
					UpdateUI();
				}
			}
		}
		else if(op == "precat")
        {
			//向左切换猫猫
			int minCatId = 0;
			// Scans the configured cats for the smallest id; with an empty list the bound stays 0.
			List<CD1Miao> miaoList = CfgDataHelper.Instance.CfgCD1MiaoList;
			if (miaoList.Count > 0)
			{
				minCatId = miaoList[0].id;
			}
			for (int i = 0; i < miaoList.Count; i++)
			{
				if (minCatId > miaoList[i].id)
				{
					minCatId = miaoList[i].id;
				}
			}
			if (this.catid > minCatId)
			{
				// Steps only to the id one below; if the player lacks that cat, e.g. owns 3 and 5
				// but not 4, moving back from 5 leaves the panel on 5.
				int prevCatId = this.catid - 1;
				if (DPlayerHelper.Instance.HaveCat(prevCatId))
				{
					this.catid = prevCatId;
					mNeedUpdateCatSkin = true;
					UpdateUI();
                }
			}
		}
		else if(op == "nextcat")
        {
			//向右切换猫猫
			int maxCatId = 0;
			// Mirror of precat with the largest configured id as the upper bound, so from id 3
			// with a maximum of 3 nothing happens.
			List<CD1Miao> miaoList = CfgDataHelper.Instance.CfgCD1MiaoList;
			if (miaoList.Count > 0)
			{
				maxCatId = miaoList[0].id;
			}
			for (int i = 0; i < miaoList.Count; i++)
			{
				if (maxCatId < miaoList[i].id)
				{
					maxCatId = miaoList[i].id;
				}
			}
			if (this.catid < maxCatId)
			{
				int nextCatId = this.catid + 1;
				if (DPlayerHelper.Instance.HaveCat(nextCatId))
				{
					this.catid = nextCatId;
					mNeedUpdateCatSkin = true;
					UpdateUI();
				}
			}
		}
		//Debug
		else if (op == "nextstate")
		{
			InitCatTest();
			if (mSpineCat)
			{
				// Picks the next of the six poses, wrapping to the first after the last, and
				// restarts the animation list at its first idle.
				++mSlotNameIndex;
				if (mSlotNameIndex >= mSlotNameList.Count)
				{
					mSlotNameIndex = 0;
				}
				mAnimationNameIndex = 0;
				//动画状态设置成立
				SpineCatAnimationController catAnimationController = mSpineCat.GetComponent<SpineCatAnimationController>();
				catAnimationController.ShowSlot(mSlotNameList[mSlotNameIndex]);
				catAnimationController.PlayAnimationByName(mAnimationNameList[mAnimationNameIndex]);
				mCurrentSlot.text = mSlotNameList[mSlotNameIndex];
				mCurrentAnimation.text = mAnimationNameList[mAnimationNameIndex];
			}
		}
		else if(op == "nextani")
		{
			InitCatTest();
			if (mSpineCat)
			{
				// Advances through the eight test animations, wrapping to index 0.
				++mAnimationNameIndex;
				if (mAnimationNameIndex >= mAnimationNameList.Count)
				{
					mAnimationNameIndex = 0;
				}
				mSpineCat.GetComponent<SpineCatAnimationController>().PlayAnimationByName(mAnimationNameList[mAnimationNameIndex]);
				mCurrentAnimation.text = mAnimationNameList[mAnimationNameIndex];
			}
		}
	}

	void InitCatTest()
    {
		// Animation names come from the cat's SpineCatAnimationController and so need mSpineCat;
		// the pose list uses static names and is built regardless.
		if(mAnimationNameList == null && mSpineCat)
        {
			SpineCatAnimationController animationController = mSpineCat.GetComponent<SpineCatAnimationController>();
			mAnimationNameList = new List<string>();
			mAnimationNameList.Add(animationController.AniIdle1);
			mAnimationNameList.Add(animationController.AniIdle2);
			mAnimationNameList.Add(animationController.AniIdle3);
			mAnimationNameList.Add(animationController.AniIdle4);
			mAnimationNameList.Add(animationController.AniIdle5);
			mAnimationNameList.Add(animationController.AniTurned);
			mAnimationNameList.Add(animationController.AniWalk);
			mAnimationNameList.Add(animationController.AniRun);
		}
		if(mSlotNameList == null)
        {
			mSlotNameList = new List<string>();
			mSlotNameList.Add(SpineCatAnimationController.STATENAME_CuddleUp);
			mSlotNameList.Add(SpineCatAnimationController.STATENAME_Lie);
			mSlotNameList.Add(SpineCatAnimationController.STATENAME_LieSupine);
			mSlotNameList.Add(SpineCatAnimationController.STATENAME_Sit);
			mSlotNameList.Add(SpineCatAnimationController.STATENAME_Situp);
			mSlotNameList.Add(SpineCatAnimationController.STATENAME_Stand);
		}
	}

	/// <summary>
	/// Level-1 config of the shown cat, fetched again only when catid differs from the cached id.
	/// </summary>
	private CD1Miao mCachedCD1Miao;
	protected void UpdateUI()
	{
		// Button ops are reassigned on every refresh; OnBtnOperPanel dispatches on these strings.
		mIFUIButton_NextAnimation.SetButtonHandleCustom();
		mIFUIButton_NextAnimation.UpdateParam("op", "nextani");
		mIFUIButton_NextSlot.SetButtonHandleCustom();
		mIFUIButton_NextSlot.UpdateParam("op", "nextstate");

		mIFUIButton_PreCat.SetButtonHandleCustom();
		mIFUIButton_PreCat.UpdateParam("op", "precat");
		mIFUIButton_NextCat.SetButtonHandleCustom();
		mIFUIButton_NextCat.UpdateParam("op", "nextcat");

		mIFUIButton_Upgrade.SetButtonHandleCustom();
		mIFUIButton_Upgrade.UpdateParam("op", "catupgrade");
		//根据猫咪最大等级设置界面
		if (DPlayerHelper.Instance.HaveCat(this.catid))
		{
			//描述
			if(mCachedCD1Miao == null || mCachedCD1Miao.id != this.catid)
            {
				mCachedCD1Miao = CfgDataHelper.Instance.GetCD1MiaoByIDLevel(this.catid,1);
			}
			if(mCachedCD1Miao != null)
			{
				mText_Name.text = mCachedCD1Miao.Name;
				mText_p.text = mCachedCD1Miao.R2;
				mText_detail.text = mCachedCD1Miao.Detail;
				// The rarity value indexes the sprite list directly; when it is past the end, the
				// first sprite is used.
				if (mCatR1Sprites != null && mCatR1Sprites.Count > mCachedCD1Miao.r1)
				{
					mText_R1.sprite = mCatR1Sprites[mCachedCD1Miao.r1];
				}
				else
				{
					mText_R1.sprite = mCatR1Sprites[0];
				}
			}

			//等级和亲密度
			CD2CatLike catLike = null;
			DMiao miao = DPlayerHelper.Instance.GetCatById(this.catid);
			if (miao != null)
            {
				if (mSpineCat)
				{
					mSpineCat.gameObject.SetActive(true);
					// Cat data and skin are reapplied only after the cat changed, so plain
					// refreshes keep the current pose.
					if(mNeedUpdateCatSkin)
                    {
						mNeedUpdateCatSkin = false;
						mSpineCat.RandomCatState = false;//个人页面,猫猫不自动转移状态
						mSpineCat.SetCatData(miao, true);
						mSpineCat.UpdateSkin();
					}
				}
				mText_Lv.text = $"LV{miao.lv}";
				// Each intimacy point adds 20 to the bar value, e.g. intimacy 3 passes 60.
				mIFProgressBar_Like.SetProgress(miao.mIntimacy * 20f, true);
				// Cost of the next level; null means there is no further level, which hides the
				// cost slots and upgrade controls below.
				catLike = CfgDataHelper.Instance.GetCD2CatLikeByIDLevel(miao.id, miao.mIntimacy + 1);
			}
			if (catLike != null)
			{
				// Slots are filled in order, so a row with only the second requirement shows it in
				// slot 0, and leftover slots are hidden; two requirements need at least two slot
				// entries.
				int index = 0;
				if (catLike.i1id > 0 && catLike.i1c > 0)
				{
					mUIPanelCatLike_Item[index].SetItemData(catLike.i1id, catLike.i1c);
					mUIPanelCatLike_Item[index].gameObject.SetActive(true);
					index++;
				}
				if (catLike.i2id > 0 && catLike.i2c > 0)
				{
					mUIPanelCatLike_Item[index].SetItemData(catLike.i2id, catLike.i2c);
					mUIPanelCatLike_Item[index].gameObject.SetActive(true);
					index++;
				}
				for (int i = index; i < mUIPanelCatLike_Item.Count; i++)
				{
					mUIPanelCatLike_Item[i].gameObject.SetActive(false);
				}
				mGameObject_Upgrade.SetActive(true);
				mIFUIButton_Upgrade.gameObject.SetActive(true);
			}
			else
			{
				for (int i = 0; i < mUIPanelCatLike_Item.Count; i++)
				{
					mUIPanelCatLike_Item[i].gameObject.SetActive(false);
				}
				mGameObject_Upgrade.SetActive(false);
				mIFUIButton_Upgrade.gameObject.SetActive(false);
			}		
		}
		else
		{
			//描述
			if (mCachedCD1Miao == null || mCachedCD1Miao.id != this.catid)
			{
				mCachedCD1Miao = CfgDataHelper.Instance.GetCD1MiaoByIDLevel(this.catid, 1);
			}
			if (mCachedCD1Miao != null)
			{
				mText_Name.text = mCachedCD1Miao.Name;
				mText_p.text = "";
				mText_detail.text = "";
				if (mCatR1Sprites != null && mCatR1Sprites.Count > mCachedCD1Miao.r1)
				{
					mText_R1.sprite = mCatR1Sprites[mCachedCD1Miao.r1];
				}
				else
                {
					mText_R1.sprite = mCatR1Sprites[0];
				}
			}
			// A cat not owned shows no level, an empty bar, no spine view and no cost slots.
			mText_Lv.text = "LV?";
			mIFProgressBar_Like.SetProgress(0f, true);		
			if (mSpineCat)
			{
				mSpineCat.gameObject.SetActive(false);
			}
			for (int i = 0; i < mUIPanelCatLike_Item.Count; i++)
			{
				mUIPanelCatLike_Item[i].gameObject.SetActive(false);
			}
		}		
	}

	//显示
	public void Show(Action cb = null)
	{
		base.Show(cb);
	}

	protected Action mCallBackHide;
	//隐藏
	public void Hide(Action cb = null)
	{
		// With an Animator, deactivation waits for the fade-out end event, which then calls the
		// stored callback, and Update(0) applies the clip's first frame at once; without one, the
		// panel closes and the callback runs immediately.
		if (mAnimator)
		{
			mCallBackHide = cb;
			mAnimator.Play(ANI_FadeOut, 0, 0);
			mAnimator.Update(0);
		}
		else
		{
			this.gameObject.SetActive(false);
			if (cb != null)
				cb();
		}
	}

	//进场动画结束
	public void OnAniClipInFinished()
	{

	}
	//出场动画结束
	public void OnAniClipOutFinished()
	{
		// Target of the fade-out event attached in Awake; the callback from the last Hide runs
		// after deactivation.
		this.gameObject.SetActive(false);
		if (mCallBackHide != null)
			mCallBackHide();
	}
}
