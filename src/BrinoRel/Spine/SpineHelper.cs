/*
 * Walks a Spine bone hierarchy upward and returns the nearest bone, starting with the given one,
 * whose data name matches. Two extension overloads take either a bone or a slot; the slot version
 * starts from the bone the slot is attached to. Both return null when the start is null or when no
 * bone up to the root matches.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

namespace BrinoRel.Spine
{
    public static class SpineHelper
    {
        /// <summary>
        /// 根据骨骼节点名称查找父骨骼节点
        /// </summary>
        /// <param name="bone"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Bone GetParentBoneByName(this Bone bone, string name)
        {
            if (bone == null)
            {
                return null;
            }
            do
            {
                // The start bone is tested first, so a bone that itself carries the name is
                // returned rather than one of its ancestors.
                if (bone.Data.Name == name)
                {
                    return bone;
                }
                bone = bone.Parent;
            } while (bone != null);
            return null;
        }

        /// <summary>
        /// 根据骨骼节点名称查找依附于该节点的父对象节点
        /// </summary>
        /// <param name="slot"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Bone GetParentBoneByName(this Slot slot, string name)
        {
            if (slot == null)
            {
                return null;
            }
            Bone bone = slot.Bone;
            do
            {
                if (bone.Data.Name == name)
                {
                    return bone;
                }
                bone = bone.Parent;
            } while (bone != null);
            return null;
        }
    }
}
