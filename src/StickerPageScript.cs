/*
 * Lays out a grid of sticker icons: ReLayout sets square cells of page width divided by
 * StickerCount / RowCount, less spacing, so width 1000 gives 200, minus 20 spacing is 180.
 */
using UnityEngine;
using UnityEngine.UI;

public class StickerPageScript : UGUIBehaviour
{
	GridLayoutGroup m_GridGroup;
	public static int StickerCount = 10;
	public static int RowCount = 2;

	GridLayoutGroup gridGroup
	{
		get
		{
			if (m_GridGroup == null)
			{
				m_GridGroup = GetComponent<GridLayoutGroup>();
			}
			return m_GridGroup;
		}
	}

	public Vector2 space
	{
		get { return gridGroup.spacing; }
	}

	public Vector2 ReLayout()
	{
		var w = rectTransform.sizeDelta.x / StickerCount * RowCount;
		var cellSize = w - this.space.x;
		var size = new Vector2(cellSize, cellSize);
		gridGroup.cellSize = size;
		return size;
	}

	public StickerIconScript[] Items;
}
