/*
 * Builds one story cover per loaded story inside a grid. It then keeps cell sizes matched to the
 * panel width at a fixed aspect ratio and sets the content height to fit the rows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class StoryListScript : UGUIBehaviour
{
	private GridLayoutGroup gridGroup;

	private int itemCount;
	public GameObject StoryItemPrefab;

	private static float itemRatio = 0.66f;

	private void Start ()
	{
		// The first lambda compares loaded stories with listed infos; the second creates the
		// covers and sets gridGroup, so Relayout in Update does nothing before it has run.
		CoroutineManager.Instance.DoAction (CoroutineRunner.WaitBeforeAction (
			() => {
				return StoryManager.Instance.Stories.Count != StoryManager.Instance.StoryInfos.Count;
			}, () => {
				itemCount = StoryManager.Instance.Stories.Count;
				gridGroup = GetComponent<GridLayoutGroup> ();
				for (int i = 0; i < itemCount; i++) {
					StoryData sd = StoryManager.Instance.Stories [i];
					StoryCoverScript item = StoryItemPrefab.Add<StoryCoverScript> (transform);
					item.SetStoryData (sd);
					item.rectTransform.anchoredPosition = Vector2.zero;
				}
				Relayout ();
			})
		);
	}

	private void Update ()
	{
		Relayout ();
	}

	private void Relayout ()
	{
		if (gridGroup) {
			// For example, width 1000, spacing 20 and 2 columns give a cell width of 490 and a
			// height of 490 / 0.66, about 742.4.
			float itemWidth = (rectTransform.rect.size.x - gridGroup.spacing.x) / gridGroup.constraintCount;
			float itemHeight = itemWidth / itemRatio;
			Vector2 cellSize = new Vector2 (itemWidth, itemHeight);
			// Changes of 5 units or less are ignored, so the layout is not rewritten every frame.
			if (Vector2.Distance (gridGroup.cellSize, cellSize) > 5) {
				gridGroup.cellSize = cellSize;
				// The row count is rounded up so a partial last row counts. For example, 5 items in
				// 2 columns gives 3 + 0.15 rows of height.
				float height = ((itemCount + gridGroup.constraintCount - 1) / gridGroup.constraintCount + 0.15f) * (itemHeight + gridGroup.spacing.y);
				rectTransform.sizeDelta = new Vector2 (0, height);
                Log.d(" cell size:" + gridGroup.cellSize + "\nscreen size:" + Screen.width + " " + Screen.height);
			}
		}
	}
}
