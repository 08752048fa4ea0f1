/*
 * Runs the main scene: keeps a static instance, spawns furniture prefabs and cats from the
 * player's saved lists, and reorders registered SortObjects for drawing. Awake sets the singleton,
 * finds the PolyNav2D that furniture is parented under, and initialises the listed pools, so it
 * must run before any spawning. UpdateNavItems only raises a flag; the next Update then builds
 * whatever furniture and cats are missing. AddFurniture and AddCat spawn one object at once and
 * zero the sort timer, so the new object is ordered on the next frame.
 */
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Script.BrinoRel.Util;
using BrinoRel.UI.Component;
using BrinoRel.IFSprite;
using UnityEngine;

public class GameScene : IFUIPanel
{
    /// <summary>
    /// Set in Awake; it is null until the scene's Awake has run.
    /// </summary>
    private static GameScene _instance;
    public static GameScene instance
    {
        get { return _instance; }
    }

    protected PolyNav2D mPolyNav2D;

    /// <summary>
    /// Every registered object is reordered by each sort pass; the list itself ends up sorted by x.
    /// </summary>
    protected List<SortObject> mSortObjectList = new List<SortObject>();
    protected List<FurnitureObject> mFurnitureObjectList = new List<FurnitureObject>();

    protected List<SpineCat> mSpineCatList = new List<SpineCat>();

    [HeaderName("需要提前初始化的东西")]
    public List<GameObjectPool> mInitedGameObjectPool;
    [HeaderName("相机控制区域左侧")]
    public SpriteRenderer mCameraColliderLv1;
    [HeaderName("相机控制区域解锁全区域")]
    public SpriteRenderer mCameraColliderLv2;

    /// <summary>
    /// Picks the wider camera bounds once the player has unlocked the second area, so the result
    /// can change during play.
    /// </summary>
    public SpriteRenderer mCameraCollider
    {
        get
        {
            if (DPlayerHelper.Instance.IsUnlockedArea2())
            {
                return mCameraColliderLv2;
            }
            return mCameraColliderLv1;
        }
    }

    [HeaderName("UI节点")]
    public GameObject mUIObject;
    [HeaderName("默认按钮声音")]
    public AudioClip mDefaultBtnSound;
    [HeaderName("UI提示节点")]
    public GameObject mUIPopObject;

    [HeaderName("猫组件")]
    public GameObject mCatPrefab;
    [HeaderName("猫咪节点")]
    public Transform mCatParentNode;
    [HeaderName("猫咪生成点")]
    public Transform mCatRespownNode;

    private void Awake()
    {
        base.Awake();
        _instance = this;
        mPolyNav2D = GetComponentInChildren<PolyNav2D>();

        mUIObject.SetActive(true);
        // Each listed pool is initialised here, before Start and before any spawning uses it.
        for (int i = 0; i < mInitedGameObjectPool.Count; i++)
        {
            mInitedGameObjectPool[i].Init();
        }
    }

    private void Start()
    {
        base.Start();
        SDKManager.SendEventS("GAMESTART");
    }

    public void AddSortObject(SortObject so)
    {
        if (so != null)
        {
            mSortObjectList.Add(so);
        }
    }

    protected float mSortUpdateTick = 0;
    protected bool mUpdateNavItems = false;
    private void Update()
    {
        base.Update();
        // The rebuild runs once per raised flag, however many times UpdateNavItems was called
        // since the last frame.
        if (mUpdateNavItems)
        {
            UpdateAllCatAndFurnitureInScene();
            mUpdateNavItems = false;
        }

        // Unscaled time keeps sorting running even when timeScale is zero; after each sort the
        // timer restarts at 0.1 seconds.
        float dt = Time.unscaledDeltaTime;
        mSortUpdateTick -= dt;
        if (mSortUpdateTick < 0)
        {
            mSortUpdateTick = 0.1f;
            if (mSortObjectList.Count > 0)
            {
                SortingObjects(mSortObjectList);
            }
        }
    }

    public override void OnBtnOperPanel(string op, IFUIEvent evt)
    {
    }

