/*
 * The cat's look on its Spine skeleton. SetCatSkinId picks the skin named after the cat
 * (the id without 100000: "1".."10"). ShowDlot runs on every skeleton update with the current
 * posture group (Stand, Sit, Situp, Lie, LieSupine, CuddleUp): a slot belongs to a group when its
 * name is the group name or starts with it followed by '_' (e.g. "Sit_body"); the current group's
 * slots are shown (alpha 1), the other groups' slots hidden (alpha 0), and slots of no group stay
 * as they are.
 */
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
    public void ShowDlot(Skeleton skeleton, string group)
    {
        var slots = skeleton.Slots;
        for (int i = 0; i < slots.Count; i++)
        {
            Slot slot = slots[i];
            string slotGroup = GetSlotGroup(slot.Data.Name);
            if (slotGroup != null)
            {
                slot.A = slotGroup == group ? 1f : 0f;
            }
        }
    }

    /// <summary>
    /// 插槽所属的姿势, 不属于任何姿势时为null
    /// </summary>
    private string GetSlotGroup(string slotName)
    {
        int index = slotName.IndexOf('_');
        string prefix = index < 0 ? slotName : slotName.Substring(0, index);
        for (int i = 0; i < STATENAMES.Length; i++)
        {
            if (STATENAMES[i] == prefix)
            {
                return prefix;
            }
        }
        return null;
    }
}
