/*
 * Every LateUpdate, including in edit mode, moves this object to target position plus offset,
 * after the target has moved that frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Follow : MonoBehaviour {

    public Transform target;
    public Vector3 offset;

    void LateUpdate()
    {
        if (target)
        {
            transform.position = target.position + offset;
        }
    }
}
