/*
 * Keeps a screen element over a world object: once a target is given, every frame moves this
 * element to the target's position projected through the main camera.
 */
using UnityEngine;

/// <summary>
/// UI动态跟随目标
/// </summary>
public class IFUIFollowTarget : MonoBehaviour
{
    protected Transform mFollowTarget;

    /// <summary>
    /// 跟随目标
    /// </summary>
    /// <param name="target"></param>
    public void FollowTarget(Transform target)
    {
        mFollowTarget = target;
    }

    private void Update()
    {
        if(mFollowTarget != null)
        {
            Vector3 worldPos = mFollowTarget.transform.position;
            transform.position = Camera.main.WorldToScreenPoint(worldPos);
        }
    }
}
