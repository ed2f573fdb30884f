/*
 * Extends GridLayoutGroup so cells stretch to fill the rect. Either the column count or the row
 * count is fixed in the inspector, the other comes from the child count, and cellSize is
 * recomputed on every horizontal layout pass.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Layout Group controller that arranges cells in a grid layouts.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Layout/Auto Grid Layout Group", 152)]
public class AutoGridLayout : GridLayoutGroup
{
	[SerializeField] private bool m_IsColumn = false;
	[SerializeField] private int m_Column = 1;
	[SerializeField] private int m_Row = 1;
	
	public override void CalculateLayoutInputHorizontal()
	{
		base.CalculateLayoutInputHorizontal();
		
		/* --- Workout column util the cell fit in the width of rect transform --- */
		
		//[column] *(cellSize.x + spacing.x) + (padding.right + padding.left) = [RectTransform.rect]

		float column = -1;
		float row = -1;


		if(m_IsColumn)
		{
			//specified [column var] and workout the [row];
			column = m_Column;
			if(column <= 0)
				column = 1;
			// 7 children in 3 columns give ceil(7/3) = 3 rows. A configured count of zero or less
			// is treated as 1.
			row = Mathf.CeilToInt( transform.childCount / (float)column);
		}
		else
		{
			//specified [row var] and workout the [column];
			row = m_Row;
			if(row <= 0)
				row = 1;
			column = Mathf.CeilToInt( transform.childCount / (float)row);
		}

		// Padding and the gaps between cells are removed before dividing. For example, width 320
		// with 3 columns, spacing 10 and no padding gives (320 - 20) / 3 = 100.
		float height = rectTransform.rect.height - ((row-1) * spacing.y) - (padding.top + padding.bottom);
		float width = rectTransform.rect.width - ((column-1) * spacing.x) - (padding.right + padding.left);
		Vector2 size = new Vector2(width / (float)column, height / (float)row);
		cellSize = size;
	}
}
