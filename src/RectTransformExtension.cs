/*
 * Layout helpers on RectTransform for the scroll lists: position (anchoredPosition), size
 * (sizeDelta), the left/right insets of a stretched row (offsetMin.x / -offsetMax.x) and the height
 * of the laid-out rect. The setters hand the RectTransform back so calls can be chained.
 */
using UnityEngine;

public static class RectTransformExtension
{
    public static RectTransform SetX(this RectTransform rt, float x)
    {
        Vector2 p = rt.anchoredPosition;
        p.x = x;
        rt.anchoredPosition = p;
        return rt;
    }

    public static RectTransform SetY(this RectTransform rt, float y)
    {
        Vector2 p = rt.anchoredPosition;
        p.y = y;
        rt.anchoredPosition = p;
        return rt;
    }

    public static RectTransform SetSize(this RectTransform rt, float width, float height)
    {
        rt.sizeDelta = new Vector2(width, height);
        return rt;
    }

    public static RectTransform SetWidth(this RectTransform rt, float width)
    {
        Vector2 s = rt.sizeDelta;
        s.x = width;
        rt.sizeDelta = s;
        return rt;
    }

    public static RectTransform SetHeight(this RectTransform rt, float height)
    {
        Vector2 s = rt.sizeDelta;
        s.y = height;
        rt.sizeDelta = s;
        return rt;
    }

    /// <summary>
    /// 左边距(相对锚点)
    /// </summary>
    public static RectTransform SetLeft(this RectTransform rt, float left)
    {
        Vector2 o = rt.offsetMin;
        o.x = left;
        rt.offsetMin = o;
        return rt;
    }

    /// <summary>
    /// 右边距(相对锚点)
    /// </summary>
    public static RectTransform SetRight(this RectTransform rt, float right)
    {
        Vector2 o = rt.offsetMax;
        o.x = -right;
        rt.offsetMax = o;
        return rt;
    }

    public static void GetHeight(this RectTransform rt, ref float height)
    {
        height = rt.rect.height;
    }
}
