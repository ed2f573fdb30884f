/*
 * Helpers for UI gradients: a direction from an angle, a 2x3 affine matrix, the matrix that maps a
 * rectangle's points into gradient space (y runs 0 to 1 along the direction across the rectangle,
 * x likewise across it), and the corners of a glyph quad in vertex order.
 */
using UnityEngine;

public static class UIGradientUtils
{
    // A glyph quad's corners in the order its vertices come: top-left, top-right, bottom-right,
    // bottom-left, in the unit square.
    public static readonly Vector2[] VerticePositions = new Vector2[]
    {
        new Vector2(0f, 1f),
        new Vector2(1f, 1f),
        new Vector2(1f, 0f),
        new Vector2(0f, 0f)
    };

    public struct Matrix2x3
    {
        public float m00, m01, m02, m10, m11, m12;

        public Matrix2x3(float m00, float m01, float m02, float m10, float m11, float m12)
        {
            this.m00 = m00;
            this.m01 = m01;
            this.m02 = m02;
            this.m10 = m10;
            this.m11 = m11;
            this.m12 = m12;
        }

        public static Vector2 operator *(Matrix2x3 m, Vector2 v)
        {
            return new Vector2(m.m00 * v.x + m.m01 * v.y + m.m02, m.m10 * v.x + m.m11 * v.y + m.m12);
        }
    }

    // The unit direction of an angle in degrees (0 points right, 90 up).
    public static Vector2 RotationDir(float angle)
    {
        float rad = angle * Mathf.Deg2Rad;
        return new Vector2((float)System.Math.Cos(rad), (float)System.Math.Sin(rad));
    }

    // Maps a point of rect to gradient space: y is 0 at the rectangle's far edge against dir and 1
    // at its far edge along dir; x is the same across dir.
    public static Matrix2x3 LocalPositionMatrix(Rect rect, Vector2 dir)
    {
        Vector2 across = new Vector2(-dir.y, dir.x);
        Vector2 center = rect.center;
        // The rectangle's length along each direction.
        float along = Mathf.Abs(dir.x) * rect.width + Mathf.Abs(dir.y) * rect.height;
        float side = Mathf.Abs(across.x) * rect.width + Mathf.Abs(across.y) * rect.height;
        return new Matrix2x3(
            across.x / side, across.y / side, 0.5f - (center.x * across.x + center.y * across.y) / side,
            dir.x / along, dir.y / along, 0.5f - (center.x * dir.x + center.y * dir.y) / along);
    }
}