    public void UpdateNavItems()
    {
        mUpdateNavItems = true;
    }

    protected bool inited = false;

    public void HideCatDemand(int id)
    {
        var item = mSpineCatList.FirstOrDefault(d => d.id == id);
        if (item != null)
        {
            item.HideDemand();
        }
    }

    internal void HideCatTouchMenu()
    {
        for (int i = 0, count = mSpineCatList.Count; i < count; i++)
        {
            var touched = mSpineCatList[i].GetComponent<CatTouched>();
            if (touched != null)
            {
                touched.ClearTouchedMenu();
            }
        }
    }

    /// <summary>
    /// 猫咪需求完成，获得猫咪果子
    /// </summary>
    public void UpdateCatDemandComplated(int id)
    {
        // Uses the cat's level-1 config row; if that row is missing, nothing is granted.
        CD1Miao clevel1Cfg = CfgDataHelper.Instance.GetCD1MiaoByIDLevel(id, 1);
        if (clevel1Cfg != null)
        {
            // r1 values 1 to 5 map to rarity 5 down to 1, for example r1 2 gives rarity 4; any
            // other r1 keeps the default of 5.
            int It101rarity = 5;
            if (clevel1Cfg.r1 == 1)
            {
                It101rarity = 5;
            }
            else if (clevel1Cfg.r1 == 2)
            {
                It101rarity = 4;
            }
            else if (clevel1Cfg.r1 == 3)
            {
                It101rarity = 3;
            }
            else if (clevel1Cfg.r1 == 4)
            {
                It101rarity = 2;
            }
            else if (clevel1Cfg.r1 == 5)
            {
                It101rarity = 1;
            }

            // Takes the first item config with it 101 and the chosen rarity; if none matches, no
            // tip is shown and no item is added.
            CD2Item cakecfg = CfgDataHelper.Instance.CfgCD2ItemList.FirstOrDefault(d => d.it == 101 && d.rarity == It101rarity);
            if (cakecfg != null)
            {
                GetItemTipHelper.Instance.TipGetItem(cakecfg.id, 1);
                DPlayerHelper.Instance.AddItem(cakecfg.id);
            }
        }
    }

