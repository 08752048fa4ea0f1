/*
 * Holds the player's save data and all the game rules that read or change it: gold and its
 * per-second gain, diamonds, cats, items and gifts, shop purchases, furniture, the comfort level,
 * and tasks with their statistics. Every method works on the one Data object behind the static
 * Instance, and almost every change ends by calling SaveDPlayer, which only sets a flag. The disk
 * write happens later, when a component calls Update once per frame. LoadDPlayer must run after
 * the config tables are loaded, because it rebuilds the derived values (comfort, gold gain, tasks)
 * from them and from the loaded save.
 */
using System.Linq;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;
using BrinoRel.Util;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Numerics;

/// <summary>
/// Is the all game data of the player
/// </summary>
[System.Serializable]
public class DPlayerHelper
{
    /// <summary>
    /// This is the singleton of the DPlayerHelper
    /// </summary>
    private static readonly DPlayerHelper instance = new DPlayerHelper();

    /// <summary>
    /// Singleton of the DPlayerHelper
    /// </summary>
    public static DPlayerHelper Instance { get { return instance; } }

    /// <summary>
    /// Live player state. It is replaced as a whole by ClearData, so other code should read it
    /// through Instance.Data and not keep an older reference.
    /// </summary>
    public DPlayer Data;

    /// <summary>
    /// The constructor of the DPlayerHelper
    /// </summary>
    private DPlayerHelper()
    {
        Data = new DPlayer();
    }

    /// <summary>
    /// Set by SaveDPlayer(true) or ClearData. While set, the next Update starts a save without
    /// waiting for the five-second timer.
    /// </summary>
    protected bool needSaveIM = false;

    /// <summary>
    /// Real time in seconds, measured since startup, after which Update starts its next periodic
    /// save. At 0 the first Update after launch saves at once.
    /// </summary>
    public float NextSaveTick = 0;

    /// <summary>
    /// The callback function called when the GameLogic was Updated
    /// </summary>
    public void Update(DPlayerComponent com)
    {
        // Real time is used so that pausing or changing Time.timeScale does not stop the periodic
        // save.
        float time = Time.realtimeSinceStartup;
        if (needSaveIM || time > NextSaveTick)
        {
            // The next tick is moved before the coroutine starts, so later Update calls do not
            // start another periodic save for five seconds. For example, a save at t=12.3 s holds
            // off the next one until t=17.3 s unless an immediate save is requested.
            NextSaveTick = time + 5;//save every 5 seconds
            // The coroutine is hosted on the passed component, so that component must stay active
            // until the end of the frame or the save does not finish.
            com.StartCoroutine(StartSave());
        }
    }

    protected IEnumerator StartSave()
    {
        // Waiting until the end of the frame lets every change made during this frame go into the
        // same snapshot.
        yield return new WaitForEndOfFrame();
        // A snapshot is written rather than the live object, so the DPlayer type is kept apart
        // from the saved DPlayerSave type.
        DPlayerSave nsave = Data.Clone();
        GameSaveLoadHelper.Save<DPlayerSave>("gd.json", nsave);
        // The flag is cleared only after the write call, so an immediate save requested before the
        // end of the frame is covered by this snapshot.
        needSaveIM = false;
    }

    #region save & load
    /// <summary>
    /// Reads the save file and merges it into Data, then rebuilds everything derived from it. When
    /// there is no save, the fresh DPlayer built by the constructor is kept.
    /// </summary>
    public void LoadDPlayer()
    {
        DPlayerSave save = GameSaveLoadHelper.Load<DPlayerSave>("gd.json");
        if (Data == null)
        {
            Data = new DPlayer();
        }
        if (save != null)
        {
            Data.FromDPlayerSave(save);
        }
        // The derived steps run in order. Default furniture comes first so that comfort counts it,
        // and InitUserTask creates the task and statistics lists before CheckTask walks them.
        InitDefaultFurniture();
        UpdateComfort();
        UpdateGoldcoinPlus();
        InitUserTask();
        CheckTask();
        Debug.Log("GameData Loaded!~~~~~~~~~~~~~~");
        GameScene.instance.UpdateNavItems();
    }

    public void SaveDPlayer(bool im = false)
    {
        // Only ORs the flag, so a plain call never cancels an immediate save that is already
        // pending. A plain call writes nothing by itself: the change reaches disk with the next
        // periodic save from Update.
        needSaveIM |= im; // 普通保存不取消立即保存
    }

    /// <summary>
    /// 放置默认没有的家园布置，比如窗户
    /// </summary>
    public void InitDefaultFurniture()
    {
        if (Data.mDFurnitureList == null)
        {
            Data.mDFurnitureList = new List<DFurniture>();
        }
        List<DFurniture> df = Data.mDFurnitureList;
        // Furniture ids that every save must contain. Each missing id is added at level 0, which
        // counts as present for HaveFurniture but not for HaveFurnitureUpLevel(id, 1).
        List<int> miss = new List<int> { 300003, 300004 };
        for (int i = 0; i < miss.Count; i++)
        {
            int id = miss[i];
            // Matching on id makes the method safe to run on every load: an entry that already
            // exists, at any level, is left as it is.
            DFurniture fur = df.FirstOrDefault(d => d.id == id);
            if (fur == null)
            {
                fur = new DFurniture();
                fur.id = id;
                fur.lv = 0;
                df.Add(fur);//添加一个默认的家园设施
            }
        }
    }

    public void ClearData()
    {
        Data = new DPlayer();
        needSaveIM = true;
        // The area cache is reset so the check runs again against the new, empty data.
        mCachedUnlockedArea2 = false;
    }
    #endregion

    /// <summary>
    /// Once the check passes it stays true for the rest of the session, until ClearData resets it.
    /// This cache does not notice a later drop in furniture level.
    /// </summary>
    private bool mCachedUnlockedArea2 = false;
    public bool IsUnlockedArea2()
    {
        // The furniture scan runs only until the condition is first met. After that every call
        // returns at once.
        if(mCachedUnlockedArea2)return true;
        if (HaveFurnitureUpLevel(300004, 10))//Window1需要升10级才能打开
        {
            mCachedUnlockedArea2 = true;
            return true;
        }
        return false;
    }
    #region 家园

    /// <summary>
    /// Total comfort is the sum of each owned furniture's comfort at its current level. The level
    /// and the progress percentage are derived from it in UpdateComfort.
    /// </summary>
    protected int mComfort = 0;

