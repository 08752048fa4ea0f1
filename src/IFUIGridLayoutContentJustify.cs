/*
 * Each frame, in the editor too, fits a GridLayoutGroup to its container's width: it either
 * resizes the cells so the columns and fixed gaps fill the width, or keeps the cell width and
 * spreads the leftover width as horizontal spacing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 容器网格格子自动或间距调整
/// 
/// 用在GridLayoutGroup的容器上
/// </summary>

[ExecuteInEditMode]
public class IFUIGridLayoutContentJustify : MonoBehaviour
{
    [HeaderName("自动大小")]
    public bool mAutoSize = false;
    [HeaderName("对齐间隔")]
    public int mJustifySpace = 10;
    [HeaderName("网格大小")]
    public float mGridWidth = 10;

    void Update()
    {
        float pWidth = GetComponent<RectTransform>().rect.width;
        var gridLayout = GetComponent<GridLayoutGroup>();
        if (mAutoSize)
        {
            // Gaps are counted on both sides of every column: 4 columns with a space of 10 give
            // 50, so a width of 500 yields cells of 112.5; the grid's own padding is taken from
            // the width once, before it is shared out.
            var padding = (gridLayout.constraintCount + 1) * mJustifySpace;
            Vector2 g = gridLayout.cellSize;
            gridLayout.cellSize = new Vector2((pWidth - padding - gridLayout.padding.left - gridLayout.padding.right) / gridLayout.constraintCount, g.y);
        }
        else
        {
            Vector2 g = gridLayout.cellSize;
            // For example, width 500, padding 10 on each side, cells 100 and 4 columns give
            // (500-20-400)/3 ≈ 26.7.
            float space = (pWidth - gridLayout.padding.left - gridLayout.padding.right - g.x * gridLayout.constraintCount) / (gridLayout.constraintCount > 1 ? gridLayout.constraintCount - 1 : 1);

            Vector2 spa = gridLayout.spacing;
            spa.x = space;
            gridLayout.spacing = spa;
        }
    }
}
