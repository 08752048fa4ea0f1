/*
 * Drives the virtual cat list. It keeps every level 1 cat row from config, filters them by r1, and
 * rebuilds the scroll content in the Update after a filter change. The base list creates rows and
 * calls OnUpdateItem with an index into the filtered list, which binds each row to a cat id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UICatScrollList : IFUIScrollListV
{
    /// <summary>
    /// Starts true so the first Update builds the list; SelectAll and SelectCat set it again, and
    /// several calls in one frame cause a single rebuild.
    /// </summary>
    protected bool mNeedUpdateItem = true;
    protected int mCatFilter = 0;
    protected List<CD1Miao> mCatLv1List; // 所有等级1的猫列表
    protected List<CD1Miao> mCatShowList; // 过滤后的列表
    protected bool inited = false;
    internal int mFocusCatId = 0; // 要定位的猫咪id

    public UICatItem GetCatItem(int id)
    {
        if (mItemList != null)
        {
            // Searches only the row objects the base list currently holds, so a cat without a
            // created row gets null.
            GameObject result = mItemList.FirstOrDefault(d =>
            {
                UICatItem item = d.GetComponent<UICatItem>();
                return (item != null) && (item.id == id);
            });

            if (result != null)
            {
                return result.GetComponent<UICatItem>();
            }
        }


        return null;
    }

    protected new void Start()
    {
        base.Start();
    }

    void Update()
    {
        if (mNeedUpdateItem)
        {
            mNeedUpdateItem = false;
            // Item updates are held off while lists, height and position change, and are turned
            // back on after the rows are refilled.
            mCanUpdateItems = false;

            // 更新猫咪数据
            InitAllCat();
            UpdateCat();
            // 更新长度
            UpdateContentHeight();
            // 更新到top
            ScrollToTop();
            // 定位到要选中的猫咪那一行
            mScrollContent.GetComponent<RectTransform>().SetY(System.Math.Max(0, mCatShowList.FindIndex(d => d.id == mFocusCatId)) * mItemHeight);
            // The content was just moved to the focused cat's row. FindIndex gives -1 for an
            // absent id, which is clamped to 0; e.g. index 4 with item height 100 gives Y 400. The
            // id is then cleared so later rebuilds stay at the top.
            mFocusCatId = 0;
            ClearAllItem();
            // 更新显示内容
            UpdateContentItems();
            // 恢复更新
            mCanUpdateItems = true;
        }
    }

    public void SelectAll()
    {
        mCatFilter = 0;
        mNeedUpdateItem = true;
    }

    public void SelectCat(int filter)
    {
        mCatFilter = filter;
        mNeedUpdateItem = true;
    }

    public void UpdateCat()
    {
        if (mCatShowList != null)
        {
            mCatShowList.Clear();
            if (mCatLv1List != null)
            {
                for (int i = 0; i < mCatLv1List.Count; i++)
                {
                    CD1Miao cat = mCatLv1List[i];
                    // Filter 0 keeps every cat; any other value keeps only those whose r1 equals
                    // it.
                    if (mCatFilter == 0 || cat.r1 == mCatFilter)
                    {
                        mCatShowList.Add(cat);
                    }
                }
            }
            mMaxItemCount = mCatShowList.Count;
        }
    }

    public void InitAllCat()
    {
        // Runs once; a null sheet still marks it done and leaves both lists empty.
        if (inited)
        {
            return;
        }

        inited = true;
        mCatLv1List = new List<CD1Miao>();
        mCatShowList = new List<CD1Miao>();

        // 猫咪sheet版本
        List<CD1Miao> sheet = CfgDataHelper.Instance.CfgCD1MiaoList;
        if (sheet == null)
        {
            return;
        }

        for (int i = 0, length = sheet.Count; i < length; i++)
        {
            CD1Miao miao = sheet[i];
            if ((miao.id > 0) && miao.lv == 1)
            {
                mCatLv1List.Add(miao);
            }
        }
    }


    protected override void OnUpdateItem(GameObject obj, int index)
    {
        CD1Miao item = mCatShowList[index];
        if (item != null)
        {
            UICatItem itemScript = obj.GetComponent<UICatItem>();
            if (itemScript != null)
            {
                // UpdateUI is called right away so a reused row shows its new cat now rather than
                // at the next tick.
                itemScript.Id = item.id;
                itemScript.UpdateUI();
            }

            obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }
    }

    internal UICatItem GetFirstCat()
    {
        List<GameObject> objs = ItemList;
        if (objs.Count > 0)
        {
            return objs[0].GetComponent<UICatItem>();
        }

        return null;
    }
}