    private void UpdateAllCatAndFurnitureInScene()
    {
        //更新家具
        List<DFurniture> FurnitureList = DPlayerHelper.Instance.DFurnitureList;
        if (FurnitureList != null)
        {
            // On the first rebuild only, each config furniture entry with lv 0 that the player
            // lacks is appended to the player's own furniture list, so the saved data gains these
            // entries.
            if (!inited)
            {
                List<CD3Furniture> CfgCD3FurnitureList = CfgDataHelper.Instance.CfgCD3FurnitureList;
                for (int i = 0; i < CfgCD3FurnitureList.Count; i++)
                {
                    var itemi = CfgCD3FurnitureList[i];
                    if (itemi.lv == 0)
                    {
                        var f = FurnitureList.FirstOrDefault(d => d.id == itemi.id);
                        if (f == null)
                        {
                            FurnitureList.Add(new DFurniture() { id = itemi.id, lv = 0 });
                        }
                    }
                }
                inited = true;
            }
           
            // Furniture already in the scene is matched by id and skipped, so repeated rebuilds
            // add only what is new.
            for (int i = 0; i < FurnitureList.Count; i++)
            {
                var item = FurnitureList[i];
                var existingFurniture = mFurnitureObjectList.FirstOrDefault(d => d.id == item.id);
                if (existingFurniture == null)
                {
                    //增加家具
                    UnityEngine.Object o = UnityEngine.Resources.Load(string.Format("PFurniture/Furniture{0}", item.id));
                    // The prefab path is PFurniture/Furniture followed by the id; a missing prefab
                    // here only logs a warning.
                    if (o != null)
                    {
                        // Parenting under the navigation root lets the obstacle be registered with
                        // it.
                        GameObject _obj = Object.Instantiate(o, mPolyNav2D.transform) as GameObject;

                        var fo = _obj.GetComponent<FurnitureObject>();
                        if (fo != null)
                        {
                            fo.id = item.id;
                            mFurnitureObjectList.Add(fo);

                            var pnoF = _obj.GetComponent<PolyNavObstacle>();
                            if (pnoF != null)
                            {
                                mPolyNav2D.AddObstacle(pnoF);
                            }

                            CD3FurnitureP cd3p = CfgDataHelper.Instance.GetCD3FurniturePByID(item.id);
                            if (cd3p != null)
                            {
                                Vector3 pos = _obj.transform.localPosition;
                                // Config X and Y replace only the local x and y; z keeps the
                                // prefab's value.
                                pos.x = cd3p.X;
                                pos.y = cd3p.Y;
                                _obj.transform.localPosition = pos;
                            }
                        }
                        else
                        {
                            // A prefab without FurnitureObject is destroyed and never registered,
                            // so it is loaded and destroyed again on each rebuild.
                            Destroy(_obj);
                        }
                    }
                    else
                    {
                        Debug.LogWarning(string.Format("~~~~~~~~~~~~PFurniture is null, PFurniture/Furniture{0}", item.id));
                    }
                }
            }
        }

        //猫咪
        List<DMiao> itemList = DPlayerHelper.Instance.CatList;
        if(itemList != null)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                var item = itemList[i];
                // Cats are matched by id in the same way, so cats already in the scene keep their
                // state.
                var existingCat = mSpineCatList.FirstOrDefault(d => d.id == item.id);
                if (existingCat == null)
                {
                    //增加猫
                    GameObject _obj = Object.Instantiate(mCatPrefab, mCatParentNode);
                    var spineCat = _obj.GetComponent<SpineCat>();
                    if (spineCat != null)
                    {
                        // New cats appear at the spawn point's world position, whatever their
                        // parent.
                        spineCat.transform.position = mCatRespownNode.position;

                        mSpineCatList.Add(spineCat);
                        // Cats spawned here get the same flags as in AddCat, but no UpdateSkin
                        // call.
                        spineCat.SetCatData(item, true);

                        spineCat.SaveCatPosition = true;
                        spineCat.RandomCatState = true;
                        spineCat.mCanShowDemandPopup = true;
                    }
                    else
                    {
                        Destroy(_obj);
                    }
                }
            }
        }


    }


    /// <summary>
    /// Returns the new FurnitureObject inactive, leaving activation to the caller. It returns null
    /// both when the id is already in the scene and when loading or the component lookup fails.
    /// </summary>
    public FurnitureObject AddFurniture(int id)
    {
        // Zeroing the tick makes the next Update sort, so the new object is ordered promptly.
        mSortUpdateTick = 0;

        var existingFurniture = mFurnitureObjectList.FirstOrDefault(d => d.id == id);
        if (existingFurniture == null)
        {
            //增加家具
            UnityEngine.Object o = UnityEngine.Resources.Load(string.Format("PFurniture/Furniture{0}", id));
            if (o != null)
            {
                GameObject _obj = Object.Instantiate(o, mPolyNav2D.transform) as GameObject;

                var fo = _obj.GetComponent<FurnitureObject>();
                if (fo != null)
                {
                    fo.id = id;
                    mFurnitureObjectList.Add(fo);

                    var pnoF = _obj.GetComponent<PolyNavObstacle>();
                    if (pnoF != null)
                    {
                        mPolyNav2D.AddObstacle(pnoF);
                    }

                    CD3FurnitureP cd3p = CfgDataHelper.Instance.GetCD3FurniturePByID(id);
                    if(cd3p != null)
                    {
                        Vector3 pos = _obj.transform.localPosition;
                        pos.x = cd3p.X;
                        pos.y = cd3p.Y;
                        _obj.transform.localPosition = pos;
                    }

                    fo.gameObject.SetActive(false);

                    return fo;
                }
                else
                {
                    Destroy(_obj);
                }
            }
            else
            {
                Debug.LogError(string.Format("~~~~~~~~~~~~PFurniture is null, PFurniture/Furniture{0}", id));
            }
        }
        return null;
    }

    public SpineCat GetCat(int id)
    {
        return mSpineCatList.FirstOrDefault(d => d.id == id);
    }

    /// <summary>
    /// Returns null when a cat with this id already exists or the prefab lacks SpineCat. Unlike the
    /// bulk rebuild, the new cat also gets UpdateSkin.
    /// </summary>
    public SpineCat AddCat(DMiao dmao)
    {
        mSortUpdateTick = 0;
        var existingCat = mSpineCatList.FirstOrDefault(d => d.id == dmao.id);
        if (existingCat == null)
        {
            GameObject _obj = Object.Instantiate(mCatPrefab, mCatParentNode);
            var spineCat = _obj.GetComponent<SpineCat>();
            if (spineCat != null)
            {
                spineCat.transform.position = mCatRespownNode.position;

                mSpineCatList.Add(spineCat);
                spineCat.SetCatData(dmao, true);

                spineCat.SaveCatPosition = true;
                spineCat.RandomCatState = true;
                spineCat.mCanShowDemandPopup = true;

                spineCat.UpdateSkin();

                return spineCat;
            }
            else
            {
                Destroy(_obj);
            }
        }
        return null;
    }

    /// <summary>
    /// Sorts everything by x, then uses the meshes as anchors. Meshes keep their x order, each
    /// other object is inserted before the first mesh it stands in front of, and the runs between
    /// meshes are sorted by y. Each object then receives its index in that combined list.
    /// </summary>
    private void SortingObjects(List<SortObject> objlist)
    {
        List<SortObject> objlistTmp = new List<SortObject>();
        int count = objlist.Count;

        if (count > 0)
        {
            //先快速排序 等级X排序
            QuickSort.Quick_Sort(objlist, 0, count - 1, (ss1, ss2) =>
            {
                // When an object's mSortParentTransform is set, it replaces the object's own
                // transform as the position used; every comparator below does the same.
                Transform ssParentTransform1 = ss1.transform;
                if (ss1.mSortParentTransform != null)
                {
                    ssParentTransform1 = ss1.mSortParentTransform;
                }

                Transform ssParentTransform2 = ss2.transform;
                if (ss2.mSortParentTransform != null)
                {
                    ssParentTransform2 = ss2.mSortParentTransform;
                }

                if (ssParentTransform1.position.x > ssParentTransform2.position.x)
                {
                    // The x gap is scaled by 100 and truncated, so gaps under 0.01 count as equal;
                    // for example, x 1.005 against 1.0 gives 0.
                    return (int)((ssParentTransform1.position.x - ssParentTransform2.position.x) * 100);
                }
                else if (ssParentTransform1.position.x < ssParentTransform2.position.x)
                {
                    return (int)((ssParentTransform1.position.x - ssParentTransform2.position.x) * 100);
                }
                return 0;
            });
            bool add;

            //需要和其他对象Y排序
            for (int i = 0; i < count; i++)
            {
                // Meshes are copied first, already in x order, and form the frame the other
                // objects are placed into.
                var item = objlist[i];
                if (item.mObjectType == ObjectType.Mesh)
                {
                    objlistTmp.Add(item);
                }
            }
            add = false;
            for (int i = 0; i < count; i++)
            {
                var item = objlist[i];
                if (item.mObjectType != ObjectType.Mesh)
                {
                    Transform itemParentTransform = item.transform;
                    if (item.mSortParentTransform != null)
                    {
                        itemParentTransform = item.mSortParentTransform;
                    }

                    add = false;
                    // jcount is fixed before the scan; each insert is followed by break, so the
                    // grown list is never walked past its old length.
                    for (int j = 0, jcount = objlistTmp.Count; j < jcount; j++)
                    {
                        var item2 = objlistTmp[j];
                        // Non-mesh objects inserted earlier are skipped, so placement is decided
                        // only against meshes.
                        if (item2.mObjectType == ObjectType.Mesh)
                        {
                            Transform item2ParentTransform = item2.transform;
                            if (item2.mSortParentTransform != null)
                            {
                                item2ParentTransform = item2.mSortParentTransform;
                            }

                            Vector3 transPos = itemParentTransform.position;
                            Vector3 transPos2 = item2ParentTransform.position;
                            // An object at or above a mesh in y goes before it if the object is
                            // left of the mesh, or if 0.8 times its x lead is less than its y
                            // lead. For example, object (2,3) against mesh (1,1) gives 0.8 < 2, so
                            // it is inserted before the mesh.
                            if (transPos.y >= transPos2.y)
                            {
                                //平行排序一样 根据x坐标排
                                if (transPos.x < transPos2.x)
                                {
                                    add = true;
                                    objlistTmp.Insert(j, item);
                                    break;
                                }
                                else
                                {
                                    //后面的人物不会被挥着的话 这层在后面
                                    float diffy = transPos.y - transPos2.y;
                                    var diffx = transPos.x - transPos2.x;
                                    if (diffx * 0.8f < diffy)
                                    {
                                        add = true;
                                        objlistTmp.Insert(j, item);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // An object placed before no mesh is appended after all of them.
                    if (!add)
                    {
                        objlistTmp.Add(item);
                    }
                }
            }
        }

        int start2 = 0;
        count = objlistTmp.Count;
        for (int i = 0; i < count; i++)
        {
            // Each mesh closes a run, and the non-mesh objects from start2 up to just before that
            // mesh are sorted by y.
            if (objlistTmp[i].mObjectType == ObjectType.Mesh)
            {
                QuickSort.Quick_Sort(objlistTmp, start2, i - 1, (ss1, ss2) =>
                {
                    Transform ssParentTransform1 = ss1.transform;
                    if (ss1.mSortParentTransform != null)
                    {
                        ssParentTransform1 = ss1.mSortParentTransform;
                    }

                    Transform ssParentTransform2 = ss2.transform;
                    if (ss2.mSortParentTransform != null)
                    {
                        ssParentTransform2 = ss2.mSortParentTransform;
                    }


                    // The y gap is scaled by 100, then forced to a size of at least 1. A tiny
                    // difference such as 1.004 against 1.0 therefore returns -1 instead of 0; the
                    // result is negative when ss1 is higher.
                    int v = (int)((ssParentTransform2.position.y - ssParentTransform1.position.y) * 100);
                    if (ssParentTransform1.position.y > ssParentTransform2.position.y)
                    {
                        if (v > -1)
                        {
                            v = -1;
                        }
                    }
                    else if (ssParentTransform1.position.y < ssParentTransform2.position.y)
                    {
                        if (v < 1)
                        {
                            v = 1;
                        }
                    }
                    return v;
                });
                start2 = i + 1;
            }
        }

        // The run after the last mesh is sorted only when it holds at least two objects.
        if (start2 < count - 1)
        {
            QuickSort.Quick_Sort(objlistTmp, start2, count - 1, (ss1, ss2) =>
            {
                Transform ssParentTransform1 = ss1.transform;
                if (ss1.mSortParentTransform != null)
                {
                    ssParentTransform1 = ss1.mSortParentTransform;
                }

                Transform ssParentTransform2 = ss2.transform;
                if (ss2.mSortParentTransform != null)
                {
                    ssParentTransform2 = ss2.mSortParentTransform;
                }

                int v = (int)((ssParentTransform2.position.y - ssParentTransform1.position.y) * 100);
                if (ssParentTransform1.position.y > ssParentTransform2.position.y)
                {
                    if (v > -1)
                    {
                        v = -1;
                    }
                }
                else if (ssParentTransform1.position.y < ssParentTransform2.position.y)
                {
                    if (v < 1)
                    {
                        v = 1;
                    }
                }
                return v;
            });
        }

        // The index comes from objlistTmp; objlist itself stays in x order.
        for (int i = 0; i < count; ++i)
        {
            objlistTmp[i].OnUpdateSortObject(i);
        }
    }
}
