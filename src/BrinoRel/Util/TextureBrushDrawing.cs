/*
 * Paints a source drawing onto sprite textures through a brush mask while a touch is held. Start
 * gives this object's sprite its own texture copy. Each held frame asks GameUtil for the touched
 * sprite and UV. It then blends drawing pixels under the brush into that sprite's texture and
 * uploads the result. All three textures must be readable for pixel access.
 */
using UnityEngine;

namespace BrinoRel.Util
{
    public class TextureBrushDrawing : MonoBehaviour
    {
        public Texture2D drawingTexture;
        private Texture2D maskTexture;
        public Texture2D brushTexture;

        private bool mTouchedDown;


        void Start()
        {
            SpriteRenderer sprite = this.GetComponent<SpriteRenderer>();

            // Copying the pixels into a new texture and a centered sprite means painting this
            // object changes the copy, not the original texture asset.
            Texture2D maskTexture = new Texture2D(sprite.sprite.texture.width, sprite.sprite.texture.height);
            maskTexture.SetPixels(sprite.sprite.texture.GetPixels());
            maskTexture.Apply();

            //Sprite
            Sprite cursprite = Sprite.Create(maskTexture, new Rect(0, 0, maskTexture.width, maskTexture.height), new Vector2(0.5f, 0.5f));
            sprite.sprite = cursprite;
        }

        void Update()
        {

            // Touch-up clears the flag first. Painting starts on the frame after touch-down, since
            // that frame only sets the flag.
            if (GameUtil.Instance.IsTouchUp() == true)
            {
                mTouchedDown = false;
            }

            if (mTouchedDown == true)
            {
                Vector2 uv = new Vector2();
                SpriteRenderer renderer = null;
                if (GameUtil.Instance.GetUVInSpriteFromPosition(ref uv, out renderer) == true)
                {
                    // The texture painted belongs to whichever renderer the lookup returned, not
                    // necessarily this object's.
                    Texture2D spriteTexture = renderer.sprite.texture;
                    // UV scales to pixels: uv (0.5, 0.25) on a 256x256 texture gives (128, 64).
                    int spriteX = (int)(uv.x * spriteTexture.width);
                    int spriteY = (int)(uv.y * spriteTexture.height);

                    int spriteWidth = spriteTexture.width;
                    int spriteHeight = spriteTexture.height;

                    int brushOriginX = brushTexture.width / 2;
                    int brushOriginY = brushTexture.height / 2;

                    int drawingWidth = drawingTexture.width;
                    int drawingHeight = drawingTexture.height;

                    // The brush square is centered on the touch. A 32x32 brush at x 128 spans
                    // columns 112 to 143, and i − x indexes the brush from 0 to 31. An odd width
                    // such as 33 covers only 32 columns.
                    int x = spriteX - brushOriginX;
                    int y = spriteY - brushOriginY;
                    for (int i = x; i < spriteX + brushOriginX; i++)
                    {
                        // Pixels outside either the sprite texture or the drawing texture are
                        // skipped.
                        if (i >= 0 && i < spriteWidth && i < drawingWidth)
                        {
                            for (int j = y; j < spriteY + brushOriginY; j++)
                            {
                                if (j >= 0 && j < spriteHeight && j < drawingHeight)
                                {
                                    Color drawingColor = drawingTexture.GetPixel(i, j);
                                    // Only pixels where the drawing's alpha is above zero are
                                    // painted.
                                    if (drawingColor.a > 0)
                                    {
                                        Color brushColor = brushTexture.GetPixel(i - x, j - y);
                                        //摩擦力度大于0.99f之后，对取色没有影响了，暂定1f
                                        if (brushColor.a >= 1.00f)
                                        {
                                            // Full brush alpha copies the drawing pixel, alpha
                                            // included.
                                            spriteTexture.SetPixel(i, j, drawingColor);
                                        }
                                        else
                                        {
                                            Color spriteColor = spriteTexture.GetPixel(i, j);

                                            // Otherwise RGB blends by brush alpha and keeps the
                                            // sprite's alpha. For example, brush 0.25, sprite r
                                            // 0.8 and drawing r 0.4 give 0.8 × 0.75 + 0.25 × 0.4 =
                                            // 0.7.
                                            float multiFac = 1f - brushColor.a;
                                            Color finalColor = new Color();
                                            finalColor.a = spriteColor.a;//斑驳透明度不变
                                            finalColor.r = spriteColor.r * multiFac + brushColor.a * drawingColor.r;
                                            finalColor.g = spriteColor.g * multiFac + brushColor.a * drawingColor.g;
                                            finalColor.b = spriteColor.b * multiFac + brushColor.a * drawingColor.b;

                                            spriteTexture.SetPixel(i, j, finalColor);
                                        }
                                    }

                                }
                            }
                        }
                    }

                    // One Apply per frame uploads all the changed pixels at once.
                    spriteTexture.Apply();
                }
            }
            else if (GameUtil.Instance.IsTouchDown())
            {
                mTouchedDown = true;
            }
        }
    }
}