    protected int mComfortLv = 0;

    protected int mComfortProgress = 0;//舒适度进度条

    public int ComfortLv { get { return mComfortLv; } }

    public string ComfortString { get { return "" + mComfort; } }

    public string ComfortLvString { get { return "" + mComfortLv; } }

    public int ComfortProgress { get { return mComfortProgress; } }

    /// <summary>
    /// Last level that sent a Levelup event. It starts at 0, so the first computed level above 1
    /// sends one.
    /// </summary>
    private int mLastComfortLv = 0;

    private float mNextComfortEventTick = 0;
    /// <summary>
    /// 刷新当前等级舒适度
    /// </summary>
    public void UpdateComfort()
    {
        // With no furniture list the level falls back to 1, and the progress bar keeps its old
        // value because it is reset only further down.
        if (Data.mDFurnitureList == null)
        {
            mComfort = 0;
            mComfortLv = 1;
            mLastComfortLv = mComfortLv;
            return;
        }
        int tempcomfort = 0;
        int templv = 0;
        // Furniture whose id and level have no config row adds nothing. This includes the default
        // entries at level 0 unless the table has a level-0 row.
        foreach (DFurniture d in Data.mDFurnitureList)
        {
            CD3Furniture cd = CfgDataHelper.Instance.GetCD3FurnitureByIDLevel(d.id, d.lv);
            if (cd != null)
            {
                tempcomfort += cd.comfort;
            }
        }

        // The player-level table is looked up by the comfort total. When no row matches, the level
        // falls back to 1 and the progress stays 0.
        CD9Player chclv = CfgDataHelper.Instance.GetCD9PlayerLevelByExp(tempcomfort);
        if (chclv != null)
        {
            templv = chclv.lv;
        }
        else
        {
            templv = 1;
        }
        mComfort = tempcomfort;
        mComfortLv = templv;
        // The comfort analytics event is sent at most once every 10 real seconds, however often
        // comfort is recomputed.
        if (Time.realtimeSinceStartup > mNextComfortEventTick)
        {
            mNextComfortEventTick = Time.realtimeSinceStartup + 10;//10s une fois
            SDKManager.SendEventS("Comfort", "value", mComfort);
        }
        // Level 1 is never reported. Because mLastComfortLv changes only inside this branch,
        // falling back to level 1 does not reset it, and a later return to the same level does not
        // send the event again.
        if (mLastComfortLv != mComfortLv && mComfortLv > 1)
        {
            mLastComfortLv = mComfortLv;
            SDKManager.SendEventS("Levelup", "level", mLastComfortLv);
        }

        mComfortProgress = 0;
        if (chclv != null)
        {
            // Progress is measured from the exp of the previous level row. For example, with the
            // previous row at 100, the current row at 300 and comfort at 200:
            // (200-100)*100/(300-100) = 50.
            CD9Player lastlv = CfgDataHelper.Instance.GetCD9PlayerByIDLevel(chclv.lv - 1);//需要上一个阶段才能除
            if (lastlv != null)//大于1级的家园才算
            {
                int lexp = lastlv.exp;
                mComfortProgress = ((tempcomfort - lexp) * 100) / (chclv.exp - lexp);
            }
            else
            {
                // When there is no previous row, progress runs from 0. For example, comfort 30
                // against a row exp of 120 gives 30*100/120 = 25, using integer division.
                mComfortProgress = (tempcomfort * 100) / (chclv.exp);
            }
        }

    }
    #endregion

    #region 金币
    /// <summary>
    /// One callback that AddGold calls after each change so the UI can refresh. Setting a new one
    /// replaces the old, and null turns it off.
    /// </summary>
    ActionWithParams mGoldChangedAction = null;
    public void SetGoldChangedAction(ActionWithParams action)
    {
        mGoldChangedAction = action;
    }

    public string GoldcoinString { get { return Data.mGoldcoin.ToString(); } }

    /// <summary>
    /// The amount is scaled by GetGold before the compare. For example, (3, 1) checks for at least
    /// 3000 gold.
    /// </summary>
    public bool HasEnoughGold(int gold, int unit)
    {
        BigInteger totalgold = GetGold(gold, unit);
        return Data.mGoldcoin.Value >= totalgold;
    }

    public bool HasEnoughGold(BigInteger gold)
    {
        return Data.mGoldcoin.Value >= gold;
    }

    /// <summary>
    /// Negative amounts spend gold. The balance is clamped at 0, so spending more than is held
    /// empties the balance without an error.
    /// </summary>
    public void AddGold(int gold, int unit)
    {
        BigInteger totalgold = GetGold(gold, unit);
        Data.mGoldcoin.Value += totalgold;
        if (Data.mGoldcoin.Value < 0)
        {
            Data.mGoldcoin.Value = 0;
        }
        if (mGoldChangedAction != null)
        {
            mGoldChangedAction.Invoke();
        }
        SaveDPlayer();
    }

    /// <summary>
    /// Same as the scaled overload but takes an exact value. UpgradeCat, BuyFurniture and
    /// UpgradeFurniture spend through this path.
    /// </summary>
    public void AddGold(BigInteger gold)
    {
        Data.mGoldcoin.Value += gold;
        if (Data.mGoldcoin.Value < 0)
        {
            Data.mGoldcoin.Value = 0;
        }
        if (mGoldChangedAction != null)
        {
            mGoldChangedAction.Invoke();
        }
        SaveDPlayer();
    }

    /// <summary>
    /// Pays the per-second gain times multiply. It does not clamp, does not call the gold-changed
    /// callback and does not request an immediate save.
    /// </summary>
    public void AddGoldByPlus(int multiply = 1)
    {
        Data.mGoldcoin.Value += Data.mGoldcoinPlus.Value * multiply;
        SaveDPlayer();
    }

    private BigInteger mGoldcoinPlus;

