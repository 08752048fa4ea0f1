/*
 * Runs the per-cat behaviour: skin selection from the id, random idle actions, a timed demand
 * popup and periodic saving of position, animation state and facing into the DMiao record given to
 * SetCatData. When SetCatData supplies a non-zero position, it moves the cat and flags a restore.
 * The next Update then applies that restore by setting the saved animation state and facing.
 */
using UnityEngine;

public class SpineCat : MonoBehaviour
{
    [HeaderName("猫咪ID")]
    public int id;
    public bool SaveCatPosition = true;
    public bool RandomCatState = true;

    private SpineCatSkin mSpineCatSkin;
    private SpineCatAnimationController mSpineCatAnimationController;

    protected float mUpdateMaoStateTick = 0;
    protected float mUpdateMaoStateInTick = 0;
    protected float mUpdateMaoDemandTick = 60.0f;
    protected bool mShowMaoDemand = false;
    protected UICatDemandPopup mDemandPopup = null;
    public bool mCanShowDemandPopup = true;

    protected DMiao mDMiao;
    protected float mUpdateDMiaoTick = 30f;

    // Start is called before the first frame update
    private void Start()
    {
        mSpineCatSkin = GetComponent<SpineCatSkin>();
        mSpineCatAnimationController = GetComponent<SpineCatAnimationController>();
        // Ids above 100000 carry a skin number, e.g. id 100007 selects skin "7".
        if(mSpineCatSkin != null && id > 100000)
        {
            mSpineCatSkin.SetCatSkinId((id - 100000).ToString());
        }
        // The int overload of Random.Range excludes its maximum, so the first random action waits
        // 5 to 19 seconds, the in-animation timer 60 to 119 and the first demand 10 to 29.
        mUpdateMaoStateTick = UnityEngine.Random.Range(5, 20);
        mUpdateMaoStateInTick = UnityEngine.Random.Range(60, 120);
        mUpdateMaoDemandTick = UnityEngine.Random.Range(10, 30);
    }

    // Update is called once per frame
    private void Update()
    {
        UpdateMaoState();
        UpdateDMiao();
    }

    public void UpdateSkin()
    {
        if(id > 100000)
        {
            mSpineCatSkin = mSpineCatSkin ?? GetComponent<SpineCatSkin>();
            if (mSpineCatSkin != null)
            {
                mSpineCatSkin.SetCatSkinId((id - 100000).ToString());
            }
        }
    }

    protected void UpdateMaoState()
    {
        float deltime = Time.deltaTime;
        if (RandomCatState) 
        {
            mUpdateMaoStateTick -= deltime;
            if(mSpineCatAnimationController.IsAnimationIdle1())
            { 
                // Range(0, 100) > 50 holds for 49 of the 100 values, so about half the idle frames
                // check the action timer and the rest count down the in-animation timer.
                if(Random.Range(0, 100) > 50)
                {
                    if(mUpdateMaoStateTick < 0)
                    {
                        mUpdateMaoStateTick = Random.Range(5, 15);
                        mUpdateMaoStateTick += mSpineCatAnimationController.RandomState();
                    }
                }
                else
                {
                    // This timer only decreases on frames that take this branch, so after its
                    // reset to 1 it fires roughly every two seconds of idle time rather than every
                    // second.
                    mUpdateMaoStateInTick -= deltime;
                    if(mUpdateMaoStateInTick < 0)
                    {
                        mUpdateMaoStateInTick = 1f;
                        mSpineCatAnimationController.RandomStateInAnimation();
                    }
                }
            }
        }
        mUpdateMaoDemandTick -= deltime;
        if(mUpdateMaoDemandTick < 0)
        {
            // The demand cycle alternates: shown for 5 to 7 seconds, then hidden for 60 to 119
            // seconds.
            if (!mShowMaoDemand)
            { 
                mShowMaoDemand = true;
                mUpdateMaoDemandTick = UnityEngine.Random.Range(5, 8);
                ShowDemand();
            }
            else
            {
                mShowMaoDemand = false;
                mUpdateMaoDemandTick = UnityEngine.Random.Range(60, 120);
                HideDemand();
            }
        }
    }

    public void ShowDemand()
    {
        // The popup is created once, under the scene's popup UI root, bound to this cat's id and
        // transform, and reused by later calls.
        if(mDemandPopup == null && GMainGame.Instance != null && GMainGame.Instance.mUIDemandPopupPrefab != null)
        {
            GameObject demandPopup = GameObject.Instantiate(GMainGame.Instance.mUIDemandPopupPrefab,
                GameScene.instance.mUIPopObject.transform);
            mDemandPopup = demandPopup.GetComponent<UICatDemandPopup>();
            mDemandPopup.SetCatId(id);
            mDemandPopup.Follow(this.transform);
        }
        if(mDemandPopup != null)
        {
            mDemandPopup.Show();
        }
    }

    public void HideDemand()
    {
        if (mDemandPopup != null)
        {
            mDemandPopup.Hide();
        }
    }

    public DMiao GetDMiao()
    {
        return mDMiao;
    }

    protected bool mNeedUpdateCatState = false;
    private void UpdateDMiao()
    {
        if (SaveCatPosition)
        {
            mUpdateDMiaoTick -= Time.deltaTime;
            if (mUpdateDMiaoTick < 0)
            {
                // After the first save at 30 seconds the record is refreshed every 10 seconds;
                // facing is stored as 0 for left and 1 for right.
                mUpdateDMiaoTick = 10.0f;
                if (mDMiao != null)
                {
                    mDMiao.px = transform.localPosition.x;
                    mDMiao.py = transform.localPosition.y;
                    if (mSpineCatAnimationController != null)
                    {
                        mDMiao.mCatAniState = mSpineCatAnimationController.catstate;
                        if (mSpineCatAnimationController.IsLeft())
                        {
                            mDMiao.mLeftRight = 0;
                        }
                        else
                        {
                            mDMiao.mLeftRight = 1;
                        }
                    }
                }
            }
            
            // The restore flagged by SetCatData is applied here, inside the SaveCatPosition
            // branch, so it does not run when SaveCatPosition is false.
            if(mNeedUpdateCatState && mSpineCatAnimationController != null)
            {
                mNeedUpdateCatState = false;
                mSpineCatAnimationController.ChangeState(mDMiao.mCatAniState);
                if (mDMiao.mLeftRight == 1)
                {
                    mSpineCatAnimationController.TurnRight();
                }
                else
                {
                    mSpineCatAnimationController.TurnLeft();
                }
            }
        }
    }

    public void SetCatData(DMiao miao, bool updatePosition = true)
    {
        id = miao.id;
        mDMiao = miao;
        if (updatePosition) {
            // A stored position of (0, 0) counts as no saved position: the cat stays where it is
            // and no state or facing restore is flagged.
            if (miao.px != 0 || miao.py != 0) {
                Vector3 nposition = transform.localPosition;
                nposition.x = miao.px;
                nposition.y = miao.py;
                transform.localPosition = nposition;
                mNeedUpdateCatState = true;
            }
        }
    }
}
