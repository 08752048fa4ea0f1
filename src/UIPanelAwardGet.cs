/*
 * Runs a reward-box reveal. SetItem stores the box's config entry, and Show picks the lid and box
 * sprites from its rarity and plays the intro clip. Update waits 1.2 seconds, then InitGiftItem
 * parses the entry's p4 string into rarity/count pairs. Each frame UpdateShowItem lets
 * OnShowGiftItem reveal one pair at a time: it draws a random matching config item, shows it on
 * one animated view and adds a preview to a pooled row. When the queue empties, the previews are
 * laid out and the out clip plays; the claim button grants the drawn items and Hide plays the
 * closing clip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using BrinoRel.UI.Component;
using BrinoRel.Util;

public class UIPanelAwardGet : IFUIPanel
{
    [HeaderName("动画控制器")]
    public Animator mAnimator;
    protected AnimatorOverrideController mAnimatorOverrideController;

    [HeaderName("礼包奖品组件")]
    public GameObject mPGiftItem;
    [HeaderName("礼包奖品展示组件")]
    public GameObject mPGiftPreviewItem;
    [HeaderName("道具显示层")]
    public Transform mGiftPreviewParentTransform;

    [HeaderName("领取按钮")]
    public IFUIButton mButtonGetGiftItems;

    /// <summary>
    /// Queue of parsed rarity/count pairs waiting to be revealed; OnShowGiftItem always takes index
    /// 0.
    /// </summary>
    private List<TDSItem> mGItemList = new List<TDSItem>();
    /// <summary>
    /// Concrete items drawn so far; the claim button grants them to the player and then clears the
    /// list.
    /// </summary>
    private List<TDGItem> mGiftItemList = new List<TDGItem>();
    /// <summary>
    /// Pool of preview views. An inactive one is reused before a new one is instantiated, and all
    /// of them are deactivated on Show and on claim.
    /// </summary>
    private List<UIPanelAwardGetGift_ItemPreview> mGiftItemPreviewList = new List<UIPanelAwardGetGift_ItemPreview>();

    [HeaderName("篮子图标列表")]
    public List<Sprite> mGiftIconList;
    [HeaderName("箱子盖图标")]
    public Image mImage_Lib;
    [HeaderName("箱子图标")]
    public Image mImage_Box;

    protected static readonly string ANI_GetGiftIn = "award_get_in";
    protected static readonly string ANI_GetGiftOut = "award_get_out";
    protected static readonly string ANI_GetGiftOut2 = "award_get_out2";
    protected static readonly string ANI_GetGiftStandby = "award_get_standby";
    protected static readonly string ANI_GetGiftStandby2 = "award_get_standby2";

    private void Awake()
    {
        base.Awake();

        mAnimator = mAnimator ?? GetComponent<Animator>();
        // Runs only when an animator exists and no override controller has been made yet, so the
        // clip events are added once. Each call pairs a clip name with the handler method of that
        // name below. The override replaces the runtime controller only after all five are added.
        if (mAnimator != null && mAnimatorOverrideController == null) {
            mAnimatorOverrideController = new AnimatorOverrideController(mAnimator.runtimeAnimatorController);
            AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_GetGiftIn, "OnANI_GetGiftIn_Finished");
            AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_GetGiftOut, "OnANI_GetGiftOutFinished");
            AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_GetGiftOut2, "OnANI_GetGiftOut2Finished");
            AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_GetGiftStandby, "OnANI_GetGiftStandbyFinished");
            AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_GetGiftStandby2, "OnANI_GetGiftStandby2Finished");
            mAnimator.runtimeAnimatorController = mAnimatorOverrideController;
        }
    }

    void Start()
    {
        base.Start();
        // The 'op' value set here is the string OnBtnOperPanel tests for, which is how a press
        // reaches the claim branch.
        mButtonGetGiftItems.SetButtonHandleCustom();
        mButtonGetGiftItems.UpdateParam("op", "getGiftItem");
    }

    void Update()
    {
        base.Update();

        // Show sets state 1. After more than 1.2 seconds of frame time the state moves to 2, so
        // InitGiftItem runs once per Show and not again until Show resets the state.
        if (mGiftItemState == 1)
        {
            mGiftItemTick += Time.deltaTime;
            if (mGiftItemTick > 1.2f)
            {
                mGiftItemState = 2;
                InitGiftItem();
            }
        }

        // Called every frame whatever the state; it only acts once InitGiftItem has queued items.
        UpdateShowItem();
    }

    public override void OnBtnOperPanel(string op, IFUIEvent evt)
    {
        // Hides every pooled preview and grants each drawn item with its count. The list is then
        // cleared, so a second press grants nothing while Hide's closing clip plays.
        if (op == "getGiftItem")
        {
            for (int n = 0; n < mGiftItemPreviewList.Count; n++)
            {
                mGiftItemPreviewList[n].gameObject.SetActive(false);
            }
            for (int i = 0; i < mGiftItemList.Count; i++)
            {
                TDGItem giftItem = mGiftItemList[i];
                DPlayerHelper.Instance.AddItem(giftItem.id, giftItem.count);
            }
            mGiftItemList.Clear();
            Hide();
            return;
        }
    }

    private CD2Item mCItem;
    public void SetItem(CD2Item citem)
    {
        mCItem = citem;
    }

    /// <summary>
    /// SetItem must come first, since UpdateBox reads mCItem. Play at normalized time 0 followed by
    /// Update(0) applies the intro clip's first frame at once, and resetting the state and tick
    /// restarts the 1.2 second wait in Update.
    /// </summary>
    public void Show(System.Action cb = null)
    {
        UpdateBox();
        for (int n = 0; n < mGiftItemPreviewList.Count; n++)
        {
            mGiftItemPreviewList[n].gameObject.SetActive(false);
        }
        IFSoundManager.Instance.PlayerSound_Open_box();
        this.gameObject.SetActive(true);
        mAnimator.Play(ANI_GetGiftIn, 0, 0.0f);
        mAnimator.Update(0.0f);
        mGiftItemState = 1;
        mGiftItemTick = 0.0f;
    }
    /// <summary>
    /// Maps the box's rarity to a sprite index: 4 and 5 give 1, 3 gives 2, 2 gives 3, 1 gives 4,
    /// and any other value keeps 1. For rarity 3 the sprites are 'lid_2' and 'award_2'; a name
    /// missing from mGiftIconList leaves that Image's sprite null.
    /// </summary>
    void UpdateBox()
    {
        CD2Item item = mCItem;
        int boxId = 1;
        if (item.rarity == 5) boxId = 1;
        else if (item.rarity == 4) boxId = 1;
        else if (item.rarity == 3) boxId = 2;
        else if (item.rarity == 2) boxId = 3;
        else if (item.rarity == 1) boxId = 4;

        string sprite_lid = $"lid_{boxId}";
        string sprite_box = $"award_{boxId}";
        mImage_Lib.sprite = mGiftIconList.FirstOrDefault(d => d.name == sprite_lid);
        mImage_Box.sprite = mGiftIconList.FirstOrDefault(d => d.name == sprite_box);
    }
    /// <summary>
    /// Plays the second out clip from its start; its finish event, handled by
    /// OnANI_GetGiftOut2Finished, deactivates the panel.
    /// </summary>
    public void Hide(System.Action cb = null)
    {
        mAnimator.Play(ANI_GetGiftOut2, 0, 0.0f);
        mAnimator.Update(0.0f);
    }

    /// <summary>
    /// 0 before the first Show, 1 while waiting after Show, 2 once the reveal has started.
    /// </summary>
    private int mGiftItemState;
    private float mGiftItemTick;
    /// <summary>
    /// True while an item view is mid-reveal. It starts true so nothing is revealed before
    /// InitGiftItem clears it.
    /// </summary>
    private bool mShowItemAnimation = true;
    /// <summary>
    /// Skips strs[0] and reads the rest as key,count pairs. The loop bound Length - 1 keeps strs[i
    /// + 1] in range, so a trailing key without a count is dropped. For 'x,s,2,e,1' it queues
    /// rarity 1 with count 2, then rarity 6 with count 1. A count that is not a positive integer
    /// skips its pair, and a key other than s through g leaves rarity 0. The two flags set at the
    /// end let the next UpdateShowItem begin.
    /// </summary>
    void InitGiftItem()
    {
        string[] strs = mCItem.p4.Split(',');
        mGItemList.Clear();
        mGiftItemList.Clear();
        for (int i = 1; i < strs.Length - 1; i += 2)
        {
            string key = strs[i];
            int n = 0;
            try
            {
                n = int.Parse(strs[i + 1]);
            }
            catch (Exception) { }
            if (n > 0)
            {
                TDSItem item = new TDSItem();
                if (key == "s") item.rarity = 1;
                if (key == "a") item.rarity = 2;
                if (key == "b") item.rarity = 3;
                if (key == "c") item.rarity = 4;
                if (key == "d") item.rarity = 5;
                if (key == "e") item.rarity = 6;
                if (key == "f") item.rarity = 7;
                if (key == "g") item.rarity = 8;
                item.count = n;
                mGItemList.Add(item);
            }
        }
        mShowItemAni = true;
        mShowItemAnimation = false;
    }

    private void UpdateShowItem()
    {
        if (mShowItemAni && !mShowItemAnimation)
        {
            OnShowGiftItem();
        }
    }

    /// <summary>
    /// Pops the first queued pair and collects every config entry whose it is 201 or 601 and whose
    /// rarity matches. It then picks one uniformly; Random.Range with int bounds excludes
    /// rlist.Count, so the index stays valid.
    /// </summary>
    private void OnShowGiftItem()
    {
        if (mGItemList.Count > 0)
        {
            mShowItemAnimation = true;
            var nextItem = mGItemList[0];
            mGItemList.Remove(nextItem);
            var nlist = CfgDataHelper.Instance.CfgCD2ItemList;
            var rlist = new List<CD2Item>();
            for (int i = 0; i < nlist.Count; i++)
            {
                CD2Item data = nlist[i];
                if (data.it == 201 || data.it == 601)
                {
                    if (data.rarity == nextItem.rarity)
                    {
                        rlist.Add(data);
                    }
                }
            }
            if (rlist.Count > 0)
            {
                int randomIndex = UnityEngine.Random.Range(0, rlist.Count);
                CD2Item ndata = rlist[randomIndex];

                // The single animated view is created on first use and reused for every later
                // item.
                if (mCurrentGiftItem == null)
                {
                    var obj = GameObject.Instantiate(mPGiftItem, this.transform);
                    mCurrentGiftItem = obj.GetComponent<UIPanelAwardGetGift_ItemAni>();
                }

                TDGItem gItem = new TDGItem();
                gItem.id = ndata.id;
                gItem.count = nextItem.count;
                mGiftItemList.Add(gItem);

                // Reuses the first inactive preview and creates one under
                // mGiftPreviewParentTransform only when all are in use. Scale is zeroed so
                // previews stay hidden until the final layout.
                var tpitem = mGiftItemPreviewList.FirstOrDefault(d => !d.gameObject.activeInHierarchy);
                if (tpitem == null)
                {
                    tpitem = GameObject.Instantiate(mPGiftPreviewItem, mGiftPreviewParentTransform).GetComponent<UIPanelAwardGetGift_ItemPreview>();
                    tpitem.transform.localScale = new Vector3(0.1f, 0.1f, 1.0f);
                    tpitem.transform.localPosition = new Vector3(0.0f, -45.0f, 0.0f);
                    mGiftItemPreviewList.Add(tpitem);
                }
                tpitem.gameObject.SetActive(true);
                tpitem.transform.localScale = Vector3.zero;
                tpitem.SetItem(gItem.id, gItem.count);

                // The callback clears mShowItemAnimation, which lets the next frame's
                // UpdateShowItem reveal the next queued pair; until it runs, the queue waits.
                mCurrentGiftItem.SetItem(gItem.id, gItem.count, () => { mShowItemAnimation = false; });
            }
            else
            {
                // With no matching config entry the pair is dropped, and the flag is cleared so
                // the next pair is tried on the following frame.
                mShowItemAnimation = false;
                Debug.LogWarning("OnShowGiftItem.Get rlist Count=0!!! rarity:" + nextItem.rarity);
            }
        }
        else
        {
            // Queue empty: this stops the reveal loop and centres the active previews in one row.
            // Scale starts at 0.8 and drops by 0.05 per preview, slot width is 240 times scale,
            // and the first x is chosen so the row centres on 0. With 3 previews, scale is 0.65
            // and width 156, so x is -156, 0 and 156, and y is -45 - 19.5 = -64.5.
            mShowItemAni = false;
            int nCount = 0;
            for (int i = 0; i < mGiftItemPreviewList.Count; i++)
            {
                if (mGiftItemPreviewList[i].gameObject.activeInHierarchy)
                {
                    nCount++;
                }
            }
            float scale = 0.8f - nCount * 0.05f;
            float width = 240.0f * scale;
            float pos = -width * nCount / 2 + width / 2;
            for (int i = 0; i < mGiftItemPreviewList.Count; i++)
            {
                if (mGiftItemPreviewList[i].gameObject.activeInHierarchy)
                {
                    mGiftItemPreviewList[i].transform.localScale = new Vector3(scale, scale, 1.0f);
                    mGiftItemPreviewList[i].transform.localPosition = new Vector3(pos, -45.0f - 30.0f * scale, 0.0f);
                    pos += width;
                }
            }

            mAnimator.Play(ANI_GetGiftOut, 0, 0.0f);
        }
    }

    protected UIPanelAwardGetGift_ItemAni mCurrentGiftItem;
    private bool mShowItemAni;
    /// <summary>
    /// Clip-end handlers named in Awake: the intro moves on to the first standby clip, the out clip
    /// to the second standby clip, and the second out clip deactivates the panel.
    /// </summary>
    public void OnANI_GetGiftIn_Finished()
    {
        mAnimator.Play(ANI_GetGiftStandby, 0, 0.0f);
    }
    public void OnANI_GetGiftOutFinished()
    {
        mAnimator.Play(ANI_GetGiftStandby2, 0, 0.0f);
    }
    public void OnANI_GetGiftOut2Finished()
    {
        gameObject.SetActive(false);
    }
    public void OnANI_GetGiftStandbyFinished()
    {
    }
    public void OnANI_GetGiftStandby2Finished()
    {
    }

    /// <summary>
    /// A rarity/count pair parsed from p4, before a concrete item is drawn.
    /// </summary>
    public class TDSItem
    {
        public int rarity;
        public int count;
    }
    /// <summary>
    /// A drawn config item id, with the count carried over from its pair.
    /// </summary>
    public class TDGItem
    {
        public int id;
        public int count;
    }
}
