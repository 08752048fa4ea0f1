/*
 * Tags a pooled list entry with the data row it currently shows.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 用于所有无限滚动视图的Item子项
/// </summary>
public class IFUIScrollItem : MonoBehaviour
{
    [HeaderName("索引")]
    public int index = 0;

}
