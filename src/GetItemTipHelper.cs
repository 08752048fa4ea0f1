/*
 * Turns reward notices for coins, diamonds and items into flying icons that pop out at a screen
 * point and later fly to a fixed target point for each kind. Callers reach the single scene
 * instance through Instance, which Awake sets, and queue requests with the TipGet methods. Each
 * frame, Update runs three independent queues that work the same way. When a request is current,
 * one icon is spawned per frame until its count runs out. Otherwise the next request is taken from
 * the queue. Once the current request and the queue are both empty, every icon spawned so far is
 * released to fly to its target.
 */
using System.Collections.Generic;
using System.Numerics;
using BrinoRel.Util;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class GetItemTipHelper : MonoBehaviour{
   /// <summary>
   /// Set in Awake, so Instance is null for any caller that runs before this component has awoken.
   /// </summary>
   private static GetItemTipHelper _instance;
   public static GetItemTipHelper Instance => _instance;

   [HeaderName("金币位置")]
   public Transform mTipGoldPoint;
   [HeaderName("钻石位置")]
   public Transform mTipDiamondPoint;
   [HeaderName("背包位置")]
   public Transform mTipBagPoint;

   [HeaderName("提示金币")]
   public GameObject mTipGold;
   [HeaderName("提示钻石")]
   public GameObject mTipDiamond;
   [HeaderName("提示道具")]
   public GameObject mTipItem;

   /// <summary>
   /// Caps the icons spawned by one request; coin amounts are first divided by 10 before the same
   /// cap applies.
   /// </summary>
   private int mMaxIconCount = 20;
   /// <summary>
   /// Icons that have been spawned but not yet released; each list is cleared once its icons have
   /// been told to fly.
   /// </summary>
   List<TipIcon> mTipCoinIconList = new List<TipIcon>();
   List<TipIcon> mTipDiamondIconList = new List<TipIcon>();
   List<TipIcon> mTipItemIconList = new List<TipIcon>();

   float mTick = 0;

   /// <summary>
   /// FIFO queue of pending coin requests; a request is dequeued only after the previous one has
   /// spent its count.
   /// </summary>
   List<CTipGetCoin> mTipCoinList = new List<CTipGetCoin>();
   CTipGetCoin mCurrentTipCoin;

   List<CTipGetDiamond> mTipDiamondList = new List<CTipGetDiamond>();
   CTipGetDiamond mCurrentTipDiamond;

   List<CTipGetItem> mTipItemList = new List<CTipGetItem>();
   CTipGetItem mCurrentTipItem;

   void Awake(){
      _instance = this;
   }

   // Start is called before the first frame update
   void Start(){

   }

   // Update is called once per frame
   void Update(){
      mTick += Time.deltaTime;
      UpdateTipCoin();
      UpdateTipDiamond();
      UpdateTipItem();
   }

   public void TipGetCoin(BigInteger count){
      TipGetCoin(count, GameUtil.Instance.ScreenCenter());
   }

   public void TipGetCoin(BigInteger count, Vector3 position){
      int icount = 0;
      // Example: 55 coins gives 5 icons and 9 coins gives 0, while anything over 200 is capped at
      // 20.
      if(count > 10 * mMaxIconCount){
         icount = mMaxIconCount;
      } else {
         // The cast cannot overflow here because count is at most 200 on this branch.
         icount = (int)(count / 10);
      }
      mTipCoinList.Add(new CTipGetCoin { count = icount, position = position });
   }

   /// <summary>
   /// One step per frame, in this order of checks: advance the current request, else dequeue one,
   /// else release the waiting icons. A request of count n spawns n icons on n frames, then takes
   /// one more frame to clear; count 0 or negative spawns none.
   /// </summary>
   void UpdateTipCoin(){
      if(mCurrentTipCoin != null){
         mCurrentTipCoin.count--;
         if(mCurrentTipCoin.count < 0){
            mCurrentTipCoin = null;
            return;
         }
         GameObject tipIconObject = GameObject.Instantiate(mTipGold);
         // Parented under this helper, so the icon's life is tied to this object.
         tipIconObject.transform.SetParent(transform);
         tipIconObject.transform.position = mCurrentTipCoin.position;
         TipCoin tipIcon = tipIconObject.GetComponent<TipCoin>();
         mTipCoinIconList.Add(tipIcon);
         // Only the pop-out runs now; the icon keeps its target until StartMoveToPosition is
         // called below.
         tipIcon.MoveToPosition(mTipGoldPoint.position);

         return;
      }
      if(mTipCoinList.Count > 0){
         mCurrentTipCoin = mTipCoinList[0];
         mTipCoinList.RemoveAt(0);
         return;
      }
      // Release happens only after the queue has drained, so icons from back-to-back requests fly
      // off together.
      if(mTipCoinIconList.Count > 0){
         foreach(TipIcon tipIcon in mTipCoinIconList){
            tipIcon.StartMoveToPosition();
         }
         mTipCoinIconList.Clear();
      }
   }

   public void TipGetDiamond(int count){
      TipGetDiamond(count, GameUtil.Instance.ScreenCenter());
   }

   public void TipGetDiamond(int count, Vector3 position){
      // Unlike coins, diamond counts are not divided; the count is used directly as the icon
      // count, capped at 20.
      if(count > mMaxIconCount){
         count = mMaxIconCount;
      }
      mTipDiamondList.Add(new CTipGetDiamond { count = count, position = position });
   }

   void UpdateTipDiamond(){
      if(mCurrentTipDiamond != null){
         mCurrentTipDiamond.count--;
         if(mCurrentTipDiamond.count < 0){
            mCurrentTipDiamond = null;
            return;
         }
         GameObject tipIconObject = GameObject.Instantiate(mTipDiamond);
         tipIconObject.transform.SetParent(transform);
         tipIconObject.transform.position = mCurrentTipDiamond.position;
         TipDiamond tipIcon = tipIconObject.GetComponent<TipDiamond>();
         mTipDiamondIconList.Add(tipIcon);
         tipIcon.MoveToPosition(mTipDiamondPoint.position);

         return;
      }
      if(mTipDiamondList.Count > 0){
         mCurrentTipDiamond = mTipDiamondList[0];
         mTipDiamondList.RemoveAt(0);
         return;
      }
      if(mTipDiamondIconList.Count > 0){
         foreach(TipIcon tipIcon in mTipDiamondIconList){
            tipIcon.StartMoveToPosition();
         }
         mTipDiamondIconList.Clear();
      }
   }

   public void TipGetItem(int id, int count){
      TipGetItem(id, count, GameUtil.Instance.ScreenCenter());
   }

   /// <summary>
   /// Item counts are capped at 20 like diamonds; the id picks the sprite shown on each spawned
   /// icon.
   /// </summary>
   public void TipGetItem(int id, int count, Vector3 position){
      if(count > mMaxIconCount){
         count = mMaxIconCount;
      }
      mTipItemList.Add(new CTipGetItem { id = id, count = count, position = position });
   }

   void UpdateTipItem(){
      if(mCurrentTipItem != null){
         mCurrentTipItem.count--;
         if(mCurrentTipItem.count < 0){
            mCurrentTipItem = null;
            return;
         }
         GameObject tipIconObject = GameObject.Instantiate(mTipItem);
         tipIconObject.transform.SetParent(transform);
         tipIconObject.transform.position = mCurrentTipItem.position;
         TipItem tipIcon = tipIconObject.GetComponent<TipItem>();
         mTipItemIconList.Add(tipIcon);
         // The id must be set before the fly-out so the icon shows the right sprite from its first
         // frame.
         tipIcon.SetItemId(mCurrentTipItem.id);
         tipIcon.MoveToPosition(mTipBagPoint.position);
         return;
      }
      if(mTipItemList.Count > 0){
         mCurrentTipItem = mTipItemList[0];
         mTipItemList.RemoveAt(0);
         return;
      }
      if(mTipItemIconList.Count > 0){
         foreach(TipIcon tipIcon in mTipItemIconList){
            tipIcon.StartMoveToPosition();
         }
         mTipItemIconList.Clear();
      }
   }

   /// <summary>
   /// Mutable request records; count is decremented in place as icons are spawned.
   /// </summary>
   public class CTipGetCoin{
      public int count;
      public Vector3 position;
   }

   public class CTipGetDiamond{
      public int count;
      public Vector3 position;
   }

   public class CTipGetItem{
      public int id;
      public int count;
      public Vector3 position;
   }
}
