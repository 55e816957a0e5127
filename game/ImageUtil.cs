/*
 * When circle is set, replaces the sprite of this object's Image at start with a circular cut-out
 * of its texture. Pixels inside a circle whose center and radius are both half the texture width
 * are copied, and the rest become transparent. The new texture is wrapped in a sprite pivoted at
 * its bottom-left corner.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class ImageUtil : MonoBehaviour {

    public bool circle;
    Texture2D imageTexture;

    // Use this for initialization
    void Start () {
        Image img = GetComponent<Image>();
        // GetPixels and GetPixel need this texture to be CPU-readable.
        imageTexture = img.sprite.texture;
        if (circle)
        {
            // Center and radius come from the width only, so the output is a square whose side
            // equals the width.
            imageTexture = makeCircle(imageTexture.width, imageTexture.height, imageTexture.width / 2, imageTexture.width / 2, imageTexture.width / 2, imageTexture);
            img.sprite = ConvertTextureToSprite(imageTexture);
        }
    }

    // Update is called once per frame
    void Update () {
	
	}

    /// <summary>
    /// The rect covers the whole texture, pivot (0,0) is the bottom-left corner, and an extrude of
    /// 0 adds no border.
    /// </summary>
    private static Sprite ConvertTextureToSprite(Texture2D texture, float PixelsPerUnit = 100.0f, SpriteMeshType spriteType = SpriteMeshType.Tight)
    {
        // Converts a Texture2D to a sprite, assign this texture to a new sprite and return its reference

        return Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0, 0), PixelsPerUnit, 0, spriteType);
    }

    /// <summary>
    /// Output is a square of side 2r, and source pixel (x, y) lands at (x - (cx - r), y - (cy -
    /// r)); with cx = cy = r = 50, source (0,0) is about 70.7 from the center and becomes clear.
    /// </summary>
    Texture2D makeCircle(int w, int h, float r, float cx, float cy, Texture2D sourceTex)
    {
        Color[] pix = sourceTex.GetPixels(0, 0, sourceTex.width, sourceTex.height);
        Texture2D result = new Texture2D((int)r * 2, (int)r * 2);
        for (int x = (int)(cx - r); x < cx + r; x++)
        {
            for (int y = (int)(cy - r); y < cy + r; y++)
            {
                float dx = x - cx;
                float dy = y - cy;
                float dist = Mathf.Sqrt(dx * dx + dy * dy);
                // Pixels exactly on the radius count as inside and are kept.
                if (dist <= r)
                {
                    result.SetPixel(x - (int)(cx - r), y - (int)(cy - r), sourceTex.GetPixel(x, y));
                    }
                else
                {
                    result.SetPixel(x - (int)(cx - r), y - (int)(cy - r), Color.clear);
                }
            }
        }
        // Apply uploads the SetPixel changes to the GPU; until then the sprite would not show
        // them.
        result.Apply();
        return result;
    }

    /// <summary>
    /// Runs the same pixel loop as makeCircle and yields the same circular cut-out.
    /// </summary>
    Texture2D makeCorner(int w, int h, float r, float cx, float cy, Texture2D sourceTex)
    {
        Color[] pix = sourceTex.GetPixels(0, 0, sourceTex.width, sourceTex.height);
        Texture2D result = new Texture2D((int)r * 2, (int)r * 2);
        for (int x = (int)(cx - r); x < cx + r; x++)
        {
            for (int y = (int)(cy - r); y < cy + r; y++)
            {
                float dx = x - cx;
                float dy = y - cy;
                float dist = Mathf.Sqrt(dx * dx + dy * dy);
                if (dist <= r)
                {
                    result.SetPixel(x - (int)(cx - r), y - (int)(cy - r), sourceTex.GetPixel(x, y));
                }
                else
                {
                    result.SetPixel(x - (int)(cx - r), y - (int)(cy - r), Color.clear);
                }
            }
        }
        result.Apply();
        return result;
    }
}
