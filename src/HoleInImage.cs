/*
 * Cuts a transparent square into an all-white overlay texture so one scene point shows through.
 * Every Update, in edit mode too, setHoleAt repaints the texture white, gets the hole's pixel
 * position from getPostion and the square's side from SQUARE_PERCENTAGE, keeps the square inside
 * the texture and uploads it. The static tables and the postions list are all indexed by the
 * HOLE_AT value.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

[ExecuteInEditMode]
public class HoleInImage : Singleton<HoleInImage>
{
    public static int[][] XY_POSTIONS = {
            new int[]{68,52},new int[]{85,2},new int[]{70,18},new int[]{140,18},new int[]{85,34},new int[]{166,30},
            new int[]{130,46},new int[]{34,76},new int[]{152,87},new int[]{56,87},new int[]{180,72},
            new int[]{28,2},new int[]{24,2}
        };
    public static float[] SQUARE_PERCENTAGE = { 15.6f, 15.6f, 15.6f, 15.6f, 15.6f, 15.6f, 15.6f, 15.6f, 15.6f, 15.6f, 15.6f,12f,11f };

    public RawImage image;
    public RectTransform rect;
    public HOLE_AT holeAt;

    public List<Transform> postions = new List<Transform>();
    private int[] postion = new int[2];

    /// <summary>
    /// Maps the target transform to screen space, then into rect's local space, and scales x to
    /// texture pixels: with the rect starting at -400, a width of 800 and a 512-wide texture, local
    /// x 0 becomes 256. The returned array is shared and overwritten by the next call.
    /// </summary>
    public int[] getPostion(HOLE_AT holeAt, Texture2D texture)
    {
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(postions[(int)holeAt].position);
       
        Vector2 localPos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, screenPoint, Camera.main, out localPos);

        postion[0] = Mathf.Clamp(0,(int)((localPos.x - rect.rect.x) * texture.width / rect.rect.width),texture.width);
        postion[1] = XY_POSTIONS[(int)holeAt][1];

        return postion;
    }

    public void setHoleAt(HOLE_AT hole)
    {
        holeAt = hole;

        Texture2D t2d = image.texture as Texture2D;

        float w = rect.rect.width;

        //reset

        Color[] colors = t2d.GetPixels();
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = Color.white;
        }
        // GetPixels and SetPixels need a readable texture; the old hole is wiped here on every
        // call.
        t2d.SetPixels(colors);

        if (holeAt != HOLE_AT.NONE)
        {
            try
            {
                int[] pos = getPostion(holeAt, t2d);
                float x = SQUARE_PERCENTAGE[(int)holeAt];
                // For example, 15.6% of a 512-pixel-wide texture gives a side of 79 pixels.
                int size = (int)(t2d.width * x / 100.0f);

                // A new Color array starts at (0,0,0,0), which equals Color.clear, so the square
                // is transparent.
                Color[] transParentColors = new Color[size * size];

                for (int i = 0; i < size * size; i++)
                {
                    if (transParentColors[i] == Color.white)
                    {
                        transParentColors[i] = Color.clear;
                    }
                }

                int xx = pos[0] - size / 2;
                int yy = pos[1];

                if (yy < 0)
                    yy = 0;

                if (xx < 0)
                    xx = 0;

                // Moves a square that would overrun the right edge back inside: xx 460 with size
                // 79 on width 512 becomes 433.
                if (xx + size > t2d.width)
                {
                    xx = xx + (t2d.width - (xx + size));
                }

                if (yy + size > t2d.height)
                {
                    yy = t2d.height - size;
                }

                t2d.SetPixels(xx, yy, size, size, transParentColors);
            }
            catch (UnityException e)
            {
                Debug.LogException(e);
            }
        }

        t2d.Apply(false);
    }

    private void Update()
    {
        setHoleAt(holeAt);
    }
}
