/*
 * Tints each letter with a two-colour gradient. For every vertex it takes a corner position by
 * index and projects it along the angle's direction. It then multiplies the vertex colour by a
 * blend of the two colours.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Text Gradient")]
public class UITextGradient : BaseMeshEffect
{
	[Range(-180f, 180f)]
	public float m_angle;
	public Color m_color1 = Color.white;
	public Color m_color2 = Color.white;

	public override void ModifyMesh(VertexHelper vh)
	{
		if (!this.enabled)
		{
			return;
		}
		Rect rect = this.graphic.rectTransform.rect;
		Vector2 dir = UIGradientUtils.RotationDir(this.m_angle);
		UIGradientUtils.Matrix2x3 localPositionMatrix = UIGradientUtils.LocalPositionMatrix(new Rect(0f, 0f, 1f, 1f), dir);
		UIVertex uIVertex = default(UIVertex);
		for (int i = 0; i < vh.currentVertCount; i++)
		{
			try
			{
				vh.PopulateUIVertex(ref uIVertex, i);
				// Taking the index modulo 4 treats the vertices as quads of four, so every glyph
				// gets the full gradient rather than the text block.
				Vector2 point = UIGradientUtils.VerticePositions[i % 4];
				Vector2 vector = localPositionMatrix * point;
				// Multiplying keeps the glyph's own colour and alpha. A y of 0 gives m_color2 and
				// a y of 1 gives m_color1.
				uIVertex.color *= Color.Lerp(this.m_color2, this.m_color1, vector.y);
				vh.SetUIVertex(uIVertex, i);
			}
			catch (UnityException)
			{
			}
		}
	}
}
