/*
 * The cat's look on its Spine skeleton. SetCatSkinId picks the skin named after the cat
 * (the id without 100000: "1".."10"). ShowSlot runs on every skeleton update with the bone of the
 * current posture (Stand, Sit, Situp, Lie, LieSupine, CuddleUp): a slot belongs to a posture when
 * one of its ancestor bones carries that posture's name; the current posture's slots are shown
 * (alpha 1), the other postures' slots hidden (alpha 0), and slots of no posture stay as they are.
 */
using BrinoRel.Spine;
using Spine;
using Spine.Unity;
using UnityEngine;

public class SpineCatSkin : MonoBehaviour
{
    private static readonly string[] STATENAMES =
    {
        SpineCatAnimationController.STATENAME_CuddleUp,
        SpineCatAnimationController.STATENAME_Lie,
        SpineCatAnimationController.STATENAME_LieSupine,
        SpineCatAnimationController.STATENAME_Sit,
        SpineCatAnimationController.STATENAME_Situp,
        SpineCatAnimationController.STATENAME_Stand,
    };

    /// <summary>
    /// 设置猫咪皮肤
    /// </summary>
    public void SetCatSkinId(string catSkinId)
    {
        SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();
        if (skeletonAnimation)
        {
            Skeleton skeleton = skeletonAnimation.Skeleton;
            skeleton.SetSkin(catSkinId);
            skeleton.SetSlotsToSetupPose();
        }
    }

    /// <summary>
    /// 显示当前姿势的插槽, 隐藏其它姿势的插槽
    /// </summary>
    public void ShowSlot(Skeleton skeleton, string bonename)
    {
        var slots = skeleton.Slots;
        for (int i = 0; i < slots.Count; i++)
        {
            Slot slot = slots[i];
            if (slot.GetParentBoneByName(bonename) != null)
            {
                slot.A = 1f;
            }
            else if (System.Array.Exists(STATENAMES, name => slot.GetParentBoneByName(name) != null))
            {
                slot.A = 0f;
            }
        }
    }
}
