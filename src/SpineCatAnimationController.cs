/*
 * Drives a Spine cat's animation and posture, and its random switches between behaviour states, on
 * either a SkeletonAnimation or a SkeletonGraphic found on the same GameObject. Start caches the
 * components and hooks a per-update callback that re-applies the current posture through
 * SpineCatSkin after every skeleton update, and it builds the table of weighted next states.
 * RandomState rolls against that table and calls ChangeState. ChangeState plays a one-shot
 * transition clip via PlayAnimationIdleFadeToIdle1, or a walk or run loop with a move target, and
 * updates the shared fields catstate, mCurrentShowParentSlot and mCurrentAnimation. One-shot clips
 * fall back to looping AniIdle1 when they complete, unless another clip was requested first. Start
 * must run before any other public method, because the skeleton and component fields are only
 * filled there.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using System.Collections.Generic;
using BrinoRel;
using BrinoRel.Util;
using DG.Tweening;

/// <summary>
///  skeletonAnimation 控制  
/// </summary>
public class SpineCatAnimationController : MonoBehaviour
{
    /// <summary>
    /// Posture names. They are stored in mCurrentShowParentSlot and passed to
    /// SpineCatSkin.ShowSlot, and ChangeState compares against them by string value to choose a
    /// transition clip.
    /// </summary>
    public static readonly string STATENAME_CuddleUp = "CuddleUp";
    public static readonly string STATENAME_Lie = "Lie";
    public static readonly string STATENAME_LieSupine = "LieSupine";
    public static readonly string STATENAME_Sit = "Sit";
    public static readonly string STATENAME_Situp = "Situp";
    public static readonly string STATENAME_Stand = "Stand";

    /// <summary>
    /// Base looping idle. Start selects it first, and every one-shot clip started through
    /// PlayAnimationIdleFadeToIdle1 or PlayAnimationJump returns to it on completion.
    /// </summary>
    [SpineAnimation]
    public string AniIdle1;
    [SpineAnimation]
    public string AniIdle2;
    /// <summary>
    /// Played once as the jump by PlayAnimationJump, and as a standing idle variant by
    /// RandomStateInAnimation.
    /// </summary>
    [SpineAnimation]
    public string AniIdle3;
    [SpineAnimation]
    public string AniIdle4;
    [SpineAnimation]
    public string AniIdle5;
    [SpineAnimation]
    public string AniTurned;
    [SpineAnimation]
    public string AniWalk;
    [SpineAnimation]
    public string AniRun;
    /// <summary>
    /// Transition clips, named as from_to posture. ChangeState plays them once and passes the
    /// target posture as slotname, so the posture switches only after the clip completes.
    /// </summary>
    [SpineAnimation]
    public string AniCuddleUp_Situp;
    [SpineAnimation]
    public string AniLieSupine_Lei;
    [SpineAnimation]
    public string AniLei_LieSupine;
    [SpineAnimation]
    public string AniLei_Stand;
    [SpineAnimation]
    public string AniSitup_CuddleUp;
    [SpineAnimation]
    public string AniSit_Situp;
    [SpineAnimation]
    public string AniSitup_Sit;
    [SpineAnimation]
    public string AniSitup_Stand;
    [SpineAnimation]
    public string AniStand_Lie;
    [SpineAnimation]
    public string AniStand_Situp;
    // animation
    private SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Assigned in Start from whichever skeleton component exists. If both exist, the
    /// SkeletonGraphic values are assigned last and win.
    /// </summary>
    public Spine.AnimationState spineAnimationState;

    // animation graphics
    private SkeletonGraphic skeletonGraphic;

    /// <summary>
    /// Shared skeleton used for slot display and facing. It stays null if neither component is
    /// present, and then Start fails at SetSlotsToSetupPose.
    /// </summary>
    public Skeleton skeleton;
    protected SkeletonRenderer mSkeletonRenderer;

    protected SpineCatSkin mSpineCatSkin;
    protected SpineCatMoveController mSpineCatMoveController;

    /// <summary>
    /// Current posture. The update callback re-applies it after every skeleton update, and
    /// ChangeState reads it to decide which transition clip leads to the requested state.
    /// </summary>
    public string mCurrentShowParentSlot = STATENAME_Stand;
    protected string mCurrentShowParentSlotCached = "";

    /// <summary>
    /// Name of the clip most recently requested, not what Spine reports. Completion handlers
    /// compare it to their own clip to detect that they were superseded, and
    /// PlayAnimationIdleFadeToIdle1 returns early when asked for this same name.
    /// </summary>
    protected string mCurrentAnimation = "";

    /* spine peroperty */
    protected Spine.Unity.UpdateBonesDelegate mUpdateDel;

    public float nextTick; // 下个执行的时间;
    public bool moving = false; // 当前是否在移动;

    //---test
    public bool ChangeAni = false;
    /// <summary>
    /// Logical behaviour state. ChangeState acts only when the requested state differs from it,
    /// RandomState uses it as the key into mStateChangeMap, and RandomStateInAnimation skips Move
    /// and Run.
    /// </summary>
    public CatAniState catstate = CatAniState.STATE_Stand;

    /// <summary>
    /// Clip requested from the inspector. UpdateTest plays it once through
    /// PlayAnimationIdleFadeToIdle1 while ChangeAni is set.
    /// </summary>
    [SpineAnimation]
    public string mNextCatAnimation = "";
    /// <summary>
    /// Countdown of changes into non-moving states. When it drops below zero, the requested state
    /// is replaced by Run and the count resets to 5. Starting from 5, the sixth non-moving change
    /// (4, 3, 2, 1, 0, -1) becomes Run.
    /// </summary>
    public int mMoveStateCount = 5;

    /// <summary>
    /// The mCurrent/mNext pairs are compared by UpdateTest; a difference triggers the matching
    /// change.
    /// </summary>
    private CatAniState mCurrentCatAniState;
    public CatAniState mNextCurrentCatAniState;
    private CatStateName mCurrentCatStateName;
    public CatStateName mNextCatStateName;
    /// <summary>
    /// For each current state, the candidate next states with a percent chance and a delay. It is
    /// built in Start only if nothing assigned it, and RandomState shuffles these lists in place.
    /// </summary>
    public Dictionary<CatAniState, List<CatState>> mStateChangeMap;

    /// <summary>
    /// Counts RandomState calls that picked nothing. It is not reset by a successful pick, so it
    /// accumulates until it passes 2, which forces Stand on the third such call and resets it.
    /// </summary>
    protected int mNotRandomCount;

    /// <summary>
    /// Component lookups keep any value already set and otherwise take the component from this
    /// GameObject. At least one of SkeletonAnimation or SkeletonGraphic must be present, because
    /// skeleton is dereferenced after both branches.
    /// </summary>
    private void Start()
    {
        mSkeletonRenderer = mSkeletonRenderer == null ? GetComponent<SkeletonRenderer>() : mSkeletonRenderer;
        skeletonAnimation = skeletonAnimation == null ? GetComponent<SkeletonAnimation>() : skeletonAnimation;
        skeletonGraphic = skeletonGraphic == null ? GetComponent<SkeletonGraphic>() : skeletonGraphic;

        mSpineCatSkin = mSpineCatSkin == null ? GetComponent<SpineCatSkin>() : mSpineCatSkin;
        mSpineCatMoveController = mSpineCatMoveController == null ? GetComponent<SpineCatMoveController>() : mSpineCatMoveController;

        if (skeletonAnimation)
        {
            spineAnimationState = skeletonAnimation.AnimationState;
            skeleton = skeletonAnimation.Skeleton;
            // Removing an existing delegate before adding it keeps exactly one subscription, so
            // ShowSlot runs once per skeleton update.
            if (mUpdateDel != null)
            {
                skeletonAnimation.UpdateComplete -= mUpdateDel;
            }
            else
            {
                // Runs after each skeleton update has applied the animation, so the slot setup
                // chosen by SpineCatSkin for the posture is applied after whatever the clip set
                // that frame.
                mUpdateDel = (a) =>
                {
                    // 更新皮肤;
                    mCurrentShowParentSlotCached = mCurrentShowParentSlot;
                    ShowSlot(mCurrentShowParentSlot);
                };
            }
            skeletonAnimation.UpdateComplete += mUpdateDel;
            // Setting AnimationName starts that clip on track 0 using the component's current loop
            // flag.
            skeletonAnimation.AnimationName = AniIdle1;
        }

        // The SkeletonGraphic path reuses mUpdateDel if the SkeletonAnimation branch already
        // created it. No clip is started here; mCurrentAnimation is still set to AniIdle1 at the
        // end of Start.
        if (skeletonGraphic)
        {
            spineAnimationState = skeletonGraphic.AnimationState;
            skeleton = skeletonGraphic.Skeleton;
            if (mUpdateDel != null)
            {
                skeletonGraphic.UpdateComplete -= mUpdateDel;
            }
            else
            {
                mUpdateDel = (a) =>
                {
                    // 更新皮肤;
                    mCurrentShowParentSlotCached = mCurrentShowParentSlot;
                    ShowSlot(mCurrentShowParentSlot);
                };
            }
            skeletonGraphic.UpdateComplete += mUpdateDel;
        }

        // 回复绑定;
        skeleton.SetSlotsToSetupPose();

        // Every one of the nine lists holds the same eight candidates: Move at 80, all others at
        // 50, each with delay 3. Run is never a candidate here; it is reached through Move() or
        // through the mMoveStateCount override.
        if (mStateChangeMap == null)
        {
            // Percent thresholds out of 100. RandomState rolls an integer from 0 to 99 and accepts
            // a candidate when the roll is below the threshold, so 50 gives a 50% chance and 80
            // gives 80%.
            int jumpPoint = 50; // 跳跃状态;
            int movePoint = 80; // 移动状态;
            this.mStateChangeMap = new Dictionary<CatAniState, List<CatState>>();
            var stand = new List<CatState>();
            // The delay is returned by RandomState when this candidate is picked, for the caller
            // to use as a wait.
            stand.Add(new CatState() { state = CatAniState.STATE_Move, percent = movePoint, delay = 3 });
            stand.Add(new CatState() { state = CatAniState.STATE_Jump, percent = jumpPoint, delay = 3 });
            stand.Add(new CatState() { state = CatAniState.STATE_SitUp, percent = jumpPoint, delay = 3 });
            stand.Add(new CatState() { state = CatAniState.STATE_Lei, percent = jumpPoint, delay = 3 });
            stand.Add(new CatState() { state = CatAniState.STATE_Sit, percent = jumpPoint, delay = 3 });
            stand.Add(new CatState() { state = CatAniState.STATE_CuddleUp, percent = jumpPoint, delay = 3 });
            stand.Add(new CatState() { state = CatAniState.STATE_LeiSupine, percent = jumpPoint, delay = 3 });
            // A state listing itself means a pick can leave the state unchanged. ChangeState then
            // does nothing, but RandomState still returns the delay.
            stand.Add(new CatState() { state = CatAniState.STATE_Stand, percent = jumpPoint, delay = 3 });
            mStateChangeMap.Add(CatAniState.STATE_Stand, stand);

            var sitUp = new List<CatState>();
            sitUp.Add(new CatState() { state = CatAniState.STATE_Move, percent = movePoint, delay = 3 });
            sitUp.Add(new CatState() { state = CatAniState.STATE_Jump, percent = jumpPoint, delay = 3 });
            sitUp.Add(new CatState() { state = CatAniState.STATE_SitUp, percent = jumpPoint, delay = 3 });
            sitUp.Add(new CatState() { state = CatAniState.STATE_Lei, percent = jumpPoint, delay = 3 });
            sitUp.Add(new CatState() { state = CatAniState.STATE_Sit, percent = jumpPoint, delay = 3 });
            sitUp.Add(new CatState() { state = CatAniState.STATE_CuddleUp, percent = jumpPoint, delay = 3 });
            sitUp.Add(new CatState() { state = CatAniState.STATE_LeiSupine, percent = jumpPoint, delay = 3 });
            sitUp.Add(new CatState() { state = CatAniState.STATE_Stand, percent = jumpPoint, delay = 3 });
            mStateChangeMap.Add(CatAniState.STATE_SitUp, sitUp);

            var cuddleUp = new List<CatState>();
            cuddleUp.Add(new CatState() { state = CatAniState.STATE_Move, percent = movePoint, delay = 3 });
            cuddleUp.Add(new CatState() { state = CatAniState.STATE_Jump, percent = jumpPoint, delay = 3 });
            cuddleUp.Add(new CatState() { state = CatAniState.STATE_SitUp, percent = jumpPoint, delay = 3 });
            cuddleUp.Add(new CatState() { state = CatAniState.STATE_Lei, percent = jumpPoint, delay = 3 });
            cuddleUp.Add(new CatState() { state = CatAniState.STATE_Sit, percent = jumpPoint, delay = 3 });
            cuddleUp.Add(new CatState() { state = CatAniState.STATE_CuddleUp, percent = jumpPoint, delay = 3 });
            cuddleUp.Add(new CatState() { state = CatAniState.STATE_LeiSupine, percent = jumpPoint, delay = 3 });
            cuddleUp.Add(new CatState() { state = CatAniState.STATE_Stand, percent = jumpPoint, delay = 3 });
            mStateChangeMap.Add(CatAniState.STATE_CuddleUp, cuddleUp);

            var lei = new List<CatState>();
            lei.Add(new CatState() { state = CatAniState.STATE_Move, percent = movePoint, delay = 3 });
            lei.Add(new CatState() { state = CatAniState.STATE_Jump, percent = jumpPoint, delay = 3 });
            lei.Add(new CatState() { state = CatAniState.STATE_SitUp, percent = jumpPoint, delay = 3 });
            lei.Add(new CatState() { state = CatAniState.STATE_Lei, percent = jumpPoint, delay = 3 });
            lei.Add(new CatState() { state = CatAniState.STATE_Sit, percent = jumpPoint, delay = 3 });
            lei.Add(new CatState() { state = CatAniState.STATE_CuddleUp, percent = jumpPoint, delay = 3 });
            lei.Add(new CatState() { state = CatAniState.STATE_LeiSupine, percent = jumpPoint, delay = 3 });
            lei.Add(new CatState() { state = CatAniState.STATE_Stand, percent = jumpPoint, delay = 3 });
            mStateChangeMap.Add(CatAniState.STATE_Lei, lei);


            var lei_supine = new List<CatState>();
            lei_supine.Add(new CatState() { state = CatAniState.STATE_Move, percent = movePoint, delay = 3 });
            lei_supine.Add(new CatState() { state = CatAniState.STATE_Jump, percent = jumpPoint, delay = 3 });
            lei_supine.Add(new CatState() { state = CatAniState.STATE_SitUp, percent = jumpPoint, delay = 3 });
            lei_supine.Add(new CatState() { state = CatAniState.STATE_Lei, percent = jumpPoint, delay = 3 });
            lei_supine.Add(new CatState() { state = CatAniState.STATE_Sit, percent = jumpPoint, delay = 3 });
            lei_supine.Add(new CatState() { state = CatAniState.STATE_CuddleUp, percent = jumpPoint, delay = 3 });
            lei_supine.Add(new CatState() { state = CatAniState.STATE_LeiSupine, percent = jumpPoint, delay = 3 });
            lei_supine.Add(new CatState() { state = CatAniState.STATE_Stand, percent = jumpPoint, delay = 3 });
            mStateChangeMap.Add(CatAniState.STATE_LeiSupine, lei_supine);

            var sit = new List<CatState>();
            sit.Add(new CatState() { state = CatAniState.STATE_Move, percent = movePoint, delay = 3 });
            sit.Add(new CatState() { state = CatAniState.STATE_Jump, percent = jumpPoint, delay = 3 });
            sit.Add(new CatState() { state = CatAniState.STATE_SitUp, percent = jumpPoint, delay = 3 });
            sit.Add(new CatState() { state = CatAniState.STATE_Lei, percent = jumpPoint, delay = 3 });
            sit.Add(new CatState() { state = CatAniState.STATE_Sit, percent = jumpPoint, delay = 3 });
            sit.Add(new CatState() { state = CatAniState.STATE_CuddleUp, percent = jumpPoint, delay = 3 });
            sit.Add(new CatState() { state = CatAniState.STATE_LeiSupine, percent = jumpPoint, delay = 3 });
            sit.Add(new CatState() { state = CatAniState.STATE_Stand, percent = jumpPoint, delay = 3 });
            mStateChangeMap.Add(CatAniState.STATE_Sit, sit);

            var move = new List<CatState>();
            move.Add(new CatState() { state = CatAniState.STATE_Move, percent = movePoint, delay = 3 });
            move.Add(new CatState() { state = CatAniState.STATE_Jump, percent = jumpPoint, delay = 3 });
            move.Add(new CatState() { state = CatAniState.STATE_SitUp, percent = jumpPoint, delay = 3 });
            move.Add(new CatState() { state = CatAniState.STATE_Lei, percent = jumpPoint, delay = 3 });
            move.Add(new CatState() { state = CatAniState.STATE_Sit, percent = jumpPoint, delay = 3 });
            move.Add(new CatState() { state = CatAniState.STATE_CuddleUp, percent = jumpPoint, delay = 3 });
            move.Add(new CatState() { state = CatAniState.STATE_LeiSupine, percent = jumpPoint, delay = 3 });
            move.Add(new CatState() { state = CatAniState.STATE_Stand, percent = jumpPoint, delay = 3 });
            mStateChangeMap.Add(CatAniState.STATE_Move, move);

            var run = new List<CatState>();
            run.Add(new CatState() { state = CatAniState.STATE_Move, percent = movePoint, delay = 3 });
            run.Add(new CatState() { state = CatAniState.STATE_Jump, percent = jumpPoint, delay = 3 });
            run.Add(new CatState() { state = CatAniState.STATE_SitUp, percent = jumpPoint, delay = 3 });
            run.Add(new CatState() { state = CatAniState.STATE_Lei, percent = jumpPoint, delay = 3 });
            run.Add(new CatState() { state = CatAniState.STATE_Sit, percent = jumpPoint, delay = 3 });
            run.Add(new CatState() { state = CatAniState.STATE_CuddleUp, percent = jumpPoint, delay = 3 });
            run.Add(new CatState() { state = CatAniState.STATE_LeiSupine, percent = jumpPoint, delay = 3 });
            run.Add(new CatState() { state = CatAniState.STATE_Stand, percent = jumpPoint, delay = 3 });
            mStateChangeMap.Add(CatAniState.STATE_Run, run);


            var jump = new List<CatState>();
            jump.Add(new CatState() { state = CatAniState.STATE_Move, percent = movePoint, delay = 3 });
            jump.Add(new CatState() { state = CatAniState.STATE_Jump, percent = jumpPoint, delay = 3 });
            jump.Add(new CatState() { state = CatAniState.STATE_SitUp, percent = jumpPoint, delay = 3 });
            jump.Add(new CatState() { state = CatAniState.STATE_Lei, percent = jumpPoint, delay = 3 });
            jump.Add(new CatState() { state = CatAniState.STATE_Sit, percent = jumpPoint, delay = 3 });
            jump.Add(new CatState() { state = CatAniState.STATE_CuddleUp, percent = jumpPoint, delay = 3 });
            jump.Add(new CatState() { state = CatAniState.STATE_LeiSupine, percent = jumpPoint, delay = 3 });
            jump.Add(new CatState() { state = CatAniState.STATE_Stand, percent = jumpPoint, delay = 3 });
            mStateChangeMap.Add(CatAniState.STATE_Jump, jump);
        }


        // Recorded even on the SkeletonGraphic path, where Start plays nothing, so
        // IsAnimationIdle1 reports true from the start.
        mCurrentAnimation = AniIdle1;
    }

    private void OnAnimationStart(TrackEntry trackEntry)
    {
    }

    /// <summary>
    /// Runs the inspector-driven checks every frame; they do nothing unless ChangeAni is set.
    /// </summary>
    void Update()
    {
        UpdateTest();
   }

    /// <summary>
    /// Loops AniIdle1 on whichever component exists and records it as current. The posture is left
    /// unchanged.
    /// </summary>
    public void PlayAnimationIdle1()
    {
        if (skeletonAnimation != null)
        {
            skeletonAnimation.loop = true;
            skeletonAnimation.AnimationName = AniIdle1;
        }
        else if (skeletonGraphic != null)
        {
            PlayAnimationGraphics(AniIdle1, true);
        }
        mCurrentAnimation = AniIdle1;
    }

    public bool IsAnimationIdle1()
    {
        // Compares against the recorded name only, so a finished one-shot whose completion handler
        // has already run reads as AniIdle1.
        return mCurrentAnimation.Equals(AniIdle1);
    }

    public bool IsAnimationMove()
    {
        // True for either moving clip. ChangeState records these names after starting them.
        return mCurrentAnimation.Equals(AniWalk) || mCurrentAnimation.Equals(AniRun);
    }

    /// <summary>
    /// Loops any named clip. On the SkeletonAnimation path it does not touch mCurrentAnimation,
    /// while the SkeletonGraphic path records the name inside PlayAnimationGraphics, so callers set
    /// it themselves.
    /// </summary>
    public void PlayAnimationByName(string ani)
    {
        if (skeletonAnimation != null)
        {
            skeletonAnimation.loop = true;
            skeletonAnimation.AnimationName = ani;
        }
        else if (skeletonGraphic != null)
        {
            PlayAnimationGraphics(ani, true);
        }
    }

    /// <summary>
    /// Plays ani once, then loops AniIdle1, and applies slotname as the posture only at that
    /// moment. Example: from Stand, ChangeState(Lei) plays AniStand_Lie with slotname Lie; Stand
    /// stays shown during the clip and Lie afterwards.
    /// </summary>
    public void PlayAnimationIdleFadeToIdle1(string ani, string slotname = null)
    {
        // A repeated request for the clip already recorded neither restarts it nor adds a second
        // completion handler.
        if (mCurrentAnimation == ani)
        {
            return;
        }

        mCurrentAnimation = ani;

        if (skeletonAnimation != null)
        {
            skeletonAnimation.loop = false;
            skeletonAnimation.AnimationName = ani;
            // The delegate is declared as null first so the lambda can refer to itself and
            // unsubscribe.
            Spine.AnimationState.TrackEntryDelegate spinedel = null;
            spinedel = s =>
            {
                // Unsubscribing first makes the handler run only once. The Complete event is
                // raised by every track entry completion, including each loop of a looping clip.
                skeletonAnimation.AnimationState.Complete -= spinedel;
                // If a walk or any other clip was requested before this one finished, the handler
                // only unsubscribes. The fallback to idle and the slotname posture are then
                // dropped.
                if (mCurrentAnimation != ani) return; // 已被其他动画替换
                skeletonAnimation.loop = true;
                skeletonAnimation.AnimationName = AniIdle1;
                mCurrentAnimation = AniIdle1;
                if (slotname != null)
                {
                    mCurrentShowParentSlot = slotname;
                }
            };
            skeletonAnimation.AnimationState.Complete += spinedel;
            return;
        }
        else if (skeletonGraphic != null)
        {
            // PlayAnimationGraphics has already recorded ani as current, so the guard below works
            // the same way as on the SkeletonAnimation path.
            PlayAnimationGraphics(ani, false);
            Spine.AnimationState.TrackEntryDelegate spinedel = null;
            spinedel = s =>
             {
                 skeletonGraphic.AnimationState.Complete -= spinedel;
                 if (mCurrentAnimation != ani) return; // 已被其他动画替换
                 PlayAnimationGraphics(AniIdle1, true);
                 mCurrentAnimation = AniIdle1;
                 if (slotname != null)
                 {
                     mCurrentShowParentSlot = slotname;
                 }
             };
            skeletonGraphic.AnimationState.Complete += spinedel;
        }
    }

    /// <summary>
    /// Shorthand wrappers that play one clip once and return to AniIdle1 without changing posture.
    /// </summary>
    public void PlayAnimationIdle2()
    {
        PlayAnimationIdleFadeToIdle1(AniIdle2);
    }

    public void PlayAnimationIdle4()
    {
        PlayAnimationIdleFadeToIdle1(AniIdle4);
    }

    public void PlayAnimationTurned()
    {
        PlayAnimationIdleFadeToIdle1(AniTurned);
    }

    /// <summary>
    /// Switches the posture to Stand at once and loops the walk clip. No move target or speed is
    /// set here; ChangeState does that for Move.
    /// </summary>
    public void PlayAnimationWalk()
    {
        mCurrentAnimation = AniWalk;
        mCurrentShowParentSlot = STATENAME_Stand;

        if (skeletonAnimation != null)
        {
            skeletonAnimation.loop = true;
            skeletonAnimation.AnimationName = AniWalk;
        }
        else if (skeletonGraphic != null)
        {
            PlayAnimationGraphics(AniWalk, true);
        }
    }

    /// <summary>
    /// Plays AniIdle3 once in Stand posture. cb runs only if the clip completes while it is still
    /// the recorded animation, so cb never fires when the jump is interrupted.
    /// </summary>
    public void PlayAnimationJump(System.Action cb = null)
    {
        mCurrentAnimation = AniIdle3;
        mCurrentShowParentSlot = STATENAME_Stand;

        if (skeletonAnimation != null)
        {
            skeletonAnimation.loop = false;
            skeletonAnimation.AnimationName = AniIdle3;
            Spine.AnimationState.TrackEntryDelegate dele = null;
            dele = (a) =>
            {
                skeletonAnimation.AnimationState.Complete -= dele;
                // Same superseded check as in PlayAnimationIdleFadeToIdle1: a newer request leaves
                // both the idle fallback and cb undone.
                if (mCurrentAnimation != AniIdle3) return; // 已被其他动画替换
                skeletonAnimation.loop = true;
                skeletonAnimation.AnimationName = AniIdle1;
                mCurrentAnimation = AniIdle1;
                if (cb != null)
                {
                    cb();
                }
            };
            skeletonAnimation.AnimationState.Complete += dele;
        }
        else if (skeletonGraphic != null)
        {
            PlayAnimationGraphics(AniIdle3, false);
            Spine.AnimationState.TrackEntryDelegate dele = null;
            dele = (a) =>
            {
                skeletonGraphic.AnimationState.Complete -= dele;
                if (mCurrentAnimation != AniIdle3) return; // 已被其他动画替换
                PlayAnimationGraphics(AniIdle1, true);
                mCurrentAnimation = AniIdle1;
                if (cb != null)
                {
                    cb();
                }
            };
            skeletonGraphic.AnimationState.Complete += dele;
        }
    }

    /// <summary>
    /// Looks the clip up by name in the skeleton data and sets it on track 0. The name is recorded
    /// as current even when the lookup fails, and in that case whatever was playing keeps playing.
    /// </summary>
    protected void PlayAnimationGraphics(string aniname, bool loop)
    {
        mCurrentAnimation = aniname;
        Spine.Animation ani = skeletonGraphic.skeletonDataAsset.GetSkeletonData(false).FindAnimation(aniname);
        if (ani != null)
        {
            skeletonGraphic.AnimationState.SetAnimation(0, ani, loop);
        }
        else
        {
            aniname = string.Empty;
        }
    }

    /// <summary>
    /// Records the posture and hands the slot choice to SpineCatSkin. Because the update callback
    /// calls this every skeleton update, mSpineCatSkin must be non-null once Start has run.
    /// </summary>
    public void ShowSlot(string bonename)
    {
        mCurrentShowParentSlot = bonename;
        mSpineCatSkin.ShowSlot(skeleton, bonename);
    }

    /// <summary>
    /// 向左转
    /// </summary>
    public void TurnLeft()
    {
        // The sign of ScaleX encodes facing: positive is left and negative is right, and the whole
        // skeleton is mirrored.
        skeleton.ScaleX = 1;
    }

    /// <summary>
    /// 向右转
    /// </summary>
    public void TurnRight()
    {
        skeleton.ScaleX = -1;
    }

    /// <summary>
    /// 是否面向左边;
    /// </summary>
    /// <returns></returns>
    public bool IsLeft()
    {
        // Any positive scale counts as left, not only exactly 1.
        return skeleton.ScaleX > 0;
    }

    /// <summary>
    /// The first call starts moving. Random.Range(0, 100) returns 0 to 99, and the test &gt;50 is
    /// true for 51 to 99, so Run is chosen 49% of the time and Move 51%.
    /// </summary>
    public void Move()
    {
        if (!moving)
        {
            moving = true;
            if (Random.Range(0, 100) > 50)
            {
                ChangeState(CatAniState.STATE_Run);
            }
            else
            {
                ChangeState(CatAniState.STATE_Move);
            }
        }
        else
        {
            // While already moving, this only restarts the walk loop; catstate and the move target
            // stay as they are.
            PlayAnimationWalk();
        }
    }

    /// <summary>
    /// Plays idle first, then ChangeState(Stand) may replace it with a transition clip or AniIdle2.
    /// If catstate is already Stand, ChangeState does nothing and the idle loop stays.
    /// </summary>
    public void StopMove()
    {
        moving = false;
        PlayAnimationIdle1();
        ChangeState(CatAniState.STATE_Stand);
    }

    /// <summary>
    /// Inspector-driven changes, checked independently each frame while ChangeAni is set.
    /// </summary>
    void UpdateTest()
    {
        if (ChangeAni)
        {
            if (mCurrentCatAniState != mNextCurrentCatAniState)
            {
                ChangeState(mNextCurrentCatAniState);
            }

            // After a one-shot completes, mCurrentAnimation becomes AniIdle1 and differs from
            // mNextCatAnimation again, so the requested clip replays each time it finishes unless
            // it is AniIdle1 itself.
            if (mCurrentAnimation != mNextCatAnimation)
            {
                PlayAnimationIdleFadeToIdle1(mNextCatAnimation);
            }

            // Maps the enum value to the posture string. Any value not listed falls back to Stand.
            if (mCurrentCatStateName != mNextCatStateName)
            {
                mCurrentCatStateName = mNextCatStateName;
                var stateName = SpineCatAnimationController.STATENAME_Stand;
                if (mCurrentCatStateName == CatStateName.STATENAME_CuddleUp) {stateName = SpineCatAnimationController.STATENAME_CuddleUp;}
                else if (mCurrentCatStateName == CatStateName.STATENAME_Lie) { stateName = SpineCatAnimationController.STATENAME_Lie; }
                else if (mCurrentCatStateName == CatStateName.STATENAME_LieSupine) { stateName = SpineCatAnimationController.STATENAME_LieSupine; }
                else if (mCurrentCatStateName == CatStateName.STATENAME_Sit) { stateName = SpineCatAnimationController.STATENAME_Sit; }
                else if (mCurrentCatStateName == CatStateName.STATENAME_Situp) { stateName = SpineCatAnimationController.STATENAME_Situp; }
                else if (mCurrentCatStateName == CatStateName.STATENAME_Stand) { stateName = SpineCatAnimationController.STATENAME_Stand; }

                mCurrentShowParentSlot = stateName;
                ShowSlot(mCurrentShowParentSlot);
            }
        }
    }

    /// <summary>
    /// 状态内随机动画
    /// </summary>
    public void RandomStateInAnimation()
    {
        // Plays an idle variant suited to the current posture, without changing posture or
        // catstate. It does nothing while in Move or Run, or when the posture matches none of the
        // names.
        switch(catstate)
        {
            case CatAniState.STATE_Move:
            case CatAniState.STATE_Run:
                {
                    break;
                }
            default:
                {
                    if (mCurrentShowParentSlot == STATENAME_CuddleUp)
                    {
                        PlayAnimationIdle2();
                    }
                    else if (mCurrentShowParentSlot == STATENAME_LieSupine)
                    {
                        PlayAnimationIdle2();
                    }
                    else if (mCurrentShowParentSlot == STATENAME_Lie)
                    {
                        // Each >50 test on 0 to 99 takes the first branch 49% of the time and the
                        // second 51%.
                        if (UnityEngine.Random.Range(0, 100) > 50)
                        {
                            PlayAnimationIdleFadeToIdle1(AniIdle4);
                        }
                        else
                        {
                            PlayAnimationIdleFadeToIdle1(AniIdle5);
                        }
                    }
                    else if (mCurrentShowParentSlot == STATENAME_Sit)
                    {
                        if (UnityEngine.Random.Range(0, 100) > 50)
                        {
                            PlayAnimationIdleFadeToIdle1(AniIdle2);
                        }
                        else
                        {
                            PlayAnimationIdleFadeToIdle1(AniIdle4);
                        }
                    }
                    else if (mCurrentShowParentSlot == STATENAME_Situp)
                    {
                        PlayAnimationIdleFadeToIdle1(AniIdle2);
                    }
                    else if (mCurrentShowParentSlot == STATENAME_Stand)
                    {
                        if (UnityEngine.Random.Range(0, 100) > 50)
                        {
                            PlayAnimationIdleFadeToIdle1(AniIdle2);
                        }
                        else
                        {
                            PlayAnimationIdleFadeToIdle1(AniIdle3);
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Central transition. It does nothing if state equals catstate. Otherwise it starts the clip
    /// for the new state, sets the posture immediately or on clip completion, and stores the
    /// possibly overridden state in catstate.
    /// </summary>
    public void ChangeState(CatAniState state)
    {
        if (this.catstate != state)
        {
            // Only non-moving requests consume the countdown, so a forced Run is inserted
            // periodically between rests.
            if (state != CatAniState.STATE_Move && state != CatAniState.STATE_Run)
            {
                mMoveStateCount--;
                if (mMoveStateCount < 0)
                {
                    mMoveStateCount = 5;
                    state = CatAniState.STATE_Run;
                }
            }
            if (state == CatAniState.STATE_Move || state == CatAniState.STATE_Run)
            {
                // With a CatMovePoint instance present, the target is one of its random points. If
                // that returns null, a random point is used instead, with x from -10 to 100 and y
                // from -6 to 1.7. Without an instance, no target is set but the clip and speed
                // still change.
                if (CatMovePoint.Instance)
                {

                    var trans = CatMovePoint.Instance.GetRandomMovePoint();
                    if (trans == null)
                    {
                        var p_x = UnityEngine.Random.Range(-10f, 100f);
                        var p_y = UnityEngine.Random.Range(-6f, 1.7f);
                        if (mSpineCatMoveController != null)
                        {
                            mSpineCatMoveController.MoveToLocation(new Vector2(p_x, p_y));
                        }
                    }
                    else
                    {
                        var p_x = trans.position.x;
                        var p_y = trans.position.y;
                        if (mSpineCatMoveController != null)
                        {
                            mSpineCatMoveController.MoveToLocation(new Vector2(p_x, p_y));
                        }
                    }
                }

                // Moving always shows the Stand posture at once, with no transition clip.
                mCurrentShowParentSlot = SpineCatAnimationController.STATENAME_Stand;
                if (state == CatAniState.STATE_Move)
                {
                    // mCurrentAnimation is set after PlayAnimationByName because the
                    // SkeletonAnimation path of that method does not record it.
                    PlayAnimationByName(AniWalk);
                    mCurrentAnimation = AniWalk;

                    if (mSpineCatMoveController != null)
                    {
                        // Walk moves at speed 1 and run at speed 3.
                        mSpineCatMoveController.SetMoveSpeed(1f);
                    }
                }
                else
                {
                    PlayAnimationByName(AniRun);
                    mCurrentAnimation = AniRun;

                    if (mSpineCatMoveController != null)
                    {
                        mSpineCatMoveController.SetMoveSpeed(3f);
                    }
                }
            }
            else if (state == CatAniState.STATE_Stand)
            {
                // The non-moving branches all clear moving. The moving branch above leaves it
                // unchanged, and only Move() sets it true.
                moving = false;
                // Lie and Situp have dedicated clips that end in Stand. Any other posture snaps to
                // Stand and then plays AniIdle2 once (49%) or loops AniIdle1.
                if (mCurrentShowParentSlot == SpineCatAnimationController.STATENAME_Lie)
                {
                    PlayAnimationIdleFadeToIdle1(AniLei_Stand, SpineCatAnimationController.STATENAME_Stand);
                }
                else if (mCurrentShowParentSlot == SpineCatAnimationController.STATENAME_Situp)
                {
                    PlayAnimationIdleFadeToIdle1(AniSitup_Stand, SpineCatAnimationController.STATENAME_Stand);
                }
                else
                {
                    mCurrentShowParentSlot = SpineCatAnimationController.STATENAME_Stand;
                    if (UnityEngine.Random.Range(0, 100) > 50)
                    {
                        PlayAnimationIdleFadeToIdle1(AniIdle2);
                    }
                    else
                    {
                        PlayAnimationIdle1();
                    }
                }
            }
            else if (state == CatAniState.STATE_Jump)
            {
                // The jump leaves the posture at Stand; see PlayAnimationJump.
                moving = false;
                PlayAnimationJump();
            }
            else if (state == CatAniState.STATE_SitUp)
            {
                moving = false;
                // Stand, Sit and CuddleUp have clips into Situp. Any other posture switches to
                // Situp immediately and loops idle.
                if (mCurrentShowParentSlot == SpineCatAnimationController.STATENAME_Stand)
                {
                    PlayAnimationIdleFadeToIdle1(AniStand_Situp, SpineCatAnimationController.STATENAME_Situp);
                }
                else if (mCurrentShowParentSlot == SpineCatAnimationController.STATENAME_Sit)
                {
                    PlayAnimationIdleFadeToIdle1(AniSit_Situp, SpineCatAnimationController.STATENAME_Situp);
                }
                else if (mCurrentShowParentSlot == SpineCatAnimationController.STATENAME_CuddleUp)
                {
                    PlayAnimationIdleFadeToIdle1(AniCuddleUp_Situp, SpineCatAnimationController.STATENAME_Situp);
                }
                else
                {
                    // Without a matching clip, the posture changes at once and the idle loop plays
                    // in the new posture.
                    mCurrentShowParentSlot = SpineCatAnimationController.STATENAME_Situp;
                    PlayAnimationIdle1();
                }
            }
            else if (state == CatAniState.STATE_CuddleUp)
            {
                moving = false;
                // Only Situp has a clip into CuddleUp.
                if (mCurrentShowParentSlot == SpineCatAnimationController.STATENAME_Situp)
                {
                    PlayAnimationIdleFadeToIdle1(AniSitup_CuddleUp, SpineCatAnimationController.STATENAME_CuddleUp);
                }
                else
                {
                    mCurrentShowParentSlot = SpineCatAnimationController.STATENAME_CuddleUp;
                    PlayAnimationIdle1();
                }
            }
            else if (state == CatAniState.STATE_Lei)
            {
                moving = false;
                // LieSupine and Stand have clips into Lie.
                if (mCurrentShowParentSlot == SpineCatAnimationController.STATENAME_LieSupine)
                {
                    PlayAnimationIdleFadeToIdle1(AniLieSupine_Lei, SpineCatAnimationController.STATENAME_Lie);
                }
                else if (mCurrentShowParentSlot == SpineCatAnimationController.STATENAME_Stand)
                {
                    PlayAnimationIdleFadeToIdle1(AniStand_Lie, SpineCatAnimationController.STATENAME_Lie);
                }
                else
                {
                    mCurrentShowParentSlot = SpineCatAnimationController.STATENAME_Lie;
                    PlayAnimationIdle1();
                }
            }
            else if (state == CatAniState.STATE_LeiSupine)
            {
                moving = false;
                // Only Lie has a clip into LieSupine.
                if (mCurrentShowParentSlot == SpineCatAnimationController.STATENAME_Lie)
                {
                    PlayAnimationIdleFadeToIdle1(AniLei_LieSupine, SpineCatAnimationController.STATENAME_LieSupine);
                }
                else
                {
                    mCurrentShowParentSlot = SpineCatAnimationController.STATENAME_LieSupine;
                    PlayAnimationIdle1();
                }
            }
            else if (state == CatAniState.STATE_Sit)
            {
                moving = false;
                if (mCurrentShowParentSlot == SpineCatAnimationController.STATENAME_CuddleUp)
                {
                    // From CuddleUp, the AniCuddleUp_Situp clip is played, but the posture lands
                    // in Sit, not Situp.
                    PlayAnimationIdleFadeToIdle1(AniCuddleUp_Situp, SpineCatAnimationController.STATENAME_Sit);
                }
                else
                {
                    mCurrentShowParentSlot = SpineCatAnimationController.STATENAME_Sit;
                    PlayAnimationIdle1();
                }
            }
            // Stores the final state, so when the countdown forced Run, catstate becomes Run and
            // not the state that was asked for.
            this.catstate = state;
        }
    }

    /// <summary>
    /// Picks a next state at random and returns its delay, or 0 when moving or when nothing was
    /// picked. Each shuffled candidate gets its own roll, and the first that passes wins. Example:
    /// in the shuffled order Jump(50) comes first, the roll is 37, 37 &lt; 50, so ChangeState(Jump)
    /// runs and 3 is returned. With eight candidates, all fail with chance 0.2 × 0.5^7, about
    /// 0.16%.
    /// </summary>
    public float RandomState()
    {
        if (moving)
        {
            return 0;
        }
        List<CatState> list = null;
        if (this.mStateChangeMap != null)
        {
            if (this.mStateChangeMap.ContainsKey(this.catstate))
            {
                list = this.mStateChangeMap[this.catstate];
            }
            else
            {
                // A missing key logs a warning and falls through to the fallback counter below.
                Debug.LogWarning("~~~~~~~~~~~~~~~~~~~RandomState, Not ContainsKey:" + this.catstate);
            }
        }
        if (list != null)
        {
            // The shuffle reorders the list stored in mStateChangeMap itself, so the order
            // persists between calls; the whole list is shuffled again each call.
            ArrayHelper.RandomList<CatState>(ref list);
            for (int i = 0; i < list.Count; i++)
            {
                var state = list[i];
                var percent = state.percent;
                var per = Random.Range(0, 100);
                if (per < percent)
                {
                    ChangeState(state.state);
                    return state.delay;
                }
            }
        }
        // Fallback: the third call that picks nothing, counted since the last reset, forces Stand.
        mNotRandomCount += 1;
        if (mNotRandomCount > 2)
        {
            mNotRandomCount = 0;
            ChangeState(CatAniState.STATE_Stand);
        }
        return 0;
    }
}

/// <summary>
/// 状态;
/// </summary>
public class CatState
{
    /// <summary>
    /// percent is a threshold out of 100 compared against a roll of 0 to 99, and delay is the value
    /// RandomState returns when this entry is picked.
    /// </summary>
    public CatAniState state; // 状态
    public int percent; // 概率
    public float delay; // 持续时间;
}

/// <summary>
/// 动画附件信息
/// </summary>
public class SpineCatAttachment
{
    public string aniname;
    public string slot;
    public string image;
    public string img_reg;
    public string img_rep;
}
