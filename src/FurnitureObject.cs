/*
 * Shows one level-dependent visual for a furniture item. It reads the item's current level from
 * player data, enables the single entry with the highest level not above it, and hides all the
 * others. The refresh runs at Start, once more on the first frame the level list is non-null, and
 * then every 0.2 seconds of unscaled time.
 */
using System.Collections.Generic;
using UnityEngine;

public class FurnitureObject : MonoBehaviour
{
    // 家具ID
    [HeaderName("家具ID")] public int id;
    // 各等级图形资源
    public List<FurnitureObjectAttr> mLevelRes;

    bool inited = false;

    private void Start()
    {
        UpdateFurniture();
    }

    private void Update()
    {
        // 刚加载好时初始化状态
        if (!inited && mLevelRes != null)
        {
            inited = true;
            UpdateFurniture();
        }


        mUpdateTick -= Time.unscaledDeltaTime;
        if (mUpdateTick < 0f)
        {
            mUpdateTick = 0.2f;
            UpdateFurniture();
        }
    }

    // 更新家具
    private void UpdateFurniture()
    {
        if (mLevelRes != null)
        {
            DFurniture item = DPlayerHelper.Instance.GetFurniture(id);
            if (item != null)
            {
                int curLv = item.lv;
                int curIntLv = -1;
                FurnitureObjectAttr curItem = null;
                // 先隐藏
                for (int i = 0; i < mLevelRes.Count; i++)
                {
                    FurnitureObjectAttr eachItem = mLevelRes[i];

                    // Keeps the highest lv not above the current level: entries 1, 3, 5 at level 4
                    // pick 3. Equal lv values keep the earlier entry, and a level below every lv
                    // shows nothing.
                    if (eachItem.lv <= curLv && eachItem.lv > curIntLv)
                    {
                        curIntLv = eachItem.lv;
                        curItem = eachItem;
                    }

                    if (eachItem.obj != null)
                    {
                        eachItem.obj.SetActive(false);
                    }
                }

                if (curItem != null && curItem.obj != null)
                {
                    curItem.obj.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Starting at 0 makes the first Update refresh at once.
    /// </summary>
    float mUpdateTick = 0f;
}