    //每秒可增长的金币量
    public void UpdateGoldcoinPlus()
    {
        // Rebuilds the gain from the base value each time, so calling it repeatedly does not add
        // up. The result is the base plus the gain of every owned cat at its current level.
        Data.mGoldcoinPlus.Value = Data.mBasicGoldcoinPlus;
        if (Data.mDMiaoList != null)
        {
            List<DMiao> dm = Data.mDMiaoList;
            int count = dm.Count;
            for (int i = 0; i < count; i++)
            {
                DMiao cat = dm[i];
                CD1Miao cd = CfgDataHelper.Instance.GetCD1MiaoByIDLevel(cat.id, cat.lv);
                if (cd != null)
                {
                    Data.mGoldcoinPlus.Value += cd.gain;
                }
            }
        }

        // Floor of 10 per second. A new player with no cats and a lower base still earns 10.
        if (Data.mGoldcoinPlus.Value < 10)
        {
            Data.mGoldcoinPlus.Value = 10;
        }

        // Keeps a private copy of the last computed gain in step with Data.
        if (mGoldcoinPlus != Data.mGoldcoinPlus.Value)
        {
            mGoldcoinPlus = Data.mGoldcoinPlus.Value;
        }
    }

    public string GoldcoinPlusString { get { return Data.mGoldcoinPlus.ToString(); } }
    #endregion

    #region 钻石

    /// <summary>
    /// Every diamond change requests an immediate save, unlike most gold changes. Negative values
    /// spend, and there is no clamp at 0 here.
    /// </summary>
    public void AddDiamond(int diamond)
    {
        Data.mDiamond += diamond;
        SaveDPlayer(true);
    }

    public string DiamondString { get { return "" + Data.mDiamond; } }

    /// <summary>
    /// Callers are expected to check this before spending, because AddDiamond does not block a
    /// negative balance.
    /// </summary>
    public bool HasEnoughDiamond(int diamond)
    {
        return Data.mDiamond >= diamond;
    }
    #endregion

    #region 喵喵
    //玩家拥有的喵
    public List<DMiao> CatList { get { return Data.mDMiaoList; } }

    /// <summary>
    /// Returns ids of cats the player can get now, or null when the cat table is not loaded. Only
    /// level-1 rows of cats that are not owned and have r5 &gt; 0 are considered. Rows with r5
    /// &lt;= 0 are never offered through this list.
    /// </summary>
    public List<int> GetUnlockCatList() //参考配置表 CD1Miao 
    {
        if (CfgDataHelper.Instance.CfgCD1MiaoList == null)
        {
            return null;
        }

        List<CD1Miao> cd = CfgDataHelper.Instance.CfgCD1MiaoList;
        List<int> can = new List<int>();
        int ncount = cd.Count;
        for (int i = 0; i < ncount; i++)
        {
            CD1Miao cc = cd[i];
            //条件：1.玩家不可拥有  2.1级  3.玩家大于等于舒适度等级  4.必须完成前置任务
            if ((cc.lv) == 1 && (!HaveCat(cc.id)) && cc.r5 > 0)
            {
                // With r6 > 0 the cat needs furniture r5 at level r6 or higher. Otherwise owning
                // r5 at any level, including level 0, is enough. In both cases the comfort level
                // must be at least r7.
                if (cc.r6 > 0)
                {
                    if (HaveFurnitureUpLevel(cc.r5, cc.r6) && this.mComfortLv >= cc.r7)
                    {
                        can.Add(cc.id);
                    }
                }
                else if (HaveFurniture(cc.r5) && this.mComfortLv >= cc.r7)
                {
                    can.Add(cc.id);
                }
            }
        }
        return can;
    }

    /// <summary>
    /// 根据猫咪的ID判断当前猫咪是否可以出现
    /// </summary>
    /// <param name="catid"></param>
    /// <returns></returns>
    public bool IsCatIsUnlocked(int catid)
    {
        if (CfgDataHelper.Instance.CfgCD1MiaoList == null)
        {
            return false;
        }
        // Applies the same rules as GetUnlockCatList to one cat but does not check whether it is
        // already owned. An id with no level-1 row returns false.
        CD1Miao cc = CfgDataHelper.Instance.CfgCD1MiaoList.FirstOrDefault(d => d.id == catid && d.lv == 1);
        if (cc != null && cc.r5 > 0)
        {
            if (cc.r6 > 0)
            {
                if (HaveFurnitureUpLevel(cc.r5, cc.r6) && this.mComfortLv >= cc.r7)
                {
                    return true;
                }
            }
            else if (HaveFurniture(cc.r5) && this.mComfortLv >= cc.r7)
            {
                return true;
            }
        }

        return false;
    }

    public int CatCount()
    {
        if (Data.mDMiaoList == null)
        {
            return 0;
        }
        return Data.mDMiaoList.Count;
    }

    /// <summary>
    /// Creates the list on first use, then adds the cat at level 1 only if a level-1 config row
    /// exists. Otherwise it returns null and changes nothing. It does not check for duplicates, so
    /// adding an owned id makes a second entry, and each entry adds its own gain.
    /// </summary>
    public DMiao AddNewCat(int id)
    {
        if (Data.mDMiaoList == null)
        {
            Data.mDMiaoList = new List<DMiao>();
        }
        if (CfgDataHelper.Instance.GetCD1MiaoByIDLevel(id, 1) != null)
        {
            DMiao dm = new DMiao
            {
                id = id,
                lv = 1
            };
            Data.mDMiaoList.Add(dm);
            UpdateGoldcoinPlus();
            SaveDPlayer(true);
            return dm;
        }
        return null;
    }

