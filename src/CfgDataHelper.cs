/*
 * Loads the design tables from Resources/data (one JSON file a table) and serves their rows, the
 * language strings and the icon sprites. Rows are loaded once and the same objects are handed out
 * on every call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BrinoRel.Util;

/// <summary>
/// 配置表数据
/// </summary>
public class CfgDataHelper
{
    /// <summary>
    /// Created eagerly. The private constructor makes Instance the only copy.
    /// </summary>
    private static readonly CfgDataHelper instance = new CfgDataHelper();

    public static CfgDataHelper Instance { get { return instance; } }

    private CfgDataHelper()
    {
    }

    /// <summary>
    /// The getters need InitData to have run first, because the lists stay null until then.
    /// </summary>
    private bool mInited = false;

    public List<CD1Miao> CfgCD1MiaoList;
    public List<CD2Item> CfgCD2ItemList;
    public List<CD3Furniture> CfgCD3FurnitureList;
    /// <summary>
    /// Filled in InitData with the type 2 (daily) rows of the mission table.
    /// </summary>
    public List<CD5Mission> CfgCD5MissionListDaily;
    public List<CD7ItemShop> CfgCD7ItemShopList;

    private List<CD2CatLike> mCD2CatLikeList;
    private List<CD3FurnitureP> mCD3FurniturePList;
    private List<CD4Skill> mCD4SkillList;
    private List<CD5Mission> mCD5MissionList;
    private List<CD9Player> mCD9PlayerList;
    private List<CDDailySign> mCDDailySignList;
    private List<CDLang> mCDLangList;

    //道具图标，名字为道具ID
    public List<Sprite> mIconList;
    //猫咪和家具图标，名字为资源ID
    private List<Sprite> mResList;

    /// <summary>
    /// 读取所有配置表（已读取则不再读取）
    /// </summary>
    public void InitData()
    {
        if (mInited)
        {
            return;
        }
        // Set before the loads, so any repeated call returns at once.
        mInited = true;

        // Each path is relative to a Resources folder. The .data of the result is the list of rows
        // in file order.
        CfgCD1MiaoList = JsonDataHelper<CD1Miao>.LoadJsonResources("data/CD1Miao").data;
        CfgCD2ItemList = JsonDataHelper<CD2Item>.LoadJsonResources("data/CD2Item").data;
        mCD2CatLikeList = JsonDataHelper<CD2CatLike>.LoadJsonResources("data/CD2CatLike").data;
        CfgCD3FurnitureList = JsonDataHelper<CD3Furniture>.LoadJsonResources("data/CD3Furniture").data;
        mCD3FurniturePList = JsonDataHelper<CD3FurnitureP>.LoadJsonResources("data/CD3FurnitureP").data;
        mCD4SkillList = JsonDataHelper<CD4Skill>.LoadJsonResources("data/CD4Skill").data;
        mCD5MissionList = JsonDataHelper<CD5Mission>.LoadJsonResources("data/CD5Mission").data;
        CfgCD7ItemShopList = JsonDataHelper<CD7ItemShop>.LoadJsonResources("data/CD7ItemShop").data;
        mCD9PlayerList = JsonDataHelper<CD9Player>.LoadJsonResources("data/CD9Player").data;
        mCDDailySignList = JsonDataHelper<CDDailySign>.LoadJsonResources("data/CDDailySign").data;
        mCDLangList = JsonDataHelper<CDLang>.LoadJsonResources("data/CDLang").data;

        // Main missions (type 1) stay only in mCD5MissionList and are reached through
        // GetCD5MissionByID.
        CfgCD5MissionListDaily = mCD5MissionList.Where(d => d.type == 2).ToList();

        // One blank sprite per item row, in the same order as CfgCD2ItemList and named with the
        // item id.
        mIconList = CfgCD2ItemList.Select(d => CreateIcon(d.id)).ToList();
        // Cat icon ids (r4) and furniture icon ids (r3) are merged and duplicates are dropped.
        // Because cat and furniture rows repeat per level, many rows share one id and therefore
        // one sprite.
        mResList = CfgCD1MiaoList.Select(d => d.r4).Concat(CfgCD3FurnitureList.Select(d => d.r3))
            .Distinct().Select(CreateIcon).ToList();
    }

    //空白图标（没有美术资源）
    private Sprite CreateIcon(int id)
    {
        // Every call makes a new 1x1 texture with the pivot at its centre.
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        // The name is the key that GetResByID matches against.
        sprite.name = id.ToString();
        return sprite;
    }

    public CD1Miao GetCD1MiaoByIDLevel(int id, int lv)
    {
        // Matches both id and level. It gives null when the cat has no row for that level.
        return CfgCD1MiaoList.FirstOrDefault(d => d.id == id && d.lv == lv);
    }

    public CD2CatLike GetCD2CatLikeByIDLevel(int id, int lv)
    {
        return mCD2CatLikeList.FirstOrDefault(d => d.id == id && d.lv == lv);
    }

    public CD2Item GetCD2ItemByID(int id)
    {
        return CfgCD2ItemList.FirstOrDefault(d => d.id == id);
    }

    public CD3Furniture GetCD3FurnitureByIDLevel(int id, int lv)
    {
        return CfgCD3FurnitureList.FirstOrDefault(d => d.id == id && d.lv == lv);
    }

    public CD3FurnitureP GetCD3FurniturePByID(int id)
    {
        return mCD3FurniturePList.FirstOrDefault(d => d.id == id);
    }

    public CD4Skill GetCD4SkillByID(int id)
    {
        return mCD4SkillList.FirstOrDefault(d => d.id == id);
    }

    /// <summary>
    /// 技能道具的技能（CD2Item.p1）
    /// </summary>
    public CD4Skill GetCD4SkillByItemID(int itemId)
    {
        CD2Item item = GetCD2ItemByID(itemId);
        if (item != null)
        {
            // Returns null if either the item id or the skill id in its p1 is not found.
            return GetCD4SkillByID(item.p1);
        }
        return null;
    }

    public CD5Mission GetCD5MissionByID(int id)
    {
        return mCD5MissionList.FirstOrDefault(d => d.id == id);
    }

    public CD7ItemShop GetCD7ItemShopByID(int id)
    {
        return CfgCD7ItemShopList.FirstOrDefault(d => d.id == id);
    }

    public CD9Player GetCD9PlayerByIDLevel(int lv)
    {
        return mCD9PlayerList.FirstOrDefault(d => d.lv == lv);
    }

    /// <summary>
    /// 舒适度所在的等级：第一个 exp 大于舒适度的等级
    /// </summary>
    public CD9Player GetCD9PlayerLevelByExp(int exp)
    {
        // Takes the first row in file order whose exp is greater than the given value, so rows are
        // expected in ascending exp. For example, with rows lv1 exp 100 and lv2 exp 300, a value
        // of 150 gives lv2, 300 gives the row after lv2, and a value past the last exp gives null.
        return mCD9PlayerList.FirstOrDefault(d => d.exp > exp);
    }

    public CDDailySign GetCfgCDDailySignByDay(int day)
    {
        return mCDDailySignList.FirstOrDefault(d => d.day == day);
    }

    public string GetCfgCDLangByID(int id)
    {
        // An unknown id gives an empty string, never null, so the Name, R2 and Detail properties
        // of rows are never null.
        CDLang lang = mCDLangList.FirstOrDefault(d => d.id == id);
        if (lang != null)
        {
            return lang.text;
        }
        return "";
    }

    public Sprite GetResByID(int id)
    {
        string name = id.ToString();
        // Searches only cat and furniture icons. Item icons live in mIconList and are not found
        // here.
        return mResList.FirstOrDefault(d => d.name == name);
    }

    /// <summary>
    /// 家具的解锁条件（同猫咪的解锁条件）
    /// </summary>
    public string GetUnLockMessage(CD3Furniture cd)
    {
        string unlockInfo = "";
        // An r4 of 0 or less means no required furniture, and the result is an empty string.
        if (cd.r4 > 0)
        {
            CD3Furniture furniture = null;
            // An r5 of 0 or 1 both look up level 1, meaning the piece only has to be owned. An r5
            // of 3 looks up the level 3 row.
            if (cd.r5 > 1)
            {
                furniture = GetCD3FurnitureByIDLevel(cd.r4, cd.r5);
            }
            else
            {
                furniture = GetCD3FurnitureByIDLevel(cd.r4, 1);
            }
            // If the required row is missing, the message stays empty.
            if (furniture != null)
            {
                unlockInfo = string.Format("需要拥有:{0}级{1}", furniture.lv, GetCfgCDLangByID(furniture.name));
            }
        }
        return unlockInfo;
    }
}
