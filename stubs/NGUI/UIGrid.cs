// Stand-in for NGUI's UIGrid and UIScrollView (NGUI not shipped): the grid places its shown children one under another, 200 apart.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public void Reposition()
	{
		int row = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
				continue;
			child.localPosition = new Vector3(0f, -200f * row, child.localPosition.z);
			row++;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	// Nothing scrolls without a screen, so the view is always at its start.
	public void ResetPosition()
	{
	}
}
