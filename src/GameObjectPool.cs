/*
 * Keeps copies of one template object under this transform and hands them out. Init fills the pool
 * once with mInitedCount hidden copies. GetPoolObject returns the first inactive copy switched on,
 * or grows the pool by one copy. A caller gives an object back simply by deactivating it.
 */
using UnityEngine;
using System.Collections.Generic;
/*  GameObjectPool.cs
 *  
 *  对象池
 *
 */
public class GameObjectPool : MonoBehaviour
{
    [HeaderName("组件")]
    public GameObject mGameObject;
    [HeaderName("初始化数量")]
    public int mInitedCount = 10;


    private List<GameObject> mGameObjectList;
    // Start is called before the first frame update
    private void Awake()
    {
        Init();
    }
    //初始化
    public void Init()
    {
        // The null check makes repeat calls do nothing, so Init can also be called before Awake.
        if (mGameObjectList == null)
        {
            mGameObjectList = new List<GameObject>();
            if (mGameObject != null)
            {
                for (int i = 0; i < mInitedCount; i++)
                {
                    GameObject tmpGO = Instantiate(mGameObject);
                    tmpGO.SetActive(false);
                    tmpGO.transform.SetParent(transform);
                    mGameObjectList.Add(tmpGO);
                }
            }
        }
    }
    /**
     *  获得对象
     */
    public GameObject GetPoolObject()
    {
        List<GameObject> tmpList = mGameObjectList;
        for (int i = 0; i < tmpList.Count; i++)
        {
            GameObject tmpObj = tmpList[i];
            if (!tmpObj.activeSelf)
            {
                tmpObj.SetActive(true);
                return tmpObj;
            }
        }
        //表示未找到
        if (mGameObject != null)
        {
            GameObject tmpObj = Instantiate(mGameObject);
            tmpObj.SetActive(true);
            tmpObj.transform.SetParent(transform);
            mGameObjectList.Add(tmpObj);
            return tmpObj;
        }

        // Null only when no template is set and every pooled object is in use.
        return null;
    }
}