    /// <summary>
    /// 升级喵喵，假设满足条件则返回true
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool UpgradeCat(int id)
    {
        // GetCatById returns the first entry with the id, so with duplicate entries only that one
        // is upgraded.
        DMiao dm = GetCatById(id);
        if (dm != null)
        {
            CD1Miao cc = CfgDataHelper.Instance.GetCD1MiaoByIDLevel(id, dm.lv);
            if (cc != null)
            {
                bool needcomfort = false;//产值条件必须满足
                // Gold is checked first, so the player sees the missing-gold tip even when the
                // other conditions would also fail.
                if (!HasEnoughGold(cc.updatecost))
                {
                    MessageTipHelper.Instance.ShowTipNeedGoldMessage(BigInt.GetIntNumberAndUnit(cc.updatecost));
                    return false;
                }
                // The requirements are those of the cat's current level row. A row with r5 <= 0
                // asks only for the comfort level r7.
                if (this.mComfortLv >= cc.r7)
                {
                    if (cc.r5 > 0)
                    {
                        if (cc.r6 > 0)
                        {
                            if (HaveFurnitureUpLevel(cc.r5, cc.r6))
                            {
                                needcomfort = true;
                            }
                        }
                        else if (HaveFurniture(cc.r5))
                        {
                            needcomfort = true;
                        }
                    }
                    else
                    {
                        needcomfort = true;
                    }
                }

                // Upgrading also needs a row for the next level, so a cat at its highest
                // configured level returns false with no gold spent.
                if (needcomfort && CfgDataHelper.Instance.GetCD1MiaoByIDLevel(id, dm.lv + 1) != null)
                {
                    // A cost of 0 still goes through AddGold, which fires the gold callback and
                    // flags a save. Only negative costs skip the charge.
                    if (cc.updatecost >= 0)//大于0才进行扣费
                    {
                        this.AddGold(-cc.updatecost);
                    }

                    dm.lv++;
                    UpdateGoldcoinPlus();
                    SaveDPlayer(true);
                    return true;//升级成功
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when at least one cat is ready to get. It has no side effects and just reads
    /// GetUnlockCatList.
    /// </summary>
    public bool CheckIfCanGetCat()
    {
        List<int> unlockList = GetUnlockCatList();
        if (unlockList != null && unlockList.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when a new cat is available, or when any owned cat's current-level cost is affordable.
    /// The second check looks only at gold, not at the furniture or comfort rules of UpgradeCat, so
    /// it can be true when UpgradeCat would still fail.
    /// </summary>
    public bool CanCatGetOrUpgrade()
    {
        List<int> unlockList = GetUnlockCatList();
        if (unlockList != null && unlockList.Count > 0)
        {
            return true;
        }
        if (Data.mDMiaoList != null)
        {
            int listcount = Data.mDMiaoList.Count;
            for (int i = 0; i < listcount; i++)
            {
                CD1Miao cd1m = CfgDataHelper.Instance.GetCD1MiaoByIDLevel(Data.mDMiaoList[i].id, Data.mDMiaoList[i].lv);
                if (cd1m != null)
                {
                    if (HasEnoughGold(cd1m.updatecost))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public DMiao GetCatById(int id)
    {
        if (Data.mDMiaoList == null)
        {
            return null;
        }
        return Data.mDMiaoList.FirstOrDefault(d => id == d.id);
    }

    public bool HaveCat(int id)
    {
        if (Data.mDMiaoList == null)
        {
            return false;
        }
        // Matches on id only. The two-argument overload below needs an exact level match, not a
        // minimum.
        return Data.mDMiaoList.FirstOrDefault(d => id == d.id) != null;
    }

    public bool HaveCat(int id, int lv)
    {
        if (Data.mDMiaoList == null)
        {
            return false;
        }
        return Data.mDMiaoList.FirstOrDefault(d => id == d.id && lv == d.lv) != null;
    }
    #endregion

    #region 道具背包
    //玩家拥有的道具
    public List<DItem> ItemList { get { return Data.mDItemList; } }

    public DItem GetItemByID(int id)
    {
        if (Data.mDItemList != null)
        {
            return Data.mDItemList.FirstOrDefault(d => d.id == id);
        }
        return null;
    }

    public int GetItemCountByID(int itemId)
    {
        DItem di = GetItemByID(itemId);
        if (di != null)
        {
            return di.count;
        }

        return 0;
    }

    /// <summary>
    /// Returns the skill config of each item with skill time left, or null when the item list is
    /// missing. It writes the item id into each returned config object.
    /// </summary>
    public List<CD4Skill> GetUsingSkillList()
    {
        List<DItem> itemlist = Data.mDItemList;
        if (itemlist != null)
        {
            List<CD4Skill> skill = new List<CD4Skill>();
            for (int i = 0; i < itemlist.Count; i++)
            {
                DItem idi = itemlist[i];
                // Items with no time left are skipped even if their count is above 0, so this
                // lists skills in use, not skills owned.
                if (idi.mSkillLastSeconds > 0)
                {
                    CD4Skill skc = CfgDataHelper.Instance.GetCD4SkillByItemID(idi.id);
                    if (skc != null)
                    {
                        skc.itemid = idi.id;
                        skill.Add(skc);
                    }
                }
            }
            return skill;
        }
        return null;
    }

    /// <summary>
    /// 1.获取含有技能的道具（用于主界面显示）
    /// 2.可以在此方法里移除没有技能时间并且数量为0的道具（可持续性道具）
    /// </summary>
    /// <returns></returns>
    public List<DItem> GetUsingSkillItemList()
    {
        // Splits items of type 601 into those with skill time left, which are returned, and those
        // with no time and count below 1, which are removed from Data. The removals happen after
        // the loop so the list is not changed while it is being walked.
        List<DItem> itemlist = Data.mDItemList;
        if (itemlist != null)
        {
            List<DItem> deritem = new List<DItem>();
            List<DItem> skillitem = new List<DItem>();
            for (int i = 0; i < itemlist.Count; i++)
            {
                DItem idi = itemlist[i];
                CD2Item cd = CfgDataHelper.Instance.GetCD2ItemByID(idi.id);
                // Items with no config row, or of another type, are never returned and never
                // removed here.
                if (cd != null && cd.it == 601) //技能类的物品
                {
                    if (idi.mSkillLastSeconds > 0)
                    {
                        skillitem.Add(idi);
                    }
                    else if (idi.count < 1)
                    {
                        deritem.Add(idi);
                    }
                }
            }

            if (deritem.Count > 0)
            {
                foreach (DItem item in deritem)
                {
                    Data.mDItemList.Remove(item);
                }
            }
            return skillitem;
        }
        return null;
    }

    /// <summary>
    /// Call once per frame: each active skill loses the unscaled frame time. A timer can end
    /// slightly below 0, and the checks use &gt; 0, so that still counts as finished.
    /// </summary>
    public void UpdateUsingSkillItemList()
    {
        float deltatime = Time.unscaledDeltaTime;
        List<DItem> itemlist = Data.mDItemList;
        if (itemlist != null)
        {
            for (int i = 0; i < itemlist.Count; i++)
            {
                DItem idi = itemlist[i];
                if (idi.mSkillLastSeconds > 0)
                {
                    idi.mSkillLastSeconds -= deltatime;
                }
            }
        }
    }

    /// <summary>
    /// Counts gift timers down in the same per-frame way. Items at or below 0 are left alone.
    /// </summary>
    public void UpdateItemGiftList()
    {
        float deltatime = Time.unscaledDeltaTime;
        List<DItem> itemlist = Data.mDItemList;
        if (itemlist != null)
        {
            for (int i = 0; i < itemlist.Count; i++)
            {
                DItem idi = itemlist[i];
                if (idi.mGiftTimeStamp > 0)
                {
                    idi.mGiftTimeStamp -= deltatime;
                }
            }
        }
    }

    /// <summary>
    /// The scan result is reused for 0.5 s of real time, so calling this every frame costs one list
    /// scan per half second.
    /// </summary>
    private float mCheckOpenGiftTick = 0;
    private bool mHaveWaitOpenGiftCache = false;
    public bool HaveWaitOpenGift()
    {
        if(Time.realtimeSinceStartup > mCheckOpenGiftTick)
        {
            mCheckOpenGiftTick = Time.realtimeSinceStartup + 0.5f;
            List<DItem> itemlist = Data.mDItemList;
            if (itemlist != null)
            {
                for (int i = 0; i < itemlist.Count; i++)
                {
                    DItem idi = itemlist[i];
                    // A gift waits to be opened when its state is 2, or when its state is 1 and
                    // its timer has run out. The first match ends the scan.
                    if ((idi.mGiftState == 2)
                        || (idi.mGiftState == 1 && idi.mGiftTimeStamp <= 0))
                    {
                        mHaveWaitOpenGiftCache = true;
                        return true;
                    }
                }
                // The cache is cleared only when a list exists. With a null list the earlier
                // result is returned until the list exists again.
                mHaveWaitOpenGiftCache = false;
            }
        }
        
        return mHaveWaitOpenGiftCache;
    }

    public void AddItem(int id)
    {
        this.AddItem(id, 1);
    }

    /// <summary>
    /// Positive counts add items and negative counts remove them. An analytics event is sent in
    /// both cases, even when nothing changes.
    /// </summary>
    public void AddItem(int id, int count)
    {
        if (Data.mDItemList == null)
        {
            Data.mDItemList = new List<DItem>();
        }
        if (count > 0)
        {
            SDKManager.SendEventS("GetNewItem", "id", id, "count", count);
        }
        else
        {
            SDKManager.SendEventS("RemoveItem", "id", id, "count", count);
        }
        // Merges into the first entry with the same id, so each item id keeps a single stack.
        DItem di = Data.mDItemList.FirstOrDefault(d => d.id == id);
        CD2Item cd = CfgDataHelper.Instance.GetCD2ItemByID(id);
        // The bag badge is raised only for gains of configured items, and the item type is passed
        // along.
        if (count > 0 && cd != null)
            GMainGame.Instance.ShowBagDot(cd.it);
        if (di != null)
        {
            di.count += count;
            // A stack that drops below 1 is deleted, except a type-601 item whose skill time is
            // still running. That entry stays until its time ends and GetUsingSkillItemList
            // removes it. Items with no config row are never deleted here.
            if (di.count < 1 && cd != null)
            {
                if (cd.it != 601) //不是技能类的物品
                {
                    Data.mDItemList.Remove(di);
                }
                else if (di.mSkillLastSeconds <= 0)
                {
                    Data.mDItemList.Remove(di);
                }
            }
        }
        else
        {
            // A removal for an item that is not held does nothing. Only a brand-new stack requests
            // an immediate save. Changes to existing stacks rely on the next periodic save.
            if (count > 0)//扣除物品，不存在数量则不能扣
            {
                di = new DItem();
                di.id = id;
                di.count = count;
                Data.mDItemList.Add(di);
                SaveDPlayer(true);
            }
        }
    }

    /// <summary>
    /// Drops the entire stack at once, whatever its count. It does not flag a save or send
    /// analytics.
    /// </summary>
    public void RemoveItem(int id)
    {
        DItem di = GetItemByID(id);
        if (di != null)
        {
            Data.mDItemList.Remove(di);
        }
    }
    #endregion



    #region 商店
    /// <summary>
    /// Checks only that the price r4 is not negative and is no more than the current diamonds. It
    /// does not check the purchase type.
    /// </summary>
    public bool CheckCanBuyShopItemById(int id)
    {
        CD7ItemShop cd7 = CfgDataHelper.Instance.GetCD7ItemShopByID(id);
        if (cd7 != null && cd7.r4 >= 0 && cd7.r4 <= Data.mDiamond)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 购买商店物品
    /// </summary>
    /// <param name="id"></param>
    /// <param name="transform"></param>
    public void BuyShopItem(int id, Transform transform = null)
    {
        // Unknown shop ids do nothing. The transform position is read but not passed on by any
        // branch.
        CD7ItemShop cd7 = CfgDataHelper.Instance.GetCD7ItemShopByID(id);
        if (cd7 != null)
        {
            Vector3 position = Vector3.zero;
            if (transform != null)
            {
                position = transform.position;
            }

            // r2 selects the kind of purchase. With 5, one unit of item r1 is granted and shown,
            // and no diamonds are charged in this branch.
            if (cd7.r2 == 5)//得到道具
            {
                if (cd7.r1 > 0)
                {
                    GetItemTipHelper.Instance.TipGetItem(cd7.r1, 1);
                    AddItem(cd7.r1);
                }
            }
            else if (cd7.r2 == 3)
            {
                // With 3, r4 diamonds are charged when r4 is positive. This branch then only shows
                // the award panel for item r1 and does not call AddItem.
                SDKManager.SendEventS("ShopBox_open", "id", cd7.id);
                if (cd7.r4 > 0)
                {
                    this.AddDiamond(-cd7.r4);
                }
                CD2Item cd = CfgDataHelper.Instance.GetCD2ItemByID(cd7.r1);
                if (cd != null)
                {
                    UIPanelAwardGet uiawd = GMainGame.Instance.mUIPanelAwardGet;
                    uiawd.SetItem(cd);
                    uiawd.Show(null);
                }
            }
            else if (cd7.r2 == 4)//得到钻石
            {
                // With 4, r6 diamonds are granted. Any other r2 value does nothing.
                AddDiamond(cd7.r6);
                GetItemTipHelper.Instance.TipGetDiamond(cd7.r6);
            }
        }
    }

    #endregion

    #region 家园
    public List<DFurniture> DFurnitureList { get { return Data.mDFurnitureList; } }
    /// <summary>
    /// True when any furniture can be bought or upgraded. Neither list checks gold, so this reports
    /// what is unlocked, not what is affordable.
    /// </summary>
    public bool CanFurnitureBuyOrUpgrade()
    {
        List<int> listgetlist = GetCanBuyFurnitureList();
        if (listgetlist != null && listgetlist.Count > 0)
        {
            return true;
        }
        List<int> listupgrade = GetCanUpgradeFurnitureList();
        if (listupgrade != null && listupgrade.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取所有可以购买的家具
    /// </summary>
    /// <returns></returns>
    public List<int> GetCanBuyFurnitureList()
    {
        // Ids of level-1 furniture the player does not own and whose prerequisite is met, or null
        // when the table is not loaded. Default entries at level 0 count as owned here and are
        // never listed.
        List<CD3Furniture> cfur = CfgDataHelper.Instance.CfgCD3FurnitureList;
        if (cfur == null)
        {
            return null;
        }

        List<int> can = new List<int>();

        int ncount = cfur.Count;
        for (int i = 0; i < ncount; i++)
        {
            CD3Furniture cff = cfur[i];
            //条件：1.玩家不可拥有  2.1级  3.满足前置家具条件
            if ((cff.lv) == 1 && (!HaveFurniture(cff.id)))
            {
                // r4 names the prerequisite furniture. With r5 > 0 it must be at level r5 or
                // higher, otherwise owning it at any level is enough. r4 <= 0 means no
                // prerequisite.
                if (cff.r4 > 0)
                {
                    if (cff.r5 > 0)
                    {
                        if (HaveFurnitureUpLevel(cff.r4, cff.r5))
                        {
                            can.Add(cff.id);
                        }
                    }
                    else if (HaveFurniture(cff.r4))
                    {
                        can.Add(cff.id);
                    }
                }
                else
                {
                    can.Add(cff.id);
                }
            }
        }
        return can;
    }

    /// <summary>
    /// 某装饰是否可以购买
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool CanBuyFurniture(int id)
    {
        // Same prerequisite test as GetCanBuyFurnitureList for one id, but ownership is not
        // checked. Ids without a level-1 row return false.
        CD3Furniture cff = CfgDataHelper.Instance.GetCD3FurnitureByIDLevel(id, 1);
        if (cff != null)
        {
            if (cff.r4 > 0)
            {
                if (cff.r5 > 0)
                {
                    if (HaveFurnitureUpLevel(cff.r4, cff.r5))
                    {
                        return true;
                    }
                }
                else if (HaveFurniture(cff.r4))
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取所有满足条件的可升级家具（如果条件不满足，即使金币够也不能购买升级）
    /// </summary>
    /// <returns></returns>
    public List<int> GetCanUpgradeFurnitureList()
    {
        // For each owned furniture that has a next level row, the prerequisite is read from its
        // current level row. An entry at level 0 has a next row only if the table has level 0 and
        // level 1 rows.
        if (this.Data.mDFurnitureList == null)
        {
            return null;
        }
        List<DFurniture> dff = this.Data.mDFurnitureList;
        List<int> can = new List<int>();

        int ncount = dff.Count;
        for (int i = 0; i < ncount; i++)
        {
            DFurniture df = dff[i];
            CD3Furniture cff = CfgDataHelper.Instance.GetCD3FurnitureByIDLevel(df.id, df.lv);
            // Furniture at its top configured level is left out.
            CD3Furniture nextcff = CfgDataHelper.Instance.GetCD3FurnitureByIDLevel(df.id, df.lv + 1);//有下一级
            if (cff != null && nextcff != null)
            {
                if (cff.r4 > 0)
                {
                    if (cff.r5 > 0)
                    {
                        if (HaveFurnitureUpLevel(cff.r4, cff.r5))
                        {
                            can.Add(cff.id);
                        }
                    }
                    else if (HaveFurniture(cff.r4))
                    {
                        can.Add(cff.id);
                    }
                }
                else
                {
                    can.Add(cff.id);
                }
            }
        }
        return can;
    }

    /// <summary>
    /// 获取某个家具
    /// </summary>
    /// <param name="cd"></param>
    public void BuyFurniture(CD3Furniture cd)
    {
        // Gold is checked before ownership, so the missing-gold tip can appear even for furniture
        // that is already owned.
        if (Data.mDFurnitureList == null)
        {
            Data.mDFurnitureList = new List<DFurniture>();
        }
        if (!HasEnoughGold(cd.updatecost))
        {
            MessageTipHelper.Instance.ShowTipNeedGoldMessage(BigInt.GetIntNumberAndUnit(cd.updatecost));
            return;
        }
        // Owning the furniture at level 1 or higher ends the purchase with no charge and no save.
        if (HaveFurnitureUpLevel(cd.id, 1))
        {
            return;
        }
        // An entry that already exists is below level 1, as with the default entries added at
        // level 0. It is raised to level 1 in place instead of being added a second time.
        DFurniture df = Data.mDFurnitureList.FirstOrDefault(d => d.id == cd.id);
        if (df == null)
        {
            Data.mDFurnitureList.Add(new DFurniture { id = cd.id, lv = 1 });
        }
        else
        {
            df.lv = 1;
        }
        // A cost of 0 still charges through AddGold. Only a negative cost skips both the charge
        // and the cat check.
        if (cd.updatecost >= 0)//大于0才进行扣费
        {
            this.AddGold(-cd.updatecost);
            //buy successful
            this.CheckIfCanGetCat();//买新家具时遍历检测喵喵
        }

        UpdateComfort();
        // Comfort is recomputed before the scene object is created. The menu button is hidden, and
        // the object is shown only when the camera has reached it.
        FurnitureObject dfo = GameScene.instance.AddFurniture(cd.id);
        GMainGame.Instance.HideMenuButton();
        if (dfo != null)
        {
            SCameraController.Instance.MoveToLocation(dfo.gameObject.transform, () =>
            {
                dfo.gameObject.SetActive(true);
            });
        }

        this.SaveDPlayer(true);
    }

    /// <summary>
    /// 装饰升级
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool UpgradeFurniture(int id)
    {
        // Unknown or unowned ids return false with no message.
        DFurniture df = GetFurniture(id);
        if (df != null)
        {
            // Levels below 1 are treated as 1, so an entry at level 0 or 1 is priced with the
            // level-1 row and moves to level 2.
            int clv = 1;//所有家园等级初始为1级
            if (df.lv > 1)
            {
                clv = df.lv;
            }
            CD3Furniture dc = CfgDataHelper.Instance.GetCD3FurnitureByIDLevel(id, clv);
            if (dc != null)
            {
                if (!HasEnoughGold(dc.updatecost))
                {
                    MessageTipHelper.Instance.ShowTipNeedGoldMessage(BigInt.GetIntNumberAndUnit(dc.updatecost));
                    return false;
                }
                //下一个等级的家园存在则升级
                if (CfgDataHelper.Instance.GetCD3FurnitureByIDLevel(id, clv + 1) != null)
                {
                    // The level is raised before gold is charged. Since gold was already checked,
                    // the charge cannot fail, and AddGold clamps at 0 anyway.
                    df.lv = clv + 1;

                    if (dc.updatecost >= 0)//大于0才进行扣费
                    {
                        this.AddGold(-dc.updatecost);
                        this.CheckIfCanGetCat();//升级家具时检测喵喵是否被解锁
                    }

                    UpdateComfort();
                    SaveDPlayer(true);
                    return true;//升级成功
                }
            }
            else
            {
                // A missing row for the current level is only logged. The method then returns
                // false and nothing changes.
                Debug.LogWarning("CD3Furniture is null ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
            }
        }
        return false;
    }

    public DFurniture GetFurniture(int id)
    {
        if (this.Data.mDFurnitureList == null)
        {
            return null;
        }
        return this.Data.mDFurnitureList.FirstOrDefault(d => id == d.id);
    }

    public bool HaveFurniture(int id)
    {
        if (Data.mDFurnitureList == null)
        {
            return false;
        }
        return this.Data.mDFurnitureList.FirstOrDefault(d => id == d.id) != null;
    }

    public bool HaveFurniture(int id, int lv)
    {
        if (Data.mDFurnitureList == null)
        {
            return false;
        }
        return this.Data.mDFurnitureList.FirstOrDefault(d => id == d.id && lv == d.lv) != null;
    }

    /// <summary>
    /// 升级家园等级是否满足条件
    /// </summary>
    /// <param name="id"></param>
    /// <param name="lv"></param>
    /// <returns></returns>
    public bool HaveFurnitureUpLevel(int id, int lv)
    {
        if (Data.mDFurnitureList == null)
        {
            return false;
        }
        // Meets the requirement when any entry with this id is at level lv or higher. For example,
        // an entry at level 12 passes (id, 10), and an entry at level 0 fails (id, 1).
        return Data.mDFurnitureList.FirstOrDefault(d => d.id == id && (!(d.lv < lv))) != null;
    }

    #endregion


    #region 单位换算相关
    /// <summary>
    /// Factor between two neighbouring gold units. Each unit step multiplies by 1000.
    /// </summary>
    public static readonly int GOLDUNITM = 1000;

    #endregion

    #region 任务数据相关
    /// <summary>
    /// Builds an exact value from a base amount and a unit count. For example, gold 5 with unit 2
    /// gives 5*1000*1000 = 5,000,000. A zero or negative unit returns gold unchanged.
    /// </summary>
    public BigInteger GetGold(int gold, int unit)
    {
        BigInteger total = new BigInteger(gold);
        if (unit > 0)
        {
            for (int i = 0; i < unit; i++)
            {
                total = total * GOLDUNITM;
            }
        }
        return total;
    }

    internal void InitUserTask()
    {
        if (Data == null)
            return;
        List<DStatistics> statisticsList = null;
        List<DTask> taskList = null;
        if (Data.mDTaskDoneList == null)
        {
            Data.mDTaskDoneList = new List<DTask>();
        }
        if (Data.mDTaskList == null)
        {
            Data.mDTaskList = new List<DTask>();
        }
        // A player with no open and no finished tasks gets a first task with a fixed mission id.
        // If that id has no config row, no task is created.
        if (Data.mDTaskList.Count < 1 && Data.mDTaskDoneList.Count < 1)
        {
            //给玩家读取统计数据
            CD5Mission cd = CfgDataHelper.Instance.GetCD5MissionByID(500001);
            if (cd != null)
            {
                DTask newtask = new DTask();
                newtask.mstatistics = new DStatistics();
                newtask.mstatistics.mMissionId = cd.id;
                Data.mDTaskList.Add(newtask);
            }
        }

        if (Data.mDStatisticsList == null)
        {
            Data.mDStatisticsList = new List<DStatistics>();
        }


        taskList = Data.mDTaskList;
        statisticsList = Data.mDStatisticsList;
        long currenttime = GameUtil.Instance.CurrentDayTimeStamp;//时间戳为当天的0:0:0时间毫秒数
        // Runs once for each new day, using a timestamp taken at the start of the day. A save
        // whose stored day is older loses every daily task and daily statistic before new ones are
        // drawn.
        if (Data.mTaskDayTime < currenttime)
        {
            //设置新的日期时间戳
            Data.mTaskDayTime = currenttime;
            //把日常数据清空
            List<DTask> removedaily = new List<DTask>();
            foreach (DTask d in taskList)
            {
                if (d.IsDailyTask())
                {
                    removedaily.Add(d);
                }
            }

            foreach (DTask d in removedaily)
            {
                taskList.Remove(d);
            }

            List<DStatistics> removestatis = new List<DStatistics>();
            foreach (DStatistics s in statisticsList)
            {
                // A statistic is cleared when it marks itself as daily, or when any daily mission
                // in the config uses its condition id, so daily progress does not carry over.
                if (s.IsDailyTask() || CfgDataHelper.Instance.CfgCD5MissionListDaily.Exists(m => m.condition == s.mConditionId))
                {
                    removestatis.Add(s);
                }
            }

            foreach (DStatistics s in removestatis)
            {
                statisticsList.Remove(s);
            }

            //重新赋值这几个任务
            List<CD5Mission> dayTask = CfgDataHelper.Instance.CfgCD5MissionListDaily?.ToList(); // 抽过的不再抽
            if (dayTask != null)
            {
                // Draws up to three different daily missions at random. Each pick is removed from
                // the copy so it cannot be drawn again, and with fewer than three in the table,
                // all of them are used.
                for (int i = 0; i < 3 && dayTask.Count > 0; i++)
                {
                    CD5Mission c = dayTask[UnityEngine.Random.Range(0, dayTask.Count)];
                    dayTask.Remove(c);
                    taskList.Add(new DTask { mstatistics = new DStatistics { mMissionId = c.id, mConditionId = c.condition } });
                }
            }
        }
    }

    internal List<DTask> GetComplatedTaskList()
    {
        if (Data == null)
            return null;
        // Finished main tasks are listed before finished daily tasks, whatever their order in the
        // task list.
        List<DTask> complatedList = new List<DTask>();
        if (Data.mDTaskList != null)
        {
            foreach (DTask d in Data.mDTaskList)
            {
                if (d.IsDailyTask() == false)
                {
                    if (d.Completed)
                    {
                        complatedList.Add(d);
                    }
                }
            }

            // The same list is walked a second time so daily tasks always come after main tasks.
            foreach (DTask d in Data.mDTaskList)
            {
                if (d.IsDailyTask())
                {
                    if (d.Completed)
                    {
                        complatedList.Add(d);
                    }
                }
            }
        }


        return complatedList;
    }

    public List<DTask> GetMainTaskList()
    {
        if (Data == null)
            return null;
        List<DTask> mainTasklist = new List<DTask>();
        if (Data.mDTaskList != null)
        {
            foreach (DTask d in Data.mDTaskList)
            {
                if (d.IsDailyTask() == false)
                {
                    mainTasklist.Add(d);
                }
            }
        }

        return mainTasklist;
    }

    public List<DTask> GetDailyTaskList()
    {
        if (Data == null)
            return null;
        List<DTask> dailyTasklist = new List<DTask>();
        if (Data.mDTaskList != null)
        {
            foreach (DTask d in Data.mDTaskList)
            {
                if (d.IsDailyTask())
                {
                    dailyTasklist.Add(d);
                }
            }
        }

        return dailyTasklist;
    }


    public DTask GetDTaskById(int id)
    {
        if (Data == null)
            return null;
        // Finds a task by its statistics id. It expects the task list to exist, as InitUserTask
        // ensures after loading.
        return Data.mDTaskList.FirstOrDefault(d => d.IsStatisticsId(id));
    }

    /// <summary>
    /// Refreshes each task's progress and each global statistic once after loading, so counts saved
    /// earlier are checked against the current state.
    /// </summary>
    private void CheckTask()
    {
        if (Data == null)
            return;
        List<DStatistics> statisticsList = null;
        List<DTask> taskList = null;
        taskList = Data.mDTaskList;
        statisticsList = Data.mDStatisticsList;
        if (taskList != null)
        {
            foreach (DTask d in taskList)
            {
                d.UpdateStatistics();
            }
        }
        if (statisticsList != null)
        {
            foreach (DStatistics stat in statisticsList)
            {
                stat.UpdateData();
            }
        }
    }

    /// <summary>
    /// Does nothing unless the task is finished. A finished task is removed from the open list.
    /// </summary>
    internal void DoneTask(int id)
    {
        if (Data == null)
            return;
        DTask d = Data.mDTaskList.FirstOrDefault(task => task.TaskId == id);
        if (d != null)
        {
            if (d.Completed)
            {
                SDKManager.Instance.SendEvent("TaskCompleted", "id", d.TaskId);
                Data.mDTaskList.Remove(d);
                // Only main tasks are kept in the done list. Daily tasks are dropped, and a later
                // day's rollover gives new ones.
                if (d.IsDailyTask() == false)
                {
                    Data.mDTaskDoneList.Add(d);
                }

                CD5Mission cd = CfgDataHelper.Instance.GetCD5MissionByID(d.TaskId);

                // A positive pid names the next mission in the chain. It is added as a new open
                // task only if that mission exists in the config.
                if (cd != null && cd.pid > 0) //如果存在下一级任务，则创建 DTask 并加入到任务列表中
                {
                    CD5Mission nextcd = CfgDataHelper.Instance.GetCD5MissionByID(cd.pid);
                    if (nextcd != null)
                    {
                        DTask newdt = new DTask();
                        newdt.mstatistics = new DStatistics
                        {
                            mMissionId = nextcd.id,
                            mConditionId = nextcd.condition,
                        };
                        // Progress for the new task is computed before it is added, so a goal that
                        // is already met shows as completed at once.
                        newdt.UpdateStatistics();
                        Data.mDTaskList.Add(newdt);
                    }
                }
            }

        }
    }

    public DStatistics GetStatistics(int conditionId)
    {
        if (Data == null)
            return null;
        List<DStatistics> statisticsList = null;
        statisticsList = Data.mDStatisticsList;
        if (statisticsList != null)
        {
            return statisticsList.FirstOrDefault(d => d.IsCondition(conditionId));
        }
        return null;
    }

    /// <summary>
    /// Sends one progress event to every open task and to the global statistic for the condition.
    /// The global entry is created on first use, so later tasks can read counts from before they
    /// were added.
    /// </summary>
    public void UpdateStatistics(int conditionId, int param1)
    {
        if (Data == null)
            return;
        List<DStatistics> statisticsList = null;
        List<DTask> taskList = null;
        taskList = Data.mDTaskList;
        statisticsList = Data.mDStatisticsList;
        if (taskList != null)
        {
            foreach (DTask d in taskList)
            {
                d.UpdateStatisticsData(conditionId, param1);
            }
        }
        if (statisticsList != null)
        {
            // The first global statistic matching the condition gets the update, so each condition
            // id keeps a single record.
            DStatistics stat = statisticsList.FirstOrDefault(s => s.IsCondition(conditionId));
            if (stat == null)
            {
                stat = new DStatistics { mConditionId = conditionId };
                statisticsList.Add(stat);
            }
            stat.UpdateStatisticsData(conditionId, param1);
        }

        // Progress updates request only a normal save, so frequent events write at most every five
        // seconds.
        SaveDPlayer();
    }

    /// <summary>
    /// One coin touch adds 1 to two condition counters, each updated and saved through
    /// UpdateStatistics.
    /// </summary>
    internal void UpdateStatistics_CoinTouched()
    {
        this.UpdateStatistics(1001, 1);
        this.UpdateStatistics(1002, 1);
    }
    #endregion
}
