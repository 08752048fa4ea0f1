/*
 * Lays the sprites end to end along local x and scrolls them by position, wrapping each sprite
 * around the strip's total width to make an endless band. Setting position does the whole layout.
 * Awake and OnValidate reset it to 0, so Inspector edits lay the strip out again.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SpriteCycle : MonoBehaviour {

    /// <summary>
    /// Shifts the whole band left by this fraction of its total width.
    /// </summary>
    [Range(0, 1)]
    public float offset = 0f;

    public List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();

    private float mPosition = 0f;
    private float totalWidth = 1f;


    public float position
    {
        get
        {
            return mPosition;
        }
        set
        {
            // Divides by the x scale to turn the value into local units. For example, with a scale
            // of 2, a value of 10 becomes 5. A scale of zero or less skips this step.
            var scale = transform.localScale.x;
            mPosition = value;
            var localPosition = value;
            if (scale > 0)
            {
                localPosition = value / scale;
            }

            Vector3 pos = Vector3.zero;
            // The first pass places the sprites from x=0 and adds up their widths. Missing
            // renderers or sprites are skipped and take no space.
            totalWidth = 0;

            for (int i = 0; i < spriteRenderers.Count; ++i)
            {
                var spriteRenderer = spriteRenderers[i];

                if (spriteRenderer && spriteRenderer.sprite)
                {

                    spriteRenderer.transform.localPosition = pos;
                    pos.x += spriteRenderer.sprite.bounds.size.x;
                    totalWidth += spriteRenderer.sprite.bounds.size.x;
                }
            }

            // The C# remainder keeps the sign of the value being divided. For example, with a
            // total width of 6, a position of -7 gives -1.
            var normalized = localPosition % totalWidth;

            for (int i = 0; i < spriteRenderers.Count; ++i)
            {
                var spriteRenderer = spriteRenderers[i];

                if (spriteRenderer && spriteRenderer.sprite)
                {
                    var pos1 = spriteRenderer.transform.localPosition + Vector3.right * normalized;

                    // Worked example with widths 2,2,2 (total 6) and a shift of -3: the sprites
                    // move from 0,2,4 to -3,-1,1. The first is at or below -2, so it jumps to 3.
                    if (pos1.x <= -spriteRenderer.sprite.bounds.size.x)
                    {
                        pos1.x += totalWidth;
                    } else if (pos1.x > totalWidth)
                    {
                        pos1.x -= totalWidth;
                    }

                    // The offset is applied after wrapping, so it shifts the whole band.
                    pos1.x -= offset * totalWidth;

                    spriteRenderer.transform.localPosition = pos1;
                }
            }
        }
    }

    void Awake()
    {
        position = 0;
    }

    void OnValidate()
    {
        position = 0;
    }

}
