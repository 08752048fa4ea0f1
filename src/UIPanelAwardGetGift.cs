/*
 * Plays a gift-opening sequence for one configured gift item and grants what it contains. Show
 * picks the box art and starts the in clip. About 1.2 seconds later, Update parses the gift's
 * reward list. UpdateShowItem then draws one random reward per rarity entry, waiting for each
 * reveal animation to call back before drawing the next. When the list runs out, the preview row
 * is laid out and the out clip plays; the claim button then adds the drawn rewards to the player
 * and plays the closing clip, whose end event deactivates the panel. SetItem must be called before
 * Show, because UpdateBox reads the stored item.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Timeline;
using DG.Tweening;
using BrinoRel.Util;
using BrinoRel.UI.Component;

public class UIPanelAwardGetGift : IFUIPanel
{
  /// <summary>
  /// One parsed rarity entry from the gift's list: the rarity number and how many of the drawn item
  /// to give.
  /// </summary>
  public class TDSItem{
    public int rarity;
    public int count;
  }
  /// <summary>
  /// A drawn reward, as a config item id and a count, kept until the claim button grants it.
  /// </summary>
  public class TDGItem{
    public int id;
    public int count;
  }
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
  [HeaderName("礼盒盖子")]
  public Image mImageLid;
  [HeaderName("礼盒盒子")]
  public Image mImageBox;
  [HeaderName("图标列表")]
  public List<Sprite> mIconSpriteList;

  /// <summary>
  /// Pending rarity entries, consumed from the front, one per reveal.
  /// </summary>
  List<TDSItem> mGItemList = new List<TDSItem>();
  /// <summary>
  /// Rewards drawn so far; granted and cleared when the claim button is pressed.
  /// </summary>
  List<TDGItem> mGiftItemList = new List<TDGItem>();
  /// <summary>
  /// Pool of preview widgets; hidden ones are reused before new ones are instantiated.
  /// </summary>
  List<UIPanelAwardGetGift_ItemPreview> mGiftItemPreviewList = new List<UIPanelAwardGetGift_ItemPreview>();
  private float mGiftItemTick = 0f;
  private int mGiftItemState = 0;//0=none, 1=preview, 2=show
  /// <summary>
  /// True while a reveal is running; blocks the next draw until the reveal widget's callback clears
  /// it.
  /// </summary>
  private bool mShowItemAnimation = true;
  private CD2Item mCItem;

  /// <summary>
  /// Wraps the animator's controller in an override controller and attaches end-of-clip events that
  /// call the OnANI_ methods below by name, so each clip's end drives the next step; the null check
  /// keeps this from being done twice.
  /// </summary>
  void Awake()
  {
    base.Awake();
    mAnimator = mAnimator ?? GetComponent<Animator>();
    if (mAnimator != null && mAnimatorOverrideController == null)
    {
      mAnimatorOverrideController = new AnimatorOverrideController(mAnimator.runtimeAnimatorController);
      AnimatorHelper.AddAnimationEvent(//Add animation event for animator
            mAnimator,//Animator
            mAnimatorOverrideController,//AOC
            ANI_GetGiftIn,//Clip name
            "OnANI_GetGiftIn_Finished");//Event name
      AnimatorHelper.AddAnimationEvent(//Add animation event for animator
            mAnimator,//Animator
            mAnimatorOverrideController,//AOC
            ANI_GetGiftOut,//Clip name
            "OnANI_GetGiftOutFinished");//Event name
      AnimatorHelper.AddAnimationEvent(//Add animation event for animator
            mAnimator,//Animator
            mAnimatorOverrideController,//AOC
            ANI_GetGiftOut2,//Clip name
            "OnANI_GetGiftOut2Finished");//Event name
      AnimatorHelper.AddAnimationEvent(//Add animation event for animator
            mAnimator,//Animator
            mAnimatorOverrideController,//AOC
            ANI_GetGiftStandby,//Clip name
            "OnANI_GetGiftStandbyFinished");//Event name
      AnimatorHelper.AddAnimationEvent(//Add animation event for animator
            mAnimator,//Animator
            mAnimatorOverrideController,//AOC
            ANI_GetGiftStandby2,//Clip name
            "OnANI_GetGiftStandby2Finished");//Event name
      mAnimator.runtimeAnimatorController = mAnimatorOverrideController;
    }
  }
  protected static readonly string ANI_GetGiftIn = "award_get_gift_in";
  protected static readonly string ANI_GetGiftOut = "award_get_gift_out";
  protected static readonly string ANI_GetGiftOut2 = "award_get_gift_out2";
  protected static readonly string ANI_GetGiftStandby = "award_get_gift_standby";
  protected static readonly string ANI_GetGiftStandby2 = "award_get_gift_standby2";
  /// <summary>
  /// Tags the claim button with op getGiftItem, the value OnBtnOperPanel checks.
  /// </summary>
  void Start()
  {
    base.Start();
    mButtonGetGiftItems.SetButtonHandleCustom();
    mButtonGetGiftItems.UpdateParam("op", "getGiftItem");
  }
  void Update()
  {
    base.Update();
    // After Show, waits more than 1.2 seconds of frame time before parsing the gift, then moves to
    // state 2 so the parse runs once per Show.
    if(mGiftItemState == 1)
    {
      mGiftItemTick += Time.deltaTime;
      if(mGiftItemTick > 1.2f)
      {
        mGiftItemState = 2;
        InitGiftItem();
      }
    }
    UpdateShowItem();
  }
  public override void OnBtnOperPanel(string op, IFUIEvent evt)
  {
    if (op == "getGiftItem")
    {
      // Hides every preview, adds each drawn reward to the player, then clears the list so a
      // repeated press grants nothing more before the closing clip plays.
      for(int i=0; i<mGiftItemPreviewList.Count; i++)
      {
        mGiftItemPreviewList[i].gameObject.SetActive(false);
      }
      //Get
      for(int i=0; i<mGiftItemList.Count; i++)
      {
        TDGItem gitem = mGiftItemList[i];
        DPlayerHelper.Instance.AddItem(gitem.id, gitem.count);
      }
      mGiftItemList.Clear();
      Hide();
    }
  }
  public void SetItem(CD2Item citem)
  {
    mCItem = citem;
  }
  //通用显示接口(通用显示接口,每一个show操作都应该实现这个接口)
  public void Show(System.Action cb=null)
  {
    UpdateBox();
    for(int i=0; i<mGiftItemPreviewList.Count; i++)
    {
      mGiftItemPreviewList[i].gameObject.SetActive(false);
    }
    IFSoundManager.Instance.PlayerSound_Open_box();
    gameObject.SetActive(true);
    // Playing from time 0 and then updating by zero applies the first frame of the in clip at
    // once, not on the next frame.
    mAnimator.Play(ANI_GetGiftIn, 0, 0f);
    mAnimator.Update(0f);
    // Restarts the 1.2 second wait that Update uses before InitGiftItem.
    mGiftItemState = 1;
    mGiftItemTick = 0f;
  }
  //设置礼盒显示
  private void UpdateBox()
  {
    CD2Item citem = mCItem;
    string slid = string.Format("gift_lid_{0}", citem.rarity);
    string sbox = string.Format("gift_box_{0}", citem.rarity);
    // Rarities 1, 2, 4 and 5 are remapped to box art 5, 4, 2 and 1; any other rarity keeps its own
    // number, so rarity 3 gives gift_lid_3.
    if(citem.rarity == 1){//diamond
      slid = "gift_lid_5";
      sbox = "gift_box_5";
    }else if(citem.rarity == 2){//gold
      slid = "gift_lid_4";
      sbox = "gift_box_4";
    }else if(citem.rarity == 4){//silver
      slid = "gift_lid_2";
      sbox = "gift_box_2";
    }else if(citem.rarity == 5){//copper
      slid = "gift_lid_1";
      sbox = "gift_box_1";
    }
    // FirstOrDefault leaves the sprite null when no sprite in mIconSpriteList has that name.
    mImageLid.sprite = mIconSpriteList.FirstOrDefault(d => d.name == slid);
    mImageBox.sprite = mIconSpriteList.FirstOrDefault(d => d.name == sbox);
  }
  //通用隐藏接口(通用隐藏接口,每一个show操作都应该实现这个接口)
  public void Hide(System.Action cb=null)
  {
    // Only starts the closing clip; its end event, OnANI_GetGiftOut2Finished, deactivates the
    // panel.
    mAnimator.Play(ANI_GetGiftOut2, 0, 0f);
    mAnimator.Update(0f);
  }
  //初始化礼包物品
  private void InitGiftItem()
  {
    // Reads p4 as comma-separated pairs from index 1, a rarity letter then a count; index 0 is
    // skipped. For example, x,s,2,c,1 yields rarity 1 with count 2 and rarity 4 with count 1.
    string[] prs = mCItem.p4.Split(',');
    mGItemList.Clear();
    mGiftItemList.Clear();
    // The bound stops before a trailing letter that has no count, so i+1 always stays in range.
    for(int i=1; i<prs.Length-1; i+=2)
    {
      string srarity = prs[i];
      int count = 0;
      // A count that fails to parse stays 0, so that pair is dropped below.
      try{
        count = int.Parse(prs[i+1]);
      }catch{

      }
      if(count > 0)
      {
        TDSItem ditem = new TDSItem();
        // Letters s to g map to rarities 1 to 8; any other letter leaves rarity at 0.
        if(srarity == "s")
        {//diamond
          ditem.rarity = 1;
        }
        if(srarity == "a")
        {//gold
          ditem.rarity = 2;
        }
        if(srarity == "b")
        {
          ditem.rarity = 3;
        }
        if(srarity == "c")
        {//silver
          ditem.rarity = 4;
        }
        if(srarity == "d")
        {//cuppper
          ditem.rarity = 5;
        }
        if(srarity == "e")
        {
          ditem.rarity = 6;
        }
        if(srarity == "f")
        {
          ditem.rarity = 7;
        }
        if(srarity == "g")
        {
          ditem.rarity = 8;
        }
        ditem.count = count;
        mGItemList.Add(ditem);
      }
    }

    // Starts the reveal loop in UpdateShowItem; clearing mShowItemAnimation lets the first draw
    // happen on the next frame.
    mShowItemAni = true;
    mShowItemAnimation = false;
  }
  private bool mShowItemAni = false;
  /// <summary>
  /// Runs every frame and draws the next reward only while the loop is active and no reveal is in
  /// progress.
  /// </summary>
  private void UpdateShowItem()
  {
    if(mShowItemAni)
    {
      if(!mShowItemAnimation)
      {
        OnShowGiftItem();
      }
    }
  }
  /// <summary>
  /// A single reveal widget, created on first use and reused for every later reward.
  /// </summary>
  protected UIPanelAwardGetGift_ItemAni mCurrentGiftItem;
  private void OnShowGiftItem()
  {
    if(mGItemList.Count > 0)
    {
        // Marks a reveal as running and takes the first pending entry.
        mShowItemAnimation = true;
    TDSItem ditem;
    ditem = mGItemList[0];
    mGItemList.RemoveAt(0);

      List<CD2Item> litems = CfgDataHelper.Instance.CfgCD2ItemList;
      List<CD2Item> rlist = new List<CD2Item>();
      // Candidates are config items of type 201 or 601 with the entry's rarity.
      for(int i=0; i<litems.Count; i++)
      {
        CD2Item itm = litems[i];
        if(itm.it == 201 || itm.it == 601)
        {//201=item, 601=skill
          if(itm.rarity == ditem.rarity)
          {
            rlist.Add(itm);
          }
        }
      }
      if(rlist.Count > 0)
      {
        // Random.Range with ints excludes the upper bound, so the index is always a valid
        // candidate.
        int rint = Random.Range(0, rlist.Count);
        CD2Item rItem = rlist[rint];
      if(mCurrentGiftItem == null)
      {
        GameObject gitemtag = Instantiate<GameObject>(mPGiftItem, transform);
        mCurrentGiftItem = gitemtag.GetComponent<UIPanelAwardGetGift_ItemAni>();
      }
      TDGItem reward = new TDGItem(){id=rItem.id, count=ditem.count};
      mGiftItemList.Add(reward);

      UIPanelAwardGetGift_ItemPreview uiitem = null;
      // Reuses the first hidden preview; otherwise a new one is instantiated under the preview
      // layer.
      for(int i=0; i<mGiftItemPreviewList.Count; i++)
      {
        if(!mGiftItemPreviewList[i].gameObject.activeInHierarchy)
        {
          uiitem = mGiftItemPreviewList[i];
          break;
        }
      }
      if(uiitem == null)
      {
        GameObject gitem = Instantiate<GameObject>(mPGiftPreviewItem, mGiftPreviewParentTransform);
        uiitem = gitem.GetComponent<UIPanelAwardGetGift_ItemPreview>();
        uiitem.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
        uiitem.transform.localPosition = new Vector3(0f, -45f, 0f);
        mGiftItemPreviewList.Add(uiitem);
      }
      uiitem.gameObject.SetActive(true);
      // Every preview starts at zero scale, so it stays invisible until the final layout gives it
      // a size.
      uiitem.transform.localScale = Vector3.zero;
      uiitem.SetItem(reward.id, reward.count);

      // The reveal widget calls back when its in clip ends, which lets UpdateShowItem draw the
      // next entry.
      mCurrentGiftItem.SetItem(reward.id, reward.count, ()=>{
        mShowItemAnimation = false;
      });
      }else{
        // With no candidate, the entry is skipped, and clearing the flag lets the next entry be
        // drawn on the next frame.
        mShowItemAnimation = false;
        Debug.LogWarning("OnShowGiftItem.Get rlist Count=0!!! rarity:"+ditem.rarity);
      }
    }else{
      // Once every entry is drawn, the loop stops and the visible previews are laid out in one
      // centered row.
      mShowItemAni = false;

      int showcount = 0;
      for(int i=0; i<mGiftItemPreviewList.Count; i++)
      {
        if(mGiftItemPreviewList[i].gameObject.activeInHierarchy)
        {
          showcount++;
        }
      }
      // Each visible preview shrinks the row by 0.05 scale, and each slot is 240 times scale wide.
      // With 3 previews: scale 0.65, width 156, x runs -156, 0 and 156, and y is -45-19.5 = -64.5.
      float scale = 0.8f - showcount*0.05f;
      float width = 240f * scale;
      float x = -width*showcount/2 + width/2;
      for(int i=0; i<mGiftItemPreviewList.Count; i++)
      {
        if(mGiftItemPreviewList[i].gameObject.activeInHierarchy)
        {
          mGiftItemPreviewList[i].transform.localScale = new Vector3(scale, scale, 1f);
          mGiftItemPreviewList[i].transform.localPosition = new Vector3(x, -45f-30*scale, 0f);
          x += width;
        }
      }

      mAnimator.Play(ANI_GetGiftOut, 0, 0f);
    }
  }
  /// <summary>
  /// The end of the in clip switches to the first standby clip.
  /// </summary>
  public void OnANI_GetGiftIn_Finished()
  {
    mAnimator.Play(ANI_GetGiftStandby, 0, 0f);
  }
  /// <summary>
  /// The end of the out clip played after the last reveal switches to the second standby clip.
  /// </summary>
  public void OnANI_GetGiftOutFinished()
  {
    mAnimator.Play(ANI_GetGiftStandby2, 0, 0f);
  }
  /// <summary>
  /// The end of the closing clip, started by Hide, deactivates the panel.
  /// </summary>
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
}
