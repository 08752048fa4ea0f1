/*
 * At Start, moves this object once to the world position of one of two anchor transforms, chosen
 * by whether GameUtil reports a screen above 18x9.
 */
using BrinoRel.Util;
using UnityEngine;

public class ScreenHeader : MonoBehaviour
{
    [HeaderName("普通屏幕位置")]
    public Transform mNoAbove18x9Transform;

    [HeaderName("刘海屏幕位置")]
    public Transform mAbove18x9Transform;

    void Start()
    {
        if (GameUtil.Instance.IsScreenAbove18x9())
        {
            transform.position = mAbove18x9Transform.position;
        }
        else
        {
            transform.position = mNoAbove18x9Transform.position;
        }
    }
}
