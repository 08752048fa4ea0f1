/*
 * Registers a scene object with GameScene when it starts. It later receives a rank and writes that
 * rank as the sortingOrder of every Renderer under it.
 */
using UnityEngine;

namespace BrinoRel.IFSprite
{
    /// <summary>
    /// 场景中参与前后排序的对象, Start时登记到GameScene
    /// </summary>
    public class SortObject : MonoBehaviour
    {
        [HeaderName("排序位置节点(为空时用自身位置)")]
        public Transform mSortParentTransform;

        [HeaderName("对象类型")]
        public ObjectType mObjectType;

        void Start()
        {
            if (GameScene.instance != null)
            {
                // An object is only added if GameScene.instance already exists when its Start
                // runs.
                GameScene.instance.AddSortObject(this);
            }
        }

        /// <summary>
        /// 排序结果: 名次作为渲染顺序
        /// </summary>
        public void OnUpdateSortObject(int rank)
        {
            // The renderers are fetched on each call, so children added later are included.
            // Inactive ones are skipped.
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].sortingOrder = rank;
            }
        }
    }
}
