/*
 * Handles a touch on a cat in the scene: it closes the menu of the cat the camera currently
 * follows, plays a meow, points the camera at this cat and opens this cat's interaction menu. The
 * menu is created once from the prefab under the scene's UI root. It stays in mCatDetails until
 * its fade-out callback destroys it and clears the field, so ShowTouchedMenu adds no second menu
 * while one exists or is still fading out.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class CatTouched : TouchedAbleGameObject
{
    [HeaderName("场景猫咪互动菜单")]
    public GameObject mPrefab_CatDetails;

    protected GameObject mCatDetails = null;
    [HeaderName("动画控制器")]
    public SpineCatAnimationController mSpineCatAnimationController;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void OnTouched()
    {
        // If the camera already targets this same cat, its menu starts fading out here and the
        // ShowTouchedMenu call below finds mCatDetails still set, so touching the followed cat
        // again closes its menu rather than reopening it.
        if(SCameraController.Instance.target != null)
        {
            CatTouched catTouched = SCameraController.Instance.target.GetComponent<CatTouched>();
            if(catTouched != null)
            {
                catTouched.ClearTouchedMenu();
            }
        }
        IFSoundManager.Instance.PlayerSound_Meow();
        SCameraController.Instance.FollowTargetCat(this);
        ShowTouchedMenu();
        if(mSpineCatAnimationController.IsAnimationIdle1())
        {
            mSpineCatAnimationController.PlayAnimationTurned();
        }
    }

    public void ShowTouchedMenu()
    {
        if(mCatDetails == null)
        {
            SpineCatAnimationController spineCatAnimationController = GetComponent<SpineCatAnimationController>();
            Vector3 NewPosition = transform.position;
            // The x of 0 only sets the first placement; once the menu follows the cat,
            // CatTouchedMenu.Update moves it to the cat's own x every frame.
            NewPosition.x = 0f;
            NewPosition.y += 0.3f;
            NewPosition.z = 0.0f;
            NewPosition = Camera.main.WorldToScreenPoint(NewPosition);
            mCatDetails = GameObject.Instantiate(mPrefab_CatDetails, GameScene.instance.mUIObject.transform);
            mCatDetails.transform.position = NewPosition;
            CatTouchedMenu catTouchedMenu = mCatDetails.GetComponent<CatTouchedMenu>();
            
            if (catTouchedMenu != null)
            {
                SpineCat spineCat = GetComponent<SpineCat>();
                if(spineCat != null)
                {
                    catTouchedMenu.SetCatId(spineCat.id);
                    catTouchedMenu.FollowCat(spineCatAnimationController);
                    catTouchedMenu.FadeIn();
                }
            }
        }
    }

    public void ClearTouchedMenu()
    {
        if (mCatDetails != null)
        {
            CatTouchedMenu catTouchedMenu = mCatDetails.GetComponent<CatTouchedMenu>();
            if (catTouchedMenu != null)
            {
                // 触发淡出动画
                catTouchedMenu.FadeOut(new Action(() =>
                    {
                        GameObject.Destroy(mCatDetails);
                        mCatDetails = null;
                    })
                );
            }
        }
    }
}
